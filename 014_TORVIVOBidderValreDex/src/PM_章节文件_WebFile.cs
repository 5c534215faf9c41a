/*
 * Page model for a chapter node whose content is one user file built from enterprise certificate
 * attachments. OpenDocument shows the node's file, either in a single PdfBrowser shared by every
 * instance or in a download page for other file types; CloseDocument closes that shared browser.
 * ImportCommandHandler asks the user to pick certificates. A progress task then builds a PDF from
 * them: oldFile handles the ones not marked "省库" and newFile the ones marked "省库", and each
 * downloads, converts, merges and checks its own set. The two results are merged again, checked,
 * mounted as the node's file, and the document is reopened. Both builders also rewrite the
 * navigation menu's "files" and "attachmentids" tags.
 */
using TORVIVO.Bidder.VeltaBex;
using TORVIVO.CompanyPkg;
using TORVIVO.ComnBidderV5;
using TORVIVO.Framework;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Controls;

namespace TORVIVO.Bidder.ValreDex
{
    /// <summary>
    /// 章节文件_子类型_文件_WebFile
    /// </summary>
    public class PM_章节文件_WebFile : BaseFileSegmentPage
    {
        /// <summary>
        /// Static, so every instance loads into and closes the same viewer, and opening one node
        /// replaces what another node shows.
        /// </summary>
        private static PdfBrowser Browser = new PdfBrowser();

        public 自定义节点 Node
        {
            get { return _Node; }
            set
            {
                // Notifies only when the value changes, judged by Equals; Document below compares
                // by reference instead.
                if (Object.Equals(_Node, value)) return;
                _Node = value; RaisePropertyChanged("Node");
            }
        }

        private 自定义节点 _Node;
        public UserControl Document
        {
            get { return _Document; }
            set
            {
                // Compared by reference, so assigning the shared Browser again after it loads a
                // new file raises no change notification.
                if (Object.ReferenceEquals(_Document, value)) return;
                _Document = value; RaisePropertyChanged("Document");
            }
        }

        private UserControl _Document;

        public RelayCommand ImportCommand
        {
            get => _ImportCommand;
            set
            {
                if (Object.Equals(_ImportCommand, value)) return;
                _ImportCommand = value; 
                RaisePropertyChanged("ImportCommand");
            }
        }

        private RelayCommand _ImportCommand;

        public RelayCommand DownOrUpdateBRIRALINInfoCommand
        {
            get
            {
                return this._DownOrUpdateBRIRALINInfoCommand;
            }
            set
            {
                if (object.Equals(this._DownOrUpdateBRIRALINInfoCommand, value))
                {
                    return;
                }
                this._DownOrUpdateBRIRALINInfoCommand = value;
                this.RaisePropertyChanged("DownOrUpdateBRIRALINInfoCommand");
            }
        }
        private RelayCommand _DownOrUpdateBRIRALINInfoCommand;

