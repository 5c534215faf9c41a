using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace TORVIVO.Framework
{
    /// <summary>One entry of a recently-used list.</summary>
    public class RecentlyLogItem
    {
        public string FullName { get; set; }
        public DateTime LastTime { get; set; }
    }

    /// <summary>A recently-used file list kept in &lt;AppRoot&gt;\datas\&lt;name&gt;.json, newest first.</summary>
    public class RecentlyLog
    {
        const int MaxCount = 20;
        readonly string _name;
        readonly object _lock = new object();

        internal RecentlyLog(string name)
        {
            _name = name;
        }

        string FilePath { get { return Path.Combine(ServiceManager.AppRoot, "datas", _name + ".json"); } }

        /// <summary>The list, newest first; <paramref name="removeMissing"/> drops (and forgets) files that no longer exist.</summary>
        public List<RecentlyLogItem> GetHistoryList(bool removeMissing)
        {
            lock (_lock)
            {
                var list = Read();
                if (removeMissing && list.RemoveAll(p => !File.Exists(p.FullName)) > 0) Write(list);
                return list;
            }
        }

        /// <summary>Puts <paramref name="file"/> at the top of the list.</summary>
        public void Add(string file)
        {
            lock (_lock)
            {
                var full = Path.GetFullPath(file);
                var list = Read();
                list.RemoveAll(p => string.Equals(p.FullName, full, StringComparison.OrdinalIgnoreCase));
                list.Insert(0, new RecentlyLogItem { FullName = full, LastTime = DateTime.Now });
                if (list.Count > MaxCount) list.RemoveRange(MaxCount, list.Count - MaxCount);
                Write(list);
            }
        }

        List<RecentlyLogItem> Read()
        {
            try
            {
                if (File.Exists(FilePath))
                    return JsonHelper.DeserializeObject<List<RecentlyLogItem>>(File.ReadAllText(FilePath, Encoding.UTF8)) ?? new List<RecentlyLogItem>();
            }
            catch (Exception ex)
            {
                ServiceManager.LogError(string.Format("最近使用列表[{0}]无法读取", FilePath), ex);
            }
            return new List<RecentlyLogItem>();
        }

        void Write(List<RecentlyLogItem> list)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllText(FilePath, JsonHelper.SerializeObject(list, true), Encoding.UTF8);
        }
    }

    /// <summary>The recently opened solutions (bidder) and files (viewer).</summary>
    public static partial class RecentlyLogHelper
    {
        public static RecentlyLog Solution { get; } = new RecentlyLog("recently_solution");
        public static RecentlyLog Viewer { get; } = new RecentlyLog("recently_viewer");
    }

    /// <summary>
    /// Link to the GBA host product that embeds the bidder (011 started with "from: hwnd pos ..."). The host and its
    /// database are outside this project: this keeps what the host passes and answers from it alone.
    /// </summary>
    public class GBAService
    {
        /// <summary>The region code of the ElreTix platform (its four-level codes are all made up under 3706).</summary>
        public string CElretix { get { return "3706"; } }

        /// <summary>Window handle of the host.</summary>
        public int GBAHandle { get; set; }

        /// <summary>Where the host wants the bidder window ("left,top,width,height").</summary>
        public string Position { get; private set; }

        /// <summary>Region code passed by the host: a 专业标识 or its leading part; when the host passes none, its own region (GetRegionFromGBADatabase).</summary>
        public string Region { get { return string.IsNullOrEmpty(region) ? GetRegionFromGBADatabase() : region; } set { region = value; } }
        string region;

        /// <summary>False when the host asked to open a project of another region.</summary>
        public bool CanOpenProject { get; set; } = true;

        /// <summary>Places the shell (ServiceManager.MainWindow) into the host's window GBAHandle at the position.</summary>
        public void SetPosition(string position)
        {
            Position = position;
            var place = (position ?? "").Split(',').Select(p => p.ToSafeInt(0)).ToArray();
            if (GBAHandle == 0 || place.Length != 4 || ServiceManager.MainWindow == null) return;
            var handle = new System.Windows.Interop.WindowInteropHelper(ServiceManager.MainWindow).EnsureHandle();
            WinAPIHelper.SetParent(handle, new IntPtr(GBAHandle));
            WinAPIHelper.MoveWindow(handle, place[0], place[1], place[2], place[3], true);
        }

        /// <summary>The host keeps its region in its database; without the host the setting GBARegion of setting.ini stands in.</summary>
        public string GetRegionFromGBADatabase()
        {
            return IniHelper.Get(ServiceManager.SYSTEM_INI, "GBARegion", "");
        }

        public bool IsElreTixRegion()
        {
            return IsCode(Region, CElretix);
        }

        /// <summary>The solution file was made for the ElreTix region.</summary>
        public bool IsElreTixGTB8(string file)
        {
            var project = ReadProject(file);
            return project != null && IsCode(project.专业标识, CElretix);
        }

        /// <summary>The solution file belongs to the host's region; <paramref name="showMessage"/> tells the user when not.</summary>
        public bool CanOpenGTB8File(string file, bool showMessage)
        {
            var project = ReadProject(file);
            var ok = project != null && !string.IsNullOrEmpty(Region) && IsCode(project.专业标识, Region);
            if (!ok && showMessage)
                GMessageHelper.ShowWarningInfo(string.Format("工程文件[{0}]不属于当前地区，无法打开", Path.GetFileName(file)));
            return ok;
        }

        /// <summary>Tells the host the bid files were checked (the host is not here: written to the log).</summary>
        public void PostMessage_CheckBid(List<string> files)
        {
            ServiceManager.LogDebug("GBA CheckBid: " + string.Join(";", files ?? new List<string>()));
        }

        static bool IsCode(string 专业标识, string code)
        {
            if (string.IsNullOrEmpty(专业标识) || string.IsNullOrEmpty(code)) return false;
            return 专业标识.StartsWith(code, StringComparison.Ordinal);
        }

        static Project ReadProject(string file)
        {
            try
            {
                return File.Exists(file) ? ZipHelper.ReadCommentBytes(file) as Project : null;
            }
            catch (Exception ex)
            {
                ServiceManager.LogError(ex);
                return null;
            }
        }
    }

    public static partial class ServiceManager
    {
        public static GBAService GBAService { get; } = new GBAService();

        /// <summary>The user has paid for the current project (set from the pay checks; unpaid until one says so).</summary>
        public static bool HasPay
        {
            get { return _hasPay; }
            set
            {
                _hasPay = value;
                StaticValueChanged?.Invoke(null, value);
            }
        }
        static bool _hasPay;

        /// <summary>The paid functions may be used.</summary>
        public static bool CanUseStatus { get { return HasPay; } }

        /// <summary>Raised with the new value when HasPay is set.</summary>
        public static event EventHandler<bool> StaticValueChanged;
    }
}
