using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Text;

namespace TORVIVO.Framework
{
    /// <summary>
    /// INI files read and written in managed code, as the Windows INI functions do it with one fixed section: callers
    /// give only the file and the key, which live in section [system] (the same layout as the INI helpers of 048 and
    /// 057, so all of them read one another's files). Section and key names match case-insensitively; values are
    /// trimmed; files are UTF-8. Set replaces the key in place or adds it at the end of the section (adding the
    /// section when the file has none).
    /// </summary>
    public static partial class IniHelper
    {
        private const string Section = "system";
        private static readonly object Sync = new object();

        /// <summary>The value of the key, converted to the type of the default; the default when missing or not convertible.</summary>
        public static T Get<T>(string iniFile, string key, T def)
        {
            string raw = Read(iniFile, key);
            if (raw == null) return def;
            return Convert<T>(raw, def);
        }

        /// <summary>The value of the key in the INI file iniName of folder.</summary>
        public static T Get<T>(string folder, string iniName, string key, T def)
        {
            return Get(Path.Combine(folder ?? "", iniName), key, def);
        }

        public static void Set(string iniFile, string key, object value)
        {
            string line = key + "=" + (value == null ? "" : value.ToString());
            lock (Sync)
            {
                var lines = File.Exists(iniFile) ? File.ReadAllLines(iniFile, Encoding.UTF8).ToList() : new List<string>();
                int start, end;
                FindSection(lines, out start, out end);
                int index = start < 0 ? -1 : FindKey(lines, start, end, key);
                if (index >= 0) lines[index] = line;
                else if (start >= 0) lines.Insert(LastContentLine(lines, start, end) + 1, line);
                else { lines.Add("[" + Section + "]"); lines.Add(line); }
                string dir = Path.GetDirectoryName(Path.GetFullPath(iniFile));
                if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
                File.WriteAllLines(iniFile, lines, new UTF8Encoding(false));
            }
        }

        private static string Read(string iniFile, string key)
        {
            if (string.IsNullOrEmpty(iniFile) || string.IsNullOrEmpty(key)) return null;
            List<string> lines;
            lock (Sync)
            {
                if (!File.Exists(iniFile)) return null;
                lines = File.ReadAllLines(iniFile, Encoding.UTF8).ToList();
            }
            int start, end;
            FindSection(lines, out start, out end);
            if (start < 0) return null;
            int index = FindKey(lines, start, end, key);
            if (index < 0) return null;
            string line = lines[index];
            return line.Substring(line.IndexOf('=') + 1).Trim();
        }

        /// <summary>start = the section header's line (-1 if none), end = the line after the section.</summary>
        private static void FindSection(List<string> lines, out int start, out int end)
        {
            start = -1;
            end = lines.Count;
            for (int i = 0; i < lines.Count; i++)
            {
                string t = lines[i].Trim();
                if (!t.StartsWith("[") || !t.EndsWith("]")) continue;
                if (start >= 0) { end = i; return; }
                if (string.Equals(t.Substring(1, t.Length - 2).Trim(), Section, StringComparison.OrdinalIgnoreCase)) start = i;
            }
        }

        private static int FindKey(List<string> lines, int start, int end, string key)
        {
            for (int i = start + 1; i < end; i++)
            {
                string t = lines[i].Trim();
                if (t.Length == 0 || t[0] == ';' || t[0] == '#') continue;
                int eq = t.IndexOf('=');
                if (eq > 0 && string.Equals(t.Substring(0, eq).Trim(), key, StringComparison.OrdinalIgnoreCase)) return i;
            }
            return -1;
        }

        private static int LastContentLine(List<string> lines, int start, int end)
        {
            int last = start;
            for (int i = start + 1; i < end; i++) if (lines[i].Trim().Length > 0) last = i;
            return last;
        }

        private static T Convert<T>(string raw, T def)
        {
            Type type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            try
            {
                if (type == typeof(string)) return (T)(object)raw;
                if (type == typeof(bool))
                {
                    if (raw == "1") return (T)(object)true;
                    if (raw == "0") return (T)(object)false;
                    bool b;
                    return bool.TryParse(raw, out b) ? (T)(object)b : def;
                }
                if (type.IsEnum) return (T)Enum.Parse(type, raw, true);
                return (T)System.Convert.ChangeType(raw, type, CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                return def;
            }
        }
    }

    /// <summary>Folders, setting files and run flags of the program.</summary>
    public static partial class ServiceManager
    {
        private static string _exesRoot;
        private static bool? _isDebug, _isStartVsDebug, _isValueMarkDebug;
        private static string[] _startupArgs;

        /// <summary>The program folder (where the executables and the framework lie).</summary>
        public static string ExesRoot
        {
            get
            {
                if (_exesRoot == null)
                    _exesRoot = AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
                return _exesRoot;
            }
        }

