// Stands in for the licence library (XMLLicensing), which can't be had here. The stand-in always
// refuses a licence; its string encryption is real: AES, reversible, from System.Security.Cryptography.
using System;
using System.Security.Cryptography;
using System.Text;

namespace XMLLicensing
{
    /// <summary>
    /// Encrypts short texts (for the registry) into Base64 strings and back.
    /// </summary>
    public static class Encryption
    {
        private static readonly byte[] key = SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes("XMLLicensing.Encryption"));

        /// <summary>
        /// AES with a new random IV each call; returns Base64 of the IV followed by the cipher text.
        /// </summary>
        public static string EncryptString(string text)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = key;
                aes.GenerateIV();
                using (ICryptoTransform encryptor = aes.CreateEncryptor())
                {
                    byte[] plain = Encoding.UTF8.GetBytes(text);
                    byte[] cipher = encryptor.TransformFinalBlock(plain, 0, plain.Length);
                    byte[] all = new byte[aes.IV.Length + cipher.Length];
                    Buffer.BlockCopy(aes.IV, 0, all, 0, aes.IV.Length);
                    Buffer.BlockCopy(cipher, 0, all, aes.IV.Length, cipher.Length);
                    return Convert.ToBase64String(all);
                }
            }
        }

        /// <summary>
        /// Gives back the text EncryptString was given; throws on a text it did not make.
        /// </summary>
        public static string DecryptString(string text)
        {
            byte[] all = Convert.FromBase64String(text);
            using (Aes aes = Aes.Create())
            {
                byte[] iv = new byte[aes.BlockSize / 8];
                Buffer.BlockCopy(all, 0, iv, 0, iv.Length);
                aes.Key = key;
                aes.IV = iv;
                using (ICryptoTransform decryptor = aes.CreateDecryptor())
                {
                    byte[] plain = decryptor.TransformFinalBlock(all, iv.Length, all.Length - iv.Length);
                    return Encoding.UTF8.GetString(plain);
                }
            }
        }
    }
}
