/*
 * Builds the bid package for one tender from the current project's data model and structure model,
 * and exports the chapters as one printable PDF. Execute runs the pre-checks (overwrite prompt,
 * payment, seals, CA lock, single envelope) and then IssuanceBidForOneEnvelope. That method copies
 * chapter outputs into the solution work folder under 标书 and compiles XML templates from a
 * DataInterfaceModel. For post-qualification it also zips, signs and envelope-encrypts the
 * package, then decrypts it again to verify it before copying the results to the output folder.
 * The static TempUnZipPath is shared by the verification unzip and Export_PDFFiles, which sets it
 * only for the length of an export.
 */
using TORVIVO.CompanyPkg;
using TORVIVO.ComnBidderV5;
using TORVIVO.Framework;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml;

namespace TORVIVO.Bidder.RenroNor
{
    /// <summary>
    /// Derives from IssuanceAtom; pbar, which every step uses to report progress, is not declared
    /// here and comes from that base.
    /// </summary>
    public class RenroNorIssuanceAtom : IssuanceAtom
    {
        /// <summary>
        /// Size of the unencrypted output, rounded up to whole megabytes (1.2 MB is stored as
        /// "2MB"). It is set before the size limit is checked, so the log written in Execute's
        /// finally block records it even when the limit throws. It stays null if generation stops
        /// before that point.
        /// </summary>
        public string UnEncryptFileSize { get; set; }

        /// <summary>
        /// Root folder for CombineUnZipDir. While it is empty, the first use picks a new GUID
        /// folder under the temp directory. Export_PDFFiles points it at the export folder and
        /// empties it again when done, so the next verification run gets a fresh GUID folder.
        /// </summary>
        static string TempUnZipPath = "";

        /// <summary>
        /// 生成投标文件
        /// </summary>
        /// <param name="xml"></param>
        public override void Execute(XmlNode xml)
        {
            // Taken before any check so the log written in the finally block covers the whole run,
            // early returns included.
            DateTime startTime = DateTime.Now;
            // Stays false on every early return (overwrite declined, payment not completed), so
            // those runs are logged as unsuccessful with an empty error text.
            bool successd = false;
            string errorInfo = string.Empty;
            try
            {
                var OutPath = Path.Combine(DataModel<DModel>.Current.BuildFilePath, DataModel<DModel>.Current.BuildFileName);
                // An existing folder with the target name needs the user's confirmation. Declining
                // returns at once, and the finally block still writes the log.
                if (Directory.Exists(OutPath)
                    && !GMessageHelper.Question($"该路径已存在同名文件夹，确定覆盖吗？")) { return; }
                pbar.SetPercent(10);

                // The payment gate is skipped for one specific 专业标识 value and in development mode;
                // every other case must pass it.
                if (ServiceManager.Region.专业标识 != "江苏扬州.房建市政.扬州公开招标资格审查文件（新系统7.0版本）"
                    && !ServiceManager.IsInDevelop)
                {
                    // The platform and area codes are written into the shared structure model
                    // before CheckPayHelper is created and queried.
                    StructureModel<GModel>.Current.平台编码 = "GEB0010";
                    StructureModel<GModel>.Current.平台地区 = "江苏扬州";
                    StructureModel<GModel>.Current.市编号 = "321000";
                    StructureModel<GModel>.Current.省编号 = "320000";
                    var payHelper = new CheckPayHelper();
                    // If no paid download is recorded, the payment page is opened through
                    // GApplication.Invoke, and a false result from it ends generation.
                    if (!payHelper.CheckIsPayedNew()//判断是否有下载点
                        && !GApplication.Invoke(() =>
                        {
                            return (ServiceManager.g7JsAdapter.business as JsBusinessAdapter).pay.openDirectPaymentPage("支付并生成投标文件", "scwj", false, false);
                        }))
                    {
                        return;
                    }
                    // Checked again after the payment page returns, so closing the page without
                    // paying still stops generation.
                    if (!payHelper.CheckIsPayedNew()) return;
                }

                //小标：检查是否都已签章
                this.pbar.SetPercent(15, "正在检查签章");
                // Unless IsDebug is set, each signature node whose output needs a seal must
                // contain at least one. The first node with a seal count of zero or less aborts
                // generation, with its title in the message.
                if (!ServiceManager.IsDebug)
                {
                    foreach (SignatureNode func in StructureModel<GModel>.Current.签章文件)
                    {
                        if (func.OutFile == null) { continue; }
                        if (func.OutFile.IsNeedSignature
                            && (GSignature.GetSealCount(func.OutFile.OutFilePath()) <= 0))
                        {
                            throw new Exception($"{func.Title} 没有签章或者签章后没有保存");
                        }
                    }
                }
                //小标：检查CA锁
                this.pbar.SetPercent(20, "正在检查CA锁");
                if (!ServiceManager.IsDebug)
                {
                    // The unit name read from the CA lock must equal the bidder name exactly. A
                    // missing name and a mismatched name throw different messages.
                    var caName = GIssuance.Security.Service.GetCAName();
                    if (string.IsNullOrEmpty(caName))
                        throw new Exception("未能读取CA锁中的单位名称，请插入正确的CA锁！");
                    if (caName != DataModel<DModel>.Current.投标人)
                        throw new Exception($"文件的投标单位名称【{DataModel<DModel>.Current.投标人}】与当前锁【{caName}】不一致，请调整后再生成！");
                }

                //小标：暂不支持双信封文件
                if (DataModel<DModel>.Current.是否双信封开标)
                {
                    // Double-envelope tenders are rejected before any file is touched, so only the
                    // single-envelope path is ever reached.
                    throw new Exception($"暂不支持双信封文件");
                }

                // All file work happens here. Any exception it throws is caught below, shown to
                // the user and logged with its message.
                IssuanceBidForOneEnvelope(OutPath);

                successd = true;
            }
            catch (Exception ex)
            {
                successd = false;
                errorInfo = ex.Message.ToString();
                ServiceManager.LogAndShow(ex);
            }
            finally
            {
                // Runs after success, failure and early return alike, recording the size string,
                // the outcome, the error text and the start time.
                DaldarenLogHelper.Write_IssuanceLog(this.UnEncryptFileSize, successd, errorInfo, startTime);
            }
        }

