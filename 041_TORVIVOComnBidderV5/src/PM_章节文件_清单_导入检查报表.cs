/*
 * Drives one bill-of-quantities chapter page, switching between an import page, a check page and a
 * report page that are shown either in a shared HTML browser or in a shared PDF viewer. The
 * constructor points the node at its PDF and source files, builds the commands and, on first use,
 * creates the HTML browser and its script bridge in static fields that every instance reuses. Each
 * page handler writes the current data model to data.json, picks a page, loads it and publishes
 * the view through Document or Document2. A data-change event later re-runs the handler for
 * whichever page the most recently built instance shows. Importing a PDF runs on a progress task,
 * stores the file on the node and then opens the report page.
 */
using TORVIVO.Framework;
using System;
using System.IO;
using System.Text;
using WForms = System.Windows.Forms;
using WPF = System.Windows.Controls;
using WPFMedia = System.Windows;
using System.Threading;
using Microsoft.Win32;

namespace TORVIVO.ComnBidderV5
{
    /// <summary>
    /// PM类：
    /// 章节文件——清单——列表——[(导入)、(检查、导入)、(报表)
    /// </summary>
    public class PM_章节文件_清单_导入检查报表 : G7_章节文件
    {
        #region model
        /// <summary>
        /// Which page is shown: the import handler sets 0, the check handler 1 and the report
        /// handler 2. The shared refresh handler reads it to decide which page to reload.
        /// </summary>
        private int pageIndex
        {
            get
            {
                return _pageIndex;
            }
            set
            {
                if (_pageIndex == value) return;
                _pageIndex = value;
                RaisePropertyChanged("pageIndex");
            }
        }
        /// <summary>
        /// 页面 Title
        /// </summary>
        public String Title
        {
            get
            {
                return this._Title;
            }
            set
            {
                if (String.Equals(this._Title, value, StringComparison.Ordinal))
                {
                    return;
                }
                this._Title = value;
                RaisePropertyChanged("Title");
            }
        }

        /// <summary>
        /// 对应的数据库路径
        /// </summary>
        public String TBDBPath
        {
            get
            {
                return this._TBDBPath;
            }
            set
            {
                if (String.Equals(this._TBDBPath, value, StringComparison.Ordinal))
                {
                    return;
                }
                this._TBDBPath = value;
                RaisePropertyChanged("TBDBPath");
            }
        }

        /// <summary>
        /// 节点
        /// </summary>
        public 清单节点 Node
        {
            get
            {
                return this._Node;
            }
            set
            {
                if (object.Equals(this._Node, value))
                {
                    return;
                }
                this._Node = value;
                RaisePropertyChanged("Node");
            }
        }

        /// <summary>
        /// 视图1
        /// </summary>
        public WForms.UserControl Document
        {
            get
            {
                return this._Document;
            }
            set
            {
                if (object.Equals(this._Document, value))
                {
                    return;
                }
                this._Document = value;
                RaisePropertyChanged("Document");
            }
        }
        /// <summary>
        /// 视图2
        /// </summary>
        public WPF.UserControl Document2
        {
            get
            {
                return this._Document2;
            }
            set
            {
                if (object.Equals(this._Document2, value))
                {
                    return;
                }
                this._Document2 = value;
                RaisePropertyChanged("Document2");
            }
        }



        #region 界面控件属性

        /// <summary>
        /// Bound enable flag for the delete button. Refreshstatus sets it, like the two flags
        /// below, from whether the node has its source file.
        /// </summary>
        public bool 删除清单按钮是否可用
        {
            get
            {
                return this._删除清单按钮是否可用;
            }
            set
            {
                if (this._删除清单按钮是否可用 == value) return;
                this._删除清单按钮是否可用 = value;
                this.RaisePropertyChanged("删除清单按钮是否可用");
            }
        }
        public bool 清单检查报告按钮是否可用
        {
            get
            {
                return this._清单检查报告按钮是否可用;
            }
            set
            {
                if (this._清单检查报告按钮是否可用 == value) return;
                this._清单检查报告按钮是否可用 = value;
                this.RaisePropertyChanged("清单检查报告按钮是否可用");
            }
        }
        public bool 清单报表按钮是否可用
        {
            get
            {
                return this._清单报表按钮是否可用;
            }
            set
            {
                if (this._清单报表按钮是否可用 == value) return;
                this._清单报表按钮是否可用 = value;
                this.RaisePropertyChanged("清单报表按钮是否可用");
            }
        }

