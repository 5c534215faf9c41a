/*
 * View model for a document-editing page that shows a navigation tree of DocumentNode items and
 * the editing page of the node the user picks. The tree is the same collection as
 * StructureModel<GModel>.Current.编制文件, so every handler that adds or removes nodes there also
 * changes what the tree shows. NavTreeMenuCommandHandler is the shared path for picking a node: a
 * folder toggles open or closed, and a leaf becomes Current and gets its page built by
 * OpenDocument; the tree's visibility and the workbench are then refreshed. The other commands
 * import files in batch, export template files to a folder, and add, delete or rename "other
 * material" nodes. Adding material converts the chosen file to PDF on a progress task, and the
 * tree is edited on the UI thread through GApplication.Invoke.
 */
using System;
using System.IO;
using System.Linq;
using System.Diagnostics;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;

using Microsoft.Win32;

using TORVIVO.Framework;

using System.Threading;
using MahApps.Metro.Controls.Dialogs;

namespace TORVIVO.ComnBidderV5
{
    /// <summary>
    /// Page model for the editing workbench; CanUseStatus drives two derived binding properties,
    /// and Current and Document track the picked node and its page.
    /// </summary>
    public class PM_范本编制页面 : WorkBenchBaseModel
    {
        /// <summary>
        /// Starts false, so until it is set the batch import button is collapsed and the export
        /// button is 220 wide.
        /// </summary>
        private bool canUseStatus = false;
        /// <summary>
        /// 是否有权限使用 否决条款+msg
        /// </summary>
        public bool CanUseStatus {
            get { return canUseStatus; }
            set
            {
                if (canUseStatus == value) return;
                canUseStatus = value;
                // BathImportButtonVisible and BatExportButtonWidth are computed from this flag, so
                // their change events must be raised here or the bindings keep their old values.
                RaisePropertyChanged("BathImportButtonVisible");
                RaisePropertyChanged("BatExportButtonWidth");
                RaisePropertyChanged("CanUseStatus");
            } // end set
        }
        private bool vipMessageShow = false;
        /// <summary>
        /// 是否展示 续期合约提醒
        /// </summary>
        public bool VipMessageShow {
            get { return vipMessageShow; }
            set
            {
                
                if (vipMessageShow == value) return;
                vipMessageShow = value;
                RaisePropertyChanged("VipMessageShow");
            } // end set
        }

        /// <summary>
        /// Assigned once in the constructor to the structure model's 编制文件 collection, so it is that
        /// collection and not a copy of it.
        /// </summary>
        private ObservableCollection<DocumentNode> navTree;
        /// <summary>
        /// 导航树
        /// </summary>
        public ObservableCollection<DocumentNode> NavTree
        {
            get { return navTree; }
            set
            {                
                // Equal values return early, so re-assigning the same collection raises no change
                // event.
                if (object.Equals(navTree, value)) return;
                navTree = value;
                RaisePropertyChanged("NavTree");
            }
        }
        private RelayCommand batchImportCommand;
        /// <summary>
        /// 批量匹配文件
        /// </summary>
        public RelayCommand BatchImportCommand
        {
            get { return batchImportCommand; }
            set
            {                
                if (object.Equals(batchImportCommand, value)) return; 
                batchImportCommand = value;
                RaisePropertyChanged("BatchImportCommand");
            }
        }

        private RelayCommand navTreeMenuCommand;
        /// <summary>
        /// 导航树菜单命令
        /// </summary>
        public RelayCommand NavTreeMenuCommand
        {
            get { return navTreeMenuCommand; }
            set
            {                
                if (object.Equals(navTreeMenuCommand, value)) return; 
                navTreeMenuCommand = value;
                RaisePropertyChanged("NavTreeMenuCommand");
            }
        }

        private RelayCommand exportZBFilesCommand;
        /// <summary>
        /// 导出投标文件
        /// </summary>
        public RelayCommand ExportZBFilesCommand
        {
            get { return exportZBFilesCommand; }
            set
            {                
                if (object.Equals(exportZBFilesCommand, value)) return; 
                exportZBFilesCommand = value;
                RaisePropertyChanged("ExportZBFilesCommand");
            }
        }