        /// <summary>
        /// 单信封生成投标文件
        /// </summary>
        /// <param name="OutPath"></param>
        /// <exception cref="Exception"></exception>
        private void IssuanceBidForOneEnvelope(string OutPath)
        {
            // The whole 标书 work folder is cleared first, because the later steps copy chapters
            // into it and append to files there.
            GFileHelper.DirectoryDelete(CombineWorkDir("标书"), 5);
            // Prequalification produces an unencrypted ZGYS_TB.xml with every chapter embedded as
            // base64. Any other value takes the post-qualification branch, which zips, signs,
            // encrypts and verifies.
            if (StructureModel<GModel>.Current.资格评审方式 == "资格预审")
            {
                #region 【资格预审】文件生成
                this.pbar.SetPercent(35, "正在组织资格预审数据");
                // Copies each chapter that has an output file into BiaoShu. Technical chapters
                // whose user source is a .doc or .docx also get that source copied into TechDoc.
                foreach (DocumentNode function in StructureModel<GModel>.Current.编制文件)
                {
                    if (function.OutFile == null) { continue; }
                    if (function.FileSegment is 技术标节点)
                    {
                        技术标节点 function2 = function.FileSegment as 技术标节点;
                        // Technical files are named by DocumentID with every occurrence of the
                        // Catalog text removed, plus the source extension. For a DocumentID "1.2T"
                        // with Catalog "1.2", the copy becomes "T.docx".
                        if (GFileHelper.IsDocName(function2.UserSourceFilePath()) || GFileHelper.IsDocxName(function2.UserSourceFilePath()))
                            GFileHelper.FileCopy(function2.UserSourceFilePath(), CombineWorkDir($"标书\\投标文件\\TechDoc\\{function.OutFile.DocumentID.Replace(function.Catalog, "")}{Path.GetExtension(function2.UserSourceFilePath())}"), 5);

                        GFileHelper.FileCopy(function.OutFile.OutFilePath(), CombineWorkDir($"标书\\投标文件\\BiaoShu\\{function.OutFile.DocumentID.Replace(function.Catalog, "")}{Path.GetExtension(function.OutFile.OutFilePath())}"), 5);
                    }
                    else if (function.FileSegment is 其他材料节点)
                    {
                        其他材料节点 function3 = function.FileSegment as 其他材料节点;
                        // Other-material chapters and all remaining chapters are named by Title
                        // plus the output's extension, so both branches produce the same path.
                        GFileHelper.FileCopy(function.OutFile.OutFilePath(), CombineWorkDir($"标书\\投标文件\\BiaoShu\\{function.Title}{Path.GetExtension(function.OutFile.OutFilePath())}"), 5);
                    }
                    else GFileHelper.FileCopy(function.OutFile.OutFilePath(), CombineWorkDir($"标书\\投标文件\\BiaoShu\\{function.Title}{Path.GetExtension(function.OutFile.OutFilePath())}"), 5);
                }

                // DataInterfaceModel is the data source handed to the XML templates. Each of its
                // lists is cleared before filling, so no earlier entries remain.
                DataInterfaceModel dataInterface = new DataInterfaceModel();
                // The check number is obtained from the security service using the model's own
                // JiaoYanNumber; the literal is passed through unchanged.
                dataInterface.CheckNo_TBXML = GIssuance.SecurityService<ISecurityExtensionForEpoint>().GetCheckNo("BraletorSoft230000", dataInterface.JiaoYanNumber);

                #region 开标一览表，投标扩展信息表
                dataInterface.开标一览表.Clear();
                // One opening-summary row per 开标信息 item. Name, unit and remark come from the
                // item's tags, and the value comes from the data model indexed by the item's Name.
                foreach (G8Item function in StructureModel<GModel>.Current.开标信息)
                {
                    dataInterface.开标一览表.Add(new TBInfo
                    {
                        Name = function.Tags.TagValue("MC"),
                        Value = DataModel<DModel>.Current[function.Name],
                        Unit = function.Tags.TagValue("DW"),
                        AttributeBeiZhu = function.Tags.TagValue("AttributeBeiZhu")
                    });
                }
                // num is the sequence number Xh. It increases once per kept chapter, so a chapter
                // and its ".1" file row share the same Xh.
                int num = 1;
                dataInterface.投标文件列表.Clear();
                // The signing key from the security service is stored as PbSignatureKey on every
                // row that carries a file.
                string privateKey = GIssuance.Security.签名公钥;
                // Chapters are visited in catalog order. A chapter is skipped when any ancestor
                // already has an output file, so only the highest node with output represents its
                // subtree.
                foreach (DocumentNode function in StructureModel<GModel>.Current.编制文件.SortByCatalog())
                {
                   
                    if (StructureModel<GModel>.Current.编制文件.FindAllParents(function).Contains(p => p.OutFile != null)) { continue; }
                    // Every kept chapter first gets a catalog row without file data. Technical and
                    // other-material chapters then get a second row with the ".1" catalog suffix
                    // that carries the file. Any other chapter with output has its first row
                    // filled in instead. For example, Catalog "3" on a technical chapter gives
                    // rows "3" and "3.1", both with the same Xh.
                    dataInterface.投标文件列表.Add(new TBFile
                    {
                        Xh = num,
                        FileName = function.Title,
                        TBFileLx = function.Tags.TagValue("FileLx"),
                        FileType = "1",
                        FileSignature = "",
                        PbSignatureKey = "",
                        TenderName = "",
                        BinFile = "",
                        Ehash = "",
                        FileCatalog = function.Catalog,
                    });
                    if (function.FileSegment is 技术标节点)
                    {
                        dataInterface.投标文件列表.Add(new TBFile
                        {
                            Xh = num,
                            FileName = function.Title,
                            TBFileLx = function.Tags.TagValue("FileLx"),
                            FileType = "1",
                            FileSignature = "",
                            PbSignatureKey = "",
                            TenderName = "",
                            BinFile = "",
                            Ehash = "",
                            FileCatalog = function.Catalog +".1",
                        });
                        // Last() is the row just added, so the fields below land on the ".1" row,
                        // whose FileName becomes the DocumentID-derived name.
                        TBFile tBFile = dataInterface.投标文件列表.Last<TBFile>();
                        tBFile.FileName = function.OutFile.DocumentID.Replace(function.Catalog, "");
                        tBFile.PbSignatureKey = privateKey;
                        // SignatureType gets the code "38" only when the output needs a signature;
                        // otherwise it is null.
                        tBFile.SignatureType = function.OutFile.IsNeedSignature ? "38" : null;
                        // The file is embedded: GetFileBase64Str zips it under the row's FileName
                        // and returns the zip as base64 text.
                        tBFile.BinFile = this.GetFileBase64Str(function.OutFile.OutFilePath(), tBFile.FileName);
                        // Ehash is the uppercase hex SHA-1 of the output, or empty when HasOutFile
                        // is false.
                        tBFile.Ehash = function.OutFile.HasOutFile ? GetFileHash(function.OutFile.OutFilePath()) : "";
                        tBFile.TenderName = $"{function.OutFile.DocumentID.Replace(function.Catalog, "")}{Path.GetExtension(function.OutFile.OutFilePath())}";
                    }
                    else if (function.FileSegment is 其他材料节点)
                    {
                        dataInterface.投标文件列表.Add(new TBFile
                        {
                            Xh = num,
                            FileName = function.Title,
                            TBFileLx = function.Tags.TagValue("FileLx"),
                            FileType = "1",
                            FileSignature = "",
                            PbSignatureKey = "",
                            TenderName = "",
                            BinFile = "",
                            Ehash = "",
                            FileCatalog = function.Catalog + ".1"
                        });
                        TBFile tBFile = dataInterface.投标文件列表.Last<TBFile>();
                        tBFile.FileName = function.Title;
                        tBFile.PbSignatureKey = privateKey;
                        tBFile.SignatureType = function.OutFile.IsNeedSignature ? "38" : null;
                        tBFile.BinFile = this.GetFileBase64Str(function.OutFile.OutFilePath(), tBFile.FileName);
                        tBFile.Ehash = function.OutFile.HasOutFile ? GetFileHash(function.OutFile.OutFilePath()) : "";
                        tBFile.TenderName = $"{function.Title}{Path.GetExtension(function.OutFile.OutFilePath())}";
                    }
                    else if (function.OutFile != null)
                    {
                        // No second row here. Last() is the catalog row added just above, so the
                        // file data is merged into it and the name stays the chapter Title.
                        TBFile tBFile = dataInterface.投标文件列表.Last<TBFile>();
                        tBFile.PbSignatureKey = privateKey;
                        tBFile.SignatureType = function.OutFile.IsNeedSignature ? "38" : null;
                        tBFile.BinFile = this.GetFileBase64Str(function.OutFile.OutFilePath(), function.Title);
                        tBFile.Ehash = function.OutFile.HasOutFile ? GetFileHash(function.OutFile.OutFilePath()) : "";
                        tBFile.TenderName = $"{function.Title}{Path.GetExtension(function.OutFile.OutFilePath())}";
                    }
                    num++;
                }

                // The bid extension rows start with each 招标扩展信息 item's BookMarkName/MarkValue
                // tags; fixed keys are appended after them.
                dataInterface.投标扩展信息表.Clear();
                foreach (G8Item function in StructureModel<GModel>.Current.招标扩展信息)
                {
                    dataInterface.投标扩展信息表.Add(new TBExInfo
                    {
                        Key = function.Tags.TagValue("BookMarkName"),
                        Value = function.Tags.TagValue("MarkValue"),
                        KeyExt = "",
                        KeyType = null
                    });
                }
                #endregion

                //使用征信承诺函
                if ((DataModel<DModel>.Current["IsUseCreditCommitmentLetter"]).ToSafeBoolean())
                {
                    // When the data model's IsUseCreditCommitmentLetter value reads as true, three
                    // rows mark the letter as present and record the bidder and the section name.
                    dataInterface.投标扩展信息表.Add(new TBExInfo
                    {
                        Key = "IsHaveCNH",
                        Value = "1",
                        KeyExt = "",
                        KeyType = null
                    });
                    dataInterface.投标扩展信息表.Add(new TBExInfo
                    {
                        Key = "cnh_TBDW",
                        Value = DataModel<DModel>.Current.投标人,
                        KeyExt = "",
                        KeyType = null
                    });
                    dataInterface.投标扩展信息表.Add(new TBExInfo
                    {
                        Key = "cnh_BiaoDuanName",
                        Value = DataModel<DModel>.Current.标段名称,
                        KeyExt = "",
                        KeyType = null
                    });
                }

                // The tender file GUID, the software version and the machine key are taken from
                // DataInterfaceModel itself.
                dataInterface.投标扩展信息表.Add(new TBExInfo
                {
                    Key = "TBFileGuid",
                    Value = dataInterface.UseZBFileGuid,
                    KeyExt = "",
                    KeyType = null
                });
                dataInterface.投标扩展信息表.Add(new TBExInfo
                {
                    Key = "SoftVersion",
                    Value = dataInterface.SoftVersion,
                    KeyExt = "",
                    KeyType = null
                });
                dataInterface.投标扩展信息表.Add(new TBExInfo
                {
                    Key = "MachineKey",
                    Value = dataInterface.MachineKey,
                    KeyExt = "",
                    KeyType = null
                });
                // The ZGYS_TB.xml template in the work folder is compiled with dataInterface into
                // the package folder; the result is the whole prequalification output.
                GIssuance.Xml.RunCompile(CombineWorkDir("标书生成\\模板\\ZGYS_TB.xml"), CombineWorkDir("标书\\投标文件\\ZGYS_TB.xml"), dataInterface, null);

                // Size in MB, rounded up: a 1,258,291-byte file is 1.2 MB and is logged as "2MB".
                this.UnEncryptFileSize = $"{Math.Ceiling(((double)new FileInfo(CombineWorkDir("标书\\投标文件\\ZGYS_TB.xml")).Length / 1024 / 1024))}MB";
                FileInfo fileInfo = new FileInfo(CombineWorkDir("标书\\投标文件\\ZGYS_TB.xml"));
                // The prequalification XML may not exceed 524,288,000 bytes. A larger file fails
                // the run after its size has been recorded.
                if (fileInfo.Length > 500 * 1024 * 1024)
                {
                    throw new Exception("投标文件大小不能超过500M！");
                }
                this.pbar.SetPercent(65, "落地输出文件");
                // Only the unencrypted file is delivered in this branch. Its name is
                // BuildFileName, then the 未加密 marker, then the region's unencrypted-file
                // extension.
                GFileHelper.FileCopy(CombineWorkDir("标书\\投标文件\\ZGYS_TB.xml"), Path.Combine(OutPath, $"{DataModel<DModel>.Current.BuildFileName}（未加密）{ServiceManager.Region.扩展名.未加密投标文件}"), 5);

                this.pbar.SetPercent(99, "生成成功");
                // The time and location of the last build are kept in the data model; the location
                // is the delivered file.
                DataModel<DModel>.Current.最后一次生成时间 = DateTime.Now;
                DataModel<DModel>.Current.最后一次标书位置 = Path.Combine(OutPath, $"{DataModel<DModel>.Current.BuildFileName}（未加密）{ServiceManager.Region.扩展名.未加密投标文件}");
                // The text returned by the pay helper is shown as extra detail in the success
                // message.
                string addPointInfo = BraletorPayHelper.AddUserPointsToPlatform();

                GMessageHelper.ShowSuccessInfo("标书生成成功！", addPointInfo);
                System.Diagnostics.Process.Start(OutPath);
                #endregion
            }
            else
            {
                #region 【资格后审】文件生成
                this.pbar.SetPercent(20, "正在组织文件");
                // Same chapter copy as in the prequalification branch, into the same BiaoShu and
                // TechDoc folders.
                foreach (DocumentNode function in StructureModel<GModel>.Current.编制文件)
                {
                    if (function.OutFile == null) { continue; }
                    if (function.FileSegment is 技术标节点)
                    {
                        技术标节点 function2 = function.FileSegment as 技术标节点;
                        if (GFileHelper.IsDocName(function2.UserSourceFilePath()) || GFileHelper.IsDocxName(function2.UserSourceFilePath()))
                            GFileHelper.FileCopy(function2.UserSourceFilePath(), CombineWorkDir($"标书\\投标文件\\TechDoc\\{function.OutFile.DocumentID.Replace(function.Catalog, "")}{Path.GetExtension(function2.UserSourceFilePath())}"), 5);

                        GFileHelper.FileCopy(function.OutFile.OutFilePath(), CombineWorkDir($"标书\\投标文件\\BiaoShu\\{function.OutFile.DocumentID.Replace(function.Catalog, "")}{Path.GetExtension(function.OutFile.OutFilePath())}"), 5);
                    }
                    else if (function.FileSegment is 其他材料节点)
                    {
                        其他材料节点 function3 = function.FileSegment as 其他材料节点;
                        GFileHelper.FileCopy(function.OutFile.OutFilePath(), CombineWorkDir($"标书\\投标文件\\BiaoShu\\{function.Title}{Path.GetExtension(function.OutFile.OutFilePath())}"), 5);
                    }
                    else GFileHelper.FileCopy(function.OutFile.OutFilePath(), CombineWorkDir($"标书\\投标文件\\BiaoShu\\{function.Title}{Path.GetExtension(function.OutFile.OutFilePath())}"), 5);
                }
                this.pbar.SetPercent(30, "正在组织清单");
                // The user source of each 清单节点 is copied to the fixed name JingJibiao\\Echo.xml.
                // Any list node with an output file is also copied into BiaoShu by Title.
                foreach (DocumentNode function in StructureModel<GModel>.Current.编制清单)
                {
                    if (function.FileSegment is 清单节点)
                    {
                        清单节点 function2 = function.FileSegment as 清单节点;
                        GFileHelper.FileCopy(function2.UserSourceFilePath(), CombineWorkDir("标书\\投标文件\\JingJibiao\\Echo.xml"), 5);
                    }
                    if (function.OutFile != null)
                        GFileHelper.FileCopy(function.OutFile.OutFilePath(), CombineWorkDir($"标书\\投标文件\\BiaoShu\\{function.Title}{Path.GetExtension(function.OutFile.OutFilePath())}"), 5);
                }
                this.pbar.SetPercent(35, "正在组织数据");

                DataInterfaceModel dataInterface = new DataInterfaceModel();
                dataInterface.CheckNo_TBXML = GIssuance.SecurityService<ISecurityExtensionForEpoint>().GetCheckNo("BraletorSoft230000", dataInterface.JiaoYanNumber);

                #region 开标一览表，投标扩展信息表
                dataInterface.开标一览表.Clear();
                // Same rows as in prequalification, except that a row for the deposit form (保证金类型)
                // is inserted right after any row whose AttributeBeiZhu tag is "Bzj".
                foreach (G8Item function in StructureModel<GModel>.Current.开标信息)
                {
                    dataInterface.开标一览表.Add(new TBInfo
                    {
                        Name = function.Tags.TagValue("MC"),
                        Value = DataModel<DModel>.Current[function.Name],
                        Unit = function.Tags.TagValue("DW"),
                        AttributeBeiZhu = function.Tags.TagValue("AttributeBeiZhu")
                    });
                    if (function.Tags.TagValue("AttributeBeiZhu") == "Bzj")
                    {
                        dataInterface.开标一览表.Add(new TBInfo
                        {
                            Name = "投标保证金递交形式",
                            Value = DataModel<DModel>.Current.保证金类型,
                            Unit = "",
                            AttributeBeiZhu = "Tbbzjdjxs"
                        });
                    }
                }
                // If no Bzj row exists, the deposit-form row is appended at the end, so the table
                // carries it at least once.
                if (!dataInterface.开标一览表.Contains(p => p.Name == "投标保证金递交形式"))
                {
                    dataInterface.开标一览表.Add(new TBInfo
                    {
                        Name = "投标保证金递交形式",
                        Value = DataModel<DModel>.Current.保证金类型,
                        Unit = "",
                        AttributeBeiZhu = "Tbbzjdjxs"
                    });
                }


                int num = 1;
                dataInterface.投标文件列表.Clear();
                string privateKey = GIssuance.Security.签名公钥;
                // Chapters and list nodes that have output are merged by Union and then sorted by
                // catalog. The ancestor test looks only inside 编制文件.
                foreach (DocumentNode function in StructureModel<GModel>.Current.编制文件.Union(StructureModel<GModel>.Current.编制清单.Where(p => p.OutFile != null)).SortByCatalog())
                {
                    if (StructureModel<GModel>.Current.编制文件.FindAllParents(function).Contains(p => p.OutFile != null)) { continue; }
                    dataInterface.投标文件列表.Add(new TBFile
                    {
                        Xh = num,
                        FileName = function.Title,
                        TBFileLx = function.Tags.TagValue("FileLx"),
                        FileType = "1",
                        FileSignature = "",
                        PbSignatureKey = "",
                        TenderName = "",
                        BinFile = "",
                        Ehash = "",
                        FileCatalog = function.Catalog,
                    });
                    if (function.FileSegment is 技术标节点)
                    {
                        dataInterface.投标文件列表.Add(new TBFile
                        {
                            Xh = num,
                            FileName = function.Title,
                            TBFileLx = function.Tags.TagValue("FileLx"),
                            FileType = "1",
                            FileSignature = "",
                            PbSignatureKey = "",
                            TenderName = "",
                            BinFile = "",
                            Ehash = "",
                            FileCatalog = function.Catalog + ".1",
                        });
                        // In this branch file content is not embedded, so BinFile stays empty. The
                        // files travel inside the zipped package folder, and the row records only
                        // names, key, signature code and hash.
                        TBFile tBFile = dataInterface.投标文件列表.Last<TBFile>();
                        tBFile.FileName = function.OutFile.DocumentID.Replace(function.Catalog, "");
                        tBFile.PbSignatureKey = privateKey;
                        // Nested conditional: "38" when an output exists and needs a signature,
                        // otherwise an empty string rather than the null used in prequalification.
                        tBFile.SignatureType = function.OutFile != null ? function.OutFile.IsNeedSignature ? "38" : "" : "";
                        tBFile.Ehash = function.OutFile != null ? function.OutFile.HasOutFile ? GetFileHash(function.OutFile.OutFilePath()) : "" : "";
                        tBFile.TenderName = $"{function.OutFile.DocumentID.Replace(function.Catalog, "")}{Path.GetExtension(function.OutFile.OutFilePath())}";
                        // Page counts of technical outputs are summed through PDFHelper and later
                        // written out as the 技术标总页数 extension row.
                        dataInterface.TechPageCount += PDFHelper.GetPageNumbers(function.OutFile.OutFilePath());
                    }
                    else if (function.FileSegment is 其他材料节点)
                    {
                        dataInterface.投标文件列表.Add(new TBFile
                        {
                            Xh = num,
                            FileName = function.Title,
                            TBFileLx = function.Tags.TagValue("FileLx"),
                            FileType = "1",
                            FileSignature = "",
                            PbSignatureKey = "",
                            TenderName = "",
                            BinFile = "",
                            Ehash = "",
                            FileCatalog = function.Catalog + ".1"
                        });
                        TBFile tBFile = dataInterface.投标文件列表.Last<TBFile>();
                        tBFile.FileName = function.Title;
                        tBFile.PbSignatureKey = privateKey;
                        tBFile.SignatureType = function.OutFile != null ? function.OutFile.IsNeedSignature ? "38" : "" : "";
                        tBFile.Ehash = function.OutFile != null ? function.OutFile.HasOutFile ? GetFileHash(function.OutFile.OutFilePath()) : "" : "";
                        tBFile.TenderName = $"{function.Title}{Path.GetExtension(function.OutFile.OutFilePath())}";
                    }
                    else if (function.OutFile != null)
                    {
                        TBFile tBFile = dataInterface.投标文件列表.Last<TBFile>();
                        tBFile.PbSignatureKey = privateKey;
                        tBFile.SignatureType = function.OutFile.IsNeedSignature ? "38" : "";
                        tBFile.Ehash = function.OutFile != null ? function.OutFile.HasOutFile ? GetFileHash(function.OutFile.OutFilePath()) : "" : "";
                        tBFile.TenderName = $"{function.Title}{Path.GetExtension(function.OutFile.OutFilePath())}";
                    }
                    num++;
                }

                dataInterface.投标扩展信息表.Clear();
                foreach (G8Item function in StructureModel<GModel>.Current.招标扩展信息)
                {
                    dataInterface.投标扩展信息表.Add(new TBExInfo
                    {
                        Key = function.Tags.TagValue("BookMarkName"),
                        Value = function.Tags.TagValue("MarkValue"),
                        KeyExt = "",
                        KeyType = null
                    });
                }

                #endregion

                // Only for one specific 专业标识 value are the total price and an empty MoneyBigFlag
                // row added.
                if (ServiceManager.Region.专业标识 == "江苏扬州.房建市政.扬州市房屋建筑和市政基础设施工程施工招标文件示范文本（资格后审2017版）（新系统7.0版本）")
                {
                    dataInterface.投标扩展信息表.Add(new TBExInfo
                    {
                        Key = "sys_Tbzj",//投标报价
                        Value = DataModel<DModel>.Current.投标总价,
                        KeyExt = "",
                        KeyType = null
                    });
                    dataInterface.投标扩展信息表.Add(new TBExInfo
                    {
                        Key = "MoneyBigFlag",//全角投标报价
                        Value = "",
                        KeyExt = "",
                        KeyType = null
                    });
                }

                //使用征信承诺函
                if ((DataModel<DModel>.Current["IsUseCreditCommitmentLetter"]).ToSafeBoolean())
                {
                    dataInterface.投标扩展信息表.Add(new TBExInfo
                    {
                        Key = "IsHaveCNH",
                        Value = "1",
                        KeyExt = "",
                        KeyType = null
                    });
                    dataInterface.投标扩展信息表.Add(new TBExInfo
                    {
                        Key = "cnh_TBDW",
                        Value = DataModel<DModel>.Current.投标人,
                        KeyExt = "",
                        KeyType = null
                    });
                    dataInterface.投标扩展信息表.Add(new TBExInfo
                    {
                        Key = "cnh_BiaoDuanName",
                        Value = DataModel<DModel>.Current.标段名称,
                        KeyExt = "",
                        KeyType = null
                    });
                }

                // Fixed rows appended to every post-qualification bid: the guarantee flag, the
                // technical page total, the deposit type under payOrderType, the machine key, the
                // file GUID and the version.
                dataInterface.投标扩展信息表.Add(new TBExInfo
                {
                    Key = "GuaranteeFileFinished",
                    Value = "1",
                    KeyExt = "",
                    KeyType = null
                });

                dataInterface.投标扩展信息表.Add(new TBExInfo
                {
                    Key = "技术标总页数",
                    Value = $"{dataInterface.TechPageCount}",
                    KeyExt = "",
                    KeyType = null
                });

                dataInterface.投标扩展信息表.Add(new TBExInfo
                {
                    Key = "payOrderType",
                    Value = DataModel<DModel>.Current.保证金类型,
                    KeyExt = "",
                    KeyType = null
                });

                dataInterface.投标扩展信息表.Add(new TBExInfo
                {
                    Key = "MachineKey",
                    Value = dataInterface.MachineKey,
                    KeyExt = "",
                    KeyType = null
                });
                dataInterface.投标扩展信息表.Add(new TBExInfo
                {
                    Key = "TBFileGuid",
                    Value = dataInterface.UseZBFileGuid,
                    KeyExt = "",
                    KeyType = null
                });
                dataInterface.投标扩展信息表.Add(new TBExInfo
                {
                    Key = "SoftVersion",
                    Value = dataInterface.SoftVersion,
                    KeyExt = "",
                    KeyType = null
                });

                // TB.xml is compiled into the package folder so that it is zipped with the
                // chapters. Verification later requires it inside the decrypted zip.
                GIssuance.Xml.RunCompile(CombineWorkDir("标书生成\\模板\\TB.xml"), CombineWorkDir("标书\\投标文件\\TB.xml"), dataInterface, null);
                #endregion

                // Writes HyData\\hyChoose.xml into the package folder. It must run before
                // ZipFolder for the file to be included.
                PrintOutBRIRALINInfo();


                //小标：打包投标文件
                this.pbar.SetPercent(40, "正在打包文件");
                // The whole 投标文件 folder becomes 投标文件.zip, including TB.xml and the BiaoShu,
                // TechDoc, JingJibiao and HyData contents.
                GIssuance.Zip.ZipFolder(CombineWorkDir("标书\\投标文件"), CombineWorkDir("标书\\投标文件.zip"));

                this.UnEncryptFileSize = $"{Math.Ceiling(((double)new FileInfo(CombineWorkDir("标书\\投标文件.zip")).Length / 1024 / 1024))}MB";
                FileInfo fileInfo = new FileInfo(CombineWorkDir("标书\\投标文件.zip"));
                // The zipped package may not exceed 314,572,800 bytes.
                if (fileInfo.Length > 300 * 1024 * 1024)
                {
                    throw new Exception("投标文件大小不能超过300M！");
                }

                //小标：签名投标文件
                this.pbar.SetPercent(45, "正在加密文件");

                GIssuance.Security.Sign(CombineWorkDir("标书\\投标文件.zip"));
                //信封加密投标文件
                string base64 = "";
                string orgHash = "";
                // EncryptFile uses the tender's encryption public key and returns the digital
                // envelope. Through out parameters it gives the path of a base64 ciphertext file
                // and an original-content hash.
                string result = GIssuance.SecurityService<ISecurityExtensionForEpoint>().EncryptFile(CombineWorkDir("标书\\投标文件.zip")
                    , DataModel<DModel>.Current.招标加密公钥
                    , out base64
                    , out orgHash);

                // The check number is also used as the file link GUID.
                dataInterface.FileGLGuid = dataInterface.JiaoYanNumber;
                // The ciphertext is not placed in the model. The template gets this 20-character
                // placeholder, which is later replaced by streaming in the ciphertext file.
                dataInterface.Cryptograph = "__XX_Cryptograph_XX_";
                // Ehash is the SHA-1 of the base64 ciphertext file.
                dataInterface.Ehash = SecurityHelper.SHA1FileHash(base64);
                // For ciphertext files under 50 MB, the hash is recomputed from the text through
                // the model's GetSha1Hash, and a mismatch aborts. Larger files skip this second
                // check, which would read the whole file into one string.
                if (new FileInfo(base64).Length < 50 * 1024 * 1024)
                {
                    var tbfileEhash = dataInterface.GetSha1Hash(File.ReadAllText(base64));
                    if (dataInterface.Ehash != tbfileEhash)
                        throw new Exception("标书文件计算Ehash验证不一致，请联系运维人员。");
                }
                dataInterface.DigitalEnvelope = result;
                dataInterface.TBFileDigitalSignal = dataInterface.数字签名;
                // OrgHash joins the encryption hash and the zip's SHA-1 with ★★★. Verification
                // later splits on ★ and uses only the first part.
                dataInterface.OrgHash = $"{orgHash}★★★{getSHA1FromFile(CombineWorkDir("标书\\投标文件.zip"))}";
                // TBFileInfo.xml is the encrypted deliverable: it holds the envelope, the hashes,
                // the signature and the placeholder.
                GIssuance.Xml.RunCompile(CombineWorkDir("标书生成\\模板\\TBFileInfo.xml"), CombineWorkDir("标书\\TBFileInfo.xml"), dataInterface, null);

                string xmlStr = File.ReadAllText(CombineWorkDir("标书\\TBFileInfo.xml"));
                // Splicing: the file is deleted because the following writes append. The text
                // before the placeholder, the ciphertext and the text after it are then written in
                // that order.
                if (xmlStr.Contains("__XX_Cryptograph_XX_"))
                {
                    GFileHelper.FileDelete(CombineWorkDir("标书\\TBFileInfo.xml"), 5);
                    var index = xmlStr.IndexOf("__XX_Cryptograph_XX_");
                    // xmlStr.Remove(index) keeps everything before the placeholder.
                    File.AppendAllText(CombineWorkDir("标书\\TBFileInfo.xml"), xmlStr.Remove(index));
                    using (TextReader reader = File.OpenText(base64))
                    {
                        var read = false;
                        // The ciphertext is copied in chunks of 10,485,760 characters, so it never
                        // sits in memory as one string.
                        char[] chars = new char[10485760]; //10M字节
                        do
                        {
                            int l = reader.Read(chars, 0, chars.Length);
                            File.AppendAllText(CombineWorkDir("标书\\TBFileInfo.xml"), new string(chars, 0, l));

                            // The loop stops when Peek reports end of stream. A Read that returns
                            // fewer characters than the buffer writes exactly that many.
                            read = reader.Peek() == -1;
                        }
                        while (!read);
                    }
                    // index + 20 skips the placeholder, which is 20 characters long.
                    File.AppendAllText(CombineWorkDir("标书\\TBFileInfo.xml"), xmlStr.Substring(index + 20));
                }

                this.pbar.SetPercent(60, "正在验证文件");
                // Verification reverses the output. It splits TBFileInfo.xml into XML without the
                // ciphertext and the ciphertext alone, decrypts and validates, unzips and checks
                // TB.xml. Any failure deletes the 标书 folder and rethrows to Execute.
                try
                {
                    try
                    {
                        //删除校验文件
                        GFileHelper.FileDelete(CombineWorkDir("标书\\DecryptTBFileInfo.xml"), 5);
                        GFileHelper.FileDelete(CombineWorkDir("标书\\Decrypt.zip.base64Enc"), 5);
                        // First split method, character by character. usedCount counts the
                        // characters consumed; after each '<' the next 12 characters are compared
                        // with "Cryptograph>" and "/Cryptograph".
                        int usedCount = 0;
                        int noteImgStart = -1;
                        int noteImgEnd = -1;
                        using (TextReader reader = File.OpenText(CombineWorkDir("标书\\TBFileInfo.xml")))
                        {
                            //获取每一个字符
                            while (reader.Peek() != -1)
                            {
                                usedCount++;
                                if ((char)reader.Read() == '<')
                                {
                                    //获取13位用于确认是否<Cryptograph>
                                    int cn = 0;
                                    char[] ccn = new char[12];
                                    while (cn < ccn.Length)
                                    {
                                        if (reader.Peek() == -1) break;
                                        ccn[cn] = (char)reader.Read();
                                        // Reading another '<' restarts the 12-character candidate
                                        // after it, so text like "<<Cryptograph>" is still
                                        // recognised.
                                        cn = (ccn[cn] == '<') ? 0 : (cn + 1);
                                        usedCount++;
                                    }
                                    // For the opening tag, usedCount is the count of characters
                                    // through its '>'. A '<' at position 100 gives 112, which is
                                    // the length of the head including "<Cryptograph>".
                                    if (new string(ccn, 0, ccn.Length) == "Cryptograph>") noteImgStart = usedCount;
                                    // For the closing tag, a '<' at position p leaves usedCount at
                                    // p + 12. Subtracting 13 gives p - 1, the number of characters
                                    // before "</Cryptograph>".
                                    if (new string(ccn, 0, ccn.Length) == "/Cryptograph") noteImgEnd = usedCount - 13;
                                }
                            }
                        }

                        // Both tags must have been found; otherwise the exception sends control to
                        // the second method.
                        if (usedCount > 0 && noteImgStart > -1 && noteImgEnd > -1)
                        {
                            using (TextReader reader = File.OpenText(CombineWorkDir("标书\\TBFileInfo.xml")))
                            {
                                // Three reads from the start of the file. The first takes the head
                                // up to noteImgStart. The second takes the ciphertext up to
                                // noteImgEnd, and the third takes the remaining usedCount -
                                // noteImgEnd characters, from the closing tag to the end.
                                char[] buffers = new char[noteImgStart];
                                reader.Read(buffers, 0, buffers.Length);
                                File.AppendAllText(CombineWorkDir("标书\\DecryptTBFileInfo.xml"), new string(buffers, 0, buffers.Length));

                                int countEnd = noteImgStart;
                                while (countEnd < noteImgEnd)
                                {
                                    // readLen is 5,000,000 or the smaller remainder, so the last
                                    // chunk stops exactly at noteImgEnd.
                                    var readLen = countEnd + 5000000 <= noteImgEnd ? 5000000 : noteImgEnd - countEnd;
                                    buffers = new char[readLen];
                                    countEnd += reader.Read(buffers, 0, buffers.Length);
                                    File.AppendAllText(CombineWorkDir("标书\\Decrypt.zip.base64Enc"), new string(buffers, 0, buffers.Length));
                                }

                                buffers = new char[usedCount - noteImgEnd];
                                reader.Read(buffers, 0, buffers.Length);
                                File.AppendAllText(CombineWorkDir("标书\\DecryptTBFileInfo.xml"), new string(buffers, 0, buffers.Length));
                            }
                            // Loading the split XML confirms that head and tail form a valid
                            // document; a parse failure falls back to the second method.
                            XmlDocument tempImgEnd = new XmlDocument();
                            tempImgEnd.Load(CombineWorkDir("标书\\DecryptTBFileInfo.xml"));
                        }
                        else throw new Exception("验证文件拆分失败，请尝试重新生成。");
                    }
                    catch (Exception ex)
                    {
                        // Second method, block by block. The partial results of the first method
                        // are deleted and the file is read again in blocks of 5,242,880
                        // characters.
                        ServiceManager.LogError("拆分方法一异常", ex);
                        //删除校验文件
                        GFileHelper.FileDelete(CombineWorkDir("标书\\DecryptTBFileInfo.xml"), 5);
                        GFileHelper.FileDelete(CombineWorkDir("标书\\Decrypt.zip.base64Enc"), 5);
                        using (TextReader reader = File.OpenText(CombineWorkDir("标书\\TBFileInfo.xml")))
                        {
                            bool noteImgStart = false;
                            bool noteImgEnd = false;
                            do
                            {
                                int buffersLen = 5242880;
                                // The 200 spare characters let a block be extended one character
                                // at a time while it ends inside a tag, so a tag is never cut
                                // across blocks.
                                char[] buffers = new char[buffersLen + 200];//5M用作用检测<Cryptograph>和</Cryptograph>
                                int len = reader.Read(buffers, 0, buffersLen);
                                string line = new string(buffers, 0, len);
                                // A block ends inside a tag when its last '<' comes after its last
                                // '>'.
                                while (line.LastIndexOf("<") > line.LastIndexOf(">"))
                                {
                                    reader.Read(buffers, len, 1);//读取多1位，防止标签被截断
                                    len += 1;
                                    line = new string(buffers, 0, len);
                                    if (len > buffers.Length) throw new Exception("查找超过了预置字符集长度，请联系运维人员。");
                                }

                                // A block holding both tags writes its head and tail to the XML
                                // and the text between them to the ciphertext. 13 is the length of
                                // "<Cryptograph>".
                                if (line.Contains("<Cryptograph>") && line.Contains("</Cryptograph>"))
                                {
                                    var imgStart = line.IndexOf("<Cryptograph>");
                                    var imgEnd = line.IndexOf("</Cryptograph>");
                                    File.AppendAllText(CombineWorkDir("标书\\DecryptTBFileInfo.xml"), line.Remove(imgStart + 13));
                                    File.AppendAllText(CombineWorkDir("标书\\DecryptTBFileInfo.xml"), line.Substring(imgEnd));
                                    File.AppendAllText(CombineWorkDir("标书\\Decrypt.zip.base64Enc"), line.Substring(imgStart + 13, imgEnd - imgStart - 13));
                                }
                                else if (line.Contains("<Cryptograph>"))
                                {
                                    // Opening tag only: the head goes to the XML, and the rest of
                                    // the block starts the ciphertext.
                                    var imgStart = line.IndexOf("<Cryptograph>");
                                    File.AppendAllText(CombineWorkDir("标书\\DecryptTBFileInfo.xml"), line.Remove(imgStart + 13));
                                    File.AppendAllText(CombineWorkDir("标书\\Decrypt.zip.base64Enc"), line.Substring(imgStart + 13));
                                }
                                else if (line.Contains("</Cryptograph>"))
                                {
                                    // Closing tag: the ciphertext ends before it and the XML
                                    // continues from it, and the flag sends later tag-free blocks
                                    // to the XML.
                                    noteImgEnd = true;
                                    var imgEnd = line.IndexOf("</Cryptograph>");
                                    File.AppendAllText(CombineWorkDir("标书\\Decrypt.zip.base64Enc"), line.Remove(imgEnd));
                                    File.AppendAllText(CombineWorkDir("标书\\DecryptTBFileInfo.xml"), line.Substring(imgEnd));
                                }
                                else if (!noteImgEnd)
                                {
                                    // Blocks with neither tag go to the ciphertext until the
                                    // closing tag has been seen, and to the XML after that.
                                    File.AppendAllText(CombineWorkDir("标书\\Decrypt.zip.base64Enc"), line);
                                }
                                else
                                {
                                    File.AppendAllText(CombineWorkDir("标书\\DecryptTBFileInfo.xml"), line);
                                }

                                // noteImgStart is reused here as the end-of-stream flag.
                                noteImgStart = reader.Peek() == -1;
                            }
                            while (!noteImgStart);
                        }
                    }

                    XmlDocument tempXmlDoc = new XmlDocument();
                    tempXmlDoc.Load(CombineWorkDir("标书\\DecryptTBFileInfo.xml"));
                    // The envelope and the first ★-separated part of OrgHash are read back from
                    // the split XML, so verification uses what was written rather than the
                    // in-memory values.
                    var DigitalEnvelope = tempXmlDoc.SelectSingleNode("//DigitalEnvelope")?.InnerText;
                    var OrgHash = tempXmlDoc.SelectSingleNode("//OrgHash")?.InnerText?.Split('★')[0];
                    // Decrypts the ciphertext file into Decrypt.zip and validates it using the
                    // envelope, the hash and the tender's public key.
                    GIssuance.SecurityService<ISecurityExtensionForEpoint>().DecryptAndValidateFile(
                        CombineWorkDir("标书\\Decrypt.zip.base64Enc")
                        , CombineWorkDir("标书\\Decrypt.zip")
                        , DigitalEnvelope
                        , OrgHash
                        , DataModel<DModel>.Current.招标加密公钥);
                    // Unpacked under CombineUnZipDir, a temp folder separate from the work folder.
                    GIssuance.Zip.UnZip(CombineWorkDir("标书\\Decrypt.zip"), CombineUnZipDir("标书\\Decrypt"));
                    if (!GIssuance.File.IsExists(CombineUnZipDir("标书\\Decrypt\\TB.xml"))) throw new Exception("验证不通过[缺失 TB.xml]");
                    XmlDocument tempTBXmlDoc = new XmlDocument();
                    tempTBXmlDoc.Load(CombineUnZipDir("标书\\Decrypt\\TB.xml"));
                  
                    // The decrypted TB.xml must contain at least one XiangMuInfo/BiaoShu/TBFiles
                    // node.
                    XmlNodeList tempTBfileNodeList = tempTBXmlDoc.SelectNodes("XiangMuInfo/BiaoShu/TBFiles");
                    if (tempTBfileNodeList == null || tempTBfileNodeList.Count == 0)
                        throw new Exception("标书文件里投标文件目录缺失,请重新生成标书！");
                }
                catch
                {
                    // Any failure removes the 标书 work folder with its partial files before
                    // rethrowing.
                    GFileHelper.DirectoryDelete(CombineWorkDir("标书"), 5);
                    throw;
                }

                //小标：落地输出标书
                this.pbar.SetPercent(65, "落地输出文件");
                // Two deliverables: the encrypted TBFileInfo.xml and the unencrypted zip. The
                // recorded last location is the encrypted one.
                GFileHelper.FileCopy(CombineWorkDir("标书\\TBFileInfo.xml"), Path.Combine(OutPath, $"{DataModel<DModel>.Current.BuildFileName}（加密）{ServiceManager.Region.扩展名.投标文件}"), 5);
                GFileHelper.FileCopy(CombineWorkDir("标书\\投标文件.zip"), Path.Combine(OutPath, $"{DataModel<DModel>.Current.BuildFileName}（未加密）{ServiceManager.Region.扩展名.未加密投标文件}"), 5);

                this.pbar.SetPercent(99, "生成成功");
                DataModel<DModel>.Current.最后一次生成时间 = DateTime.Now;
                DataModel<DModel>.Current.最后一次标书位置 = Path.Combine(OutPath, $"{DataModel<DModel>.Current.BuildFileName}（加密）{ServiceManager.Region.扩展名.投标文件}");
                string addPointInfo = BraletorPayHelper.AddUserPointsToPlatform();

                GMessageHelper.ShowSuccessInfo("标书生成成功！", addPointInfo, "(注意：开标时请携带加密文件时使用的CA锁！)");
                System.Diagnostics.Process.Start(OutPath);
            }
        }

