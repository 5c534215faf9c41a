/*
 * Imports a tender file into the current project. The outer XML carries a base64 ZIP in
 * ZBFile/DTDFileContent; it is unpacked under UnZipDir, and the DTDInfo.xml and optional
 * BEMInfo.xml inside it drive the rest. ImportToDB does a first import and replaces the project
 * data. ImportAndUpdateDY applies a clarification file with the same 标段编号, adds its files beside
 * the earlier ones and clears output files of chapters that changed. Both fill DModel.Current,
 * then rebuild 招标文件集, 开标信息, 编制文件, 编制清单 and 签章文件 in that order, handing each list to the UI through
 * GApplication.Invoke.
 */
using TORVIVO.Framework;
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Web.UI;
using System.Windows.Forms;
using System.Xml;

namespace TORVIVO.ComnBidderV5.FenroNia
{
    /// <summary>
    /// Implements IComnReader through two public import methods. Besides UnZipZBFolder, all the
    /// state they read and write lives in DModel.Current and StructureModel&lt;GModel&gt;.Current,
    /// and both methods overwrite it.
    /// </summary>
    public class ZTReader_v1_0 : IComnReader
    {
        /// <summary>
        /// Computed on every read, so it follows whatever UnZipZBFolder holds at that moment.
        /// During ImportToDB that is WorkDir\招标书; during a second clarification import it is
        /// WorkDir\答疑文件(第2次导入). Files are written here with absolute paths, while the model stores
        /// paths relative to WorkDir that start with UnZipZBFolder.
        /// </summary>
        public string UnZipDir
        {
            get
            {
                return Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, UnZipZBFolder);
            }
        }
        /// <summary>
        /// Relative folder name under the solution's WorkDir. Only the two import methods set it,
        /// and it keeps the last value after an import returns, so UnZipDir still points at the
        /// most recent extraction folder.
        /// </summary>
        public string UnZipZBFolder
        {
            get; private set;
        }
        /// <summary>
        /// First-time import of the tender file at zbfile. It throws before any DModel field is
        /// written if DTDFileContent is empty. A later failure, such as a missing DTDInfo.xml or an
        /// unrecognised attachment name, throws after some header fields and the extraction folder
        /// have already been changed.
        /// </summary>
        public void ImportToDB(string zbfile)
        {
            // Runs before any G7EnumDic.范本 lookup made later in the 编制文件 step.
            G7EnumDic.InitTemplates();

            UnZipZBFolder = "招标书";

            XmlDocument ZBFile = new XmlDocument();
            ZBFile.Load(zbfile);
            // The null-conditional yields null when the node is absent, so the IsNullOrEmpty check
            // covers both a missing node and an empty one.
            var strZip = ZBFile.SelectSingleNode("ZBFile/DTDFileContent")?.InnerText;
            if (string.IsNullOrEmpty(strZip))
                throw new Exception("文件信息损坏：FileContent为空！");
            // True only when the node exists and its text converts to a number above 0. For
            // example, "0" or a missing node gives false. This flag chooses the 一级菜单标题 of every
            // file entry and decides whether CreateDate is stored as 答疑时间.
            var isda = ZBFile.SelectSingleNode("ZBFile/ClarificationCount") is not null && ZBFile.SelectSingleNode("ZBFile/ClarificationCount").InnerText.ToSafeInt(0) > 0;
            // Joins the GUID and the clarification count with a dot. For example, ZBGuid "abc" and
            // count "2" give "abc.2", and a missing count gives "abc.". ImportAndUpdateDY later
            // appends to this value and tests new files against it with a substring check.
            string ZBGuid = $"{ZBFile.SelectSingleNode("ZBFile/ZBGuid")?.InnerText}.{ZBFile.SelectSingleNode("ZBFile/ClarificationCount")?.InnerText}";
            DModel.Current.答疑文件标识 = ZBGuid;

            if (isda)
            {
                DModel.Current.答疑时间 = ZBFile.SelectSingleNode("ZBFile/CreateDate")?.InnerText;
            }

            // int.Parse throws when the node is missing (null text) or its text is not numeric. So
            // ClarificationCount is required here, even though the isda check above tolerates its
            // absence.
            DModel.Current.答疑次数 = int.Parse(ZBFile.SelectSingleNode("ZBFile/ClarificationCount")?.InnerText);

            // Deleting and then recreating the folder keeps files from an earlier extraction into
            // the same folder from mixing with this one. Because ImportToDB always uses "招标书",
            // importing again wipes the previous first-import extraction.
            GFileHelper.DirectoryDelete(UnZipDir);
            GFileHelper.DirectoryCreate(UnZipDir);
            ZipHelper.UnZipFileBase64(strZip, UnZipDir, true);

            // DTDInfo.xml must sit at the root of the archive. If it is missing, or its root
            // element is not DTDInfo, the import stops after extraction and the unpacked files
            // stay on disk.
            var DTDInfoPath = Path.Combine(UnZipDir, "DTDInfo.xml");
            if (!File.Exists(DTDInfoPath))
                throw new Exception("招标文件缺失DTDInfo.xml！");

            XmlDocument DTDInfo = new XmlDocument();
            DTDInfo.Load(DTDInfoPath);

            var root = DTDInfo.SelectSingleNode("DTDInfo");
            if (root == null)
                throw new Exception("招标文件损坏,无法解析！");

            // When BEMInfo.xml is present it is preferred for the evaluation method code and name
            // and for the TBid/TBid2 lists. Otherwise those come from DTDMainText/BEMInfo under
            // the DTDInfo root.
            XmlDocument BEMInfo = null;
            if (File.Exists(Path.Combine(UnZipDir, "BEMInfo.xml")))
            {
                BEMInfo = new XmlDocument();
                BEMInfo.Load(Path.Combine(UnZipDir, "BEMInfo.xml"));
            }

            // Keeps a copy of the source tender file inside the extraction folder. 招标文件位置 then
            // records it relative to WorkDir, for example 招标书\x.zbf.
            GFileHelper.FileCopy(zbfile, Path.Combine(UnZipDir, Path.GetFileName(zbfile)), 5);

            DModel.Current.招标文件位置 = Path.Combine(UnZipZBFolder, Path.GetFileName(zbfile));
            // 创建时间 is local time without a zone, and 工程标识 is a fresh GUID on every ImportToDB run.
            // ImportAndUpdateDY leaves both unchanged.
            DModel.Current.创建时间 = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
            DModel.Current.工程标识 = Guid.NewGuid().ToString();
            DModel.Current.招标加密公钥 = ZBFile.SelectSingleNode("ZBFile/ZBRPublicKey")?.InnerText;
            DModel.Current.招标文件标识 = ZBFile.SelectSingleNode("ZBFile/ZBGuid")?.InnerText;

            //招标信息
            StructureModel<GModel>.Current.招标信息.Add(new G8Item("项目名称"));
            // Appends entries named after the seven 招标信息 fields to whatever the collection already
            // holds.
            StructureModel<GModel>.Current.招标信息.Add(new G8Item("标段编号"));
            StructureModel<GModel>.Current.招标信息.Add(new G8Item("标段名称"));
            StructureModel<GModel>.Current.招标信息.Add(new G8Item("招标人"));
            StructureModel<GModel>.Current.招标信息.Add(new G8Item("招标代理"));
            StructureModel<GModel>.Current.招标信息.Add(new G8Item("范本名称"));
            StructureModel<GModel>.Current.招标信息.Add(new G8Item("评标办法名称"));

            #region 招标文件集
            {
                // All entries built in this block share one timestamp and one group GUID, so the
                // files of one import form a batch. ImportAndUpdateDY later uses these timestamps
                // to pick the newest 清单附件.
                List<文件项> dtdfile = new List<文件项>();
                string xwjgroup = "答疑文件";
                // Milliseconds since the Unix epoch in UTC, as a digit string. For example, 1.5
                // seconds after the epoch gives "1500".
                var lqTimestampDA = Convert.ToInt64((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalMilliseconds).ToString();
                var lqGroupDA = GuidHelper.GetGuidN();
                var DTDFileFormNodes = root.SelectSingleNode("DTDMainText/DTDFileForm");
                // Attachments named 澄清说明 are listed first, then all others in document order. With
                // isda true every entry goes under the 答疑文件 menu group, otherwise under 招标文件.
                foreach (XmlNode node in DTDFileFormNodes.SelectNodes("DTDFileAttachment[@FileName='澄清说明']"))
                {
                    dtdfile.Add(new 文件项()
                    {
                        标题 = node.ReadNodeAttribute("FileName"),
                        路径 = Path.Combine(UnZipZBFolder, $"{node.ReadNodeAttribute("FileName")}.{node.ReadNodeAttribute("FileExtension")}"),
                        类型 = EFileSort.答疑正文,
                        Order_TimeStamp = lqTimestampDA,
                        Group_GUID = lqGroupDA,
                        一级菜单标题 = isda ? xwjgroup : "招标文件"
                    });
                }
                // The switch maps each attachment name to a file sort. Any other name throws
                // G7Exception, which aborts the import before 招标文件集 is replaced, while the fields
                // already written above stay changed.
                foreach (XmlNode node in DTDFileFormNodes.SelectNodes("DTDFileAttachment[@FileName!='澄清说明']"))
                {
                    dtdfile.Add(new 文件项()
                    {
                        标题 = node.ReadNodeAttribute("FileName"),
                        路径 = Path.Combine(UnZipZBFolder, $"{node.ReadNodeAttribute("FileName")}.{node.ReadNodeAttribute("FileExtension")}"),
                        类型 = node.ReadNodeAttribute("FileName") switch
                        {
                            "招标文件正文" or "资格预审文件正文" => EFileSort.招标正文,
                            "招标工程量清单封面" or "招标工程量清单正文" => EFileSort.清单正文,
                            "澄清说明" => EFileSort.答疑正文,
                            "工程量清单文件" => EFileSort.清单附件,
                            _ => throw new G7Exception($"无法识别的招标文件附件类型[{node.ReadNodeAttribute("FileName")}]"),
                        },
                        Order_TimeStamp = lqTimestampDA,
                        Group_GUID = lqGroupDA,
                        一级菜单标题 = isda ? xwjgroup : "招标文件"
                    });
                }

                // These attachments carry their content inline in FileBase64 and are decoded into
                // UnZipDir. An attachment without that attribute is skipped and gets no list
                // entry. FileName only keeps the last path written.
                var FileName = "";
                foreach (XmlNode node in root.SelectNodes("DTDMainText/DBDFileOtherForm/DTDFileAttachment"))
                {
                    var strfile = node.ReadNodeAttribute("FileBase64");
                    if (string.IsNullOrEmpty(strfile))
                        continue;
                    // Path.GetFileName drops any directory part of the built name. For example,
                    // FileName "图纸.pdf" with FileExtension "pdf" gives "图纸.pdf" on disk and the
                    // title "图纸".
                    var attachName = Path.GetFileName($"{Path.GetFileNameWithoutExtension(node.ReadNodeAttribute("FileName"))}.{node.ReadNodeAttribute("FileExtension")}");
                    FileName = Path.Combine(UnZipDir, attachName);
                    FenroNiaComn.Base64StrToFile(strfile, FileName);
                    dtdfile.Add(new 文件项()
                    {
                        标题 = Path.GetFileNameWithoutExtension(node.ReadNodeAttribute("FileName")),
                        路径 = Path.Combine(UnZipZBFolder, attachName),
                        类型 = EFileSort.招标附件,
                        Order_TimeStamp = lqTimestampDA,
                        Group_GUID = lqGroupDA,
                        一级菜单标题 = isda ? xwjgroup : "招标文件"
                    });
                }

                // Clear and AddRange run in one UI delegate, so a first import discards every
                // earlier file entry, including entries from earlier clarifications.
                GApplication.Invoke(() =>
                {
                    DModel.Current.招标文件集.Clear();
                    DModel.Current.招标文件集.AddRange(dtdfile);
                });
            }
            #endregion



            DModel.Current.地区 = root.ReadNodeAttribute("AreaName");
            DModel.Current.项目编号 = root.ReadNodeAttribute("ProjectCode");
            DModel.Current.项目名称 = root.ReadNodeAttribute("ProjectName");
            DModel.Current.标段编号 = root.ReadNodeAttribute("BidSectionCode");
            DModel.Current.标段名称 = root.ReadNodeAttribute("BidSectionName");
            DModel.Current.招标人 = root.ReadNodeAttribute("TenderingUnit");
            DModel.Current.招标代理 = root.ReadNodeAttribute("BiddingAgency");
            DModel.Current.范本编号 = root.ReadNodeAttribute("DTDTemplateCode");
            DModel.Current.范本名称 = root.ReadNodeAttribute("DTDTemplateName");
            DModel.Current.开标时间 = root.ReadNodeAttribute("BidOpenTime");

            // Each value comes from BEMInfo.xml when it was loaded, otherwise from
            // DTDMainText/BEMInfo in DTDInfo.
            DModel.Current.评标办法编号 = BEMInfo != null ? BEMInfo.ReadXPathNodeAttribute("BEMInfo", "BEMCode") : root.ReadXPathNodeAttribute("DTDMainText/BEMInfo", "BEMCode");
            DModel.Current.评标办法名称 = BEMInfo != null ? BEMInfo.ReadXPathNodeAttribute("BEMInfo", "BEMName") : root.ReadXPathNodeAttribute("DTDMainText/BEMInfo", "BEMName");
            // A DarkBidMode of "1" gives false, and any other value, including empty, gives true.
            // This is read from BEMInfo.xml only. The flag drives the signature warning and
            // IsUnableSignature in the 编制文件 step, and the raw value is also kept under 技术标暗标模式.
            DModel.Current.是否技术标暗标 = BEMInfo.ReadXPathNodeAttribute("BEMInfo", "DarkBidMode") != "1";
            DModel.Current.WriteValue("技术标暗标模式", BEMInfo.ReadXPathNodeAttribute("BEMInfo", "DarkBidMode"));
            DModel.Current.是否双信封开标 = false;// 取消旧的双信封模式
            DModel.Current.WriteValue("标段唯一标识码", root.ReadNodeAttribute("BidSectionUnifiedCode"));
            // The converted 报价方式 and 报价单位 are written before the 开标信息 block, which reads them back
            // through ReadValue.
            DModel.Current.WriteValue("报价方式", FenroNiaComn.ConvertPriceSort(ZBFile.SelectSingleNode("ZBFile/QuoteWays")?.InnerText?.Trim()));
            DModel.Current.WriteValue("报价单位", FenroNiaComn.ConvertUnitSort(ZBFile.SelectSingleNode("ZBFile/QuoteUnit")?.InnerText?.Trim()));
            DModel.Current.WriteValue("标段合同估算价", root.ReadNodeAttribute("ContractReckonPrice"));
            DModel.Current.WriteValue("标段合同估算价单位", root.ReadNodeAttribute("ContractReckonPriceUnit"));

            #region 开标信息
            {
                List<G8Item> KBInfos = new();
                // 开标信息来源 is a comma-separated list, and only a "本地配置" entry produces items. The
                // loop stops after the first such entry that yields any item. If no entry matches,
                // 开标信息 is cleared and stays empty.
                foreach (var item in StructureModel<GModel>.Current.开标信息来源.Split(','))
                {
                    if (item == "本地配置")
                    {
                        var lndw = DModel.Current.ReadValue("报价单位");
                        var lnfs = DModel.Current.ReadValue("报价方式");
                        foreach (var item1 in StructureModel<GModel>.Current.开标信息)
                        {
                            // The placeholder unit is replaced on the shared item itself, so a
                            // later import no longer sees "FromQuoteUnit" and keeps the earlier
                            // unit. For example, 人民币价格 with 报价单位 万元 gives "万元", and any other 报价方式
                            // gives "元". The same value is added as a DW tag.
                            if (item1.Unit == "FromQuoteUnit")
                            {
                                item1.Unit = lnfs == "人民币价格" ? DModel.Current.ReadValue("报价单位") : "元";
                                item1.Tags.Add(new("DW", lnfs == "人民币价格" ? DModel.Current.ReadValue("报价单位") : "元"));
                            }
                            KBInfos.Add(item1);
                            // The 投标报价 item itself is always added. An extra 费率投标报价 item follows
                            // unless the quote is 人民币价格 in 元; for example, 人民币价格 with 万元 adds it
                            // with Unit 万元. The continue only skips that extra item.
                            if (item1.Name == "投标报价")
                            {
                                if (lnfs == "人民币价格" && lndw == "元")
                                {
                                    continue;
                                }
                                KBInfos.Add(new()
                                {
                                    Name = "费率投标报价",
                                    Text = "投标报价",
                                    From = "BidOpening",
                                    Unit = lndw,
                                    Stage = 1,
                                });
                            }
                        }
                        if (KBInfos.Count > 0)
                        {
                            break;
                        }
                    }
                }
                // KBInfos is a separate list holding the same item objects, so clearing 开标信息 first
                // does not empty what AddRange puts back.
                GApplication.Invoke(() =>
                {
                    StructureModel<GModel>.Current.开标信息.Clear();
                    StructureModel<GModel>.Current.开标信息.AddRange(KBInfos);
                });
            }
            #endregion

            #region 编制文件
            {
                // Filled only in debug runs, then written to 范本.json once the tree is built.
                Dictionary<string, string> tmpdic = [];

                ObservableCollection<DocumentNode> dtdfile = new();
                var TBFileMxNodes = root.SelectNodes("DTDMainText/DBDFile/DBDFileFormat");
                var locker = new object();
                // Up to three DBDFileFormat nodes are processed at once, and each iteration adds
                // its nodes to dtdfile under locker. Insertion order depends on thread timing,
                // which is why SortByCatalog2 is applied before use. If any iteration throws,
                // Parallel.For rethrows as AggregateException and the UI update below is skipped.
                // IsCompleted is true once every iteration ran, because the body uses plain
                // return, not Break or Stop.
                if (Parallel.For(0, TBFileMxNodes.Count, new ParallelOptions() { MaxDegreeOfParallelism = 3 }, (int item) =>
                {
                    // 已标价工程量清单 is left out here and built separately in the 清单电子文件 block.
                    if (((XmlElement)TBFileMxNodes[item]).GetAttribute("NodeFileName")?.Trim() == "已标价工程量清单")
                        return;
                    // NodeFileCode becomes the catalog and the trimmed NodeFileName becomes the
                    // title. The tags copy the raw attributes, so the branches below and later
                    // tree queries can read them from the node.
                    var temptb = new DocumentNode(((XmlElement)TBFileMxNodes[item]).GetAttribute("NodeFileCode"), ((XmlElement)TBFileMxNodes[item]).GetAttribute("NodeFileName")?.Trim())
                    {
                        Tags = new()
                        {
                                new("TBidType",((XmlElement)TBFileMxNodes[item]).ReadAttribute("TBidType")),
                        new("IsCatalog",((XmlElement)TBFileMxNodes[item]).ReadAttribute("IsCatalog")),
                        new("NodeFileCode",((XmlElement)TBFileMxNodes[item]).ReadAttribute("NodeFileCode")),
                        new("NodeFileName",((XmlElement)TBFileMxNodes[item]).GetAttribute("NodeFileName")),
                        new("NodeFileType",((XmlElement)TBFileMxNodes[item]).ReadAttribute("NodeFileType"))
                            }
                    };

                    // In debug runs, every embedded template is dumped to TMP_ZB_TEMPLATE as
                    // 范本名称_DocumentID plus its extension. For HTML-like extensions the
                    // title-to-file mapping is also recorded, and in development mode it is pushed
                    // into G7EnumDic.范本.
                    if (ServiceManager.IsDebug)
                    {
                        var NodeFileBase64 = ((XmlElement)TBFileMxNodes[item]).GetAttribute("NodeFileBase64")?.Trim();
                        if (!string.IsNullOrEmpty(NodeFileBase64))
                            FenroNiaComn.Base64StrToFile(NodeFileBase64, Path.Combine(UnZipDir, "TMP_ZB_TEMPLATE", $"{DModel.Current.范本名称}_{temptb.CalcDocumentID()}{FenroNiaComn.GetFileExt(NodeFileBase64)}"));
                        if (!string.IsNullOrEmpty(NodeFileBase64) && FenroNiaComn.GetFileExt(NodeFileBase64).ToLower().Contains("htm"))
                        {
                            // Dictionary.Add throws on a duplicate key, so two HTML chapters with
                            // the same title under the same 范本名称 fail here in debug runs.
                            tmpdic.Add($"{DModel.Current.范本名称}_{temptb.Title}", $"{DModel.Current.范本名称}_{temptb.CalcDocumentID()}{FenroNiaComn.GetFileExt(NodeFileBase64)}");
                            if (ServiceManager.IsInDevelop)
                                G7EnumDic.范本.AddOrUpdate($"{DModel.Current.范本名称}_{temptb.Title}", $"{DModel.Current.范本名称}_{temptb.CalcDocumentID()}{FenroNiaComn.GetFileExt(NodeFileBase64)}");
                        }
                    }

                    // TBidType "1" and "2" expand the node into one child per TBid or TBid2
                    // evaluation factor. Any other type with IsCatalog not "1" is a leaf chapter
                    // that gets its own template and output file.
                    var TBidType = ((XmlElement)TBFileMxNodes[item]).ReadAttribute("TBidType");
                    var IsCatalog = ((XmlElement)TBFileMxNodes[item]).ReadAttribute("IsCatalog") == "1";
                    if (TBidType == "1")
                    {
                        // Shown once per node when it asks for a signature while 是否技术标暗标 is true,
                        // because the children below are created with IsUnableSignature set.
                        if (((XmlElement)TBFileMxNodes[item]).ReadAttribute("IsNeedSignature") == "1" && DModel.Current.是否技术标暗标)
                            GMessageHelper.ShowWarningInfo("招标文件设置了技术标暗标需要签章，会导致工具无法签章，请联系招标代理。");

                        int cataloginc = 1;
                        var NodeFileBase64 = ((XmlElement)TBFileMxNodes[item]).GetAttribute("NodeFileBase64")?.Trim();
                        var ext = FenroNiaComn.GetFileExt(NodeFileBase64);
                        // The factor list comes from BEMInfo.xml when it was loaded, otherwise
                        // from the CEMethod path under DTDInfo.
                        var tbids = BEMInfo != null ? BEMInfo.SelectNodes("BEMInfo/DetReview/TBid") : root.SelectNodes("DTDMainText/BEMInfo/CEMethod/DetReview/TBid");
                        foreach (XmlElement tbid in tbids)
                        {
                            var RFactor = tbid.ReadAttribute("RFactor");
                            // Children are numbered under the parent's catalog. For example,
                            // parent "5" with three TBid factors gives "5.1", "5.2" and "5.3",
                            // each titled by its RFactor.
                            var catagtmp = $"{temptb.Catalog}.{cataloginc++}";
                            var child = new DocumentNode(catagtmp, RFactor);
                            // The child takes every parent tag, then replaces NodeFileCode with
                            // its own catalog so tag lookups resolve to the child rather than the
                            // parent.
                            foreach (Tag tag in temptb.Tags)
                            {
                                child.Tags.Add(tag);
                            }
                            child.Tags.RemoveTag("NodeFileCode");
                            child.Tags.Add(new Tag("NodeFileCode", catagtmp));
                            // The template name comes from the child's DocumentID plus the
                            // parent's extension. ZbTemplateMark is the MD5 of the base64 text, so
                            // every child of one parent carries the same mark.
                            child.FileSegment = new 技术标节点()
                            {
                                DocumentID = child.CalcDocumentID(),
                                MustImport = true,
                                Template = Path.Combine("示范文本", $"{child.CalcDocumentID()}{ext}"),
                                ZbTemplateMark = NodeFileBase64.MD5StringHash(),
                            };
                            // The output file asks for a signature only when the parent's
                            // IsNeedSignature is "1", and is flagged unable to sign whenever
                            // 是否技术标暗标 is true.
                            child.OutFile = new G7Document()
                            {
                                DocumentID = child.CalcDocumentID(),
                                IsNeedSignature = ((XmlElement)TBFileMxNodes[item]).ReadAttribute("IsNeedSignature") == "1",
                                IsUnableSignature = DModel.Current.是否技术标暗标,
                            };
                            // The same embedded content is written to each child's template path,
                            // so all children start from identical template files.
                            FenroNiaComn.Base64StrToFile(NodeFileBase64, child.FileSegment.TemplateFilePath());

                            lock (locker)
                            {
                                dtdfile.Add(child);
                            }
                        }

                        // With no TBid factors, a single child "<catalog>.1" titled like the
                        // parent is created, so the section still has one editable entry.
                        if (tbids.Count <= 0)
                        {
                            var RFactor = temptb.Title;
                            var catagtmp = $"{temptb.Catalog}.{cataloginc++}";
                            DocumentNode child = new(catagtmp, RFactor);
                            foreach (Tag tag in temptb.Tags)
                            {
                                child.Tags.Add(tag);
                            }
                            child.Tags.RemoveTag("NodeFileCode");
                            child.Tags.Add(new Tag("NodeFileCode", catagtmp));
                            child.FileSegment = new 技术标节点()
                            {

                                DocumentID = child.CalcDocumentID(),
                                MustImport = true,
                                Template = Path.Combine("示范文本", $"{child.CalcDocumentID()}{ext}"),
                                ZbTemplateMark = NodeFileBase64.MD5StringHash(),
                            };
                            child.OutFile = new G7Document()
                            {
                                DocumentID = child.CalcDocumentID(),
                                IsNeedSignature = ((XmlElement)TBFileMxNodes[item]).ReadAttribute("IsNeedSignature") == "1",
                                IsUnableSignature = DModel.Current.是否技术标暗标,
                            };
                            FenroNiaComn.Base64StrToFile(NodeFileBase64, child.FileSegment.TemplateFilePath());

                            lock (locker)
                            {
                                dtdfile.Add(child);
                            }
                        }

                        // The parent is retagged as a catalog. Later, catalogs are shown only when
                        // they have children, and the parent gets no segment or output file
                        // because the leaf branches exclude TBidType "1".
                        temptb.Tags.RemoveTag("IsCatalog");
                        temptb.Tags.Add(new Tag("IsCatalog", "1"));
                    }
                    // Same expansion as TBidType "1", but driven by the TBid2 factor list.
                    if (TBidType == "2")
                    {
                        if (((XmlElement)TBFileMxNodes[item]).ReadAttribute("IsNeedSignature") == "1" && DModel.Current.是否技术标暗标)
                            GMessageHelper.ShowWarningInfo("招标文件设置了技术标暗标需要签章，会导致工具无法签章，请联系招标代理。");

                        int cataloginc = 1;
                        var NodeFileBase64 = ((XmlElement)TBFileMxNodes[item]).GetAttribute("NodeFileBase64")?.Trim();
                        var ext = FenroNiaComn.GetFileExt(NodeFileBase64);
                        var tbids = BEMInfo != null ? BEMInfo.SelectNodes("BEMInfo/DetReview/TBid2") : root.SelectNodes("DTDMainText/BEMInfo/CEMethod/DetReview/TBid2");
                        foreach (XmlElement tbid in tbids)
                        {
                            var RFactor = tbid.ReadAttribute("RFactor");
                            var catagtmp = $"{temptb.Catalog}.{cataloginc++}";
                            var child = new DocumentNode(catagtmp, RFactor);
                            foreach (Tag tag in temptb.Tags)
                            {
                                child.Tags.Add(tag);
                            }
                            child.Tags.RemoveTag("NodeFileCode");
                            child.Tags.Add(new Tag("NodeFileCode", catagtmp));
                            child.FileSegment = new 技术标节点()
                            {
                                DocumentID = child.CalcDocumentID(),
                                MustImport = true,
                                Template = Path.Combine("示范文本", $"{child.CalcDocumentID()}{ext}"),
                                ZbTemplateMark = NodeFileBase64.MD5StringHash(),
                            };
                            child.OutFile = new G7Document()
                            {
                                DocumentID = child.CalcDocumentID(),
                                IsNeedSignature = ((XmlElement)TBFileMxNodes[item]).ReadAttribute("IsNeedSignature") == "1",
                                IsUnableSignature = DModel.Current.是否技术标暗标,
                            };
                            FenroNiaComn.Base64StrToFile(NodeFileBase64, child.FileSegment.TemplateFilePath());

                            lock (locker)
                            {
                                dtdfile.Add(child);
                            }
                        }

                        if (tbids.Count <= 0)
                        {
                            var RFactor = temptb.Title;
                            var catagtmp = $"{temptb.Catalog}.{cataloginc++}";
                            DocumentNode child = new(catagtmp, RFactor);
                            foreach (Tag tag in temptb.Tags)
                            {
                                child.Tags.Add(tag);
                            }
                            child.Tags.RemoveTag("NodeFileCode");
                            child.Tags.Add(new Tag("NodeFileCode", catagtmp));
                            child.FileSegment = new 技术标节点()
                            {

                                DocumentID = child.CalcDocumentID(),
                                MustImport = true,
                                Template = Path.Combine("示范文本", $"{child.CalcDocumentID()}{ext}"),
                                ZbTemplateMark = NodeFileBase64.MD5StringHash(),
                            };
                            child.OutFile = new G7Document()
                            {
                                DocumentID = child.CalcDocumentID(),
                                IsNeedSignature = ((XmlElement)TBFileMxNodes[item]).ReadAttribute("IsNeedSignature") == "1",
                                IsUnableSignature = DModel.Current.是否技术标暗标,
                            };
                            FenroNiaComn.Base64StrToFile(NodeFileBase64, child.FileSegment.TemplateFilePath());

                            lock (locker)
                            {
                                dtdfile.Add(child);
                            }
                        }

                        temptb.Tags.RemoveTag("IsCatalog");
                        temptb.Tags.Add(new Tag("IsCatalog", "1"));
                    }
                    // Leaf chapter. The template is chosen by lookups in G7EnumDic.范本, first keyed
                    // by 范本名称_DocumentID, then by 范本名称_Title; a later match replaces an earlier
                    // one. "本地配置" accepts any extension, while "招标模板" needs ".html".
                    if (!IsCatalog && TBidType != "1" && TBidType != "2")
                    {
                        var NodeFileBase64 = ((XmlElement)TBFileMxNodes[item]).GetAttribute("NodeFileBase64")?.Trim();
                        var ext = FenroNiaComn.GetFileExt(NodeFileBase64);
                        var key = $"{DModel.Current.范本名称}_{temptb.CalcDocumentID()}";
                        if (StructureModel<GModel>.Current.章节类型识别方式 == "本地配置" && G7EnumDic.范本.ContainsKey(key))
                        {
                            temptb.FileSegment = new HTML节点()
                            {
                                DocumentID = temptb.CalcDocumentID(),
                                Template = Path.Combine("示范文本", G7EnumDic.范本[key]),
                                ZbTemplateMark = NodeFileBase64.MD5StringHash(),
                            };
                        }
                        if (StructureModel<GModel>.Current.章节类型识别方式 == "招标模板" && ext == ".html" && G7EnumDic.范本.ContainsKey(key))
                        {
                            temptb.FileSegment = new HTML节点()
                            {
                                DocumentID = temptb.CalcDocumentID(),
                                Template = Path.Combine("示范文本", G7EnumDic.范本[key]),
                                ZbTemplateMark = NodeFileBase64.MD5StringHash(),
                            };
                        }

                        // The title key is tried after the DocumentID key, so when both keys exist
                        // the title mapping wins.
                        key = $"{DModel.Current.范本名称}_{temptb.Title}";
                        if (StructureModel<GModel>.Current.章节类型识别方式 == "本地配置" && G7EnumDic.范本.ContainsKey(key))
                        {
                            temptb.FileSegment = new HTML节点()
                            {
                                DocumentID = temptb.CalcDocumentID(),
                                Template = Path.Combine("示范文本", G7EnumDic.范本[key]),
                                ZbTemplateMark = NodeFileBase64.MD5StringHash(),
                            };
                        }
                        if (StructureModel<GModel>.Current.章节类型识别方式 == "招标模板" && ext == ".html" && G7EnumDic.范本.ContainsKey(key))
                        {
                            temptb.FileSegment = new HTML节点()
                            {
                                DocumentID = temptb.CalcDocumentID(),
                                Template = Path.Combine("示范文本", G7EnumDic.范本[key]),
                                ZbTemplateMark = NodeFileBase64.MD5StringHash(),
                            };
                        };
                        // With no mapped template, the chapter becomes a PDF节点 that must be
                        // imported, using the embedded file as its template.
                        if (temptb.FileSegment is null)
                        {
                            temptb.FileSegment = new PDF节点()
                            {
                                DocumentID = temptb.CalcDocumentID(),
                                MustImport = true,
                                Template = Path.Combine("示范文本", $"{temptb.CalcDocumentID()}{ext}"),
                                ZbTemplateMark = NodeFileBase64.MD5StringHash(),
                            };
                        }
                        // An HTML节点 points at a mapped file under 示范文本, so only other segment
                        // types get the embedded content written to disk.
                        if (temptb.FileSegment is not HTML节点)
                            FenroNiaComn.Base64StrToFile(NodeFileBase64, temptb.FileSegment.TemplateFilePath());
                    }
                    // Only leaf chapters get an output file. Catalog nodes and TBidType "1"/"2"
                    // parents have none, so they appear in 签章文件 only as ancestors.
                    if (!IsCatalog && TBidType != "1" && TBidType != "2")
                    {
                        temptb.OutFile = new G7Document()
                        {
                            DocumentID = temptb.CalcDocumentID(),
                            IsNeedSignature = ((XmlElement)TBFileMxNodes[item]).ReadAttribute("IsNeedSignature") == "1",
                        };
                    }
                    // Every node is added, catalogs included, so the tree mounted later keeps its
                    // headings.
                    lock (locker)
                    {
                        dtdfile.Add(temptb);
                    }
                }).IsCompleted)
                {
                    // Runs only after all iterations finished, so dtdfile is complete and no
                    // worker still holds locker.
                    GApplication.Invoke(() =>
                    {
                        StructureModel<GModel>.Current.编制文件.Clear();
                        StructureModel<GModel>.Current.编制文件.AddRange(dtdfile.SortByCatalog2().MountChild());
                        // A catalog node stays visible only when mounting gave it children. For
                        // example, a TBidType "1" parent always has at least one child.
                        foreach (var item in StructureModel<GModel>.Current.编制文件.Where(p => p.Tags.TagValue("IsCatalog") == "1"))
                        {
                            item.IsVisible = item.HasChild;
                        }

                        // Resets the choice to 法人身份证明 on every import, which hides 授权委托书 and shows
                        // 法定代表人身份证明 when those titles exist.
                        DModel.Current.WriteValue("法人身份证明或授权委托书", "法人身份证明");
                        if (StructureModel<GModel>.Current.编制文件.FindByTitle("授权委托书") is not null)
                            StructureModel<GModel>.Current.编制文件.FindByTitle("授权委托书").IsVisible = DModel.Current.ReadValue("法人身份证明或授权委托书") == "授权委托书";
                        if (StructureModel<GModel>.Current.编制文件.FindByTitle("法定代表人身份证明") is not null)
                            StructureModel<GModel>.Current.编制文件.FindByTitle("法定代表人身份证明").IsVisible = DModel.Current.ReadValue("法人身份证明或授权委托书") == "法人身份证明";

                        // Debug-only output. The map is sorted by file name, then written as JSON
                        // and as one rule line per template.
                        if (ServiceManager.IsDebug)
                        {
                            Dictionary<string, string> finaldic = [];
                            foreach (var item in tmpdic.OrderBy(p => p.Value))
                            {
                                finaldic.Add(item.Key, item.Value);
                            }
                            GFileHelper.DirectoryCreate(Path.Combine(UnZipDir, "TMP_ZB_TEMPLATE"));
                            File.WriteAllText(Path.Combine(UnZipDir, "TMP_ZB_TEMPLATE", "范本.json"), JsonHelper.SerializeObject(finaldic, true), Encoding.UTF8);
                            // Each rule swaps the extension for ".ALL". For example, X_ABC.html
                            // becomes Name="X_ABC.ALL".
                            File.WriteAllText(Path.Combine(UnZipDir, "TMP_ZB_TEMPLATE", $"Rules.txt"), finaldic.Values.Select(p => $@"<Item Source=""Data"" Name=""{Path.ChangeExtension(p, ".ALL")}"" Rules=""Required"" />").Join(Environment.NewLine));
                        }
                    });
                };
            }
            #endregion

            #region 清单电子文件
            {
                // Each 已标价工程量清单 node becomes three nodes: the catalog itself, a cover
                // "<catalog>.1" and a body "<catalog>.2". For example, code "8" gives "8", "8.1"
                // and "8.2".
                ObservableCollection<DocumentNode> dtdfile = new();
                var TBFileMxNodes = root.SelectNodes("DTDMainText/DBDFile/DBDFileFormat");
                foreach (XmlElement item in TBFileMxNodes)
                {
                    if (item.GetAttribute("NodeFileName")?.Trim() != "已标价工程量清单")
                        continue;

                    // Both the cover and the body are marked with the MD5 of the first 清单附件 file
                    // in 招标文件集. The extension maps .lnzb to .lntb and .lnnyzb to .lnnytb after
                    // lower-casing; for example, ".LNZB" becomes ".lntb".
                    string lntbmd5 = DModel.Current.招标文件集.FirstOrDefault(p => p.类型 == EFileSort.清单附件).FilePath().MD5FileHash();
                    var lntbext = Path.GetExtension(DModel.Current.招标文件集.FirstOrDefault(p => p.类型 == EFileSort.清单附件).FilePath()).ToLower().Replace(".lnzb", ".lntb").Replace(".lnnyzb", ".lnnytb");

                    //清单文件
                    var qd0 = new DocumentNode(item.GetAttribute("NodeFileCode"), item.GetAttribute("NodeFileName")?.Trim())
                    {
                        Tags = new()
                        {
                            new("TBidType",item.ReadAttribute("TBidType")),
                            new("IsCatalog","1"),
                            new("NodeFileCode",item.ReadAttribute("NodeFileCode")),
                            new("NodeFileName",item.GetAttribute("NodeFileName")),
                            new("NodeFileType",item.ReadAttribute("NodeFileType"))
                        }
                    };
                    // The root is always tagged IsCatalog "1" and gets no segment or output file,
                    // so it only groups the two children.
                    dtdfile.Add(qd0);

                    //清单封面
                    dtdfile.Add(new($"{qd0.Catalog}.1", "工程量清单封面"));
                    // The cover copies IsCatalog from the XML attribute, while its NodeFileCode
                    // and NodeFileName are its own catalog and title.
                    dtdfile.Last().Tags.Add(new("TBidType", item.ReadAttribute("TBidType")));
                    dtdfile.Last().Tags.Add(new("IsCatalog", item.ReadAttribute("IsCatalog")));
                    dtdfile.Last().Tags.Add(new("NodeFileCode", dtdfile.Last().Catalog));
                    dtdfile.Last().Tags.Add(new("NodeFileName", dtdfile.Last().Title));
                    dtdfile.Last().Tags.Add(new("NodeFileType", item.ReadAttribute("NodeFileType")));

                    // A 封面.html under WorkDir\投标清单 takes priority as the cover template. Otherwise
                    // the region's 专业标识 picks a bound form, or a non-editable PDF节点 that must be
                    // imported.
                    var qdfmPath = Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "投标清单", "封面.html");
                    if (File.Exists(qdfmPath))
                    {
                        dtdfile.Last().FileSegment = new 清单封面节点()
                        {
                            DocumentID = dtdfile.Last().CalcDocumentID(),
                            Template = Path.Combine("投标清单", "封面.html"),
                            ZbTemplateMark = lntbmd5
                        };
                    }
                    else
                    {
                        if (ServiceManager.Region.专业标识.Contains("辽宁省.房建市政.辽宁省房屋建筑和市政工程施工招标文件示范文本"))
                        {
                            dtdfile.Last().FileSegment = new 自定义节点()
                            {
                                DocumentID = dtdfile.Last().CalcDocumentID(),
                                BindForm = "PM_章节文件清单封面_PDF",
                                MustImport = true,
                                ZbTemplateMark = lntbmd5
                            };
                        }
                        else
                        {
                            dtdfile.Last().FileSegment = new PDF节点()
                            {
                                DocumentID = dtdfile.Last().CalcDocumentID(),
                                MustImport = true,
                                Edit = false,
                                ZbTemplateMark = lntbmd5
                            };
                        }
                    }

                    dtdfile.Last().OutFile = new G7Document()
                    {
                        DocumentID = dtdfile.Last().CalcDocumentID(),
                        IsNeedSignature = item.ReadAttribute("IsNeedSignature") == "1",
                    };

                    //清单
                    dtdfile.Add(new($"{qd0.Catalog}.2", "工程量清单正文"));
                    dtdfile.Last().Tags.Add(new("TBidType", item.ReadAttribute("TBidType")));
                    dtdfile.Last().Tags.Add(new("IsCatalog", item.ReadAttribute("IsCatalog")));
                    dtdfile.Last().Tags.Add(new("NodeFileCode", dtdfile.Last().Catalog));
                    dtdfile.Last().Tags.Add(new("NodeFileName", dtdfile.Last().Title));
                    dtdfile.Last().Tags.Add(new("NodeFileType", item.ReadAttribute("NodeFileType")));

                    // The body is a 清单节点 carrying the mapped extension, so the bill file it takes
                    // matches the tender's bill format.
                    dtdfile.Last().FileSegment = new 清单节点()
                    {
                        DocumentID = dtdfile.Last().CalcDocumentID(),
                        MustImport = true,
                        Extensions = lntbext,
                        ZbTemplateMark = lntbmd5
                    };
                    dtdfile.Last().OutFile = new G7Document()
                    {
                        DocumentID = dtdfile.Last().CalcDocumentID(),
                        IsNeedSignature = item.ReadAttribute("IsNeedSignature") == "1",
                    };
                }

                // Replaces the bill tree wholesale, sorted and mounted like 编制文件.
                GApplication.Invoke(() =>
                {
                    StructureModel<GModel>.Current.编制清单.Clear();
                    StructureModel<GModel>.Current.编制清单.AddRange(dtdfile.SortByCatalog2().MountChild());
                });
            }
            #endregion

            #region 签章文件
            {
                // Every node with an output file becomes a signature entry. Its missing ancestors
                // are added first as headings without an output file, from 编制文件 and then from
                // 编制清单.
                ObservableCollection<SignatureNode> sigs = [];
                foreach (var item in StructureModel<GModel>.Current.编制文件.ToArray())
                {
                    if (item.OutFile is null)
                        continue;
                    // sigs.Find runs lazily for each ancestor while sigs grows, so an ancestor
                    // shared by many leaves is added once.
                    foreach (var item1 in StructureModel<GModel>.Current.编制文件.FindAllParents(item).Where(p => sigs.Find(p.Catalog) is null))
                    {
                        sigs.Add(new()
                        {
                            Catalog = item1.Catalog,
                            Title = item1.Title,
                        });
                    }
                    // The entry shares the node's OutFile object, so signing state follows the
                    // chapter's output file.
                    sigs.Add(new()
                    {
                        Catalog = item.Catalog,
                        Title = item.Title,
                        OutFile = item.OutFile
                    });
                }

                // Bill entries are appended to the same list. The sort below puts them in catalog
                // order with the chapters.
                foreach (var item in StructureModel<GModel>.Current.编制清单.ToArray())
                {
                    if (item.OutFile is null)
                        continue;
                    foreach (var item1 in StructureModel<GModel>.Current.编制清单.FindAllParents(item).Where(p => sigs.Find(p.Catalog) is null))
                    {
                        sigs.Add(new()
                        {
                            Catalog = item1.Catalog,
                            Title = item1.Title,
                        });
                    }
                    sigs.Add(new()
                    {
                        Catalog = item.Catalog,
                        Title = item.Title,
                        OutFile = item.OutFile
                    });
                }
                // Repeats the 授权委托书/法定代表人身份证明 visibility rule on the signature tree, using the
                // value written during the 编制文件 step.
                GApplication.Invoke(() =>
                {
                    StructureModel<GModel>.Current.签章文件.Clear();
                    StructureModel<GModel>.Current.签章文件.AddRange(sigs.SortByCatalog2().MountChild());
                    if (StructureModel<GModel>.Current.签章文件.FindByTitle("授权委托书") is not null)
                        StructureModel<GModel>.Current.签章文件.FindByTitle("授权委托书").IsVisible = DModel.Current.ReadValue("法人身份证明或授权委托书") == "授权委托书";
                    if (StructureModel<GModel>.Current.签章文件.FindByTitle("法定代表人身份证明") is not null)
                        StructureModel<GModel>.Current.签章文件.FindByTitle("法定代表人身份证明").IsVisible = DModel.Current.ReadValue("法人身份证明或授权委托书") == "法人身份证明";
                });
            }
            #endregion
        }

