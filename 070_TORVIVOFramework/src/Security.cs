using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Threading;
using Hprose.Client;
using Hprose.Common;

namespace TORVIVO.Framework
{
    // Area L: the plug-in contracts of the CA-key and e-seal drivers, and the client side that runs them.
    // A driver DLL (named by the current region) runs inside the host TORVIVO.SecurityService.exe (057), which
    // publishes the public methods of its plug-in classes by name; GIssuance.SecurityService<T>() / GSignature.Service<T>()
    // start the host, register the DLL and return a proxy that forwards each call of T by method name.

    /// <summary>Marker of every plug-in class that the host loads (it needs a parameterless constructor).</summary>
    public interface IRegionService
    {
        IntPtr ParentHandle { get; set; }
    }

    /// <summary>A CA-key driver: one certificate for signing and one for encryption.</summary>
    public interface ISecurity : IRegionService
    {
        bool InitService();
        string SignMD5(string md5);
        bool VerifySignMD5(string md5, string sign, string key);
        string SignFile(string file);
        bool VerifySignFile(string file, string sign, string key);
        string EncryptByCert(string text);
        string DecryptByCert(string text, string certid = null);
        /// <summary>Encrypts source into dest and returns the digital envelope that <see cref="DecryptFile"/> takes.</summary>
        string EncryptFile(string source, string dest);
        void DecryptFile(string source, string dest, string envelope);
        string GetIssuer();
        string GetCASerial();
        string GetCAName();
        string GetPublicSignKey();
        string GetPublicEncryptKey();
        string GetEncryptCertSN();
        string GetSignCertSN();
    }

    /// <summary>A driver that may hold several CAs (key or mobile) at once: results come as one <see cref="CAItem"/> per CA.</summary>
    public interface ISecurityMult : IRegionService
    {
        bool InitService(OpSort sort);
        List<CAItem> SignFile(string file);
        bool VerifySignFile(string file, List<CAItem> items);
        void Close(bool success);
        string GetIssuer();
        string GetCASerial();
        string GetCAName();
        string GetPublicSignKey();
        string GetEncryptCertSN();
        string GetSignCertSN();
        string GetCATermOfValidity();
    }

    /// <summary>A plug-in the host publishes besides the ISecurity one (the bidders declare its members by name).</summary>
    public interface ISecurityAutoXml : IRegionService
    {
    }

    /// <summary>Publishes an ISecurity driver as ISecurityAutoXml plug-in.</summary>
    public abstract class ISecurityAutoXmlAdapterForISecurityFile : ISecurityAutoXml
    {
        public abstract ISecurity Service { get; }
        public IntPtr ParentHandle { get { return Service.ParentHandle; } set { Service.ParentHandle = value; } }
    }

    /// <summary>An e-seal driver: seals of the key and stamping them into PDF files.</summary>
    public interface ISignDocument : IRegionService
    {
        bool InitService();
        int GetSealCount(string file);
        List<seal> GetAllSealInfo();
        int VerifyUserPin(string strUserPin);
        void EnableSignaturePassword(bool bEnable);
        int AddSignatureToFile(string file, List<signpos> listPos, List<seal> listSeals, string password);
        string SignatureTicks();
    }

    /// <summary>The document window of an e-seal driver.</summary>
    public interface IProcessDocument : IRegionService
    {
        void Open(string path, bool sign, bool bookmark);
        long BindWindow(long handle, int width, int height);
        void ChangSize(int width, int height);
        void Print();
        void Save();
        void Close();
    }

    /// <summary>A plug-in that must release its devices when the host quits.</summary>
    public interface ISignatrueService
    {
        void QuitService();
    }

    /// <summary>Checks a driver's environment; throws with the message of what is missing.</summary>
    public interface IRunChecker
    {
        void Execute();
    }

    /// <summary>Checks a driver's environment and reports it.</summary>
    public interface IRunResultChecker
    {
        EnvironmentResult Execute();
    }

    public class EnvironmentResult
    {
        public bool Result { get; set; }
        public List<string> Messages { get; set; } = new List<string>();

        /// <summary>Takes in another check: the result holds only while both hold.</summary>
        public void Join(EnvironmentResult other)
        {
            if (other == null) return;
            Result = Result && other.Result;
            if (other.Messages != null) Messages.AddRange(other.Messages);
        }
    }

    /// <summary>What one CA contributed to a signed or encrypted file.</summary>
    public class CAItem
    {
        public string CA类型 { get; set; }
        public string 数字信封 { get; set; }
        public string 数字签名 { get; set; }
        public string 加密证书序列号 { get; set; }
        public string 加密公钥 { get; set; }
        public string 签名公钥 { get; set; }
        public string 签名证书序列号 { get; set; }
    }

    /// <summary>A seal on the key: Index in the key, Sort matched against <see cref="signpos.type"/>, Image in Base64.</summary>
    public class seal
    {
        public int Index { get; set; }
        public int Sort { get; set; }
        public string Name { get; set; }
        public short Width { get; set; }
        public int Height { get; set; }
        public string Image { get; set; }
    }

