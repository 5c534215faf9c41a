/*
 * Builds a bidder's submission package and a printable PDF from the current project model. Execute
 * runs the gate checks (overwrite prompt, payment outside develop mode, seal and CA-name checks
 * outside debug) and then hands off to the one-envelope or two-envelope builder. Each builder
 * copies node outputs into a folder under the solution's WorkDir, compiles XML from a
 * DataInterfaceModel through templates, then zips, signs and encrypts it, splices the encrypted
 * text into TBFileInfo.xml and copies the results to the output folder. ExportPDFFiles instead
 * merges chapter outputs and downloaded enterprise attachments into one bookmarked PDF. The static
 * TempUnZipPath and the UnEncryptFileSize property carry state between these steps.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using System.Xml;
using TORVIVO.Bidder.SelnoMex;
using TORVIVO.CompanyPkg;
using TORVIVO.Framework;
using TORVIVO.ComnBidderV5;
using DataModel = TORVIVO.Framework.DataModel<TORVIVO.ComnBidderV5.DModel>;
using TaiZhou_BRIRALINWebServiceHelper = TORVIVO.Bidder.CyviTro.BrasaDex_BRIRALINWebServiceHelper;

namespace TORVIVO.Bidder.RenvoRio
{
    /// <summary>
    /// Region-specific issuance step: Execute produces the bid files and ExportPDFFiles the print
    /// PDF, and the builders and helpers below are driven from those two entry points.
    /// </summary>
    public class RegionIssuanceAtom : IssuanceAtom
    {
        /// <summary>
        /// Human-readable size of the unencrypted package, rounded up to whole MB. Execute clears
        /// it at the start and logs it in its finally block, so after a failure it holds whatever
        /// the builder had filled in, which may be nothing or only the first envelope's part.
        /// </summary>
        public string UnEncryptFileSize {
            get;
            set;
        }

        /// <summary>
        /// One chapter of enterprise attachments to download: Tile becomes the chapter bookmark
        /// title in the merged PDF and FileInfoList holds its files.
        /// </summary>
        public class BRIRALINDownFileModel
        {
            public string Tile { get; set; }

            /// <summary>
            /// Starts as an empty list so the group builder can Add straight away and test Count to
            /// decide whether the chapter is kept.
            /// </summary>
            public List<FileInfos> FileInfoList { get; set; } = new List<FileInfos>();
        }

        /// <summary>
        /// One downloadable attachment. downUrl is fetched, File is the local file name (the unique
        /// id, a '.', then the trimmed type, so id abc with type ' jpg' gives abc.jpg), and key
        /// becomes the bookmark title of that attachment.
        /// </summary>
        public class FileInfos
        {
            public string key { get; set; }
            public string downUrl { get; set; }
            public string File { get; set; }
        }

        /// <summary>
        /// Entry point for generating the bid. Every exit passes through the finally block,
        /// including the user declining a prompt, and that block closes the security service with
        /// the outcome and writes the issuance log with start time, size and error text.
        /// </summary>
        public override void Execute(XmlNode xml)
        {
            //投标文件整体执行时间计时
            DateTime BiaoshuStart = DateTime.Now;
            // Stays false unless a builder returns normally, so an early return after a declined
            // prompt or an unpaid check is logged as a failed run.
            bool isSuccess = false;
            // Holds the exception message for the log; it stays empty on success and on early
            // returns.
            string BiaoshuResultInfo = string.Empty;
            try
            {
                // Opens the security service session that the finally block closes; the builders'
                // signing, encryption and decryption calls go through this same service.
                GIssuance.SecurityService<ISecurityExtensionForEpoint>().InitService();
                // Reset so a size left from an earlier run on the same instance is not logged for
                // this one.
                this.UnEncryptFileSize = "";

                // Folder that receives the final outputs: BuildFileName inside BuildFilePath. It
                // is also the folder opened in the shell on success.
                var OutPath = Path.Combine(DataModel.Current.BuildFilePath, DataModel.Current.BuildFileName);

                //检查输出目录中是否存在同名文件夹
                if (Directory.Exists(OutPath))
                {
                    // Only an existing folder triggers the prompt; answering no ends the run
                    // before any file is touched.
                    if (!GMessageHelper.Question("该路径已存在同名文件夹，确定覆盖吗？"))
                    {
                        return;
                    }
                }
                pbar.SetPercent(10, null);

                #region 强制缴费相关代码
                // Payment gate, skipped entirely when ServiceManager.IsInDevelop is true.
                if (!ServiceManager.IsInDevelop)
                {
                    //获取平台编码和平台地区 专用处理 避免因网络问题出现获取不到支付信息
                    StructureModel<GModel>.Current.平台编码 = "GEB0015";
                    StructureModel<GModel>.Current.平台地区 = "江苏泰州市工程";
                    StructureModel<GModel>.Current.市编号 = "321201";
                    StructureModel<GModel>.Current.省编号 = "320000";

                    CheckPayHelper _CheckPayHelper = new CheckPayHelper();
                    // If unpaid, the payment page is opened on the UI thread through
                    // GApplication.Invoke; a false result from the page aborts the run.
                    if (!_CheckPayHelper.CheckIsPayedNew())
                    {
                        if (!GApplication.Invoke<bool>(() => ((JsBusinessAdapter)ServiceManager.g7JsAdapter.business).pay.openDirectPaymentPage("支付并生成投标文件", "scwj", false, false)))
                        {
                            return;
                        }
                    }
                    // Payment is checked again after the page closes. A true result from the page
                    // alone does not let generation continue; only a confirmed payment does.
                    if (!_CheckPayHelper.CheckIsPayedNew())
                        return;
                }
                #endregion 强制缴费相关代码

                pbar.SetPercent(15, "正在检查签章");

                //检测是否所有要求签章的文件已签章
                if (!ServiceManager.IsDebug)
                {
                    // Outside debug mode, each signature node whose output is flagged
                    // IsNeedSignature must carry at least one seal in its output file. The first
                    // one without a seal stops the run with its title in the message.
                    foreach (SignatureNode catalogNode in StructureModel<GModel>.Current.签章文件)
                    {
                        if (catalogNode.OutFile == null)
                            continue;//空文件返回

                        //针对要求签章的文件，核查是否已完成签章
                        if (catalogNode.OutFile.IsNeedSignature && GSignature.GetSealCount(catalogNode.OutFile.OutFilePath()) <= 0)
                            throw new Exception(string.Format("{0} 没有签章或者签章后没有保存", catalogNode.Title));
                    }
                }

                pbar.SetPercent(20, "正在检查CA锁");

                //验证CA锁中的投标人名称
                if (!ServiceManager.IsDebug)
                {
                    // The CA name must be present and must equal 投标人 exactly as an ordinal string
                    // comparison, so a difference in spacing or punctuation width also fails.
                    var caName = GIssuance.Security.Service.GetCAName();
                    if (string.IsNullOrEmpty(caName))
                        throw new Exception("未能读取CA锁中的单位名称，请插入正确的CA锁！");
                    if (caName != DataModel.Current.投标人)
                        throw new Exception(string.Format("文件的投标单位名称【{0}】与当前锁【{1}】不一致，请调整后再生成！", DataModel.Current.投标人, caName));
                }

                // The project's envelope mode decides which builder runs. Both write into OutPath,
                // and both mark success only by returning without an exception.
                if (DataModel.Current.是否双信封开标)
                {
                    // 针对双信封开标的工程，生成技术标和商务标
                    this.IssuanceBidForTwoEnvelope_EncryptByTB(OutPath);
                }
                else
                {
                    // 针对非双信封开标的工程，生成技术标和商务标
                    this.IssuanceBidForOneEnvelope_EncryptByTB(OutPath);
                }
                isSuccess = true;
            }
            catch (Exception message)
            {
                // Exceptions from the checks and builders are shown to the user and swallowed
                // here; the message is kept for the log in finally.
                isSuccess = false;
                BiaoshuResultInfo = message.Message.ToString();
                ServiceManager.LogAndShow(message, "");
            }
            finally
            {
                //调用确认接口表示所有的文件操作都已经结束
                GIssuance.SecurityService<ISecurityExtensionForEpoint>().Close(isSuccess);

                // Runs after Close so the log records the final outcome, with UnEncryptFileSize
                // read as the builder left it.
                DaldarenLogHelper.Write_IssuanceLog(UnEncryptFileSize, isSuccess, BiaoshuResultInfo, BiaoshuStart);
            }
        }

        /// <summary>
        /// Print export override; all of the work happens in Export_PDFFiles.
        /// </summary>
        public override void ExportPDFFiles(string path, string name)
        {
            this.Export_PDFFiles(path, name);
        }

        /// <summary>
        /// Shared root for CombineUnZipDir. Export_PDFFiles points it at its destination folder and
        /// empties it afterwards. When it is empty, CombineUnZipDir fills it with a new GUID folder
        /// under GEBUNZIP in the system temp folder, and that value then stays until the next
        /// export resets it. Because it is static, every instance shares it.
        /// </summary>
        private static String TempUnZipPath = "";

        /// <summary>
        /// Copies each chapter's output into a 投标文件按章节导出 folder under path\fileName, merges the
        /// signature nodes and enterprise scans into one print PDF there, and opens the folder.
        /// Errors are logged and shown to the user instead of being rethrown.
        /// </summary>
        public void Export_PDFFiles(string path, string fileName)
        {
            try
            {
                pbar.SetPercent(5, "正在准备导出PDF文件");

                // Set before any CombineUnZipDir call, so the chapter copies land inside the
                // export folder rather than in a random temp folder.
                TempUnZipPath = Path.Combine(path, fileName);

                // Clears chapter files from an earlier export so that removed or renamed chapters
                // do not linger.
                GFileHelper.DirectoryDelete(Path.Combine(TempUnZipPath, "投标文件按章节导出"));

                pbar.SetPercent(15, "正在按章节导出PDF文件");
                // Nodes without output are skipped. Tech-bid nodes are named by DocumentID with
                // every occurrence of the Catalog text removed, so DocumentID 3.1tech with Catalog
                // 3.1 gives tech. Other nodes use the Title with unsafe file-name characters
                // replaced by '_'.
                foreach (DocumentNode document in StructureModel<GModel>.Current.编制文件)
                {
                    if (document.OutFile == null)
                    {
                        continue;
                    }
                    else if (document.FileSegment is 技术标节点)
                    {
                        GFileHelper.FileCopy(document.OutFile.OutFilePath(), CombineUnZipDir(string.Format("投标文件按章节导出\\{0}{1}", document.OutFile.DocumentID.Replace(document.Catalog, ""), Path.GetExtension(document.OutFile.OutFilePath()))));
                    }
                    else if (document.FileSegment is 其他材料节点)
                    {
                        GFileHelper.FileCopy(document.OutFile.OutFilePath(), CombineUnZipDir(string.Format("投标文件按章节导出\\{0}{1}", document.Title.ToSafeFileName('_'), Path.GetExtension(document.OutFile.OutFilePath()))));
                    }
                    else
                        GFileHelper.FileCopy(document.OutFile.OutFilePath(), CombineUnZipDir(string.Format("投标文件按章节导出\\{0}{1}", document.Title.ToSafeFileName('_'), Path.GetExtension(document.OutFile.OutFilePath()))));
                }

                // List nodes that have an output are added with the same Title-based naming.
                foreach (var docNode in StructureModel<GModel>.Current.编制清单)
                {
                    if (docNode.OutFile != null)
                        GFileHelper.FileCopy(docNode.OutFile.OutFilePath(), CombineUnZipDir(string.Format("投标文件按章节导出\\{0}{1}", docNode.Title.ToSafeFileName('_'), Path.GetExtension(docNode.OutFile.OutFilePath()))));
                }

                pbar.SetPercent(70, "正在下载企业库扫描件生成PDF中");

                // The merge reads output paths from the signature node tree, not from the chapter
                // copies made above, so the print PDF does not depend on the copy step.
                MergPDF(TempUnZipPath, fileName);

                // Opens the export folder in the shell once the merge has returned.
                Process.Start(TempUnZipPath);

            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow("导出失败", ex);
            }
            finally
            {
                // Cleared on every path, so later CombineUnZipDir calls, such as the verification
                // unzip during Execute, get a fresh temp folder instead of the export folder.
                TempUnZipPath = string.Empty;
            }
        }

        /// <summary>
        /// Builds the bookmark tree for the print PDF from the signature nodes, appends an optional
        /// scanned-attachment chapter, and merges everything into FileName_投标文件（打印用）.pdf in
        /// outPutPath.
        /// </summary>
        private static void MergPDF(string outPutPath, string FileName)
        {
            List<Outline> bookMarkList = new List<Outline>();
            Dictionary<string, Outline> bookMarkDicts = new Dictionary<string, Outline>();
            // Nodes are visited in collection order. A node with no parent becomes a top-level
            // bookmark, and a node whose parent was already visited is hung under that parent's
            // outline. A parent must therefore appear before its children, or the child is
            // attached nowhere.
            foreach (SignatureNode document in StructureModel<GModel>.Current.签章文件)
            {
                //添加子级节点
                Outline catalogBM = new Outline() { title = document.Title };
                var parentNode = StructureModel<GModel>.Current.签章文件.FindParent<SignatureNode>(document);
                if (parentNode == null) bookMarkList.Add(catalogBM);
                // The parent is looked up by its Catalog, the same key used when each outline is
                // registered below.
                if (parentNode != null && bookMarkDicts.ContainsKey(parentNode.Catalog))
                {
                    catalogBM.Parent = bookMarkDicts[parentNode.Catalog];
                    // items is created on first use, so a leaf outline keeps a null items list.
                    if (catalogBM.Parent.items == null) catalogBM.Parent.items = new List<Outline>();
                    catalogBM.Parent.items.Add(catalogBM);
                }
                // Nodes without an output keep a null target; their children still hang beneath
                // them.
                if (document.OutFile != null) catalogBM.target = document.OutFile.OutFilePath();
                // Dictionary.Add throws on a repeated Catalog, so two signature nodes sharing a
                // catalog stop the export.
                bookMarkDicts.Add(document.Catalog, catalogBM);
            }

            // The same temp.pdf path under ExesRoot is handed to every PDFHelper merge call in
            // this class.
            var pdfPath = Path.Combine(ServiceManager.ExesRoot, "temp.pdf");

            // Download and unzip area shared with both scan helpers. It is created here and
            // removed in the background after the merge.
            var tempPath = Path.Combine(Path.GetTempPath(), "GEB", "BRIRALIN");
            GFileHelper.DirectoryCreate(tempPath);

            // The scan chapter is considered only when at least one enterprise is loaded. It
            // gathers the old-format and new-format results, is appended last, and is kept only if
            // it ended up with at least one chapter.
            if (G7BRIRALIN.企业.Count > 0)
            {
                Outline catalogBM = new Outline()
                {
                    title = "扫描件打印",
                    items = new List<Outline>()
                };
                //扫描件
                var images = GetNoteImgFileByName_Old();
                if (images != null && images.Count > 0) catalogBM.items.AddRange(images);
                var images_New = GetNoteImgFileByName_New();
                if (images_New != null && images_New.Count > 0) catalogBM.items.AddRange(images_New);
                //如果存在扫描件，则把整个扫描章节插入到pdf
                if (catalogBM.items.Count > 0) bookMarkList.Add(catalogBM);
            }

            // For FileName A the output is A_投标文件（打印用）.pdf.
            string filePathWithoutHide = Path.Combine(outPutPath, FileName + "_投标文件（打印用）.pdf");
            PDFHelper.MergePdfFilesInsertFileName(pdfPath, filePathWithoutHide, bookMarkList, false, true, true);

            // Cleanup runs on a thread-pool task after the synchronous merge has returned, so it
            // does not remove files still being merged; a failure here is only logged.
            Task.Run(() =>
            {
                try
                {
                    GFileHelper.DirectoryDelete(tempPath);
                }
                catch (Exception exe)
                {
                    ServiceManager.LogError("下载企业库附件，删除文件失败：", exe);
                }
            });
        }

        /// <summary>
        /// Handles enterprises in the old format. It asks the enterprise service for the attachment
        /// ids, has the server pack them, downloads and unzips the package, converts each
        /// attachment to PDF and merges one PDF per chapter. It returns one outline per chapter
        /// that had ids, and an empty list when there are no ids at all.
        /// </summary>
        private static List<Outline> GetNoteImgFileByName_Old()
        {
            List<Outline> bookMarkLists = new List<Outline>();
            try
            {
                var pdfPath = Path.Combine(ServiceManager.ExesRoot, "temp.pdf");
                string fileName = string.Empty;
                int count = 0;

                var currentBRIRALINService = new TaiZhou_BRIRALINWebServiceHelper();

                //获取所有的附件信息 AllImgFileIDs是所有附件的ID FileNames是所有附件的存储名 MarkNames 是所有附件的标识
                var model = currentBRIRALINService.GetBRIRALINFileIds();

                //获取用户临时解压的路径
                var tempFolderPath = Path.Combine(Path.GetTempPath(), "GEB", "BRIRALIN");

                // When AllImgFileIDs is empty, nothing is downloaded and the empty list is
                // returned.
                if (!string.IsNullOrEmpty(model.AllImgFileIDs))
                {
                    //由企业库后台按fileid获取文件 按照fileid的顺序打包 传回来的文件名称 hyqsttemp+guid 解压需要的文件数量
                    var result = currentBRIRALINService.GetHyScanFileOnServer(model.AllImgFileIDs).Split('★');
                    // The server reply is split on '★': the first part is the packed file name and
                    // the second is the count passed on to getImgPDFs. A reply without '★' is
                    // treated as a failed download, and a non-numeric second part makes
                    // Convert.ToInt32 throw.
                    if (result.Length > 1)
                    {
                        fileName = result[0];
                        count = Convert.ToInt32(result[1]);
                    }
                    else
                    {
                        throw new Exception("企业库扫描件下载失败：请检查网络是否正常并确保已插入可用的CA锁！");
                    }
                    // A new GUID name keeps each download from overwriting an earlier zip in the
                    // same temp folder.
                    var zipName = GuidHelper.GetGuidN() + ".zip";
                    var zipFile = Path.Combine(Path.GetTempPath(), "GEB", "BRIRALIN", zipName);

                    // Downloads the packed content into zipFile using the name and count from the
                    // reply.
                    currentBRIRALINService.getImgPDFs(fileName, count, zipFile);
                    //解压
                    ZipHelper.UnZipFile(zipFile, tempFolderPath);

                    //解压完成后通知服务器当前压缩包文件已下载完成
                    Task.Run(() =>
                    {
                        try
                        {
                            // The finish notice runs in the background after the unzip, so a
                            // failure there is logged and does not affect the export.
                            currentBRIRALINService.HyScanFileDownFinish(fileName);
                        }
                        catch (Exception exe)
                        {
                            ServiceManager.LogError("下载企业库附件，删除新点诚信库网络服务器文件失败：", exe);
                        }
                    });

                    // Each entry maps a chapter name to a comma-separated id list. A trailing
                    // comma is trimmed first, so 'a,b,' yields the ids a and b. A chapter whose
                    // list is empty after trimming gets no outline.
                    foreach (var item in model.EachChapterNameAndImgFileID)
                    {
                        string chapterName = item.Key; //章节名称
                        string fileIDS = item.Value.TrimEnd(',');//章节中附件的id
                        if (!string.IsNullOrEmpty(fileIDS))
                        {
                            //获取章节中存在的所有附件ID的存储名
                            List<Outline> docLists = new List<Outline>();

                            var imageIds = fileIDS.Split(',');
                            foreach (var imageId in imageIds)
                            {
                                // Extracted files are expected inside a folder named after the
                                // packed file name, within the temp folder.
                                var extractPath = Path.Combine(tempFolderPath, fileName);//按照压缩文件名([guid]) 创建 文件夹
                                DirectoryInfo g = new DirectoryInfo(extractPath);
                                // Matches the id with any extension. When several files match, the
                                // last one enumerated wins; when none match, imageName stays empty
                                // and no conversion runs.
                                FileInfo[] file = g.GetFiles(imageId + ".*");
                                var imageName = string.Empty;
                                foreach (FileInfo item1 in file)
                                {
                                    imageName = item1.FullName;
                                }
                                //扫描件存放位置
                                var filePath = Path.Combine(tempFolderPath, fileName, imageId + ".pdf");
                                //将扫描件转换成PDF
                                if (GFileHelper.IsDocName(imageName) || GFileHelper.IsDocxName(imageName))
                                {
                                    // Word files are converted into id.pdf next to the extracted
                                    // files.
                                    WordHelper.WordSaveToPDF(imageName, filePath, true);
                                }
                                else if (GFileHelper.IsImageName(imageName))
                                {
                                    // Images are placed into a new id.pdf. An attachment that is
                                    // already id.pdf is neither Word nor image, so it is used as
                                    // extracted.
                                    PDFHelperOfIText7.InsertImgToPdf(imageName, filePath);
                                }

                                // An attachment whose PDF does not exist gets an empty target
                                // rather than being dropped, so every id still has a bookmark
                                // entry.
                                docLists.Add(new Outline()
                                {
                                    title = imageId,
                                    target = File.Exists(filePath) ? filePath : ""
                                });
                            }

                            //合并扫描件
                            string mergeImageFile = Path.Combine(tempFolderPath, GuidHelper.GetGuidN() + ".pdf");
                            // Each chapter's PDFs are merged into a new GUID-named file, which
                            // becomes the target of the chapter outline.
                            PDFHelper.MergePdfFilesInsertFileName(pdfPath, mergeImageFile, docLists);

                            //上诉循环完成 则证明文件已经成功转换 则可开始给 当前章节插入一个新创建的书签
                            bookMarkLists.Add(new Outline()
                            {
                                title = chapterName,
                                target = mergeImageFile
                            });
                        }
                    }
                }

                return bookMarkLists;
            }
            catch (Exception ex)
            {
                // Any failure is rethrown to MergPDF and ends in Export_PDFFiles' handler, so the
                // whole print export stops.
                throw ex;
            }
        }

        /// <summary>
        /// Handles enterprises in the new format. It downloads every selected attachment over HTTP
        /// into the solution's 企业库\下载附件 folder, converts each to a PDF with the same base name, and
        /// merges one PDF per chapter group. Because ChangeFilesToPdf either returns true or
        /// throws, one unreadable attachment aborts the export.
        /// </summary>
        private static List<Outline> GetNoteImgFileByName_New()
        {
            List<Outline> bookMarkLists = new List<Outline>();
            try
            {
                var pdfPath = Path.Combine(ServiceManager.ExesRoot, "temp.pdf");
                //获取用户临时解压的路径
                var tempFolderPath = Path.Combine(Path.GetTempPath(), "GEB", "BRIRALIN");
                var totalsPdf = Path.Combine(tempFolderPath, GuidHelper.GetGuidN() + ".pdf");
                //获取所有需要下载的附件信息
                var Lists = Get_BRIRALINDownFileModels();

                //所有文件临时存储位置
                var TempDir = Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "企业库", "下载附件");

                // Both folders must exist before downloads and merge outputs are written into
                // them.
                GFileHelper.DirectoryCreate(TempDir);
                GFileHelper.DirectoryCreate(tempFolderPath);

                // Groups arrive in the order Get_BRIRALINDownFileModels built them, and that
                // becomes the chapter order in the print PDF.
                foreach (var item in Lists)
                {
                    var mergeImageFile = Path.Combine(tempFolderPath, GuidHelper.GetGuidN() + ".pdf");
                    List<Outline> bookMarkList = new List<Outline>(); ;
                    foreach (var file in item.FileInfoList)
                    {
                        var localSaveFile = Path.Combine(TempDir, file.File);

                        // A new WebClient per file is disposed right after its synchronous
                        // download; a download error propagates and stops the export.
                        using (WebClient client = new WebClient())                                                      //下载指定文件
                        {
                            client.DownloadFile(file.downUrl, localSaveFile);
                        }

                        // For abc.jpg the PDF is abc.pdf. For a downloaded abc.pdf the target
                        // equals the source, which the PDF branch of ChangeFilesToPdf handles
                        // through a temporary copy.
                        var newFile = Path.ChangeExtension(localSaveFile, ".pdf");

                        // key, the attachment's unique id, becomes the title of its bookmark.
                        if(ChangeFilesToPdf(localSaveFile, newFile, item.Tile)) bookMarkList.Add(new Outline() { title = file.key, target = newFile });
                    }

                    // Only groups with at least one converted file produce a chapter outline.
                    if (bookMarkList.Count > 0)
                    {
                        PDFHelper.MergePdfFilesInsertFileName(pdfPath, mergeImageFile, bookMarkList);
                        bookMarkLists.Add(new Outline()
                        {
                            title = item.Tile,
                            target = mergeImageFile
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures pass straight to MergPDF and stop the export there.
                throw ex;
            }
            return bookMarkLists;
        }

        /// <summary>
        /// Converts one downloaded attachment to PDF by extension. Word goes through WordHelper;
        /// PDF goes through a protection check into a temporary file that is then copied to
        /// pdfFile; images go through the iText7 helper. Unknown types and conversion failures are
        /// logged and rethrown with the group title and local file name; otherwise the method
        /// returns true.
        /// </summary>
        private static bool ChangeFilesToPdf(string source,string pdfFile,string Title)
        {
            if (GFileHelper.IsDocName(source) || GFileHelper.IsDocxName(source))
            {
                try
                {
                    WordHelper.WordSaveToPDF(source, pdfFile, true);
                }
                catch (Exception)
                {
                    // Both the logged and the thrown message name the group title and the local
                    // file, so the user can find the attachment that failed.
                    ServiceManager.LogError("Word转换PDF文件：", new Exception(string.Format("【{0}】本地保存名【 {1}】，  转换PDF文件错误！", Title, Path.GetFileName(source))));
                    throw new Exception(string.Format("【{0}】本地保存名【 {1}】， 转换PDF文件错误！", Title, Path.GetFileName(source)));
                }
            }
            else if (GFileHelper.IsPDFName(source))
            {
                // For pdfFile d\a.pdf this gives d\a.pdf_a.pdf, a name that differs from both
                // source and target even when those two are the same file.
                var tempPdfFile = Path.GetFullPath(pdfFile) + "_" + Path.GetFileName(pdfFile);
                try
                {
                    // Removed first so that a leftover from an earlier failed run cannot be
                    // mistaken for fresh output.
                    GFileHelper.FileDelete(tempPdfFile);
                    // A false result is reported as an invalid PDF or an unsupported encoding; the
                    // finally block still deletes the temporary file.
                    if (!PDFHelper.CheckPdfProtection(source, tempPdfFile))
                    {
                        throw new Exception(string.Format("【{0}】本地保存名【 {1}】， 不是有效的PDF文件或者不支持的编码格式！", Title, Path.GetFileName(source)));
                    }
                    // Copying over pdfFile replaces the downloaded file itself when source and
                    // target are the same path.
                    GFileHelper.FileCopy(tempPdfFile, pdfFile);
                }
                finally
                {
                    GFileHelper.FileDelete(tempPdfFile);
                }
            }
            else if (GFileHelper.IsImageName(source))
            {
                try
                {
                    // Image conversion errors keep the original exception as the inner exception.
                    PDFHelperOfIText7.InsertImgToPdf(source, pdfFile);
                }
                catch (Exception exe)
                {
                    ServiceManager.LogError("图片转换到PDF", new Exception(string.Format("【{0}】本地保存名【 {1}】， 图片已损坏或者格式无法识别！", Title, Path.GetFileName(source))));
                    throw new Exception(string.Format("【{0}】，本地保存名【 {1}】， 图片已损坏或者格式无法识别！", Title, Path.GetFileName(source)), exe);
                }
            }
            else
            {
                // Any other extension is rejected, so only Word, PDF and image attachments can
                // appear in the print PDF.
                ServiceManager.LogError("未知的附件格式：", new Exception(string.Format("【{0}】本地保存名【 {1}】， 不支持的文件类型！", Title, Path.GetFileName(source))));
                throw new Exception(string.Format("【{0}】本地保存名【 {1}】， 不支持的文件类型！", Title, Path.GetFileName(source)));
            }
            return true;
        }

        /// <summary>
        /// Builds the download groups for new-format enterprises in a fixed order, from 投标人基本情况信息
        /// to 其他材料. Only Selection entries are taken, and a group is kept only when it collected at
        /// least one file, so each enterprise contributes between zero and eight groups.
        /// </summary>
        private static List<BRIRALINDownFileModel> Get_BRIRALINDownFileModels()
        {
            List<BRIRALINDownFileModel> bookMarkLists = new List<BRIRALINDownFileModel>();
            try
            {
                foreach (var f in G7BRIRALIN.企业)
                {
                    // The extension test is case-insensitive. Enterprises whose QY_XML is an .xml
                    // file belong to the old format and are left to GetNoteImgFileByName_Old.
                    if (Path.GetExtension(f.QY_XML.ToLower()) == ".xml") continue;

                    BRIRALINDownFileModel mf;

                    //添加企业基本情况章节下的文件
                    mf = new BRIRALINDownFileModel { Tile = "投标人基本情况信息" };
                    foreach (var item in f.企业资质.Selection)
                    {
                        // Qualification files hang directly off 企业资质. The other groups go one
                        // level deeper, through each person's 基本证件 or each record's 附件.
                        mf.FileInfoList.Add(new FileInfos() { downUrl = item.获取地址, key = item.唯一标识, File = item.唯一标识 + "." + item.文件类型.Trim() });
                    }
                    if (mf.FileInfoList.Count > 0)
                        bookMarkLists.Add(mf);

                    //添加相关的人员
                    //项目负责人信息
                    mf = new BRIRALINDownFileModel { Tile = "项目经理基本信息" };
                    // Each group assigns mf a new instance, so a group that stays empty is simply
                    // discarded.
                    foreach (var item in f.项目负责人.Selection)
                    {
                        foreach (var item2 in item.基本证件.Selection)
                        {
                            mf.FileInfoList.Add(new FileInfos() { downUrl = item2.获取地址, key = item2.唯一标识, File = item2.唯一标识 + "." + item2.文件类型.Trim() });
                        }
                    }
                    if (mf.FileInfoList.Count > 0)
                        bookMarkLists.Add(mf);


                    //项目管理人员信息
                    mf = new BRIRALINDownFileModel { Tile = "项目管理人员信息" };
                    foreach (var item in f.项目管理人员.Selection)
                    {
                        foreach (var item2 in item.基本证件.Selection)
                        {
                            mf.FileInfoList.Add(new FileInfos() { downUrl = item2.获取地址, key = item2.唯一标识, File = item2.唯一标识 + "." + item2.文件类型.Trim() });
                        }
                    }
                    if (mf.FileInfoList.Count > 0)
                        bookMarkLists.Add(mf);

                    //财务信息
                    mf = new BRIRALINDownFileModel { Tile = "财务信息" };
                    foreach (var item in f.财务状况.Selection)
                    {
                        foreach (var item2 in item.附件.Selection)
                        {
                            mf.FileInfoList.Add(new FileInfos() { downUrl = item2.获取地址, key = item2.唯一标识, File = item2.唯一标识 + "." + item2.文件类型.Trim() });
                        }
                    }
                    if (mf.FileInfoList.Count > 0)
                        bookMarkLists.Add(mf);

                    mf = new BRIRALINDownFileModel { Tile = "信誉相关材料" };
                    foreach (var item in f.企业信誉.Selection)
                    {
                        foreach (var item2 in item.附件.Selection)
                        {
                            mf.FileInfoList.Add(new FileInfos() { downUrl = item2.获取地址, key = item2.唯一标识, File = item2.唯一标识 + "." + item2.文件类型.Trim() });
                        }
                    }
                    if (mf.FileInfoList.Count > 0)
                        bookMarkLists.Add(mf);


                    //在建项目和新承接项目信息
                    mf = new BRIRALINDownFileModel { Tile = "在建项目和新承接项目信息" };
                    foreach (var item in f.正在施工项目和新承接项目情况.Selection)
                    {
                        foreach (var item2 in item.附件.Selection)
                        {
                            mf.FileInfoList.Add(new FileInfos() { downUrl = item2.获取地址, key = item2.唯一标识, File = item2.唯一标识 + "." + item2.文件类型.Trim() });
                        }
                    }
                    if (mf.FileInfoList.Count > 0)
                        bookMarkLists.Add(mf);

                    //业绩附件材料
                    mf = new BRIRALINDownFileModel { Tile = "业绩信息" };
                    foreach (var item in f.企业业绩.Selection)
                    {
                        foreach (var item2 in item.附件.Selection)
                        {
                            mf.FileInfoList.Add(new FileInfos() { downUrl = item2.获取地址, key = item2.唯一标识, File = item2.唯一标识 + "." + item2.文件类型.Trim() });
                        }
                    }
                    if (mf.FileInfoList.Count > 0)
                        bookMarkLists.Add(mf);

                    //其他材料
                    mf = new BRIRALINDownFileModel { Tile = "其他材料" };
                    foreach (var item in f.其他投标用证明材料.Selection)
                    {
                        foreach (var item2 in item.附件.Selection)
                        {
                            mf.FileInfoList.Add(new FileInfos() { downUrl = item2.获取地址, key = item2.唯一标识, File = item2.唯一标识 + "." + item2.文件类型.Trim() });
                        }
                    }
                    if (mf.FileInfoList.Count > 0)
                        bookMarkLists.Add(mf);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return bookMarkLists;
        }

        /// <summary>
        /// Single-envelope build. Under 资格预审 it compiles ZGYS_TB.xml and delivers it unencrypted.
        /// Otherwise it packs the 投标文件 folder, signs and encrypts it, and splices the encrypted
        /// text into TBFileInfo.xml. It then verifies the result by splitting, decrypting and
        /// unzipping it again, and delivers both the encrypted file and the plain zip.
        /// </summary>
        private void IssuanceBidForOneEnvelope_EncryptByTB(string OutPath)
        {
            #region 删除重复数据
            // The whole 标书 work folder is removed first, so nothing from an earlier run is packed,
            // split or verified.
            GFileHelper.DirectoryDelete(TempEnvservICE("标书"));

            #endregion 删除重复数据

            // Exact string match; any other value takes the encrypted path.
            if (StructureModel<GModel>.Current.资格评审方式 == "资格预审")
            {
                pbar.SetPercent(35, "正在组织资格预审数据");

                //获取标书中编制文件的所有分支节点
                foreach (DocumentNode document in StructureModel<GModel>.Current.编制文件)
                {
                    // Copy step: nodes without output are skipped.
                    if (document.OutFile == null)
                    {
                        continue;//空文件返回
                    }
                    else if (document.FileSegment is 技术标节点)
                    {
                        var techDocument = document.FileSegment as 技术标节点;
                        // Tech-bid nodes also contribute their Word source to TechDoc, but only
                        // when it is .doc or .docx. Their compiled output goes to BiaoShu, named
                        // by DocumentID with the Catalog text removed.
                        if (GFileHelper.IsDocName(techDocument.UserSourceFilePath()) || GFileHelper.IsDocxName(techDocument.UserSourceFilePath())) GFileHelper.FileCopy(techDocument.UserSourceFilePath(), TempEnvservICE(string.Format("标书\\投标文件\\TechDoc\\{0}{1}", document.OutFile.DocumentID.Replace(document.Catalog, ""), Path.GetExtension(techDocument.UserSourceFilePath()))));
                        GFileHelper.FileCopy(document.OutFile.OutFilePath(), TempEnvservICE(string.Format("标书\\投标文件\\BiaoShu\\{0}{1}", document.OutFile.DocumentID.Replace(document.Catalog, ""), Path.GetExtension(document.OutFile.OutFilePath()))));
                    }
                    else if (document.FileSegment is 其他材料节点)
                    {
                        var techDocument = document.FileSegment as 其他材料节点;
                        // Other-material and plain nodes are named by their Title unchanged,
                        // unlike the print export, which sanitises the title.
                        GFileHelper.FileCopy(document.OutFile.OutFilePath(), TempEnvservICE(string.Format("标书\\投标文件\\BiaoShu\\{0}{1}", document.Title, Path.GetExtension(document.OutFile.OutFilePath()))));
                    }
                    else
                        GFileHelper.FileCopy(document.OutFile.OutFilePath(), TempEnvservICE(string.Format("标书\\投标文件\\BiaoShu\\{0}{1}", document.Title, Path.GetExtension(document.OutFile.OutFilePath()))));
                }

                // A fresh interface model is built for each run; the templates read every list
                // filled below.
                DataInterfaceModel dataModel = new DataInterfaceModel();

                // The check number is derived from the model's own JiaoYanNumber.
                dataModel.CheckNo_TBXML = GIssuance.SecurityService<ISecurityExtensionForEpoint>().GetCheckNo("SOFTWARE_ID_PLACEHOLDER", dataModel.JiaoYanNumber);
                // Lists are cleared before filling so that only entries built here reach the
                // template.
                dataModel.开标一览表.Clear();

                // Each 开标信息 item becomes a summary row. Its name, unit and remark come from the
                // MC, DW and AttributeBeiZhu tags, and its value is read from DataModel under the
                // item's Name.
                foreach (G8Item item in StructureModel<GModel>.Current.开标信息)
                {
                    dataModel.开标一览表.Add(new TBInfo
                    {
                        Name = item.Tags.TagValue("MC"),
                        Value = DataModel.Current[item.Name],
                        Unit = item.Tags.TagValue("DW"),
                        AttributeBeiZhu = item.Tags.TagValue("AttributeBeiZhu")
                    });
                }

                // i is the Xh sequence number; a node's own row and its '.1' detail row share it.
                int i = 1;
                dataModel.投标文件列表.Clear();

                //非评标办法要求的节点不需要导出
                string SoftPublicKey = GIssuance.Security.签名公钥;
                // Walks nodes in catalog order. A node is skipped when any of its ancestors has an
                // output, because that ancestor's file already covers it.
                foreach (DocumentNode document in StructureModel<GModel>.Current.编制文件.SortByCatalog())
                {
                    if (StructureModel<GModel>.Current.编制文件.FindAllParents<DocumentNode>(document).Contains(pn => pn.OutFile != null)) continue;

                    // Every remaining node first gets a row under its own catalog, with empty file
                    // fields.
                    dataModel.投标文件列表.Add(new TBFile() { Xh = i, FileName = document.Title, TBFileLx = document.Tags.TagValue("FileLx"), FileType = "1", FileSignature = "", PbSignatureKey = "", TenderName = "", BinFile = "", Ehash = "", FileCatalog = document.Catalog });

                    // Tech-bid and other-material nodes add a second row under catalog + '.1' that
                    // carries the file details, so catalog 3.2 yields rows 3.2 and 3.2.1. Plain
                    // nodes with output get the details written onto their single row instead.
                    if (document.FileSegment is 技术标节点)
                    {
                        dataModel.投标文件列表.Add(new TBFile() { Xh = i, FileName = document.Title, TBFileLx = document.Tags.TagValue("FileLx"), FileType = "1", FileSignature = "", PbSignatureKey = "", TenderName = "", BinFile = "", Ehash = "", FileCatalog = document.Catalog + ".1" });
                        dataModel.投标文件列表.Last().FileName = document.OutFile.DocumentID.Replace(document.Catalog, "");
                        dataModel.投标文件列表.Last().PbSignatureKey = SoftPublicKey;
                        dataModel.投标文件列表.Last().SignatureType = document.OutFile.IsNeedSignature ? "38" : "";
                        // Ehash is the 40-character uppercase hex SHA-1 of the output from
                        // GetFileHash, or empty when HasOutFile is false.
                        dataModel.投标文件列表.Last().Ehash = document.OutFile.HasOutFile ? GetFileHash(document.OutFile.OutFilePath()) : "";
                        dataModel.投标文件列表.Last().TenderName = string.Format("{0}{1}", document.OutFile.DocumentID.Replace(document.Catalog, ""), Path.GetExtension(document.OutFile.OutFilePath()));

                        // Page counts of tech-bid outputs accumulate into TechPageCount.
                        dataModel.TechPageCount = dataModel.TechPageCount + PDFHelper.GetPageNumbers(document.OutFile.OutFilePath());
                    }
                    else if (document.FileSegment is 其他材料节点 && document.OutFile != null)
                    {
                        dataModel.投标文件列表.Add(new TBFile() { Xh = i, FileName = document.Title, TBFileLx = document.Tags.TagValue("FileLx"), FileType = "1", FileSignature = "", PbSignatureKey = "", TenderName = "", BinFile = "", Ehash = "", FileCatalog = document.Catalog + ".1" });
                        dataModel.投标文件列表.Last().FileName = document.Title;
                        dataModel.投标文件列表.Last().PbSignatureKey = SoftPublicKey;
                        dataModel.投标文件列表.Last().SignatureType = document.OutFile.IsNeedSignature ? "38" : null;
                        // In this branch BinFile carries the Base64 of the output zipped by
                        // GetFileBase64Str, with the row's FileName as entry name. The encrypted
                        // branch leaves BinFile empty.
                        dataModel.投标文件列表.Last().BinFile = GetFileBase64Str(document.OutFile.OutFilePath(), dataModel.投标文件列表.Last().FileName);
                        dataModel.投标文件列表.Last().Ehash = document.OutFile.HasOutFile ? GetFileHash(document.OutFile.OutFilePath()) : "";
                        dataModel.投标文件列表.Last().TenderName = string.Format("{0}{1}", document.Title, Path.GetExtension(document.OutFile.OutFilePath()));
                    }
                    else if (document.OutFile != null)
                    {
                        dataModel.投标文件列表.Last().PbSignatureKey = SoftPublicKey;
                        dataModel.投标文件列表.Last().SignatureType = document.OutFile.IsNeedSignature ? "38" : null;
                        dataModel.投标文件列表.Last().BinFile = GetFileBase64Str(document.OutFile.OutFilePath(), document.Title);
                        dataModel.投标文件列表.Last().Ehash = document.OutFile.HasOutFile ? GetFileHash(document.OutFile.OutFilePath()) : "";
                        dataModel.投标文件列表.Last().TenderName = string.Format("{0}{1}", document.Title, Path.GetExtension(document.OutFile.OutFilePath()));
                    }
                    i++;
                }

                // Extension table: the tender extension items come first, from their BookMarkName
                // and MarkValue tags, followed by the fixed TBFileGuid, SoftVersion and MachineKey
                // entries.
                dataModel.投标扩展信息表.Clear();

                foreach (G8Item item in StructureModel<GModel>.Current.招标扩展信息)
                {
                    dataModel.投标扩展信息表.Add(new TBExInfo
                    {
                        Key = item.Tags.TagValue("BookMarkName"),
                        Value = item.Tags.TagValue("MarkValue"),
                        KeyExt = "",
                        KeyType = null
                    });
                }

                dataModel.投标扩展信息表.Add(new TBExInfo { Key = "TBFileGuid", Value = dataModel.UseZBFileGuid, KeyExt = "", KeyType = null });
                dataModel.投标扩展信息表.Add(new TBExInfo { Key = "SoftVersion", Value = dataModel.SoftVersion, KeyExt = "", KeyType = null });
                dataModel.投标扩展信息表.Add(new TBExInfo { Key = "MachineKey", Value = dataModel.MachineKey, KeyExt = "", KeyType = null });

                //调用中间格式WORD模块，执行XSLT转换
                GIssuance.Xml.RunCompile(TempEnvservICE("标书生成\\模板\\ZGYS_TB.xml"), TempEnvservICE("标书\\投标文件\\ZGYS_TB.xml"), dataModel);

                //保存预算编制人员的信息
                if (ServiceManager.Region.专业标识 == "江苏泰州.建设工程.泰州市建设工程施工有清单无范本通用模板" || ServiceManager.Region.专业标识 == "江苏泰州.建设工程.泰州市建设工程施工有清单无范本通用模板（智能辅助评标）")
                {
                    // For the two listed 专业标识 values, the budget staff table is exported as
                    // ExtInfo\Budgeteer.json inside the package folder.
                    var jsonFolder = Path.Combine(TempEnvservICE("标书"), "投标文件", "ExtInfo");
                    GFileHelper.DirectoryCreate(jsonFolder);
                    string jsonFile = Path.Combine(jsonFolder, "Budgeteer.json");
                    var list = new ObservableCollection<RYInfo>();
                    // tableUrl names the table whose cells are read. It stays empty for any other
                    // 专业标识, and the checks below then skip it.
                    string tableUrl = "";
                    if (ServiceManager.Region.专业标识 == "江苏泰州.建设工程.泰州市建设工程施工有清单无范本通用模板")
                        tableUrl = "泰州市建设工程施工有清单无范本通用模板_1.10.03预算编制人员组成表";
                    if (ServiceManager.Region.专业标识 == "江苏泰州.建设工程.泰州市建设工程施工有清单无范本通用模板（智能辅助评标）")
                        tableUrl = "泰州市建设工程施工有清单无范本通用模板（智能辅助评标）_1.10.03预算编制人员组成表";

                    // The fixed first row is read only when its Textarea1 key exists.
                    if (!string.IsNullOrEmpty(tableUrl) && DataModel.Current.ContainsKey(tableUrl + ".1.1.Textarea1"))
                    {
                        list.Add(new RYInfo()
                        {
                            Name = DataModel.Current.ReadValue(tableUrl + ".1.1.Textarea1"),
                            IDCode = DataModel.Current.ReadValue(tableUrl + ".1.1.Textarea2"),
                            Tel = DataModel.Current.ReadValue(tableUrl + ".1.1.Textarea21")
                        });
                    }
                    // newRowId lists the added rows, comma-separated. For an id row3_1, the text
                    // before the last '_' gives row3, which is read as tableUrl.1.1.row3.Textarea1
                    // and so on. Every id must contain '_', as Substring would otherwise get a
                    // negative length.
                    string newrows = DataModel.Current.ReadValue(tableUrl + ".newRowId");
                    if (!string.IsNullOrEmpty(tableUrl) && !string.IsNullOrEmpty(newrows))
                    {
                        List<string> Ids = newrows.Split(',').ToList<string>();
                        foreach (string id in Ids)
                        {
                            string id1 = id.Substring(0, id.LastIndexOf('_'));
                            list.Add(new RYInfo()
                            {
                                Name = DataModel.Current.ReadValue(tableUrl + ".1.1." + id1 + ".Textarea1"),
                                IDCode = DataModel.Current.ReadValue(tableUrl + ".1.1." + id1 + ".Textarea2"),
                                Tel = DataModel.Current.ReadValue(tableUrl + ".1.1." + id1 + ".Textarea21")
                            });
                        }
                    }
                    // Written even when no row was found, as an empty JSON array.
                    GFileHelper.FileWrite(jsonFile, JsonHelper.SerializeObject(list));
                }

                // The size is rounded up, so a 1.2 MB file is recorded as 2MB. The limit is 500 ×
                // 1024 × 1024 = 524,288,000 bytes and is checked after the size is recorded, so
                // the log shows it.
                this.UnEncryptFileSize = string.Format("{0}MB", Math.Ceiling(new System.IO.FileInfo(TempEnvservICE("标书\\投标文件\\ZGYS_TB.xml")).Length / 1024d / 1024d));
                if (new System.IO.FileInfo(TempEnvservICE("标书\\投标文件\\ZGYS_TB.xml")).Length > 500 * 1024 * 1024)
                {
                    throw new Exception("投标文件大小不能超过500M！");
                }
                pbar.SetPercent(65, "落地输出文件");
                // Delivered as BuildFileName（不加密） with the region's unencrypted extension.
                GFileHelper.FileCopy(TempEnvservICE("标书\\投标文件\\ZGYS_TB.xml"), Path.Combine(OutPath, string.Format("{0}（不加密）{1}", DataModel.Current.BuildFileName, ServiceManager.Region.扩展名.未加密投标文件)));
                pbar.SetPercent(99, "生成成功");

                // The last generation time and location are recorded only after delivery.
                DataModel.Current.最后一次生成时间 = System.DateTime.Now;
                DataModel.Current.最后一次标书位置 = System.IO.Path.Combine(OutPath, string.Format("{0}（不加密）{1}", DataModel.Current.BuildFileName, ServiceManager.Region.扩展名.未加密投标文件));

                //投标文件生成完成 同步扣费
                var PromptInfo = BraletorPayHelper.AddUserPointsToPlatform();
                GMessageHelper.ShowSuccessInfo("标书生成成功！", PromptInfo);
                Process.Start(OutPath);
            }
            else
            {
                // Full encrypted single-envelope build.
                pbar.SetPercent(20, "正在组织文件");

                //获取标书中编制文件的所有分支节点
                foreach (DocumentNode document in StructureModel<GModel>.Current.编制文件)
                {

                    // Same copy rules as the prequalification branch.
                    if (document.OutFile == null)
                    {
                        continue;//空文件返回
                    }
                    else if (document.FileSegment is 技术标节点)
                    {
                        var techDocument = document.FileSegment as 技术标节点;
                        if (GFileHelper.IsDocName(techDocument.UserSourceFilePath()) || GFileHelper.IsDocxName(techDocument.UserSourceFilePath())) GFileHelper.FileCopy(techDocument.UserSourceFilePath(), TempEnvservICE(string.Format("标书\\投标文件\\TechDoc\\{0}{1}", document.OutFile.DocumentID.Replace(document.Catalog, ""), Path.GetExtension(techDocument.UserSourceFilePath()))));
                        GFileHelper.FileCopy(document.OutFile.OutFilePath(), TempEnvservICE(string.Format("标书\\投标文件\\BiaoShu\\{0}{1}", document.OutFile.DocumentID.Replace(document.Catalog, ""), Path.GetExtension(document.OutFile.OutFilePath()))));
                    }
                    else if (document.FileSegment is 其他材料节点)
                    {
                        var techDocument = document.FileSegment as 其他材料节点;
                        GFileHelper.FileCopy(document.OutFile.OutFilePath(), TempEnvservICE(string.Format("标书\\投标文件\\BiaoShu\\{0}{1}", document.Title, Path.GetExtension(document.OutFile.OutFilePath()))));
                    }
                    else
                        GFileHelper.FileCopy(document.OutFile.OutFilePath(), TempEnvservICE(string.Format("标书\\投标文件\\BiaoShu\\{0}{1}", document.Title, Path.GetExtension(document.OutFile.OutFilePath()))));
                }

                pbar.SetPercent(30, "正在组织清单");
                foreach (DocumentNode document in StructureModel<GModel>.Current.编制清单)
                {
                    // Each list node's source file is copied to JingJibiao\Echo.xml; with several
                    // list nodes, the last one copied wins.
                    if (document.FileSegment is 清单节点)
                    {
                        var inventoryDocument = document.FileSegment as 清单节点;
                        GFileHelper.FileCopy(inventoryDocument.UserSourceFilePath(), TempEnvservICE("标书\\投标文件\\JingJibiao\\Echo.xml"));
                    }

                    // List outputs go to BiaoShu, named by Title.
                    if (document.OutFile != null)
                        GFileHelper.FileCopy(document.OutFile.OutFilePath(), TempEnvservICE(string.Format("标书\\投标文件\\BiaoShu\\{0}{1}", document.Title, Path.GetExtension(document.OutFile.OutFilePath()))));
                }

                pbar.SetPercent(35, "正在组织数据");

                DataInterfaceModel dataModel = new DataInterfaceModel();

                dataModel.CheckNo_TBXML = GIssuance.SecurityService<ISecurityExtensionForEpoint>().GetCheckNo("SOFTWARE_ID_PLACEHOLDER", dataModel.JiaoYanNumber);
                dataModel.开标一览表.Clear();

                foreach (G8Item item in StructureModel<GModel>.Current.开标信息)
                {
                    dataModel.开标一览表.Add(new TBInfo
                    {
                        Name = item.Tags.TagValue("MC"),
                        Value = DataModel.Current[item.Name],
                        Unit = item.Tags.TagValue("DW"),
                        AttributeBeiZhu = item.Tags.TagValue("AttributeBeiZhu")
                    });
                }
                // In the 建设工程 industry a deposit-form row is appended, unless 开标信息 already
                // produced a row with that name.
                if (ServiceManager.Region.行业.名称 == "建设工程")
                {
                    var Count = dataModel.开标一览表.Where(p => p.Name == "投标保证金递交形式").Count();
                    if (Count <= 0)
                    {
                        dataModel.开标一览表.Add(new TBInfo
                        {
                            Name = "投标保证金递交形式",
                            Value = DataModel.Current.保证金类型,
                            Unit = "",
                            AttributeBeiZhu = "Tbbzjdjxs"
                        });
                    }
                }

                int i = 1;
                dataModel.投标文件列表.Clear();

                //非评标办法要求的节点不需要导出
                string SoftPublicKey = GIssuance.Security.签名公钥;
                // File nodes and list nodes that have an output are walked together in catalog
                // order; Union drops a node that appears in both.
                foreach (DocumentNode document in StructureModel<GModel>.Current.编制文件.Union(StructureModel<GModel>.Current.编制清单.Where(p => p.OutFile != null)).SortByCatalog())
                {
                    if (StructureModel<GModel>.Current.编制文件.FindAllParents<DocumentNode>(document).Contains(pn => pn.OutFile != null)) continue;

                    dataModel.投标文件列表.Add(new TBFile() { Xh = i, FileName = document.Title, TBFileLx = document.Tags.TagValue("FileLx"), FileType = "1", FileSignature = "", PbSignatureKey = "", TenderName = "", BinFile = "", Ehash = "", FileCatalog = document.Catalog });

                    if (document.FileSegment is 技术标节点)
                    {
                        dataModel.投标文件列表.Add(new TBFile() { Xh = i, FileName = document.Title, TBFileLx = document.Tags.TagValue("FileLx"), FileType = "1", FileSignature = "", PbSignatureKey = "", TenderName = "", BinFile = "", Ehash = "", FileCatalog = document.Catalog + ".1" });
                        dataModel.投标文件列表.Last().FileName = document.OutFile.DocumentID.Replace(document.Catalog, "");
                        dataModel.投标文件列表.Last().PbSignatureKey = SoftPublicKey;
                        dataModel.投标文件列表.Last().SignatureType = document.OutFile.IsNeedSignature ? "38" : "";
                        dataModel.投标文件列表.Last().Ehash = document.OutFile.HasOutFile ? GetFileHash(document.OutFile.OutFilePath()) : "";
                        dataModel.投标文件列表.Last().TenderName = string.Format("{0}{1}", document.OutFile.DocumentID.Replace(document.Catalog, ""), Path.GetExtension(document.OutFile.OutFilePath()));

                        // TechPageCount feeds the 技术标总页数 extension entry below.
                        dataModel.TechPageCount = dataModel.TechPageCount + PDFHelper.GetPageNumbers(document.OutFile.OutFilePath());
                    }
                    else if (document.FileSegment is 其他材料节点 && document.OutFile != null)
                    {
                        dataModel.投标文件列表.Add(new TBFile() { Xh = i, FileName = document.Title, TBFileLx = document.Tags.TagValue("FileLx"), FileType = "1", FileSignature = "", PbSignatureKey = "", TenderName = "", BinFile = "", Ehash = "", FileCatalog = document.Catalog + ".1" });
                        dataModel.投标文件列表.Last().FileName = document.Title;
                        dataModel.投标文件列表.Last().PbSignatureKey = SoftPublicKey;
                        dataModel.投标文件列表.Last().SignatureType = document.OutFile.IsNeedSignature ? "38" : "";
                        dataModel.投标文件列表.Last().Ehash = document.OutFile.HasOutFile ? GetFileHash(document.OutFile.OutFilePath()) : "";
                        dataModel.投标文件列表.Last().TenderName = string.Format("{0}{1}", document.Title, Path.GetExtension(document.OutFile.OutFilePath()));
                    }
                    else if (document.OutFile != null)
                    {
                        dataModel.投标文件列表.Last().PbSignatureKey = SoftPublicKey;
                        dataModel.投标文件列表.Last().SignatureType = document.OutFile.IsNeedSignature ? "38" : "";
                        dataModel.投标文件列表.Last().Ehash = document.OutFile.HasOutFile ? GetFileHash(document.OutFile.OutFilePath()) : "";
                        dataModel.投标文件列表.Last().TenderName = string.Format("{0}{1}", document.Title, Path.GetExtension(document.OutFile.OutFilePath()));
                    }
                    i++;
                }

                dataModel.投标扩展信息表.Clear();

                foreach (G8Item item in StructureModel<GModel>.Current.招标扩展信息)
                {
                    dataModel.投标扩展信息表.Add(new TBExInfo
                    {
                        Key = item.Tags.TagValue("BookMarkName"),
                        Value = item.Tags.TagValue("MarkValue"),
                        KeyExt = "",
                        KeyType = null
                    });
                }

                // Added after the loop, so it holds the final page total.
                dataModel.投标扩展信息表.Add(new TBExInfo { Key = "技术标总页数", Value = string.Format("{0}", dataModel.TechPageCount), KeyExt = "", KeyType = null });
                dataModel.投标扩展信息表.Add(new TBExInfo { Key = "MachineKey", Value = dataModel.MachineKey, KeyExt = "", KeyType = null });

                dataModel.投标扩展信息表.Add(new TBExInfo { Key = "TBFileGuid", Value = dataModel.UseZBFileGuid, KeyExt = "", KeyType = null });
                dataModel.投标扩展信息表.Add(new TBExInfo { Key = "SoftVersion", Value = dataModel.SoftVersion, KeyExt = "", KeyType = null });

                // TB.xml is compiled into the package folder before zipping, so it travels inside
                // the zip.
                GIssuance.Xml.RunCompile(TempEnvservICE("标书生成\\模板\\TB.xml"), TempEnvservICE("标书\\投标文件\\TB.xml"), dataModel);
                //保存预算编制人员的信息
                if (ServiceManager.Region.专业标识 == "江苏泰州.建设工程.泰州市建设工程施工有清单无范本通用模板" || ServiceManager.Region.专业标识 == "江苏泰州.建设工程.泰州市建设工程施工有清单无范本通用模板（智能辅助评标）")
                {
                    var jsonFolder = Path.Combine(TempEnvservICE("标书"), "投标文件", "ExtInfo");
                    GFileHelper.DirectoryCreate(jsonFolder);
                    string jsonFile = Path.Combine(jsonFolder, "Budgeteer.json");
                    var list = new ObservableCollection<RYInfo>();
                    string tableUrl = "";
                    if (ServiceManager.Region.专业标识 == "江苏泰州.建设工程.泰州市建设工程施工有清单无范本通用模板")
                        tableUrl = "泰州市建设工程施工有清单无范本通用模板_1.10.03预算编制人员组成表";
                    if (ServiceManager.Region.专业标识 == "江苏泰州.建设工程.泰州市建设工程施工有清单无范本通用模板（智能辅助评标）")
                        tableUrl = "泰州市建设工程施工有清单无范本通用模板（智能辅助评标）_1.10.03预算编制人员组成表";

                    if (!string.IsNullOrEmpty(tableUrl) && DataModel.Current.ContainsKey(tableUrl + ".1.1.Textarea1"))
                    {
                        list.Add(new RYInfo()
                        {
                            Name = DataModel.Current.ReadValue(tableUrl + ".1.1.Textarea1"),
                            IDCode = DataModel.Current.ReadValue(tableUrl + ".1.1.Textarea2"),
                            Tel = DataModel.Current.ReadValue(tableUrl + ".1.1.Textarea21")
                        });
                    }
                    string newrows = DataModel.Current.ReadValue(tableUrl + ".newRowId");
                    if (!string.IsNullOrEmpty(tableUrl) && !string.IsNullOrEmpty(newrows))
                    {
                        List<string> Ids = newrows.Split(',').ToList<string>();
                        foreach (string id in Ids)
                        {
                            string id1 = id.Substring(0, id.LastIndexOf('_'));
                            list.Add(new RYInfo()
                            {
                                Name = DataModel.Current.ReadValue(tableUrl + ".1.1." + id1 + ".Textarea1"),
                                IDCode = DataModel.Current.ReadValue(tableUrl + ".1.1." + id1 + ".Textarea2"),
                                Tel = DataModel.Current.ReadValue(tableUrl + ".1.1." + id1 + ".Textarea21")
                            });
                        }
                    }
                    GFileHelper.FileWrite(jsonFile, JsonHelper.SerializeObject(list));
                }

                pbar.SetPercent(40, "正在打包文件");
                //将文件夹压缩为zip文件
                GIssuance.Zip.ZipFolder(TempEnvservICE("标书\\投标文件"), TempEnvservICE("标书\\投标文件.zip"));

                // The size and the 500 MB limit apply to the zip, because that is the file that
                // gets signed and encrypted.
                this.UnEncryptFileSize = string.Format("{0}MB", Math.Ceiling(new System.IO.FileInfo(TempEnvservICE("标书\\投标文件.zip")).Length / 1024d / 1024d));
                if (new System.IO.FileInfo(TempEnvservICE("标书\\投标文件.zip")).Length > 500 * 1024 * 1024)
                {
                    throw new Exception("投标文件大小不能超过500M！");
                }

                pbar.SetPercent(45, "正在加密文件");
                //对投标文件进行数字证书加密
                dataModel.TBFileDigitalSignal = GIssuance.SecurityService<ISecurityExtensionForEpoint>().SignFile_OnlyJS(TempEnvservICE("标书\\投标文件.zip"));
                string Enc = "";
                string Hash = "";
                string encKey = GIssuance.SecurityService<ISecurityExtensionForEpoint>().EncryptFile_OnlyJS_WithOutZBPK(TempEnvservICE("标书\\投标文件.zip"), out Enc, out Hash);
                // FileGLGuid takes the JiaoYanNumber.
                dataModel.FileGLGuid = dataModel.JiaoYanNumber;
                // Placeholder text, 20 characters long, that the template writes where the
                // encrypted content must go; it is replaced by streaming below.
                dataModel.Cryptograph = "__XX_Cryptograph_XX_";

                // Ehash is a SHA-1 over the encrypted file. For files under 50 MB it is recomputed
                // from the whole text with the model's own hash, and any mismatch stops the build.
                dataModel.Ehash = SecurityHelper.SHA1FileHash(Enc);
                //以下代码用于发现性能问题
                if (new FileInfo(Enc).Length < 50 * 1024 * 1024)
                {
                    string EhashTemp = dataModel.GetSha1Hash(File.ReadAllText(Enc));
                    if (dataModel.Ehash != EhashTemp) throw new Exception("标书文件计算Ehash验证不一致，请联系运维人员。");
                }

                dataModel.DigitalEnvelope = encKey;

                // OrgHash joins the service hash and the uppercase hex SHA-1 of the plain zip with
                // ★★★.
                dataModel.OrgHash = Hash + "★★★" + getSHA1FromFile(TempEnvservICE("标书\\投标文件.zip"));
                // TBFileInfo.xml is compiled with the placeholder standing where the encrypted
                // content goes.
                GIssuance.Xml.RunCompile(TempEnvservICE("标书生成\\模板\\TBFileInfo.xml"), TempEnvservICE("标书\\TBFileInfo.xml"), dataModel);

                //将加密内容写入占位符所在位置

                var EnvPath = TempEnvservICE("标书\\TBFileInfo.xml");
                var EnvPath2 = EnvPath;

                // The compiled XML is read whole into memory, deleted and rebuilt. First comes the
                // text before the placeholder, then the encrypted file copied in chunks of
                // 10,485,760 characters, then the text after the 20-character placeholder. Without
                // the placeholder, the compiled file is kept unchanged.
                var X = File.ReadAllText(EnvPath);
                if (X.Contains("__XX_Cryptograph_XX_"))
                {

                    GFileHelper.FileDelete(EnvPath2);

                    int startIndex = X.IndexOf("__XX_Cryptograph_XX_");
                    File.AppendAllText(EnvPath2, X.Remove(startIndex));
                    using (var s = File.OpenText(Enc))
                    {
                        bool done = false;
                        char[] values = new char[10485760];
                        while (!done)
                        {
                            var count = s.Read(values, 0, values.Length);
                            File.AppendAllText(EnvPath2, new string(values, 0, count));
                            // Looping until Peek reports end of stream appends the whole encrypted
                            // text, whatever the chunk boundaries.
                            done = s.Peek() == -1;
                        }
                    }
                    File.AppendAllText(EnvPath2, X.Substring(startIndex + 20));
                }

                pbar.SetPercent(60, "正在验证文件");

                #region 拆解和合并标签数据并校验

                //改用截断复制方式拆解和合并标签数据并校验
                try
                {
                    //采用截断赋值方式拆解和合并标签数据并校验
                    try
                    {
                        // First method: stale split files are deleted, since every write below
                        // appends.
                        GFileHelper.FileDelete(TempEnvservICE("标书\\DecryptTBFileInfo.xml"));
                        GFileHelper.FileDelete(TempEnvservICE("标书\\Decrypt.zip.base64Enc"));

                        //获取总长度和tag中<Cryptograph> 截取、Cryptograph> tag截取和</Cryptograph> 截取
                        int count = 0;
                        // After the scan, index1 is the offset just past <Cryptograph> and index2
                        // is the offset of the '<' of </Cryptograph>, both counted in characters
                        // from the start; count is the total length.
                        int index1 = -1;
                        int index2 = -1;
                        using (var s = File.OpenText(TempEnvservICE("标书\\TBFileInfo.xml")))
                        {
                            while (s.Peek() != -1)
                            {
                                count++;
                                // On each '<' the next 12 characters are read into values. A
                                // further '<' restarts the window, so it always holds the 12
                                // characters after the latest '<'.
                                if (s.Read() == '<')
                                {
                                    //向后读12个
                                    char[] values = new char[12];
                                    int index = 0;
                                    while (index < values.Length)
                                    {
                                        if (s.Peek() == -1) break;
                                        values[index] = (char)s.Read();
                                        count++;
                                        index = values[index] == '<' ? 0 : index + 1;
                                    }
                                    //从 向后读12个字符为<Cryptograph> 则开始截取位置是当成索引加一
                                    if (new string(values, 0, values.Length) == "Cryptograph>") index1 = count;
                                    //从 向后读12个字符为</Cryptograph> 则开始截取结束位置是当前索引减去13
                                    if (new string(values, 0, values.Length) == "/Cryptograph") index2 = count - 13;
                                }
                            }
                        }
                        // Worked example: with <Cryptograph> starting at offset 100, the window
                        // completes at count 113, so index1 = 113. With </Cryptograph> starting at
                        // 500, the window /Cryptograph ends at count 513, so index2 = 513 − 13 =
                        // 500. If either tag is missing, this throws and hands over to the second
                        // method.
                        if (!(count > 0 && index1 > -1 && index2 > -1)) throw new Exception("验证文件拆分失败，请尝试重新生成。");

                        //首先输出<Cryptograph> tag截取范围内容之前的所有数据，即Xml内容
                        //再次输出从Cryptograph中截取内容，直接输出到拆解环节的base64文件中，不落地
                        //最后输出</Cryptograph> tag截取范围内容之后的所有数据，追加输出到拆解环节的xml文件中
                        using (var s = File.OpenText(TempEnvservICE("标书\\TBFileInfo.xml")))
                        {
                            //输出Cryptograph标签前的内容
                            char[] values = new char[index1];
                            // Second pass over the same file: the first index1 characters, up to
                            // and including the opening tag, go to DecryptTBFileInfo.xml.
                            s.Read(values, 0, values.Length);
                            File.AppendAllText(TempEnvservICE("标书\\DecryptTBFileInfo.xml"), new string(values, 0, values.Length));
                            //分批次截取Cryptograph标签内容
                            var ii = index1;
                            // The content between the tags goes to Decrypt.zip.base64Enc in slices
                            // of at most 5,000,000 characters; for index1 113 and index2 500 that
                            // is one slice of 387.
                            while (ii < index2)
                            {
                                int num = ii + 5000000 <= index2 ? 5000000 : (index2 - ii);
                                values = new char[num];
                                ii += s.Read(values, 0, values.Length);
                                File.AppendAllText(TempEnvservICE("标书\\Decrypt.zip.base64Enc"), new string(values, 0, values.Length));
                            }
                            //输出Cryptograph 标签后的内容
                            values = new char[count - index2];
                            // The remaining count − index2 characters, from the closing tag to the
                            // end, complete the XML file.
                            s.Read(values, 0, values.Length);
                            File.AppendAllText(TempEnvservICE("标书\\DecryptTBFileInfo.xml"), new string(values, 0, values.Length));
                        }

                        //使用xml文档结构校验工具对拆解结果进行简单校验
                        XmlDocument verifyFile = new XmlDocument();
                        // Loading checks that the reassembled XML is well formed; a failure falls
                        // back to the second method.
                        verifyFile.Load(TempEnvservICE("标书\\DecryptTBFileInfo.xml"));
                    }
                    catch (Exception ex)
                    {
                        // Second method: the partial outputs of the first method are deleted and
                        // the file is split again, block by block.
                        ServiceManager.LogError("拆分方法一异常", ex);
                        GFileHelper.FileDelete(TempEnvservICE("标书\\DecryptTBFileInfo.xml"));
                        GFileHelper.FileDelete(TempEnvservICE("标书\\Decrypt.zip.base64Enc"));

                        using (var s = File.OpenText(TempEnvservICE("标书\\TBFileInfo.xml")))
                        {
                            bool done = false;
                            bool isDecFile = false;
                            string str;
                            // Blocks are 5,242,880 characters, with 200 spare slots so a block can
                            // be extended until it no longer ends inside a tag. Needing more than
                            // 200 extra characters throws.
                            int peekNumber = 5242880;
                            char[] values = new char[peekNumber + 200];
                            do
                            {
                                int count = s.Read(values, 0, peekNumber);
                                str = new string(values, 0, count);
                                // While the last '<' comes after the last '>', the block stops
                                // mid-tag, so one more character is read; this keeps each tag
                                // whole within one block.
                                while (str.LastIndexOf("<") > str.LastIndexOf(">"))
                                {
                                    s.Read(values, count, 1);
                                    count++;
                                    str = new string(values, 0, count);
                                    if (count >= values.Length) throw new Exception("查找超过了预置字符集长度，请联系运维人员。");
                                }

                                // Routing for a block with both tags: text up to and including
                                // <Cryptograph>, and text from </Cryptograph> on, go to the XML
                                // file; the text between goes to the Base64 file. start + 13 skips
                                // the 13 characters of <Cryptograph>.
                                if (str.Contains("<Cryptograph>") && str.Contains("</Cryptograph>"))
                                {
                                    int start = str.IndexOf("<Cryptograph>");
                                    int end = str.IndexOf("</Cryptograph>");
                                    File.AppendAllText(TempEnvservICE("标书\\DecryptTBFileInfo.xml"), str.Remove(start + 13));
                                    File.AppendAllText(TempEnvservICE("标书\\DecryptTBFileInfo.xml"), str.Substring(end));
                                    File.AppendAllText(TempEnvservICE("标书\\Decrypt.zip.base64Enc"), str.Substring(start + 13, end - start - 13));
                                }
                                else if (str.Contains("<Cryptograph>"))
                                {
                                    // Block holding only the opening tag: the rest of the block
                                    // already belongs to the encrypted content.
                                    int start = str.IndexOf("<Cryptograph>");
                                    File.AppendAllText(TempEnvservICE("标书\\DecryptTBFileInfo.xml"), str.Remove(start + 13));
                                    File.AppendAllText(TempEnvservICE("标书\\Decrypt.zip.base64Enc"), str.Substring(start + 13));
                                }
                                else if (str.Contains("</Cryptograph>"))
                                {
                                    // Block holding only the closing tag: from here on, blocks
                                    // without a tag go to the XML file.
                                    isDecFile = true;
                                    int end = str.IndexOf("</Cryptograph>");
                                    File.AppendAllText(TempEnvservICE("标书\\Decrypt.zip.base64Enc"), str.Remove(end));
                                    File.AppendAllText(TempEnvservICE("标书\\DecryptTBFileInfo.xml"), str.Substring(end));
                                }
                                else if (!isDecFile)
                                {
                                    // Blocks with no tag go to the Base64 file until the closing
                                    // tag has been seen.
                                    File.AppendAllText(TempEnvservICE("标书\\Decrypt.zip.base64Enc"), str);
                                }
                                else
                                {
                                    File.AppendAllText(TempEnvservICE("标书\\DecryptTBFileInfo.xml"), str);
                                }
                                done = s.Peek() == -1;
                            } while (!done);
                        }
                    }

                    #region 验证解密过程

                    //再次使用Xml工具对拆分后的文件进行Load
                    //若Load成功则继续后续解密验证工作
                    //若Load不成功则将不继续下面的步骤
                    XmlDocument verifyFile2 = new XmlDocument();
                    // The split XML is loaded again to read DigitalEnvelope and OrgHash; a parse
                    // failure here goes to the outer handler.
                    verifyFile2.Load(TempEnvservICE("标书\\DecryptTBFileInfo.xml"));

                    XmlNode EnvelopeNode = verifyFile2.SelectSingleNode("//DigitalEnvelope");
                    string dEnvelope = EnvelopeNode?.InnerText;
                    XmlNode OrgHashNode = verifyFile2.SelectSingleNode("//OrgHash");
                    string orgHash = OrgHashNode?.InnerText?.Split('★')[0];
                    // The split-out content is decrypted with the envelope into Decrypt.zip; this
                    // round trip checks that the delivered file can be opened again.
                    GIssuance.SecurityService<ISecurityExtensionForEpoint>().DecryptAndValidateFile_OnlyJS_WithOutZBPK(TempEnvservICE("标书\\Decrypt.zip.base64Enc"), TempEnvservICE("标书\\Decrypt.zip"), dEnvelope);

                    // Unzipped under CombineUnZipDir, which creates a GUID folder in the temp
                    // directory if TempUnZipPath is empty and otherwise reuses the current root.
                    GIssuance.Zip.UnZip(TempEnvservICE("标书\\Decrypt.zip"), CombineUnZipDir("标书\\Decrypt"));
                    // The package must contain TB.xml, and its XiangMuInfo root must hold at least
                    // one BiaoShu/TBFiles node.
                    if (!GIssuance.File.IsExists(CombineUnZipDir("标书\\Decrypt\\TB.xml"))) throw new Exception("验证不通过[缺失 TB.xml]");

                    XmlDocument document = new XmlDocument();

                    document.Load(CombineUnZipDir("标书\\Decrypt\\TB.xml"));

                    XmlNodeList xmlNodeList = document.SelectNodes("XiangMuInfo/BiaoShu/TBFiles");

                    if (xmlNodeList == null || xmlNodeList.Count == 0)
                        throw new Exception("标书文件里投标文件目录缺失,请重新生成标书！");
                    #endregion 验证解密过程
                }
                catch
                {
                    //验证失败时删除临时文件夹，以免下次再次使用文件夹中内容
                    GFileHelper.DirectoryDelete(TempEnvservICE("标书"));
                    // On any verification failure the whole 标书 folder is removed so the next run
                    // starts clean; the exception then reaches Execute.
                    throw;
                }
                #endregion 拆解和合并标签数据并校验

                pbar.SetPercent(65, "落地输出文件");

                // The encrypted TBFileInfo.xml is delivered as BuildFileName（加密） with the bid
                // extension, and the plain zip as BuildFileName（不加密）. The encrypted file is the
                // one recorded as the latest location.
                GFileHelper.FileCopy(TempEnvservICE("标书\\TBFileInfo.xml"), Path.Combine(OutPath, string.Format("{0}（加密）{1}", DataModel.Current.BuildFileName, ServiceManager.Region.扩展名.投标文件)));
                GFileHelper.FileCopy(TempEnvservICE("标书\\投标文件.zip"), Path.Combine(OutPath, string.Format("{0}（不加密）{1}", DataModel.Current.BuildFileName, ServiceManager.Region.扩展名.未加密投标文件)));
                pbar.SetPercent(99, "生成成功");

                DataModel.Current.最后一次生成时间 = System.DateTime.Now;
                DataModel.Current.最后一次标书位置 = System.IO.Path.Combine(OutPath, string.Format("{0}（加密）{1}", DataModel.Current.BuildFileName, ServiceManager.Region.扩展名.投标文件));

                //投标文件生成完成 同步扣费
                var PromptInfo = BraletorPayHelper.AddUserPointsToPlatform();
                GMessageHelper.ShowSuccessInfo("标书生成成功！", PromptInfo, "(注意：开标时请携带加密文件时使用的CA锁！)");
                Process.Start(OutPath);
            }
        }

        /// <summary>
        /// Two-envelope build. Envelope one takes file nodes whose catalog starts with '1';
        /// envelope two takes those starting with '2' or '3', plus list nodes. Each envelope is
        /// compiled, zipped, signed and encrypted on its own. Both encrypted files are then
        /// decrypted and unzipped as a check, joined with the *_@_# separator and spliced into a
        /// single TBFileInfo.xml. Catalogs are compared as text, so a catalog such as 10.1 also
        /// counts as envelope one.
        /// </summary>
        private void IssuanceBidForTwoEnvelope_EncryptByTB(string OutPath)
        {
            #region 删除重复数据
            // Only the envelope-one folder is cleared here; 商务标 is cleared before envelope two is
            // built.
            GFileHelper.DirectoryDelete(TempEnvservICE("标书\\技术标"));

            #endregion 删除重复数据

            pbar.SetPercent(20, "正在组织第一信封文件");

            //文件导出
            foreach (DocumentNode document in StructureModel<GModel>.Current.编制文件.Where(p => p.Catalog.StartsWith("1")))
            {
                if (document.OutFile == null)
                {
                    continue;//空文件返回
                }
                else if (document.FileSegment is 技术标节点)
                {
                    var techDocument = document.FileSegment as 技术标节点;
                    if (GFileHelper.IsDocName(techDocument.UserSourceFilePath()) || GFileHelper.IsDocxName(techDocument.UserSourceFilePath())) GFileHelper.FileCopy(techDocument.UserSourceFilePath(), TempEnvservICE(string.Format("标书\\技术标\\TechDoc\\{0}{1}", document.OutFile.DocumentID.Replace(document.Catalog, ""), Path.GetExtension(techDocument.UserSourceFilePath()))));
                    GFileHelper.FileCopy(document.OutFile.OutFilePath(), TempEnvservICE(string.Format("标书\\技术标\\BiaoShu\\{0}{1}", document.OutFile.DocumentID.Replace(document.Catalog, ""), Path.GetExtension(document.OutFile.OutFilePath()))));
                }
                else if (document.FileSegment is 其他材料节点)
                {
                    var techDocument = document.FileSegment as 其他材料节点;
                    GFileHelper.FileCopy(document.OutFile.OutFilePath(), TempEnvservICE(string.Format("标书\\技术标\\BiaoShu\\{0}{1}", document.Title, Path.GetExtension(document.OutFile.OutFilePath()))));
                }
                else
                    GFileHelper.FileCopy(document.OutFile.OutFilePath(), TempEnvservICE(string.Format("标书\\技术标\\BiaoShu\\{0}{1}", document.Title, Path.GetExtension(document.OutFile.OutFilePath()))));
            }

            pbar.SetPercent(35, "正在组织第一信封数据");

            DataInterfaceModel dataModel = new DataInterfaceModel();

            dataModel.开标一览表.Clear();
            // For this 专业标识, envelope one's summary has a single 投标单位 row; otherwise the stage-1
            // 开标信息 items are used.
            if (ServiceManager.Region.专业标识 == "江苏无锡.建设工程.通用类评定分离无范本（两阶段）")//添加投标单位
            {
                dataModel.开标一览表.Add(new TBInfo
                {
                    Name = "投标单位",
                    Value = DataModel.Current.投标人,
                    Unit = "",
                    AttributeBeiZhu = ""
                });
            }
            else
            {
                foreach (G8Item item in StructureModel<GModel>.Current.开标信息.Where(p => p.Stage.Equals(1)))
                {
                    dataModel.开标一览表.Add(new TBInfo
                    {
                        Name = item.Tags.TagValue("MC"),
                        Value = DataModel.Current[item.Name],
                        Unit = item.Tags.TagValue("DW"),
                        AttributeBeiZhu = item.Tags.TagValue("AttributeBeiZhu")
                    });
                }
            }

            int i = 1;
            dataModel.投标文件列表.Clear();

            //非评标办法要求的节点不需要导出
            string SoftPublicKey = GIssuance.Security.签名公钥;

            // Same row rules as the single-envelope build, limited to envelope one's nodes.
            foreach (DocumentNode document in StructureModel<GModel>.Current.编制文件.Where(p => p.Catalog.StartsWith("1")).SortByCatalog())
            {
                if (StructureModel<GModel>.Current.编制文件.FindAllParents<DocumentNode>(document).Contains(pn => pn.OutFile != null)) continue;

                dataModel.投标文件列表.Add(new TBFile() { Xh = i, FileName = document.Title, TBFileLx = document.Tags.TagValue("FileLx"), FileType = "1", FileSignature = "", PbSignatureKey = "", TenderName = "", BinFile = "", Ehash = "", FileCatalog = document.Catalog });

                if (document.FileSegment is 技术标节点)
                {
                    dataModel.投标文件列表.Add(new TBFile() { Xh = i, FileName = document.Title, TBFileLx = document.Tags.TagValue("FileLx"), FileType = "1", FileSignature = "", PbSignatureKey = "", TenderName = "", BinFile = "", Ehash = "", FileCatalog = document.Catalog + ".1" });
                    dataModel.投标文件列表.Last().FileName = document.OutFile.DocumentID.Replace(document.Catalog, "");
                    dataModel.投标文件列表.Last().PbSignatureKey = SoftPublicKey;
                    dataModel.投标文件列表.Last().SignatureType = document.OutFile.IsNeedSignature ? "38" : "";
                    dataModel.投标文件列表.Last().Ehash = document.OutFile.HasOutFile ? GetFileHash(document.OutFile.OutFilePath()) : "";
                    dataModel.投标文件列表.Last().TenderName = string.Format("{0}{1}", document.OutFile.DocumentID.Replace(document.Catalog, ""), Path.GetExtension(document.OutFile.OutFilePath()));

                    dataModel.TechPageCount = dataModel.TechPageCount + PDFHelper.GetPageNumbers(document.OutFile.OutFilePath());
                }
                else if (document.FileSegment is 其他材料节点 && document.OutFile != null)
                {
                    dataModel.投标文件列表.Add(new TBFile() { Xh = i, FileName = document.Title, TBFileLx = document.Tags.TagValue("FileLx"), FileType = "1", FileSignature = "", PbSignatureKey = "", TenderName = "", BinFile = "", Ehash = "", FileCatalog = document.Catalog + ".1" });
                    dataModel.投标文件列表.Last().FileName = document.Title;
                    dataModel.投标文件列表.Last().PbSignatureKey = SoftPublicKey;
                    dataModel.投标文件列表.Last().SignatureType = document.OutFile.IsNeedSignature ? "38" : "";
                    dataModel.投标文件列表.Last().Ehash = document.OutFile.HasOutFile ? GetFileHash(document.OutFile.OutFilePath()) : "";
                    dataModel.投标文件列表.Last().TenderName = string.Format("{0}{1}", document.Title, Path.GetExtension(document.OutFile.OutFilePath()));
                }
                else if (document.OutFile != null)
                {
                    dataModel.投标文件列表.Last().PbSignatureKey = SoftPublicKey;
                    dataModel.投标文件列表.Last().SignatureType = document.OutFile.IsNeedSignature ? "38" : "";
                    dataModel.投标文件列表.Last().Ehash = document.OutFile.HasOutFile ? GetFileHash(document.OutFile.OutFilePath()) : "";
                    dataModel.投标文件列表.Last().TenderName = string.Format("{0}{1}", document.Title, Path.GetExtension(document.OutFile.OutFilePath()));
                }
                i++;
            }

            //第二信封的目录节点
            var c2 = StructureModel<GModel>.Current.编制文件.FirstOrDefault(p => p.Catalog.Equals("2"));

            // After envelope one's files, the catalog '2' node is listed as a heading row with the
            // next Xh number. The project must contain a node with catalog '2', because
            // FirstOrDefault returns null otherwise and reading its Title throws.
            dataModel.投标文件列表.Add(new TBFile() { Xh = i, FileName = c2.Title, TBFileLx = c2.Tags.TagValue("FileLx"), FileType = "1", FileSignature = "", PbSignatureKey = "", TenderName = "", BinFile = "", Ehash = "", FileCatalog = c2.Catalog });

            dataModel.投标扩展信息表.Clear();

            foreach (G8Item item in StructureModel<GModel>.Current.招标扩展信息)
            {
                dataModel.投标扩展信息表.Add(new TBExInfo
                {
                    Key = item.Tags.TagValue("BookMarkName"),
                    Value = item.Tags.TagValue("MarkValue"),
                    KeyExt = "",
                    KeyType = null
                });
            }

            dataModel.投标扩展信息表.Add(new TBExInfo { Key = "技术标总页数", Value = string.Format("{0}", dataModel.TechPageCount), KeyExt = "", KeyType = null });
            // payOrderType carries the 保证金类型 of the bid.
            dataModel.投标扩展信息表.Add(new TBExInfo { Key = "payOrderType", Value = DataModel.Current.保证金类型, KeyExt = "", KeyType = null });
            dataModel.投标扩展信息表.Add(new TBExInfo { Key = "MachineKey", Value = dataModel.MachineKey, KeyExt = "", KeyType = null });

            // For this 专业标识 the file GUID and version entries are left out, and PrintOutBRIRALINInfo is
            // skipped too.
            if (ServiceManager.Region.专业标识 != "江苏无锡.水利.施工无范本")
            {
                dataModel.投标扩展信息表.Add(new TBExInfo { Key = "TBFileGuid", Value = dataModel.UseZBFileGuid, KeyExt = "", KeyType = null });
                dataModel.投标扩展信息表.Add(new TBExInfo { Key = "SoftVersion", Value = dataModel.SoftVersion, KeyExt = "", KeyType = null });
            }

            //调用中间格式WORD模块，执行XSLT转换
            GIssuance.Xml.RunCompile(TempEnvservICE("标书生成\\模板\\TB.xml"), TempEnvservICE("标书\\技术标\\TB.xml"), dataModel);
            // Writes HyData\hyChoose.xml into the envelope folder before zipping, so the
            // enterprise selection travels inside each envelope.
            if (ServiceManager.Region.专业标识 != "江苏无锡.水利.施工无范本") PrintOutBRIRALINInfo("技术标");
            pbar.SetPercent(40, "正在打包第一信封文件");
            //将文件夹压缩为zip文件
            GIssuance.Zip.ZipFolder(TempEnvservICE("标书\\技术标"), TempEnvservICE("标书\\技术标文件.zip"));

            // Opens the size text with envelope one's rounded MB; envelope two appends its part
            // and the closing bracket.
            this.UnEncryptFileSize = string.Format("（第一信封：{0}MB；", Math.Ceiling(new System.IO.FileInfo(TempEnvservICE("标书\\技术标文件.zip")).Length / 1024d / 1024d));
            if (new System.IO.FileInfo(TempEnvservICE("标书\\技术标文件.zip")).Length > 500 * 1024 * 1024)
            {
                throw new Exception("技术标文件大小不能超过500M！");
            }

            //对投标文件进行数字证书加密
            dataModel.TBFileDigitalSignal = GIssuance.SecurityService<ISecurityExtensionForEpoint>().SignFile_OnlyJS(TempEnvservICE("标书\\技术标文件.zip"));
            string temp = "";
            string hashTemp = "";
            string encKey = GIssuance.SecurityService<ISecurityExtensionForEpoint>().EncryptFile_OnlyJS_WithOutZBPK(TempEnvservICE("标书\\技术标文件.zip"), out temp, out hashTemp);
            // Same 50 MB SHA-1 cross-check as in the single-envelope build.
            string tempEhash = SecurityHelper.SHA1FileHash(temp);

            //以下代码用于发现性能问题
            if (new FileInfo(temp).Length < 50 * 1024 * 1024)
            {
                string tempEhashCheck = dataModel.GetSha1Hash(File.ReadAllText(temp));
                if (tempEhash != tempEhashCheck) throw new Exception("标书文件计算Ehash验证不一致，请联系运维人员。");
            }

            dataModel.FileGLGuid = dataModel.JiaoYanNumber;
            // Envelope one's key is kept in DigitalEnvelope until envelope two's key is appended
            // to it.
            dataModel.DigitalEnvelope = encKey;
            // The signature just computed is replaced by the model's 数字签名 value, and it is this
            // value that is later joined with envelope two's signature.
            dataModel.TBFileDigitalSignal = dataModel.数字签名;

            #region 商务标
            //开始生产第二信封文件夹
            //文件导出
            GFileHelper.DirectoryDelete(TempEnvservICE("标书\\商务标"));

            pbar.SetPercent(20, "正在组织第二信封文件");

            //导出清单的扫描件
            foreach (DocumentNode document in StructureModel<GModel>.Current.编制清单)
            {
                // List sources go to JingJibiao\Echo.xml and list outputs to BiaoShu, as in the
                // single-envelope build.
                if (document.FileSegment is 清单节点)
                {
                    var inventoryDocument = document.FileSegment as 清单节点;
                    GFileHelper.FileCopy(inventoryDocument.UserSourceFilePath(), TempEnvservICE("标书\\商务标\\JingJibiao\\Echo.xml"));
                }

                if (document.OutFile != null)
                    GFileHelper.FileCopy(document.OutFile.OutFilePath(), TempEnvservICE(string.Format("标书\\商务标\\BiaoShu\\{0}{1}", document.Title, Path.GetExtension(document.OutFile.OutFilePath()))));
            }

            //文件导出
            foreach (DocumentNode document in StructureModel<GModel>.Current.编制文件.Where(p => p.Catalog.StartsWith("2") || p.Catalog.StartsWith("3")))
            {
                // Envelope two's files follow the same copy rules, under 商务标.
                if (document.OutFile == null)
                {
                    continue;//空文件返回
                }
                else if (document.FileSegment is 技术标节点)
                {
                    var techDocument = document.FileSegment as 技术标节点;
                    if (GFileHelper.IsDocName(techDocument.UserSourceFilePath()) || GFileHelper.IsDocxName(techDocument.UserSourceFilePath())) GFileHelper.FileCopy(techDocument.UserSourceFilePath(), TempEnvservICE(string.Format("标书\\商务标\\TechDoc\\{0}{1}", document.OutFile.DocumentID.Replace(document.Catalog, ""), Path.GetExtension(techDocument.UserSourceFilePath()))));
                    GFileHelper.FileCopy(document.OutFile.OutFilePath(), TempEnvservICE(string.Format("标书\\商务标\\BiaoShu\\{0}{1}", document.OutFile.DocumentID.Replace(document.Catalog, ""), Path.GetExtension(document.OutFile.OutFilePath()))));
                }
                else if (document.FileSegment is 其他材料节点)
                {
                    var techDocument = document.FileSegment as 其他材料节点;
                    GFileHelper.FileCopy(document.OutFile.OutFilePath(), TempEnvservICE(string.Format("标书\\商务标\\BiaoShu\\{0}{1}", document.Title, Path.GetExtension(document.OutFile.OutFilePath()))));
                }
                else
                    GFileHelper.FileCopy(document.OutFile.OutFilePath(), TempEnvservICE(string.Format("标书\\商务标\\BiaoShu\\{0}{1}", document.Title, Path.GetExtension(document.OutFile.OutFilePath()))));
            }

            pbar.SetPercent(35, "正在组织第二信封数据");

            // dataModel is reused. The lists are refilled with envelope two's stage-2 items, but
            // TechPageCount keeps adding on top of envelope one's total.
            dataModel.开标一览表.Clear();
            foreach (G8Item item in StructureModel<GModel>.Current.开标信息.Where(p => p.Stage.Equals(2)))
            {
                dataModel.开标一览表.Add(new TBInfo
                {
                    Name = item.Tags.TagValue("MC"),
                    Value = DataModel.Current[item.Name],
                    Unit = item.Tags.TagValue("DW"),
                    AttributeBeiZhu = item.Tags.TagValue("AttributeBeiZhu")
                });
            }

            int i2 = 1;
            dataModel.投标文件列表.Clear();

            // Envelope two's list starts with the catalog '1' node as a heading row; a node with
            // catalog '1' must exist, for the same reason as the catalog '2' node.
            var c1 = StructureModel<GModel>.Current.编制文件.FirstOrDefault(p => p.Catalog.Equals("1"));

            dataModel.投标文件列表.Add(new TBFile() { Xh = i2, FileName = c1.Title, TBFileLx = c1.Tags.TagValue("FileLx"), FileType = "1", FileSignature = "", PbSignatureKey = "", TenderName = "", BinFile = "", Ehash = "", FileCatalog = c1.Catalog });

            // Files of catalogs 2 and 3 and list nodes with output, in catalog order.
            foreach (DocumentNode document in StructureModel<GModel>.Current.编制文件.Where(p => p.Catalog.StartsWith("2") || p.Catalog.StartsWith("3")).Union(StructureModel<GModel>.Current.编制清单.Where(p => p.OutFile != null)).SortByCatalog())
            {
                if (StructureModel<GModel>.Current.编制文件.FindAllParents<DocumentNode>(document).Contains(pn => pn.OutFile != null)) continue;

                dataModel.投标文件列表.Add(new TBFile() { Xh = i2, FileName = document.Title, TBFileLx = document.Tags.TagValue("FileLx"), FileType = "1", FileSignature = "", PbSignatureKey = "", TenderName = "", BinFile = "", Ehash = "", FileCatalog = document.Catalog });

                if (document.FileSegment is 技术标节点)
                {
                    dataModel.投标文件列表.Add(new TBFile() { Xh = i2, FileName = document.Title, TBFileLx = document.Tags.TagValue("FileLx"), FileType = "1", FileSignature = "", PbSignatureKey = "", TenderName = "", BinFile = "", Ehash = "", FileCatalog = document.Catalog + ".1" });
                    dataModel.投标文件列表.Last().FileName = document.OutFile.DocumentID.Replace(document.Catalog, "");
                    dataModel.投标文件列表.Last().PbSignatureKey = SoftPublicKey;
                    dataModel.投标文件列表.Last().SignatureType = document.OutFile.IsNeedSignature ? "38" : "";
                    dataModel.投标文件列表.Last().Ehash = document.OutFile.HasOutFile ? GetFileHash(document.OutFile.OutFilePath()) : "";
                    dataModel.投标文件列表.Last().TenderName = string.Format("{0}{1}", document.OutFile.DocumentID.Replace(document.Catalog, ""), Path.GetExtension(document.OutFile.OutFilePath()));

                    dataModel.TechPageCount = dataModel.TechPageCount + PDFHelper.GetPageNumbers(document.OutFile.OutFilePath());
                }
                else if (document.FileSegment is 其他材料节点 && document.OutFile != null)
                {
                    dataModel.投标文件列表.Add(new TBFile() { Xh = i2, FileName = document.Title, TBFileLx = document.Tags.TagValue("FileLx"), FileType = "1", FileSignature = "", PbSignatureKey = "", TenderName = "", BinFile = "", Ehash = "", FileCatalog = document.Catalog + ".1" });
                    dataModel.投标文件列表.Last().FileName = document.Title;
                    dataModel.投标文件列表.Last().PbSignatureKey = SoftPublicKey;
                    dataModel.投标文件列表.Last().SignatureType = document.OutFile.IsNeedSignature ? "38" : "";
                    dataModel.投标文件列表.Last().Ehash = document.OutFile.HasOutFile ? GetFileHash(document.OutFile.OutFilePath()) : "";
                    dataModel.投标文件列表.Last().TenderName = string.Format("{0}{1}", document.Title, Path.GetExtension(document.OutFile.OutFilePath()));
                }
                else if (document.OutFile != null)
                {
                    dataModel.投标文件列表.Last().PbSignatureKey = SoftPublicKey;
                    dataModel.投标文件列表.Last().SignatureType = document.OutFile.IsNeedSignature ? "38" : "";
                    dataModel.投标文件列表.Last().Ehash = document.OutFile.HasOutFile ? GetFileHash(document.OutFile.OutFilePath()) : "";
                    dataModel.投标文件列表.Last().TenderName = string.Format("{0}{1}", document.Title, Path.GetExtension(document.OutFile.OutFilePath()));
                }
                i2++;
            }

            dataModel.投标扩展信息表.Clear();

            foreach (G8Item item in StructureModel<GModel>.Current.招标扩展信息)
            {
                dataModel.投标扩展信息表.Add(new TBExInfo
                {
                    Key = item.Tags.TagValue("BookMarkName"),
                    Value = item.Tags.TagValue("MarkValue"),
                    KeyExt = "",
                    KeyType = null
                });
            }

            dataModel.投标扩展信息表.Add(new TBExInfo { Key = "技术标总页数", Value = string.Format("{0}", dataModel.TechPageCount), KeyExt = "", KeyType = null });
            dataModel.投标扩展信息表.Add(new TBExInfo { Key = "payOrderType", Value = DataModel.Current.保证金类型, KeyExt = "", KeyType = null });
            dataModel.投标扩展信息表.Add(new TBExInfo { Key = "MachineKey", Value = dataModel.MachineKey, KeyExt = "", KeyType = null });

            // Same 专业标识 exception as in envelope one, for TBFileGuid, SoftVersion and
            // hyChoose.xml.
            if (ServiceManager.Region.专业标识 != "江苏无锡.水利.施工无范本")
            {
                dataModel.投标扩展信息表.Add(new TBExInfo { Key = "TBFileGuid", Value = dataModel.UseZBFileGuid, KeyExt = "", KeyType = null });
                dataModel.投标扩展信息表.Add(new TBExInfo { Key = "SoftVersion", Value = dataModel.SoftVersion, KeyExt = "", KeyType = null });
            }

            //调用中间格式WORD模块，执行XSLT转换
            GIssuance.Xml.RunCompile(TempEnvservICE("标书生成\\模板\\TB.xml"), TempEnvservICE("标书\\商务标\\TB.xml"), dataModel);
            if (ServiceManager.Region.专业标识 != "江苏无锡.水利.施工无范本") PrintOutBRIRALINInfo("商务标");
            pbar.SetPercent(40, "正在打包第二信封文件");
            //将文件夹压缩为zip文件
            GIssuance.Zip.ZipFolder(TempEnvservICE("标书\\商务标"), TempEnvservICE("标书\\商务标文件.zip"));

            // Appends envelope two's rounded MB, giving for example （第一信封：3MB；第二信封：12MB）.
            this.UnEncryptFileSize += string.Format("第二信封：{0}MB）", Math.Ceiling(new System.IO.FileInfo(TempEnvservICE("标书\\商务标文件.zip")).Length / 1024d / 1024d));
            if (new System.IO.FileInfo(TempEnvservICE("标书\\商务标文件.zip")).Length > 500 * 1024 * 1024)
            {
                throw new Exception("经济标文件大小不能超过500M！");
            }

            //对投标文件进行数字证书加密
            string swb = GIssuance.SecurityService<ISecurityExtensionForEpoint>().SignFile_OnlyJS(TempEnvservICE("标书\\商务标文件.zip"));
            string temp2 = "";
            string hashTemp2 = "";
            string encKey2 = GIssuance.SecurityService<ISecurityExtensionForEpoint>().EncryptFile_OnlyJS_WithOutZBPK(TempEnvservICE("标书\\商务标文件.zip"), out temp2, out hashTemp2);

            // Same 20-character placeholder as in the single-envelope build.
            dataModel.Cryptograph = "__XX_Cryptograph_XX_";

            // Both encrypted files are decrypted with their own envelopes and unzipped under
            // CombineUnZipDir before they are joined. A failure here stops the build before
            // anything is delivered.
            GIssuance.SecurityService<ISecurityExtensionForEpoint>().DecryptAndValidateFile_OnlyJS_WithOutZBPK(temp, TempEnvservICE("标书\\Decrypt_JSB.zip"), dataModel.DigitalEnvelope);
            GIssuance.Zip.UnZip(TempEnvservICE("标书\\Decrypt_JSB.zip"), CombineUnZipDir("标书\\Decrypt_JSB"));

            GIssuance.SecurityService<ISecurityExtensionForEpoint>().DecryptAndValidateFile_OnlyJS_WithOutZBPK(temp2, TempEnvservICE("标书\\Decrypt_SWB.zip"), encKey2);
            GIssuance.Zip.UnZip(TempEnvservICE("标书\\Decrypt_SWB.zip"), CombineUnZipDir("标书\\Decrypt_SWB"));

            // For dir\abc.ext the joined file is dir\abc_sxf.ext. It holds envelope one's text,
            // then *_@_#, then envelope two's text read as UTF-8.
            var outPath = Path.GetDirectoryName(temp) + @"\" + Path.GetFileNameWithoutExtension(temp) + "_sxf" + Path.GetExtension(temp);
            GFileHelper.FileCopy(temp, outPath);
            File.AppendAllText(outPath, @"*_@_#" + File.ReadAllText(temp2, Encoding.UTF8));

            // The 50 MB SHA-1 cross-check for envelope two.
            var temp3 = SecurityHelper.SHA1FileHash(temp2);
            if (new FileInfo(temp2).Length < 50 * 1024 * 1024)
            {
                string temp4 = dataModel.GetSha1Hash(File.ReadAllText(temp2));
                if (temp3 != temp4) throw new Exception("标书文件计算Ehash验证不一致，请联系运维人员。");
            }

            // The check number is taken here, once, for the combined file.
            dataModel.CheckNo_TBXML = GIssuance.SecurityService<ISecurityExtensionForEpoint>().GetCheckNo("SOFTWARE_ID_PLACEHOLDER", dataModel.JiaoYanNumber);

            // Ehash covers the joined file, not either envelope alone.
            dataModel.Ehash = SecurityHelper.SHA1FileHash(outPath);

            // Each pair is joined with *_@_#. FileGLGuid becomes N*_@_#N for JiaoYanNumber N,
            // since it already held N. OrgHash becomes h1*_@_#h2★★★s1*_@_#s2, built from the
            // service hashes and the zip SHA-1 values.
            dataModel.FileGLGuid = dataModel.FileGLGuid + "*_@_#" + dataModel.JiaoYanNumber;
            dataModel.DigitalEnvelope = dataModel.DigitalEnvelope + "*_@_#" + encKey2;
            dataModel.TBFileDigitalSignal = dataModel.TBFileDigitalSignal + "*_@_#" + swb;

            dataModel.OrgHash = hashTemp + "*_@_#" + hashTemp2 + "★★★" + getSHA1FromFile(TempEnvservICE("标书\\技术标文件.zip")) + "*_@_#" + getSHA1FromFile(TempEnvservICE("标书\\商务标文件.zip"));

            // TBFileInfo.xml is compiled once, with both envelopes' metadata and the placeholder.
            GIssuance.Xml.RunCompile(TempEnvservICE("标书生成\\模板\\TBFileInfo.xml"), TempEnvservICE("标书\\TBFileInfo.xml"), dataModel);

            //将合并后的加密内容写入占位符所在位置

            var EnvPath = TempEnvservICE("标书\\TBFileInfo.xml");
            // Same splice as in the single-envelope build, streaming the joined file in
            // 10,485,760-character chunks.
            var X = File.ReadAllText(EnvPath);
            if (X.Contains("__XX_Cryptograph_XX_"))
            {
                GFileHelper.FileDelete(EnvPath);

                int startIndex = X.IndexOf("__XX_Cryptograph_XX_");
                File.AppendAllText(EnvPath, X.Remove(startIndex));
                using (var s = File.OpenText(outPath))
                {
                    bool done = false;
                    char[] values = new char[10485760];
                    while (!done)
                    {
                        var count = s.Read(values, 0, values.Length);
                        File.AppendAllText(EnvPath, new string(values, 0, count));
                        done = s.Peek() == -1;
                    }
                }
                File.AppendAllText(EnvPath, X.Substring(startIndex + 20));
            }

            // No split-and-verify pass follows here; the round-trip check was the decrypt and
            // unzip of each envelope above.
            pbar.SetPercent(60, "正在验证文件");

            pbar.SetPercent(65, "落地输出文件");

            // Three outputs: the encrypted file, and each envelope's plain zip as （不加密技术标） and
            // （不加密经济标）.
            GFileHelper.FileCopy(TempEnvservICE("标书\\TBFileInfo.xml"), Path.Combine(OutPath, string.Format("{0}（加密）{1}", DataModel.Current.BuildFileName, ServiceManager.Region.扩展名.投标文件)));

            GFileHelper.FileCopy(TempEnvservICE("标书\\技术标文件.zip"), Path.Combine(OutPath, string.Format("{0}（不加密技术标）{1}", DataModel.Current.BuildFileName, ServiceManager.Region.扩展名.未加密投标文件)));
            GFileHelper.FileCopy(TempEnvservICE("标书\\商务标文件.zip"), Path.Combine(OutPath, string.Format("{0}（不加密经济标）{1}", DataModel.Current.BuildFileName, ServiceManager.Region.扩展名.未加密投标文件)));

            pbar.SetPercent(99, "生成成功");

            DataModel.Current.最后一次生成时间 = System.DateTime.Now;
            DataModel.Current.最后一次标书位置 = System.IO.Path.Combine(OutPath, string.Format("{0}（加密）{1}", DataModel.Current.BuildFileName, ServiceManager.Region.扩展名.投标文件));

            //投标文件生成完成 同步扣费
            var PromptInfo = BraletorPayHelper.AddUserPointsToPlatform();
            GMessageHelper.ShowSuccessInfo("标书生成成功！", PromptInfo, "(注意：开标时请携带加密文件时使用的CA锁！)");
            Process.Start(OutPath);

            #endregion  第二信封
        }

        #region 生成数字证书的函数


        /// <summary>
        /// Zips one file next to itself, with the same name and a .zip extension, under the entry
        /// name title plus the original extension, then returns the zip's bytes as Base64. For
        /// a.pdf with title 报价, the zip a.zip holds 报价.pdf. The whole zip is held in memory.
        /// </summary>
        private string GetFileBase64Str(string filePath, string title)
        {
            var zipFile = Path.ChangeExtension(filePath, ".zip");
            // An old zip with the same name is removed first.
            GFileHelper.FileDelete(zipFile);
            ZipHelper.ZipOneFile(filePath, zipFile, title + Path.GetExtension(filePath));
            FileStream fs = System.IO.File.OpenRead(zipFile);
            byte[] bt = new byte[fs.Length];
            fs.Read(bt, 0, (int)fs.Length);
            fs.Close();
            return Convert.ToBase64String(bt);
        }

        #endregion 生成数字证书的函数

        #region 企业库相关复制文件函数 和生成复选框函数

        //生成投标文件的同时，生成包含工程中所有企业库的账户信息
        private void PrintOutBRIRALINInfo(string basePath)
        {
            // Writes HyData\hyChoose.xml into envelope folder basePath from the first loaded
            // enterprise. It takes the old filter path when that enterprise's QY_XML is an .xml
            // file and the template path otherwise. With no enterprise, only the empty HyData
            // folder is created.
            GFileHelper.DirectoryCreate(TempEnvservICE("标书/" + basePath + "/HyData"));
            //预防开发做的不对，如果有两个企业加密，则只能取第一个企业的信息
            if (G7BRIRALIN.企业.Count > 0)
            {
                var enterprise = G7BRIRALIN.企业.First();
                var ext = Path.GetExtension(enterprise.QY_XML).ToLower();
                if (ext == ".xml")
                {
                    PrintOutBRIRALINInfo_old(basePath);
                }
                else
                {
                    PrintOutBRIRALINInfo_new(basePath);
                }

            }
        }

        //打印老企业库格式的数据
        private void PrintOutBRIRALINInfo_old(string basePath)
        {
            // Old format: loads the enterprise XML from the solution's 企业库 folder and filters each
            // ZhengType/Main section by Type. A0 is kept whole. A1, A5 and A7 keep only the
            // PMItem, YJItem and HJItem entries whose guid matches a selected 项目负责人, 企业业绩 or 企业信誉.
            // Every other section loses all its children.
            GFileHelper.DirectoryCreate(TempEnvservICE("标书/" + basePath + "/HyData"));
            //预防开发做的不对，如果有两个企业加密，则只能取第一个企业的信息
            if (G7BRIRALIN.企业.Count > 0)
            {

                var qY1 = G7BRIRALIN.企业.First();
                XmlDocument xdo = new XmlDocument();
                string path = Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "企业库", qY1.QY_XML);
                xdo.Load(path);

                foreach (XmlElement item in xdo.SelectNodes("ZhengType/Main"))
                {
                    if (item.ReadAttribute("Type", null) == "A0")
                    {
                        continue;
                    }
                    if (item.ReadAttribute("Type", null) == "A1")
                    {
                        // Removals are collected first and applied after the loop, so the node
                        // list is not changed while it is being enumerated.
                        List<XmlNode> itemDelete = new List<XmlNode>();
                        foreach (XmlElement item2 in item.SelectNodes("PMItem"))
                        {
                            // An entry with no matching guid, or one that is not selected, is
                            // removed.
                            var temp1 = qY1.项目负责人.FirstOrDefault(p => p.唯一标识 == item2.SelectSingleNode("PMGuid").InnerText);
                            if (temp1?.是否选中 != true)
                            {
                                //移除请求数据没有选中的节点
                                itemDelete.Add(item2);
                            }
                        }
                        foreach (XmlNode item3 in itemDelete)
                        {
                            item.RemoveChild(item3);
                        }
                        continue;
                    }
                    if (item.ReadAttribute("Type", null) == "A5")
                    {
                        List<XmlNode> itemDelete = new List<XmlNode>();
                        foreach (XmlElement item2 in item.SelectNodes("YJItem"))
                        {
                            var temp1 = qY1.企业业绩.FirstOrDefault(p => p.唯一标识 == item2.SelectSingleNode("YJGuid").InnerText);
                            if (temp1?.是否选中 != true)
                            {
                                //移除请求数据没有选中的节点
                                itemDelete.Add(item2);
                            }
                        }
                        foreach (XmlNode item3 in itemDelete)
                        {
                            item.RemoveChild(item3);
                        }
                        continue;
                    }
                    if (item.ReadAttribute("Type", null) == "A7")
                    {
                        List<XmlNode> itemDelete = new List<XmlNode>();
                        foreach (XmlElement item2 in item.SelectNodes("HJItem"))
                        {
                            var temp1 = qY1.企业信誉.FirstOrDefault(p => p.唯一标识 == item2.SelectSingleNode("HJGuid").InnerText);
                            if (temp1?.是否选中 != true)
                            {
                                //移除请求数据没有选中的节点
                                itemDelete.Add(item2);
                            }
                        }
                        foreach (XmlNode item3 in itemDelete)
                        {
                            item.RemoveChild(item3);
                        }
                        continue;
                    }
                    else
                    {
                        // Any Type other than A0, A1, A5 or A7 reaches this branch, since those
                        // four continue earlier.
                        List<XmlNode> itemDelete = new List<XmlNode>();
                        foreach (XmlElement item2 in item.ChildNodes)
                        {
                            itemDelete.Add(item2);
                        }
                        foreach (XmlNode item3 in itemDelete)
                        {
                            item.RemoveChild(item3);
                        }
                    }
                }
                XmlDocument xmlDocument = new XmlDocument();
                // The filtered document element is wrapped in a new <HyInfo> root before saving.
                xmlDocument.LoadXml(string.Format("<HyInfo>{0}</HyInfo>", xdo.DocumentElement.OuterXml));
                xmlDocument.Save(TempEnvservICE("标书/" + basePath + "/HyData/hyChoose.xml"));
            }
        }
        private void PrintOutBRIRALINInfo_new(string basePath)
        {
            // New format: copies hyChoose_Template.xml over the destination and fills it from the
            // first enterprise. It adds the A0 DanWeiItem fields, one DetailZheng per
            // qualification, and per project leader a PMItem with certificates and a YJItem with
            // attachments for each performance. Each reputation entry gets an HJItem with nested
            // attachments. The template must already contain the A0 DanWeiItem with each field
            // element, and the A1, A5 and A7 sections.
            GFileHelper.DirectoryCreate(TempEnvservICE("标书/" + basePath + "/HyData"));
            if (G7BRIRALIN.企业.Count > 0)
            {
                var qY1 = G7BRIRALIN.企业.First();
                var sourceTempl = Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "企业库", "hyChoose_Template.xml");
                var DestXml = TempEnvservICE("标书/" + basePath + "/HyData/hyChoose.xml");
                // Overwrites any hyChoose.xml left from an earlier run.
                File.Copy(sourceTempl, DestXml, true);
                XmlDocument xdo = new XmlDocument();
                xdo.Load(DestXml);
                var root = xdo.DocumentElement;

                var node_A0 = root.SelectSingleNode("ZhengType/Main[@Type='A0']/DanWeiItem");
                //预防开发做的不对，如果有两个企业加密，则只能取第一个企业的信息
                node_A0.SelectSingleNode("DanWeiGuid").InnerText = qY1.唯一标识;
                node_A0.SelectSingleNode("DanWeiName").InnerText = qY1.企业名称;
                node_A0.SelectSingleNode("UnitOrgNum").InnerText = qY1.组织机构代码;

                node_A0.SelectSingleNode("AreaName").InnerText = qY1.注册地址;

                node_A0.SelectSingleNode("LocalLianXiRen").InnerText = qY1.联系人;
                node_A0.SelectSingleNode("LocalTel").InnerText = qY1.联系电话;
                // Fields not held on the enterprise record are read from DataModel, with keys
                // built from a fixed table name, the enterprise id and the field name;
                // LicenceNum's key has an extra QY. prefix.
                node_A0.SelectSingleNode("LocalFax").InnerText = DataModel.Current.ReadValue("淮安市建设工程施工新招标文件（无范本）_1.02.01投标人基本情况表." + qY1.唯一标识 + ".传真");

                node_A0.SelectSingleNode("WebAddress").InnerText = qY1.网址;

                node_A0.SelectSingleNode("FaRen").InnerText = qY1.法定代表人姓名;
                node_A0.SelectSingleNode("FaRenZhiCheng").InnerText = DataModel.Current.ReadValue("淮安市建设工程施工新招标文件（无范本）_1.02.01投标人基本情况表." + qY1.唯一标识 + ".法定代表人技术职称");

                node_A0.SelectSingleNode("JiShuFuZheRenName").InnerText = DataModel.Current.ReadValue("淮安市建设工程施工新招标文件（无范本）_1.02.01投标人基本情况表." + qY1.唯一标识 + ".技术负责人姓名");
                node_A0.SelectSingleNode("JiShuFuZheRenZhiCheng").InnerText = DataModel.Current.ReadValue("淮安市建设工程施工新招标文件（无范本）_1.02.01投标人基本情况表." + qY1.唯一标识 + ".技术负责人技术职称");

                node_A0.SelectSingleNode("ChenLiTime").InnerText = qY1.成立日期;
                node_A0.SelectSingleNode("LicenceNum").InnerText = DataModel.Current.ReadValue("QY.淮安市建设工程施工新招标文件（无范本）_1.02.01投标人基本情况表." + qY1.唯一标识 + ".统一社会信用代码");

                node_A0.SelectSingleNode("BaoZhengJinBank").InnerText = qY1.基本账户开户银行;
                node_A0.SelectSingleNode("BaoZhengJinAccount").InnerText = qY1.基本账户银行账号;
                node_A0.SelectSingleNode("ZhuCeZiBen").InnerText = qY1.注册资本金额;
                node_A0.SelectSingleNode("ZhuCeZiBenDW").InnerText = qY1.注册资本单位;
                node_A0.SelectSingleNode("Currency").InnerText = qY1.Currency;

                node_A0.SelectSingleNode("ZipCode").InnerText = qY1.邮政编码;
                node_A0.SelectSingleNode("JinYingFanWei").InnerText = qY1.经营范围;
                // index numbers the xh attribute from 1 and is reset for each certificate,
                // attachment and reputation list below.
                var index = 0;

                // Qualification DetailZheng nodes are appended inside DanWeiItem.
                foreach (var item in qY1.企业资质)
                {
                    var typeNode = xdo.CreateElement("DetailZheng");
                    typeNode.SetAttribute("xh", (++index).ToString());
                    typeNode.SetAttribute("mc", item.材料名称);
                    typeNode.SetAttribute("Type", item.文件类型);
                    typeNode.SetAttribute("yxq", "2990-01-01T00:00:00"); //缺少对应的节点

                    var picNode = xdo.CreateElement("PicItem");
                    picNode.SetAttribute("FileID", item.文件ID); //缺少对应的原始文件ID
                    picNode.SetAttribute("FileGuid", item.唯一标识); //缺少对应的文件唯一标识
                    picNode.SetAttribute("FileUrl", item.获取地址);
                    picNode.InnerText = item.材料名称 + "." + item.文件类型;
                    typeNode.AppendChild(picNode);

                    node_A0.AppendChild(typeNode);
                }

                //添加项目负责人信息
                var projectLeader = root.SelectSingleNode("ZhengType/Main[@Type='A1']");
                foreach (var item in qY1.项目负责人)
                {
                    XmlElement personNode = xdo.CreateElement("PMItem");
                    XmlElement pmGuidNode = xdo.CreateElement("PMGuid");
                    pmGuidNode.InnerText = item.唯一标识;
                    personNode.AppendChild(pmGuidNode);

                    XmlElement pmNameNode = xdo.CreateElement("PMName");
                    pmNameNode.InnerText = item.姓名;
                    personNode.AppendChild(pmNameNode);

                    XmlElement node;

                    node = xdo.CreateElement("PMAge");
                    node.InnerText = item.年龄;
                    personNode.AppendChild(node);

                    node = xdo.CreateElement("PMIDCardNo");
                    node.InnerText = item.身份证号;
                    personNode.AppendChild(node);

                    node = xdo.CreateElement("ZhiCheng");
                    node.InnerText = item.职称;
                    personNode.AppendChild(node);

                    node = xdo.CreateElement("ZhiWu");
                    node.InnerText = item.职务;
                    personNode.AppendChild(node);

                    node = xdo.CreateElement("Birthday");
                    node.InnerText = item.出生日期;
                    personNode.AppendChild(node);

                    node = xdo.CreateElement("XueLi");
                    node.InnerText = item.学历;
                    personNode.AppendChild(node);

                    node = xdo.CreateElement("StudyZy");
                    node.InnerText = item.所学专业;
                    personNode.AppendChild(node);

                    node = xdo.CreateElement("PMsex");
                    node.InnerText = item.性别;
                    personNode.AppendChild(node);

                    projectLeader.AppendChild(personNode);

                    //添加项目负责人相关证书信息
                    index = 0;
                    foreach (var item2 in item.基本证件)
                    {
                        var typeNode = xdo.CreateElement("DetailZheng");
                        typeNode.SetAttribute("xh", (++index).ToString());
                        typeNode.SetAttribute("mc", item2.材料名称);
                        typeNode.SetAttribute("Type", item2.文件类型);
                        typeNode.SetAttribute("yxq", "2990-01-01T00:00:00"); //缺少对应的节点

                        var picNode = xdo.CreateElement("PicItem");
                        picNode.SetAttribute("FileID", item2.文件ID); //缺少对应的原始文件ID
                        picNode.SetAttribute("FileGuid", item2.唯一标识); //缺少对应的文件唯一标识
                        picNode.SetAttribute("FileUrl", item2.获取地址);
                        picNode.InnerText = item2.材料名称 + "." + item2.文件类型;
                        typeNode.AppendChild(picNode);

                        projectLeader.AppendChild(typeNode);
                    }

                    //添加项目负责人的业绩情况
                    var projectYeJi = root.SelectSingleNode("ZhengType/Main[@Type='A5']");
                    // Each performance of a leader becomes a YJItem in the A5 section, followed by
                    // its attachments as sibling DetailZheng nodes.
                    foreach (var item2 in item.业绩情况)
                    {
                        XmlElement YeJiNode = xdo.CreateElement("YJItem");
                        XmlElement TempNode;

                        TempNode = xdo.CreateElement("YJGuid");
                        TempNode.InnerText = item2.唯一标识;
                        YeJiNode.AppendChild(TempNode);

                        TempNode = xdo.CreateElement("YJName");
                        TempNode.InnerText = item2.项目名称;
                        YeJiNode.AppendChild(TempNode);

                        TempNode = xdo.CreateElement("JianSheDanWei");
                        TempNode.InnerText = item2.发包人名称;
                        YeJiNode.AppendChild(TempNode);

                        TempNode = xdo.CreateElement("PMGuid");
                        // PMGuid and PMName are copied from the leader's nodes so each YJItem
                        // points back to its leader.
                        TempNode.InnerText = pmGuidNode.InnerText;
                        YeJiNode.AppendChild(TempNode);

                        TempNode = xdo.CreateElement("PMName");
                        TempNode.InnerText = pmNameNode.InnerText;
                        YeJiNode.AppendChild(TempNode);

                        TempNode = xdo.CreateElement("ZhongBiaoPrice");
                        TempNode.InnerText = item2.合同金额;
                        YeJiNode.AppendChild(TempNode);

                        TempNode = xdo.CreateElement("ZhongBiaoPriceDW");
                        TempNode.InnerText = "元"; //缺少定点数据
                        YeJiNode.AppendChild(TempNode);

                        TempNode = xdo.CreateElement("ZhongBiaoFeiLv");
                        TempNode.InnerText = item2.中标费率;
                        YeJiNode.AppendChild(TempNode);

                        TempNode = xdo.CreateElement("BiaoDuanAddress");
                        TempNode.InnerText = item2.项目所在地;
                        YeJiNode.AppendChild(TempNode);

                        TempNode = xdo.CreateElement("YJName");
                        TempNode.InnerText = item2.工程规模;
                        YeJiNode.AppendChild(TempNode);

                        projectYeJi.AppendChild(YeJiNode);
                        index = 0;
                        foreach (var item3 in item2.附件)
                        {
                            var typeNode = xdo.CreateElement("DetailZheng");
                            typeNode.SetAttribute("xh", (++index).ToString());
                            typeNode.SetAttribute("mc", item3.材料名称);
                            typeNode.SetAttribute("Type", item3.文件类型);
                            typeNode.SetAttribute("yxq", "2990-01-01T00:00:00"); //缺少对应的节点

                            var picNode = xdo.CreateElement("PicItem");
                            picNode.SetAttribute("FileID", item3.文件ID); //缺少对应的原始文件ID
                            picNode.SetAttribute("FileGuid", item3.唯一标识); //缺少对应的文件唯一标识
                            picNode.SetAttribute("FileUrl", item3.获取地址);
                            picNode.InnerText = item3.材料名称 + "." + item3.文件类型;
                            typeNode.AppendChild(picNode);
                            projectYeJi.AppendChild(typeNode);
                        }
                    }
                }

                // Reputation entries go to the A7 section; unlike leaders and performances, their
                // attachments are nested inside the HJItem.
                var projectHuoJIang = root.SelectSingleNode("ZhengType/Main[@Type='A7']");

                foreach (var item in qY1.企业信誉)
                {
                    XmlElement personNode = xdo.CreateElement("HJItem");
                    XmlElement temp1;
                    temp1 = xdo.CreateElement("HJGuid");
                    temp1.InnerText = item.唯一标识;
                    personNode.AppendChild(temp1);

                    temp1 = xdo.CreateElement("HJName");
                    temp1.InnerText = item.项目名称;
                    personNode.AppendChild(temp1);

                    temp1 = xdo.CreateElement("AwardProject");
                    temp1.InnerText = item.项目名称;
                    personNode.AppendChild(temp1);

                    projectHuoJIang.AppendChild(personNode);

                    index = 0;
                    foreach (var item2 in item.附件)
                    {
                        var typeNode = xdo.CreateElement("DetailZheng");
                        typeNode.SetAttribute("xh", (++index).ToString());
                        typeNode.SetAttribute("mc", item2.材料名称);
                        typeNode.SetAttribute("Type", item2.文件类型);
                        typeNode.SetAttribute("yxq", "2990-01-01T00:00:00"); //缺少对应的节点

                        var picNode = xdo.CreateElement("PicItem");
                        picNode.SetAttribute("FileID", item2.文件ID); //缺少对应的原始文件ID
                        picNode.SetAttribute("FileGuid", item2.唯一标识); //缺少对应的文件唯一标识
                        picNode.SetAttribute("FileUrl", item2.获取地址);
                        picNode.InnerText = item2.材料名称 + "." + item2.文件类型;
                        typeNode.AppendChild(picNode);

                        personNode.AppendChild(typeNode);
                    }
                }

                // Saved in place, over the copied template.
                xdo.Save(DestXml);
            }
        }

        //SHA1 计算文件校验值
        private static string GetFileHash(string path)
        {
            // SHA-1 of the file as 40 uppercase hex digits: BitConverter gives 0A-FF for the bytes
            // 0x0A, 0xFF, and removing '-' leaves 0AFF. A missing file throws to the caller.
            System.Security.Cryptography.SHA1 sha1 = System.Security.Cryptography.SHA1.Create();
            FileStream fs = new FileStream(path, FileMode.Open);

            byte[] strs;
            strs = sha1.ComputeHash(fs);
            fs.Close();

            return BitConverter.ToString(strs).Replace("-", "");
        }

        /// <summary>
        /// SHA1
        /// </summary>
        /// <param name="pathName"></param>
        /// <returns></returns>
        public static string getSHA1FromFile(string pathName)
        {
            // Same 40-digit uppercase hex as GetFileHash, built byte by byte with X2. Any error,
            // such as a missing or locked file, returns an empty string instead of throwing, which
            // leaves the part after ★★★ in OrgHash empty.
            string sha1Str = string.Empty;
            try
            {
                FileStream fs = new FileStream(pathName, FileMode.Open);
                System.Security.Cryptography.SHA1 sha1 = new System.Security.Cryptography.SHA1CryptoServiceProvider();
                byte[] strs = sha1.ComputeHash(fs);
                fs.Close();
                StringBuilder builder = new StringBuilder();
                for (int i = 0; i < strs.Length; i++)
                {
                    builder.Append(strs[i].ToString("X2"));
                }
                sha1Str = builder.ToString();
                return sha1Str;
            }
            catch
            {
                return sha1Str;
            }
        }
        #endregion

        private static string TempEnvservICE(string value)
        {
            // Resolves a relative path, such as 标书\投标文件.zip, under the current solution's WorkDir,
            // where all of the builders' work files live.
            return Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, value);
        }

        private static string CombineUnZipDir(string value)
        {
            // Creates the temp root lazily, with a new GUID, only when TempUnZipPath is empty, so
            // consecutive calls share one folder.
            if (string.IsNullOrEmpty(TempUnZipPath)) TempUnZipPath = Path.Combine(Path.GetTempPath(), "GEBUNZIP", Guid.NewGuid().ToString());
            return Path.Combine(TempUnZipPath, value);
        }
    }
}
