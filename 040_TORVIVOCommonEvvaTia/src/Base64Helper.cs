/*
 * Converts strings to and from Base64 through a character encoding named by the caller, and
 * declares plain property classes whose members mirror the JSON bodies in the sample comments:
 * token parameters, encryption envelopes, decryption status, login results, QR-code polling and
 * image data, signature results and UKey signing input. The two static helpers share no state and
 * neither calls the other, though text survives a round trip only when both are given the same
 * encoding name. The data classes hold no logic, and their lower-case property names match the
 * sample JSON keys.
 */
using System;
using System.Collections.Generic;
using System.Text;
using TORVIVO.Framework;

namespace TORVIVO.Common.EvvaTia
{
    public class Base64Helper
    {
        /// <summary>
        /// Turns code into bytes under the encoding named by code_type, which can be any name
        /// Encoding.GetEncoding accepts, such as utf-8, and then into Base64. For example, "Hi"
        /// with utf-8 becomes the bytes 0x48 0x69 and then "SGk=". An empty code yields an empty
        /// string.
        /// </summary>
        public static string EncodeBase64(string code_type, string code)
        {
            string encode = "";
            // This runs before the try, so an unrecognised encoding name or a null code throws out
            // of the method. Only a failure inside Convert.ToBase64String reaches the catch that
            // returns the input unchanged.
            byte[] bytes = Encoding.GetEncoding(code_type).GetBytes(code);
            try
            {
                encode = Convert.ToBase64String(bytes);
            }
            catch
            {
                encode = code;
            }
            return encode;
        }

        /// <summary>
        /// 将Base64编码数据解码.指定源数据的原始编码，返回指定编码格式的代码(如gb2312)
        /// </summary>
        /// <param name="code_type">编码类型</param>
        /// <param name="code">编码</param>
        /// <returns></returns>
        public static string DecodeBase64(string code_type, string code)
        {
            string decode = "";
            try
            {
                // Input must be valid Base64: once whitespace is ignored, its length must be a
                // multiple of four, with at most two trailing '=' pads. For example, "SGk="
                // decodes to 0x48 0x69, which the next step turns into "Hi" under utf-8.
                byte[] bytes = Convert.FromBase64String(code);
                // Bytes that are invalid in the chosen encoding become replacement characters
                // rather than exceptions. A wrong code_type therefore gives garbled text, not the
                // fallback to the input.
                decode = Encoding.GetEncoding(code_type).GetString(bytes);
            }
            catch
            {
                // Malformed Base64, a null code or an unknown encoding name is caught here, and the
                // method then returns the input itself rather than decoded text.
                decode = code;
            }
            return decode;
        }
    }

    #region  接口相关的结构体
    /// <summary>
    /// Carries tid and tradingSystemCode beside a nested signInfoModel that holds the hardware key,
    /// certificate, signed data and signature, so the object maps to a two-level JSON body.
    /// </summary>
    public class GetTokenInParaResult
    {
        public signInfoModel signInfo { get; set; }
        public string tid { get; set; }
        public string tradingSystemCode { get; set; }
    }
    public class signInfoModel
    {
        public string hardwareKey { get; set; }
        public string cert { get; set; }
        public string signData { get; set; }
        public string sign { get; set; }
    }

    // 定义二维码的类型
    public class AppQrModel
    {
        public string uuid { get; set; }
        public string type { get; set; }
        public string data { get; set; }
        public string result { get; set; }
    }
    #endregion

    #region 获取加密结构体
    // 获取加密信息_请求JSON：都是别人发给ca客户端 不用管
    //{
    //    "tid":"唯一业务标识，由获取Token接口返回",
    //    "accessToken":"uuid码",
    //    "encryptedKeyDataEnvelopeList":[
    //        {
    //            "encryptedKeyDataEnvelopeId":"加密信封唯一id(UUID)",
    //            "caOrgCode":"CA机构编码",
    //            "encryptionCertSn":"加密证书序列号",
    //            "encryptionKey":"加密密钥",
    //            "publicKeyAlgorithm":"公钥算法(*必传)
    //                SM2:国密
    //                RSA2048:国际",
    //        },
    //        {
    //            "encryptedKeyDataEnvelopeId":"加密信封唯一id(UUID)",
    //            "caOrgCode":"CA机构编码",
    //            "encryptionCertSn":"加密证书序列号",
    //            "encryptionKey":"加密密钥",
    //            "publicKeyAlgorithm":"公钥算法(*必传)
    //                SM2:国密
    //                RSA2048:国际",
    //        }
    //    ]
    //}
    public class PostOn_DecryptInfo
    {
        public string tid { get; set; }
        public string accessToken { get; set; }
        /// <summary>
        /// A request may carry several envelopes, each identified by encryptedKeyDataEnvelopeId.
        /// GetDecryptInfo_data returns the same field, which lets a decryption result be matched to
        /// one entry of this list.
        /// </summary>
        public List<EncryptedKeyData> encryptedKeyDataEnvelopeList { get; set; }
    }
    public class EncryptedKeyData
    {
        public string encryptedKeyDataEnvelopeId { get; set; }
        public string caOrgCode { get; set; }
        public string encryptionCertSn { get; set; }
        public string encryptionKey { get; set; }
        public string publicKeyAlgorithm { get; set; }

    }