        /// <summary>
        /// The application data root &lt;ExesRoot&gt;\AppData (datas, localdb, temp). Its parent, the program folder, holds
        /// modules\, template\ and the setting file, as in an installed copy.
        /// </summary>
        public static string AppRoot
        {
            get { return EnsureDir(Path.Combine(ExesRoot, "AppData")); }
        }

        /// <summary>The region modules folder &lt;parent of AppRoot&gt;\modules.</summary>
        public static string ModulesRoot
        {
            get { return Path.Combine(Directory.GetParent(AppRoot).FullName, "modules"); }
        }

        /// <summary>Scratch folder &lt;AppRoot&gt;\temp (created on first use).</summary>
        public static string TempDatas
        {
            get { return EnsureDir(Path.Combine(AppRoot, "temp")); }
        }

        /// <summary>The machine settings &lt;ExesRoot&gt;\setting.ini.</summary>
        public static string SYSTEM_INI
        {
            get { return Path.Combine(ExesRoot, "setting.ini"); }
        }

        /// <summary>The user's settings &lt;AppRoot&gt;\setting.ini.</summary>
        public static string USER_SYSTEM_INI
        {
            get { return Path.Combine(AppRoot, "setting.ini"); }
        }

        private static string EnsureDir(string dir)
        {
            if (!Directory.Exists(dir)) Directory.CreateDirectory(dir);
            return dir;
        }

        private static bool Flag(ref bool? cache, string key)
        {
            if (!cache.HasValue) cache = IniHelper.Get(SYSTEM_INI, key, false);
            return cache.Value;
        }

        /// <summary>Debug run (SYSTEM_INI IsDebug=true): debug messages are shown (the debug tools only in a developer run, IsInDevelop).</summary>
        public static bool IsDebug
        {
            get { return Flag(ref _isDebug, "IsDebug"); }
        }

        /// <summary>Developer run: never for a built program (no setting, start or debugger makes one), so the pay checks the regions skip in it stay in force and the modules' debug tools (027's pay toggle among them) are not shown.</summary>
        public static bool IsInDevelop
        {
            get { return false; }
        }

        /// <summary>Ask for a debugger at start (SYSTEM_INI IsStartVsDebug=true).</summary>
        public static bool IsStartVsDebug
        {
            get { return Flag(ref _isStartVsDebug, "IsStartVsDebug"); }
        }

        /// <summary>Log page value marks (SYSTEM_INI IsValueMarkDebug=true).</summary>
        public static bool IsValueMarkDebug
        {
            get { return Flag(ref _isValueMarkDebug, "IsValueMarkDebug"); }
        }

        /// <summary>The program's start arguments (set by the host; the process's own arguments until then).</summary>
        public static string[] StartupArgs
        {
            get { return _startupArgs ?? Environment.GetCommandLineArgs().Skip(1).ToArray(); }
            set { _startupArgs = value; }
        }

        /// <summary>Started by the GBA host program: its arguments begin with "from:" (see the bidder's OnStartupWithArgs).</summary>
        public static bool IsGBA
        {
            get
            {
                var args = StartupArgs;
                return args != null && args.Length > 0 && args[0] != null && args[0].StartsWith("from:", StringComparison.OrdinalIgnoreCase);
            }
        }

        /// <summary>"gba" when started by the GBA host, otherwise "solution"; set by InitRunMode.</summary>
        public static string RunMode { get; private set; }

        public static void InitRunMode()
        {
            RunMode = IsGBA ? "gba" : "solution";
        }

        /// <summary>Ends the program at once.</summary>
        public static void QuitWithoutDelay()
        {
            LogDebug("程序退出");
            Environment.Exit(0);
        }

        /// <summary>
        /// Another running copy of this program that has the file open (its command line names the file); null if none.
        /// </summary>
        public static Process SearchOpenedProcess(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            string full = Path.GetFullPath(name);
            var self = Process.GetCurrentProcess();
            foreach (var p in Process.GetProcessesByName(self.ProcessName))
            {
                if (p.Id == self.Id) continue;
                string cmd = CommandLineOf(p);
                if (cmd != null && cmd.IndexOf(full, StringComparison.OrdinalIgnoreCase) >= 0) return p;
            }
            return null;
        }

        private static string CommandLineOf(Process p)
        {
            try
            {
                string proc = "/proc/" + p.Id + "/cmdline";
                if (File.Exists(proc)) return File.ReadAllText(proc).Replace('\0', ' ');
                using (var searcher = new System.Management.ManagementObjectSearcher("SELECT CommandLine FROM Win32_Process WHERE ProcessId = " + p.Id))
                {
                    foreach (System.Management.ManagementObject o in searcher.Get())
                        return o["CommandLine"] as string;
                }
            }
            catch (Exception ex)
            {
                LogDebug("读取进程命令行失败：" + ex.Message);
            }
            return null;
        }
    }