    /// <summary>A place to stamp a seal of Sort == type: page (from 1) and point in PDF units.</summary>
    public class signpos
    {
        public int page { get; set; }
        public float x { get; set; }
        public float y { get; set; }
        public int type { get; set; }
    }

    public static partial class GIssuance
    {
        /// <summary>The current region's CA driver as part-declared interface T (run in the host "security").</summary>
        public static T SecurityService<T>() where T : IRegionService
        {
            return SecurityHost.Proxy<T>();
        }

        /// <summary>The host "security" with the region's 加解密 driver.</summary>
        private static ProcessService SecurityHost { get { return ProcessService.Get(ProcessService.SecurityKey, ServiceManager.Region?.加解密); } }

        /// <summary>The ISecurity driver, remembering the last signature and envelope for the issuance steps.</summary>
        public static class Security
        {
            public static ISecurity Service { get { return SecurityService<ISecurity>(); } }

            public static string 数字签名 { get; private set; }
            public static string 数字信封 { get; private set; }
            public static string 签名公钥 { get { return Service.GetPublicSignKey(); } }
            public static string 签名证书序列号 { get { return Service.GetSignCertSN(); } }
            public static string CA锁内企业名称 { get { return Service.GetCAName(); } }
            public static string CA锁硬件序列号 { get { return Service.GetCASerial(); } }
            public static string CA厂商 { get { return Service.GetIssuer(); } }

            public static string Sign(string file)
            {
                数字签名 = Service.SignFile(file);
                return 数字签名;
            }

            /// <summary>Throws when the file does not match the signature.</summary>
            public static void VerifySign(string file, string sign, string key)
            {
                if (!Service.VerifySignFile(file, sign, key)) throw new G7Exception("文件签名验证不通过，文件可能已被修改");
            }

            /// <summary>Signs source, encrypts it into dest and returns the envelope.</summary>
            public static string SignAndEncrypt(string source, string dest)
            {
                Sign(source);
                数字信封 = Service.EncryptFile(source, dest);
                return 数字信封;
            }

            public static void Decrypt(string source, string dest, string envelope)
            {
                Service.DecryptFile(source, dest, envelope);
            }
        }

        /// <summary>The ISecurityMult driver; Sign/SignAndEncrypt/Decrypt go to its methods of those names.</summary>
        public static class SecurityMult
        {
            /// <summary>The plain length of each file SignAndEncrypt wrote, which Decrypt hands back to the driver.</summary>
            private static readonly Dictionary<string, int> contentSizes = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);

            public static ISecurityMult Service { get { return SecurityService<ISecurityMult>(); } }

            public static List<CAItem> Sign(string file)
            {
                return (List<CAItem>)SecurityHost.Invoke("Sign", new object[] { file }, typeof(List<CAItem>));
            }

            public static List<CAItem> SignAndEncrypt(string source, string dest)
            {
                var args = new object[] { source, dest, 0 };
                var items = (List<CAItem>)SecurityHost.Invoke("SignAndEncrypt", args, typeof(List<CAItem>),
                    new[] { typeof(string), typeof(string), typeof(int).MakeByRefType() });
                lock (contentSizes) contentSizes[Path.GetFullPath(dest)] = (int)args[2];
                return items;
            }

            public static void Decrypt(string source, string dest, List<CAItem> items)
            {
                int contentSize;
                lock (contentSizes) contentSizes.TryGetValue(Path.GetFullPath(source), out contentSize);
                SecurityHost.Invoke("Decrypt", new object[] { source, dest, items, contentSize }, typeof(void));
            }

