/*
 * Checks AES against a fixed key and IV, random key and vector sizes, the three-digit byte text
 * form, and missing inputs answered as returned messages instead of exceptions.
 */
using System;
using System.Linq;
using Xunit;

namespace CryptoServices.Tests
{
    public class AESTests
    {
        // AES-256-CBC, key bytes 0..31, IV bytes 0..15, computed outside the project.
        private const string KnownIV = "000001002003004005006007008009010011012013014015";
        private const string KnownText = "Hello, wörld";
        private const string KnownCipherText = "129133148001052134228230028180118071136137043191";

        /// <summary>
        /// Returns a new instance per call, so the encryption and decryption tests share no state.
        /// </summary>
        private static AES KnownAES()
        {
            AES aes = new AES();
            aes.Key = Enumerable.Range(0, 32).Select(i => (byte)i).ToArray();
            aes.IV = KnownIV;
            return aes;
        }

        [Fact]
        public void GeneratesRandomKeyAndVector()
        {
            AES aes = new AES();
            byte[] key = aes.GenerateEncryptionKey();
            byte[] vector = aes.GenerateEncryptionVector();

            Assert.Equal(32, key.Length);
            Assert.Equal(16, vector.Length);
            // Two fresh random 32-byte keys matching by chance is negligibly unlikely, so
            // inequality shows generation is random.
            Assert.NotEqual(key, aes.GenerateEncryptionKey());
            Assert.NotEqual(vector, aes.GenerateEncryptionVector());
        }

        [Fact]
        public void EncryptsToKnownCipherText()
        {
            Assert.Equal(KnownCipherText, KnownAES().EncryptString(KnownText));
        }

        [Fact]
        public void DecryptsKnownCipherText()
        {
            Assert.Equal(KnownText, KnownAES().DecryptString(KnownCipherText));
        }

        [Fact]
        public void CarriesBytesAsThreeDigitText()
        {
            AES aes = new AES();
            byte[] bytes = { 0, 7, 42, 255 };

            // Each byte becomes three zero-padded decimal digits: 7 gives 007, so four bytes give
            // twelve characters.
            Assert.Equal("000007042255", aes.ByteArrayToString(bytes));
            Assert.Equal(bytes, aes.StringToByteArray("000007042255"));
        }

        [Fact]
        public void AnswersErrors()
        {
            AES aes = new AES();
            Assert.Equal("Missing Encryption Key.", aes.EncryptString(KnownText));
            Assert.Equal("Missing Encryption Key.", aes.DecryptString(KnownCipherText));
            // Assert.Throws needs the exact type, so empty text must raise a plain Exception.
            Assert.Throws<Exception>(() => aes.StringToByteArray(""));

            // With a key but no IV the vector message appears, so the key is checked first.
            aes.Key = aes.GenerateEncryptionKey();
            Assert.Equal("Missing Initialization Vector.", aes.EncryptString(KnownText));
        }
    }
}
