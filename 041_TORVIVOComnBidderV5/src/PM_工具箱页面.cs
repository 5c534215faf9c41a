/*
 * Drives a toolbox page with three fixed groups, the tools of the selected group, and one embedded
 * browser that shows the selected tool's web page. Choosing a group through GroupCommand rebuilds
 * Tools and opens its first tool. Choosing a tool through ToolCommand marks it selected and opens
 * its ToolUrl. Both paths go through OpenUrl, which resets the browser's status and shows the
 * browser after a short delay, while the PageLoaded handler set up in the constructor switches
 * between the browser and the offline view by HTTP status. Selection is kept by comparing Header
 * strings, so headers act as keys.
 */
using TORVIVO.Framework;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;

namespace TORVIVO.ComnBidderV5
{
    public class PM_工具箱页面 : WpfPageModel
    {
        /// <summary>
        /// 组列表
        /// </summary>
        public ObservableCollection<ToolItem> Groups { get { return groups; } set { if (object.Equals(this.groups, value)) return; this.groups = value; this.RaisePropertyChanged("Groups"); } }
        /// <summary>
        /// The constructor fills this with three entries. Each group choice rewrites its items'
        /// IsSelected flags.
        /// </summary>
        ObservableCollection<ToolItem> groups = new ObservableCollection<ToolItem>();

        /// <summary>
        /// 工具列表
        /// </summary>
        public ObservableCollection<ToolItem> Tools { get { return tools; } set { if (object.Equals(this.tools, value)) return; this.tools = value; this.RaisePropertyChanged("Tools"); } }
        /// <summary>
        /// Changed in place with Clear and Add rather than by assigning a new collection, so the
        /// Tools setter and its change event are not used when a group changes.
        /// </summary>
        ObservableCollection<ToolItem> tools = new ObservableCollection<ToolItem>();

        /// <summary>
        /// PageLoaded sets BrowserVisibile and OfflineVisibile opposite to each other. OpenUrl
        /// clears OfflineVisibile but sets BrowserVisibile only later, so both can be false while a
        /// page is loading.
        /// </summary>
        public bool BrowserVisibile { get { return browserVisibile; } set { if (this.browserVisibile == value) return; this.browserVisibile = value; this.RaisePropertyChanged("BrowserVisibile"); } }
        bool browserVisibile = false;
        public bool OfflineVisibile { get { return offlineVisibile; } set { if (this.offlineVisibile == value) return; this.offlineVisibile = value; this.RaisePropertyChanged("OfflineVisibile"); } }
        bool offlineVisibile = false;

        /// <summary>
        /// 组命令
        /// </summary>
        public RelayCommand GroupCommand { get { return groupCommand; } set { if (object.Equals(this.groupCommand, value)) return; this.groupCommand = value; this.RaisePropertyChanged("GroupCommand"); } }
        RelayCommand groupCommand;
        /// <summary>
        /// 工具命令
        /// </summary>
        public RelayCommand ToolCommand { get { return toolCommand; } set { if (object.Equals(this.toolCommand, value)) return; this.toolCommand = value; this.RaisePropertyChanged("ToolCommand"); } }
        RelayCommand toolCommand;

