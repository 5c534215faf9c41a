/*
 * Lets a user attach an Excel workbook to a 清单节点 as its user source file, delete it again, or save
 * a copy elsewhere. The three commands share Node, IsExcelImported and ExcelFilePath. The
 * remembered file name lives under the BQExcelFilePath key of the current DModel: import writes
 * it, download reads it as the default save name, and delete clears it. Checks that can fail early
 * run on the calling thread, while the log entry, file copy and file-changed event run inside a
 * G7ProgressBarTasker action.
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
    /// Excel-only counterpart of PM_章节文件_清单_EXCEL: the same workbook import, delete and download
    /// without the PDF. It reads and writes the same BQExcelFilePath key, so both pages show the
    /// same remembered name.
    /// </summary>
    public class PM_章节文件_清单_EXCELONLY : BaseFileSegmentPage
    {
        /// <summary>
        /// Raises PropertyChanged only when object.Equals reports a different node. The constructor
        /// assigns it first, because every later step reads Node.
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
        bool _isExcelImported;

        /// <summary>
        /// Starts from Node.HasUserSourceFile when the page is built. After that it changes only
        /// when an import succeeds (true) or a delete runs (false); it is not re-read from disk.
        /// </summary>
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

        string _excelFilePath;

        /// <summary>
        /// Holds only a file name, never a directory, because import stores Path.GetFileName of the
        /// chosen file. The ordinal comparison means a change of letter case alone still raises
        /// PropertyChanged.
        /// </summary>
        public string ExcelFilePath
        {
            get => _excelFilePath;
            set
            {
                if (string.Equals(_excelFilePath, value, StringComparison.Ordinal)) return;
                _excelFilePath = value;
                RaisePropertyChanged(nameof(ExcelFilePath));
            }
        }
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
        清单节点 _node;

        /// <summary>
        /// A null node makes Node.HasUserSourceFile throw. The catch logs and shows the error, and
        /// the three commands stay unassigned.
        /// </summary>
        public PM_章节文件_清单_EXCELONLY(清单节点 node)
        {
            try
            {
                Node = node;
                IsExcelImported = Node.HasUserSourceFile;
                // The empty default applies when no import has ever written the key.
                ExcelFilePath = DataModel<DModel>.Current.ReadValue("BQExcelFilePath", "");
                ImportExcelCommand = new RelayCommand(ImportExcelCommandHandler);
                DeleteExcelCommand = new RelayCommand(DeleteExcelCommandHandler);
                DownloadExcelCommand = new RelayCommand(DownloadExcelCommandHandler);
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow(ex, "");
            }
        }

        /// <summary>
        /// The node, dialog and size checks run synchronously, and anything they throw reaches the
        /// outer catch with the 导入失败 caption. Everything from the log entry onward runs inside the
        /// progress action and is reported by that action's own catch.
        /// </summary>
        private void ImportExcelCommandHandler(object sender)
        {
            try
            {
                if (Node == null) throw new Exception("未选中任何节点！");

                //记录此项操作的生命时间
                DateTime startTime = DateTime.Now;

                Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
                dlg.Filter = "Excel文件|*.xls;*.xlsx;";
                dlg.Multiselect = false;
                // A cancelled dialog returns without a message or a log entry.
                if (dlg.ShowDialog() != true) return;

                string srcfile = dlg.FileName;

                System.IO.FileInfo fileInfo = new System.IO.FileInfo(srcfile);
                // 104857600 bytes is 100 × 1024 × 1024. It is checked before the progress task
                // starts, so an oversized file is never logged or copied.
                if (fileInfo.Length > 104857600)
                {
                    throw new Exception("文件大小不能超过100M！");
                }

                G7ProgressBarTasker.Start((pbar) =>
                {
                    try
                    {
                        pbar.Percent = 10;
                        // The action log always carries the current project's GUID under N0001,
                        // plus the size and elapsed time added below.
                        var dic = new Dictionary<string, string>() {
                        {"N0001", ServiceManager.SlnService.CurrentSln.Project.GUID },
                        };
                        if (fileInfo != null)
                        {
                            // Rounded up to whole megabytes: a 1.2 MB file is logged as "2 MB".
                            dic.Add("fileSize", $"{Math.Ceiling(fileInfo.Length / 1024.00 / 1024.00)} MB");
                        }
                        // Counted from before the open dialog, so it includes the time spent
                        // choosing the file.
                        dic.Add("操作用时", $"{(DateTime.Now - startTime).TotalSeconds} 秒");
                        string opera = FnSort.施工技术文件操作.Name() + Title;
                        // Logged before the extension check, so an unsupported file is still
                        // recorded.
                        ServiceManager.LogAction((int)FnSort.施工技术文件操作, opera, dic);

                        pbar.Percent = 50;
                        if (GFileHelper.IsXlsName(srcfile) || GFileHelper.IsXlsxName(srcfile))
                        {
                            // The target is 用户文件\原始\<DocumentID><ext>, recorded on Node before the
                            // delete and copy below.
                            Node.Documents.UserSourceFile = System.IO.Path.Combine(@"用户文件", @"原始", $"{Node.DocumentID}{System.IO.Path.GetExtension(srcfile)}");
                            // HasUserSourceFile and UserSourceFilePath already reflect the path
                            // assigned on the line above. Any existing file at that target is
                            // removed before the copy writes there.
                            if (Node.HasUserSourceFile) GFileHelper.FileDelete(Node.UserSourceFilePath());
                            GFileHelper.FileCopy(srcfile, Node.UserSourceFilePath());
                            // Only the file name is kept; it becomes the default name when
                            // downloading.
                            DataModel<DModel>.Current.WriteValue("BQExcelFilePath", System.IO.Path.GetFileName(srcfile));
                            // Reads the value back from the store so the bound property matches
                            // exactly what was saved.
                            ExcelFilePath = DataModel<DModel>.Current.ReadValue("BQExcelFilePath");
                            IsExcelImported = true;
                        }
                        else
                        {
                            throw new Exception($"不支持的文件类型[{Path.GetExtension(srcfile)}]");
                        }
                        pbar.Percent = 100;
                        // Reached only if nothing above threw. Task failures are handled by the
                        // inner catch, not the outer one.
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

        private void DeleteExcelCommandHandler(object sender)
        {
            try
            {
                if (Node == null) throw new Exception("未选中任何节点！");

                // Answering no returns without touching the file or the stored name.
                if (GMessageHelper.Question("Excel清单是必传文件，是否确定删除？") == false) return;

                if (Node.HasUserSourceFile) GFileHelper.FileDelete(Node.UserSourceFilePath());
                // These run even when no file existed, so the stored name and flag are cleared
                // either way.
                DataModel<DModel>.Current.WriteValue("BQExcelFilePath", "");
                ExcelFilePath = "";
                IsExcelImported = false;
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow("删除失败", ex);
            }
        }
        private void DownloadExcelCommandHandler(object sender)
        {
            try
            {
                if (Node == null) throw new Exception("未选中任何节点！");

                // With nothing imported the command does nothing and shows no message.
                if (Node.HasUserSourceFile)
                {
                    string srcFile = Node.UserSourceFilePath();

                    Microsoft.Win32.SaveFileDialog dialog = new Microsoft.Win32.SaveFileDialog();
                    // A stored ".XLSX" gives the filter "<name>(*.xlsx)|*.xlsx".
                    dialog.Filter = Path.GetFileNameWithoutExtension(srcFile) + $"(*{ Path.GetExtension(srcFile).ToLower() })|*{ Path.GetExtension(srcFile).ToLower() }";
                    // The default name has no extension; the filter built above supplies it.
                    dialog.FileName = Path.GetFileNameWithoutExtension(DataModel<DModel>.Current.ReadValue("BQExcelFilePath"));
                    if (!(dialog.ShowDialog() ?? false)) return;
                    GFileHelper.FileCopy(srcFile, dialog.FileName);
                    GMessageHelper.Success("下载成功！");
                    // Opens the folder that holds the saved copy, not the copied file itself.
                    Process.Start(Path.GetDirectoryName(dialog.FileName));
                }
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow("下载失败", ex);
            }
        }

        /// <summary>
        /// This page always reports zero errors to the base class.
        /// </summary>
        public override int SumErrorCount()
        {
            return 0;
        }
    }
}
