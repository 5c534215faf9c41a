/*
 * Fetches device details for a CA lock from a remote platform over HTTPS. GetCAInfoFromCAService
 * reads the endpoint from an ini file beside the assembly, posts the device number as JSON through
 * PostJsonData, and deserializes the reply into CA_result. Transport failure, a non-200 HTTP
 * status, malformed JSON, a non-200 code in the body or missing data each become an exception, so
 * a caller either gets the data dictionary or an error.
 */
using System;
using System.Collections.Generic;
using TORVIVO.Framework;
using RestSharp;

namespace TORVIVO.Security.AlroRex.WL
{
    public class CAInfoHttpsHelper
    {
        /// <summary>
        /// 从CA管理平台请求设备信息
        /// </summary>
        public static Dictionary<string, object> GetCAInfoFromCAService(string devicenum)
        {
            // The ini path is the assembly's own path with its extension swapped to .ini, so a
            // library at C:\app\X.dll is read from C:\app\X.ini under key caInfoUrl, with the
            // built-in address passed as the third argument.
            string url = IniHelper.Get(System.IO.Path.ChangeExtension(typeof(CAInfoHttpsHelper).Assembly.Location, "ini"), "caInfoUrl", "https://caservice.example/mh/platform/caGetInfo");
            // The device number is spliced into the JSON text as is, so ABC123 produces
            // {"devicenum":"ABC123"}.
            string postData = "{\"devicenum\":\"" + devicenum + "\"}";
            string content = PostJsonData(url, postData);

            CA_result response = null;
            try
            {
                response = JsonHelper.DeserializeObject<CA_result>(content);
            }
            catch (Exception eee)
            {
                // The raw reply is logged before the parse error so the unexpected payload can be
                // inspected; the caller only sees the generic protocol-format message.
                ServiceManager.LogDebug(content);
                ServiceManager.LogError(eee);
                throw new Exception("CA锁返回错误的协议格式");
            }
            if (response == null)
                throw new Exception("CA锁返回错误的协议格式");
            // code is the platform's own status inside an HTTP 200 reply; code 500 with msg X
            // surfaces as CA锁：500.X.
            if (response.code != 200)
                throw new Exception($"CA锁：{response.code}.{response.msg}");
            if (response.data == null)
                throw new Exception("CA锁数据为空");

            return response.data;
        }

        private static string PostJsonData(string url, string postData)
        {
            RestSharp.RestClient client = new RestClient(url);
            client.Timeout = -1;

            RestSharp.RestRequest request = new RestSharp.RestRequest(Method.POST);
            request.AddHeader("Content-Type", "application/json");
            request.AddParameter("application/json", postData, ParameterType.RequestBody);
            if (ServiceManager.IsDebug)
                ServiceManager.LogDebug($"{DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")}PostJsonData发送：{postData}");
            IRestResponse response = client.Execute(request);
            if (ServiceManager.IsDebug)
                ServiceManager.LogDebug($"{DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")}PostJsonData接收：{response.Content}");
            // Only HTTP 200 is accepted, so 201 or 204 also throw; RestSharp's Execute does not
            // throw on network failure but reports status 0, which lands here too.
            if (response.StatusCode != System.Net.HttpStatusCode.OK)
            {
                throw new Exception($"平台服务器响应状态码异常{response.StatusCode}");
            }

            return response.Content;
        }
    }


    /// <summary>
    /// Reply shape: code and msg carry the service-level result, and data holds the device fields
    /// by name, which CryptoHelper.GetCAInfo reads one key at a time.
    /// </summary>
    public class CA_result
    {
        public int code { get; set; }

        public string msg { get; set; }

        public Dictionary<string, object> data { get; set; }
    }
}
