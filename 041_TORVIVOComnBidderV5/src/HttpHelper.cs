/*
 * Wraps RestSharp calls, each building a new client per call. HttpGetResponseWhthToken, PostUrl,
 * PostJsonDataWidthParam and GetJsonDataWidthParam catch all exceptions and fold the outcome into
 * an HttpRequestResult. They mark success only for HTTP 200 and keep the raw body either way. All
 * but PostJsonDataWidthParam try to pull a message field out of a failed reply. PostJsonData
 * instead returns the raw body, logs both directions and throws on any status other than 200.
 */
using System;
using System.Drawing.Imaging;
using System.Net;
using TORVIVO.Framework;
using System.Net.NetworkInformation;
using System.Web;
using RestSharp;

namespace TORVIVO.ComnBidderV5 {
    /// <summary>
    /// Stateless; all members are static.
    /// </summary>
    public class HttpHelper {

        /// <summary>
        /// 获取WebService接口数据
        /// </summary>
        /// <param name="url"></param>
        /// <param name="Token"></param>
        /// <returns></returns>
        public static HttpRequestResult HttpGetResponseWhthToken(string url,string Token) {
            // The one result object is filled on every path: success with 成功, a non-200 reply with
            // its body and a message, or an exception with empty content.
            HttpRequestResult result = new HttpRequestResult();
            try {
                var client = new RestClient(url);
                client.Timeout = -1;
                var request = new RestRequest(Method.GET); 
                // The token is sent as the Authorization header exactly as passed, with no scheme
                // prefix added.
                request.AddHeader("Authorization", Token);
                client.UserAgent = "Apifox/1.0.0 (https://apifox.com)";
                IRestResponse response = client.Execute(request); 
                if (response.StatusCode == System.Net.HttpStatusCode.OK) {

                    result.success = true;
                    result.Content = response.Content;
                    result.message = "成功";

                } else {

                    result.success = false;
                    result.Content = response.Content;
                    //尝试解析下错误信息是啥 返回给前端
                    try {
                        // The body is parsed as dynamic JSON and its message read by indexer. If
                        // parsing or that read throws, the catch falls back to the transport error
                        // text or, when that is null, the status name; a 404 with no error text
                        // gives "NotFound".
                        var RR = JsonHelper.DeserializeObject<dynamic>(result.Content);
                        result.message = RR["message"].ToString();
                    } catch {
                        result.message = response.ErrorMessage ?? response.StatusCode.ToString();
                    }

                }
            }catch(Exception ex) {

                result.success = false;
                result.Content = "";
                result.message = ex.Message.ToString();
                // Only this method logs the exception, tagged with the URL.
                ServiceManager.LogError("获取企业库失败："+url, ex);
            }
            return result;
        }

        /// <summary>
        /// 发送Post请求
        /// </summary>
        /// <param name="url"></param>
        /// <param name="postData"></param>
        /// <returns></returns>
        public static HttpRequestResult PostUrl(string url, string postData = "", string Token="") {
            HttpRequestResult result = new HttpRequestResult();
            try {
                var client = new RestClient(url);
                client.Timeout = -1;
                var request = new RestRequest(Method.POST);
                client.UserAgent = "Apifox/1.0.0 (https://apifox.com)";
                request.AddHeader("Content-Type", "application/json");
                // Token and body are optional: each is added only when non-empty, so PostUrl(url)
                // sends a bare JSON POST.
                if (!Token.IsNullOrEmpty())
                    request.AddHeader("Authorization", Token);

                if (!postData.IsNullOrEmpty())
                    request.AddParameter("application/json", postData, ParameterType.RequestBody);
                IRestResponse response = client.Execute(request);
                if (response.StatusCode == System.Net.HttpStatusCode.OK) {

                    result.success = true;
                    result.Content = response.Content;
                    result.message = "成功";

                } else {

                    result.success = false;
                    result.Content = response.Content;
                    //尝试解析下错误信息是啥 返回给前端
                    try {
                        var RR = JsonHelper.DeserializeObject<dynamic>(result.Content);
                        // Unlike the GET helper, message is read as a dynamic member; if that read
                        // throws, the catch supplies the fallback text.
                        result.message = RR.message;
                    } catch {
                        result.message = response.ErrorMessage ?? response.StatusCode.ToString();
                    }
                }
            } catch (Exception ex) {

                result.success = false;
                result.Content = "";
                result.message = ex.Message.ToString();
            }
            return result;
        }

