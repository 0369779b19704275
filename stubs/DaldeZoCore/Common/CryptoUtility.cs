// Stand-in for the maker's common library: symmetric encryption of stored secrets.
using System.Security.Cryptography;
using System.Text;
using DaldeZoCore.Common.Models;

namespace DaldeZoCore.Common.Utilities
{
    public static class CryptoUtility
    {
        /// <summary>
        /// AES with the key's Key and IV (base 64); the result is base 64.
        /// </summary>
        public static string Encrypt(AESKey key, string plainText)
        {
            if (plainText == null)
            {
                return null;
            }
            using var aes = Create(key);
            var bytes = Encoding.UTF8.GetBytes(plainText);
            return Convert.ToBase64String(aes.EncryptCbc(bytes, aes.IV));
        }

        public static string Decrypt(AESKey key, string cipherText)
        {
            if (cipherText == null)
            {
                return null;
            }
            using var aes = Create(key);
            return Encoding.UTF8.GetString(aes.DecryptCbc(Convert.FromBase64String(cipherText), aes.IV));
        }

        private static Aes Create(AESKey key)
        {
            var aes = Aes.Create();
            aes.Key = Convert.FromBase64String(key.Key);
            aes.IV = Convert.FromBase64String(key.IV);
            return aes;
        }
    }
}
