/*
 * Sets up and guards application startup, then handles uncaught errors from three sources.
 * OnStartup registers handlers for unobserved task, dispatcher and AppDomain exceptions. It checks
 * free memory, shows a splash window and runs the service initialisation steps in a fixed order.
 * It then hands the command-line arguments to OnStartupWithArgs, which either opens the first
 * argument as a file or shows the open page. All three handlers log the exception, treat
 * out-of-memory cases as fatal, and otherwise show a warning.
 */
using System;
using System.Linq;
using System.Windows;
using System.Diagnostics;
using System.Threading.Tasks;
using TORVIVO.Framework;
namespace TORVIVO.Viewer
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : GApplication
    {
        /// <summary>
        /// Splash window shown during initialisation; OnStartupWithArgs and the startup catch block
        /// hide it.
        /// </summary>
        InitWindow frmInit = null;

        protected override Window CreateShell()
        {
            return new MainWindow();
        }
        protected override void OnStartup(StartupEventArgs e)
        {
            try
            {
                if (ServiceManager.IsStartVsDebug)
                {
                    Debugger.Launch();
                }
                // GPU rendering is on by default; only an explicit false in the system ini
                // switches the whole process to software rendering.
                if (!IniHelper.Get(ServiceManager.SYSTEM_INI, "GPU", true))
                {
                    System.Windows.Media.RenderOptions.ProcessRenderMode = System.Windows.Interop.RenderMode.SoftwareOnly;
                }
                // The handlers are registered before any check that can throw, so failures later
                // in startup are still logged.
                TaskScheduler.UnobservedTaskException += TaskScheduler_UnobservedTaskException;
                Application.Current.DispatcherUnhandledException += Current_DispatcherUnhandledException;
                AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
                this.Dispatcher.UnhandledException += Current_DispatcherUnhandledException;
                double FreeMem = WinAPIHelper.ReadMemoryAvailSize();
                // A reading of 0 or below skips the check, so startup goes on; 250 throws into the
                // catch below, while 300 or more passes.
                if (FreeMem > 0 && FreeMem < 300)
                {
                    ServiceManager.LogDebug(string.Format("检测到您的电脑可用内存过低（小于300MB），请清理后再运行。 可用内存大小 :{0} MB", FreeMem));
                    throw new Exception("检测到您的电脑可用内存过低（小于300MB），请清理后再运行。");
                }
                if (frmInit == null) frmInit = new InitWindow();
                frmInit.Show();
                // These calls run in this order: Daldaren initialisation, then base startup, then
                // full service initialisation, and only then argument handling.
                ServiceManager.InitDaldaren(ESolutionSort.GDP);
                base.OnStartup(e);
                ServiceManager.Init(ESolutionSort.GDP);
                OnStartupWithArgs(e.Args);
            }
            catch (Exception ex)
            {
                // Any startup failure hides the splash if it exists, logs the error, shows its
                // message and quits at once.
                frmInit?.Hide();
                ServiceManager.LogError(ex);
                MessageBox.Show(ex.Message);
                ServiceManager.QuitWithoutDelay();
            }
        }
        private void OnStartupWithArgs(string[] args)
        {
            try
            {
                // Only the first argument is used; a null array, an empty array or an empty first
                // string shows the open page instead.
                if (args != null && args.Length > 0 && !string.IsNullOrEmpty(args[0]))
                {
                    G7ProgressBarTasker.Start(pbar =>
                    {
                        pbar.SetPercent(5, "正在载入文件");
                        ServiceManager.WorkBenchService.OpenFileOnStartup(args[0]);
                    }, "Solution", false, 0);
                }
                else
                {
                    ServiceManager.MainWindowModel.MainPad = new OpenSolutionPage();
                }
            }
            finally
            {
                // Runs even when opening the file throws, so the main window appears and the
                // splash hides before the exception reaches OnStartup's catch.
                this.MainWindow?.Show();
                frmInit.Hide();
            }
        }
        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            try
            {
                // ExceptionObject need not be an Exception; in that case the whole event args are
                // serialised to JSON, logged, and no message is shown.
                Exception ex = e.ExceptionObject as Exception;
                if (ex == null)
                {
                    ServiceManager.LoggerFacade.Error(JsonHelper.SerializeObject(e), null);
                    return;
                }
                ServiceManager.LoggerFacade.Error(ex);
                // Matching on ToString also finds out-of-memory errors wrapped as inner
                // exceptions, including the localised message text.
                if (ex is OutOfMemoryException || ex.ToString().Contains("OutOfMemory") || ex.ToString().Contains("没有足够的内存继续执行程序"))
                {
                    // The fatal message and memory logging run on a thread-pool task that is not
                    // awaited, so QuitForFatalException is called without waiting for them.
                    Task.Run(() =>
                    {
                        ServiceManager.ShowFatalMessage("nomem");
                        ServiceManager.LogDebug(string.Format("系统可用内存不足：{0}", WinAPIHelper.ReadMemoryAvailByteSize()));
                        ServiceManager.DaldarenLogFrameworkAction(FnSort.写日志_软件OOM异常, null);
                    });
                    ServiceManager.QuitForFatalException();
                }
                GMessageHelper.ShowWarningInfo(string.Format("软件运行异常，操作停止！[{0}]", ex.Message));
            }
            catch(Exception ex)
            {
                MessageBox.Show(string.Format("软件运行异常，{0}", ex.Message));
            }
        }
        private void Current_DispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            try
            {
                ServiceManager.LoggerFacade.Error(e.Exception);
                // Unlike the other two handlers, this one also treats any COMException as a memory
                // failure.
                if (e.Exception is OutOfMemoryException || e.Exception is System.Runtime.InteropServices.COMException || e.Exception.ToString().Contains("OutOfMemory") || e.Exception.ToString().Contains("没有足够的内存继续执行程序"))
                {
                    Task.Run(() =>
                    {
                        ServiceManager.ShowFatalMessage("nomem");
                        ServiceManager.LogDebug(string.Format("系统可用内存不足：{0}", WinAPIHelper.ReadMemoryAvailByteSize()));
                        ServiceManager.DaldarenLogFrameworkAction(FnSort.写日志_软件OOM异常, null);
                    });
                    ServiceManager.QuitForFatalException();
                }
                GMessageHelper.ShowWarningInfo(string.Format("软件运行异常，操作停止！[{0}]", e.Exception.Message));
                // Handled is set only if every earlier step succeeds; if one throws, the catch
                // shows a box and Handled stays false.
                e.Handled = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("软件运行异常，{0}", ex.Message));
            }
        }

        void TaskScheduler_UnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs e)
        {
            try
            {
                ServiceManager.LoggerFacade.Error(e.Exception);
                // Detection here is by text only, since the exception passed in is an
                // AggregateException.
                if (e.Exception.ToString().Contains("OutOfMemory") || e.Exception.ToString().Contains("没有足够的内存继续执行程序"))
                {
                    Task.Run(() =>
                    {
                        ServiceManager.ShowFatalMessage("nomem");
                        ServiceManager.LogDebug(string.Format("系统可用内存不足：{0}", WinAPIHelper.ReadMemoryAvailByteSize()));
                        ServiceManager.DaldarenLogFrameworkAction(FnSort.写日志_软件OOM异常, null);
                    });
                    ServiceManager.QuitForFatalException();
                }
                GMessageHelper.ShowWarningInfo(string.Format("软件运行异常，操作停止！[{0}]", e.Exception.Message));
                // Marks the task exception as observed; this is reached only when logging and the
                // warning did not throw.
                e.SetObserved();
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("软件运行异常，{0}", ex.Message));
            }
        }
    }
}