        private RelayCommand andOtherNodeCommand;
        /// <summary>
        /// 添加其他材料
        /// </summary>
        public RelayCommand AndOtherNodeCommand
        {
            get { return andOtherNodeCommand; }
            set
            {                
                if (object.Equals(andOtherNodeCommand, value)) return; 
                andOtherNodeCommand = value;
                RaisePropertyChanged("AndOtherNodeCommand");
            }
        }
        private RelayCommand delOtherNodeCommand;
        /// <summary>
        /// 删除其他材料
        /// </summary>
        public RelayCommand DelOtherNodeCommand
        {
            get { return delOtherNodeCommand; }
            set
            {
                
                if (object.Equals(delOtherNodeCommand, value)) return;
                delOtherNodeCommand = value;
                RaisePropertyChanged("DelOtherNodeCommand");
            }
        }
        private RelayCommand reNameOtherNodeCommand;
        /// <summary>
        /// 重命名其他材料
        /// </summary>
        public RelayCommand ReNameOtherNodeCommand
        {
            get { return reNameOtherNodeCommand; }
            set
            {
                if (object.Equals(reNameOtherNodeCommand, value)) return;
                reNameOtherNodeCommand = value;
                RaisePropertyChanged("ReNameOtherNodeCommand");
            }
        }
        /// <summary>
        /// Set only when a leaf node is picked in NavTreeMenuCommandHandler; Batch_FileImporting
        /// compares against it.
        /// </summary>
        private DocumentNode current;
        /// <summary>
        /// 当前节点
        /// </summary>
        public DocumentNode Current
        {
            get { return current; }
            set
            {                
                if (object.Equals(current, value)) return;  
                current = value;
                RaisePropertyChanged("Current");
            }
        }
        private UserControl document;
        /// <summary>
        /// 内容区域
        /// </summary>
        public UserControl Document
        {
            get { return document; }
            set
            {                
                // Compared by reference, so only a different page instance, or null, notifies the
                // view; setting null empties the content area.
                if (object.ReferenceEquals(document, value)) return;  
                document = value;
                RaisePropertyChanged("Document");
            }
        }

        /// <summary>
        /// 批量匹配文件入口按钮
        /// </summary>
        public Visibility BathImportButtonVisible
        {
            get {
                // Shown only when CanUseStatus is true, and collapsed otherwise.
                return CanUseStatus ? Visibility.Visible : Visibility.Collapsed;
            }
            set
            {
                
                // Assigning never changes the returned value, which is always derived from
                // CanUseStatus; a different value only raises the change event again.
                if (BathImportButtonVisible == value) return;
                RaisePropertyChanged("BathImportButtonVisible");
            } 
        }
        /// <summary>
        /// 批量导出按钮 宽度
        /// </summary>
        public int BatExportButtonWidth
        {
            get {                
                // 105 when CanUseStatus is true and 220 when it is false; the setter, like the one
                // above, only raises the event again.
                return CanUseStatus ? 105 : 220;
            }
            set
            {
                
                if (BatExportButtonWidth == value) return;
                RaisePropertyChanged("BatExportButtonWidth");
            } 
        }
        public PM_范本编制页面()
        {
            // Binds the tree to the live 编制文件 collection that the add and delete handlers change.
            NavTree = StructureModel<GModel>.Current.编制文件;

            BatchImportCommand = new RelayCommand(BatchImportCommandHandler);//批量引入文件
            NavTreeMenuCommand = new RelayCommand(NavTreeMenuCommandHandler, 0);
            ExportZBFilesCommand = new RelayCommand(ExportZBFilesCommandHandler);//导出文件
            //添加备用清单

            AndOtherNodeCommand = new RelayCommand(AndOtherNodeCommandHandler);
            //删除备用清单
            DelOtherNodeCommand = new RelayCommand(DelOtherNodeCommandHandler);
            //重命名备用清单
            ReNameOtherNodeCommand = new RelayCommand(ReNameOtherNodeCommandHandler);

        }

