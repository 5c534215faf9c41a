/*
 * Builds an encrypted bid package from the current structure and data models, and separately
 * exports chapter PDFs plus a merged print PDF. Execute runs pre-checks (overwrite prompt, payment
 * outside develop mode, seal and CA checks outside debug mode) and then calls
 * IssuanceBidForOneEnvelope. That method stages files in the work directory, compiles XML
 * descriptors, then zips, signs and encrypts the package. It unpacks the result in a temporary
 * folder to verify it before copying it to the output path. CombineUnZipDir and Export_PDFFiles
 * share the static TempUnZipPath field, so export must set it before copying and clear it
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Windows;
using TORVIVO.Framework;
using TORVIVO.ComnBidderV5;
using DataModel = TORVIVO.Framework.DataModel<TORVIVO.ComnBidderV5.DModel>;
using StructureModel = TORVIVO.Framework.StructureModel<TORVIVO.ComnBidderV5.GModel>;

namespace TORVIVO.Bidder.VeltaBex
{
    public class TorleToIssuanceAtom : IssuanceAtom
    {
        /// <summary>
        /// Zipped package size before encryption, in whole megabytes rounded up; it is assigned
        /// during packaging and logged by Execute, so a run that fails earlier logs whatever value
        /// an earlier run left, or null.
        /// </summary>
        public string UnEncryptFileSize { get; set; }
        /// <summary>
        /// Exceptions are caught, logged and shown here rather than propagated; result and message
        /// feed the issuance log written in finally, together with the start time recorded first.
        /// </summary>
        public override void Execute(System.Xml.XmlNode xml)
        {
            DateTime dtStart = DateTime.Now;
            bool result = false;
            string message = string.Empty;
            try
            {
                string dirPath = System.IO.Path.Combine(DataModel.Current.BuildFilePath, DataModel.Current.BuildFileName);
                // Declining the overwrite prompt returns before any work, but the finally block
                // still writes a log entry with result false.
                if (Directory.Exists(dirPath) && !GMessageHelper.Question("该路径已存在同名文件夹，确定覆盖吗？"))
                    return;

                pbar.SetPercent(10, null);

                // Payment and platform fields are handled only outside develop mode.
                if (!ServiceManager.IsInDevelop)
                {
                    StructureModel.Current.平台编码 = "GEB0014";
                    StructureModel.Current.平台地区 = "江苏泰州";

                    var chk = new CheckPayHelper();
                    // When unpaid, the payment page is opened through GApplication.Invoke; a false
                    // return from it ends generation without an error message.
                    if (!chk.CheckIsPayedNew() && !GApplication.Invoke(() => ((ServiceManager.g7JsAdapter.business as ComnBidderV5.JsBusinessAdapter).pay).openDirectPaymentPage("支付并生成投标文件", "scwj")))
                    {
                        return;
                    }
                    // Payment is checked again after the page reports success, and generation
                    // stops silently unless it now passes.
                    if (!chk.CheckIsPayedNew())
                        return;
                }

                pbar.SetPercent(15, "正在检查签章");
                // Outside debug mode, every signature-file entry that has an output file needing a
                // signature must carry at least one seal, or the whole run fails with that entry's
                // title.
                if (!ServiceManager.IsDebug)
                    foreach (var item in StructureModel.Current.签章文件)
                    {
                        if (item.OutFile == null) continue;
                        if (item.OutFile.IsNeedSignature && GSignature.GetSealCount(item.OutFile.OutFilePath()) <= 0)
                            throw new Exception(string.Format("{0} 没有签章或者签章后没有保存", item.Title));
                    }

                pbar.SetPercent(20, "正在检查CA锁");
                if (!ServiceManager.IsDebug)
                {
                    String CAName = GIssuance.Security.Service.GetCAName();

                    if (string.IsNullOrEmpty(CAName)) throw new Exception("未能读取CA锁中的单位名称，请插入正确的CA锁！");
                    // The CA name must equal 投标人 exactly by ordinary string comparison; any
                    // difference in text stops generation.
                    if (CAName != DataModel.Current.投标人) throw new Exception(string.Format("文件的投标单位名称【{0}】与当前锁【{1}】不一致，请调整后再生成！", DataModel.Current.投标人, CAName));
                }

                // Double-envelope bids throw, so they end in the catch block and are logged as
                // failures.
                if (DataModel.Current.是否双信封开标)
                {
                    throw new Exception("暂不支持双信封文件");
                }
                else
                {
                    IssuanceBidForOneEnvelope(dirPath);
                }

                // Reached only after the package was built and copied out; the output folder is
                // then opened with Process.Start.
                string connectionStr = BraletorPayHelper.AddUserPointsToPlatform();
                GMessageHelper.ShowSuccessInfo("标书生成成功！", connectionStr, "建议开标前，将已上传平台的投标文件重新下载，打开查看，确认上传完整。");
                System.Diagnostics.Process.Start(dirPath);
                result = true;
            }
            catch (Exception ex)
            {
                result = false;
                message = ex.Message.ToString();
                ServiceManager.LogAndShow(ex);
            }
            finally
            {
                DaldarenLogHelper.Write_IssuanceLog(UnEncryptFileSize, result, message, dtStart);
            }
        }

        /// <summary>
        /// OutPath is the final destination folder; the 标书 work folder is deleted first so no files
        /// from an earlier run end up in the package.
        /// </summary>
        private void IssuanceBidForOneEnvelope(string OutPath)
        {
            GFileHelper.DirectoryDelete(CombineWorkDir("标书"), tryCount: 5);

            pbar.SetPercent(20, "正在组织文件");
            foreach (var item in StructureModel.Current.编制文件)
            {
                if (item.OutFile == null) continue;
                // The "pdf" tag overrides the packaged file name; when it yields null the output
                // file's own name is used.
                string destFileName = item.Tags.TagValue("pdf") ?? Path.GetFileName(item.OutFile.OutFilePath());

                // The folder chosen here (Attachment for web-file custom nodes, AllPdf otherwise)
                // must match the path written into PdfXml later, or verification reports the file
                // as missing.
                if (item.FileSegment is 自定义节点 && item.FileSegment.BindForm == "PM_章节文件_WebFile")
                {
                    GFileHelper.FileCopy(item.OutFile.OutFilePath(), CombineWorkDir(string.Format(@"标书\投标文件\Attachment\{0}", destFileName)), tryCount: 5);
                }
                else if (item.FileSegment is 清单节点)
                {
                    清单节点 nd = item.FileSegment as 清单节点;
                    // The list source file is renamed to 清单TB while keeping its extension, so a
                    // source ending in ".xml" becomes 清单TB.xml.
                    GFileHelper.FileCopy(((PDF节点)nd).UserSourceFilePath(), CombineWorkDir(string.Format(@"标书\投标文件\清单TB{0}", Path.GetExtension(((PDF节点)nd).UserSourceFilePath()))), tryCount: 5);
                    // The zbbqfile tag holds a path relative to the work directory; the file is
                    // copied into the package under its own file name.
                    if (item.Tags.Contains(p => p.Key == "zbbqfile"))
                        GFileHelper.FileCopy(CombineWorkDir(item.Tags.TagValue("zbbqfile")),
                            CombineWorkDir(string.Format(@"标书\投标文件\{0}", Path.GetFileName(item.Tags.TagValue("zbbqfile")))), tryCount: 5);

                    GFileHelper.FileCopy(item.OutFile.OutFilePath(), CombineWorkDir(string.Format(@"标书\投标文件\AllPdf\{0}", destFileName)), tryCount: 5);
                }
                else
                {
                    GFileHelper.FileCopy(item.OutFile.OutFilePath(), CombineWorkDir(string.Format(@"标书\投标文件\AllPdf\{0}", destFileName)), tryCount: 5);
                }
            }
            GFileHelper.FileCopy(CombineWorkDir(@"招标书\Menu.xml"), CombineWorkDir(@"标书\投标文件\Menu.xml"), tryCount: 5);
            GFileHelper.FileCopy(CombineWorkDir(@"招标书\TenderMenu.xml"), CombineWorkDir(@"标书\投标文件\TenderMenu.xml"), tryCount: 5);
            GFileHelper.DirectoryCopy(CombineWorkDir(@"招标书\Xml"), CombineWorkDir(@"标书\投标文件\Xml"));

            pbar.SetPercent(35, "正在组织数据");
            DataInterfaceModel dataInterfaceModel = new DataInterfaceModel();

            // Lists are cleared so they hold only entries built in this run.
            dataInterfaceModel.开标一览表.Clear();
            foreach (var item in StructureModel.Current.开标信息)
            {
                // Each 开标信息 entry becomes one row: name and key come from its tags, the value from
                // DataModel indexed by the entry's Name, and custom is always "True".
                dataInterfaceModel.开标一览表.Add(new MTBInfo()
                {
                    name = item.Tags.TagValue("name"),
                    isreadonly = item.IsReadonly.ToSafeString(""),
                    custom = "True",
                    key = item.Tags.TagValue("key"),
                    Value = DataModel.Current[item.Name]
                });
            }

            dataInterfaceModel.原件复印件.Clear();
            // Only web-file custom nodes under the node titled 原件复印件 are recorded, and filepath
            // uses the same name as the Attachment copy made above.
            foreach (var pRoot in StructureModel.Current.编制文件.FindAllChilds(StructureModel.Current.编制文件.FirstOrDefault(p => p.Title == "原件复印件")))
            {
                if (pRoot.OutFile == null) continue;

                string destFileName = pRoot.Tags.TagValue("pdf") ?? Path.GetFileName(pRoot.OutFile.OutFilePath());
                if (pRoot.FileSegment is 自定义节点 && pRoot.FileSegment.BindForm == "PM_章节文件_WebFile")
                {
                    dataInterfaceModel.原件复印件.Add(new MFile()
                    {
                        file = pRoot.Tags.TagValue("files"),
                        name = pRoot.Title,
                        attachmentid = pRoot.Tags.TagValue("attachmentids"),
                        filepath = destFileName
                    });
                }
            }

            dataInterfaceModel.资格审查资料.Clear();
            foreach (var pRoot in StructureModel.Current.编制文件.FindAllChilds(StructureModel.Current.编制文件.FirstOrDefault(p => p.Title == "资格审查复印件")))
            {
                if (pRoot.OutFile == null) continue;

                string destFileName = pRoot.Tags.TagValue("pdf") ?? Path.GetFileName(pRoot.OutFile.OutFilePath());
                if (pRoot.FileSegment is 自定义节点 && pRoot.FileSegment.BindForm == "PM_章节文件_WebFile")
                {
                    dataInterfaceModel.资格审查资料.Add(new MFile()
                    {
                        file = pRoot.Tags.TagValue("files"),
                        name = pRoot.Title,
                        attachmentid = pRoot.Tags.TagValue("attachmentids"),
                        filepath = destFileName
                    });
                }
            }
            // These run after the tender Xml folder is copied, so the compiled descriptors are
            // written into that same package folder.
            GIssuance.Xml.RunCompile(CombineWorkDir(@"标书生成\模板\CopyFile.xml"), CombineWorkDir(@"标书\投标文件\Xml\CopyFile.xml"), dataInterfaceModel, typeof(DataInterfaceExtension));
            GIssuance.Xml.RunCompile(CombineWorkDir(@"标书生成\模板\CopyFileZGSC.xml"), CombineWorkDir(@"标书\投标文件\Xml\CopyFileZGSC.xml"), dataInterfaceModel, typeof(DataInterfaceExtension));
            GIssuance.Xml.RunCompile(CombineWorkDir(@"标书生成\模板\HostInfo.xml"), CombineWorkDir(@"标书\投标文件\Xml\HostInfo.xml"), dataInterfaceModel, typeof(DataInterfaceExtension));
            GIssuance.Xml.RunCompile(CombineWorkDir(@"标书生成\模板\TenderInfo.xml"), CombineWorkDir(@"标书\投标文件\Xml\TenderInfo.xml"), dataInterfaceModel, typeof(DataInterfaceExtension));

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.Load(CombineWorkDir(@"标书生成\模板\PdfXml.xml"));
            XmlNode pRootNode = xmlDoc.SelectSingleNode("//menus");
            Dictionary<string, XmlNode> refObjs = new Dictionary<string, XmlNode>();
            // Builds a menu tree mirroring 编制文件: only items with an xmlnode tag produce elements.
            // Each element attaches to its nearest ancestor that produced one, or to the menus
            // root. For example, with A (tagged) > B (untagged) > C (tagged), C goes under A.
            // Parents must be enumerated before children for this lookup to find them.
            foreach (var item in StructureModel.Current.编制文件)
            {
                string element_node = item.Tags.TagValue("xmlnode");
                if (string.IsNullOrEmpty(element_node)) continue;

                XmlElement element = CreatePdfXmlElement(xmlDoc, element_node, item.Title);
                if (item.OutFile != null)
                {
                    string destFileName = item.Tags.TagValue("pdf") ?? Path.GetFileName(item.OutFile.OutFilePath());
                    bool isAttachmentsFile = item.FileSegment is 自定义节点 && item.FileSegment.BindForm == "PM_章节文件_WebFile";

                    // Items without an output file keep an empty element and act only as
                    // containers for their children.
                    element.InnerText = isAttachmentsFile ? string.Format(@"Attachment\{0}", destFileName) : string.Format("AllPdf\\{0}", destFileName);
                }

                DocumentNode curP = StructureModel.Current.编制文件.FindParent(item);
                while (curP != null && !refObjs.ContainsKey(curP.Catalog))
                    curP = StructureModel.Current.编制文件.FindParent(curP);

                if (curP == null) pRootNode.AppendChild(element);
                else refObjs[curP.Catalog].AppendChild(element);

                // Dictionary.Add throws on a repeated key, so Catalog values must be unique among
                // tagged items.
                refObjs.Add(item.Catalog, element);

            }
            xmlDoc.Save(CombineWorkDir(@"标书\投标文件\Xml\PdfXml.xml"));


            pbar.SetPercent(40, "正在打包文件");
            GIssuance.Zip.ZipFolder(CombineWorkDir(@"标书\投标文件"), CombineWorkDir(@"标书\投标文件.zip"));
            // A 1.2 MB zip gives Math.Ceiling(1.2) = 2, recorded as "2MB"; the size is set before
            // the limit check so oversize packages are still logged.
            this.UnEncryptFileSize = string.Format("{0}MB", Math.Ceiling(new FileInfo(CombineWorkDir(@"标书\投标文件.zip")).Length / 1024.0 / 1024.0));
            // The limit is 524,288,000 bytes, compared against the exact zip length.
            if (new FileInfo(CombineWorkDir(@"标书\投标文件.zip")).Length > 500 * 1024 * 1024) {
                throw new Exception("投标文件大小不能超过500M！");
            }

            pbar.SetPercent(45, "正在加密文件");
            GFileHelper.DirectoryCreate(CombineWorkDir(@"标书\OutPut"), tryCount: 5);
            // The zip is signed and encrypted into CA.TBWJ, and the digital envelope text goes to
            // CA.txt beside it; verification reads both back.
            GIssuance.Security.SignAndEncrypt(CombineWorkDir(@"标书\投标文件.zip"), CombineWorkDir(@"标书\OutPut\CA.TBWJ"));
            File.WriteAllText(CombineWorkDir(@"标书\OutPut\CA.txt"), GIssuance.Security.数字信封);

            // The outer zip comment holds a prefix followed by the signature and public key
            // separated by '|', which the verification step parses.
            GIssuance.Zip.BuildBidFileEx(CombineWorkDir(@"标书\OutPut"), CombineWorkDir(@"标书\tbfile.zip"), string.Format("投标文件：{0}|{1}", GIssuance.Security.数字签名, GIssuance.Security.签名公钥));

            pbar.SetPercent(60, "正在验证文件");
            // Round trip of the finished file: unzip, decrypt with the CA.txt key, verify the
            // signature, unzip again and check the required files. Any failure deletes the whole
            // 标书 work folder and rethrows, so nothing reaches OutPath.
            try
            {
                var comment = GIssuance.Zip.ReadComment(CombineWorkDir(@"标书\tbfile.zip"));
                GIssuance.Zip.UnZip(CombineWorkDir(@"标书\tbfile.zip"), CombineUnZipDir(@"标书\tbfile"));

                string bidKey = File.ReadAllText(CombineUnZipDir(@"标书\tbfile\CA.txt"));
                GIssuance.Security.Decrypt(CombineUnZipDir(@"标书\tbfile\CA.TBWJ"), CombineUnZipDir(@"标书\tbfile\Decrypt.zip"), bidKey);

                // Index 0 is the signature and index 1 the public key, matching the order used
                // when the comment was written.
                string sign = comment.文件标识.Replace("投标文件：", "").Split('|')[0];
                string pubkey = comment.文件标识.Replace("投标文件：", "").Split('|')[1];
                GIssuance.Security.VerifySign(CombineUnZipDir(@"标书\tbfile\Decrypt.zip"), sign, pubkey);
                GIssuance.Zip.UnZip(CombineUnZipDir(@"标书\tbfile\Decrypt.zip"), CombineUnZipDir(@"标书\tbfile\Decrypt"));

                if (!GIssuance.File.IsExists(CombineUnZipDir(@"标书\tbfile\Decrypt\Menu.xml"))) throw new Exception("验证不通过[缺失 Menu.xml]");
                if (!GIssuance.File.IsExists(CombineUnZipDir(@"标书\tbfile\Decrypt\TenderMenu.xml"))) throw new Exception("验证不通过[缺失 TenderMenu.xml]");
                if (!GIssuance.File.IsExists(CombineUnZipDir(@"标书\tbfile\Decrypt\Xml\TenderInfo.xml"))) throw new Exception("验证不通过[缺失 TenderInfo.xml]");
                if (!GIssuance.File.IsExists(CombineUnZipDir(@"标书\tbfile\Decrypt\Xml\HostInfo.xml"))) throw new Exception("验证不通过[缺失 HostInfo.xml]");
                if (!GIssuance.File.IsExists(CombineUnZipDir(@"标书\tbfile\Decrypt\Xml\PdfXml.xml"))) throw new Exception("验证不通过[缺失 PdfXml.xml]");

                XmlDocument tarXmlDoc = new XmlDocument();
                tarXmlDoc.Load(CombineUnZipDir(@"标书\tbfile\Decrypt\Xml\PdfXml.xml"));
                foreach (XmlElement item in tarXmlDoc.SelectNodes("//menu"))
                {
                    // A menu with no child elements must point to an existing file. A menu with
                    // children is checked only through its "child" elements.
                    if (!item.ChildNodes.OfType<XmlElement>().Any() && !GIssuance.File.IsExists(CombineUnZipDir(string.Format(@"标书\tbfile\Decrypt\{0}", item.InnerText.Trim()))))
                        throw new Exception(string.Format("验证不通过[缺失 {0}]", item.ReadAttribute("name", null).Trim()));

                    // Every child element must point to an existing file; its name attribute is
                    // used in the error.
                    foreach (XmlElement childItem in item.SelectNodes("child"))
                    {
                        if (!GIssuance.File.IsExists(CombineUnZipDir(string.Format(@"标书\tbfile\Decrypt\{0}", childItem.InnerText.Trim()))))
                            throw new Exception(string.Format("验证不通过[缺失 {0}]", childItem.ReadAttribute("name", null).Trim()));
                    }
                }
            }
            catch
            {
                GFileHelper.DirectoryDelete(CombineWorkDir(@"标书"), tryCount: 5);
                throw;
            }

            pbar.SetPercent(65, "落地输出文件");
            // The output name is BuildFileName followed by （加密） and the region's bid-file
            // extension.
            GFileHelper.FileCopy(CombineWorkDir(@"标书\tbfile.zip"), System.IO.Path.Combine(OutPath, string.Format("{0}（加密）{1}", DataModel.Current.BuildFileName, ServiceManager.Region.扩展名.投标文件)), tryCount: 5);

            pbar.SetPercent(99, "生成成功");
            // Time and location are recorded only after a successful copy.
            DataModel.Current.最后一次生成时间 = DateTime.Now;
            DataModel.Current.最后一次标书位置 = System.IO.Path.Combine(OutPath, string.Format("{0}（加密）{1}", DataModel.Current.BuildFileName, ServiceManager.Region.扩展名.投标文件));
        }

        /// <summary>
        /// Creates an element named by the item's xmlnode tag, with the item title in its name
        /// attribute; the caller places it in the tree.
        /// </summary>
        private XmlElement CreatePdfXmlElement(XmlDocument xml, string node, string name)
        {
            XmlElement result = xml.CreateElement(node);
            result.SetAttribute("name", name);
            return result;
        }

        static string CombineWorkDir(string value)
        {
            // Resolves a path relative to the current solution's work directory.
            return Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, value);
        }

        /// <summary>
        /// Shared by verification and export; an empty value means CombineUnZipDir creates a fresh
        /// folder on its next call.
        /// </summary>
        private static string TempUnZipPath = "";
        static string CombineUnZipDir(string value)
        {
            // The GUID folder under the temp path is chosen once and reused by later calls until
            // Export_PDFFiles clears the field, so repeated issuance runs in one process share it.
            if (string.IsNullOrEmpty(TempUnZipPath))
                TempUnZipPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "GEBUNZIP", Guid.NewGuid().ToString());
            return System.IO.Path.Combine(TempUnZipPath, value);
        }


        public override void ExportPDFFiles(string path, string name)
        {
            Export_PDFFiles(path, name);
        }
        public void Export_PDFFiles(string path, string fileName)
        {
            try
            {

                pbar.SetPercent(5, "正在准备导出PDF文件");

                // Export reuses CombineUnZipDir by pointing TempUnZipPath at path\fileName; this
                // must happen before any copy, and finally resets it.
                TempUnZipPath = System.IO.Path.Combine(path, fileName);
                GFileHelper.DirectoryDelete(System.IO.Path.Combine(TempUnZipPath, "投标文件按章节导出"), tryCount: 5);

                pbar.SetPercent(15, "正在按章节导出PDF文件");

                // Every item with an output file is copied the same way, named by its title made
                // safe as a file name plus the source extension, so a title 第一章 with ".pdf"
                // becomes 第一章.pdf.
                foreach (var item in StructureModel.Current.编制文件)
                {
                    if (item.OutFile == null) continue;

                    if (item.FileSegment is 技术标节点)
                    {
                        GFileHelper.FileCopy(item.OutFile.OutFilePath(), CombineUnZipDir(string.Format(@"投标文件按章节导出\{0}{1}", item.Title.ToSafeFileName(), Path.GetExtension(item.OutFile.OutFilePath()))), tryCount: 5);
                    }
                    else if (item.FileSegment is 自定义节点 && item.FileSegment.BindForm == "PM_章节文件_WebFile")
                    {
                        GFileHelper.FileCopy(item.OutFile.OutFilePath(), CombineUnZipDir(string.Format(@"投标文件按章节导出\{0}{1}", item.Title.ToSafeFileName(), Path.GetExtension(item.OutFile.OutFilePath()))), tryCount: 5);
                    }
                    else
                    {
                        GFileHelper.FileCopy(item.OutFile.OutFilePath(), CombineUnZipDir(string.Format(@"投标文件按章节导出\{0}{1}", item.Title.ToSafeFileName(), Path.GetExtension(item.OutFile.OutFilePath()))), tryCount: 5);
                    }

                }

                pbar.SetPercent(70, "正在下载企业库扫描件生成PDF中");

                // Writes the merged print PDF into the same export folder, which is then opened.
                MergPDF(TempUnZipPath, fileName);
                System.Diagnostics.Process.Start(TempUnZipPath);

            }
            catch (Exception ex)
            {
                // Failures are logged and shown, not rethrown.
                ServiceManager.LogAndShow("导出失败", ex);
            }
            finally
            {
                TempUnZipPath = string.Empty;
            }
        }

        /// <summary>
        /// Builds an outline tree from 签章文件 and merges the targets into one print PDF named
        /// FileName plus the print suffix, using temp.pdf under ExesRoot as the intermediate file.
        /// </summary>
        private static void MergPDF(string outPutPath, string FileName)
        {

            List<Outline> listFile = new List<Outline>();
            Dictionary<string, Outline> refObjs = new Dictionary<string, Outline>();
            foreach (var item in StructureModel.Current.签章文件)
            {
                var file = new Outline() { title = item.Title };
                var irefMuns = StructureModel.Current.签章文件.FindParent(item);
                // Only entries without a parent become top-level outlines.
                if( irefMuns == null ) listFile.Add(file);
                // A child is attached only if its parent was seen earlier; otherwise it appears in
                // neither the top-level list nor any parent's items.
                if( irefMuns !=null && refObjs.ContainsKey(irefMuns.Catalog))
                {
                    file.Parent = refObjs[irefMuns.Catalog];
                    if( file.Parent.items == null) file.Parent.items = new List<Outline>();
                    file.Parent.items.Add(file);
                }
                // Entries without an output file keep a null target and serve only as headings.
                if (item.OutFile != null) file.target = item.OutFile.OutFilePath();

                // Dictionary.Add throws on a repeated Catalog, so each entry's Catalog must be
                // unique.
                refObjs.Add(item.Catalog, file);
            }


            string tmpFile = Path.Combine(ServiceManager.ExesRoot, "temp.pdf");
            string outPutFile = Path.Combine(outPutPath, FileName + "_投标文件（打印用）.pdf");
            PDFHelper.MergePdfFilesInsertFileName(tmpFile, outPutFile, listFile, false, true, true, false);
        }
    }
}
