/*
 * Builds a signed request: callers fill the string properties, then getSignature joins them as
 * key=value pairs in a fixed order, appends a salt taken from timestamp and nonce, and returns the
 * HMAC-SM3 of that text, keyed with serviceIni.signatureSecret, as uppercase hex. serviceIni must
 * be assigned first, since it supplies both the Version entry and the key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using TORVIVO.Framework;
using Org.BouncyCastle.Crypto.Digests;
using Org.BouncyCastle.Crypto.Macs;
using Org.BouncyCastle.Crypto.Parameters;

namespace TORVIVO.Security.GALMEVAN
{
    public class PostParam
    {
        public ServiceIni serviceIni = null;

        public string serviceCode { get; set; }

        public string featureCode { get; set; }

        public string nonce { get; set; }

        public string authorization { get; set; }

        public string timestamp { get; set; }

        public string signature { get; set; }

        public string businessData { get; set; }

        /// <summary>
        /// Sets every string property to empty, not null, and leaves serviceIni unchanged;
        /// afterwards the salt is empty and businessData is left out of the signature text.
        /// </summary>
        public void clearData()
        {
            this.serviceCode = string.Empty;
            this.featureCode = string.Empty;
            this.nonce = string.Empty;
            this.authorization = string.Empty;
            this.timestamp = string.Empty;
            this.signature = string.Empty;
            this.businessData = string.Empty;
        }

        public string getBusinessData(string Akey, string AValue)
        {
            string result = string.Empty;
            if (!string.IsNullOrEmpty(Akey) && !string.IsNullOrEmpty(AValue))
            {
                // Example: Akey "id" and AValue "7" give {"id":"7"}; if either is null or empty,
                // the result is empty.
                result = "{\"" + Akey + "\":\"" + AValue + "\"}";
            }
            return result;
        }

        public string getAuthorization(string AClientId, string AClientSecret)
        {
            string authorizationPlainText = AClientId + ":" + AClientSecret;
            byte[] str = System.Text.Encoding.UTF8.GetBytes(authorizationPlainText);
            string strbase64 = Convert.ToBase64String(str);
            // Example: client id "a" and secret "b" give "a:b", encoded as "YTpi", so the result
            // is "Basic YTpi".
            return "Basic " + Convert.ToBase64String(str);
        }

        private string getSignatureListStr()
        {
            string result = string.Empty;
            // Keys are in alphabetical order and joined by commas; reordering them changes every
            // signature.
            List<string> signatureList = new List<string>() {
                "Authorization="+this.authorization,
                "FeatureCode="+this.featureCode,
                "Nonce="+this.nonce,
                "ServiceCode="+this.serviceCode,
                "Timestamp="+this.timestamp,
                "Version="+this.serviceIni.version };
            if (!string.IsNullOrEmpty(this.businessData))
            {
                // Added last, and only when non-empty, so an empty value leaves no entry at all.
                signatureList.Add("businessData=" + this.businessData);
            }

            result = string.Join(",", signatureList);
            return result;
        }

        public string HMAC_SM3(string key, string msg)
        {
            //转换为 utf-8编码的 byte 数组
            byte[] msgBytes = Encoding.UTF8.GetBytes(msg);
            byte[] keyBytes = Encoding.UTF8.GetBytes(key);
            SM3Digest sm3 = new SM3Digest();

            HMac mac = new HMac(sm3);
            mac.Init(new KeyParameter(keyBytes));
            mac.BlockUpdate(msgBytes, 0, msgBytes.Length);

            byte[] result = new byte[mac.GetMacSize()];
            mac.DoFinal(result, 0);
            // Uppercase hex, two characters per byte; SM3 gives 32 bytes, so 64 characters.
            return string.Concat(result.Select(b => b.ToString("X2")));
        }

        private string getSalt()
        {
            string result = string.Empty;
            if ((!string.IsNullOrEmpty(this.timestamp)) && (!string.IsNullOrEmpty(this.nonce)))
            {
                // Both must be at least three characters or Substring throws; e.g. timestamp
                // "123456" and nonce "abc789" give "123abc", appended with no separator.
                result = this.timestamp.Substring(0, 3) + this.nonce.Substring(0, 3);
            }
            return result;
        }

        public string getSignature()
        {
            string str = this.getSignatureListStr();
            string str2 = this.getSalt();
            str = str + str2;

            string signPlainText = HMAC_SM3(serviceIni.signatureSecret, str);
            return signPlainText;
        }
    }
}
