/*
 * Lets the user attach, remove and export two files for one 清单节点: an Excel source file and a PDF
 * file. The constructor reads the starting state from the node's flags and from the keys
 * "BQExcelFilePath" and "BQPDFFilePath" in DataModel<DModel>.Current, then wires six
 * RelayCommands. Each import picks a file, rejects anything over 100 MB, and hands the work to
 * G7ProgressBarTasker. That work logs the action, copies the file into a path named after
 * Node.DocumentID, stores the original file name under the key, and calls GCache.RaiseFileChanged.
 * Deletes clear the stored copy, the key and the flag. Downloads copy the stored copy to a
 * location the user chooses.
 */
using TORVIVO.ComnBQItemToPDF;
using TORVIVO.Framework;
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace TORVIVO.ComnBidderV5
{
    /// <summary>
    /// Page whose bindable state is the node, the two imported flags and the two display names;
    /// every change goes through RaisePropertyChanged so bound controls update.
    /// </summary>
    public class PM_章节文件_清单_EXCEL : BaseFileSegmentPage
    {
        /// <summary>
        /// Every command handler throws "未选中任何节点！" when this is null. The equality check means
        /// assigning the same node again raises no notification.
        /// </summary>
        public 清单节点 Node
        {
            get => _node;
            set
            {
                if (object.Equals(_node, value)) return;
                _node = value;
                RaisePropertyChanged(nameof(Node));
            }
        }
        /// <summary>
        /// Starts from Node.HasUserSourceFile, becomes true after a successful Excel import, and
        /// becomes false after a delete.
        /// </summary>
        bool _isExcelImported;

        public bool IsExcelImported
        {
            get => _isExcelImported;
            set
            {
                if (_isExcelImported == value) return;
                _isExcelImported = value;
                RaisePropertyChanged(nameof(IsExcelImported));
            }
        }

        /// <summary>
        /// Same pattern as the Excel flag, but it tracks Node.HasUserFile for the PDF copy.
        /// </summary>
        bool _isPDFImported;

        public bool IsPDFImported
        {
            get => _isPDFImported;
            set
            {
                if (_isPDFImported == value) return;
                _isPDFImported = value;
                RaisePropertyChanged(nameof(IsPDFImported));
            }
        }

        /// <summary>
        /// Holds only the original file name (from Path.GetFileName), never the stored copy's path;
        /// it is always refreshed by reading the key back.
        /// </summary>
        string _excelFilePath;

        public string ExcelFilePath
        {
            get => _excelFilePath;
            set
            {
                // The comparison is ordinal, so a name that differs only in letter case still
                // counts as a change.
                if (string.Equals(_excelFilePath, value, StringComparison.Ordinal)) return;
                _excelFilePath = value;
                RaisePropertyChanged(nameof(ExcelFilePath));
            }
        }
        string _pdfFilePath;

        public string PDFFilePath
        {
            get => _pdfFilePath;
            set
            {
                if (string.Equals(_pdfFilePath, value, StringComparison.Ordinal)) return;
                _pdfFilePath = value;
                RaisePropertyChanged(nameof(PDFFilePath));
            }
        }
        /// <summary>
        /// All six commands are created once in the constructor; the setters only exist so the
        /// values are bindable properties.
        /// </summary>
        RelayCommand _importExcelCommand;

        public RelayCommand ImportExcelCommand
        {
            get => _importExcelCommand;
            set
            {
                if (object.Equals(_importExcelCommand, value)) return;
                _importExcelCommand = value;
                RaisePropertyChanged(nameof(ImportExcelCommand));
            }
        }
        RelayCommand _deleteExcelCommand;

        public RelayCommand DeleteExcelCommand
        {
            get => _deleteExcelCommand;
            set
            {
                if (object.Equals(_deleteExcelCommand, value)) return;
                _deleteExcelCommand = value;
                RaisePropertyChanged(nameof(DeleteExcelCommand));
            }
        }
        RelayCommand _downloadExcelCommand;

        public RelayCommand DownloadExcelCommand
        {
            get => _downloadExcelCommand;
            set
            {
                if (object.Equals(_downloadExcelCommand, value)) return;
                _downloadExcelCommand = value;
                RaisePropertyChanged(nameof(DownloadExcelCommand));
            }
        }

        RelayCommand _importPDFCommand;

        public RelayCommand ImportPDFCommand
        {
            get => _importPDFCommand;
            set
            {
                if (object.Equals(_importPDFCommand, value)) return;
                _importPDFCommand = value;
                RaisePropertyChanged(nameof(ImportPDFCommand));
            }
        }
        RelayCommand _deletePDFCommand;

        public RelayCommand DeletePDFCommand
        {
            get => _deletePDFCommand;
            set
            {
                if (object.Equals(_deletePDFCommand, value)) return;
                _deletePDFCommand = value;
                RaisePropertyChanged(nameof(DeletePDFCommand));
            }
        }
        RelayCommand _downloadPDFCommand;

        public RelayCommand DownloadPDFCommand
        {
            get => _downloadPDFCommand;
            set
            {
                if (object.Equals(_downloadPDFCommand, value)) return;
                _downloadPDFCommand = value;
                RaisePropertyChanged(nameof(DownloadPDFCommand));
            }
        }
        清单节点 _node;

        /// <summary>
        /// Node must be assigned first because the following lines read it. If any line throws, the
        /// error is logged and shown, and every assignment after that line is skipped.
        /// </summary>
        public PM_章节文件_清单_EXCEL(清单节点 node)
        {
            try
            {
                Node = node;
                IsExcelImported = Node.HasUserSourceFile;
                // The key name does not include the node, so every page reads the same stored
                // name. An empty default means nothing has been recorded yet.
                ExcelFilePath = DataModel<DModel>.Current.ReadValue("BQExcelFilePath", "");
                IsPDFImported = Node.HasUserFile;
                PDFFilePath = DataModel<DModel>.Current.ReadValue("BQPDFFilePath", "");
                ImportExcelCommand = new RelayCommand(ImportExcelCommandHandler);
                DeleteExcelCommand = new RelayCommand(DeleteExcelCommandHandler);
                DownloadExcelCommand = new RelayCommand(DownloadExcelCommandHandler);
                ImportPDFCommand = new RelayCommand(ImportPDFCommandHandler);
                DeletePDFCommand = new RelayCommand(DeletePDFCommandHandler);
                DownloadPDFCommand = new RelayCommand(DownloadPDFCommandHandler);
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow(ex, "");
            }
        }

        /// <summary>
        /// Runs in two stages: first, on the calling thread, the node check, file dialog and size
        /// check; then a progress-bar task that logs the action and copies the file.
        /// </summary>
        private void ImportExcelCommandHandler(object sender)
        {
            try
            {
                if (Node == null) throw new Exception("未选中任何节点！");

                //记录此项操作的生命时间
                DateTime startTime = DateTime.Now;

                // The filter limits what the dialog lists, but the extension is checked again
                // later because the user can still type any file name.
                Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
                dlg.Filter = "Excel文件|*.xls;*.xlsx;";
                dlg.Multiselect = false;
                if (dlg.ShowDialog() != true) return;

                string srcfile = dlg.FileName;

                System.IO.FileInfo fileInfo = new System.IO.FileInfo(srcfile);
                // 104857600 bytes is 100 × 1024 × 1024. A file of exactly that size passes; one
                // byte more throws before any work starts.
                if (fileInfo.Length > 104857600)
                {
                    throw new Exception("文件大小不能超过100M！");
                }

                // Failures inside the task are caught and shown by the inner catch. The outer
                // catch only covers the node check, the dialog and the size check.
                G7ProgressBarTasker.Start((pbar) =>
                {
                    try
                    {
                        pbar.Percent = 10;
                        var dic = new Dictionary<string, string>() {
                        {"N0001", ServiceManager.SlnService.CurrentSln.Project.GUID },
                        };
                        if (fileInfo != null)
                        {
                            // The size is rounded up to whole megabytes. A 1,572,864-byte file
                            // (1.5 MB) is logged as "2 MB", and a 10 KB file as "1 MB".
                            dic.Add("fileSize", $"{Math.Ceiling(fileInfo.Length / 1024.00 / 1024.00)} MB");
                        }
                        // The elapsed time is measured from startTime, which was taken before the
                        // dialog opened. So it includes the time the user spent picking the file.
                        dic.Add("操作用时", $"{(DateTime.Now - startTime).TotalSeconds} 秒");
                        // The action name joins the enum's Name() with the page Title inherited
                        // from the base class.
                        string opera = FnSort.施工技术文件操作.Name() + Title;
                        ServiceManager.LogAction((int)FnSort.施工技术文件操作, opera, dic);

                        pbar.Percent = 50;
                        // Logging has already run by this point, so a file with an unsupported
                        // extension is still recorded before the exception is thrown.
                        if (GFileHelper.IsXlsName(srcfile) || GFileHelper.IsXlsxName(srcfile))
                        {
                            // The relative path is 用户文件\原始\ plus the DocumentID and the source
                            // extension as typed. For example, DocumentID "A1" and "bq.XLSX" give
                            // 用户文件\原始\A1.XLSX. Because it is assigned before the check,
                            // HasUserSourceFile and UserSourceFilePath act on this new name.
                            Node.Documents.UserSourceFile = System.IO.Path.Combine(@"用户文件", @"原始", $"{Node.DocumentID}{System.IO.Path.GetExtension(srcfile)}");
                            if (Node.HasUserSourceFile) GFileHelper.FileDelete(Node.UserSourceFilePath());
                            GFileHelper.FileCopy(srcfile, Node.UserSourceFilePath());
                            // Only the original file name is stored. Reading it back keeps
                            // ExcelFilePath identical to what the data model holds.
                            DataModel<DModel>.Current.WriteValue("BQExcelFilePath", System.IO.Path.GetFileName(srcfile));
                            ExcelFilePath = DataModel<DModel>.Current.ReadValue("BQExcelFilePath");
                            IsExcelImported = true;
                        }
                        else
                        {
                            throw new Exception($"不支持的文件类型[{Path.GetExtension(srcfile)}]");
                        }
                        pbar.Percent = 100;
                        // Raised only after the copy and the key update succeed, so listeners see
                        // the finished state.
                        GCache.RaiseFileChanged();
                    }
                    catch (Exception ex)
                    {
                        ServiceManager.LogAndShow(ex, "");
                    }
                }, "ImportBQ", false, 0);
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow("导入失败", ex);
            }
        }

        /// <summary>
        /// Asks for confirmation first, since the Excel list is a required file. If the answer is
        /// false, nothing changes.
        /// </summary>
        private void DeleteExcelCommandHandler(object sender)
        {
            try
            {
                if (Node == null) throw new Exception("未选中任何节点！");

                if (GMessageHelper.Question("Excel清单是必传文件，是否确定删除？") == false) return;

                // Only the copied file is removed. The key and both properties are then cleared,
                // so the page shows nothing imported.
                if (Node.HasUserSourceFile) GFileHelper.FileDelete(Node.UserSourceFilePath());
                DataModel<DModel>.Current.WriteValue("BQExcelFilePath", "");
                ExcelFilePath = "";
                IsExcelImported = false;
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow("删除失败", ex);
            }
        }
        /// <summary>
        /// If no stored copy exists, this does nothing and shows no message.
        /// </summary>
        private void DownloadExcelCommandHandler(object sender)
        {
            try
            {
                if (Node == null) throw new Exception("未选中任何节点！");

                if (Node.HasUserSourceFile)
                {
                    string srcFile = Node.UserSourceFilePath();

                    Microsoft.Win32.SaveFileDialog dialog = new Microsoft.Win32.SaveFileDialog();
                    // The filter is built from the stored copy's name and its lower-cased
                    // extension. For example, A1.XLSX gives "A1(*.xlsx)|*.xlsx".
                    dialog.Filter = Path.GetFileNameWithoutExtension(srcFile) + $"(*{ Path.GetExtension(srcFile).ToLower() })|*{ Path.GetExtension(srcFile).ToLower() }";
                    // The suggested save name is the original file name without its extension,
                    // taken from the key rather than from the stored copy.
                    dialog.FileName = Path.GetFileNameWithoutExtension(DataModel<DModel>.Current.ReadValue("BQExcelFilePath"));
                    if (!(dialog.ShowDialog() ?? false)) return;
                    GFileHelper.FileCopy(srcFile, dialog.FileName);
                    GMessageHelper.Success("下载成功！");
                    // After copying, the folder that contains the saved file is opened.
                    Process.Start(Path.GetDirectoryName(dialog.FileName));
                }
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow("下载失败", ex);
            }
        }

        /// <summary>
        /// Mirrors the Excel import with three differences: the copy goes directly under 用户文件
        /// without 原始, it uses UserFile and HasUserFile, and an MD5 mark is recorded.
        /// </summary>
        private void ImportPDFCommandHandler(object sender)
        {
            try
            {
                if (Node == null) throw new Exception("未选中任何节点！");

                //记录此项操作的生命时间
                DateTime startTime = DateTime.Now;

                Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
                dlg.Filter = "PDF文件|*.pdf;";
                dlg.Multiselect = false;
                if (dlg.ShowDialog() != true) return;

                string srcfile = dlg.FileName;

                System.IO.FileInfo fileInfo = new System.IO.FileInfo(srcfile);
                // The same 100 MB limit as the Excel import: 104857600 bytes.
                if (fileInfo.Length > 104857600)
                {
                    throw new Exception("文件大小不能超过100M！");
                }

                G7ProgressBarTasker.Start((pbar) =>
                {
                    try
                    {
                        pbar.Percent = 10;
                        var dic = new Dictionary<string, string>() {
                        {"N0001", ServiceManager.SlnService.CurrentSln.Project.GUID },
                        };
                        if (fileInfo != null)
                        {
                            dic.Add("fileSize", $"{Math.Ceiling(fileInfo.Length / 1024.00 / 1024.00)} MB");
                        }
                        dic.Add("操作用时", $"{(DateTime.Now - startTime).TotalSeconds} 秒");
                        string opera = FnSort.施工技术文件操作.Name() + Title;
                        ServiceManager.LogAction((int)FnSort.施工技术文件操作, opera, dic);

                        pbar.Percent = 50;
                        if (GFileHelper.IsPDFName(srcfile))
                        {
                            // For example, DocumentID "A1" and "list.pdf" give 用户文件\A1.pdf.
                            // Assigning this first makes the existence check and the delete use
                            // the new name.
                            Node.Documents.UserFile = System.IO.Path.Combine(@"用户文件", $"{Node.DocumentID}{System.IO.Path.GetExtension(srcfile)}");
                            if (Node.HasUserFile) GFileHelper.FileDelete(Node.UserFilePath());
                            GFileHelper.FileCopy(srcfile, Node.UserFilePath());
                            // The hash is taken from the copied file after the copy finishes, so
                            // FileMark describes the stored copy.
                            Node.Documents.FileMark = SecurityHelper.MD5FileHash(Node.UserFilePath());
                            DataModel<DModel>.Current.WriteValue("BQPDFFilePath", System.IO.Path.GetFileName(srcfile));
                            // Only the file name goes into the key; reading it back keeps
                            // PDFFilePath in step with the data model.
                            PDFFilePath = DataModel<DModel>.Current.ReadValue("BQPDFFilePath");
                            IsPDFImported = true;
                        }
                        else
                        {
                            throw new Exception($"不支持的文件类型[{Path.GetExtension(srcfile)}]");
                        }
                        pbar.Percent = 100;
                        GCache.RaiseFileChanged();
                    }
                    catch (Exception ex)
                    {
                        ServiceManager.LogAndShow(ex, "");
                    }
                }, "ImportBQ", false, 0);
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow("导入失败", ex);
            }
        }

        /// <summary>
        /// Works like the Excel delete, but acts on the PDF copy, the "BQPDFFilePath" key and
        /// IsPDFImported. FileMark is left unchanged.
        /// </summary>
        private void DeletePDFCommandHandler(object sender)
        {
            try
            {
                if (Node == null) throw new Exception("未选中任何节点！");

                if (GMessageHelper.Question("PDF清单是必传文件，是否确定删除？") == false) return;

                if (Node.HasUserFile) GFileHelper.FileDelete(Node.UserFilePath());
                DataModel<DModel>.Current.WriteValue("BQPDFFilePath", "");
                PDFFilePath = "";
                IsPDFImported = false;
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow("删除失败", ex);
            }
        }

        /// <summary>
        /// Works like the Excel download, using UserFilePath and the name stored under
        /// "BQPDFFilePath"; it does nothing when no PDF copy exists.
        /// </summary>
        private void DownloadPDFCommandHandler(object sender)
        {
            try
            {
                if (Node == null) throw new Exception("未选中任何节点！");

                if (Node.HasUserFile)
                {
                    string srcFile = Node.UserFilePath();

                    Microsoft.Win32.SaveFileDialog dialog = new Microsoft.Win32.SaveFileDialog();
                    dialog.Filter = Path.GetFileNameWithoutExtension(srcFile) + $"(*{ Path.GetExtension(srcFile).ToLower() })|*{ Path.GetExtension(srcFile).ToLower() }";
                    dialog.FileName = Path.GetFileNameWithoutExtension(DataModel<DModel>.Current.ReadValue("BQPDFFilePath"));
                    if (!(dialog.ShowDialog() ?? false)) return;
                    GFileHelper.FileCopy(srcFile, dialog.FileName);
                    GMessageHelper.Success("下载成功！");
                    Process.Start(Path.GetDirectoryName(dialog.FileName));
                }
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow("下载失败", ex);
            }
        }

        /// <summary>
        /// Always reports zero errors, whether or not either file has been imported.
        /// </summary>
        public override int SumErrorCount()
        {
            return 0;
        }
    }
}
