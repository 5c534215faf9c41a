using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms.Integration;
using BrowserEngine;
using Newtonsoft.Json;
using Forms = System.Windows.Forms;

namespace TORVIVO.Framework
{
    /// <summary>
    /// The embedded browser (a WinForms control, hosted in WPF pages through a WindowsFormsHost). Pages reach .NET
    /// objects registered by name; PageLoaded is raised when a page has loaded.
    /// </summary>
    public class Browser : Forms.UserControl
    {
        private readonly BrowserView view = new BrowserView { Dock = Forms.DockStyle.Fill };
        private HtmlPageModel pageModel;

        public Browser()
        {
            Controls.Add(view);
            view.LoadFinished += (s, e) =>
            {
                HttpStatusCode = e.HttpStatusCode;
                IsFrameLoad = true;
                PageLoaded?.Invoke(this, EventArgs.Empty);
            };
        }

        public event EventHandler PageLoaded;

        /// <summary>True once the current page has loaded.</summary>
        public bool IsFrameLoad { get; private set; }

        /// <summary>Status code of the last load (200 loaded, 404 missing page).</summary>
        public int HttpStatusCode { get; set; }

        public void LoadUrl(string url)
        {
            IsFrameLoad = false;
            view.LoadUrl(url);
        }

        /// <summary>Loads the HTML page of a page model; its values are pushed into the page when it has loaded.</summary>
        public void LoadFile(string htmlFile, HtmlPageModel model, object arg)
        {
            pageModel = model;
            LoadUrl(new Uri(Path.GetFullPath(htmlFile)).AbsoluteUri);
            RefreshPageDatas();
        }

        /// <summary>Publishes the object to the page's scripts under the name; the name must be new.</summary>
        public void RegisterJsObject(string name, object value)
        {
            if (string.IsNullOrEmpty(name)) throw new ArgumentException("name");
            if (view.JsObjects.ContainsKey(name) && !ReferenceEquals(view.JsObjects[name], value))
                throw new InvalidOperationException(string.Format("JS对象 {0} 已注册", name));
            view.RegisterObject(name, value);
        }

        /// <summary>Publishes the object under the name, replacing one registered before.</summary>
        public void RegisterJsObjectWithoutCheck(string name, object value)
        {
            view.RegisterObject(name, value);
        }

        public void ExecuteJavaScript(string script)
        {
            view.ExecuteJavaScript(script);
        }

        public void evalScript(string script)
        {
            view.ExecuteJavaScript(script);
        }

        /// <summary>Pushes the page model's current values into the page (the page's refreshPageDatas(json)).</summary>
        public void RefreshPageDatas()
        {
            if (pageModel == null) return;
            var json = JsonConvert.SerializeObject(pageModel);
            view.ExecuteJavaScript("if (window.refreshPageDatas) window.refreshPageDatas(" + json + ");");
        }

        public void ShowDevTools()
        {
            view.ShowDevTools();
        }

        public void ShowDebug()
        {
            view.ShowDevTools();
        }
    }

    /// <summary>
    /// The program's local web UI: RegistLocalResources unpacks the zip of pages shipped in the program's resources to
    /// the "web" folder under AppRoot; ResourcePath gives the URL of a page in it ("Resource/list.html").
    /// </summary>
    public static class LocalWeb
    {
        private static string Root
        {
            get { return Path.Combine(ServiceManager.AppRoot, "web"); }
        }

        public static void RegistLocalResources(byte[] zip)
        {
            if (zip == null || zip.Length == 0) throw new ArgumentException("zip");
            var root = Root;
            Directory.CreateDirectory(root);
            using (var stream = new MemoryStream(zip))
            using (var archive = new System.IO.Compression.ZipArchive(stream, System.IO.Compression.ZipArchiveMode.Read))
            {
                var full = Path.GetFullPath(root + Path.DirectorySeparatorChar);
                foreach (var entry in archive.Entries)
                {
                    var target = Path.GetFullPath(Path.Combine(root, entry.FullName.Replace('\\', '/')));
                    if (!target.StartsWith(full, StringComparison.OrdinalIgnoreCase)) continue;
                    if (entry.FullName.EndsWith("/"))
                    {
                        Directory.CreateDirectory(target);
                        continue;
                    }
                    Directory.CreateDirectory(Path.GetDirectoryName(target));
                    using (var input = entry.Open())
                    using (var output = File.Create(target))
                        input.CopyTo(output);
                }
            }
        }

