/*
 * Builds a project's encrypted and unencrypted bid files, and separately exports its chapters as
 * PDFs. Execute checks the request first: it asks before overwriting, checks payment outside
 * development mode, checks seals and the CA lock outside debug mode, and rejects double-envelope
 * bids. It then calls IssuanceBidForOneEnvelope, which stages node outputs under "标书\投标文件",
 * compiles TB.xml, zips, signs and encrypts the package, and splices the ciphertext into
 * TBFileInfo.xml. It then proves the result by splitting, decrypting and unzipping it before
 * copying both files out. Export_PDFFiles and MergPDF share the static TempUnZipPath with
 * CombineUnZipDir, which fills it lazily and keeps it until the export clears it.
 */
using TORVIVO.Bidder.RenroNor;
using TORVIVO.CompanyPkg;
using TORVIVO.Framework;
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Collections.Generic;
using System.Xml;
using System.Security.Cryptography;

namespace TORVIVO.ComnBidderV5.DorsaTra.Template
{
    /// <summary>
    /// N 标书制作Atom
    /// </summary>
    public class DorsaTraIssuanceAtom : IssuanceAtom
    {
        /// <summary>
        /// Shared by every instance. When empty, the next CombineUnZipDir call creates a new GUID
        /// folder under the system temp path. Export_PDFFiles points it at the export folder and
        /// empties it again when done.
        /// </summary>
        private static string TempUnZipPath = "";
        /// <summary>
        /// Set after zipping to the package size rounded up to whole megabytes. Execute's finally
        /// writes it to the issuance log, so a run that fails before zipping logs whatever value it
        /// held before.
        /// </summary>
        public string UnEncryptFileSize { get; set; }
        /// <summary>
        /// Both early returns (overwrite declined, payment not made) still pass through the finally
        /// and log a failed run with an empty message. Exceptions are shown to the user and their
        /// text goes into the log instead of propagating.
        /// </summary>
        public override void Execute(XmlNode xml)
        {
            // Captured before any dialog or check so the log entry covers the whole attempt,
            // including any payment step.
            DateTime startTime = DateTime.Now;
            bool successful = false;
            string message = string.Empty;
            try
            {
                ServiceManager.DaldarenLogFrameworkAction(FnSort.标书生成GUX);
                // The output target is a folder, not a file: both generated files are later copied
                // inside it under names derived from BuildFileName.
                var outPath = Path.Combine(DataModel<DModel>.Current.BuildFilePath, DataModel<DModel>.Current.BuildFileName);

                // The question appears only when a folder with this exact path exists. Declining
                // returns before the work folder is touched.
                if (Directory.Exists(outPath))
                {
                    if (!GMessageHelper.Question("该路径已存在同名文件夹，确定覆盖吗？"))
                    {
                        return;
                    }
                }
                pbar.SetPercent(10);

                // The whole payment block is skipped in development mode. The four platform fields
                // are written to the shared structure model before any payment check runs.
                if (!ServiceManager.IsInDevelop)
                {
                    #region 支付检查

                    StructureModel<GModel>.Current.平台编码 = "GEB0002";
                    StructureModel<GModel>.Current.平台地区 = "江苏南通";
                    StructureModel<GModel>.Current.市编号 = "320600";
                    StructureModel<GModel>.Current.省编号 = "320000";
                    CheckPayHelper cph = new CheckPayHelper();

                    // The short-circuit chain returns only if all of these hold: neither paid
                    // check passes, the payment dialog returns false, and both checks still fail
                    // afterwards. A dialog that returns true lets the build continue without
                    // another check.
                    if (!cph.CheckIsLogin()) //未登录
                    {
                        if (!cph.CheckIsPayedNew()
                            && !cph.CheckIsPayedVIP()
                            && !GApplication.Invoke(() => GMessageHelper.ShowDialogWithBg(
                             ServiceManager.CreateWindow(new WebBrowserDialogPageModel("framework", LocalWeb.ResourcePath("Resource/pay.html"), 600, 510, "支付并生成投标文件"))))
                            && !cph.CheckIsPayedNew()
                            && !cph.CheckIsPayedVIP()) return;
                    }
                    else
                    {
                        // A logged-in VIP skips everything. Otherwise the user-center VIP state is
                        // refreshed first, then the direct payment page is offered. Unlike the
                        // other branch, payment is checked once more even when the page returns
                        // true.
                        if (!cph.CheckIsPayedVIP())
                        {
                            cph.CheckIs_UserCenterVIP();
                            // The page opens through GApplication.Invoke, and its boolean result
                            // takes part in the same short-circuit pattern as the dialog in the
                            // logged-out branch.
                            if (!cph.CheckIsPayedNew()
                                 && !cph.CheckIsPayedVIP()
                                 && !GApplication.Invoke(() => ((ServiceManager.g7JsAdapter.business) as JsBusinessAdapter).pay.openDirectPaymentPage("支付并生成投标文件", "scwj", false, false)))
                            {
                                return;
                            }

                            if (!cph.CheckIsPayedNew()
                                && !cph.CheckIsPayedVIP()) return;
                        }
                    }
                    #endregion
                }

                // Steps run in a fixed order: payment, then seals, then CA name, then envelope
                // type. An exception at any step skips the rest and is logged as a failure.
                pbar.SetPercent(15, "正在检查签章");

                if (!ServiceManager.IsDebug)
                {
                    // Only nodes with an output are checked. A node that needs a signature fails
                    // the build when the seal count read from its output file is zero or less, and
                    // the message names that node's title.
                    foreach (var node in StructureModel<GModel>.Current.签章文件)
                    {
                        if (node.OutFile == null)
                            continue;

                        if (node.OutFile.IsNeedSignature && GSignature.GetSealCount(node.OutFile.OutFilePath()) <= 0)
                            throw (new Exception($"{node.Title} 没有签章或者签章后没有保存"));
                    }
                }
                pbar.SetPercent(20, "正在检查CA锁");

                //投标人是否与CA名称一致
                if (!ServiceManager.IsDebug)
                {
                    // The name read from the lock must equal the bidder name exactly, as a plain
                    // string comparison. An empty or unreadable name fails before the comparison.
                    var ca_name = GIssuance.Security.Service.GetCAName();
                    if (string.IsNullOrEmpty(ca_name))
                        throw (new Exception("未能读取CA锁中的单位名称，请插入正确的CA锁！"));
                    if (ca_name != DataModel<DModel>.Current.投标人)
                        throw (new Exception($"文件的投标单位名称【{DataModel<DModel>.Current.投标人}】与当前锁【{ca_name}】不一致，请调整后再生成！"));
                }

                // Only single-envelope bids are built. This exception is caught below like any
                // other failure.
                if (DataModel<DModel>.Current.是否双信封开标)
                {
                    throw (new Exception("暂不支持双信封文件"));
                }
                IssuanceBidForOneEnvelope(outPath);
                successful = true;
            }
            catch (Exception ex)
            {
                successful = false;
                message = ex.Message.ToString();
                ServiceManager.LogAndShow(ex);
            }
            finally
            {
                DaldarenLogHelper.Write_IssuanceLog(UnEncryptFileSize, successful, message, startTime);
            }
        }

