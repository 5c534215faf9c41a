/*
 * Page model for a chapter node whose file comes from the company library. The user picks PDF
 * certificates of one enterprise; these are downloaded, merged when there is more than one,
 * checked, copied to a GUID-named temp PDF and mounted on the node. All instances share one static
 * PdfBrowser, so CloseDocument on any page closes the same viewer. The import runs as a progress
 * task that closes the viewer first and reopens it in a finally block. It also records the chosen
 * names and ids in Menu.Tags.
 */
using TORVIVO.ComnBidderV5;
using TORVIVO.CompanyPkg;
using TORVIVO.Framework;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Controls;


namespace TORVIVO.Bidder.VeltaBex
{
    public class PM_章节文件_WebFile : BaseFileSegmentPage
    {
        public 自定义节点 Node { get => _Node; set { if (object.Equals(_Node, value)) return; _Node = value; this.RaisePropertyChanged("Node"); } }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private 自定义节点 _Node = null;
        /// <summary>
        /// Compared by reference, so assigning the same shared Browser again raises no change
        /// notification.
        /// </summary>
        public UserControl Document { get => _Document; set { if (object.ReferenceEquals(_Document, value)) return; _Document = value; this.RaisePropertyChanged("Document"); } }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private UserControl _Document = null;
        /// <summary>
        /// Shared by every instance; OpenDocument reloads it with the current node's PDF instead of
        /// creating a new viewer.
        /// </summary>
        private static PdfBrowser Browser = new PdfBrowser();


        /*插入文件*/
        public RelayCommand ImportCommand { get => _ImportCommand; set { if (object.Equals(_ImportCommand, value)) return; _ImportCommand = value; this.RaisePropertyChanged("ImportCommand"); } }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private RelayCommand _ImportCommand = null;
        public RelayCommand DownOrUpdateBRIRALINInfoCommand { get => _DownOrUpdateBRIRALINInfoCommand; set { if (object.Equals(_DownOrUpdateBRIRALINInfoCommand, value)) return; _DownOrUpdateBRIRALINInfoCommand = value; this.RaisePropertyChanged("DownOrUpdateBRIRALINInfoCommand"); } }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private RelayCommand _DownOrUpdateBRIRALINInfoCommand = null;

        public PM_章节文件_WebFile(自定义节点 node) : base()
        {
            // Exceptions are logged and shown instead of thrown, so the page is still built,
            // possibly without its commands.
            try
            {
                this.Node = node;
                this.ImportCommand = new RelayCommand(ImportCommandHandler);
                this.DownOrUpdateBRIRALINInfoCommand = new RelayCommand(DownOrUpdateBRIRALINInfoCommandHandler);
            }
            catch (Exception ex)
            {
                TORVIVO.Framework.ServiceManager.LogAndShow(ex);
            }
        }

        public void OpenDocument()
        {
            // Three cases: no user file clears the view, a PDF name loads into the shared Browser,
            // and any other file gets a download page.
            if (!this.Node.HasUserFile)
            {
                this.Document = null;
            }
            else if (GFileHelper.IsPDFName(this.Node.UserFilePath()))
            {
                Browser.LoadFile(this.Node.UserFilePath(), false);
                this.Document = Browser;
            }
            else
            {
                this.Document = ServiceManager.CreatePage(new PM_文件下载_附件(this.Node.UserFilePath()));
            }
        }
        public void CloseDocument()
        {
            Browser.Close();
        }

