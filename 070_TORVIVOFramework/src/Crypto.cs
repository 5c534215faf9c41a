// Area E: hashing, crypto, ids.
using System;
using System.IO;
using System.Linq;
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

        /// <summary>A new GUID in the "N" form (32 hex digits, no hyphens).</summary>
        public static string GetGuidN()
        {
            return Guid.NewGuid().ToString("N");
        }
    }

    /// <summary>Hashes, random keys and the symmetric ciphers the parts use.</summary>
    public static partial class SecurityHelper
    {
        const string RandomChars = "0123456789ABCDEF";

        /// <summary>A random key of <paramref name="length"/> hex digits (cryptographic random source); the CA plug-ins
        /// turn it into bytes with <see cref="HexToBytes"/>.</summary>
        public static string GetRandom(int length)
        {
            var bytes = new byte[length];
            using (var rng = RandomNumberGenerator.Create()) rng.GetBytes(bytes);
            var sb = new StringBuilder(length);
            foreach (byte b in bytes) sb.Append(RandomChars[b % RandomChars.Length]);
            return sb.ToString();
        }

        internal static string ToHex(byte[] hash)
        {
            var sb = new StringBuilder(hash.Length * 2);
            foreach (byte b in hash) sb.Append(b.ToString("x2"));
            return sb.ToString();
        }

        /// <summary>The bytes as upper-case hex, <paramref name="separator"/> between bytes.</summary>
        public static string BytesToHex(byte[] bytes, string separator)
        {
            return string.Join(separator ?? string.Empty, bytes.Select(b => b.ToString("X2")));
        }

        /// <summary>Hex text (either case; spaces and '-' ignored) as bytes.</summary>
        public static byte[] HexToBytes(string hex)
        {
            string h = new string((hex ?? string.Empty).Where(c => !char.IsWhiteSpace(c) && c != '-').ToArray());
            if (h.Length % 2 != 0) throw new FormatException("十六进制字符串长度必须为偶数");
            var bytes = new byte[h.Length / 2];
            for (int i = 0; i < bytes.Length; i++) bytes[i] = Convert.ToByte(h.Substring(i * 2, 2), 16);
            return bytes;
        }

        /// <summary>SHA-1 of the file's bytes, upper-case hex (what the parts' own GetSha1Hash compares with).</summary>
        public static string SHA1FileHash(string file)
        {
            using (var sha1 = SHA1.Create())
            using (var fs = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                return ToHex(sha1.ComputeHash(fs)).ToUpper();
        }

        /// <summary>SHA-1 of the UTF-8 bytes of the text, upper-case hex.</summary>
        public static string SHA1HashWithUTF8(string text)
        {
            using (var sha1 = SHA1.Create())
                return ToHex(sha1.ComputeHash(Encoding.UTF8.GetBytes(text ?? string.Empty))).ToUpper();
        }

        /// <summary>DES-CBC (PKCS#7) decryption; the first 8 bytes of <paramref name="key"/> and <paramref name="iv"/> are used.</summary>
        public static byte[] UnDes(byte[] data, byte[] key, byte[] iv)
        {
            using (var des = new DESCryptoServiceProvider { Mode = CipherMode.CBC, Padding = PaddingMode.PKCS7 })
            using (var decryptor = des.CreateDecryptor(key.Take(8).ToArray(), iv.Take(8).ToArray()))
                return decryptor.TransformFinalBlock(data, 0, data.Length);
        }

        // The product's own ciphers for the project names it reports in its usage log are not known. GEBEncryptString and
        // WELDANIAEncryptString therefore use AES-128 (BCL, ECB, PKCS#7: equal names give equal text in the log) under fixed
        // keys of their own, giving base64; nothing in the product decrypts them.
        static readonly byte[] GEBKey = Encoding.ASCII.GetBytes("TORVIVO.GEB8.LOG");
        static readonly byte[] WELDANIAKey = Encoding.ASCII.GetBytes("TORVIVO.WELDANIA");

        static string AesEncryptString(string text, byte[] key)
        {
            if (string.IsNullOrEmpty(text)) return string.Empty;
            using (var aes = Aes.Create())
            {
                aes.Mode = CipherMode.ECB;
                aes.Padding = PaddingMode.PKCS7;
                aes.Key = key;
                byte[] input = Encoding.UTF8.GetBytes(text);
                using (var encryptor = aes.CreateEncryptor())
                    return Convert.ToBase64String(encryptor.TransformFinalBlock(input, 0, input.Length));
            }
        }

        /// <summary>The text encrypted for the usage log (AES, base64); "" for empty text.</summary>
        public static string GEBEncryptString(this string text)
        {
            return AesEncryptString(text, GEBKey);
        }

        /// <summary>The text encrypted for the WELDANIA platform's usage log (AES, base64); "" for empty text.</summary>
        public static string WELDANIAEncryptString(string text)
        {
            return AesEncryptString(text, WELDANIAKey);
        }

        /// <summary>MD5 of the file's bytes, lower-case hex.</summary>
        public static string MD5FileHash(this string file)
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

    /// <summary>MD5 digests of text.</summary>
    public static partial class MD5Helper
    {
        /// <summary>MD5 of the text's bytes (UTF-8 when no encoding is given), lower-case hex.</summary>
        public static string GetMD5FromString(this string text, Encoding encoding = null)
        {
            using (var md5 = MD5.Create())
                return SecurityHelper.ToHex(md5.ComputeHash((encoding ?? Encoding.UTF8).GetBytes(text ?? string.Empty)));
        }

        /// <summary>MD5 of the UTF-8 bytes of the text, upper-case hex.</summary>
        public static string CreateMD5Hash(string text)
        {
            return GetMD5FromString(text).ToUpperInvariant();
        }
    }
}