        public PM_章节文件_WebFile(自定义节点 node)
        {
            // A failure here is logged and shown rather than thrown, so the page is still created,
            // holding whatever was set before the failure.
            try
            {
                //一、初始化变量
                this.Node = node;
                this.ImportCommand = new RelayCommand(ImportCommandHandler);
                this.DownOrUpdateBRIRALINInfoCommand = new RelayCommand(DownOrUpdateBRIRALINInfoCommandHandler);
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow(ex);
            }
        }
        /// <summary>
        /// Node must be non-null, since there is no guard. When the node has no file, Document is
        /// cleared so the view shows nothing.
        /// </summary>
        public void OpenDocument()
        {
            //如果 Node 没有文件
            if (!Node.HasUserFile)
            {
                Document = null;
                return;
            }

            //1.处理PDF文件
            if (GFileHelper.IsPDFName(Node.UserFilePath()))
            {
                Browser.LoadFile(Node.UserFilePath());
                Document = Browser;
            }
            else
                Document = ServiceManager.CreatePage(new PM_文件下载_附件(Node.UserFilePath()));
        }
        public void CloseDocument()
        {
            Browser.Close();
        }
        /// <summary>
        /// Exceptions thrown before the progress task starts, including the missing-node one, reach
        /// the outer catch. Errors inside the task are caught there and never reach it.
        /// </summary>
        private void ImportCommandHandler(object sender)
        {
            try
            {
                if (Node == null) throw new Exception("未选中任何节点！");

                // Both checks stop with a warning and no import: there must be at least one
                // enterprise and a non-empty certificate list.
                if (G7BRIRALIN.企业.Count <= 0)
                {
                    GMessageHelper.ShowWarningInfo("企业资料不存在，请先下载企业库资料！");
                    return;
                }
                if (G7BRIRALIN.QYData.各类证书列表 == null ||G7BRIRALIN.QYData.各类证书列表.Count == 0)
                {
                    GMessageHelper.ShowWarningInfo("请前往 < 江苏省水利工程建设企业信用信息系统 > 完善附件信息");
                    return;
                }
                // Clears every selection flag first, so only choices made in this dialog feed the
                // filters further down.
                G7BRIRALIN.QYData.各类证书列表.SetIsCheckedTo(false);

                // The factory builds the page for the company chosen in the dialog and lists only
                // that company's certificates that have a name.
                var vm = new SelectBRIRALINPageModel(
                    (QYK企业信息 s) => new PM_原件复印件(G7BRIRALIN.QYData.各类证书列表.WhereItems(p => p.企业ID == s.企业ID && !string.IsNullOrEmpty(p.证书名称))));
                var window = ServiceManager.CreateWindow(vm);
                if (GMessageHelper.ShowDialogWithBg(window) == false)
                    return;

                G7ProgressBarTasker.Start(pbar =>
                {
                    try
                    {
                        // Closed on the UI thread before step 579 deletes and replaces the node's
                        // file.
                        GApplication.Invoke(() => CloseDocument());
                        pbar.SetPercent(15, "正在下载文件");

                        List<Outline> outlines = new List<Outline>();
                        // Each title gets a fresh GUID suffix. oldFile is evaluated before
                        // newFile, so when both sets are non-empty the menu tags end up as newFile
                        // wrote them.
                        outlines.Add(new Outline
                        {
                            title = "老企业库" + GuidHelper.GetGuid(),
                            target = oldFile(G7BRIRALIN.QYData.各类证书列表.WhereItems(p => (bool)p.是否选中 && p.备注 != "省库"))
                        });
                        outlines.Add(new Outline
                        {
                            title = "新企业库" + GuidHelper.GetGuid(),
                            target = newFile(G7BRIRALIN.QYData.各类证书列表.WhereItems(p => (bool)p.是否选中 && p.备注 == "省库"))
                        });
                        // An empty set comes back as null from oldFile or "" from newFile, and
                        // both are dropped here. For example, if only "省库" items are picked, one
                        // outline remains and the merge is skipped.
                        outlines.RemoveAll(o => string.IsNullOrEmpty(o.target));

                        var cachePath = Path.Combine(ServiceManager.TempDatas, "Attachments", GuidHelper.GetGuidN() + ".pdf");

                        #region 合并
                        // A single part is used as it is. Otherwise the parts are merged into a
                        // new GUID-named PDF under Attachments.
                        if (outlines.Count == 1)
                        {
                            cachePath = outlines[0].target;
                        }
                        else
                        {
                            //设计说明：由于拷贝过去时，如果被带密码校验的 pdf 文件将无法读取，
                            //          故采用此方式缓存一个中文临时文件名到本地（PDFMerger需要），再转移到 目标文件上
                            //          最终解决 带密码校验、中文名称 的pdf文件导入bid
                            string pdfPath = Path.Combine(ServiceManager.ExesRoot, "temp.pdf");

                            PDFMerger pdfMerger = new PDFMerger();
                            pdfMerger.MergePdfFilesInsertFileName(pdfPath, cachePath, outlines);
                            
                        }
                        #endregion

                        #region 存档
                        // compressPath is a GUID name in TempDatas that keeps cachePath's
                        // extension, and fileName is a TempPDF_ path in the same folder. The
                        // protection check receives the source and that name, and the file at that
                        // name is what gets copied to compressPath. A false result aborts the
                        // import.
                        string compressPath = Path.Combine(ServiceManager.TempDatas, $"{GuidHelper.GetGuid()}{Path.GetExtension(cachePath)}");
                        string fileName = Path.GetDirectoryName(compressPath) 
                        + "\\TempPDF_" + Path.GetFileNameWithoutExtension(cachePath) 
                        + GuidHelper.GetGuid() + Path.GetExtension(cachePath);

                        if (!PDFHelper.CheckPdfProtection(cachePath, fileName))
                            throw new Exception("不是有效的PDF文件或者不支持的编码格式！");

                        GFileHelper.FileCopy(fileName, compressPath);

                        pbar.SetPercent(85, "正在存档文件");
                        // The old file is removed only after the new archive exists, so an
                        // exception at any earlier step leaves the node's file in place.
                        Node.ClearAndDeleteUserFileUserSourceFile();
                        Node.CommitAndMountUserFile(compressPath);

                        GCache.RaiseFileChanged(); //告知外部，文件改变了。
                        #endregion
                    }
                    catch (Exception ex)
                    {
                        ServiceManager.LogAndShow(ex);
                    }
                    finally
                    {
                        // Runs on success and on failure, and reopens whatever file the node holds
                        // at that point.
                        GApplication.Invoke(() => OpenDocument());
                    }
                }, "Import");
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow("导入失败", ex);
                return;
            }

        }
        /// <summary>
        /// Downloads each certificate from its 获取地址, plus its extra attachments, and converts
        /// anything that is not a PDF. It then merges and checks the parts and returns the archived
        /// path, or "" when the set is empty. A failed download throws and ends the whole import.
        /// </summary>
        private string newFile(G7BRIRALINCollection<QYK各类证书> 各类证书列表)
        {
            List<QYK各类证书> values = new List<QYK各类证书>();
            List<Outline> outlines = new List<Outline>();
            IxbeVan_BRIRALINWebServiceHelper helper = new IxbeVan_BRIRALINWebServiceHelper();
            GFileHelper.DirectoryCreate(Path.Combine(ServiceManager.TempDatas, "Attachments"));
            foreach (var item in 各类证书列表)
            {
                string fileName = item.证书名称 + item.唯一标识;
                if (item.附件.Count > 0)
                {
                    // Example: 证书名称 "安许证", 唯一标识 "P1" and first attachment type "jpg" give
                    // "安许证P1.jpg", which is converted to "安许证P1.jpg.pdf". With no attachments the
                    // name has no extension, so GetExtension returns "" and the file is still sent
                    // to conversion.
                    fileName += "." + item.附件[0].文件类型;
                }
                string name = Path.Combine(ServiceManager.TempDatas, "Attachments", fileName);
                string pdfpath = Path.Combine(ServiceManager.TempDatas, "Attachments", fileName + ".pdf");
                // Both target paths are checked before anything is written, because their names
                // come from the downloaded certificate data.
                CheckInFolder(Path.Combine(ServiceManager.TempDatas, "Attachments"), name);
                CheckInFolder(Path.Combine(ServiceManager.TempDatas, "Attachments"), pdfpath);
                GFileHelper.FileDelete(name);
                helper.DownloadAttachment(item.获取地址, name);//"唯一标识"
                if (!File.Exists(name))
                {
                    throw new Exception($"{item.证书名称}下载失败");
                }
                if (Path.GetExtension(name).ToLower() != ".pdf")
                {
                    GFileHelper.ConvertFileToPDF(name, pdfpath);
                }
                else
                {
                    pdfpath = name;
                }
                outlines.Add(new Outline
                {
                    title = Path.GetFileNameWithoutExtension(item.证书名称),
                    target = pdfpath
                });
                values.Add(item);
                // Starts at 1 because attachment 0's type already named the main download. Each
                // extra file gets a GUID so that equal 材料名称 values do not collide.
                for (int i = 1; i < item.附件.Count; i++)
                {
                    string uid = Guid.NewGuid().ToString();
                    string name1 = Path.Combine(ServiceManager.TempDatas, "Attachments", item.附件[i].材料名称 + uid + "." + item.附件[i].文件类型);
                    string pdfpath1 = Path.Combine(ServiceManager.TempDatas, "Attachments", item.附件[i].材料名称 + uid + ".pdf");
                    CheckInFolder(Path.Combine(ServiceManager.TempDatas, "Attachments"), name1);
                    CheckInFolder(Path.Combine(ServiceManager.TempDatas, "Attachments"), pdfpath1);

                    GFileHelper.FileDelete(name1);
                    helper.DownloadAttachment(item.附件[i].获取地址, name1);//"唯一标识"
                    if (!File.Exists(name1))
                    {
                        throw new Exception($"{item.附件[i].材料名称}下载失败");
                    }
                    if (Path.GetExtension(name1).ToLower() != ".pdf")
                    {
                        GFileHelper.ConvertFileToPDF(name1, pdfpath1);
                    }
                    else
                    {
                        pdfpath1 = name1;
                    }
                    outlines.Add(new Outline
                    {
                        title = Path.GetFileNameWithoutExtension(item.附件[i].材料名称),
                        target = pdfpath1
                    });
                }
            }
            // An empty set returns "" before the menu tags are touched. Otherwise the tags are
            // replaced with this set's names and IDs, and the ID list ends in a comma, e.g.
            // "P1,P2,".
            if (outlines.Count <= 0)
            {
                return "";
            }
            ((G8NavMenu)Menu).Tags.RemoveTag("files");
            ((G8NavMenu)Menu).Tags.Add(new Tag("files", values.Select(p => p.证书名称).Join(",")));

            ((G8NavMenu)Menu).Tags.RemoveTag("attachmentids");
            ((G8NavMenu)Menu).Tags.Add(new Tag("attachmentids", values.Select(p => p.唯一标识).Join(",") + ","));

            var cachePath = Path.Combine(ServiceManager.TempDatas, "Attachments", GuidHelper.GetGuidN() + ".pdf");

            #region 合并
            if (outlines.Count == 1)
            {
                cachePath = outlines[0].target;
            }
            else
            {
                //设计说明：由于拷贝过去时，如果被带密码校验的 pdf 文件将无法读取，
                //          故采用此方式缓存一个中文临时文件名到本地（PDFMerger需要），再转移到 目标文件上
                //          最终解决 带密码校验、中文名称 的pdf文件导入bid
                string pdfPath = Path.Combine(ServiceManager.ExesRoot, "temp.pdf");

                PDFMerger pdfMerger = new PDFMerger();
                pdfMerger.MergePdfFilesInsertFileName(pdfPath, cachePath, outlines);

            }
            #endregion

            #region 存档
            string compressPath = Path.Combine(ServiceManager.TempDatas, $"{GuidHelper.GetGuid()}{Path.GetExtension(cachePath)}");
            string tempFileName = Path.GetDirectoryName(compressPath) + "\\TempPDF_" + Path.GetFileNameWithoutExtension(cachePath) + GuidHelper.GetGuid() + Path.GetExtension(cachePath);

            if (!PDFHelper.CheckPdfProtection(cachePath, tempFileName))
                throw new Exception("不是有效的PDF文件或者不支持的编码格式！");

            GFileHelper.FileCopy(tempFileName, compressPath);
            return compressPath;
            #endregion
        }

