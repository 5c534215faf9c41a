using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using Newtonsoft.Json.Linq;

namespace TORVIVO.Bidder.QualaFen
{
    /// <summary>
    /// The trading platform's bidding-tool REST calls of JsYCBidderInfoAdapter (receipt, submission state, withdraw,
    /// upload): a JSON POST that returns the reply text, and the multipart upload of the bid file.
    /// </summary>
    public static class HtmlRequstHelper
    {
        /// <summary>POSTs <paramref name="json"/> (UTF-8, application/json) and returns the reply text.</summary>
        public static string PostRequstUrl(string url, string json)
        {
            var request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = "POST";
            request.ContentType = "application/json;charset=UTF-8";
            var body = Encoding.UTF8.GetBytes(json ?? "");
            using (var stream = request.GetRequestStream()) stream.Write(body, 0, body.Length);
            using (var response = request.GetResponse())
            using (var reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                return reader.ReadToEnd();
        }

        /// <summary>
        /// POSTs the fields of <paramref name="dic"/> and the file (form field "file") as multipart/form-data; true when
        /// the platform answers success, else the platform's message is thrown.
        /// </summary>
        public static bool UpLoadFile(string url, string filePath, Dictionary<string, string> dic)
        {
            var boundary = "----" + Guid.NewGuid().ToString("N");
            var request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = "POST";
            request.ContentType = "multipart/form-data; boundary=" + boundary;
            request.Timeout = 30 * 60 * 1000;
            using (var stream = request.GetRequestStream())
            {
                Action<string> write = text => { var b = Encoding.UTF8.GetBytes(text); stream.Write(b, 0, b.Length); };
                foreach (var kv in dic)
                    write($"--{boundary}\r\nContent-Disposition: form-data; name=\"{kv.Key}\"\r\n\r\n{kv.Value}\r\n");
                write($"--{boundary}\r\nContent-Disposition: form-data; name=\"file\"; filename=\"{Path.GetFileName(filePath)}\"\r\nContent-Type: application/octet-stream\r\n\r\n");
                using (var file = File.OpenRead(filePath)) file.CopyTo(stream);
                write($"\r\n--{boundary}--\r\n");
            }
            string reply;
            using (var response = request.GetResponse())
            using (var reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                reply = reader.ReadToEnd();
            var json = JObject.Parse(reply);
            if (string.Equals(json.Value<string>("success"), "true", StringComparison.OrdinalIgnoreCase))
                return true;
            throw new Exception("上传投标文件失败：" + json.Value<string>("message"));
        }
    }
}
