using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using TORVIVO.Common.EvvaTia;
using TORVIVO.Framework;

namespace TORVIVO.Security.EvvaTia
{
    /// <summary>The CA kind of the current operation.</summary>
    public enum CASort
    {
        未初始化 = -1,
        CA锁 = 1,
        移动CA = 2
    }

    /// <summary>
    /// The EvvaTia CA driver (host: the TalneVan bidder): each operation runs with the CA kind chosen in frmSelect,
    /// the CA key (陕西互通CA, the PelbeNo driver) or the mobile CA (the ZallaNix client, after its QR code is scanned;
    /// each file it signs by one more QR code, and its signature is checked against its signing certificate).
    /// Encrypting answers the JSON of an <see cref="EncryptResult"/> (CA类型 "1" key, "2" mobile CA; CipherKey the
    /// envelope); decrypting takes that result as Base64 JSON (for the key: CA类型 and 数字信封).
    /// The choice lasts until <see cref="CompleteOperate"/>.
    /// </summary>
    public class SecurityService : ISecurity, IRegionService
    {
        private static SecurityService current;
        private readonly Form frm = new Form();
        private readonly TORVIVO.Security.PelbeNo.SecurityService caService = new TORVIVO.Security.PelbeNo.SecurityService();
        private CASort CA类型 = CASort.未初始化;
        private TORVIVO.Security.ZallaNix.SecurityService QRService;

        public IntPtr ParentHandle { get; set; }

        public SecurityService()
        {
            current = this;
            frm.Opacity = 0d;
            frm.ShowInTaskbar = false;
            frm.Show();
            frm.Hide();
        }

        public static void ChangeSort(CASort casort)
        {
            current.CA类型 = casort;
        }

        public static void RegistZZXQRService(TORVIVO.Security.ZallaNix.SecurityService service)
        {
            current.QRService = service;
        }

        /// <summary>Has the CA kind chosen (and, for the mobile CA, the QR code scanned); throws when cancelled.</summary>
        private void Init()
        {
            frm.Invoke(new MethodInvoker(() =>
            {
                if (CA类型 == CASort.未初始化 && GMessageHelper.ShowDialogWithBg(new frmSelect(), ParentHandle) != DialogResult.OK)
                    throw new Exception("已取消操作，未选择CA类型");
                if (CA类型 == CASort.移动CA && QRService == null)
                    ShowQRCode(new frmGALMEVANGenerateQRCode(null));
            }));
        }

        /// <summary>Shows the QR code until it is scanned; throws when cancelled or failed.</summary>
        private void ShowQRCode(DraneLin.QRBaseForm form)
        {
            bool ok = GMessageHelper.ShowDialogWithBg(form, ParentHandle) == DialogResult.OK;
            if (form.LastException != null) throw form.LastException;
            if (!ok) throw new Exception("已取消操作，未扫描二维码");
        }

        /// <summary>The mobile CA's signature of the file (its MD5), once the phone has scanned the QR code for it;
        /// the CA scanned for the operation stays the current one.</summary>
        private string SignByQRCode(string file)
        {
            var operation = QRService;
            try
            {
                frm.Invoke(new MethodInvoker(() => ShowQRCode(new frmGALMEVANGenerateQRCode(new List<SignAndEncryptPara> { new SignAndEncryptPara { Source = file } }))));
                return QRService.Signature.messageSignatureValue;
            }
            finally
            {
                QRService = operation;
            }
        }

        /// <summary>Has the QR code for decrypting what <paramref name="encrypt"/> was encrypted to scanned.</summary>
        private void InitDecrypt(EncryptResult encrypt)
        {
            CA类型 = CASort.移动CA;
            QRService = null;
            frm.Invoke(new MethodInvoker(() => ShowQRCode(new frmGALMEVANDecryptQRCode(encrypt))));
        }

        private EncryptInfo_data Mobile
        {
            get
            {
                if (QRService?.EncryptInfo == null) throw new Exception("未扫码获取移动CA证书");
                return QRService.EncryptInfo;
            }
        }

        public bool InitService()
        {
            return true;
        }

        public string SignFile(string file)
        {
            Init();
            return CA类型 == CASort.CA锁 ? caService.SignFile(file) : SignByQRCode(file);
        }

