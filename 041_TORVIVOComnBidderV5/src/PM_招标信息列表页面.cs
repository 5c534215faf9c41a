/*
 * Drives the tender file list screen. It builds a flat NavTree of DocumentNode rows from
 * DataModel's 招标文件集 and shows the chosen node in Document. It can also import a 答疑 file or export
 * tender files and bid templates to a folder. InitNavTree rebuilds the rows only when a hash of
 * the file set changes; InitPageLoad then expands the upper levels and opens the first row that
 * has a file. A click goes through NavTreeMenuCommandHandler, which toggles a parent or opens a
 * leaf, then reruns UpdateExpr so BindVisible follows the parents' Expanded flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using TORVIVO.Framework;
using System.Windows.Documents;
using System.Windows.Controls;
using System.Windows;
using System.Diagnostics;
using System.IO;

namespace TORVIVO.ComnBidderV5
{
    public class PM_招标信息列表页面 : WorkBenchBaseModel
    {
        /// <summary>
        /// One flat list in depth-first order, so every child comes after its parent; the nesting
        /// lives in the dotted Catalog strings such as '2.3.1' built by InitNavTree and
        /// AddSonNodes.
        /// </summary>
        ObservableCollection<DocumentNode> _NavTree = new ObservableCollection<DocumentNode>();
        public ObservableCollection<DocumentNode> NavTree
        {
            get { return _NavTree; }
            set
            {
                if (object.Equals(_NavTree, value))
                    return;
                _NavTree = value;
                this.RaisePropertyChanged(nameof(NavTree));
            }
        }

        RelayCommand _BatchImportCommand;
        public RelayCommand BatchImportCommand
        {
            get { return _BatchImportCommand; }
            set
            {
                if (object.Equals(_BatchImportCommand, value))
                    return;
                _BatchImportCommand = value;
                this.RaisePropertyChanged(nameof(BatchImportCommand));
            }
        }

        RelayCommand _NavTreeMenuCommand;
        public RelayCommand NavTreeMenuCommand
        {
            get { return _NavTreeMenuCommand; }
            set
            {
                if (object.Equals(_NavTreeMenuCommand, value))
                    return;
                _NavTreeMenuCommand = value;
                this.RaisePropertyChanged(nameof(NavTreeMenuCommand));
            }
        }
        RelayCommand _SelectAndImportDYFileCommand;
        public RelayCommand SelectAndImportDYFileCommand
        {
            get { return _SelectAndImportDYFileCommand; }
            set
            {
                if (object.Equals(_SelectAndImportDYFileCommand, value))
                    return;
                _SelectAndImportDYFileCommand = value;
                this.RaisePropertyChanged(nameof(SelectAndImportDYFileCommand));
            }
        }

        RelayCommand _ExportZBFilesCommand;
        public RelayCommand ExportZBFilesCommand
        {
            get { return _ExportZBFilesCommand; }
            set
            {
                if (object.Equals(_ExportZBFilesCommand, value))
                    return;
                _ExportZBFilesCommand = value;
                this.RaisePropertyChanged(nameof(ExportZBFilesCommand));
            }
        }

        /// <summary>
        /// The last leaf that was opened; only NavTreeMenuCommandHandler sets it.
        /// </summary>
        DocumentNode _Current;
        public DocumentNode Current
        {
            get { return _Current; }
            set
            {
                if (object.Equals(_Current, value))
                    return;
                _Current = value;
                this.RaisePropertyChanged(nameof(Current));
            }
        }
        /// <summary>
        /// ReferenceEquals skips the change notice when the same control, such as the shared
        /// Browser, is assigned again.
        /// </summary>
        UserControl _Document;
        public UserControl Document
        {
            get { return _Document; }
            set
            {
                if (object.ReferenceEquals(_Document, value))
                    return;
                _Document = value;
                this.RaisePropertyChanged(nameof(Document));
            }
        }

        /// <summary>
        /// Wires the import, export and tree-click commands to their handlers; NavTree stays empty
        /// until InitNavTree runs.
        /// </summary>
        public PM_招标信息列表页面()
        {
            NavTreeMenuCommand = new RelayCommand(NavTreeMenuCommandHandler);
            SelectAndImportDYFileCommand = new RelayCommand(SelectAndImportDYFileCommandHandler);
            ExportZBFilesCommand = new RelayCommand(ExportZBFilesCommandHandler);
        }
        /// <summary>
        /// When ServiceManager.CanUseStatus is false, a frmNavigationDY dialog is shown first, and
        /// the file picker opens afterwards in both cases.
        /// </summary>
        public void SelectAndImportDYFileCommandHandler(object sender)
        {
            if (!ServiceManager.CanUseStatus)
            {
                GApplication.Invoke(() => GMessageHelper.ShowDialogWithBg(new frmNavigationDY()));
            }

            GApplication.Invoke(() =>
            {
                var fileDlg = new Microsoft.Win32.OpenFileDialog();
                // The label and the pattern both use the region's 答疑文件 extension, so only files
                // with that extension are listed.
                fileDlg.Filter = string.Format("文件(*{0})|*{1}", ServiceManager.Region.扩展名.答疑文件, ServiceManager.Region.扩展名.答疑文件);
                if (fileDlg.ShowDialog() != true)
                    return;

                string file = fileDlg.FileName;
                // The import runs under a progress bar task. After ImportAndUpdateDY, the
                // workbench refresh and the solution save are handed to GTasker.Run. The first
                // flow pad is then reopened so the changed sections are shown.
                G7ProgressBarTasker.Start(pbar =>
                {
                    pbar.SetPercent(5, "导入答疑文件");
                    (ServiceManager.RModule as GTBSolutionBase).ImportAndUpdateDY(file);
                    GTasker.Run(() =>
                    {
                        ServiceManager.UpdateWorkBench();
                        ServiceManager.SlnService.SaveSln();
                    }, false);
                    ServiceManager.WorkBenchService.OpenPage(ServiceManager.WorkBenchService.FlowPads[0]);
                    GMessageHelper.Success("答疑导入成功，部分章节内容有调整，请仔细查看并继续编制！");
                    ServiceManager.DaldarenLogFrameworkAction(FnSort.导入答疑);
                }, "Import", true, 0);
            });
        }
        /// <summary>
        /// Exports to a folder the user picks. The finally block logs the outcome every time, even
        /// when either dialog is cancelled. In that case it logs failure, with folder still empty
        /// after the first dialog, or set after the overwrite question.
        /// </summary>
        public void ExportZBFilesCommandHandler(object sender)
        {
            string folder = string.Empty;
            bool success = false;
            try
            {
                var dlg = new Microsoft.Win32.SaveFileDialog();
                dlg.ValidateNames = true;
                dlg.Filter = "GEB导出目录|*.*";
                dlg.Title = "选择保存位置";
                // The default name is 标段名称 made file-safe with spaces, followed by a
                // year-month-day timestamp. The month and day are unpadded, and the time uses
                // full-width colons, because ':' cannot appear in Windows file names.
                dlg.FileName = $"{DataModel<DModel>.Current.标段名称.ToSafeFileName(' ')}-招文及模板-[{DateTime.Now.ToString("yyyy-M-d HH：mm：ss")}]";
                bool? result = dlg.ShowDialog();
                if (result != true)
                    return;
                folder = dlg.FileName;
                if (Directory.Exists(folder))
                {
                    if (!GMessageHelper.Question("该路径已存在相同名称文件夹，确定覆盖吗？"))
                    {
                        return;
                    }
                }

                // After the overwrite is confirmed, the old folder is deleted outright and created
                // again, so earlier contents never mix with this export.
                GFileHelper.DirectoryDelete(folder);
                GFileHelper.DirectoryCreate(folder);

                // The action and its target folder are logged, and 导出文件位置 is stored, before any
                // copying. Both are therefore recorded even if a copy fails.
                var internalDaldarenAction = FnSort.导出招标文件及模板;
                string enumMemberName = internalDaldarenAction.Name();
                var additionals = new Dictionary<string, string>();
                additionals.Add("目标文件夹", folder);
                ServiceManager.LogAction((int)internalDaldarenAction, enumMemberName, additionals);
                DataModel<DModel>.Current.导出文件位置 = folder;

                var workDir = ServiceManager.SlnService.CurrentSln.WorkDir;
                foreach (var item in DataModel<DModel>.Current.招标文件集)
                {
                    switch (item.类型)
                    {
                        case EFileSort.招标附件:
                        case EFileSort.答疑正文:
                        case EFileSort.招标正文:
                            {
                                // Keeps the file name under folder/一级菜单标题/. The subfolder is
                                // '招标文件' when the menu title is '招标文件' and '答疑文件' otherwise. For
                                // example, 路径 'a/b.pdf' under '招标文件' lands at
                                // folder\招标文件\招标文件\b.pdf.
                                GFileHelper.FileCopy(Path.Combine(workDir, item.路径), Path.Combine(folder, item.一级菜单标题, item.一级菜单标题 == "招标文件" ? "招标文件" : "答疑文件", Path.GetFileName(item.路径)));
                            }
                            break;
                        case EFileSort.清单正文:
                        case EFileSort.清单附件:
                            {
                                // List files go to a '工程量清单' subfolder under their menu title; all
                                // other file sorts are not exported.
                                GFileHelper.FileCopy(Path.Combine(workDir, item.路径), Path.Combine(folder, item.一级菜单标题, "工程量清单", Path.GetFileName(item.路径)));
                            }
                            break;
                        default:
                            break;
                    }
                }

                foreach (var item in StructureModel<GModel>.Current.编制文件)
                {
                    if (item.FileSegment == null)
                        continue;
                    if (!(item.FileSegment is PDF节点))
                        continue;
                    var pdfNode = item.FileSegment as PDF节点;
                    // A node without its own template file uses template.docx from ExesRoot. The
                    // target name is DocumentID plus the source extension, so DocumentID 'abc'
                    // with template.docx gives 'abc.docx'.
                    string file = pdfNode.HasTemplateFile() ? pdfNode.TemplateFilePath() : Path.Combine(ServiceManager.ExesRoot, "template.docx");
                    string fileSub = $"{pdfNode.DocumentID}{Path.GetExtension(file)}";
                    // 技术标节点 templates go into a subfolder named by the parent's CalcDocumentID;
                    // other PDF节点 templates go straight into 投标文件模板.
                    if (pdfNode is 技术标节点)
                    {
                        var pNode = StructureModel<GModel>.Current.编制文件.FindParent(item);
                        GFileHelper.FileCopy(file, Path.Combine(folder, "投标文件模板", pNode.CalcDocumentID(), fileSub));
                    }
                    else
                    {
                        GFileHelper.FileCopy(file, Path.Combine(folder, "投标文件模板", fileSub));
                    }
                }

                GMessageHelper.Success("导出成功！");
                // success turns true only after every copy and the success message; the folder is
                // then opened in the shell.
                success = true;
                Process.Start(folder);
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow(ex);
            }
            finally
            {
                var dic = new Dictionary<string, string>();
                // The 标段编号 is encrypted with SecurityHelper.GEBEncryptString before it goes into
                // the log entry.
                dic.Add("标段编号", SecurityHelper.GEBEncryptString(DataModel<DModel>.Current.标段编号));
                dic.Add("导出结果", success ? "成功" : "失败");
                dic.Add("存储位置", folder);
                ServiceManager.DaldarenLogFrameworkAction(FnSort.导出招标文件, dic);
            }
        }
        /// <summary>
        /// sender is the clicked DocumentNode. A node with children only flips Expanded; a leaf
        /// becomes the single selected node and is opened. In both cases UpdateExpr reruns, so rows
        /// under a collapsed parent are hidden, and the workbench is refreshed.
        /// </summary>
        void NavTreeMenuCommandHandler(object sender)
        {
            try
            {
                DocumentNode node = sender as DocumentNode;
                if (node.HasChild)
                {
                    node.Expanded = !node.Expanded;
                }
                else
                {
                    // Clears the previous selection so only one leaf stays highlighted.
                    NavTree.UnSelectedAll();
                    node.IsSelected = true;
                    Current = node;
                    OpenDocument(node);
                }

                UpdateExpr();
                ServiceManager.UpdateWorkBench();
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow(ex);
            }
        }
        /// <summary>
        /// 换一个标段后重新初始化这个列表项
        /// </summary>
        public void InitNavTree()
        {
            // The file set is serialized to XML and hashed with MD5. If the tree already has rows
            // and the stored 招标文件集哈希 matches, the tree is kept, along with its expand and
            // selection state. Otherwise the new hash is stored and the tree is rebuilt.
            var xml = XmlSchemaHelper.XmlSerializer<List<文件项>>(DataModel<DModel>.Current.招标文件集);
            var md5 = MD5Helper.GetMD5FromString(xml);
            if (NavTree.Count > 0 && DataModel<DModel>.Current.招标文件集哈希 == md5)
                return;
            DataModel<DModel>.Current.招标文件集哈希 = md5;
            NavTree.Clear();

            DocumentNode node = null;

            // Top-level numbers count up from 1: '1' is the fixed 基本信息 group with its '1.1' leaf,
            // and each file group takes the next number.
            int cata = 1;

            var firstNode = new DocumentNode(cata++.ToString(), "基本信息")
            {
                HasChild = true
            };
            node = firstNode;
            NavTree.Add(node);

            var baseInfoNode = new DocumentNode($"{firstNode.Catalog}.1", "项目基本信息")
            {
                HasChild = false
            };
            node = baseInfoNode;
            // This HTML节点 makes OpenDocument show PM_招标项目信息页面 for the '1.1' leaf.
            node.FileSegment = new HTML节点()
            {
                DocumentID = GuidHelper.GetGuidN(),
                Template = "newBidInfo.html"
            };
            NavTree.Add(node);

            // Files are sorted newest Order_TimeStamp first and then grouped by Group_GUID.
            // GroupBy keeps the order in which groups first appear, so the group holding the
            // newest file becomes '2'. Each group's title comes from its first item.
            foreach (var m in DataModel<DModel>.Current.招标文件集.OrderByDescending(b => b.Order_TimeStamp).GroupBy(c => c.Group_GUID))
            {
                DocumentNode mainNode = null;

                mainNode = new DocumentNode(cata++.ToString(), m.First().一级菜单标题)
                {
                    HasChild = true
                };
                int sub = 0;
                NavTree.Add(mainNode);
                foreach (var item in m)
                {
                    // Items are numbered '<group>.<n>' from 1, so the third item of group 2 is
                    // '2.3'.
                    var cata1 = string.Format("{0}.{1}", mainNode.Catalog, ++sub);
                    node = new DocumentNode(cata1, $"{item.标题}")
                    {
                        HasChild = item.文件项子项集合.Count > 0
                    };
                    // An item with an empty 路径 gets no FileSegment, so OpenDocument clears the
                    // view and InitPageLoad skips it. Any other path is combined with the
                    // solution's WorkDir into a PDF节点.
                    node.FileSegment = string.IsNullOrEmpty(item.路径) ? null : new PDF节点()
                    {
                        DocumentID = GuidHelper.GetGuidN(),
                        Template = Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, item.路径)
                    };
                    NavTree.Add(node);
                    if (item.文件项子项集合.Count > 0)
                    {
                        AddSonNodes(cata1, item);
                    }
                }
            }
        }
        /// <summary>
        /// Appends descendants right after their parent, one catalog level deeper each time ('2.3'
        /// becomes '2.3.1', '2.3.2', and so on). Their 路径 is used as given in a URL节点, not combined
        /// with WorkDir.
        /// </summary>
        private void AddSonNodes(string mainCatalog, 文件项 mainItem)
        {
            int idx = 0;
            DocumentNode node = null;
            foreach (var subItem in mainItem.文件项子项集合)
            {
                var cata2 = string.Format("{0}.{1}", mainCatalog, ++idx);

                node = new DocumentNode(cata2, $"{subItem.标题}")
                {
                    HasChild = subItem.文件项子项集合.Count > 0
                };
                node.FileSegment = string.IsNullOrEmpty(subItem.路径) ? null : new URL节点()
                {
                    DocumentID = GuidHelper.GetGuidN(),
                    Template = subItem.路径
                };
                NavTree.Add(node);
                if (subItem.文件项子项集合.Count > 0)
                {
                    AddSonNodes(cata2, subItem);
                }
            }
        }

        /// <summary>
        /// Expands every parent whose Level is 1 or less. It then takes the first row in list order
        /// that has a FileSegment, expands all its ancestors, and opens it through the click
        /// handler. If no row has a FileSegment, nothing is opened.
        /// </summary>
        public void InitPageLoad()
        {
            foreach (var item in this.NavTree)
            {
                item.Expanded = item.HasChild && item.Level <= 1;
            }

            foreach (var item in this.NavTree)
            {
                if (item.FileSegment == null)
                    continue;
                foreach (var m in NavTree.FindAllParents(item))
                {
                    m.Expanded = true;
                }
                NavTreeMenuCommandHandler(item);
                break;
            }
        }
        /// <summary>
        /// A single static PdfBrowser is shared by all instances of this page model, and each PDF
        /// load replaces what it shows.
        /// </summary>
        static PdfBrowser Browser = new PdfBrowser();

        public void OpenDocument(DocumentNode node)
        {
            try
            {
                // For a PDF节点, a missing file clears Document. A template ending in '.pdf' in any
                // letter case loads into the shared Browser, and any other existing file gets the
                // attachment page with an export button.
                if (node.FileSegment is PDF节点)
                {
                    if (node.FileSegment == null || !File.Exists(node.FileSegment.Template))
                    {
                        this.Document = null;
                    }
                    else if (node.FileSegment.Template.ToLower().EndsWith(".pdf"))
                    {
                        Browser.LoadFile(node.FileSegment.Template, true);
                        this.Document = Browser;
                    }
                    else
                    {
                        this.Document = ServiceManager.CreatePage(new PM_招标文件其他附件页面(node.FileSegment.Template));
                    }
                }
                else if (node.FileSegment is HTML节点)
                {
                    this.Document = ServiceManager.CreatePage(new PM_招标项目信息页面(node.Title));
                }
                else if (node.FileSegment is URL节点)
                {
                    // A URL节点 first shows 招标文件不支持格式 and tries to open the address in Internet
                    // Explorer. Only if starting it throws is the view replaced with 招标文件在线浏览文件页面.
                    if (string.IsNullOrEmpty(node.FileSegment?.Template))
                    {
                        this.Document = null;
                    }
                    else
                    {
                        this.Document = new 招标文件不支持格式(node.FileSegment?.Template);
                        try
                        {
                            OpenIe(node.FileSegment?.Template);
                        }
                        catch (Exception)
                        {
                            this.Document = new 招标文件在线浏览文件页面(node.FileSegment?.Template);
                        }
                    }
                }
                else
                {
                    Document = null;
                }
            }
            catch (System.Exception ex)
            {
                ServiceManager.LogAndShow("打开失败", ex);
            }
        }
        /// <summary>
        /// Wraps the URL in quotes and turns any '"' inside it into %22, so the argument cannot end
        /// early; a null URL becomes an empty quoted argument. It first starts iexplore.exe by
        /// name, then tries the Program Files and Program Files (x86) copies, and throws if neither
        /// exists.
        /// </summary>
        public static void OpenIe(string url)
        {
            ProcessStartInfo startInfo;
            string arguments = "\"" + (url ?? string.Empty).Replace("\"", "%22") + "\"";

            try
            {
                startInfo = new ProcessStartInfo()
                {
                    FileName = "iexplore.exe",
                    Arguments = arguments,
                    UseShellExecute = false,
                    CreateNoWindow = true,
                    WindowStyle = ProcessWindowStyle.Maximized
                };

                Process.Start(startInfo);
            }
            catch
            {
                try
                {
                    if (File.Exists(@"C:\Program Files\Internet Explorer\iexplore.exe"))
                    {
                        startInfo = new ProcessStartInfo()
                        {
                            FileName = @"C:\Program Files\Internet Explorer\iexplore.exe",
                            Arguments = arguments,
                            UseShellExecute = false,
                            CreateNoWindow = true,
                            WindowStyle = ProcessWindowStyle.Maximized
                        };

                        Process.Start(startInfo);
                    }
                    else if (File.Exists(@"C:\Program Files (x86)\Internet Explorer\iexplore.exe"))
                    {
                        startInfo = new ProcessStartInfo()
                        {
                            FileName = @"C:\Program Files (x86)\Internet Explorer\iexplore.exe",
                            Arguments = arguments,
                            UseShellExecute = false,
                            CreateNoWindow = true,
                            WindowStyle = ProcessWindowStyle.Maximized
                        };

                        Process.Start(startInfo);
                    }
                    else
                    {
                        throw new Exception("系统未安装IE浏览器");
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
        }


        public override int SumErrorCount()
        {
            return 0;
        }

        /// <summary>
        /// Walks NavTree in list order, relying on each parent coming before its children so
        /// parent.BindVisible is already updated. Top-level rows, with no '.', follow IsVisible
        /// alone. A child shows only if its parent is expanded and visible and its own IsVisible is
        /// true, so collapsing '2' also hides '2.3.1'.
        /// </summary>
        public override void UpdateExpr()
        {
            foreach (var item in NavTree)
            {
                item.BindVisible = item.IsVisible;
                if(item.Catalog.Contains("."))
                {
                    var parent = NavTree.FindParent(item);
                    if (parent != null)
                        item.BindVisible = parent.Expanded ? parent.BindVisible && item.IsVisible : false;
                }
            }
        }
    }
}
