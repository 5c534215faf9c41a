using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;
using TORVIVO.Common.EvvaTia;
using TORVIVO.Framework;

namespace TORVIVO.Security.ZallaNix
{
    /// <summary>
    /// The ZallaNix mobile-CA (中招协 CA互认共享 APP) client that 055 drives: apply for a QR code, poll it until the
    /// phone has scanned it, then fetch the user's encryption certificate (二维码), the decrypt authorisation (业务码)
    /// or the user's signature of a file (签名);
    /// encrypt files to the user's certificate and have the service open the envelope again.
    /// Settings: the keys tradingSystemCode, serviceUrl, clientId, clientSecret, signatureSecret, callbackRequestUrl,
    /// version of &lt;assembly&gt;.ini (section [system]).
    /// </summary>
    public class SecurityService
    {
        private static readonly string Ini = Path.ChangeExtension(Assembly.GetExecutingAssembly().Location, "ini");

        public ServiceIni serviceIni;
        private StatusHelper.QRCodeType qrCodeType;

        /// <summary>The user and certificate fetched after the 二维码 scan.</summary>
        public EncryptInfo_data EncryptInfo { get; private set; }

        /// <summary>The decrypt authorisation fetched after the 业务码 scan.</summary>
        public SignInfo_data DecryptInfo { get; private set; }

        /// <summary>The file's signature and the signer's certificate fetched after the 签名 scan.</summary>
        public SignatureValue_data Signature { get; private set; }

        public string Tid { get; private set; }

        public SecurityService()
        {
            serviceIni = new ServiceIni
            {
                tradingSystemCode = IniHelper.Get(Ini, "tradingSystemCode", ""),
                serviceUrl = IniHelper.Get(Ini, "serviceUrl", ""),
                clientId = IniHelper.Get(Ini, "clientId", ""),
                clientSecret = IniHelper.Get(Ini, "clientSecret", ""),
                signatureSecret = IniHelper.Get(Ini, "signatureSecret", ""),
                callbackRequestUrl = IniHelper.Get(Ini, "callbackRequestUrl", ""),
                version = IniHelper.Get(Ini, "version", ""),
            };
        }

        private PostParam NewParam(string serviceCode, string featureCode, string businessData)
        {
            var p = new PostParam { serviceIni = serviceIni };
            p.serviceCode = serviceCode;
            p.featureCode = featureCode;
            p.nonce = Guid.NewGuid().ToString().ToLower();
            p.timestamp = ((long)(DateTime.UtcNow.AddMinutes(5) - new DateTime(1970, 1, 1)).TotalSeconds).ToString();
            p.authorization = p.getAuthorization(serviceIni.clientId, serviceIni.clientSecret);
            p.businessData = businessData;
            p.signature = p.getSignature().ToLower();
            return p;
        }

        private string ServiceCode
        {
            get { return qrCodeType == StatusHelper.QRCodeType.业务码 ? "messageDecrypt" : qrCodeType == StatusHelper.QRCodeType.签名 ? "messageSignature" : "messageEncrypt"; }
        }

        /// <summary>
        /// Applies for a QR code: 二维码 asks for the user's encryption certificate, 业务码 for decrypting what was
        /// encrypted to the user of <paramref name="idCardHash"/> (type <paramref name="userType"/>, organisation <paramref name="orgCode"/>).
        /// </summary>
        public PostReturn_QrCodeInfo ApplyQrCode(StatusHelper.QRCodeType type, string idCardHash, string userType, string orgCode)
        {
            PostParam p;
            if (type == StatusHelper.QRCodeType.业务码)
                p = NewParam("messageDecrypt", "generateMessageDecryptQRCode", JsonConvert.SerializeObject(new { idCardHash, decryptionUserType = userType, orgCode }));
            else if (type == StatusHelper.QRCodeType.二维码)
                p = NewParam("messageEncrypt", "generateMessageEncryptQRCode", "");
            else
                throw new Exception(string.Format("未实现的二维码类型[{0}]", type));
            return Apply(type, p);
        }

        /// <summary>Applies for a QR code (签名) that has the phone sign the MD5 of the file <paramref name="signFilePath"/>.</summary>
        public PostReturn_QrCodeInfo ApplySignQrCode(string signFilePath)
        {
            return Apply(StatusHelper.QRCodeType.签名, NewParam("messageSignature", "generateMessageSignatureQRCode", JsonConvert.SerializeObject(new { signatureMessage = SecurityHelper.MD5FileHash(signFilePath) })));
        }

        private PostReturn_QrCodeInfo Apply(StatusHelper.QRCodeType type, PostParam p)
        {
            qrCodeType = type;
            Tid = null;
            return JsonConvert.DeserializeObject<PostReturn_QrCodeInfo>(HtmlRequstHelper.PostUrl(p, true));
        }

