using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using TORVIVO.Security.GALMEVAN;

namespace TORVIVO.Security.LorbeDex
{
    /// <summary>The service settings of the 中招协 mobile-CA client (006's ServiceIni).</summary>
    public class ServiceIni : TORVIVO.Security.GALMEVAN.ServiceIni
    {
    }

    public static class StatusHelper
    {
        /// <summary>What a QR code is applied for, by the names 053 uses.</summary>
        public enum QRCodeType
        {
            Login_APP,
            SIGN,
            ENCRYPT,
            Decrypt_APP
        }
    }

    /// <summary>
    /// The 中招协 mobile-CA client under the name 053 (DraneLin) uses: 006's client (TORVIVO.Security.GALMEVAN) with
    /// 053's QR code names, and the bid-file encryption 053 does with it: the file 3DES-encrypted into a Base64 text
    /// file, the key in a digital envelope to the scanned user's certificate, opened again by the service.
    /// It holds 006's client rather than deriving from it, so that the host does not take it for a plug-in.
    /// </summary>
    public class SecurityService
    {
        private readonly TORVIVO.Security.GALMEVAN.SecurityService client;

        public SecurityService(ServiceIni serviceIni)
        {
            client = new TORVIVO.Security.GALMEVAN.SecurityService(serviceIni);
        }

        private static TORVIVO.Security.GALMEVAN.StatusHelper.QRCodeType Of(StatusHelper.QRCodeType type)
        {
            switch (type)
            {
                case StatusHelper.QRCodeType.Login_APP: return TORVIVO.Security.GALMEVAN.StatusHelper.QRCodeType.登录;
                case StatusHelper.QRCodeType.SIGN: return TORVIVO.Security.GALMEVAN.StatusHelper.QRCodeType.签名;
                case StatusHelper.QRCodeType.ENCRYPT: return TORVIVO.Security.GALMEVAN.StatusHelper.QRCodeType.加密;
                default: return TORVIVO.Security.GALMEVAN.StatusHelper.QRCodeType.解密;
            }
        }

        public PostReturn_QrCodeInfo ApplyQrCode(StatusHelper.QRCodeType qrCodeType, string signFilePath = "")
        {
            return client.ApplyQrCode(Of(qrCodeType), signFilePath);
        }

        public PostReturn_QrCodeInfo ApplyQrCode(StatusHelper.QRCodeType qrCodeType, string userType, string idCardMD5, string orgCode)
        {
            return client.ApplyQrCode(Of(qrCodeType), userType, idCardMD5, orgCode);
        }

        public bool QueryQrStatus(PostReturn_QrCodeInfo qr) { return client.QueryQrStatus(qr); }
        public void Close() { client.Close(); }
        public string SignFile(string file) { return client.SignFile(file); }
        public string SignMD5(string md5) { return client.SignMD5(md5); }
        public string EncryptByCert(string text) { return client.EncryptByCert(text); }
        public string GetCertSn() { return client.GetCertSn(); }
        public string GetCAName() { return client.GetCAName(); }
        public string GetCASerial() { return client.GetCASerial(); }
        public string GetCAType() { return client.GetCAType(); }
        public string GetIssuer() { return client.GetIssuer(); }
        public string GetPublicSignKey() { return client.GetPublicSignKey(); }
        public string GetPublicEncryptKey() { return client.GetPublicEncryptKey(); }
        public string GetEncryptCertSN() { return client.GetEncryptCertSN(); }
        public string GetSignCertSN() { return client.GetSignCertSN(); }
        public string GetSelectCAType() { return client.GetSelectCAType(); }

        public string _tid { get { return client._tid; } }
        public string _CAName { get { return client._CAName; } }
        public string _legalCode { get { return client._legalCode; } }
        public string _SignSerialNum { get { return client._SignSerialNum; } }
        public string _EncryptSerialNum { get { return client._EncryptSerialNum; } }
        public string _userType { get { return client._userType; } }
        public string _idCardMD5 { get { return client._idCardMD5; } }
        public string _algorithmType { get { return client._algorithmType; } }
        public string _caOrgCode { get { return client._caOrgCode; } }

