/*
 * xUnit tests that pin each cUtilCr cipher routine to a fixed Base64 output for fixed inputs and
 * check that decryption gives the original text back. The failure tests use the overloads with a
 * ref message and require a null result together with a non-empty message.
 */
using _UtilCr;
using Xunit;

namespace _UtilCr.Tests
{
    public class cUtilCrTests
    {
        #region Encrypt / Decrypt
        [Fact]
        public void Encrypt_MatchesIndependentAes_AndDecryptGivesTextBack()
        {
            // The password, salt, iteration count and IV match the call below, and only the key
            // size differs, so the two different expected values show that the key size changes
            // the output.
            Assert.Equal("wNM2Yly4eGDyylD8yc4/Ng==", cUtilCr.Encrypt("dato", "pw", "saltvalue", 1000, "abcdefghijklmnop", cUtilCr.KeysizeValue.V128));
            string cifrado = cUtilCr.Encrypt("dato", "pw", "saltvalue", 1000, "abcdefghijklmnop", cUtilCr.KeysizeValue.V256);
            Assert.Equal("yR9fRBgg09Dno3AG/XR8Lg==", cifrado);
            Assert.Equal("dato", cUtilCr.Decrypt(cifrado, "pw", "saltvalue", 1000, "abcdefghijklmnop", cUtilCr.KeysizeValue.V256));
        }

        [Fact]
        public void Decrypt_TextOfSeveralBlocksWithNonAscii_GivesWholeTextBack()
        {
            // The 300 'x' characters make the text longer than one cipher block, and the non-ASCII
            // letters check that multi-byte characters survive the round trip.
            string texto = "Texto de prueba, más largo que un bloque: ñandú " + new string('x', 300) + " €ñ";
            string cifrado = cUtilCr.Encrypt(texto, "pw", "saltvalue", 1000, "abcdefghijklmnop", cUtilCr.KeysizeValue.V256);
            Assert.Equal(texto, cUtilCr.Decrypt(cifrado, "pw", "saltvalue", 1000, "abcdefghijklmnop", cUtilCr.KeysizeValue.V256));
        }

        [Fact]
        public void Decrypt_WrongPasswordOrNotBase64_ReturnsNullWithMessage()
        {
            string cifrado = cUtilCr.Encrypt("dato", "pw", "saltvalue", 1000, "abcdefghijklmnop", cUtilCr.KeysizeValue.V256);
            // The message starts empty, so a non-empty value can only come from the failed call.
            string MsjError = "";
            Assert.Null(cUtilCr.Decrypt(cifrado, "otra", "saltvalue", 1000, "abcdefghijklmnop", cUtilCr.KeysizeValue.V256, ref MsjError));
            Assert.NotEqual("", MsjError);
            // Cleared again so the next assertion sees only the message from the non-Base64 input.
            MsjError = "";
            Assert.Null(cUtilCr.Decrypt("no es base64!", "pw", "saltvalue", 1000, "abcdefghijklmnop", cUtilCr.KeysizeValue.V256, ref MsjError));
            Assert.NotEqual("", MsjError);
        }
        #endregion

        #region FastEncrypt / FastDecrypt
        [Fact]
        public void FastEncrypt_MatchesIndependentAes_AndFastDecryptGivesTextBack()
        {
            string cifrado = cUtilCr.FastEncrypt("hola", "clave");
            Assert.Equal("bvfmFmG6H2wiEw6LY2dgFQ==", cifrado);
            Assert.Equal("hola", cUtilCr.FastDecrypt(cifrado, "clave"));
        }

        [Fact]
        public void FastDecrypt_WrongPassword_ReturnsNullWithMessage()
        {
            string Mensaje = "";
            Assert.Null(cUtilCr.FastDecrypt(cUtilCr.FastEncrypt("hola", "clave"), "otra", ref Mensaje));
            Assert.NotEqual("", Mensaje);
        }
        #endregion

        #region Encriptar001
        [Fact]
        public void Encriptar001_MatchesIndependentDes()
        {
            // The expected value is fixed for this text and these two four-character arguments.
            Assert.Equal("ul/w5a/b4B35LuvUP8i78+vO+458Qs064y1YPL2SqqP=", cUtilCr.Encriptar001("Mensaje secreto", "abcd", "efgh"));
        }
        #endregion
    }
}