        /// <summary>
        /// Downloads by 唯一标识 through a different service helper, into files named GUID_证书名称 with no
        /// extension. It does no existence check and no conversion, so files go to the merger as
        /// downloaded. It returns null for an empty set; otherwise it returns cachePath, which is
        /// chosen up front as the final output.
        /// </summary>
        private string oldFile(G7BRIRALINCollection<QYK各类证书> 各类证书列表)
        {
            string cachePath = Path.Combine(ServiceManager.TempDatas, $"{GuidHelper.GetGuid()}.pdf");

            List<QYK各类证书> values = new List<QYK各类证书>();
            List<Outline> outlines = new List<Outline>();
            TorleTo_BRIRALINWebServiceHelper helper = new TorleTo_BRIRALINWebServiceHelper();
            GFileHelper.DirectoryCreate(Path.Combine(ServiceManager.TempDatas, "Attachments"));
            foreach (var item in 各类证书列表)
            {
                string name = Path.Combine(ServiceManager.TempDatas, "Attachments", GuidHelper.GetGuidN() + "_" + item.证书名称);
                CheckInFolder(Path.Combine(ServiceManager.TempDatas, "Attachments"), name);
                GFileHelper.FileDelete(name);
                helper.DownloadAttachment(item.唯一标识, name, 5);//"唯一标识"
                outlines.Add(new Outline
                {
                    title = Path.GetFileNameWithoutExtension(item.证书名称),
                    target = name,
                });
                values.Add(item);
            }
            if (outlines.Count <= 0)
            {
                return null;
            }
            ((G8NavMenu)Menu).Tags.RemoveTag("files");
            ((G8NavMenu)Menu).Tags.Add(new Tag("files", values.Select(p => p.证书名称).Join(",")));

            ((G8NavMenu)Menu).Tags.RemoveTag("attachmentids");
            ((G8NavMenu)Menu).Tags.Add(new Tag("attachmentids", values.Select(p => p.唯一标识).Join(",") + ","));

            var saveNodePath = Path.Combine(ServiceManager.TempDatas, "Attachments", GuidHelper.GetGuidN() + ".pdf");

            #region 合并
            if (outlines.Count == 1)
            {
                saveNodePath = outlines[0].target;
            }
            else
            {
                //设计说明：由于拷贝过去时，如果被带密码校验的 pdf 文件将无法读取，
                //          故采用此方式缓存一个中文临时文件名到本地（PDFMerger需要），再转移到 目标文件上
                //          最终解决 带密码校验、中文名称 的pdf文件导入bid
                string pdfPath = Path.Combine(ServiceManager.ExesRoot, "temp.pdf");

                PDFMerger pdfMerger = new PDFMerger();
                pdfMerger.MergePdfFilesInsertFileName(pdfPath, saveNodePath, outlines);
            }
            #endregion

            #region 存档
            // Unlike newFile, the merged result saveNodePath and the final cachePath are separate
            // variables, and the TempPDF_ name is built in cachePath's folder, TempDatas.
            string fileName = Path.GetDirectoryName(cachePath) + "\\TempPDF_" + Path.GetFileNameWithoutExtension(saveNodePath) + GuidHelper.GetGuid() + Path.GetExtension(saveNodePath);

            if (!PDFHelper.CheckPdfProtection(saveNodePath, fileName))
                throw new Exception("不是有效的PDF文件或者不支持的编码格式！");

            GFileHelper.FileCopy(fileName, cachePath);
            return cachePath;
            #endregion
        }

