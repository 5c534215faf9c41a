/*
 * Builds a signed and encrypted single-envelope bid package from the current project's document
 * tree, then checks it by splitting, decrypting and unzipping it again. A second feature exports
 * the same chapters as one printable PDF, with scanned enterprise attachments added. Execute runs
 * the pre-checks and hands off to IssuanceBidForOneEnvelope. That method copies chapter files into
 * the work directory's 标书\投标文件 tree, fills a DataInterfaceModel and renders TB.xml and
 * TBFileInfo.xml from templates. It then zips, signs and encrypts the folder, splices the
 * ciphertext into TBFileInfo.xml and verifies the result before copying both outputs to the output
 * folder. The enterprise helpers write HyData\hyChoose.xml, either by pruning a legacy XML or by
 * filling one template copy per enterprise. Export_PDFFiles, CombineUnZipDir and MergPDF share the
 * static TempUnZipPath: Export_PDFFiles points it at the export folder and clears it when
 * finished.
 */
using TORVIVO.Bidder.RenroNor;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Text;
using System.Xml;
using TORVIVO.CompanyPkg;
using TORVIVO.Framework;
using TORVIVO.ComnBidderV5;
using System.Linq;
using System.Threading.Tasks;
using System.Net;
using System.Security.Cryptography;
using System.Diagnostics;

namespace TORVIVO.Bidder.FendaZo
{
    public class DorsaTraIssuanceAtom : IssuanceAtom
    {
        //文件大小
        public string UnEncryptFileSize { get; set; }
        /// <summary>
        /// Runs the whole build. It asks before reusing an existing output folder, enforces payment
        /// outside develop mode and checks seals and the CA lock outside debug mode, then builds a
        /// single-envelope package. Failures are logged and shown rather than rethrown. In every
        /// case the finally block closes the security service with the outcome and writes the
        /// issuance log with the start time, zip size and error text.
        /// </summary>
        public override void Execute(XmlNode xml)
        {
            // Taken before any check so the issuance log covers the full run, including the
            // payment dialogs.
            var StartTime = DateTime.Now;
            // Stays false when the method returns early (overwrite declined, payment not
            // completed). The finally block then closes the security service and logs the run as
            // unsuccessful with an empty ErrorInfo.
            bool is签名加密成功 = false;
            string ErrorInfo = string.Empty;
            try
            {
                // The service is initialised before any check because the finally block closes it
                // unconditionally, and the CA and encryption calls below depend on it.
                GIssuance.SecurityService<ISecurityExtensionForEpoint>().InitService();
                ServiceManager.DaldarenLogFrameworkAction(FnSort.CheckPay, null);
                // The output folder is BuildFilePath\BuildFileName. The encrypted and unencrypted
                // packages are copied into it only at the very end of IssuanceBidForOneEnvelope,
                // after verification.
                var OutPath = Path.Combine(DataModel<DModel>.Current.BuildFilePath, DataModel<DModel>.Current.BuildFileName);
                if (Directory.Exists(OutPath))
                {
                    // Declining returns before anything is deleted or built; the finally block
                    // still logs the run as failed.
                    if (!GMessageHelper.Question("该路径已存在同名文件夹，确定覆盖吗？")) return;
                }
                this.pbar.SetPercent(10);
                // Outside develop mode the fixed platform and region values are written into the
                // model and the payment gate runs; in develop mode both are skipped.
                if (!ServiceManager.IsInDevelop)
                {  //如果不是开发模式，使用静态信息
                    StructureModel<GModel>.Current.平台编码 = "GEB0002";
                    StructureModel<GModel>.Current.平台地区 = "江苏南通";
                    StructureModel<GModel>.Current.市编号 = "320600";
                    StructureModel<GModel>.Current.省编号 = "320000";
                    CheckPayHelper helper = new CheckPayHelper();
                    // Not logged in: the pay dialog is shown only when neither CheckIsPayedNew nor
                    // CheckIsPayedVIP reports payment.
                    if (!helper.CheckIsLogin())
                    {
                        bool ret = false;
                        if (!helper.CheckIsPayedNew() && !helper.CheckIsPayedVIP())
                            ret = GApplication.Invoke(() => GMessageHelper.ShowDialogWithBg(ServiceManager.CreateWindow(new WebBrowserDialogPageModel("framework", LocalWeb.ResourcePath("Resource/pay.html"), 600, 510, "支付并生成投标文件"))));
                        // A false dialog result leads to a second payment check, and the method
                        // returns only if payment is still missing. A true result continues
                        // without rechecking, and a user who had already paid skips both.
                        if (!ret) if (!helper.CheckIsPayedNew() && !helper.CheckIsPayedVIP()) return;
                    }
                    else
                    {
                        // A logged-in VIP continues at once. Otherwise the user-center VIP state
                        // is refreshed first, and the direct payment page opens only if the user
                        // is still unpaid.
                        if (!helper.CheckIsPayedVIP())
                        {
                            helper.CheckIs_UserCenterVIP();
                            if (!helper.CheckIsPayedNew() && !helper.CheckIsPayedVIP())
                            {
                                // A false result from the payment page stops generation
                                // immediately.
                                if (!GApplication.Invoke(() => (ServiceManager.g7JsAdapter.business as JsBusinessAdapter).pay.openDirectPaymentPage("支付并生成投标文件", "scwj"))) return;
                            }
                            // Even after the page returns true, payment must be confirmed again
                            // before the build may start.
                            if (!helper.CheckIsPayedNew() && !helper.CheckIsPayedVIP()) return;
                        }
                    }
                }
                this.pbar.SetPercent(15, "正在检查签章");
                // Skipped in debug mode. Every 签章文件 entry whose output needs a signature must
                // carry at least one seal. Entries without an output file are ignored, and the
                // first failing entry aborts the run with its Title.
                if (!ServiceManager.IsDebug)
                    foreach (var item in StructureModel<GModel>.Current.签章文件)
                    {
                        if (item.OutFile == null) continue;
                        if (item.OutFile.IsNeedSignature)
                        {
                            if (GSignature.GetSealCount(item.OutFile.OutFilePath()) <= 0)
                                throw new Exception(string.Format("{0} 没有签章或者签章后没有保存", item.Title));
                        }
                    }
                this.pbar.SetPercent(20, "正在检查CA锁");
                // Skipped in debug mode. The unit name read from the CA lock must be non-empty and
                // equal to the bidder name by plain string comparison, so any difference in
                // spacing or punctuation fails.
                if (!ServiceManager.IsDebug)
                {
                    var comName = GIssuance.Security.Service.GetCAName();
                    if (string.IsNullOrEmpty(comName)) throw new Exception("未能读取CA锁中的单位名称，请插入正确的CA锁！");
                    if (comName != DataModel<DModel>.Current.投标人) throw new Exception(string.Format("文件的投标单位名称【{0}】与当前锁【{1}】不一致，请调整后再生成！", DataModel<DModel>.Current.投标人, comName));
                }
                // Only single-envelope bids are built; a double-envelope project is rejected and
                // reported through the catch block below.
                if (DataModel<DModel>.Current.是否双信封开标)
                {
                    throw new Exception("暂不支持双信封文件");
                }
                else
                {
                    IssuanceBidForOneEnvelope(OutPath);//单信封
                }
                // Reached only when IssuanceBidForOneEnvelope returns without throwing, which
                // includes its decryption round-trip.
                is签名加密成功 = true;
            }
            catch (Exception e)
            {
                is签名加密成功 = false;
                // The message is kept for the issuance log, and the exception is logged and shown
                // to the user instead of being rethrown to the caller.
                ErrorInfo = e.Message.ToString();
                ServiceManager.LogAndShow(e);
            }
            finally
            {
                // 取消网络服务 
                GIssuance.SecurityService<ISecurityExtensionForEpoint>().Close(is签名加密成功);
                // UnEncryptFileSize is set only after zipping. A failure before that point logs
                // whatever the property already held, which is null on a fresh instance.
                DaldarenLogHelper.Write_IssuanceLog(this.UnEncryptFileSize, is签名加密成功, ErrorInfo, StartTime);
            }
        }