            public static void Close()
            {
                Service.Close(true);
            }
        }
    }

    /// <summary>One host process (057) per service key, started for the region's driver DLL.</summary>
    internal class ProcessService
    {
        public const string SecurityKey = "security";
        public const string SignatureKey = "signature";
        public const string HostExe = "TORVIVO.SecurityService.exe";
        private const int StartTimeout = 60 * 1000;

        private static readonly Dictionary<string, ProcessService> hosts = new Dictionary<string, ProcessService>();

        private readonly string key;
        private readonly string module;
        private Process process;
        private HproseHttpClient client;

        private ProcessService(string key, string module)
        {
            this.key = key;
            this.module = module;
        }

        /// <summary>The host of <paramref name="key"/> with the driver <paramref name="name"/> (a region setting) registered; started when needed.</summary>
        public static ProcessService Get(string key, string name)
        {
            var module = ModuleOf(key, name);
            lock (hosts)
            {
                ProcessService host;
                if (hosts.TryGetValue(key, out host) && host.module == module && !host.process.HasExited) return host;
                host?.Quit();
                host = new ProcessService(key, module);
                host.Start();
                hosts[key] = host;
                return host;
            }
        }

        /// <summary>The running host of <paramref name="key"/>, or null.</summary>
        public static ProcessService Running(string key)
        {
            lock (hosts)
            {
                ProcessService host;
                return hosts.TryGetValue(key, out host) && !host.process.HasExited ? host : null;
            }
        }

        private static string ModuleOf(string key, string name)
        {
            var what = key == SignatureKey ? "签章" : "CA加解密";
            if (string.IsNullOrEmpty(name)) throw new G7Exception($"当前地区未配置{what}驱动");
            return Path.IsPathRooted(name) ? name : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name);
        }

        private void Start()
        {
            var url = $"http://127.0.0.1:{FreePort()}/{key}/";
            var exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, HostExe);
            var args = $"{Process.GetCurrentProcess().Id} {url} {key}";
            // Under Mono the .NET Framework program runs through the mono launcher.
            var info = Type.GetType("Mono.Runtime") != null ? new ProcessStartInfo("mono", $"\"{exe}\" {args}") : new ProcessStartInfo(exe, args);
            info.UseShellExecute = false;
            info.WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory;
            process = Process.Start(info);
            client = new HproseHttpClient(url) { Timeout = 5000 };

            var deadline = DateTime.Now.AddMilliseconds(StartTimeout);
            while (true)
            {
                try
                {
                    client.Invoke("_Connect_Region_Service", null, typeof(int));
                    break;
                }
                catch (Exception ex) when (ex is WebException || ex is HproseException)
                {
                    if (process.HasExited) throw new G7Exception($"进程服务[{key}]启动失败，请查看日志 logs\\Service\\SecurityService.{process.Id}.log", ex);
                    if (DateTime.Now > deadline) { Quit(); throw new G7Exception($"进程服务[{key}]启动超时", ex); }
                    Thread.Sleep(200);
                }
            }
            client.Timeout = 30 * 60 * 1000;
            try { client.Invoke("_Regist_Parent", new object[] { Process.GetCurrentProcess().MainWindowHandle.ToInt64() }, typeof(void)); }
            catch (Exception ex) { ServiceManager.LogError("进程服务绑定父窗口失败", ex); }

            if (!(bool)client.Invoke("_Is_Registed_Module", null, typeof(bool)))
            {
                var environment = (EnvironmentResult)client.Invoke("Check_Module_Environment", new object[] { module }, typeof(EnvironmentResult));
                ServiceManager.LogDebug($"进程服务[{key}]环境检查：{string.Join("；", environment.Messages)}");
                if (!environment.Result) { Quit(); throw new G7Exception(string.Join("\r\n", environment.Messages)); }
                try
                {
                    client.Invoke("_Register_Module", new object[] { module, JsonHelper.SerializeObject(ServiceManager.Region) }, typeof(void));
                }
                catch { Quit(); throw; }
            }
        }

        private void Quit()
        {
            try
            {
                if (process.HasExited) return;
                // The programs the host started (a driver's local web service and its process linker) end with it, and
                // the next host's driver looks through the running processes: under Mono a process that ends while it is
                // looked at throws, so they are let go first.
                var started = Children(process.Id);
                process.Kill();
                process.WaitForExit(5000);
                var deadline = DateTime.Now.AddSeconds(3);
                while (started.Any(p => Field(p, 0) != null) && DateTime.Now < deadline) Thread.Sleep(50);
            }
            catch { }
        }

        /// <summary>The processes <paramref name="parent"/> started, where the system lists them in /proc (Linux).</summary>
        private static List<int> Children(int parent)
        {
            if (!Directory.Exists("/proc")) return new List<int>();
            return Directory.GetDirectories("/proc").Select(Path.GetFileName).Where(d => d.All(char.IsDigit)).Select(int.Parse)
                .Where(p => Field(p, 1) == parent.ToString()).ToList();
        }

        /// <summary>Field <paramref name="index"/> after the name in /proc/pid/stat (0 = state, 1 = parent), or null once gone.</summary>
        private static string Field(int pid, int index)
        {
            try
            {
                var stat = File.ReadAllText($"/proc/{pid}/stat");
                return stat.Substring(stat.LastIndexOf(')') + 2).Split(' ')[index];
            }
            catch { return null; }
        }

        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public object Invoke(string name, object[] args, Type returnType, Type[] parameterTypes = null)
        {
            return client.Invoke(name, args, returnType, parameterTypes);
        }

        public T Proxy<T>()
        {
            return (T)new ServiceProxy(typeof(T), this).GetTransparentProxy();
        }

        /// <summary>Forwards each call of the interface to the host method of the same name.</summary>
        private class ServiceProxy : RealProxy
        {
            private readonly ProcessService host;

            public ServiceProxy(Type type, ProcessService host) : base(type)
            {
                this.host = host;
            }

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                var method = (MethodInfo)call.MethodBase;
                try
                {
                    if (method.DeclaringType == typeof(object))
                        return new ReturnMessage(method.Invoke(this, call.Args), null, 0, call.LogicalCallContext, call);
                    var args = call.Args;
                    var types = method.GetParameters().Select(p => p.ParameterType).ToArray();
                    var result = host.Invoke(method.Name, args, method.ReturnType, types);
                    return new ReturnMessage(result, args, args.Length, call.LogicalCallContext, call);
                }
                catch (Exception ex)
                {
                    return new ReturnMessage(ex, call);
                }
            }
        }
    }
}
