// Stand-in for the user-centre pay service the bidder asks about orders and memberships (SYSTEM_INI
// UserSystem_Interface, by default http://127.0.0.1:18080/api). The real service cannot be had: this one listens on
// this machine and answers every question "unpaid":
//  * The encrypted queries (getOrderStatusByEncrypt, queryProjectRecordByEncrypt, queryWxProjectRecordByEncrypt,
//    addOrUpIntegrationByEncrypt) arrive as the Base64 SM4 ciphertext of their JSON, made by the region's CA driver
//    (SM4EncryptString: SM4-CBC, PKCS#7, under the key agreed with the drivers, the key text being key and IV). A query
//    that does not decrypt is refused (code 400); the others are answered {"success":true,"code":200,"data":...} with
//    data the SM4 ciphertext of the answer: the project's order unpaid (the query with orderStatus 0), no project
//    record (null); no points are added for a project without a paid order (success false).
//  * No membership (queryUserMemberList, vipStatus), no use of a membership (memberWriteOff).
// Requests keeps each request received, with its query decrypted.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Security;

namespace UserCenter
{
    public class UserCenterServer : IDisposable
    {
        /// <summary>A request the service received; Query is its decrypted JSON (null when it came unencrypted or did not decrypt).</summary>
        public class Request
        {
            public string Path { get; set; }
            public string Body { get; set; }
            public string Query { get; set; }
        }

        private static readonly byte[] Key = Encoding.UTF8.GetBytes("G8GebOrder@2020!");
        private readonly HttpListener listener = new HttpListener();
        private readonly List<Request> requests = new List<Request>();

        /// <param name="prefix">http://127.0.0.1:&lt;port&gt;/</param>
        public UserCenterServer(string prefix = "http://127.0.0.1:18080/")
        {
            listener.Prefixes.Add(prefix);
            listener.Start();
            // One request after the other, until Dispose stops the listener.
            new Thread(() => { while (listener.IsListening) try { Respond(listener.GetContext()); } catch (Exception) { } }) { IsBackground = true }.Start();
        }

        public List<Request> Requests
        {
            get { lock (requests) return requests.ToList(); }
        }

        public void Dispose()
        {
            listener.Stop(); // Mono's Close alone leaves IsListening true, and the loop would spin on GetContext
            listener.Close();
        }

        private void Respond(HttpListenerContext context)
        {
            string body;
            using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
            var request = new Request { Path = context.Request.Url.AbsolutePath, Body = body };
            var bytes = Encoding.UTF8.GetBytes(Answer(request));
            lock (requests) requests.Add(request);
            context.Response.ContentType = "application/json; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        /// <summary>The unpaid answer to a request of the service.</summary>
        private static string Answer(Request request)
        {
            string path = request.Path;
            if (path.EndsWith("/members/queryUserMemberList", StringComparison.OrdinalIgnoreCase))
                return "{\"success\":true,\"code\":200,\"message\":\"\",\"data\":{\"subVipList\":[],\"timesVipList\":[]}}";
            if (path.EndsWith("/member/vipStatus", StringComparison.OrdinalIgnoreCase))
                return "{\"majVip\":false,\"personVip\":false}";
            if (path.EndsWith("/bidOrder/memberWriteOff", StringComparison.OrdinalIgnoreCase))
                return "{\"success\":false,\"code\":403,\"message\":\"没有可用的会员次数\",\"data\":null}";
            if (!path.EndsWith("ByEncrypt", StringComparison.OrdinalIgnoreCase))
                return "{\"success\":false,\"code\":404,\"message\":\"没有此接口\",\"data\":null}";
            try
            {
                request.Query = Encoding.UTF8.GetString(Sm4(false, Convert.FromBase64String(request.Body.Trim())));
            }
            catch (Exception)
            {
                return "{\"success\":false,\"code\":400,\"message\":\"请求数据解密失败\",\"data\":null}";
            }
            if (path.EndsWith("/addOrUpIntegrationByEncrypt", StringComparison.OrdinalIgnoreCase))
                return "{\"success\":false,\"code\":404,\"message\":\"未找到本项目的支付订单\",\"data\":null}";
            string data = "null";
            if (path.EndsWith("/getOrderStatusByEncrypt", StringComparison.OrdinalIgnoreCase))
            {
                var order = JObject.Parse(request.Query);
                order["orderStatus"] = 0;
                data = order.ToString(Formatting.None);
            }
            return JsonConvert.SerializeObject(new { success = true, code = 200, message = "", data = Convert.ToBase64String(Sm4(true, Encoding.UTF8.GetBytes(data))) });
        }

        private static byte[] Sm4(bool encrypt, byte[] data)
        {
            var cipher = CipherUtilities.GetCipher("SM4/CBC/PKCS7PADDING");
            cipher.Init(encrypt, new ParametersWithIV(new KeyParameter(Key), Key));
            return cipher.DoFinal(data);
        }
    }
}
