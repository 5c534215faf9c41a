// Stand-in for the Epoint-platform CA plug-in (missing everywhere) that the regions 008 (DalviTix), 012 (ValraNor) and
// 013/014 (VeltaBex, ValreDex) name as their 加解密 driver and call, inside the security host 057, through ISecurity and
// their extension interfaces (ISecurityExtension / ISecurityExtensionForEpoint / ISecurityExtensionForAlvorio:
// EncryptFile to the tenderee, DecryptAndValidateFile, DecryptFile, GetCheckNo, GetOrganizationCode, SignData).
// The key is the made-up USB key of the DorsaTra_HA driver stand-in (CAKey "DorsaTra_HA", holder 示例投标有限公司),
// which does the signing and the envelope encryption. GetCheckNo, the vendor's anti-forgery code, is made up here:
// the upper-case MD5 of "company|code" signed by nothing else.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using TORVIVO.Framework;

namespace TORVIVO.Security.Epoint
{
    public class SecurityService : ISecurity, IRegionService
    {
        private readonly DorsaTra_HA.SecurityService ca = new DorsaTra_HA.SecurityService();

        public IntPtr ParentHandle { get; set; }

        public bool InitService() { return true; }

        public string SignMD5(string md5) { return ca.SignMD5(md5); }

        public bool VerifySignMD5(string md5, string sign, string key)
        {
            return Stubs.CAKey.CAKey.Verify(string.IsNullOrEmpty(key) ? GetPublicSignKey() : key, Encoding.UTF8.GetBytes(md5 ?? ""), sign);
        }

        public string SignFile(string file) { return ca.SignFile(file); }

        public bool VerifySignFile(string file, string sign, string key) { return ca.VerifySignFile(file, sign, key); }

        public string EncryptByCert(string text)
        {
            return Stubs.CAKey.CAKey.Envelope(Encoding.UTF8.GetBytes(text ?? ""), Stubs.CAKey.CAKey.ReadCert(GetPublicEncryptKey()));
        }

        public string DecryptByCert(string text, string certid = null)
        {
            var opened = Stubs.CAKey.CAKey.Open("DorsaTra_HA", GetCAName()).OpenEnvelope(text);
            if (opened == null) throw new Exception("密文不是本CA锁加密的，解密失败");
            return Encoding.UTF8.GetString(opened);
        }

        /// <summary>Encrypts source into dest (Base64 text) and returns the envelope of its key.</summary>
        public string EncryptFile(string source, string dest)
        {
            string enc, randHash;
            string envelope = ca.EncryptFile(source, out enc, out randHash);
            if (!string.Equals(Path.GetFullPath(enc), Path.GetFullPath(dest), StringComparison.OrdinalIgnoreCase))
            {
                if (File.Exists(dest)) File.Delete(dest);
                File.Move(enc, dest);
            }
            return envelope;
        }

        /// <summary>Encrypts the bid zip for the bidder and the tenderee (<paramref name="zbEncryptPublicKey"/>): returns the envelope.</summary>
        public string EncryptFile(string zipBidFile, string zbEncryptPublicKey, out string encBase64File, out string randHash)
        {
            return ca.EncryptFile(zipBidFile, zbEncryptPublicKey, out encBase64File, out randHash);
        }

        public string EncryptFile(string zipfile, out string encfile, out string randHash)
        {
            return ca.EncryptFile(zipfile, out encfile, out randHash);
        }

        public void DecryptFile(string source, string dest, string envelope) { ca.DecryptFile(source, dest, envelope); }

        public void DecryptAndValidateFile(string encBase64, string dest, string envelope, string randomHash, string zbPublicEncryptKey)
        {
            ca.DecryptAndValidateFile(encBase64, dest, envelope, randomHash, zbPublicEncryptKey);
        }

        /// <summary>防伪码 of <paramref name="code"/> for <paramref name="company"/>.</summary>
        public string GetCheckNo(string company, string code)
        {
            using (var md5 = MD5.Create())
            {
                var sb = new StringBuilder();
                foreach (var b in md5.ComputeHash(Encoding.UTF8.GetBytes((company ?? "") + "|" + (code ?? "")))) sb.Append(b.ToString("X2"));
                return sb.ToString();
            }
        }

        // The JS-crypto (点对点) calls of 021's ISecurityExtensionForEpoint: bidder-only encryption, opened with the same key.
        public string SignFile_OnlyJS(string file) { return ca.SignFile(file); }
        public string EncryptFile_OnlyJS(string zipfile, string zbEncryptPublicKey, out string encfile, out string randHash) { return ca.EncryptFile(zipfile, zbEncryptPublicKey, out encfile, out randHash); }
        public void DecryptAndValidateFile_OnlyJS(string encfile, string dest, string envelope, string randomHash, string zbPublicEncryptKey) { ca.DecryptAndValidateFile(encfile, dest, envelope, randomHash, zbPublicEncryptKey); }
        public string EncryptFile_OnlyJS_WithOutZBPK(string zipfile, out string encfile, out string randHash) { return ca.EncryptFile(zipfile, out encfile, out randHash); }
        public void DecryptAndValidateFile_OnlyJS_WithOutZBPK(string encfile, string dest, string envelope) { ca.DecryptFile(encfile, dest, envelope); }
        public void Close(bool success) { }

        public string GetOrganizationCode() { return ca.GetOrganizationCode(); }

        /// <summary>Signs <paramref name="orgData"/> for the provincial library login: "CA锁|sign|name|org|cano|cert|hwsn".</summary>
        public string SignData(string orgData)
        {
            return string.Join("|", "CA锁", ca.SignData(orgData), GetCAName(), GetOrganizationCode(), GetCASerial(), GetPublicSignKey(), GetCASerial());
        }

        public string GetIssuer() { return ca.GetIssuer(); }
        public string GetCASerial() { return ca.GetCASerial(); }
        public string GetCAName() { return ca.GetCAName(); }
        public string GetPublicSignKey() { return ca.GetPublicSignKey(); }
        public string GetPublicEncryptKey() { return ca.GetPublicEncryptKey(); }
        public string GetEncryptCertSN() { return ca.GetEncryptCertSN(); }
        public string GetSignCertSN() { return ca.GetSignCertSN(); }
    }
}