        /// <summary>
        /// 页面启动默认情况
        /// </summary>
        public void InitPageLoad()
        {
            // First pass: only nodes with children at Level 0 or 1 start expanded; for example, a
            // folder at Level 2 and every leaf are collapsed.
            foreach (var item in NavTree)
            {
                item.Expanded = item.HasChild && item.Level <= 1;
            }
            // Second pass opens the first node in tree order that has a FileSegment.
            foreach (var item in NavTree)
            {
                if (item.FileSegment != null)
                {
                    // Its ancestors are expanded first so the opened node is visible in the tree;
                    // the break stops after one node is opened.
                    foreach (var p in NavTree.FindAllParents<DocumentNode>(item)) p.Expanded = true;
                    NavTreeMenuCommandHandler(item);
                    break;
                }
            }
        }

        #region 批量引入
        /// <summary>
        /// Subscribes to FileImporting only while this method runs; the finally block removes the
        /// handler even if the dialog throws, so repeated clicks do not stack handlers.
        /// </summary>
        void BatchImportCommandHandler(object sender)
        {
            try
            {
                (ServiceManager.g7JsAdapter.business as JsBusinessAdapter).batch.FileImporting += Batch_FileImporting;
                // Opens the batch matching page in a 1200 by 700 web dialog.
                GMessageHelper.ShowDialogWithBg(ServiceManager.CreateWindow(new WebBrowserDialogPageModel("business", LocalWeb.ResourcePath("Resource/importFiles.html"), 1200, 700, "批量匹配文件")));
                // Batch_FileImporting clears Document when files land on the current node, so the
                // current node's page is rebuilt here to show its new content.
                if (Document == null) OpenDocument(Current);
            }                                
            catch (Exception ex) 
            {
                // Errors are logged and shown to the user rather than thrown.
                ServiceManager.LogAndShow(ex);
            }
            finally
            {
                (ServiceManager.g7JsAdapter.business as JsBusinessAdapter).batch.FileImporting -= Batch_FileImporting;
            }
        }
        /// <summary>
        /// 文件引入事件
        /// </summary>
        /// <param name="node"></param>
        private void Batch_FileImporting(DocumentNode node)
        {
            try
            {
                // Only an import into the node now on screen matters; imports into other nodes
                // leave the page as it is.
                if (node == Current)// 选中的节点是批量匹配的节点
                {
                    // Document is bound to the view, so clearing it goes through
                    // GApplication.Invoke.
                    GApplication.Invoke(()=> {// 刷新右侧界面
                        Document = null;
                    });
                }
            }
            catch (Exception ex)
            {
                // Errors here are only logged, so a failure does not interrupt the import dialog.
                ServiceManager.LogError(ex);
            }
        }
        #endregion

