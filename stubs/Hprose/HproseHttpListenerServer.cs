// Stand-in for Hprose's HTTP listener server (Hprose.Server.HproseHttpListenerServer), as 057 calls it.
// It publishes methods by name and answers the one plain protocol of this stand-in (see HproseProtocol.cs).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;
using Hprose.Common;
using Newtonsoft.Json.Linq;

namespace Hprose.Server
{
    public class HproseHttpListenerServer
    {
        private readonly string url;
        private readonly Dictionary<string, KeyValuePair<object, MethodInfo[]>> methods = new Dictionary<string, KeyValuePair<object, MethodInfo[]>>();
        private HttpListener listener;

        public HproseHttpListenerServer(string url)
        {
            this.url = url.EndsWith("/") ? url : url + "/";
        }

        public bool IsCrossDomainEnabled { get; set; }

        /// <summary>Runs each call: (target, method, arguments) → result. Null calls the method directly.</summary>
        public Func<object, MethodInfo, object[], object> InvokeMethodWorker { get; set; }

        /// <summary>Publishes the public methods named <paramref name="name"/> of <paramref name="obj"/>; a later Add of the name wins.</summary>
        public void Add(string name, object obj)
        {
            var list = obj.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static).Where(m => m.Name == name).ToArray();
            if (list.Length == 0) throw new MissingMethodException(obj.GetType().FullName, name);
            lock (methods) methods[name] = new KeyValuePair<object, MethodInfo[]>(obj, list);
        }

        public void Start()
        {
            listener = new HttpListener();
            listener.Prefixes.Add(url);
            listener.Start();
            var thread = new Thread(Listen) { IsBackground = true, Name = "HproseHttpListenerServer" };
            thread.Start();
        }

        public void Stop()
        {
            listener?.Close();
        }

        private void Listen()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch { return; }
                ThreadPool.QueueUserWorkItem(_ => Handle(context));
            }
        }

        private void Handle(HttpListenerContext context)
        {
            var reply = new JObject();
            try
            {
                string body;
                using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
                // Every request body is parsed as a JSON call in this stub. A Hprose server
                // instead reads and writes Hprose's own serialization format, so a real Hprose
                // client gets an error reply from this one.
                var call = JObject.Parse(body);
                var name = (string)call[HproseProtocol.Name];
                var args = (call[HproseProtocol.Args] as JArray) ?? new JArray();
                KeyValuePair<object, MethodInfo[]> entry;
                lock (methods)
                {
                    if (!methods.TryGetValue(name, out entry)) throw new MissingMethodException($"服务未发布方法[{name}]");
                }
                var method = Choose(entry.Value, args.Count, name);
                var parameters = method.GetParameters();
                var values = new object[parameters.Length];
                for (int i = 0; i < parameters.Length; i++)
                {
                    var type = parameters[i].ParameterType.IsByRef ? parameters[i].ParameterType.GetElementType() : parameters[i].ParameterType;
                    if (i < args.Count) values[i] = args[i].Type == JTokenType.Null ? (type.IsValueType ? Activator.CreateInstance(type) : null) : args[i].ToObject(type, HproseProtocol.Serializer);
                    else values[i] = parameters[i].DefaultValue;
                }
                object result = InvokeMethodWorker != null ? InvokeMethodWorker(entry.Key, method, values) : method.Invoke(entry.Key, values);
                reply[HproseProtocol.Result] = result == null ? JValue.CreateNull() : JToken.FromObject(result, HproseProtocol.Serializer);
                reply[HproseProtocol.Args] = JArray.FromObject(values.Select(v => v == null ? JValue.CreateNull() : JToken.FromObject(v, HproseProtocol.Serializer)), HproseProtocol.Serializer);
            }
            catch (Exception ex)
            {
                while (ex is TargetInvocationException && ex.InnerException != null) ex = ex.InnerException;
                reply = new JObject { [HproseProtocol.Error] = ex.Message, [HproseProtocol.ErrorType] = ex.GetType().FullName };
            }
            try
            {
                var bytes = Encoding.UTF8.GetBytes(reply.ToString(Newtonsoft.Json.Formatting.None));
                if (IsCrossDomainEnabled) context.Response.AddHeader("Access-Control-Allow-Origin", "*");
                context.Response.ContentType = "application/json; charset=utf-8";
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
            catch { }
        }

        /// <summary>Overloads share one name: the one whose parameter count fits the arguments (optional parameters may be left out).</summary>
        private static MethodInfo Choose(MethodInfo[] list, int count, string name)
        {
            var method = list.FirstOrDefault(m => m.GetParameters().Length == count)
                ?? list.FirstOrDefault(m => m.GetParameters().Length > count && m.GetParameters().Skip(count).All(p => p.IsOptional));
            if (method == null) throw new MissingMethodException($"方法[{name}]没有{count}个参数的重载");
            return method;
        }
    }
}