        /// <summary>
        /// Deletes the "标书" work folder first because every later step copies or appends into it,
        /// so leftovers from an earlier run would end up in the package. Progress runs from 20 to
        /// 99 percent across staging, packing, encryption, verification and output.
        /// </summary>
        private void IssuanceBidForOneEnvelope(string OutPath)
        {
            GFileHelper.DirectoryDelete(CombineWorkDir(@"标书"));
            pbar.SetPercent(20, "正在组织文件");
            DataInterfaceModel gjzb;
            foreach (var node in StructureModel<GModel>.Current.编制文件)
            {
                if (node.OutFile == null)
                    continue;

                // Technical-section files are named from DocumentID with the catalog text removed.
                // For example, DocumentID "3.2技术方案" with Catalog "3.2" becomes "技术方案". Other nodes
                // are named by Title.
                if (node.FileSegment is 技术标节点)
                {
                    var pdf = node.FileSegment as 技术标节点;
                    // A Word source (.doc or .docx) is also copied into TechDoc beside the
                    // rendered output in BiaoShu.
                    if (GFileHelper.IsDocName(pdf.UserSourceFilePath()) || GFileHelper.IsDocxName(pdf.UserSourceFilePath()))
                        GFileHelper.FileCopy(pdf.UserSourceFilePath(), CombineWorkDir($@"标书\投标文件\TechDoc\{node.OutFile.DocumentID.Replace(node.Catalog, "")}{Path.GetExtension(pdf.UserSourceFilePath())}"));
                    GFileHelper.FileCopy(node.OutFile.OutFilePath(), CombineWorkDir($@"标书\投标文件\BiaoShu\{node.OutFile.DocumentID.Replace(node.Catalog, "")}{Path.GetExtension(node.OutFile.OutFilePath())}"));
                }
                else if (node.FileSegment is 其他材料节点)
                {
                    var pdf = node.FileSegment as 其他材料节点;
                    GFileHelper.FileCopy(node.OutFile.OutFilePath(), CombineWorkDir($@"标书\投标文件\BiaoShu\{node.Title}{Path.GetExtension(node.OutFile.OutFilePath())}"));
                }
                else
                    GFileHelper.FileCopy(node.OutFile.OutFilePath(), CombineWorkDir($@"标书\投标文件\BiaoShu\{node.Title}{Path.GetExtension(node.OutFile.OutFilePath())}"));
            }

            pbar.SetPercent(30, "正在组织清单");

            foreach (var node in StructureModel<GModel>.Current.编制清单)
            {
                // Each list node copies its source file to the same fixed name,
                // JingJibiao\Echo.xml. Any list node that has an output is also copied into
                // BiaoShu by title.
                if (node.FileSegment is 清单节点)
                {
                    var pdf = node.FileSegment as 清单节点;
                    GFileHelper.FileCopy(pdf.UserSourceFilePath(), CombineWorkDir($@"标书\投标文件\JingJibiao\Echo.xml"));
                }
                if (node.OutFile != null)
                    GFileHelper.FileCopy(node.OutFile.OutFilePath(), CombineWorkDir($@"标书\投标文件\BiaoShu\{node.Title}{Path.GetExtension(node.OutFile.OutFilePath())}"));
            }

            pbar.SetPercent(35, "正在组织数据");

            // The model collects everything the TB.xml and TBFileInfo.xml templates need. Later
            // steps keep filling it, up to the encryption results.
            var model = new DataInterfaceModel();
            // The check number comes from the security extension, which is given a fixed string
            // and the model's JiaoYanNumber.
            model.CheckNo_TBXML = GIssuance.SecurityService<ISecurityExtensionForEpoint>().GetCheckNo("BraletorSoft230000", model.JiaoYanNumber);
            model.开标一览表.Clear();
            // Each opening-info entry becomes a row. The name, unit and remark come from its tags,
            // and the value is read from the data model using the entry's Name as the key.
            foreach (var item in StructureModel<GModel>.Current.开标信息)
            {
                model.开标一览表.Add(new TBInfo()
                {
                    Name = item.Tags.TagValue("MC"),
                    Value = DataModel<DModel>.Current[item.Name],
                    Unit = item.Tags.TagValue("DW"),
                    AttributeBeiZhu = item.Tags.TagValue("AttributeBeiZhu"),
                });
            }

            // The sequence number is shared by all rows of one node and rises once per node. A
            // technical node therefore produces two rows with the same Xh: catalog "3.2" and
            // catalog "3.2.1".
            var XHBIndex = 1;
            gjzb = model;
            gjzb.投标文件列表.Clear();
            var pbsignaturekey = GIssuance.Security.签名公钥;
            // Compiled files are joined with the list nodes that have outputs, without duplicates,
            // and ordered by catalog so the row order follows the document outline.
            foreach (var node in StructureModel<GModel>.Current.编制文件.Union(StructureModel<GModel>.Current.编制清单.Where(p => p.OutFile != null)).SortByCatalog())
            {
                // FindAllParents walks the compiled-file tree. A node is skipped as soon as any
                // ancestor has its own output, because that ancestor's row already covers it.
                if (StructureModel<GModel>.Current.编制文件.FindAllParents(node).Contains(p => p.OutFile != null)) // 父节点必须忽略，否则列表对不起来
                    continue;

                // Every node first gets a placeholder row with empty hash and signature fields.
                // Nodes with no output and no special segment keep only this row.
                gjzb.投标文件列表.Add(new TBFile()
                {
                    Xh = XHBIndex,
                    FileName = node.Title,
                    TBFileLx = node.Tags.TagValue("FileLx"),
                    FileType = "1",
                    FileSignature = "",
                    PbSignatureKey = "",
                    TenderName = "",
                    BinFile = "",
                    Ehash = "",
                    FileCatalog = node.Catalog,
                });

                // For technical nodes, the second row (catalog plus ".1") is the one that Last()
                // picks up and fills in. Its TenderName matches the file name copied into BiaoShu
                // earlier, so the row points at a file in the zip.
                if (node.FileSegment is 技术标节点)
                {
                    gjzb.投标文件列表.Add(new TBFile()
                    {
                        Xh = XHBIndex,
                        FileName = node.Title,
                        TBFileLx = node.Tags.TagValue("FileLx"),
                        FileType = "1",
                        FileSignature = "",
                        PbSignatureKey = "",
                        TenderName = "",
                        BinFile = "",
                        Ehash = "",
                        FileCatalog = node.Catalog + ".1",
                    });

                    var tbFile = gjzb.投标文件列表.Last();
                    tbFile.FileName = node.OutFile.DocumentID.Replace(node.Catalog, "");
                    tbFile.PbSignatureKey = pbsignaturekey;
                    // The signature type code is set only for outputs that need a signature, and
                    // left empty otherwise.
                    tbFile.SignatureType = node.OutFile.IsNeedSignature ? "38" : "";
                    // The hash is the uppercase 40-character SHA-1 hex from GetFileHash, or empty
                    // when the node reports no output file.
                    tbFile.Ehash = node.OutFile.HasOutFile ? GetFileHash(node.OutFile.OutFilePath()) : "";
                    tbFile.TenderName = $"{node.OutFile.DocumentID.Replace(node.Catalog, "")}{Path.GetExtension(node.OutFile.OutFilePath())}";
                    // Page counts of every technical output are summed here and later written as
                    // the "技术标总页数" extension entry.
                    model.TechPageCount += PDFHelper.GetPageNumbers(node.OutFile.OutFilePath());
                }
                else if (node.FileSegment is 其他材料节点 && node.OutFile != null)
                {
                    gjzb.投标文件列表.Add(new TBFile()
                    {
                        Xh = XHBIndex,
                        FileName = node.Title,
                        TBFileLx = node.Tags.TagValue("FileLx"),
                        FileType = "1",
                        FileSignature = "",
                        PbSignatureKey = "",
                        TenderName = "",
                        BinFile = "",
                        Ehash = "",
                        FileCatalog = node.Catalog + ".1",
                    });
                    var tbFile = gjzb.投标文件列表.Last();
                    tbFile.FileName = node.Title;
                    tbFile.PbSignatureKey = pbsignaturekey;
                    tbFile.SignatureType = node.OutFile.IsNeedSignature ? "38" : "";
                    tbFile.Ehash = node.OutFile.HasOutFile ? GetFileHash(node.OutFile.OutFilePath()) : "";
                    tbFile.TenderName = $"{node.Title}{Path.GetExtension(node.OutFile.OutFilePath())}";
                }
                else if (node.OutFile != null)
                {
                    var tbFile = gjzb.投标文件列表.Last();
                    tbFile.PbSignatureKey = pbsignaturekey;
                    tbFile.SignatureType = node.OutFile.IsNeedSignature ? "38" : "";
                    tbFile.Ehash = node.OutFile.HasOutFile ? GetFileHash(node.OutFile.OutFilePath()) : "";
                    tbFile.TenderName = $"{node.Title}{Path.GetExtension(node.OutFile.OutFilePath())}";
                }
                XHBIndex++;
            }

            model.投标扩展信息表.Clear();

            // Tender extension entries are copied across using their bookmark-name and mark-value
            // tags, with the entry's From value as KeyExt.
            foreach (var item in StructureModel<GModel>.Current.招标扩展信息)
            {
                model.投标扩展信息表.Add(new TBExInfo()
                {
                    Key = item.Tags.TagValue("BookMarkName"),
                    Value = item.Tags.TagValue("MarkValue"),
                    KeyExt = item.From,
                    KeyType = null,
                });
            }

            model.投标扩展信息表.Add(new TBExInfo()
            {
                Key = "GuaranteeFileFinished",
                Value = "1",
                KeyExt = "",
                KeyType = null
            });
            model.投标扩展信息表.Add(new TBExInfo()
            {
                Key = "技术标总页数",
                Value = $"{model.TechPageCount}",
                KeyExt = "",
                KeyType = null
            });
            // These three guarantee types count as a payment order. The flag sets FileGLGuid_bhn
            // to "1" or "0", adds the guarantee entries, and fills payOrderTypeSource.
            var hasPayOrder = DataModel<DModel>.Current.保证金类型 == "银行保函" || DataModel<DModel>.Current.保证金类型 == "保险保单" || DataModel<DModel>.Current.保证金类型 == "担保";

            model.FileGLGuid_bhn = (hasPayOrder ? "1" : "0");
            // The voucher is packaged only when it is set and the file exists under the work
            // folder. In every other case a PaymentOrder entry with an empty value is added, so
            // the key is always present.
            if (hasPayOrder
                && !string.IsNullOrEmpty(DataModel<DModel>.Current.保函支付凭证)
                && File.Exists(Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, DataModel<DModel>.Current.保函支付凭证)))
            {
                GFileHelper.FileCopy(CombineWorkDir(DataModel<DModel>.Current.保函支付凭证), CombineWorkDir($@"标书\投标文件\PaymentOrder\{Path.GetFileName(DataModel<DModel>.Current.保函支付凭证)}"));
                model.投标扩展信息表.Add(new TBExInfo()
                {
                    Key = "PaymentOrder",
                    Value = Path.GetFileName(DataModel<DModel>.Current.保函支付凭证),
                    KeyExt = "",
                    KeyType = null
                });
            }
            else
                model.投标扩展信息表.Add(new TBExInfo()
                {
                    Key = "PaymentOrder",
                    Value = "",
                    KeyExt = "",
                    KeyType = null
                });

