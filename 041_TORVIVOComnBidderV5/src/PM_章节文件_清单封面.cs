/*
 * Shows, imports, exports and prints one cover document bound to a 清单封面节点. Import turns the chosen
 * file into a PDF, going through Word for doc/docx, an image-to-PDF helper for images, or a
 * check-and-copy for PDFs. It stores the result at TemplateFilePath() plus ".pdf", commits its
 * MD5, sets 清单封面已导入 and reloads the view. OpenDocument reads that flag to choose between the
 * shared static PdfBrowser showing the stored PDF and an HTML rendering of the template. Export
 * copies the template with a .docx extension to a path the user picks, and print sends a temporary
 * copy of the stored PDF to the printer.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using TORVIVO.Framework;
using TORVIVO.ComnBQItemToPDF;
using System.IO;
using Microsoft.Win32;

namespace TORVIVO.ComnBidderV5
{
    public partial class PM_章节文件_清单封面 : BaseFileSegmentPage
    {
        #region fields
        static PdfBrowser Browser = new PdfBrowser(); // 由于封面是pdf，需要复用Pdf控件，防止不同实例化的COM互相影响；
        /// <summary>
        /// The node whose TemplateFilePath() is the base of every path this page reads or writes.
        /// </summary>
        private 清单封面节点 _Node;
        /// <summary>
        /// Holds either the shared Browser or the HTML control from DocumentHelper.OpenHtml, and
        /// null when there is no template.
        /// </summary>
        private UserControl _Document = null;
        private RelayCommand _PrintCommand;
        private RelayCommand _ImportCommand;
        private RelayCommand _ExportCommand;
        #endregion
        #region properties
        public 清单封面节点 Node
        {
            get { return _Node; }
            set
            {
                if (Object.Equals(_Node, value))
                    return;

                _Node = value;
                this.RaisePropertyChanged("Node");
            }
        }
        public UserControl Document
        {
            get { return _Document; }
            set
            {
                // Compared by reference, so assigning the same shared Browser again raises no
                // change notification.
                if (Object.ReferenceEquals(_Document, value))
                    return;

                _Document = value;
                this.RaisePropertyChanged("Document");
            }
        }
        public RelayCommand PrintCommand { get => _PrintCommand; set { if (object.Equals(_PrintCommand, value)) return; _PrintCommand = value; RaisePropertyChanged("PrintCommand"); } }
        public RelayCommand ImportCommand { get => _ImportCommand; set { if (object.Equals(_ImportCommand, value)) return; _ImportCommand = value; RaisePropertyChanged("ImportCommand"); } }
        public RelayCommand ExportCommand { get => _ExportCommand; set { if (object.Equals(_ExportCommand, value)) return; _ExportCommand = value; RaisePropertyChanged("ExportCommand"); } }
        #endregion
        #region constructors
        public PM_章节文件_清单封面(清单封面节点 node)
        {
            try
            {
                // Any exception here is logged and shown rather than thrown, so the page is still
                // built, but the commands after the failing step stay null.
                this.Node = node;

                PrintCommand = new RelayCommand(PrintCommandHandler);
                ImportCommand = new RelayCommand(ImportCommandHandler);
                ExportCommand = new RelayCommand(ExportCommandHandler);
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow(ex);
            }
        }
        #endregion
        #region command handlers
        private void ExportCommandHandler(object sender)
        {
            try
            {
                // 此处默认『清单封面』
                string tempect = System.IO.Path.ChangeExtension(Node.TemplateFilePath(), ".docx");
                if (string.IsNullOrEmpty(tempect)) throw new Exception(string.Format("不存在模板文件！"));
                var save = new SaveFileDialog();
                // For a .docx path this builds the filter "封面(*.docx)|*.docx".
                save.Filter = $"封面(*{System.IO.Path.GetExtension(tempect).ToLower()})|*{System.IO.Path.GetExtension(tempect).ToLower()}";
                save.FileName = System.IO.Path.GetFileNameWithoutExtension(tempect);
                if (!(save.ShowDialog() ?? false)) return;
                GFileHelper.FileCopy(tempect, save.FileName);
                GMessageHelper.Success("封面导出成功");
                // Passing the folder to Process.Start opens it in the shell so the user sees the
                // exported file.
                System.Diagnostics.Process.Start(System.IO.Path.GetDirectoryName(save.FileName));
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow("导出失败", ex);
            }
            finally
            {
                // Runs in finally, so the action is logged on success, on failure and when the
                // dialog is cancelled.
                ServiceManager.DaldarenLogFrameworkAction(TORVIVO.Framework.FnSort.标书制作_章节文件_清单封面_导出按钮Up);
            }
        }
        private void ImportCommandHandler(object sender)
        {
            // Captured by the progress-task lambda below, so both the inner and outer error paths
            // report through the same pair of values.
            Boolean isSuc = true;
            String errMsg = String.Empty;
            try
            {
                if (Node == null) throw new Exception("未选中任何节点！");
                //选择文件
                var open = new OpenFileDialog();
                open.Filter = $"文件|{string.Format("*" + ".pdf;*" + ".docx")}";
                if (!(open.ShowDialog() ?? false)) return;
                var fileName = open.FileName;
                var fileInfo = new FileInfo(fileName);
                // The limit is in megabytes. A limit of 10 allows up to 10 * 1024 * 1024 =
                // 10485760 bytes.
                if (fileInfo.Length > ServiceManager.Region.导入文件大小限制 * 1024 * 1024)
                {
                    throw new Exception($"文件大小不能超过{ServiceManager.Region.导入文件大小限制}M！");
                }
                //导入操作
                TORVIVO.Framework.G7ProgressBarTasker.Start((pbar) =>
                {
                    try
                    {
                        // Each import gets a fresh GUID-named PDF in the temp data folder, and
                        // every branch below must leave its result there.
                        var temppdf = System.IO.Path.Combine(ServiceManager.TempDatas, $"{GuidHelper.GetGuid()}.pdf");
                        if (GFileHelper.IsDocName(fileName) || GFileHelper.IsDocxName(fileName))
                        {
                            pbar.SetPercent(5, "正在检查文件");
                            if (!WordHelper.IsDoc(fileName) && !WordHelper.IsDocx(fileName)) throw new Exception("文件被其他软件占用或者不是有效的doc/docx格式！");
                            pbar.SetPercent(25, "正在转换文件");
                            // isrun and taskex pass completion and any error from the conversion
                            // task back to this waiting loop.
                            var isrun = true;
                            Exception taskex = null;
                            GTasker.Run(() =>
                            {
                                try
                                {
                                    WordHelper.WordSaveToPDF(fileName, temppdf, true);
                                }
                                catch (Exception ex)
                                {
                                    taskex = ex;
                                }
                                finally
                                {
                                    isrun = false;
                                }
                            });
                            while (isrun)
                            {
                                // Moves a 25th of the remaining gap each 200 ms tick. From 25 it
                                // goes to 27.4, then about 29.7, and keeps approaching 85 without
                                // reaching it until the conversion ends.
                                if (pbar.Percent < 85) pbar.SetPercent(pbar.Percent + ((85.0 - pbar.Percent) / 25.0));//进度补偿
                                System.Threading.Thread.Sleep(200);
                            }
                            // Rethrows the conversion error on this thread, so the catch below
                            // logs it and marks the import failed.
                            if (taskex != null) throw taskex;
                        }
                        else if (GFileHelper.IsPDFName(fileName))
                        {
                            pbar.SetPercent(25, "正在检查文件");
                            var itempname = System.IO.Path.GetDirectoryName(temppdf) + "\\" + "TempPDF_" + System.IO.Path.GetFileNameWithoutExtension(fileName) + $"{TORVIVO.Framework.GuidHelper.GetGuid()}" + System.IO.Path.GetExtension(fileName);//先拷贝到临时文件夹，再移动到真正的位置，防止文件为空
                            // The copy written to temppdf comes from itempname, the second
                            // argument of the check, not from the user's original file.
                            if (!PDFHelper.CheckPdfProtection(fileName, itempname)) throw new Exception("不是有效的PDF文件或者不支持的编码格式！");
                            pbar.SetPercent(55, "正在存档文件");
                            GFileHelper.FileCopy(itempname, temppdf);// 把PDF文件复制过去
                        }
                        else if (GFileHelper.IsImageName(fileName))
                        {
                            pbar.SetPercent(5, "正在检查文件");
                            try
                            {
                                pbar.SetPercent(25, "正在转换文件");
                                PDFHelperOfIText7.InsertImgToPdf(fileName, temppdf);
                            }
                            catch (Exception ex)
                            {
                                // Wraps any image conversion error in a readable message and keeps
                                // the original as the inner exception.
                                throw new Exception("图片已损坏或者格式无法识别！", ex);
                            }
                        }
                        else
                        {
                            throw new Exception($"不支持的文件类型[{Path.GetExtension(fileName)}]");
                        }
                        pbar.SetPercent(85, "正在存档文件");
                        // Appends ".pdf" to the full template path instead of replacing its
                        // extension. OpenDocument and PrintCommandHandler read this same path.
                        var dest = $"{Node.TemplateFilePath()}.pdf";
                        GFileHelper.FileCopy(temppdf, dest); //移动到真正的位置；
                        Node.CommitAndMountUserFile(SecurityHelper.MD5FileHash(dest));
                        TORVIVO.Framework.GCache.RaiseFileChanged();
                        // The flag lives on the current DModel, not on the node. OpenDocument uses
                        // it to pick the PDF view.
                        DataModel<DModel>.Current.清单封面已导入 = true;
                        GMessageHelper.ShowSuccessInfo("导入成功");
                    }
                    catch (Exception ex)
                    {
                        isSuc = false;
                        errMsg = ex.Message.ToString();
                        ServiceManager.LogAndShow("操作失败", ex);
                    }
                    finally
                    {
                        // Runs on success and on failure, marshalled to the UI thread because
                        // Document feeds the view.
                        TORVIVO.Framework.GApplication.Invoke(() => OpenDocument());
                        Dictionary<String, String> logSwitch = new System.Collections.Generic.Dictionary<string, string>();
                        logSwitch.Add("导入结果", isSuc ? "成功" : "失败");
                        if (!isSuc) logSwitch.Add("失败返回原因", errMsg);
                        ServiceManager.DaldarenLogFrameworkAction(TORVIVO.Framework.FnSort.标书制作_章节文件_清单封面_导入按钮Up, logSwitch);
                    }
                }, "Import");

            }
            catch (Exception ex)
            {
                // Reached only for errors raised before or while starting the progress task, such
                // as a null node or an oversized file. isSuc is always false here, so the log
                // records a failure.
                isSuc = false;
                errMsg = ex.Message.ToString();
                ServiceManager.LogAndShow("导入失败", ex);
                Dictionary<String, String> logSwitch = new System.Collections.Generic.Dictionary<string, string>();
                logSwitch.Add("导入结果", isSuc ? "成功" : "失败");
                if (!isSuc) logSwitch.Add("失败返回原因", errMsg);
                ServiceManager.DaldarenLogFrameworkAction(TORVIVO.Framework.FnSort.标书制作_章节文件_清单封面_导入按钮Up, logSwitch);
            }

        }
        private void PrintCommandHandler(object sender)
        {
            // Logged before the try, so the click is recorded even when printing stops with a
            // warning or fails.
            ServiceManager.DaldarenLogFrameworkAction(TORVIVO.Framework.FnSort.标书制作_章节文件_清单封面_打印按钮Up);
            try
            {
                var tempect = $"{Node.TemplateFilePath()}.pdf";
                // The PDF exists only after an import has written it.
                if (!File.Exists(tempect)) { GMessageHelper.ShowWarningInfo("请生成清单报表后再打印！"); return; }
                var dir = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "DALMELIO");
                GFileHelper.DirectoryCreate(dir);
                // Ticks make each print copy's name distinct, so the printer is handed a copy
                // under the temp folder rather than the stored file.
                var tempfile = System.IO.Path.Combine(dir, $"TMP_{DateTime.Now.Ticks}.pdf");
                GFileHelper.FileCopy(tempect, tempfile);
                PrintHelper.PrintPDF(tempfile);
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow("打印失败", ex);
            }
        }
        #endregion
        #region methods
        /// <summary>
        /// 关闭此界面
        /// </summary>
        public void CloseDocument()
        {
            // Browser is static, so closing it affects every instance of this page.
            Browser.Close();
        }
        public void OpenDocument()         //打开文档
        {
            // When set, the stored PDF is loaded into the shared Browser. Otherwise the template
            // is shown as HTML with its page model from HtmlModels.
            if (DataModel<DModel>.Current.清单封面已导入)
            {
                var fazt = $"{Node.TemplateFilePath()}.pdf";
                Browser.LoadFile(fazt, false);
                this.Document = Browser;
            }
            else
            {
                // With no template there is nothing to show, so the view is cleared.
                if (!Node.HasTemplateFile()) { Document = null; return; }
                this.Document = DocumentHelper.OpenHtml(Node.TemplateFilePath(), HtmlModels.TryGetPageModel(Node.TemplateFilePath()));
            }
        }
        public override int SumErrorCount()
        {
            // No error checks run for this page, so the count is always 0.
            int errorNum = 0;
            return errorNum;
        }
        #endregion
    }
}