        /// <summary>
        /// Builds the package in the work directory's 标书 folder in stages: copy chapter files, fill
        /// the data model, render TB.xml, zip, sign, encrypt and splice the ciphertext into
        /// TBFileInfo.xml. It then splits that file back apart and decrypts it to check the result
        /// before copying the outputs to OutPath. Exceptions propagate to Execute; a verification
        /// failure also deletes the 标书 folder first.
        /// </summary>
        private void IssuanceBidForOneEnvelope(string OutPath)
        {
            // The 标书 folder is cleared first, so files left by an earlier build cannot end up in
            // the new zip.
            GFileHelper.DirectoryDelete(CombineWorkDir( @"标书"), 5);
            this.pbar.SetPercent(20, "正在组织文件");
            foreach (var item in StructureModel<GModel>.Current.编制文件)
            {
                //-----------Begin 南通修改
                if (item.OutFile == null)
                {
                    continue;
                }
                else if (item.FileSegment is 技术标节点)
                {
                    var FileSegment = item.FileSegment as 技术标节点;
                    // A technical section's Word source, when there is one, goes to TechDoc, and
                    // its output goes to BiaoShu. Both are named by DocumentID with the Catalog
                    // text removed: DocumentID "3.1Tech" with Catalog "3.1" gives "Tech" plus the
                    // file's extension. String.Replace removes every occurrence of the catalog
                    // text, not just a prefix.
                    if (GFileHelper.IsDocName(FileSegment.UserSourceFilePath()) || GFileHelper.IsDocxName(FileSegment.UserSourceFilePath())) // 技术标为一个word文件 报价标与技术标是一样的
                        GFileHelper.FileCopy(FileSegment.UserSourceFilePath(), CombineWorkDir
                            (string.Format(@"标书\投标文件\TechDoc\{0}{1}", item.OutFile.DocumentID.Replace(item.Catalog, ""), Path.GetExtension(FileSegment.UserSourceFilePath()))), 5);//先拷贝技术标的源文件 

                    GFileHelper.FileCopy(item.OutFile.OutFilePath(), CombineWorkDir
                        (string.Format(@"标书\投标文件\BiaoShu\{0}{1}", item.OutFile.DocumentID.Replace(item.Catalog, ""), Path.GetExtension(item.OutFile.OutFilePath()))), 5);
                }
                else if (item.FileSegment is 其他材料节点)
                {
                    var FileSegment = item.FileSegment as 其他材料节点;
                    // Other-material nodes, like the ordinary nodes below, are named by Title. Two
                    // nodes with the same Title therefore map to the same BiaoShu path.
                    GFileHelper.FileCopy(item.OutFile.OutFilePath(), CombineWorkDir
                        (string.Format(@"标书\投标文件\BiaoShu\{0}{1}", item.Title, Path.GetExtension(item.OutFile.OutFilePath()))), 5);
                }
                else
                {
                    GFileHelper.FileCopy(item.OutFile.OutFilePath(), CombineWorkDir
                       (string.Format(@"标书\投标文件\BiaoShu\{0}{1}", item.Title, Path.GetExtension(item.OutFile.OutFilePath()))), 5);
                }

                //-----------End 南通修改
            }
            this.pbar.SetPercent(30, "正在组织清单");
            // Every 清单节点 copies its user source to the same JingJibiao\Echo.xml path. Any list
            // item with an output is also copied into BiaoShu by Title.
            foreach (var item in StructureModel<GModel>.Current.编制清单)
            {
                if (item.FileSegment is 清单节点)
                {
                    var FileSegment = item.FileSegment as 清单节点;
                    GFileHelper.FileCopy(FileSegment.UserSourceFilePath(), CombineWorkDir(@"标书\投标文件\JingJibiao\Echo.xml"), 5);//拷贝招标文件时附带下来的Echo.xml
                }
                if (item.OutFile != null)
                    GFileHelper.FileCopy(item.OutFile.OutFilePath(), CombineWorkDir
                    (string.Format(@"标书\投标文件\BiaoShu\{0}{1}", item.Title, Path.GetExtension(item.OutFile.OutFilePath()))), 5);
            }
            this.pbar.SetPercent(35, "正在组织数据");
            DataInterfaceModel model = new DataInterfaceModel();
            // The check number is derived from a constant string and the model's JiaoYanNumber;
            // the same JiaoYanNumber later becomes FileGLGuid.
            model.CheckNo_TBXML = GIssuance.SecurityService<ISecurityExtensionForEpoint>().GetCheckNo("BraletorSoft230000", model.JiaoYanNumber);
            model.开标一览表.Clear();
            // Each 开标信息 node yields one opening-sheet row. Name, unit and remark come from the
            // node's tags, and the value is looked up in DataModel by the node's Name.
            foreach (var item in StructureModel<GModel>.Current.开标信息)
            {
                model.开标一览表.Add(new TBInfo
                {
                    Name = item.Tags.TagValue("MC"),
                    Value = DataModel<DModel>.Current[item.Name],
                    Unit = item.Tags.TagValue("DW"),
                    AttributeBeiZhu = item.Tags.TagValue("AttributeBeiZhu")
                });
            }
            // Xh numbers the listed entries from 1. It increases once per item that is not
            // skipped, and the extra ".1" row added for a section shares its parent row's number.
            var Xh = 1;
            model.投标文件列表.Clear();
            // The signing public key is read once and written into every row that carries a file.
            var PbSignatureKey = GIssuance.Security.签名公钥;
            // The document files and the list items that have an output are merged into one list
            // and sorted by catalog.
            foreach (var item in StructureModel<GModel>.Current.编制文件.Union(StructureModel<GModel>.Current.编制清单.Where(p => p.OutFile != null)).SortByCatalog()) //假设编制文件树结构中，不会有节点既当 “中间节点”，又当“叶节点”
            {
                // An item is left out when any of its ancestors in 编制文件 already has an output
                // file. As a result, only the topmost output-bearing node on each branch produces
                // rows.
                if (StructureModel<GModel>.Current.编制文件.FindAllParents(item).Contains(p => p.OutFile != null)) continue;//解决问题生成投标文件包里多了不必的树节点
                // Every listed item first gets a row with empty signature, hash and tender-name
                // fields. The branches below either add a second file row or fill in this one.
                model.投标文件列表.Add(new TBFile { Xh = Xh, FileName = item.Title, TBFileLx = item.Tags.TagValue("FileLx"), FileType = "1", FileSignature = "", PbSignatureKey = "", TenderName = "", BinFile = "", Ehash = "", FileCatalog = item.Catalog });
                //-----------Begin 南通修改
                if (item.FileSegment is 技术标节点)
                {
                    // Technical sections keep the first row as a bare heading and add a file row
                    // whose catalog ends in ".1". For example, catalog "2" gives rows "2" and
                    // "2.1", both with the same Xh.
                    model.投标文件列表.Add(new TBFile { Xh = Xh, FileName = item.Title, TBFileLx = item.Tags.TagValue("FileLx"), FileType = "1", FileSignature = "", PbSignatureKey = "", TenderName = "", BinFile = "", Ehash = "", FileCatalog = item.Catalog + ".1" });
                    //维护电子标书签章 
                    var tbf = model.投标文件列表.Last();
                    // The file row's name and TenderName use DocumentID minus Catalog, so they
                    // match the BiaoShu copy made in the first loop.
                    tbf.FileName = item.OutFile.DocumentID.Replace(item.Catalog, ""); //维护文件名
                    tbf.PbSignatureKey = PbSignatureKey;
                    tbf.SignatureType = item.OutFile.IsNeedSignature ? "38" : "";
                    // Ehash is the uppercase hex SHA-1 from GetFileHash when an output file
                    // exists, otherwise an empty string.
                    tbf.Ehash = item.OutFile.HasOutFile ? GetFileHash(item.OutFile.OutFilePath()) : "";
                    tbf.TenderName = item.OutFile.DocumentID.Replace(item.Catalog, "") + Path.GetExtension(item.OutFile.OutFilePath());
                    // Page counts of all technical outputs are summed here and reported later
                    // under 技术标总页数.
                    model.TechPageCount += PDFHelper.GetPageNumbers(item.OutFile.OutFilePath()); //叠加技术标文件的页数
                }
                else if (item.FileSegment is 其他材料节点 && item.OutFile != null)
                {
                    // Other-material sections with an output follow the same two-row pattern but
                    // keep Title as the file name, matching their BiaoShu copy.
                    model.投标文件列表.Add(new TBFile { Xh = Xh, FileName = item.Title, TBFileLx = item.Tags.TagValue("FileLx"), FileType = "1", FileSignature = "", PbSignatureKey = "", TenderName = "", BinFile = "", Ehash = "", FileCatalog = item.Catalog + ".1" });
                    var tbf = model.投标文件列表.Last();
                    tbf.FileName = item.Title; //维护文件名
                    tbf.PbSignatureKey = PbSignatureKey;
                    tbf.SignatureType = item.OutFile.IsNeedSignature ? "38" : "";
                    tbf.Ehash = item.OutFile.HasOutFile ? GetFileHash(item.OutFile.OutFilePath()) : "";
                    tbf.TenderName = item.Title + Path.GetExtension(item.OutFile.OutFilePath());
                }
                else if (item.OutFile != null)
                {
                    // Any other item with an output fills in its heading row, so it contributes a
                    // single row.
                    var tbf = model.投标文件列表.Last();
                    tbf.PbSignatureKey = PbSignatureKey;
                    tbf.SignatureType = item.OutFile.IsNeedSignature ? "38" : "";
                    tbf.Ehash = item.OutFile.HasOutFile ? GetFileHash(item.OutFile.OutFilePath()) : "";
                    tbf.TenderName = item.Title + Path.GetExtension(item.OutFile.OutFilePath());
                }
                //-----------End 南通修改
                Xh++;
            }
            //移除虚拟的“投标文件”树节点 
            var Root = StructureModel<GModel>.Current.编制文件.FirstOrDefault(p => p.Tags.TagValue("DisplayType") == "-1" && p.Tags.TagValue("FileLx") == "-1" && p.HasChild == false); //为了兼容以前的文件包结构，维护一个虚拟的编制文件树
            // When the virtual root node exists, the row whose catalog equals the catalog of the
            // first AndNodeButtonVisible node in 编制文件 is removed from the file list.
            if (Root != null) model.投标文件列表.Remove(model.投标文件列表.FirstOrDefault(p => p.FileCatalog == StructureModel<GModel>.Current.编制文件.FirstOrDefault(pr => pr.AndNodeButtonVisible)?.Catalog)); //移除对应的Acitve节点的自循环节点
            model.投标扩展信息表.Clear();
            foreach (var item in StructureModel<GModel>.Current.招标扩展信息)
            {
                // Tender extension entries pass through unchanged: key and value come from the
                // node's bookmark tags, and KeyExt from its From field.
                model.投标扩展信息表.Add(new TBExInfo { Key = item.Tags.TagValue("BookMarkName"), Value = item.Tags.TagValue("MarkValue"), KeyExt = item.From, KeyType = null });
            }
            // GuaranteeFileFinished is always "1"; 技术标总页数 holds the sum computed in the file loop.
            model.投标扩展信息表.Add(new TBExInfo { Key = "GuaranteeFileFinished", Value = "1", KeyExt = "", KeyType = null });
            model.投标扩展信息表.Add(new TBExInfo { Key = "技术标总页数", Value = string.Format("{0}", model.TechPageCount), KeyExt = "", KeyType = null });
            //组织保函文件上传时所需的文件
            bool isBaoHan = DataModel<DModel>.Current.保证金类型 == "银行保函" || DataModel<DModel>.Current.保证金类型 == "保险保单" || DataModel<DModel>.Current.保证金类型 == "担保";
            // The three listed deposit types count as a guarantee, and FileGLGuid_bhn records this
            // as "1" or "0".
            model.FileGLGuid_bhn = isBaoHan ? "1" : "0";
            // The voucher is copied into PaymentOrder and named in the table only for guarantee
            // types whose voucher path is non-empty and exists under the work directory.
            if (isBaoHan && !string.IsNullOrEmpty(DataModel<DModel>.Current.保函支付凭证) && File.Exists(Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, DataModel<DModel>.Current.保函支付凭证)))
            {
                GFileHelper.FileCopy(CombineWorkDir(DataModel<DModel>.Current.保函支付凭证), CombineWorkDir(string.Format(@"标书\投标文件\PaymentOrder\{0}", Path.GetFileName(DataModel<DModel>.Current.保函支付凭证))), 5);
                model.投标扩展信息表.Add(new TBExInfo { Key = "PaymentOrder", Value = Path.GetFileName(DataModel<DModel>.Current.保函支付凭证), KeyExt = "", KeyType = null });
            }
            else
            {
                // Otherwise PaymentOrder is still added with an empty value, so the key is present
                // in either case.
                model.投标扩展信息表.Add(new TBExInfo { Key = "PaymentOrder", Value = "", KeyExt = "", KeyType = null });
            }
            if (isBaoHan)
            {
                // Guarantee details are added only for guarantee types. Each is keyed by the node
                // Name, takes its value from DataModel and uses its remark tag as KeyType.
                foreach (var item in StructureModel<GModel>.Current.保函信息)
                {
                    model.投标扩展信息表.Add(new TBExInfo
                    {
                        Key = item.Name,
                        Value = DataModel<DModel>.Current[item.Name],
                        KeyExt = "",
                        KeyType = item.Tags.TagValue("AttributeBeiZhu")
                    });
                }
                model.投标扩展信息表.Add(new TBExInfo { Key = "标段编号", Value = DataModel<DModel>.Current.标段编号, KeyExt = "", KeyType = "bdbm" });//标段编号/标段名称根据字段中的 attributebeizhu字段进行区别
                model.投标扩展信息表.Add(new TBExInfo { Key = "标段名称", Value = DataModel<DModel>.Current.标段名称, KeyExt = "", KeyType = "bdmc" });
            }
            model.投标扩展信息表.Add(new TBExInfo { Key = "payOrderType", Value = DataModel<DModel>.Current.保证金类型, KeyExt = "", KeyType = null });
            // payOrderTypeSource carries 保函来源 only for guarantee types and is an empty string
            // otherwise.
            model.投标扩展信息表.Add(new TBExInfo { Key = "payOrderTypeSource", Value = isBaoHan ? DataModel<DModel>.Current["保函来源"] : "", KeyExt = "", KeyType = null });
            model.投标扩展信息表.Add(new TBExInfo { Key = "MachineKey", Value = model.MachineKey, KeyExt = "", KeyType = null });
            model.投标扩展信息表.Add(new TBExInfo { Key = "TBFileGuid", Value = model.UseZBFileGuid, KeyExt = "", KeyType = null });
            model.投标扩展信息表.Add(new TBExInfo { Key = "SoftVersion", Value = model.SoftVersion, KeyExt = "", KeyType = null });

            // Renders TB.xml with the model filled so far. The decrypted package is later required
            // to contain this file, so the call must come before zipping.
            GIssuance.Xml.RunCompile(CombineWorkDir(@"标书生成\模板\TB.xml"), CombineWorkDir(@"标书\投标文件\TB.xml"), model);
            // Only for this one 专业标识 value are the enterprise attachments copied into ZhengZhao
            // and HyData\hyChoose.xml written. Both land inside the folder that is zipped next.
            if (ServiceManager.Region.专业标识 == "江苏南通.房建市政.南通施工招标文件无范本新（AI）")
            {
                //南通施工招标文件无范本新（AI） 的证照也需要拷贝，以备 AI里读
                var ZZPath = Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "企业库", "企业选择附件");
                var DestZZPath = CombineWorkDir(@"标书\投标文件\ZhengZhao");
                GFileHelper.DirectoryCopy(ZZPath, DestZZPath);

