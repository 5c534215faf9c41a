/*
 * Holds the state and commands for one 清单节点 page, where the user attaches, removes and saves out
 * two files: a spreadsheet (.xls, .xlsx or .xml) kept as the node's user source file, and a PDF
 * kept as its user file. The constructor reads the two imported flags from the node and the two
 * display names from the DataModel keys "BQExcelFilePath" and "BQPDFFilePath", then wires six
 * RelayCommands. Imports pick a file, check its size, then copy it into node storage inside a
 * G7ProgressBarTasker task. Deletes and downloads reuse the same node paths and keys; errors go to
 * ServiceManager.LogAndShow.
 */
using TORVIVO.Framework;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace TORVIVO.ComnBidderV5
{
    public class PM_章节文件_清单_EXCEL_XML : BaseFileSegmentPage
    {
        #region P清单节点
        /// <summary>
        /// Node whose Documents entries and file paths every handler reads and writes; each handler
        /// checks it for null before doing anything else.
        /// </summary>
        private 清单节点 p_清单节点 = null;
        /// <summary>
        /// 清单节点
        /// </summary>
        public 清单节点 Node
        {
            get { return p_清单节点; }
            // Every setter in this class returns early when the value is unchanged, so
            // PropertyChanged is raised only for real changes and repeated assignments do not
            // refresh bindings.
            set
            {
                if (Object.Equals(p_清单节点, value)) return;
                p_清单节点 = value;
                RaisePropertyChanged("Node");
            }
        }
        #endregion

        #region P是否导入EXCEL
        /// <summary>
        /// Set from Node.HasUserSourceFile at construction, set to true after a successful
        /// spreadsheet import and set to false after a delete.
        /// </summary>
        private bool p_IsExcelImported = false;
        /// <summary>
        /// 是否导入EXCEL
        /// </summary>
        public bool IsExcelImported
        {
            get { return p_IsExcelImported; }
            set
            {
                if (p_IsExcelImported == value) return;
                p_IsExcelImported = value;
                RaisePropertyChanged("IsExcelImported");
            }
        }
        #endregion

        #region P是否导入PDF
        private bool p_IsPDFImported = false;
        /// <summary>
        /// 是否导入PDF
        /// </summary>
        public bool IsPDFImported
        {
            get { return p_IsPDFImported; }
            set
            {
                if (p_IsPDFImported == value) return;
                p_IsPDFImported = value;
                RaisePropertyChanged("IsPDFImported");
            }
        }
        #endregion

        #region PExcelFilePath
        /// <summary>
        /// Only the original file name, without its folder, as last saved under "BQExcelFilePath";
        /// it is empty after a delete.
        /// </summary>
        private string p_ExcelFilePath = null;
        /// <summary>
        /// ExcelFilePath
        /// </summary>
        public string ExcelFilePath
        {
            get { return p_ExcelFilePath; }
            set
            {
                // Ordinal comparison means a name that differs only in letter case still counts as
                // a change and raises PropertyChanged.
                if (String.Equals(p_ExcelFilePath, value, StringComparison.Ordinal)) return;
                p_ExcelFilePath = value;
                RaisePropertyChanged("ExcelFilePath");
            }
        }
        #endregion

        #region PPDFFilePath
        private string p_PDFFilePath = null;
        /// <summary>
        /// PDFFilePath
        /// </summary>
        public string PDFFilePath
        {
            get { return p_PDFFilePath; }
            set
            {
                if (String.Equals(p_PDFFilePath, value, StringComparison.Ordinal)) return;
                p_PDFFilePath = value;
                RaisePropertyChanged("PDFFilePath");
            }
        }
        #endregion

        #region PImportExcelCommand
        /// <summary>
        /// The six command properties are assigned once in the constructor; if the constructor
        /// throws first, they stay null.
        /// </summary>
        private RelayCommand p_ImportExcelCommand = null;
        /// <summary>
        /// ImportExcelCommand
        /// </summary>
        public RelayCommand ImportExcelCommand
        {
            get { return p_ImportExcelCommand; }
            set
            {
                if (Object.Equals(p_ImportExcelCommand, value)) return;
                p_ImportExcelCommand = value;
                RaisePropertyChanged("ImportExcelCommand");
            }
        }
        #endregion

        #region PDeleteExcelCommand
        private RelayCommand p_DeleteExcelCommand = null;
        /// <summary>
        /// DeleteExcelCommand
        /// </summary>
        public RelayCommand DeleteExcelCommand
        {
            get { return p_DeleteExcelCommand; }
            set
            {
                if (Object.Equals(p_DeleteExcelCommand, value)) return;
                p_DeleteExcelCommand = value;
                RaisePropertyChanged("DeleteExcelCommand");
            }
        }
        #endregion

        #region PDownloadExcelCommand
        private RelayCommand p_DownloadExcelCommand = null;
        /// <summary>
        /// DownloadExcelCommand
        /// </summary>
        public RelayCommand DownloadExcelCommand
        {
            get { return p_DownloadExcelCommand; }
            set
            {
                if (Object.Equals(p_DownloadExcelCommand, value)) return;
                p_DownloadExcelCommand = value;
                RaisePropertyChanged("DownloadExcelCommand");
            }
        }
        #endregion

        #region P上传pdfClick
        private RelayCommand p_ImportPDFCommand = null;
        /// <summary>
        /// 上传pdfClick
        /// </summary>
        public RelayCommand ImportPDFCommand
        {
            get { return p_ImportPDFCommand; }
            set
            {
                if (Object.Equals(p_ImportPDFCommand, value)) return;
                p_ImportPDFCommand = value;
                RaisePropertyChanged("ImportPDFCommand");
            }
        }
        #endregion

        #region P删除文件Click
        private RelayCommand p_DeletePDFCommand = null;
        /// <summary>
        /// 删除文件Click
        /// </summary>
        public RelayCommand DeletePDFCommand
        {
            get { return p_DeletePDFCommand; }
            set
            {
                if (Object.Equals(p_DeletePDFCommand, value)) return;
                p_DeletePDFCommand = value;
                RaisePropertyChanged("DeletePDFCommand");
            }
        }
        #endregion

        #region P下载文件Click
        private RelayCommand p_DownloadPDFCommand = null;
        /// <summary>
        /// 下载文件Click
        /// </summary>
        public RelayCommand DownloadPDFCommand
        {
            get { return p_DownloadPDFCommand; }
            set
            {
                if (Object.Equals(p_DownloadPDFCommand, value)) return;
                p_DownloadPDFCommand = value;
                RaisePropertyChanged("DownloadPDFCommand");
            }
        }
        #endregion

        #region C01 构造
        /// <summary>
        /// The flags come from the node, while the display names come from the DataModel store, so
        /// the two are kept in step only through the import and delete handlers below. A null node
        /// makes Node.HasUserSourceFile throw; the catch logs it, and the command properties are
        /// then never assigned.
        /// </summary>
        public PM_章节文件_清单_EXCEL_XML(清单节点 node)
        {
            try
            {
                Node = node;

                IsExcelImported = Node.HasUserSourceFile;
                // The default "" means a missing key shows as an empty name rather than null.
                ExcelFilePath = DataModel<DModel>.Current.ReadValue("BQExcelFilePath", "");
                IsPDFImported = Node.HasUserFile;
                PDFFilePath = DataModel<DModel>.Current.ReadValue("BQPDFFilePath", "");

                // The Excel and PDF commands form two parallel sets: import, delete and download
                // for the user source file, and the same three for the user file.
                ImportExcelCommand = new RelayCommand(ImportExcelCommandHandler);
                DeleteExcelCommand = new RelayCommand(DeleteExcelCommandHandler);
                DownloadExcelCommand = new RelayCommand(DownloadExcelCommandHandler);

                ImportPDFCommand = new RelayCommand(ImportPDFCommandHandler);
                DeletePDFCommand = new RelayCommand(DeletePDFCommandHandler);
                DownloadPDFCommand = new RelayCommand(DownloadPDFCommandHandler);
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow(ex);
            }
        }
        #endregion

        #region M05 导入Excel
        /// <summary>
        /// The checks that run before the progress task (node, dialog, size) throw to the outer
        /// catch, which shows "导入失败". Failures inside the task go to its own catch instead, so they
        /// never reach the outer handler.
        /// </summary>
        private void ImportExcelCommandHandler(object sender)
        {
            try
            {
                if (Node == null) throw new Exception("未选中任何节点！");

                // Taken before the dialog opens, so the logged 操作用时 covers the time the user
                // spends choosing a file plus the size check.
                DateTime startTime = DateTime.Now;

                OpenFileDialog d = new OpenFileDialog()
                {
                    Filter = "Excel文件|*.xls;*.xlsx;*.xml;",
                    Multiselect = false,
                };
                // ShowDialog returns a nullable bool; comparing with true treats both false and
                // null as a cancel and leaves all state unchanged.
                if (d.ShowDialog() != true) return;

                string SourceFilePath = d.FileName;
                FileInfo fileInfo = new FileInfo(SourceFilePath);
                // The limit is 100 * 1024 * 1024 = 104,857,600 bytes. The test is strictly
                // greater-than, so a file of exactly that size is accepted.
                if (fileInfo.Length > 100 * 1024 * 1024)     //看下附件是否超过100M
                {
                    throw new Exception("文件大小不能超过100M！");
                }

                // The lambda receives the progress bar and moves it from 10 to 50 to 100 percent.
                // "ImportBQ" is passed as the task's name.
                G7ProgressBarTasker.Start((G7ProgressBar pbar) =>
                {
                    try
                    {
                        pbar.Percent = 10;

                        // Usage tags for ServiceManager.LogAction: the current project's GUID
                        // under "N0001", the size, and the elapsed seconds. The key joins the
                        // function name with this page's Title.
                        Dictionary<string, string> tagValues = new Dictionary<string, string>();
                        tagValues.Add("N0001", ServiceManager.SlnService.CurrentSln.Project.GUID);
                        if (fileInfo != null)
                        {
                            // Size is rounded up to whole megabytes: 1,572,864 bytes is 1.5 MB,
                            // and Math.Ceiling reports it as "2 MB".
                            tagValues.Add("fileSize", string.Format("{0} MB", Math.Ceiling(fileInfo.Length / 1024d / 1024d)));
                        }
                        tagValues.Add("操作用时", string.Format("{0} 秒", (DateTime.Now - startTime).TotalSeconds));
                        string key = FnSort.导入清单Excel.Name() + this.Title;
                        ServiceManager.LogAction(FnSort.导入清单Excel, key, tagValues);

                        pbar.Percent = 50;

                        // The extension is checked again here. An unsupported one throws before
                        // Node.Documents or any file is touched, and the inner catch reports it.
                        if (SourceFilePath.IsXlsName() || SourceFilePath.IsXlsxName() || SourceFilePath.IsXMLName())
                        {
                            // Relative location under 用户文件\原始, named from the DocumentID plus the
                            // source extension. For DocumentID D1 and book.xlsx this gives
                            // 用户文件\原始\D1.xlsx. It is assigned before the delete and copy, so both
                            // of those use Node.UserSourceFilePath() as of this new setting.
                            Node.Documents.UserSourceFile = Path.Combine("用户文件", "原始", $"{Node.DocumentID}{Path.GetExtension(SourceFilePath)}");
                            if (Node.HasUserSourceFile) Node.UserSourceFilePath().FileDelete();
                            SourceFilePath.FileCopy(Node.UserSourceFilePath());
                            // Only the file name is stored, for example book.xlsx for
                            // C:\data\book.xlsx. It is read straight back so the bound property
                            // matches what is persisted.
                            DataModel<DModel>.Current.WriteValue("BQExcelFilePath", Path.GetFileName(SourceFilePath));
                            ExcelFilePath = DataModel<DModel>.Current.ReadValue("BQExcelFilePath", null);
                            IsExcelImported = true;
                        }
                        else
                        {
                            throw new Exception($"不支持的文件类型[{Path.GetExtension(SourceFilePath)}]");
                        }
                        pbar.Percent = 100;
                        // Reached only when the copy succeeds; a thrown exception skips the
                        // file-changed notice.
                        GCache.RaiseFileChanged();
                    }
                    catch (Exception ex)
                    {
                        ServiceManager.LogAndShow(ex);
                    }
                }, "ImportBQ");
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow("导入失败", ex);
            }
        }
        #endregion

        #region M06 删除Excel清单文件
        /// <summary>
        /// Asks for confirmation first; declining returns without changes. A confirmed delete
        /// removes the stored copy only if one exists, but it always clears the saved name and the
        /// flag.
        /// </summary>
        private void DeleteExcelCommandHandler(object sender)
        {
            try
            {
                if (Node == null) throw new Exception("未选中任何节点！");
                if (!GMessageHelper.Question("Excel清单是必传文件，是否确定删除？")) return;

                if (Node.HasUserSourceFile) Node.UserSourceFilePath().FileDelete();
                DataModel<DModel>.Current.WriteValue("BQExcelFilePath", "");
                ExcelFilePath = "";
                IsExcelImported = false;
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow("删除失败", ex);
            }
        }
        #endregion

        #region M07 下载Excel附件
        /// <summary>
        /// Does nothing when the node has no user source file; no message is shown in that case.
        /// </summary>
        private void DownloadExcelCommandHandler(object sender)
        {
            try
            {
                if (Node == null) throw new Exception("未选中任何节点！");
                if (Node.HasUserSourceFile)
                {
                    string fpath = Node.UserSourceFilePath();
                    // The filter is built in two stages. The interpolated string turns {{0}} into
                    // {0}, then String.Format fills in the lowercased extension. For a stored file
                    // D1.XLSX this gives "D1(*.xlsx)|*.xlsx". The suggested name is the user's
                    // original file name without its extension.
                    SaveFileDialog d = new SaveFileDialog()
                    {
                        Filter = String.Format($"{Path.GetFileNameWithoutExtension(fpath)}(*{{0}})|*{{0}}", Path.GetExtension(fpath).ToLower()),
                        FileName = Path.GetFileNameWithoutExtension(DataModel<DModel>.Current.ReadValue("BQExcelFilePath", null))
                    };
                    if (d.ShowDialog() != true) return;

                    fpath.FileCopy(d.FileName);

                    GMessageHelper.Success("下载成功！");
                    // Starting a directory path through Process.Start opens that folder in the
                    // shell, so the user sees the saved copy.
                    Process.Start(Path.GetDirectoryName(d.FileName));
                }
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow("下载失败", ex);
            }
        }
        #endregion

        #region ★★★ 电子件： PDF格式 ★★★

        #region M03 导入PDF
        /// <summary>
        /// Same flow as the spreadsheet import, with a PDF-only dialog filter and extension check.
        /// It also records a content hash of the stored file.
        /// </summary>
        private void ImportPDFCommandHandler(object sender)
        {
            try
            {
                if (Node == null) throw new Exception("未选中任何节点！");

                DateTime startTime = DateTime.Now;

                OpenFileDialog d = new OpenFileDialog()
                {
                    Filter = "PDF文件|*.pdf;",
                    Multiselect = false,
                };
                if (d.ShowDialog() != true) return;

                string SourceFilePath = d.FileName;
                FileInfo fileInfo = new FileInfo(SourceFilePath);
                if (fileInfo.Length > 100 * 1024 * 1024)     //看下附件是否超过100M
                {
                    throw new Exception("文件大小不能超过100M！");
                }

                G7ProgressBarTasker.Start((G7ProgressBar pbar) =>
                {
                    try
                    {
                        pbar.Percent = 10;

                        Dictionary<string, string> tagValues = new Dictionary<string, string>();
                        tagValues.Add("N0001", ServiceManager.SlnService.CurrentSln.Project.GUID);
                        if (fileInfo != null)
                        {
                            tagValues.Add("fileSize", string.Format("{0} MB", Math.Ceiling(fileInfo.Length / 1024d / 1024d)));
                        }
                        tagValues.Add("操作用时", string.Format("{0} 秒", (DateTime.Now - startTime).TotalSeconds));
                        string key = FnSort.导入清单Excel.Name() + this.Title;
                        ServiceManager.LogAction(FnSort.导入清单Excel, key, tagValues);

                        pbar.Percent = 50;

                        // Any name that fails IsPDFName throws here, before
                        // Node.Documents.UserFile is reassigned.
                        if (SourceFilePath.IsPDFName())
                        {
                            // PDFs go directly under 用户文件 rather than its 原始 subfolder. For
                            // DocumentID D1 this gives 用户文件\D1.pdf.
                            Node.Documents.UserFile = Path.Combine("用户文件", $"{Node.DocumentID}{Path.GetExtension(SourceFilePath)}");
                            if (Node.HasUserFile) Node.UserFilePath().FileDelete();
                            SourceFilePath.FileCopy(Node.UserFilePath());
                            // Computed from the copy in node storage after the copy step, so
                            // FileMark describes the stored file that later downloads return.
                            Node.Documents.FileMark = SecurityHelper.MD5FileHash(Node.UserFilePath());
                            DataModel<DModel>.Current.WriteValue("BQPDFFilePath", Path.GetFileName(SourceFilePath));
                            this.PDFFilePath = DataModel<DModel>.Current.ReadValue("BQPDFFilePath", null);
                            IsPDFImported = true;
                        }
                        else
                        {
                            throw new Exception($"不支持的文件类型[{Path.GetExtension(SourceFilePath)}]");
                        }
                        pbar.Percent = 100;
                        GCache.RaiseFileChanged();
                    }
                    catch (Exception ex)
                    {
                        ServiceManager.LogAndShow(ex);
                    }
                }, "ImportBQ");
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow("导入失败", ex);
            }
        }
        #endregion

        #region M05 删除清单PDF文件
        /// <summary>
        /// Mirrors the spreadsheet delete for the user file and the "BQPDFFilePath" key. It leaves
        /// Node.Documents.FileMark as it was.
        /// </summary>
        private void DeletePDFCommandHandler(object sender)
        {
            try
            {
                if (Node == null) throw new Exception("未选中任何节点！");
                if (!GMessageHelper.Question("PDF清单是必传文件，是否确定删除？")) return;

                if (Node.HasUserFile) Node.UserFilePath().FileDelete();
                DataModel<DModel>.Current.WriteValue("BQPDFFilePath", "");
                PDFFilePath = "";
                IsPDFImported = false;
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow("删除失败", ex);
            }
        }
        #endregion

        #region M06 下载PDF附件
        /// <summary>
        /// Same save-out flow as the spreadsheet download, using Node.UserFilePath() and the stored
        /// PDF name. It does nothing when the node has no user file.
        /// </summary>
        private void DownloadPDFCommandHandler(object sender)
        {
            try
            {
                if (Node == null) throw new Exception("未选中任何节点！");
                if (Node.HasUserFile)
                {
                    string fpath = Node.UserFilePath();
                    SaveFileDialog d = new SaveFileDialog()
                    {
                        Filter = String.Format($"{Path.GetFileNameWithoutExtension(fpath)}(*{{0}})|*{{0}}", Path.GetExtension(fpath).ToLower()),
                        FileName = Path.GetFileNameWithoutExtension(DataModel<DModel>.Current.ReadValue("BQPDFFilePath", null))
                    };
                    if (d.ShowDialog() != true) return;

                    fpath.FileCopy(d.FileName);

                    GMessageHelper.Success("下载成功！");
                    Process.Start(Path.GetDirectoryName(d.FileName));
                }
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow("下载失败", ex);
            }
        }
        #endregion

        #endregion

        /// <summary>
        /// Always reports zero, whatever the imported flags are, so this page adds no errors to any
        /// count that sums this method.
        /// </summary>
        public override int SumErrorCount()
        {
            return 0;
        }
    }
}
