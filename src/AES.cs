/*
 * Encrypts and decrypts text with AES through RijndaelManaged, using a key byte array and an IV
 * held as a string of three-digit decimal groups. Callers set Key and IV first, for instance from
 * GenerateEncryptionKey and GenerateEncryptionVector, with the vector passed through
 * ByteArrayToString before it is assigned to IV. EncryptString turns UTF-8 text into ciphertext
 * and encodes it as digit groups, and DecryptString reverses those steps through
 * StringToByteArray. Either method returns a plain message string instead of a result when the key
 * or IV is unset.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.IO;


namespace CryptoServices
{
    public class AES
    {
        private byte[] _key;
        private string iv;

        /// <summary>
        /// Both transforms are created afresh in each Encrypt or Decrypt call and disposed at its
        /// end, so they carry nothing usable from one call to the next.
        /// </summary>
        private ICryptoTransform encryptionTransformMethod;
        private ICryptoTransform decryptionTransformMethod;
        private System.Text.UTF8Encoding UTFEncoder;

        public byte[] Key {
            get {
                return _key;
            }

            set {
                _key = value;
            }
        }

        public string IV {
            get {
                return iv;
            }

            set {
                iv = value;
            }
        }

        public AES()
        {
            UTFEncoder = new System.Text.UTF8Encoding();
        }

        /// <summary>
        /// AesManaged defaults to a 256-bit key size, so this returns 32 random bytes.
        /// </summary>
        public byte[] GenerateEncryptionKey()
        {
            AesManaged aes = new AesManaged();
            aes.GenerateKey();
            return aes.Key;
        }

        /// <summary>
        /// Returns 16 raw bytes, but IV expects digit groups, so convert with ByteArrayToString
        /// first, giving a 48-character string.
        /// </summary>
        public byte[] GenerateEncryptionVector()
        {

            AesManaged aes = new AesManaged();
            aes.GenerateIV();

            return aes.IV;
        }

        public string EncryptString(string TextValue)
        {
            string retval;

            if (_key == null)
            {
                return "Missing Encryption Key.";
            }

            // The IV is only checked for being null or empty here; a wrong length is rejected
            // later when CreateEncryptor runs.
            if (!string.IsNullOrEmpty(iv))
            {
                retval = ByteArrayToString(Encrypt(TextValue));
            } else
            {
                retval = "Missing Initialization Vector.";
            }

            return retval;
        }


        public string DecryptString(string EncryptedString)
        {
            if (_key == null)
            {
                return "Missing Encryption Key.";
            }

            if (string.IsNullOrEmpty(iv))
            {
                return "Missing Initialization Vector.";
            }

            // A wrong key or IV, or a cut-short string, usually makes FlushFinalBlock throw a
            // CryptographicException because the padding check fails.
            return Decrypt(StringToByteArray(EncryptedString));
        }

        private byte[] Encrypt(string InputText)
        {
            byte[] bytesToBeEncrypted = UTFEncoder.GetBytes(InputText);

            RijndaelManaged rijndaelcipher = new RijndaelManaged();

            // Default CBC mode with PKCS7 padding rounds the output up to the next multiple of 16
            // bytes: 5 input bytes give 16, and exactly 16 give 32.
            encryptionTransformMethod = rijndaelcipher.CreateEncryptor(_key, StringToByteArray(iv));

            MemoryStream encryptedStream = new MemoryStream();
            CryptoStream cs = new CryptoStream(encryptedStream, encryptionTransformMethod, CryptoStreamMode.Write);

            cs.Write(bytesToBeEncrypted, 0, bytesToBeEncrypted.Length);
            // FlushFinalBlock writes the last padded block into the stream; the position is then
            // reset to 0 so the read copies from the start.
            cs.FlushFinalBlock();
            encryptedStream.Position = 0;

            byte[] encryptedBytes = new byte[encryptedStream.Length];

            encryptedStream.Read(encryptedBytes, 0, encryptedBytes.Length);
            cs.Close();
            encryptedStream.Close();
            encryptionTransformMethod.Dispose();
            rijndaelcipher.Dispose();

            return encryptedBytes;
        }


        private string Decrypt(byte[] EncryptedValue)
        {

            RijndaelManaged rijndaelcipher = new RijndaelManaged();

            decryptionTransformMethod = rijndaelcipher.CreateDecryptor(_key, StringToByteArray(iv));

            MemoryStream decryptedStream = new MemoryStream();
            CryptoStream cs = new CryptoStream(decryptedStream, decryptionTransformMethod, CryptoStreamMode.Write);


            cs.Write(EncryptedValue, 0, EncryptedValue.Length);
            cs.FlushFinalBlock();
            decryptedStream.Position = 0;

            Byte[] decryptedBytes = new Byte[decryptedStream.Length];

            decryptedStream.Read(decryptedBytes, 0, decryptedBytes.Length);
            cs.Close();
            decryptedStream.Close();
            decryptionTransformMethod.Dispose();
            rijndaelcipher.Dispose();

            return UTFEncoder.GetString(decryptedBytes);
        }



        /// <summary>
        /// Reads fixed three-digit decimal groups, so "072101" gives {72, 101}. If the length is
        /// not a multiple of 3, as in "0721", the array gets one slot and the second Substring
        /// throws; a group above 255 makes byte.Parse throw.
        /// </summary>
        public byte[] StringToByteArray(string str)
        {
            if (str.Length == 0)
                throw new Exception("Invalid string value in StrToByteArray");

            byte[] byteArr = new byte[str.Length / 3];
            int i = 0;
            int j = 0;
            do
            {
                byteArr[j++] = byte.Parse(str.Substring(i, 3));
                i += 3;
            }
            while (i < str.Length);
            return byteArr;
        }

        /// <summary>
        /// Each byte is left-padded with zeros to three digits, so {7, 42, 200} becomes
        /// "007042200". An empty array gives an empty string.
        /// </summary>
        public string ByteArrayToString(byte[] byteArr)
        {
            byte val;
            string tempStr = "";
            for (int i = 0; i <= byteArr.GetUpperBound(0); i++)
            {
                val = byteArr[i];

                if (val < 10)
                {
                    tempStr = tempStr + "00" + val.ToString();
                }
                else if (val < 100)
                {
                    tempStr = tempStr + "0" + val.ToString();
                }
                else
                {
                    tempStr = tempStr + val.ToString();
                }
            }

            return tempStr;
        }
    }

}