            //担保
            if (hasPayOrder)
            {
                // Each guarantee field is read from the data model by its name. The section number
                // and name follow with KeyType set to "bdbm" and "bdmc".
                foreach (var item in StructureModel<GModel>.Current.保函信息)
                {
                    model.投标扩展信息表.Add(new TBExInfo()
                    {
                        Key = item.Name,
                        Value = DataModel<DModel>.Current[item.Name],
                        KeyExt = "",
                        KeyType = item.Tags.TagValue("AttributeBeiZhu")
                    });
                }
                model.投标扩展信息表.Add(new TBExInfo()
                {
                    Key = "标段编号",
                    Value = DataModel<DModel>.Current.标段编号,
                    KeyExt = "",
                    KeyType = "bdbm"
                });
                model.投标扩展信息表.Add(new TBExInfo()
                {
                    Key = "标段名称",
                    Value = DataModel<DModel>.Current.标段名称,
                    KeyExt = "",
                    KeyType = "bdmc"
                });
            }

            //保证金信息
            model.投标扩展信息表.Add(new TBExInfo()
            {
                Key = "payOrderType",
                Value = DataModel<DModel>.Current.保证金类型,
                KeyExt = "",
                KeyType = null
            });

            // The guarantee source is looked up in the data model only when a guarantee type
            // applies, and is empty otherwise.
            model.投标扩展信息表.Add(new TBExInfo()
            {
                Key = "payOrderTypeSource",
                Value = hasPayOrder ? (string)DataModel<DModel>.Current[@"保函来源"] : "",
                KeyExt = "",
                KeyType = null
            });

