/*
 * Runs a child service process started with three arguments: the parent process id, a service key
 * and a connect key. A named global mutex per service key allows only one instance per key. An
 * assembly resolver points at RegionService.ModulesRoot, a background watchdog starts, and then
 * frmRegistService runs, owned by the parent's main window. Every 3 seconds the watchdog checks
 * for calls running longer than 5 minutes and for a dead parent. In either failure case it stops
 * the hook, calls RegionService.QuitService and kills its own process. Startup errors and
 * UI-thread exceptions are appended to a per-process log under logs\Service.
 */
using TORVIVO.Framework;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace TORVIVO.SecurityService
{
    //quit server when main process has been delete
    static class Program
    {
        /// <summary>
        /// Zero means there is no parent, and then no watchdog thread is started.
        /// </summary>
        static int ParentProcessId=0; 
        /// <summary>
        /// Holding the mutex in a static field keeps it referenced, and so keeps the name owned,
        /// for the whole life of the process.
        /// </summary>
        static Mutex processMutex;
        [STAThread]
        static void Main(string[] args)
        {
            try
            {
            // Any other argument count throws, and the catch below logs the exception and exits
            // without a window.
            if (args == null || args.Length != 3) throw new Exception("启动参数不符合规范要求");
            Application.ThreadException += new System.Threading.ThreadExceptionEventHandler(Application_ThreadException);
            // Sends exceptions on the UI thread to Application_ThreadException instead of the
            // default error dialog.
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);

            var serviceKey = args[1];
            var connectKey = args[2];
            // int.Parse throws on a non-numeric id, and the catch below logs it.
            ParentProcessId = int.Parse(args[0]);
                
            // Runs before any UI setup, so a duplicate instance exits without showing anything.
            CheckProcessMutex($"Global\\{serviceKey}");

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // Registered before the form is created, so its dependencies can be resolved from
            // ModulesRoot.
            AppDomain.CurrentDomain.AssemblyResolve += MyResolveEventHandler;

            BindingWithParentProcess();
            // GetProcessById throws if the parent is already gone, and MainWindowHandle is zero if
            // the parent has no main window.
            var ownerHandle = System.Diagnostics.Process.GetProcessById(ParentProcessId).MainWindowHandle;
            Application.Run(new frmRegistService(serviceKey, connectKey, ownerHandle));
        }
            catch(Exception ex)
            {
                Debug.WriteLine(ex.ToString());
                TORVIVO.Framework.GFileHelper.DirectoryCreate(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "logs", "Service"));
                // The file name contains the current process id, so each instance writes its own
                // log.
                File.AppendAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "logs", "Service", $"SecurityService.{Process.GetCurrentProcess().Id}.log"), $"{DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff")}：{ex.ToString()}");
            }
        }


        private static void Application_ThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
        {
            Debug.WriteLine(e.ToString());
            TORVIVO.Framework.GFileHelper.DirectoryCreate(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "logs", "Service"));
            File.AppendAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "logs", "Service", $"SecurityService.{Process.GetCurrentProcess().Id}.log"), $"{DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff")}：{e.ToString()}");
        }

        /// <summary>
        /// 检查是否已经开启进程
        /// </summary>
        private static void CheckProcessMutex(string mark)
        {
            bool isRunning = false;
            // createdNew comes back false when another process already holds this name, and the
            // next line then throws. The Global prefix makes the name visible across sessions.
            Mutex mutex = new Mutex(true, mark, out isRunning);
            processMutex = mutex;
            if (!isRunning) throw new Exception($"已存在标识为[{mark}]的进程，不再重复启动");
        }

        static void BindingWithParentProcess()
        {
            if (ParentProcessId != 0)
            {
                Thread thd = new Thread(BindingParent);
                thd.IsBackground = true;
                thd.Start();
            }
        }
        static void BindingParent()
        {
            // Holds the keys already reported, so each overdue call prompts the user only once.
            List<string> outtimeFuncNames = new List<string>();
            //浏览器进程时，当客户端关闭后会一直停留在主界面，无响应问题、通过轮循访问进行超时判断、
            while (true)
            {
                try
                {
                    try
                    {
                        //检查1、其他服务有无超过5分钟未响应的方法处理，如果5分钟未响应提示用户是否继续等待，继续则5分钟后继续提醒、如果不继续则强制退出服务
                        if (RegionService.ServiceKey != "document")
                        {
                            // A snapshot of the keys lets entries be removed inside the loop
                            // without breaking enumeration.
                            var keys = RegionService.FuncLogs.Keys.ToArray();
                            foreach (var key in keys)
                            {
                                if (RegionService.FuncLogs[key].IsComplete)
                                {
                                    outtimeFuncNames.Remove(key);
                                    RegionService.FuncLogs.Remove(key);
                                }
                                else if (!outtimeFuncNames.Contains(key) && DateTime.Now > RegionService.FuncLogs[key].Start.AddMinutes(5))
                                {
                                    outtimeFuncNames.Add(key);
                                    ServiceManager.LogDebug($"{RegionService.ServiceName}：{RegionService.FuncLogs[key].Func}已经超过5分钟没有响应。");
                                    var msg = $"{RegionService.ServiceName}已经超过5分钟没有响应，是否继续等待？";
                                    // The dialog blocks this thread, so the parent check waits
                                    // until it is answered. Cancel throws, and the inner catch
                                    // shuts the service down.
                                    if (MessageBox.Show(msg, "确认", MessageBoxButtons.OKCancel) != DialogResult.OK)
                                    {
                                        throw new Exception("进程服务超时，关闭服务");
                                    }
                                }
                            }
                        }

                        //检查2、检查对应客户端是否退出
                            var process = Process.GetProcessById(ParentProcessId);
                            // GetProcessById also throws when the parent no longer exists, so both
                            // a missing and an exited parent lead to shutdown.
                            if (process.HasExited) throw new Exception("主进程已退出");
                    }
                    catch
                    {
                       //主进程不存在或异常时，退出子进程
                       WindowOwnerHooker.Stop();
                        // Kill runs after QuitFunc, so the process ends even if the quit callback
                        // returns normally.
                        RegionService.QuitService();
                        Process.GetCurrentProcess().Kill();
                    }

                }
                catch
                {

                }
                finally
                {
                    // In finally, so the 3-second pause follows every pass, even a failed one.
                    Thread.Sleep(3000);
                }
            }
        }

        /// <summary>
        /// 防止运行目录中不同版本dll加载异常
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        static Assembly MyResolveEventHandler(object sender, ResolveEventArgs args)
        {
            AssemblyName requestedAssembly = new AssemblyName(args.Name);
            // Only the simple name is used, so every requested version maps to the same file.
            var filePath = Path.Combine(RegionService.ModulesRoot, requestedAssembly.Name + ".dll");
            if (File.Exists(filePath))
            {
                return Assembly.LoadFrom(filePath);
            }
            // Returning null lets the normal load failure proceed.
            return null;
        }
    }
}
