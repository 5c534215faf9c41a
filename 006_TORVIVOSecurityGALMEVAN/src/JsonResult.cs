/*
 * Plain data classes with public get/set properties and no methods, describing payloads for
 * certificates, QR-code login, signing, encryption and key decryption. Most PostReturn_ types
 * share one envelope: an integer code, a success flag, msg and errorCode, plus a data member whose
 * type holds the call-specific fields. JsonResultCommonClass and CertInfoJsonResultModel use a
 * shorter success/message/result shape instead. PostOn_DecryptInfo and PostReturn_GetDecryptInfo
 * are the only types holding lists. Nothing here validates, defaults or converts values, and every
 * reference-typed property starts out null.
 */
using System;
using System.Collections.Generic;

namespace TORVIVO.Security.GALMEVAN
{
    public class JsonResultCommonClass
    {
        public bool success { get; set; }

        public string message { get; set; }

        /// <summary>
        /// result is a plain string, so any structured payload stays as unparsed text at this
        /// level; CertInfoJsonResultModel uses the same three names with a typed result.
        /// </summary>
        public string result { get; set; }
    }

    public class CertInfoJsonResultModel
    {
        public bool success { get; set; }

        public string message { get; set; }

        /// <summary>
        /// Same success/message/result names as JsonResultCommonClass, but here result is a nested
        /// CertInfoResultModel rather than a string.
        /// </summary>
        public CertInfoResultModel result { get; set; }
    }

    public class CertInfoResultModel
    {
        public string DeviceSn { get; set; }

        public string Subject { get; set; }

        /// <summary>
        /// NotBefore and NotAfter are DateTime values, unlike createTime in PollingQrStatus_data,
        /// which stays a string; unset, both are DateTime.MinValue.
        /// </summary>
        public DateTime NotAfter { get; set; }

        public string PublicKey { get; set; }

        public string CASupplier { get; set; }

        public string OrgOrId { get; set; }

        public DateTime NotBefore { get; set; }

        public string CertSn { get; set; }
    }

    //PostOn_DecryptInfo
    public class PostOn_DecryptInfo
    {
        public string tid { get; set; }

        public string accessToken { get; set; }

        /// <summary>
        /// The list is null until assigned, not empty.
        /// </summary>
        public List<EncryptedKeyData> encryptedKeyDataEnvelopeList { get; set; }
    }

    //EncryptedKeyData
    public class EncryptedKeyData
    {
        /// <summary>
        /// The same property name appears in GetDecryptInfo_data.
        /// </summary>
        public string encryptedKeyDataEnvelopeId { get; set; }

        public string caOrgCode { get; set; }

        public string encryptionCertSn { get; set; }

        public string encryptionKey { get; set; }

        public string publicKeyAlgorithm { get; set; }
    }

    //PostReturn_EncryptInfo
    public class PostReturn_EncryptInfo
    {
        /// <summary>
        /// code, success, msg and errorCode repeat in each PostReturn_ type with no shared base
        /// class, so a change to the envelope has to be made in every one of them.
        /// </summary>
        public int code { get; set; }

        public bool success { get; set; }

        public string msg { get; set; }

        public string errorCode { get; set; }

        public EncryptInfo_data data { get; set; }
    }

    //EncryptInfo_data
    public class EncryptInfo_data
    {
        public string tid { get; set; }

        public string personalName { get; set; }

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

    //PostReturn_EncryptionStrTo
    public class PostReturn_EncryptionStrTo
    {
        public int code { get; set; }

        public bool success { get; set; }

        /// <summary>
        /// EncryptionStrTo_data declares no properties.
        /// </summary>
        public EncryptionStrTo_data data { get; set; }

        public string msg { get; set; }

        public string errorCode { get; set; }
    }

    //EncryptionStrTo_data
    public class EncryptionStrTo_data
    {

    }

    //PostReturn_GetDecryptInfo
    public class PostReturn_GetDecryptInfo
    {
        public int code { get; set; }

        public bool success { get; set; }

        public string msg { get; set; }

        public string errorCode { get; set; }

        /// <summary>
        /// data here is a list rather than a single object, and it stays null until set.
        /// </summary>
        public List<GetDecryptInfo_data> data { get; set; }
    }