            model.投标扩展信息表.Add(new TBExInfo()
            {
                Key = "MachineKey",
                Value = model.MachineKey,
                KeyExt = "",
                KeyType = null
            });

            model.投标扩展信息表.Add(new TBExInfo()
            {
                Key = "TBFileGuid",
                Value = model.UseZBFileGuid,
                KeyExt = "",
                KeyType = null
            });

            model.投标扩展信息表.Add(new TBExInfo()
            {
                Key = "SoftVersion",
                Value = model.SoftVersion,
                KeyExt = "",
                KeyType = null
            });
            // TB.xml is compiled into the package folder before zipping, so it travels inside the
            // zip. The verification step below fails if it is missing after decryption.
            GIssuance.Xml.RunCompile(CombineWorkDir(@"标书生成\模板\TB.xml"), CombineWorkDir(@"标书\投标文件\TB.xml"), model);

            pbar.SetPercent(40, "正在打包文件");

            GIssuance.Zip.ZipFolder(CombineWorkDir(@"标书\投标文件"), CombineWorkDir(@"标书\投标文件.zip"));
            // The size is rounded up. For example, a zip of 1,572,864 bytes is 1.5 MB, which gives
            // "2MB".
            this.UnEncryptFileSize = $"{Math.Ceiling((new FileInfo(CombineWorkDir(@"标书\投标文件.zip"))).Length / 1024.0 / 1024.0)}MB";
            // The limit is 500 × 1024 × 1024 = 524,288,000 bytes. It is checked after the size is
            // recorded, so a rejected build still logs its size.
            if ((new FileInfo(CombineWorkDir(@"标书\投标文件.zip"))).Length > 500 * 1024 * 1024)
            {
                throw (new Exception("投标文件大小不能超过500M！"));
            }
            pbar.SetPercent(45, "正在加密文件");

            // The plain zip is signed before encryption, so the signature covers the unencrypted
            // package.
            GIssuance.Security.Sign(CombineWorkDir(@"标书\投标文件.zip"));

            var digitalenvelope = "";
            var Md5_ZipFile = "";

            // Encrypts with the tender's public key. The out value digitalenvelope is a path to a
            // file whose text later becomes the Cryptograph content. The return value goes into
            // model.DigitalEnvelope, and the MD5 of the zip is written to Md5_ZipFile.
            var encryptfile = GIssuance.SecurityService<ISecurityExtensionForEpoint>().EncryptFile(CombineWorkDir(@"标书\投标文件.zip"), DataModel<DModel>.Current.招标加密公钥, out digitalenvelope, out Md5_ZipFile);
            model.FileGLGuid = model.JiaoYanNumber;
            // A 20-character marker stands in for the ciphertext in the compiled XML. The real
            // content is streamed in at the marker afterwards rather than passed through the
            // template.
            model.Cryptograph = "__XX_Cryptograph_XX_";
            // The hash of the encrypted file is computed twice when the file is under 52,428,800
            // bytes (50 MB). The second way reads the whole text, and a mismatch stops the build.
            model.Ehash = SecurityHelper.SHA1FileHash(digitalenvelope);
            if (new FileInfo(digitalenvelope).Length < 50 * 1024 * 1024) //大于50M的文件不重复计算了
            {
                var tempSHA1Str11 = model.GetSha1Hash(File.ReadAllText(digitalenvelope));
                if (model.Ehash != tempSHA1Str11)
                    throw (new Exception("标书文件计算Ehash验证不一致，请联系运维人员。"));
            }

            model.DigitalEnvelope = encryptfile;
            model.TBFileDigitalSignal = model.数字签名;
            // OrgHash has the form "MD5★★★SHA1". Verification splits it on '★' and uses only the
            // MD5 part.
            model.OrgHash = $"{Md5_ZipFile}★★★{getSHA1FromFile(CombineWorkDir(@"标书\投标文件.zip"))}";
            GIssuance.Xml.RunCompile(CombineWorkDir(@"标书生成\模板\TBFileInfo.xml"), CombineWorkDir(@"标书\TBFileInfo.xml"), model);

            string fileinfostr = File.ReadAllText(CombineWorkDir(@"标书\TBFileInfo.xml"));
            // When the marker is present, the file is rebuilt in three parts: the text before the
            // marker, the encrypted file streamed in, and the text after the marker. The offset
            // index + 20 skips exactly the marker's 20 characters. Without the marker, the
            // compiled file is kept as it is.
            if (fileinfostr.Contains("__XX_Cryptograph_XX_"))
            {
                GFileHelper.FileDelete(CombineWorkDir(@"标书\TBFileInfo.xml"));
                var index = fileinfostr.IndexOf("__XX_Cryptograph_XX_");
                File.AppendAllText(CombineWorkDir(@"标书\TBFileInfo.xml"), fileinfostr.Remove(index));

                using (TextReader tr = File.OpenText(digitalenvelope))
                {
                    bool blnReadOver = false;
                    // The encrypted text is copied in blocks of up to 10,485,760 characters so
                    // that it is never held in memory all at once.
                    int iReadCount = 1024 * 1024 * 10; //10M 循环读取
                    char[] ReadData = new char[iReadCount];
                    do
                    {
                        // Only the characters actually read are appended. The loop stops when Peek
                        // reports end of stream, so an empty file appends nothing.
                        int ReadNumber = tr.Read(ReadData, 0, ReadData.Length);
                        File.AppendAllText(CombineWorkDir(@"标书\TBFileInfo.xml"), new string(ReadData, 0, ReadNumber));
                        blnReadOver = tr.Peek() == -1;
                    } while (!blnReadOver);
                }

                File.AppendAllText(CombineWorkDir(@"标书\TBFileInfo.xml"), fileinfostr.Substring(index + 20));
            }