        #region 点击导出，导出附件
        /// <summary>
        /// 导出逻辑
        /// </summary>
        /// <param name="sender"></param>
        public void ExportZBFilesCommandHandler(object sender)//导出逻辑
        {
            // A SaveFileDialog is used to pick a folder name: the chosen path becomes a directory,
            // not a file.
            try
            {
                //选择导出目标文件夹
                var save = new SaveFileDialog();
                save.ValidateNames = true;
                save.Filter = "GEB导出目录|*.*";
                save.Title = "选择保存位置";
                // The default name is the section name made file-safe plus a timestamp; the time
                // uses full-width colons because an ASCII colon is not allowed in Windows file
                // names.
                save.FileName = string.Format("{0}-投标模板-[{1}]", DataModel<DModel>.Current.标段名称.ToSafeFileName(), DateTime.Now.ToString("yyyy-M-d HH：mm：ss"));
                // ShowDialog returns a nullable bool, so both cancel and null end the export here.
                if (save.ShowDialog() != true) return;

                var targetPath = save.FileName;
                // Overwriting an existing folder needs the user's consent.
                if (Directory.Exists(targetPath))
                {
                    if (!GMessageHelper.Question("该路径已存在相同名称文件夹，确定覆盖吗？")) return;
                }

                // Deleting and then recreating means the export always starts in an empty folder,
                // whether or not the folder existed.
                GFileHelper.DirectoryDelete(targetPath);
                GFileHelper.DirectoryCreate(targetPath);

                //选择路径之后记录生成投标文件模板日志

                ServiceManager.LogAction((int)FnSort.Fn081003, FnSort.Fn081003.Name(),
                    new Dictionary<string, string>() { { "目标文件夹", targetPath } });

                // Stores the folder on the data model as the export location.
                DataModel<DModel>.Current.导出文件位置 = targetPath;

                var workdir = ServiceManager.SlnService.CurrentSln.WorkDir;

                // Walks the whole document tree; only nodes whose segment is a PDF节点 produce a
                // file.
                foreach (var component in StructureModel<GModel>.Current.编制文件)//遍历编制文件树
                {
                    // Nodes with no segment, or a segment that is not a PDF节点, are skipped.
                    if (!(component.FileSegment != null && component.FileSegment is PDF节点)) continue; // 节点内容为空

                    // 清单节点 segments are skipped as well.
                    if (component.FileSegment is 清单节点) continue;

                    var docNode = (component.FileSegment as PDF节点);

                    //判断有无上传自定义模板文件
                    //不存在则导出系统默认模板文件
                    var sourcePath = docNode.HasTemplateFile() ? docNode.TemplateFilePath() : Path.Combine(ServiceManager.ExesRoot, "template.docx");

                    // Each file is named by its DocumentID plus the source extension; for example,
                    // DocumentID "A01" with the default template.docx gives "A01.docx".
                    var fileName = string.Format("{0}{1}", docNode.DocumentID, Path.GetExtension(sourcePath));

                    // 技术标节点 files go into a subfolder named by their parent node's computed
                    // DocumentID under 投标文件模板; all other files sit directly under 投标文件模板.
                    if (docNode is 技术标节点)
                    {
                        var folder = StructureModel<GModel>.Current.编制文件.FindParent<DocumentNode>(component);
                        GFileHelper.FileCopy(sourcePath, Path.Combine(targetPath, "投标文件模板", folder.CalcDocumentID<DocumentNode>(), fileName));
                    }
                    else GFileHelper.FileCopy(sourcePath, Path.Combine(targetPath, "投标文件模板", fileName));
                }

                // Reached only if every copy succeeded; any failure jumps to the catch, and no
                // success message is shown.
                GMessageHelper.Success("导出成功！");

                // Process.Start on a directory path opens it in the file explorer.
                Process.Start(targetPath);
            }
            catch (Exception ex) { ServiceManager.LogAndShow(ex); }
            finally
            {
                // Runs in every case, including cancel and the early returns above.
                ServiceManager.DaldarenLogFrameworkAction(FnSort.Fn8020401);
            }
        }
        #endregion

