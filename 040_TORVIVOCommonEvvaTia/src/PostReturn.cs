/*
 * Reply wrappers for the service. Each class repeats the same code, success, msg and errorCode
 * fields and differs only in the type of data. One status check therefore fits every reply, and
 * only the payload model changes.
 */
using System.Collections.Generic;

namespace TORVIVO.Common.EvvaTia
{
    // The service's reply wrappers {code, success, msg, errorCode, data} around the _data models of Base64Helper.cs
    // (the same wrappers as 006's JsonResult.cs, which the ZallaNix client cannot reference).

    public class PostReturn_QrCodeInfo
    {
        /// <summary>
        /// code and success are separate fields, and neither is derived from the other here.
        /// </summary>
        public int code { get; set; }
        public bool success { get; set; }
        public string msg { get; set; }
        public string errorCode { get; set; }
        /// <summary>
        /// data has no default, so it stays null until it is set.
        /// </summary>
        public QrCodeInfo_data data { get; set; }
    }

    /// <summary>
    /// The polling reply has the same shape, with a PollingQrStatus_data payload.
    /// </summary>
    public class PostReturn_PollingQrStatus
    {
        public int code { get; set; }
        public bool success { get; set; }
        public string msg { get; set; }
        public string errorCode { get; set; }
        public PollingQrStatus_data data { get; set; }
    }

    /// <summary>
    /// The login reply carries a LoginInfo_data payload.
    /// </summary>
    public class PostReturn_LoginInfo
    {
        public int code { get; set; }
        public bool success { get; set; }
        public string msg { get; set; }
        public string errorCode { get; set; }
        public LoginInfo_data data { get; set; }
    }

    /// <summary>
    /// Signature-value and sign-info replies are separate types because their payload models
    /// differ.
    /// </summary>
    public class PostReturn_SignatureValue
    {
        public int code { get; set; }
        public bool success { get; set; }
        public string msg { get; set; }
        public string errorCode { get; set; }
        public SignatureValue_data data { get; set; }
    }

    public class PostReturn_SignInfo
    {
        public int code { get; set; }
        public bool success { get; set; }
        public string msg { get; set; }
        public string errorCode { get; set; }
        public SignInfo_data data { get; set; }
    }

    /// <summary>
    /// The encryption reply carries a single EncryptInfo_data payload.
    /// </summary>
    public class PostReturn_EncryptInfo
    {
        public int code { get; set; }
        public bool success { get; set; }
        public string msg { get; set; }
        public string errorCode { get; set; }
        public EncryptInfo_data data { get; set; }
    }

    public class PostReturn_GetDecryptInfo
    {
        public int code { get; set; }
        public bool success { get; set; }
        public string msg { get; set; }
        public string errorCode { get; set; }
        /// <summary>
        /// Only the decrypt reply carries a list of payload items; each other wrapper holds one
        /// object.
        /// </summary>
        public List<GetDecryptInfo_data> data { get; set; }
    }
}
