/*
 * Makes sure a local iWebNet2 process is running and that its viewer page at localhost:30000
 * answers before the signing UI uses it. Start first looks for a running process named iWebNet2
 * and, if one exists, takes its executable's folder as the work path. Otherwise it recreates the
 * workspace folder under the iWebNetLN directory next to this assembly, launches iWebNet2.exe
 * hidden with the fixed argument string, and starts ProcessLinker.exe with both process ids. It
 * then polls the process and the page until both respond, and sets IsStarted only after that.
 */
using TORVIVO.Framework;
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;

namespace TORVIVO.Signature.RennoTo
{
    public class EpointiWebNet2Service
    {
        /// <summary>
        /// Single shared instance; the type's own state is only WebWorkPath and IsStarted.
        /// </summary>
        public static EpointiWebNet2Service Current { get; private set; } = new EpointiWebNet2Service();

        private static string[] args = new string[] { "PDFType=200://CAType=260" };

        public string WebWorkPath { get; private set; }

        public bool IsStarted { get; private set; }

        public void Start()
        {
            this.WebWorkPath = FindiWebNet2PathByProcess(this.iWebNet2Path());
            // Blocks the calling thread until both the process exists and the viewer page
            // answers; if the viewer has not come up within a minute, Start throws.
            this.WaitForiWebNet2();
            this.IsStarted = true;
        }

        private string iWebNet2Path()
        {
            // DirectoryInfo is built on the assembly file itself, so Parent is the folder holding
            // it: for example C:\App\x.dll gives C:\App\iWebNetLN.
            DirectoryInfo exeDir = new DirectoryInfo(Assembly.GetExecutingAssembly().Location);
            return Path.Combine(exeDir.Parent.FullName, "iWebNetLN");
        }

        private string FindiWebNet2PathByProcess(string iWebPath)
        {
            var processList = Process.GetProcessesByName("iWebNet2");
            foreach (var process in processList)
            {
                var processName = process.ProcessName;
                // GetProcessesByName already filters by name; this lowercase comparison repeats
                // that match case-insensitively.
                if (processName.ToLower() == ("iWebNet2".ToLower()))
                {
                    DirectoryInfo processDir = new DirectoryInfo(process.MainModule.FileName);
                    // Path.Combine with one argument returns it unchanged, so the work path is the
                    // folder of the already running executable, not iWebPath.
                    return Path.Combine(processDir.Parent.FullName);
                }
            }
            var workPath = Path.Combine(iWebPath, "workspace");
            // The workspace folder is deleted and then created again before each new launch.
            GFileHelper.DirectoryDelete(workPath, 5);
            GFileHelper.DirectoryCreate(workPath, 5);
            ProcessStartInfo startInfo = new ProcessStartInfo();
            startInfo.Arguments = args[0];
            startInfo.FileName = Path.Combine(iWebPath, "iWebNet2.exe");
            startInfo.CreateNoWindow = true;
            startInfo.WindowStyle = ProcessWindowStyle.Hidden;
            var iWebProcess = new Process();
            iWebProcess.StartInfo = startInfo;
            iWebProcess.Start();
            var processLinker = new Process();
            processLinker.StartInfo.FileName = Path.Combine(iWebPath, "ProcessLinker.exe");
            // ProcessLinker receives this process's id first and the new iWebNet2 id second.
            processLinker.StartInfo.Arguments = $"{Process.GetCurrentProcess().Id} {iWebProcess.Id}";
            processLinker.Start();
            return iWebPath;
        }

        private void WaitForiWebNet2()
        {
            // Process presence alone is not enough: the web server inside may not yet serve pages,
            // hence the second loop against the viewer URL. Both share one minute.
            var deadline = DateTime.Now.AddMinutes(1);
            while (!IsiWebNet2Running() && DateTime.Now < deadline)
            {
                Thread.Sleep(50);
            }
            // If the first loop ended by timeout, this loop still tries the page once and throws
            // on the next pass if it does not answer.
            while (!IsiWebNet2HtmlStarted())
            {
                if (DateTime.Now > deadline) throw new Exception("签章服务启动超时，请确保已经安装最新版本！");
                Thread.Sleep(20);
            }
        }

        private bool IsiWebNet2Running()
        {
            var processList = Process.GetProcessesByName("iWebNet2");
            foreach (var process in processList)
            {
                if (process.ProcessName.ToLower() == "iwebnet2")
                    return true; 
            }
            return false;
        }

        private bool IsiWebNet2HtmlStarted()
        {
            try
            {
                // Any exception, such as a refused connection while the server is still starting,
                // counts as not started, and so does an empty body.
                var viewerHtml = new System.Net.WebClient().DownloadString("http://localhost:30000/generic/web/viewer.html");
                return !string.IsNullOrEmpty(viewerHtml);
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
