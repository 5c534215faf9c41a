/*
 * Encrypts or decrypts a whole file with AES. Both public methods share one Transform, which
 * checks the key and streams the source through a CryptoStream into dest; File.Create overwrites
 * any existing dest.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace TORVIVO.Security.PelbeNo
{
    /// <summary>AES file cipher of the bid files: AES-256-CBC (PKCS#7), the key the UTF-8 bytes of a 32-character key text, the IV its first 16 bytes.</summary>
    public static class AESHelper
    {
        public static void AESEncryptFile(string source, string dest, string key)
        {
            Transform(true, source, dest, key);
        }

        public static void AESDecryptFile(string source, string dest, string key)
        {
            Transform(false, source, dest, key);
        }

        private static void Transform(bool encrypt, string source, string dest, string key)
        {
            byte[] k = Encoding.UTF8.GetBytes(key ?? "");
            // The check counts UTF-8 bytes, not characters: 32 ASCII characters pass, but 10
            // Chinese characters (30 bytes) plus 2 ASCII characters also pass.
            if (k.Length != 32) throw new ArgumentException("AES密钥必须为32个字符");
            using (var aes = Aes.Create())
            {
                aes.Key = k;
                // The IV is the key's first 16 bytes, so a given key always gives the same IV.
                aes.IV = k.Take16();
                using (var input = File.OpenRead(source))
                using (var output = File.Create(dest))
                using (var crypto = new CryptoStream(output, encrypt ? aes.CreateEncryptor() : aes.CreateDecryptor(), CryptoStreamMode.Write))
                    input.CopyTo(crypto);
            }
        }

        /// <summary>
        /// This reads 16 bytes without its own length check; it relies on the 32-byte check in
        /// Transform.
        /// </summary>
        private static byte[] Take16(this byte[] bytes)
        {
            var iv = new byte[16];
            Buffer.BlockCopy(bytes, 0, iv, 0, 16);
            return iv;
        }
    }
}