        public static string ResourcePath(string relative)
        {
            return new Uri(Path.Combine(Root, relative.Replace('\\', '/').TrimStart('/'))).AbsoluteUri;
        }
    }

    /// <summary>A local web page shown as a page of the main window.</summary>
    public class WebBrowserPageModel : WpfPageModel
    {
        public WebBrowserPageModel(string tag, string url)
        {
            Tag = tag;
            Url = url;
            Browser = new Browser();
            Browser.RegisterJsObject("weldania7", ServiceManager.g7JsAdapter);
            Browser.LoadUrl(url);
        }

        /// <summary>Which adapter side the page talks to ("framework", "business").</summary>
        public string Tag { get; private set; }
        public string Url { get; private set; }
        public Browser Browser { get; private set; }
    }

    /// <summary>A local web page shown as a dialog of the given size and title.</summary>
    public class WebBrowserDialogPageModel : WebBrowserPageModel
    {
        public WebBrowserDialogPageModel(string tag, string url, int width, int height, string title)
            : base(tag, url)
        {
            Width = width;
            Height = height;
            Title = title;
        }

        public int Width { get; private set; }
        public int Height { get; private set; }
        public string Title { get; private set; }
    }

    /// <summary>The user-centre login page, shown as a dialog.</summary>
    public class WebBrowserLoginPageModel : WebBrowserDialogPageModel
    {
        public WebBrowserLoginPageModel(string url)
            : base("framework", url, 1000, 700, "登录")
        {
        }
    }

    /// <summary>Hosts the Browser that is its DataContext (the template of Browser content in WPF views).</summary>
    public class BrowserHost : WindowsFormsHost
    {
        public BrowserHost()
        {
            DataContextChanged += (s, e) => Child = e.NewValue as Browser;
        }
    }

    /// <summary>View of WebBrowserPageModel: the browser filling the page.</summary>
    public class WebBrowserPage : UserControl
    {
        public WebBrowserPage()
        {
            DataContextChanged += (s, e) =>
            {
                var model = e.NewValue as WebBrowserPageModel;
                Content = model == null ? null : new WindowsFormsHost { Child = model.Browser };
            };
        }
    }

    /// <summary>View of WebBrowserDialogPageModel (and the login page): a window holding the browser.</summary>
    public class WebBrowserDialogPage : Window
    {
        public WebBrowserDialogPage()
        {
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            DataContextChanged += (s, e) =>
            {
                var model = e.NewValue as WebBrowserDialogPageModel;
                if (model == null) return;
                Width = model.Width;
                Height = model.Height;
                Title = model.Title ?? "";
                Content = new WindowsFormsHost { Child = model.Browser };
                ServiceManager.g7JsAdapter.window.BindWindow = this;
            };
            Closed += (s, e) =>
            {
                if (ServiceManager.g7JsAdapter.window.BindWindow == this) ServiceManager.g7JsAdapter.window.BindWindow = null;
            };
        }
    }

    /// <summary>View of WebBrowserLoginPageModel.</summary>
    public class WebBrowserLoginPage : WebBrowserDialogPage
    {
    }

    /// <summary>
    /// The object the local pages reach as "weldania7": the business adapter a bidder module sets, the user centre and
    /// the dialog window the page is shown in.
    /// </summary>
    public class Geb8JsAdapter
    {
        public JsBusinessBaseAdapter business { get; set; }
        public UserCenter userCenter { get; } = new UserCenter();
        public JsWindow window { get; } = new JsWindow();

        // The home page (Resource/list.html, listElretix.html): the recent projects, open one, make a new one.

        /// <summary>The recent projects that still exist, newest first: JSON [{name, path, time}].</summary>
        public string getRecentSolutions()
        {
            return JsonHelper.SerializeObject(RecentlyLogHelper.Solution.GetHistoryList(true).Select(p => new
            {
                name = Path.GetFileNameWithoutExtension(p.FullName),
                path = p.FullName,
                time = p.LastTime.ToString("yyyy-MM-dd HH:mm")
            }));
        }