        public bool VerifySignFile(string file, string sign, string key)
        {
            if (CA类型 == CASort.移动CA) return FileSignature.Verify(file, sign, key);
            return caService.VerifySignFile(file, sign, key);
        }

        public string SignMD5(string md5)
        {
            Init();
            return CA类型 == CASort.CA锁 ? caService.SignMD5(md5) : Mobile.dataSignatureValue;
        }

        public bool VerifySignMD5(string md5, string sign, string key)
        {
            return caService.VerifySignMD5(md5, sign, key);
        }

        public string EncryptByCert(string text)
        {
            return caService.EncryptByCert(text);
        }

        public string DecryptByCert(string text, string certid = null)
        {
            return caService.DecryptByCert(text, certid);
        }

        public string EncryptFile(string source, string dest)
        {
            return SignAndEncryptList(new List<string> { source }, new List<string> { dest });
        }

        public void DecryptFile(string source, string dest, string envelope)
        {
            DecryptFileList(new List<string> { source }, new List<string> { dest }, envelope);
        }

        /// <summary>Encrypts each source into its dest with the chosen CA and answers the <see cref="EncryptResult"/> JSON.</summary>
        public string SignAndEncryptList(List<string> source, List<string> dest)
        {
            Init();
            EncryptResult result;
            if (CA类型 == CASort.CA锁)
                result = new EncryptResult { CA类型 = "1", CipherKey = caService.SignAndEncryptList(source, dest) };
            else
            {
                result = QRService.EncryptFiles(source, dest);
                result.CA类型 = "2";
            }
            return JsonConvert.SerializeObject(result);
        }

        /// <summary>Decrypts each source into its dest with the CA the Base64 JSON <paramref name="envelope"/> names.</summary>
        public void DecryptFileList(List<string> source, List<string> dest, string envelope)
        {
            var json = JObject.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(envelope)));
            string sort = (string)json["CA类型"];
            if (sort == "1")
            {
                CA类型 = CASort.CA锁;
                caService.DecryptFileList(source, dest, (string)json["数字信封"]);
            }
            else if (sort == "2")
            {
                var encrypt = json.ToObject<EncryptResult>();
                InitDecrypt(encrypt);
                QRService.DecryptFiles(source, dest, encrypt);
            }
            else
                throw new Exception("未能识别文件的加密方式(CA锁/移动CA)");
        }

        /// <summary>Ends the operation: the next one asks for the CA kind again.</summary>
        public void CompleteOperate()
        {
            QRService?.Close();
            QRService = null;
            CA类型 = CASort.未初始化;
        }

        public string GetCAName()
        {
            Init();
            return CA类型 == CASort.CA锁 ? caService.GetCAName() : Mobile.orgName;
        }

        public string GetIssuer() { return CA类型 == CASort.移动CA ? Mobile.caOrgCode : caService.GetIssuer(); }
        public string GetCASerial() { return CA类型 == CASort.移动CA ? Mobile.encryptionCertSn : caService.GetCASerial(); }
        public string GetPublicSignKey() { return CA类型 == CASort.移动CA ? Mobile.signatureCert : caService.GetPublicSignKey(); }
        public string GetPublicEncryptKey() { return CA类型 == CASort.移动CA ? Mobile.encryptionCert : caService.GetPublicEncryptKey(); }
        public string GetEncryptCertSN() { return CA类型 == CASort.移动CA ? Mobile.encryptionCertSn : caService.GetEncryptCertSN(); }
        public string GetSignCertSN() { return CA类型 == CASort.移动CA ? Mobile.signatureCertSn : caService.GetSignCertSN(); }
        /// <summary>The validity of the signing certificate (the bid-information page's ISecurityAutoXmlJALRIREN_GetCATermOfValidity).</summary>
        public string GetCATermOfValidity()
        {
            return CA类型 == CASort.移动CA ? new System.Security.Cryptography.X509Certificates.X509Certificate2(Convert.FromBase64String(Mobile.signatureCert)).NotAfter.ToString("yyyy-MM-dd") : caService.GetCATermOfValidity();
        }
    }
}
