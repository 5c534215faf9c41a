using System;
using System.Diagnostics;
using System.Threading.Tasks;
using Microsoft.Win32;

namespace TORVIVO.Signature.MelneRex
{
    /// <summary>
    /// The shared-CA (CA互认) signing client: a separate program registered for the URL protocol CAShareDetectInstallTool://
    /// (HKCR\CAShareDetectInstallTool\shell\open\command, as 065 finds it). Start hands it the request built by
    /// ClientParameterGeneration and completes when the client exits; it throws when the client is not installed.
    /// </summary>
    public static class CAShareDetectInstallTool
    {
        public static Task Start(string json)
        {
            var command = Registry.ClassesRoot.OpenSubKey(@"CAShareDetectInstallTool\shell\open\command", false);
            if (command == null) throw new Exception("未安装共享CA签章驱动");
            var exe = command.GetValue("").ToString().Replace("\"%1\"", "").Trim().Trim('"');
            var process = Process.Start(new ProcessStartInfo(exe, "\"CAShareDetectInstallTool://sign?param=" + Uri.EscapeDataString(json) + "\"") { UseShellExecute = false });
            return Task.Run(() => process.WaitForExit());
        }
    }
}
