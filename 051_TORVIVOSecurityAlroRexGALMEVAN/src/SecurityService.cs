using System.Collections.Generic;
using TORVIVO.Security.AlroRex.GALMEVAN.StatusHelper;
using TORVIVO.Security.Common;

namespace TORVIVO.Security.AlroRex.GALMEVAN
{
    /// <summary>
    /// The 手机盾 (mobile CA) service as 052 uses it: the jobs of the static CryptoHelper_GALMEVAN under instance members.
    /// </summary>
    public class SecurityService
    {
        /// <summary>Shows the QR dialog of the kind; 签名上传 takes the encryption QR code, which brings the user's encryption certificate.</summary>
        public bool CreateQRCode(QRCodeType type)
        {
            return CryptoHelper_GALMEVAN.CreatQRCode(type == QRCodeType.签名上传 ? QRCodeType.加密 : type);
        }

        public string SignFile(string file) { return CryptoHelper_GALMEVAN.SignFile(file); }

        public bool VerifySignFile(string file, string sign, string algorithm) { return CryptoHelper_GALMEVAN.VerifySignFile(file, sign, algorithm); }

        public string EncryptFile(string source, string dest, out int contentSize) { return CryptoHelper_GALMEVAN.EncryptFile(source, dest, out contentSize); }

        public void DecryptFile(string source, string dest, CAItemEX item, int contentSize) { CryptoHelper_GALMEVAN.DecryptFile(source, dest, item, contentSize); }

        public void Close() { CryptoHelper_GALMEVAN.CleanCaches(); }

        public string GetPublicSignKey() { return CryptoHelper_GALMEVAN._SignPubKey; }
        public string GetSignCertSN() { return CryptoHelper_GALMEVAN._SignSerialNum; }
        public string GetSignAlgorithmType() { return CryptoHelper_GALMEVAN._signAlgorithmType; }
        public string GetPublicEncryptKey() { return CryptoHelper_GALMEVAN._EncryptPubKey; }
        public string GetEncryptCertSN() { return CryptoHelper_GALMEVAN._EncryptSerialNum; }
        /// <summary>The CA institution's code.</summary>
        public string GetIssuer() { return CryptoHelper_GALMEVAN._caOrgType; }
        public string GetCASerial() { return CryptoHelper_GALMEVAN._EncryptSerialNum; }
        public string GetCAName() { return CryptoHelper_GALMEVAN.GetCAName(); }
        public string GetlegalCode() { return CryptoHelper_GALMEVAN._legalCode; }
        public Dictionary<string, string> GetCAInfo() { return CryptoHelper_GALMEVAN.GetCAInfo(); }
    }
}
