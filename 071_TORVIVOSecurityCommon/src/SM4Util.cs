using System;
using System.IO;
using System.Text;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Parameters;
using TORVIVO.Framework;

namespace TORVIVO.Security.Common
{
    /// <summary>
    /// SM4-ECB file cipher of the CA drivers. The key is the 16-character hex text of SecurityHelper.GetRandom(16)
    /// (its ASCII bytes are the SM4 key); the envelope carries Base64(HexToBytes(text)), which decryption takes.
    /// The last block is zero-filled; the content size given back cuts it off again.
    /// </summary>
    public static class SM4Util
    {
        public static void SM4_ECB_Encrypt(string key, string source, string dest, out int contentSize)
        {
            byte[] data = File.ReadAllBytes(source);
            contentSize = data.Length;
            byte[] padded = new byte[(data.Length + 15) / 16 * 16];
            Buffer.BlockCopy(data, 0, padded, 0, data.Length);
            File.WriteAllBytes(dest, Process(true, KeyOfText(key), padded));
        }

        public static void SM4_ECB_Decrypt(string base64Key, string source, string dest, int contentSize)
        {
            string text = SecurityHelper.BytesToHex(Convert.FromBase64String(base64Key), "");
            byte[] plain = Process(false, KeyOfText(text), File.ReadAllBytes(source));
            if (contentSize < 0 || contentSize > plain.Length) throw new InvalidDataException("加密文件长度与原文长度不符");
            using (var fs = new FileStream(dest, FileMode.Create, FileAccess.Write)) fs.Write(plain, 0, contentSize);
        }

        private static byte[] KeyOfText(string key)
        {
            byte[] bytes = Encoding.ASCII.GetBytes(key ?? "");
            if (bytes.Length != 16) throw new ArgumentException("SM4密钥必须为16个字符");
            return bytes;
        }

        private static byte[] Process(bool encrypt, byte[] key, byte[] data)
        {
            if (data.Length % 16 != 0) throw new InvalidDataException("SM4密文长度不是16的倍数");
            var engine = new SM4Engine();
            engine.Init(encrypt, new KeyParameter(key));
            byte[] output = new byte[data.Length];
            for (int i = 0; i < data.Length; i += 16) engine.ProcessBlock(data, i, output, i);
            return output;
        }
    }
}