        #region 按钮命令
        /// <summary>
        /// 删除file
        /// </summary>
        public RelayCommand DeleteCommand
        {
            get
            {
                return this._DeleteCommand;
            }
            set
            {
                if (object.Equals(this._DeleteCommand, value))
                {
                    return;
                }
                this._DeleteCommand = value;
                RaisePropertyChanged("DeleteCommand");
            }
        }
        /// <summary>
        /// 导入
        /// </summary>
        public RelayCommand ImportCommand
        {
            get
            {
                return this._ImportCommand;
            }
            set
            {
                if (object.Equals(this._ImportCommand, value))
                {
                    return;
                }
                this._ImportCommand = value;
                RaisePropertyChanged("ImportCommand");
            }
        }
        /// <summary>
        /// 检查
        /// </summary>
        public RelayCommand CheckCommand
        {
            get
            {
                return this._CheckCommand;
            }
            set
            {
                if (object.Equals(this._CheckCommand, value))
                {
                    return;
                }
                this._CheckCommand = value;
                RaisePropertyChanged("CheckCommand");
            }
        }
        /// <summary>
        /// 报表
        /// </summary>
        public RelayCommand ReportCommand
        {
            get
            {
                return this._ReportCommand;
            }
            set
            {
                if (object.Equals(this._ReportCommand, value))
                {
                    return;
                }
                this._ReportCommand = value;
                RaisePropertyChanged("ReportCommand");
            }
        }
        /// <summary>
        /// True unless the stored report type is "ImportPDF" in any letter case. The constructor
        /// sets it once.
        /// </summary>
        public bool IsReport 
        {
            get
            {
                return this._IsReport;
            }
            set
            {
                if (this._IsReport == value) return;
                this._IsReport = value;
                this.RaisePropertyChanged("IsReport");
            }
        }

        /// <summary>
        /// Bound to ImportPDFCommandHandler, which opens the report page at once if a PDF is
        /// already mounted and otherwise asks for one to import.
        /// </summary>
        public RelayCommand ImportPDFCommand
        {
            get
            {
                return this._ImportPDFCommand;
            }
            set
            {
                if (object.Equals(this._ImportPDFCommand, value))
                {
                    return;
                }
                this._ImportPDFCommand = value;
                RaisePropertyChanged("ImportPDFCommand");
            }
        }


        /// <summary>
        /// Visibility of the HTML view. The handlers always set it to the opposite of pdf页面是否显示, so
        /// exactly one view shows.
        /// </summary>
        public WPFMedia.Visibility html页面是否显示
        {
            get
            {
                return this._html页面是否显示;
            }
            set
            {
                if (this._html页面是否显示 == value) return;
                this._html页面是否显示 = value;
                this.RaisePropertyChanged("html页面是否显示");
            }
        }

        /// <summary>
        /// Visibility of the PDF view. Only the report handler makes it Visible, and only when the
        /// node already has its PDF.
        /// </summary>
        public WPFMedia.Visibility pdf页面是否显示
        {
            get
            {
                return this._pdf页面是否显示;
            }
            set
            {
                if (this._pdf页面是否显示 == value) return;
                this._pdf页面是否显示 = value;
                this.RaisePropertyChanged("pdf页面是否显示");
            }
        }
        #endregion

        #endregion

        /// <summary>
        /// Starts at 0, the import page, which matches OpenDocument loading the import page first.
        /// </summary>
        private int _pageIndex = 0;
        /// <summary>
        /// 页面 Title
        /// </summary>
        private String _Title;

        /// <summary>
        /// 对应的数据库路径
        /// </summary>
        private String _TBDBPath;