        public TORVIVO.Framework.Browser Browser { get { return browser; } private set { if (object.Equals(this.browser, value)) return; this.browser = value; this.RaisePropertyChanged("Browser"); } }
        TORVIVO.Framework.Browser browser;
        /// <summary>
        /// Order matters here: the browser, commands and groups must exist before the last call,
        /// which fills Tools and starts loading the first tool of the first group.
        /// </summary>
        public PM_工具箱页面()
        {
            this.Browser = new TORVIVO.Framework.Browser();
            // After each load, a status of exactly 200 shows the browser and any other status,
            // such as 404 or 500, shows the offline view instead.
            this.Browser.PageLoaded += (sender, e) =>
            {
                BrowserVisibile = this.Browser.HttpStatusCode == 200;
                OfflineVisibile = !(this.Browser.HttpStatusCode == 200);
            };

            GroupCommand = new RelayCommand(GroupCommandHandler);
            ToolCommand = new RelayCommand(ToolCommandHandler);

            // The first group starts selected, and GroupCommandHandler below sets the same flag
            // again by header match.
            Groups.Add(new ToolItem() { Header = "格式转换工具", IsSelected = true });
            Groups.Add(new ToolItem() { Header = "PDF工具" });
            Groups.Add(new ToolItem() { Header = "水印工具" });

            // Groups is not empty at this point, so FirstOrDefault yields the 格式转换工具 group and its
            // eight tools are loaded.
            GroupCommandHandler(Groups.FirstOrDefault());
        }
        /// <summary>
        /// Takes the clicked item as object because RelayCommand passes the command parameter.
        /// Anything that is not a ToolItem, including null, is ignored, and exceptions are logged
        /// and shown through ServiceManager.LogAndShow.
        /// </summary>
        private void GroupCommandHandler(object sender)
        {
            try
            {
                var item = sender as ToolItem;
                if (item == null) return;

                // Every group whose Header equals the clicked one is marked selected, so two
                // groups with the same header would both be marked.
                foreach (var gp in Groups)
                {
                    gp.IsSelected = item.Header == gp.Header;
                }

                // Tools is emptied first so only the chosen group's tools remain. A header
                // matching none of the three branches leaves it empty.
                Tools.Clear();

                if (item.Header == "格式转换工具")
                {
                    // The first tool of each group is added with IsSelected = true, which matches
                    // the page opened by the final OpenUrl call.
                    Tools.Add(new ToolItem()
                    {
                        Header = "PDF转Word",
                        ImgUrl = "/TORVIVO.ComnBidderV5;component/Imgs/tools/PDF转Word.png",
                        IsSelected = true,
                        ToolUrl = "http://ww.saas.yhfile.com:8099/tools/embed/1642772474682646529.html?from=YOUR_APP_ID&op=help.0,ydisk.0,share.0,dltext.%E4%BF%9D%E5%AD%98,home.0,tui.0,read.0,dltype.1",
                    });

                    Tools.Add(new ToolItem()
                    {
                        Header = "PDF转Excel",
                        ImgUrl = "/TORVIVO.ComnBidderV5;component/Imgs/tools/PDF转Excel.png",
                        ToolUrl = "http://ww.saas.yhfile.com:8099/tools/embed/1656177976843509761.html?from=YOUR_APP_ID&op=help.0,ydisk.0,share.0,dltext.%E4%BF%9D%E5%AD%98,home.0,tui.0,read.0,dltype.1",
                    });

                    Tools.Add(new ToolItem()
                    {
                        Header = "PDF转图片",
                        ImgUrl = "/TORVIVO.ComnBidderV5;component/Imgs/tools/PDF转图片.png",
                        ToolUrl = "http://ww.saas.yhfile.com:8099/tools/embed/1656178867730456577.html?from=YOUR_APP_ID&op=help.0,ydisk.0,share.0,dltext.%E4%BF%9D%E5%AD%98,home.0,tui.0,read.0,dltype.1",
                    });

                    Tools.Add(new ToolItem()
                    {
                        Header = "Word转PDF",
                        ImgUrl = "/TORVIVO.ComnBidderV5;component/Imgs/tools/Word转PDF.png",
                        ToolUrl = "http://ww.saas.yhfile.com:8099/tools/embed/1642775294332870658.html?from=YOUR_APP_ID&op=help.0,ydisk.0,share.0,dltext.%E4%BF%9D%E5%AD%98,home.0,tui.0,read.0,dltype.1",
                    });

                    Tools.Add(new ToolItem()
                    {
                        Header = "图片转PDF",
                        ImgUrl = "/TORVIVO.ComnBidderV5;component/Imgs/tools/图片转PDF.png",
                        ToolUrl = "http://ww.saas.yhfile.com:8099/tools/embed/1658015235388854274.html?from=YOUR_APP_ID&op=help.0,ydisk.0,share.0,dltext.%E4%BF%9D%E5%AD%98,home.0,tui.0,read.0,dltype.1",
                    });

                    Tools.Add(new ToolItem()
                    {
                        Header = "PDF转OFD",
                        ImgUrl = "/TORVIVO.ComnBidderV5;component/Imgs/tools/PDF转OFD.png",
                        ToolUrl = "http://ww.saas.yhfile.com:8099/tools/embed/1648205311646433281.html?from=YOUR_APP_ID&op=help.0,ydisk.0,share.0,dltext.%E4%BF%9D%E5%AD%98,home.0,tui.0,read.0,dltype.1",
                    });

                    Tools.Add(new ToolItem()
                    {
                        Header = "OFD转PDF",
                        ImgUrl = "/TORVIVO.ComnBidderV5;component/Imgs/tools/OFD转PDF.png",
                        ToolUrl = "http://ww.saas.yhfile.com:8099/tools/embed/1650395209111502849.html?from=YOUR_APP_ID&op=help.0,ydisk.0,share.0,dltext.%E4%BF%9D%E5%AD%98,home.0,tui.0,read.0,dltype.1",
                    });

                    Tools.Add(new ToolItem()
                    {
                        Header = "OFD转图片",
                        ImgUrl = "/TORVIVO.ComnBidderV5;component/Imgs/tools/OFD转图片.png",
                        ToolUrl = "http://ww.saas.yhfile.com:8099/tools/embed/1657922849614712834.html?from=YOUR_APP_ID&op=help.0,ydisk.0,share.0,dltext.%E4%BF%9D%E5%AD%98,home.0,tui.0,read.0,dltype.1",
                    });
                }

                // These are separate if blocks, not else-if, but the three headers differ, so at
                // most one block runs. This group adds two tools.
                if (item.Header == "PDF工具")
                {
                    Tools.Add(new ToolItem()
                    {
                        Header = "PDF排序",
                        ImgUrl = "/TORVIVO.ComnBidderV5;component/Imgs/tools/PDF排序.png",
                        IsSelected = true,
                        ToolUrl = "http://ww.saas.yhfile.com:8099/tools/embed/1658657815663333378.html?from=YOUR_APP_ID&op=help.0,ydisk.0,share.0,dltext.%E4%BF%9D%E5%AD%98,home.0,tui.0,read.0,dltype.1",
                    });

                    Tools.Add(new ToolItem()
                    {
                        Header = "PDF删除页面",
                        ImgUrl = "/TORVIVO.ComnBidderV5;component/Imgs/tools/PDF删除页面.png",
                        ToolUrl = "http://ww.saas.yhfile.com:8099/tools/embed/1658295830677409794.html?from=YOUR_APP_ID&op=help.0,ydisk.0,share.0,dltext.%E4%BF%9D%E5%AD%98,home.0,tui.0,read.0,dltype.1",
                    });
                }

                // This group adds three tools.
                if (item.Header == "水印工具")
                {
                    Tools.Add(new ToolItem()
                    {
                        Header = "PDF加水印",
                        ImgUrl = "/TORVIVO.ComnBidderV5;component/Imgs/tools/PDF加水印.png",
                        IsSelected = true,
                        ToolUrl = "http://ww.saas.yhfile.com:8099/tools/embed/1646769813906849793.html?from=YOUR_APP_ID&op=help.0,ydisk.0,share.0,dltext.%E4%BF%9D%E5%AD%98,home.0,tui.0,read.0,dltype.1",
                    });

                    Tools.Add(new ToolItem()
                    {
                        Header = "PDF删水印",
                        ImgUrl = "/TORVIVO.ComnBidderV5;component/Imgs/tools/PDF删水印.png",
                        ToolUrl = "http://ww.saas.yhfile.com:8099/tools/embed/1646770161732091906.html?from=YOUR_APP_ID&op=help.0,ydisk.0,share.0,dltext.%E4%BF%9D%E5%AD%98,home.0,tui.0,read.0,dltype.1",
                    });

                    Tools.Add(new ToolItem()
                    {
                        Header = "图片加水印",
                        ImgUrl = "/TORVIVO.ComnBidderV5;component/Imgs/tools/图片加水印.png",
                        ToolUrl = "http://ww.saas.yhfile.com:8099/tools/embed/1658354957000757250.html?from=YOUR_APP_ID&op=help.0,ydisk.0,share.0,dltext.%E4%BF%9D%E5%AD%98,home.0,tui.0,read.0,dltype.1",
                    });
                }

                // Opens the first tool of the rebuilt list. For example, the first group opens the
                // PDF转Word entry's ToolUrl.
                OpenUrl(Tools.FirstOrDefault().ToolUrl);
            }
            catch (Exception oe)
            {
                ServiceManager.LogAndShow(oe);
            }
        }
        /// <summary>
        /// Follows the same pattern as GroupCommandHandler, but it only reselects within Tools and
        /// opens the item's ToolUrl, and Tools itself is not rebuilt.
        /// </summary>
        private void ToolCommandHandler(object sender)
        {
            try
            {
                var item = sender as ToolItem;
                if (item == null) return;

                // Selection is by Header equality, the same rule as for groups.
                foreach (var gp in Tools)
                {
                    gp.IsSelected = item.Header == gp.Header;
                }

                OpenUrl(item.ToolUrl);
            }
            catch (Exception oe)
            {
                ServiceManager.LogAndShow(oe);
            }
        }