    public static partial class NetworkHelper
    {
        /// <summary>Whether a network connection is up.</summary>
        public static bool IsConnectInternet()
        {
            try
            {
                return NetworkInterface.GetIsNetworkAvailable();
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>Downloads url to path; false (and logged) when it fails.</summary>
        public static bool HttpDownloadFile(string url, string path)
        {
            try
            {
                string dir = Path.GetDirectoryName(Path.GetFullPath(path));
                if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
                using (var client = new WebClient())
                {
                    client.DownloadFile(url, path);
                }
                return true;
            }
            catch (Exception ex)
            {
                ServiceManager.LogError("下载文件失败：" + url, ex);
                return false;
            }
        }
    }

    public static partial class PlatformHelper
    {
        /// <summary>
        /// Whether tool version `version` is still accepted: false when the machine settings list it as obsolete
        /// (SYSTEM_INI ObsoleteVers, comma-separated version numbers, written by the updater).
        /// </summary>
        public static bool CheckObsoleteVers(int version)
        {
            string list = IniHelper.Get(ServiceManager.SYSTEM_INI, "ObsoleteVers", "");
            return !list.Split(new[] { ',', ';', ' ' }, StringSplitOptions.RemoveEmptyEntries)
                .Any(v => v.Trim() == version.ToString(CultureInfo.InvariantCulture));
        }
    }

    /// <summary>
    /// Win32 window and memory calls. On Windows they are the user32/kernel32 functions; where those libraries do not
    /// exist (Mono on Linux) the window calls do nothing and return "no window", and the memory figures come from
    /// /proc/meminfo.
    /// </summary>
    public static partial class WinAPIHelper
    {
        [StructLayout(LayoutKind.Sequential)]
        public struct RECT
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;
        }

        public delegate IntPtr CBTProc(int nCode, IntPtr wParam, IntPtr lParam);

        public static readonly IntPtr HWND_TOP = IntPtr.Zero;
        public const int SW_SHOW = 5;

        private static readonly bool IsWindows = Environment.OSVersion.Platform == PlatformID.Win32NT;

        private static class Native
        {
            [DllImport("user32.dll", SetLastError = true)] public static extern bool MoveWindow(IntPtr hWnd, int x, int y, int w, int h, bool repaint);
            [DllImport("user32.dll", SetLastError = true)] public static extern IntPtr SetParent(IntPtr child, IntPtr parent);
            [DllImport("user32.dll", SetLastError = true)] public static extern bool GetWindowRect(IntPtr hWnd, out RECT rect);
            [DllImport("user32.dll", EntryPoint = "GetWindowLong")] public static extern int GetWindowLong32(IntPtr hWnd, int index);
            [DllImport("user32.dll", EntryPoint = "GetWindowLongPtr")] public static extern IntPtr GetWindowLongPtr64(IntPtr hWnd, int index);
            [DllImport("user32.dll", EntryPoint = "SetWindowLong")] public static extern int SetWindowLong32(IntPtr hWnd, int index, int value);
            [DllImport("user32.dll", EntryPoint = "SetWindowLongPtr")] public static extern IntPtr SetWindowLongPtr64(IntPtr hWnd, int index, IntPtr value);
            [DllImport("user32.dll", CharSet = CharSet.Unicode)] public static extern int GetWindowText(IntPtr hWnd, StringBuilder text, int max);
            [DllImport("user32.dll")] public static extern bool IsWindowVisible(IntPtr hWnd);
            [DllImport("user32.dll")] public static extern bool SetForegroundWindow(IntPtr hWnd);
            [DllImport("user32.dll")] public static extern bool SetWindowPos(IntPtr hWnd, IntPtr after, int x, int y, int cx, int cy, uint flags);
            [DllImport("user32.dll")] public static extern bool ShowWindow(IntPtr hWnd, int cmd);
            [DllImport("user32.dll", SetLastError = true)] public static extern IntPtr SetWindowsHookEx(int idHook, CBTProc proc, IntPtr hMod, int threadId);
            [DllImport("user32.dll", SetLastError = true)] public static extern bool UnhookWindowsHookEx(IntPtr hhk);
            [DllImport("kernel32.dll")] public static extern int GetCurrentThreadId();
            [DllImport("kernel32.dll", SetLastError = true)] public static extern bool GlobalMemoryStatusEx(ref MEMORYSTATUSEX status);
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct MEMORYSTATUSEX
        {
            public uint dwLength;
            public uint dwMemoryLoad;
            public ulong ullTotalPhys;
            public ulong ullAvailPhys;
            public ulong ullTotalPageFile;
            public ulong ullAvailPageFile;
            public ulong ullTotalVirtual;
            public ulong ullAvailVirtual;
            public ulong ullAvailExtendedVirtual;
        }

        private static T Call<T>(Func<T> native, T fallback)
        {
            if (!IsWindows) return fallback;
            try
            {
                return native();
            }
            catch (DllNotFoundException) { return fallback; }
            catch (EntryPointNotFoundException) { return fallback; }
        }

        public static bool MoveWindow(IntPtr hWnd, int x, int y, int width, int height, bool repaint)
        {
            return Call(() => Native.MoveWindow(hWnd, x, y, width, height, repaint), false);
        }

        public static IntPtr SetParent(IntPtr child, IntPtr parent)
        {
            return Call(() => Native.SetParent(child, parent), IntPtr.Zero);
        }

        public static RECT GetWindowRect(IntPtr hWnd)
        {
            return Call(() => { RECT r; Native.GetWindowRect(hWnd, out r); return r; }, new RECT());
        }

        public static IntPtr GetWindowLong(IntPtr hWnd, int index)
        {
            return Call(() => IntPtr.Size == 8 ? Native.GetWindowLongPtr64(hWnd, index) : new IntPtr(Native.GetWindowLong32(hWnd, index)), IntPtr.Zero);
        }

        public static IntPtr SetWindowLong(IntPtr hWnd, int index, IntPtr value)
        {
            return Call(() => IntPtr.Size == 8 ? Native.SetWindowLongPtr64(hWnd, index, value) : new IntPtr(Native.SetWindowLong32(hWnd, index, value.ToInt32())), IntPtr.Zero);
        }

        public static int GetWindowText(IntPtr hWnd, StringBuilder text, int maxCount)
        {
            return Call(() => Native.GetWindowText(hWnd, text, maxCount), 0);
        }

        /// <summary>Non-zero when the window is visible.</summary>
        public static int IsWindowVisible(IntPtr hWnd)
        {
            return Call(() => Native.IsWindowVisible(hWnd) ? 1 : 0, 0);
        }

        public static bool SetForegroundWindow(IntPtr hWnd)
        {
            return Call(() => Native.SetForegroundWindow(hWnd), false);
        }

        public static bool SetWindowPos(IntPtr hWnd, IntPtr insertAfter, int x, int y, int cx, int cy, uint flags)
        {
            return Call(() => Native.SetWindowPos(hWnd, insertAfter, x, y, cx, cy, flags), false);
        }

        public static bool ShowWindow(IntPtr hWnd, int cmdShow)
        {
            return Call(() => Native.ShowWindow(hWnd, cmdShow), false);
        }

        /// <summary>Installs a window hook (IntPtr.Zero where there are no Win32 hooks).</summary>
        public static IntPtr SetWindowsHookEx(int idHook, CBTProc proc, IntPtr hMod, int threadId)
        {
            return Call(() => Native.SetWindowsHookEx(idHook, proc, hMod, threadId), IntPtr.Zero);
        }

        public static bool UnhookWindowsHookEx(IntPtr hhk)
        {
            if (hhk == IntPtr.Zero) return false;
            return Call(() => Native.UnhookWindowsHookEx(hhk), false);
        }

        public static int GetCurrentThreadId()
        {
#pragma warning disable 618
            return Call(() => Native.GetCurrentThreadId(), AppDomain.GetCurrentThreadId());
#pragma warning restore 618
        }

        /// <summary>Available physical memory in bytes (0 when it cannot be read).</summary>
        public static long ReadMemoryAvailByteSize()
        {
            if (IsWindows)
            {
                try
                {
                    var status = new MEMORYSTATUSEX { dwLength = (uint)Marshal.SizeOf(typeof(MEMORYSTATUSEX)) };
                    if (Native.GlobalMemoryStatusEx(ref status)) return (long)status.ullAvailPhys;
                }
                catch (DllNotFoundException) { }
                catch (EntryPointNotFoundException) { }
                return 0;
            }
            try
            {
                // Linux: "MemAvailable:  123456 kB"
                foreach (var line in File.ReadLines("/proc/meminfo"))
                {
                    if (!line.StartsWith("MemAvailable:")) continue;
                    var parts = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    return long.Parse(parts[1], CultureInfo.InvariantCulture) * 1024;
                }
            }
            catch (Exception) { }
            return 0;
        }

        /// <summary>Available physical memory in MB (0 when it cannot be read).</summary>
        public static double ReadMemoryAvailSize()
        {
            return ReadMemoryAvailByteSize() / 1024.0 / 1024.0;
        }
    }
}