        #region 添加其他材料
        /// <summary>
        /// 添加其他材料逻辑
        /// </summary>
        public void AndOtherNodeCommandHandler(object sender)
        {
            // Adds one user file as an "other material" node: checks the file, logs it, converts
            // it to PDF on a progress task, then inserts the node and files it.
            try
            {
                // The recorded time runs from before the file dialog up to the log step, so it
                // includes the time the user spends choosing a file.
                var _starttime = DateTime.Now;//开始时间

                var forder = new OpenFileDialog();
                // Word, PDF and common image types can be picked; the branches below handle each
                // group and reject anything else.
                forder.Filter = string.Format("文件|{0}", "*.doc;*.docx;*.pdf;*.jpg;*.png;*.bmp;*.jpeg;");
                if (forder.ShowDialog() != true) return;

                var source = forder.FileName;

                //==================日志begin=================================//

                var finfo = new FileInfo(source);

                // The region limit is in megabytes; for example, a limit of 20 allows up to 20 ×
                // 1024 × 1024 = 20,971,520 bytes.
                if (finfo.Length > ServiceManager.Region.导入文件大小限制 * 1024 * 1024)
                {
                    throw new Exception(string.Format("文件大小不能超过{0}M！", ServiceManager.Region.导入文件大小限制));
                }

                var data = new Dictionary<string, string>();
                data.Add("N0001", ServiceManager.SlnService.CurrentSln.Project.GUID);
                // The size is rounded up to whole megabytes, so a 1.2 MB file is logged as "2 MB".
                if (finfo != null) { data.Add("fileSize", string.Format("{0} MB", Math.Ceiling(finfo.Length / 1024.0 / 1024.0))); }
                data.Add("操作用时", string.Format("{0} 秒", (DateTime.Now - _starttime).TotalSeconds));   //用时 

                // The log entry name is the function name followed by the file name without its
                // extension.
                var fn = FnSort.Fn081009.Name() + Path.GetFileNameWithoutExtension(source);
                ServiceManager.LogAction((int)FnSort.Fn081009, fn, data);

                // Everything inside runs under the progress bar task; its errors are caught and
                // shown by the inner catch and never reach the outer one.
                G7ProgressBarTasker.Start(new ProgressAction(pbar =>
                {
                    try
                    {
                        // Every accepted branch must leave a PDF at this GUID-named temp path,
                        // which later becomes the node's file.
                        var tempfile = Path.Combine(ServiceManager.TempDatas, string.Format("{0}.pdf", GuidHelper.GetGuid()));
                        // Word files are checked by extension first and then by content, so a
                        // renamed or locked file fails before conversion.
                        if (GFileHelper.IsDocName(source) || GFileHelper.IsDocxName(source))
                        {
                            pbar.SetPercent(5, "正在检查文件");
                            if (!WordHelper.IsDoc(source) && !WordHelper.IsDocx(source)) throw new Exception("文件被其他软件占用或者不是有效的doc/docx格式！");
                            pbar.SetPercent(25, "正在转换文件");
                            ServiceManager.LogDebug("正在转换Word文件");
                            var isrun = true;
                            Exception taskex = null;
                            // Conversion runs on another task; isrun and taskex pass its status
                            // and error back to this polling loop.
                            GTasker.Run(new Action(() =>
                            {
                                try
                                {
                                    WordHelper.WordSaveToPDF(source, tempfile, true);
                                }
                                catch (Exception ex) { taskex = ex; }
                                finally { isrun = false; }
                            }), true);
                            // Polls every 200 ms until the conversion task sets isrun to false in
                            // its finally block.
                            while (isrun)
                            {
                                // Each tick adds one twenty-fifth of the remaining gap to 85; at
                                // 25 the gap is 60, so the step is 60/25. The bar slows down and
                                // never passes 85 while the conversion runs.
                                if (pbar.Percent < 85) pbar.SetPercent(pbar.Percent + (85 - pbar.Percent) / 25, (string)null);
                                Thread.Sleep(200);
                            }
                            // The conversion error is rethrown on this thread so the task's catch
                            // reports it.
                            if (taskex != null) throw taskex;
                        }
                        else if (GFileHelper.IsPDFName(source))
                        {
                            pbar.SetPercent(25, "正在检查文件");
                            // The checked copy gets a unique TempPDF_ name; it is this copy, not
                            // the source, that is copied to tempfile.
                            var checkfile = Path.GetDirectoryName(tempfile) + "\\TempPDF_" + Path.GetFileNameWithoutExtension(source) + GuidHelper.GetGuid() + Path.GetExtension(source);
                            if (!PDFHelper.CheckPdfProtection(source, checkfile)) throw new Exception("不是有效的PDF文件或者不支持的编码格式！");
                            pbar.SetPercent(55, "正在存档文件");
                            GFileHelper.FileCopy(checkfile, tempfile);
                        }
                        else if (GFileHelper.IsImageName(source))
                        {
                            pbar.SetPercent(5, "正在检查文件");
                            try
                            {
                                pbar.SetPercent(25, "正在转换文件");
                                ServiceManager.LogDebug("正在转换Image文件");
                                // Images are placed into a new PDF; any failure is rethrown with a
                                // message about a damaged or unknown image.
                                PDFHelperOfIText7.InsertImgToPdf(source, tempfile);
                            }
                            catch (Exception ex) { throw new Exception("图片已损坏或者格式无法识别！", ex); }
                        }
                        else
                        {
                            throw new Exception(string.Format("不支持的文件类型[{0}]", Path.GetExtension(source)));
                        }

                        //节点insert
                        DocumentNode otherNodeOfSon = null;
                        // Building and locating nodes touches collections bound to the tree, so it
                        // runs on the UI thread; otherNodeOfSon is read after this Invoke returns.
                        GApplication.Invoke(() =>
                        {
                            try
                            {
                                // The "other material" container is the node tagged DisplayType
                                // "10" and FileLx "12".
                                var parentNode = StructureModel<GModel>.Current.编制文件.FirstOrDefault(p => p.Tags.TagValue("DisplayType") == "10" && p.Tags.TagValue("FileLx") == "12");

                                // With no container yet, one is created under the first node whose
                                // add button is visible; for example, anchor "5" gives container
                                // "5.1" and first material "5.1.1". If no such anchor exists, the
                                // step fails with "节点插入失败".
                                if (parentNode == null)
                                {
                                    var curLastMulu = StructureModel<GModel>.Current.编制文件.FirstOrDefault(p => p.AndNodeButtonVisible);
                                    parentNode = new DocumentNode(string.Format("{0}.1", curLastMulu.Catalog), "其他材料")
                                    {
                                        Tags = { new Tag("FileLx", "12"), new Tag("DisplayType", "10") },
                                        OutFile = new G7Document { DocumentID = curLastMulu.CalcDocumentID<DocumentNode>(), IsNeedSignature = false, },
                                    };
                                    // The container holds the OutFile, which is how delete later
                                    // tells it apart from its children.
                                    StructureModel<GModel>.Current.编制文件.Add(parentNode);
                                    StructureModel<GModel>.Current.编制文件.MountChild<DocumentNode>();//刷新编制文件
                                    // Two signing entries are added: the anchor as a folder and
                                    // the container carrying the OutFile.
                                    // DelOtherNodeCommandHandler removes both when the last
                                    // material is gone.
                                    StructureModel<GModel>.Current.签章文件.Add(new SignatureNode { Catalog = curLastMulu.Catalog, Title = curLastMulu.Title, HasChild = true });
                                    StructureModel<GModel>.Current.签章文件.Add(new SignatureNode { Catalog = parentNode.Catalog, Title = parentNode.Title, OutFile = parentNode.OutFile });
                                    otherNodeOfSon = new DocumentNode(string.Format("{0}.1.1", curLastMulu.Catalog), Path.GetFileNameWithoutExtension(source));
                                }
                                else
                                {
                                    string parentcatalog = parentNode.Catalog;
                                    otherNodeOfSon = new DocumentNode(
                                        StructureModel<GModel>.Current.编制文件.Where(p => p.Catalog.StartsWith(string.Format("{0}.", parentcatalog))
                                        && p.Catalog.IndexsOf('.').Count == parentcatalog.IndexsOf('.').Count + 1).CalcContinueCatalog(false),
                                        Path.GetFileNameWithoutExtension(source));
                                }

                                // The child gets the same two tags as the container; delete uses
                                // these tags and a null OutFile to find remaining materials.
                                otherNodeOfSon.Tags.Add(new Tag("FileLx", "12"));
                                otherNodeOfSon.Tags.Add(new Tag("DisplayType", "10"));
                                otherNodeOfSon.DelNodeButtonVisible = true;
                                // MustImport marks the material as required, and its DocumentID is
                                // computed from the new node.
                                otherNodeOfSon.FileSegment = new 其他材料节点
                                {
                                    DocumentID = otherNodeOfSon.CalcDocumentID<DocumentNode>(),
                                    MustImport = true,//材料清单作为否决条款使用，导出需要提醒
                                };
                            }
                            catch (Exception ex) { throw new Exception("节点插入失败：" + ex.Message.ToString()); }                                
                        });

                        // The converted PDF and the original source are both committed to the new
                        // node's segment.
                        pbar.SetPercent(85, "正在存档文件");
                        (otherNodeOfSon.FileSegment as PDF节点).CommitAndMountUserFile(tempfile, source);
                        // Signals that stored files changed.
                        GCache.RaiseFileChanged();

                        // The node is added to the bound tree on the UI thread only after its file
                        // is committed.
                        GApplication.Invoke(() =>
                        {
                            StructureModel<GModel>.Current.编制文件.Add(otherNodeOfSon);
                            StructureModel<GModel>.Current.编制文件.MountChild<DocumentNode>();//刷新编制文件
                            // Its ancestors are expanded so the new node is visible.
                            foreach (var p in StructureModel<GModel>.Current.编制文件.FindAllParents<DocumentNode>(otherNodeOfSon))
                            {
                                p.Expanded = true;
                            }
                            //自动选择最新添加的目录
                            NavTreeMenuCommandHandler(StructureModel<GModel>.Current.编制文件.LastOrDefault());
                        });
                    }
                    catch (Exception ex) { ServiceManager.LogAndShow("", ex); }
                }), "Import", false, 0);
            }
            catch (Exception ex) { ServiceManager.LogAndShow("添加文件失败", ex); }
        }
        #endregion
        #region 删除其他材料
        /// <summary>
        /// Removes a material node and its stored files. When no material children remain, the
        /// container and its two signing entries go too, undoing what the add handler created.
        /// </summary>
        public void DelOtherNodeCommandHandler(object sender)
        {
            try
            {
                var node = sender as DocumentNode;
                (node.FileSegment as PDF节点).ClearAndDeleteUserFileUserSourceFile();
                StructureModel<GModel>.Current.编制文件.Remove(node);
                var otherNode = StructureModel<GModel>.Current.编制文件
                        .FirstOrDefault(p => p.Tags.TagValue("DisplayType") == "10" && p.Tags.TagValue("FileLx") == "12" && p.OutFile == null);
                if (otherNode == null)
                {
                    var mainOtherNode = StructureModel<GModel>.Current.编制文件
                         .FirstOrDefault(p => p.Tags.TagValue("DisplayType") == "10" && p.Tags.TagValue("FileLx") == "12" && p.OutFile != null);
                    StructureModel<GModel>.Current.编制文件.Remove(mainOtherNode);
                    // Signing entries are matched by catalog: first the container's, then the
                    // anchor node's, the first node with a visible add button.
                    StructureModel<GModel>.Current.签章文件.Remove(StructureModel<GModel>.Current.签章文件.FirstOrDefault(p => p.Catalog == mainOtherNode.Catalog));
                    StructureModel<GModel>.Current.签章文件.Remove(StructureModel<GModel>.Current.签章文件.FirstOrDefault(p => p.Catalog ==
                        StructureModel<GModel>.Current.编制文件.FirstOrDefault(pr => pr.AndNodeButtonVisible).Catalog));
                }
                // Re-links parents and children after the removals.
                StructureModel<GModel>.Current.编制文件.MountChild<DocumentNode>();//刷新编制文件视图
                var newnode = StructureModel<GModel>.Current.编制文件.LastOrDefault(p => p.Tags.TagValue("DisplayType") == "10" && p.Tags.TagValue("FileLx") == "12" && p.OutFile == null);
                // Selects the last remaining material, or the last node in the tree if none is
                // left.
                if (newnode != null) NavTreeMenuCommandHandler(newnode);
                else NavTreeMenuCommandHandler(StructureModel<GModel>.Current.编制文件.LastOrDefault());
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow(ex);
            }
        }
        #endregion

