/*
 * Runs the three programs as real child processes and checks what they leave behind: exit codes,
 * rewritten files, registry keys and logs. Every child gets the same MONO_REGISTRY_PATH as the
 * tests, so keys written on either side are visible to the other. Each test instance works in its
 * own temporary folder, which is created in the constructor and removed in Dispose.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Microsoft.Win32;
using Xunit;

namespace TORVIVO.Tests
{
    /// <summary>The small programs 069, 048 and 001, each started as the README starts it, in a made-up install folder.
    /// Registry: Mono's file-backed one; LocalMachine lives in MONO_REGISTRY_PATH, set when the test assembly loads (before
    /// any test touches it) and passed on to the programs.</summary>
    public class ProgramsTests : IDisposable
    {
        /// <summary>
        /// The test assembly's folder holds the program files; it is the default working directory
        /// for started processes.
        /// </summary>
        static readonly string Bin = AppDomain.CurrentDomain.BaseDirectory;
        static readonly string Reg = UseRegistry();

        /// <summary>
        /// Runs when the module loads, so the variable is set before Mono's registry is first used.
        /// The later call for Reg finds the variable already set and returns the same path.
        /// </summary>
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void SetRegistryOnLoad() { UseRegistry(); }
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets a fresh folder.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "torvivo-programs-" + Guid.NewGuid().ToString("N"));

        static string UseRegistry()
        {
            var reg = Environment.GetEnvironmentVariable("MONO_REGISTRY_PATH");
            // A path inherited from the parent environment is kept. Otherwise a per-process folder
            // is chosen, for example torvivo-registry-4242 for process 4242, and set in this
            // process too.
            if (string.IsNullOrEmpty(reg))
                Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", reg = Path.Combine(Path.GetTempPath(), "torvivo-registry-" + Process.GetCurrentProcess().Id));
            return reg;
        }

        public ProgramsTests() { Directory.CreateDirectory(dir); }

        public void Dispose() { Directory.Delete(dir, true); }

        static Process Start(string file, string args, string workDir = null)
        {
            // UseShellExecute must be false, or EnvironmentVariables is ignored.
            var psi = new ProcessStartInfo(file, args) { UseShellExecute = false, WorkingDirectory = workDir ?? Bin };
            // Lets Mono resolve Windows-style paths with backslashes and the wrong case.
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            psi.EnvironmentVariables["MONO_REGISTRY_PATH"] = Reg;
            return Process.Start(psi);
        }

        /// <summary>
        /// Sixty seconds outlasts every wait here, so the process gives the binder a live id until
        /// it is killed.
        /// </summary>
        static Process Sleeper() { return Start("sleep", "60"); }

        // ---- 069 ProcessBinder ----

        [Fact]
        public void BinderKillsChildAndItselfWhenParentExits()
        {
            using (var parent = Sleeper())
            using (var child = Sleeper())
            using (var binder = Start("mono", "ProcessBinder.exe " + parent.Id + " " + child.Id))
            {
                // Gives the binder time to start watching; it must still be running while the
                // parent lives.
                Thread.Sleep(3000);
                Assert.False(binder.HasExited);
                parent.Kill();
                parent.WaitForExit();
                // The 10-second bounds keep a failing binder from hanging the run.
                Assert.True(child.WaitForExit(10000), "child still running");
                Assert.True(binder.WaitForExit(10000), "binder still running");
            }
        }

        [Fact]
        public void BinderEndsEvenWhenChildAlreadyExited()
        {
            using (var parent = Sleeper())
            using (var child = Sleeper())
            using (var binder = Start("mono", "ProcessBinder.exe " + parent.Id + " " + child.Id))
            {
                Thread.Sleep(2000);
                // The child is gone before the parent, so the binder has nothing left to kill but
                // must still exit.
                child.Kill();
                child.WaitForExit();
                parent.Kill();
                parent.WaitForExit();
                Assert.True(binder.WaitForExit(10000), "binder still running");
            }
        }

        // ---- 048 Installer ----

        const string TenderKey = "{0E2CCCC9-67B8-D3DA-CF0F-9CBD93A0FA2F}";

        string Installed(string exe)
        {
            // Copying the file makes the temporary folder the program's install folder.
            File.Copy(Path.Combine(Bin, exe), Path.Combine(dir, exe));
            return Path.Combine(dir, exe);
        }

        static int RunToEnd(Process p)
        {
            // Fails after 30 seconds instead of blocking; the process is disposed either way.
            using (p) { Assert.True(p.WaitForExit(30000)); return p.ExitCode; }
        }

        [Fact]
        public void InstallerRewritesMainAppLinesOfBothUninstallFiles()
        {
            var exe = Installed("TORVIVO.Installer.v2.exe");
            // As text "8.10" sorts before "8.9", and "8.x" does not parse as a version.
            foreach (var v in new[] { "8.10", "8.9", "8.x" }) Directory.CreateDirectory(Path.Combine(dir, "app", v));
            var uninst = Directory.CreateDirectory(Path.Combine(dir, "uninst")).FullName;
            File.WriteAllText(Path.Combine(uninst, "setup.exe"), "");
            foreach (var ext in new[] { ".bak", ".isu" })
                File.WriteAllLines(Path.Combine(uninst, TenderKey + ext), new[] { "[Data]", "MainApp=old.exe", "Other=1" });
            // UninstallString is the only pointer the program gets to the folder holding the two
            // files.
            using (var key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\" + TenderKey))
                key.SetValue("UninstallString", Path.Combine(uninst, "setup.exe"));

            // "Tender" picks the tender key (the argument is lower-cased); 1001 reads 1001 & 0xFF on Linux.
            Assert.Equal(1001 & 0xFF, RunToEnd(Start("mono", "\"" + exe + "\" Tender", dir)));

            var v9 = Path.Combine(dir, "app", "8.9");
            var v10 = Path.Combine(dir, "app", "8.10");
            foreach (var ext in new[] { ".bak", ".isu" })
            {
                var lines = File.ReadAllLines(Path.Combine(uninst, TenderKey + ext));
                Assert.Equal("Other=1", lines[2]);
                // Drops the "MainApp=" prefix and splits the paths on ';'.
                var apps = lines[1].Substring("MainApp=".Length).Split(';');
                // version order, not text order; "8.x" is no version and is left out
                Assert.Equal(Path.Combine(v9, "TORVIVO.Tender.exe"), apps[0]);
                Assert.Equal(Path.Combine(v10, "TORVIVO.Viewer.exe"), apps[6]);
                Assert.DoesNotContain(apps, a => a.Contains("8.x"));
            }
        }

        [Fact]
        public void InstallerReturns2AndLogsWhenUninstallEntryIsMissing()
        {
            var exe = Installed("TORVIVO.Installer.v2.exe");
            // "other" names a different product key, which no test creates, and that key's GUID is
            // expected in the log.
            Assert.Equal(2, RunToEnd(Start("mono", "\"" + exe + "\" other", dir)));
            Assert.Contains("{CFCBA2E8-83FC-4D24-A0B2-ADD0BA77ED58}", File.ReadAllText(Path.Combine(dir, "Installer32.log")));
        }

        // ---- 001 WSafeService ----

        static string Default(string key)
        {
            // Returns null when the key is missing or its default value is not a string.
            using (var k = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Classes\" + key))
                return k == null ? null : k.GetValue("") as string;
        }

        [Fact]
        public void ServiceRegistersGtb8AndNewestAddInExtensionsOnStart()
        {
            var old = Directory.CreateDirectory(Path.Combine(dir, "modules", "8.9")).FullName;
            var nw = Directory.CreateDirectory(Path.Combine(dir, "modules", "8.10")).FullName;
            File.WriteAllText(Path.Combine(old, "a.json"), "{\"专业标识\":\"测试.房建.施工\",\"扩展名\":{\"招标文件\":\".PTOLDZB\"}}", Encoding.UTF8);
            // Same 专业标识 as the 8.9 file; only the newest folder's extensions are expected, so
            // .PTOLDZB stays unregistered.
            File.WriteAllText(Path.Combine(nw, "a.json"), "{\"专业标识\":\"测试.房建.施工\",\"扩展名\":{\"招标文件\":\".PTZB\",\"未加密投标文件\":\".PTWTB\"}}", Encoding.UTF8);
            // Invalid JSON that the service must log and skip without stopping.
            File.WriteAllText(Path.Combine(nw, "bad.json"), "{ not json", Encoding.UTF8);

            // --no-daemon keeps the service in the foreground so it can be killed; -d sets its
            // folder and -l its lock file.
            using (var service = Start("mono-service", "--no-daemon -d:" + dir + " -l:" + Path.Combine(dir, "service.lock") + " \"" + Path.Combine(Bin, "TORVIVO.WSafeService.exe") + "\""))
            {
                // Polls at most 60 × 500 ms = 30 s; the finally kills the service even if the wait
                // throws.
                try
                {
                    // the last association written on start; the service flushes its keys a few seconds later
                    for (int i = 0; i < 60 && Default(@"PTWTBFiles\shell\Open\Command") == null; i++) Thread.Sleep(500);
                }
                finally { service.Kill(); }
            }

            // The launcher is the program in the service's folder that the project file opens with; the other types open with it too.
            var command = Default(@"GTB8Files\shell\Open\Command");
            Assert.EndsWith(".exe\" \"bidder\" \"%1\"", command);
            // Cuts the arguments off, for example "\"/t/L.exe\" \"bidder\" \"%1\"" becomes
            // "\"/t/L.exe\"".
            var launcher = command.Substring(0, command.Length - " \"bidder\" \"%1\"".Length);
            Assert.Equal(dir, Path.GetDirectoryName(launcher.Trim('"')));
            // The viewer type reuses the same launcher with a different first argument.
            Assert.Equal(launcher + " \"viewer\" \"%1\"", Default(@"PTWTBFiles\shell\Open\Command"));
            Assert.Equal("PTZBFiles", Default(".PTZB"));
            Assert.Equal(Path.Combine(dir, "Resource", "招标书.ico"), Default(@"PTZBFiles\DefaultIcon"));
            Assert.Null(Default(".PTOLDZB"));
            Assert.True(File.Exists(Path.Combine(dir, "GSafeService.log")), "the bad add-in is logged");
        }
    }
}

namespace System.Runtime.CompilerServices
{
    /// <summary>Lets the compiler emit a module initializer on net48.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    internal sealed class ModuleInitializerAttribute : Attribute { }
}
