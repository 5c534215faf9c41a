/*
 * Builds the bid submission for one project, and separately a printable merged PDF of its
 * chapters. Execute confirms overwriting the output folder, may require a paid order, and checks
 * seals and the CA lock unless in debug mode. It then runs the one-envelope or the two-envelope
 * path. Each path copies the prepared documents into the work folder's 标书 tree, fills a
 * DataInterfaceModel and compiles XML templates with it; outside prequalification it also zips,
 * signs and encrypts, splices the cipher text into TBFileInfo.xml, then splits and decrypts it
 * again as a self-check before copying results out. The static TempUnZipPath is shared by both
 * paths, and UnEncryptFileSize carries the package size from issuance to Execute's log call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Xml;
using System.IO;
using System.Windows;
using System.Diagnostics;
using System.Security.Cryptography;
using TORVIVO.CompanyPkg;
using TORVIVO.Framework;
using TORVIVO.ComnBidderV5;

namespace TORVIVO.Bidder.GarroMex
{
    /// <summary>
    /// Overrides Execute and ExportPDFFiles from IssuanceAtom; every other member serves one of
    /// those two entry points.
    /// </summary>
    public class GarroMexIssuanceAtom : IssuanceAtom
    {

        /// <summary>
        /// Runs one bid generation. The issuance log entry is written in the finally block, so
        /// cancelled runs and runs stopped by a failed check are logged too. The xml argument is
        /// not read here. Returns normally on cancel, and exceptions from the checks or issuance
        /// paths are caught rather than passed to the caller.
        /// </summary>
        public override void Execute(XmlNode xml)
        {
            // Start time captured before any prompt, so the logged time includes the time spent
            // waiting on the user.
            DateTime executeTime = DateTime.Now;
            // Stays false unless the chosen issuance path returns normally; an early return on
            // cancel or on a failed payment leaves it false with an empty message.
            Boolean flag = false;
            // Filled only in the catch block, so the log carries an empty message for successful
            // and cancelled runs.
            string ErrorMsg = string.Empty;
            try
            {
                // Output folder is BuildFilePath joined with BuildFileName, e.g. "D:\bids" and "X"
                // give "D:\bids\X". The issuance paths copy their final files into it, named with
                // the same BuildFileName stem.
                string OutPath = Path.Combine(DataModel<DModel>.Current.BuildFilePath, DataModel<DModel>.Current.BuildFileName);
                // Only an existing folder prompts; declining returns before any work, so nothing
                // in it is touched.
                if (Directory.Exists(OutPath))
                {
                    if (!GMessageHelper.Question("该路径已存在同名文件夹，确定覆盖吗？"))
                    {
                        return;
                    }
                }
                pbar.SetPercent(10, null);


                // Payment is skipped for the specialty identifier compared here and in develop
                // mode; every other region and specialty must have a paid order before generation
                // continues.
                if (ServiceManager.Region.专业标识 != "江苏无锡.建设工程.施工资格预审文件")
                {
                    if (!ServiceManager.IsInDevelop)
                    {
                        // Written onto the shared structure model before the payment helper is
                        // created.
                        StructureModel<GModel>.Current.平台编码 = "GEB0007";
                        StructureModel<GModel>.Current.平台地区 = "江苏无锡";
                        // Same percentage as the previous step; only the status text changes.
                        pbar.SetPercent(10, "正在支付订单");
                        EpointPayHelper Epayhelper = new EpointPayHelper();
                        // The first check may start payment. If it fails, the user is asked
                        // whether to continue after paying, and a second check must then succeed,
                        // otherwise generation stops with a warning.
                        if (!Epayhelper.CheckAndPayOrder())
                        {
                            if (!GMessageHelper.Question("请先完成订单支付，再继续生成"))
                            {
                                return;
                            }
                        }

                        // Rechecked after the prompt, so confirming without actually paying still
                        // stops here.
                        if (!Epayhelper.CheckAndPayOrder())
                        {
                            GMessageHelper.ShowWarningInfo("未查询到支付信息，请重试。");
                            return;
                        }
                    }
                }
                // Seal and CA lock checks run only when IsDebug is false; the progress text is set
                // either way.
                pbar.SetPercent(15, "正在检查签章");
                if (!ServiceManager.IsDebug)
                {

                    #region 首先检查是否签章
                    // Each signing file whose output is flagged IsNeedSignature must contain at
                    // least one seal; the first file with a count of zero or less aborts the run
                    // with its title in the message. Files without OutFile are ignored.
                    foreach (var thisFile in StructureModel<GModel>.Current.签章文件)
                    {
                        if (thisFile.OutFile == null)
                            continue;
                        if (thisFile.OutFile.IsNeedSignature)
                        {
                            if (GSignature.GetSealCount(thisFile.OutFile.OutFilePath()) <= 0)
                                throw new Exception(string.Format("{0} 没有签章或者签章后没有保存", thisFile.Title));
                        }
                    }
                    #endregion

                }

                // Second check of the debug flag; the seal and CA checks are independent blocks.
                pbar.SetPercent(20, "正在检查CA锁");
                if (!ServiceManager.IsDebug)
                {

                    #region 验证CA中的单位名称和金格数据中的名称必须一致

                    // The unit name read from the CA lock must be non-empty and must equal the
                    // bidder name in the data model; C# string inequality is an exact,
                    // case-sensitive ordinal comparison.
                    var caName = GIssuance.Security.Service.GetCAName();
                    if (string.IsNullOrEmpty(caName))
                        throw new Exception("未能读取CA锁中的单位名称，请插入正确的CA锁！");

                    if (caName != DataModel<DModel>.Current.投标人)
                        throw new Exception(string.Format("文件的投标单位名称【{0}】与当前锁【{1}】不一致，请调整后再生成！",
                            DataModel<DModel>.Current.投标人, caName));

                    #endregion
                }

                // The envelope mode in the data model picks the path. Both take OutPath and signal
                // failure by throwing, which lands in the catch below.
                if (DataModel<DModel>.Current.是否双信封开标)
                {
                    IssuanceBidForTwoEnvelope(OutPath);
                }
                else
                {
                    IssuanceBidForOneEnvelope(OutPath);
                }
                flag = true;
            }
            catch (Exception ex)
            {
                // The message is kept for the log, and the exception is also logged and shown
                // through ServiceManager; it is not rethrown.
                flag = false;
                ErrorMsg = ex.Message.ToString();
                ServiceManager.LogAndShow(ex);
            }
            finally
            {
                // Logs the size text, success flag, message and start time. UnEncryptFileSize is
                // only assigned inside the issuance paths, so a run that stops before them logs
                // whatever value the property already held.
                DaldarenLogHelper.Write_IssuanceLog(UnEncryptFileSize, flag, ErrorMsg, executeTime);
            }
        }

        /// <summary>
        /// Package size in whole megabytes, rounded up: e.g. "4MB" for one envelope, or
        /// "（第一信封：3MB；第二信封：5MB）" for two. Set during issuance and read by Execute's log call.
        /// </summary>
        public string UnEncryptFileSize { get; set; }

        /// <summary>
        /// 江苏需要新增的导出PDF方法，因为有些项目需要导出的章节中可能有些附件是doc等格式是无法打印的需要另外处理
        /// </summary>
        /// <param name="path"></param>
        /// <param name="name"></param>
        public override void ExportPDFFiles(string path, string name)
        {
            // Delegates to the public method so the export can also be called directly.
            Export_PDFFiles(path, name);
        }

        /// <summary>
        /// 按章节导出投标文件，并合并生成打印用的PDF文件
        /// </summary>
        /// <param name="path"></param>
        /// <param name="fileName"></param>
        public void Export_PDFFiles(string path, string fileName)
        {
            try
            {
                // Progress runs 5, 15 and 70 here; the merge itself does not report further steps.
                pbar.SetPercent(5, "正在准备导出PDF文件");
                // Pointing the static TempUnZipPath at path\fileName makes every CombineUnZipDir
                // call during this export resolve inside that folder instead of a temp GUID
                // folder; the finally block resets it.
                TempUnZipPath = Path.Combine(path, fileName);

                #region 先删除之前导出的文件

                // Clears the previous chapter export so files from chapters that no longer exist
                // are not left beside the new ones.
                GFileHelper.DirectoryDelete(Path.Combine(TempUnZipPath, "投标文件按章节导出"), 5);

                #endregion

                // Copies here go into the export folder only; the work folder is not touched by
                // the export.
                pbar.SetPercent(15, "正在按章节导出PDF文件");

                #region 导出投标文件

                // All three branches copy the same way: each output goes into 投标文件按章节导出, named by
                // the title made safe for file names plus the output's extension. Nodes without
                // OutFile are skipped, and two nodes with the same safe title map to the same
                // target.
                foreach (var thisFile in StructureModel<GModel>.Current.编制文件)
                {
                    if (thisFile.OutFile == null)
                        continue;

                    if (thisFile.FileSegment is 技术标节点)
                    {
                        GFileHelper.FileCopy(thisFile.OutFile.OutFilePath(),
                      CombineUnZipDir(string.Format("投标文件按章节导出\\{0}{1}", thisFile.Title.ToSafeFileName(), Path.GetExtension(thisFile.OutFile.OutFilePath()))), 5);
                    }
                    else if (thisFile.FileSegment is 其他材料节点)
                    {
                        GFileHelper.FileCopy(thisFile.OutFile.OutFilePath(),
                      CombineUnZipDir(string.Format("投标文件按章节导出\\{0}{1}", thisFile.Title.ToSafeFileName(), Path.GetExtension(thisFile.OutFile.OutFilePath()))), 5);
                    }
                    else
                    {
                        GFileHelper.FileCopy(thisFile.OutFile.OutFilePath(),
                       CombineUnZipDir(string.Format("投标文件按章节导出\\{0}{1}", thisFile.Title.ToSafeFileName(), Path.GetExtension(thisFile.OutFile.OutFilePath()))), 5);
                    }
                }
                #endregion

                #region 复制清单

                foreach (var thisFile in StructureModel<GModel>.Current.编制清单)
                {
                    // List nodes are copied by the same naming rule when they have output.
                    if (thisFile.OutFile != null)
                        GFileHelper.FileCopy(thisFile.OutFile.OutFilePath(),
                         CombineUnZipDir(string.Format("投标文件按章节导出\\{0}{1}", thisFile.Title.ToSafeFileName(), Path.GetExtension(thisFile.OutFile.OutFilePath()))), 5);
                }

                #endregion

                pbar.SetPercent(70, "正在下载企业库扫描件生成PDF中");

                // The print PDF is built from the signing files' outputs and downloaded scans, not
                // from the copies just made.
                MergPDF(TempUnZipPath, fileName);
                //生成完成后，将目录打开 
                Process.Start(TempUnZipPath);
            }
            catch (Exception ex)
            {
                // Failures are logged and shown; the folder is not opened in that case.
                ServiceManager.LogAndShow("导出失败", ex);
            }
            finally
            {
                // Emptying it makes the next CombineUnZipDir call create a fresh GUID folder under
                // the temp directory.
                TempUnZipPath = string.Empty;
            }
        }

        /// <summary>
        /// 合并pdf文档，并为该文档生成指定大纲
        /// </summary>
        private static void MergPDF(string outPutPath, string FileName)
        {
            #region 合并文件
            // Outline roots for the merge; signing files without a parent go here.
            List<Outline> parentlist = new List<Outline>();
            // Maps each signing file's Catalog to its outline node so later children can attach to
            // it. Catalogs must be unique, since Dictionary.Add throws on a duplicate key.
            Dictionary<string, Outline> findparent = new Dictionary<string, Outline>();
            foreach (var thisFile in StructureModel<GModel>.Current.签章文件)
            {
                var o = new Outline()
                {
                    title = thisFile.Title
                };
                // Order matters: a child is attached only if its parent's Catalog was registered
                // earlier. A child seen before its parent is added to neither the roots nor a
                // child list, so it is left out of the outline.
                var parent = StructureModel<GModel>.Current.签章文件.FindParent(thisFile);
                if (parent == null)
                    parentlist.Add(o);
                if (parent != null && findparent.ContainsKey(parent.Catalog))
                {
                    o.Parent = findparent[parent.Catalog];
                    if (o.Parent.items == null)
                        o.Parent.items = new List<Outline>();
                    o.Parent.items.Add(o);
                }
                // Only nodes with output get a target file path; others keep a null target.
                if (thisFile.OutFile != null)
                    o.target = thisFile.OutFile.OutFilePath();
                findparent.Add(thisFile.Catalog, o);
            }

            // Passed as the first argument of the merge; GetNoteImgFileByName passes the same
            // temp.pdf to its per-chapter merges.
            string tempMargPdfPath = Path.Combine(ServiceManager.ExesRoot, "temp.pdf");

            // Scanned files are downloaded into %TEMP%\GEB\BRIRALIN, the same folder
            // GetNoteImgFileByName unzips into.
            string tempPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "GEB", "BRIRALIN");
            // Created up front so the download and unzip in GetNoteImgFileByName have a
            // destination.
            GFileHelper.DirectoryCreate(tempPath, 5);

            #region 企业库扫描件下载到本地并添加到目录结构中
            // Scans are fetched only when at least one enterprise entry exists. The 扫描件打印 node
            // becomes a root only if at least one chapter produced a merged PDF.
            if (G7BRIRALIN.企业.Count > 0)
            {
                var thisFile = new Outline()
                {
                    title = "扫描件打印"
                };
                // Initialised empty so a null or empty result from the download leaves a count of
                // zero rather than a null list.
                thisFile.items = new List<Outline>();
                var ImgOrDocItems = GetNoteImgFileByName();
                if (ImgOrDocItems != null && ImgOrDocItems.Count > 0)
                    thisFile.items.AddRange(ImgOrDocItems);
                if (thisFile.items.Count > 0)
                    parentlist.Add(thisFile);
            }
            #endregion

            // Example: outPutPath "D:\out\X" and FileName "X" give "D:\out\X\X_投标文件（打印用）.pdf".
            string outFileName = Path.Combine(outPutPath, FileName + "_投标文件（打印用）.pdf");

            // Runs after every scan PDF exists, because the 扫描件打印 targets point into tempPath.
            PDFHelper.MergePdfFilesInsertFileName(tempMargPdfPath, outFileName, parentlist, false, true, true, false, null);

            // Cleanup runs on a thread-pool task after the merge has returned; a failed delete is
            // only logged and never reaches the caller.
            Task.Run(() =>
            {
                try
                {
                    //删除下载的扫描件缓存
                    GFileHelper.DirectoryDelete(tempPath, 5);
                }
                catch (Exception ex)
                {
                    ServiceManager.LogError("下载企业库附件，删除文件失败：", ex);
                }
            });

            #endregion
        }
        /// <summary>
        /// Downloads the enterprise scan package, turns each scan into a PDF, and returns one
        /// outline per chapter whose target is a merged PDF of that chapter's scans. Returns an
        /// empty list when the model has no image IDs. Download, format and unzip failures
        /// propagate to MergPDF and from there to Export_PDFFiles.
        /// </summary>
        private static List<Outline> GetNoteImgFileByName()
        {
            List<Outline> parentlist = new List<Outline>();
            try
            {
                // Same temp.pdf that MergPDF passes to its own merge.
                string templateMainPDF = Path.Combine(ServiceManager.ExesRoot, "temp.pdf");
                string fileName = string.Empty;
                int imgFileCount = 0;
                // The service is initialised before the ID query; the returned model supplies both
                // the combined ID string and the per-chapter mapping.
                BRIRALINWebServiceAdapter.InitBRIRALINWebService();
                var thisModel = BRIRALINWebServiceAdapter.GetBRIRALINFileIds();

                // Same folder MergPDF created and later deletes; the package is unzipped into it.
                var tempZipPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "GEB", "BRIRALIN");


                if (!string.IsNullOrEmpty(thisModel.AllImgFileIDs))
                {
                    var file = BRIRALINWebServiceAdapter.GetHyScanFileOnServer(thisModel.AllImgFileIDs);

                    // The reply carries a folder name and a file count separated by ★, e.g.
                    // "pkg★3" gives fileName "pkg" and imgFileCount 3. A reply without ★ counts as
                    // a failed download, and a non-numeric count makes Convert.ToInt32 throw.
                    var files = file.Split('★');

                    if (files.Length > 1)
                    {
                        fileName = files[0];

                        // The count is passed to the package download together with the folder
                        // name.
                        imgFileCount = Convert.ToInt32(files[1]);
                    }
                    else
                    {
                        throw new Exception("企业库扫描件下载失败：请检查网络是否正常并确保已插入可用的CA锁！");
                    }


                    // A new GUID names the zip so repeated downloads don't collide in the shared
                    // folder.
                    var tempGuid = GuidHelper.GetGuidN();
                    var zipPath = tempGuid + ".zip";
                    var zipFullPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "GEB", "BRIRALIN", zipPath);
                    BRIRALINWebServiceAdapter.getImgPDFs(fileName, imgFileCount, zipFullPath);

                    try
                    {
                        // Unzip failures are logged with the real exception, then replaced by a
                        // message for the user.
                        ZipHelper.UnZipFile(zipFullPath, tempZipPath);
                    }
                    catch (Exception ex)
                    {
                        ServiceManager.LogError("解压企业库扫描件包失败：", ex);
                        throw new Exception("企业库扫描件下载失败：请检查网络是否正常并确保已插入可用的CA锁！");
                    }

                    // Tells the server the download finished, on a background task after the
                    // unzip; a failure there is only logged, so the scans already on disk are
                    // still used.
                    Task.Run(() =>
                    {
                        try
                        {
                            BRIRALINWebServiceAdapter.HyScanFileDownFinish(fileName);
                        }
                        catch (Exception ex)
                        {
                            ServiceManager.LogError("下载企业库附件，删除新点诚信库网络服务器文件失败：", ex);
                        }

                    });

                    // Each entry maps a chapter name to a comma-separated ID list; the trailing
                    // comma is trimmed, so "a1,b2," yields IDs "a1" and "b2". A chapter whose list
                    // is empty after trimming gets no outline.
                    foreach (KeyValuePair<string, string> thisKv in thisModel.EachChapterNameAndImgFileID)
                    {
                        var kvName = thisKv.Key;
                        var kvFileIDs = thisKv.Value.TrimEnd(',');

                        if (!string.IsNullOrEmpty(kvFileIDs))
                        {
                            // Per-chapter list; its entries are merged into one PDF for the
                            // chapter.
                            List<Outline> ImgsList = new List<Outline>();

                            foreach (var imgFileId in kvFileIDs.Split(','))
                            {
                                // Unzipped files sit in tempZipPath\fileName, named by ID with any
                                // extension.
                                var xzPathAndName = Path.Combine(tempZipPath, fileName);
                                var dir = new DirectoryInfo(xzPathAndName);
                                var fileinfo = dir.GetFiles(imgFileId + ".*");
                                string fileImgPath = string.Empty;
                                // If several files share the ID with different extensions, the
                                // last one returned by GetFiles is used; with no match the path
                                // stays empty.
                                foreach (var info in fileinfo)
                                {
                                    fileImgPath = info.FullName;
                                }

                                // Every scan is normalised to <ID>.pdf in the same folder: Word
                                // files are converted, images are inserted into a PDF, and other
                                // types are not converted, so a download that already is <ID>.pdf
                                // is used as it is.
                                var kvFilePath = Path.Combine(tempZipPath, fileName, imgFileId + ".pdf");

                                if (GFileHelper.IsDocName(fileImgPath) || GFileHelper.IsDocxName(fileImgPath))
                                {
                                    WordHelper.WordSaveToPDF(fileImgPath, kvFilePath, true);
                                }
                                else if (GFileHelper.IsImageName(fileImgPath))
                                {
                                    PDFHelperOfIText7.InsertImgToPdf(fileImgPath, kvFilePath);
                                }

                                // The target is empty when no <ID>.pdf exists after conversion, so
                                // an unconverted scan still gets an outline entry titled with its
                                // ID.
                                Outline thisFile = new Outline()
                                {
                                    title = imgFileId,
                                    target = File.Exists(kvFilePath) ? kvFilePath : "",
                                };
                                ImgsList.Add(thisFile);
                            }
                            // Each chapter's scans are merged into their own GUID-named PDF, which
                            // becomes the chapter's single target in the returned list.
                            var tempPdf = Path.Combine(tempZipPath, GuidHelper.GetGuidN() + ".pdf");
                            PDFHelper.MergePdfFilesInsertFileName(templateMainPDF, tempPdf, ImgsList, false, false, false, false, null);

                            parentlist.Add(new Outline()
                            {
                                title = kvName,
                                target = tempPdf
                            });
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Rethrown to MergPDF, which does not catch it, so Export_PDFFiles reports it.
                throw ex;
            }
            return parentlist;
        }

        /// <summary>
        /// Builds a single bid package. For prequalification it writes only the compiled,
        /// unencrypted ZGYS_TB.xml with each file embedded as Base64. Otherwise it zips the 投标文件
        /// folder, signs and encrypts it, builds TBFileInfo.xml around the cipher text, splits and
        /// decrypts that file again to verify it, and outputs both the encrypted file and the plain
        /// zip.
        /// </summary>
        private void IssuanceBidForOneEnvelope(string OutPath)
        {
            #region 清理工作目录
            // Starts from an empty 标书 work tree so files from an earlier run aren't packaged.
            GFileHelper.DirectoryDelete(CombineWorkDir(string.Format("标书")), 5);
            #endregion

            // Compared exactly; any other qualification-review value takes the encrypted path.
            if (StructureModel<GModel>.Current.资格评审方式 == "资格预审")
            {
                #region 组织投标文件/标书

                pbar.SetPercent(35, "正在组织资格预审数据");
                // Tech-bid outputs are named by DocumentID with the Catalog text removed, e.g.
                // DocumentID "2.1Tech" with Catalog "2.1" gives "Tech"; Replace removes every
                // occurrence, not just a prefix. Their Word source also goes to TechDoc when it is
                // .doc or .docx. Other nodes are named by Title.
                foreach (var thisFile in StructureModel<GModel>.Current.编制文件)
                {
                    if (thisFile.OutFile == null)
                        continue;
                    if (thisFile.FileSegment is 技术标节点)
                    {
                        var thisNode = thisFile.FileSegment as 技术标节点;
                        if (GFileHelper.IsDocName(thisNode.UserSourceFilePath()) || GFileHelper.IsDocxName(thisNode.UserSourceFilePath()))
                            GFileHelper.FileCopy(thisNode.UserSourceFilePath(),
                           CombineWorkDir(string.Format("标书\\投标文件\\TechDoc\\{0}{1}", thisFile.OutFile.DocumentID.Replace(thisFile.Catalog, ""), Path.GetExtension(thisNode.UserSourceFilePath()))), 5);

                        GFileHelper.FileCopy(thisFile.OutFile.OutFilePath(),
                          CombineWorkDir(string.Format("标书\\投标文件\\BiaoShu\\{0}{1}", thisFile.OutFile.DocumentID.Replace(thisFile.Catalog, ""), Path.GetExtension(thisFile.OutFile.OutFilePath()))), 5);
                    }
                    else if (thisFile.FileSegment is 其他材料节点)
                    {
                        var thisNode = thisFile.FileSegment as 其他材料节点;
                        GFileHelper.FileCopy(thisFile.OutFile.OutFilePath(),
                         CombineWorkDir(string.Format("标书\\投标文件\\BiaoShu\\{0}{1}", thisFile.Title, Path.GetExtension(thisFile.OutFile.OutFilePath()))), 5);
                    }
                    else
                    {
                        GFileHelper.FileCopy(thisFile.OutFile.OutFilePath(),
                        CombineWorkDir(string.Format("标书\\投标文件\\BiaoShu\\{0}{1}", thisFile.Title, Path.GetExtension(thisFile.OutFile.OutFilePath()))), 5);
                    }
                }

                #endregion

                #region 组织数据
                // A new model per run; the check number comes from the security service using the
                // model's own JiaoYanNumber.
                var model = new DataInterfaceModel();
                model.CheckNo_TBXML = GIssuance.SecurityService<ISecurityExtensionForEpoint>().GetCheckNo("YOUR_APP_ID", model.JiaoYanNumber);

                // Cleared before filling so only this run's rows are in the table.
                model.开标一览表.Clear();
                // One opening-summary row per 开标信息 item: name and unit come from its MC and DW
                // tags, the value from the data model indexed by the item's Name.
                foreach (var thisItem in StructureModel<GModel>.Current.开标信息)
                    model.开标一览表.Add(new TBInfo() { Name = thisItem.Tags.TagValue("MC"), Value = DataModel<DModel>.Current[thisItem.Name], Unit = thisItem.Tags.TagValue("DW"), AttributeBeiZhu = thisItem.Tags.TagValue("AttributeBeiZhu") });
                // A chapter row and its ".1" file row share one Xh, and Xh advances once per
                // chapter that isn't skipped.
                int Xh = 1;//目录排序号

                model.投标文件列表.Clear();
                // The same public key is written on every file row.
                string Pk = GIssuance.Security.签名公钥;//签名公钥
                // Sorted by catalog so Xh follows catalog order.
                foreach (DocumentNode thisNode in StructureModel<GModel>.Current.编制文件.SortByCatalog())
                {
                    #region 增加章节目录
                    // A node under any ancestor that has its own output is skipped entirely,
                    // without an Xh increment, because its content is already in that ancestor's
                    // file.
                    if (StructureModel<GModel>.Current.编制文件.FindAllParents(thisNode).Contains(p => p.OutFile != null))//父节点包含附件文件则当前章节下的附件在父节点的文件中展示  
                        continue;
                    // Chapter row: FileCatalog is the node's Catalog and the file fields start
                    // empty.
                    model.投标文件列表.Add(new TBFile()
                    {
                        Xh = Xh,
                        FileName = thisNode.Title,
                        TBFileLx = thisNode.Tags.TagValue("FileLx"),
                        FileType = "1",
                        FileSignature = "",
                        PbSignatureKey = "",
                        TenderName = "",
                        BinFile = "",
                        Ehash = "",
                        FileCatalog = thisNode.Catalog,
                    });

                    #endregion

                    #region 生成投标文件
                    // Tech-bid and other-material nodes get a second row with Catalog + ".1" that
                    // carries the file; e.g. Catalog "3" yields rows "3" and "3.1" with the same
                    // Xh. OutFile is dereferenced without a null test in this branch, so a
                    // tech-bid node reaching it needs an output.
                    if (thisNode.FileSegment is 技术标节点)
                    {
                        #region 生成投标文件
                        //增加投标文件目录
                        model.投标文件列表.Add(new TBFile()
                        {
                            Xh = Xh,
                            FileName = thisNode.Title,
                            TBFileLx = thisNode.Tags.TagValue("FileLx"),
                            FileType = "1",
                            FileSignature = "",
                            PbSignatureKey = "",
                            TenderName = "",
                            BinFile = "",
                            Ehash = "",
                            FileCatalog = thisNode.Catalog + ".1",
                        });
                        // The row just added is the ".1" row, so the file fields below land on it.
                        var currentFile = model.投标文件列表.Last();
                        //生成投标文件
                        currentFile.FileName = thisNode.OutFile.DocumentID.Replace(thisNode.Catalog, "");
                        currentFile.PbSignatureKey = Pk;
                        currentFile.SignatureType = thisNode.OutFile.IsNeedSignature ? "38" : null;
                        // Prequalification embeds each file in the XML: GetFileBase64Str zips the
                        // output under FileName plus its extension and returns the zip bytes as
                        // Base64.
                        currentFile.BinFile = GetFileBase64Str(thisNode.OutFile.OutFilePath(), currentFile.FileName);
                        // Uppercase hex SHA-1 of the output, or empty when HasOutFile is false.
                        currentFile.Ehash = thisNode.OutFile.HasOutFile ? GetFileHash(thisNode.OutFile.OutFilePath()) : "";
                        currentFile.TenderName = string.Format("{0}{1}", thisNode.OutFile.DocumentID.Replace(thisNode.Catalog, ""), Path.GetExtension(thisNode.OutFile.OutFilePath()));
                        #endregion
                    }
                    else if (thisNode.FileSegment is 其他材料节点 && thisNode.OutFile != null)
                    {
                        #region 生成投标文件
                        //增加投标文件目录
                        model.投标文件列表.Add(new TBFile()
                        {
                            Xh = Xh,
                            FileName = thisNode.Title,
                            TBFileLx = thisNode.Tags.TagValue("FileLx"),
                            FileType = "1",
                            FileSignature = "",
                            PbSignatureKey = "",
                            TenderName = "",
                            BinFile = "",
                            Ehash = "",
                            FileCatalog = thisNode.Catalog + ".1",
                        });
                        // Same pattern as the tech branch, but the row's file name and zip entry
                        // use Title.
                        var currentFile = model.投标文件列表.Last();
                        //生成投标文件
                        currentFile.FileName = thisNode.Title;
                        currentFile.PbSignatureKey = Pk;
                        currentFile.SignatureType = thisNode.OutFile.IsNeedSignature ? "38" : null;
                        currentFile.BinFile = GetFileBase64Str(thisNode.OutFile.OutFilePath(), currentFile.FileName);
                        currentFile.Ehash = thisNode.OutFile.HasOutFile ? GetFileHash(thisNode.OutFile.OutFilePath()) : "";
                        currentFile.TenderName = string.Format("{0}{1}", thisNode.Title, Path.GetExtension(thisNode.OutFile.OutFilePath()));

                        #endregion
                    }
                    else if (thisNode.OutFile != null)
                    {
                        // Any other node with output has no ".1" row; its file data is written
                        // onto the chapter row added just above.
                        var finalFile = model.投标文件列表.Last();
                        finalFile.PbSignatureKey = Pk;
                        finalFile.SignatureType = thisNode.OutFile.IsNeedSignature ? "38" : null;
                        // Here the zip entry is named by Title rather than DocumentID.
                        finalFile.BinFile = GetFileBase64Str(thisNode.OutFile.OutFilePath(), thisNode.Title);
                        finalFile.Ehash = thisNode.OutFile.HasOutFile ? GetFileHash(thisNode.OutFile.OutFilePath()) : "";
                        finalFile.TenderName = string.Format("{0}{1}", thisNode.Title, Path.GetExtension(thisNode.OutFile.OutFilePath()));
                    }
                    #endregion
                    Xh++;
                }

                model.投标扩展信息表.Clear();//用于标识投标范本类型
                // Copies each 招标扩展信息 item's BookMarkName and MarkValue tags into key and value.
                foreach (var thisItem in StructureModel<GModel>.Current.招标扩展信息)
                    model.投标扩展信息表.Add(new TBExInfo() { Key = thisItem.Tags.TagValue("BookMarkName"), Value = thisItem.Tags.TagValue("MarkValue"), KeyExt = "", KeyType = null });

                // Three fixed keys follow the template's entries, with values taken from the
                // model.
                model.投标扩展信息表.Add(new TBExInfo() { Key = "TBFileGuid", Value = model.UseZBFileGuid, KeyExt = "", KeyType = null });
                model.投标扩展信息表.Add(new TBExInfo() { Key = "SoftVersion", Value = model.SoftVersion, KeyExt = "", KeyType = null });
                model.投标扩展信息表.Add(new TBExInfo() { Key = "MachineKey", Value = model.MachineKey, KeyExt = "", KeyType = null });
                #endregion

                #region 签名/加密
                //生成投标文件
                GIssuance.Xml.RunCompile(CombineWorkDir("标书生成\\模板\\ZGYS_TB.xml"), CombineWorkDir("标书\\投标文件\\ZGYS_TB.xml"), model);
                // Compiled XML size in MB rounded up: 3,500,000 bytes / 1,048,576 ≈ 3.34 gives
                // "4MB". Measured before the limit check, so the size is logged even when the
                // limit stops the run.
                UnEncryptFileSize = string.Format("{0}MB", Math.Ceiling(new FileInfo(CombineWorkDir("标书\\投标文件\\ZGYS_TB.xml")).Length / 1024.0 / 1024.0));
                // 524288000 bytes is 500 × 1024 × 1024; a larger file aborts before anything is
                // copied to the output folder.
                if (new FileInfo(CombineWorkDir("标书\\投标文件\\ZGYS_TB.xml")).Length > 524288000)
                {//暂时江苏通用可以进行500M的传输
                    throw new Exception("投标文件大小不能超过500M！");
                }
                #endregion

                #region 落地输出
                // Outputs are copied only after the compile and size check have passed.
                pbar.SetPercent(65, "落地输出文件");

                // In prequalification the only output is this unencrypted file, named
                // BuildFileName + "（未加密）" + the region's unencrypted extension.
                GFileHelper.FileCopy(CombineWorkDir("标书\\投标文件\\ZGYS_TB.xml"), Path.Combine(OutPath, DataModel<DModel>.Current.BuildFileName + "（未加密）" + ServiceManager.Region.扩展名.未加密投标文件), 5);

                pbar.SetPercent(99, "生成成功");
                #endregion

                #region 提醒
                // Recorded only after the copy; 最后一次标书位置 points at the file just written.
                DataModel<DModel>.Current.最后一次生成时间 = DateTime.Now;
                DataModel<DModel>.Current.最后一次标书位置 = Path.Combine(OutPath, DataModel<DModel>.Current.BuildFileName + "（未加密）" + ServiceManager.Region.扩展名.未加密投标文件);
                // The returned text is shown as the second line of the success message.
                var content = BraletorPayHelper.AddUserPointsToPlatform();
                GMessageHelper.ShowSuccessInfo(new string[] { "标书生成成功！", content });
                // Opens the output folder for the user.
                Process.Start(OutPath);
                #endregion
            }
            else
            {


                #region 组织投标文件/标书
                pbar.SetPercent(20, "正在组织文件");
                foreach (var thisFile in StructureModel<GModel>.Current.编制文件)
                {
                    if (thisFile.OutFile == null)
                        continue;
                    if (thisFile.FileSegment is 技术标节点)
                    {
                        #region 当采用技术标网页文件时需要将原始网页文件一同打包作为技术标文件的展示文件
                        var thisNode = thisFile.FileSegment as 技术标节点;
                        // A Word source is copied to TechDoc next to the output, under the same
                        // DocumentID-derived name.
                        if (GFileHelper.IsDocName(thisNode.UserSourceFilePath()) || GFileHelper.IsDocxName(thisNode.UserSourceFilePath()))
                            GFileHelper.FileCopy(thisNode.UserSourceFilePath(),
                           CombineWorkDir(string.Format("标书\\投标文件\\TechDoc\\{0}{1}", thisFile.OutFile.DocumentID.Replace(thisFile.Catalog, ""), Path.GetExtension(thisNode.UserSourceFilePath()))), 5);

                        GFileHelper.FileCopy(thisFile.OutFile.OutFilePath(),
                          CombineWorkDir(string.Format("标书\\投标文件\\BiaoShu\\{0}{1}", thisFile.OutFile.DocumentID.Replace(thisFile.Catalog, ""), Path.GetExtension(thisFile.OutFile.OutFilePath()))), 5);
                        #endregion
                    }
                    else if (thisFile.FileSegment is 其他材料节点)
                    {
                        var thisNode = thisFile.FileSegment as 其他材料节点;
                        GFileHelper.FileCopy(thisFile.OutFile.OutFilePath(),
                         CombineWorkDir(string.Format("标书\\投标文件\\BiaoShu\\{0}{1}", thisFile.Title, Path.GetExtension(thisFile.OutFile.OutFilePath()))), 5);
                    }
                    else
                    {
                        GFileHelper.FileCopy(thisFile.OutFile.OutFilePath(),
                        CombineWorkDir(string.Format("标书\\投标文件\\BiaoShu\\{0}{1}", thisFile.Title, Path.GetExtension(thisFile.OutFile.OutFilePath()))), 5);
                    }
                }

                pbar.SetPercent(30, "正在组织清单");
                // Each list node copies its own source to the fixed JingJibiao\Echo.xml path, so
                // several list nodes all target the same file. Outputs are copied into BiaoShu by
                // Title.
                foreach (var thisFile in StructureModel<GModel>.Current.编制清单)
                {
                    if (thisFile.FileSegment is 清单节点)
                    {
                        GFileHelper.FileCopy((thisFile.FileSegment as 清单节点).UserSourceFilePath(), CombineWorkDir("标书\\投标文件\\JingJibiao\\Echo.xml"), 5);
                    }
                    if (thisFile.OutFile != null)
                        GFileHelper.FileCopy(thisFile.OutFile.OutFilePath(),
                         CombineWorkDir(string.Format("标书\\投标文件\\BiaoShu\\{0}{1}", thisFile.Title, Path.GetExtension(thisFile.OutFile.OutFilePath()))), 5);
                }

                #endregion

                #region 组织数据
                pbar.SetPercent(35, "正在组织数据");
                var model = new DataInterfaceModel();
                // Same check-number call as the prequalification branch.
                model.CheckNo_TBXML = GIssuance.SecurityService<ISecurityExtensionForEpoint>().GetCheckNo("YOUR_APP_ID", model.JiaoYanNumber);

                model.开标一览表.Clear();
                // Same opening-summary mapping as in prequalification.
                foreach (var thisItem in StructureModel<GModel>.Current.开标信息)
                    model.开标一览表.Add(new TBInfo() { Name = thisItem.Tags.TagValue("MC"), Value = DataModel<DModel>.Current[thisItem.Name], Unit = thisItem.Tags.TagValue("DW"), AttributeBeiZhu = thisItem.Tags.TagValue("AttributeBeiZhu") });
                int Xh = 1;//目录排序号

                model.投标文件列表.Clear();
                string Pk = GIssuance.Security.签名公钥;//签名公钥
                // List nodes with output join the compiled files in one catalog-sorted sequence,
                // so they get chapter rows and Xh numbers among them.
                foreach (DocumentNode thisNode in StructureModel<GModel>.Current.编制文件.Union(StructureModel<GModel>.Current.编制清单.Where(p => p.OutFile != null)).SortByCatalog())
                {
                    #region 增加章节目录
                    if (StructureModel<GModel>.Current.编制文件.FindAllParents(thisNode).Contains(p => p.OutFile != null))//父节点包含附件文件则当前章节下的附件在父节点的文件中展示  
                        continue;
                    model.投标文件列表.Add(new TBFile()
                    {
                        Xh = Xh,
                        FileName = thisNode.Title,
                        TBFileLx = thisNode.Tags.TagValue("FileLx"),
                        FileType = "1",
                        FileSignature = "",
                        PbSignatureKey = "",
                        TenderName = "",
                        BinFile = "",
                        Ehash = "",
                        FileCatalog = thisNode.Catalog,
                    });

                    #endregion

                    #region 生成投标文件
                    // Same ".1" row layout as prequalification; the node must have an output here
                    // as well.
                    if (thisNode.FileSegment is 技术标节点)
                    {
                        #region 生成投标文件
                        //增加投标文件目录
                        model.投标文件列表.Add(new TBFile()
                        {
                            Xh = Xh,
                            FileName = thisNode.Title,
                            TBFileLx = thisNode.Tags.TagValue("FileLx"),
                            FileType = "1",
                            FileSignature = "",
                            PbSignatureKey = "",
                            TenderName = "",
                            BinFile = "",
                            Ehash = "",
                            FileCatalog = thisNode.Catalog + ".1",
                        });
                        var currentFile = model.投标文件列表.Last();
                        //生成投标文件
                        currentFile.FileName = thisNode.OutFile.DocumentID.Replace(thisNode.Catalog, "");
                        currentFile.PbSignatureKey = Pk;
                        // Unlike prequalification, no BinFile is filled, because the files travel
                        // inside the zipped 投标文件 folder. SignatureType is an empty string rather
                        // than null when no signature is needed.
                        currentFile.SignatureType = thisNode.OutFile.IsNeedSignature ? "38" : "";
                        currentFile.Ehash = thisNode.OutFile.HasOutFile ? GetFileHash(thisNode.OutFile.OutFilePath()) : "";
                        currentFile.TenderName = string.Format("{0}{1}", thisNode.OutFile.DocumentID.Replace(thisNode.Catalog, ""), Path.GetExtension(thisNode.OutFile.OutFilePath()));
                        #endregion

                        // Page counts of all tech-bid outputs are summed into TechPageCount,
                        // written later as the 技术标总页数 entry.
                        model.TechPageCount += PDFHelper.GetPageNumbers(thisNode.OutFile.OutFilePath());
                    }
                    else if (thisNode.FileSegment is 其他材料节点 && thisNode.OutFile != null)
                    {
                        #region 生成投标文件
                        //增加投标文件目录
                        model.投标文件列表.Add(new TBFile()
                        {
                            Xh = Xh,
                            FileName = thisNode.Title,
                            TBFileLx = thisNode.Tags.TagValue("FileLx"),
                            FileType = "1",
                            FileSignature = "",
                            PbSignatureKey = "",
                            TenderName = "",
                            BinFile = "",
                            Ehash = "",
                            FileCatalog = thisNode.Catalog + ".1",
                        });
                        var currentFile = model.投标文件列表.Last();
                        //生成投标文件
                        currentFile.FileName = thisNode.Title;
                        currentFile.PbSignatureKey = Pk;
                        currentFile.SignatureType = thisNode.OutFile.IsNeedSignature ? "38" : "";
                        currentFile.Ehash = thisNode.OutFile.HasOutFile ? GetFileHash(thisNode.OutFile.OutFilePath()) : "";
                        currentFile.TenderName = string.Format("{0}{1}", thisNode.Title, Path.GetExtension(thisNode.OutFile.OutFilePath()));
                        #endregion
                    }
                    else if (thisNode.OutFile != null)
                    {
                        // Nodes without a ".1" row get their file data on the chapter row added
                        // above.
                        var finalFile = model.投标文件列表.Last();
                        finalFile.PbSignatureKey = Pk;
                        finalFile.SignatureType = thisNode.OutFile.IsNeedSignature ? "38" : "";
                        finalFile.Ehash = thisNode.OutFile.HasOutFile ? GetFileHash(thisNode.OutFile.OutFilePath()) : "";
                        finalFile.TenderName = string.Format("{0}{1}", thisNode.Title, Path.GetExtension(thisNode.OutFile.OutFilePath()));
                    }
                    #endregion
                    Xh++;
                }


                // Rebuilt from scratch before the fixed keys below are added.
                model.投标扩展信息表.Clear();//用于标识投标范本类型
                foreach (var thisItem in StructureModel<GModel>.Current.招标扩展信息)
                    model.投标扩展信息表.Add(new TBExInfo() { Key = thisItem.Tags.TagValue("BookMarkName"), Value = thisItem.Tags.TagValue("MarkValue"), KeyExt = "", KeyType = null });

                // The total is formatted as plain digits, e.g. 37 pages gives "37".
                model.投标扩展信息表.Add(new TBExInfo() { Key = "技术标总页数", Value = string.Format("{0}", model.TechPageCount), KeyExt = "", KeyType = null });
                // Deposit type from the data model, stored under payOrderType.
                model.投标扩展信息表.Add(new TBExInfo() { Key = "payOrderType", Value = DataModel<DModel>.Current.保证金类型, KeyExt = "", KeyType = null });
                model.投标扩展信息表.Add(new TBExInfo() { Key = "MachineKey", Value = model.MachineKey, KeyExt = "", KeyType = null });
                model.投标扩展信息表.Add(new TBExInfo() { Key = "TBFileGuid", Value = model.UseZBFileGuid, KeyExt = "", KeyType = null });
                model.投标扩展信息表.Add(new TBExInfo() { Key = "SoftVersion", Value = model.SoftVersion, KeyExt = "", KeyType = null });
                #endregion

                #region 生成投标文件
                // Compiled into the folder that gets zipped, so it ends up inside the encrypted
                // package and is what verification looks for after decrypting.
                GIssuance.Xml.RunCompile(CombineWorkDir("标书生成\\模板\\TB.xml"), CombineWorkDir("标书\\投标文件\\TB.xml"), model);
                #endregion

                #region 企业库附件

                // Adds HyData\hyChoose.xml with the selected enterprise records to the same folder
                // before zipping.
                PrintOutBRIRALINInfo("投标文件");
                #endregion


                #region 打包
                pbar.SetPercent(40, "正在打包文件");
                // Everything under 标书\投标文件, including TechDoc, BiaoShu, JingJibiao and HyData,
                // goes into one zip.
                GIssuance.Zip.ZipFolder(CombineWorkDir("标书\\投标文件"), CombineWorkDir("标书\\投标文件.zip"));
                UnEncryptFileSize = string.Format("{0}MB", Math.Ceiling(new FileInfo(CombineWorkDir("标书\\投标文件.zip")).Length / 1024.0 / 1024.0));
                // Same 500 MB limit as prequalification, applied to the zip; the size text is set
                // before the check.
                if (new FileInfo(CombineWorkDir("标书\\投标文件.zip")).Length > 524288000)
                {//暂时江苏通用可以进行500M的传输
                    throw new Exception("投标文件大小不能超过500M！");
                }
                #endregion

                #region 签名/加密
                pbar.SetPercent(45, "正在加密文件");
                // Signs the zip before it is encrypted.
                GIssuance.Security.Sign(CombineWorkDir("标书\\投标文件.zip"));

                var DecryptAESKey = "";
                var AESKey = "";
                // Base64Date becomes DigitalEnvelope. The first out value is used as a file path
                // whose text is spliced in as the cipher text; the second is the leading part of
                // OrgHash.
                var Base64Date = GIssuance.SecurityService<ISecurityExtensionForEpoint>().EncryptFile(CombineWorkDir("标书\\投标文件.zip"), DataModel<DModel>.Current.招标加密公钥, out DecryptAESKey, out AESKey);

                model.FileGLGuid = model.JiaoYanNumber;
                // 20-character placeholder: the template renders it where the cipher text belongs,
                // and the real content is spliced in after compiling.
                model.Cryptograph = "__XX_Cryptograph_XX_";
                // Ehash is the SecurityHelper SHA-1 of the cipher-text file.
                model.Ehash = SecurityHelper.SHA1FileHash(DecryptAESKey);
                // 52428800 bytes is 50 × 1024 × 1024. Below that, the whole file is read into
                // memory and hashed by the model's own routine, and the two hashes must match;
                // larger files skip this cross-check.
                if (new FileInfo(DecryptAESKey).Length < 52428800)
                {
                    //加密信息的一致性
                    var hashCode = model.GetSha1Hash(File.ReadAllText(DecryptAESKey));
                    if (model.Ehash != hashCode)
                        throw new Exception("标书文件计算Ehash验证不一致，请联系运维人员。");
                }


                model.DigitalEnvelope = Base64Date;
                // Read from the model after the zip has been signed.
                model.TBFileDigitalSignal = model.数字签名;

                // Layout: <second out value>★★★<uppercase hex SHA-1 of the plain zip>.
                // Verification later takes the part before the first ★.
                model.OrgHash = AESKey + "★★★" + getSHA1FromFile(CombineWorkDir("标书\\投标文件.zip"));

                //生成加密文件
                GIssuance.Xml.RunCompile(CombineWorkDir("标书生成\\模板\\TBFileInfo.xml"), CombineWorkDir("标书\\TBFileInfo.xml"), model);

                //验证标书加密文件中是否有Cryptograph节点
                var cryptographString = File.ReadAllText(CombineWorkDir("标书\\TBFileInfo.xml"));
                // If the template emitted the placeholder, TBFileInfo.xml is rebuilt: text before
                // it, then the cipher file streamed in 10,485,760-character chunks, then the text
                // after it (headInfo + 20 skips the placeholder's 20 characters). IndexOf finds
                // only the first occurrence.
                if (cryptographString.Contains("__XX_Cryptograph_XX_"))
                {
                    //删除已经生成的文件
                    GFileHelper.FileDelete(CombineWorkDir("标书\\TBFileInfo.xml"), 5);
                    //获取头部的信息并保存入已新建的xml文件
                    var headInfo = cryptographString.IndexOf("__XX_Cryptograph_XX_");
                    // AppendAllText creates the file again after the delete, so the rebuilt file
                    // starts with the header.
                    File.AppendAllText(CombineWorkDir("标书\\TBFileInfo.xml"), cryptographString.Remove(headInfo));
                    //保存加密内容入已新建的xml文件
                    using (TextReader reader = File.OpenText(DecryptAESKey))
                    {
                        bool isEnd = false;//默认继续执行
                        Char[] chars = new char[1024 * 1024 * 10];
                        do
                        {
                            int readCount = reader.Read(chars, 0, chars.Length);
                            // Each chunk is appended with a separate open and close of the target
                            // file.
                            File.AppendAllText(CombineWorkDir("标书\\TBFileInfo.xml"), new String(chars, 0, readCount));
                            //文件是否读取结束
                            isEnd = reader.Peek() == -1;
                        } while (!isEnd);
                    }
                    //获取尾部的信息并保存入已新建的xml文件
                    File.AppendAllText(CombineWorkDir("标书\\TBFileInfo.xml"), cryptographString.Substring(headInfo + 20));
                }
                #endregion

                #region 文件验证
                // Verification runs before anything is copied to the output folder.
                pbar.SetPercent(60, "正在验证文件");
                try
                {
                    // The split appends to these files, so leftovers from an earlier run are
                    // deleted first.
                    GFileHelper.FileDelete(CombineWorkDir("标书\\DecryptTBFileInfo.xml"), 5);
                    GFileHelper.FileDelete(CombineWorkDir("标书\\Decrypt.zip.base64Enc"), 5);

                    try
                    {
                        // First split method: a character-counting scan records where the
                        // Cryptograph content starts and ends, then a second pass copies by those
                        // offsets.
                        int seek = 0;//计算xml文档的字符数量
                        int cryptographStart = -1;//结果值必须置为-1表示不存在该节点
                        int cryptographEnd = -1;//结果值必须置为-1表示不存在该节点
                        using (TextReader reader = File.OpenText(CombineWorkDir("标书\\TBFileInfo.xml")))
                        {
                            while (reader.Peek() != -1)
                            {
                                // seek counts characters consumed, so after the scan it equals the
                                // file's character count.
                                char start = (char)reader.Read(); seek++;
                                if (start == '<')
                                {
                                    char[] _arr = new char[12];
                                    int _seek = 0;
                                    // After a '<', up to 12 following characters are collected; a
                                    // '<' among them restarts collection at index 0, so the next
                                    // tag is checked instead. Twelve is the length of both
                                    // "Cryptograph>" and "/Cryptograph".
                                    for (; _seek < _arr.Length && reader.Peek() != -1; _seek = _arr[_seek] == '<' ? 0 : _seek + 1) { _arr[_seek] = (char)reader.Read(); seek++; }//遍历看看是否是结束了
                                    // Index of the first content character. Example: in
                                    // "<a><Cryptograph>XY</Cryptograph>", seek is 16 after
                                    // "<Cryptograph>", so the content starts at index 16.
                                    if (new String(_arr, 0, _arr.Length) == "Cryptograph>")
                                    cryptographStart = seek;
                                    // seek minus the 13 characters of "</Cryptograph" is the index
                                    // of the closing tag's '<'. In the example seek is 31 there,
                                    // so cryptographEnd is 18 and the content is the range [16,
                                    // 18).
                                    if (new String(_arr, 0, _arr.Length) == "/Cryptograph")
                                        cryptographEnd = seek - 13;
                                }
                            }
                        }

                        //存在该节点并且加密内容的起始和结束位置都应该被捕获到
                        if (!(seek > 0 && cryptographStart > -1)
                            || !(cryptographEnd > -1))
                            throw new Exception("验证文件拆分失败，请尝试重新生成。");

                        // Second pass: the head through "<Cryptograph>" and the tail from
                        // "</Cryptograph>" go to DecryptTBFileInfo.xml, and the content between
                        // them goes to Decrypt.zip.base64Enc.
                        using (TextReader reader = File.OpenText(CombineWorkDir("标书\\TBFileInfo.xml")))
                        {
                            Char[] arr = new char[cryptographStart];

                            reader.Read(arr, 0, arr.Length);
                            File.AppendAllText(CombineWorkDir("标书\\DecryptTBFileInfo.xml"), new String(arr, 0, arr.Length));

                            int _currentCount = cryptographStart;
                            while (_currentCount < cryptographEnd)
                            {
                                // At most 5,000,000 characters per read, with the last read
                                // shortened to stop at cryptographEnd; 12,000,000 content
                                // characters are read as 5,000,000, 5,000,000 and 2,000,000.
                                var readLength = _currentCount + 5000000 <= cryptographEnd ? 5000000 : cryptographEnd - _currentCount;
                                arr = new char[readLength];
                                _currentCount += reader.Read(arr, 0, arr.Length);
                                File.AppendAllText(CombineWorkDir("标书\\Decrypt.zip.base64Enc"), new String(arr, 0, arr.Length));
                            }
                            // Tail length is seek − cryptographEnd; 32 − 18 = 14 in the example,
                            // exactly "</Cryptograph>".
                            arr = new char[seek - cryptographEnd];
                            reader.Read(arr, 0, arr.Length);
                            File.AppendAllText(CombineWorkDir("标书\\DecryptTBFileInfo.xml"), new String(arr, 0, arr.Length));
                        }

                        // Loading checks that the stripped XML is well formed; any exception in
                        // this block switches to the second method.
                        new System.Xml.XmlDocument().Load(CombineWorkDir("标书\\DecryptTBFileInfo.xml"));
                    }
                    catch(Exception ex)
                    {
                        // Second split method: reads blocks of 5,242,880 characters and routes
                        // each one by the Cryptograph tags it contains.
                        ServiceManager.LogError("拆分方法一异常", ex);
                        GFileHelper.FileDelete(CombineWorkDir("标书\\DecryptTBFileInfo.xml"), 5);
                        GFileHelper.FileDelete(CombineWorkDir("标书\\Decrypt.zip.base64Enc"), 5);
                        using (TextReader reader = File.OpenText(CombineWorkDir("标书\\TBFileInfo.xml")))
                        {
                            bool isEnd = false;//默认继续执行
                            bool start = false;
                            string readString;
                            int defaultReadCount = 1024 * 1024 * 5; 
                            // 200 spare characters let a block be extended until it no longer ends
                            // inside a tag.
                            Char[] chars = new char[defaultReadCount+200];
                            do
                            {
                                int readCount = reader.Read(chars, 0, defaultReadCount);
                                readString = new String(chars, 0, readCount);
                                // While the last '<' comes after the last '>', the block ends
                                // inside a tag, so one more character is read; this keeps either
                                // Cryptograph tag from being split across blocks. A block with
                                // neither character stops at once, since both indices are -1.
                                while (readString.LastIndexOf("<") > readString.LastIndexOf(">"))//获取的末尾值至少为<或者>的值0或1之一
                                {
                                    reader.Read(chars,readCount,1);
                                    readCount++;
                                    readString = new String(chars, 0, readCount);
                                    if (readCount > chars.Length)
                                        throw new Exception("查找超过了预置字符集长度，请联系运维人员。");
                                }

                                // Both tags in one block: the head through "<Cryptograph>"
                                // (beginIndex + 13) and the tail from "</Cryptograph>" go to the
                                // XML, and the text between goes to the cipher file.
                                if (readString.Contains("<Cryptograph>") && readString.Contains("</Cryptograph>"))
                                {
                                    var beginIndex = readString.IndexOf("<Cryptograph>");
                                    var endIndex = readString.IndexOf("</Cryptograph>");
                                    File.AppendAllText(CombineWorkDir("标书\\DecryptTBFileInfo.xml"), readString.Remove(beginIndex + 13));
                                    File.AppendAllText(CombineWorkDir("标书\\DecryptTBFileInfo.xml"), readString.Substring(endIndex));
                                    File.AppendAllText(CombineWorkDir("标书\\Decrypt.zip.base64Enc"), readString.Substring(beginIndex + 13, endIndex - beginIndex - 13));
                                }
                                else if (readString.Contains("<Cryptograph>"))
                                {
                                    // Only the opening tag: the head goes to the XML and the rest
                                    // of the block to the cipher file.
                                    var beginIndex = readString.IndexOf("<Cryptograph>");
                                    File.AppendAllText(CombineWorkDir("标书\\DecryptTBFileInfo.xml"), readString.Remove(beginIndex + 13));
                                    File.AppendAllText(CombineWorkDir("标书\\Decrypt.zip.base64Enc"), readString.Substring(beginIndex + 13));
                                }
                                else if (readString.Contains("</Cryptograph>"))
                                {
                                    // Only the closing tag: start becomes true, text before the
                                    // tag goes to the cipher file, and the tag onward to the XML.
                                    start = true;
                                    var endIndex = readString.IndexOf("</Cryptograph>");
                                    File.AppendAllText(CombineWorkDir("标书\\Decrypt.zip.base64Enc"), readString.Remove(endIndex));
                                    File.AppendAllText(CombineWorkDir("标书\\DecryptTBFileInfo.xml"), readString.Substring(endIndex));
                                }
                                else if (!start)
                                {
                                    // A block with neither tag goes to the cipher file until a
                                    // closing-tag-only block has set start, and to the XML after
                                    // that.
                                    File.AppendAllText(CombineWorkDir("标书\\Decrypt.zip.base64Enc"), readString);
                                }
                                else
                                {
                                    File.AppendAllText(CombineWorkDir("标书\\DecryptTBFileInfo.xml"), readString);
                                }

                                // Peek returns -1 once the reader is exhausted, ending the loop.
                                isEnd = reader.Peek() == -1;//文件是否读取结束
                            } while (!isEnd);
                        }
                    }
        

                    #region 读取内容进行验证
                    // Reads back the values written into the stripped XML so verification uses the
                    // file as produced, not the in-memory model.
                    var _thisDoc = new XmlDocument();_thisDoc.Load(CombineWorkDir("标书\\DecryptTBFileInfo.xml"));
                    var _currentDecryptAESKey = _thisDoc.SelectSingleNode("//DigitalEnvelope")?.InnerText;
                    // For OrgHash "K★★★H" the split yields "K"; a missing node leaves null.
                    var _currentOrgHash = _thisDoc.SelectSingleNode("//OrgHash")?.InnerText?.Split('★')[0];
                    // Decrypts the extracted text into Decrypt.zip with the envelope, the OrgHash
                    // part and 招标加密公钥. The zip is then unzipped under CombineUnZipDir, a temp GUID
                    // folder unless an export is running.
                    GIssuance.SecurityService<ISecurityExtensionForEpoint>().DecryptAndValidateFile(CombineWorkDir("标书\\Decrypt.zip.base64Enc"), CombineWorkDir("标书\\Decrypt.zip"), _currentDecryptAESKey, _currentOrgHash, DataModel<DModel>.Current.招标加密公钥);

                    //解压缩文件
                    GIssuance.Zip.UnZip(CombineWorkDir("标书\\Decrypt.zip"), CombineUnZipDir("标书\\Decrypt"));
                    //验证加密后的压缩包文件中的消息是否完整
                    if (!GIssuance.File.IsExists(CombineUnZipDir("标书\\Decrypt\\TB.xml")))
                        throw new Exception("验证不通过[缺失 TB.xml]");

                    // The decrypted package must contain TB.xml with at least one
                    // XiangMuInfo/BiaoShu/TBFiles node, otherwise generation fails.
                    var thisFileInfoDoc = new XmlDocument();
                    thisFileInfoDoc.Load(CombineUnZipDir("标书\\Decrypt\\TB.xml"));
                    var thisTBFiles = thisFileInfoDoc.SelectNodes("XiangMuInfo/BiaoShu/TBFiles");
                    if (thisTBFiles == null || thisTBFiles.Count == 0)
                    {
                        throw new Exception("标书文件里投标文件目录缺失,请重新生成标书！");
                    }
                    #endregion
                }
                catch
                {
                    #region 清理工作目录
                    // Any failure in the split or the checks deletes the whole 标书 work tree before
                    // rethrowing; nothing has been written to the output folder at that point.
                    GFileHelper.DirectoryDelete(CombineWorkDir(string.Format("标书")), 5);
                    #endregion
                    throw;
                }
                #endregion

                #region 落地输出
                pbar.SetPercent(65, "落地输出文件");
                // Outputs are copied only after verification passes: the encrypted TBFileInfo.xml
                // as （加密） and the plain zip as （未加密）.
                GFileHelper.FileCopy(CombineWorkDir("标书\\TBFileInfo.xml"), Path.Combine(OutPath, DataModel<DModel>.Current.BuildFileName + "（加密）" + ServiceManager.Region.扩展名.投标文件), 5);
                //直接以压缩包格式输出该未加密文件内容
                GFileHelper.FileCopy(CombineWorkDir("标书\\投标文件.zip"), Path.Combine(OutPath, DataModel<DModel>.Current.BuildFileName + "（未加密）" + ServiceManager.Region.扩展名.未加密投标文件), 5);

                pbar.SetPercent(99, "生成成功");
                #endregion

                #region 提醒
                DataModel<DModel>.Current.最后一次生成时间 = DateTime.Now;
                // Last location points at the encrypted file rather than the plain zip.
                DataModel<DModel>.Current.最后一次标书位置 = Path.Combine(OutPath, DataModel<DModel>.Current.BuildFileName + "（加密）" + ServiceManager.Region.扩展名.投标文件);
                //增加用户积分并提示
                var content = BraletorPayHelper.AddUserPointsToPlatform();
                // Same success message as prequalification plus a reminder line about the CA lock.
                GMessageHelper.ShowSuccessInfo(new string[] { "标书生成成功！", content, "(注意：开标时请携带加密文件时使用的CA锁！)" });
                Process.Start(OutPath);
                #endregion
            }
        }

        /// <summary>
        /// Builds two packages on one model instance: the first envelope from catalogs starting
        /// with "1" into 标书\技术标, the second from catalogs starting with "2" or "3" plus list nodes
        /// into 标书\商务标. Each is zipped, signed and encrypted. The two cipher texts are joined with
        /// "*_@_#" into one Cryptograph, and FileGLGuid, DigitalEnvelope, TBFileDigitalSignal and
        /// both halves of OrgHash use the same separator. Verification splits at the separator and
        /// decrypts each half separately.
        /// </summary>
        private void IssuanceBidForTwoEnvelope(string OutPath)
        {
            #region 清理工作目录
            // Starts from an empty 标书 tree so neither envelope picks up files from an earlier run.
            GFileHelper.DirectoryDelete(CombineWorkDir("标书"), 5);
            #endregion

            #region 组织第一信封文件/标书
            pbar.SetPercent(20, "正在组织第一信封文件");
            // StartsWith("1") matches any catalog beginning with that character, such as "1",
            // "1.2" and also "10".
            foreach (var thisFile in StructureModel<GModel>.Current.编制文件.Where(p => p.Catalog.StartsWith("1")))
            {
                if (thisFile.OutFile == null)
                    continue;
                if (thisFile.FileSegment is 技术标节点)
                {
                    var thisNode = thisFile.FileSegment as 技术标节点;
                    // Word sources for first-envelope tech bids go to 技术标\TechDoc.
                    if (GFileHelper.IsDocName(thisNode.UserSourceFilePath()) || GFileHelper.IsDocxName(thisNode.UserSourceFilePath()))
                        GFileHelper.FileCopy(thisNode.UserSourceFilePath(),
                       CombineWorkDir(string.Format("标书\\技术标\\TechDoc\\{0}{1}", thisFile.OutFile.DocumentID.Replace(thisFile.Catalog, ""), Path.GetExtension(thisNode.UserSourceFilePath()))), 5);

                    GFileHelper.FileCopy(thisFile.OutFile.OutFilePath(),
                          CombineWorkDir(string.Format("标书\\技术标\\BiaoShu\\{0}{1}", thisFile.OutFile.DocumentID.Replace(thisFile.Catalog, ""), Path.GetExtension(thisFile.OutFile.OutFilePath()))), 5);
                }
                else if (thisFile.FileSegment is 其他材料节点)
                {
                    var thisNode = thisFile.FileSegment as 其他材料节点;
                    GFileHelper.FileCopy(thisFile.OutFile.OutFilePath(),
                     CombineWorkDir(string.Format("标书\\技术标\\BiaoShu\\{0}{1}", thisFile.Title, Path.GetExtension(thisFile.OutFile.OutFilePath()))), 5);
                }
                else
                {
                    GFileHelper.FileCopy(thisFile.OutFile.OutFilePath(),
                    CombineWorkDir(string.Format("标书\\技术标\\BiaoShu\\{0}{1}", thisFile.Title, Path.GetExtension(thisFile.OutFile.OutFilePath()))), 5);
                }
            }

            #endregion

            #region 组织第一信封数据
            pbar.SetPercent(35, "正在组织第一信封数据");
            // This single object carries both envelopes; the first envelope's fields are set on it
            // before the second is built.
            var model = new DataInterfaceModel();
            model.开标一览表.Clear();
            // For the specialty identifier compared here, the first-envelope summary holds only
            // the bidder name; otherwise it holds only 开标信息 items of Stage 1.
            if (ServiceManager.Region.专业标识 == "江苏无锡.建设工程.通用类评定分离无范本（两阶段）")
            {
                model.开标一览表.Add(new TBInfo() { Name = "投标单位", Value = DataModel<DModel>.Current.投标人, Unit = "", AttributeBeiZhu = "" });
            }
            else
            {
                foreach (var thisItem in StructureModel<GModel>.Current.开标信息.Where(p => p.Stage == 1))
                    model.开标一览表.Add(new TBInfo() { Name = thisItem.Tags.TagValue("MC"), Value = DataModel<DModel>.Current[thisItem.Name], Unit = thisItem.Tags.TagValue("DW"), AttributeBeiZhu = thisItem.Tags.TagValue("AttributeBeiZhu") });
            }

            int Xh = 1;//目录排序号

            model.投标文件列表.Clear();
            string Pk = GIssuance.Security.签名公钥;//签名公钥
            // Same chapter and ".1" row layout as the one-envelope path, limited to first-envelope
            // catalogs.
            foreach (DocumentNode thisNode in StructureModel<GModel>.Current.编制文件.Where(p => p.Catalog.StartsWith("1")).SortByCatalog())
            {
                #region 增加章节目录
                // Skipped nodes do not advance Xh.
                if (StructureModel<GModel>.Current.编制文件.FindAllParents(thisNode).Contains(p => p.OutFile != null))//如果父节点是带有附件的则附见已经展示在对应父级目录下
                    continue;
                model.投标文件列表.Add(new TBFile()
                {
                    Xh = Xh,
                    FileName = thisNode.Title,
                    TBFileLx = thisNode.Tags.TagValue("FileLx"),
                    FileType = "1",
                    FileSignature = "",
                    PbSignatureKey = "",
                    TenderName = "",
                    BinFile = "",
                    Ehash = "",
                    FileCatalog = thisNode.Catalog,
                });

                #endregion

                #region 生成投标文件
                if (thisNode.FileSegment is 技术标节点)
                {
                    #region 生成投标文件
                    //增加投标文件目录
                    model.投标文件列表.Add(new TBFile()
                    {
                        Xh = Xh,
                        FileName = thisNode.Title,
                        TBFileLx = thisNode.Tags.TagValue("FileLx"),
                        FileType = "1",
                        FileSignature = "",
                        PbSignatureKey = "",
                        TenderName = "",
                        BinFile = "",
                        Ehash = "",
                        FileCatalog = thisNode.Catalog + ".1",
                    });
                    var currentFile = model.投标文件列表.Last();
                    //生成投标文件
                    currentFile.FileName = thisNode.OutFile.DocumentID.Replace(thisNode.Catalog, "");
                    currentFile.PbSignatureKey = Pk;
                    currentFile.SignatureType = thisNode.OutFile.IsNeedSignature ? "38" : "";
                    currentFile.Ehash = thisNode.OutFile.HasOutFile ? GetFileHash(thisNode.OutFile.OutFilePath()) : "";
                    currentFile.TenderName = string.Format("{0}{1}", thisNode.OutFile.DocumentID.Replace(thisNode.Catalog, ""), Path.GetExtension(thisNode.OutFile.OutFilePath()));
                    #endregion

                    // Running page total; it is not reset before the second envelope.
                    model.TechPageCount += PDFHelper.GetPageNumbers(thisNode.OutFile.OutFilePath());
                }
                else if (thisNode.FileSegment is 其他材料节点 && thisNode.OutFile != null)
                {
                    #region 生成投标文件
                    //增加投标文件目录
                    model.投标文件列表.Add(new TBFile()
                    {
                        Xh = Xh,
                        FileName = thisNode.Title,
                        TBFileLx = thisNode.Tags.TagValue("FileLx"),
                        FileType = "1",
                        FileSignature = "",
                        PbSignatureKey = "",
                        TenderName = "",
                        BinFile = "",
                        Ehash = "",
                        FileCatalog = thisNode.Catalog + ".1",
                    });
                    var currentFile = model.投标文件列表.Last();
                    //生成投标文件
                    currentFile.FileName = thisNode.Title;
                    currentFile.PbSignatureKey = Pk;
                    currentFile.SignatureType = thisNode.OutFile.IsNeedSignature ? "38" : "";
                    currentFile.Ehash = thisNode.OutFile.HasOutFile ? GetFileHash(thisNode.OutFile.OutFilePath()) : "";
                    currentFile.TenderName = string.Format("{0}{1}", thisNode.Title, Path.GetExtension(thisNode.OutFile.OutFilePath()));

                    #endregion
                }
                else if (thisNode.OutFile != null)
                {
                    //增加投标文件
                    var currentFile = model.投标文件列表.Last();
                    // Nodes without a ".1" row get their file data on the chapter row added just
                    // above.
                    currentFile.PbSignatureKey = Pk;
                    currentFile.SignatureType = thisNode.OutFile.IsNeedSignature ? "38" : "";
                    currentFile.Ehash = thisNode.OutFile.HasOutFile ? GetFileHash(thisNode.OutFile.OutFilePath()) : "";
                    currentFile.TenderName = string.Format("{0}{1}", thisNode.Title, Path.GetExtension(thisNode.OutFile.OutFilePath()));
                }
                #endregion
                Xh++;
            }
            // The node with catalog exactly "2" is listed as a bare row after the first envelope's
            // chapters, taking the next Xh; e.g. three chapters numbered 1 to 3 give it Xh 4.
            // FirstOrDefault returns null if no such node exists, and the next statement then
            // throws.
            var bookNode = StructureModel<GModel>.Current.编制文件.Where(p => p.Catalog.Equals("2")).FirstOrDefault();
            model.投标文件列表.Add(new TBFile()
            {
                Xh = Xh,
                FileName = bookNode.Title,
                TBFileLx = bookNode.Tags.TagValue("FileLx"),
                FileType = "1",
                FileSignature = "",
                PbSignatureKey = "",
                TenderName = "",
                BinFile = "",
                Ehash = "",
                FileCatalog = bookNode.Catalog,
            });

            model.投标扩展信息表.Clear();//用于标识投标范本类型
            foreach (var thisItem in StructureModel<GModel>.Current.招标扩展信息)
                model.投标扩展信息表.Add(new TBExInfo() { Key = thisItem.Tags.TagValue("BookMarkName"), Value = thisItem.Tags.TagValue("MarkValue"), KeyExt = "", KeyType = null });

            // Page total of the first envelope's tech bids.
            model.投标扩展信息表.Add(new TBExInfo() { Key = "技术标总页数", Value = string.Format("{0}", model.TechPageCount), KeyExt = "", KeyType = null });//此处定义技术标总页数
            model.投标扩展信息表.Add(new TBExInfo() { Key = "payOrderType", Value = DataModel<DModel>.Current.保证金类型, KeyExt = "", KeyType = null });
            model.投标扩展信息表.Add(new TBExInfo() { Key = "MachineKey", Value = model.MachineKey, KeyExt = "", KeyType = null });

            // For the specialty compared here, TBFileGuid and SoftVersion are left out and no
            // enterprise data is added to either envelope.
            if (ServiceManager.Region.专业标识 != "江苏无锡.水利.施工无范本")
            {
                model.投标扩展信息表.Add(new TBExInfo() { Key = "TBFileGuid", Value = model.UseZBFileGuid, KeyExt = "", KeyType = null });
                model.投标扩展信息表.Add(new TBExInfo() { Key = "SoftVersion", Value = model.SoftVersion, KeyExt = "", KeyType = null });
            }
            #endregion

            #region 生成第一信封投标文件
            // Compiled into 技术标 so it is zipped with the first envelope.
            GIssuance.Xml.RunCompile(CombineWorkDir("标书生成\\模板\\TB.xml"), CombineWorkDir("标书\\技术标\\TB.xml"), model);
            #endregion

            #region 企业库附件

            if (ServiceManager.Region.专业标识 != "江苏无锡.水利.施工无范本")
                PrintOutBRIRALINInfo("技术标");
            #endregion


            #region 签名/加密
            pbar.SetPercent(40, "正在打包第一信封文件");
            GIssuance.Zip.ZipFolder(CombineWorkDir("标书\\技术标"), CombineWorkDir("标书\\技术标文件.zip"));
            // Opens the two-part size text, e.g. "（第一信封：3MB；"; the second envelope appends
            // "第二信封：5MB）".
            UnEncryptFileSize = string.Format("（第一信封：{0}MB；", Math.Ceiling(new FileInfo(CombineWorkDir("标书\\技术标文件.zip")).Length / 1024.0 / 1024.0));
            // Same 500 MB limit, checked per envelope.
            if (new FileInfo(CombineWorkDir("标书\\技术标文件.zip")).Length > 524288000)
            {//暂时江苏通用可以进行500M的传输
                throw new Exception("技术标文件大小不能超过500M！");
            }
            GIssuance.Security.Sign(CombineWorkDir("标书\\技术标文件.zip"));

            var Key = "";
            var OKey = "";
            // Key is the first cipher-text file path and OKey the first OrgHash part; both are
            // needed again when the second envelope is joined on.
            var Base64Date = GIssuance.SecurityService<ISecurityExtensionForEpoint>().EncryptFile(CombineWorkDir("标书\\技术标文件.zip"), DataModel<DModel>.Current.招标加密公钥, out Key, out OKey);

            // Same 50 MB cross-check as the one-envelope path, applied to the first cipher file.
            var hashCode = SecurityHelper.SHA1FileHash(Key);
            if (new FileInfo(Key).Length < 52428800)
            {
                //加密信息的一致性
                var OutKey = model.GetSha1Hash(File.ReadAllText(Key));
                if (hashCode != OutKey)
                    throw new Exception("标书文件计算Ehash验证不一致，请联系运维人员。");
            }

            // These three fields take the first envelope's values now; the second envelope appends
            // its own after "*_@_#".
            model.FileGLGuid = model.JiaoYanNumber;
            model.DigitalEnvelope = Base64Date;
            model.TBFileDigitalSignal = model.数字签名;
        

            #endregion

            #region 组织第二信封文件/标书
            // Clears only 商务标; the 技术标 folder and its zip stay for the final output.
            GFileHelper.DirectoryDelete(CombineWorkDir("标书\\商务标"), 5);

            // Progress goes back to 20 while the second envelope is prepared.
            pbar.SetPercent(20, "正在组织第二信封文件");
            foreach (var thisFile in StructureModel<GModel>.Current.编制清单)
            {
                if (thisFile.FileSegment is 清单节点)
                {
                    // Each list node's source goes to the fixed 商务标\JingJibiao\Echo.xml path.
                    GFileHelper.FileCopy((thisFile.FileSegment as 清单节点).UserSourceFilePath(), CombineWorkDir("标书\\商务标\\JingJibiao\\Echo.xml"), 5);
                }
                if (thisFile.OutFile != null)
                    GFileHelper.FileCopy(thisFile.OutFile.OutFilePath(),
                     CombineWorkDir(string.Format("标书\\商务标\\BiaoShu\\{0}{1}", thisFile.Title, Path.GetExtension(thisFile.OutFile.OutFilePath()))), 5);
            }

            // Catalogs starting with "2" or "3" form the second envelope; StartsWith also matches
            // e.g. "20" or "31".
            foreach (var thisFile in StructureModel<GModel>.Current.编制文件.Where(p => p.Catalog.StartsWith("2") || p.Catalog.StartsWith("3")))
            {
                if (thisFile.OutFile == null)
                    continue;
                if (thisFile.FileSegment is 技术标节点)
                {
                    var thisNode = thisFile.FileSegment as 技术标节点;
                    if (GFileHelper.IsDocName(thisNode.UserSourceFilePath()) || GFileHelper.IsDocxName(thisNode.UserSourceFilePath()))
                        GFileHelper.FileCopy(thisNode.UserSourceFilePath(),
                       CombineWorkDir(string.Format("标书\\商务标\\TechDoc\\{0}{1}", thisFile.OutFile.DocumentID.Replace(thisFile.Catalog, ""), Path.GetExtension(thisNode.UserSourceFilePath()))), 5);


                    GFileHelper.FileCopy(thisFile.OutFile.OutFilePath(),
                          CombineWorkDir(string.Format("标书\\商务标\\BiaoShu\\{0}{1}", thisFile.OutFile.DocumentID.Replace(thisFile.Catalog, ""), Path.GetExtension(thisFile.OutFile.OutFilePath()))), 5);
                }
                else if (thisFile.FileSegment is 其他材料节点)
                {
                    var thisNode = thisFile.FileSegment as 其他材料节点;
                    GFileHelper.FileCopy(thisFile.OutFile.OutFilePath(),
                     CombineWorkDir(string.Format("标书\\商务标\\BiaoShu\\{0}{1}", thisFile.Title, Path.GetExtension(thisFile.OutFile.OutFilePath()))), 5);
                }
                else
                {
                    GFileHelper.FileCopy(thisFile.OutFile.OutFilePath(),
                    CombineWorkDir(string.Format("标书\\商务标\\BiaoShu\\{0}{1}", thisFile.Title, Path.GetExtension(thisFile.OutFile.OutFilePath()))), 5);
                }
            }

            #endregion

            #region 组织第二信封数据

            pbar.SetPercent(35, "正在组织第二信封数据");
            model.开标一览表.Clear();
            // Only Stage 2 items go into the second envelope's summary.
            foreach (var thisItem in StructureModel<GModel>.Current.开标信息.Where(p => p.Stage == 2))
                model.开标一览表.Add(new TBInfo() { Name = thisItem.Tags.TagValue("MC"), Value = DataModel<DModel>.Current[thisItem.Name], Unit = thisItem.Tags.TagValue("DW"), AttributeBeiZhu = thisItem.Tags.TagValue("AttributeBeiZhu") });

            // Numbering restarts at 1, and the cleared list holds none of the first envelope's
            // rows.
            Xh = 1;//目录排序号

            model.投标文件列表.Clear();

            // The node with catalog exactly "1" is listed first as a bare row with Xh 1, and the
            // first chapter row below also gets Xh 1 because Xh is not advanced after it. A
            // missing node makes the next statement throw.
            var bookNode1 = StructureModel<GModel>.Current.编制文件.Where(p => p.Catalog.Equals("1")).FirstOrDefault();
            model.投标文件列表.Add(new TBFile()
            {
                Xh = Xh,
                FileName = bookNode1.Title,
                TBFileLx = bookNode1.Tags.TagValue("FileLx"),
                FileType = "1",
                FileSignature = "",
                PbSignatureKey = "",
                TenderName = "",
                BinFile = "",
                Ehash = "",
                FileCatalog = bookNode1.Catalog,
            });
            // Second-envelope files and list nodes with output, sorted together by catalog.
            foreach (DocumentNode thisNode in StructureModel<GModel>.Current.编制文件.Where(p => p.Catalog.StartsWith("2") || p.Catalog.StartsWith("3")).Union(StructureModel<GModel>.Current.编制清单.Where(p => p.OutFile != null)).SortByCatalog())
            {
                #region 增加章节目录
                if (StructureModel<GModel>.Current.编制文件.FindAllParents(thisNode).Contains(p => p.OutFile != null))//如果父节点是带有附件的则附见已经展示在对应父级目录下
                    continue;
                model.投标文件列表.Add(new TBFile()
                {
                    Xh = Xh,
                    FileName = thisNode.Title,
                    TBFileLx = thisNode.Tags.TagValue("FileLx"),
                    FileType = "1",
                    FileSignature = "",
                    PbSignatureKey = "",
                    TenderName = "",
                    BinFile = "",
                    Ehash = "",
                    FileCatalog = thisNode.Catalog,
                });

                #endregion

                #region 生成投标文件
                if (thisNode.FileSegment is 技术标节点)
                {
                    //增加投标文件目录
                    model.投标文件列表.Add(new TBFile()
                    {
                        Xh = Xh,
                        FileName = thisNode.Title,
                        TBFileLx = thisNode.Tags.TagValue("FileLx"),
                        FileType = "1",
                        FileSignature = "",
                        PbSignatureKey = "",
                        TenderName = "",
                        BinFile = "",
                        Ehash = "",
                        FileCatalog = thisNode.Catalog + ".1",
                    });
                    var currentFile = model.投标文件列表.Last();
                    //生成投标文件
                    currentFile.FileName = thisNode.OutFile.DocumentID.Replace(thisNode.Catalog, "");
                    currentFile.PbSignatureKey = Pk;
                    currentFile.SignatureType = thisNode.OutFile.IsNeedSignature ? "38" : "";
                    currentFile.Ehash = thisNode.OutFile.HasOutFile ? GetFileHash(thisNode.OutFile.OutFilePath()) : "";
                    currentFile.TenderName = string.Format("{0}{1}", thisNode.OutFile.DocumentID.Replace(thisNode.Catalog, ""), Path.GetExtension(thisNode.OutFile.OutFilePath()));

                    // TechPageCount was not reset after the first envelope, so the 技术标总页数 written
                    // for the second envelope includes the first envelope's pages.
                    model.TechPageCount += PDFHelper.GetPageNumbers(thisNode.OutFile.OutFilePath());
                }
                else if (thisNode.FileSegment is 其他材料节点 && thisNode.OutFile != null)
                {
                    //增加投标文件目录
                    model.投标文件列表.Add(new TBFile()
                    {
                        Xh = Xh,
                        FileName = thisNode.Title,
                        TBFileLx = thisNode.Tags.TagValue("FileLx"),
                        FileType = "1",
                        FileSignature = "",
                        PbSignatureKey = "",
                        TenderName = "",
                        BinFile = "",
                        Ehash = "",
                        FileCatalog = thisNode.Catalog + ".1",
                    });
                    var currentFile = model.投标文件列表.Last();
                    //生成投标文件
                    currentFile.FileName = thisNode.Title;
                    currentFile.PbSignatureKey = Pk;
                    currentFile.SignatureType = thisNode.OutFile.IsNeedSignature ? "38" : "";
                    currentFile.Ehash = thisNode.OutFile.HasOutFile ? GetFileHash(thisNode.OutFile.OutFilePath()) : "";
                    currentFile.TenderName = string.Format("{0}{1}", thisNode.Title, Path.GetExtension(thisNode.OutFile.OutFilePath()));
                }
                else if (thisNode.OutFile != null)
                {
                    //增加投标文件
                    var currentFile = model.投标文件列表.Last();
                    currentFile.PbSignatureKey = Pk;
                    currentFile.SignatureType = thisNode.OutFile.IsNeedSignature ? "38" : "";
                    currentFile.Ehash = thisNode.OutFile.HasOutFile ? GetFileHash(thisNode.OutFile.OutFilePath()) : "";
                    currentFile.TenderName = string.Format("{0}{1}", thisNode.Title, Path.GetExtension(thisNode.OutFile.OutFilePath()));
                }
                #endregion
                Xh++;
            }

            // Rebuilt so the second envelope's TB.xml gets the updated page total.
            model.投标扩展信息表.Clear();//用于标识投标范本类型
            foreach (var thisItem in StructureModel<GModel>.Current.招标扩展信息)
                model.投标扩展信息表.Add(new TBExInfo() { Key = thisItem.Tags.TagValue("BookMarkName"), Value = thisItem.Tags.TagValue("MarkValue"), KeyExt = "", KeyType = null });

            model.投标扩展信息表.Add(new TBExInfo() { Key = "技术标总页数", Value = string.Format("{0}", model.TechPageCount), KeyExt = "", KeyType = null });//此处定义技术标总页数
            model.投标扩展信息表.Add(new TBExInfo() { Key = "payOrderType", Value = DataModel<DModel>.Current.保证金类型, KeyExt = "", KeyType = null });
            model.投标扩展信息表.Add(new TBExInfo() { Key = "MachineKey", Value = model.MachineKey, KeyExt = "", KeyType = null });

            if (ServiceManager.Region.专业标识 != "江苏无锡.水利.施工无范本")
            {
                model.投标扩展信息表.Add(new TBExInfo() { Key = "TBFileGuid", Value = model.UseZBFileGuid, KeyExt = "", KeyType = null });
                model.投标扩展信息表.Add(new TBExInfo() { Key = "SoftVersion", Value = model.SoftVersion, KeyExt = "", KeyType = null });
            }
            #endregion

            #region 生成投标文件
            // Written into 商务标; enterprise data follows unless the specialty compared below is
            // active.
            GIssuance.Xml.RunCompile(CombineWorkDir("标书生成\\模板\\TB.xml"), CombineWorkDir("标书\\商务标\\TB.xml"), model);
            if (ServiceManager.Region.专业标识 != "江苏无锡.水利.施工无范本")
                PrintOutBRIRALINInfo("商务标");
            #endregion

            #region 打包
            pbar.SetPercent(40, "正在打包第二信封文件");
            GIssuance.Zip.ZipFolder(CombineWorkDir("标书\\商务标"), CombineWorkDir("标书\\商务标文件.zip"));
            // += completes the size text started by the first envelope.
            UnEncryptFileSize += string.Format("第二信封：{0}MB）", Math.Ceiling(new FileInfo(CombineWorkDir("标书\\商务标文件.zip")).Length / 1024.0 / 1024.0));
            // The second zip has its own 500 MB limit, separate from the first.
            if (new FileInfo(CombineWorkDir("标书\\商务标文件.zip")).Length > 524288000)
            {//暂时江苏通用可以进行500M的传输
                throw new Exception("经济标文件大小不能超过500M！");
            }
            #endregion

            #region 签名/加密
            GIssuance.Security.Sign(CombineWorkDir("标书\\商务标文件.zip"));

            var Key1 = "";
            var OKey1 = "";
            // Key1 is the second cipher-text file path, OKey1 the second OrgHash part, Base64Date1
            // the second envelope value.
            var Base64Date1 = GIssuance.SecurityService<ISecurityExtensionForEpoint>().EncryptFile(CombineWorkDir("标书\\商务标文件.zip"), DataModel<DModel>.Current.招标加密公钥, out Key1, out OKey1);

            // Placeholder set only once, for the single TBFileInfo.xml that holds both cipher
            // texts.
            model.Cryptograph = "__XX_Cryptograph_XX_";


            // Joined cipher file beside Key with "_sxf" before the extension, e.g. C:\t\a.enc
            // becomes C:\t\a_sxf.enc.
            var Entpath = Path.GetDirectoryName(Key) + "\\" + Path.GetFileNameWithoutExtension(Key) + "_sxf" + Path.GetExtension(Key);
            GFileHelper.FileCopy(Key, Entpath, 5);
            // Content becomes the first cipher text, "*_@_#", then the second read as UTF-8.
            File.AppendAllText(Entpath, "*_@_#"+File.ReadAllText(Key1,System.Text.Encoding.UTF8));


            // Same 50 MB cross-check, now on the second cipher file.
            var hashCode1 = SecurityHelper.SHA1FileHash(Key1);
            if (new FileInfo(Key1).Length < 52428800)
            {
                //加密信息的一致性
                var OutKey = model.GetSha1Hash(File.ReadAllText(Key1));
                if (hashCode1 != OutKey)
                    throw new Exception("标书文件计算Ehash验证不一致，请联系运维人员。");
            }

            // In this path the check number is requested only here, after both envelopes are
            // encrypted.
            model.CheckNo_TBXML = GIssuance.SecurityService<ISecurityExtensionForEpoint>().GetCheckNo("YOUR_APP_ID", model.JiaoYanNumber);
            // Ehash covers the joined file: both cipher texts and the separator.
            model.Ehash = SecurityHelper.SHA1FileHash(Entpath);
            // Each of these three fields becomes "<first>*_@_#<second>".
            model.FileGLGuid += "*_@_#" + model.JiaoYanNumber;
            model.DigitalEnvelope += "*_@_#" + Base64Date1;
            model.TBFileDigitalSignal += "*_@_#" + model.数字签名;
            // Layout: OKey*_@_#OKey1★★★<SHA-1 of 技术标文件.zip>*_@_#<SHA-1 of 商务标文件.zip>. Verification
            // takes the part before the first ★ and splits it at the separator.
            model.OrgHash = OKey + "*_@_#" + OKey1 + "★★★" +
                                     getSHA1FromFile(CombineWorkDir("标书\\技术标文件.zip")) + "*_@_#" +
                                     getSHA1FromFile(CombineWorkDir("标书\\商务标文件.zip"));


            //生成加密文件
            GIssuance.Xml.RunCompile(CombineWorkDir("标书生成\\模板\\TBFileInfo.xml"), CombineWorkDir("标书\\TBFileInfo.xml"), model);

            //验证标书加密文件中是否有Cryptograph节点
            var cryptographString = File.ReadAllText(CombineWorkDir("标书\\TBFileInfo.xml"));
            // Same splice as the one-envelope path, streaming the joined file Entpath instead of a
            // single cipher file.
            if (cryptographString.Contains("__XX_Cryptograph_XX_"))
            {
                //删除已经生成的文件
                GFileHelper.FileDelete(CombineWorkDir("标书\\TBFileInfo.xml"), 5);
                //获取头部的信息并保存入已新建的xml文件
                var headInfo = cryptographString.IndexOf("__XX_Cryptograph_XX_");
                File.AppendAllText(CombineWorkDir("标书\\TBFileInfo.xml"), cryptographString.Remove(headInfo));
                //保存加密内容入已新建的xml文件
                using (TextReader reader = File.OpenText(Entpath))
                {
                    bool isEnd = false;//默认继续执行
                    Char[] chars = new char[1024 * 1024 * 10];
                    do
                    {
                        int readCount = reader.Read(chars, 0, chars.Length);
                        File.AppendAllText(CombineWorkDir("标书\\TBFileInfo.xml"), new String(chars, 0, readCount));
                        //文件是否读取结束
                        isEnd = reader.Peek() == -1;
                    } while (!isEnd);
                }
                //获取尾部的信息并保存入已新建的xml文件
                File.AppendAllText(CombineWorkDir("标书\\TBFileInfo.xml"), cryptographString.Substring(headInfo + 20));
            }

            #endregion

            #region 文件验证
            pbar.SetPercent(60, "正在验证文件");
            try
            {
                // Both per-envelope cipher outputs are appended to, so both are deleted first.
                GFileHelper.FileDelete(CombineWorkDir("标书\\DecryptTBFileInfo.xml"), 5);
                GFileHelper.FileDelete(CombineWorkDir("标书\\Decrypt0.zip.base64Enc"), 5);
                GFileHelper.FileDelete(CombineWorkDir("标书\\Decrypt1.zip.base64Enc"), 5);

                // Single split method; unlike the one-envelope path there is no block-based
                // fallback.
                int seek = 0;//计算xml文档的字符数量
                int cryptographStart = -1;//结果值必须置为-1表示不存在该节点
                int cryptographEnd = -1;//结果值必须置为-1表示不存在该节点
                // Index of the separator's '*', where the first cipher text ends.
                int cryptographStage1End = -1;//第一信封加密内容的结束位置
                using (TextReader reader = File.OpenText(CombineWorkDir("标书\\TBFileInfo.xml")))
                {
                    while (reader.Peek() != -1)
                    {
                        char start = (char)reader.Read(); seek++;
                        if (start == '<')
                        {
                            char[] _arr = new char[12];
                            int _seek = 0;
                            for (; _seek < _arr.Length && reader.Peek() != -1; _seek = _arr[_seek] == '<' ? 0 : _seek + 1) { _arr[_seek] = (char)reader.Read(); seek++; }//遍历看看是否是结束了
                            if (new String(_arr, 0, _arr.Length) == "Cryptograph>")
                                cryptographStart = seek;
                            if (new String(_arr, 0, _arr.Length) == "/Cryptograph")
                                cryptographEnd = seek - 13;
                        }
                        else if (cryptographStart >= 0 && cryptographEnd == -1 && start == '*')
                        {
                            // Inside the content, a '*' triggers reading four characters, and
                            // another '*' restarts collection. If they are "_@_#", seek − 5 is the
                            // '*' index: content "AB*_@_#CD" starting at index 16 gives seek 23
                            // after the separator and cryptographStage1End 18.
                            char[] _arr = new char[4];
                            int _seek = 0;
                            for (; _seek < _arr.Length && reader.Peek() != -1; _seek = _arr[_seek] == '*' ? 0 : _seek + 1) { _arr[_seek] = (char)reader.Read(); seek++; }//遍历看看是否是结束了
                            if (new String(_arr, 0, _arr.Length) == "_@_#")
                                cryptographStage1End = seek - 5;
                        }
                    }
                }

                //存在该节点并且加密内容的起始和结束位置都应该被捕获到
                if (!(seek > 0 && cryptographStart > -1)
                    || !(cryptographEnd > -1 && cryptographStage1End > -1))
                    throw new Exception("验证文件拆分失败，请尝试重新生成。");

                // Pass two writes the head, the first cipher text up to cryptographStage1End into
                // Decrypt0, skips the 5 separator characters, writes the rest up to cryptographEnd
                // into Decrypt1, then the tail.
                using (TextReader reader = File.OpenText(CombineWorkDir("标书\\TBFileInfo.xml")))
                {
                    Char[] arr = new char[cryptographStart];

                    reader.Read(arr, 0, arr.Length);
                    File.AppendAllText(CombineWorkDir("标书\\DecryptTBFileInfo.xml"), new String(arr, 0, arr.Length));

                    int _currentCount = cryptographStart;
                    while (_currentCount < cryptographStage1End)
                    {
                        // Same 5,000,000-character chunking as the one-envelope split.
                        var readLength = _currentCount + 5000000 <= cryptographStage1End ? 5000000 : cryptographStage1End - _currentCount;
                        arr = new char[readLength];
                        _currentCount += reader.Read(arr, 0, arr.Length);
                        File.AppendAllText(CombineWorkDir("标书\\Decrypt0.zip.base64Enc"), new String(arr, 0, arr.Length));
                    }

                    arr = new char[5];
                    reader.Read(arr, 0, arr.Length);//跳过*_@_#分隔符即跳过5位字符

                    // The counter jumps past the separator to match the reader position: 18 + 5 =
                    // 23 in the example.
                    _currentCount = cryptographStage1End + 5;
                    while (_currentCount < cryptographEnd)
                    {
                        var readLength = _currentCount + 5000000 <= cryptographEnd ? 5000000 : cryptographEnd - _currentCount;
                        arr = new char[readLength];
                        _currentCount += reader.Read(arr, 0, arr.Length);
                        File.AppendAllText(CombineWorkDir("标书\\Decrypt1.zip.base64Enc"), new String(arr, 0, arr.Length));
                    }

                    // Tail from "</Cryptograph>" to the end of the file.
                    arr = new char[seek - cryptographEnd];
                    reader.Read(arr, 0, arr.Length);
                    File.AppendAllText(CombineWorkDir("标书\\DecryptTBFileInfo.xml"), new String(arr, 0, arr.Length));
                }

                #region 读取内容进行验证
                var _thisDoc = new XmlDocument();
                _thisDoc.Load(CombineWorkDir("标书\\DecryptTBFileInfo.xml"));
                // Replacing the separator with ★ before splitting turns "E0*_@_#E1" into "E0" and
                // "E1", used for envelopes 0 and 1.
                var _allDecryptAESKey = _thisDoc.SelectSingleNode("//DigitalEnvelope")?.InnerText.Replace("*_@_#", "★").Split('★');
                // Takes "OKey*_@_#OKey1" before the first ★ and splits it the same way.
                var _allOrgHash = _thisDoc.SelectSingleNode("//OrgHash")?.InnerText?.Split('★')[0].Replace("*_@_#", "★").Split('★');
                //由于Decrypt0和Decrypt1的文件信息以及DecryptAESKey不同需要为每一份文件都进行验证
                for (int _seek = 0; _seek < 2; _seek++)
                {
                    // Each half is decrypted with its own envelope value and OrgHash part into
                    // Decrypt0.zip or Decrypt1.zip, unzipped under CombineUnZipDir, and must
                    // contain TB.xml with TBFiles entries.
                    var _currentDecryptAESKey = _allDecryptAESKey[_seek];
                    var _currentOrgHash = _allOrgHash[_seek];
                    GIssuance.SecurityService<ISecurityExtensionForEpoint>().DecryptAndValidateFile(CombineWorkDir("标书\\Decrypt" + _seek + ".zip.base64Enc"), CombineWorkDir("标书\\Decrypt" + _seek + ".zip"), _currentDecryptAESKey, _currentOrgHash, DataModel<DModel>.Current.招标加密公钥);


                    GIssuance.Zip.UnZip(CombineWorkDir("标书\\Decrypt" + _seek + ".zip"), CombineUnZipDir("标书\\Decrypt" + _seek));
                    //验证加密后的压缩包文件中的消息是否完整
                    if (!GIssuance.File.IsExists(CombineUnZipDir("标书\\Decrypt" + _seek + "\\TB.xml")))
                        throw new Exception("验证不通过[缺失 TB.xml]");

                    var thisFileInfoDoc = new XmlDocument();
                    thisFileInfoDoc.Load(CombineUnZipDir("标书\\Decrypt" + _seek + "\\TB.xml"));


                    var thisTBFiles = thisFileInfoDoc.SelectNodes("XiangMuInfo/BiaoShu/TBFiles");
                    if (thisTBFiles == null || thisTBFiles.Count == 0)
                    {
                        throw new Exception("标书文件里投标文件目录缺失,请重新生成标书！");
                    }
                }
                #endregion

            }
            catch
            {
                #region 清理工作目录
                // Any failure deletes the 标书 work tree before rethrowing; the output folder is
                // still untouched.
                GFileHelper.DirectoryDelete(CombineWorkDir(string.Format("标书")), 5);
                #endregion
                throw;
            }
            #endregion

            #region 落地输出
            pbar.SetPercent(65, "落地输出文件");
            // Three outputs after verification: the joined encrypted file and both plain zips,
            // named （不加密技术标） and （不加密经济标）.
            GFileHelper.FileCopy(CombineWorkDir("标书\\TBFileInfo.xml"), Path.Combine(OutPath, DataModel<DModel>.Current.BuildFileName + "（加密）" + ServiceManager.Region.扩展名.投标文件), 5);
            //直接以压缩包格式输出该未加密文件内容
            GFileHelper.FileCopy(CombineWorkDir("标书\\技术标文件.zip"), Path.Combine(OutPath, DataModel<DModel>.Current.BuildFileName + "（不加密技术标）" + ServiceManager.Region.扩展名.未加密投标文件), 5);
            GFileHelper.FileCopy(CombineWorkDir("标书\\商务标文件.zip"), Path.Combine(OutPath, DataModel<DModel>.Current.BuildFileName + "（不加密经济标）" + ServiceManager.Region.扩展名.未加密投标文件), 5);

            pbar.SetPercent(99, "生成成功");
            #endregion

            #region 提醒
            DataModel<DModel>.Current.最后一次生成时间 = DateTime.Now;
            // Last location points at the encrypted file.
            DataModel<DModel>.Current.最后一次标书位置 = Path.Combine(OutPath, DataModel<DModel>.Current.BuildFileName + "（加密）" + ServiceManager.Region.扩展名.投标文件);
            //增加用户积分并提示
            var content = BraletorPayHelper.AddUserPointsToPlatform();
            GMessageHelper.ShowSuccessInfo(new string[] { "标书生成成功！", content, "(注意：开标时请携带加密文件时使用的CA锁！)" });
            Process.Start(OutPath);
            #endregion
        }

        /// <summary>
        /// Zips one file and returns the zip's bytes as Base64. The zip is written beside the
        /// source with its extension swapped, e.g. C:\w\a.pdf gives C:\w\a.zip, after deleting any
        /// file already there; the entry inside is named title plus the source extension. The zip
        /// stays on disk.
        /// </summary>
        private string GetFileBase64Str(string filePath, string title)
        {
            string oulogFile = Path.ChangeExtension(filePath, ".zip");
            GFileHelper.FileDelete(oulogFile, 5);
            ZipHelper.ZipOneFile(filePath, oulogFile, title + Path.GetExtension(filePath));
            FileStream stream = File.OpenRead(oulogFile);
            // The whole zip is held in memory before encoding; Base64 output is four characters
            // per three bytes, about 4/3 of the zip size.
            byte[] datas = new byte[stream.Length];
            stream.Read(datas, 0, (int)stream.Length);
            stream.Close();
            return Convert.ToBase64String(datas);
        }

        /// <summary>
        /// 输出选中的企业库（新点诚信库）信息
        /// </summary>
        /// <param name="basePath">基础路径</param>
        private void PrintOutBRIRALINInfo(string basePath)
        {
            #region 组织数据
            //创建文件保存的文件夹
            GFileHelper.DirectoryCreate(CombineWorkDir(string.Format("标书\\{0}\\HyData", basePath)), 5);
            // HyData is created even with no enterprise entries, so the folder exists in every
            // package that calls this. Only the first enterprise entry is used; its QY_XML file
            // under the work folder's 企业库 is filtered and saved as HyData\hyChoose.xml.
            if (G7BRIRALIN.企业.Count > 0)
            {
                var thisEntity = G7BRIRALIN.企业[0];
                XmlDocument thisDoc = new XmlDocument(); thisDoc.Load(Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "企业库", thisEntity.QY_XML));
                // Each Main element's Type decides which children survive: A0 keeps all, A1 to A12
                // keep only items whose GUID matches an entry marked 是否选中 in the matching
                // collection, and any other type loses all children.
                foreach (XmlElement thisNode in thisDoc.SelectNodes("ZhengType/Main"))
                {
                    switch (thisNode.ReadAttribute("Type"))
                    {
                        case "A0"://常规信息
                            break;
                        case "A1"://项目负责人
                            // Children to remove are gathered first and removed after the loop, so
                            // the node list being enumerated isn't changed mid-iteration. An item
                            // whose GUID has no matching entry gives null, and null != true, so it
                            // is removed as well.
                            var A1list = new List<XmlNode>();
                            foreach (XmlElement thisChild in thisNode.SelectNodes("PMItem"))
                                if (thisEntity.项目负责人.FirstOrDefault(p => p.唯一标识 == thisChild.SelectSingleNode("PMGuid").InnerText)?.是否选中 != true)
                                    A1list.Add(thisChild);
                            foreach (var removeNode in A1list)
                                thisNode.RemoveChild(removeNode);
                            break;
                        case "A3"://项目经理
                            // A3 items are matched through XMGLPMGuid against the same 项目负责人
                            // collection as A1.
                            var A3list = new List<XmlNode>();
                            foreach (XmlElement thisChild in thisNode.SelectNodes("XMItem"))
                                if (thisEntity.项目负责人.FirstOrDefault(p => p.唯一标识 == thisChild.SelectSingleNode("XMGLPMGuid").InnerText)?.是否选中 != true)
                                    A3list.Add(thisChild);
                            foreach (var removeNode in A3list)
                                thisNode.RemoveChild(removeNode);
                            break;
                        case "A5":
                            var A5list = new List<XmlNode>();
                            foreach (XmlElement thisChild in thisNode.SelectNodes("YJItem"))
                                if (thisEntity.企业业绩.FirstOrDefault(p => p.唯一标识 == thisChild.SelectSingleNode("YJGuid").InnerText)?.是否选中 != true)
                                    A5list.Add(thisChild);
                            foreach (var removeNode in A5list)
                                thisNode.RemoveChild(removeNode);
                            break;
                        case "A6":
                            var A6list = new List<XmlNode>();
                            foreach (XmlElement thisChild in thisNode.SelectNodes("CWItem"))
                                if (thisEntity.财务状况.FirstOrDefault(p => p.唯一标识 == thisChild.SelectSingleNode("CWGuid").InnerText)?.是否选中 != true)
                                    A6list.Add(thisChild);
                            foreach (var removeNode in A6list)
                                thisNode.RemoveChild(removeNode);
                            break;
                        case "A7":
                            var A7list = new List<XmlNode>();
                            foreach (XmlElement thisChild in thisNode.SelectNodes("HJItem"))
                                if (thisEntity.企业信誉.FirstOrDefault(p => p.唯一标识 == thisChild.SelectSingleNode("HJGuid").InnerText)?.是否选中 != true)
                                    A7list.Add(thisChild);
                            foreach (var removeNode in A7list)
                                thisNode.RemoveChild(removeNode);
                            break;
                        case "A8":
                            var A8list = new List<XmlNode>();
                            foreach (XmlElement thisChild in thisNode.SelectNodes("SSItem"))
                                if (thisEntity.诉讼仲裁.FirstOrDefault(p => p.唯一标识 == thisChild.SelectSingleNode("SSGuid").InnerText)?.是否选中 != true)
                                    A8list.Add(thisChild);
                            foreach (var removeNode in A8list)
                                thisNode.RemoveChild(removeNode);
                            break;
                        case "A9":
                            var A9list = new List<XmlNode>();
                            // A9 uses the same YJItem and YJGuid names as A5 but checks
                            // 正在施工项目和新承接项目情况.
                            foreach (XmlElement thisChild in thisNode.SelectNodes("YJItem"))
                                if (thisEntity.正在施工项目和新承接项目情况.FirstOrDefault(p => p.唯一标识 == thisChild.SelectSingleNode("YJGuid").InnerText)?.是否选中 != true)
                                    A9list.Add(thisChild);
                            foreach (var removeNode in A9list)
                                thisNode.RemoveChild(removeNode);
                            break;
                        case "A12"://增加投标用的证明材料
                            var A12list = new List<XmlNode>();
                            foreach (XmlElement thisChild in thisNode.SelectNodes("ZMItem"))
                                if (thisEntity.其他投标用证明材料.FirstOrDefault(p => p.唯一标识 == thisChild.SelectSingleNode("ZMGuid").InnerText)?.是否选中 != true)
                                    A12list.Add(thisChild);
                            foreach (var removeNode in A12list)
                                thisNode.RemoveChild(removeNode);
                            break;
                        default:
                            // Unlisted types keep the Main element itself but none of its
                            // children.
                            var Anyother = new List<XmlNode>();
                            foreach (XmlElement thisChild in thisNode.ChildNodes)
                                Anyother.Add(thisChild);
                            foreach (var removeNode in Anyother)
                                thisNode.RemoveChild(removeNode);
                            break;
                    }
                }
                XmlDocument file = new XmlDocument();
                // Wraps the filtered root in HyInfo, e.g.
                // <HyInfo><ZhengType>…</ZhengType></HyInfo>, before saving it into the given
                // envelope's HyData folder.
                file.LoadXml(string.Format("<HyInfo>{0}</HyInfo>", thisDoc.DocumentElement.OuterXml));//hyInfo
                file.Save(CombineWorkDir(string.Format("标书\\{0}\\HyData\\hyChoose.xml", basePath)));
            }
            #endregion
        }

        /// <summary>
        /// Uppercase hex SHA-1 of a file: BitConverter gives "AB-CD-…", and removing the dashes
        /// leaves 40 hex characters. Exceptions such as a missing file reach the caller.
        /// </summary>
        private static string GetFileHash(string path)
        {
            SHA1 md = SHA1.Create();
            FileStream fs = new FileStream(path, FileMode.Open);
            byte[] result = md.ComputeHash(fs);
            fs.Close();
            return BitConverter.ToString(result).Replace("-", "");
        }
        /// <summary>
        /// Same 40-character uppercase hex SHA-1 as GetFileHash, built with X2 formatting, but any
        /// exception returns an empty string instead of reaching the caller.
        /// </summary>
        public static string getSHA1FromFile(string pathName)
        {
            string hashCode = string.Empty;
            try
            {
                FileStream inputStream = new FileStream(pathName, FileMode.Open);
                System.Security.Cryptography.SHA1 _SHA1 = new SHA1CryptoServiceProvider();
                byte[] calculateHash = _SHA1.ComputeHash(inputStream);
                inputStream.Close();
                System.Text.StringBuilder result = new System.Text.StringBuilder();
                for (int i = 0; i < calculateHash.Length; i++)
                {
                    result.Append(calculateHash[i].ToString("X2"));
                }
                return result.ToString();
            }
            catch
            {
                return hashCode;
            }
        }

        /// <summary>
        /// Resolves a relative path against the current solution's work folder; every 标书 path and
        /// the templates under 标书生成\模板 go through it.
        /// </summary>
        private static string CombineWorkDir(string value)
        {
            return System.IO.Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, value);
        }
        /// <summary>
        /// Static, so shared by every instance. Empty means CombineUnZipDir picks a new folder on
        /// its next call.
        /// </summary>
        private static string TempUnZipPath = "";
        /// <summary>
        /// Lazily creates a base of the temp directory\GEBUNZIP\&lt;new GUID&gt;, then reuses it
        /// for every later call until TempUnZipPath is emptied again, so verification unzips within
        /// one process share that GUID folder.
        /// </summary>
        private static string CombineUnZipDir(string value)
        {
            if (string.IsNullOrEmpty(TempUnZipPath))
                TempUnZipPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "GEBUNZIP", Guid.NewGuid().ToString());
            return System.IO.Path.Combine(TempUnZipPath, value);
        }
    }
}