        #region 重命名其他材料
        /// <summary>
        /// The added material is named after its file; the user gives it another name.
        /// </summary>
        public void ReNameOtherNodeCommandHandler(object sender)
        {
            try
            {
                var node = sender as DocumentNode;
                var frm = new frmReName(node.Title);
                // The title changes only when the rename dialog returns true.
                if (GMessageHelper.ShowDialogWithBg(frm)) node.Title = frm.NewName;
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow(ex);
            }
        }
        #endregion

        /// <summary>
        /// Central click handler: a folder node toggles its expansion, and a leaf becomes the
        /// single picked node and opens its page. Visibility and the workbench are refreshed in
        /// both cases, and a null or non-DocumentNode sender ends in the catch.
        /// </summary>
        private void NavTreeMenuCommandHandler(object sender)//文件夹打开逻辑
        {
            try
            {
                var node = sender as DocumentNode;
                if (node.HasChild)
                {
                    /*node下是否有节点 true===有*/
                    node.Expanded = !node.Expanded;
                }
                else
                {
                    
                    // All selection is cleared first so that only the clicked node stays picked.
                    NavTree.UnSelectedAll<DocumentNode>();//all selected 清空 如果不加下边不行
                    node.IsSelected = true;
                    Current = node;
                    OpenDocument(node);
                }
                // Expansion may have changed, so child visibility is recomputed before the
                // workbench refreshes.
                UpdateExpr();
                ServiceManager.UpdateWorkBench();
            }
            catch (Exception ex) { ServiceManager.LogAndShow(ex); }
        }