        /// <summary>
        /// 导入答疑文件，更新文件数据
        /// </summary>
        /// <exception cref="Exception"></exception>
        /// <exception cref="G7Exception"></exception>
        public void ImportAndUpdateDY(string zbfile)
        {
            // Applies a clarification file to an open project. Unlike ImportToDB, it validates the
            // file against the current project, extracts into a per-count folder, appends file
            // entries instead of replacing them, keeps 创建时间 and 工程标识, and deletes output files of
            // chapters whose subtree or template changed. Every validation below throws before the
            // extraction folder is touched.
            G7EnumDic.InitTemplates();

            XmlDocument ZBFile = new XmlDocument();
            ZBFile.Load(zbfile);
            var strZip = ZBFile.SelectSingleNode("ZBFile/DTDFileContent")?.InnerText;
            if (string.IsNullOrEmpty(strZip))
                throw new Exception("文件信息损坏：FileContent为空！");
            // Content must start with "UEs", the prefix this check uses to accept it as ZIP data.
            if (!strZip.StartsWith("UEs"))
                throw new Exception("未能识别文件信息：FileContent不是ZIP格式！");
            // A present count of 0 is rejected here. A missing count passes this check but fails
            // later at int.Parse.
            if (ZBFile.SelectSingleNode("ZBFile/ClarificationCount") is not null && ZBFile.SelectSingleNode("ZBFile/ClarificationCount").InnerText.ToSafeInt(0) == 0)
                throw new Exception("该文件不是答疑文件，无法导入");
            // The file's BidSectionCode must equal the current 标段编号. It is checked again against
            // DTDInfo after extraction.
            if (ZBFile.SelectSingleNode("ZBFile/BidSectionCode").InnerText != DModel.Current.标段编号)
                throw new Exception("非本项目答疑文件，无法导入");

            // Once clarifications exist, a file whose GUID.count already appears in 答疑文件标识 is
            // refused. For example, "abc.2" inside "abc.1,abc.2" matches. The test is a substring
            // match.
            string ZBGuid = $"{ZBFile.SelectSingleNode("ZBFile/ZBGuid")?.InnerText}.{ZBFile.SelectSingleNode("ZBFile/ClarificationCount")?.InnerText}";
            if (!string.IsNullOrEmpty(DModel.Current.答疑文件标识))
            {
                if (string.IsNullOrEmpty(ZBGuid))
                    throw new Exception("文件信息损坏：ZBGuid为空！");
                if (DModel.Current.答疑文件标识.Contains(ZBGuid))
                    throw new Exception("该文件已存在，不能重复导入！");
            }

            // An older CreateDate than the last imported one only proceeds if the user confirms.
            // Cancelling throws, and nothing has been written to the model yet.
            var datstr = ZBFile.SelectSingleNode("ZBFile/CreateDate")?.InnerText;
            if (!string.IsNullOrEmpty(DModel.Current.答疑时间))
            {
                if (DateTime.Compare(Convert.ToDateTime(datstr), Convert.ToDateTime(DModel.Current.答疑时间)) < 0)
                {
                    if (!GMessageHelper.Question("当前答疑文件时间早于已导入过的答疑文件，确定要导入？"))
                    {
                        throw new Exception("导入答疑文件失败，用户取消了操作！");
                    }
                }
            }
            // Grows the comma-separated history that the duplicate check above searches. For
            // example, "abc.1" becomes "abc.1,abc.2".
            if (!string.IsNullOrEmpty(DModel.Current.答疑文件标识) && !DModel.Current.答疑文件标识.Contains(ZBGuid))
            {
                DModel.Current.答疑文件标识 += string.IsNullOrEmpty(DModel.Current.答疑文件标识) ? ZBGuid : $",{ZBGuid}";
            }
            // Stored even when the user confirmed an older date, so the next comparison uses this
            // file's date.
            DModel.Current.答疑时间 = datstr;

            // int.Parse throws for a missing or non-numeric count, after 答疑文件标识 and 答疑时间 were
            // already updated.
            DModel.Current.答疑次数 = int.Parse(ZBFile.SelectSingleNode("ZBFile/ClarificationCount")?.InnerText);

            // Each clarification gets its own folder. For example, count 3 gives 答疑文件(第3次导入), so
            // earlier extractions stay on disk and only a re-import with the same count wipes its
            // own folder.
            UnZipZBFolder = $"答疑文件(第{DModel.Current.答疑次数}次导入)";


            GFileHelper.DirectoryDelete(UnZipDir);
            GFileHelper.DirectoryCreate(UnZipDir);
            ZipHelper.UnZipFileBase64(strZip, UnZipDir, true);

            var DTDInfoPath = Path.Combine(UnZipDir, "DTDInfo.xml");
            if (!File.Exists(DTDInfoPath))
                throw new Exception("招标文件缺失DTDInfo.xml！");

            XmlDocument DTDInfo = new XmlDocument();
            DTDInfo.Load(DTDInfoPath);

            var root = DTDInfo.SelectSingleNode("DTDInfo");
            if (root == null)
                throw new Exception("招标文件损坏,无法解析！");
            // The second project check uses the extracted DTDInfo, so a file whose inner and outer
            // section codes differ is still rejected.
            if (DModel.Current.标段编号 != root.ReadNodeAttribute("BidSectionCode"))
                throw new Exception("非本项目答疑文件，无法导入");

            XmlDocument BEMInfo = null;
            if (File.Exists(Path.Combine(UnZipDir, "BEMInfo.xml")))
            {
                BEMInfo = new XmlDocument();
                BEMInfo.Load(Path.Combine(UnZipDir, "BEMInfo.xml"));
            }

            GFileHelper.FileCopy(zbfile, Path.Combine(UnZipDir, Path.GetFileName(zbfile)), 5);

            DModel.Current.招标文件位置 = Path.Combine(UnZipZBFolder, Path.GetFileName(zbfile));
            // Only these three identifying fields are replaced. 创建时间 and 工程标识 from the first
            // import are kept.
            DModel.Current.招标加密公钥 = ZBFile.SelectSingleNode("ZBFile/ZBRPublicKey")?.InnerText;
            DModel.Current.招标文件标识 = ZBFile.SelectSingleNode("ZBFile/ZBGuid")?.InnerText;
            #region 招标文件集
            {
                // All entries of this clarification share a newer timestamp and their own group
                // GUID. Their menu group is the per-count folder name, so each clarification shows
                // as a separate group.
                List<文件项> dtdfile = new List<文件项>();
                var lqTimestampDA = Convert.ToInt64((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalMilliseconds).ToString();
                var lqGroupDA = GuidHelper.GetGuidN();
                var DTDFileFormNodes = root.SelectSingleNode("DTDMainText/DTDFileForm");
                foreach (XmlNode node in DTDFileFormNodes.SelectNodes("DTDFileAttachment[@FileName='澄清说明']"))
                {
                    dtdfile.Add(new 文件项()
                    {
                        标题 = node.ReadNodeAttribute("FileName"),
                        路径 = Path.Combine(UnZipZBFolder, $"{node.ReadNodeAttribute("FileName")}.{node.ReadNodeAttribute("FileExtension")}"),
                        类型 = EFileSort.答疑正文,
                        Order_TimeStamp = lqTimestampDA,
                        Group_GUID = lqGroupDA,
                        一级菜单标题 = UnZipZBFolder
                    });
                }
                foreach (XmlNode node in DTDFileFormNodes.SelectNodes("DTDFileAttachment[@FileName!='澄清说明']"))
                {
                    dtdfile.Add(new 文件项()
                    {
                        标题 = node.ReadNodeAttribute("FileName"),
                        路径 = Path.Combine(UnZipZBFolder, $"{node.ReadNodeAttribute("FileName")}.{node.ReadNodeAttribute("FileExtension")}"),
                        类型 = node.ReadNodeAttribute("FileName") switch
                        {
                            "招标文件正文" or "资格预审文件正文" => EFileSort.招标正文,
                            "招标工程量清单封面" or "招标工程量清单正文" => EFileSort.清单正文,
                            "澄清说明" => EFileSort.答疑正文,
                            "工程量清单文件" => EFileSort.清单附件,
                            _ => throw new G7Exception($"无法识别的招标文件附件类型[{node.ReadNodeAttribute("FileName")}]"),
                        },
                        Order_TimeStamp = lqTimestampDA,
                        Group_GUID = lqGroupDA,
                        一级菜单标题 = UnZipZBFolder
                    });
                }

                var FileName = "";
                foreach (XmlNode node in root.SelectNodes("DTDMainText/DBDFileOtherForm/DTDFileAttachment"))
                {
                    var strfile = node.ReadNodeAttribute("FileBase64");
                    if (string.IsNullOrEmpty(strfile))
                        continue;
                    var attachName = Path.GetFileName($"{Path.GetFileNameWithoutExtension(node.ReadNodeAttribute("FileName"))}.{node.ReadNodeAttribute("FileExtension")}");
                    FileName = Path.Combine(UnZipDir, attachName);
                    FenroNiaComn.Base64StrToFile(strfile, FileName);
                    dtdfile.Add(new 文件项()
                    {
                        标题 = Path.GetFileNameWithoutExtension(node.ReadNodeAttribute("FileName")),
                        路径 = Path.Combine(UnZipZBFolder, attachName),
                        类型 = EFileSort.招标附件,
                        Order_TimeStamp = lqTimestampDA,
                        Group_GUID = lqGroupDA,
                        一级菜单标题 = UnZipZBFolder
                    });
                }

                GApplication.Invoke(() =>
                {
                    // The list is cleared only when no clarification history exists. Otherwise the
                    // new entries are appended, so 招标文件集 keeps every earlier batch.
                    if (string.IsNullOrEmpty(DModel.Current.答疑文件标识))
                        DModel.Current.招标文件集.Clear();
                    DModel.Current.招标文件集.AddRange(dtdfile);
                });
            }
            #endregion



            // Header fields are overwritten from the clarification's DTDInfo, so values changed by
            // the clarification replace the old ones.
            DModel.Current.地区 = root.ReadNodeAttribute("AreaName");
            DModel.Current.项目编号 = root.ReadNodeAttribute("ProjectCode");
            DModel.Current.项目名称 = root.ReadNodeAttribute("ProjectName");
            DModel.Current.标段编号 = root.ReadNodeAttribute("BidSectionCode");
            DModel.Current.标段名称 = root.ReadNodeAttribute("BidSectionName");
            DModel.Current.招标人 = root.ReadNodeAttribute("TenderingUnit");
            DModel.Current.招标代理 = root.ReadNodeAttribute("BiddingAgency");
            DModel.Current.范本编号 = root.ReadNodeAttribute("DTDTemplateCode");
            DModel.Current.范本名称 = root.ReadNodeAttribute("DTDTemplateName");
            DModel.Current.开标时间 = root.ReadNodeAttribute("BidOpenTime");

            DModel.Current.评标办法编号 = BEMInfo != null ? BEMInfo.ReadXPathNodeAttribute("BEMInfo", "BEMCode") : root.ReadXPathNodeAttribute("DTDMainText/BEMInfo", "BEMCode");
            DModel.Current.评标办法名称 = BEMInfo != null ? BEMInfo.ReadXPathNodeAttribute("BEMInfo", "BEMName") : root.ReadXPathNodeAttribute("DTDMainText/BEMInfo", "BEMName");
            DModel.Current.是否技术标暗标 = BEMInfo.ReadXPathNodeAttribute("BEMInfo", "DarkBidMode") != "1";
            DModel.Current.WriteValue("技术标暗标模式", BEMInfo.ReadXPathNodeAttribute("BEMInfo", "DarkBidMode"));
            DModel.Current.是否双信封开标 = false;// 取消旧的双信封模式
            DModel.Current.WriteValue("标段唯一标识码", root.ReadNodeAttribute("BidSectionUnifiedCode"));
            DModel.Current.WriteValue("报价方式", FenroNiaComn.ConvertPriceSort(ZBFile.SelectSingleNode("ZBFile/QuoteWays")?.InnerText?.Trim()));
            DModel.Current.WriteValue("报价单位", FenroNiaComn.ConvertUnitSort(ZBFile.SelectSingleNode("ZBFile/QuoteUnit")?.InnerText?.Trim()));
            DModel.Current.WriteValue("标段合同估算价", root.ReadNodeAttribute("ContractReckonPrice"));
            DModel.Current.WriteValue("标段合同估算价单位", root.ReadNodeAttribute("ContractReckonPriceUnit"));

            #region 开标信息
            {
                // Same selection as ImportToDB. Items whose unit was already resolved on an
                // earlier import keep that unit.
                List<G8Item> KBInfos = new();
                foreach (var item in StructureModel<GModel>.Current.开标信息来源.Split(','))
                {
                    if (item == "本地配置")
                    {
                        var lndw = DModel.Current.ReadValue("报价单位");
                        var lnfs = DModel.Current.ReadValue("报价方式");
                        foreach (var item1 in StructureModel<GModel>.Current.开标信息)
                        {
                            if (item1.Unit == "FromQuoteUnit")
                            {
                                item1.Unit = lnfs == "人民币价格" ? DModel.Current.ReadValue("报价单位") : "元";
                                item1.Tags.Add(new("DW", lnfs == "人民币价格" ? DModel.Current.ReadValue("报价单位") : "元"));
                            }
                            KBInfos.Add(item1);
                            if (item1.Name == "投标报价")
                            {
                                if (lnfs == "人民币价格" && lndw == "元")
                                {
                                    continue;
                                }
                                KBInfos.Add(new()
                                {
                                    Name = "费率投标报价",
                                    Text = "投标报价",
                                    From = "BidOpening",
                                    Unit = lndw,
                                    Stage = 1,
                                });
                            }
                        }
                        if (KBInfos.Count > 0)
                        {
                            break;
                        }
                    }
                }
                GApplication.Invoke(() =>
                {
                    StructureModel<GModel>.Current.开标信息.Clear();
                    StructureModel<GModel>.Current.开标信息.AddRange(KBInfos);
                });
            }
            #endregion

            #region 编制文件
            {
                Dictionary<string, string> tmpdic = [];

                ObservableCollection<DocumentNode> dtdfile = new();
                var TBFileMxNodes = root.SelectNodes("DTDMainText/DBDFile/DBDFileFormat");
                var locker = new object();
                // Same parallel tree build as ImportToDB, without the debug template dump.
                if (Parallel.For(0, TBFileMxNodes.Count, new ParallelOptions() { MaxDegreeOfParallelism = 3 }, (int item) =>
                {
                    if (((XmlElement)TBFileMxNodes[item]).GetAttribute("NodeFileName")?.Trim() == "已标价工程量清单")
                        return;
                    var temptb = new DocumentNode(((XmlElement)TBFileMxNodes[item]).GetAttribute("NodeFileCode"), ((XmlElement)TBFileMxNodes[item]).GetAttribute("NodeFileName")?.Trim())
                    {
                        Tags = new()
                        {
                                new("TBidType",((XmlElement)TBFileMxNodes[item]).ReadAttribute("TBidType")),
                        new("IsCatalog",((XmlElement)TBFileMxNodes[item]).ReadAttribute("IsCatalog")),
                        new("NodeFileCode",((XmlElement)TBFileMxNodes[item]).ReadAttribute("NodeFileCode")),
                        new("NodeFileName",((XmlElement)TBFileMxNodes[item]).GetAttribute("NodeFileName")),
                        new("NodeFileType",((XmlElement)TBFileMxNodes[item]).ReadAttribute("NodeFileType"))
                            }
                    };

                    var TBidType = ((XmlElement)TBFileMxNodes[item]).ReadAttribute("TBidType");
                    var IsCatalog = ((XmlElement)TBFileMxNodes[item]).ReadAttribute("IsCatalog") == "1";
                    if (TBidType == "1")
                    {
                        if (((XmlElement)TBFileMxNodes[item]).ReadAttribute("IsNeedSignature") == "1" && DModel.Current.是否技术标暗标)
                            GMessageHelper.ShowWarningInfo("招标文件设置了技术标暗标需要签章，会导致工具无法签章，请联系招标代理。");

                        int cataloginc = 1;
                        var NodeFileBase64 = ((XmlElement)TBFileMxNodes[item]).GetAttribute("NodeFileBase64")?.Trim();
                        var ext = FenroNiaComn.GetFileExt(NodeFileBase64);
                        var tbids = BEMInfo != null ? BEMInfo.SelectNodes("BEMInfo/DetReview/TBid") : root.SelectNodes("DTDMainText/BEMInfo/CEMethod/DetReview/TBid");
                        foreach (XmlElement tbid in tbids)
                        {
                            var RFactor = tbid.ReadAttribute("RFactor");
                            var catagtmp = $"{temptb.Catalog}.{cataloginc++}";
                            var child = new DocumentNode(catagtmp, RFactor);
                            foreach (Tag tag in temptb.Tags)
                            {
                                child.Tags.Add(tag);
                            }
                            child.Tags.RemoveTag("NodeFileCode");
                            child.Tags.Add(new Tag("NodeFileCode", catagtmp));
                            child.FileSegment = new 技术标节点()
                            {
                                DocumentID = child.CalcDocumentID(),
                                MustImport = true,
                                Template = Path.Combine("示范文本", $"{child.CalcDocumentID()}{ext}"),
                                ZbTemplateMark = NodeFileBase64.MD5StringHash(),
                            };
                            child.OutFile = new G7Document()
                            {
                                DocumentID = child.CalcDocumentID(),
                                IsNeedSignature = ((XmlElement)TBFileMxNodes[item]).ReadAttribute("IsNeedSignature") == "1",
                                IsUnableSignature = DModel.Current.是否技术标暗标,
                            };
                            FenroNiaComn.Base64StrToFile(NodeFileBase64, child.FileSegment.TemplateFilePath());

                            lock (locker)
                            {
                                dtdfile.Add(child);
                            }
                        }

                        if (tbids.Count <= 0)
                        {
                            var RFactor = temptb.Title;
                            var catagtmp = $"{temptb.Catalog}.{cataloginc++}";
                            DocumentNode child = new(catagtmp, RFactor);
                            foreach (Tag tag in temptb.Tags)
                            {
                                child.Tags.Add(tag);
                            }
                            child.Tags.RemoveTag("NodeFileCode");
                            child.Tags.Add(new Tag("NodeFileCode", catagtmp));
                            child.FileSegment = new 技术标节点()
                            {

                                DocumentID = child.CalcDocumentID(),
                                MustImport = true,
                                Template = Path.Combine("示范文本", $"{child.CalcDocumentID()}{ext}"),
                                ZbTemplateMark = NodeFileBase64.MD5StringHash(),
                            };
                            child.OutFile = new G7Document()
                            {
                                DocumentID = child.CalcDocumentID(),
                                IsNeedSignature = ((XmlElement)TBFileMxNodes[item]).ReadAttribute("IsNeedSignature") == "1",
                                IsUnableSignature = DModel.Current.是否技术标暗标,
                            };
                            FenroNiaComn.Base64StrToFile(NodeFileBase64, child.FileSegment.TemplateFilePath());

                            lock (locker)
                            {
                                dtdfile.Add(child);
                            }
                        }

                        temptb.Tags.RemoveTag("IsCatalog");
                        temptb.Tags.Add(new Tag("IsCatalog", "1"));
                    }
                    if (TBidType == "2")
                    {
                        if (((XmlElement)TBFileMxNodes[item]).ReadAttribute("IsNeedSignature") == "1" && DModel.Current.是否技术标暗标)
                            GMessageHelper.ShowWarningInfo("招标文件设置了技术标暗标需要签章，会导致工具无法签章，请联系招标代理。");

                        int cataloginc = 1;
                        var NodeFileBase64 = ((XmlElement)TBFileMxNodes[item]).GetAttribute("NodeFileBase64")?.Trim();
                        var ext = FenroNiaComn.GetFileExt(NodeFileBase64);
                        var tbids = BEMInfo != null ? BEMInfo.SelectNodes("BEMInfo/DetReview/TBid2") : root.SelectNodes("DTDMainText/BEMInfo/CEMethod/DetReview/TBid2");
                        foreach (XmlElement tbid in tbids)
                        {
                            var RFactor = tbid.ReadAttribute("RFactor");
                            var catagtmp = $"{temptb.Catalog}.{cataloginc++}";
                            var child = new DocumentNode(catagtmp, RFactor);
                            foreach (Tag tag in temptb.Tags)
                            {
                                child.Tags.Add(tag);
                            }
                            child.Tags.RemoveTag("NodeFileCode");
                            child.Tags.Add(new Tag("NodeFileCode", catagtmp));
                            child.FileSegment = new 技术标节点()
                            {
                                DocumentID = child.CalcDocumentID(),
                                MustImport = true,
                                Template = Path.Combine("示范文本", $"{child.CalcDocumentID()}{ext}"),
                                ZbTemplateMark = NodeFileBase64.MD5StringHash(),
                            };
                            child.OutFile = new G7Document()
                            {
                                DocumentID = child.CalcDocumentID(),
                                IsNeedSignature = ((XmlElement)TBFileMxNodes[item]).ReadAttribute("IsNeedSignature") == "1",
                                IsUnableSignature = DModel.Current.是否技术标暗标,
                            };
                            FenroNiaComn.Base64StrToFile(NodeFileBase64, child.FileSegment.TemplateFilePath());

                            lock (locker)
                            {
                                dtdfile.Add(child);
                            }
                        }

                        if (tbids.Count <= 0)
                        {
                            var RFactor = temptb.Title;
                            var catagtmp = $"{temptb.Catalog}.{cataloginc++}";
                            DocumentNode child = new(catagtmp, RFactor);
                            foreach (Tag tag in temptb.Tags)
                            {
                                child.Tags.Add(tag);
                            }
                            child.Tags.RemoveTag("NodeFileCode");
                            child.Tags.Add(new Tag("NodeFileCode", catagtmp));
                            child.FileSegment = new 技术标节点()
                            {

                                DocumentID = child.CalcDocumentID(),
                                MustImport = true,
                                Template = Path.Combine("示范文本", $"{child.CalcDocumentID()}{ext}"),
                                ZbTemplateMark = NodeFileBase64.MD5StringHash(),
                            };
                            child.OutFile = new G7Document()
                            {
                                DocumentID = child.CalcDocumentID(),
                                IsNeedSignature = ((XmlElement)TBFileMxNodes[item]).ReadAttribute("IsNeedSignature") == "1",
                                IsUnableSignature = DModel.Current.是否技术标暗标,
                            };
                            FenroNiaComn.Base64StrToFile(NodeFileBase64, child.FileSegment.TemplateFilePath());

                            lock (locker)
                            {
                                dtdfile.Add(child);
                            }
                        }

                        temptb.Tags.RemoveTag("IsCatalog");
                        temptb.Tags.Add(new Tag("IsCatalog", "1"));
                    }


                    if (!IsCatalog && TBidType != "1" && TBidType != "2")
                    {
                        var NodeFileBase64 = ((XmlElement)TBFileMxNodes[item]).GetAttribute("NodeFileBase64")?.Trim();
                        var ext = FenroNiaComn.GetFileExt(NodeFileBase64);
                        var key = $"{DModel.Current.范本名称}_{temptb.CalcDocumentID()}";
                        if (StructureModel<GModel>.Current.章节类型识别方式 == "本地配置" && G7EnumDic.范本.ContainsKey(key))
                        {
                            temptb.FileSegment = new HTML节点()
                            {
                                DocumentID = temptb.CalcDocumentID(),
                                Template = Path.Combine("示范文本", G7EnumDic.范本[key]),
                                ZbTemplateMark = NodeFileBase64.MD5StringHash(),
                            };
                        }
                        if (StructureModel<GModel>.Current.章节类型识别方式 == "招标模板" && ext == ".html" && G7EnumDic.范本.ContainsKey(key))
                        {
                            temptb.FileSegment = new HTML节点()
                            {
                                DocumentID = temptb.CalcDocumentID(),
                                Template = Path.Combine("示范文本", G7EnumDic.范本[key]),
                                ZbTemplateMark = NodeFileBase64.MD5StringHash(),
                            };
                        }

                        key = $"{DModel.Current.范本名称}_{temptb.Title}";
                        if (StructureModel<GModel>.Current.章节类型识别方式 == "本地配置" && G7EnumDic.范本.ContainsKey(key))
                        {
                            temptb.FileSegment = new HTML节点()
                            {
                                DocumentID = temptb.CalcDocumentID(),
                                Template = Path.Combine("示范文本", G7EnumDic.范本[key]),
                                ZbTemplateMark = NodeFileBase64.MD5StringHash(),
                            };
                        }
                        if (StructureModel<GModel>.Current.章节类型识别方式 == "招标模板" && ext == ".html" && G7EnumDic.范本.ContainsKey(key))
                        {
                            temptb.FileSegment = new HTML节点()
                            {
                                DocumentID = temptb.CalcDocumentID(),
                                Template = Path.Combine("示范文本", G7EnumDic.范本[key]),
                                ZbTemplateMark = NodeFileBase64.MD5StringHash(),
                            };
                        };
                        if (temptb.FileSegment is null)
                        {
                            temptb.FileSegment = new PDF节点()
                            {
                                DocumentID = temptb.CalcDocumentID(),
                                MustImport = true,
                                Template = Path.Combine("示范文本", $"{temptb.CalcDocumentID()}{ext}"),
                                ZbTemplateMark = NodeFileBase64.MD5StringHash(),
                            };
                        }
                        if (temptb.FileSegment is not HTML节点)
                            FenroNiaComn.Base64StrToFile(NodeFileBase64, temptb.FileSegment.TemplateFilePath());
                    }
                    if (!IsCatalog && TBidType != "1" && TBidType != "2")
                    {
                        temptb.OutFile = new G7Document()
                        {
                            DocumentID = temptb.CalcDocumentID(),
                            IsNeedSignature = ((XmlElement)TBFileMxNodes[item]).ReadAttribute("IsNeedSignature") == "1",
                        };
                    }
                    lock (locker)
                    {
                        dtdfile.Add(temptb);
                    }
                }).IsCompleted)
                {
                    // Before replacing the tree, each new node with an output file has its subtree
                    // compared with the same subtree in the current 编制文件. Unchanged subtrees keep
                    // their output files; otherwise ClearAndDeleteOutFile runs when HasOutFile
                    // reports one.
                    GApplication.Invoke(() =>
                    {
                        //删除下载文件
                        foreach (var item1 in dtdfile.ToArray())
                        {
                            if (item1.OutFile is null)
                                continue;
                            if (StructureModel<GModel>.Current.编制文件.FindNodeTree(item1).SortByCatalog2().IsSameTreeWith(dtdfile.FindNodeTree(item1).SortByCatalog2()))
                                continue;
                            if (item1.OutFile is not null && item1.OutFile.HasOutFile)
                                item1.OutFile.ClearAndDeleteOutFile();
                        }

                        // The tree is replaced only after the cleanup loop, because the loop reads
                        // the old 编制文件 for comparison.
                        StructureModel<GModel>.Current.编制文件.Clear();
                        StructureModel<GModel>.Current.编制文件.AddRange(dtdfile.SortByCatalog2().MountChild());
                        foreach (var item in StructureModel<GModel>.Current.编制文件.Where(p => p.Tags.TagValue("IsCatalog") == "1"))
                        {
                            item.IsVisible = item.HasChild;
                        }

                        // Resets the 法人身份证明 choice on every clarification import, as ImportToDB
                        // does.
                        DModel.Current.WriteValue("法人身份证明或授权委托书", "法人身份证明");
                        if (StructureModel<GModel>.Current.编制文件.FindByTitle("授权委托书") is not null)
                            StructureModel<GModel>.Current.编制文件.FindByTitle("授权委托书").IsVisible = DModel.Current.ReadValue("法人身份证明或授权委托书") == "授权委托书";
                        if (StructureModel<GModel>.Current.编制文件.FindByTitle("法定代表人身份证明") is not null)
                            StructureModel<GModel>.Current.编制文件.FindByTitle("法定代表人身份证明").IsVisible = DModel.Current.ReadValue("法人身份证明或授权委托书") == "法人身份证明";
                    });
                };
            }
            #endregion

            #region 清单电子文件
            {
                // Same three-node bill structure as ImportToDB, but it reads the newest 清单附件
                // across all batches.
                ObservableCollection<DocumentNode> dtdfile = new();
                var TBFileMxNodes = root.SelectNodes("DTDMainText/DBDFile/DBDFileFormat");
                foreach (XmlElement item in TBFileMxNodes)
                {
                    if (item.GetAttribute("NodeFileName")?.Trim() != "已标价工程量清单")
                        continue;

                    // Orders by Order_TimeStamp descending, so the bill file from the latest batch
                    // wins. The timestamps are digit strings compared as strings, which orders
                    // them by time while they have the same number of digits.
                    string tbmd5 = DModel.Current.招标文件集.OrderByDescending(b => b.Order_TimeStamp).FirstOrDefault(p => p.类型 == EFileSort.清单附件).FilePath().MD5FileHash();
                    var tbext = Path.GetExtension(DModel.Current.招标文件集.OrderByDescending(b => b.Order_TimeStamp).FirstOrDefault(p => p.类型 == EFileSort.清单附件).FilePath()).ToLower().Replace(".lnzb", ".lntb").Replace(".lnnyzb", ".lnnytb");

                    //清单文件
                    var qd0 = new DocumentNode(item.GetAttribute("NodeFileCode"), item.GetAttribute("NodeFileName")?.Trim())
                    {
                        Tags = new()
                        {
                            new("TBidType",item.ReadAttribute("TBidType")),
                            new("IsCatalog","1"),
                            new("NodeFileCode",item.ReadAttribute("NodeFileCode")),
                            new("NodeFileName",item.GetAttribute("NodeFileName")),
                            new("NodeFileType",item.ReadAttribute("NodeFileType"))
                        }
                    };
                    dtdfile.Add(qd0);

                    //清单封面
                    dtdfile.Add(new($"{qd0.Catalog}.1", "工程量清单封面"));
                    dtdfile.Last().Tags.Add(new("TBidType", item.ReadAttribute("TBidType")));
                    dtdfile.Last().Tags.Add(new("IsCatalog", item.ReadAttribute("IsCatalog")));
                    dtdfile.Last().Tags.Add(new("NodeFileCode", dtdfile.Last().Catalog));
                    dtdfile.Last().Tags.Add(new("NodeFileName", dtdfile.Last().Title));
                    dtdfile.Last().Tags.Add(new("NodeFileType", item.ReadAttribute("NodeFileType")));

                    var qdfmPath = Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "投标清单", "封面.html");
                    if (File.Exists(qdfmPath))
                    {
                        dtdfile.Last().FileSegment = new 清单封面节点()
                        {
                            DocumentID = dtdfile.Last().CalcDocumentID(),
                            Template = Path.Combine("投标清单", "封面.html"),
                            ZbTemplateMark = tbmd5
                        };
                    }
                    else
                    {
                        if (ServiceManager.Region.专业标识.Contains("辽宁省.房建市政.辽宁省房屋建筑和市政工程施工招标文件示范文本"))
                        {
                            dtdfile.Last().FileSegment = new 自定义节点()
                            {
                                DocumentID = dtdfile.Last().CalcDocumentID(),
                                BindForm = "PM_章节文件清单封面_PDF",
                                MustImport = true,
                                ZbTemplateMark = tbmd5
                            };
                        }
                        else
                        {
                            dtdfile.Last().FileSegment = new PDF节点()
                            {
                                DocumentID = dtdfile.Last().CalcDocumentID(),
                                MustImport = true,
                                Edit = false,
                                ZbTemplateMark = tbmd5
                            };
                        }
                    }
                    dtdfile.Last().OutFile = new G7Document()
                    {
                        DocumentID = dtdfile.Last().CalcDocumentID(),
                        IsNeedSignature = item.ReadAttribute("IsNeedSignature") == "1",
                    };

                    //清单
                    dtdfile.Add(new($"{qd0.Catalog}.2", "工程量清单正文"));
                    dtdfile.Last().Tags.Add(new("TBidType", item.ReadAttribute("TBidType")));
                    dtdfile.Last().Tags.Add(new("IsCatalog", item.ReadAttribute("IsCatalog")));
                    dtdfile.Last().Tags.Add(new("NodeFileCode", dtdfile.Last().Catalog));
                    dtdfile.Last().Tags.Add(new("NodeFileName", dtdfile.Last().Title));
                    dtdfile.Last().Tags.Add(new("NodeFileType", item.ReadAttribute("NodeFileType")));

                    dtdfile.Last().FileSegment = new 清单节点()
                    {
                        DocumentID = dtdfile.Last().CalcDocumentID(),
                        MustImport = true,
                        Extensions = tbext,
                        ZbTemplateMark = tbmd5
                    };
                    dtdfile.Last().OutFile = new G7Document()
                    {
                        DocumentID = dtdfile.Last().CalcDocumentID(),
                        IsNeedSignature = item.ReadAttribute("IsNeedSignature") == "1",
                    };
                }

                GApplication.Invoke(() =>
                {
                    //删除下载文件
                    foreach (var item1 in dtdfile.ToArray())
                    {
                        // When the new template mark differs from the node at the same catalog in
                        // the current 编制清单, the bill attachment changed, and the user files of
                        // that segment type are deleted.
                        if (item1.FileSegment is not null && StructureModel<GModel>.Current.编制清单.Find(item1.Catalog)?.FileSegment is not null && item1.FileSegment.ZbTemplateMark != StructureModel<GModel>.Current.编制清单.Find(item1.Catalog).FileSegment.ZbTemplateMark)
                        {

                            // Cover segments are cleared directly, while other segments are
                            // matched to the same type choices made when the cover was built.
                            if (item1.FileSegment is 清单封面节点 f1)
                            {
                                f1.ClearAndDeleteUserFileUserSourceFile();

                            }
                            else
                            {
                                if (ServiceManager.Region.专业标识.Contains("辽宁省.房建市政.辽宁省房屋建筑和市政工程施工招标文件示范文本"))
                                {
                                    var f2 = item1.FileSegment as 自定义节点;
                                    if (f2 != null) f2.ClearAndDeleteUserFileUserSourceFile();
                                    else (item1.FileSegment as PDF节点)?.ClearAndDeleteUserFileUserSourceFile();
                                }
                                else
                                {
                                    var f3 = item1.FileSegment as PDF节点;
                                    f3?.ClearAndDeleteUserFileUserSourceFile();
                                }
                            }
                        }
                        // Output files follow the same subtree rule as 编制文件: they are deleted only
                        // when the node's subtree differs from the current one.
                        if (item1.OutFile is null)
                            continue;
                        if (StructureModel<GModel>.Current.编制清单.FindNodeTree(item1).SortByCatalog2().IsSameTreeWith(dtdfile.FindNodeTree(item1).SortByCatalog2()))
                            continue;
                        if (item1.OutFile.HasOutFile)
                            item1.OutFile.ClearAndDeleteOutFile();
                    }

                    // The old bill tree is replaced only after the cleanup loop has compared
                    // against it.
                    StructureModel<GModel>.Current.编制清单.Clear();
                    StructureModel<GModel>.Current.编制清单.AddRange(dtdfile.SortByCatalog2().MountChild());
                });
            }
            #endregion

            #region 签章文件
            {
                // Rebuilt from scratch from the updated 编制文件 and 编制清单, in the same way as in
                // ImportToDB.
                ObservableCollection<SignatureNode> sigs = [];
                foreach (var item in StructureModel<GModel>.Current.编制文件.ToArray())
                {
                    if (item.OutFile is null)
                        continue;
                    foreach (var item1 in StructureModel<GModel>.Current.编制文件.FindAllParents(item).Where(p => sigs.Find(p.Catalog) is null))
                    {
                        sigs.Add(new()
                        {
                            Catalog = item1.Catalog,
                            Title = item1.Title,
                        });
                    }
                    sigs.Add(new()
                    {
                        Catalog = item.Catalog,
                        Title = item.Title,
                        OutFile = item.OutFile
                    });
                }

                foreach (var item in StructureModel<GModel>.Current.编制清单.ToArray())
                {
                    if (item.OutFile is null)
                        continue;
                    foreach (var item1 in StructureModel<GModel>.Current.编制清单.FindAllParents(item).Where(p => sigs.Find(p.Catalog) is null))
                    {
                        sigs.Add(new()
                        {
                            Catalog = item1.Catalog,
                            Title = item1.Title,
                        });
                    }
                    sigs.Add(new()
                    {
                        Catalog = item.Catalog,
                        Title = item.Title,
                        OutFile = item.OutFile
                    });
                }

                GApplication.Invoke(() =>
                {
                    StructureModel<GModel>.Current.签章文件.Clear();
                    StructureModel<GModel>.Current.签章文件.AddRange(sigs.SortByCatalog2().MountChild());
                    if (StructureModel<GModel>.Current.签章文件.FindByTitle("授权委托书") is not null)
                        StructureModel<GModel>.Current.签章文件.FindByTitle("授权委托书").IsVisible = DModel.Current.ReadValue("法人身份证明或授权委托书") == "授权委托书";
                    if (StructureModel<GModel>.Current.签章文件.FindByTitle("法定代表人身份证明") is not null)
                        StructureModel<GModel>.Current.签章文件.FindByTitle("法定代表人身份证明").IsVisible = DModel.Current.ReadValue("法人身份证明或授权委托书") == "法人身份证明";
                });
            }
            #endregion
        }
    }
}