            pbar.SetPercent(60, "正在验证文件");

            #region 兼容5M以上的文件解密

            // Any failure during verification deletes the entire "标书" folder and rethrows, so no
            // output is copied and Execute logs the failure.
            try
            {
                string DigitalEnvelope = "", OrgHash = "";

                try
                {
                    // Both split targets are deleted first because every write below appends.
                    GFileHelper.FileDelete(CombineWorkDir(@"标书\DecryptTBFileInfo.xml"));
                    GFileHelper.FileDelete(CombineWorkDir(@"标书\Decrypt.zip.base64Enc"));

                    // First method: scans the file one character at a time. count is the number of
                    // characters read so far. After each '<', up to 12 more characters are
                    // collected, and another '<' restarts the collection.
                    int count = 0;
                    int cryptographCount = -1;
                    int cryptographLastCount = -1;
                    using (System.IO.TextReader tr = System.IO.File.OpenText(CombineWorkDir(@"标书\TBFileInfo.xml")))
                    {
                        // 开始读取
                        while (tr.Peek() != -1)
                        {
                            count++;
                            if ((char)tr.Read() == '<')
                            {
                                int queryCount = 0;
                                char[] ReadData = new char[12];
                                while (queryCount < ReadData.Length && tr.Peek() != -1)
                                {
                                    ReadData[queryCount] = (char)tr.Read();
                                    count++;
                                    queryCount = ReadData[queryCount] == '<' ? 0 : queryCount + 1;
                                }

                                var s = new string(ReadData, 0, ReadData.Length);
                                // For "<Cryptograph>AB</Cryptograph>", the opening tag ends at
                                // count 13, so the content starts after 13 characters. The closing
                                // match ends at count 28, and 28 − 13 = 15 is the number of
                                // characters before its '<'. Characters 13–14 are "AB".
                                if (s == "Cryptograph>")
                                    cryptographCount = count;
                                if (s == "/Cryptograph")
                                    cryptographLastCount = count - 13;
                            }
                        }
                    }

                    // If either tag is not found, this method throws and the second method below
                    // takes over.
                    if (count <= 0 || cryptographCount == -1 || cryptographLastCount == -1) throw (new Exception("验证文件拆分失败，请尝试重新生成。"));
                    //数据读取
                    using (System.IO.TextReader tr = System.IO.File.OpenText(CombineWorkDir(@"标书\TBFileInfo.xml")))
                    {
                        //先写入Cryptograph标签
                        char[] ReadData = new char[cryptographCount];
                        // Everything up to and including the opening tag goes to
                        // DecryptTBFileInfo.xml. The content goes to the base64 file in chunks of
                        // at most 5,000,000 characters. Everything from the closing tag onward
                        // goes back to the XML.
                        tr.Read(ReadData, 0, ReadData.Length);
                        File.AppendAllText(CombineWorkDir(@"标书\DecryptTBFileInfo.xml"), new string(ReadData, 0, ReadData.Length));

                        //内容写入Base64
                        var readcount = cryptographCount;
                        while (readcount < cryptographLastCount)
                        {
                            var iReadCount = readcount + 5000000 > cryptographLastCount ? cryptographLastCount - readcount : 5000000;

                            ReadData = new char[iReadCount];
                            readcount += tr.Read(ReadData, 0, ReadData.Length);
                            //写一个base64编码文件
                            File.AppendAllText(CombineWorkDir(@"标书\Decrypt.zip.base64Enc"), new string(ReadData, 0, ReadData.Length));
                        }

                        //写入尾部标签
                        ReadData = new char[count - cryptographLastCount];
                        tr.Read(ReadData, 0, ReadData.Length);
                        File.AppendAllText(CombineWorkDir(@"标书\DecryptTBFileInfo.xml"), new string(ReadData, 0, ReadData.Length));
                    }

                    //单独测试这个xml是否完整
                    var testXml = new XmlDocument();
                    // Loading the rebuilt XML checks that the split produced a complete document.
                    // A parse error sends control to the second method.
                    testXml.Load(CombineWorkDir(@"标书\DecryptTBFileInfo.xml"));
                }
                catch (Exception e)
                {
                    ServiceManager.LogError("拆分方法一异常", e);
                    GFileHelper.FileDelete(CombineWorkDir(@"标书\DecryptTBFileInfo.xml"));
                    GFileHelper.FileDelete(CombineWorkDir(@"标书\Decrypt.zip.base64Enc"));

                    // Second method: reads blocks of about 5,242,880 characters. A block is
                    // extended one character at a time while its last '<' comes after its last
                    // '>', so a tag is never cut between blocks. The buffer keeps 200 spare
                    // characters for this.
                    using (System.IO.TextReader tr = System.IO.File.OpenText(CombineWorkDir(@"标书\TBFileInfo.xml")))
                    {
                        bool isCryptographLast = false;
                        string tempReadData;
                        var iReadCount = 1024 * 1024 * 5;
                        var cryptographCount = 0;
                        var cryptographLastCount = 0;
                        char[] ReadData = new char[iReadCount + 200];
                        do
                        {
                            int ReadNumber = tr.Read(ReadData, 0, iReadCount);
                            tempReadData = new string(ReadData, 0, ReadNumber);
                            while (tempReadData.LastIndexOf("<") > tempReadData.LastIndexOf(">"))
                            {
                                tr.Read(ReadData, ReadNumber, 1);
                                ReadNumber++;
                                tempReadData = new string(ReadData, 0, ReadNumber);
                                if (ReadNumber > ReadData.Length)
                                    throw (new Exception("查找超过了预置字符集长度，请联系运维人员。"));
                            }

                            //包含起始和尾部标签
                            if (tempReadData.Contains("<Cryptograph>") && tempReadData.Contains("</Cryptograph>"))
                            {
                                // The value 13 is the length of "<Cryptograph>". A block holding
                                // both tags is split three ways: head and tail go to the XML, and
                                // the text between goes to the base64 file.
                                cryptographCount = tempReadData.IndexOf("<Cryptograph>");
                                cryptographLastCount = tempReadData.IndexOf("</Cryptograph>");
                                File.AppendAllText(CombineWorkDir(@"标书\DecryptTBFileInfo.xml"), tempReadData.Remove(cryptographCount + 13));
                                File.AppendAllText(CombineWorkDir(@"标书\DecryptTBFileInfo.xml"), tempReadData.Substring(cryptographLastCount));
                                File.AppendAllText(CombineWorkDir(@"标书\Decrypt.zip.base64Enc"), tempReadData.Substring(cryptographCount + 13, cryptographLastCount - cryptographCount - 13));
                            }
                            else if (tempReadData.Contains("<Cryptograph>"))
                            {
                                cryptographCount = tempReadData.IndexOf("<Cryptograph>");
                                File.AppendAllText(CombineWorkDir(@"标书\DecryptTBFileInfo.xml"), tempReadData.Remove(cryptographCount + 13));
                                File.AppendAllText(CombineWorkDir(@"标书\Decrypt.zip.base64Enc"), tempReadData.Substring(cryptographCount + 13));
                            }
                            else if (tempReadData.Contains("</Cryptograph>"))
                            {
                                // Once the closing tag has been seen, later blocks go to the XML.
                                // Blocks before it that hold neither tag are pure content and go
                                // to the base64 file.
                                isCryptographLast = true;
                                cryptographLastCount = tempReadData.IndexOf("</Cryptograph>");
                                File.AppendAllText(CombineWorkDir(@"标书\Decrypt.zip.base64Enc"), tempReadData.Remove(cryptographLastCount));
                                File.AppendAllText(CombineWorkDir(@"标书\DecryptTBFileInfo.xml"), tempReadData.Substring(cryptographLastCount));
                            }
                            else if (!isCryptographLast)
                            {
                                File.AppendAllText(CombineWorkDir(@"标书\Decrypt.zip.base64Enc"), tempReadData);
                            }
                            else
                            {
                                File.AppendAllText(CombineWorkDir(@"标书\DecryptTBFileInfo.xml"), tempReadData);
                            }

                        } while (tr.Peek() != -1);
                    }
                }

                var oDocument = new XmlDocument();
                oDocument.Load(CombineWorkDir(@"标书\DecryptTBFileInfo.xml"));
                // The envelope value and the MD5 part of OrgHash are read from the rebuilt XML.
                // Decryption then checks the package against them using the same public key used
                // for encryption.
                DigitalEnvelope = oDocument.SelectSingleNode(@"//DigitalEnvelope")?.InnerText;
                OrgHash = oDocument.SelectSingleNode(@"//OrgHash")?.InnerText?.Split('★')[0];
                //验证 文件
                GIssuance.SecurityService<ISecurityExtensionForEpoint>().DecryptAndValidateFile(CombineWorkDir(@"标书\Decrypt.zip.base64Enc"), CombineWorkDir(@"标书\Decrypt.zip"), DigitalEnvelope, OrgHash, DataModel<DModel>.Current.招标加密公钥);
                // The package is unzipped under the lazily created temp folder from
                // CombineUnZipDir, or under the export folder if TempUnZipPath currently points
                // there.
                GIssuance.Zip.UnZip(CombineWorkDir(@"标书\Decrypt.zip"), CombineUnZipDir(@"标书\Decrypt"));

                if (!GIssuance.File.IsExists(CombineUnZipDir(@"标书\Decrypt\TB.xml")))
                    throw (new Exception("验证不通过[缺失 TB.xml]"));

                var oDcoument = new XmlDocument();
                oDcoument.Load(CombineUnZipDir(@"标书\Decrypt\TB.xml"));
                // The decrypted TB.xml must contain at least one XiangMuInfo/BiaoShu/TBFiles node.
                // Otherwise the build is treated as broken.
                var list = oDcoument.SelectNodes(@"XiangMuInfo/BiaoShu/TBFiles");
                if (list == null || list.Count == 0)
                    throw (new Exception("标书文件里投标文件目录缺失,请重新生成标书！"));
            }
            catch
            {
                GFileHelper.DirectoryDelete(CombineWorkDir(@"标书"));
                throw;
            }

