/*
 * Backs the view of a PDF chapter node with flags, commands and a Document control. OpenDocument
 * derives CanPrinted, CanExportTemplateFile and CanEdited from the user, user-source and template
 * files the node has. It then shows the user PDF in a PdfBrowser that the whole class shares, a
 * download page for a non-PDF user file, or nothing. Import and edit build a PDF under TempDatas
 * and commit it to the node together with its source file. Both close the shared browser before
 * changing the node's files and call OpenDocument afterwards. Handlers log and show exceptions
 * instead of rethrowing, and they record actions through ServiceManager.
 */
using System;
using TORVIVO.Framework;
using System.Diagnostics;
using System.Windows;
using System.IO;
using System.Windows.Controls;
using Microsoft.Win32;
using System.Collections.Generic;

namespace TORVIVO.ComnBidderV5
{
    public class PM_章节文件_PDF : BaseFileSegmentPage
    {
        /// <summary>
        /// Shared by every instance, so loading or closing it from one page affects any page whose
        /// Document is this browser.
        /// </summary>
        private static PdfBrowser Browser = new PdfBrowser();
        private bool canEdited;
        public bool CanEdited
        {
            get { return canEdited; }
            set
            {
                if (canEdited == value) return;
                canEdited = value;
                RaisePropertyChanged("CanEdited");
            }
        }

        private bool canPrinted;
        public bool CanPrinted
        {
            get { return canPrinted; }
            set
            {
                if (canPrinted == value) return;
                canPrinted = value;
                RaisePropertyChanged("CanPrinted");
            }
        }
        private bool canExportTemplateFile;
        public bool CanExportTemplateFile
        {
            get { return canExportTemplateFile; }
            set
            {
                if (canExportTemplateFile == value) return;
                canExportTemplateFile = value;
                RaisePropertyChanged("CanExportTemplateFile");
            }
        }

        private PDF节点 node;
        public PDF节点 Node
        {
            get { return node; }
            set
            {
                if (Equals(node, value)) return;
                node = value;
                RaisePropertyChanged("Node");
            }
        }
        private UserControl document;
        public UserControl Document
        {
            get { return document; }
            set
            {
                // Reassigning the same shared browser after it has loaded another file raises no
                // change notification, because the reference is unchanged.
                if (ReferenceEquals(document, value)) return;
                document = value;
                RaisePropertyChanged("Document");
            }
        }


        private RelayCommand printCommand;
        public RelayCommand PrintCommand
        {
            get { return printCommand; }
            set
            {
                if (Equals(printCommand, value)) return;
                printCommand = value;
                RaisePropertyChanged("PrintCommand");
            }
        }

        private RelayCommand exportCommand;
        public RelayCommand ExportCommand
        {
            get { return exportCommand; }
            set
            {
                if (Equals(exportCommand, value)) return;
                exportCommand = value;
                RaisePropertyChanged("ExportCommand");
            }
        }

        private RelayCommand importCommand;
        public RelayCommand ImportCommand
        {
            get { return importCommand; }
            set
            {
                if (Equals(importCommand, value)) return;
                importCommand = value;
                RaisePropertyChanged("ImportCommand");
            }
        }

        private RelayCommand editCommand;
        public RelayCommand EditCommand
        {
            get { return editCommand; }
            set
            {
                if (Equals(editCommand, value)) return;
                editCommand = value;
                RaisePropertyChanged("EditCommand");
            }
        }
        private RelayCommand selectBRIRALINCommand;
        public RelayCommand SelectBRIRALINCommand
        {
            get { return selectBRIRALINCommand; }
            set
            {
                if (Equals(selectBRIRALINCommand, value)) return;
                selectBRIRALINCommand = value;
                RaisePropertyChanged("SelectBRIRALINCommand");

            }
        }
        private RelayCommand editPDFItemCommand;
        public RelayCommand EditPDFItemCommand
        {
            get { return editPDFItemCommand; }
            set
            {
                if (Equals(editPDFItemCommand, value)) return;
                editPDFItemCommand = value;
                RaisePropertyChanged("EditPDFItemCommand");

            }
        }
        /// <summary>
        /// Set from the template/enterprise-library lookup table in the constructor and again after
        /// the config form closes.
        /// </summary>
        private bool selectBRIRALINVisibility;
        public bool SelectBRIRALINVisibility
        {
            get { return selectBRIRALINVisibility; }
            set
            {
                if (selectBRIRALINVisibility == value) return;
                selectBRIRALINVisibility = value;
                RaisePropertyChanged("SelectBRIRALINVisibility");
            }
        }