        /// <summary>
        /// 节点
        /// </summary>
        private 清单节点 _Node;

        /// <summary>
        /// 视图
        /// </summary>
        private WForms.UserControl _Document;
        /// <summary>
        /// 视图2
        /// </summary>
        private WPF.UserControl _Document2;

        /// <summary>
        /// Backing fields for the five commands. The constructor assigns each one once, and the
        /// handlers are never replaced afterwards.
        /// </summary>
        private RelayCommand _DeleteCommand;
        private RelayCommand _ImportCommand;
        private RelayCommand _CheckCommand;
        private RelayCommand _ReportCommand;
        private RelayCommand _ImportPDFCommand;

        #region 界面属性赋值
        private bool _删除清单按钮是否可用 = false;
        private bool _清单检查报告按钮是否可用 = false;
        private bool _清单报表按钮是否可用 = false;
        /// <summary>
        /// The defaults match the first state the page shows: report mode on, HTML view visible and
        /// PDF view collapsed.
        /// </summary>
        private bool _IsReport = true;
        private WPFMedia.Visibility _html页面是否显示 = WPFMedia.Visibility.Visible;
        private WPFMedia.Visibility _pdf页面是否显示 = WPFMedia.Visibility.Collapsed;
        /// <summary>
        /// Static, so every instance shares one PDF viewer. Closing it in one place, as the delete
        /// and import paths do, closes it for all of them.
        /// </summary>
        private static PdfBrowser PdfBrowser = new PdfBrowser();
        /// <summary>
        /// Created by the first constructor only; every later page reuses this browser and its
        /// registered "g7" script object.
        /// </summary>
        private static Browser HtmlBrowser = null;
        private static JsTemplateAdapter jsAdapter = null;
        /// <summary>
        /// The instance constructed last. The shared refresh handler acts only on it, so older
        /// instances stop receiving page refreshes once a new one is built.
        /// </summary>
        private static PM_章节文件_清单_导入检查报表 current = null;
        /// <summary>
        /// Guards the static event subscription below, so constructing more instances never stacks
        /// extra refresh handlers on DataBaseModel.PropertyChanged.
        /// </summary>
        private static bool bqFileChangedAttached = false;
        #endregion

        #endregion

        /// <summary>
        /// Must run before any handler, because the handlers use jsAdapter and HtmlBrowser, which
        /// only the first construction creates.
        /// </summary>
        public PM_章节文件_清单_导入检查报表(String title, 清单节点 node)
        {
            // Both file paths are relative and built from the document id. With DocumentID "A1"
            // and Extensions ".xlsx" they become 用户文件\A1.pdf and 用户文件\原始\A1.xlsx, because
            // Extensions is appended exactly as given.
            node.Documents.UserFile = Path.Combine("用户文件", String.Format("{0}.pdf", node.DocumentID));
            node.Documents.UserSourceFile = Path.Combine("用户文件", "原始", String.Format("{0}{1}", node.DocumentID, node.Extensions));

            // Makes this node the current bill node in the shared structure model before any page
            // is built.
            StructureModel<GModel>.Current.清单节点Node = node;

            this.Title = title;
            this.Node = node;
            var bqType = BQItemHelper.ReadBQReportSort();
            // Both strings are lowered before comparing, so "importpdf" or "IMPORTPDF" also turn
            // report mode off.
            this.IsReport = bqType.ToLower() != "ImportPDF".ToLower();
            this.DeleteCommand = new RelayCommand(this.DeleteCommandHandler);
            this.ImportCommand = new RelayCommand(this.ImportCommandHandler2);
            this.CheckCommand = new RelayCommand(this.CheckCommandHandler);
            this.ReportCommand = new RelayCommand(this.ReportCommandHandler2);
            this.ImportPDFCommand = new RelayCommand(this.ImportPDFCommandHandler);
            // Sets the button flags from the files the node has right now, before any page is
            // loaded.
            this.Refreshstatus();

            if (HtmlBrowser == null)
            {
                HtmlBrowser = new Browser();
                var _jsAdapter = new JsTemplateAdapter();
                // The script bridge can ask the shared browser to reload its page data through
                // this callback.
                _jsAdapter.DoReloadActionOnBrowser = () => HtmlBrowser.RefreshPageDatas();
                jsAdapter = _jsAdapter;
                HtmlBrowser.RegisterJsObject("g7", jsAdapter);

                // Subscribed only inside the first-construction branch, so the browser data reload
                // happens once per event. The page-level refresh registered below runs on the same
                // event.
                DataBaseModel.PropertyChanged += (sender, e) =>
                {
                    if (e.PropertyName == "RaiseBQFileChanged")
                        HtmlBrowser.RefreshPageDatas();
                };
            }
            // The refresh handler is added once, like the browser reload above, and acts on the
            // page built last. Dispatcher.Invoke runs the refresh on the UI thread, where the bound
            // properties and browser controls live. Only the import page (0) and the report page
            // (2) reload; the check page keeps what is showing.
            current = this;
            if (!bqFileChangedAttached)
            {
                bqFileChangedAttached = true;
                DataBaseModel.PropertyChanged += (sender, e) =>
                {
                    if (e.PropertyName == "RaiseBQFileChanged")
                    {
                        System.Windows.Application.Current.Dispatcher.Invoke(() =>
                        {
                            var pm = current;
                            if (pm == null) return;
                            pm.Refreshstatus();
                            if (pm.pageIndex == 0)//只有 当前在 清单导入页 才刷新界面
                                pm.ImportCommandHandler(null);
                            if (pm.pageIndex == 2)//只有 当前在 清单报表页 才刷新界面
                                pm.ReportCommandHandler(null);
                        });
                    }
                };
            }
        }