    //GetDecryptInfo_data
    public class GetDecryptInfo_data
    {
        public string tid { get; set; }

        public string decryptStatusInfo { get; set; }

        /// <summary>
        /// decryptStatus and decryptStatusInfo are both free strings; no enum or allowed set of
        /// values is declared here.
        /// </summary>
        public string decryptStatus { get; set; }

        public string decryptedKey { get; set; }

        public string encryptedKeyDataEnvelopeId { get; set; }
    }

    //PostReturn_LoginInfo
    public class PostReturn_LoginInfo
    {
        public int code { get; set; }

        public bool success { get; set; }

        public string msg { get; set; }

        public string errorCode { get; set; }

        public LoginInfo_data data { get; set; }
    }

    //LoginInfo_data
    public class LoginInfo_data
    {
        public string tid { get; set; }

        public string orgTransactionCode { get; set; }

        public string personalTransactionCode { get; set; }

        public string idCardHash { get; set; }

        public string orgCode { get; set; }

        public string orgName { get; set; }

        public string loginUserType { get; set; }

        public string personalName { get; set; }

        /// <summary>
        /// pubCert appears only in this type; the other data types carry signatureCert together
        /// with signatureCertSn.
        /// </summary>
        public string pubCert { get; set; }

        public string signatureCert { get; set; }

        public string publicKeyAlgorithm { get; set; }

        public string telephoneNumber { get; set; }

        public string idCardType { get; set; }

        public string orgLicenceType { get; set; }

        public string caOrgCode { get; set; }

        public string signatureCertSn { get; set; }

        public string dataSignatureValue { get; set; }

        public string signatureData { get; set; }
    }

    //PostReturn_PollingQrStatus
    public class PostReturn_PollingQrStatus
    {
        public int code { get; set; }

        public bool success { get; set; }

        public string msg { get; set; }

        public string errorCode { get; set; }

        public PollingQrStatus_data data { get; set; }
    }

    //PollingQrStatus_data
    public class PollingQrStatus_data
    {
        public string tid { get; set; }

        public string qrCodeType { get; set; }

        public string scannedStatus { get; set; }

        /// <summary>
        /// createTime is kept as a string, so no date parsing or format checking happens in this
        /// type.
        /// </summary>
        public string createTime { get; set; }
    }

    //PostReturn_QrCodeInfo
    public class PostReturn_QrCodeInfo
    {
        public int code { get; set; }

        public bool success { get; set; }

        public string msg { get; set; }

        public string errorCode { get; set; }

        public QrCodeInfo_data data { get; set; }
    }

    //QrCodeInfo_data
    public class QrCodeInfo_data
    {
        public string tid { get; set; }

        /// <summary>
        /// The image is held as a string; nothing here decodes it.
        /// </summary>
        public string qrCodeImageBase64 { get; set; }

        public string qrCodeShowText { get; set; }

        public string qrCodeJumpUrl { get; set; }

        public string hyperLinkText { get; set; }
    }

    //PostReturn_SignatureValue
    public class PostReturn_SignatureValue
    {
        public int code { get; set; }

        public bool success { get; set; }

        public string msg { get; set; }

        public string errorCode { get; set; }

        public SignatureValue_data data { get; set; }
    }

    //SignatureValue_data
    public class SignatureValue_data
    {
        public string tid { get; set; }

        public string messageSignatureValue { get; set; }

        public string signatureMessage { get; set; }

        public string signatureCertSn { get; set; }

        public string signatureCert { get; set; }

        public string publicKeyAlgorithm { get; set; }

        public string caOrgCode { get; set; }

        public string signatureUserType { get; set; }
    }

    //PostReturn_SignInfo
    public class PostReturn_SignInfo
    {
        public int code { get; set; }

        public bool success { get; set; }

        public string msg { get; set; }

        public string errorCode { get; set; }

        public SignInfo_data data { get; set; }
    }

    //SignInfo_data
    public class SignInfo_data
    {
        public string tid { get; set; }

        /// <summary>
        /// accessToken and tid also appear together in PostOn_DecryptInfo.
        /// </summary>
        public string accessToken { get; set; }

        public string decryptionUserType { get; set; }

        public string idCardHash { get; set; }

        public string orgCode { get; set; }
    }
}
