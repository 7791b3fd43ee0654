/*
 * Turns strings into Base64 ciphertext with .NET symmetric ciphers and back again. Encrypt and
 * Decrypt derive a key from a password with Rfc2898DeriveBytes and run Rijndael in CBC mode with
 * an ASCII IV. They report failure by returning null and putting the exception message in a ref
 * string, and the overloads without that parameter drop the message. FastEncrypt and FastDecrypt
 * fix the salt, IV, iteration count and key size, so a round trip needs only the same password on
 * both sides. Encriptar001 stands apart: it uses DES with the key and IV taken straight from the
 * UTF-16 bytes of its arguments, and it lets exceptions propagate.
 */
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;
namespace _UtilCr
{
    public class cUtilCr
    {
        #region Muestra simple de Altos Internos
        /// <summary>
        /// FastEncrypt and FastDecrypt share this salt and IV, so changing either one leaves text
        /// already encrypted by FastEncrypt undecryptable.
        /// </summary>
        private const string SaltValueForMIRAVIA = "SALT_PLACEHOLDER";
        private const string InitialVectorForMIRAVIA = "IV_PLACEHOLDER16";
        /// <summary>
        /// Key size in bits, divided by 8 with integer division, so V129 gives 129/8 = 16 bytes,
        /// the same key length as V128.
        /// </summary>
        public enum KeysizeValue
        {
            V128 = 128,
            V129 = 129,
            V256 = 256
        }
        public static string Encrypt(string PlainText, string Password, string SaltValue, int PasswordIterations, string InitialVector, KeysizeValue KeySize)
        {
            string MsjError = "";
            return Encrypt(PlainText, Password, SaltValue, PasswordIterations, InitialVector, KeySize, ref MsjError);
        }
        public static string Encrypt(string PlainText, string Password, string SaltValue, int PasswordIterations, string InitialVector, KeysizeValue KeySize, ref string MsjError)
        {
            try
            {
                MsjError = "";

                // ASCII maps each char to one byte, so the IV string's length must equal the block
                // size in bytes (16 by default), or CreateEncryptor throws and control lands in
                // the catch.
                byte[] bytesInitialVector = Encoding.ASCII.GetBytes(InitialVector);
                byte[] bytesSaltValue = Encoding.ASCII.GetBytes(SaltValue);
                byte[] bytesPlainText = Encoding.UTF8.GetBytes(PlainText);

                using Rfc2898DeriveBytes derivePassword = new Rfc2898DeriveBytes(Password, bytesSaltValue, PasswordIterations);

                // Key length in bytes: V256 gives 256/8 = 32.
                byte[] secretKey = derivePassword.GetBytes((int)KeySize / 8);

                using RijndaelManaged destinoObj = new RijndaelManaged();

                destinoObj.Mode = CipherMode.CBC;

                using ICryptoTransform encryptor = destinoObj.CreateEncryptor(secretKey, bytesInitialVector);

                MemoryStream memoryStream = new MemoryStream();
                using CryptoStream cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write);

                cryptoStream.Write(bytesPlainText, 0, bytesPlainText.Length);
                // Emits the PKCS7-padded last block, without which the final partial block never
                // reaches memoryStream; for example, 5 plaintext bytes become one 16-byte block,
                // shown as 24 Base64 chars.
                cryptoStream.FlushFinalBlock();

                byte[] cipheredTextBytes = memoryStream.ToArray();

                memoryStream.Close();
                cryptoStream.Close();

                string cipherText = Convert.ToBase64String(cipheredTextBytes);

                return cipherText;
            }
            catch (Exception exc)
            {
                // Any failure, such as a wrong IV length, a salt the derivation rejects or null
                // input, ends here, so callers must test for null and read MsjError.
                MsjError = exc.Message;
                return null;
            }
        }
        public static string Decrypt(string CipherText, string Password, string SaltValue, int PasswordIterations, string InitialVector, KeysizeValue KeySize)
        {
            string MsjError = "";
            return Decrypt(CipherText, Password, SaltValue, PasswordIterations, InitialVector, KeySize, ref MsjError);
        }
        public static string Decrypt(string CipherText, string Password, string SaltValue, int PasswordIterations, string InitialVector, KeysizeValue KeySize, ref string MsjError)
        {
            try
            {
                MsjError = "";

                byte[] bytesInitialVector = Encoding.ASCII.GetBytes(InitialVector);
                byte[] bytesSaltValue = Encoding.ASCII.GetBytes(SaltValue);
                // Input that isn't Base64 throws FormatException, which the catch below turns into
                // null.
                byte[] cipheredTextBytes = Convert.FromBase64String(CipherText);

                using Rfc2898DeriveBytes derivePassword = new Rfc2898DeriveBytes(Password, bytesSaltValue, PasswordIterations);
                byte[] secretKey = derivePassword.GetBytes((int)KeySize / 8);
                using RijndaelManaged destinoObj = new RijndaelManaged();
                destinoObj.Mode = CipherMode.CBC;

                using ICryptoTransform decryptor = destinoObj.CreateDecryptor(secretKey, bytesInitialVector);
                MemoryStream memoryStream = new MemoryStream(cipheredTextBytes);
                using CryptoStream cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read);

                // CBC with padding never yields more plaintext than ciphertext, so a buffer the
                // size of the ciphertext is always large enough.
                byte[] plainTextBytes = new byte[cipheredTextBytes.Length];

                // Reads until the buffer is full or the stream ends, without throwing at the end;
                // the count excludes the stripped padding, so 16 cipher bytes from the example
                // above give back 5.
                int decryptedByteCount = cryptoStream.ReadAtLeast(plainTextBytes, plainTextBytes.Length, false);

                memoryStream.Close();
                cryptoStream.Close();

                string plainText = Encoding.UTF8.GetString(plainTextBytes, 0, decryptedByteCount);

                return plainText;
            }
            catch (Exception exc)
            {
                // A wrong password or IV usually fails the padding check here and yields null
                // rather than garbled text.
                MsjError = exc.Message;
                return null;
            }
        }
        public static string FastEncrypt(string Cadena, string Password)
        {
            string Mensaje = "";
            return FastEncrypt(Cadena, Password, ref Mensaje);
        }
        public static string FastEncrypt(string Cadena, string Password, ref string Mensaje)
        {
            // Uses only two derivation iterations with the fixed salt, IV and a 32-byte key, and
            // FastDecrypt must pass the identical values to reverse it.
            return Encrypt(Cadena, Password, SaltValueForMIRAVIA, 2, InitialVectorForMIRAVIA, KeysizeValue.V256, ref Mensaje);
        }
        public static string FastDecrypt(string Cadena, string Password)
        {
            string Mensaje = "";
            return FastDecrypt(Cadena, Password, ref Mensaje);
        }
        public static string FastDecrypt(string Cadena, string Password, ref string Mensaje)
        {
            return Decrypt(Cadena, Password, SaltValueForMIRAVIA, 2, InitialVectorForMIRAVIA, KeysizeValue.V256, ref Mensaje);
        }
        #endregion
        #region Archivo VB en Español
        public static string Encriptar001(string Mensaje, string Clave, string Iv)
        {
            // UTF-16 takes two bytes per char, so DES's 8-byte key and IV need a 4-character Clave
            // and Iv; other lengths throw, and unlike Encrypt, nothing here catches the exception.
            UnicodeEncoding unicode = new UnicodeEncoding();
            byte[] bytes = unicode.GetBytes(Mensaje);
            byte[] key = unicode.GetBytes(Clave);
            byte[] iv = unicode.GetBytes(Iv);
            using DESCryptoServiceProvider des = new DESCryptoServiceProvider();
            using ICryptoTransform desencrypt = des.CreateEncryptor(key, iv);
            MemoryStream ms = new MemoryStream();
            using CryptoStream cs = new CryptoStream(ms, desencrypt, CryptoStreamMode.Write);
            cs.Write(bytes, 0, bytes.Length);
            cs.FlushFinalBlock();
            byte[] encryptedbytes = ms.ToArray();
            return Convert.ToBase64String(encryptedbytes);
        }
        #endregion
    }
}