        private void ImportCommandHandler(object sender)
        {
            try
            {
                if (this.Node == null) throw new Exception("未选中任何节点！");
                // Both guards warn and stop before the dialog: there is no enterprise data, or
                // there is no certificate list to choose from.
                if (G7BRIRALIN.企业.Count <= 0)
                {
                    GMessageHelper.ShowWarningInfo("企业资料不存在，请先下载企业库资料！");
                    return;
                }
                if (G7BRIRALIN.QYData.各类证书列表 == null || G7BRIRALIN.QYData.各类证书列表.Count == 0)
                {
                    GMessageHelper.ShowWarningInfo("请前往 < 江苏省水利工程建设企业信用信息系统 > 完善附件信息");
                    return;
                }
                // Clearing every check first means the 是否选中 loop below picks up only what is
                // ticked in this dialog.
                G7BRIRALIN.QYData.各类证书列表.SetIsCheckedTo(false);

                // The dialog offers only certificates of the chosen enterprise whose names pass
                // IsPDFName; a false result means cancel, and nothing changes.
                if (!GMessageHelper.ShowDialogWithBg(ServiceManager.CreateWindow
                    (
                        new SelectBRIRALINPageModel(s => new PM_原件复印件(G7BRIRALIN.QYData.各类证书列表.WhereItems(p => p.企业ID == s.企业ID && GFileHelper.IsPDFName(p.证书名称))))
                    )
                    )) return;
                G7ProgressBarTasker.Start((pbar) =>
                {
                    try
                    {
                        //关闭已打开文件
                        GApplication.Invoke(() => this.CloseDocument());

                        //临时PDF位置
                        var tempPDFPath = Path.Combine(ServiceManager.TempDatas, $"{GuidHelper.GetGuid()}.pdf");

                        //下载文件
                        pbar.SetPercent(15, "正在下载文件");
                        // all and outlines grow in step, so outlines[i] belongs to all[i].
                        var all = new List<QYK各类证书>();
                        var outlines = new List<Outline>();

                        TorleTo_BRIRALINWebServiceHelper webService = new TorleTo_BRIRALINWebServiceHelper();
                        GFileHelper.DirectoryCreate(Path.Combine(ServiceManager.TempDatas, "Attachments"));
                        foreach (var p in G7BRIRALIN.QYData.各类证书列表.WhereItems(p => p.是否选中))
                        {
                            // Each download gets its own GUID-prefixed path, so selected attachments
                            // sharing a 证书名称 stay distinct.
                            var tempFile = AttachmentPath(p.证书名称);
                            tempFile = Path.Combine(Path.GetDirectoryName(tempFile), GuidHelper.GetGuidN() + "_" + Path.GetFileName(tempFile));
                            GFileHelper.FileDelete(tempFile);
                            webService.DownloadAttachment(p.唯一标识, tempFile, 5);
                            outlines.Add(new Outline { title = Path.GetFileNameWithoutExtension(p.证书名称), target = tempFile });
                            all.Add(p);
                        }
                        #region 生成标记
                        // With nothing ticked, the task ends here with tags and node untouched,
                        // and the finally block still reopens the document.
                        if (outlines.Count <= 0) return;
                        Menu.Tags.RemoveTag("files");
                        Menu.Tags.Add(new Tag("files", all.Select(p => p.证书名称).Join(",")));
                        Menu.Tags.RemoveTag("attachmentids");
                        // Ids get a trailing comma and names do not: ids A and B give "A,B,",
                        // while names x.pdf and y.pdf give "x.pdf,y.pdf".
                        Menu.Tags.Add(new Tag("attachmentids", all.Select(p => p.唯一标识).Join(",") + ","));
                        #endregion
                        //合并PDF
                        //如果仅有一个选择的附件，不需要合并，直接赋值给单张PDF
                        string singlePDFPath = Path.Combine(ServiceManager.TempDatas, "Attachments", GuidHelper.GetGuidN() + ".pdf");
                        // A single file is used as is. Two or more are merged into the fresh GUID
                        // path above, with temp.pdf under ExesRoot passed to the merger.
                        if (outlines.Count == 1)
                        {
                            singlePDFPath = outlines[0].target;
                        }
                        else
                        {
                            pbar.SetPercent(45, "正在合成文件");
                            var tmp = Path.Combine(ServiceManager.ExesRoot, "temp.pdf");
                            var merger = new PDFMerger();
                            merger.MergePdfFilesInsertFileName(tmp, singlePDFPath, outlines, false);
                        }
                        pbar.SetPercent(55, "正在检查文件");
                        // For example, ...\abc.pdf gives TempDatas\TempPDF_abc<guid>.pdf. A false
                        // check result aborts before the node is touched.
                        string destPath = Path.GetDirectoryName(tempPDFPath) + "\\TempPDF_" + Path.GetFileNameWithoutExtension(singlePDFPath) + GuidHelper.GetGuid() + Path.GetExtension(singlePDFPath);
                        if (!PDFHelper.CheckPdfProtection(singlePDFPath, destPath)) throw new Exception("不是有效的PDF文件或者不支持的编码格式！");

                        //保存文件
                        pbar.SetPercent(75, "正在存档文件");
                        GFileHelper.FileCopy(destPath, tempPDFPath);

                        //导入文件
                        pbar.SetPercent(85, "正在存档文件");
                        // Old user and source files are cleared before mounting, so the node holds
                        // only the new PDF.
                        Node.ClearAndDeleteUserFileUserSourceFile();
                        Node.CommitAndMountUserFile(tempPDFPath);

                        //强制刷新
                        GCache.RaiseFileChanged();

                    }
                    catch (Exception ex)
                    {
                        // Failures during download, merge or mount are logged here. The outer
                        // catch covers the guards, the dialog and starting the task.
                        ServiceManager.LogAndShow(ex);
                    }
                    finally
                    {
                        // Runs after success, failure and the early return alike, so the viewer
                        // shows whatever file the node now has.
                        GApplication.Invoke(() => this.OpenDocument());
                    }
                }, "Import", false, 0);
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow("导入失败", ex);
            }
        }


        /// <summary>
        /// The name's directory parts are dropped, and a result outside Attachments, such as from
        /// an empty name or "..", throws.
        /// </summary>
        private static string AttachmentPath(string fileName)
        {
            var dir = Path.GetFullPath(Path.Combine(ServiceManager.TempDatas, "Attachments")).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            var path = Path.GetFullPath(Path.Combine(dir, Path.GetFileName(fileName ?? string.Empty)));
            if (!string.Equals(Path.GetDirectoryName(path), dir, StringComparison.OrdinalIgnoreCase))
                throw new Exception("附件名称无效！");
            return path;
        }

        private void DownOrUpdateBRIRALINInfoCommandHandler(object sender)
        {
            // The cast throws InvalidCastException if the registered entry is not a Func<object,
            // object>. It is invoked with null, and its result is ignored.
            var func = (Func<object, object>)HtmlExpButtonHelper.ReadFunc("更新网络企业库");
            func(null);
        }
        public override int SumErrorCount()
        {
            int ret = 0;
            // One error when the node has no file, zero otherwise; the count is also stored in
            // ErrorCount.
            if (!Node.HasUserFile) ret += 1;
            this.ErrorCount = ret;
            return ret;
        }

    }
}