            #endregion

            pbar.SetPercent(65, "落地输出文件");


            // Two files are written into the output folder: the encrypted TBFileInfo.xml and the
            // plain zip. Their names come from BuildFileName plus a suffix and the region's
            // extensions.
            GFileHelper.FileCopy(CombineWorkDir(@"标书\TBFileInfo.xml"), Path.Combine(OutPath, $"{DataModel<DModel>.Current.BuildFileName}（加密）{ServiceManager.Region.扩展名.投标文件}"));
            GFileHelper.FileCopy(CombineWorkDir(@"标书\投标文件.zip"), Path.Combine(OutPath, $"{DataModel<DModel>.Current.BuildFileName}（未加密）{ServiceManager.Region.扩展名.未加密投标文件}"));

            pbar.SetPercent(99, "生成成功");
            // The build time and the encrypted file's path are recorded in the data model only
            // after both copies succeed.
            DataModel<DModel>.Current.最后一次生成时间 = DateTime.Now;
            DataModel<DModel>.Current.最后一次标书位置 = Path.Combine(OutPath, $"{DataModel<DModel>.Current.BuildFileName}（加密）{ServiceManager.Region.扩展名.投标文件}");
            //投标成功加分
            var httpMsg = BraletorPayHelper.AddUserPointsToPlatform();

            GMessageHelper.ShowSuccessInfo(new string[] { "标书生成成功！", httpMsg, "(注意：开标时请携带加密文件时使用的CA锁！)" });
            System.Diagnostics.Process.Start(OutPath);
        }

        /// <summary>
        /// Returns the file's SHA-1 as 40 uppercase hex characters with the dashes removed. It is
        /// used for each row's Ehash in the file list.
        /// </summary>
        private static string GetFileHash(string path)
        {

            SHA1 sha1 = SHA1.Create();
            FileStream fileStream = new FileStream(path, FileMode.Open);
            byte[] sha1Bytes = sha1.ComputeHash(fileStream);
            fileStream.Close();
            return BitConverter.ToString(sha1Bytes).Replace("-", "");
        }

