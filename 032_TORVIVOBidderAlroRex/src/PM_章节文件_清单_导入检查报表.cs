/*
 * Drives the page for one bill-of-quantities chapter node, switching between a shared HTML browser
 * (import, check and transform pages) and a shared PDF viewer (the report), with pageIndex
 * recording which page is open. The browsers and the JavaScript adapter are static, so the first
 * constructor builds them and every later instance reuses them, while `current` points at the
 * newest instance so a single change handler can refresh it. Delete removes the node's files, the
 * cover files and the check results, then goes back to the import page. Importing a PDF checks and
 * stores the chosen file, rebuilds the cover PDF, then calls itself again, which now opens the
 * report. The XML helpers at the end read a bill file whose root element is JingJiBiao.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Xml;
using TORVIVO.ComnBidderV5;
using TORVIVO.Framework;

namespace TORVIVO.Bidder.AlroRex
{
    public class PM_章节文件_清单_导入检查报表 : G7_章节文件
    {
        /// <summary>
        /// One viewer is shared by every instance; DeleteCommandHandler and CloseDocument close it
        /// before its PDF is deleted or replaced.
        /// </summary>
        static PdfBrowser PdfBrowser = new PdfBrowser();
        /// <summary>
        /// Stays null until the first constructor runs, and that null check is what keeps the
        /// browser, the adapter and their handler from being created twice.
        /// </summary>
        static Browser HtmlBrowser = null;
        /// <summary>
        /// Registered in the browser under the name "g7"; each HTML page load replaces its PModel
        /// with the model for the page being shown.
        /// </summary>
        static JsTemplateAdapter jsAdapter = null;
        /// <summary>
        /// Set to the newest instance at the end of each constructor and read by the change
        /// handler, so only the latest page gets refreshed.
        /// </summary>
        static PM_章节文件_清单_导入检查报表 current = null;
        /// <summary>
        /// Kept separate from the HtmlBrowser null check so the refresh handler is attached at most
        /// once per process.
        /// </summary>
        static bool bqFileChangedAttached = false;

        /// <summary>
        /// Written only by the three page handlers on entry and read through `current` by the
        /// change handler.
        /// </summary>
        [Notify] private int pageIndex = 0;
        [Notify] public string Title { get; set; }
        [Notify] public string TBDBPath { get; set; }
        [Notify] public 清单节点 Node { get; set; }
        [Notify] public System.Windows.Forms.UserControl Document { get; set; }
        [Notify] public System.Windows.Controls.UserControl Document2 { get; set; }
        /// <summary>
        /// All three button flags come from the same check in Refreshstatus, so they are either all
        /// enabled or all disabled.
        /// </summary>
        [Notify] public bool 删除清单按钮是否可用 { get; set; } = false;
        [Notify] public bool 清单检查报告按钮是否可用 { get; set; } = false;
        [Notify] public bool 清单报表按钮是否可用 { get; set; } = false;
        [Notify] public RelayCommand DeleteCommand { get; set; }
        [Notify] public RelayCommand ImportCommand { get; set; }
        [Notify] public RelayCommand CheckCommand { get; set; }
        [Notify] public RelayCommand ReportCommand { get; set; }

        [Notify]
        public bool IsReport { get; set; } = true;

        [Notify]
        public RelayCommand ImportPDFCommand { get; set; }

        [Notify] public Visibility html页面是否显示 { get; set; } = Visibility.Visible;
        [Notify] public Visibility pdf页面是否显示 { get; set; } = Visibility.Collapsed;

        public PM_章节文件_清单_导入检查报表(string title, 清单节点 node)
        {
            // Both paths are relative. For DocumentID "abc" the PDF is 用户文件\abc.pdf, and the
            // source file is 用户文件\原始\abc followed by Extensions, which is appended with no
            // separator.
            node.Documents.UserFile = System.IO.Path.Combine("用户文件", $"{node.DocumentID}.pdf");
            node.Documents.UserSourceFile= System.IO.Path.Combine("用户文件","原始", $"{node.DocumentID}{node.Extensions}");
            TORVIVO.Framework.StructureModel<GModel>.Current.清单节点Node = node;
            this.Title = title;
            this.Node = node;
            string reportsort = BQItemHelper.ReadBQReportSort();
            // The comparison ignores case, so IsReport is false only when the stored sort equals
            // "ImportPDF" in any casing; any other value, including an empty one, leaves it true.
            IsReport = reportsort.ToLower() != "ImportPDF".ToLower();
            DeleteCommand = new RelayCommand(DeleteCommandHandler);
            ImportCommand = new RelayCommand(ImportCommandHandler2);
            CheckCommand = new RelayCommand(CheckCommandHandler);
            ReportCommand = new RelayCommand(ReportCommandHandler2);
            ImportPDFCommand = new RelayCommand(ImportPDFCommandHandler);
            Refreshstatus();
            if (null == HtmlBrowser)
            {
                HtmlBrowser = new Browser();

                // The page can ask for a reload through the adapter, and that reload refreshes the
                // data of the same shared browser.
                jsAdapter = new JsTemplateAdapter { DoReloadActionOnBrowser = () => HtmlBrowser.RefreshPageDatas() };

                HtmlBrowser.RegisterJsObject("g7", jsAdapter);
                // Attached together with the browser, so it runs once per change no matter how
                // many instances exist, and it only refreshes page data without changing the page.
                TORVIVO.Framework.DataBaseModel.PropertyChanged += (sender, e) =>
                {
                    if (e.PropertyName == "RaiseBQFileChanged") HtmlBrowser.RefreshPageDatas();
                };
            }
            current = this;
            // Attached once, like the shared-browser handler above, and applied to the most
            // recently constructed instance. pageIndex picks the page to reload: 0 reloads import,
            // 2 reloads the report, and 1 (check) is left as it is.
            if (!bqFileChangedAttached)
            {
                bqFileChangedAttached = true;
                TORVIVO.Framework.DataBaseModel.PropertyChanged += (sender, e) =>
                {
                    if (e.PropertyName == "RaiseBQFileChanged")
                    {
                        // Invoke runs the refresh on the UI thread and waits for it, because the
                        // handler sets bound properties and loads pages into the browsers.
                        System.Windows.Application.Current.Dispatcher.Invoke(() =>
                        {
                            // Reading `current` once keeps the null check and the calls that
                            // follow on the same instance.
                            var pm = current;
                            if (pm == null) return;
                            pm.Refreshstatus();
                            if (pm.pageIndex == 0) pm.ImportCommandHandler(null);
                            else if (pm.pageIndex == 2) pm.ReportCommandHandler(null);
                        });
                    }
                };
            }
        }

        /// <summary>
        /// Whether the source file exists controls the three buttons and whether the import handler
        /// opens the import page or the check page.
        /// </summary>
        bool HasBQItemFile()
        {
            return Node.HasUserSourceFile;
        }

        /// <summary>
        /// Whether the PDF exists decides if the report shows the PDF viewer or the HTML transform
        /// page.
        /// </summary>
        bool HasBQItemPdfFile()
        {
            return Node.HasUserFile;
        }

        void Refreshstatus()
        {
            删除清单按钮是否可用 = HasBQItemFile();
            清单检查报告按钮是否可用 = HasBQItemFile();
            清单报表按钮是否可用 = HasBQItemFile();
        }

        void DeleteCommandHandler(object sender)
        {
            string message = "删除后将清空所有清单文件（含封面、总说明文件），确定要删除吗？";
            var deleted = GMessageHelper.Question(message);
            if (deleted)
            {
                // Any running check is stopped before the check times and states are cleared, then
                // both checks are reset to state "0" with an empty time.
                BQItemHelper.stopCheck2();
                TORVIVO.Framework.DataModel<DModel>.Current.符合性检查时间 = "";
                TORVIVO.Framework.DataModel<DModel>.Current.符合性检查状态 = "0";
                TORVIVO.Framework.DataModel<DModel>.Current.计算错误检查时间 = "";
                TORVIVO.Framework.DataModel<DModel>.Current.计算错误检查状态 = "0";
                // The shared viewer is closed before the node's PDF is deleted, with a 100 ms
                // pause before the deletion.
                PdfBrowser.Close();
                System.Threading.Thread.Sleep(100);
                Node.UserFilePath().FileDelete();
                Node.UserSourceFilePath().FileDelete();
                // Deletes the user files of PDF and custom nodes and the cover's template PDF
                // across every node in 编制清单, not just this node.
                foreach (DocumentNode node in StructureModel<GModel>.Current.编制清单)
                {
                    if (node.FileSegment is PDF节点) (node.FileSegment as PDF节点).UserFilePath().FileDelete();
                    if (node.FileSegment is 自定义节点) (node.FileSegment as 自定义节点).UserFilePath().FileDelete();
                    if (node.FileSegment is 清单封面节点)
                    {
                        ((node.FileSegment as 清单封面节点).TemplateFilePath() + ".pdf").FileDelete();

                        // Clearing this flag before ClearFMData runs is what lets ClearFMData
                        // delete 投标清单\封面.html.pdf, since that file is only removed while the flag
                        // is false.
                        DataModel<DModel>.Current.清单封面已导入 = false;
                    }
                }
                ClearFMData();
                Refreshstatus();
                GCache.RaiseFileChanged();
                // The source file is gone by now, so this loads listImport.html instead of the
                // check page.
                ImportCommandHandler(null);
                ServiceManager.DaldarenLogFrameworkAction(ActionDefFramework.删除I, null);
            }
        }

        /// <summary>
        /// 清空封面数据
        /// </summary>
        void ClearFMData()
        {
            // Any failure is rethrown as a new exception whose message carries the prefix and the
            // original message text.
            try
            {
                var fmoutPDFName = Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "投标清单", "封面.html.pdf");
                // The generated cover PDF is deleted only while the cover is not flagged as
                // imported.
                if (!DataModel<DModel>.Current.清单封面已导入 && File.Exists(fmoutPDFName))
                    fmoutPDFName.FileDelete();

                foreach (DocumentNode node in StructureModel<GModel>.Current.编制清单)
                {
                    if (node.FileSegment is 清单封面节点)
                    {
                        清单封面节点 cpNode = node.FileSegment as 清单封面节点;
                        cpNode.ClearAndDeleteUserFileUserSourceFile();
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception("清空清单封面数据失败：" + ex.Message.ToString());
            }
        }

        /// <summary>
        /// 清单导入
        /// </summary>
        /// <param name="sender"></param>
        void ImportCommandHandler(object sender)
        {
            // Stops any running check before the page is switched.
            BQItemHelper.stopCheck2();
            pageIndex = 0;
            html页面是否显示 = Visibility.Visible;
            pdf页面是否显示 = Visibility.Collapsed;

            // Every HTML page load first writes the current DModel as JSON to
            // WorkDir\Resource\data\data.json.
            var dababeisha = Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "Resource", "data", "data.json");
            TORVIVO.Framework.GFileHelper.FileWrite(dababeisha, TORVIVO.Framework.JsonHelper.SerializeObject(DataModel<DModel>.Current));
            var path = LocalWeb.ResourcePath("Resource/listImport.html");
            if (HasBQItemFile())
                path = LocalWeb.ResourcePath("Resource/listCheck_bidList.html");
            // If the page model is not an HtmlStandardPageModel, PModel becomes null, which is why
            // the next line reads PageId with ?.
            jsAdapter.PModel = TORVIVO.ComnBidderV5.HtmlModels.TryGetPageModel(path) as HtmlStandardPageModel;
            HtmlItemsHelper.InitPage(jsAdapter.PModel?.PageId);
            HtmlBrowser.LoadUrl(path);
            Document = HtmlBrowser;
        }

        /// <summary>
        /// 清单导入服务点
        /// </summary>
        /// <param name="sender"></param>
        void ImportCommandHandler2(object sender)
        {
            ImportCommandHandler(sender);
            ServiceManager.DaldarenLogFrameworkAction(ActionDefFramework.导入I, null);
        }

        /// <summary>
        /// 检查操作
        /// </summary>
        /// <param name="sender"></param>
        void CheckCommandHandler(object sender)
        {
            // Unlike import and report, which log after the page is shown, the check logs first;
            // it also refreshes the button flags after loading.
            ServiceManager.DaldarenLogFrameworkAction(ActionDefFramework.检查I, null);
            pageIndex = 1;
            html页面是否显示 = Visibility.Visible;
            pdf页面是否显示 = Visibility.Collapsed;

            var dababeisha = Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "Resource", "data", "data.json");
            TORVIVO.Framework.GFileHelper.FileWrite(dababeisha, TORVIVO.Framework.JsonHelper.SerializeObject(DataModel<DModel>.Current));
            var path = LocalWeb.ResourcePath("Resource/listCheck.html");
            jsAdapter.PModel = TORVIVO.ComnBidderV5.HtmlModels.TryGetPageModel(path) as HtmlStandardPageModel;
            HtmlItemsHelper.InitPage(jsAdapter.PModel?.PageId);
            HtmlBrowser.LoadUrl(path);
            Document = HtmlBrowser;
            Refreshstatus();
        }

        /// <summary>
        /// 清单报告查看
        /// </summary>
        /// <param name="sender"></param>
        void ReportCommandHandler(object sender)
        {
            BQItemHelper.stopCheck2();
            pageIndex = 2;
            if (HasBQItemPdfFile())//存在PDF文件
            {
                html页面是否显示 = Visibility.Collapsed;
                pdf页面是否显示 = Visibility.Visible;
                // Shows the PDF's bookmarks expanded two levels deep.
                PdfBrowser.BookmarkAutoExpandLevel = 2;
                PdfBrowser.LoadFile(Node.UserFilePath(), true);
                Document2 = PdfBrowser;
            }
            else
            {
                html页面是否显示 = Visibility.Visible;
                pdf页面是否显示 = Visibility.Collapsed;

                var dababeisha = Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "Resource", "data", "data.json");
                TORVIVO.Framework.GFileHelper.FileWrite(dababeisha, TORVIVO.Framework.JsonHelper.SerializeObject(DataModel<DModel>.Current));
                var path = LocalWeb.ResourcePath("Resource/listTransform.html");
                jsAdapter.PModel = TORVIVO.ComnBidderV5.HtmlModels.TryGetPageModel(path) as HtmlStandardPageModel;
                HtmlItemsHelper.InitPage(jsAdapter.PModel?.PageId);
                HtmlBrowser.LoadUrl(path);
                Document = HtmlBrowser;
            }
        }

        /// <summary>
        /// 报告导出服务点
        /// </summary>
        /// <param name="sender"></param>
        void ReportCommandHandler2(object sender)
        {
            ReportCommandHandler(sender);
            ServiceManager.DaldarenLogFrameworkAction(ActionDefFramework.报告I, null);
        }

        void ImportPDFCommandHandler(object sender)
        {
          
            try
            {
                if (null == Node) throw new Exception("未选中任何节点！");
                // An existing PDF sends the user straight to the report. This is also how the
                // re-entry at the end of the background task finishes, because by then the file is
                // mounted.
                if (Node.HasUserFile)
                {
                    ReportCommandHandler(null);
                    return;
                }
                var d = new Microsoft.Win32.OpenFileDialog();
                // The interpolation produces the filter "文件|*.pdf;", which lists only .pdf files.
                d.Filter = $"文件|{$"*{".pdf"};"}";
                var ret = d.ShowDialog();
                if (ret != true) return;
                var source = d.FileName;
                var fi = new FileInfo(source);
                // The limit is in megabytes. For a limit of 20, any file over 20 × 1024 × 1024 =
                // 20,971,520 bytes is rejected before any work starts.
                if (fi.Length > ServiceManager.Region.导入文件大小限制 * 1024 * 1024)
                {
                    throw new Exception($"文件大小不能超过{ServiceManager.Region.导入文件大小限制}M！");
                }
                // Errors raised inside the task are reported by the inner catch. The outer catch
                // only handles the node check and the size check raised before the task starts.
                G7ProgressBarTasker.Start((pbar) =>
                {
                    try
                    {
                        // The viewer is closed on the UI thread before any file is replaced.
                        GApplication.Invoke(() => CloseDocument());
                        string temp = Path.Combine(ServiceManager.TempDatas, $"{GuidHelper.GetGuid()}.pdf");
                        if (source.IsPDFName())
                        {
                            pbar.SetPercent(25, "正在检查文件");
                            // For source "a.pdf" this becomes the temp folder plus "\TempPDF_a", a
                            // new GUID and ".pdf"; a fresh GUID keeps repeated imports of one name
                            // apart.
                            string TempPdf=Path.GetDirectoryName(temp)+"\\TempPDF_"+Path.GetFileNameWithoutExtension(source)+GuidHelper.GetGuid()+Path.GetExtension(source);
                            // The copy below reads TempPdf, the output path given to the check,
                            // rather than the original source file.
                            if (!PDFHelper.CheckPdfProtection(source, TempPdf)) throw new Exception("不是有效的PDF文件或者不支持的编码格式！");
                            pbar.SetPercent(55, "正在存档文件");
                            GFileHelper.FileCopy(TempPdf, temp);
                        }
                        else
                        {
                            throw new Exception($"不支持的文件类型[{Path.GetExtension(source)}]");
                        }
                        pbar.SetPercent(85, "正在存档文件");
                        // The temp copy under TempDatas becomes the node's user PDF.
                        Node.CommitAndMountUserFile(temp);
                        //保存封面
                        string FMPDF = Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "投标清单", "封面.html.pdf");
                        // If the cover is not imported, a stale cover PDF is removed with the
                        // retrying delete, then rebuilt from 封面.html when that file exists.
                        if (!DataModel<DModel>.Current.清单封面已导入 && File.Exists(FMPDF))
                        {
                            FileDelete(FMPDF);
                        }
                        string fmoutPDFName = Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "投标清单", "封面.html");
                        if (!DataModel<DModel>.Current.清单封面已导入 && File.Exists(fmoutPDFName))
                        {
                            HtmlHelper.SaveHtmlToPDF(fmoutPDFName, HtmlModels.TryGetPageModel(fmoutPDFName), fmoutPDFName + ".pdf");
                        }

                        // Re-entering the handler on the UI thread shows the report, because
                        // HasUserFile is now true.
                        GApplication.Invoke(() => ImportPDFCommandHandler(null));
                        // Raises the file change so other views refresh; the once-attached handler
                        // also runs for this page.
                        GCache.RaiseFileChanged();

                    }
                    catch (Exception ex1)
                    {
                        ServiceManager.LogAndShow(ex1, "");
                    }
                }, "Import");
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow("导入失败", ex);
            }
        }

        /// <summary>
        /// With the default of 3, a locked file is tried up to four times with 300 ms pauses, then
        /// the method returns without throwing. A missing file ends the loop at once.
        /// </summary>
        public static void FileDelete(string source, int times = 3)
        {
            while (true)
            {
                try
                {
                    if (File.Exists(source))
                    {
                        source.FileUnLock();
                        File.Delete(source);
                    }
                }
                catch (Exception)
                {
                    times--;
                    if (times < 0) return;
                    System.Threading.Thread.Sleep(300);
                    continue;
                }
                break;
            }
        }

        /// <summary>
        /// Opening always starts on the import handler, which shows the check page when a source
        /// file already exists.
        /// </summary>
        public void OpenDocument()
        {
            ImportCommandHandler(null);
        }

        public void CloseDocument()
        {
            PdfBrowser.Close();
        }

        #region 自动封面处理        
        /// <summary>
        /// Counts one error unless both the source file and the PDF exist, in which case it counts
        /// none.
        /// </summary>
        public override int SumErrorCount()
        {
            return HasBQItemFile() && HasBQItemPdfFile() ? 0 : 1;
        }

        /// <summary>
        /// 保存Base64为文件
        /// </summary>
        string SaveBQFileBase64(string BQItemFile)
        {
            string b64 = "";
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.Load(BQItemFile);
            XmlNode NodeRoot = xmlDoc.DocumentElement;
            // Only a JingJiBiao root is read. Any other root returns an empty string and leaves
            // every node as it is.
            if (NodeRoot.Name == "JingJiBiao")
            {
                var bqdir = Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "投标清单");
                foreach (XmlNode node in NodeRoot.SelectNodes("Gclqdbb"))
                {
                    // Only Gclqdbb children with Qdlx "T" are used. Qdbmfl "Fm" is written to
                    // 封面.pdf and "Zw" to 工程量清单.pdf.
                    if (node.ReadAttribute("Qdlx") == "T")
                    {
                        if (node.ReadAttribute("Qdbmfl") == "Fm")
                        {
                            if (node != null)
                            {
                                b64 = node.ReadAttribute("QdbbFileBase64");
                                var fm_pdfpath = Path.Combine(bqdir, "封面.pdf");
                                EpointComn.Base64StrToFile(b64, fm_pdfpath);
                                // Takes the first node whose Title contains "封面". If there is
                                // none, or it is not a PDF节点, the file is written but not mounted.
                                var suobiao = TORVIVO.Framework.StructureModel<GModel>.Current.编制清单.FirstOrDefault(p => p.Title.Contains("封面"))?.FileSegment as PDF节点;
                                if (suobiao != null)
                                {
                                    // The node's old files are cleared before the decoded file is
                                    // mounted as both its user file and its source file.
                                    suobiao.ClearAndDeleteUserFileUserSourceFile();//清除
                                    suobiao.CommitAndMountUserFile(fm_pdfpath, fm_pdfpath);
                                }
                            }
                        }
                        if (node.ReadAttribute("Qdbmfl") == "Zw")
                        {
                            if (node != null)
                            {
                                b64 = node.ReadAttribute("QdbbFileBase64");
                                var zwpath = Path.Combine(bqdir, "工程量清单.pdf");
                                EpointComn.Base64StrToFile(b64, zwpath);
                                // Same as the cover branch, but it looks for the first title
                                // containing "清单正文" and expects a 清单节点.
                                var suobiao = TORVIVO.Framework.StructureModel<GModel>.Current.编制清单.FirstOrDefault(p => p.Title.Contains("清单正文"))?.FileSegment as 清单节点;
                                if (suobiao != null)
                                {
                                    suobiao.ClearAndDeleteUserFileUserSourceFile();//清除
                                    suobiao.CommitAndMountUserFile(zwpath, zwpath);
                                }
                            }
                        }
                    }
                }
            }
            // Returns the last base64 value read, trimmed, so with several matching nodes only the
            // final one's text comes back.
            return b64.Trim();
        }

        /// <summary>
        /// 判断清单文件是否包含Base64，只要有一个节点包含，就认为包含
        /// </summary>
        /// <returns></returns>
        bool isContainBQFileBase64(string BQItemFile)
        {
            #region Xml
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.Load(BQItemFile);
            XmlNode NodeRoot = xmlDoc.DocumentElement;
            XmlNode Node = null;
            // True when a JingJiBiao root has at least one direct Gclqdbb child; the child's
            // attributes, including any base64 content, are not read.
            if (NodeRoot.Name == "JingJiBiao") Node = NodeRoot.SelectSingleNode("Gclqdbb");
            return Node == null ? false : true;
            #endregion
        }

        /// <summary>
        /// 获取清单文件的版本号
        /// </summary>
        static string GetBidVer(string BQItemFile)
        {
            string bqver = "";
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.Load(BQItemFile);
            XmlNode NodeRoot = xmlDoc.DocumentElement;
            // The Version attribute is read only from a JingJiBiao root; any other root gives an
            // empty string.
            if (NodeRoot.Name == "JingJiBiao") bqver = NodeRoot.ReadAttribute("Version");
            return bqver.Trim();
        }
        #endregion
    }

}
