/*
 * Builds attachment nodes in the 编制文件 document tree for the current 专业标识 and fills them with the
 * enterprise-library files the user selected. SetAttachmentDefaultFiles edits the list returned by
 * Clone, adding HTML and PDF child nodes under named parents and mounting the default 附件资料.pdf
 * from 示范文本 where no user file exists, then refills the live list from the catalog-sorted result.
 * DownLoadAndMergeFiles clears the static GList and runs category gatherers, and each gatherer
 * queues its selected files when their serialized selection differs from the stored one.
 * PrepareDownList then downloads, converts to PDF, merges with an outline and mounts the result on
 * the PDF node with the matching Template, so node titles must agree on both sides.
 */
using TORVIVO.CompanyPkg;
using TORVIVO.ComnBidderV5;
using TORVIVO.Framework;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using AttachmentInfo = TORVIVO.Bidder.FendaZo.AttachmentInfo;
using AttachmentFJ = TORVIVO.Bidder.FendaZo.AttachmentFJ;

namespace TORVIVO.Bidder.JaldeRa
{
    /// <summary>
    /// 下载附件
    /// </summary>
    public class IxbeVan_BRIRALINAttachmentHelper
    {
        /// <summary>
        /// Pending jobs for one DownLoadAndMergeFiles run, keyed by the full 用户文件 path of the
        /// target PDF (attachTitle + ".pdf"); each value pairs the DModel key with the selected
        /// groups. It is cleared at the start of every run and filled only by GetAttachmentFiles,
        /// and since Dictionary.Add throws on a repeated key, one run can queue each attachTitle
        /// only once.
        /// </summary>
        private static Dictionary<string, AttachmentInfos> GList = new Dictionary<string, AttachmentInfos>();

        #region 设置附件节点
        /// <summary>
        /// Returns the first node whose mounted Template has exactly this file name, comparing only
        /// the name part and ignoring any folder; null when nothing matches. GetAttachmentFiles
        /// calls it with attachTitle + ".pdf", the Template that ResetDefaultNodes and the *附件.pdf
        /// entries give their PDF nodes.
        /// </summary>
        private static DocumentNode FindNodeByFileName(ObservableCollection<DocumentNode> nodes, string fileName)
        {
            foreach (var item in nodes)
            {
                // Parents whose FileSegment the Reset methods set to null are skipped here rather
                // than reaching .Template.
                if (item.FileSegment == null) continue;

                // Exact, case-sensitive comparison: a Template "示范文本\x.html" is compared as
                // "x.html".
                if (Path.GetFileName(item.FileSegment.Template) == fileName)
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// 根据名称查找节点
        /// </summary>
        /// <param name="nodes"></param>
        /// <param name="title"></param>
        /// <returns></returns>
        private static DocumentNode FindNodeByTitle(ObservableCollection<DocumentNode> nodes, string title)
        {
            // Exact title match, first hit in list order; a title with a trailing space, as many
            // new HTML children have, does not equal the title without it.
            foreach (var item in nodes)
            {
                if (item.Title == title)
                    return item;
            }
            return null;
        }

        /// <summary>
        /// 重新设置企业库附件节点  最多一层  附件另存为"附件资料.pdf"
        /// </summary>
        /// <param name="nodes"></param>
        /// <param name="defaultAttachmentFileName">默认的附件名称 附件资料.pdf</param>
        /// <param name="titles">第0个-父节点  后面依次排序</param>
        /// <param name="files">第0个-父作用  后面依次排序</param>
        private static void ResetQYAttachNodes_New(ObservableCollection<DocumentNode> nodes, string defaultAttachmentFileName, string[] titles, string[] files)
        {
            string catalog = "";

            // titles[0] names the existing parent and must be present: oldfatherNode is used at
            // once to read its Catalog, so a missing title ends the call with an exception before
            // any node is added.
            var fatherTitle = titles[0];
            var oldfatherNode = nodes.FirstOrDefault(p => p.Title == fatherTitle);
            catalog = oldfatherNode.Catalog;
            // The parent keeps its place and catalog but loses its own file, leaving it as a
            // heading for the children created below.
            oldfatherNode.FileSegment = null;

            // Unlike ResetQYAttachNodes there is no check for existing titles, and titles[0] is
            // created as a child too, so every call adds one node per entry; a second call on the
            // same list adds the whole set again.
            for (int i = titles.Length - 1; i >= 0; i--)
            {
                var title = titles[i];
                var node = oldfatherNode;
                // The child catalog is the parent catalog plus the 1-based position of the title
                // in titles: with parent Catalog "1.02" the third entry becomes "1.02.3". IndexOf
                // returns the first occurrence, so a repeated title reuses the first one's number.
                if (node != null)
                {
                    //没有则建立
                    var newnode = new DocumentNode(catalog + "." + (titles.ToList().IndexOf(title) + 1), title);

                    // Only a .html extension, in any letter case, gives an HTML node whose
                    // Template is relative to 示范文本; every other name, here the *附件.pdf entries,
                    // gives a PDF node whose Template is the bare file name that the download side
                    // later matches as attachTitle + ".pdf".
                    if (Path.GetExtension(files[i]).ToLower() == ".html")
                    {
                        newnode.FileSegment = new HTML节点
                        {
                            DocumentID = newnode.CalcDocumentID(),
                            Template = Path.Combine("示范文本", files[i]),
                            ZbTemplateMark = ""
                        };
                    }
                    else//pdf节点
                    {
                        // Import, Edit and MustImport are all false; the node's file is supplied
                        // by CommitAndMountUserFile, either below with the default or later with
                        // the merged download.
                        newnode.FileSegment = new PDF节点
                        {
                            DocumentID = newnode.CalcDocumentID(),
                            Template = files[i],
                            ZbTemplateMark = "",
                            Import = false,
                            Edit = false,
                            MustImport = false,
                            Extensions = "*.doc;*.docx;*.pdf;*.jpg;*.png;*.bmp;*.jpeg;"
                        };
                        //设置附件文件 附件资料.pdf
                        var attachfile = Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "用户文件", files[i]);
                        // Existence is checked in 用户文件 under the same name as the Template; only
                        // when that file is absent is the default 附件资料.pdf from 示范文本 mounted,
                        // given as both file and source.
                        if (!File.Exists(attachfile))
                        {
                            var attatchnode = newnode.FileSegment as PDF节点;
                            // The clear runs before every mount in this class, so the mount always
                            // starts from an emptied node.
                            attatchnode.ClearAndDeleteUserFileUserSourceFile();
                            //制造comfile文件
                            attatchnode.CommitAndMountUserFile(Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "示范文本", defaultAttachmentFileName), Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "示范文本", defaultAttachmentFileName));
                        }
                    }
                    // Appended at the end of the list rather than beside the parent; the caller
                    // passes the list through SortByCatalog before storing it, and the catalog
                    // numbers built above are what that sort sees.
                    nodes.Add(newnode);
                }
            }
        }