        /// <summary>
        /// 获取文件的 SHA-1 值
        /// </summary>
        /// <param name="pathName">文件的绝对路径</param>
        /// <returns></returns>
        public static string getSHA1FromFile(string pathName)
        {
            // Produces the same uppercase hex format, built byte by byte with "X2". Any exception,
            // such as a missing or locked file, returns an empty string, and OrgHash then ends in
            // an empty SHA-1 part.
            string result = string.Empty;
            try
            {
                FileStream fileStream = new FileStream(pathName, FileMode.Open);
                SHA1 sha1 = new SHA1CryptoServiceProvider();
                byte[] arrSha1Hash = sha1.ComputeHash(fileStream); //计算文件的sha1值 
                fileStream.Close();
                StringBuilder strResult = new StringBuilder();
                for (int i = 0; i < arrSha1Hash.Length; i++)
                {
                    //16进制格式
                    strResult.Append(arrSha1Hash[i].ToString("X2"));
                }
                return strResult.ToString();
            }
            catch
            {
                return result;
            }
        }

        /// <summary>
        /// Every staging, template and output path above is relative to the current solution's work
        /// folder.
        /// </summary>
        private static string CombineWorkDir(string value)
        {
            return Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, value);
        }
        /// <summary>
        /// For example, the first call during verification creates "%TEMP%\GEBUNZIP\&lt;guid&gt;",
        /// and "标书\Decrypt" is placed under it. Later calls reuse that folder until TempUnZipPath
        /// is emptied.
        /// </summary>
        private static string CombineUnZipDir(string value)
        {
            if (string.IsNullOrEmpty(TempUnZipPath))
                TempUnZipPath = Path.Combine(Path.GetTempPath(), "GEBUNZIP", Guid.NewGuid().ToString());

            return Path.Combine(TempUnZipPath, value);
        }

        public override void ExportPDFFiles(string path, string name)
        {
            // Delegates to Export_PDFFiles with the same folder and name.
            this.Export_PDFFiles(path, name);
        }
        /// <summary>
        /// Sets TempUnZipPath to path\fileName so CombineUnZipDir writes into the export folder.
        /// The finally empties it again, so the next build's verification gets a new temp folder.
        /// </summary>
        public void Export_PDFFiles(string path, String fileName)
        {
            try
            {
                pbar.SetPercent(5, "正在准备导出PDF文件");
                //按导出文件夹名新建目录
                TempUnZipPath = System.IO.Path.Combine(path, fileName);
                // Only the per-chapter subfolder is cleared. The merged print PDF in the parent
                // folder is written again by MergPDF.
                GFileHelper.DirectoryDelete(Path.Combine(TempUnZipPath, "投标文件按章节导出"));
                pbar.SetPercent(15, "正在按章节导出PDF文件");
                //按标题给导出文件重命名
                foreach (var node in StructureModel<GModel>.Current.编制文件)
                {
                    if (node.OutFile == null)
                        continue;
                    // Naming follows the build (DocumentID without catalog, otherwise title), but
                    // titles here go through ToSafeFileName.
                    if (node.FileSegment is 技术标节点)
                    {
                        GFileHelper.FileCopy(node.OutFile.OutFilePath(), CombineUnZipDir($@"投标文件按章节导出\{node.OutFile.DocumentID.Replace(node.Catalog, "")}{Path.GetExtension(node.OutFile.OutFilePath())}"));
                    }
                    else if (node.FileSegment is 其他材料节点)
                    {
                        GFileHelper.FileCopy(node.OutFile.OutFilePath(), CombineUnZipDir($@"投标文件按章节导出\{node.Title.ToSafeFileName()}{Path.GetExtension(node.OutFile.OutFilePath())}"));
                    }
                    else
                        GFileHelper.FileCopy(node.OutFile.OutFilePath(), CombineUnZipDir($@"投标文件按章节导出\{node.Title.ToSafeFileName()}{Path.GetExtension(node.OutFile.OutFilePath())}"));
                }


                //组织清单
                foreach (var node in StructureModel<GModel>.Current.编制清单)
                {
                    if (node.OutFile != null)
                        GFileHelper.FileCopy(node.OutFile.OutFilePath(), CombineUnZipDir($@"投标文件按章节导出\{node.Title.ToSafeFileName()}{Path.GetExtension(node.OutFile.OutFilePath())}"));
                }
                // Merging runs only after all chapter copies succeed. Any exception ends up in the
                // catch below, where it is shown as an export failure and not rethrown.
                pbar.SetPercent(70, "正在下载企业库扫描件生成PDF中");

                //判断是否有企业库扫描件
                MergPDF(TempUnZipPath, fileName);
                                
                // Opens the export folder after the merge completes.
                System.Diagnostics.Process.Start(TempUnZipPath);
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow("导出失败", ex);
            }
            finally
            {
                TempUnZipPath = string.Empty;
            }
        }

        /// <summary>
        /// Builds the bookmark tree from the signature files, keyed by Catalog. A parent must be
        /// processed before its children to receive them. A node whose parent exists but has not
        /// been seen yet is attached nowhere. A repeated Catalog makes dic.Add throw.
        /// </summary>
        private static void MergPDF(string outPutPath, string FileName)
        {
            //将多个PDF文件合并，且附赠收藏夹
            var bookmarks = new List<Outline>();
            Dictionary<string, Outline> dic = new Dictionary<string, Outline>();
            foreach (SignatureNode node in StructureModel<GModel>.Current.签章文件)
            {
                var book = new Outline() { title = node.Title };
                var parent = StructureModel<GModel>.Current.签章文件.FindParent(node);
                if (parent == null)
                    bookmarks.Add(book);
                if (parent != null && dic.ContainsKey(parent.Catalog))
                {
                    book.Parent = dic[parent.Catalog];
                    if (book.Parent.items == null) book.Parent.items = new List<Outline>();
                    book.Parent.items.Add(book);
                }

                if (node.OutFile != null)
                    book.target = node.OutFile.OutFilePath();

                dic.Add(node.Catalog, book);
            }

            string inputfilename = Path.Combine(ServiceManager.ExesRoot, "temp.pdf");

            //创建临时目录
            string tempPath = Path.Combine(Path.GetTempPath(), "GEB", "BRIRALIN");

            // This temp folder is shared with GetNoteImgFileByName, which downloads, converts and
            // merges into the same path.
            GFileHelper.DirectoryCreate(tempPath);
            //添加 企业库扫描件章节数据到 收藏夹中

            if (G7BRIRALIN.企业.Count > 0)
            {
                // book and briralinBook refer to the same object, so the downloaded chapters go
                // into comBookmarks.
                var book = new Outline() { title = "扫描件打印" };
                List<Outline> bookContext;
                var briralinBook = book;
                List<Outline> comBookmarks = new List<Outline>();
                // book and briralinBook refer to the same object, so downloaded chapters go into
                // comBookmarks. The scan section is added only if it ends up non-empty.
                briralinBook.items = comBookmarks;
                //下载制作 合成pdf
                bookContext = GetNoteImgFileByName();
                if (bookContext != null && bookContext.Count > 0)
                    book.items.AddRange(bookContext);
                if (book.items.Count > 0)
                    bookmarks.Add(book);

            }

            // The print PDF is written beside the chapter folder as "<name>_投标文件（打印用）.pdf".
            string outputfilename = System.IO.Path.Combine(outPutPath, FileName + "_投标文件（打印用）.pdf");
            //添加目录到合成的 打印文件中
            PDFHelper.MergePdfFilesInsertFileName(inputfilename, outputfilename, bookmarks, false, true, true, false);

            //异步删除临时文件
            Task.Run(() =>
            {
                // Deletion runs on a background task after the merge. Failures are only logged, so
                // a left-over temp folder does not fail the export.
                try
                {
                    GFileHelper.DirectoryDelete(tempPath);
                }
                catch (Exception e)
                {
                    ServiceManager.LogError("下载企业库附件，删除文件失败：", e);
                }
            });
        }
        #region  添加扫描件 操作
        /// <summary>
        /// Returns one bookmark per attachment chapter, each pointing at a merged PDF of that
        /// chapter's files. When there are no attachment IDs the list is empty. The server reply
        /// must have the form "name★count", and anything with fewer parts throws.
        /// </summary>
        private static List<Outline> GetNoteImgFileByName()
        {
            List<Outline> QYKbookmarks = new List<Outline>();
            try
            {
                string inputfilename = Path.Combine(ServiceManager.ExesRoot, "temp.pdf");
                string fileName = string.Empty;
                int count = 0;


                BRIRALINWebServiceAdapter.InitBRIRALINWebService();
                var fjinfo = BRIRALINWebServiceAdapter.GetBRIRALINFileIds();

                string tempPath = Path.Combine(Path.GetTempPath(), "GEB", "BRIRALIN");


                if (!string.IsNullOrEmpty(fjinfo.AllImgFileIDs))
                {
                    var re = BRIRALINWebServiceAdapter.GetHyScanFileOnServer(fjinfo.AllImgFileIDs);
                    string[] strArr = re.Split('★');

                    if (strArr.Length > 1)
                    {
                        fileName = strArr[0];
                        // A count that is not numeric makes Convert.ToInt32 throw, which ends the
                        // export through the rethrow below.
                        count = Convert.ToInt32(strArr[1]);
                    }
                    else
                    {
                        throw (new Exception("企业库扫描件下载失败：请检查网络是否正常并确保已插入可用的CA锁！"));
                    }

                    string guid = GuidHelper.GetGuidN();
                    string tempFile = guid + ".zip";
                    string savePath = Path.Combine(Path.GetTempPath(), "GEB", "BRIRALIN", tempFile);
                    BRIRALINWebServiceAdapter.getImgPDFs(fileName, count, savePath);
                    // The downloaded zip is unpacked into the shared temp folder, and each file is
                    // then looked up under the folder named by fileName. Telling the server the
                    // download is finished runs in the background, and its failure is only logged.
                    ZipHelper.UnZipFile(savePath, tempPath);
                    Task.Run(() =>
                    {
                        try
                        {
                            BRIRALINWebServiceAdapter.HyScanFileDownFinish(fileName);
                        }
                        catch (Exception e)
                        {
                            ServiceManager.LogError("下载企业库附件，删除新点诚信库网络服务器文件失败：", e);
                        }
                    });


                    //循环索引目录--拼接文档
                    foreach (KeyValuePair<string, string> item in fjinfo.EachChapterNameAndImgFileID)
                    {
                        var key = item.Key;
                        // Trailing commas are trimmed so that "a,b," splits into two IDs. A
                        // chapter with no IDs produces no bookmark.
                        string fileids = item.Value.TrimEnd(',');
                        //判断附件是否为空
                        if (!string.IsNullOrEmpty(fileids))
                        {

                            List<Outline> comBookmarks2 = new List<Outline>();
                            foreach (string fileID in fileids.Split(','))
                            {
                                string filePathTemp = Path.Combine(tempPath, fileName);
                                DirectoryInfo folder = new DirectoryInfo(filePathTemp);
                                // Any extension matches. If several files share the ID, the last
                                // one listed is used.
                                FileInfo[] fileQM = folder.GetFiles(fileID + ".*");
                                var filepath = "";
                                foreach (FileInfo nextFile in fileQM)
                                {
                                    filepath = nextFile.FullName;
                                }
                                // Word and image files are converted to "<id>.pdf". A file that is
                                // already "<id>.pdf" is used as it is, because filePath then names
                                // the same file.
                                string filePath = Path.Combine(tempPath, fileName, fileID + ".pdf");

                                if (GFileHelper.IsDocName(filepath)
                                    || GFileHelper.IsDocxName(filepath))
                                {
                                    //word文件转pdf中间文件
                                    WordHelper.WordSaveToPDF(filepath, filePath, true);
                                }
                                else if (GFileHelper.IsImageName(filepath))
                                {
                                    PDFHelperOfIText7.InsertImgToPdf(filepath, filePath);
                                }

                                Outline briralinOutlineTemp = new Outline() { title = fileID };
                                // An ID that produced no PDF still gets a bookmark, with an empty
                                // target.
                                briralinOutlineTemp.target = File.Exists(filePath) ? filePath : "";
                                Outline briralinOutline = briralinOutlineTemp;

                                comBookmarks2.Add(briralinOutline);
                            }

                            //拼接
                            string tempFilePah = Path.Combine(tempPath, GuidHelper.GetGuidN() + ".pdf");
                            // Each chapter's files are merged into a PDF with a GUID name in the
                            // temp folder, which becomes that chapter's bookmark target.
                            PDFHelper.MergePdfFilesInsertFileName(inputfilename, tempFilePah, comBookmarks2, false, false, false, false);
                            QYKbookmarks.Add(new Outline() { title = key, target = tempFilePah });
                        }
                    }
                }
            }

            catch (Exception e)
            {
                // Rethrown so that Export_PDFFiles reports the failure.
                throw e;
            }

            return QYKbookmarks;
        }
        #endregion 
    }
}
