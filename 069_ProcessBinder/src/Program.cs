using System;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;

namespace ProcessBinder
{
    static class Program
    {
        private static int ParentProcessId;
        private static int ChdToKillProcessId;

        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            try
            {
                // Anything other than exactly two arguments, or a non-numeric one, ends the
                // program in the catch below before any window is shown.
                if ((args == null) || (args.Length != 2))
                {
                    throw new Exception("启动参数不符合规范要求");
                }

                //设置未处理异常的处理.
                Application.ThreadException += new ThreadExceptionEventHandler(Application_ThreadException);
                // This must be set before any window is created.
                Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);

                //构建与父进程的绑定关系.
                BindingWithParentProcess(int.Parse(args[0]), int.Parse(args[1]));

                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                Application.Run(new Form1());
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// 与父进程(例如Excel)绑定,以确保未来可以及时的停止服务端进程
        /// </summary>
        /// <param name="parent">父进程的ID(例如WPS的进程ID)</param>
        /// <param name="chd2kill">需要终止的子进程ID(例如服务端EXE)</param>
        private static void BindingWithParentProcess(int parent, int chd2kill)
        {
            // If either ID is zero, no watch starts, but the window still opens.
            if ((parent != 0) && (chd2kill != 0))
            {
                ParentProcessId = parent;
                ChdToKillProcessId = chd2kill;
                Thread th = new Thread(new ThreadStart(BindingParent));
                // A background thread does not keep the process alive once the window closes.
                th.IsBackground = true;
                th.Start();
            }
        }
        /// <summary>
        /// 绑定父进程，在父进程结束后,子进程也结束
        /// </summary>
        private static void BindingParent()
        {
            while (true)
            {
                try
                {
                    try
                    {
                        // GetProcessById throws once the parent is no longer running, and that
                        // exception is the only signal that the host has gone.
                        // Disposed at once: under Mono an open handle keeps an exited parent findable.
                        using (Process pProcess = Process.GetProcessById(ParentProcessId)) { }
                    }
                    catch
                    {
                        //父进程已不存在
                        // A child that has already exited must not keep this process alive.
                        try {
                        Process php2kill = Process.GetProcessById(ChdToKillProcessId);
                        php2kill.Kill();
                        } catch { }
                        Process myown = Process.GetCurrentProcess();
                        // The server is killed before this process, because killing this process
                        // also ends the thread.
                        myown.Kill(); //提前结束.
                    }
                }
                catch (Exception)
                {
                }
                finally
                {
                    // This sits in finally so the one-second wait runs even after a swallowed
                    // exception, so the loop never spins without pausing.
                    Thread.Sleep(1000);
                }
            }
        }

        static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            Debug.WriteLine(e.Exception != null ? e.Exception.ToString() : e.ToString());
        }
    }
}