        /// <summary>True once the phone has scanned the code; the scan's result is then fetched.</summary>
        public bool QueryQrStatus(PostReturn_QrCodeInfo qr)
        {
            string tid = qr.data.tid;
            if (!HtmlRequstHelper.HtmlRequestForPollingQrStatusDynamic(NewParam(ServiceCode, "queryQRCodeScannedStatus", "{\"tid\":\"" + tid + "\"}")))
                return false;
            if (qrCodeType == StatusHelper.QRCodeType.业务码)
            {
                DecryptInfo = HtmlRequstHelper.HtmlRequestForSignInfoDynamic(NewParam("messageDecrypt", "getDecryptUserInfo", "{\"tid\":\"" + tid + "\"}")).data;
                if (string.IsNullOrEmpty(DecryptInfo.accessToken)) throw new Exception("授权令牌为空，解密失败！");
            }
            else if (qrCodeType == StatusHelper.QRCodeType.签名)
                Signature = HtmlRequstHelper.HtmlRequestForSignatureValueDynamic(NewParam("messageSignature", "getMessageSignatureValue", "{\"tid\":\"" + tid + "\"}")).data;
            else
            {
                EncryptInfo = HtmlRequstHelper.HtmlRequestForEncryptInfoDynamic(NewParam("messageEncrypt", "getUserEncryptionCert", "{\"tid\":\"" + tid + "\"}")).data;
                if (string.IsNullOrEmpty(EncryptInfo.encryptionCert)) throw new Exception("加密证书公钥为空，加密失败！");
            }
            Tid = tid;
            return true;
        }

        /// <summary>Encrypts each source into its dest with one random SM4 key and returns the result with the key's envelope (CipherKey) to the scanned user's certificate.</summary>
        public EncryptResult EncryptFiles(List<string> source, List<string> dest)
        {
            if (EncryptInfo == null) throw new Exception("未扫码获取加密证书");
            if (source.Count != dest.Count) throw new Exception("加密源文件和目标文件列表数量不相等");
            string key = SecurityHelper.GetRandom(16);
            for (int i = 0; i < source.Count; i++) EncryptionSM4.SM4Enc(source[i], dest[i], key);
            var info = EncryptInfo;
            string envelope = info.publicKeyAlgorithm == "01" ? EncryptionRSA.CmsEncrypt(key, info.encryptionCert) : EncryptionGM.CmsEncrypt(key, info.encryptionCert);
            return new EncryptResult
            {
                Tid = Tid, PersonalName = info.personName, TelephoneNumber = info.telephoneNumber, IdCardHash = info.idCardHash, OrgCode = info.orgCode,
                OrgName = info.orgName, EncryptionUserType = info.encryptionUserType, PublicKeyAlgorithm = info.publicKeyAlgorithm, CaOrgCode = info.caOrgCode,
                EncryptionCertSn = info.encryptionCertSn, EncryptionCert = info.encryptionCert, SignatureCertSn = info.signatureCertSn, SignatureCert = info.signatureCert,
                SignatureData = info.signatureData, DataSignatureValue = info.dataSignatureValue, CipherKey = envelope
            };
        }

        /// <summary>Has the service open the envelope of <paramref name="encrypt"/> (after the 业务码 scan) and decrypts each source into its dest.</summary>
        public void DecryptFiles(List<string> source, List<string> dest, EncryptResult encrypt)
        {
            if (DecryptInfo == null) throw new Exception("未扫码获取解密授权");
            if (source.Count != dest.Count) throw new Exception("解密源文件和目标文件列表数量不相等");
            var upload = new PostOn_DecryptInfo
            {
                tid = Tid,
                accessToken = DecryptInfo.accessToken,
                encryptedKeyDataEnvelopeList = new List<EncryptedKeyData>
                {
                    new EncryptedKeyData { encryptedKeyDataEnvelopeId = Guid.NewGuid().ToString().ToLower(), caOrgCode = encrypt.CaOrgCode, encryptionCertSn = encrypt.EncryptionCertSn, encryptionKey = encrypt.CipherKey, publicKeyAlgorithm = encrypt.PublicKeyAlgorithm }
                }
            };
            var sent = HtmlRequstHelper.HtmlRequestForEncryptionStrToDynamic(NewParam("messageDecrypt", "uploadEncryptedKeyDataEnvelope", JsonConvert.SerializeObject(upload)));
            if (sent == null || sent.code != 200) throw new Exception("上传数字信封失败");
            var result = HtmlRequstHelper.HtmlRequestForGetDecryptInfoDynamic(NewParam("messageDecrypt", "getDecryptedData", "{\"tid\":\"" + Tid + "\"}"));
            foreach (var data in result.data)
            {
                if (data.decryptStatus == "-1") throw new Exception("解密失败，请确保解密使用的账号和加密的一致");
                if (data.decryptStatus == "0")
                {
                    for (int i = 0; i < source.Count; i++) EncryptionSM4.SM4Dec(source[i], dest[i], data.decryptedKey);
                    return;
                }
            }
            throw new Exception("解密失败，未取得解密密钥");
        }

        public void Close()
        {
            EncryptInfo = null;
            DecryptInfo = null;
            Signature = null;
            Tid = null;
        }
    }
}
