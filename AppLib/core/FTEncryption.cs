using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace AppLib.core
{
    /// <summary>
    /// Hashes, and the encryption of the request data that programs hand each other (command
    /// lines, server replies): AES with a key made from the shared key text.
    /// </summary>
    public static class FTEncryption
    {
        /// <summary>MD5 of the UTF-8 text as 32 lower-case hex digits.</summary>
        public static string MD5_Hash(string value)
        {
            using (MD5 md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(value ?? string.Empty));
                StringBuilder sb = new StringBuilder(32);
                foreach (byte b in hash) sb.Append(b.ToString("x2"));
                return sb.ToString();
            }
        }

        /// <summary>The one-way form in which passwords are kept: MD5 as 32 lower-case hex digits.</summary>
        public static string MD5_Encryption(string value)
        {
            return MD5_Hash(value);
        }

        /// <summary>Encrypts <paramref name="data"/> with <paramref name="key"/>; Base64 of IV and cipher text.</summary>
        public static string Mobile_GetEncryptedRequestData(string data, string key)
        {
            using (Aes aes = CreateAes(key))
            {
                aes.GenerateIV();
                using (MemoryStream ms = new MemoryStream())
                {
                    ms.Write(aes.IV, 0, aes.IV.Length);
                    using (CryptoStream cs = new CryptoStream(ms, aes.CreateEncryptor(), CryptoStreamMode.Write))
                    {
                        byte[] plain = Encoding.UTF8.GetBytes(data ?? string.Empty);
                        cs.Write(plain, 0, plain.Length);
                    }
                    return Convert.ToBase64String(ms.ToArray());
                }
            }
        }

        /// <summary>Decrypts what Mobile_GetEncryptedRequestData made with the same key; throws on other input.</summary>
        public static string Mobile_GetDecryptedRequestData(string data, string key)
        {
            byte[] all = Convert.FromBase64String(data);
            using (Aes aes = CreateAes(key))
            {
                byte[] iv = new byte[16];
                Array.Copy(all, iv, 16);
                aes.IV = iv;
                using (ICryptoTransform dec = aes.CreateDecryptor())
                {
                    byte[] plain = dec.TransformFinalBlock(all, 16, all.Length - 16);
                    return Encoding.UTF8.GetString(plain);
                }
            }
        }

        private static Aes CreateAes(string key)
        {
            Aes aes = Aes.Create();
            using (SHA256 sha = SHA256.Create())
            {
                aes.Key = sha.ComputeHash(Encoding.UTF8.GetBytes(key ?? string.Empty));
            }
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.PKCS7;
            return aes;
        }
    }
}