        /// <summary>
        /// Holds the config form that is open, so a new click can close it before showing another.
        /// </summary>
        private frmPDFNodeConfig frmConfig = null;
        /// <summary>
        /// Wires all six commands to their handlers. The flags and Document keep their defaults
        /// until OpenDocument is called.
        /// </summary>
        public PM_章节文件_PDF(PDF节点 node)
        {
            try
            {
                Node = node;
                PrintCommand = new RelayCommand(PrintCommandHandler);
                ExportCommand = new RelayCommand(ExportCommandHandler);
                ImportCommand = new RelayCommand(ImportCommandHandler);
                EditCommand = new RelayCommand(EditCommandHanlder);
                EditPDFItemCommand = new RelayCommand(EditPDFItemCommandHandler);
                SelectBRIRALINCommand = new RelayCommand(SelectBRIRALINCommandHandler);

                // The lookup table is filled only when it is empty. The key joins the current
                // template name and the node's DocumentID with an underscore: a template named A
                // with DocumentID 12 gives "A_12".
                if (G7EnumDic.范本企业库对照表.Count == 0)
                    G7EnumDic.InitTemplateVSQYKDatas();
                SelectBRIRALINVisibility = G7EnumDic.范本企业库对照表.ContainsKey($"{DataModel<DModel>.Current.范本名称}_{Node.DocumentID}");

            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow(ex);
            }
        }
        /// <summary>
        /// Must run on the UI thread. Import, edit, selection and the config form all call it
        /// through GApplication.Invoke or from the form's closed event.
        /// </summary>
        public void OpenDocument()
        {

            // 只打开已经导入的pdf
            CanPrinted = Node.HasUserFile && Node.UserFilePath().IsPDFName();

            //是否可以导出模板文件
            CanExportTemplateFile = Node.HasTemplateFile();

            // Prefers the user's source file, then the template, else an empty name. This mirrors
            // the file choice in EditCommandHanlder, so Edit is enabled only when that handler
            // would accept the file as Word.
            var filename = Node.HasUserSourceFile ? Node.UserSourceFilePath() : Node.HasTemplateFile() ? Node.TemplateFilePath() : "";
            if (filename.IsDocName() || filename.IsDocxName())
                CanEdited = true;
            else
                CanEdited = false;

            // Three outcomes: no user file leaves the view empty, a .pdf user file goes to the
            // shared browser, and any other user file is offered as a download page.
            if (!Node.HasUserFile)
            {
                Document = null;
            }
            else if (Node.UserFilePath().IsPDFName())
            {
                Browser.LoadFile(Node.UserFilePath(), false);
                Document = Browser;
            }
            else
            {
                Document = ServiceManager.CreatePage(new PM_文件下载_附件(Node.UserFilePath()));
            }
        }

        /// <summary>
        /// Called before import, edit and selection replace the node's files, with OpenDocument
        /// called once they finish.
        /// </summary>
        public void CloseDocument()
        {
            Browser.Close();
        }
        #region 打印
        /// <summary>
        /// Prints a copy rather than the user file itself. The PDF is copied into WELDANIA7 under
        /// the system temp folder with the tick count appended, so report.pdf becomes
        /// report_&lt;ticks&gt;.pdf. The log entry is written before the try, so it is recorded
        /// even when printing fails. When Title is empty, the file name stands in for it.
        /// </summary>
        private void PrintCommandHandler(object sender)
        {
            var title = string.IsNullOrEmpty(Title) ? Path.GetFileNameWithoutExtension(Node.UserFilePath()) : Title;
            ServiceManager.DaldarenLogFrameworkAction(FnSort.保存章节PDF, new Dictionary<string, string>() { { "节点名称",title } });
            try
            {
                var pdfsource = Node.UserFilePath();
                var dir = Path.Combine(Path.GetTempPath(), "WELDANIA7");
                dir.DirectoryCreate();
                var pdftemp = Path.Combine(dir, $"{Path.GetFileNameWithoutExtension(pdfsource)}_{DateTime.Now.Ticks}.pdf");
                pdfsource.FileCopy(pdftemp);
                pdftemp.PrintPDF();
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow("打印失败", ex);
            }
        }
        #endregion