        /// <summary>
        /// 打开选中的文件确定文件类型
        /// </summary>
        /// <param name="menu"></param>
        public void OpenDocument(DocumentNode menu)
        {
            try
            {
                // A node without a segment shows an empty content area.
                if (menu.FileSegment == null) { Document = null; return; }

                // The page type is looked up from the segment.
                var segmentPageType = FileSegmentPageHelper.FindFileSegmentPage(menu.FileSegment);
                


                // That type must have a constructor taking the segment; a type that is not a
                // BaseFileSegmentPage gives null here and fails on the next line, which the catch
                // handles.
                var page = Activator.CreateInstance(segmentPageType, menu.FileSegment) as BaseFileSegmentPage;
                
                page.Menu = menu;
                page.Title = menu.Title;
               
                // The built page model is wrapped into the control shown in the content area.
                Document = ServiceManager.CreatePage(page);
                
            }
            catch (Exception ex)
            {
                // On any failure the content area is cleared rather than left showing the previous
                // page.
                ServiceManager.LogAndShow("打开失败", ex);                
                Document = null;
            }
        }

        /// <summary>
        /// 计算错误数目
        /// </summary>
        /// <returns></returns>
    
        public override int SumErrorCount()
        {
            
            // Totals the error counts of all visible nodes and writes each count onto its node.
            int result = 0;
            // Each node's count is reset when visited and later descendants add into it, so a
            // folder's total includes its children only when it comes before them in the
            // SortByCatalog order.
            foreach (var p in StructureModel<GModel>.Current.编制文件.SortByCatalog<DocumentNode>().Where(x => x.IsVisible))
            {
                p.ErrorCount = p.SumErrorCount();

                // An empty leaf (no add button, no segment, no children) counts one error; for
                // example, folder "1" with an empty "1.1" and "1.2" holding 2 errors shows 3, and
                // the total is 3.
                if (!p.AndNodeButtonVisible && p.FileSegment == null && !p.HasChild) p.ErrorCount += 1;
                foreach (var pr in StructureModel<GModel>.Current.编制文件.FindAllParents<DocumentNode>(p))
                {
                    
                    pr.ErrorCount += p.ErrorCount;
                }
                // Adds only the node's own count, taken before its children add in, so the total
                // does not count the same error twice.
                result += p.ErrorCount;
            }

            

            return result;
        }

        /// <summary>
        /// 强制刷新所有节点的绑定值，能解决大部分页面关联关系错误
        /// </summary>
        public override void UpdateExpr()
        {
            // Recomputes BindVisible for every node; a dotted catalog such as "2.1" is hidden
            // whenever its parent is collapsed or hidden.
            foreach (var item in NavTree)
            {
                item.BindVisible = item.IsVisible;
                if (item.Catalog.Contains("."))
                {
                    var parent = NavTree.FindParent<DocumentNode>(item);
                    // Uses the parent's BindVisible as already set in this pass, so parents must
                    // come before their children in NavTree; nodes without a parent keep their own
                    // IsVisible.
                    if (parent != null) item.BindVisible = parent.Expanded ? parent.BindVisible && item.IsVisible : false;
                }
            }
        } // end M

        /// <summary>
        /// 刷新页面，选中最后一个节点
        /// </summary>
        public void RefreshPage()
        {
            // Acts on the tree's last node; if it has children, this toggles its expansion instead
            // of opening it.
            NavTreeMenuCommandHandler(StructureModel<GModel>.Current.编制文件.LastOrDefault());
        }

    }
}
