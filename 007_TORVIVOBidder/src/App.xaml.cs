/*
 * Starts the desktop app. OnStartup picks the render mode, starts a background thread that keeps
 * menu drop alignment false, and hooks three kinds of unhandled-exception events. It then refuses
 * to run on low memory or disk space, shows InitWindow, and initialises services before calling
 * the base startup. The rest of setup runs later on the UI thread, where OnStartupWithArgs chooses
 * between the start page and opening a solution file from the command line, then swaps InitWindow
 * for MainWindow. The three exception handlers follow one pattern: log, quit on out-of-memory,
 * otherwise show a warning.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Threading;
using System.Reflection;
using TORVIVO.Framework;

namespace TORVIVO.Bidder
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App
    {
        /// <summary>
        /// Splash window for startup, created once in OnStartup. It is hidden when startup fails or
        /// in the finally of OnStartupWithArgs, which relies on it being set.
        /// </summary>
        private InitWindow frmInit;

        /// <summary>
        /// Supplies a new MainWindow as the shell window for the base class.
        /// </summary>
        protected override Window CreateShell()
        {
            return new MainWindow();
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            try
            {
                // The GPU key defaults to true, so software-only rendering is chosen only when the
                // setting is explicitly false. It is set before any window is created.
                if (!IniHelper.Get(ServiceManager.SYSTEM_INI, "GPU", true))
                {
                    RenderOptions.ProcessRenderMode = RenderMode.SoftwareOnly;
                }

                // Runs as a background thread so the endless loop in DoFixPopupBug does not keep
                // the process alive at exit.
                var IsFixedThread = new Thread(DoFixPopupBug) { IsBackground = true };
                IsFixedThread.Start();

                if (ServiceManager.IsStartVsDebug)
                {
                    Debugger.Launch();
                }

                //未处理的异常捕获事件
                TaskScheduler.UnobservedTaskException += TaskScheduler_UnobservedTaskException;
                //在当前域中发生异常时执行指定的 UnhandledExceptionEventHandler。
                Application.Current.DispatcherUnhandledException += Current_DispatcherUnhandledException;
                // The handlers are attached before the memory and disk checks, but exceptions
                // thrown by those checks go to the catch below rather than to these handlers.
                AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
                Dispatcher.UnhandledException += Current_DispatcherUnhandledException;

                //可用内存<300M时，提示并退出。
                var memAvail = WinAPIHelper.ReadMemoryAvailSize();
                // A reading of 0 or less skips the check, so only a positive value under 300 MB
                // stops startup.
                if (memAvail > 0 && memAvail < 300)
                {
                    ServiceManager.LogDebug($"检测到您的电脑可用内存过低（小于300MB），请清理后再运行。 可用内存大小 :{memAvail} MB");
                    throw new Exception("检测到您的电脑可用内存过低（小于300MB），请清理后再运行。");
                }

                //磁盘空间检查
                var driveName = ServiceManager.ExesRoot.Split(':')[0] + ":";
                // The drive is the text before the first colon of ExesRoot plus a colon, so
                // "D:\Apps" gives "D:".
                var driveInfo = new DriveInfo(driveName);
                //磁盘可用空间大小
                var availableFreeSpace = driveInfo.AvailableFreeSpace;
                // Integer division truncates to whole GB. For example, 4.9 GB free becomes 4 and
                // only triggers the warning, while 1.9 GB becomes 1 and aborts startup.
                long diskSize = driveInfo.TotalSize / 1024 / 1024 / 1024;
                long availableDiskSize = availableFreeSpace / 1024 / 1024 / 1024;
                // Between 2 and 5 GB free, the user is only warned and startup continues. Below 2
                // GB, the next check throws.
                if (2 <= availableDiskSize && availableDiskSize < 5)
                {
                    ServiceManager.LogDebug($"总磁盘大小:{diskSize} GB 可用磁盘大小 :{availableDiskSize} GB");
                    MessageBox.Show("当前磁盘空间已不足5G，为避免影响软件使用，请及时清理磁盘空间。", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                }
                if (availableDiskSize < 2)
                {
                    ServiceManager.LogDebug($"总磁盘大小:{diskSize} GB 可用磁盘大小 :{availableDiskSize} GB");
                    throw new Exception("当前磁盘空间不足，请清理磁盘空间后重新启动软件。");
                }

                if (frmInit == null)
                {
                    frmInit = new InitWindow();
                }
                frmInit.Show();

                // Web resources must be registered before OnStartupWithArgs builds the start page
                // from LocalWeb.ResourcePath.
                LocalWeb.RegistLocalResources(Properties.Resources.web);

                //接收程序参数
                ServiceManager.StartupArgs = e.Args;

                //配置与使用
                ServiceManager.InitDaldaren(ESolutionSort.Solution);

                //记录磁盘空间不足
                if (availableDiskSize < 5)
                {
                    // Only the 2 to 4 GB case reaches this point, because below 2 GB startup
                    // already threw. The record is written after InitDaldaren has run.
                    var argsdic = new Dictionary<string, string>
                    {
                        { "磁盘总大小", $"{diskSize} GB" },
                        { "磁盘可用大小", $"{availableDiskSize} GB" },
                    };
                    ServiceManager.LogAction((int)FnSort.Fn81016, FnSort.Fn81016.Name(), argsdic);
                }

                base.OnStartup(e);

                // The work is queued through GTasker and then marshalled back onto the UI thread
                // with Dispatcher.Invoke at Background priority. As a result, ServiceManager.Init
                // and the first page are created on the thread that owns the windows, after
                // higher-priority dispatcher work.
                GTasker.Run(() =>
                {
                    Action action = () =>
                    {
                        // 创建其他必须在当前线程才能创建的对象,彻底避免CROSS线程错误
                        ServiceManager.Init(ESolutionSort.Solution);

                        OnStartupWithArgs(e.Args);
                    };
                    Current.Dispatcher.Invoke(action, DispatcherPriority.Background);
                }, true);
            }
            catch (Exception ex)
            {
                // Any failure above ends the process. The splash is hidden if it was created, the
                // error is logged and shown, and the app quits at once.
                frmInit?.Hide();
                ServiceManager.LogError(ex);
                MessageBox.Show(ex.Message);

                ServiceManager.QuitWithoutDelay();
            }
        }

        /// <summary>
        /// Polls SystemParameters.MenuDropAlignment forever. When it reads true, reflection writes
        /// false into the private static field behind it. The wait resets to 1 second after each
        /// correction and grows by 3 seconds on each check that finds false, giving waits of 1, 4,
        /// 7, 10 seconds.
        /// </summary>
        private void DoFixPopupBug()
        {
            var interval = 1;
            while (true)
            {
                try
                {
                    var value = SystemParameters.MenuDropAlignment;
                    if (value)
                    {
                        interval = 1;
                        var type = typeof(SystemParameters);
                        var field = type.GetField("_menuDropAlignment", BindingFlags.NonPublic | BindingFlags.Static);
                        field.SetValue(null, false);
                    }
                    else
                    {
                        interval += 3;
                    }
                }
                catch (Exception ex)
                {
                    // Errors are logged and the loop keeps going. The sleep in finally still runs
                    // after an error.
                    ServiceManager.LogError(ex);
                }
                finally
                {
                    Thread.Sleep(interval * 1000);
                }
            }
        }

        /// <summary>
        /// Chooses the first page from the command-line arguments. With no first argument, the
        /// start page is shown. A "from:" argument plus an existing file as the second of exactly
        /// two arguments opens that solution. Any other "from:" form only logs and shows the start
        /// page. An existing file path as the first argument opens it, and anything else falls back
        /// to the start page.
        /// </summary>
        private void OnStartupWithArgs(string[] args)
        {
            try
            {
                if (args == null || args.Length == 0 || string.IsNullOrEmpty(args[0]))
                {
                    //启动页载入历史列表
                    //【首页】
                    ServiceManager.MainWindowModel.MainPad = ServiceManager.CreatePage(new WebBrowserPageModel("framework", LocalWeb.ResourcePath("Resource/list.html")));
                    return;
                }

                // The "from:" check ignores case because of ToLower. This branch needs exactly two
                // arguments and an existing second file; otherwise the next check handles it.
                if (args[0].ToLower().StartsWith("from:") && args.Length == 2 && File.Exists(args[1]))
                {
                    //从*.sln快捷方式启动
                    var daldarenId = FnSort.Fn80002;
                    var argsdic = new Dictionary<string, string>
                {
                    {"Args", args.Join(" ") },
                    {"工程记录数", RecentlyLogHelper.Solution.GetHistoryList(false).Count.ToSafeString() },
                    {"是否有数据痕迹", Directory.Exists(Path.Combine(ServiceManager.AppRoot, "datas"))?"有" : "无" },
                };
                    ServiceManager.DaldarenLogFrameworkAction(daldarenId, argsdic);

                    // Loading is handed to a progress task. The finally below still shows
                    // MainWindow and hides the splash when this method returns.
                    G7ProgressBarTasker.Start(new ProgressAction(pbar =>
                    {
                        pbar.SetPercent(5, "正在载入文件");
                        ServiceManager.WorkBenchService.OpenSlnOnStartup(args[1]);
                    }), "Solution", false);
                    return;
                }

                if (args[0].ToLower().StartsWith("from:"))
                {
                    //从*.sln快捷方式启动
                    var daldarenId = FnSort.Fn80002;
                    var argsdic = new Dictionary<string, string>
                {
                    {"Args", args.Join(" ") },
                    {"工程记录数", RecentlyLogHelper.Solution.GetHistoryList(false).Count.ToSafeString() },
                    {"是否有数据痕迹", Directory.Exists(Path.Combine(ServiceManager.AppRoot, "datas"))?"有" : "无" },
                };
                    ServiceManager.DaldarenLogFrameworkAction(daldarenId, argsdic);

                    //注意：从快捷方式启动后，再也不可能打开快捷方式的内容了

                    //启动页载入历史列表
                    //【首页】
                    ServiceManager.MainWindowModel.MainPad = ServiceManager.CreatePage(new WebBrowserPageModel("framework", LocalWeb.ResourcePath("Resource/list.html")));
                    return;
                }

                if (File.Exists(args[0]))
                {
                    //从*.sln文件打开
                    G7ProgressBarTasker.Start(new ProgressAction(pbar =>
                    {
                        pbar.SetPercent(5, "正在载入文件");
                        ServiceManager.WorkBenchService.OpenSlnOnStartup(args[0]);
                    }), "Solution", false);
                    return;
                }

                //启动页载入历史列表
                //【首页】
                ServiceManager.MainWindowModel.MainPad = ServiceManager.CreatePage(new WebBrowserPageModel("framework", LocalWeb.ResourcePath("Resource/list.html")));
            }
            catch (Exception ex)
            {
                ServiceManager.LogError(ex);
            }
            finally
            {
                // Runs on every path, including exceptions, so the user always ends up at
                // MainWindow. frmInit is assumed non-null because OnStartup created it.
                MainWindow?.Show();
                frmInit.Hide();
            }
        }

        /// <summary>
        /// Handles exceptions raised on any thread in the app domain; this event offers no way to
        /// mark them handled. If the thrown object is not an Exception, it is only serialized to
        /// the log.
        /// </summary>
        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            try
            {
                if (!(e.ExceptionObject is Exception ex))
                {
                    ServiceManager.LoggerFacade.Error(JsonHelper.SerializeObject(e));
                    return;
                }

                ServiceManager.LoggerFacade.Error(ex);

                // Out-of-memory is detected by exception type or by text anywhere in the full
                // exception string, including the localized message, so wrapped instances also
                // match.
                if (ex is OutOfMemoryException || ex.ToString().Contains("OutOfMemory") || ex.ToString().Contains("没有足够的内存继续执行程序"))
                {
                    //发生[OutOfMemory异常]时，退出并初始化
                    Task.Run(() =>
                    {
                        ServiceManager.ShowFatalMessage("nomem");
                        ServiceManager.LogDebug($"系统可用内存不足：{WinAPIHelper.ReadMemoryAvailByteSize()}");
                        ServiceManager.DaldarenLogFrameworkAction(FnSort.Fn82003);
                    });

                    ServiceManager.QuitForFatalException();
                }

                GMessageHelper.ShowWarningInfo($"软件运行异常，操作停止！[{ex.Message}]");
            }
            catch (Exception e1)
            {
                // If the handling itself throws, a plain MessageBox is the last resort.
                MessageBox.Show($"软件运行异常，{e1.Message}");
            }
        }

        private void Current_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            try
            {
                ServiceManager.LoggerFacade.Error(e.Exception);

                // Unlike the app-domain handler, this one also treats COMException like
                // out-of-memory.
                if (e.Exception is OutOfMemoryException ||
                    e.Exception is COMException ||
                    e.Exception.ToString().Contains("OutOfMemory") || e.Exception.ToString().Contains("没有足够的内存继续执行程序"))
                {
                    //发生[OutOfMemory异常]时，退出并初始化
                    Task.Run(() =>
                    {
                        ServiceManager.ShowFatalMessage("nomem");
                        ServiceManager.LogDebug($"系统可用内存不足：{WinAPIHelper.ReadMemoryAvailByteSize()}");
                        ServiceManager.DaldarenLogFrameworkAction(FnSort.Fn82003);
                    });

                    ServiceManager.QuitForFatalException();
                }

                GMessageHelper.ShowWarningInfo($"软件运行异常，操作停止！[{e.Exception.Message}]");
                // Marks the exception handled so the dispatcher keeps running after the warning.
                e.Handled = true;
            }
            catch (Exception e1)
            {
                MessageBox.Show($"软件运行异常，{e1.Message}");
            }
        }

        private void TaskScheduler_UnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs e)
        {
            try
            {
                ServiceManager.LoggerFacade.Error(e.Exception);

                // Only the text check is used here, because e.Exception is an AggregateException
                // wrapping the task's failures.
                if (e.Exception.ToString().Contains("OutOfMemory") || e.Exception.ToString().Contains("没有足够的内存继续执行程序"))
                {
                    //发生[OutOfMemory异常]时，退出并初始化
                    Task.Run(() =>
                    {
                        ServiceManager.ShowFatalMessage("nomem");
                        ServiceManager.LogDebug($"系统可用内存不足：{WinAPIHelper.ReadMemoryAvailByteSize()}");
                        ServiceManager.DaldarenLogFrameworkAction(FnSort.Fn82003);
                    });

                    ServiceManager.QuitForFatalException();
                }

                GMessageHelper.ShowWarningInfo($"软件运行异常，操作停止！[{e.Exception.Message}]");
                // Marks the exception observed so it is not escalated further.
                e.SetObserved();
            }
            catch (Exception e1)
            {
                MessageBox.Show($"软件运行异常，{e1.Message}");
            }
        }
    }
}
