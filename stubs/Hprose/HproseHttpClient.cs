// Stand-in for Hprose's HTTP client (Hprose.Client.HproseHttpClient), as the framework's service client needs it.
// It speaks the plain protocol of this stand-in (see HproseProtocol.cs).
using System;
using System.IO;
using System.Net;
using System.Text;
using Hprose.Common;
using Newtonsoft.Json.Linq;

namespace Hprose.Client
{
    public class HproseHttpClient
    {
        public HproseHttpClient(string uri)
        {
            Uri = uri.EndsWith("/") ? uri : uri + "/";
        }

        public string Uri { get; private set; }

        /// <summary>Milliseconds one call may take.</summary>
        public int Timeout { get; set; } = 30 * 60 * 1000;

        /// <summary>Calls <paramref name="name"/> with <paramref name="args"/>; values of the ref/out parameters among
        /// <paramref name="parameterTypes"/> come back into <paramref name="args"/>.</summary>
        public object Invoke(string name, object[] args, Type returnType, Type[] parameterTypes = null)
        {
            args = args ?? new object[0];
            // The call is sent as one JSON object over an HTTP POST in this stub. Hprose instead
            // encodes calls in its own serialization format, so this client can only talk to the
            // matching stub server.
            var call = new JObject { [HproseProtocol.Name] = name, [HproseProtocol.Args] = JArray.FromObject(args, HproseProtocol.Serializer) };
            var request = (HttpWebRequest)WebRequest.Create(Uri);
            request.Method = "POST";
            request.ContentType = "application/json; charset=utf-8";
            request.Timeout = Timeout;
            request.ReadWriteTimeout = Timeout;
            request.Proxy = null;
            var bytes = Encoding.UTF8.GetBytes(call.ToString(Newtonsoft.Json.Formatting.None));
            using (var stream = request.GetRequestStream()) stream.Write(bytes, 0, bytes.Length);
            JObject reply;
            using (var response = request.GetResponse())
            using (var reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                reply = JObject.Parse(reader.ReadToEnd());
            if (reply[HproseProtocol.Error] != null)
                throw new HproseException((string)reply[HproseProtocol.Error], (string)reply[HproseProtocol.ErrorType]);
            if (parameterTypes != null && reply[HproseProtocol.Args] is JArray back)
            {
                for (int i = 0; i < args.Length && i < back.Count && i < parameterTypes.Length; i++)
                {
                    if (!parameterTypes[i].IsByRef) continue;
                    var type = parameterTypes[i].GetElementType();
                    args[i] = back[i].Type == JTokenType.Null ? null : back[i].ToObject(type, HproseProtocol.Serializer);
                }
            }
            var result = reply[HproseProtocol.Result];
            if (returnType == null || returnType == typeof(void) || result == null || result.Type == JTokenType.Null) return null;
            return result.ToObject(returnType, HproseProtocol.Serializer);
        }

        public T Invoke<T>(string name, params object[] args)
        {
            return (T)Invoke(name, args, typeof(T));
        }
    }
}