        /// <summary>The regions a new project may be made for (the host's own when it named one): JSON [{id, ext}], ext of the tender file.</summary>
        public string getRegions()
        {
            var host = ServiceManager.GBAService.Region;
            return JsonHelper.SerializeObject(ServiceManager.DicRegions.Values
                .Where(p => string.IsNullOrEmpty(host) || p.专业标识.StartsWith(host, StringComparison.Ordinal))
                .Select(p => new { id = p.专业标识, ext = p.扩展名.招标文件 ?? "" }));
        }

        /// <summary>The user picks a tender file of the region: its path, "" when cancelled.</summary>
        public string selectTenderFile(string region)
        {
            GRegion r;
            var ext = ServiceManager.DicRegions.TryGetValue(region ?? "", out r) && !string.IsNullOrEmpty(r.扩展名.招标文件) ? r.扩展名.招标文件 : ".*";
            return SelectFile(string.Format("招标文件(*{0})|*{0}", ext));
        }

        /// <summary>The user picks an earlier project whose data the new one takes (041's history picker's filter): its path, "" when cancelled.</summary>
        public string selectHisSolution()
        {
            return SelectFile("WELDANIA8工程|*.GTB8");
        }

        private static string SelectFile(string filter)
        {
            return GApplication.Invoke(() =>
            {
                var dialog = new Microsoft.Win32.OpenFileDialog { Filter = filter };
                return dialog.ShowDialog() == true ? dialog.FileName : "";
            });
        }

        /// <summary>Opens the project into the workbench, as the program does with a project file it is started with.</summary>
        public bool openSolution(string file)
        {
            return Run(() =>
            {
                if (!File.Exists(file)) throw new Exception(string.Format("工程文件[{0}]不存在", file));
                ServiceManager.WorkBenchService.OpenSlnOnStartup(file);
                return true;
            }, "正在载入文件");
        }

        /// <summary>
        /// Makes the project <paramref name="file"/> of the region from the tender file for the bidder, taking the data of the
        /// earlier project <paramref name="hisfile"/> when one is given, and shows it in the workbench.
        /// </summary>
        public bool newSolution(string region, string zbfile, string bidder, string file, string hisfile)
        {
            return Run(() =>
            {
                GRegion r;
                if (!ServiceManager.DicRegions.TryGetValue(region ?? "", out r)) throw new Exception("请选择地区");
                if (!File.Exists(zbfile)) throw new Exception("请选择招标文件");
                if (string.IsNullOrWhiteSpace(bidder)) throw new Exception("请填写投标人");
                if (string.IsNullOrWhiteSpace(file)) throw new Exception("请填写工程文件位置");
                if (!string.IsNullOrEmpty(hisfile)) CheckHisSolution(hisfile, file, r);
                if (File.Exists(file) && !GMessageHelper.Question(string.Format("工程文件[{0}]已存在，确定覆盖吗？", file))) return false;
                ServiceManager.WorkBenchService.NewSlnOnStartup(file, r, zbfile, bidder.Trim(), hisfile);
                return true;
            }, "正在新建工程");
        }

        /// <summary>
        /// Refuses an earlier project as 041's history picker (jsSelectHisSolutionForNewSolution) does: the new project's
        /// own file, a file that is not a project, a project of a region whose structure the new one's does not reuse.
        /// </summary>
        private static void CheckHisSolution(string hisfile, string file, GRegion region)
        {
            if (string.Equals(Path.GetFullPath(hisfile), Path.GetFullPath(file), StringComparison.OrdinalIgnoreCase))
                throw new Exception("不能选择新工程文件做历史文件！");
            Project project;
            try
            {
                project = (Project)ZipHelper.ReadCommentBytes(hisfile) ?? throw new InvalidDataException();
            }
            catch
            {
                throw new Exception("历史文件无法识别，请重新选择！");
            }
            if (project.专业标识 != region.专业标识 && !region.复用标识集.Contains(project.专业标识))
                throw new Exception("因地区项目类型不同，结构差异大，不能复用");
        }

