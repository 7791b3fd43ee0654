/*
 * Encrypts the first command-line argument with the second as password through three cUtilCr
 * routines and prints each result; where a call returns null, the message it wrote to Mensaje is
 * printed instead.
 */
using System;
using _UtilCr;

namespace Example
{
    // Usage: dotnet run --project example -- "text" "password"
    class Program
    {
        static void Main(string[] args)
        {
            // With fewer than two arguments, these lines throw before any encryption runs.
            string Texto = args[0];
            string Password = args[1];
            // One message variable is passed by reference to every call and is never cleared
            // between them.
            string Mensaje = "";

            string fast = cUtilCr.FastEncrypt(Texto, Password, ref Mensaje);
            Console.WriteLine("FastEncrypt:  " + (fast ?? Mensaje));
            // Decryption runs only when encryption returned a cipher text.
            if (fast != null)
                Console.WriteLine("FastDecrypt:  " + (cUtilCr.FastDecrypt(fast, Password, ref Mensaje) ?? Mensaje));

            string cifrado = cUtilCr.Encrypt(Texto, Password, "EjemploSal", 1000, "VectorInicial016", cUtilCr.KeysizeValue.V256, ref Mensaje);
            Console.WriteLine("Encrypt:      " + (cifrado ?? Mensaje));
            if (cifrado != null)
                Console.WriteLine("Decrypt:      " + (cUtilCr.Decrypt(cifrado, Password, "EjemploSal", 1000, "VectorInicial016", cUtilCr.KeysizeValue.V256, ref Mensaje) ?? Mensaje));

            Console.WriteLine("Encriptar001: " + cUtilCr.Encriptar001(Texto, "abcd", "efgh"));
        }
    }
}
