// Stand-in for the trading platform's pay service (中金支付) that 022's pay check asks through 041's EpointPayHelper:
// POST <GModel.中金地址>/rest/webservice/getOrderStatus, the address the Wuxi template ships (this machine, port 18081).
// The real service cannot be had: this one listens on this machine and reads the order query (JSON: UseZBFileGuid,
// BiaoDuanNo, OrgData, SignCert, SignData, CAType, SoftName) by the codes the service documents: a query without its
// tender file (10), client (16), CA type (20) or section (30), or whose SignData of OrgData does not verify under SignCert
// (22; the made-up keys of stubs/CAKey), is refused; a good one is answered with the order of that tender file and
// section: unpaid (iszhifu 0, zhifuurl its pay page here, which takes no payment), paid only after a test's own call to Pay.
// Run it as a program so that a running bidder reaches it: PayService.exe [prefix] (default http://127.0.0.1:18081/).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using TORVIVO.Stubs.CAKey;

namespace PayService
{
    public class PayServer : IDisposable
    {
        private static readonly Dictionary<int, string> Texts = new Dictionary<int, string>
        {
            [1] = "成功", [10] = "文件标识格式为空", [16] = "客户端名称为空", [20] = "CA类型为空", [22] = "证书签名验签不通过", [30] = "标段查询结果为空", [31] = "系统处理异常，请联系技术支持",
        };
        private readonly string prefix;
        private readonly HttpListener listener = new HttpListener();
        private readonly List<string> queries = new List<string>();
        private readonly Dictionary<string, JObject> paid = new Dictionary<string, JObject>();

        public static void Main(string[] args)
        {
            using (new PayServer(args.Length > 0 ? args[0] : "http://127.0.0.1:18081/"))
                Thread.Sleep(Timeout.Infinite);
        }

        /// <param name="prefix">http://127.0.0.1:&lt;port&gt;/</param>
        public PayServer(string prefix = "http://127.0.0.1:18081/")
        {
            this.prefix = prefix;
            listener.Prefixes.Add(prefix);
            listener.Start();
            // One request after the other, until Dispose stops the listener.
            new Thread(() => { while (listener.IsListening) try { Respond(listener.GetContext()); } catch (Exception) { } }) { IsBackground = true }.Start();
        }

        /// <summary>The order queries received (their JSON).</summary>
        public List<string> Queries
        {
            get { lock (queries) return queries.ToList(); }
        }

        /// <summary>The order of the tender file and section is paid (a test's call only); returns its payment number.</summary>
        public string Pay(string useZBFileGuid, string biaoDuanNo, string money)
        {
            var payment = new JObject { ["paymentno"] = Guid.NewGuid().ToString("N"), ["iszhifu"] = 1, ["shoufeimoney"] = money, ["shouxumoney"] = "0.00", ["zhifudate"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") };
            lock (paid) paid[useZBFileGuid + "|" + biaoDuanNo] = payment;
            return (string)payment["paymentno"];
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
            bool page = context.Request.Url.AbsolutePath.EndsWith("/pay");
            if (!page) lock (queries) queries.Add(body);
            var bytes = Encoding.UTF8.GetBytes(page ? "<html><body>订单 " + WebUtility.HtmlEncode(context.Request.Url.Query) + " 未支付：本机的支付服务替身不收款。</body></html>" : Answer(body));
            context.Response.ContentType = (page ? "text/html" : "application/json") + "; charset=utf-8";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        /// <summary>The answer to an order query: its status, and the order when the query is good.</summary>
        private string Answer(string body)
        {
            JObject query;
            try { query = JObject.Parse(body); }
            catch (JsonException) { return Answer(31); }
            string guid = (string)query["UseZBFileGuid"], section = (string)query["BiaoDuanNo"];
            int code = string.IsNullOrEmpty(guid) ? 10 : string.IsNullOrEmpty((string)query["SoftName"]) ? 16 : string.IsNullOrEmpty((string)query["CAType"]) ? 20
                : string.IsNullOrEmpty(section) ? 30 : !CAKey.Verify((string)query["SignCert"], Encoding.UTF8.GetBytes((string)query["OrgData"] ?? ""), (string)query["SignData"]) ? 22 : 1;
            if (code != 1) return Answer(code);
            JObject order;
            lock (paid) paid.TryGetValue(guid + "|" + section, out order);
            order = order ?? new JObject { ["iszhifu"] = 0, ["zhifuurl"] = prefix + "pay?UseZBFileGuid=" + Uri.EscapeDataString(guid) + "&BiaoDuanNo=" + Uri.EscapeDataString(section) };
            return Answer(1, order);
        }

        private static string Answer(int code, JObject custom = null)
        {
            return JsonConvert.SerializeObject(new { status = new { code, text = Texts[code] }, custom });
        }
    }
}