        /// <summary>
        /// The root gets exactly one trailing separator, so a sibling such as "Attachments2" fails
        /// the prefix test. GetFullPath resolves "..", so a name like "..\x" is rejected. The
        /// comparison ignores case.
        /// </summary>
        private static void CheckInFolder(string folder, string path)
        {
            string root = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            if (!Path.GetFullPath(path).StartsWith(root, StringComparison.OrdinalIgnoreCase))
                throw new Exception("附件文件名无效：" + path);
        }

        /// <summary>
        /// Calls func once for each person of that company, and func appends to the shared list.
        /// With no matching persons the result is an empty collection.
        /// </summary>
        private G7BRIRALINCollection<QYK各类证书> GetRenyuanFujianList(G7BRIRALINCollection<QYK人员> renList, string 企业ID, Action<List<QYK各类证书>, QYK人员> func)
        {
            List<QYK各类证书> values = new List<QYK各类证书>();
            var items = renList.WhereItems(p => p.企业ID == 企业ID);
            if (items.Count != 0)
            {
                foreach (var item in items)
                {
                    func(values, item);
                }
            }
            G7BRIRALINCollection<QYK各类证书> ren = new G7BRIRALINCollection<QYK各类证书>(values);
            return ren;
        }

        private void DownOrUpdateBRIRALINInfoCommandHandler(object sender)
        {
            // Looks up the handler registered under this name and invokes it with a null argument.
            HtmlExpButtonHelper.ReadFunc("更新网络企业库")(null);
        }

        /// <summary>
        /// Counts one error when the node has no file, stores the count in ErrorCount and returns
        /// it. Node must be non-null.
        /// </summary>
        public override int SumErrorCount()
        {
            int count = 0;
            if (!Node.HasUserFile) count++;
            ErrorCount = count;
            return count;
        }
    }
}