        /// <summary>
        /// Zips one file next to itself under a .zip extension and returns the zip's bytes as
        /// base64. C:\\a\\x.pdf with title "Foo" gives C:\\a\\x.zip holding the entry "Foo.pdf".
        /// Any earlier zip at that path is deleted first, and the whole zip is read into memory.
        /// </summary>
        private string GetFileBase64Str(string filePath, string title)
        {
            //修改后缀
            var newPath = Path.ChangeExtension(filePath, ".zip");
            GFileHelper.FileDelete(newPath, 5);
            ZipHelper.ZipOneFile(filePath, newPath, title + Path.GetExtension(filePath));
            FileStream file = File.OpenRead(newPath);
            byte[] b = new byte[file.Length];
            file.Read(b, 0, (int)file.Length);
            file.Close();
            string strBase64 = Convert.ToBase64String(b);
            return strBase64;
        }

        /// <summary>
        /// Writes the selected enterprise-library entries to HyData\\hyChoose.xml under
        /// 标书\\basePath. Only the first entry of G7BRIRALIN.企业 is used; when there is none, only
        /// the HyData folder is created.
        /// </summary>
        private void PrintOutBRIRALINInfo(string basePath = "投标文件")
        {
            GFileHelper.DirectoryCreate(CombineWorkDir($"标书\\{basePath}\\HyData"), 5);
            if (G7BRIRALIN.企业.Count > 0)
            {
                //只打印选中明细
                var tempBRIRALIN = G7BRIRALIN.企业[0];
                XmlDocument tempBRIRALINXml = new XmlDocument();
                // The entry's XML is read from the solution's 企业库 folder, under the name held in
                // QY_XML.
                tempBRIRALINXml.Load(Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "企业库", tempBRIRALIN.QY_XML));

                // Each ZhengType/Main element is filtered by its Type attribute. A0 keeps all
                // children; A1, A5 and A7 keep only items whose GUID matches a selected record;
                // any other type loses its element children.
                foreach (XmlElement item in tempBRIRALINXml.SelectNodes("ZhengType/Main"))
                {
                    switch (item.ReadAttribute("Type"))
                    {
                        case "A0"://单位简介不管
                            break;
                        case "A1":
                            //项目经理
                            List<XmlNode> needRemove = new List<XmlNode>();
                            foreach (XmlElement item2 in item.SelectNodes("PMItem"))
                            {
                                // A PMItem is kept when its PMGuid matches a selected record in
                                // any of the three responsible-person lists. A FirstOrDefault
                                // result of null counts as not selected.
                                if (!((tempBRIRALIN.项目负责人.FirstOrDefault(p => p.唯一标识 == item2.SelectSingleNode("PMGuid").InnerText)?.是否选中 == true)
                                   || (tempBRIRALIN.监理负责人.FirstOrDefault(p => p.唯一标识 == item2.SelectSingleNode("PMGuid").InnerText)?.是否选中 == true)
                                   || (tempBRIRALIN.设计负责人.FirstOrDefault(p => p.唯一标识 == item2.SelectSingleNode("PMGuid").InnerText)?.是否选中 == true)
                                ))
                                {
                                    // Removals are collected first and done after the loop, so the
                                    // node list being enumerated does not change during
                                    // enumeration.
                                    needRemove.Add(item2);
                                }
                            }
                            foreach (var function2 in needRemove)
                            {
                                item.RemoveChild(function2);
                            }
                            break;
                        case "A5":
                            //企业业绩
                            List<XmlNode> needRemove2 = new List<XmlNode>();
                            foreach (XmlElement item2 in item.SelectNodes("YJItem"))
                            {
                                // Performance items are matched by YJGuid against 企业业绩.
                                if (!((tempBRIRALIN.企业业绩.FirstOrDefault(p => p.唯一标识 == item2.SelectSingleNode("YJGuid").InnerText)?.是否选中 == true)))
                                {
                                    needRemove2.Add(item2);
                                }
                            }
                            foreach (var function2 in needRemove2)
                            {
                                item.RemoveChild(function2);
                            }
                            break;
                        case "A7":
                            //企业荣誉
                            List<XmlNode> needRemove3 = new List<XmlNode>();
                            foreach (XmlElement item2 in item.SelectNodes("HJItem"))
                            {
                                // Honour items are matched by HJGuid against 企业信誉.
                                if (!((tempBRIRALIN.企业信誉.FirstOrDefault(p => p.唯一标识 == item2.SelectSingleNode("HJGuid").InnerText)?.是否选中 == true)))
                                {
                                    needRemove3.Add(item2);
                                }
                            }
                            foreach (var function2 in needRemove3)
                            {
                                item.RemoveChild(function2);
                            }
                            break;
                        default:
                            //默认去掉所有子节点
                            List<XmlNode> needRemove4 = new List<XmlNode>();
                            // Children are copied into a list before removal because ChildNodes is
                            // a live list that would shift while nodes are removed.
                            foreach (XmlElement item2 in item.ChildNodes)
                            {
                                needRemove4.Add(item2);
                            }
                            foreach (var function2 in needRemove4)
                            {
                                item.RemoveChild(function2);
                            }
                            break;
                    }
                }

                XmlDocument xml = new XmlDocument();
                // The filtered root is wrapped in a new HyInfo element before saving.
                xml.LoadXml($"<HyInfo>{tempBRIRALINXml.DocumentElement.OuterXml}</HyInfo>");
                xml.Save(CombineWorkDir($"标书\\{basePath}\\HyData\\hyChoose.xml"));
            }
        }

