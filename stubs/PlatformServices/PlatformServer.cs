// Stand-in for the trading platforms' outside web services that the region parts' own clients call (the company-
// library SOAP services, the provincial library REST service, certificate/attachment downloads ...). It knows no
// service: it stores the answers it is given and returns them, and keeps every request it receives.
//  * Answers are stored by path: in process with Set(path, answer), or over HTTP with PUT /_stub/<path>[?query]
//    (the body is the answer, its Content-Type is kept).
//  * A request is answered with the answer stored for "<path>?<query>", else "<path>#<SOAPAction>" (SOAP 1.1 calls),
//    else "<path>" (paths compare case-insensitively, without the trailing '/'); 404 when none is stored.
//  * GET /_stub/requests lists the requests received (method, path and query, body) as JSON; Requests does in process.
// The parts reach it through their settings (region add-in 企业库地址, <assembly>.ini ...) at http://127.0.0.1:<port>/.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;

namespace PlatformServices
{
    public class PlatformServer : IDisposable
    {
        /// <summary>A request the server received.</summary>
        public class Request
        {
            public string Method { get; set; }
            public string PathAndQuery { get; set; }
            public string Body { get; set; }
        }

        private class Answer
        {
            public byte[] Body;
            public string ContentType;
        }

        private const string Control = "/_stub";
        private readonly HttpListener listener = new HttpListener();
        private readonly Dictionary<string, Answer> answers = new Dictionary<string, Answer>(StringComparer.OrdinalIgnoreCase);
        private readonly List<Request> requests = new List<Request>();
        private readonly object sync = new object();

        public PlatformServer(int port)
        {
            Url = $"http://127.0.0.1:{port}/";
            listener.Prefixes.Add(Url);
            listener.Start();
            new Thread(Listen) { IsBackground = true }.Start();
        }

        /// <summary>http://127.0.0.1:&lt;port&gt;/</summary>
        public string Url { get; private set; }

        /// <summary>Stores the text answered for <paramref name="path"/> ("/a/b", "/a/b?x=1" or "/a/b#Action").</summary>
        public void Set(string path, string answer, string contentType = "application/json; charset=utf-8")
        {
            Set(path, Encoding.UTF8.GetBytes(answer ?? ""), contentType);
        }

        /// <summary>Stores the bytes answered for <paramref name="path"/>.</summary>
        public void Set(string path, byte[] answer, string contentType = "application/octet-stream")
        {
            lock (sync) answers[Key(path)] = new Answer { Body = answer, ContentType = contentType };
        }

        /// <summary>The requests received so far.</summary>
        public List<Request> Requests
        {
            get { lock (sync) return requests.ToList(); }
        }

        public void Dispose()
        {
            try { listener.Stop(); } catch (ObjectDisposedException) { }
        }

        private static string Key(string path)
        {
            int mark = path.IndexOfAny(new[] { '?', '#' });
            string p = mark < 0 ? path : path.Substring(0, mark);
            p = "/" + p.Trim('/');
            return mark < 0 ? p : p + path.Substring(mark);
        }

        private void Listen()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception) { return; }
                ThreadPool.QueueUserWorkItem(_ => Respond(context));
            }
        }

        private void Respond(HttpListenerContext context)
        {
            var response = context.Response;
            try
            {
                var request = context.Request;
                byte[] body;
                using (var ms = new MemoryStream())
                {
                    request.InputStream.CopyTo(ms);
                    body = ms.ToArray();
                }
                string path = Uri.UnescapeDataString(request.Url.AbsolutePath);
                string query = request.Url.Query;

                if (path.StartsWith(Control + "/", StringComparison.OrdinalIgnoreCase))
                {
                    string target = path.Substring(Control.Length);
                    if (request.HttpMethod == "GET" && target.Equals("/requests", StringComparison.OrdinalIgnoreCase))
                    {
                        Write(response, 200, Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(Requests)), "application/json; charset=utf-8");
                        return;
                    }
                    Set(target + query, body, request.ContentType ?? "application/octet-stream");
                    Write(response, 200, new byte[0], "text/plain");
                    return;
                }

                lock (sync) requests.Add(new Request { Method = request.HttpMethod, PathAndQuery = path + query, Body = Encoding.UTF8.GetString(body) });
                string action = (request.Headers["SOAPAction"] ?? "").Trim('"');
                Answer answer;
                lock (sync)
                {
                    if (!(query.Length > 1 && answers.TryGetValue(Key(path) + query, out answer))
                        && !(action.Length > 0 && answers.TryGetValue(Key(path) + "#" + action, out answer)))
                        answers.TryGetValue(Key(path), out answer);
                }
                if (answer == null) Write(response, 404, Encoding.UTF8.GetBytes("no answer stored for " + path), "text/plain");
                else Write(response, 200, answer.Body, answer.ContentType);
            }
            catch (Exception ex)
            {
                try { Write(response, 500, Encoding.UTF8.GetBytes(ex.Message), "text/plain"); } catch (Exception) { }
            }
        }

        private static void Write(HttpListenerResponse response, int status, byte[] body, string contentType)
        {
            response.StatusCode = status;
            response.ContentType = contentType;
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body, 0, body.Length);
            response.OutputStream.Close();
        }
    }
}
