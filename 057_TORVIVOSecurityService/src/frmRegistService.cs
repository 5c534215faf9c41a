/*
 * Hosts a Hprose HTTP server inside a hidden WinForms window and lets a client load driver
 * assemblies whose methods are then published on that same server. The constructor starts the
 * server with five control methods bound to this form. `_Register_Module` then loads a DLL from
 * under the program folder, creates its `IRegionService` classes and adds their public methods to
 * the server. Every remote call goes through `HproseMethodWorker`, which runs it on the form's UI
 * thread and records its timing in `RegionService.FuncLogs`. `Check_Module_Environment` loads
 * checker classes from a DLL and merges their results without registering anything.
 */
using Hprose.Server;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace TORVIVO.SecurityService
{
    public partial class frmRegistService : Form
    {
        private string ServiceUrl;
        private string ServiceKey;
        /// <summary>
        /// Created in `StartService` from the constructor, and later extended with plugin methods
        /// by the `Regist*` methods, so it must exist before `_Register_Module` runs.
        /// </summary>
        private HproseHttpListenerServer Server;
        private IntPtr ParentHandle;

        public string ExesRoot
        {
            get
            {
                return AppDomain.CurrentDomain.BaseDirectory;
            }
        }
        /// <summary>
        /// Path of setting.ini two directory levels above the base directory. It is the source of
        /// the `_debug` and `hooker_enable` flags.
        /// </summary>
        public string setting_ini
        {
            get
            {
                return Path.Combine(new DirectoryInfo(ExesRoot).Parent.Parent.FullName, "setting.ini");
            }
        }

        bool IsRegistedService = false;
        bool IsDebug = false;
        public frmRegistService(string url, string servicekey, IntPtr parent)
        {
            InitializeComponent();
            this.ServiceUrl = url;
            this.ServiceKey = servicekey;
            // The key is "<ServiceKey>_debug", defaulting to false; `string.Format` adds nothing,
            // since the interpolated string has no placeholders left.
            this.IsDebug = IniHelper.Get(setting_ini, string.Format($"{ServiceKey}_debug"), false);
            this.ParentHandle = parent;
            // The server starts listening here, before `RegionService.ServiceKey` is assigned on
            // the next line.
            this.StartService();
            RegionService.ServiceKey = servicekey;
        }

        private void frmRegistService_Shown(object sender, EventArgs e)
        {
            // `Invoke` in `HproseMethodWorker` needs this form's handle, so the form is shown but
            // made borderless, 0x0 and absent from the taskbar. With a 1920-pixel working area it
            // sits at (960, 5).
            var screenWidth = Screen.PrimaryScreen.WorkingArea.Width;
            var x = screenWidth / 2;
            var y = 5;
            this.FormBorderStyle = FormBorderStyle.None;

            this.ShowInTaskbar = false;
            this.Size = new System.Drawing.Size(0, 0);
            this.Location = new System.Drawing.Point(x, y);
            this.Opacity = 1;

            this.Text = this.ServiceKey;
            // The hooker runs unless setting.ini sets `hooker_enable` to false.
            bool enabled = IniHelper.Get(setting_ini, $"hooker_enable", true);
            if (enabled)
            {
                WindowOwnerHooker.Start(ServiceKey);
                Framework.ServiceManager.LogDebug($"WindowOwnerHooker：弹窗监控已启动。。。");
            }
        }

        void StartService()
        {
            // Cross-domain support lets browser pages on other origins call the server.
            this.Server = new HproseHttpListenerServer(ServiceUrl) { IsCrossDomainEnabled = true };
            this.Server.InvokeMethodWorker = this.HproseMethodWorker;
            // Each `Add` publishes the method of that name on this form; plugin methods are added
            // the same way later.
            this.Server.Add("_Connect_Region_Service", this);
            this.Server.Add("_Regist_Parent", this);
            this.Server.Add("_Is_Registed_Module", this);
            this.Server.Add("_Register_Module", this);
            this.Server.Add("Check_Module_Environment", this);
            this.Server.Start();
        }
        /// <summary>
        /// Blocks the server thread while `Invoke` runs the call on the UI thread. The exception is
        /// captured in `exout` rather than escaping `Invoke`, and rethrown afterwards. Because the
        /// call goes through reflection, a target's exception arrives wrapped in
        /// `TargetInvocationException`.
        /// </summary>
        object HproseMethodWorker(object obj, MethodInfo method, object[] param)
        {
            Exception exout = null;
            object value = this.Invoke(new Func<object>(() =>
            {
                // The log entry is added before the try, so the finally block can always find it
                // under this GUID.
                string funcId = Framework.GuidHelper.GetGuid();
                var func = $"{ServiceKey}.{method.Name}";
                RegionService.FuncLogs.Add(funcId, new FuncLoging(func, DateTime.Now));
                try
                {
                    if (IsDebug) Framework.ServiceManager.LogDebug($"[{funcId}]RunProcessService：开始执行[{RegionService.FuncLogs[funcId].Func}]");
                    return method.Invoke(obj, param);
                }
                catch (Exception ex)
                {
                    Framework.ServiceManager.LogError($"进程服务方法引发异常", ex);
                    exout = ex;
                    return null;
                }
                finally
                {
                    // Runs on both success and failure, so `ElapsedTime` is always set before the
                    // debug message reads it.
                    RegionService.FuncLogs[funcId].SetEnd(DateTime.Now);
                    if (IsDebug) Framework.ServiceManager.LogDebug($"[{funcId}]RunProcessService：完成执行[{RegionService.FuncLogs[funcId].Func}][{RegionService.FuncLogs[funcId].ElapsedTime.TotalMilliseconds}ms]");
                }
            }));
            if (exout != null) throw exout;
            return value;
        }
        public int _Connect_Region_Service()
        {
            // Gives the caller this process's id.
            return Process.GetCurrentProcess().Id;
        }
        public void _Regist_Parent(long handle)//进程注册
        {
            WindowOwnerHooker.RegistParent(handle);
        }
        public bool _Is_Registed_Module()
        {
            return IsRegistedService;
        }
        /// <summary>
        /// The steps run in order: path check, region JSON into `ServiceManager.Region`,
        /// `ModulesRoot`, assembly load, then method registration. Registration comes last, so
        /// `IsRegistedService` becomes true only if every step succeeded.
        /// </summary>
        public void _Register_Module(string filename, string param)//加载动态链接库
        {
            try
            {
                var time = DateTime.Now;

                // In debug mode a debugger is offered only until the first successful
                // registration.
                if (!IsRegistedService && IsDebug) Debugger.Launch();
                if (!InProgramFolder(filename)) throw new Exception($"未能加载模块[{filename}]，模块不在程序目录内");
                Framework.ServiceManager.Region = Framework.JsonHelper.DeserializeObject<Framework.GRegion>(param);
                RegionService.ModulesRoot = Path.GetDirectoryName(filename);

                var list = LoadModules(filename);

                // `GetMethods` returns all public methods, including inherited ones such as
                // `ToString` and `GetType`, and each is added by name.
                RegistISignDocumentService(list);
                RegistISecurityService(list);
                RegistISecurityMultService(list);
                IsRegistedService = true;
                if (IsDebug) Framework.ServiceManager.LogDebug($"注册服务耗时：{(DateTime.Now - time).TotalMilliseconds}ms");
            }
            catch (Exception ex)
            {
                // Every failure is wrapped. A `ServiceKey` of "signature" selects one label, and
                // any other key selects the other.
                var name = ServiceKey == "signature" ? "签章" : "CA加解密";

                throw new Framework.G7Exception($"{name}服务异常，请确保{name}驱动已安装。", ex);
            }
        }
        /// <summary>Whether the driver lies in this program's folder (or below it), where the framework registers drivers from.</summary>
        bool InProgramFolder(string filename)
        {
            // Example: root "C:\App", file "C:\App\drv\a.dll" passes. "C:\AppX\a.dll" fails
            // because the character after the root is 'X', and "C:\App" itself fails the length
            // test.
            var root = Path.GetFullPath(ExesRoot).TrimEnd('\\', '/');
            var full = Path.GetFullPath(filename);
            return full.Length > root.Length && full.StartsWith(root, StringComparison.OrdinalIgnoreCase) && (full[root.Length] == '\\' || full[root.Length] == '/');
        }
        void RegistISignDocumentService(List<Framework.IRegionService> list)
        {
            var plugin = list.FirstOrDefault(p => p is Framework.ISignDocument);
            if (plugin != null)
            {
                foreach (var method in plugin.GetType().GetMethods())
                {
                    this.Server.Add(method.Name, plugin);
                }

                // Only set when an `ISignDocument` plugin exists. It calls `QuitService` only if
                // that same object also implements `ISignatrueService`.
                RegionService.QuitFunc = () =>
                {
                    (plugin as Framework.ISignatrueService)?.QuitService();
                };
            }
        }

        void RegistISecurityService(List<Framework.IRegionService> list)
        {
            var plugin = list.FirstOrDefault(p => p is Framework.ISecurity);
            if (plugin != null)
            {
                foreach (var method in plugin.GetType().GetMethods())
                {
                    this.Server.Add(method.Name, plugin);
                }
            }
            // A separate lookup, so an `ISecurityAutoXml` plugin is registered even when no
            // `ISecurity` plugin exists.
            plugin = list.FirstOrDefault(p => p is Framework.ISecurityAutoXml);
            if (plugin != null)
            {
                foreach (var method in plugin.GetType().GetMethods())
                {
                    this.Server.Add(method.Name, plugin);
                }
            }
        }

        void RegistISecurityMultService(List<Framework.IRegionService> list)
        {
            var plugin = list.FirstOrDefault(p => p is Framework.ISecurityMult);
            if (plugin != null)
            {
                foreach (var method in plugin.GetType().GetMethods())
                {
                    this.Server.Add(method.Name, plugin);
                }
            }
        }
        /// <summary>
        /// Static and keyed by the filename string exactly as passed. Only successful loads are
        /// stored, so a failing file is retried on every call.
        /// </summary>
        static Dictionary<string, List<Framework.IRegionService>> modulesCache = new Dictionary<string, List<Framework.IRegionService>>();
        static List<Framework.IRegionService> LoadModules(string filename)
        {
            // The existence check runs before the cache lookup, so a cached file that has since
            // been deleted still throws.
            if (!File.Exists(filename))
            {
                throw new Exception($"未能加载模块[{filename}]，请重新安装");
            }
            if (modulesCache.ContainsKey(filename))
            {
                return modulesCache[filename];
            }

            var list = new List<Framework.IRegionService>();
            var asm = Assembly.LoadFile(filename);
            foreach (var type in asm.GetExportedTypes())
            {
                // Only public, concrete, exported classes can be instantiated below.
                if (type == null || !type.IsClass || !type.IsPublic || type.IsAbstract)
                {
                    continue;
                }
                Framework.IRegionService plugin = null;

                // `CreateInstance` needs a public parameterless constructor. Its exception
                // propagates to `_Register_Module`, which wraps it.
                if (typeof(Framework.IRegionService).IsAssignableFrom(type))
                    plugin = Activator.CreateInstance(type) as Framework.IRegionService;

                if (plugin != null)
                    list.Add(plugin);
            }
            // A DLL with no `IRegionService` classes is an error rather than an empty success.
            if (list.Count > 0)
            {
                modulesCache.Add(filename, list);
                return modulesCache[filename];
            }
            else
                throw new Exception($"未能加载模块[{filename}]，请检查是否符合规范");
        }

        public Framework.EnvironmentResult Check_Module_Environment(string filename)//加载动态链接库
        {
            // Unlike `_Register_Module`, this offers a debugger on every call in debug mode.
            if (IsDebug) Debugger.Launch();

            var result = new Framework.EnvironmentResult();
            result.Result = true;
            result.Messages = new List<string>();
            if (!InProgramFolder(filename))
            {
                result.Result = false;
                result.Messages.Add($"未能加载模块[{filename}]，模块不在程序目录内");
                return result;
            }
            // Set before the checkers run, so they see this DLL's directory.
            RegionService.ModulesRoot = Path.GetDirectoryName(filename);

            try
            {
                var HaveCheckers = false;

                // Result checkers run first, then plain checkers. A throwing checker marks the
                // result false and records its message, but the remaining checkers still run.
                foreach (var runResultChecker in LoadIRunResultChecker(filename))
                {
                    HaveCheckers = true;
                    try
                    {
                        result.Join(runResultChecker.Execute());
                    }
                    catch (Exception ex)
                    {
                        result.Result = false;
                        result.Messages.Add(ex.Message);
                        Framework.ServiceManager.LogError(ex);
                    }
                }

                foreach (var runChecker in LoadIRunChecker(filename))
                {
                    HaveCheckers = true;
                    try
                    {
                        runChecker.Execute();
                    }
                    catch (Exception ex)
                    {
                        result.Result = false;
                        result.Messages.Add(ex.Message);
                        Framework.ServiceManager.LogError(ex);
                    }
                }

                // With no checkers at all, `Result` stays true and only an explanatory message is
                // added.
                if (!HaveCheckers)
                {
                    Framework.ServiceManager.LogDebug($"模块未实现IRunChecker接口[{filename}]");
                    result.Messages.Add("未实现接口，跳过检查");
                    return result;
                }
                else
                {
                    // The success message is added only when no checker produced any message.
                    if (result.Messages.Count == 0)
                        result.Messages.Add("检查完成，未发现驱动异常 ----- √");
                    return result;
                }
            }
            catch (Exception ex)
            {
                // Errors from loading the assembly are only logged. The result is returned as
                // built so far, and `Result` may still be true.
                Framework.ServiceManager.LogError(ex);
            }
            return result;
        }

        /// <summary>
        /// Not cached: each call loads the assembly and creates fresh instances. A missing file
        /// yields an empty list, which leads to the no-checkers path.
        /// </summary>
        static List<Framework.IRunChecker> LoadIRunChecker(string filename)
        {
            var list = new List<Framework.IRunChecker>();
            if (File.Exists(filename))
            {
                var asm = Assembly.LoadFile(filename);
                foreach (var type in asm.GetExportedTypes())
                {
                    if (type == null || !type.IsClass || !type.IsPublic || type.IsAbstract)
                    {
                        continue;
                    }
                    Framework.IRunChecker plugin = null;

                    if (typeof(Framework.IRunChecker).IsAssignableFrom(type))
                        plugin = Activator.CreateInstance(type) as Framework.IRunChecker;

                    if (plugin != null)
                        list.Add(plugin);
                }
            }
            return list;
        }

        /// <summary>
        /// Same scan as `LoadIRunChecker`, but for `IRunResultChecker`, whose `Execute` returns a
        /// result that the caller merges with `Join`.
        /// </summary>
        static List<Framework.IRunResultChecker> LoadIRunResultChecker(string filename)
        {
            var list = new List<Framework.IRunResultChecker>();
            if (File.Exists(filename))
            {
                var asm = Assembly.LoadFile(filename);
                foreach (var type in asm.GetExportedTypes())
                {
                    if (type == null || !type.IsClass || !type.IsPublic || type.IsAbstract)
                    {
                        continue;
                    }
                    Framework.IRunResultChecker plugin = null;

                    if (typeof(Framework.IRunResultChecker).IsAssignableFrom(type))
                        plugin = Activator.CreateInstance(type) as Framework.IRunResultChecker;

                    if (plugin != null)
                        list.Add(plugin);
                }
            }
            return list;
        }
    }
}