        /// <summary>
        /// 从新点诚信库下载扫描件(不同pdf文件）
        /// </summary>
        /// <returns></returns>
        private static List<Outline> GetNoteImgFileByName()
        {
            // Downloads the enterprise-library scans and returns one outline per chapter, each
            // pointing at a merged PDF. An empty AllImgFileIDs returns an empty list.
            List<Outline> tempCAdataList = new List<Outline>();
            try
            {
                //准备大纲基础，及打印件来源路径
                var NoteImgTempPath = Path.Combine(ServiceManager.ExesRoot, "temp.pdf");
                string fileName = string.Empty;
                int fileCount = 0;
                BRIRALINWebServiceAdapter.InitBRIRALINWebService();
                var temp = BRIRALINWebServiceAdapter.GetBRIRALINFileIds();
                var TempUnzipPath = Path.Combine(Path.GetTempPath(), "GEB", "BRIRALIN");
                if (!string.IsNullOrEmpty(temp.AllImgFileIDs))
                {
                    // The server reply is split on ★: the first part is the package file name and
                    // the second its count. Fewer than two parts means the download failed.
                    var temp2 = BRIRALINWebServiceAdapter.GetHyScanFileOnServer(temp.AllImgFileIDs).Split('★');
                    if (temp2.Length > 1)
                    {
                        fileName = temp2[0];
                        fileCount = Convert.ToInt32(temp2[1]);
                    }
                    else
                    {
                        throw new Exception("企业库扫描件下载失败：请检查网络是否正常并确保已插入可用的CA锁！");
                    }
                    //准备企业库文件
                    string zipFolderName = GuidHelper.GetGuidN();
                    string zipFileName = zipFolderName + ".zip";
                    string pdfImgTempPath = Path.Combine(Path.GetTempPath(), "GEB", "BRIRALIN", zipFileName);
                    BRIRALINWebServiceAdapter.getImgPDFs(fileName, fileCount, pdfImgTempPath);
                    ZipHelper.UnZipFile(pdfImgTempPath, TempUnzipPath);
                    // The server is told that the download finished on a background task. Errors
                    // there are only logged and never block the export.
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
                    foreach (KeyValuePair<string, string> function in temp.EachChapterNameAndImgFileID)
                    {
                        string label = function.Key;
                        // Chapter values are comma-separated IDs with a trailing comma, which is
                        // trimmed; an empty value skips the chapter.
                        string imgFileIds = function.Value.TrimEnd(',');
                        if (!string.IsNullOrEmpty(imgFileIds))
                        {
                            List<Outline> tempOutlines = new List<Outline>();
                            foreach (string function2 in imgFileIds.Split(','))
                            {
                                string tempPath = Path.Combine(TempUnzipPath, fileName);
                                DirectoryInfo currentDirectory = new DirectoryInfo(tempPath);
                                // Files named ID.* are looked up in the unpacked package folder;
                                // when several match, the last one enumerated is used.
                                FileInfo[] allFile = currentDirectory.GetFiles(function2 + ".*");
                                string fileWord = string.Empty;
                                foreach (FileInfo file in allFile)
                                {
                                    fileWord = file.FullName;
                                }
                                // Word files are converted into ID.pdf and images are placed into
                                // it. A file already named ID.pdf matches neither branch and is
                                // used as it is.
                                string targetPath = Path.Combine(TempUnzipPath, fileName, function2 + ".pdf");
                                if (GFileHelper.IsDocName(fileWord) || GFileHelper.IsDocxName(fileWord))
                                {
                                    WordHelper.WordSaveToPDF(fileWord, targetPath, true);
                                }
                                else if (GFileHelper.IsImageName(fileWord))
                                {
                                    PDFHelperOfIText7.InsertImgToPdf(fileWord, targetPath);
                                }
                                // An ID whose PDF is missing still gets an outline entry, with an
                                // empty target.
                                tempOutlines.Add(new Outline
                                {
                                    title = function2,
                                    target = File.Exists(targetPath) ? targetPath : ""
                                });
                            }
                            // The chapter's PDFs are merged into a GUID-named PDF using temp.pdf
                            // from the executable root, and that file becomes the chapter's
                            // outline target.
                            var temp2Path = Path.Combine(TempUnzipPath, GuidHelper.GetGuidN() + ".pdf");
                            PDFHelper.MergePdfFilesInsertFileName(NoteImgTempPath, temp2Path, tempOutlines, false, false,
                              false, false);
                            tempCAdataList.Add(new Outline { title = label, target = temp2Path });
                        }
                    }
                }
                return tempCAdataList;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 计算投标文件Ehash
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        private static string GetFileHash(string path)
        {
            // SHA-1 of the file as uppercase hex without separators, so bytes 0A 1B give "0A1B".
            // This is the Ehash stored on each chapter row.
            System.Security.Cryptography.SHA1 mySHA1 = System.Security.Cryptography.SHA1.Create();
            FileStream fileStream = new FileStream(path, FileMode.Open);
            byte[] hashBytes = mySHA1.ComputeHash(fileStream);
            fileStream.Close();
            return BitConverter.ToString(hashBytes).Replace("-", "");
        }


        /// <summary>
        /// 获取文件的SHA1
        /// </summary>
        /// <param name="pathName"></param>
        /// <returns></returns>
        public static string getSHA1FromFile(string pathName)
        {
            // Returns the same uppercase hex SHA-1 form as GetFileHash, but any exception, such as
            // a missing file, yields an empty string.
            string tempAnswer = string.Empty;
            try
            {
                System.IO.FileStream fs2 = new System.IO.FileStream(pathName, System.IO.FileMode.Open);
                System.Security.Cryptography.SHA1 sha2 = new System.Security.Cryptography.SHA1CryptoServiceProvider();
                byte[] retVal2 = sha2.ComputeHash(fs2);
                fs2.Close();
                System.Text.StringBuilder sb2 = new System.Text.StringBuilder();
                for (int i2 = 0; i2 < retVal2.Length; ++i2)
                {
                    sb2.Append(retVal2[i2].ToString("X2"));
                }
                return sb2.ToString();
            }
            catch { return tempAnswer; }
        }

        /// <summary>
        /// All work files live under the current solution's WorkDir; 标书\\投标文件 resolves to
        /// WorkDir\\标书\\投标文件.
        /// </summary>
        private static string CombineWorkDir(string value)
        {
            return Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, value);
        }

        /// <summary>
        /// On first use, sets TempUnZipPath to the temp folder GEBUNZIP\\&lt;new GUID&gt;; later
        /// calls reuse it until it is emptied again.
        /// </summary>
        private static string CombineUnZipDir(string value)
        {
            if (string.IsNullOrEmpty(TempUnZipPath)) TempUnZipPath = Path.Combine(Path.GetTempPath(), "GEBUNZIP", Guid.NewGuid().ToString());
            return Path.Combine(TempUnZipPath, value);
        }

        /// <summary>
        /// Delegates to Export_PDFFiles.
        /// </summary>
        public override void ExportPDFFiles(string path, string name)
        {
            Export_PDFFiles(path, name);
        }

        /// <summary>
        /// 导出PDF文件
        /// </summary>
        public void Export_PDFFiles(string path, string fileName)
        {
            try
            {
                pbar.SetPercent(5, "正在准备导出PDF文件");
                // For the length of the export, TempUnZipPath is the target folder path\\fileName,
                // so CombineUnZipDir resolves inside it. The finally block empties it, so later
                // verification runs use a fresh temp folder.
                TempUnZipPath = Path.Combine(path, fileName);
                // The chapter folder is cleared before copying.
                GFileHelper.DirectoryDelete(Path.Combine(TempUnZipPath, "投标文件按章节导出"), 5);

                pbar.SetPercent(15, "正在按章节导出PDF文件");

                // Technical chapters use the DocumentID-derived name; all others use Title passed
                // through ToSafeFileName.
                foreach (DocumentNode function in StructureModel<GModel>.Current.编制文件)
                {
                    if (function.OutFile == null) { continue; }
                    if (function.FileSegment is 技术标节点)
                    {
                        GFileHelper.FileCopy(function.OutFile.OutFilePath(), CombineUnZipDir($"投标文件按章节导出\\{function.OutFile.DocumentID.Replace(function.Catalog, "")}{Path.GetExtension(function.OutFile.OutFilePath())}"), 5);
                    }
                    else if (function.FileSegment is 其他材料节点)
                    {
                        GFileHelper.FileCopy(function.OutFile.OutFilePath(), CombineUnZipDir($"投标文件按章节导出\\{function.Title.ToSafeFileName()}{Path.GetExtension(function.OutFile.OutFilePath())}"), 5);
                    }
                    else GFileHelper.FileCopy(function.OutFile.OutFilePath(), CombineUnZipDir($"投标文件按章节导出\\{function.Title.ToSafeFileName()}{Path.GetExtension(function.OutFile.OutFilePath())}"), 5);
                }
                // List nodes with output files are copied by Title as well.
                foreach (DocumentNode function in StructureModel<GModel>.Current.编制清单)
                {
                    if (function.OutFile != null)
                        GFileHelper.FileCopy(function.OutFile.OutFilePath(), CombineUnZipDir($"投标文件按章节导出\\{function.Title.ToSafeFileName()}{Path.GetExtension(function.OutFile.OutFilePath())}"), 5);
                }

                pbar.SetPercent(70, "正在下载企业库扫描件生成PDF中");
                // Writes the merged print PDF into the same folder. The folder is opened only when
                // no exception occurred.
                MergPDF(TempUnZipPath, fileName);
                System.Diagnostics.Process.Start(TempUnZipPath);
            }
            catch (Exception ex)
            {
                // Errors are logged and shown, not rethrown.
                ServiceManager.LogAndShow("导出失败", ex);
            }
            finally
            {
                TempUnZipPath = string.Empty;
            }
        }

        /// <summary>
        /// 合并导出PDF文件
        /// </summary>
        /// <param name="outPutPath"></param>
        private static void MergPDF(string outPutPath, string FileName)
        {
            // Builds a PDF outline tree from 签章文件 and merges it, with an optional scans section,
            // into FileName_投标文件（打印用）.pdf.
            List<Outline> nodes = new List<Outline>();
            #region 大纲
            // cache maps each Catalog to the outline node already built. A child is attached only
            // when its parent's Catalog is already cached, so parents must come before children in
            // 签章文件. Duplicate Catalog values make Dictionary.Add throw.
            Dictionary<string, Outline> cache = new Dictionary<string, Outline>();
            foreach (SignatureNode function in StructureModel<GModel>.Current.签章文件)
            {
                Outline tOutline = new Outline
                {
                    title = function.Title
                };
                Outline node = tOutline;
                SignatureNode parent = StructureModel<GModel>.Current.签章文件.FindParent(function);
                // Nodes without a parent become top-level entries.
                if (parent == null) nodes.Add(node);
                if (parent != null && cache.ContainsKey(parent.Catalog))
                {
                    node.Parent = cache[parent.Catalog];
                    if (node.Parent.items == null) node.Parent.items = new List<Outline>();
                    node.Parent.items.Add(node);
                }
                // A node without an output file keeps a null target.
                if (function.OutFile != null) node.target = function.OutFile.OutFilePath();
                cache.Add(function.Catalog, node);
            }
            #endregion

            #region 输出扫描件部分
            //准备文件
            string NoteImgTempPath = Path.Combine(ServiceManager.ExesRoot, "temp.pdf");
            // Scan downloads land in this temp folder, which is removed after merging.
            string tempPath = Path.Combine(Path.GetTempPath(), "GEB", "BRIRALIN");
            GFileHelper.DirectoryCreate(tempPath, 5);
            // The scans section is added only when an enterprise exists and at least one chapter
            // outline was produced.
            if (G7BRIRALIN.企业.Count > 0)
            {
                Outline tOutline = new Outline
                {
                    title = "扫描件打印"
                };
                Outline node = tOutline;
                node.items = new List<Outline>();
                var temp = GetNoteImgFileByName();
                if (temp != null && temp.Count > 0)
                    node.items.AddRange(temp);
                if (node.items.Count > 0)
                    nodes.Add(node);//添加子节点后才打印
            }
            #endregion

            //输出文件
            string outPutFileName = Path.Combine(outPutPath, FileName + "_投标文件（打印用）.pdf");
            // The same temp.pdf from the executable root is passed here as in
            // GetNoteImgFileByName.
            PDFHelper.MergePdfFilesInsertFileName(NoteImgTempPath, outPutFileName, nodes, false, true, true
                  , false);
            // The scan folder is deleted in the background; failures are only logged.
            Task.Run(() =>
            {
                try
                {
                    GFileHelper.DirectoryDelete(tempPath, 5);
                }
                catch (Exception ex)
                {
                    ServiceManager.LogError("下载企业库附件，删除文件失败：", ex);
                }
            });
        }

    }
}