                //南通打印公司人员及业绩资料 
                PrintOutBRIRALINInfo("投标文件");

            }

            this.pbar.SetPercent(40, "正在打包文件");
            // Everything under 投标文件 goes into one zip. That zip is the unit that is hashed, signed
            // and encrypted, and it is also delivered unencrypted.
            GIssuance.Zip.ZipFolder(CombineWorkDir(@"标书\投标文件"), CombineWorkDir(@"标书\投标文件.zip"));


            // The size is rounded up to whole megabytes for the log. For example, 1,572,864 bytes
            // is 1.5 MB and is recorded as "2MB", while an empty zip gives "0MB".
            this.UnEncryptFileSize = $"{Math.Ceiling(new System.IO.FileInfo(CombineWorkDir(@"标书\投标文件.zip")).Length / 1024.0 / 1024.0)}MB";
            // 524288000 bytes is 500 × 1024 × 1024. A larger zip aborts the run before encryption,
            // after UnEncryptFileSize has already been set for the log.
            if (new System.IO.FileInfo(CombineWorkDir(@"标书\投标文件.zip")).Length > 524288000)
            {
                throw new Exception("投标文件大小不能超过500M！");
            }
            this.pbar.SetPercent(45, "正在加密文件");
            // 加密文件
            model.TBFileDigitalSignal = GIssuance.SecurityService<ISecurityExtensionForEpoint>().SignFile_OnlyJS(CombineWorkDir(@"标书\投标文件.zip"));
            string encryptFile = "";
            string strInfo = "";
            // Encrypts the zip with the tender's public key. The call returns the digital envelope
            // and reports the ciphertext path and an info string through out parameters, which
            // feed Ehash and OrgHash below.
            string digitalEnvelope = GIssuance.SecurityService<ISecurityExtensionForEpoint>().EncryptFile_OnlyJS(CombineWorkDir(@"标书\投标文件.zip"), DataModel<DModel>.Current.招标加密公钥, out encryptFile, out strInfo);
            model.FileGLGuid = model.JiaoYanNumber;//与电子保函关联
            // A marker replaces the ciphertext when the template is rendered, so the possibly
            // large ciphertext is not held in the model. The marker is swapped for the streamed
            // file content below.
            model.Cryptograph = "__XX_Cryptograph_XX_";
            // Ehash hashes the ciphertext file. For files under 50 MB the hash is recomputed from
            // the file's text by model.GetSha1Hash and must match, or generation stops; larger
            // files skip this cross-check.
            model.Ehash = SecurityHelper.SHA1FileHash(encryptFile);
            //与JScore.dll 加密生成的文件Ehash做对比
            if (new System.IO.FileInfo(encryptFile).Length < 50*1024 * 1024)
            {
                var lHash = model.GetSha1Hash( File.ReadAllText(encryptFile));

                if (model.Ehash != lHash) throw new Exception("标书文件计算Ehash验证不一致，请联系运维人员。");
            }