        #region 导出

        /// <summary>
        /// Copies the node's template file to a location the user picks. The filter is built from
        /// the template's own name and lowercased extension: Plan.DOCX gives "Plan(*.docx)|*.docx".
        /// The finally logs the export after a success, a failure or a cancelled dialog.
        /// </summary>
        private void ExportCommandHandler(object sender)
        {
            try
            {
                var template = Node.TemplateFilePath();
                if (string.IsNullOrEmpty(template)) throw new Exception($"不存在模板文件！");
                // 1、下载
                var sfd = new SaveFileDialog
                {
                    Filter = $"{Path.GetFileNameWithoutExtension(template) }(*{Path.GetExtension(template).ToLower()})|*{Path.GetExtension(template).ToLower()}",
                    FileName = Path.GetFileNameWithoutExtension(template)
                };
                if (sfd.ShowDialog() != true) return;

                template.FileCopy(sfd.FileName);
                GMessageHelper.Success("导出成功！");
                // Opens the destination folder through the shell once the copy has succeeded.
                Process.Start(Path.GetDirectoryName(sfd.FileName));
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow("导出失败", ex);
            }
            finally
            {
                ServiceManager.DaldarenLogFrameworkAction(FnSort.导出投标处模板文件, new Dictionary<string, string>() { { "节点名称", Title } });
            }
        }

        #endregion