        #region 按钮状态根据数据刷新
        /// <summary>
        /// Decides from the source file (the original upload) only. Every button flag and the
        /// choice of import page follow this value.
        /// </summary>
        private bool HasBQItemFile()
        {
            return Node.HasUserSourceFile;
        }
        /// <summary>
        /// Reports whether the node has its PDF user file. The report page uses it to choose the
        /// PDF viewer over the HTML transform page.
        /// </summary>
        private bool HasBQItemPdfFile()
        {
            return Node.HasUserFile;
        }
        /// <summary>
        /// All three buttons follow the source file alone. A PDF without its source file leaves
        /// delete, check report and report disabled.
        /// </summary>
        private void Refreshstatus()
        {
            this.删除清单按钮是否可用 = HasBQItemFile();
            this.清单检查报告按钮是否可用 = HasBQItemFile();
            this.清单报表按钮是否可用 = HasBQItemFile();
        }
        #endregion

        #region 导航条的按钮命令对应的执行命令
        /// <summary>
        /// Runs only after the user confirms. It resets both check results to an empty time and
        /// status "0", closes the viewer, deletes the bill PDF and source, and then deletes the
        /// PDFs of every PDF node and cover node in 编制清单.
        /// </summary>
        void DeleteCommandHandler(object sender)
        {
            String message = String.Format("删除后将清空所有清单文件（含封面、总说明文件），确定要删除吗？");
            bool confirm = GMessageHelper.Question(message);
            if (confirm)
            {
                // Stops any running check before its state is cleared and its files removed.
                BQItemHelper.stopCheck2();
                DataModel<DModel>.Current.符合性检查时间 = "";
                DataModel<DModel>.Current.符合性检查状态 = "0";
                DataModel<DModel>.Current.计算错误检查时间 = "";
                DataModel<DModel>.Current.计算错误检查状态 = "0";

                // Closes the viewer and waits 100 ms before deleting, so the PDF it may be showing
                // is released first.
                PdfBrowser.Close();
                Thread.Sleep(100);
                GFileHelper.FileDelete(Node.UserFilePath(), 5);
                GFileHelper.FileDelete(Node.UserSourceFilePath(), 5);
                
                foreach (var item in StructureModel<GModel>.Current.编制清单)
                {
                    if (item.FileSegment is PDF节点)
                        GFileHelper.FileDelete((item.FileSegment as PDF节点).UserFilePath(), 5);
                    if (item.FileSegment is 清单封面节点)
                    {
                        GFileHelper.FileDelete((item.FileSegment as 清单封面节点).TemplateFilePath() + ".pdf", 5);
                        // Clears the imported-cover flag inside the loop. ClearFMData, called
                        // next, deletes the generated cover PDF only when this flag is false, so
                        // this order is needed.
                        DataModel<DModel>.Current.清单封面已导入 = false;
                    }
                }

                // If 编制清单 has no cover node, the flag keeps its earlier value and ClearFMData may
                // leave the generated cover PDF in place.
                ClearFMData();
                Refreshstatus();
                GCache.RaiseFileChanged();
                // Ends on the import page. Because the source file is gone, that handler picks
                // listImport.html.
                ImportCommandHandler(null);
                ServiceManager.DaldarenLogFrameworkAction(FnSort.清单_导入_页面_删除, null);
            }
        }
        /// <summary>
        /// Removes the generated cover PDF under 投标清单 when no cover has been imported, then clears
        /// the files of each cover node. Any failure is thrown again with a "清空清单封面数据失败：" prefix on
        /// its message.
        /// </summary>
        void ClearFMData()
        {
            try
            {
                string pngPath = Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "投标清单", "封面.html.pdf");
                if (!DataModel<DModel>.Current.清单封面已导入 && File.Exists(pngPath)) GFileHelper.FileDelete(pngPath, 5);
                foreach (var item in StructureModel<GModel>.Current.编制清单)
                {
                    if (item.FileSegment is 清单封面节点)
                    {
                        清单封面节点 bqCoverPageSegment = (item.FileSegment as 清单封面节点);
                        bqCoverPageSegment.ClearAndDeleteUserFileUserSourceFile();
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception("清空清单封面数据失败：" + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Also used for refresh and after delete, which is why it carries no logging. The logged
        /// entry point is ImportCommandHandler2.
        /// </summary>
        void ImportCommandHandler(object sender)
        {
            BQItemHelper.stopCheck2();
            this.pageIndex = 0;
            this.html页面是否显示 = WPFMedia.Visibility.Visible;
            this.pdf页面是否显示 = WPFMedia.Visibility.Collapsed;
            var dataJsonPath = Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "Resource", "data", "data.json");
            // The whole current data model is written as UTF-8 JSON before the page loads, so the
            // file is in place when the page opens. The check page and the HTML report page do the
            // same.
            GFileHelper.FileWrite(dataJsonPath, JsonHelper.SerializeObject(DataModel<DModel>.Current), Encoding.UTF8, 5);

            var url = LocalWeb.ResourcePath("Resource/listImport.html");
            // Once a source file exists, the import step shows the bid-list check page in place of
            // the upload page.
            if (HasBQItemFile())
                url = LocalWeb.ResourcePath("Resource/listCheck_bidList.html");

            // If the page model for the URL is not an HtmlStandardPageModel, PModel becomes null
            // and InitPage receives a null page id.
            jsAdapter.PModel = HtmlModels.TryGetPageModel(url) as HtmlStandardPageModel;
            HtmlItemsHelper.InitPage(jsAdapter.PModel?.PageId);

            HtmlBrowser.LoadUrl(url);
            this.Document = HtmlBrowser;
        }
        /// <summary>
        /// Button entry for the import page: it runs the shared import handler and then logs the
        /// page entry.
        /// </summary>
        void ImportCommandHandler2(object sender)
        {
            ImportCommandHandler(sender);
            ServiceManager.DaldarenLogFrameworkAction(FnSort.清单_导入_页面_进入导入, null);
        }
        /// <summary>
        /// Unlike the import and report handlers, this one does not stop a running check. The
        /// refresh handler also skips page 1, so a check in progress keeps its page.
        /// </summary>
        void CheckCommandHandler(object sender)
        {
            ServiceManager.DaldarenLogFrameworkAction(FnSort.清单_导入_页面_检查, null);
            this.pageIndex = 1;
            this.html页面是否显示 = WPFMedia.Visibility.Visible;
            this.pdf页面是否显示 = WPFMedia.Visibility.Collapsed;
            var dataJsonPath = Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "Resource", "data", "data.json");
            GFileHelper.FileWrite(dataJsonPath, JsonHelper.SerializeObject(DataModel<DModel>.Current), Encoding.UTF8, 5);

            var url = LocalWeb.ResourcePath("Resource/listCheck.html");

            jsAdapter.PModel = HtmlModels.TryGetPageModel(url) as HtmlStandardPageModel;
            HtmlItemsHelper.InitPage(jsAdapter.PModel?.PageId);

            HtmlBrowser.LoadUrl(url);
            this.Document = HtmlBrowser;
            // Button flags are refreshed after the check page loads, in case the files changed
            // since the last refresh.
            this.Refreshstatus();
        }
        /// <summary>
        /// Shows the mounted PDF when there is one. Otherwise it falls back to the HTML transform
        /// page, writing data.json the same way the import page does.
        /// </summary>
        void ReportCommandHandler(object sender)
        {
            BQItemHelper.stopCheck2();
            this.pageIndex = 2;

            if (HasBQItemPdfFile())
            {
                this.html页面是否显示 = WPFMedia.Visibility.Collapsed;
                this.pdf页面是否显示 = WPFMedia.Visibility.Visible;
                
                // Opens the bookmark tree two levels deep when the PDF loads.
                PdfBrowser.BookmarkAutoExpandLevel = 2;
                PdfBrowser.LoadFile(Node.UserFilePath(), true);
                this.Document2 = PdfBrowser;
            }
            else
            {
                this.html页面是否显示 = WPFMedia.Visibility.Visible;
                this.pdf页面是否显示 = WPFMedia.Visibility.Collapsed;
                var dataJsonPath = Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "Resource", "data", "data.json");
                GFileHelper.FileWrite(dataJsonPath, JsonHelper.SerializeObject(DataModel<DModel>.Current), Encoding.UTF8, 5);

                var url = LocalWeb.ResourcePath("Resource/listTransform.html");

                jsAdapter.PModel = HtmlModels.TryGetPageModel(url) as HtmlStandardPageModel;
                HtmlItemsHelper.InitPage(jsAdapter.PModel?.PageId);

                HtmlBrowser.LoadUrl(url);
                this.Document = HtmlBrowser;
            }
        }
        /// <summary>
        /// Button entry for the report page: it runs the report handler and then logs the export
        /// action.
        /// </summary>
        void ReportCommandHandler2(object sender)
        {
            ReportCommandHandler(sender);
            ServiceManager.DaldarenLogFrameworkAction(FnSort.清单_导入_页面_导出, null);
        }
        /// <summary>
        /// Errors raised before the progress task starts, such as a missing node or a file that is
        /// too large, reach the outer catch. Errors inside the task are logged and shown by the
        /// inner catch.
        /// </summary>
        void ImportPDFCommandHandler(object sender)
        {
            try
            {
                if (Node == null) throw new Exception("未选中任何节点！");
                // With a PDF already mounted, no file dialog opens; the report page shows the
                // existing file instead.
                if (Node.HasUserFile)
                {
                    ReportCommandHandler(null);
                    return;
                }
                var dialog = new OpenFileDialog()
                {
                    Filter = String.Format("文件|{0}", "*.pdf;"),
                };
                var result = dialog.ShowDialog();
                if (result != true)
                    return;
                var source = dialog.FileName;
                var file = new FileInfo(source);
                // The limit is in megabytes. With a limit of 20, the largest file accepted is 20 ×
                // 1024 × 1024 = 20,971,520 bytes.
                if (file.Length > ServiceManager.Region.导入文件大小限制 * 1024 * 1024)
                {
                    throw new Exception(String.Format("文件大小不能超过{0}M！", ServiceManager.Region.导入文件大小限制));
                }
                G7ProgressBarTasker.Start((pbar) =>
                {
                    try
                    {
                        // Closes the shared viewer on the UI thread before any file is copied or
                        // mounted.
                        GApplication.Invoke(() => CloseDocument());
                        // Each import gets a fresh GUID-named file in the temp data folder, so
                        // repeated imports never reuse a name.
                        var newPath = Path.Combine(ServiceManager.TempDatas, String.Format("{0}.pdf", GuidHelper.GetGuid()));
                        if (GFileHelper.IsPDFName(source))
                        {
                            pbar.SetPercent(25, "正在检查文件");
                            // The checked copy is written beside newPath under a name made of the
                            // source's base name plus a GUID. Only that checked copy, not the
                            // original, is copied to newPath.
                            var tempPDFPath = (Path.GetDirectoryName(newPath) + "\\TempPDF_" + Path.GetFileNameWithoutExtension(source) + GuidHelper.GetGuid() + Path.GetExtension(source));
                            if (!PDFHelper.CheckPdfProtection(source, tempPDFPath))
                                throw new Exception("不是有效的PDF文件或者不支持的编码格式！");
                            pbar.SetPercent(55, "正在存档文件");
                            GFileHelper.FileCopy(tempPDFPath, newPath, 5);
                        }
                        else
                        {
                            throw new Exception(String.Format("不支持的文件类型[{0}]", Path.GetExtension(source)));
                        }
                        pbar.SetPercent(85, "正在存档文件");

                        // Mounts the new PDF on the node. After this, HasBQItemPdfFile decides the
                        // report page shows the PDF viewer.
                        Node.CommitAndMountUserFile(newPath);
                        var bqCoverPNGPath = Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "投标清单", "封面.html.pdf");
                        // When no cover has been imported, any old generated cover PDF is deleted
                        // first. The cover HTML is then rendered again to the same 封面.html.pdf
                        // path just below.
                        if (!DataModel<DModel>.Current.清单封面已导入 && File.Exists(bqCoverPNGPath))
                        {
                            FileDelete(bqCoverPNGPath, 3);
                        }
                        var bqCoverPath = Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "投标清单", "封面.html");
                        if (!DataModel<DModel>.Current.清单封面已导入 && File.Exists(bqCoverPath))
                        {
                            HtmlHelper.SaveHtmlToPDF(bqCoverPath, HtmlModels.TryGetPageModel(bqCoverPath), string.Format("{0}.pdf", bqCoverPath));
                        }
                        // The report page is opened on the UI thread, and the file-changed signal
                        // is raised afterwards.
                        GApplication.Invoke(() => ReportCommandHandler(null));
                        GCache.RaiseFileChanged();
                    }
                    catch (Exception ex)
                    {
                        ServiceManager.LogAndShow(ex, "");
                    }
                }, "Import", false, 0);
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow("导入失败", ex);
            }
        }
        /// <summary>
        /// Each failed attempt decrements times and waits 300 ms before retrying. With the default
        /// of 3, up to four attempts are made, and after the last failure it returns without
        /// throwing. A missing file ends the loop at once.
        /// </summary>
        public static void FileDelete(String source, int times = 3)
        {
            while (true)
            {
                try
                {
                    if (File.Exists(source))
                    {
                        GFileHelper.FileUnLock(source, 5);
                        File.Delete(source);
                    }
                }
                catch (Exception)
                {
                    if (--times < 0)
                        return;
                    Thread.Sleep(300);
                    continue;
                }
                break;
            }
        }
        #endregion
        /// <summary>
        /// Entry point that shows the import page, the same page the refresh handler reloads for
        /// page 0.
        /// </summary>
        public void OpenDocument()
        {
            ImportCommandHandler(null);
        }
        /// <summary>
        /// Closes the shared viewer, which is the same one every instance uses. The import task
        /// calls it on the UI thread before copying files.
        /// </summary>
        public void CloseDocument()
        {
            PdfBrowser.Close();
        }


        /// <summary>
        /// 工程修复的时候，清单的错误数
        /// </summary>
        /// <returns></returns>
        public override int SumErrorCount()
        {
            // Counts one error unless the node has both its source file and its PDF, so a project
            // with only one of the two still reports 1.
            var res = (HasBQItemFile() && HasBQItemPdfFile()) ? 0 : 1;
            return res;
        }
    }
}
