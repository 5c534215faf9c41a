// Stand-in for the CA USB key's vendor COM control "CryptoKit" (CryptoKitLib.CryptoAgent,
// CLSID {90BD0836-20E7-4956-AA25-ECDCBBCCE645}) and its interop assembly, as 050 calls it.
// The key is the made-up key "CryptoKit" of the CAKey stand-in (kept in CAKeys/CryptoKit.key): it really signs
// (PKCS#7 detached), verifies, and encrypts/decrypts messages and files with its certificates.
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using TORVIVO.Stubs.CAKey;

namespace CryptoKitLib
{
    [Guid("6B1E3F52-43A6-4C0B-9E36-4E2B0C5C3A11")]
    public interface ICryptoAgent
    {
        bool SetSM2CSPList(string cspName);
        bool SelectCertificate(string manufactory, string certSerialNumber, string container);
        string SelectEncryptCertificate(string manufactory, string certSerialNumber, string container);
        string GetSignCertInfo(string infoTypeID);
        string GetEncryptCertInfo(string infoTypeID);
        string GetKeyID(string cspName);
        string GenSymKey(string algorithm);
        bool SymEncryptFile(string sourceFile, string algorithm, string key, string encryptedFile);
        bool EncryptFileCMSEnvelopeEx(string sourceFile, string algorithm, string encryptedFile);
        bool DecryptFileCMSEnvelopeEx(string encryptedFile, string certType, string destFile);
        object EncryptSM2Msg(string message);
        object DecryptSM2Msg(string cipher);
        string SignMsgPKCS7(string message, string hashAlgorithm, bool attach);
        bool VerifyMsgSignaturePKCS7Detached(string signature, string certType, string message);
        string GetDriverVersion(string cspName);
    }

    [Guid("90BD0836-20E7-4956-AA25-ECDCBBCCE645")]
    public class CryptoAgent : ICryptoAgent
    {
        /// <summary>The CSP of the key in the stand-in.</summary>
        public const string CspName = "JKLX FOR LNMRSC CSP V1.1.0";
        private const string Holder = "示例投标有限公司";

        private static CAKey Key { get { return CAKey.Open("CryptoKit", Holder); } }

        public bool SetSM2CSPList(string cspName) { return cspName == CspName; }

        public bool SelectCertificate(string manufactory, string certSerialNumber, string container) { return true; }

        public string SelectEncryptCertificate(string manufactory, string certSerialNumber, string container) { return CAKey.Base64(Key.EncryptCert); }

        public string GetSignCertInfo(string infoTypeID) { return Info(Key.SignCert, infoTypeID); }

        public string GetEncryptCertInfo(string infoTypeID) { return Info(Key.EncryptCert, infoTypeID); }

        private static string Info(Org.BouncyCastle.X509.X509Certificate cert, string id)
        {
            switch (id)
            {
                case "SubjectCN": return CAKey.Holder(cert);
                case "CSPName": return CspName;
                case "SerialNumber": return CAKey.Serial(cert);
                case "CertTimeOut": return cert.NotAfter.ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss");
                case "CertType": return "SM2";
                case "CertContent": return CAKey.Base64(cert);
                default: return "";
            }
        }

        public string GetKeyID(string cspName) { return cspName == CspName ? Key.KeyId : ""; }

        public string GenSymKey(string algorithm) { return Convert.ToBase64String(RandomBytes(16)); }

        public bool SymEncryptFile(string sourceFile, string algorithm, string key, string encryptedFile)
        {
            using (var aes = Aes.Create())
            {
                aes.Key = Convert.FromBase64String(key);
                aes.IV = new byte[16];
                File.WriteAllBytes(encryptedFile, aes.CreateEncryptor().TransformFinalBlock(File.ReadAllBytes(sourceFile), 0, (int)new FileInfo(sourceFile).Length));
            }
            return true;
        }

        public bool EncryptFileCMSEnvelopeEx(string sourceFile, string algorithm, string encryptedFile)
        {
            File.WriteAllText(encryptedFile, CAKey.Envelope(File.ReadAllBytes(sourceFile), Key.EncryptCert));
            return true;
        }

        public bool DecryptFileCMSEnvelopeEx(string encryptedFile, string certType, string destFile)
        {
            byte[] plain = Key.OpenEnvelope(File.ReadAllText(encryptedFile));
            if (plain == null) return false;
            File.WriteAllBytes(destFile, plain);
            return true;
        }

        public object EncryptSM2Msg(string message) { return CAKey.Envelope(Encoding.UTF8.GetBytes(message ?? ""), Key.EncryptCert); }

        public object DecryptSM2Msg(string cipher)
        {
            byte[] plain = Key.OpenEnvelope(cipher);
            return plain == null ? "" : Encoding.UTF8.GetString(plain);
        }

        /// <summary>
        /// hashAlgorithm and attach are ignored here, whereas the real control honours both.
        /// </summary>
        public string SignMsgPKCS7(string message, string hashAlgorithm, bool attach) { return Key.SignPkcs7(Encoding.UTF8.GetBytes(message ?? "")); }

        public bool VerifyMsgSignaturePKCS7Detached(string signature, string certType, string message) { return CAKey.VerifyPkcs7(signature, Encoding.UTF8.GetBytes(message ?? "")); }

        /// <summary>
        /// Here the version is fixed whatever cspName is given; the real control reports the
        /// installed driver's version.
        /// </summary>
        public string GetDriverVersion(string cspName) { return "1.1.0"; }

        private static byte[] RandomBytes(int n)
        {
            var b = new byte[n];
            using (var r = RandomNumberGenerator.Create()) r.GetBytes(b);
            return b;
        }
    }
}
