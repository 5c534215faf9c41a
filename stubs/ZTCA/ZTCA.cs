// Stand-in for the 陕西互通CA USB key's COM control "ZhuTong.MulTiCAVerify.ZTCA"
// (CLSID {547029A8-8985-463E-99EA-6D42795934D9}), which 054 calls late-bound.
// One key is plugged in: the made-up key "ZTCA" of the CAKey stand-in (CAKeys/ZTCA.key), issued with the PIN 123456,
// under which it keeps its private keys. VerifyPin, signing and decrypting check the PIN by opening them with it.
using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Cryptography;
using System.Text;
using TORVIVO.Stubs.CAKey;

namespace ZhuTong.MulTiCAVerify
{
    [Guid("547029A8-8985-463E-99EA-6D42795934D9")]
    public class ZTCA
    {
        private const string Holder = "示例投标有限公司（陕西省公共资源交易子证1）";
        private string client;

        /// <summary>The key as issued: made up at its first use with the PIN 123456.</summary>
        static ZTCA()
        {
            CAKey.Open("ZTCA", Holder, false, "123456");
        }

        private static CAKey Key { get { return CAKey.Open("ZTCA", Holder); } }

        /// <summary>The key with its private keys opened by <paramref name="pin"/>; null for a wrong PIN.</summary>
        private static CAKey Unlock(string pin)
        {
            try { return CAKey.Open("ZTCA", Holder, false, pin ?? ""); }
            catch (UnauthorizedAccessException) { return null; }
        }

        public bool AssignClient(string clientCode)
        {
            client = clientCode;
            return !string.IsNullOrEmpty(clientCode);
        }

        public int GetKeyCount() { return 1; }

        public string GetSerialNumber() { return Key.KeyId; }

        public string EnumKeyInfo(string filter)
        {
            var key = Key;
            return "<KeyList><Key><序列号>" + SecurityElement.Escape(CAKey.Serial(key.SignCert)) + "</序列号><证书持有者>" + SecurityElement.Escape(CAKey.Holder(key.SignCert))
                + "</证书持有者><证书到期时间>" + key.SignCert.NotAfter.ToLocalTime().ToString("yyyy-MM-dd") + "</证书到期时间></Key></KeyList>";
        }

        /// <summary>Whether <paramref name="pin"/> is the key's PIN (the PIN dialog asks before it takes a PIN).</summary>
        public bool VerifyPin(string pin) { return Unlock(pin) != null; }

        /// <summary>Encrypts the text with a random AES key (cipher, Base64) and wraps that key to the encryption certificate (wrappedKey).</summary>
        public bool Encrypt(string text, ref string cipher, ref string wrappedKey, string certId, string pin)
        {
            byte[] key = new byte[32];
            using (var r = RandomNumberGenerator.Create()) r.GetBytes(key);
            cipher = Convert.ToBase64String(Aes(true, key, Encoding.UTF8.GetBytes(text ?? "")));
            wrappedKey = CAKey.Envelope(key, Key.EncryptCert);
            return true;
        }

        /// <summary>Unwraps the key with the encryption key (PIN checked) and decrypts the cipher into plain; plain stays empty on failure.</summary>
        public bool Decrypt(string certId, ref string plain, string cipher, string wrappedKey, string reserved, string pin)
        {
            var unlocked = Unlock(pin);
            if (unlocked == null) return false;
            try
            {
                byte[] key = unlocked.OpenEnvelope(wrappedKey);
                if (key == null) return false;
                plain = Encoding.UTF8.GetString(Aes(false, key, Convert.FromBase64String(cipher)));
                return true;
            }
            catch (Exception) { return false; }
        }

        /// <summary>The signing (true) or encryption certificate, Base64.</summary>
        public string GetCert(bool sign) { return CAKey.Base64(sign ? Key.SignCert : Key.EncryptCert); }

        /// <summary>Signature of the text (PIN checked), Base64; empty on a wrong PIN.</summary>
        public string Signature(string text, string certId, string pin)
        {
            var unlocked = Unlock(pin);
            return unlocked != null ? unlocked.Sign(Encoding.UTF8.GetBytes(text ?? "")) : "";
        }

        private static byte[] Aes(bool encrypt, byte[] key, byte[] data)
        {
            using (var aes = System.Security.Cryptography.Aes.Create())
            {
                aes.Key = key;
                aes.IV = new byte[16];
                var t = encrypt ? aes.CreateEncryptor() : aes.CreateDecryptor();
                return t.TransformFinalBlock(data, 0, data.Length);
            }
        }
    }
}
