/*
 * Rewrites the MainApp entry of an installer's uninstall data files so it lists the executables in
 * the versioned app folders beside this program. Main picks the product from its first argument,
 * WriteUninstallDats locates the uninstall directory through the registry, and
 * WriteVersToUninstall updates the .bak and .isu files there. Any failure is logged and reported
 * through the exit code.
 */
using System;
using System.IO;
using Microsoft.Win32;
using System.Collections.Generic;

namespace TORVIVO.Installer.v2 {
    static class Program {
        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static int Main(string[] args) {
            try {
                string ini = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"setting.ini");
                // Setting install_debug to true in setting.ini prompts to attach a debugger before
                // any work starts.
                bool InstallDebug = IniHelper.Get(ini, "install_debug", false);
                if (InstallDebug)
                    System.Diagnostics.Debugger.Launch();

                // A missing argument throws here and ends in the log branch with exit code 2, and
                // 1001 is returned only when both files were processed.
                string sort = args[0].ToLower();
                WriteUninstallDats(sort);
                return 1001;
            } catch (Exception e) {
                File.WriteAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Installer32.log"),
                    string.Format("{0}：[{1}] {2}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"), string.Join(" + ", args), e.ToString())
                    );
                return 2;
            }
        }
        private static void WriteUninstallDats(string sort) {
            // Only "tender" selects the first uninstall entry, and any other lowercased argument
            // selects the second.
            string uninstallNumber = sort == "tender" ? "{0E2CCCC9-67B8-D3DA-CF0F-9CBD93A0FA2F}" : "{CFCBA2E8-83FC-4D24-A0B2-ADD0BA77ED58}";
            string keyPath = string.Format(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\{0}", uninstallNumber);
            using (RegistryKey regkey = Registry.LocalMachine.OpenSubKey(keyPath)) {
                if (regkey == null)
                    throw new Exception(string.Format("{0} 条目未找到", keyPath));

                // 这找出打开程序的路径
                object regvalue = regkey.GetValue("UninstallString");

                if (regvalue == null)
                    throw new Exception(string.Format("{0}\\UninstallString 键值为空", keyPath));

                string uninstFile = regvalue as string;
                if (!File.Exists(uninstFile))
                    throw new Exception(string.Format("{0} 文件不存在", uninstFile));

                string uninstDir = Path.GetDirectoryName(uninstFile);
                WriteVersToUninstall(Path.Combine(uninstDir, uninstallNumber + ".bak"));
                WriteVersToUninstall(Path.Combine(uninstDir, uninstallNumber + ".isu"));
            }
        }
        private static void WriteVersToUninstall(string file) {
            if (!File.Exists(file))
                throw new Exception(string.Format("{0} 文件不存在", file));

            SortedDictionary<Version, string> appDirs = new SortedDictionary<Version, string>();
            // Folders under app whose names start with "8." are ordered by numeric version, so 8.2
            // comes before 8.10. Names that do not parse, or that equal a version already added
            // (such as 8.02 when 8.2 exists), are dropped by the empty catch.
            foreach (string dir in Directory.GetDirectories(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"app"), "8.*", SearchOption.TopDirectoryOnly)) {
                try {
                    appDirs.Add(new Version(new DirectoryInfo(dir).Name), dir);
                } catch { }
            }
           
            List<string> apps = new List<string>();
            foreach (string dir in appDirs.Values) {
                apps.Add(Path.Combine(dir, "TORVIVO.Tender.exe"));
                apps.Add(Path.Combine(dir, "TORVIVO.Bidder.exe"));
                apps.Add(Path.Combine(dir, "TORVIVO.Viewer.exe"));

                // This base-directory executable follows each version's three entries, so it
                // appears once per version folder.
                apps.Add(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "广联达投标.exe"));
            }
            bool write = false;
            string[] lines = File.ReadAllLines(file, System.Text.Encoding.UTF8);
            // Every MainApp= line is replaced, and with no version folders it becomes MainApp=
            // with nothing after it. The file is rewritten only when some line actually changed.
            for (int i = 0; i < lines.Length; i++) {
                if (!lines[i].StartsWith("MainApp="))
                    continue;
                string line = string.Format("MainApp={0}", string.Join(";", apps.ToArray()));
                if (line == lines[i])
                    continue;
                lines[i] = line;
                write = true;
            }

            if (write)
                File.WriteAllLines(file, lines, System.Text.Encoding.UTF8);
        }
    }
}