        /// <summary>
        /// 重新设置企业库附件节点  最多一层  附件另存为"附件资料.pdf"
        /// </summary>
        /// <param name="nodes"></param>
        /// <param name="htmlTitle"></param>
        /// <param name="defaultAttachmentFileName">默认的附件名称 附件资料.pdf</param>
        /// <param name="titles">第0个-父节点  后面依次排序</param>
        /// <param name="files">第0个-父作用  后面依次排序</param>
        private static void ResetQYAttachNodes(ObservableCollection<DocumentNode> nodes, string htmlTitle, string defaultAttachmentFileName, string[] titles, string[] files)
        {
            string catalog = "";

            // Walks titles from last to first and inserts each new node directly after the parent,
            // so the children end up in titles order: for [A,B,C] the list becomes P,C then P,B,C
            // then P,A,B,C.
            for (int i = titles.Length - 1; i >= 0; i--)
            {
                var title = titles[i];
                bool find = false;
                DocumentNode node = null;
                // Every pass rescans the whole list: it keeps the last node titled htmlTitle as
                // parent, takes its Catalog, clears its file, and separately notes whether any
                // node already has the current title.
                foreach (var item in nodes)
                {
                    if (item.Title == htmlTitle)
                    {
                        node = item;
                        catalog = node.Catalog;
                        node.FileSegment = null;
                    }
                    if (item.Title == title)
                        find = true;
                }

                // A title already present, including one equal to htmlTitle itself, is skipped, so
                // repeating the call adds nothing; when no node is titled htmlTitle, catalog stays
                // empty and nothing is created.
                if (!find && node != null)
                {
                    //没有则建立
                    var newnode = new DocumentNode(catalog + "." + (titles.ToList().IndexOf(title) + 1), title);

                    // Same split as the _New variant: .html entries become HTML nodes under 示范文本,
                    // all others PDF nodes named by the bare file name.
                    if (Path.GetExtension(files[i]).ToLower() == ".html")
                        newnode.FileSegment = new HTML节点
                        {
                            DocumentID = newnode.CalcDocumentID(),
                            Template = Path.Combine("示范文本", files[i]),
                            ZbTemplateMark = ""
                        };
                    else//pdf节点
                    {
                        newnode.FileSegment = new PDF节点
                        {
                            DocumentID = newnode.CalcDocumentID(),
                            Template = files[i],
                            ZbTemplateMark = "",
                            Import = false,
                            Edit = false,
                            MustImport = false,
                            Extensions = "*.doc;*.docx;*.pdf;*.jpg;*.png;*.bmp;*.jpeg;"
                        };
                        //设置附件文件 附件资料.pdf
                        var attachfile = Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "用户文件", files[i]);
                        // The default is mounted only when no user file of that name exists yet in
                        // 用户文件; an existing one leaves the new node unmounted here.
                        if (!File.Exists(attachfile))
                        {
                            var attatchnode = newnode.FileSegment as PDF节点;
                            attatchnode.ClearAndDeleteUserFileUserSourceFile();
                            //制造comfile文件
                            attatchnode.CommitAndMountUserFile(Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "示范文本", defaultAttachmentFileName), Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "示范文本", defaultAttachmentFileName));
                        }
                    }
                    // Inserting at parent index + 1 on each backwards pass is what gives forward
                    // order; the same insert in a forward loop would reverse the children.
                    nodes.Insert(nodes.IndexOf(node) + 1, newnode);
                }
            }
        }

        /// <summary>
        /// 默认的可以添加为企业信息库的默认格式 最多增加两层
        /// 第一层html-文档（反手重置的 监理类使用） 第二层pdf文件中的
        /// </summary>
        /// <param name="nodes"></param>
        /// <param name="htmlTitle"></param>
        /// <param name="htmlFileName"></param>
        /// <param name="newHtmlTitle"></param>
        /// <param name="attachmentTitle"></param>
        /// <param name="attachmentFileName"></param>
        private static void ResetDefaultNodes(ObservableCollection<DocumentNode> nodes, string htmlTitle, string htmlFileName, string newHtmlTitle, string attachmentTitle, string attachmentFileName)
        {
            //监理文档没有附件资料.pdf退出
            if (!File.Exists(Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "示范文本", attachmentFileName))) return;
            //现有节点
            var htmlNode = FindNodeByTitle(nodes, htmlTitle);
            // A region template without this parent title is left unchanged.
            if (htmlNode == null)
                return;      //没找到的退出
            // HasChild marks a parent that was already expanded, so the repeated calls for the
            // same title in SetAttachmentDefaultFiles return here and each parent is expanded at
            // most once.
            if (htmlNode.HasChild) return;//对应节点已存在
            // Children are numbered from this catalog: parent "2.6" gives "2.6.1" for the HTML
            // child and "2.6.2" for the PDF child.
            var catalog = htmlNode.Catalog;       //获取编号

            // The parent stops carrying a file of its own and is flagged so later calls stop at
            // the HasChild check above.
            htmlNode.FileSegment = null;         //父节点没有挂载文件
            htmlNode.HasChild = true;            //父节点下有子节点


            //创建新节点
            var htmlNewNode = new DocumentNode(catalog + ".1", newHtmlTitle);     //html附件
            // The HTML child's Template is relative to 示范文本; newHtmlTitle mostly carries a
            // trailing space, so it is not equal to htmlTitle in the exact-title lookups used here
            // and by the callers.
            htmlNewNode.FileSegment = new HTML节点
            {
                DocumentID = htmlNewNode.CalcDocumentID(),
                Template = Path.Combine("示范文本", htmlFileName),
                ZbTemplateMark = ""
            };
            // List order after both inserts is parent, PDF child (.2), HTML child (.1), because
            // each goes to parent index + 1; catalog numbers, not list position, give .1 before .2
            // once the caller sorts.
            nodes.Insert(nodes.IndexOf(htmlNode) + 1, htmlNewNode);     //父节点后面插入节点

            //pdf附件
            var attachmentNode = new DocumentNode(catalog + ".2", attachmentTitle);     //重新创建节点
            // DocumentID is the attachment title rather than CalcDocumentID, and Template is
            // attachmentTitle + ".pdf"; GetAttachmentFiles finds the node by that name and
            // DownLoadAndMergeList mounts onto it, so attachmentTitle must equal the attachTitle
            // used in DownLoadAndMergeFiles for the same region.
            attachmentNode.FileSegment = new PDF节点
            {
                DocumentID = attachmentTitle,
                Template = attachmentTitle + ".pdf",
                ZbTemplateMark = "",
                Import = false,
                Edit = false,
                MustImport = false,
                Extensions = "*.doc;*.docx;*.pdf;*.jpg;*.png;*.bmp;*.jpeg;"
            };
            nodes.Insert(nodes.IndexOf(htmlNode) + 1, attachmentNode);      //父节点后面插入节点
            // This is the same 用户文件 path that GetAttachmentFiles uses as its GList key and copy
            // target; when it already exists nothing is mounted here.
            var attatchfile = Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "用户文件", attachmentTitle + ".pdf");
            if (!File.Exists(attatchfile))
            {
                var attatchnode = attachmentNode.FileSegment as PDF节点;
                attatchnode.ClearAndDeleteUserFileUserSourceFile();
                //制造comfile文件
                attatchnode.CommitAndMountUserFile(Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "示范文本", attachmentFileName), Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "示范文本", attachmentFileName));
            }
        }
        #endregion

        #region 获取企业库附件
        /// <summary>
        /// 调试判断文件下载是否完成
        /// </summary>
        /// <param name="url"></param>
        /// <param name="saveFile"></param>
        /// <returns></returns>
        private static bool httpDownFile(string url, string saveFile)
        {
            // Empty url or path fails at once; this is the only input check before the download.
            if (url == "" || saveFile == "") return false;
            //使用WebClient
            using (WebClient client = new WebClient())
            {
                try
                {
                    //获取下载文件并写入本地文件
                    client.DownloadFile(url, saveFile);
                }
                catch (Exception)  //报错
                {
                    // Any download exception is logged with the url and the local file name and
                    // turned into false, which makes DownLoadAndMergeList stop the whole batch.
                    ServiceManager.LogError("下载文件：", new Exception(string.Format("下载文件错误:{0}  本地文件：{1}", url, Path.GetFileName(saveFile))));
                    return false;
                }
            }
            // Success is judged by the file existing afterwards; a zero-length file is only logged
            // and still returns true, so an empty download goes on to the PDF conversion step.
            if (File.Exists(saveFile))
            {
                var fileInfo = new FileInfo(saveFile);
                if (fileInfo.Length <= 0)
                {
                    ServiceManager.LogError("文件信息：", new Exception(string.Format("文件大小为0：{0}", Path.GetFileName(saveFile))));
                }
                return true;
            }
            else return false;
        }

        /// <summary>
        /// 将doc,docx,pdf,图片文件，"附件统一转换为 pdf文档
        /// </summary>
        /// <param name="attachmentInfos"></param>
        /// <returns></returns>
        private static bool ChangeFilesToPdf(ObservableCollection<AttachmentInfo> attachmentInfos)
        {
            // Works in the same 企业库/下载附件 folder that DownLoadAndMergeList downloads into, so it
            // must run after those downloads; each file is expected at that folder plus file.File.
            var saveFolder = Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "企业库", "下载附件");
            GFileHelper.DirectoryCreate(saveFolder);     //创建下载的文件文件夹
            foreach (var attachmentInfo in attachmentInfos)
            {
                foreach (var file in attachmentInfo.FJ)
                {
                    var saveFile = Path.Combine(saveFolder, file.File);             //另保存到文件夹下
                    // The target keeps the downloaded name with a .pdf extension, so "a1.docx"
                    // becomes "a1.pdf" beside it; for a file already ending in .pdf the target is
                    // the downloaded file itself.
                    var pdf = Path.ChangeExtension(saveFile, ".pdf");               //附件扩展名改为pdf格式

                    // The branch is chosen by GFileHelper's checks on saveFile, whose extension
                    // comes from the library's 文件类型 field: Word files are saved as PDF, PDFs are
                    // rewritten, images are placed into a PDF, and any other type throws.
                    if (GFileHelper.IsDocName(saveFile) || GFileHelper.IsDocxName(saveFile))        //是doc，docx附件
                    {
                        try
                        {
                            //先转为pdf文件
                            WordHelper.WordSaveToPDF(saveFile, pdf);
                        }
                        catch (Exception)
                        {
                            // Every failure is logged and rethrown with the group title, the file
                            // title and the local name, so the batch stops at the first bad file
                            // and the exception leaves DownLoadAndMergeList instead of a false
                            // result.
                            ServiceManager.LogError("Word转换PDF文件：", new Exception(string.Format("【{0}】的【{1}】，本地保存名【 {2}】，  转换PDF文件错误！", attachmentInfo.Title, file.Title, Path.GetFileName(file.File))));
                            throw new Exception(string.Format("【{0}】的【{1}】，本地保存名【 {2}】， 转换PDF文件错误！", attachmentInfo.Title, file.Title, Path.GetFileName(file.File)));
                        }
                    }
                    else if (GFileHelper.IsPDFName(saveFile))
                    {
                        // The scratch name is the full PDF path with "_" and the file name
                        // appended, e.g. …\下载附件\a1.pdf_a1.pdf, so it sits in the same folder and
                        // never equals the target.
                        string tempfile = Path.GetFullPath(pdf) + "_" + Path.GetFileName(pdf);
                        try
                        {
                            //先移除-保护状态回复到国标编码 解决pdf转换Word的问题
                            GFileHelper.FileDelete(tempfile);
                            // CheckPdfProtection reads saveFile and writes tempfile; a false
                            // result is logged and thrown as an invalid or unsupported PDF, and on
                            // success tempfile is copied over pdf, which for this branch is the
                            // downloaded file.
                            if (!PDFHelper.CheckPdfProtection(saveFile, tempfile))
                            {
                                ServiceManager.LogError("PDF文件版本检查：", new Exception(string.Format("【{0}】的【{1}】，本地保存名【 {2}】， 不是有效的PDF文件或者不支持的编码格式！", attachmentInfo.Title, file.Title, Path.GetFileName(file.File))));
                                throw new Exception(string.Format("【{0}】的【{1}】，本地保存名【 {2}】， 不是有效的PDF文件或者不支持的编码格式！", attachmentInfo.Title, file.Title, Path.GetFileName(file.File)));
                            }
                            GFileHelper.FileCopy(tempfile, pdf);
                        }
                        finally
                        {
                            // The finally removes the scratch file on success and failure alike;
                            // the delete before the check removes one left from an earlier run.
                            GFileHelper.FileDelete(tempfile);
                        }
                    }
                    else if (GFileHelper.IsImageName(saveFile))
                    {
                        try
                        {
                            PDFHelperOfIText7.InsertImgToPdf(saveFile, pdf);
                        }
                        catch (Exception e)
                        {
                            ServiceManager.LogError("图片转换到PDF", new Exception(string.Format("【{0}】的【{1}】，本地保存名【 {2}】， 图片已损坏或者格式无法识别！", attachmentInfo.Title, file.Title, Path.GetFileName(file.File))));
                            // Here the original exception is kept as the inner exception, unlike
                            // the Word and PDF branches.
                            throw new Exception(string.Format("【{0}】的【{1}】，本地保存名【 {2}】， 图片已损坏或者格式无法识别！", attachmentInfo.Title, file.Title, Path.GetFileName(file.File)), e);
                        }
                    }
                    else
                    {
                        ServiceManager.LogError("未知的附件格式：", new Exception(string.Format("【{0}】的【{1}】，本地保存名【 {2}】， 不支持的文件类型！", attachmentInfo.Title, file.Title, Path.GetFileName(file.File))));
                        throw new Exception(string.Format("【{0}】的【{1}】，本地保存名【 {2}】， 不支持的文件类型！", attachmentInfo.Title, file.Title, Path.GetFileName(file.File)));
                    }
                }
            }
            // Never returns false: every failure leaves by exception, so the false check in
            // DownLoadAndMergeList only ever passes through.
            return true;
        }
        /// <summary>
        /// Builds a two-level outline, one top entry per group titled with its Title and an empty
        /// target, each holding one entry per file that points at the converted .pdf in 下载附件;
        /// groups and files keep collection order, which becomes the order of the merged document.
        /// </summary>
        private static bool MergePdfFiles(ObservableCollection<AttachmentInfo> attachmentInfos, string saveFile)
        {
            var saveFolder = Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "企业库", "下载附件");
            GFileHelper.DirectoryCreate(saveFolder);     //创建下载的文件文件夹
            //根据添加来组合文件
            List<Outline> list = new List<Outline>();
            foreach (var attachmentInfo in attachmentInfos)
            {
                Outline outline = new Outline
                {
                    title = attachmentInfo.Title,
                    target = "",
                    items = new List<Outline>()
                };
                foreach (var file in attachmentInfo.FJ)
                {
                    var downFile = Path.Combine(saveFolder, file.File);             //另保存到文件夹下
                    var pdf = Path.ChangeExtension(downFile, ".pdf");               //附件扩展名改为pdf格式

                    outline.items.Add(new Outline { title = file.Title, target = pdf });
                }
                list.Add(outline);
            }
            // One fixed temp.pdf under ExesRoot is handed to the merger on every call, next to the
            // real output file.
            var temppdf = Path.Combine(ServiceManager.ExesRoot, "temp.pdf");

            new PDFMerger().MergePdfFilesInsertFileName(temppdf, saveFile, list);

            // Returns true whenever MergePdfFilesInsertFileName returns without throwing.
            return true;
        }

        /// <summary>
        /// 下载并保存企业信息为附件
        /// </summary>
        /// <param name="attachmentInfos"></param>
        /// <param name="saveFile"></param>
        /// <returns></returns>
        private static bool DownLoadAndMergeList(ObservableCollection<AttachmentInfo> attachmentInfos, string saveFile)
        {
            var saveFolder = Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "企业库", "下载附件");
            GFileHelper.DirectoryCreate(saveFolder);     //创建下载的文件文件夹

            foreach (var attachmentInfo in attachmentInfos)
            {
                foreach (var file in attachmentInfo.FJ)
                {
                    var downFile = Path.Combine(saveFolder, file.File);             //另保存到文件夹下
                    // Any earlier copy is deleted first, so the existence check inside
                    // httpDownFile reflects this download only.
                    GFileHelper.FileDelete(downFile);
                    // The first failed download ends the batch with false; files already fetched
                    // stay in the folder and nothing is converted or mounted.
                    if (!httpDownFile(file.url, downFile)) return false;
                }
            }
            ServiceManager.LogDebug("准备下载信息：");
            ServiceManager.LogDebug(JsonHelper.SerializeObject(attachmentInfos));

            //改变为pdf
            if (!ChangeFilesToPdf(attachmentInfos)) return false;
            //合并所有文件为一个PDF文件
            var temppdf = Path.Combine(ServiceManager.TempDatas, string.Format("{0}.pdf", GuidHelper.GetGuid()));

            // The merge goes to a new GUID-named file under TempDatas, so each run writes a fresh
            // file rather than reusing a name.
            if (MergePdfFiles(attachmentInfos, temppdf))
            {
                foreach (var item in StructureModel<GModel>.Current.编制文件)
                {
                    // Mounts onto the first 编制文件 node whose PDF Template equals the target's file
                    // name, i.e. attachTitle + ".pdf"; the merged temp file is mounted and
                    // saveFile itself is not written. If no node matches, nothing is mounted but
                    // true is still returned.
                    if ((item.FileSegment is PDF节点) && (item.FileSegment as PDF节点).Template == Path.GetFileName(saveFile))
                    {
                        (item.FileSegment as PDF节点).ClearAndDeleteUserFileUserSourceFile();
                        (item.FileSegment as PDF节点).CommitAndMountUserFile(temppdf, temppdf);   //设置合并文件                        
                        break;
                    }
                }
                return true;
            }
            else return false;
        }

        /// <summary>
        /// 下载或者安装好像警告清单
        /// </summary>
        private static void PrepareDownList()
        {
            // An empty queue starts no progress task.
            if (GList.Count <= 0) return;

            // The whole queue is processed inside one G7ProgressBarTasker task named "Download",
            // starting at 10 percent after a one-second pause.
            var task = G7ProgressBarTasker.Start(new ProgressAction(pbar =>
           {
               pbar.SetPercent(10, "正在下载企业库附件");
               Thread.Sleep(1000);
               foreach (var item in GList)
               {
                   var ainfos = new AttachmentInfos();
                   // The freshly created AttachmentInfos is replaced at once by the queued value.
                   ainfos = item.Value;
                   // A false result waits a second and throws, ending the loop; targets not yet
                   // processed keep their old stored selection, so the next run queues them again.
                   if (!DownLoadAndMergeList(ainfos.Infos, item.Key))
                   {
                       Thread.Sleep(1000);
                       throw new Exception("下载企业库附件失败");
                   }
                   // The serialized selection is stored under the category key only after a
                   // successful merge; GetAttachmentFiles compares against this string on the next
                   // run to skip unchanged selections.
                   DataModel<DModel>.Current.WriteValue(ainfos.Key, JsonHelper.SerializeObject(ainfos.Infos));
               }


           }), "Download");
        }

        /// <summary>
        /// 下载附件
        /// </summary>
        /// <param name="attachTitle">附件节点标题</param>
        /// <param name="defaultAttachFileName">默认的附件文件名 附件资料.pdf</param>
        /// <param name="attachmentInfos">附件信息 自定义的</param>
        private static void GetAttachmentFiles(string attachTitle, string defaultAttachFileName, string idsField, ObservableCollection<AttachmentInfo> attachmentInfos)
        {
            // attachTitle fixes the PDF name, its path in 用户文件 and the node title searched: "业绩附件"
            // gives 用户文件/业绩附件.pdf and looks for a node titled 业绩附件.
            string attachFileName = attachTitle + ".pdf";            //转换成pdf格式的文件
            var attatchFile = Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "用户文件", attachFileName);   //用户文件-最后放的地方-采用staticwork文件
            var dafaultFile = Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "示范文本", defaultAttachFileName);       //另存为pdf一个合并文件
            var nodes = StructureModel<GModel>.Current.编制文件.Where(p => p.Title == attachTitle).ToList(); //目录是否为该项

            // Nothing happens unless the default attachment exists in 示范文本 and some 编制文件 node has
            // exactly this title; then neither a node nor the stored selection changes.
            if (!(File.Exists(dafaultFile) && nodes != null && nodes.Count() > 0))
                return;

            // An empty selection resets the PDF node to the default file, copies that default to
            // the 用户文件 path and stores the empty selection, so a later non-empty selection
            // compares unequal and gets downloaded.
            if (attachmentInfos.Count() == 0)
            {
                var node = FindNodeByFileName(StructureModel<GModel>.Current.编制文件, attachFileName);      //查找附件资料pdf
                if (node != null)
                {
                    (node.FileSegment as PDF节点).ClearAndDeleteUserFileUserSourceFile();
                    //制造comfile文件
                    (node.FileSegment as PDF节点).CommitAndMountUserFile(dafaultFile, dafaultFile);
                    GFileHelper.FileCopy(dafaultFile, attatchFile);
                }

                //写入新的
                DataModel<DModel>.Current.WriteValue(idsField, JsonHelper.SerializeObject(attachmentInfos));
            }
            else
            {
                // Equality rests on identical serialized strings, so any change in which files are
                // selected, their order or their titles queues a new download; a missing stored
                // value reads as null.
                if (DataModel<DModel>.Current.ReadValue(idsField, null) == JsonHelper.SerializeObject(attachmentInfos)) return;

                //增加或者取消下载
                GList.Add(attatchFile, new AttachmentInfos { Key = idsField, Infos = attachmentInfos });
            }
        }

        /// <summary>
        /// 获取人员附件信息(证书、电子章等)
        /// </summary>
        /// <param name="ryInfos"></param>
        /// <param name="attachInfos"></param>
        private static void GetRYFJInfo(ObservableCollection<QYK人员> ryInfos, ObservableCollection<AttachmentInfo> attachInfos)
        {
            // Null or empty input adds no groups.
            if (ryInfos == null || ryInfos.Count() == 0) return;
            foreach (var item in ryInfos)
            {
                // One group per person with at least one selected 基本证件, titled with 姓名; persons
                // without selected certificates add nothing.
                var fjInfos = item.基本证件.Where(p => p.是否选中 == true);
                if (fjInfos != null && fjInfos.Count() > 0)           //选中的附件增加到编制文件表单
                {
                    var attachinfo = new AttachmentInfo();
                    attachinfo.Title = item.姓名;           //人员名称 
                    foreach (var f in fjInfos)
                    {
                        var info = new AttachmentFJ();      //需要保存附件的信息
                        info.ID = f.唯一标识;
                        info.url = f.获取地址;
                        info.Title = f.材料名称.Trim();
                        // The local name is 唯一标识 plus "." plus the trimmed 文件类型, e.g. "a1" and "
                        // pdf" give "a1.pdf"; that extension picks the conversion branch, and two
                        // records with the same 唯一标识 share one download file.
                        info.File = f.唯一标识 + "." + f.文件类型.Trim();        //直接用唯一标识作为附件名称
                        attachinfo.FJ.Add(info);
                    }
                    attachInfos.Add(attachinfo);
                }
            }
        }

        /// <summary>
        /// 人员业绩附件信息
        /// </summary>
        /// <param name="ryInfos"></param>
        /// <param name="attachInfos"></param>
        private static void GetRYYJFJInfo(ObservableCollection<QYK人员> ryInfos, ObservableCollection<AttachmentInfo> attachInfos)
        {
            if (ryInfos == null || ryInfos.Count() == 0) return;
            foreach (var item in ryInfos)
            {
                // Two filters apply: the 业绩情况 entry must be selected and so must each of its 附件.
                // Each entry with selected attachments becomes its own group titled with 项目名称, so
                // a person with two such projects yields two groups.
                var gcyjs = item.业绩情况.Where(p => p.是否选中 == true);
                if (gcyjs != null && gcyjs.Count() > 0)
                {
                    foreach (var gc in gcyjs)
                    {
                        var attachFiles = gc.附件.Where(p => p.是否选中 == true);
                        if (attachFiles != null && attachFiles.Count() > 0)
                        {
                            var attachinfo = new AttachmentInfo();
                            attachinfo.Title = gc.项目名称;
                            foreach (var f in attachFiles)
                            {
                                var info = new AttachmentFJ();      //需要保存附件的信息
                                info.ID = f.唯一标识;
                                info.url = f.获取地址;
                                info.Title = f.材料名称.Trim();
                                info.File = f.唯一标识 + "." + f.文件类型.Trim();        //直接用唯一标识作为附件名称
                                attachinfo.FJ.Add(info);
                            }
                            attachInfos.Add(attachinfo);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 其他投标用证明材料附件
        /// </summary>
        /// <param name="qtInfos"></param>
        /// <param name="attachInfos"></param>
        private static void GetQTZMCLFJInfo(ObservableCollection<QYK其他投标用证明材料> qtInfos, ObservableCollection<AttachmentInfo> attachInfos)
        {
            if (qtInfos == null || qtInfos.Count() == 0) return;
            foreach (var item in qtInfos)
            {
                // One group per material titled with its 材料名称 and holding only its selected 附件;
                // GetFRAttachment and GetFRSQWTRAttachment also pass the 法人信息列表 selection through
                // here.
                var attachFiles = item.附件.Where(p => p.是否选中 == true);
                if (attachFiles != null && attachFiles.Count() > 0)
                {
                    var attachinfo = new AttachmentInfo();
                    attachinfo.Title = item.材料名称;
                    foreach (var f in attachFiles)
                    {
                        var info = new AttachmentFJ();      //需要保存附件的信息
                        info.ID = f.唯一标识;
                        info.url = f.获取地址;
                        info.Title = f.材料名称.Trim();
                        info.File = f.唯一标识 + "." + f.文件类型.Trim();        //直接用唯一标识作为附件名称
                        attachinfo.FJ.Add(info);
                    }
                    attachInfos.Add(attachinfo);
                }
            }
        }
        #endregion

        #region 自动生成附件方法

        /// <summary>
        /// 企业库-自动生成示范文本中的附件资料.pdf文件为投标人基本情况表的附件资料！
        /// 自动已经生成的附件如：投标人基本情况表的附件、《资格审查资料》类似工程业绩情况表的附件等！的如果已经有附件，
        /// 也就是已经下载，不能覆盖生成附件了！不能自动更新！由企业库里的相关内容添加选择！
        /// </summary>
        public static void SetAttachmentDefaultFiles()
        {
            // All edits go into the list returned by Clone; the live 编制文件 is cleared and refilled
            // only at the end, after one region branch has run.
            var nodes = StructureModel<GModel>.Current.编制文件.Clone();

            // The region is tested with Contains in branch order and the first hit wins; the names
            // differ enough that, for example, "…施工（省企业库）" is not contained in "…施工总承包（省企业库）".
            string region = ServiceManager.Region.专业标识;

            #region 江苏盐城 特殊项目 ---------------------------------------------------
            if (region.Contains("江苏盐城.房建.施工（省企业库）"))
            {
                // Here the parent is "（一）投标人基本情况表" and the HTML pages live under 示范文本; titles and
                // files are paired by index, so both arrays must keep the same length and order.
                ResetQYAttachNodes(nodes, "（一）投标人基本情况表", "附件资料.pdf",
                                        new[] { "投标人基本情况表", "企业资质", "企业资质附件", "项目管理机构", "项目管理机构附件",
                                        "授权委托人", "授权委托人附件", "企业业绩", "业绩附件","企业获奖", "企业获奖附件", "财务情况", "财务情况附件",
                                        "其它投标证明","其它投标证明附件"},
                new[] {"盐城房建施工_1.02.01(一)投标人基本情况表.html", "盐城房建施工_1.02.01(一)投标人基本情况表-01资质附件.html","企业资质附件.pdf",
            "盐城房建施工_1.02.01(一)投标人基本情况表-02项目管理机构附件.html","项目管理机构附件.pdf",
            "盐城房建施工_1.02.01(一)投标人基本情况表-03授权委托人附件.html","授权委托人附件.pdf",
            "盐城房建施工_1.02.01(一)投标人基本情况表-04企业业绩附件.html","业绩附件.pdf",
            "盐城房建施工_1.02.01(一)投标人基本情况表-05企业获奖附件.html","企业获奖附件.pdf",
            "盐城房建施工_1.02.01(一)投标人基本情况表-06财务附件.html","财务情况附件.pdf",
            "盐城房建施工_1.02.01(一)投标人基本情况表-07其它投标证明附件.html","其它投标证明附件.pdf"
            });
            }
            //江苏盐城 特殊项目
            else if (region.Contains("江苏盐城.房建.江苏盐城房建市政工程施工有限数量制范本（省企业库）"))
            {
                // This region uses the _New variant, whose parent is the node titled with the
                // first entry, "投标人基本情况表", and which appends all fifteen entries without checking
                // for existing ones.
                ResetQYAttachNodes_New(nodes, "附件资料.pdf",
                                        new[] { "投标人基本情况表", "企业资质", "企业资质附件", "项目管理机构", "项目管理机构附件",
                                        "授权委托人", "授权委托人附件", "企业业绩", "业绩附件","企业获奖", "企业获奖附件", "财务情况", "财务情况附件",
                                        "其它投标证明","其它投标证明附件"},
                new[] {"江苏盐城房建市政工程施工有限数量制范本_1.02.01投标人基本情况表.html", "江苏盐城房建市政工程施工有限数量制范本_1.02.01投标人基本情况表-01资质附件.html","企业资质附件.pdf",
            "江苏盐城房建市政工程施工有限数量制范本_1.02.01投标人基本情况表-02项目管理机构附件.html","项目管理机构附件.pdf",
            "江苏盐城房建市政工程施工有限数量制范本_1.02.01投标人基本情况表-03授权委托人附件.html","授权委托人附件.pdf",
            "江苏盐城房建市政工程施工有限数量制范本_1.02.01投标人基本情况表-04企业业绩附件.html","业绩附件.pdf",
            "江苏盐城房建市政工程施工有限数量制范本_1.02.01投标人基本情况表-05企业获奖附件.html","企业获奖附件.pdf",
            "江苏盐城房建市政工程施工有限数量制范本_1.02.01投标人基本情况表-06财务附件.html","财务情况附件.pdf",
            "江苏盐城房建市政工程施工有限数量制范本_1.02.01投标人基本情况表-07其它投标证明附件.html","其它投标证明附件.pdf"});
            }
            #endregion

            #region 监理（省企业库） ---------------------------------------------------
            else if (region.Contains("江苏盐城.房建.监理（省企业库）"))     //监理专业
            {
                //投标人基本情况表
                ResetQYAttachNodes(nodes, "投标人基本情况表 （含附件）", "附件资料.pdf",
                                        new[] { "投标人基本情况表", "企业资质", "企业资质附件", "项目管理机构", "项目管理机构附件",
                                        "授权委托人", "授权委托人附件", "企业业绩", "业绩附件","其它投标证明","其它投标证明附件"},
            new[] {"投标人基本情况表.html", "投标人基本情况表-01资质附件.html","企业资质附件.pdf",
            "投标人基本情况表-02项目管理机构附件.html","项目管理机构附件.pdf",
            "投标人基本情况表-03授权委托人附件.html","授权委托人附件.pdf",
            "投标人基本情况表-04企业业绩附件.html","业绩附件.pdf",
            "投标人基本情况表-05其它投标证明附件.html","其它投标证明附件.pdf"});
                //总监理工程师类似工程附件
                ResetDefaultNodes(nodes, "项目负责人（总监理工程师）的类似工程一览表（含附件）", "项目负责人（总监理工程师）的类似工程一览表.html",
                    "项目负责人（总监理工程师）的类似工程一览表", "项目负责人（总监理工程师）的类似工程一览表企业库附件", "附件资料.pdf");

                //投标人基本情况表（含附件） , 其子节点为空 ，否则没有地方添加附件
                foreach (var item in nodes)
                {
                    // After the resets, only the first node titled exactly "投标人基本情况表（含附件）" that
                    // already has children loses its own file; the break stops at that one.
                    if (item.Title == "投标人基本情况表（含附件）" && item.HasChild)
                    {
                        item.FileSegment = null;
                        break;
                    }
                }
            }
            #endregion

            #region 设计（省企业库） ---------------------------------------------------
            else if (region.Contains("江苏盐城.房建.设计（省企业库）"))     //设计专业
            {
                //投标人基本情况表
                ResetQYAttachNodes(nodes, "基本情况表", "附件资料.pdf",
                new[] { "投标人基本情况表", "企业资质", "企业资质附件", "项目经理", "项目经理附件", "项目组成员", "项目组成员附件",
                                        "企业业绩", "业绩附件","企业获奖", "企业获奖附件", "财务情况", "财务情况附件",
                                        "其它投标证明","其它投标证明附件"},
                new[] {"投标人基本情况表.html", "投标人基本情况表-01资质附件.html","企业资质附件.pdf",
            "投标人基本情况表-02项目经理附件.html","项目经理附件.pdf",
            "投标人基本情况表-03项目组成员附件.html","项目组成员附件.pdf",
            "投标人基本情况表-04企业业绩附件.html","业绩附件.pdf",
            "投标人基本情况表-05企业获奖附件.html","企业获奖附件.pdf",
            "投标人基本情况表-06财务附件.html","财务情况附件.pdf",
            "投标人基本情况表-07其它投标证明附件.html","其它投标证明附件.pdf"});
                //授权委托书
                ResetDefaultNodes(nodes, "授权委托书", "授权委托书.html",
                    "授权委托书 ", "授权委托书附件", "附件资料.pdf");
            }
            #endregion

            #region 施工总承包（省企业库） ---------------------------------------------------
            else if (region.Contains("江苏盐城.房建.施工总承包（省企业库）"))     //施工总承包
            {

                #region 1.03正文中的附件默认设置
                //（二）类似工程业绩情况表
                ResetDefaultNodes(nodes, "（二）类似工程业绩情况表", "2.11、资格审查资料-类似工程业绩情况表.html",
                    "类似工程业绩情况表 ", "类似工程业绩情况表附件", "附件资料.pdf");
                //（三）近年财务状况表
                ResetDefaultNodes(nodes, "（三）近年财务状况表", "2.12、资格审查资料-近年财务状况表.html",
                    "近年财务状况表 ", "近年财务状况表附件", "附件资料.pdf");
                //（四）正在实施的和新承接的项目情况表
                ResetDefaultNodes(nodes, "（四）正在实施的和新承接的项目情况表", "2.13、资格审查资料-正在实施的和新承接的项目情况表.html",
                    "正在实施的和新承接的项目情况表 ", "正在实施的和新承接的项目情况表附件", "附件资料.pdf");
                //（六）企业信誉
                ResetDefaultNodes(nodes, "（六）企业信誉", "2.14、资格审查资料-企业信誉.html",
                    "企业信誉 ", "企业信誉附件", "附件资料.pdf");
                //（七）投标需要说明的其它材料
                ResetDefaultNodes(nodes, "（七）投标需要说明的其它材料", "2.15、资格审查资料-投标需要说明的其它材料.html",
                    "投标需要说明的其它材料 ", "投标需要说明的其它材料附件", "附件资料.pdf");
                //（五）投标人基本情况表
                ResetDefaultNodes(nodes, "（五）投标人基本情况表", "2.6、投标人基本情况表.html",
                    "投标人基本情况表 ", "投标人基本情况表附件", "附件资料.pdf");
                //（八）工程总承包项目经理及主要项目管理人员简历表
                ResetDefaultNodes(nodes, "（八）工程总承包项目经理及主要项目管理人员简历表", "2.9、工程总承包项目经理及主要项目管理人员简历表.html",
                    "工程总承包项目经理及主要项目管理人员简历表 ", "工程总承包项目经理及主要项目管理人员简历表附件", "附件资料.pdf");
                //（九）投标人（工程总承包项目经理）类似工程业绩一览表
                ResetDefaultNodes(nodes, "（九）投标人（工程总承包项目经理）类似工程业绩一览表", "2.10、投标人类似工程业绩一览表.html",
                    "投标人（工程总承包项目经理）类似工程业绩一览表 ", "投标人（工程总承包项目经理）类似工程业绩一览表附件", "附件资料.pdf");
                #endregion

                #region 09资格审查资料各询问表的企业库附件默认设置

                //类似工程业绩情况表
                ResetDefaultNodes(nodes, "类似工程业绩情况表", "2.11、资格审查资料-类似工程业绩情况表.html",
                    "类似工程业绩情况表 ", "类似工程业绩情况表附件", "附件资料.pdf");
                //近年财务状况表
                ResetDefaultNodes(nodes, "近年财务状况表", "2.12、资格审查资料-近年财务状况表.html",
                    "近年财务状况表 ", "近年财务状况表附件", "附件资料.pdf");
                //正在实施的和新承接的项目情况表
                ResetDefaultNodes(nodes, "正在实施的和新承接的项目情况表", "2.13、资格审查资料-正在实施的和新承接的项目情况表.html",
                    "正在实施的和新承接的项目情况表 ", "正在实施的和新承接的项目情况表附件", "附件资料.pdf");
                //企业信誉
                ResetDefaultNodes(nodes, "企业信誉", "2.14、资格审查资料-企业信誉.html",
                    "企业信誉 ", "企业信誉附件", "附件资料.pdf");
                //投标需要说明的其它材料
                ResetDefaultNodes(nodes, "投标需要说明的其它材料", "2.15、资格审查资料-投标需要说明的其它材料.html",
                    "投标需要说明的其它材料", "投标需要说明的其它材料附件", "附件资料.pdf");
                //投标人基本情况表
                ResetDefaultNodes(nodes, "投标人基本情况表", "2.6、投标人基本情况表.html",
                    "投标人基本情况表 ", "投标人基本情况表附件", "附件资料.pdf");
                //工程总承包项目经理及主要项目管理人员简历表
                ResetDefaultNodes(nodes, "工程总承包项目经理及主要项目管理人员简历表", "2.9、工程总承包项目经理及主要项目管理人员简历表.html",
                    "工程总承包项目经理及主要项目管理人员简历表 ", "工程总承包项目经理及主要项目管理人员简历表附件", "附件资料.pdf");
                //（九）投标人（工程总承包项目经理）类似工程业绩一览表
                ResetDefaultNodes(nodes, "投标人（工程总承包项目经理）类似工程业绩一览表", "2.10、投标人类似工程业绩一览表.html",
                    "投标人（工程总承包项目经理）类似工程业绩一览表 ", "投标人（工程总承包项目经理）类似工程业绩一览表附件", "附件资料.pdf");
                //类似工程业绩情况表
                ResetDefaultNodes(nodes, "类似工程业绩情况表", "2.11、资格审查资料-类似工程业绩情况表.html",
                    "类似工程业绩情况表 ", "类似工程业绩情况表附件", "附件资料.pdf");
                //近年财务状况表
                ResetDefaultNodes(nodes, "近年财务状况表", "2.12、资格审查资料-近年财务状况表.html",
                    "近年财务状况表 ", "近年财务状况表附件", "附件资料.pdf");
                //正在实施的和新承接的项目情况表
                ResetDefaultNodes(nodes, "正在实施的和新承接的项目情况表", "2.13、资格审查资料-正在实施的和新承接的项目情况表.html",
                    "正在实施的和新承接的项目情况表 ", "正在实施的和新承接的项目情况表附件", "附件资料.pdf");
                //企业信誉
                ResetDefaultNodes(nodes, "企业信誉", "2.14、资格审查资料-企业信誉.html",
                    "企业信誉 ", "企业信誉附件", "附件资料.pdf");
                //投标需要说明的其它材料
                ResetDefaultNodes(nodes, "投标需要说明的其它材料", "2.15、资格审查资料-投标需要说明的其它材料.html",
                    "投标需要说明的其它材料 ", "投标需要说明的其它材料附件", "附件资料.pdf");
                //投标人基本情况表
                ResetDefaultNodes(nodes, "投标人基本情况表", "2.6、投标人基本情况表.html",
                    "投标人基本情况表 ", "投标人基本情况表附件", "附件资料.pdf");
                //工程总承包项目经理及主要项目管理人员简历表
                ResetDefaultNodes(nodes, "工程总承包项目经理及主要项目管理人员简历表", "2.9、工程总承包项目经理及主要项目管理人员简历表.html",
                    "工程总承包项目经理及主要项目管理人员简历表 ", "工程总承包项目经理及主要项目管理人员简历表附件", "附件资料.pdf");
                //投标人（工程总承包项目经理）类似工程业绩一览表
                ResetDefaultNodes(nodes, "投标人（工程总承包项目经理）类似工程业绩一览表", "2.10、投标人类似工程业绩一览表.html",
                     "投标人（工程总承包项目经理）类似工程业绩一览表 ", "投标人（工程总承包项目经理）类似工程业绩一览表附件", "附件资料.pdf");

                //施工总承包资格审查资料-项目管理机构组成表(第一阶段评审) 的企业库附件
                ResetDefaultNodes(nodes, "项目管理机构组成表(第一阶段评审)", "2.8、项目管理机构组成表.html",
                     "项目管理机构组成表(第一阶段评审) ", "项目管理机构组成表(第一阶段评审)附件", "附件资料.pdf");
                #endregion

            }
            #endregion

            #region 江苏盐城.农业农村.施工（省企业库）
            else if (region.Contains("江苏盐城.农业农村.施工（省企业库）"))     //农业农村施工专业 修改通用范本版本
            {
                //投标人基本情况表
                ResetQYAttachNodes(nodes, "投标人基本情况表", "附件资料.pdf",
                                        new[] { "投标人基本情况表 ", "企业资质", "企业资质附件", "项目管理机构", "项目管理机构附件",
                                        "授权委托人", "授权委托人附件", "企业业绩", "业绩附件","企业获奖", "企业获奖附件", "财务情况", "财务情况附件",
                                        "其它投标证明","其它投标证明附件"},
                new[] {"江苏盐城农业农村施工范本_2.1投标人基本情况表.html", "江苏盐城农业农村施工范本_2.2资质附件.html","企业资质附件.pdf",
            "江苏盐城农业农村施工范本_2.3项目管理机构附件.html","项目管理机构附件.pdf",
            "江苏盐城农业农村施工范本_2.4授权委托人附件.html","授权委托人附件.pdf",
            "江苏盐城农业农村施工范本_2.5企业业绩附件.html","业绩附件.pdf",
            "江苏盐城农业农村施工范本_2.6企业获奖附件.html","企业获奖附件.pdf",
            "江苏盐城农业农村施工范本_2.7财务附件.html","财务情况附件.pdf",
            "江苏盐城农业农村施工范本_2.8其他投标证明附件.html","其它投标证明附件.pdf"
            });
            }
            #endregion

            #region 房建的货物专业、服务专业和工程施工专业 （省企业库）
            else if (region.Contains("江苏盐城.房建.货物（省企业库）"))     //江苏盐城房建货物专业默认模板和企业库附件的关系
            {
                //投标人基本情况表
                ResetDefaultNodes(nodes, "投标人基本情况表", "江苏盐城货物_（一）投标人基本情况表.html",
                    "投标人基本情况表 ", "投标人基本情况表附件", "附件资料.pdf");
                //项目负责人附件
                ResetDefaultNodes(nodes, "项目负责人", "江苏盐城货物_（四）项目负责人.html",
                    "项目负责人 ", "项目负责人附件", "附件资料.pdf");
                //其他人员附件
                ResetDefaultNodes(nodes, "其他人员", "江苏盐城货物_（五）其他人员.html",
                    "其他人员 ", "其他人员附件", "附件资料.pdf");
                //业绩与投标附件
                ResetDefaultNodes(nodes, "业绩与投标", "江苏盐城货物_（六）业绩与投标.html",
                    "业绩与投标 ", "业绩与投标附件", "附件资料.pdf");
                //企业获奖附件
                ResetDefaultNodes(nodes, "企业获奖", "江苏盐城货物_（七）企业获奖.html",
                    "企业获奖 ", "企业获奖附件", "附件资料.pdf");
                //其他扫描附件
                ResetDefaultNodes(nodes, "其他扫描", "江苏盐城货物_（八）其他扫描.html",
                    "其他扫描 ", "其他扫描附件", "附件资料.pdf");
                //财务报表附件
                ResetDefaultNodes(nodes, "财务报表", "江苏盐城货物_（九）财务报表.html",
                    "财务报表 ", "财务报表附件", "附件资料.pdf");
            }
            #endregion

            #region 江苏盐城公路工程施工
            else if (region.Contains("江苏盐城.公路.施工（省企业库）"))     //江苏盐城公路施工专业
            {
                //（一）投标人基本情况表
                ResetDefaultNodes(nodes, "投标人基本情况表", "盐城公路工程标准施工招标文件示范文本_04（一）投标人基本情况表.html",
                    "投标人基本情况表 ", "投标人基本情况表附件", "附件资料.pdf");
                //近年财务状况
                ResetDefaultNodes(nodes, "近年财务状况", "盐城公路工程标准施工招标文件示范文本_05（三）近年财务状况.html",
                    "近年财务状况 ", "近年财务状况附件", "附件资料.pdf");
                //近年完成的类似项目情况表
                ResetDefaultNodes(nodes, "近年完成的类似项目情况表", "盐城公路工程标准施工招标文件示范文本_06（四）近年完成的类似项目情况表.html",
                    "近年完成的类似项目情况表 ", "近年完成的类似项目情况表附件", "附件资料.pdf");
                //拟委任的项目经理和项目总工资历表
                ResetDefaultNodes(nodes, "拟委任的项目经理和项目总工资历表", "盐城公路工程标准施工招标文件示范文本_07（六）拟委任的项目经理和项目总工资历表.html",
                    "拟委任的项目经理和项目总工资历表 ", "拟委任的项目经理和项目总工资历表附件", "附件资料.pdf");
                //拟委任的其他管理和技术人员资历表
                ResetDefaultNodes(nodes, "拟委任的其他管理和技术人员资历表", "盐城公路工程标准施工招标文件示范文本_09（八）拟委任的其他管理和技术人员资历表.html",
                    "拟委任的其他管理和技术人员资历表 ", "拟委任的其他管理和技术人员资历表附件", "附件资料.pdf");
            }
            #endregion

            #region 江苏盐城水利工程施工
            else if (region.Contains("江苏盐城.水利.高标准农田（省企业库）"))     //江苏盐城水利高标准农田
            {
                //（二）投标人基本情况表
                ResetDefaultNodes(nodes, "投标人基本情况表", "投标人基本情况表 .html",
                    "投标人基本情况表 ", "投标人基本情况表附件", "附件资料.pdf");
                //（三）近年完成的类似项目情况表 （含类似项目汇总表）
                ResetDefaultNodes(nodes, "近年完成的类似项目情况表 类似项目汇总表", "近年完成的类似项目情况表.html",
                    "近年完成的类似项目情况表 ", "近年完成的类似项目情况表附件", "附件资料.pdf");
                //（三）近年完成的类似项目情况表
                ResetDefaultNodes(nodes, "近年完成的类似项目情况表", "近年完成的类似项目情况表.html",
                    "近年完成的类似项目情况表 ", "近年完成的类似项目情况表附件", "附件资料.pdf");
                //（四）正在施工和新承接的项目情况表
                ResetDefaultNodes(nodes, "正在施工和新承接的项目情况表", "正在施工和新承接的项目情况表.html",
                    "正在施工和新承接的项目情况表 ", "正在施工和新承接的项目情况表附件", "附件资料.pdf");
                //（六）项目管理机构
                ResetDefaultNodes(nodes, "项目管理机构", "项目管理机构.html",
                    "项目管理机构 ", "项目管理机构附件", "附件资料.pdf");
            }
            else if (region.Contains("江苏盐城.水利.施工（省企业库）"))     //江苏盐城水利施工专业
            {
                //投标人基本情况表 -
                ResetDefaultNodes(nodes, "1.1投标人基本情况表", "7.1、投标人基本情况表.html",
                    "投标人基本情况表 ", "投标人基本情况表附件", "附件资料.pdf");
                //近年财务状况表
                ResetDefaultNodes(nodes, "2.近3年财务状况表", "7.2、近3年财务状况表.html",
                    "近3年财务状况表 ", "近3年财务状况表附件", "附件资料.pdf");
                //近年完成的类似项目情况表
                ResetDefaultNodes(nodes, "3.近年完成的类似项目情况表", "7.3、近年完成的类似项目情况表.html",
                    "近年完成的类似项目情况表 ", "近年完成的类似项目情况表附件", "附件资料.pdf");
                //正在施工和新承接的项目情况表
                ResetDefaultNodes(nodes, "4.正在施工和新承接的项目情况表", "7.4、正在施工和新承接的项目情况表.html",
                    "正在施工和新承接的项目情况表 ", "正在施工和新承接的项目情况表附件", "附件资料.pdf");
                //主要人员简历表
                ResetDefaultNodes(nodes, "6.3主要人员简历表", "7.6.3、主要人员简历表.html",
                    "主要人员简历表 ", "主要人员简历表附件", "附件资料.pdf");
            }
            else if (region.Contains("江苏盐城.房建.货物与服务（省企业库）"))     //江苏盐城房建货物与服务专业
            {
                //（一）投标人基本情况表
                ResetDefaultNodes(nodes, "投标人基本情况表", "货物与服务_投标人基本情况表.html",
                    "投标人基本情况表 ", "投标人基本情况表附件", "附件资料.pdf");
                //（二）法定代表人身份证明
                ResetDefaultNodes(nodes, "法定代表人身份证明", "货物与服务_法定代表人身份证明.html",
                    "法定代表人身份证明 ", "法定代表人身份证明附件", "附件资料.pdf");
                //（三）财务报表
                ResetDefaultNodes(nodes, "财务报表", "货物与服务_财务报表.html",
                    "财务报表 ", "财务报表附件", "附件资料.pdf");
                //（四）项目负责人
                ResetDefaultNodes(nodes, "项目负责人", "货物与服务_项目负责人.html",
                    "项目负责人 ", "项目负责人附件", "附件资料.pdf");
                //（五）其他人员
                ResetDefaultNodes(nodes, "其他人员", "货物与服务_其他人员.html",
                    "其他人员 ", "其他人员附件", "附件资料.pdf");
                //（六）业绩与投标
                ResetDefaultNodes(nodes, "业绩与投标", "货物与服务_业绩与投标.html",
                    "业绩与投标 ", "业绩与投标附件", "附件资料.pdf");
                //（七）企业获奖
                ResetDefaultNodes(nodes, "企业获奖", "货物与服务_企业获奖.html",
                    "企业获奖 ", "企业获奖附件", "附件资料.pdf");
                //（八）其他扫描
                ResetDefaultNodes(nodes, "其他扫描", "货物与服务_其他扫描.html",
                    "其他扫描 ", "其他扫描附件", "附件资料.pdf");
            }
            #endregion

            #region 江苏盐城水运交通专业
            else if (region.Contains("江苏盐城.交通.水运施工（省企业库）"))     //江苏盐城水运施工专业
            {
                //法定基本情况表
                ResetDefaultNodes(nodes, "投标人基本情况表", "水运施工_投标人基本情况表.html",
                    "投标人基本情况表 ", "投标人基本情况表附件", "附件资料.pdf");
                //授权委托书
                ResetDefaultNodes(nodes, "授权委托书", "水运施工_授权委托书.html",
                    "授权委托书 ", "授权委托书附件", "附件资料.pdf");
            }
            else if (region.Contains("江苏盐城.交通.水运监理（省企业库）"))     //江苏盐城水运监理专业
            {
                //法定基本情况表
                ResetDefaultNodes(nodes, "投标人基本情况表", "水运监理_投标人基本情况表.html",
                    "投标人基本情况表 ", "投标人基本情况表附件", "附件资料.pdf");
                //授权委托书
                ResetDefaultNodes(nodes, "授权委托书", "水运监理_授权委托书.html",
                    "授权委托书 ", "授权委托书附件", "附件资料.pdf");
            }
            //替代原有水运监理专业，新增水利监理专业
            else if (region.Contains("江苏盐城.水利.监理（省企业库）"))     //江苏盐城水利监理专业
            {
                //投标人基本情况表
                ResetDefaultNodes(nodes, "投标人基本情况表", "水利监理_投标人基本情况表.html",
                    "投标人基本情况表 ", "投标人基本情况表附件", "附件资料.pdf");
                //授权委托书
                ResetDefaultNodes(nodes, "授权委托书", "水利监理_授权委托书.html",
                    "授权委托书 ", "授权委托书附件", "附件资料.pdf");
            }

            //江苏盐城公路专业
            else if (region.Contains("江苏盐城.交通.公路施工（省企业库）"))     //江苏盐城公路施工专业
            {
                //投标人基本情况表
                ResetDefaultNodes(nodes, "投标人基本情况表", "公路施工_05投标人基本情况表.html",
                    "投标人基本情况表 ", "投标人基本情况表附件", "附件资料.pdf");
                //授权委托书
                ResetDefaultNodes(nodes, "授权委托书", "公路施工_02授权委托书.html",
                    "授权委托书 ", "授权委托书附件", "附件资料.pdf");
            }
            else if (region.Contains("江苏盐城.交通.公路监理（省企业库）"))     //江苏盐城公路监理专业
            {
                //投标人基本情况表
                ResetDefaultNodes(nodes, "投标人基本情况表", "公路监理_05投标人基本情况表.html",
                    "投标人基本情况表 ", "投标人基本情况表附件", "附件资料.pdf");
                //授权委托书
                ResetDefaultNodes(nodes, "授权委托书", "公路监理_02授权委托书.html",
                    "授权委托书 ", "授权委托书附件", "附件资料.pdf");
            }
            else if (region.Contains("江苏盐城.交通.公路勘察设计（省企业库）"))     //江苏盐城公路勘察设计专业
            {
                //投标人基本情况表
                ResetDefaultNodes(nodes, "投标人基本情况表", "公路勘察设计_07投标人基本情况表.html",
                    "投标人基本情况表 ", "投标人基本情况表附件", "附件资料.pdf");
                //授权委托书
                ResetDefaultNodes(nodes, "授权委托书", "公路勘察设计_02授权委托书.html",
                    "授权委托书 ", "授权委托书附件", "附件资料.pdf");
            }
            #endregion

            #region “施工、监理、设计”专业中的，无范本的专业 （省企业库）
            else if (region.Contains("江苏盐城.房建.施工通用无范本（省企业库）"))     //房建施工通用
            {
                // The four general branches make the same five calls with the same 盐城房建施工 HTML
                // pages; each parent gets an HTML child and a PDF child whose title
                // DownLoadAndMergeFiles passes for the same region.
                ResetDefaultNodes(nodes, "企业资质", "盐城房建施工_1.02.01(一)投标人基本情况表-01资质附件.html",
                    "企业资质 ", "企业资质附件", "附件资料.pdf");
                ResetDefaultNodes(nodes, "企业人员", "盐城房建施工_1.02.01(一)投标人基本情况表-02项目管理机构附件.html",
                    "企业人员 ", "企业人员附件", "附件资料.pdf");
                ResetDefaultNodes(nodes, "企业财务", "盐城房建施工_1.02.01(一)投标人基本情况表-06财务附件.html",
                    "企业财务 ", "企业财务附件", "附件资料.pdf");
                // The PDF child here is "业绩附件" rather than "企业业绩附件", which is the title
                // GetYJAttachment receives in these branches.
                ResetDefaultNodes(nodes, "企业业绩", "盐城房建施工_1.02.01(一)投标人基本情况表-04企业业绩附件.html",
                    "企业业绩 ", "业绩附件", "附件资料.pdf");
                ResetDefaultNodes(nodes, "其他材料", "盐城房建施工_1.02.01(一)投标人基本情况表-07其它投标证明附件.html",
                    "其他材料 ", "其他材料附件", "附件资料.pdf");
            }
            else if (region.Contains("江苏盐城.公路.施工通用（省企业库）"))     //公路施工通用
            {
                ResetDefaultNodes(nodes, "企业资质", "盐城房建施工_1.02.01(一)投标人基本情况表-01资质附件.html",
                    "企业资质 ", "企业资质附件", "附件资料.pdf");
                ResetDefaultNodes(nodes, "企业人员", "盐城房建施工_1.02.01(一)投标人基本情况表-02项目管理机构附件.html",
                    "企业人员 ", "企业人员附件", "附件资料.pdf");
                ResetDefaultNodes(nodes, "企业财务", "盐城房建施工_1.02.01(一)投标人基本情况表-06财务附件.html",
                    "企业财务 ", "企业财务附件", "附件资料.pdf");
                ResetDefaultNodes(nodes, "企业业绩", "盐城房建施工_1.02.01(一)投标人基本情况表-04企业业绩附件.html",
                    "企业业绩 ", "业绩附件", "附件资料.pdf");
                ResetDefaultNodes(nodes, "其他材料", "盐城房建施工_1.02.01(一)投标人基本情况表-07其它投标证明附件.html",
                    "其他材料 ", "其他材料附件", "附件资料.pdf");
            }
            else if (region.Contains("江苏盐城.水利.施工通用（省企业库）"))     //市政水利施工通用
            {
                ResetDefaultNodes(nodes, "企业资质", "盐城房建施工_1.02.01(一)投标人基本情况表-01资质附件.html",
                    "企业资质 ", "企业资质附件", "附件资料.pdf");
                ResetDefaultNodes(nodes, "企业人员", "盐城房建施工_1.02.01(一)投标人基本情况表-02项目管理机构附件.html",
                    "企业人员 ", "企业人员附件", "附件资料.pdf");
                ResetDefaultNodes(nodes, "企业财务", "盐城房建施工_1.02.01(一)投标人基本情况表-06财务附件.html",
                    "企业财务 ", "企业财务附件", "附件资料.pdf");
                ResetDefaultNodes(nodes, "企业业绩", "盐城房建施工_1.02.01(一)投标人基本情况表-04企业业绩附件.html",
                    "企业业绩 ", "业绩附件", "附件资料.pdf");
                ResetDefaultNodes(nodes, "其他材料", "盐城房建施工_1.02.01(一)投标人基本情况表-07其它投标证明附件.html",
                    "其他材料 ", "其他材料附件", "附件资料.pdf");
            }
            else if (region.Contains("江苏盐城.水利.水利通用（省企业库）"))     //市政水利施工通用
            {
                ResetDefaultNodes(nodes, "企业资质", "盐城房建施工_1.02.01(一)投标人基本情况表-01资质附件.html",
                    "企业资质 ", "企业资质附件", "附件资料.pdf");
                ResetDefaultNodes(nodes, "企业人员", "盐城房建施工_1.02.01(一)投标人基本情况表-02项目管理机构附件.html",
                    "企业人员 ", "企业人员附件", "附件资料.pdf");
                ResetDefaultNodes(nodes, "企业财务", "盐城房建施工_1.02.01(一)投标人基本情况表-06财务附件.html",
                    "企业财务 ", "企业财务附件", "附件资料.pdf");
                ResetDefaultNodes(nodes, "企业业绩", "盐城房建施工_1.02.01(一)投标人基本情况表-04企业业绩附件.html",
                    "企业业绩 ", "业绩附件", "附件资料.pdf");
                ResetDefaultNodes(nodes, "其他材料", "盐城房建施工_1.02.01(一)投标人基本情况表-07其它投标证明附件.html",
                    "其他材料 ", "其他材料附件", "附件资料.pdf");
            }
            #endregion
            else return;

            // Reached only when a branch ran; an unmatched region returns above and leaves the
            // live list as it was. The list is refilled from the edited one after SortByCatalog
            // and MountChild.
            StructureModel<GModel>.Current.编制文件.Clear();
            StructureModel<GModel>.Current.编制文件.AddRange(nodes.SortByCatalog().MountChild());
        }
        #endregion

        /// <summary>
        /// 根据用户的作业自动下载和保存附件（用户文件)
        /// </summary>
        public static void DownLoadAndMergeFiles()
        {
            // GList starts empty on each run so jobs from an earlier call are not repeated; the
            // calls below only queue work, and PrepareDownList at the end does the downloading.
            GList.Clear();    //重置

            #region 江苏盐城 特殊项目--------------
            // Each attachTitle here must equal a PDF child title created by
            // SetAttachmentDefaultFiles for the same region; otherwise GetAttachmentFiles finds no
            // node and does nothing for it.
            if (ServiceManager.Region.专业标识.Contains("江苏盐城.房建.施工（省企业库）"))            //企业资质附件
            {
                GetQYAttachment("企业资质附件", "附件资料.pdf");
                GetXMJLXMGLJGAttachment("项目管理机构附件", "附件资料.pdf");
                GetSQWTRAttachment("授权委托人附件", "附件资料.pdf");
                GetYJAttachment("业绩附件", "附件资料.pdf");
                GetXYttachment("企业获奖附件", "附件资料.pdf");
                GetCWAttachment("财务情况附件", "附件资料.pdf");
                GetQTZMCLAttachment("其它投标证明附件", "附件资料.pdf");
            }
            else if (ServiceManager.Region.专业标识.Contains("江苏盐城.房建.江苏盐城房建市政工程施工有限数量制范本（省企业库）"))            //企业资质附件
            {
                GetQYAttachment("企业资质附件", "附件资料.pdf");
                GetXMJLXMGLJGAttachment("项目管理机构附件", "附件资料.pdf");
                GetSQWTRAttachment("授权委托人附件", "附件资料.pdf");
                GetYJAttachment("业绩附件", "附件资料.pdf");
                GetXYttachment("企业获奖附件", "附件资料.pdf");
                GetCWAttachment("财务情况附件", "附件资料.pdf");
                GetQTZMCLAttachment("其它投标证明附件", "附件资料.pdf");
            }
            #endregion

            #region 监理（省企业库） --------------
            else if (ServiceManager.Region.专业标识.Contains("江苏盐城.房建.监理（省企业库）"))      //监理资质附件
            {
                // This branch has no 获奖 or 财务 calls, in line with its reset titles, and adds the
                // 类似工程 attachment built from selected 项目负责人 records.
                GetQYAttachment("企业资质附件", "附件资料.pdf");
                GetXMJLXMGLJGAttachment("项目管理机构附件", "附件资料.pdf");
                GetSQWTRAttachment("授权委托人附件", "附件资料.pdf");
                GetYJAttachment("业绩附件", "附件资料.pdf");
                GetQTZMCLAttachment("其它投标证明附件", "附件资料.pdf");

                //监理专业类似工程中的企业库附件
                GetXMJLYJAttachment("项目负责人（总监理工程师）的类似工程一览表企业库附件", "附件资料.pdf");
            }
            #endregion

            #region 设计（省企业库） --------------
            else if (ServiceManager.Region.专业标识.Contains("江苏盐城.房建.设计（省企业库）"))       //企业资质附件
            {
                GetQYAttachment("企业资质附件", "附件资料.pdf");
                GetXMJLAttachment("项目经理附件", "附件资料.pdf");
                GetXMGLJGAttachment("项目组成员附件", "附件资料.pdf");
                GetYJAttachment("业绩附件", "附件资料.pdf");
                GetXYttachment("企业获奖附件", "附件资料.pdf");
                GetCWAttachment("财务情况附件", "附件资料.pdf");
                GetQTZMCLAttachment("其它投标证明附件", "附件资料.pdf");

                //法人及授权委托人附件
                GetFRSQWTRAttachment("授权委托书附件", "附件资料.pdf");
            }
            #endregion

            #region 施工总承包（省企业库） --------------
            //江苏盐城 市政房建施工总包 施工企业库附件下载
            else if (ServiceManager.Region.专业标识.Contains("江苏盐城.房建.施工总承包（省企业库）"))
            {
                // In this branch the same gatherers feed differently named nodes, for example
                // company qualifications go to 投标人基本情况表附件 and records to 类似工程业绩情况表附件.
                GetQYAttachment("投标人基本情况表附件", "附件资料.pdf");
                GetYJAttachment("类似工程业绩情况表附件", "附件资料.pdf");
                GetCWAttachment("近年财务状况表附件", "附件资料.pdf");
                GetZJXMAttachment("正在实施的和新承接的项目情况表附件", "附件资料.pdf");
                GetXYttachment("企业信誉附件", "附件资料.pdf");
                GetQTZMCLAttachment("投标需要说明的其它材料附件", "附件资料.pdf");

                GetZCBXMGLJGAttachment("工程总承包项目经理及主要项目管理人员简历表附件", "附件资料.pdf");
                GetZCBXMJLYJAttachment("投标人（工程总承包项目经理）类似工程业绩一览表附件", "附件资料.pdf");

                // GetZCBXMGLJGAttachment runs for two nodes; both use the key 总承包项目管理机构列表, so both
                // compare against the same stored string and both write it after download.
                GetZCBXMGLJGAttachment("项目管理机构组成表(第一阶段评审)附件", "附件资料.pdf");
            }
            #endregion

            #region 江苏盐城.农业农村.施工（省企业库）
            else if (ServiceManager.Region.专业标识.Contains("江苏盐城.农业农村.施工（省企业库）"))
            {
                GetQYAttachment("企业资质附件", "附件资料.pdf");
                GetXMJLXMGLJGAttachment("项目管理机构附件", "附件资料.pdf");
                GetSQWTRAttachment("授权委托人附件", "附件资料.pdf");
                GetYJAttachment("业绩附件", "附件资料.pdf");
                GetXYttachment("企业获奖附件", "附件资料.pdf");
                GetCWAttachment("财务情况附件", "附件资料.pdf");
                GetQTZMCLAttachment("其它投标证明附件", "附件资料.pdf");
            }
            #endregion

            #region 房建的货物专业 （省企业库） --------------
            //货物专业附件
            else if (ServiceManager.Region.专业标识.Contains("江苏盐城.房建.货物（省企业库）"))
            {
                GetQYAttachment("投标人基本情况表附件", "附件资料.pdf");
                GetXMJLAttachment("项目负责人附件", "附件资料.pdf");
                GetXMGLJGAttachment("其他人员附件", "附件资料.pdf");

                GetYJAttachment("业绩与投标附件", "附件资料.pdf");
                GetXYttachment("企业获奖附件", "附件资料.pdf");
                GetQTZMCLAttachment("其他扫描附件", "附件资料.pdf");
                GetCWAttachment("财务报表附件", "附件资料.pdf");
            }
            #endregion

            #region 江苏盐城公路工程施工组装
            else if (ServiceManager.Region.专业标识.Contains("江苏盐城.公路.施工（省企业库）"))       //公路施工专业
            {
                // The trailing comments name the section each node belongs to; the titles
                // themselves must still equal those made in the 公路 reset branch, such as 近年财务状况附件.
                GetQYAttachment("投标人基本情况表附件", "附件资料.pdf");              //企业附件----（一）投标人基本情况表
                GetCWAttachment("近年财务状况附件", "附件资料.pdf");       //财务附件----（三）近年财务状况表
                GetYJAttachment("近年完成的类似项目情况表附件", "附件资料.pdf");          //业绩附件----（四）近年完成的类似项目情况表
                GetXMJLXMZGAttachment("拟委任的项目经理和项目总工资历表附件", "附件资料.pdf");       //人员附件----（六）拟委任的项目经理和项目总工资历表
                GetXMGLJGAttachment("拟委任的其他管理和技术人员资历表附件", "附件资料.pdf");       //人员附件----（八）拟委任的其他管理和技术人员资历表
            }
            #endregion

            #region 江苏盐城水利工程施工组装
            else if (ServiceManager.Region.专业标识.Contains("江苏盐城.水利.高标准农田（省企业库）"))       //水利高标准农田专业
            {
                GetQYAttachment("投标人基本情况表附件", "附件资料.pdf");              //企业附件----（二）投标人基本情况表
                GetYJAttachment("近年完成的类似项目情况表附件", "附件资料.pdf");          //业绩附件----（三）近年完成的类似项目情况表
                GetZJXMAttachment("正在施工和新承接的项目情况表附件", "附件资料.pdf");          //正在施工项目附件             ----（四）正在施工和新承接的项目情况表
                GetXMJLXMGLJGAttachment("项目管理机构附件", "附件资料.pdf");          //项目负责人项目管理机构附件  ----（六）项目管理机构
            }
            else if (ServiceManager.Region.专业标识.Contains("江苏盐城.水利.施工（省企业库）"))       //水利施工专业
            {
                GetQYAttachment("投标人基本情况表附件", "附件资料.pdf");              //企业附件----（一）投标人基本情况表
                GetCWAttachment("近3年财务状况表附件", "附件资料.pdf");                    //财务附件----（二）近3年财务状况表
                GetYJAttachment("近年完成的类似项目情况表附件", "附件资料.pdf");          //业绩附件----（三）近年完成的类似项目情况表
                GetZJXMAttachment("正在施工和新承接的项目情况表附件", "附件资料.pdf");          //正在施工项目附件             ----（四）正在施工和新承接的项目情况表
                GetXMJLXMGLJGAttachment("主要人员简历表附件", "附件资料.pdf");          //项目负责人项目管理机构附件  ----（六）主要人员简历表
            }
            else if (ServiceManager.Region.专业标识.Contains("江苏盐城.房建.货物与服务（省企业库）"))       //房建货物与服务专业
            {
                GetQYAttachment("投标人基本情况表附件", "附件资料.pdf");              //企业附件----（一）投标人基本情况表
                GetFRAttachment("法定代表人身份证明附件", "附件资料.pdf");              //企业附件----（二）法定代表人身份证明
                GetCWAttachment("财务报表附件", "附件资料.pdf");                    //财务附件----（三）财务报表
                GetXMJLAttachment("项目负责人附件", "附件资料.pdf");          //项目负责人附件             ----（四）项目负责人
                GetXMGLJGAttachment("其他人员附件", "附件资料.pdf");          //项目负责人项目技术人员附件  ----（五）其他人员
                GetYJAttachment("业绩与投标附件", "附件资料.pdf");          //业绩附件----（六）业绩与投标
                GetXYttachment("企业获奖附件", "附件资料.pdf");              //企业荣誉附件
                GetQTZMCLAttachment("其他扫描附件", "附件资料.pdf");
            }
            #endregion

            #region 江苏盐城水运交通专业
            else if (ServiceManager.Region.专业标识.Contains("江苏盐城.交通.水运施工（省企业库）"))       //水运施工专业
            {
                GetQYAttachment("投标人基本情况表附件", "附件资料.pdf");              //企业附件----（一）投标人基本情况表
                // Only the 法人信息列表 selection fills 授权委托书附件 here, whereas the 监理 and 公路 branches use
                // GetFRSQWTRAttachment, which adds 授权委托人 as well.
                GetFRAttachment("授权委托书附件", "附件资料.pdf");              //授权委托书附件
            }
            else if (ServiceManager.Region.专业标识.Contains("江苏盐城.交通.水运监理（省企业库）"))       //水运监理专业
            {
                // Only this branch uses GetQYZZCWAttachment, putting qualifications and financial
                // years into one PDF.
                GetQYZZCWAttachment("投标人基本情况表附件", "附件资料.pdf");              //企业附件----（一）投标人基本情况表
                GetFRSQWTRAttachment("授权委托书附件", "附件资料.pdf");              //授权委托书附件
            }
            else if (ServiceManager.Region.专业标识.Contains("江苏盐城.水利.监理（省企业库）"))       //水利监理专业
            {
                GetQYAttachment("投标人基本情况表附件", "附件资料.pdf");              //企业附件----（一）投标人基本情况表
                GetFRSQWTRAttachment("授权委托书附件", "附件资料.pdf");              //授权委托书附件
            }
            else if (ServiceManager.Region.专业标识.Contains("江苏盐城.交通.公路施工（省企业库）"))       //公路施工专业
            {
                GetQYAttachment("投标人基本情况表附件", "附件资料.pdf");              //企业附件----（一）投标人基本情况表
                GetFRSQWTRAttachment("授权委托书附件", "附件资料.pdf");              //授权委托书附件
            }
            else if (ServiceManager.Region.专业标识.Contains("江苏盐城.交通.公路监理（省企业库）"))       //公路监理专业
            {
                GetQYAttachment("投标人基本情况表附件", "附件资料.pdf");              //企业附件----（一）投标人基本情况表
                GetFRSQWTRAttachment("授权委托书附件", "附件资料.pdf");              //授权委托书附件
            }
            else if (ServiceManager.Region.专业标识.Contains("江苏盐城.交通.公路勘察设计（省企业库）"))       //公路勘察设计专业
            {
                GetQYAttachment("投标人基本情况表附件", "附件资料.pdf");              //企业附件----（一）投标人基本情况表
                GetFRSQWTRAttachment("授权委托书附件", "附件资料.pdf");              //授权委托书附件
            }
            #endregion

            #region 江苏盐城的，无范本的专业 （省企业库）
            else if (ServiceManager.Region.专业标识.Contains("江苏盐城.房建.施工通用无范本（省企业库）"))       //江苏范本中的，遗漏项目
            {
                GetQYAttachment("企业资质附件", "附件资料.pdf");
                GetXMJLXMGLJGAttachment("企业人员附件", "附件资料.pdf");
                GetCWAttachment("企业财务附件", "附件资料.pdf");
                GetYJAttachment("业绩附件", "附件资料.pdf");
                GetQTZMCLAttachment("其他材料附件", "附件资料.pdf");
            }
            else if (ServiceManager.Region.专业标识.Contains("江苏盐城.公路.施工通用（省企业库）"))       //江苏范本中的，遗漏项目
            {
                GetQYAttachment("企业资质附件", "附件资料.pdf");
                GetXMJLXMGLJGAttachment("企业人员附件", "附件资料.pdf");
                GetCWAttachment("企业财务附件", "附件资料.pdf");
                GetYJAttachment("业绩附件", "附件资料.pdf");
                GetQTZMCLAttachment("其他材料附件", "附件资料.pdf");
            }
            else if (ServiceManager.Region.专业标识.Contains("江苏盐城.水利.施工通用（省企业库）"))       //江苏范本中的，遗漏项目
            {
                GetQYAttachment("企业资质附件", "附件资料.pdf");
                GetXMJLXMGLJGAttachment("企业人员附件", "附件资料.pdf");
                GetCWAttachment("企业财务附件", "附件资料.pdf");
                GetYJAttachment("业绩附件", "附件资料.pdf");
                GetQTZMCLAttachment("其他材料附件", "附件资料.pdf");
            }
            else if (ServiceManager.Region.专业标识.Contains("江苏盐城.水利.水利通用（省企业库）"))       //江苏范本中的，遗漏项目
            {
                GetQYAttachment("企业资质附件", "附件资料.pdf");
                GetXMJLXMGLJGAttachment("企业人员附件", "附件资料.pdf");
                GetCWAttachment("企业财务附件", "附件资料.pdf");
                GetYJAttachment("业绩附件", "附件资料.pdf");
                GetQTZMCLAttachment("其他材料附件", "附件资料.pdf");
            }
            #endregion

            // Runs even when no branch matched; GList is then empty and it returns at once.
            PrepareDownList();
        }

        #region 下载附件
        /// <summary>
        /// Collects the selected 企业资质 of the companies and hands them to GetAttachmentFiles under
        /// the key 企业资质信息列表, a key shared by every node this method fills.
        /// </summary>
        private static void GetQYAttachment(string attachTitle, string defaultAttachFileName)
        {
            var attachmentInfos = new ObservableCollection<AttachmentInfo>();

            //获取企业资质附件信息
            foreach (var item in G7BRIRALIN.企业)
            {
                // Walks every company in G7BRIRALIN.企业, with one group per company that has at least
                // one selected qualification, titled with the company name.
                var fjInfos = item.企业资质.Where(p => p.是否选中 == true);
                if (fjInfos != null && fjInfos.Count() > 0)           //选中的附件增加到编制文件表单
                {
                    var attachinfo = new AttachmentInfo();
                    attachinfo.Title = item.企业名称;           //企业名称  
                    foreach (var f in fjInfos)
                    {
                        var info = new AttachmentFJ();      //需要保存附件的信息
                        info.ID = f.唯一标识;
                        info.url = f.获取地址;
                        info.Title = f.材料名称.Trim();
                        info.File = f.唯一标识 + "." + f.文件类型.Trim();        //直接用唯一标识作为附件名称
                        attachinfo.FJ.Add(info);
                    }
                    attachmentInfos.Add(attachinfo);
                }
            }
            //获取附件信息
            GetAttachmentFiles(attachTitle, defaultAttachFileName, "企业资质信息列表", attachmentInfos);
        }
        /// <summary>
        /// Builds one list in two passes, first a group per company with selected qualifications,
        /// then a group per selected 财务状况 year with selected attachments, and the merged PDF
        /// follows that order. It is stored under its own key, apart from GetQYAttachment and
        /// GetCWAttachment.
        /// </summary>
        private static void GetQYZZCWAttachment(string attachTitle, string defaultAttachFileName)
        {
            var attachmentInfos = new ObservableCollection<AttachmentInfo>();

            #region 第一次循环：获取企业资质附件信息
            //获取企业资质附件信息
            foreach (var item in G7BRIRALIN.企业)
            {
                var fjInfos = item.企业资质.Where(p => p.是否选中 == true);
                if (fjInfos != null && fjInfos.Count() > 0)           //选中的附件增加到编制文件表单
                {
                    var attachinfo = new AttachmentInfo();
                    attachinfo.Title = item.企业名称;           //企业名称  
                    foreach (var f in fjInfos)
                    {
                        var info = new AttachmentFJ();      //需要保存附件的信息
                        info.ID = f.唯一标识;
                        info.url = f.获取地址;
                        info.Title = f.材料名称.Trim();
                        info.File = f.唯一标识 + "." + f.文件类型.Trim();        //直接用唯一标识作为附件名称
                        attachinfo.FJ.Add(info);
                    }
                    attachmentInfos.Add(attachinfo);
                }
            }
            #endregion
            #region 第二次循环：财务情况
            var cwqks = G7BRIRALIN.企业.ReadSelect(p => p.财务状况);
            // The ?. and the null check below let a null ReadSelect result add no groups.
            var selects = cwqks?.Where(p => p.是否选中 == true);
            if (selects != null && selects.Count() > 0)
            {
                foreach (var item in selects)
                {
                    var fjInfos = item.附件.Where(p => p.是否选中 == true);
                    if (fjInfos != null && fjInfos.Count() > 0)           //选中的附件增加到编制文件表单
                    {
                        var attachinfo = new AttachmentInfo();
                        attachinfo.Title = item.年份;           //财务年份  
                        foreach (var f in fjInfos)
                        {
                            var info = new AttachmentFJ();      //需要保存附件的信息
                            info.ID = f.唯一标识;
                            info.url = f.获取地址;
                            info.Title = f.材料名称.Trim();
                            info.File = f.唯一标识 + "." + f.文件类型.Trim();        //直接用唯一标识作为附件名称
                            attachinfo.FJ.Add(info);
                        }
                        attachmentInfos.Add(attachinfo);
                    }
                }
            }
            #endregion
            //获取附件信息
            GetAttachmentFiles(attachTitle, defaultAttachFileName, "获取企业资质及财务状况", attachmentInfos);
        }
        /// <summary>
        /// Treats the selected 法人信息列表 entries as QYK其他投标用证明材料, grouping each entry's selected
        /// attachments under its 材料名称.
        /// </summary>
        private static void GetFRAttachment(string attachTitle, string defaultAttachFileName)
        {
            var attachmentInfos = new ObservableCollection<AttachmentInfo>();

            var fj = G7BRIRALIN.企业.ReadSelect(p => p.法人信息列表);
            var selectFJs = fj?.Where(p => p.是否选中 == true);
            GetQTZMCLFJInfo(new ObservableCollection<QYK其他投标用证明材料>(selectFJs), attachmentInfos);

            //获取附件信息
            GetAttachmentFiles(attachTitle, defaultAttachFileName, "法定代表人列表", attachmentInfos);
        }
        /// <summary>
        /// Selected 授权委托人 become person groups through GetRYFJInfo, each holding that person's
        /// selected 基本证件.
        /// </summary>
        private static void GetSQWTRAttachment(string attachTitle, string defaultAttachFileName)
        {
            var attachmentInfos = new ObservableCollection<AttachmentInfo>();

            var sqwtrs = G7BRIRALIN.企业.ReadSelect(p => p.授权委托人);
            var selectSQWTRs = sqwtrs?.Where(p => p.是否选中 == true);
            GetRYFJInfo(new ObservableCollection<QYK人员>(selectSQWTRs), attachmentInfos);

            //获取附件信息
            GetAttachmentFiles(attachTitle, defaultAttachFileName, "授权委托人列表", attachmentInfos);
        }

        /// <summary>
        /// 获取企业库法定代表人授权委托人附件
        /// </summary>
        /// <param name="attachTitle">附件节点标题</param>
        /// <param name="defaultAttachFileName">合并后附件名称</param>
        private static void GetFRSQWTRAttachment(string attachTitle, string defaultAttachFileName)
        {
            // Legal-representative groups are added first and 授权委托人 groups after them in the same
            // list, so the merged PDF shows them in that order.
            var attachmentInfos = new ObservableCollection<AttachmentInfo>();

            var fj = G7BRIRALIN.企业.ReadSelect(p => p.法人信息列表);
            var selectFJs = fj?.Where(p => p.是否选中 == true);
            GetQTZMCLFJInfo(new ObservableCollection<QYK其他投标用证明材料>(selectFJs), attachmentInfos);

            var sqwtrs = G7BRIRALIN.企业.ReadSelect(p => p.授权委托人);
            var selectSQWTRs = sqwtrs?.Where(p => p.是否选中 == true);
            GetRYFJInfo(new ObservableCollection<QYK人员>(selectSQWTRs), attachmentInfos);

            GetAttachmentFiles(attachTitle, defaultAttachFileName, "法人和授权委托人列表", attachmentInfos);
        }
        private static void GetYJAttachment(string attachTitle, string defaultAttachFileName)
        {
            var attachmentInfos = new ObservableCollection<AttachmentInfo>();

            // Only selected 企业业绩 with at least one selected 附件 produce a group, titled with 项目名称.
            var selects = G7BRIRALIN.企业.ReadSelect(p => p.企业业绩)?.Where(p => p.是否选中 == true);
            if (selects != null && selects.Count() > 0)
            {
                foreach (var item in selects)
                {
                    var fjInfos = item.附件.Where(p => p.是否选中 == true);
                    if (fjInfos != null && fjInfos.Count() > 0)           //选中的附件增加到编制文件表单
                    {
                        var attachinfo = new AttachmentInfo();
                        attachinfo.Title = item.项目名称;
                        foreach (var f in fjInfos)
                        {
                            var info = new AttachmentFJ();      //需要保存附件的信息
                            info.ID = f.唯一标识;
                            info.url = f.获取地址;
                            info.Title = f.材料名称.Trim();
                            info.File = f.唯一标识 + "." + f.文件类型.Trim();        //直接用唯一标识作为附件名称
                            attachinfo.FJ.Add(info);
                        }
                        attachmentInfos.Add(attachinfo);
                    }
                }
            }
            //获取附件信息
            GetAttachmentFiles(attachTitle, defaultAttachFileName, "企业业绩列表", attachmentInfos);
        }
        /// <summary>
        /// Selected 项目负责人 become person groups with their selected 基本证件, stored under 项目负责人列表.
        /// </summary>
        private static void GetXMJLAttachment(string attachTitle, string defaultAttachFileName)
        {
            var attachmentInfos = new ObservableCollection<AttachmentInfo>();

            var xmfzrs = G7BRIRALIN.企业.ReadSelect(p => p.项目负责人);
            var selectxmfzrs = xmfzrs?.Where(p => p.是否选中 == true);
            GetRYFJInfo(new ObservableCollection<QYK人员>(selectxmfzrs), attachmentInfos);

            //获取附件信息
            GetAttachmentFiles(attachTitle, defaultAttachFileName, "项目负责人列表", attachmentInfos);
        }
        /// <summary>
        /// 项目负责人 groups come before 项目管理人员 groups; a person selected in both lists appears twice
        /// and their files are fetched twice under the same local names.
        /// </summary>
        private static void GetXMJLXMGLJGAttachment(string attachTitle, string defaultAttachFileName)
        {
            var attachmentInfos = new ObservableCollection<AttachmentInfo>();

            var xmfzrs = G7BRIRALIN.企业.ReadSelect(p => p.项目负责人);
            var selectxmfzrs = xmfzrs?.Where(p => p.是否选中 == true);
            GetRYFJInfo(new ObservableCollection<QYK人员>(selectxmfzrs), attachmentInfos);

            var xmgljgs = G7BRIRALIN.企业.ReadSelect(p => p.项目管理人员);
            var selectxmgljgs = xmgljgs?.Where(p => p.是否选中 == true);
            GetRYFJInfo(new ObservableCollection<QYK人员>(selectxmgljgs), attachmentInfos);

            //获取附件信息
            GetAttachmentFiles(attachTitle, defaultAttachFileName, "项目负责人和项目管理机构列表", attachmentInfos);
        }
        /// <summary>
        /// Same pattern as the method above, with 项目总工列表 as the second list.
        /// </summary>
        private static void GetXMJLXMZGAttachment(string attachTitle, string defaultAttachFileName)
        {
            var attachmentInfos = new ObservableCollection<AttachmentInfo>();

            var xmfzrs = G7BRIRALIN.企业.ReadSelect(p => p.项目负责人);
            var selectxmfzrs = xmfzrs?.Where(p => p.是否选中 == true);
            GetRYFJInfo(new ObservableCollection<QYK人员>(selectxmfzrs), attachmentInfos);

            var xmzgs = G7BRIRALIN.企业.ReadSelect(p => p.项目总工列表);
            var selectxmzgs = xmzgs?.Where(p => p.是否选中 == true);
            GetRYFJInfo(new ObservableCollection<QYK人员>(selectxmzgs), attachmentInfos);

            //获取附件信息
            GetAttachmentFiles(attachTitle, defaultAttachFileName, "项目负责人项目总工列表", attachmentInfos);
        }
        /// <summary>
        /// Uses GetRYYJFJInfo, so it collects the attachments of the selected projects of selected
        /// 项目负责人 rather than their certificates.
        /// </summary>
        private static void GetXMJLYJAttachment(string attachTitle, string defaultAttachFileName)
        {
            var attachmentInfos = new ObservableCollection<AttachmentInfo>();

            var xmfzrs = G7BRIRALIN.企业.ReadSelect(p => p.项目负责人);
            var selectxmfzrs = xmfzrs?.Where(p => p.是否选中 == true);
            GetRYYJFJInfo(new ObservableCollection<QYK人员>(selectxmfzrs), attachmentInfos);

            //获取附件信息
            GetAttachmentFiles(attachTitle, defaultAttachFileName, "项目负责人业绩列表", attachmentInfos);
        }
        private static void GetXMGLJGAttachment(string attachTitle, string defaultAttachFileName)
        {
            var attachmentInfos = new ObservableCollection<AttachmentInfo>();

            var xmgljgs = G7BRIRALIN.企业.ReadSelect(p => p.项目管理人员);
            var selectxmgljgs = xmgljgs?.Where(p => p.是否选中 == true);
            GetRYFJInfo(new ObservableCollection<QYK人员>(selectxmgljgs), attachmentInfos);

            //获取附件信息
            GetAttachmentFiles(attachTitle, defaultAttachFileName, "项目管理人员列表", attachmentInfos);
        }
        private static void GetZJXMAttachment(string attachTitle, string defaultAttachFileName)
        {
            var attachmentInfos = new ObservableCollection<AttachmentInfo>();

            // Same two-level filter as GetYJAttachment, applied to 正在施工项目和新承接项目情况.
            var selects = G7BRIRALIN.企业.ReadSelect(p => p.正在施工项目和新承接项目情况)?.Where(p => p.是否选中 == true);
            if (selects != null && selects.Count() > 0)
            {
                foreach (var item in selects)
                {
                    var fjInfos = item.附件.Where(p => p.是否选中 == true);
                    if (fjInfos != null && fjInfos.Count() > 0)           //选中的附件增加到编制文件表单
                    {
                        var attachinfo = new AttachmentInfo();
                        attachinfo.Title = item.项目名称;
                        foreach (var f in fjInfos)
                        {
                            var info = new AttachmentFJ();      //需要保存附件的信息
                            info.ID = f.唯一标识;
                            info.url = f.获取地址;
                            info.Title = f.材料名称.Trim();
                            info.File = f.唯一标识 + "." + f.文件类型.Trim();        //直接用唯一标识作为附件名称
                            attachinfo.FJ.Add(info);
                        }
                        attachmentInfos.Add(attachinfo);
                    }
                }
            }
            //获取附件信息
            GetAttachmentFiles(attachTitle, defaultAttachFileName, "正在施工项目和新承接项目情况列表", attachmentInfos);
        }
        private static void GetXYttachment(string attachTitle, string defaultAttachFileName)
        {
            var attachmentInfos = new ObservableCollection<AttachmentInfo>();

            //获取企业信誉附件信息
            foreach (var item in G7BRIRALIN.企业)
            {
                var selects = item.企业信誉.Where(p => p.是否选中 == true);
                if (selects != null && selects.Count() > 0)           //选中的附件增加到编制文件表单
                {
                    foreach (var s in selects)
                    {
                        // Unlike the other gatherers, every 附件 of a selected 企业信誉 entry is taken;
                        // there is no 是否选中 filter at this level.
                        var fjInfos = s.附件;
                        if (fjInfos != null && fjInfos.Count() > 0)           //选中的附件增加到编制文件表单
                        {
                            var attachinfo = new AttachmentInfo();
                            attachinfo.Title = s.项目名称;           //项目名称 
                            foreach (var f in fjInfos)
                            {
                                var info = new AttachmentFJ();      //需要保存附件的信息
                                info.ID = f.唯一标识;
                                info.url = f.获取地址;
                                info.Title = f.材料名称.Trim();
                                info.File = f.唯一标识 + "." + f.文件类型.Trim();        //直接用唯一标识作为附件名称
                                attachinfo.FJ.Add(info);
                            }
                            attachmentInfos.Add(attachinfo);
                        }
                    }
                }
            }

            //获取附件信息
            GetAttachmentFiles(attachTitle, defaultAttachFileName, "企业信誉信息列表", attachmentInfos);
        }
        private static void GetCWAttachment(string attachTitle, string defaultAttachFileName)
        {
            var attachmentInfos = new ObservableCollection<AttachmentInfo>();
            var cwqks = G7BRIRALIN.企业.ReadSelect(p => p.财务状况);
            var selects = cwqks?.Where(p => p.是否选中 == true);
            if (selects != null && selects.Count() > 0)
            {
                foreach (var item in selects)
                {
                    var fjInfos = item.附件.Where(p => p.是否选中 == true);
                    if (fjInfos != null && fjInfos.Count() > 0)           //选中的附件增加到编制文件表单
                    {
                        var attachinfo = new AttachmentInfo();
                        // Groups are titled with 年份, so the outline holds one entry per selected
                        // year.
                        attachinfo.Title = item.年份;           //财务年份  
                        foreach (var f in fjInfos)
                        {
                            var info = new AttachmentFJ();      //需要保存附件的信息
                            info.ID = f.唯一标识;
                            info.url = f.获取地址;
                            info.Title = f.材料名称.Trim();
                            info.File = f.唯一标识 + "." + f.文件类型.Trim();        //直接用唯一标识作为附件名称
                            attachinfo.FJ.Add(info);
                        }
                        attachmentInfos.Add(attachinfo);
                    }
                }
            }
            //获取附件信息
            GetAttachmentFiles(attachTitle, defaultAttachFileName, "企业财务列表", attachmentInfos);
        }
        private static void GetQTZMCLAttachment(string attachTitle, string defaultAttachFileName)
        {
            var attachmentInfos = new ObservableCollection<AttachmentInfo>();

            // Selected 其他投标用证明材料 go through GetQTZMCLFJInfo, one group per material.
            var qtzmcls = G7BRIRALIN.企业.ReadSelect(p => p.其他投标用证明材料);
            var selectqtzmcls = qtzmcls?.Where(p => p.是否选中 == true);
            GetQTZMCLFJInfo(new ObservableCollection<QYK其他投标用证明材料>(selectqtzmcls), attachmentInfos);

            //获取附件信息
            GetAttachmentFiles(attachTitle, defaultAttachFileName, "其他投标用证明材料列表", attachmentInfos);
        }

        /// <summary>
        /// 施工总承包企业库附件获取 工程总承包项目经理及主要项目管理人员简历表附件
        /// </summary>
        /// <param name="attachTitle"></param>
        /// <param name="defaultAttachFileName"></param>
        private static void GetZCBXMGLJGAttachment(string attachTitle, string defaultAttachFileName)
        {
            var attachmentInfos = new ObservableCollection<AttachmentInfo>();

            // Five person lists are read in fixed order, 施工总承包项目经理, 设计负责人, 设计成员, 施工负责人, 施工成员, each
            // selected person becoming one group with their selected 基本证件.
            var sgzcbxmjls = G7BRIRALIN.企业.ReadSelect(p => p.施工总承包项目经理列表);
            var selectsgzcbxmjls = sgzcbxmjls?.Where(p => p.是否选中 == true);
            GetRYFJInfo(new ObservableCollection<QYK人员>(selectsgzcbxmjls), attachmentInfos);

            var sjfzrs = G7BRIRALIN.企业.ReadSelect(p => p.设计负责人列表);
            var selectsjfzrs = sjfzrs?.Where(p => p.是否选中 == true);
            GetRYFJInfo(new ObservableCollection<QYK人员>(selectsjfzrs), attachmentInfos);

            var sjcys = G7BRIRALIN.企业.ReadSelect(p => p.设计成员列表);
            var selectsjcys = sjcys?.Where(p => p.是否选中 == true);
            GetRYFJInfo(new ObservableCollection<QYK人员>(selectsjcys), attachmentInfos);

            var sgfzrs = G7BRIRALIN.企业.ReadSelect(p => p.施工负责人列表);
            var selectsgfzrs = sgfzrs?.Where(p => p.是否选中 == true);
            GetRYFJInfo(new ObservableCollection<QYK人员>(selectsgfzrs), attachmentInfos);

            var sgcys = G7BRIRALIN.企业.ReadSelect(p => p.施工成员列表);
            var selectsgcys = sgcys?.Where(p => p.是否选中 == true);
            GetRYFJInfo(new ObservableCollection<QYK人员>(selectsgcys), attachmentInfos);

            //获取附件信息
            GetAttachmentFiles(attachTitle, defaultAttachFileName, "总承包项目管理机构列表", attachmentInfos);
        }

        /// <summary>
        /// 施工总承包企业库附件获取 投标人（工程总承包项目经理）类似工程业绩一览表附件
        /// </summary>
        /// <param name="attachTitle"></param>
        /// <param name="defaultAttachFileName"></param>
        private static void GetZCBXMJLYJAttachment(string attachTitle, string defaultAttachFileName)
        {
            var attachmentInfos = new ObservableCollection<AttachmentInfo>();

            // Collects the attachments of the selected projects of selected 施工总承包项目经理 through
            // GetRYYJFJInfo.
            var sgzcbxmjls = G7BRIRALIN.企业.ReadSelect(p => p.施工总承包项目经理列表);
            var selectsgzcbxmjls = sgzcbxmjls?.Where(p => p.是否选中 == true);
            GetRYYJFJInfo(new ObservableCollection<QYK人员>(selectsgzcbxmjls), attachmentInfos);

            //获取附件信息
            GetAttachmentFiles(attachTitle, defaultAttachFileName, "总承包项目经理业绩附件列表", attachmentInfos);
        }
        #endregion
    }
}
