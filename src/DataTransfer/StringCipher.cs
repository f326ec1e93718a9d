/*
 * Turns a string into Base64 text with AES and back, using a key stretched from a passphrase.
 * Encrypt draws a fresh salt and IV, derives the key through CreateAes, and packs salt, IV and
 * ciphertext into one buffer. Decrypt splits that layout apart again and derives the same key from
 * the stored salt. The two methods agree only while both use the same size constants and iteration
 * count.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace DataTransfer
{
    /// <summary>
    /// Encrypts the user and password that a session file keeps: AES with a key derived from the
    /// passphrase (PBKDF2), a random salt and IV stored in front of the ciphertext, all in Base64
    /// </summary>
    public static class StringCipher
    {
        private const int SaltSize = 16;
        private const int IvSize = 16;
        private const int KeySize = 32;
        private const int DerivationIterations = 10000;

        public static string Encrypt(string plainText, string passPhrase)
        {
            // A fresh salt and IV on each call mean that encrypting the same text twice gives
            // different output.
            byte[] salt = RandomBytes(SaltSize);
            byte[] iv = RandomBytes(IvSize);
            byte[] plainBytes = Encoding.UTF8.GetBytes(plainText);
            using (Aes aes = CreateAes(passPhrase, salt, iv))
            using (ICryptoTransform encryptor = aes.CreateEncryptor())
            {
                byte[] cipherBytes = encryptor.TransformFinalBlock(plainBytes, 0, plainBytes.Length);
                // Five bytes of UTF-8 text pad to one 16-byte block under the Aes defaults, CBC
                // mode with PKCS7 padding. The buffer is then 16 + 16 + 16 = 48 bytes, which is 64
                // Base64 characters.
                byte[] result = new byte[SaltSize + IvSize + cipherBytes.Length];
                Buffer.BlockCopy(salt, 0, result, 0, SaltSize);
                Buffer.BlockCopy(iv, 0, result, SaltSize, IvSize);
                Buffer.BlockCopy(cipherBytes, 0, result, SaltSize + IvSize, cipherBytes.Length);
                return Convert.ToBase64String(result);
            }
        }

        public static string Decrypt(string cipherText, string passPhrase)
        {
            byte[] data = Convert.FromBase64String(cipherText);
            byte[] salt = new byte[SaltSize];
            byte[] iv = new byte[IvSize];
            Buffer.BlockCopy(data, 0, salt, 0, SaltSize);
            Buffer.BlockCopy(data, SaltSize, iv, 0, IvSize);
            using (Aes aes = CreateAes(passPhrase, salt, iv))
            using (ICryptoTransform decryptor = aes.CreateDecryptor())
            {
                // A wrong passphrase derives a different key, and decryption then usually throws
                // on the padding instead of returning text.
                byte[] plainBytes = decryptor.TransformFinalBlock(data, SaltSize + IvSize, data.Length - SaltSize - IvSize);
                return Encoding.UTF8.GetString(plainBytes);
            }
        }

        private static Aes CreateAes(string passPhrase, byte[] salt, byte[] iv)
        {
            using (Rfc2898DeriveBytes password = new Rfc2898DeriveBytes(passPhrase, salt, DerivationIterations, HashAlgorithmName.SHA256))
            {
                Aes aes = Aes.Create();
                aes.Key = password.GetBytes(KeySize);
                aes.IV = iv;
                return aes;
            }
        }

        private static byte[] RandomBytes(int size)
        {
            byte[] bytes = new byte[size];
            using (RandomNumberGenerator generator = RandomNumberGenerator.Create())
            {
                generator.GetBytes(bytes);
            }
            return bytes;
        }
    }
}