        #region 导入
        private void ImportCommandHandler(object sender)
        {
            // These locals are captured by the background task and by the outer catch, so both
            // paths log status, reason and duration in the same shape.
            var startTime = DateTime.Now;
            var isSuc = true;
            var errMsg = string.Empty;
            try
            {
                if (Node == null) throw new Exception("未选中任何节点！");
                var op = new OpenFileDialog
                {
                    Filter = $"文件|{Node.Extensions}"
                };
                // Cancelling the dialog returns before anything is logged.
                if (op.ShowDialog() != true) return;


                ServiceManager.DaldarenLogFrameworkAction(FnSort.导入章节按钮, null);
                var source = op.FileName;
                var fi = new FileInfo(source);
                // The limit is in megabytes: a limit of 20 allows up to 20 × 1024 × 1024 =
                // 20971520 bytes.
                if (fi.Length > ServiceManager.Region.导入文件大小限制 * 1024 * 1024)
                {
                    throw new Exception($"文件大小不能超过{ServiceManager.Region.导入文件大小限制}M！");
                }
                // The rest runs inside a progress task that catches its own exceptions. The outer
                // catch therefore only sees failures from the node check, the dialog, the size
                // check and starting the task.
                G7ProgressBarTasker.Start(pbar =>
                {
                    try
                    {
                        GApplication.Invoke(() => CloseDocument());
                        // A fresh GUID-named target under TempDatas. Every conversion branch
                        // writes the PDF that will be committed here, except the last, which
                        // replaces it with the source.
                        var tempfile = Path.Combine(ServiceManager.TempDatas, $"{GuidHelper.GetGuid()}.pdf");
                        if (source.IsDocName() || source.IsDocxName())
                        {
                            //Word转PDF
                            pbar.SetPercent(5, "正在检查文件");
                            // Unlike the name check above, this checks the file itself, which
                            // fails for a locked or malformed document.
                            if (!source.IsDoc() && !source.IsDocx()) throw new Exception("文件被其他软件占用或者不是有效的doc/docx格式！");
                            pbar.SetPercent(25, "正在转换文件");
                            ServiceManager.LogDebug("正在转换Word文件");
                            var isrun = true;
                            Exception taskex = null;
                            // Conversion runs on another task while this thread animates the bar.
                            // The finally clears isrun, so the loop below ends even when
                            // conversion throws.
                            GTasker.Run(() =>
                            {
                                try
                                {
                                    source.WordSaveToPDF(tempfile);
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
                            // Each 200 ms tick moves the bar 1/25 of the remaining gap to 85. From
                            // 25 it goes to 27.4, then 29.704, getting closer to 85 without
                            // reaching it.
                            while (isrun)
                            {
                                if (pbar.Percent < 85)
                                    pbar.SetPercent(pbar.Percent + (85 - pbar.Percent) / 25d);
                                System.Threading.Thread.Sleep(200);
                            }
                            // The conversion error is rethrown on this thread, so the surrounding
                            // catch logs it and the finally still reopens the document.
                            if (taskex != null) throw taskex;
                        }

                        else if (source.IsPDFName())
                        {
                            pbar.SetPercent(25, "正在检查文件");
                            // The path is built from the source name plus a GUID inside the
                            // TempDatas folder. After the protection check, the file at this path,
                            // not the original source, is what gets archived.
                            var temp_SavePath = Path.GetDirectoryName(tempfile) + "\\TempPDF_" + Path.GetFileNameWithoutExtension(source) + GuidHelper.GetGuid() + Path.GetExtension(source);
                            if (PDFHelper.CheckPdfProtection(source, temp_SavePath) == false) throw new Exception("不是有效的PDF文件或者不支持的编码格式！");

                            pbar.SetPercent(55, "正在存档文件");
                            temp_SavePath.FileCopy(tempfile);
                        }
                        else if (source.IsImageName())
                        {
                            pbar.SetPercent(5, "正在检查文件");
                            try
                            {
                                pbar.SetPercent(25, "正在转换文件");
                                ServiceManager.LogDebug("正在转换Image文件");
                                // Wraps the image in a new PDF. Any failure is rethrown with a
                                // fixed message, and the original becomes the inner exception.
                                PDFHelperOfIText7.InsertImgToPdf(source, tempfile);
                            }
                            catch (Exception ex)
                            {
                                throw new Exception("图片已损坏或者格式无法识别！", ex);
                            }
                        }
                        else if (Node.Extensions.Contains($"*{Path.GetExtension(source)};"))
                        {
                            pbar.SetPercent(5, "正在检查文件");
                            tempfile = source;
                        }
                        else
                        {
                            throw new Exception($"不支持的文件类型[{Path.GetExtension(source)}]");
                        }

                        pbar.SetPercent(85, "正在存档文件");
                        // The old user and source files are cleared before the new PDF and the
                        // original source are committed as a pair.
                        Node.ClearAndDeleteUserFileUserSourceFile();
                        Node.CommitAndMountUserFile(tempfile, source);
                        GCache.RaiseFileChanged();
                        isSuc = true;
                    }
                    catch (Exception ex)
                    {
                        isSuc = false;
                        errMsg = ex.Message.ToString();
                        ServiceManager.LogAndShow("", ex);
                    }
                    finally
                    {
                        // Runs on success and failure alike, so the view always reflects the
                        // node's current files. Each attempt logs one import entry with status and
                        // elapsed seconds.
                        GApplication.Invoke(() => OpenDocument());
                        var d = new Dictionary<string, string>();
                        d.Add("状态", isSuc ? "成功" : "失败");
                        if (!isSuc) d.Add("失败的原因", errMsg);
                        d.Add("时长", $"{(DateTime.Now - startTime).TotalSeconds} 秒");
                        ServiceManager.DaldarenLogFrameworkAction(FnSort.导入操作, d);
                    }

                }, "Import");
            }
            catch (Exception ex)
            {
                // Reached only for failures before or while starting the progress task, so the
                // same import entry is logged here instead.
                isSuc = false;
                errMsg = ex.Message.ToString();
                var d = new Dictionary<string, string>();
                d.Add("状态", isSuc ? "成功" : "失败");
                if (!isSuc) d.Add("失败的原因", errMsg);
                d.Add("时长", $"{(DateTime.Now - startTime).TotalSeconds} 秒");
                ServiceManager.DaldarenLogFrameworkAction(FnSort.导入操作, d);
                ServiceManager.LogAndShow("导入失败", ex);
            }
        }
        #endregion

        #region 编辑
        /// <summary>
        /// Opens the Word file in G7WordEditor, then waits in a progress task until the editor
        /// leaves Ready and reaches Closed. It then converts the document to a PDF and commits
        /// both. The MD5 hashes taken before and after only fill the log's modified flag;
        /// conversion and commit happen even when the file is unchanged.
        /// </summary>
        private void EditCommandHanlder(object sender)
        {
            try
            {
                if (Node == null) throw new Exception("未选中任何节点！");
                var startTime = DateTime.Now;// 用于统计编辑时长
                // With no user source file, the template itself is opened, converted and passed to
                // the commit as the source.
                var template = Node.HasUserSourceFile ? Node.UserSourceFilePath() : Node.TemplateFilePath();
                if (!template.IsDocName() && !template.IsDocxName()) throw new Exception("目前只支持编辑Word文档");
                var smd5 = SecurityHelper.MD5FileHash(template);

                // The editor starts before the progress task, which only polls its Status every 50
                // ms.
                var editor = G7WordEditor.Start(template);
                G7ProgressBarTasker.Start(pbar =>
                {
                    pbar.SetPercent(10, "正在打开Word文档，请稍候");
                    while (editor.Status == G7WordEditor.EStatus.Ready) System.Threading.Thread.Sleep(50);

                    pbar.SetPercent(20, "正在编辑Word文档，请关闭再操作");
                    while (editor.Status != G7WordEditor.EStatus.Closed) System.Threading.Thread.Sleep(50); //让它等关闭

                    // The document is closed only after the editor reports Closed, and the file is
                    // hashed after the 2-second pause.
                    GApplication.Invoke(() => CloseDocument());
                    pbar.SetPercent(30, "正在准备Word文档");
                    System.Threading.Thread.Sleep(2000);

                    var nmd5 = SecurityHelper.MD5FileHash(template);
                    pbar.SetPercent(40, "正在转换Word文档");
                    var pdf = Path.Combine(ServiceManager.TempDatas, $"{GuidHelper.GetGuid()}.pdf");
                    template.WordSaveToPDF(pdf);

                    pbar.SetPercent(75, "正在打开PDF文件");

                    Node.CommitAndMountUserFile(pdf, template);

                    System.Threading.Thread.Sleep(500);
                    GApplication.Invoke(() => OpenDocument());
                    GCache.RaiseFileChanged();

                    // Logging runs on a separate task after a 2.5-second delay. Because startTime
                    // is taken before the editor starts, the logged time covers editing,
                    // conversion and the pauses.
                    GTasker.Run(() =>
                    {
                        System.Threading.Thread.Sleep(2500);
                        var d = new Dictionary<string, string>();
                        d.Add("N0001", ServiceManager.SlnService.CurrentSln.Project.GUID);
                        d.Add("节点名称", Title);
                        d.Add("是否修改", (nmd5 == smd5) ? "未修改" : "修改");
                        d.Add("操作时间", $"{(DateTime.Now - startTime).TotalSeconds} 秒");
                        ServiceManager.LogAction(FnSort.编辑章节文件Word成功, d);
                    });
                }, "Edit");
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow(ex);
            }
        }
        /// <summary>
        /// Runs the function registered under "挑选企业库资料" for the node between closing and reopening
        /// the document. The inner finally reopens even when that function throws. The outer
        /// finally logs the click in every case, including when Node is null.
        /// </summary>
        private void SelectBRIRALINCommandHandler(object sender)
        {
            try
            {
                if (Node == null) throw new Exception("选择需挑选资料章节再点击挑选资料按钮！");
                GApplication.Invoke(() => CloseDocument());

                try
                {
                    HtmlExpButtonHelper.ReadFunc("挑选企业库资料")(Node);
                }
                finally
                {
                    GApplication.Invoke(() => OpenDocument());
                }
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow(ex);
            }
            finally
            {
                ServiceManager.DaldarenLogFrameworkAction(FnSort.挑选企业库按钮, null);
            }
        }

        /// <summary>
        /// Keeps at most one config form open. Closing an earlier form fires its own FormClosed
        /// handler, so that reopen and refresh run before the new form appears.
        /// </summary>
        private void EditPDFItemCommandHandler(object sender)
        {
            try
            {
                frmConfig?.Close();
                frmConfig = new frmPDFNodeConfig(Node);
                frmConfig.Show();
                // When the form closes, the document is reopened and the lookup table is rebuilt
                // unconditionally, unlike the constructor's fill-if-empty. Visibility is then
                // recomputed with the same template-and-DocumentID key.
                frmConfig.FormClosed += (s, e) =>
                {
                    OpenDocument();
                    G7EnumDic.InitTemplateVSQYKDatas();
                    SelectBRIRALINVisibility = G7EnumDic.范本企业库对照表.ContainsKey($"{DataModel<DModel>.Current.范本名称}_{Node.DocumentID}");
                };

            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow(ex);
            }

        }
        #endregion
        /// <summary>
        /// Reports no errors for this chapter type.
        /// </summary>
        public override int SumErrorCount()
        {
            return 0;
        }
    }
}
