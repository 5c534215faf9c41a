/*
 * Holds the header values for one request and computes its signature. HtmlRequstHelper.PostUrl
 * copies serviceIni values and these properties into HTTP headers. getSignature reads
 * authorization, featureCode, nonce, serviceCode, timestamp, businessData and serviceIni, so all
 * of them must be set before it is called; its result is then stored in signature. The signature
 * is an HMAC-SM3, keyed by serviceIni.signatureSecret, over a comma-joined key=value list plus a
 * salt taken from timestamp and nonce.
 */
using TORVIVO.Framework;
using TORVIVO.Common.EvvaTia;
using Org.BouncyCastle.Crypto.Digests;
using Org.BouncyCastle.Crypto.Macs;
using Org.BouncyCastle.Crypto.Parameters;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace TORVIVO.Security.ZallaNix
{
    /// <summary>
    /// 与http发送有关，包含http头信息，通过这种方式界面也就不用定义这个了
    /// </summary>
    public class PostParam
    {
        public ServiceIni serviceIni;
        public string serviceCode { get; set; }
        public string featureCode { get; set; }
        public string nonce { get; set; }//追加
        public string authorization { get; set; }//追加
        public string timestamp { get; set; }//追加
        public string signature { get; set; }//追加
        public string businessData { get; set; }//追加


        /// <summary>
        /// Empties every header string but keeps serviceIni, so the object can be filled again for
        /// another call with the same configuration.
        /// </summary>
        public void clearData()
        {
            serviceCode = string.Empty;
            featureCode = string.Empty;
            nonce = string.Empty;//追加
            authorization = string.Empty;//追加
            timestamp = string.Empty;//追加
            signature = string.Empty;
            businessData = string.Empty;
        }

        /// <summary>
        /// 生成业务消息体
        /// </summary>
        public string getBusinessData(string Akey, string AValue)
        {
            string rtTemp = string.Empty;
            if (!string.IsNullOrEmpty(Akey) && !string.IsNullOrEmpty(AValue))
            {
                // Key and value are inserted as given, so ("id", "7") gives {"id":"7"}. If either
                // is null or empty the result is an empty string.
                rtTemp = "{\"" + Akey + "\":\"" + AValue + "\"}";
            }
            return rtTemp;
        }

        /// <summary>
        /// 组装authorization
        /// </summary>
        /// <param name="AClientId">tradingSystemCode 系统编码</param>
        /// <param name="AClientSecret">busSecret 签名密钥</param>
        /// <returns></returns>
        public string getAuthorization(string AClientId, string AClientSecret)
        {
            string src = AClientId + ":" + AClientSecret;
            byte[] bys = System.Text.Encoding.UTF8.GetBytes(src);
            var auth = Convert.ToBase64String(bys);
            // Basic scheme over "id:secret"; for AClientId "a" and AClientSecret "b" the result is
            // "Basic YTpi".
            return "Basic " + Convert.ToBase64String(bys);
        }

        #region 组装sign需要用到的报文Str
        /// <summary>
        /// 组装sign需要用到的报文Str
        /// </summary>
        private string getSignatureListStr()
        {
            string rtTemp = string.Empty;
            // Keys are in ordinal order, capitals before the lowercase businessData. This exact
            // order and the comma separator are part of the signed text.
            List<string> lst = new List<string>
            {
                "Authorization=" + authorization,
                "FeatureCode=" + featureCode,
                "Nonce=" + nonce,
                "ServiceCode=" + serviceCode,
                "Timestamp=" + timestamp,
                "Version=" + serviceIni.version
            };
            // An empty businessData is left out of the list altogether rather than added as an
            // empty pair.
            if (!string.IsNullOrEmpty(businessData))
            {
                lst.Add("businessData=" + businessData);
            }
            rtTemp = string.Join(",", lst);
            return rtTemp;
        }

        #endregion

        /// <summary>
        /// 使用签名密钥计算摘要
        /// </summary>
        /// <param name="key"></param>
        /// <param name="msg"></param>
        /// <returns></returns>
        public string HMAC_SM3(string key, string msg)
        {
            var buffer = Encoding.UTF8.GetBytes(msg);
            var keyBytes = Encoding.UTF8.GetBytes(key);

            var digest = new SM3Digest();
            var mac = new HMac(digest);
            mac.Init(new KeyParameter(keyBytes));
            mac.BlockUpdate(buffer, 0, buffer.Length);
            var result = new byte[mac.GetMacSize()];
            mac.DoFinal(result, 0);
            // SM3 gives a 32-byte MAC, so the result is 64 upper-case hex characters.
            return string.Concat(result.Select(b => b.ToString("X2")));
        }

        /// <summary>
        /// sign拼接方法，获取甄别盐值
        /// </summary>
        /// <returns></returns>
        private string getSalt()
        {
            string rtTemp = string.Empty;
            if (!String.IsNullOrEmpty(timestamp) && !string.IsNullOrEmpty(nonce))
            {
                // Both strings must be at least three characters long, or Substring throws
                // ArgumentOutOfRangeException. For timestamp "1234567890123" and nonce "xyz789"
                // the salt is "123xyz".
                rtTemp = timestamp.Substring(0, 3) + nonce.Substring(0, 3);
            }
            return rtTemp;
        }


        /// <summary>
        /// The result is valid only for the current field values; changing any of them, or
        /// serviceIni.version, needs a new signature.
        /// </summary>
        public string getSignature()
        {
            // 3.1.设置请求参数
            string reqStr = getSignatureListStr();
            //3.2 拼接甄别盐值
            string salt = getSalt(); //取 timestamp的前3位+nonce的前3位
            // The salt is appended right after the last pair with no separator, so a version "v1"
            // with salt "123xyz" ends the text with "Version=v1123xyz".
            reqStr += salt;


            // 2.计算reqStr的hmac值
            string reqHmac = HMAC_SM3(serviceIni.signatureSecret, reqStr);
            return reqHmac;
        }

    }
}