        /// <summary>
        /// Public, so a URL can be opened directly as well as through the handlers. It resets the
        /// visibility state before loading, so an earlier failed page does not keep the offline
        /// view up.
        /// </summary>
        public void OpenUrl(string url)
        {
            OfflineVisibile = false;
            // Presetting the status to 200 means the delayed check below shows the browser unless
            // PageLoaded reports a different status first.
            Browser.HttpStatusCode = 200;
            Browser.LoadUrl(url);

            //加载图标
            TORVIVO.Framework.GTasker.Run(() =>
            {
                // Waits 200 ms after LoadUrl before deciding whether the browser is shown.
                Thread.Sleep(200);
                // The property is set through GApplication.Invoke at Background dispatcher
                // priority. It reads the status at that moment, so a non-200 result reported
                // within the wait keeps the browser hidden.
                GApplication.Invoke(() => BrowserVisibile = this.Browser.HttpStatusCode == 200, System.Windows.Threading.DispatcherPriority.Background);

            }, true);
        }

        /// <summary>
        /// Loads the local empty page in place of the last tool page, then hides the browser.
        /// OfflineVisibile is not touched here, although PageLoaded may set both flags when the
        /// empty page finishes.
        /// </summary>
        public void CloseBrowser()
        {
            Browser.LoadUrl(TORVIVO.Framework.LocalWeb.ResourcePath("Resource/empty.html"));
            BrowserVisibile = false;
        }

