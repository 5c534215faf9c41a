/*
 * Matches files on disk to document nodes of the current structure model and imports them,
 * exchanging JSON strings with its caller. getBatchImportList lists the importable nodes.
 * selectAndMatchOneFolder matches a whole picked folder by file name and extension, and
 * selectOneFile lets one node be matched by hand; both apply the size limit. importOneFile starts
 * a background import on its first call for a given id, name and path, and returns the progress
 * kept in the shared dicImportTaskStatus on every later call, so the caller polls it.
 * ConvertAndImportFile turns Word, PDF or image input into a temporary PDF before it is committed
 * to the node.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Microsoft.Win32;
using System.Security.Cryptography;
using Microsoft.WindowsAPICodePack.Dialogs;
using TORVIVO.Framework;

namespace TORVIVO.ComnBidderV5
{
    public class JsBatchImportAdapter
    {
        #region 选择匹配文件目录
        /// <summary>
        /// Sum of the gaps, in milliseconds, between successive importOneFile calls; gaps of
        /// 1,000,000 ms (about 16.7 minutes) or more are left out.
        /// </summary>
        double time1 = 0;
        /// <summary>
        /// Sum of the time spent inside importOneFile itself, measured from the point where dt is
        /// reset near the start of each call.
        /// </summary>
        double time2 = 0;
        /// <summary>
        /// Number of importOneFile calls, used to average time1.
        /// </summary>
        int count = 0;
        /// <summary>
        /// Starts far in the past, so the first gap measured in importOneFile is far above
        /// 1,000,000 ms and is not added to time1.
        /// </summary>
        DateTime dt = new DateTime(2000, 1, 1);
        /// <summary>
        /// Import progress keyed by "id_name_path"; an entry stays after its task ends, so polling
        /// the same key keeps returning the final state until a selection method clears the
        /// dictionary.
        /// </summary>
        Dictionary<string, BatchImportItem> dicImportTaskStatus = new Dictionary<string, BatchImportItem>();
        public event FileImportingEventHandler FileImporting;
        /// <summary>
        /// Returns a JSON list of the nodes a user may import into; on an exception the items
        /// gathered so far are still serialized.
        /// </summary>
        public string getBatchImportList()
        {
            var list = new List<BatchImportItem>();
            try
            {
                foreach (var menu in StructureModel<GModel>.Current.编制文件)
                {
                    // Only nodes whose segment is a PDF节点 can receive an imported file; 清单节点
                    // segments are skipped by the next check, and PDF节点 segments whose Import flag
                    // is off are skipped after that.
                    if (menu.FileSegment == null || !(menu.FileSegment is PDF节点)) continue;
                    if (menu.FileSegment is 清单节点) continue;
                    if (menu.FileSegment is PDF节点 && (menu.FileSegment as PDF节点).Import)
                    {
                        list.Add(new BatchImportItem
                        {
                            id = menu.Catalog,
                            name = string.Format("{0}{1}", menu.Catalog, menu.Title)
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow(ex);
            }
            return JsonHelper.SerializeObject(list);
        }

        /// <summary>
        /// Lets the user pick a folder and tries to match one file in it to every PDF节点 node;
        /// returns null if the dialog is cancelled, otherwise JSON holding the folder and one item
        /// per node.
        /// </summary>
        public string selectAndMatchOneFolder()
        {
            return GApplication.Invoke(() =>
            {
                CommonOpenFileDialog dialog = new CommonOpenFileDialog();
                dialog.IsFolderPicker = true;
                dialog.Title = "请选择匹配的文件夹";
                // The dialog opens in the configured export folder only when that setting is
                // non-empty and the directory still exists.
                if (!string.IsNullOrEmpty(DataModel<DModel>.Current.导出文件位置) && Directory.Exists(DataModel<DModel>.Current.导出文件位置))
                {
                    dialog.InitialDirectory = DataModel<DModel>.Current.导出文件位置;
                }
                if (dialog.ShowDialog(ServiceManager.g7JsAdapter.window.BindWindow) != CommonFileDialogResult.Ok) return null;
                
                // 没有正在导入的任务时清理任务状态
                if(dicImportTaskStatus.Values.Count(p => p.status == 3) <= 0)
                {
                    dicImportTaskStatus.Clear();
                }

                ServiceManager.DaldarenLogFrameworkAction(FnSort.导入文件, null);
                var dtStart = DateTime.Now;
                var list = new List<BatchImportItem>();
                var faillog = new List<string>();
                var debuglist = new List<string>();
                try
                {
                    // All files under the folder, subfolders included, are listed once and then
                    // searched for each node.
                    var list_files = Directory.GetFiles(dialog.FileName, "*.*", SearchOption.AllDirectories).ToList();
                    foreach (var menu in StructureModel<GModel>.Current.编制文件)
                    {
                        if (menu.FileSegment == null || !(menu.FileSegment is PDF节点)) continue;
                        var file = menu.FileSegment as PDF节点;
                        // Extensions is a semicolon-separated pattern list; each entry is trimmed
                        // and its leading asterisk removed, so "*.pdf; *.docx" becomes ".pdf" and
                        // ".docx" to compare with Path.GetExtension.
                        var exts = file.Extensions.Split(';').Select(p => p.Trim().TrimStart("*")).ToList();
                        // A file may be named either with the full DocumentID or with the
                        // DocumentID after the node's Catalog has been trimmed from its start.
                        var filenames = new List<string> { file.DocumentID, file.DocumentID.TrimStart(menu.Catalog) };

                        var matchedFiles = list_files.Where(p => exts.Contains(Path.GetExtension(p).ToLower()) && filenames.Contains(Path.GetFileNameWithoutExtension(p)));
                        // With no match the node gets status 2 and a message asking for a manual
                        // match; it is not imported.
                        if (matchedFiles.Count() <= 0)
                        {
                            faillog.Add(string.Format("{0}：未能自动匹配到文件", menu.Title));
                            list.Add(new BatchImportItem
                            {
                                id = menu.Catalog,
                                name = string.Format("{0}{1}", menu.Catalog, menu.Title),
                                status = 2,
                                message = string.Format("提示：未能自动匹配到文件 ‘{0}’，请手动匹配。", file.DocumentID)
                            });
                            continue;
                        }
                        else if (matchedFiles.Count() > 1)
                        {
                            faillog.Add(string.Format("{0}：存在多个文件", menu.Title));
                            list.Add(new BatchImportItem
                            {
                                id = menu.Catalog,
                                name = string.Format("{0}{1}", menu.Catalog, menu.Title),
                                status = 2,
                                message = string.Format("提示：文件夹存在 {0} 系统无法自动匹配，请手动匹配。", matchedFiles.Select(p => Path.GetFileName(p)).Join("、")),
                            });
                            continue;
                        }
                        var matchedFile = new FileInfo(matchedFiles.ElementAt(0));
                        // The limit is in megabytes, so a limit of 20 allows at most 20 × 1024 ×
                        // 1024 = 20,971,520 bytes.
                        if (matchedFile.Length > ServiceManager.Region.导入文件大小限制 * 1024 * 1024)
                        {
                            faillog.Add(string.Format("{0}：文件大小{1}超过{2}M", menu.Title,
                                                                         (matchedFile.Length / 1024L / 1024d).ToString("0.00"),
                                                                          ServiceManager.Region.导入文件大小限制));
                            list.Add(new BatchImportItem
                            {
                                id = menu.Catalog,
                                name = string.Format("{0}{1}", menu.Catalog, menu.Title),
                                status = 2,
                                message = string.Format("匹配到的文件大小{0}超过{1}M，请先压缩！", (matchedFile.Length / 1024L / 1024d).ToString("0.00"), ServiceManager.Region.导入文件大小限制),
                            });
                        }
                        else
                        {
                            // Only this branch sets status 1 and a path, which importOneFile needs
                            // later.
                            list.Add(new BatchImportItem
                            {
                                id = menu.Catalog,
                                name = string.Format("{0}{1}", menu.Catalog, menu.Title),
                                path = matchedFiles.ElementAt(0),
                                status = 1,
                                message = "已匹配"
                            });
                            debuglist.Add(GetMD5HashFromFile(matchedFiles.ElementAt(0)));
                        }
                    }
                }
                finally
                {
                    //patch: 导入数量很大时，兼容发布版数据库字段长度不够的情况
                    var dic = new Dictionary<string, string>();
                    dic.Add("总节点数", list.Count.ToString());
                    dic.Add("失败数", list.Where(p => p.status != 1).Count().ToString());
                    dic.Add("失败原因", faillog.ToString());
                    dic.Add("导入用时", string.Format("{0} 秒", (DateTime.Now - dtStart).TotalSeconds));

                    ServiceManager.DaldarenLogFrameworkAction(FnSort.导入文件_自动匹配, dic);
                }
                var result = new Dictionary<string, object>
                {
                    { "folder", dialog.FileName },
                    { "result", list }
                };
                return JsonHelper.SerializeObject(result);
            });
        }

        /// <summary>
        /// Lets the user match one node by hand; returns JSON for a single item, or null if the
        /// dialog is cancelled or an exception is logged.
        /// </summary>
        public string selectOneFile(string id, string name)
        {
            return GApplication.Invoke(() =>
            {
                try
                {
                    var node = StructureModel<GModel>.Current.编制文件.Find<DocumentNode>(id);
                    OpenFileDialog dlg = new OpenFileDialog();
                    // The node's extension patterns act as both the display text and the filter,
                    // so "*.pdf;*.doc" gives "文件(*.pdf;*.doc)|*.pdf;*.doc".
                    dlg.Filter = string.Format("文件({0})|{0}", (node.FileSegment as PDF节点).Extensions);
                    bool? result = dlg.ShowDialog();
                    if (result == true)
                    {
                        // 没有正在导入的任务时清理任务状态
                        if (dicImportTaskStatus.Values.Count(p => p.status == 3) <= 0)
                        {
                            dicImportTaskStatus.Clear();
                        }
                        var file = new FileInfo(dlg.FileName);
                        // Same megabyte limit as in folder matching; an oversized file yields
                        // status 2 with no path.
                        if (file.Length > ServiceManager.Region.导入文件大小限制 * 1024 * 1024)
                        {
                            var result1 = new BatchImportItem
                            {
                                id = id,
                                name = name,
                                status = 2,
                                message = string.Format("匹配到的文件大小{0}超过{1}M，请先压缩！", (file.Length / 1024L / 1024d).ToString("0.00"), ServiceManager.Region.导入文件大小限制.ToString())
                            };
                            return JsonHelper.SerializeObject(result1);
                        }
                        var result2 = new BatchImportItem
                        {
                            id = id,
                            name = name,
                            path = dlg.FileName,
                            status = 1,
                            message = "已匹配"
                        };
                        return JsonHelper.SerializeObject(result2);
                    }
                }
                catch (Exception ex)
                {
                    ServiceManager.LogAndShow(ex);
                }
                return null;
            });
        }
        #endregion

        #region 快速导入
        /// <summary>
        /// Called repeatedly by the caller. The first call for a key registers the task at status 3
        /// and 5% and starts it in the background. Every call, the first included, returns the
        /// task's current state, so the returned progress advances only as the background work
        /// calls SetPercent.
        /// </summary>
        public string importOneFile(string id, string name, string path)
        {
            try
            {
                // Time since the previous call ended (dt is reset in finally); it is counted in
                // time1 only below 1,000,000 ms, which drops the very first call and long pauses.
                var now1 = (DateTime.Now - dt).TotalMilliseconds;
                if (now1 < 1000000) time1 += now1;
                dt = DateTime.Now;
                ++count;

                // Matching the same node to a different path makes a new key and therefore a new
                // import, while repeating the same arguments only reads progress.
                string taskkey = string.Format("{0}_{1}_{2}", id, name, path);
                if (!dicImportTaskStatus.ContainsKey(taskkey))
                {
                    dicImportTaskStatus.Add(taskkey, new BatchImportItem { id = id, name = name, status = 3, percent = 5, message = "正在导入" });
                    GTasker.Run(() =>
                    {
                        try
                        {
                            var result = dicImportTaskStatus[taskkey];
                            var node = StructureModel<GModel>.Current.编制文件.Find<DocumentNode>(id);
                            result.SetPercent(3, 10, null);
                            var file = node.FileSegment as PDF节点;
                            // Subscribers are told which node is about to receive a file before
                            // conversion starts.
                            if (FileImporting != null) FileImporting(node);

                            // The converted PDF is written under a GUID name in the temp folder,
                            // so concurrent imports do not write to the same temp file.
                            var temp = Path.Combine(ServiceManager.TempDatas, $"{GuidHelper.GetGuid()}.pdf");
                            ConvertAndImportFile(result, path, temp);
                            result.SetPercent(3, 90, null);

                            (node.FileSegment as PDF节点).CommitAndMountUserFile(temp, path);
                            GCache.RaiseFileChanged();
                            result.SetPercent(4, 100, "导入成功");
                        }
                        catch (Exception ex)
                        {
                            ServiceManager.LogError(ex);
                            // A failure is stored in the task entry with status 5 and 100%, so the
                            // next poll reports it instead of a stalled progress value.
                            dicImportTaskStatus[taskkey].SetPercent(5, 100, ex.Message);
                        }
                    });
                }
                Debug.WriteLine(string.Format("导入文件当前进度：[{0}] {1}", dicImportTaskStatus[taskkey].name, dicImportTaskStatus[taskkey].percent));

                return JsonHelper.SerializeObject(dicImportTaskStatus[taskkey]);
            }
            catch (Exception ex)
            {
                // An exception here, for example a duplicate key from a concurrent Add, is
                // reported as status 5 but is not stored in the dictionary.
                ServiceManager.LogError(ex);
                var result2 = new BatchImportItem
                {
                    id = id,
                    name = name,
                    status = 5,
                    message = ex.Message
                };
                return JsonHelper.SerializeObject(result2);
            }
            finally
            {
                var now2 = (DateTime.Now - dt).TotalMilliseconds;
                if (now2 < 1000000) time2 += now2;
                Debug.WriteLine($"[{DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")}]导入前端耗时：{time1}");
                Debug.WriteLine($"[{DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")}]导入前端平均耗时：{time1 / count}");
                Debug.WriteLine($"[{DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")}]导入后端耗时：{time2}");
                dt = DateTime.Now;
            }
        }

        /// <summary>
        /// Produces a PDF at dest from source, chosen by file name: Word files are converted
        /// through WordHelper, PDFs pass a protection check, and images are placed in a new PDF;
        /// any other type throws. For Word and image input the original file is also copied next to
        /// dest, keeping its own extension. Progress goes through pBar at status 3.
        /// </summary>
        private void ConvertAndImportFile(BatchImportItem pBar, string source, string dest, bool checksign = true)
        {
            if (GFileHelper.IsDocName(source) || GFileHelper.IsDocxName(source))
            {
                // A name ending in doc or docx is not enough; the content must also open as a Word
                // file, otherwise the import fails with a message.
                if (!(WordHelper.IsDoc(source) || WordHelper.IsDocx(source))) throw new Exception("文件被其他软件占用或者不是有效的doc/docx格式！");
                pBar.SetPercent(3, 15, null);
                bool isrun = true;
                Exception taskex = null;
                // The conversion runs in another task so that this thread can keep raising the
                // progress value while it waits.
                GTasker.Run(() =>
                {
                    try
                    {
                        WordHelper.WordSaveToPDF(source, dest, true);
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
                    // Each 200 ms tick moves progress one twenty-fifth of the way to 80, so it
                    // slows down and never passes 80: from 15 it goes to 17.6, then to about 20.1.
                    // The double _percent keeps these fractions.
                    if (pBar._percent < 80) pBar.SetPercent(3, pBar._percent + (80 - pBar._percent) / 25, null);
                    Thread.Sleep(200);
                }
                // An exception from the conversion task is captured there and rethrown here, so
                // importOneFile's task handler records it as status 5.
                if (taskex != null) throw taskex;
                pBar.SetPercent(3, 80, null);
                // The original is kept beside the PDF with its own extension: for dest "x.pdf" and
                // source "a.docx" the copy is "x.docx".
                GFileHelper.FileCopy(source, Path.ChangeExtension(dest, Path.GetExtension(source)), 5);
            }
            else if (GFileHelper.IsPDFName(source))
            {
                // The temp name sits in dest's folder and carries a GUID, so two imports of files
                // with the same name do not collide.
                var tempPDFSource = Path.GetDirectoryName(dest) + @"\TempPDF_" + Path.GetFileNameWithoutExtension(source) + GuidHelper.GetGuid() + Path.GetExtension(source);
                if (!PDFHelper.CheckPdfProtection(source, tempPDFSource)) throw new Exception("不是有效的PDF文件或者不支持的编码格式！");
                pBar.SetPercent(3, 70, null);
                // The file at tempPDFSource, not source, is what ends up at dest.
                GFileHelper.FileCopy(tempPDFSource, dest, 5);
            }
            else if (GFileHelper.IsImageName(source))
            {
                try
                {
                    pBar.SetPercent(3, 70, null);
                    PDFHelperOfIText7.InsertImgToPdf(source, dest);
                    pBar.SetPercent(3, 80, null);
                    GFileHelper.FileCopy(source, Path.ChangeExtension(dest, Path.GetExtension(source)), 5);
                }
                catch (Exception ex)
                {
                    // Any failure while building the PDF from the image is rethrown as one
                    // message, with the original exception kept as the inner exception.
                    throw new Exception("图片已损坏或者格式无法识别！", ex);
                }
            }
            else
            {
                throw new Exception(string.Format("不支持的文件类型[{0}]", Path.GetExtension(source)));
            }
        }

        /// <summary>
        /// Returns the file's MD5 as 32 lowercase hex characters (16 bytes, two digits each), or
        /// null if the file cannot be opened or read.
        /// </summary>
        public string GetMD5HashFromFile(string fileAbsolutePath)
        {
            try
            {
                FileStream file = new FileStream(fileAbsolutePath, FileMode.Open);
                MD5 md5 = new MD5CryptoServiceProvider();
                byte[] retVal = md5.ComputeHash(file);
                file.Close();

                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < retVal.Length; i++)
                {
                    sb.Append(retVal[i].ToString("x2"));
                }
                return sb.ToString();
            }
            catch (Exception)
            {
                return null;
            }
        }
        #endregion
    }

    /// <summary>
    /// One row of the import list as the caller sees it. The status values are used this way: 1
    /// matched, 2 could not be matched, 3 importing, 4 imported, 5 failed.
    /// </summary>
    public class BatchImportItem
    {
        public string id { get; set; }
        
        public string name { get; set; }

        public string path { get; set; }

        public string size { get; set; }
        
        public int status { get; set; }

        /// <summary>
        /// Serialized progress is the truncated whole-number part of _percent, so 17.6 is reported
        /// as 17.
        /// </summary>
        public int percent { get { return (int)_percent; } set { _percent = value; } }

        public double _percent { get; set; }//用于优化文件转换时，进度条更新显示的体验

        public string message { get; set; }

        /// <summary>
        /// Updates status and progress together; a null or empty msg leaves the earlier message in
        /// place, which is how "正在导入" survives the intermediate steps.
        /// </summary>
        public void SetPercent(int status, double percent, string msg = null)
        {
            this.status = status;
            _percent = percent;
            if (!string.IsNullOrEmpty(msg))
            {
                message = msg;
            }
        }
    }
}
