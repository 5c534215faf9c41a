// Area E: hashing, crypto, ids.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace TORVIVO.Framework
{
    /// <summary>New unique ids.</summary>
    public static partial class GuidHelper
    {
        /// <summary>A new GUID in the "D" form (with hyphens).</summary>
        public static string GetGuid()
        {
            return Guid.NewGuid().ToString();
        }
    }

    /// <summary>Hashes, random keys and the symmetric ciphers the parts use.</summary>
    public static partial class SecurityHelper
    {
        const string RandomChars = "0123456789abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ";

        /// <summary>A random key of <paramref name="length"/> letters and digits (cryptographic random source).</summary>
        public static string GetRandom(int length)
        {
            var bytes = new byte[length];
            using (var rng = RandomNumberGenerator.Create()) rng.GetBytes(bytes);
            var sb = new StringBuilder(length);
            foreach (byte b in bytes) sb.Append(RandomChars[b % RandomChars.Length]);
            return sb.ToString();
        }

        static string ToHex(byte[] hash)
        {
            var sb = new StringBuilder(hash.Length * 2);
            foreach (byte b in hash) sb.Append(b.ToString("x2"));
            return sb.ToString();
        }

        /// <summary>MD5 of the file's bytes, lower-case hex.</summary>
        public static string MD5FileHash(string file)
        {
            using (var md5 = MD5.Create())
            using (var fs = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                return ToHex(md5.ComputeHash(fs));
        }

        /// <summary>MD5 of the UTF-8 bytes of the text, lower-case hex.</summary>
        public static string MD5StringHash(this string text)
        {
            using (var md5 = MD5.Create())
                return ToHex(md5.ComputeHash(Encoding.UTF8.GetBytes(text ?? string.Empty)));
        }

        /// <summary>RC4 (ARC4) stream cipher over a file; the key is the UTF-8 bytes of <paramref name="key"/>.</summary>
        public static void RC4EncryptFile(string source, string dest, string key)
        {
            RC4File(source, dest, key);
        }

        /// <summary>Inverse of <see cref="RC4EncryptFile"/> (RC4 is its own inverse).</summary>
        public static void RC4DecryptFile(string source, string dest, string key)
        {
            RC4File(source, dest, key);
        }

        static void RC4File(string source, string dest, string key)
        {
            byte[] k = Encoding.UTF8.GetBytes(key ?? string.Empty);
            if (k.Length == 0) throw new ArgumentException("RC4 key is empty", nameof(key));
            var s = new byte[256];
            for (int n = 0; n < 256; n++) s[n] = (byte)n;
            for (int n = 0, m = 0; n < 256; n++)
            {
                m = (m + s[n] + k[n % k.Length]) & 0xFF;
                byte t = s[n]; s[n] = s[m]; s[m] = t;
            }
            string dir = Path.GetDirectoryName(Path.GetFullPath(dest));
            if (!Directory.Exists(dir)) Directory.CreateDirectory(dir);
            var buf = new byte[64 * 1024];
            int i = 0, j = 0;
            using (var input = new FileStream(source, FileMode.Open, FileAccess.Read, FileShare.Read))
            using (var output = new FileStream(dest, FileMode.Create, FileAccess.Write))
            {
                int read;
                while ((read = input.Read(buf, 0, buf.Length)) > 0)
                {
                    for (int p = 0; p < read; p++)
                    {
                        i = (i + 1) & 0xFF;
                        j = (j + s[i]) & 0xFF;
                        byte t = s[i]; s[i] = s[j]; s[j] = t;
                        buf[p] ^= s[(s[i] + s[j]) & 0xFF];
                    }
                    output.Write(buf, 0, read);
                }
            }
        }
    }
}