        /// <summary>
        /// This page always reports zero errors.
        /// </summary>
        public override int SumErrorCount()
        {
            return 0;
        }
    }

    /// <summary>
    /// One entry type serves both groups and tools. Groups use only Header and IsSelected, while
    /// tools also fill ImgUrl and ToolUrl.
    /// </summary>
    public class ToolItem : TORVIVO.Framework.NotifyModel
    {
        /// <summary>
        /// 标题
        /// </summary>
        public string Header { get { return header; } set { if (string.Equals(this.header, value)) return; this.header = value; this.RaisePropertyChanged("Header"); } }
        string header;

        /// <summary>
        /// A pack URI of an image inside the TORVIVO.ComnBidderV5 assembly, as set on the tool
        /// entries above.
        /// </summary>
        public string ImgUrl { get { return imgUrl; } set { if (string.Equals(this.imgUrl, value)) return; this.imgUrl = value; this.RaisePropertyChanged("ImgUrl"); } }
        string imgUrl;

        /// <summary>
        /// The web page loaded into the browser when this tool is chosen. It is left unset on group
        /// entries.
        /// </summary>
        public string ToolUrl { get { return toolUrl; } set { if (string.Equals(this.toolUrl, value)) return; this.toolUrl = value; this.RaisePropertyChanged("ToolUrl"); } }
        string toolUrl;

        /// <summary>
        /// 是否选中
        /// </summary>
        public bool IsSelected { get { return isSelected; } set { if (this.isSelected == value) return; this.isSelected = value; this.RaisePropertyChanged("IsSelected"); } }
        /// <summary>
        /// This is a bound selection flag. The handlers set it on every item by header match, so
        /// setting one item true does not clear the others by itself.
        /// </summary>
        bool isSelected;
    }
}