    //用CSharp序列化
    public class EncryptInfo_data
    {
        /// <summary>
        /// EncryptResult below repeats these fields in PascalCase, using PersonalName for
        /// personName and having nothing for personalHame, and adds CipherKey and CA类型.
        /// </summary>
        public string tid { get; set; }
        public string personName { get; set; }
        public string personalHame { get; set; }
        public string telephoneNumber { get; set; }
        public string idCardHash { get; set; }
        public string orgCode { get; set; }
        public string orgName { get; set; }
        public string encryptionUserType { get; set; }
        public string publicKeyAlgorithm { get; set; }
        public string caOrgCode { get; set; }
        public string encryptionCertSn { get; set; }
        public string encryptionCert { get; set; }
        public string signatureCertSn { get; set; }
        public string signatureCert { get; set; }
        public string signatureData { get; set; }
        public string dataSignatureValue { get; set; }
    }

    //用CSharp序列化
    public class PostReturn_EncryptionStrTo
    {
        /// <summary>
        /// The code, success, msg and errorCode members match the outer envelope of the sample
        /// responses. The classes ending in _data hold only the inner "data" object and have no
        /// such wrapper.
        /// </summary>
        public int code { get; set; }
        public bool success { get; set; }
        public EncryptionStrTo_data data { get; set; }
        public string msg { get; set; }
        public string errorCode { get; set; }
    }
    public class EncryptionStrTo_data
    {

    }
    #endregion

    #region 获取解密结构体

    // 获取解密信息_请求JSON：
    //{
    //    "code": 0,
    //    "success": true,
    //    "data": {
    //        "tid": "接口调用标识唯一",
    //        "decryptStatusInfo": "具体解密业务状态",
    //        "decryptStatus": "P-解密中(默认)
    //            Y-解密成功
    //            N-解密失败
    //            NC-解密中止",
    //        "decryptedKey": "解密密钥",
    //        "encryptedKeyDataEnvelopeId": "加密信封唯一id(UUID)"
    //    },
    //    "msg": "成功",
    //    "errorCode": "200"
    //}


    public class GetDecryptInfo_data
    {
        public string tid { get; set; }
        public string decryptStatusInfo { get; set; }
        /// <summary>
        /// Held as the raw status string (P, Y, N or NC in the sample) rather than an enum, so
        /// callers compare text, and a value outside that set passes through unchecked.
        /// </summary>
        public string decryptStatus { get; set; }
        public string decryptedKey { get; set; }
        public string encryptedKeyDataEnvelopeId { get; set; }
    }
    #endregion

    #region 获取登录结果信息
    // 登录结果信息_应答JSON：
    //{
    //    "code": 0,
    //    "success": true,
    //    "data": {
    //        "tid": "唯一业务标识，由获取Token接口返回",
    //        "orgTransactionCode": "企业/机构事务代码",
    //        "personalTransactionCode": "个人事务代码",
    //        "idCardHash": "用户身份证哈希值",
    //        "orgCode": "企业/机构证招码",
    //        "orgName": "企业/机构名称",
    //        "loginUserType": "登录用户类型(个人或企业)
    //            01-个人
    //            02-企业",
    //        "personalName": "个人姓名",
    //        "pubCert": "用户公钥证书",
    //        "signatureCert": "签名验签证书列表",
    //        "publicKeyAlgorithm": "公钥算法(*必传)
    //            SM2:国密
    //            RSA2048:国际",
    //        "telephoneNumber": "手机号码",
    //        "idCardType": "证件类型",
    //        "orgLicenceType": "证书类型",
    //        "caOrgCode": "CA机构编码"
    //    },
    //    "msg": "成功",
    //    "errorCode": "200"
    //}

    public class LoginInfo_data
    {
        public string tid { get; set; }
        public string orgTransactionCode { get; set; }
        public string personalTransactionCode { get; set; }
        public string idCardHash { get; set; }
        public string orgCode { get; set; }
        public string orgName { get; set; }
        //loginUserType(登录用户类型(个人或企业)  01-个人    02-企业",
        public string loginUserType { get; set; }
        public string personalName { get; set; }
        public string pubCert { get; set; }
        public string signatureCert { get; set; }
        public string publicKeyAlgorithm { get; set; }
        public string telephoneNumber { get; set; }
        public string idCardType { get; set; }
        public string orgLicenceType { get; set; }
        public string caOrgCode { get; set; }
        /// <summary>
        /// signatureCertSn, dataSignatureValue and signatureData have no key in the sample response
        /// above, so they stay null unless the payload carries them.
        /// </summary>
        public string signatureCertSn { get; set; }
        public string dataSignatureValue { get; set; }
        public string signatureData { get; set; }
    }
    #endregion