        /// <summary>3DES-encrypts the file with the key text (its UTF-8 bytes, 16 then again the first 8) into &lt;file&gt;.base64Enc as Base64, and returns that file.</summary>
        public string DES3EncryptFileToBase64File(string zipfile, string key)
        {
            string encfile = zipfile + ".base64Enc";
            File.WriteAllText(encfile, Convert.ToBase64String(TripleDes(true, key, File.ReadAllBytes(zipfile))));
            return encfile;
        }

        /// <summary>
        /// Decrypts a file of <see cref="DES3EncryptFileToBase64File"/>: the envelope (the JSON whose encryptStr is the
        /// digital envelope of the key) is uploaded under the decrypt QR code's authorisation (scanned before), and the
        /// key the service opened decrypts the file into dest.
        /// </summary>
        public void DecryptFileByenveObj(string encfile, string dest, string envelope, string certSn, string algorithm, string caOrgCode)
        {
            string encryptStr = (string)JObject.Parse(envelope)["encryptStr"];
            if (string.IsNullOrEmpty(encryptStr)) throw new Exception("数字信封为空，解密失败！");
            if (string.IsNullOrEmpty(certSn)) throw new Exception("加密证书序列号为空，解密失败！");
            var upload = new PostOn_DecryptInfo
            {
                tid = client._tid,
                accessToken = client._AccessToken,
                encryptedKeyDataEnvelopeList = new List<EncryptedKeyData>
                {
                    new EncryptedKeyData { encryptedKeyDataEnvelopeId = Guid.NewGuid().ToString().ToLower(), caOrgCode = caOrgCode, encryptionCertSn = certSn, encryptionKey = encryptStr, publicKeyAlgorithm = algorithm }
                }
            };
            var sent = HtmlRequstHelper.HtmlRequestForEncryptionStrToDynamic(Param("uploadEncryptedKeyDataEnvelope", JsonConvert.SerializeObject(upload)));
            if (sent == null || sent.code != 200) throw new Exception("上传数字信封失败");
            var result = HtmlRequstHelper.HtmlRequestForGetDecryptInfoDynamic(Param("getDecryptedData", "{\"tid\":\"" + client._tid + "\"}"));
            foreach (var data in result.data)
            {
                if (data.decryptStatus == "-1") throw new Exception("解密失败，请确保解密使用的账号和加密的一致");
                if (data.decryptStatus == "0")
                {
                    File.WriteAllBytes(dest, TripleDes(false, data.decryptedKey, Convert.FromBase64String(File.ReadAllText(encfile))));
                    return;
                }
            }
            throw new Exception("解密失败，未取得解密密钥");
        }

        private PostParam Param(string featureCode, string businessData)
        {
            var serviceIni = client.serviceIni;
            var p = new PostParam { serviceIni = serviceIni };
            p.nonce = Guid.NewGuid().ToString().ToLower();
            p.timestamp = client.ConvertDataTimeToLong(DateTime.Now.AddMinutes(5)).ToString();
            p.authorization = p.getAuthorization(serviceIni.clientId, serviceIni.clientSecret);
            p.serviceCode = "messageDecrypt";
            p.featureCode = featureCode;
            p.businessData = businessData;
            p.signature = p.getSignature().ToLower();
            return p;
        }

        private static byte[] TripleDes(bool encrypt, string key, byte[] data)
        {
            byte[] k = Encoding.UTF8.GetBytes(key ?? "");
            if (k.Length != 16) throw new ArgumentException("3DES密钥必须为16个字符");
            using (var des = TripleDES.Create())
            {
                var full = new byte[24];
                Buffer.BlockCopy(k, 0, full, 0, 16);
                Buffer.BlockCopy(k, 0, full, 16, 8);
                des.Key = full;
                des.IV = new byte[8];
                var t = encrypt ? des.CreateEncryptor() : des.CreateDecryptor();
                return t.TransformFinalBlock(data, 0, data.Length);
            }
        }
    }
}
