using System;
using System.Security.Cryptography;
using System.Text;

namespace PDFSplitMerge
{
    /// <summary>
    /// Encrypts the entries of the licence file, one line each: AES with a key derived from the
    /// given key text, the random IV ahead of the cipher text, in Base64.
    /// </summary>
    public static class Security
    {
        public static string Encrypt(string text, string key)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(key));
                byte[] cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(text), aes.IV);
                byte[] line = new byte[aes.IV.Length + cipher.Length];
                aes.IV.CopyTo(line, 0);
                cipher.CopyTo(line, aes.IV.Length);
                return Convert.ToBase64String(line);
            }
        }

        public static string Decrypt(string line, string key)
        {
            byte[] data = Convert.FromBase64String(line);
            using (Aes aes = Aes.Create())
            {
                aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(key));
                int ivLength = aes.BlockSize / 8;
                return Encoding.UTF8.GetString(aes.DecryptCbc(data.AsSpan(ivLength), data.AsSpan(0, ivLength)));
            }
        }
    }
}