        /// <summary>Runs the work under the progress bar: its answer, false (the user told why) when it fails.</summary>
        private static bool Run(Func<bool> work, string message)
        {
            try
            {
                bool done = false;
                G7ProgressBarTasker.Start(pbar =>
                {
                    pbar.SetPercent(5, message);
                    done = work();
                }, "Solution", false, 0);
                return done;
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow(ex);
                return false;
            }
        }
    }

    public static partial class ServiceManager
    {
        public static Geb8JsAdapter g7JsAdapter { get; } = new Geb8JsAdapter();
    }

    /// <summary>Base of a bidder module's business adapter (its members are called by the pages' scripts).</summary>
    public abstract class JsBusinessBaseAdapter
    {
    }

    /// <summary>
    /// The user centre (accounts, membership, payment). Its addresses come from SYSTEM_INI (UserSystem_Platform: the
    /// web pages, UserSystem_Interface: the service, UserSystem_OncePayInterface: the single-payment page), by default
    /// a service on this machine. The signed-in user's token and user info (JSON) are kept in USER_SYSTEM_INI (Token,
    /// UserInfo) by the login; without them nobody is signed in. Membership is asked of the service
    /// (POST &lt;interface&gt;/member/vipStatus with the token, answer {"majVip":bool,"personVip":bool}); no answer means
    /// not a member.
    /// </summary>
    public class UserCenter
    {
        public string getUserSystem_Platform()
        {
            return IniHelper.Get(ServiceManager.SYSTEM_INI, "UserSystem_Platform", "http://127.0.0.1:18080/");
        }

        public string getUserSystem_Interface()
        {
            return IniHelper.Get(ServiceManager.SYSTEM_INI, "UserSystem_Interface", "http://127.0.0.1:18080/api");
        }

        public string getUserSystem_OncePayInterface()
        {
            return IniHelper.Get(ServiceManager.SYSTEM_INI, "UserSystem_OncePayInterface", "http://127.0.0.1:18080/oncePay");
        }

        public string getToken()
        {
            return IniHelper.Get(ServiceManager.USER_SYSTEM_INI, "Token", "");
        }

        public string getUserInfo()
        {
            return IniHelper.Get(ServiceManager.USER_SYSTEM_INI, "UserInfo", "");
        }

        public string getUserPhone()
        {
            var info = getUserInfo();
            if (string.IsNullOrEmpty(info)) return "";
            return (string)Newtonsoft.Json.Linq.JObject.Parse(info)["mobilePhone"] ?? "";
        }

        public bool Check_IsMajVIP()
        {
            return VipStatus("majVip");
        }

        public bool Check_IsPersonVIP()
        {
            return VipStatus("personVip");
        }

        private bool VipStatus(string kind)
        {
            var token = getToken();
            if (string.IsNullOrEmpty(token)) return false;
            try
            {
                using (var client = new System.Net.WebClient { Encoding = System.Text.Encoding.UTF8 })
                {
                    client.Headers[System.Net.HttpRequestHeader.ContentType] = "application/json";
                    client.Headers[System.Net.HttpRequestHeader.Authorization] = token;
                    var answer = client.UploadString(getUserSystem_Interface().TrimEnd('/') + "/member/vipStatus", "{}");
                    return (bool?)Newtonsoft.Json.Linq.JObject.Parse(answer)[kind] ?? false;
                }
            }
            catch (Exception ex)
            {
                ServiceManager.LogError("查询会员状态失败", ex);
                return false;
            }
        }
    }

    /// <summary>The dialog window a page is shown in; the page closes it with OK or Cancel.</summary>
    /// <summary>The signed-in user as the user centre returns it (UserCenter.getUserInfo JSON).</summary>
    public class UserInfo
    {
        public string userId { get; set; }
        public string userName { get; set; }
        public string tenantId { get; set; }
    }

    public class JsWindow
    {
        public Window BindWindow { get { return (Window)bindWindow; } set { bindWindow = value; } }
        object bindWindow;

        public void closeFromOK()
        {
            Close(true);
        }

        public void closeFromCancel()
        {
            Close(false);
        }

        private void Close(bool ok)
        {
            var window = BindWindow;
            if (window == null) return;
            GApplication.Invoke(() =>
            {
                try { window.DialogResult = ok; }
                catch (InvalidOperationException) { }
                window.Close();
            });
        }
    }
}