    #region 轮训获取二维码状态
    // 轮训获取二维码状态_应答JSON：
    //{
    //    "code": 0,
    //    "success": true,
    //    "data": {
    //        "tid": "接口调用标识唯一",
    //        "qrCodeType": "二维码类型
    //            00-登录
    //            01-签名
    //            02-加密
    //            03-解密
    //            04-签章
    //            05-盖骑缝章",
    //        "scannedStatus": "扫码状态
    //            0-等待扫码(默认)
    //            1-已扫码
    //            2-用户确认
    //            3-二维码超时
    //            4-用户取消
    //            5-取消扫码
    //            6-业务完成",
    //        "createTime": "二维码生成时间"
    //    },
    //    "msg": "成功",
    //    "errorCode": "200"
    //}

    public class PollingQrStatus_data
    {
        public string tid { get; set; }
        /// <summary>
        /// Both fields keep the service's code strings, for example scannedStatus "0" while waiting
        /// for a scan and "6" once the business step is done. StatusHelper.GetQRCodeType produces
        /// strings of the same two-character form as qrCodeType.
        /// </summary>
        public string qrCodeType { get; set; }
        public string scannedStatus { get; set; }
        public string createTime { get; set; }
    }
    #endregion

    #region 获取二维码信息
    // 获取二维码信息_应答JSON：
    //{
    //    "code": 0,
    //    "success": true,
    //    "data": {
    //        "tid": "接口调用标识唯一",
    //        "qrCodeImageBase64": "二维码图片base64码",
    //        "qrCodeShowText": "展示信息",
    //        "qrCodeJumpUrl": "超链以及二维码数据",
    //        "hyperLinkText": "超链展示信息"
    //    },
    //    "msg": "成功",
    //    "errorCode": "200"
    //}

    public class QrCodeInfo_data
    {
        public string tid { get; set; }
        public string qrCodeImageBase64 { get; set; }
        public string qrCodeShowText { get; set; }
        public string qrCodeJumpUrl { get; set; }
        public string hyperLinkText { get; set; }
    }

    #endregion

    #region  获取签名结果

    // 获取签名信息_请求JSON：
    //{
    //    "code": 0,
    //    "success": true,
    //    "data": {
    //        "tid": "唯一业务标识，由获取Token接口返回",
    //        "messageSignatureValue": "消息签名值(Base64)",
    //        "signatureMessage": "待签名消息原文(Base64)",
    //        "signatureCertSn": "签名证书序列号",
    //        "signatureCert": "签名证书",
    //        "publicKeyAlgorithm": "算法标识(*必传)
    //            1.2.156.10197.1.501-国密
    //            1.2.840.113549.1.1.1-国际",
    //        "caOrgCode": "CA机构编码",
    //        "signatureUserType": "证书用户类型(个人或企业)返回（*必传)
    //            个人-Personal
    //            企业-Organization"
    //    },
    //    "msg": "成功",
    //    "errorCode": "200"
    //} 
    public class SignatureValue_data
    {
        public string tid { get; set; }
        /// <summary>
        /// Per the sample, the signature value and the signed message arrive Base64-encoded. Here
        /// publicKeyAlgorithm is an algorithm OID, not the SM2 or RSA2048 name the other classes
        /// carry.
        /// </summary>
        public string messageSignatureValue { get; set; }
        public string signatureMessage { get; set; }
        public string signatureCertSn { get; set; }
        public string signatureCert { get; set; }
        public string publicKeyAlgorithm { get; set; }
        public string caOrgCode { get; set; }
        public string signatureUserType { get; set; }
    }


    #endregion

    #region 获取短信验证码结果信息
    public class SignInfo_data
    {
        public string tid { get; set; }
        public string accessToken { get; set; }
        public string decryptionUserType { get; set; }
        public string idCardHash { get; set; }
        public string orgCode { get; set; }
    }
    #endregion

    #region UKey签名

    /// <summary>
    /// UKey签名
    /// </summary>
    public class SignAndEncryptPara
    {
        public string Source { get; set; }
        public string Dest { get; set; }
        public List<CAItem> CaItems { get; set; }
    }
    #endregion

    #region 加密
    public class EncryptResult
    {

        public string Tid { get; set; }

        public string PersonalName { get; set; }

        public string TelephoneNumber { get; set; }
        public string IdCardHash { get; set; }

        public string OrgCode { get; set; }

        public string OrgName { get; set; }

        public string EncryptionUserType { get; set; }

        public string PublicKeyAlgorithm { get; set; }

        public string CaOrgCode { get; set; }

        public string EncryptionCertSn { get; set; }

        public string EncryptionCert { get; set; }

        public string SignatureCertSn { get; set; }

        public string SignatureCert { get; set; }

        public string SignatureData { get; set; }
        public string DataSignatureValue { get; set; }
        public string CipherKey { get; set; }
        /// <summary>
        /// This property name is a non-ASCII identifier, so any name-based JSON mapping needs that
        /// exact key.
        /// </summary>
        public string CA类型 { get; set; }
    }
    #endregion
}
