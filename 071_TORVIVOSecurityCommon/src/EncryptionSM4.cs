/*
 * Encrypts or decrypts a whole file in memory with SM4-CBC and PKCS#7 padding; both file methods
 * read the source, pass it through Process and write the result to dest.
 */
using System.IO;
using System.Text;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Modes;
using Org.BouncyCastle.Crypto.Paddings;
using Org.BouncyCastle.Crypto.Parameters;

namespace TORVIVO.Security
{
    /// <summary>SM4 file cipher of the mobile-CA clients: SM4-CBC with PKCS#7 padding, the key (and IV) the UTF-8 bytes of a 16-character key text.</summary>
    public static class EncryptionSM4
    {
        public static void SM4Enc(string source, string dest, string key)
        {
            File.WriteAllBytes(dest, Process(true, key, File.ReadAllBytes(source)));
        }

        public static void SM4Dec(string source, string dest, string key)
        {
            File.WriteAllBytes(dest, Process(false, key, File.ReadAllBytes(source)));
        }

        internal static byte[] Process(bool encrypt, string key, byte[] data)
        {
            // A null key becomes empty and fails the length check; the check counts UTF-8 bytes,
            // so non-ASCII characters make the key too long.
            byte[] k = Encoding.UTF8.GetBytes(key ?? "");
            if (k.Length != 16) throw new System.ArgumentException("SM4密钥必须为16字节");
            var cipher = new PaddedBufferedBlockCipher(new CbcBlockCipher(new SM4Engine()), new Pkcs7Padding());
            cipher.Init(encrypt, new ParametersWithIV(new KeyParameter(k), k));
            // With PKCS#7, encryption always adds padding: 20 bytes become 32, and 16 bytes also
            // become 32.
            return cipher.DoFinal(data);
        }
    }
}