        /// <summary>
        /// Posts JSON with one optional custom header named by paramName. The header is skipped
        /// when paramName is empty, and paramValue is not checked.
        /// </summary>
        public static HttpRequestResult PostJsonDataWidthParam(string url,string postData,string paramName,string paramValue) {

            HttpRequestResult result = new HttpRequestResult();
            try {

                var client = new RestClient(url);
                client.Timeout = -1;
                var request = new RestRequest(Method.POST);
                client.UserAgent = "Apifox/1.0.0 (https://apifox.com)";
                request.AddHeader("Content-Type", "application/json");
                if (!string.IsNullOrEmpty(paramName))
                    request.AddHeader(paramName, paramValue);
                // The body is always attached, even when postData is empty.
                request.AddParameter("application/json", postData, ParameterType.RequestBody);
                IRestResponse response = client.Execute(request);
                if (response.StatusCode == System.Net.HttpStatusCode.OK) {

                    result.success = true;
                    result.Content = response.Content;
                    result.message = "成功";

                } else {

                    result.success = false;
                    result.Content = response.Content;
                    // Any non-200 status gets a fixed message about the cloud entity library
                    // instead of the server's text, while the body is still returned in Content.
                    result.message = "云主体库系统发生问题 暂时不能获取，请稍后再试";
                }
            } catch (Exception ex) {

                result.success = false;
                result.Content = "";
                result.message = ex.Message.ToString();
            }
            return result;
        }



        /// <summary>
        /// Same shape as the POST variant, but sends GET, attaches the JSON body only when postData
        /// is non-empty, and parses the server's message on failure like PostUrl.
        /// </summary>
        public static HttpRequestResult GetJsonDataWidthParam(string url, string postData, string paramName, string paramValue) {

            HttpRequestResult result = new HttpRequestResult();
            try {

                var client = new RestClient(url);
                client.Timeout = -1;
                var request = new RestRequest(Method.GET);
                client.UserAgent = "Apifox/1.0.0 (https://apifox.com)";
                request.AddHeader("Content-Type", "application/json");
                if (!string.IsNullOrEmpty(paramName))
                    request.AddHeader(paramName, paramValue);
                if (!string.IsNullOrEmpty(postData))
                    request.AddParameter("application/json", postData, ParameterType.RequestBody);
                IRestResponse response = client.Execute(request);
                if (response.StatusCode == System.Net.HttpStatusCode.OK) {

                    result.success = true;
                    result.Content = response.Content;
                    result.message = "成功";

                } else {

                    result.success = false;
                    result.Content = response.Content;
                    //尝试解析下错误信息是啥 返回给前端
                    try {
                        var RR = JsonHelper.DeserializeObject<dynamic>(result.Content);
                        result.message = RR.message;
                    } catch {
                        result.message = response.ErrorMessage ?? response.StatusCode.ToString();
                    }
                }
            } catch (Exception ex) {

                result.success = false;
                result.Content = "";
                result.message = ex.Message.ToString();
            }
            return result;
        }

        /// <summary>
        /// 发送POST - JSON数据
        /// </summary>
        /// <param name="url"></param>
        /// <param name="postData"></param>
        /// <returns></returns>
        public static string PostJsonData(string url, string postData) {
            // There is no try/catch. A transport failure reaches the status check with status 0
            // and throws with 0 in the message, and any other non-200 status throws the same way.
            var client = new RestClient(url);
            client.Timeout = -1;
            var request = new RestRequest(Method.POST);
            request.AddHeader("Content-Type", "application/json");
            request.AddParameter("application/json", postData, ParameterType.RequestBody);
            // Both directions are written with LogDebug without the IsDebug guard used in the
            // payment helper.
            ServiceManager.LogDebug(string.Format("{0}PostJsonData发送：{1}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), postData));
            IRestResponse response = client.Execute(request);
            ServiceManager.LogDebug(string.Format("{0}PostJsonData接收：{1}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), response.Content));
            if (response.StatusCode != System.Net.HttpStatusCode.OK)
                throw new Exception(string.Format("平台服务器响应状态码异常{0}", response.StatusCode));
            return response.Content;
        }
    }
    /// <summary>
    /// 发送HTTP通信请求结果
    /// 【兼容框架json协议，生成数据实体】
    /// </summary>
    public class HttpRequestResult {
        /// <summary>
        /// success is true only for HTTP 200. Content holds the response body even on failure, and
        /// is empty only after an exception.
        /// </summary>
        public bool success { get; set; }
        public string message { get; set; }
        public string Content { get; set; }
    }
}
