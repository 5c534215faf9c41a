// Stand-in for the CA USB key vendor driver TORVIVO.Security.DorsaTra_HA.SecurityService (missing everywhere), as
// 053 (DraneLin) calls it for its 'CA锁' branch. The key is the made-up key "DorsaTra_HA" of the CAKey stand-in
// (CAKeys/DorsaTra_HA.key). Files are encrypted with 3DES under a random key into a Base64 text file
// (<zip>.base64Enc); the envelope is a CMS envelope of that key to the key's encryption certificate and, when
// given, the tenderee's encryption certificate (Base64); the random hash is the SHA-1 (hex) of the key.
// A file's signature is that of its MD5 (lower-case hex text), as the mobile CA signs a file, so VerifySignFile checks
// either against the signing certificate it is given.
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Org.BouncyCastle.X509;
using TORVIVO.Stubs.CAKey;

namespace TORVIVO.Security.DorsaTra_HA
{
    public class SecurityService
    {
        private const string Holder = "示例投标有限公司";
        private const string OrgCode = "91610000MA6TEST001";

        private static CAKey Key { get { return CAKey.Open("DorsaTra_HA", Holder); } }

        public string SignFile(string file) { return Key.Sign(Md5Text(file)); }

        public string SignMD5(string md5) { return Key.Sign(Encoding.UTF8.GetBytes(md5 ?? "")); }

        /// <summary>The signature with the key's details, as 053's callers split it: 签名值|单位名称|机构代码|锁号（签名证书SN）|签名公钥|硬件序列号.</summary>
        public string SignData(string data)
        {
            return string.Join("|", Key.Sign(Encoding.UTF8.GetBytes(data ?? "")), GetCAName(), GetOrganizationCode(), GetSignCertSN(), GetPublicSignKey(), GetCASerial());
        }

        public bool VerifySignMD5(string md5, string sign, string pkey)
        {
            return CAKey.Verify(string.IsNullOrEmpty(pkey) ? GetPublicSignKey() : pkey, Encoding.UTF8.GetBytes(md5 ?? ""), sign);
        }

        public bool VerifySignFile(string file, string sign, string pkey)
        {
            return CAKey.Verify(string.IsNullOrEmpty(pkey) ? GetPublicSignKey() : pkey, Md5Text(file), sign);
        }

        private static byte[] Md5Text(string file)
        {
            using (var md5 = MD5.Create()) return Encoding.UTF8.GetBytes(string.Concat(md5.ComputeHash(File.ReadAllBytes(file)).Select(b => b.ToString("x2"))));
        }

        public string EncryptFile(string zipfile, string zbEncryptPublicKey, out string encfile, out string randHash)
        {
            return Encrypt(zipfile, out encfile, out randHash, Key.EncryptCert, CAKey.ReadCert(zbEncryptPublicKey));
        }

        public string EncryptFile(string zipfile, out string encfile, out string randHash)
        {
            return Encrypt(zipfile, out encfile, out randHash, Key.EncryptCert);
        }

        public string EncryptFileOnlyBYZBPKey(string zipfile, string zbEncryptPublicKey, out string encfile, out string randHash)
        {
            return Encrypt(zipfile, out encfile, out randHash, CAKey.ReadCert(zbEncryptPublicKey));
        }

        public void DecryptFile(string encfile, string dest, string envelope)
        {
            Decrypt(encfile, dest, envelope);
        }

        /// <summary>Decrypts and checks that the envelope's key is the one of <paramref name="randomHash"/>.</summary>
        public void DecryptAndValidateFile(string encfile, string dest, string envelope, string randomHash, string zbPublicEncryptKey)
        {
            string key = Decrypt(encfile, dest, envelope);
            if (!string.Equals(Sha1(key), randomHash, StringComparison.OrdinalIgnoreCase))
            {
                File.Delete(dest);
                throw new Exception("数字信封与随机数摘要不符，解密失败");
            }
        }

        private static string Encrypt(string zipfile, out string encfile, out string randHash, params X509Certificate[] recipients)
        {
            byte[] raw = new byte[12];
            using (var r = RandomNumberGenerator.Create()) r.GetBytes(raw);
            string key = Convert.ToBase64String(raw);
            encfile = zipfile + ".base64Enc";
            File.WriteAllText(encfile, Convert.ToBase64String(TripleDes(true, key, File.ReadAllBytes(zipfile))));
            randHash = Sha1(key);
            return CAKey.Envelope(Encoding.ASCII.GetBytes(key), recipients);
        }

        private static string Decrypt(string encfile, string dest, string envelope)
        {
            byte[] opened = Key.OpenEnvelope(envelope);
            if (opened == null) throw new Exception("数字信封不是本CA锁加密的，解密失败");
            string key = Encoding.ASCII.GetString(opened);
            File.WriteAllBytes(dest, TripleDes(false, key, Convert.FromBase64String(File.ReadAllText(encfile))));
            return key;
        }

        private static byte[] TripleDes(bool encrypt, string key, byte[] data)
        {
            using (var des = TripleDES.Create())
            {
                des.Key = Encoding.ASCII.GetBytes(key).Take(16).Concat(Encoding.ASCII.GetBytes(key).Take(8)).ToArray();
                des.IV = new byte[8];
                var t = encrypt ? des.CreateEncryptor() : des.CreateDecryptor();
                return t.TransformFinalBlock(data, 0, data.Length);
            }
        }

        private static string Sha1(string text)
        {
            using (var sha = SHA1.Create()) return string.Concat(sha.ComputeHash(Encoding.UTF8.GetBytes(text)).Select(b => b.ToString("X2")));
        }

        public string GetCAName() { return CAKey.Holder(Key.SignCert); }
        public string GetCASerial() { return Key.KeyId; }
        public string GetCATermOfValidity() { return Key.SignCert.NotAfter.ToLocalTime().ToString("yyyy-MM-dd"); }
        /// <summary>CA type: 46006 (其他组织).</summary>
        public string GetCAType() { return "46006"; }
        public string GetEncryptCertSN() { return CAKey.Serial(Key.EncryptCert); }
        public string GetIssuer() { return Key.SignCert.IssuerDN.GetValueList(Org.BouncyCastle.Asn1.X509.X509Name.CN)[0].ToString(); }
        public string GetOrganizationCode() { return OrgCode; }
        public string GetPublicEncryptKey() { return CAKey.Base64(Key.EncryptCert); }
        public string GetPublicSignKey() { return CAKey.Base64(Key.SignCert); }
        public string GetSignCertSN() { return CAKey.Serial(Key.SignCert); }
    }
}