            model.DigitalEnvelope = digitalEnvelope;
            // OrgHash joins the encryption info string and the zip's SHA-1 with ★★★, and
            // verification reads back only the part before the first ★. If the zip cannot be
            // hashed, getSHA1FromFile returns an empty string and OrgHash ends with the separator.
            model.OrgHash = strInfo + "★★★" + getSHA1FromFile(CombineWorkDir(@"标书\投标文件.zip"));
            // Rendered while Cryptograph still holds the marker.
            GIssuance.Xml.RunCompile(CombineWorkDir(@"标书生成\模板\TBFileInfo.xml"), CombineWorkDir(@"标书\TBFileInfo.xml"), model);
            //保护大文件下保存的临时文件
            var text = File.ReadAllText(CombineWorkDir(@"标书\TBFileInfo.xml"));
            // The rendered text is rewritten as three parts: the text before the marker, the
            // ciphertext file's contents, then the text after the marker. index + 20 skips the
            // marker, which is 20 characters long.
            if (text.Contains("__XX_Cryptograph_XX_"))
            {
                GFileHelper.FileDelete(CombineWorkDir(@"标书\TBFileInfo.xml"), 5);
                var index = text.IndexOf("__XX_Cryptograph_XX_");
                File.AppendAllText(CombineWorkDir(@"标书\TBFileInfo.xml"), text.Remove(index));
                using (TextReader reader = File.OpenText(encryptFile))
                {
                    var read_Flag = false;
                    // The ciphertext is copied in blocks of up to 10M characters, so the whole
                    // file is not loaded at once. The loop ends when Peek reports end of file, and
                    // an empty file appends nothing.
                    var buffer = new char[10 * 1024 * 1024];
                    do
                    {
                        var count = reader.Read(buffer, 0, buffer.Length);
                        File.AppendAllText(CombineWorkDir(@"标书\TBFileInfo.xml"), new string(buffer, 0, count));
                        read_Flag = reader.Peek() == -1;
                    } while (!read_Flag);
                }
                File.AppendAllText(CombineWorkDir(@"标书\TBFileInfo.xml"), text.Substring(index + 20));
            }
            this.pbar.SetPercent(60, "正在验证文件");
            // Verification splits TBFileInfo.xml into its XML shell (DecryptTBFileInfo.xml) and
            // the Cryptograph content (Decrypt.zip.base64Enc), parses the shell, then decrypts and
            // unzips the content. The first splitter works by character positions; if it or the
            // parse throws, a second splitter runs from scratch.
            try
            {
                try
                {
                    // Both split outputs are deleted first, because every write below appends.
                    GFileHelper.FileDelete(CombineWorkDir(@"标书\DecryptTBFileInfo.xml"), 5);
                    GFileHelper.FileDelete(CombineWorkDir(@"标书\Decrypt.zip.base64Enc"), 5);
                    //标书文件内容拆分到文件
                    var pos = 0;
                    // pos counts characters read so far. beginPos ends as the count through the
                    // '>' of <Cryptograph>, and endPos as the count just before the '<' of
                    // </Cryptograph>.
                    int beginPos = -1, endPos = -1;
                    using (TextReader reader = File.OpenText(CombineWorkDir(@"标书\TBFileInfo.xml")))
                    {
                        while (reader.Peek() != -1)
                        {
                            pos++;
                            // 60 is the code of '<'. After each '<', up to 12 more characters are
                            // read, restarting at the buffer start whenever another '<' appears,
                            // so the buffer holds text that follows the latest '<'.
                            if ((ushort)reader.Read() == 60)
                            {
                                var index = 0;
                                var buffer = new char[12];
                                while (index < buffer.Length && reader.Peek() != -1)
                                {
                                    buffer[index] = (char)reader.Read();
                                    pos++;
                                    if (buffer[index] == '<') { index = 0; }//重头开始找
                                    else {index++; }
                                }
                                // Trace on "<a><Cryptograph>XYZ</Cryptograph></a>": the opening
                                // tag completes at character 16, so beginPos = 16. "/Cryptograph"
                                // completes at 32, so endPos = 32 - 13 = 19. The content is
                                // characters 17 to 19, "XYZ", with length endPos - beginPos = 3.
                                if (new string(buffer, 0, buffer.Length) == @"Cryptograph>") beginPos = pos;
                                if (new string(buffer, 0, buffer.Length) == @"/Cryptograph") endPos = pos - 13;

                            }
                        }
                    }
                    // Fails when the file was empty or either tag was not found.
                    if (!(pos > 0 && beginPos > -1 && endPos > -1)) throw new Exception("验证文件拆分失败，请尝试重新生成。");
                    using (TextReader reader = File.OpenText(CombineWorkDir(@"标书\TBFileInfo.xml")))
                    {
                        // The head is the first beginPos characters, ending with <Cryptograph>.
                        var buffer = new char[beginPos];
                        reader.Read(buffer, 0, buffer.Length);
                        File.AppendAllText(CombineWorkDir(@"标书\DecryptTBFileInfo.xml"), new string(buffer, 0, buffer.Length));//写入开头
                        var length = beginPos;
                        // Content is copied in blocks of at most 5,000,000 characters until
                        // endPos; the last block is shortened to end exactly there.
                        while (length < endPos)
                        {
                            var buffer1 = length + 5000000 <= endPos ? 5000000 : endPos - length;
                            buffer = new char[buffer1];
                            length = length + reader.Read(buffer, 0, buffer.Length);
                            File.AppendAllText(CombineWorkDir(@"标书\Decrypt.zip.base64Enc"), new string(buffer, 0, buffer.Length));
                        }
                        // The tail is the remaining pos - endPos characters, starting with
                        // </Cryptograph>. In the trace above this is 37 - 19 = 18 characters.
                        buffer = new char[pos - endPos];
                        reader.Read(buffer, 0, buffer.Length);
                        File.AppendAllText(CombineWorkDir(@"标书\DecryptTBFileInfo.xml"), new string(buffer, 0, buffer.Length));//写入结尾
                    }
                    // Parsing the shell checks that the split produced well-formed XML; an error
                    // here sends control to the second splitter.
                    XmlDocument doc2 = new XmlDocument();
                    doc2.Load(CombineWorkDir(@"标书\DecryptTBFileInfo.xml"));
                }
                catch(Exception ex )
                {
                    // The second splitter deletes both outputs again and processes TBFileInfo.xml
                    // in 5M-character blocks, sorting each block by which Cryptograph tags it
                    // contains.
                    ServiceManager.LogError("拆分方法一异常", ex);
                    GFileHelper.FileDelete(CombineWorkDir(@"标书\DecryptTBFileInfo.xml"), 5);
                    GFileHelper.FileDelete(CombineWorkDir(@"标书\Decrypt.zip.base64Enc"), 5);
                     //标书文件内容拆分到文件
                    using (TextReader reader = File.OpenText(CombineWorkDir(@"标书\TBFileInfo.xml")))
                    {
                        bool isSecond = false, findEnd = false;
                        string temp;
                        var maxL = 5 * 1024 * 1024;                      //5M
                        // The extra 200 characters leave room to extend a block past a tag
                        // boundary.
                        var buffer = new char[maxL + 200];
                        do
                        {
                            var readL = reader.Read(buffer, 0, maxL);
                            temp = new string(buffer, 0, readL);
                            // A block that ends inside a tag (its last '<' comes after its last
                            // '>') is extended one character at a time until the tag closes, so no
                            // tag is split across blocks.
                            while (temp.LastIndexOf("<") > temp.LastIndexOf(">"))//标签未完   
                            {
                                reader.Read(buffer, readL, 1);
                                readL++;
                                temp = new string(buffer, 0, readL);
                                if (readL > buffer.Length) throw new Exception("查找超过了预置字符集长度，请联系运维人员。");
                            }

                            // A block with both tags sends the text through <Cryptograph> and from
                            // </Cryptograph> onward to the shell, and the text between them to the
                            // content file. 13 is the length of "<Cryptograph>".
                            if (temp.Contains(@"<Cryptograph>") && temp.Contains(@"</Cryptograph>")) //处已完成
                            {
                                int indx = temp.IndexOf(@"<Cryptograph>");
                                int indx2 = temp.IndexOf(@"</Cryptograph>");
                                File.AppendAllText(CombineWorkDir(@"标书\DecryptTBFileInfo.xml"), temp.Remove(indx + 13));//写入开头
                                File.AppendAllText(CombineWorkDir(@"标书\DecryptTBFileInfo.xml"), temp.Substring(indx2));//写入结尾
                                File.AppendAllText(CombineWorkDir(@"标书\Decrypt.zip.base64Enc"), temp.Substring(indx + 13, indx2 - indx - 13));//内容

                            }
                            else if (temp.Contains(@"<Cryptograph>"))//初始值
                            {
                                // A block with only the opening tag starts the content after that
                                // tag; the content continues in the following blocks.
                                int indx = temp.IndexOf(@"<Cryptograph>");
                                File.AppendAllText(CombineWorkDir(@"标书\DecryptTBFileInfo.xml"), temp.Remove(indx + 13));//写入开头
                                File.AppendAllText(CombineWorkDir(@"标书\Decrypt.zip.base64Enc"), temp.Substring(indx + 13));//内容
                            }
                            else if (temp.Contains(@"</Cryptograph>"))//结尾
                            {
                                // A block with only the closing tag ends the content, and findEnd
                                // sends every later block to the shell.
                                findEnd = true;
                                int indx = temp.IndexOf(@"</Cryptograph>");
                                File.AppendAllText(CombineWorkDir(@"标书\Decrypt.zip.base64Enc"), temp.Remove(indx));//内容
                                File.AppendAllText(CombineWorkDir(@"标书\DecryptTBFileInfo.xml"), temp.Substring(indx));//写入结尾
                            }
                            else if (!findEnd)
                            {
                                // Blocks with neither tag go to the content file until the closing
                                // tag has been seen, and to the shell afterwards.
                                File.AppendAllText(CombineWorkDir(@"标书\Decrypt.zip.base64Enc"), temp);//内容
                            }
                            else
                            {
                                File.AppendAllText(CombineWorkDir(@"标书\DecryptTBFileInfo.xml"), temp);
                            }
                            isSecond = reader.Peek() == -1;
                        } while (!isSecond);
                    }
                }
                XmlDocument doc = new XmlDocument();
                doc.Load(CombineWorkDir(@"标书\DecryptTBFileInfo.xml"));
                // The envelope and info string are read back from the parsed shell, so the check
                // uses what was written to disk. For OrgHash "abc★★★DEF", Split('★')[0] yields
                // "abc".
                var digitalEnvelope2 = doc.SelectSingleNode("//DigitalEnvelope")?.InnerText;
                var strinfo = doc.SelectSingleNode("//OrgHash")?.InnerText?.Split('★')[0];
                // Decrypts the extracted content to Decrypt.zip and validates it against the info
                // string and the tender's public key.
                GIssuance.SecurityService<ISecurityExtensionForEpoint>().DecryptAndValidateFile_OnlyJS(CombineWorkDir(@"标书\Decrypt.zip.base64Enc"), CombineWorkDir(@"标书\Decrypt.zip"), digitalEnvelope2, strinfo, DataModel<DModel>.Current.招标加密公钥);
                // Unzips into the folder chosen by CombineUnZipDir, which is under the system temp
                // directory unless Export_PDFFiles is running.
                GIssuance.Zip.UnZip(CombineWorkDir(@"标书\Decrypt.zip"), CombineUnZipDir(@"标书\Decrypt"));

                // The decrypted package must contain TB.xml with at least one
                // XiangMuInfo/BiaoShu/TBFiles node.
                if (!GIssuance.File.IsExists(CombineUnZipDir(@"标书\Decrypt\TB.xml")))
                    throw new Exception("验证不通过[缺失 TB.xml]");
            XmlDocument TBXmlDoc = new XmlDocument();
                TBXmlDoc.Load(CombineUnZipDir(@"标书\Decrypt\TB.xml"));
                var lstNodeName = TBXmlDoc.SelectNodes(@"XiangMuInfo/BiaoShu/TBFiles");
                if (lstNodeName == null || lstNodeName.Count==0)
                    throw new Exception("标书文件里投标文件目录缺失,请重新生成标书！");
            }
            catch
            {
                // Any verification failure removes the whole 标书 work folder before rethrowing to
                // Execute, so no unverified package is left there.
                GFileHelper.DirectoryDelete(CombineWorkDir(@"标书"), 5);
                throw;
            }
            this.pbar.SetPercent(65, "落地输出文件");
            // Only after verification are the encrypted TBFileInfo.xml and the plain zip copied to
            // the output folder. Their names are BuildFileName plus （加密）or（未加密）and the region's
            // extensions.
            GFileHelper.FileCopy(CombineWorkDir(@"标书\TBFileInfo.xml"), Path.Combine(OutPath, string.Format("{0}（加密）{1}", DataModel<DModel>.Current.BuildFileName,
                       ServiceManager.Region.扩展名.投标文件)), 5);
            GFileHelper.FileCopy(CombineWorkDir(@"标书\投标文件.zip"), Path.Combine(OutPath, string.Format("{0}（未加密）{1}", DataModel<DModel>.Current.BuildFileName,
                       ServiceManager.Region.扩展名.未加密投标文件)), 5);
            this.pbar.SetPercent(99, "生成成功");
            // The recorded location points at the encrypted file.
            DataModel<DModel>.Current.最后一次生成时间 = DateTime.Now;
            DataModel<DModel>.Current.最后一次标书位置 = Path.Combine(OutPath, string.Format("{0}（加密）{1}", DataModel<DModel>.Current.BuildFileName, ServiceManager.Region.扩展名.投标文件));
            // Its result is shown in the success message; it runs after the outputs have already
            // been written.
            var jyzResult = BraletorPayHelper.AddUserPointsToPlatform();//获取生成结果返回显示给客户，导致有时会提示连接数据错误
            GMessageHelper.ShowSuccessInfo("标书生成成功！", jyzResult, "(注意：开标时请携带加密文件时使用的CA锁！)");
            // Opens the output folder in the shell.
            System.Diagnostics.Process.Start(OutPath);
        }


        //打印企业附件信息
        private void PrintOutBRIRALINInfo(string basePath )
        {
            // Chooses the writer for HyData\hyChoose.xml by the extension of the first
            // enterprise's QY_XML: ".xml", in any case, uses the pruning writer, and anything else
            // uses the template writer. With no enterprises, only the empty HyData folder is
            // created.
            GFileHelper.DirectoryCreate(CombineWorkDir($@"标书\{basePath}\HyData"),5);
            if (G7BRIRALIN.企业.Count > 0) //考虑到多个企业库企业，也就产生了JV的情况，现会随机显示一个企业的数据
            {
                var QY = G7BRIRALIN.企业[0]; //只支持单个企业的验证
                if( Path.GetExtension(QY.QY_XML).ToLower ()== ".xml")    //判断是否以前的供应商，以前的成员单位绑定的 xml文件可能是 成员企业名称.doc
                {
                    PrintOutBRIRALINInfo_old( basePath);
                }
                else //新的企业库数据模型 以 json 的形式组织
                {
                    PrintOutBRIRALINInfo_new(basePath);
                }
            }

        }
         //打印企业及附件到XML中，方便以后生成时查找 
        private void PrintOutBRIRALINInfo_old(string basePath)
        {
            // Loads the first enterprise's XML from the work directory's 企业库 folder, keeps only
            // selected entries for each Main type and saves the result wrapped in <HyInfo> as
            // hyChoose.xml. Other enterprises are not included.
            GFileHelper.DirectoryCreate(CombineWorkDir($@"标书\{basePath}\HyData"), 5);
            if (G7BRIRALIN.企业.Count > 0) //考虑到多个企业库企业，也就产生了JV的情况，现会随机显示一个企业的数据
            {
                var QY = G7BRIRALIN.企业[0];
                var doc = new XmlDocument();
                doc.Load(Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "企业库", QY.QY_XML));
                foreach (XmlElement node in doc.SelectNodes("ZhengType/Main"))
                {
                    // A0 is kept whole. A1, A5 and A7 keep only items whose guid matches a
                    // selected record, and every other type loses all its children.
                    switch (node.ReadAttribute("Type", null))
                    {
                        case "A0":
                            break;
                        case "A1":
                            var rnnodes = new List<XmlNode>();
                            foreach (XmlElement item in node.SelectNodes("PMItem"))
                            {
                                // An item with no matching record yields null, which also differs
                                // from true, so unmatched items are removed along with unselected
                                // ones.
                                if (QY.项目负责人.FirstOrDefault(p => p.唯一标识 == item.SelectSingleNode("PMGuid").InnerText)?.是否选中 != true)
                                {
                                    rnnodes.Add(item);
                                }
                            }
                            // Removal happens after the scan, so the node list is not changed
                            // while it is being enumerated.
                            foreach (var item in rnnodes)
                            {
                                node.RemoveChild(item);
                            }
                            break;
                        case "A5":
                            var delnodes3 = new List<XmlNode>();
                            foreach (XmlElement item in node.SelectNodes("YJItem"))
                            {
                                if (QY.企业业绩.FirstOrDefault(p => p.唯一标识 == item.SelectSingleNode("YJGuid").InnerText)?.是否选中 != true)
                                {
                                    delnodes3.Add(item);
                                }
                            }
                            foreach (var item in delnodes3)
                            {
                                node.RemoveChild(item);
                            }
                            break;
                        case "A7":
                            var delnodes4 = new List<XmlNode>();
                            foreach (XmlElement item in node.SelectNodes("HJItem"))
                            {
                                if (QY.企业信誉.FirstOrDefault(p => p.唯一标识 == item.SelectSingleNode("HJGuid").InnerText)?.是否选中 != true)
                                {
                                    delnodes4.Add(item);
                                }
                            }
                            foreach (var item in delnodes4)
                            {
                                node.RemoveChild(item);
                            }
                            break;
                        default:
                            // Other types are emptied of child nodes; the Main element and its
                            // attributes remain.
                            var delnodes5 = new List<XmlNode>();
                            foreach (XmlElement item in node.ChildNodes)
                            {
                                delnodes5.Add(item);
                            }
                            foreach (var item in delnodes5)
                            {
                                node.RemoveChild(item);
                            }
                            break;
                    }
                }
                // OuterXml keeps the pruned root element, and the wrapper becomes the new document
                // element.
                var xdoc2 = new XmlDocument();
                xdoc2.LoadXml($"<HyInfo>{doc.DocumentElement.OuterXml}</HyInfo>");
                xdoc2.Save(CombineWorkDir($@"标书\{basePath}\HyData\hyChoose.xml"));
            }
        }

        //打印企业及附件到XML中，方便以后生成时查找 
        private void SetQYDataFromQYKMOdel(QYK企业 QY,XmlNode rootZhengType, XmlDocument docOfDest, ObservableCollection<ZhengZhaoModel> ZhengZhaoModels)
        {
            // Fills one copy of the template ZhengType for an enterprise. A0 gets the unit fields
            // and selected qualifications, A1 and A3 get one item per selected person with their
            // selected documents, and A17 and A19 get qualification items with all their
            // attachments. Each attachment also goes into ZhengZhaoModels for the caller to
            // serialise. The template must contain every Main node and DanWeiItem child named
            // here, or SelectSingleNode returns null and the write throws.
            XmlNode node = rootZhengType.SelectSingleNode("Main[@Type='A0']/DanWeiItem");

            // The enterprise guid is written with the fixed suffix ★13.
            node.SelectSingleNode("DanWeiGuid").InnerText = QY.唯一标识 + @"★13";
            node.SelectSingleNode("DanWeiName").InnerText = QY.企业名称;
            node.SelectSingleNode("UnitOrgNum").InnerText = QY.营业执照号码;
            node.SelectSingleNode("AreaName").InnerText = QY.所属城市;
            node.SelectSingleNode("ZhuCeAddress").InnerText = QY.注册地址;
            node.SelectSingleNode("Address").InnerText = QY.注册地址;
            node.SelectSingleNode("LocalEmail").InnerText = QY.电子邮件;
            node.SelectSingleNode("YingYeQiXianTo").InnerText = QY.营业期限结束;
            node.SelectSingleNode("CompanyType").InnerText = QY.法人机构类别;
            node.SelectSingleNode("LocalLianXiRen").InnerText = QY.联系人;
            node.SelectSingleNode("LocalTel").InnerText = QY.联系电话;
            node.SelectSingleNode("ZipCode").InnerText = QY.邮政编码;
            node.SelectSingleNode("LocalFax").InnerText = QY.传真;
            node.SelectSingleNode("WebAddress").InnerText = QY.网址;
            node.SelectSingleNode("FaRen").InnerText = QY.法定代表人姓名;
            node.SelectSingleNode("FaRenZhiCheng").InnerText = QY.法定代表人技术职称;
            node.SelectSingleNode("FaDingDaiBiaoRenMobile").InnerText = QY.法定代表人电话;
            node.SelectSingleNode("FaDingDaiBiaoRenZhiWu").InnerText = QY.法定代表人职务;
            node.SelectSingleNode("JiShuFuZheRenName").InnerText = QY.技术负责人姓名;
            node.SelectSingleNode("JiShuFuZheRenZhiCheng").InnerText = QY.技术负责人技术职称;
            node.SelectSingleNode("JiShuFuZeRenMobile").InnerText = QY.技术负责人手机;
            node.SelectSingleNode("JiShuFuZeRenZhiWu").InnerText = QY.技术负责人职务;
            node.SelectSingleNode("IS_SME").InnerText = QY.是否中小微企业;
            node.SelectSingleNode("CREDIT_RATE").InnerText = QY.资信等级;
            node.SelectSingleNode("ChenLiTime").InnerText = QY.成立日期;
            node.SelectSingleNode("MainZiZhiDengJi").InnerText = QY.资质等级;
            node.SelectSingleNode("LicenceNum").InnerText = QY.统一社会信用代码;
            node.SelectSingleNode("BaoZhengJinBank").InnerText = QY.基本账户开户银行;
            node.SelectSingleNode("BaoZhengJinAccount").InnerText = QY.基本账户银行账号;
            node.SelectSingleNode("ZhuCeZiBen").InnerText = QY.注册资本金额;
            node.SelectSingleNode("REG_UNIT").InnerText = QY.注册资本单位;
            node.SelectSingleNode("Currency").InnerText = QY.Currency;
            node.SelectSingleNode("JinYingFanWei").InnerText = QY.经营范围;
            node.SelectSingleNode("QYZiZhi").InnerText = QY.资质等级;
            // Both interface identifiers are fixed values, not taken from the enterprise record.
            node.SelectSingleNode("InterfaceIdentifier").InnerText = "01";
            node.SelectSingleNode("baozhengjinbankpid").InnerText = QY.baozhengjinbankpid;
            node.SelectSingleNode("baozhengjinbankinterfaceidentifier").InnerText = "02";

            // iLen numbers DetailZheng elements within one parent. It is reset for each person or
            // qualification, so numbering restarts at 1 each time.
            var iLen = 0;
            foreach (var item in QY.企业资质)
            {
                if (item.是否选中 == false) continue;
                var detailNode = docOfDest.CreateElement("DetailZheng");//创建子节点
                detailNode.SetAttribute("xh", (++iLen).ToString()); // 如果序号为0，服务器端不找，所以手动位它设置序号为第一个
                detailNode.SetAttribute("mc", item.材料名称);
                detailNode.SetAttribute("Type", item.文件类型);
                // Every unit and personal document gets the same fixed validity date.
                detailNode.SetAttribute("yxq", "2990-01-01T00:00:00");

                XmlElement itemnode = docOfDest.CreateElement("PicItem");//设置子节点
                itemnode.SetAttribute("FileID", item.文件ID);
                itemnode.SetAttribute("FileGuid", item.唯一标识);
                itemnode.SetAttribute("FileUrl", item.获取地址);
                itemnode.InnerText = item.材料名称 + "." + item.文件类型;
                detailNode.AppendChild(itemnode);//添加子节点
                ZhengZhaoModels.Add(new ZhengZhaoModel { FileName = item.材料名称, FileType = item.文件类型, FileID = item.唯一标识 });

                // Qualification details are appended under DanWeiItem itself, after its field
                // elements.
                node.AppendChild(detailNode);//添加子节点
            }

            // A1: unselected people are skipped. Each added PMItem holds the person fields
            // followed by that person's selected documents.
            var node2 = rootZhengType.SelectSingleNode("Main[@Type='A1']");
            foreach (var item in QY.项目负责人)
            {
                if (item.是否选中 == false) continue;
                var PMItemnode = docOfDest.CreateElement("PMItem");
                var PMGuidnode = docOfDest.CreateElement("PMGuid");
                PMGuidnode.InnerText = item.唯一标识;
                var PMNamenode = docOfDest.CreateElement("PMName");
                PMNamenode.InnerText = item.姓名;
                var PMAgenode = docOfDest.CreateElement("PMAge");
                PMAgenode.InnerText = item.年龄;
                var PMSexnode = docOfDest.CreateElement("PMIDCardNo");
                PMSexnode.InnerText = item.身份证号;
                var PMZhiChengnode = docOfDest.CreateElement("ZhiCheng");
                PMZhiChengnode.InnerText = item.职称;
                var PMZhiWunode = docOfDest.CreateElement("ZhiWu");
                PMZhiWunode.InnerText = item.职务;
                var PMBirthdaynode = docOfDest.CreateElement("Birthday");
                PMBirthdaynode.InnerText = item.出生日期;
                var PMXueLinode = docOfDest.CreateElement("XueLi");
                PMXueLinode.InnerText = item.学历;
                var PMStudyZynode = docOfDest.CreateElement("StudyZy");
                PMStudyZynode.InnerText = item.所学专业;
                var PMsexnode = docOfDest.CreateElement("PMsex");
                PMsexnode.InnerText = item.性别;
                var PMWorkYeartnode = docOfDest.CreateElement("WorkYear");
                PMWorkYeartnode.InnerText = item.工作年限 + " 年";
                var PMZhengnode = docOfDest.CreateElement("PMZheng");
                PMZhengnode.InnerText = "";

                PMItemnode.AppendChild(PMGuidnode);
                PMItemnode.AppendChild(PMNamenode);
                PMItemnode.AppendChild(PMAgenode);
                PMItemnode.AppendChild(PMSexnode);
                PMItemnode.AppendChild(PMZhiChengnode);
                PMItemnode.AppendChild(PMZhiWunode);
                PMItemnode.AppendChild(PMBirthdaynode);
                PMItemnode.AppendChild(PMXueLinode);
                PMItemnode.AppendChild(PMStudyZynode);
                PMItemnode.AppendChild(PMsexnode);
                PMItemnode.AppendChild(PMWorkYeartnode);

                node2.AppendChild(PMItemnode);

                iLen = 0;
                foreach (var item2 in item.基本证件)
                {
                    if (item2.是否选中 == false) continue;

                    var detailNode = docOfDest.CreateElement("DetailZheng");//创建子节点
                    detailNode.SetAttribute("xh", (++iLen).ToString()); // 如果序号为0，服务器端不找，所以手动位它设置序号为第一个
                    detailNode.SetAttribute("mc", item2.材料名称);
                    detailNode.SetAttribute("Type", item2.文件类型);
                    detailNode.SetAttribute("yxq", "2990-01-01T00:00:00");

                    var itemnode2 = docOfDest.CreateElement("PicItem");//设置子节点
                    itemnode2.SetAttribute("FileID", item2.文件ID);
                    itemnode2.SetAttribute("FileGuid", item2.唯一标识);
                    itemnode2.SetAttribute("FileUrl", item2.获取地址);
                    itemnode2.InnerText = item2.材料名称 + "." + item2.文件类型;

                    detailNode.AppendChild(itemnode2);//添加子节点
                    ZhengZhaoModels.Add(new ZhengZhaoModel { FileName = item2.材料名称, FileType = item2.文件类型, FileID = item2.唯一标识 });
                    PMItemnode.AppendChild(detailNode);
                }



            }
            // A3 takes the same person data under different element names and also includes an
            // empty PMJianLiZiGeNum.
            node2 = rootZhengType.SelectSingleNode("Main[@Type='A3']");
            foreach (var item in QY.项目管理人员)
            {
                if (item.是否选中 == false) continue;

                var PMItemnode = docOfDest.CreateElement("XMItem");
                var PMGuidnode = docOfDest.CreateElement("XMGLPMGuid");
                PMGuidnode.InnerText = item.唯一标识;
                var PMNamenode = docOfDest.CreateElement("XMGLPMName");
                PMNamenode.InnerText = item.姓名;
                var PMAgenode = docOfDest.CreateElement("PMAge");
                PMAgenode.InnerText = item.年龄;
                var PMSexnode = docOfDest.CreateElement("PMSex");
                PMSexnode.InnerText = item.性别;
                var PMWorkYeartnode = docOfDest.CreateElement("WorkYear");
                PMWorkYeartnode.InnerText = item.工作年限 + " 年";
                var PMidnode = docOfDest.CreateElement("PMIDCardNo");
                PMidnode.InnerText = item.身份证号;
                var PMZhiChengnode = docOfDest.CreateElement("ZhiCheng");
                PMZhiChengnode.InnerText = item.职称;
                var PMZhiWunode = docOfDest.CreateElement("ZhiWu");
                PMZhiWunode.InnerText = item.职务;
                var PMBirthdaynode = docOfDest.CreateElement("Birthday");
                PMBirthdaynode.InnerText = item.出生日期;
                var PMJiLuZiGenode = docOfDest.CreateElement("PMJianLiZiGeNum");
                PMJiLuZiGenode.InnerText = "";
                var PMZhengnode = docOfDest.CreateElement("PMZheng");
                PMZhengnode.InnerText = "";
                // WorkYear is appended here and again below. XmlNode.AppendChild moves a node that
                // is already a child, so WorkYear ends up after PMJianLiZiGeNum and before XueLi.
                PMItemnode.AppendChild(PMWorkYeartnode);
                var PMXueLinode = docOfDest.CreateElement("XueLi");
                PMXueLinode.InnerText = item.学历;
                var PMStudyZynode = docOfDest.CreateElement("StudyZy");
                PMStudyZynode.InnerText = item.所学专业;

                PMItemnode.AppendChild(PMGuidnode);
                PMItemnode.AppendChild(PMNamenode);
                PMItemnode.AppendChild(PMAgenode);
                PMItemnode.AppendChild(PMSexnode);
                PMItemnode.AppendChild(PMidnode);
                PMItemnode.AppendChild(PMZhiChengnode);
                PMItemnode.AppendChild(PMZhiWunode);
                PMItemnode.AppendChild(PMBirthdaynode);
                PMItemnode.AppendChild(PMJiLuZiGenode);
                PMItemnode.AppendChild(PMWorkYeartnode);
                PMItemnode.AppendChild(PMXueLinode);
                PMItemnode.AppendChild(PMStudyZynode);

                iLen = 0;
                foreach (var item2 in item.基本证件)
                {
                    if (item2.是否选中 == false) continue;
                    var detailNode = docOfDest.CreateElement("DetailZheng");//创建子节点
                    detailNode.SetAttribute("xh", (++iLen).ToString()); // 如果序号为0，服务器端不找，所以手动位它设置序号为第一个
                    detailNode.SetAttribute("mc", item2.材料名称);
                    detailNode.SetAttribute("Type", item2.文件类型);
                    detailNode.SetAttribute("yxq", "2990-01-01T00:00:00");

                    var itemnode2 = docOfDest.CreateElement("PicItem");//设置子节点
                    itemnode2.SetAttribute("FileID", item2.文件ID);
                    itemnode2.SetAttribute("FileGuid", item2.唯一标识);
                    itemnode2.SetAttribute("FileUrl", item2.获取地址);
                    itemnode2.InnerText = item2.材料名称 + "." + item2.文件类型;

                    detailNode.AppendChild(itemnode2);//添加子节点
                    ZhengZhaoModels.Add(new ZhengZhaoModel { FileName = item2.材料名称, FileType = item2.文件类型, FileID = item2.唯一标识 });
                    PMItemnode.AppendChild(detailNode);
                }

                // The XMItem is attached after its documents are added, whereas A1 attaches PMItem
                // before them; the resulting tree is the same.
                node2.AppendChild(PMItemnode);
            }

            // A17 takes selected qualifications. Their attachments are not filtered by selection,
            // and all get the same fixed name and Type.
            var ZiZhiTypeMain = rootZhengType.SelectSingleNode("Main[@Type='A17']");

            foreach (var item in QY.企业经营资质)
            {
                if (item.是否选中 == false) continue;
                var ZiZhiItemnode = docOfDest.CreateElement("ZiZhiItem");
                var ZiZhiGuidnode = docOfDest.CreateElement("ZiZhiGuid");
                ZiZhiGuidnode.InnerText = item.唯一标识;
                var ZiZhiNamenode = docOfDest.CreateElement("ZiZhiName");
                ZiZhiNamenode.InnerText = item.资质证书名称;
                var ZiZhiNONode = docOfDest.CreateElement("ZhengShuNO");
                ZiZhiNONode.InnerText = item.资质证书编号;
                var ZiZhiLevelnode = docOfDest.CreateElement("ZiZhiLevel");
                ZiZhiLevelnode.InnerText = item.资质证书等级;
                var ZiZhiYxqnode = docOfDest.CreateElement("ZhengShuYXQ");
                ZiZhiYxqnode.InnerText = item.资质证书有效期;
                var ZiZhiCodenode = docOfDest.CreateElement("ZiZhiCode");
                ZiZhiCodenode.InnerText = "";

                ZiZhiItemnode.AppendChild(ZiZhiGuidnode);
                ZiZhiItemnode.AppendChild(ZiZhiNamenode);
                ZiZhiItemnode.AppendChild(ZiZhiNONode);
                ZiZhiItemnode.AppendChild(ZiZhiLevelnode);
                ZiZhiItemnode.AppendChild(ZiZhiYxqnode);
                ZiZhiItemnode.AppendChild(ZiZhiCodenode);

                iLen = 0;
                foreach (var item2 in item.附件列表)
                {
                    var detailNode = docOfDest.CreateElement("DetailZheng");//创建子节点
                    detailNode.SetAttribute("xh", (++iLen).ToString()); // 如果序号为0，服务器端不找，所以手动位它设置序号为第一个
                    detailNode.SetAttribute("mc", @"投标企业资质材料");
                    detailNode.SetAttribute("Type", @"A1718");
                    detailNode.SetAttribute("yxq", "");
                    var itemnode2 = docOfDest.CreateElement("PicItem");//设置子节点
                    itemnode2.SetAttribute("FileID", item2.文件ID);
                    itemnode2.SetAttribute("FileGuid", item2.唯一标识);
                    itemnode2.SetAttribute("FileUrl", item2.获取地址);
                    itemnode2.InnerText = item2.材料名称 + "." + item2.文件类型;

                    detailNode.AppendChild(itemnode2);//添加子节点
                    ZhengZhaoModels.Add(new ZhengZhaoModel { FileName = item2.材料名称, FileType = item2.文件类型 , FileID = item2.唯一标识 });
                    ZiZhiItemnode.AppendChild(detailNode);
                }


                ZiZhiTypeMain.AppendChild(ZiZhiItemnode);
            }
            // A19 takes selected certificates. Every attachment is included under a fixed name and
            // Type.
            var ExZhengType = rootZhengType.SelectSingleNode("Main[@Type='A19']");
            foreach (var item in QY.各类证书)
            {
                if (item.是否选中 == false) continue;

                var ZiZhiItemnode = docOfDest.CreateElement("ZiZhiItem");
                var ZiZhiGuidnode = docOfDest.CreateElement("ZiZhiGuid");
                ZiZhiGuidnode.InnerText = item.唯一标识;
                var ZiZhiNONode = docOfDest.CreateElement("ZhengShuNO");
                ZiZhiNONode.InnerText = item.证书编号;
                var ZiZhinameNode = docOfDest.CreateElement("MainFZR");
                ZiZhinameNode.InnerText = "";
                var ZiZhiYxqnode = docOfDest.CreateElement("ZhengShuYXQ");
                ZiZhiYxqnode.InnerText = item.证书生效日期;

                ZiZhiItemnode.AppendChild(ZiZhiGuidnode);
                ZiZhiItemnode.AppendChild(ZiZhiNONode);
                ZiZhiItemnode.AppendChild(ZiZhinameNode);
                ZiZhiItemnode.AppendChild(ZiZhiYxqnode);

                iLen = 0;
                foreach (var item1 in item.附件)
                {
                    var zhengnode = docOfDest.CreateElement("DetailZheng");//创建子节点
                    zhengnode.SetAttribute("xh", (++iLen).ToString()); // 如果序号为0，服务器端不找，所以手动位它设置序号为第一个
                    zhengnode.SetAttribute("mc", "安全生产许可证");
                    zhengnode.SetAttribute("Type", "A1920");
                zhengnode.SetAttribute("yxq", "");
                var itemnode2 = docOfDest.CreateElement("PicItem");//设置子节点
                itemnode2.SetAttribute("FileID", item1.文件ID);
                itemnode2.SetAttribute("FileGuid", item1.唯一标识);
                itemnode2.SetAttribute("FileUrl", item1.获取地址);
                itemnode2.InnerText = item1.材料名称 + "." + item1.文件类型;

                    zhengnode.AppendChild(itemnode2);//添加子节点
                    ZhengZhaoModels.Add(new ZhengZhaoModel { FileName = item1.材料名称, FileType = item1.文件类型 , FileID = item1.唯一标识 });
                    ZiZhiItemnode.AppendChild(zhengnode);
                }
                // The item is attached to A19 only when one of its attachments is named 安全生产许可证
                // and selected. ZhengZhaoModels has already received its attachments in either
                // case.
                var itemxxx = item.附件.FirstOrDefault(p => p.材料名称 == "安全生产许可证" && p.是否选中 == true);
                //新安全电子证书暂不支持
                if(itemxxx!=null)
                    ExZhengType.AppendChild(ZiZhiItemnode);

            }
        }



        /// <summary>
        /// Maps an attachment name to a type code by exact string match. Any other name, including
        /// null, returns an empty string.
        /// </summary>
        private String getFileType(String fileName)
        {
            String type = string.Empty;
            try
            {
                //企业经营资质
                if (fileName == "业绩中标通知书") type = "A501";
                else if (fileName == "业绩合同协议书") type = "A502";
                else if (fileName == "工程竣工验收证明") type = "A503";
                else if (fileName == "其他业绩附件") type = "A504";
                //企业市政府项目情况
                else if (fileName == "施工许可证") type = "A505";
                else if (fileName == "中标公告发布证明资料附件") type = "A506";
                else if (fileName == "履约变更相关材料") type = "A507";
                else if (fileName == "施工图审查材料") type = "A508";
                else if (fileName == "人员构成情况") type = "A509";
                else if (fileName == "项目经理变更材料") type = "A510";
                else if (fileName == "项目副经理变更材料") type = "A511";
            }
            catch
            {
                //服务端不严谨，忽略一些非关键错误
                type = "";
            }
            return type;
        }


        //打印企业及附件到XML中，方便以后生成时查找 
        //打印为南通新标书模板的数据，几个关键节点  <DanWeiItem IsCY="1">
        private void PrintOutBRIRALINInfo_new(string basePath)
        {
            // Copies hyChoose_Template.xml from the work directory over HyData\hyChoose.xml. It
            // then appends a filled copy of the template's ZhengType for every enterprise, adds a
            // ZhengZhao element holding all collected attachments as JSON, and removes the
            // template ZhengType before saving.
            GFileHelper.DirectoryCreate(CombineWorkDir($@"标书\{basePath}\HyData"), 5);
            if (G7BRIRALIN.企业.Count > 0) //考虑到多个企业库企业，也就产生了JV的情况，现会随机显示一个企业的数据
            {
                var ModelDataPath = Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "企业库", "hyChoose_Template.xml");
                var DestPath = CombineWorkDir($@"标书\{basePath}\HyData\hyChoose.xml");
                // The third argument allows overwriting, so a hyChoose.xml left by an earlier run
                // is replaced.
                File.Copy(ModelDataPath, DestPath, true);
                var doc = new XmlDocument();
                doc.Load(DestPath);
                var root = doc.DocumentElement;

                ObservableCollection<ZhengZhaoModel> ZhengZhaoModels=new ObservableCollection<ZhengZhaoModel>();
                var tbZhengTypes = root.SelectSingleNode("ZhengType");


                foreach (var QY in G7BRIRALIN.企业)
                {
                    // Each copy gets IsZhuTi="1" and starts from the template's inner XML, so
                    // enterprises do not share nodes.
                    var rootOfDest= doc.CreateElement("ZhengType");
                    rootOfDest.SetAttribute("IsZhuTi","1");
                    rootOfDest.InnerXml = tbZhengTypes.InnerXml;
                    SetQYDataFromQYKMOdel(QY, rootOfDest ,doc, ZhengZhaoModels);
                    root.AppendChild(rootOfDest);
                }

                // ZhengZhaoModels accumulates across all enterprises, so the JSON lists every
                // enterprise's attachments in order.
                var PMInfoNode = doc.CreateElement("ZhengZhao");
                PMInfoNode.InnerText = JsonHelper.SerializeObject(ZhengZhaoModels);

                root.AppendChild(PMInfoNode);
                // The template node is removed last, because every copy was built from its
                // InnerXml.
                root.RemoveChild(tbZhengTypes);
                doc.Save(DestPath);
            }
        }
        /// <summary>
        /// Returns the file's SHA-1 as uppercase hex without separators; for example, bytes 0A FF
        /// give "0AFF". Exceptions such as a missing file propagate to the caller.
        /// </summary>
        private static string GetFileHash(string path)
        {
            SHA1 sha = SHA1.Create();
            FileStream fileStream = new FileStream(path, FileMode.Open);
            byte[] hashBytes = sha.ComputeHash(fileStream);

            fileStream.Close();
            return BitConverter.ToString(hashBytes).Replace("-", "");
        }

        /// <summary>
        /// Produces the same uppercase hex SHA-1 as GetFileHash, built with X2 formatting, but any
        /// exception returns an empty string instead of propagating.
        /// </summary>
        public static string getSHA1FromFile(string pathName)
        {
            string strResult = string.Empty;

            try
            {
                FileStream fs = new FileStream(pathName, FileMode.Open);

                System.Security.Cryptography.SHA1 sha1 = new System.Security.Cryptography.SHA1CryptoServiceProvider();

                byte[] byte1 = sha1.ComputeHash(fs);

                fs.Close();
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < byte1.Length; i++)
                {
 
                    sb.Append(byte1[i].ToString("X2"));
                }

                return sb.ToString();
            }
            catch
            {
                return strResult;
            }

        }
        /// <summary>
        /// Resolves a path relative to the current solution's work directory; every build path in
        /// the package flow goes through it.
        /// </summary>
        private static string CombineWorkDir(string value)
        {
            return Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, value);
        }
        //获取解压 临时目录
        private static  string TempUnZipPath = "";
        /// <summary>
        /// TempUnZipPath is static and shared. On first use it becomes a new GUID folder under the
        /// system temp GEBUNZIP directory, and later calls reuse it until Export_PDFFiles
        /// overwrites and then clears it.
        /// </summary>
        private static string CombineUnZipDir(string value)
        {
            if (string.IsNullOrEmpty( TempUnZipPath)) TempUnZipPath  = Path.Combine(Path.GetTempPath() ,"GEBUNZIP", Guid.NewGuid().ToString());
            return Path.Combine(TempUnZipPath, value);
        }
        //重载基类方法
        public override  void  ExportPDFFiles(string path, string name)
        {
           // Delegates to Export_PDFFiles with the same arguments.
           this.Export_PDFFiles(path,name);
        }

        /// <summary>
        /// Copies every chapter output into &lt;path&gt;\&lt;fileName&gt;\投标文件按章节导出 and merges all
        /// chapters plus the scanned enterprise files into one printable PDF in
        /// &lt;path&gt;\&lt;fileName&gt;. Errors are logged and shown, not rethrown.
        /// </summary>
        public void Export_PDFFiles(string path,string fileName)
        {
            try
            {
                this.pbar.SetPercent(5, "正在准备导出PDF文件");
                // Pointing TempUnZipPath at the export folder makes CombineUnZipDir resolve there.
                // The finally block clears it, so the next CombineUnZipDir call creates a fresh
                // temp folder.
                TempUnZipPath = Path.Combine(path, fileName);
                // Only the chapter folder is cleared; other files already in the export folder
                // stay.
                GFileHelper.DirectoryDelete(Path.Combine(TempUnZipPath,"投标文件按章节导出"),5);
                this.pbar.SetPercent(15, "正在按章节导出PDF文件");
                foreach (var item in StructureModel<GModel>.Current.编制文件)
                {
                    if (item.OutFile == null) continue;
                    else if (item.FileSegment is 技术标节点)
                    {
                        // Technical sections are named by DocumentID minus Catalog, as in the bid
                        // package. Other nodes and list items use their Title passed through
                        // ToSafeFileName('_').
                        GFileHelper.FileCopy(item.OutFile.OutFilePath(), CombineUnZipDir
                            (string.Format(@"投标文件按章节导出\{0}{1}", item.OutFile.DocumentID.Replace(item.Catalog, ""), Path.GetExtension(item.OutFile.OutFilePath()))), 5);
                    }
                    else if (item.FileSegment is 其他材料节点)
                    {
                        GFileHelper.FileCopy(item.OutFile.OutFilePath(), CombineUnZipDir
                            (string.Format(@"投标文件按章节导出\{0}{1}", item.Title.ToSafeFileName('_'), Path.GetExtension(item.OutFile.OutFilePath()))), 5);
                    }
                    else
                    {
                        GFileHelper.FileCopy(item.OutFile.OutFilePath(), CombineUnZipDir
                            (string.Format(@"投标文件按章节导出\{0}{1}", item.Title.ToSafeFileName('_'), Path.GetExtension(item.OutFile.OutFilePath()))), 5);
                    }
                 }
                foreach (var item in StructureModel<GModel>.Current.编制清单)
                {
                    if (item.OutFile != null)
                        GFileHelper.FileCopy(item.OutFile.OutFilePath(), CombineUnZipDir
                            (string.Format(@"投标文件按章节导出\{0}{1}", item.Title.ToSafeFileName('_'), Path.GetExtension(item.OutFile.OutFilePath()))), 5);
                }

                this.pbar.SetPercent(70, "正在下载企业库扫描件生成PDF中");
                // The merged PDF is built from the original output paths in 签章文件, not from the
                // copies just made.
                MergPDF(TempUnZipPath, fileName);
                Process.Start(TempUnZipPath);
            }
            catch (Exception e)
            {
                ServiceManager.LogAndShow("导出失败", e);
            }
            finally
            {
                TempUnZipPath = string.Empty;
            }
        }


        /// <summary>
        /// Builds an outline tree from 签章文件 and merges its output files into
        /// &lt;outPutPath&gt;\&lt;FileName&gt;_投标文件（打印用）.pdf. When any enterprise exists, a 扫描件打印
        /// branch with scanned attachments is appended. The temp download folder is deleted in the
        /// background afterwards.
        /// </summary>
        private static void MergPDF(String outPutPath, string FileName)
        {
            var Outlines = new List<Outline>();//目录结构

            var AllNodeOutLine = new Dictionary<string, Outline>();//扫描路径目录结构

            //编制标书目录
            foreach (var item in StructureModel<GModel>.Current.签章文件)
            {
                // Every node becomes an outline entry; nodes without an output get no target and
                // act as headings.
                var page = new Outline { title = item.Title };

               var parent= StructureModel<GModel>.Current.签章文件.FindParent(item);
                // Nodes with no parent become top-level entries. A child is linked only if its
                // parent's Catalog has already been seen, so parents must come before children; a
                // duplicate Catalog makes the dictionary Add throw.
                if (parent == null) Outlines.Add(page);
                if (parent != null && AllNodeOutLine.ContainsKey(parent.Catalog))
                {
                    page.Parent = AllNodeOutLine[parent.Catalog];
                    if (page.Parent.items == null) page.Parent.items = new List<Outline>();
                    page.Parent.items.Add(page);
                }
                if (item.OutFile != null) page.target = item.OutFile.OutFilePath();

                AllNodeOutLine.Add(item.Catalog, page);
            }

            // temp.pdf under the executable folder is passed to every merge call in this file.
            var TempFile = Path.Combine(ServiceManager.ExesRoot, "temp.pdf");

            //扫描件PDF--------------------Begin
            var tempPath = Path.Combine(Path.GetTempPath(), "GEB", "BRIRALIN");
            GFileHelper.DirectoryCreate(tempPath, 5);
            if (G7BRIRALIN.企业.Count > 0)
            {
                // Old-style and new-style attachment lists are both tried, and the branch is added
                // only if at least one chapter or category resulted.
                var QYscanner = new Outline { title = "扫描件打印", items = new List<Outline>() };
                {
                    List<Outline> List_old= GetNoteImgFileByName_Old();
                    if (List_old != null && List_old.Count > 0) QYscanner.items.AddRange(List_old);
                    List<Outline> List_New = GetNoteImgFileByName_New();
                    if (List_New != null && List_New.Count > 0) QYscanner.items.AddRange(List_New);
                }
                if (QYscanner.items.Count > 0) Outlines.Add(QYscanner);
            }
            //-----------End
            var outFile = Path.Combine(outPutPath, FileName + "_投标文件（打印用）.pdf");
            PDFHelper.MergePdfFilesInsertFileName(TempFile,outFile , Outlines, false, true, true, false, null);
            // Deletion runs on a background task; failures are only logged.
            Task.Run(() =>
            {
                try
                {
                    GFileHelper.DirectoryDelete(tempPath, 5);
                }
                catch (Exception e)
                {
                    ServiceManager.LogError("下载企业库附件，删除文件失败：", e);
                }
            });
        }
        //获取本地扫描件和企业库扫描件
        private static List<Outline> GetNoteImgFileByName_Old()
        {
            // Asks the service for the file IDs of each chapter and has the server package them.
            // It then downloads and unpacks that zip into the temp BRIRALIN folder, converts each
            // file to PDF and merges one PDF per chapter. Returns an empty list when there are no
            // image IDs.
            var listFiles = new List<Outline>();
            try
            {
                string TempFile = Path.Combine(ServiceManager.ExesRoot, "temp.pdf");

                string fileName="";
                int count = 0;

                DorsaTra_BRIRALINWebServiceHelper currentBRIRALINService = new DorsaTra_BRIRALINWebServiceHelper();
                var BRIRALINFileIds = currentBRIRALINService.GetBRIRALINFileIds();
                
                var FileDownPath = Path.Combine(Path.GetTempPath(), "GEB", "BRIRALIN");
                if (!string.IsNullOrEmpty(BRIRALINFileIds.AllImgFileIDs))
                {
                    // The server answer has the form "name★count", and fewer than two parts means
                    // the package was not prepared. For example, "pkg★3" gives fileName "pkg" and
                    // count 3, both of which are passed to getImgPDFs.
                    var re = currentBRIRALINService.GetHyScanFileOnServer(BRIRALINFileIds.AllImgFileIDs).Split('★');
                    if (re.Length > 1)
                    {
                        fileName = re[0];
                        count =Convert.ToInt32( re[1]);
                    }
                    else
                    {
                        throw new Exception("企业库扫描件下载失败：请检查网络是否正常并确保已插入可用的CA锁！");
                     }
                    string guid = GuidHelper.GetGuidN();
                    string zipFile = guid + ".zip";
                    //服务器文件存储在temp文件夹下,客户端下载到相同目录

                    var filePath = Path.Combine(Path.GetTempPath(), "GEB", "BRIRALIN", zipFile);
                    currentBRIRALINService.getImgPDFs(fileName, count, filePath);
                    ZipHelper.UnZipFile(filePath, FileDownPath);
                    // The server is told the download finished on a background task. A failure
                    // there is only logged and does not stop the merge.
                    Task.Run(() =>
                    {
                        try
                        {
                            // 通知网络服务器可以删除文件啦
                            currentBRIRALINService.HyScanFileDownFinish(fileName);
                        }
                        catch (Exception e)
                        {
                            ServiceManager.LogError("下载企业库附件，删除新点诚信库网络服务器文件失败：", e);
                        }
                    });
                    foreach (var item in BRIRALINFileIds.EachChapterNameAndImgFileID)
                    {
                        string Chaptername = item.Key;
                        // A trailing comma is trimmed, so "a1,b2," yields the IDs a1 and b2;
                        // chapters with no IDs are skipped.
                        var AllFileId = item.Value.TrimEnd(',');
                        if (!string.IsNullOrEmpty(AllFileId))//排除没有智能扫描PDF的节点
                        {
                            List<Outline> listoutlines = new List<Outline>();
                            foreach (var FileId in AllFileId.Split(','))
                            {
                                string FilePath = Path.Combine(FileDownPath, fileName);
                                System.IO.DirectoryInfo direct = new System.IO.DirectoryInfo(FilePath);
                                // Files named <id>.* are looked up in the unpacked folder. If
                                // several match, the last one listed is used; with none, the
                                // source stays empty.
                                System.IO.FileInfo[] files = direct.GetFiles(FileId + ".*");
                                var soureFile = string.Empty;
                                foreach (System.IO.FileInfo file in files)
                                {
                                    soureFile = file.FullName; //doc/docx/img /pdf
                                }
                                //合并到一个总的PDF
                                var soureImg = Path.Combine(FileDownPath, fileName, FileId + ".pdf");
                                // Word files and images are converted to <id>.pdf; a file already
                                // named <id>.pdf is used as it is.
                                if (soureFile.IsDocName() || soureFile.IsDocxName())
                                {
                                    WordHelper.WordSaveToPDF(soureFile, soureImg, true);
                                }
                                else if (soureFile.IsImageName())
                                {
                                    PDFHelperOfIText7.InsertImgToPdf(soureFile, soureImg);
                                }
                                // A missing PDF gets an empty target rather than failing the
                                // chapter.
                                listoutlines.Add(new Outline
                                {
                                    title = FileId,
                                    target = File.Exists(soureImg) ? soureImg : ""
                                });
                            }
                            // Each chapter's PDFs are merged into a GUID-named file, which becomes
                            // that chapter's outline target.
                            var filePathname = Path.Combine(FileDownPath, GuidHelper.GetGuidN() + ".pdf");
                            PDFHelper.MergePdfFilesInsertFileName(TempFile, filePathname, listoutlines, false, false, false, false, null);
                            listFiles.Add(new Outline
                            {
                                title = Chaptername,
                                target = filePathname
                            });
                        }
                    }
                }
                 
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return listFiles;
        }
        //获取模型数据
        private static List<Outline> GetNoteImgFileByName_New()
        {
            // For each category from Get_BRIRALINDownFileModels, downloads every file into the
            // work directory's 企业库\下载附件 folder and converts it to a PDF beside the download. Each
            // category is then merged into one GUID-named PDF. A failed download or conversion
            // throws out of the method.
            var listFiles = new List<Outline>();
            try
            {
                string TempFile = Path.Combine(ServiceManager.ExesRoot, "temp.pdf");
                var FileDownPath = Path.Combine(Path.GetTempPath(), "GEB", "BRIRALIN");
                var outFile = Path.Combine(FileDownPath, GuidHelper.GetGuidN() + ".pdf");

                var List_File = Get_BRIRALINDownFileModels();
                var downPath = Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "企业库", "下载附件");
                GFileHelper.DirectoryCreate(downPath, 5);
                GFileHelper.DirectoryCreate(FileDownPath, 5);
                foreach (var FileName in List_File)
                {

                    var tempOutFile = Path.Combine(FileDownPath, GuidHelper.GetGuidN() + ".pdf");
                    var listOutlines = new List<Outline>();
                    foreach (var item in FileName.FileInfoList)
                    {
                        // The saved name is <唯一标识>.<文件类型>, so a file downloaded twice overwrites
                        // the earlier copy.
                        var saveName = Path.Combine(downPath, item.File);
                        using (WebClient client = new WebClient())
                        {
                            client.DownloadFile(item.downUrl, saveName);
                        }
                        // For a downloaded PDF, the target path equals the source path.
                        var pdfFile = Path.ChangeExtension(saveName, ".pdf");

                        // The attachment's key becomes its outline title inside the category PDF.
                        if (ChangeFilesToPdf(saveName, pdfFile, FileName.Tile)) listOutlines.Add(new Outline { title = item.key, target = pdfFile });
                    }
                    // Categories with no converted files are left out of the result.
                    if (listOutlines.Count > 0)
                    {
                        PDFHelper.MergePdfFilesInsertFileName(TempFile, tempOutFile, listOutlines, false, false, false, false, null);
                        listFiles.Add(new Outline { title = FileName.Tile, target = tempOutFile });
                    }
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            return listFiles;
        }
        //本地文件 也需要转换成 PDF
        //source:本地下载文件路径  pdfFaile:pdf转换之后存储文件路径 Title:附件分类
 
        private static bool ChangeFilesToPdf(String source, string pdfFile, string Title)
        {
            // Converts a downloaded file to PDF at pdfFile according to its extension. Word files
            // go through WordHelper, images through PDFHelperOfIText7 and PDFs through a
            // protection check. Any other type, or a conversion error, is logged and thrown with
            // the category title and file name. Every normal return gives true.
            if (source.IsDocName() || source.IsDocxName()) //Web 模型数据暂未提供doc文件,服务器端是doc转换的docx
            {   try
                {
                    WordHelper.WordSaveToPDF(source, pdfFile, true);
                }
                catch (Exception)
                {
                    ServiceManager.LogError("Word转换PDF文件：", new Exception($"【{Title}】本地保存名【 {Path.GetFileName(source)}】，  转换PDF文件错误！"));
                    throw new Exception($"【{Title}】本地保存名【 {Path.GetFileName(source)}】， 转换PDF文件错误！");
                }
            }
            else if (source.IsPDFName())
            {
                // The scratch path is the full PDF path plus "_" plus its file name; for example,
                // C:\d\x.pdf gives C:\d\x.pdf_x.pdf. It is deleted before use and again in
                // finally.
                var filename = Path.GetFullPath(pdfFile) + "_" + Path.GetFileName(pdfFile);
                try
                {
                    GFileHelper.FileDelete(filename, 5);
                    // CheckPdfProtection writes its output to the scratch file and must return
                    // true. That output is then copied over pdfFile, which for a PDF download is
                    // the source itself.
                    if (!PDFHelper.CheckPdfProtection(source, filename))
                    {
                        throw new Exception($"【{Title}】本地保存名【 {Path.GetFileName(source)}】， 不是有效的PDF文件或者不支持的编码格式！");
                    }
                    GFileHelper.FileCopy(filename, pdfFile, 5);
                }
                finally
                {
                    GFileHelper.FileDelete(filename, 5);
                }
            }
            else if (source.IsImageName())
            {
                try
                {
                    PDFHelperOfIText7.InsertImgToPdf(source, pdfFile);
                }
                catch (Exception ex)
                {
                    ServiceManager.LogError("图片转换到PDF",new Exception($"【{Title}】本地保存名【 {Path.GetFileName(source)}】， 图片已损坏或者格式无法识别！"));
                    throw new Exception($"【{Title}】，本地保存名【 {Path.GetFileName(source)}】， 图片已损坏或者格式无法识别！", ex);
                }
            }
            else
            {
                ServiceManager.LogError("未知的附件格式：",new Exception($"【{Title}】本地保存名【 {Path.GetFileName(source)}】， 不支持的文件类型！"));
                throw new Exception($"【{Title}】本地保存名【 {Path.GetFileName(source)}】， 不支持的文件类型！");
            }

            return true;
        }
        /// <summary>
        /// Collects download categories of selected attachments for each enterprise whose data is
        /// not legacy XML. There are eight categories with fixed Tile strings, covering unit
        /// qualifications, two person lists and five record types with attachments. Each local name
        /// is the attachment's 唯一标识 plus its trimmed 文件类型, and empty categories are dropped.
        /// </summary>
        private static List<BRIRALINDownFileModel> Get_BRIRALINDownFileModels()
        {
            var list = new List<BRIRALINDownFileModel>();
            try
            {
                foreach (var QY in G7BRIRALIN.企业)
                {
                    // Enterprises backed by a .xml file contribute nothing to this list.
                    if (Path.GetExtension(QY.QY_XML).ToLower() == ".xml") continue; //企业库 XML文件在 下载节点 下载

                    //A0资质资信 
                    var tbQYInfo = new BRIRALINDownFileModel();
                    tbQYInfo.Tile = "投标人基本情况信息";
                    foreach (var item in QY.企业资质.Selection)
                    {
                        // Only Selection entries are used; for the nested categories this applies
                        // at both the record and the attachment level.
                        tbQYInfo.FileInfoList.Add(new FileInfos { downUrl = item.获取地址, key = item.唯一标识, File = item.唯一标识 + "." + item.文件类型.Trim() });
                    }
                    if (tbQYInfo.FileInfoList.Count > 0) list.Add(tbQYInfo);
                    //A1 项目负责人
                    var tbPMInfo = new BRIRALINDownFileModel();
                    tbPMInfo.Tile = "项目经理基本信息";

                    foreach (var item in QY.项目负责人.Selection)
                    {
                        foreach (var item1 in item.基本证件.Selection)
                        {
                            tbPMInfo.FileInfoList.Add(new FileInfos { downUrl = item1.获取地址, key = item1.唯一标识, File = item1.唯一标识 + "." + item1.文件类型.Trim() });
                        }
                    }
                    if (tbPMInfo.FileInfoList.Count > 0) list.Add(tbPMInfo);
                    //A3 项目管理人员
                    var tbXmInfo = new BRIRALINDownFileModel();
                    tbXmInfo.Tile = "项目管理人员信息";
                    foreach (var item in QY.项目管理人员.Selection)
                    {
                        foreach (var item1 in item.基本证件.Selection)
                        {
                            tbXmInfo.FileInfoList.Add(new FileInfos { downUrl = item1.获取地址, key = item1.唯一标识, File = item1.唯一标识 + "." + item1.文件类型.Trim() });
                        }
                    }
                    if (tbXmInfo.FileInfoList.Count > 0) list.Add(tbXmInfo);

                    var tbCwInfo = new BRIRALINDownFileModel();
                    tbCwInfo.Tile = "财务信息";
                    foreach (var item in QY.财务状况.Selection)
                    {
                        foreach (var cwzl1 in item.附件.Selection)
                        {
                            tbCwInfo.FileInfoList.Add(new FileInfos { downUrl = cwzl1.获取地址, key = cwzl1.唯一标识, File = cwzl1.唯一标识 + "." + cwzl1.文件类型.Trim() });
                        }
                    }
                    if (tbCwInfo.FileInfoList.Count > 0) list.Add(tbCwInfo);

                    var tbXyInfo = new BRIRALINDownFileModel();
                    tbXyInfo.Tile = "信誉相关材料";

                    {
                        foreach (var item in QY.企业信誉.Selection)
                        {
                            foreach (var XYInfo in item.附件.Selection)
                            {
                                tbXyInfo.FileInfoList.Add(new FileInfos { downUrl = XYInfo.获取地址, key = XYInfo.唯一标识, File = XYInfo.唯一标识 + "." + XYInfo.文件类型.Trim() });
                            }
                        }
                    }
                    if (tbXyInfo.FileInfoList.Count > 0) list.Add(tbXyInfo);

                    var tbInfo = new BRIRALINDownFileModel();
                    tbInfo.Tile = "在建项目和新承接项目信息";
                    foreach (var item in QY.正在施工项目和新承接项目情况.Selection)
                    {
                        foreach (var item1 in item.附件.Selection)
                        {
                            tbInfo.FileInfoList.Add(new FileInfos { downUrl = item1.获取地址, key = item1.唯一标识, File = item1.唯一标识 + "." + item1.文件类型.Trim() });
                        }
                    }
                    if (tbInfo.FileInfoList.Count > 0) list.Add(tbInfo);

                    var tbYjInfo = new BRIRALINDownFileModel();
                    tbYjInfo.Tile = "业绩信息";
                    {
                        foreach (var item in QY.企业业绩.Selection)
                        {
                            foreach (var yj in item.附件.Selection)
                            {
                                tbYjInfo.FileInfoList.Add(new FileInfos { downUrl = yj.获取地址, key = yj.唯一标识, File = yj.唯一标识 + "." + yj.文件类型.Trim() });
                            }
                        }
                    }
                    if (tbYjInfo.FileInfoList.Count > 0) list.Add(tbYjInfo);

                    var otherinfo = new BRIRALINDownFileModel();
                    otherinfo.Tile = "其他材料";
                    {
                        foreach (var item in QY.其他投标用证明材料.Selection)
                        {
                            foreach (var item1 in item.附件.Selection)
                            {
                                var otheritem = new FileInfos { downUrl = item1.获取地址, key = item1.唯一标识, File = item1.唯一标识 + "." + item1.文件类型.Trim() };
                                otherinfo.FileInfoList.Add(otheritem);
                            }
                        }

                        if (otherinfo.FileInfoList.Count > 0) list.Add(otherinfo);
                    }
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            return list;
        }

        /// <summary>
        /// Does no setup, so UnEncryptFileSize starts as null.
        /// </summary>
        public DorsaTraIssuanceAtom()
        {
        }

        /// <summary>
        /// Attachment record serialised as JSON into the ZhengZhao element of hyChoose.xml.
        /// </summary>
        internal class ZhengZhaoModel
        {
            public string FileName { get; set; }
            public string FileType { get; set; }
            public string FileID { get; set; }
        }

        /// <summary>
        /// One download category; Tile becomes the outline title of its merged PDF.
        /// </summary>
        public class BRIRALINDownFileModel
        {
            public string Tile { get; set; }
            /// <summary>
            /// Initialised so that categories can be filled without a null check.
            /// </summary>
            public List<FileInfos> FileInfoList { get; set; } = new List<FileInfos>();
        }

        /// <summary>
        /// key becomes the outline title, downUrl the download source and File the local file name
        /// under 下载附件.
        /// </summary>
        public class FileInfos
        {
            public string key { get; set; }
            public string downUrl { get; set; }
            public string File { get; set; }
        }
    }
}
