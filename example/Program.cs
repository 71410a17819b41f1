/*
 * For each command-line argument, builds an AES with a random key and IV and a SHA1 with a new
 * salt, then prints the text, its cipher text, its decryption and its salted hash.
 */
using System;

namespace CryptoServices.Example
{
    public class Program
    {
        public static void Main(string[] args)
        {
            foreach (string text in args)
            {
                AES aes = new AES();
                aes.Key = aes.GenerateEncryptionKey();
                // The IV is held as text, so the byte vector is converted first.
                aes.IV = aes.ByteArrayToString(aes.GenerateEncryptionVector());

                SHA1 sha = new SHA1();
                sha.Salt = sha.newSalt();

                string cipherText = aes.EncryptString(text);
                Console.WriteLine("Text:        " + text);
                Console.WriteLine("Cipher text: " + cipherText);
                Console.WriteLine("Decrypted:   " + aes.DecryptString(cipherText));
                Console.WriteLine("SHA-1 hash:  " + sha.GenerateSHA1Hash(text));
                Console.WriteLine();
            }
        }
    }
}
