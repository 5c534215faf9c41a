/*
 * Starts the desktop application and sets up its environment. OnStartup checks the GPU setting,
 * free memory and free disk space, shows a splash window, registers embedded web resources, then
 * queues service initialisation and command-line handling as a background-priority dispatcher
 * call. OnStartupWithArgs reads the arguments to decide whether to open a solution file, record a
 * host handle, position and region, or show a list page; its finally block shows the main window
 * if one exists and hides the splash. A background thread keeps forcing the menu drop alignment
 * flag off, and three global handlers log unhandled exceptions, quit when memory runs out and
 * otherwise show a warning.
 */
using System;
using System.Windows;
using TORVIVO.Framework;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using TORVIVO.Bidder.GBA.Properties;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Diagnostics;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Threading;
using System.Threading.Tasks;

namespace TORVIVO.Bidder
{
    public partial class App : GApplication
    {
        /// <summary>
        /// Splash window. It is created and shown only when ServiceManager.IsGBA is false, and it
        /// is hidden both when startup fails and after argument handling finishes.
        /// </summary>
        private InitWindow frmInit;
        /// <summary>
        /// Returns a new MainWindow on each call; no instance is cached here.
        /// </summary>
        protected override Window CreateShell()
        {
            return new MainWindow();
        }
        /// <summary>
        /// Any exception thrown inside this try, including the deliberate memory and disk throws,
        /// ends in the catch below, which logs it, shows its message and quits at once.
        /// </summary>
        protected override void OnStartup(StartupEventArgs e)
        {
            try
            {
                // The GPU key defaults to true, so hardware rendering stays on unless the ini
                // explicitly turns it off.
                if (!IniHelper.Get(ServiceManager.SYSTEM_INI, "GPU", true)) {
                    RenderOptions.ProcessRenderMode = RenderMode.SoftwareOnly;
                }
                // The thread is a background thread, so its endless loop does not keep the process
                // alive after the application exits.
                Thread th = new Thread(this.DoFixPopupBug);
                th.IsBackground = true;
                th.Start();
                // Lets a debugger attach at startup when the framework reports that debug start is
                // requested.
                if (ServiceManager.IsStartVsDebug)
                {
                    Debugger.Launch();
                }

                // Both dispatcher events use the same handler; the AppDomain and unobserved-task
                // events cover exceptions from other threads and from tasks whose faults are never
                // read.
                TaskScheduler.UnobservedTaskException += TaskScheduler_UnobservedTaskException;
                Application.Current.DispatcherUnhandledException += Current_DispatcherUnhandledException;
                AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
                this.Dispatcher.UnhandledException += Current_DispatcherUnhandledException;

                // The value is treated as megabytes, as the log text shows; a reading of zero or
                // below skips the memory check entirely.
                Double availPhyBit = WinAPIHelper.ReadMemoryAvailSize();
                //内存小于300MB，则不让进入
                if (availPhyBit > 0 && availPhyBit < 300)
                {
                    ServiceManager.LogDebug(string.Format("检测到您的电脑可用内存过低（小于300MB），请清理后再运行。 可用内存大小 :{0} MB", availPhyBit));
                    throw new Exception("检测到您的电脑可用内存过低（小于300MB），请清理后再运行。");
                }
                //磁盘剩余小于5G时，提示清理磁盘空间，小于2G时直接阻止进入
                string cDiskKey = ServiceManager.ExesRoot.Split(':')[0] + ":";
                // The drive root comes from the text before the first colon of ExesRoot, so
                // "D:\Tools\App" gives "D:".
                DriveInfo dinfo = new DriveInfo(cDiskKey);
                long availableFreeSpace = dinfo.AvailableFreeSpace;
                // Integer division truncates, so 4.9 GB free becomes 4 and 1.99 GB becomes 1.
                long totalSuize = dinfo.TotalSize / 1024 / 1024 / 1024; //总磁盘
                long availableFreeSpaceGB = availableFreeSpace / 1024 / 1024 / 1024;
                // Only 2 to 4 whole gigabytes free produce this warning; startup then continues.
                if (2 <= availableFreeSpaceGB && availableFreeSpaceGB < 5)
                {
                    ServiceManager.LogDebug(string.Format("总磁盘大小:{0} GB 可用磁盘大小 :{1} GB", totalSuize, availableFreeSpaceGB));
                    MessageBox.Show("当前磁盘空间已不足5G，为避免影响软件使用，请及时清理磁盘空间。", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                }
                // Fewer than 2 whole gigabytes free stops startup through the catch block.
                if (availableFreeSpaceGB < 2)
                {
                    ServiceManager.LogDebug(string.Format("总磁盘大小:{0} GB 可用磁盘大小 :{1} GB", totalSuize, availableFreeSpaceGB));
                    throw new Exception("当前磁盘空间不足，请清理磁盘空间后重新启动软件。");
                }

                // The splash is skipped in GBA mode; the lazy creation keeps a single instance.
                if (!ServiceManager.IsGBA)
                {
                    if (this.frmInit == null)
                    {
                        this.frmInit = new InitWindow();
                    }
                    this.frmInit.Show();
                }

                LocalWeb.RegistLocalResources(GBA.Properties.Resources.web);

                // Arguments are stored on ServiceManager before InitDaldaren and base.OnStartup
                // run.
                ServiceManager.StartupArgs = e.Args;
                ServiceManager.InitDaldaren(ESolutionSort.GBA);
                // This point is reached only with at least 2 GB free, so the log entry records
                // exactly the 2 to 4 GB case that already showed the warning.
                if (availableFreeSpaceGB < 5)
                {
                    Dictionary<string, string> args = new Dictionary<string, string>();
                    args.Add("磁盘总大小", string.Format("{0} GB", totalSuize));
                    args.Add("磁盘可用大小", string.Format("{0} GB", availableFreeSpaceGB));
                    ServiceManager.LogAction((int)FnSort.磁盘空间是否充足, FnSort.磁盘空间是否充足.Name(), args);
                }

                base.OnStartup(e);

                // The task body only marshals back to the UI thread. Invoke at Background priority
                // makes ServiceManager.Init and argument handling run after pending
                // higher-priority dispatcher work such as input and rendering, and Init always
                // runs before OnStartupWithArgs.
                GTasker.Run(() =>
                {
                    Action act = () =>
                    {
                        //1、初始化framework中的各个model，service
                        ServiceManager.Init(ESolutionSort.GBA);
                        //2、初始化GBA
                        this.OnStartupWithArgs(e.Args);
                    };
                    Application.Current.Dispatcher.Invoke(act, System.Windows.Threading.DispatcherPriority.Background);
                }, true);
            }
            catch (Exception ex)
            {
                // frmInit is still null if the failure happened before the splash was created,
                // hence the check.
                if (this.frmInit != null) this.frmInit.Hide();
                ServiceManager.LogError(ex);
                MessageBox.Show(ex.Message);
                ServiceManager.QuitWithoutDelay();
            }
        }

        /// <summary>
        /// Polls SystemParameters.MenuDropAlignment forever. Whenever it reads true, the private
        /// static backing field is overwritten with false and polling returns to every second;
        /// while it stays false, the delay grows by 3 seconds each pass.
        /// </summary>
        private void DoFixPopupBug()
        {
            int sleepSecond = 1;
            while (true)
            {
                try
                {
                    Boolean isMenuDropAlignment = SystemParameters.MenuDropAlignment;
                    if (isMenuDropAlignment)
                    {
                        sleepSecond = 1;
                        Type t = typeof(SystemParameters);
                        // If this field lookup fails, SetValue throws, the catch logs it, and
                        // because sleepSecond was already reset to 1 the loop retries after one
                        // second.
                        var field = t.GetField("_menuDropAlignment", BindingFlags.NonPublic | BindingFlags.Static);
                        field.SetValue(null, false);
                    }
                    else
                    {
                        // Worked backoff: after a reset the waits go 1, 4, 7, 10 seconds and so on
                        // until the flag is seen true again.
                        sleepSecond += 3;
                    }
                }
                catch (Exception ex)
                {
                    ServiceManager.LogError(ex);
                }
                finally
                {
                    // The sleep in finally runs after both success and a logged exception, so
                    // errors cannot turn the loop into a busy spin.
                    Thread.Sleep(sleepSecond * 1000);
                }
            }
        }

        /// <summary>
        /// Branches run in order and the first match wins. A "from:" prefix, matched
        /// case-insensitively, selects a host-launch branch by argument count. Otherwise the first
        /// argument is opened if it is an existing file, or the list page is shown.
        /// </summary>
        private void OnStartupWithArgs(String[] args)
        {
            try
            {
                // No arguments, or an empty first argument, leads straight to the default list
                // page.
                if (args == null || args.Length == 0 || string.IsNullOrEmpty(args[0]))
                {
                    ServiceManager.MainWindowModel.MainPad = ServiceManager.CreatePage(new WebBrowserPageModel("framework", LocalWeb.ResourcePath("Resource/list.html")));
                }
                else
                {
                    // Two arguments, such as "FROM:x C:\p\a.sln", open the second argument when
                    // that file exists; a missing file falls through to the general "from:"
                    // branch.
                    if (args[0].ToLower().StartsWith("from:") && args.Length == 2
                        && File.Exists(args[1]))
                    {
                        Dictionary<string, string> logArgs = new Dictionary<string, string>();
                        // Each "from:" branch logs the same three values: the joined arguments,
                        // the recent solution history count, and whether a "datas" folder exists
                        // under AppRoot.
                        logArgs.Add("Args", args.Join(" "));
                        logArgs.Add("工程记录数", RecentlyLogHelper.Solution.GetHistoryList(false).Count.ToSafeString(""));
                        string hfpath = Path.Combine(ServiceManager.AppRoot, "datas");
                        logArgs.Add("是否有数据痕迹", Directory.Exists(hfpath) ? "有" : "无");
                        ServiceManager.DaldarenLogFrameworkAction(FnSort.打开工程4, logArgs);

                        // Opening happens inside a progress-bar task that starts at 5 percent.
                        G7ProgressBarTasker.Start(new ProgressAction(delegate (G7ProgressBar pbar)
                        {
                            pbar.SetPercent(5, "正在载入文件");
                            ServiceManager.WorkBenchService.OpenSlnOnStartup(args[1]);
                        }), "Solution", false, 0);
                    }
                    else if (args[0].ToLower().StartsWith("from:") && args.Length == 3)
                    {
                        // Three arguments carry a handle and a position; the region is then read
                        // through GetRegionFromGBADatabase rather than passed in.
                        ServiceManager.GBAService.GBAHandle = args[1].ToSafeInt(0);
                        ServiceManager.GBAService.SetPosition(args[2]);
                        ServiceManager.GBAService.Region = ServiceManager.GBAService.GetRegionFromGBADatabase();
                        //GBA传进来的地区暂时不做错误处理

                        Dictionary<string, string> logArgs = new Dictionary<string, string>();
                        logArgs.Add("Args", args.Join(" "));
                        logArgs.Add("工程记录数", RecentlyLogHelper.Solution.GetHistoryList(false).Count.ToSafeString(""));
                        string hfpath = Path.Combine(ServiceManager.AppRoot, "datas");
                        logArgs.Add("是否有数据痕迹", Directory.Exists(hfpath) ? "有" : "无");
                        ServiceManager.DaldarenLogFrameworkAction(FnSort.打开工程4, logArgs);

                        // Regions that IsElreTixRegion reports as true get the alternate list
                        // page; all others get the default one.
                        if (ServiceManager.GBAService.IsElreTixRegion())
                        {
                            ServiceManager.MainWindowModel.MainPad = ServiceManager.CreatePage(new WebBrowserPageModel("framework", LocalWeb.ResourcePath("Resource/listElretix.html")));
                        }
                        else
                        {
                            ServiceManager.MainWindowModel.MainPad = ServiceManager.CreatePage(new WebBrowserPageModel("framework", LocalWeb.ResourcePath("Resource/list.html")));
                        }
                    }
                    else if (args[0].ToLower().StartsWith("from:") && args.Length == 4 && !args[3].Contains("\\"))
                    {
                        // Four arguments whose last one has no backslash treat that argument as a
                        // region code. Because this branch comes first, "from: 12 pos ABC" lands
                        // here, while "from: 12 pos C:\a\b.x" reaches the file branch below.
                        ServiceManager.GBAService.GBAHandle = args[1].ToSafeInt(0);

                        ServiceManager.GBAService.SetPosition(args[2]);
                        ServiceManager.GBAService.Region = args[3];

                        Dictionary<string, string> logArgs = new Dictionary<string, string>();
                        logArgs.Add("Args", args.Join(" "));
                        logArgs.Add("工程记录数", RecentlyLogHelper.Solution.GetHistoryList(false).Count.ToSafeString(""));
                        string hfpath = Path.Combine(ServiceManager.AppRoot, "datas");
                        logArgs.Add("是否有数据痕迹", Directory.Exists(hfpath) ? "有" : "无");
                        ServiceManager.DaldarenLogFrameworkAction(FnSort.打开工程4, logArgs);

                        if (ServiceManager.GBAService.IsElreTixRegion())
                        {
                            ServiceManager.MainWindowModel.MainPad = ServiceManager.CreatePage(new WebBrowserPageModel("framework", LocalWeb.ResourcePath("Resource/listElretix.html")));
                        }
                        else
                        {
                            ServiceManager.MainWindowModel.MainPad = ServiceManager.CreatePage(new WebBrowserPageModel("framework", LocalWeb.ResourcePath("Resource/list.html")));
                        }
                    }
                    else if (args[0].ToLower().StartsWith("from:") && args.Length == 4
                      && File.Exists(args[3]))
                    {
                        // Here the fourth argument is an existing file. Its region may be forced
                        // to CElretix first, then CanOpenGTB8File decides between opening it and
                        // quitting.
                        ServiceManager.GBAService.GBAHandle = args[1].ToSafeInt(0);
                        ServiceManager.GBAService.SetPosition(args[2]);
                        Dictionary<string, string> logArgs = new Dictionary<string, string>();
                        logArgs.Add("Args", args.Join(" "));
                        logArgs.Add("工程记录数", RecentlyLogHelper.Solution.GetHistoryList(false).Count.ToSafeString(""));
                        string hfpath = Path.Combine(ServiceManager.AppRoot, "datas");
                        logArgs.Add("是否有数据痕迹", Directory.Exists(hfpath) ? "有" : "无");
                        ServiceManager.DaldarenLogFrameworkAction(FnSort.打开工程4, logArgs);

                        //这里要判断一下传过来的地区是不是烟城，因为烟城没办法根据四级地区编码去获取地区信息，四级地区编码都是3706虚拟出来的
                        if (ServiceManager.GBAService.IsElreTixGTB8(args[3]))
                        {
                            ServiceManager.GBAService.Region = ServiceManager.GBAService.CElretix;
                        }
                        //判断地区是否相等
                        if (ServiceManager.GBAService.CanOpenGTB8File(args[3],true))
                        {
                            G7ProgressBarTasker.Start(new ProgressAction(delegate (G7ProgressBar pbar)
                            {
                                pbar.SetPercent(5, "正在载入文件");
                                ServiceManager.WorkBenchService.OpenSlnOnStartup(args[3]);
                            }), "Solution", false, 0);
                        }
                        else
                        {
                            ServiceManager.QuitWithoutDelay();
                        }
                        // Returning from inside try still runs the finally block, so the main
                        // window is shown even when quitting was requested.
                        return;
                    }
                    else if (args[0].ToLower().StartsWith("from:") && args.Length == 5
                      && File.Exists(args[4]))
                    {
                        // Five arguments carry handle, position, region and file path; the region
                        // is assigned before the open check so that check sees it.
                        ServiceManager.GBAService.GBAHandle = args[1].ToSafeInt(0);
                        ServiceManager.GBAService.SetPosition(args[2]);
                        Dictionary<string, string> logArgs = new Dictionary<string, string>();
                        logArgs.Add("Args", args.Join(" "));
                        logArgs.Add("工程记录数", RecentlyLogHelper.Solution.GetHistoryList(false).Count.ToSafeString(""));
                        string hfpath = Path.Combine(ServiceManager.AppRoot, "datas");
                        logArgs.Add("是否有数据痕迹", Directory.Exists(hfpath) ? "有" : "无");
                        ServiceManager.DaldarenLogFrameworkAction(FnSort.打开工程4, logArgs);

                        ServiceManager.GBAService.Region = args[3];
                        //判断地区是否相等
                        if (!ServiceManager.GBAService.CanOpenGTB8File(args[4], false))
                        {
                            // Unlike the four-argument case, a failed check does not quit: the
                            // project is marked as not openable and a list page is shown.
                            ServiceManager.GBAService.CanOpenProject = false;
                            if (ServiceManager.GBAService.IsElreTixRegion())
                            {
                                ServiceManager.MainWindowModel.MainPad = ServiceManager.CreatePage(new WebBrowserPageModel("framework", LocalWeb.ResourcePath("Resource/listElretix.html")));
                            }
                            else
                            {
                                ServiceManager.MainWindowModel.MainPad = ServiceManager.CreatePage(new WebBrowserPageModel("framework", LocalWeb.ResourcePath("Resource/list.html")));
                            }
                            return;
                        }
                        G7ProgressBarTasker.Start(new ProgressAction(delegate (G7ProgressBar pbar)
                        {
                            pbar.SetPercent(5, "正在载入文件");
                            ServiceManager.WorkBenchService.OpenSlnOnStartup(args[4]);
                        }), "Solution", false, 0);
                        
                    }
                    else if (args[0].ToLower().StartsWith("from:"))
                    {
                        // Any other "from:" argument count is only logged and then shows the
                        // default list page.
                        Dictionary<string, string> logArgs = new Dictionary<string, string>();
                        logArgs.Add("Args", args.Join(" "));
                        logArgs.Add("工程记录数", RecentlyLogHelper.Solution.GetHistoryList(false).Count.ToSafeString(""));
                        string hfpath = Path.Combine(ServiceManager.AppRoot, "datas");
                        logArgs.Add("是否有数据痕迹", Directory.Exists(hfpath) ? "有" : "无");
                        ServiceManager.DaldarenLogFrameworkAction(FnSort.打开工程4, logArgs);

                        ServiceManager.MainWindowModel.MainPad = ServiceManager.CreatePage(new WebBrowserPageModel("framework", LocalWeb.ResourcePath("Resource/list.html")));
                    }
                    else if (File.Exists(args[0]))
                    {
                        // A plain existing path as the first argument opens directly, with no host
                        // handle, position or region set.
                        G7ProgressBarTasker.Start(new ProgressAction(delegate (G7ProgressBar pbar)
                        {
                            pbar.SetPercent(5, "正在载入文件");
                            ServiceManager.WorkBenchService.OpenSlnOnStartup(args[0]);
                        }), "Solution", false, 0);
                    }
                    else
                    {
                        ServiceManager.MainWindowModel.MainPad = ServiceManager.CreatePage(new WebBrowserPageModel("framework", LocalWeb.ResourcePath("Resource/list.html")));
                    }
                }
                
            }
            catch (Exception ex)
            {
                // Errors here are only logged; the finally block still shows the window and hides
                // the splash.
                ServiceManager.LogError(ex);
            }
            finally
            {
                // MainWindow can be null, so Show runs only when a main window exists.
                this.MainWindow?.Show();
                if (this.frmInit != null) this.frmInit.Hide();
            }
        }

        /// <summary>
        /// Handles exceptions that reach the AppDomain, from any thread.
        /// </summary>
        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            try
            {
                // ExceptionObject need not be an Exception; in that case the whole event args
                // object is serialized to the log and nothing else happens.
                Exception ex = e.ExceptionObject as Exception;
                if (ex == null)
                {
                    ServiceManager.LoggerFacade.Error(JsonHelper.SerializeObject(e), null);
                    return;
                }

                ServiceManager.LoggerFacade.Error(ex);

                // Memory exhaustion is recognised by type or by matching the English type name or
                // a localized message in the full exception text.
                if (ex is OutOfMemoryException
                    || ex.ToString().Contains("OutOfMemory")
                   || ex.ToString().Contains("没有足够的内存继续执行程序"))
                {
                    // The fatal message, log entry and action log run on a separate task that is
                    // not awaited, so the quit call below starts without waiting for them.
                    Task.Run(() =>
                    {
                        ServiceManager.ShowFatalMessage("nomem");
                        ServiceManager.LogDebug(String.Format("系统可用内存不足：{0}", WinAPIHelper.ReadMemoryAvailByteSize()));
                        ServiceManager.DaldarenLogFrameworkAction(FnSort.系统可用内存不足, null);
                    });
                    ServiceManager.QuitForFatalException();
                }
                // Reached for every other exception, and also after the quit call if that call
                // returns.
                GMessageHelper.ShowWarningInfo(String.Format("软件运行异常，操作停止！[{0}]", ex.Message));
            }
            catch (Exception ex)
            {
                // If the handler itself throws, a plain message box is the last fallback.
                MessageBox.Show(String.Format("软件运行异常，{0}", ex.Message));
            }
        }
        /// <summary>
        /// Shared by both dispatcher events; besides memory errors, any COMException is also routed
        /// to the fatal path.
        /// </summary>
        private void Current_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            try
            {
                ServiceManager.LoggerFacade.Error(e.Exception);
                if (e.Exception is OutOfMemoryException
                    || e.Exception is COMException
                    || e.Exception.ToString().Contains("OutOfMemory")
                    || e.Exception.ToString().Contains("没有足够的内存继续执行程序"))
                {
                    Task.Run(() =>
                    {
                        ServiceManager.ShowFatalMessage("nomem");
                        ServiceManager.LogDebug(String.Format("系统可用内存不足：{0}", WinAPIHelper.ReadMemoryAvailByteSize()));
                        ServiceManager.DaldarenLogFrameworkAction(FnSort.系统可用内存不足, null);
                    });
                    ServiceManager.QuitForFatalException();
                }
                GMessageHelper.ShowWarningInfo(String.Format("软件运行异常，操作停止！[{0}]", e.Exception.Message));
                // Marking the exception handled keeps the dispatcher running after the warning is
                // shown.
                e.Handled = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(String.Format("软件运行异常，{0}", ex.Message));
            }
        }

        /// <summary>
        /// Unlike the other handlers, this one recognises memory exhaustion only by matching text
        /// in the exception string.
        /// </summary>
        private void TaskScheduler_UnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs e)
        {
            try
            {
                ServiceManager.LoggerFacade.Error(e.Exception);
                if (e.Exception.ToString().Contains("OutOfMemory")
                   || e.Exception.ToString().Contains("没有足够的内存继续执行程序"))
                {

                    Task.Run(() =>
                    {
                        ServiceManager.ShowFatalMessage("nomem");
                        ServiceManager.LogDebug(String.Format("系统可用内存不足：{0}", WinAPIHelper.ReadMemoryAvailByteSize()));
                        ServiceManager.DaldarenLogFrameworkAction(FnSort.系统可用内存不足, null);
                    });
                    ServiceManager.QuitForFatalException();
                }
                GMessageHelper.ShowWarningInfo(String.Format("软件运行异常，操作停止！[{0}]", e.Exception.Message));
                // SetObserved marks the task exception as observed, so the runtime does not
                // escalate it further.
                e.SetObserved();
            }
            catch (Exception ex)
            {
                MessageBox.Show(String.Format("软件运行异常，{0}", ex.Message));
            }
        }
    }
}
