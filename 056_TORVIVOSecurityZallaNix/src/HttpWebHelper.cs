/*
 * Sends one HTTP request and always hands a string back to its caller. GetReqStream sets the
 * method and content type and adds the appId and signature headers when a signature is given. It
 * writes the body as UTF-8 and returns the response stream, or null on any exception. GetReqData
 * reads that stream into a string and replaces any failure with a short JSON text whose code is
 * 500.
 */
using Newtonsoft.Json;
using System;
using System.Text;
using System.IO;
using System.Net;

namespace TORVIVO.Security.ZallaNix
{
    class HttpWebHelper
    {
        /// <summary>
        /// 获取HTTP请求流
        /// </summary>
        /// <param name="url">资源标识</param>
        /// <param name="param">参数</param>
        /// <param name="reqMethod">请求方式</param>
        /// <returns></returns>
        public static Stream GetReqStream(string url, string param, string reqMethod = "POST", string appkeyid = "", string signature = "", string contentType = "application/json")
        {
            try
            {
                HttpWebRequest request = WebRequest.Create(url) as HttpWebRequest;
                request.Method = reqMethod;

                request.ContentType = contentType;
                // Both headers depend on signature: a non-empty appkeyid with an empty signature
                // sends neither header.
                if (!string.IsNullOrEmpty(signature))
                {
                    request.Headers.Add("appId", appkeyid);
                    request.Headers.Add("signature", signature);
                }

                // An empty or null param sends no body at all.
                if (!string.IsNullOrEmpty(param))
                {
                    var requestByte = UTF8Encoding.UTF8.GetBytes(param);
                    using (Stream reqStream = request.GetRequestStream())
                    {
                        reqStream.Write(requestByte, 0, requestByte.Length);
                        reqStream.Close();
                    }
                }
                // The stream is left open for the caller; GetReqData disposes it through its
                // StreamReader.
                Stream stream = request.GetResponse().GetResponseStream();

                return stream;
            }
            catch (Exception ex)
            {
                // A non-success HTTP status also throws WebException, so a server error reply is
                // reduced to null and its body is dropped.
                return null;
            }
        }
        /// <summary>
        /// 发送HTTP请求并获取数据
        /// </summary>
        /// <param name="url">资源标识</param>
        /// <param name="param">参数</param>
        /// <param name="reqMethod">请求方式</param>
        /// <returns></returns>
        public static string GetReqData(string url, string param, string reqMethod = "POST", string appkeyid = "", string signature = "")
        {
            var result = "";
            try
            {
                Stream stream = GetReqStream(url, param, reqMethod, appkeyid, signature);
                if (stream != null)
                {
                    result = string.Empty;
                    using (StreamReader sr = new StreamReader(stream, Encoding.UTF8))
                    {
                        result = sr.ReadToEnd();
                    }
                }
                else
                {
                    // The fallback uses single quotes, which Json.NET still parses, so AppHelper
                    // reads code 500 from it like any failed reply.
                    result = "{'msg':'接口请求失败，请重试！','code':500}";
                }
            }
            catch (Exception ex)
            {
                // Errors raised while reading the stream end up here, with the exception message
                // placed in the msg field.
                result = "{'msg':'" + ex.Message + "','code':500}";
            }
            return result;

        }
    }
}
