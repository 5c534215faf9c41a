/*
 * Sends JSON requests with an Authorization header and turns the replies into typed objects; every
 * helper builds on the single PostUrl call. Poll repeats the same request once a second until the
 * reply's code is 200 and throws after about 60 seconds. The decrypt query instead inspects the
 * raw JSON and also retries error replies. All waiting blocks the calling thread with
 * Thread.Sleep.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using TORVIVO.Framework;
using TORVIVO.Security.GALMEVAN;

namespace TORVIVO.Security.AlroRex.GALMEVAN
{
    /// <summary>
    /// The /api/zsqz JSON variant of 056's HtmlRequstHelper: POSTs PostParam.postDataStr as JSON to PostParam.serviceUrl
    /// with the token of PostParam.CalcToken, and polls the service like 056's (once a second, up to 60 seconds).
    /// </summary>
    public static class HtmlRequstHelper
    {
        /// <summary>With thowerEx false, an error reply's body is returned instead of throwing.</summary>
        public static string PostUrl(PostParam postParam, bool thowerEx = true)
        {
            ServiceManager.LogDebug($"PostUrl:[{postParam.serviceUrl}]");
            var request = (HttpWebRequest)WebRequest.Create(postParam.serviceUrl);
            request.Method = "POST";
            request.ContentType = "application/json;charset=UTF-8";
            // CalcToken is called on every request, so each polling round sends a freshly computed
            // token.
            request.Headers.Add("Authorization", postParam.CalcToken());
            byte[] body = Encoding.UTF8.GetBytes(postParam.postDataStr ?? "");
            // The length counts UTF-8 bytes, not characters, so two Chinese characters add 6.
            request.ContentLength = body.Length;
            try
            {
                using (Stream s = request.GetRequestStream()) s.Write(body, 0, body.Length);
                using (WebResponse response = request.GetResponse())
                using (var sr = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                    return sr.ReadToEnd();
            }
            catch (WebException ex)
            {
                string res = null;
                if (ex.Response != null)
                    using (var sr = new StreamReader(ex.Response.GetResponseStream(), Encoding.UTF8)) res = sr.ReadToEnd();
                ServiceManager.LogDebug($"扫码服务异常：报文：{postParam.postDataStr}，结果：{res}");
                // When thowerEx is true, or when there is no reply body (as on a timeout or DNS
                // failure), the error is rethrown as NetworkException wrapping the original.
                if (thowerEx || res == null) throw new NetworkException("网络异常，请检查！", ex);
                return res;
            }
        }

        /// <summary>One query: true when the code has been scanned (code 200, scannedStatus "03").</summary>
        public static bool HtmlRequestForPollingQrStatusDynamic(PostParam postParam)
        {
            var result = JsonConvert.DeserializeObject<PostReturn_PollingQrStatus>(PostUrl(postParam));
            // Makes one attempt per call; a miss sleeps a second before returning false, which
            // paces a caller's loop.
            if (result != null && result.code == 200 && result.data != null && result.data.scannedStatus == "03") return true;
            System.Threading.Thread.Sleep(1000);
            return false;
        }

        /// <summary>
        /// Each of these reads code from the reply and leaves the waiting to Poll.
        /// </summary>
        public static PostReturn_LoginInfo HtmlRequestForLoginInfoDynamic(PostParam postParam) { return Poll<PostReturn_LoginInfo>(postParam, r => r.code); }
        public static PostReturn_SignatureValue HtmlRequestForSignatureValueDynamic(PostParam postParam) { return Poll<PostReturn_SignatureValue>(postParam, r => r.code); }
        public static PostReturn_SignInfo HtmlRequestForSignInfoDynamic(PostParam postParam) { return Poll<PostReturn_SignInfo>(postParam, r => r.code); }
        public static PostReturn_EncryptInfo HtmlRequestForEncryptInfoDynamic(PostParam postParam) { return Poll<PostReturn_EncryptInfo>(postParam, r => r.code); }
        public static PostReturn_EncryptionStrTo HtmlRequestForEncryptionStrToDynamic(PostParam postParam) { return Poll<PostReturn_EncryptionStrTo>(postParam, r => r.code); }

        /// <summary>Polls until the decrypted keys are there (code 200 with data); error replies are retried.</summary>
        public static PostReturn_GetDecryptInfo HtmlRequestForGetDecryptInfoDynamic(PostParam postParam)
        {
            DateTime start = DateTime.Now;
            while (true)
            {
                // The timeout is checked before each request, so at least one query is always
                // made.
                if ((DateTime.Now - start).TotalSeconds > 60) throw new Exception("操作超时，请重试！");
                // Passing false makes HTTP error replies come back as text to parse and retry; a
                // failure with no body still throws.
                var json = JObject.Parse(PostUrl(postParam, false));
                // Success needs data to be a non-empty JSON array; code 200 with an empty array or
                // an object keeps polling.
                if ((int?)json["code"] == 200 && json["data"] is JArray data && data.Count > 0)
                    return json.ToObject<PostReturn_GetDecryptInfo>();
                System.Threading.Thread.Sleep(1000);
            }
        }

        private static T Poll<T>(PostParam postParam, Func<T, int> code) where T : class
        {
            DateTime start = DateTime.Now;
            while (true)
            {
                // PostUrl throws here on HTTP or network failure, so only replies with another
                // code, or ones that deserialize to null, are retried.
                var result = JsonConvert.DeserializeObject<T>(PostUrl(postParam));
                if (result != null && code(result) == 200) return result;
                // The timeout is checked after a failed attempt, so a success on the last attempt
                // is still returned.
                if ((DateTime.Now - start).TotalSeconds > 60) throw new Exception("操作超时，请重试！");
                System.Threading.Thread.Sleep(1000);
            }
        }
    }
}
