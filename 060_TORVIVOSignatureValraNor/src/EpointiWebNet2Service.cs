/*
 * Starts or attaches to the local iWebNet2 signing service, then blocks until its viewer page on
 * localhost port 30000 answers. Start first looks for a running iWebNet2 process and reuses the
 * folder it runs from. If none is running, it resets the workspace beside the bundled copy,
 * launches the executable hidden, and starts ProcessLinker with both process IDs. It then polls
 * for the process and the page. Only after both succeed does it mark the shared Current instance
 * as started.
 */
using TORVIVO.Framework;
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;

namespace TORVIVO.Signature.ValraNor
{
    public class EpointiWebNet2Service
    {

        public static EpointiWebNet2Service Current { get; private set; } = new EpointiWebNet2Service();

        /// <summary>
        /// Holds the folder of the running iWebNet2 executable when one was found, otherwise the
        /// iWebNet folder beside this assembly.
        /// </summary>
        public string WebWorkPath { get; private set; }

        /// <summary>
        /// Stays false when Start throws on timeout, because it is set only after the wait returns.
        /// </summary>
        public bool IsStarted { get; private set; } = false;

        /// <summary>
        /// Blocks the calling thread until the viewer page answers; a service that has not
        /// served the page within a minute makes it throw.
        /// </summary>
        public void Start()
        {
            WebWorkPath = FindiWebNet2PathByProcess(this.iWebNet2Path());

            WaitForiWebNet2();

            this.IsStarted = true;
        }

        private string iWebNet2Path()
        {
            // The assembly's file path is wrapped as a DirectoryInfo so that Parent yields its
            // folder; an assembly at C:\app\x.dll gives C:\app\iWebNet.
            DirectoryInfo info = new DirectoryInfo(Assembly.GetExecutingAssembly().Location);

            var path = Path.Combine(info.Parent.FullName, "iWebNet");

            return path;
        }

        private string FindiWebNet2PathByProcess(string iWebPath)
        {
            Process[] allProcess = Process.GetProcessesByName("iWebNet2");
            foreach (Process process in allProcess)
            {
                string processName = process.ProcessName;
                // Compares case-insensitively, so any process returned for the name is accepted.
                if (processName.ToLower() == "iWebNet2".ToLower())
                {
                    var IWebNetInfo = new DirectoryInfo(process.MainModule.FileName);
                    return Path.Combine(IWebNetInfo.Parent.FullName);
                }
            }

            string workspace = Path.Combine(iWebPath, "workspace");

            // The workspace is deleted and recreated only when a fresh service is launched, so an
            // already running instance keeps its files.
            GFileHelper.DirectoryDelete(workspace, 5);

            GFileHelper.DirectoryCreate(workspace, 5);

            ProcessStartInfo info = new ProcessStartInfo();
            info.Arguments = args[0];
            info.FileName = Path.Combine(iWebPath, "iWebNet2.exe");
            info.CreateNoWindow = true;
            info.WindowStyle = ProcessWindowStyle.Hidden;

            Process iWebNet2Process = new Process();
            iWebNet2Process.StartInfo = info;
            iWebNet2Process.Start();

            Process keeppAliveProcess = new Process();
            keeppAliveProcess.StartInfo.FileName = Path.Combine(iWebPath, "ProcessLinker.exe");
            // ProcessLinker receives this process's ID followed by the new iWebNet2 process's ID.
            keeppAliveProcess.StartInfo.Arguments = string.Format("{0} {1}", Process.GetCurrentProcess().Id, iWebNet2Process.Id);
            keeppAliveProcess.Start();

            return iWebPath;
        }

        /// <summary>
        /// Passed as the entire command line of iWebNet2.exe.
        /// </summary>
        private static string[] args = new string[]{ "PDFType=200://CAType=267" };

        /// <summary>
        /// Waits first for the process to exist, then for its web page to respond, because the
        /// process appears before its HTTP server is ready. Both waits share one minute.
        /// </summary>
        private void WaitForiWebNet2()
        {
            var deadline = DateTime.Now.AddMinutes(1);
            // Exits when the process appears or the minute runs out; a missing process is not an
            // error here, because the page loop below decides.
            while (!IsiWebNet2Running() && DateTime.Now < deadline)
            {
                Thread.Sleep(50);
            }

            while (!IsiWebNet2HtmlStarted())
            {
                if (DateTime.Now > deadline) throw new Exception("签章服务启动超时，请确保已经安装最新版本！");
                Thread.Sleep(20);
            }
        }

        private bool IsiWebNet2Running()
        {
            Process[] allProcess = Process.GetProcessesByName("iWebNet2");
            foreach (Process process in allProcess)
            {
                string processName = process.ProcessName;
                if (processName.ToLower() == "iwebnet2")
                    return true;
            }

            return false;
        }

        private bool IsiWebNet2HtmlStarted()
        {
            try
            {
                System.Net.WebClient wc = new System.Net.WebClient();
                // Any exception, such as a refused connection while the server is still starting,
                // counts as not ready; a non-empty body counts as ready.
                string retData = wc.DownloadString("http://localhost:30000/generic/web/viewer.html");
                return !string.IsNullOrEmpty(retData);
            }
            catch (Exception)
            {
                return false;
            }
        }


    }

}
