/*
 * Produces salted SHA-1 hashes by putting the Salt bytes in front of the UTF-8 text and returning
 * the digest as Base64. Salt must be assigned before hashing, for instance from newSalt; otherwise
 * "Missing Salt" comes back in place of a hash.
 */
using System;
using System.Security.Cryptography;
using System.Text;


namespace CryptoServices 
{
    public class SHA1
    {
        private byte[] salt;

        public byte[] Salt {
            get {
                return salt;
            }

            set {
                salt = value;
            }
        }

        public string GenerateSHA1Hash(string plainTextString)
        {
            HashAlgorithm sha = new SHA1Managed();
            if (salt == null || salt.Length == 0)
            {
                sha.Dispose();
                return "Missing Salt";
            }

            byte[] plainTextBytes = System.Text.Encoding.UTF8.GetBytes(plainTextString);
            byte[] saltedPlainTextBytes = AppendByteArray(salt, plainTextBytes);
            // The 20-byte digest encodes to 28 Base64 characters. The same salt and text always
            // give the same hash, so the salt has to be kept in order to check a value later.
            string hashText = System.Convert.ToBase64String(sha.ComputeHash(saltedPlainTextBytes));
            sha.Dispose();
            return hashText;
        }

        /// <summary>
        /// Returns 4 random bytes but does not store them; assign the result to Salt before
        /// hashing.
        /// </summary>
        public byte[] newSalt()
        {
            return CreateSalt(4);
        }
    
        private static byte[] CreateSalt(int saltLengthInBytes)
        {
            RNGCryptoServiceProvider keyRng = new RNGCryptoServiceProvider();
            byte[] saltBytes = new byte[saltLengthInBytes];
            keyRng.GetBytes(saltBytes);
            keyRng.Dispose();
            return saltBytes;
        }
        /// <summary>
        /// The first array comes first in the result, so salt {1, 2} and text {3} give {1, 2, 3}.
        /// </summary>
        private static byte[] AppendByteArray(byte[] arrayBytes1, byte[] arrayBytes2)
        {
            byte[] mergedBytes = new byte[arrayBytes1.Length + arrayBytes2.Length];
            for (int i = 0; i < arrayBytes1.Length; i++)
            {
                mergedBytes[i] = arrayBytes1[i];
            }
            for (int j = 0; j < arrayBytes2.Length; j++)
            {
                mergedBytes[arrayBytes1.Length + j] = arrayBytes2[j];
            }
            return mergedBytes;
        }
    }
}
