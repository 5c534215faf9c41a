/*
 * Collects the selected attachment files of enterprises and their people from G7BRIRALIN,
 * downloads them, converts each one to PDF and merges each section's files into one outlined PDF
 * attached to the matching document template. DownLoadFiles fills the static GList through the
 * Get*Attachments methods. These group files per enterprise or person, and SendToDownloadList
 * queues a section only when its template exists and its list differs from the JSON last saved.
 * PrepareDownList then works through the queue on a progress-bar task: download, conversion, then
 * merge. A section's JSON is saved only after that section succeeds.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using TORVIVO.ComnBidderV5;
using TORVIVO.CompanyPkg;
using TORVIVO.Framework;

namespace TORVIVO.Bidder.FendaZo
{
    internal class BRIRALINDownFilesHelper
    {
        /// <summary>
        /// Queue of sections keyed by attachment name, shared between the collecting step and the
        /// background task. Dictionary.Add throws on a repeated key, so the queue must be emptied
        /// before it is refilled.
        /// </summary>
        private static Dictionary<string, AttachmentInfos> GList = new Dictionary<string, AttachmentInfos>();
        #region 获取文档结点

        public static void DownLoadFiles()
        {
            // Cleared first so a second call starts from an empty queue; without this, adding the
            // same attachment names again would throw.
            GList.Clear();
            // Only this one region identifier collects anything. For any other region the queue
            // stays empty and PrepareDownList returns without starting a task.
            if (ServiceManager.Region.专业标识 == "江苏南通.房建市政.南通施工招标文件无范本新（AI）")
            {
                GetQYAttachments("南通施工招标文件无范本新（AI）_2.06.01投标人基本情况表.html");
                GetQYZZAttachments("南通施工招标文件无范本新（AI）_2.06.02投标人资质.html");
                GetXMFZRAttachments("南通施工招标文件无范本新（AI）_2.05.01项目经理简历表.html");
                GetXMGLJGAttachments("南通施工招标文件无范本新（AI）_2.05.02项目管理机构组成表.html");
            }

            PrepareDownList();
        }

        /// <summary>
        /// 投标人基本情况_附件
        /// </summary>
        private static void GetQYAttachments(string htmlFile)
        {
            // Builds one group per enterprise from its selected qualification entries that have a
            // download address. An enterprise with no such entry is left out, so an empty result
            // means nothing is attached for this section.
            var root = new ObservableCollection<AttachmentInfo>();
            foreach (var 企业 in G7BRIRALIN.企业)
            {
                var attachmentInfo = new AttachmentInfo();
                attachmentInfo.Title = 企业.企业名称;
                var items = 企业.企业资质.Where(p => p.是否选中 == true && !string.IsNullOrEmpty(p.获取地址));
                if (items != null && items.Count() > 0)
                {
                    foreach (var item in items)
                    {
                        // The local name is the unique identifier with whitespace and path
                        // characters stripped, plus the file type. For example, identifier " A1/b
                        // " with type "pdf" becomes "A1b.pdf". Entries whose cleaned identifiers
                        // and types match resolve to the same local file.
                        var nameOnly = GetLegalFileName(item.唯一标识);
                        var fj = new AttachmentFJ() { ID = nameOnly, url = item.获取地址 };
                        fj.Title = item.材料名称.Trim();
                        fj.File = nameOnly + "." + item.文件类型;
                        attachmentInfo.FJ.Add(fj);
                    }
                }
                if (attachmentInfo.FJ.Count() > 0) root.Add(attachmentInfo);
            }
            SendToDownloadList(htmlFile, "投标人基本情况表附件", "投标人基本情况表附件列表", root);
        }
        /// <summary>
        /// 投标人资质_附件
        /// </summary>
        private static void GetQYZZAttachments(string htmlFile)
        {
            var root = new ObservableCollection<AttachmentInfo>();
            foreach (var 企业 in G7BRIRALIN.企业)
            {
                var attachmentInfo = new AttachmentInfo();
                attachmentInfo.Title = 企业.企业名称;
                // Here the selection filter is applied to each business qualification, and every
                // file in that qualification's attachment list is then taken.
                var items = 企业.企业经营资质.Where(p => p.是否选中 == true && !string.IsNullOrEmpty(p.获取地址));
                if (items != null && items.Count() > 0)
                {
                    foreach (var item in items)
                    {
                        foreach (var fjItem in item.附件列表)
                        {
                            var nameOnly = GetLegalFileName(fjItem.唯一标识);
                            var fj = new AttachmentFJ() { ID = nameOnly, url = fjItem.获取地址 };
                            fj.Title = fjItem.材料名称.Trim();
                            fj.File = nameOnly + "." + fjItem.文件类型;
                            attachmentInfo.FJ.Add(fj);
                        }
                    }
                }

                if (attachmentInfo.FJ.Count() > 0) root.Add(attachmentInfo);
            }
            SendToDownloadList(htmlFile, "企业资质附件", "企业资质附件列表", root);
        }

        /// <summary>
        /// Adds one group per person, titled with the name and holding the selected base
        /// certificates that have a download address. A person with no such file is dropped, and a
        /// null or empty list adds nothing.
        /// </summary>
        private static void GetRYInfo(ObservableCollection<QYK人员> ryInfos, ObservableCollection<AttachmentInfo> attachInfos, bool hasBaseAttachments, bool hasInsurance, bool hasPerformance, bool hasOthers)
        {
            if (ryInfos == null || ryInfos.Count() == 0) return;
            foreach (var ryInfo in ryInfos)
            {
                var attachmentInfo = new AttachmentInfo();
                attachmentInfo.Title = ryInfo.姓名;

                //基本证件
                if (hasBaseAttachments)
                {
                    var items = ryInfo.基本证件.Where(p => p.是否选中 == true && !string.IsNullOrEmpty(p.获取地址));
                    if (items != null && items.Count() > 0)
                    {
                        foreach (var item in items)
                        {
                            var nameOnly = GetLegalFileName(item.唯一标识);
                            var fj = new AttachmentFJ() { ID =nameOnly , url = item.获取地址};
                            fj.Title = item.材料名称.Trim();
                            fj.File = nameOnly + "." + item.文件类型;
                            attachmentInfo.FJ.Add(fj);
                        }
                    }
                }
                if (attachmentInfo.FJ.Count() > 0) attachInfos.Add(attachmentInfo);
            }

        }

        /// <summary>
        ///项目管理机构组成表 _附件
        /// </summary>
        private static void GetXMGLJGAttachments(string htmlFile)
        {
            var root = new ObservableCollection<AttachmentInfo>();
            var allData = G7BRIRALIN.企业.ReadSelect(p => p.项目管理人员);
            // Only people marked as selected are passed on, and their groups keep the order they
            // have in allData.
            GetRYInfo(new ObservableCollection<QYK人员>(allData?.Where(p => p.是否选中 == true)), root, true, true, false, false);
            SendToDownloadList(htmlFile, "项目管理机构组成表附件", "项目管理机构组成表附件列表", root);
        }
        /// <summary>
        /// 项目经理简历表 _附件
        /// </summary>
        private static void GetXMFZRAttachments(string htmlFile)
        {
            var root = new ObservableCollection<AttachmentInfo>();
            var allData = G7BRIRALIN.企业.ReadSelect(p => p.项目负责人);
            // Same flow as the management-team section, but over the project leaders and with its
            // own template, attachment name and data field.
            GetRYInfo(new ObservableCollection<QYK人员>(allData?.Where(p => p.是否选中 == true)), root, true, true, true, true);
            SendToDownloadList(htmlFile, "项目经理简历表附件", "项目经理简历表附件列表", root);
        }

        /// <summary>
        /// Searches only the given level of nodes, not their children, and compares the file-name
        /// part of each template path. Nodes without a file segment are skipped, the first match
        /// wins, and null means the template is absent.
        /// </summary>
        static DocumentNode FindNodeByFileName(ObservableCollection<DocumentNode> nodes, string fileName)
        {
            foreach (var node in nodes)
            {
                if (node.FileSegment == null) continue;
                if (Path.GetFileName(node.FileSegment.Template) == fileName) return node;
            }
            return null;
        }
        #endregion

        /// <summary>
        /// Turns tab, line feed and carriage return into spaces, then removes every space and each
        /// character Windows forbids in file names. For example, "a b\tc:d" becomes "abcd". A null
        /// name throws at Trim.
        /// </summary>
        private static string GetLegalFileName(string name)
        {
            var temp = name;
            temp = temp.Trim();
            temp = temp.Replace(Convert.ToChar(9), ' ').Replace(Convert.ToChar(10), ' ').Replace(Convert.ToChar(13), ' ');//排除Tab，换行字符
            temp = temp.Replace(" ", "").Replace("\\", "").Replace("/", "").Replace(":", "").Replace("*", "").Replace("?", "").Replace("\"", "").Replace("<", "").Replace(">", "").Replace("|", "");
            return temp;
        }

        #region 下载附件

        private static void SendToDownloadList(string htmlFile, string attachName, string dataField, ObservableCollection<AttachmentInfo> attachmentInfos)
        {
            // A section whose template is not among the document nodes is never queued, so its
            // files are not downloaded.
            var document = FindNodeByFileName(StructureModel<GModel>.Current.编制文件, htmlFile);
            if (document == null) return;
            // Compares the new list, as JSON, with the value PrepareDownList stored after the last
            // successful run. If they are equal the section is skipped. An empty list is still
            // queued when it differs, which lets DownLoadAndMergeList clear the old attachment.
            if (DataModel<DModel>.Current.ReadValue(dataField, null) == JsonHelper.SerializeObject(attachmentInfos)) return;

            GList.Add(attachName,new AttachmentInfos() { DataField = dataField, AttachName = attachName, HtmlFile = htmlFile, Infos = attachmentInfos });
        }

        private static void PrepareDownList()
        {
            // An empty queue starts no progress task.
            if (GList.Count() <= 0) return;
            var task = G7ProgressBarTasker.Start((pbar) =>
            {
                pbar.SetPercent(10, "正在下载企业库附件");
                Thread.Sleep(1000);
                // Sections run in queue order. A failure throws and stops the rest, while sections
                // already finished keep their saved JSON and are skipped next time if unchanged.
                foreach (var item in GList)
                {
                    var xxx = new AttachmentInfos();
                    xxx = item.Value;
                    // A false result from download or merge becomes an exception after a short
                    // pause, so the task ends in an error instead of moving on. Conversion errors
                    // reach this point as exceptions directly.
                    if (!DownLoadAndMergeList(xxx.Infos, xxx.AttachName, xxx.HtmlFile)) { Thread.Sleep(1000); throw new Exception("下载企业库附件失败"); }
                    // Written only after success, so a failed section still differs from its
                    // stored value and is queued again on the next call.
                    DataModel<DModel>.Current.WriteValue(xxx.DataField, JsonHelper.SerializeObject(xxx.Infos));
                }
            }, "Download", true, 500);
        }

        private static bool DownLoadAndMergeList(ObservableCollection<AttachmentInfo> attachmentInfos, string attachName, string htmlFile)
        {
            // With nothing selected, the node's previous attachment list is cleared and the call
            // counts as success. Deselecting every file therefore removes the earlier merged PDF.
            if (attachmentInfos.Count() <= 0) 
            {
                var document = FindNodeByFileName(StructureModel<GModel>.Current.编制文件, htmlFile);
                if (document != null) (document.FileSegment as HTML节点).ClearAttachList();
                return true;      
            }
            var downDir = Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "企业库", "下载附件");
            // The download folder is deleted and recreated for each section, so files from an
            // earlier section never enter this merge.
            GFileHelper.DirectoryDelete(downDir, 5);
            GFileHelper.DirectoryCreate(downDir, 5);
            foreach (var attachmentInfo in attachmentInfos)
            {
                foreach (var fj in attachmentInfo.FJ)
                {
                    var downFile = Path.Combine(downDir, fj.File);
                    GFileHelper.FileDelete(downFile, 5);
                    // The first failed download ends the section with false; files already fetched
                    // remain in the folder.
                    if (!httpDownFile(fj.url, downFile)) return false;
                }       
            }

            var dstDir = Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "企业库", "企业选择附件");
            // The raw downloads are copied to a second folder before conversion adds PDFs beside
            // them.
            GFileHelper.DirectoryCopy(downDir, dstDir);

            if (!ChangeFilesToPdf(attachmentInfos)) return false;
            // A new GUID name in the temp folder keeps each merged file distinct across sections
            // and runs.
            var mergePDF = Path.Combine(ServiceManager.TempDatas, $"{GuidHelper.GetGuid()}.pdf");
            if (MergePdfFiles(attachmentInfos, mergePDF)) 
            {
                // The node is looked up again by template name. The old attachments are cleared
                // before the merged PDF is added under the section's attachment name.
                var document = FindNodeByFileName(StructureModel<GModel>.Current.编制文件, htmlFile);
                (document.FileSegment as HTML节点).ClearAttachList();
                (document.FileSegment as HTML节点).CommitAndAddToAttachList(mergePDF, attachName, "");
                return true;
            }
            return false;

        }

        /// <summary>
        /// 合并成PDF目录
        /// </summary>
        /// <param name="saveFile"></param>
        private static bool MergePdfFiles(ObservableCollection<AttachmentInfo> attachmentInfos,string saveFile)
        {
            var downDir = Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "企业库", "下载附件");
            GFileHelper.DirectoryCreate(downDir, 5);

            // The outline has two levels. Each group gets one entry titled with the enterprise or
            // person name and no target. Under it, each file gets an entry pointing to its .pdf
            // path, so "A1b.jpg" resolves to "A1b.pdf". These paths must match what
            // ChangeFilesToPdf wrote.
            var ol = new List<Outline>();
            foreach (var item in attachmentInfos)
            {
                var rootOutline = new Outline() { title = item.Title, target = "", items = new List<Outline>() };
                foreach (var fj in item.FJ)
                {
                    var pdfPath = Path.Combine(downDir, fj.File);
                    var pdfFile = Path.ChangeExtension(pdfPath, ".pdf");
                    rootOutline.items.Add(new Outline() { title = fj.Title, target = pdfFile });
                }
                ol.Add(rootOutline);
            }
            var tempFile = Path.Combine(ServiceManager.ExesRoot, "temp.pdf");
            var pDFMerger = new PDFMerger();
            pDFMerger.MergePdfFilesInsertFileName(tempFile, saveFile, ol, false, false, false, false, "");
            // Returns true whenever the merger returns; a failure inside the merger surfaces as an
            // exception instead.
            return true;
        }


        #endregion
        #region 文件操作

        /// <summary>
        /// 文件下载
        /// </summary>
        /// <param name="url">下载文件地址</param>
        /// <param name="saveFile">下载文件本地保存地址</param>
        /// <returns></returns>
        private static bool httpDownFile(string url, string saveFile)
        {
            // Only empty strings are rejected here; anything else is passed to WebClient.
            if (url == "" || saveFile == "") return false;
            using (WebClient client = new WebClient())
            {
                try
                {
                    client.DownloadFile(url, saveFile);
                }
                catch (Exception)
                {
                    // Any download error is logged with the URL and local name, then reported as
                    // false instead of thrown.
                    ServiceManager.LogError("下载文件：", new Exception($"下载文件错误:{url}  本地文件：{Path.GetFileName(saveFile)}"));
                    return false;
                }
            }
            if (File.Exists(saveFile))
            {
                var info = new FileInfo(saveFile);
                // A zero-length file is logged but still counts as success; only a missing file
                // returns false.
                if (info.Length <= 0)
                {
                    ServiceManager.LogError("文件信息：", new Exception($"文件大小为0：{Path.GetFileName(saveFile)}"));
                }
                return true;
            }
            else return false;
        }
        /// <summary>
        /// 所有非PDF文件转换成PDF文件
        /// </summary>
        private static bool ChangeFilesToPdf(ObservableCollection<AttachmentInfo> attachmentInfos)
        {
            var downDir = Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "企业库", "下载附件");
            GFileHelper.DirectoryCreate(downDir, 5);

            foreach (var item in attachmentInfos)
            {
                foreach (var fj in item.FJ)
                {
                    var localFile = Path.Combine(downDir, fj.File);
                    var finalPdfOfFJ = Path.ChangeExtension(localFile, ".pdf");
                    // Each file is handled by the type GFileHelper reports for its local name.
                    // Every branch puts its result at the same path with a .pdf extension, which
                    // MergePdfFiles relies on.
                    if (GFileHelper.IsDocName(localFile) || GFileHelper.IsDocxName(localFile))
                    {
                        try
                        {
                            // A Word file is converted into a new PDF next to the original.
                            WordHelper.WordSaveToPDF(localFile, finalPdfOfFJ, true);

                        }
                        catch (Exception)
                        {
                            ServiceManager.LogError("Word转换PDF文件：", new Exception($"【{item.Title}】的【{fj.Title}】，本地保存名【 {Path.GetFileName(fj.File)}】，  转换PDF文件错误！"));
                            throw new Exception($"【{item.Title}】的【{fj.Title}】，本地保存名【 {Path.GetFileName(fj.File)}】， 转换PDF文件错误！");
                        }
                    }
                    else if (GFileHelper.IsPDFName(localFile))
                    {
                        // For a PDF, the final path is the downloaded file itself, so the check
                        // writes to a side file first. That name is the full path plus "_" plus
                        // the file name, e.g. "...\A1b.pdf_A1b.pdf", and the side file is then
                        // copied over the download.
                        var tempPDF = Path.GetFullPath(finalPdfOfFJ) + "_" + Path.GetFileName(finalPdfOfFJ);
                        try
                        {
                            GFileHelper.FileDelete(tempPDF, 5);
                            if (!PDFHelper.CheckPdfProtection(localFile, tempPDF))
                            {
                                ServiceManager.LogError("PDF文件版本检查：", new Exception($"【{item.Title}】的【{fj.Title}】，本地保存名【 {Path.GetFileName(fj.File)}】， 不是有效的PDF文件或者不支持的编码格式！"));
                                throw new Exception($"【{item.Title}】的【{fj.Title}】，本地保存名【 {Path.GetFileName(fj.File)}】， 不是有效的PDF文件或者不支持的编码格式！");
                            }
                            GFileHelper.FileCopy(tempPDF, finalPdfOfFJ, 5);
                        }
                        finally
                        {
                            // The side file is deleted even when the check throws.
                            GFileHelper.FileDelete(tempPDF, 5);
                        }
                    }
                    else if (GFileHelper.IsImageName(localFile))
                    {
                        try
                        {
                            //这里不备份原文件
                            PDFHelperOfIText7.InsertImgToPdf(localFile, finalPdfOfFJ);
                        }
                        catch (Exception ex)
                        {
                            ServiceManager.LogError("图片转换到PDF", new Exception($"【{item.Title}】的【{fj.Title}】，本地保存名【 {Path.GetFileName(fj.File)}】， 图片已损坏或者格式无法识别！"));
                            // A damaged or unreadable image throws, and the original exception is
                            // kept as the inner exception.
                            throw new Exception($"【{item.Title}】的【{fj.Title}】，本地保存名【 {Path.GetFileName(fj.File)}】， 图片已损坏或者格式无法识别！", ex);
                        }
                    }
                    else
                    {
                        // Any other type fails the whole section.
                        ServiceManager.LogError("未知的附件格式：", new Exception($"【{item.Title}】的【{fj.Title}】，本地保存名【 {Path.GetFileName(fj.File)}】， 不支持的文件类型！"));
                        throw new Exception($"【{item.Title}】的【{fj.Title}】，本地保存名【 {Path.GetFileName(fj.File)}】， 不支持的文件类型！");
                    }
                }
            }
            // Every failure above throws, so this method only ever returns true; callers receive
            // conversion errors as exceptions.
            return true;
        }

        #endregion
    }

    /// <summary>
    /// One queued section: the data field its JSON is stored under, the attachment name, the
    /// template file name and its groups.
    /// </summary>
    public class AttachmentInfos
    { 
        public string DataField {  get; set; } = "";
        public string AttachName { get; set; } = "";
        public string HtmlFile { get; set; } = "";
        public ObservableCollection<AttachmentInfo> Infos = new ObservableCollection<AttachmentInfo>();
    }

    /// <summary>
    /// One group, titled with an enterprise or person name, together with its files.
    /// </summary>
    public class AttachmentInfo
    {
        public string Title { get; set; } = "";
        public ObservableCollection<AttachmentFJ> FJ = new ObservableCollection<AttachmentFJ>();
    }

    /// <summary>
    /// One file: its cleaned identifier, display title, download address and local file name with
    /// type.
    /// </summary>
    public class AttachmentFJ
    {
        public string ID { get; set; } = "";
        public string Title { get; set; } = "";
        public string url { get; set; } = "";
        public string File { get; set; } = "";
    }
}
