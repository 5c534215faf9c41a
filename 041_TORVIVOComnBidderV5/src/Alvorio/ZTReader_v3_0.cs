/*
 * Imports a tender package XML whose root is ZBFile or DYFile. The package holds a base64 zip,
 * which is unpacked into a folder under the current solution's WorkDir. The code then reads
 * PBZB.xml, or PBZB_{code}.xml when there are several sections, and maps its XiangMuInfo tree into
 * DataModel<DModel>.Current and StructureModel<GModel>.Current. ImportToDB builds every collection
 * fresh when a bid is created. ImportAndUpdateDY accepts only a DYFile for the current section,
 * rejects identifiers already stored, appends to the file list and deletes outputs whose node
 * trees changed. Both methods fill the model in a fixed order: extension info, package files,
 * basic fields, opening info, material requirements, the compiled-file tree (built in parallel),
 * the bill tree and finally the signature tree derived from the last two.
 */
using TORVIVO.Framework;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml;
using System.Text;

namespace TORVIVO.ComnBidderV5.Alvorio
{
    /// <summary>
    /// 数字化开标系统 - 投标阅读器v3.0 适用省份：陕西省开标系统数据包2.x
    /// </summary>
    public class ZTReader_v3_0 : IComnReader
    {
        /// <summary>
        /// Recomputed on every read from WorkDir and UnZipZBFolder, so it always points at the
        /// folder named by the most recent import; read it only after an import method has set
        /// UnZipZBFolder, since Path.Combine throws on a null part.
        /// </summary>
        public string UnZipDir
        {
            get
            {
                // Absolute path of the unzip workspace; delete, create, unzip, template writes and
                // EnsureInUnZipDir all resolve against this value.
                return Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, UnZipZBFolder);
            }
        }

        /// <summary>
        /// Relative folder name under WorkDir: "招标书" for a create, "答疑文件(第N次导入)" for each update;
        /// it is also the prefix of the relative paths stored in 招标文件位置 and 文件项.路径, so those stay
        /// valid relative to WorkDir.
        /// </summary>
        public string UnZipZBFolder { get; private set; }

        /// <summary>
        /// 将招标文件导入数据库（电子标书创建）
        /// </summary>
        /// <param name="zbfile"></param>
        public void ImportToDB(string zbfile)
        {
            // Runs before anything below reads G7EnumDic.范本, which the template lookups in the
            // parallel block depend on.
            G7EnumDic.InitTemplates();
            // Must be set before the first use of UnZipDir, otherwise the delete/create/unzip
            // steps would target a different folder than the one used for stored paths.
            UnZipZBFolder = "招标书";
            XmlDocument doc = new XmlDocument();
            // Load throws when the file is missing or is not well-formed XML, before any model
            // state has been touched.
            doc.Load(zbfile);

            //保存招标加密公钥、文件标识、创建时间
            string content = doc.SelectSingleNode("ZBFile/ZBFileContent")?.InnerText
                ?? doc.SelectSingleNode("DYFile/DYFileContent")?.InnerText;
            // The ZBFile path is tried first, so a ZBFile root wins; a missing or empty content
            // element on both roots aborts before the workspace is touched.
            if (string.IsNullOrEmpty(content)) throw new Exception("文件信息损坏：FileContent为空！");

            // True when the root is not ZBFile, i.e. a DYFile is being used to create the bid;
            // this selects the first-level menu title QiYeTi and records 答疑时间.
            bool isFirstMode = doc.SelectSingleNode("ZBFile") == null;
            string guid = doc.SelectSingleNode("ZBFile/ZBGuid")?.InnerText
                ?? doc.SelectSingleNode("DYFile/DYGuid")?.InnerText;
            // Stored as 答疑文件标识 for either root; ImportAndUpdateDY later tests incoming DYGuid
            // values against this string to reject repeats and decide whether 招标文件集 is cleared.
            DataModel<DModel>.Current.答疑文件标识 = guid;
            // Only the DYFile root supplies CreateData here; for a ZBFile root 答疑时间 keeps its
            // earlier value.
            if (isFirstMode) DataModel<DModel>.Current.答疑时间 = doc.SelectSingleNode("DYFile/CreateData")?.InnerText;

            //创建工作区
            GFileHelper.DirectoryDelete(this.UnZipDir, EPathType.Normal);
            // Delete-then-create gives an empty workspace, so files left by an earlier import into
            // the same folder cannot mix with this package.
            GFileHelper.DirectoryCreate(this.UnZipDir, EPathType.Normal);

            //解压到工作区
            ZipHelper.UnZipFileBase64(content, this.UnZipDir, true);

            //是否多标段
            string[] bds = (doc.SelectSingleNode("ZBFile/BiaoDuanNo") ?? doc.SelectSingleNode("DYFile/BiaoDuanNo")).InnerText
                .Split('★').Where(p => !string.IsNullOrEmpty(p)).ToArray();
            // Both lists are split on ★ with empty pieces dropped, e.g. "A01★A02★" gives two
            // entries; names are paired to numbers by index, so the name list must have at least
            // as many entries as the number list. A missing BiaoDuanNo or BiaoDuanName on both
            // roots throws on .InnerText.
            string[] bdmcs = (doc.SelectSingleNode("ZBFile/BiaoDuanName") ?? doc.SelectSingleNode("DYFile/BiaoDuanName")).InnerText
                .Split('★').Where(p => !string.IsNullOrEmpty(p)).ToArray();
            // Default for a single-section package; replaced below only when more than one section
            // number is present.
            string pbzbPath = Path.Combine(this.UnZipDir, "PBZB.xml");
            // With two or more section numbers the user must pick one before the matching
            // per-section PBZB file can be chosen.
            if (bds.Length > 1)
            {
                // The section list is placed on the adapter's init.BiaoDuan before the dialog
                // opens, and the choice is read back afterwards from init.SelectedBiaoDuan.
                JsBusinessAdapter jsba = ServiceManager.g7JsAdapter.business as JsBusinessAdapter;
                for (int i = 0; i < bds.Length; i++)
                {
                    // id and code both carry the section number; the name comes from the same
                    // index in bdmcs.
                    jsba.init.BiaoDuan.Add(new BiaoDuanItem() { id = bds[i], code = bds[i], name = bdmcs[i] });
                }
                // A false dialog result aborts the create by throwing; the workspace has already
                // been unzipped at this point and is left in place.
                if (!GMessageHelper.ShowDialogWithBg(ServiceManager.CreateWindow(new WebBrowserDialogPageModel("business", LocalWeb.ResourcePath("Resource/selectPackage.html"), 800, 700, "请选择标段（包）创建文件：")))) { throw new Exception("新建失败，没有选择标段（包）！"); }
                // The per-section file is PBZB_{code}.xml, e.g. code A01 gives PBZB_A01.xml;
                // EnsureInUnZipDir throws if the code would make the name resolve outside the
                // workspace.
                pbzbPath = Path.Combine(this.UnZipDir, EnsureInUnZipDir(string.Format("PBZB_{0}.xml", jsba.init.SelectedBiaoDuan.code)));
            }
            // Both the single and the per-section path must exist inside the unzipped package,
            // otherwise the import stops here.
            if (!File.Exists(pbzbPath)) throw new Exception("招标文件缺失PBZB.xml！");
            XmlDocument pbzbDoc = new XmlDocument();
            // pbzbDoc is the source of every project field read below; the outer doc is used only
            // for envelope values such as key, guid and content.
            pbzbDoc.Load(pbzbPath);
            XmlNode XMXX = pbzbDoc.SelectSingleNode("XiangMuInfo");
            // XiangMuInfo must be the document element; every later XPath is relative to this
            // node.
            if (XMXX == null) throw new Exception("招标文件损坏,无法解析！");

            //拷贝招标文件
            GFileHelper.FileCopy(zbfile, Path.Combine(this.UnZipDir, Path.GetFileName(zbfile)), EPathType.Normal);
            // Stored relative to WorkDir (folder plus file name), not as an absolute path.
            DataModel<DModel>.Current.招标文件位置 = Path.Combine(this.UnZipZBFolder, Path.GetFileName(zbfile));
            // Local time in a sortable yyyy-MM-ddTHH:mm:ss form without a zone offset.
            DataModel<DModel>.Current.创建时间 = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
            // A new project identity is generated on every create; ImportAndUpdateDY does not
            // touch it.
            DataModel<DModel>.Current.工程标识 = Guid.NewGuid().ToString();

            //记录加密锁公钥及标识
            DataModel<DModel>.Current.招标加密公钥 = (doc.SelectSingleNode("ZBFile/ZBREncryptPublicKey") ?? doc.SelectSingleNode("DYFile/ZBREncryptPublicKey"))?.InnerText;
            // Same ZBGuid/DYGuid value as 答疑文件标识, stored under a second field.
            DataModel<DModel>.Current.招标文件标识 = doc.SelectSingleNode("ZBFile/ZBGuid")?.InnerText
                ?? doc.SelectSingleNode("DYFile/DYGuid")?.InnerText;
            // GetAttribute returns an empty string when CAType is absent, so the CA type field is
            // then written as empty rather than skipped; it is skipped only when the key element
            // itself is missing.
            XmlElement zbrepuk = (XmlElement)(doc.SelectSingleNode("ZBFile/ZBREncryptPublicKey") ?? doc.SelectSingleNode("DYFile/ZBREncryptPublicKey"));
            if (zbrepuk != null) DataModel<DModel>.Current.WriteValue("招标加密公钥CA锁类型", zbrepuk.GetAttribute("CAType"));

            #region 招标扩展信息
            // Seven fixed names are appended directly to 招标信息, not through GApplication.Invoke and
            // without clearing it; only 评标办法名称 may be taken out again further down.
            StructureModel<GModel>.Current.招标信息.Add(new G8Item("项目名称"));
            StructureModel<GModel>.Current.招标信息.Add(new G8Item("标段编号"));
            StructureModel<GModel>.Current.招标信息.Add(new G8Item("标段名称"));
            StructureModel<GModel>.Current.招标信息.Add(new G8Item("招标人"));
            StructureModel<GModel>.Current.招标信息.Add(new G8Item("招标代理"));
            StructureModel<GModel>.Current.招标信息.Add(new G8Item("范本名称"));
            StructureModel<GModel>.Current.招标信息.Add(new G8Item("评标办法名称"));

            //加入项目的其它信息
            List<G8Item> items = new List<G8Item>();
            //扩展信息(评标办法及评标办法)
            foreach (XmlElement one in XMXX.SelectNodes("BiaoShu/ZBInfo/ZBInfoMx"))
            {
                // Each ZBInfoMx becomes one item named by BookMarkName with MarkValue as text; the
                // tags keep the raw Xh, BookMarkName and MarkValue so they can be written back
                // unchanged.
                G8Item item = new G8Item();
                item.Name = one.ReadAttribute("BookMarkName");
                item.Text = one.ReadAttribute("MarkValue");
                item.From = "ZBInfo";
                item.Tags.Add(new Tag("Xh", one.ReadAttribute("Xh")));
                item.Tags.Add(new Tag("BookMarkName", one.ReadAttribute("BookMarkName")));
                item.Tags.Add(new Tag("MarkValue", one.ReadAttribute("MarkValue")));
                items.Add(item);
            }
            // The list is built off the UI dispatcher and swapped in through GApplication.Invoke
            // with Clear then AddRange, so earlier extension entries do not survive.
            GApplication.Invoke(() =>
            {
                StructureModel<GModel>.Current.招标扩展信息.Clear();
                StructureModel<GModel>.Current.招标扩展信息.AddRange(items);
            });
            #endregion

            #region 招标文件、设计图纸
            {
                // Collects 文件项 entries for 招标文件集; nested drawing items hang under their parent's
                // 文件项子项集合 rather than sitting in this list.
                List<文件项> list = new List<文件项>();

                // Menu title used in place of "招标文件" when the bid is created from a DYFile.
                const string QiYeTi = "答疑文件";
                // Milliseconds since the Unix epoch in UTC, e.g. 2.5 s after it gives "2500";
                // shared by every item of this import so ImportAndUpdateDY can pick the newest
                // 清单附件 by it.
                string Order_TimeStamp = Convert.ToInt64((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalMilliseconds).ToString();
                // One group id per import, shared by all items built in this block.
                string Group_GUID = GuidHelper.GetGuidN();

                //招标正文
                XmlNode ZBFileTender = XMXX.SelectSingleNode("BiaoShu/ZBFileTender");
                // A missing BiaoShu/ZBFileTender throws here. TenderLx 8 entries are listed first
                // and always typed 答疑正文.
                foreach (XmlNode one in ZBFileTender.SelectNodes("ZBFile[@TenderLx='8']"))
                {
                    文件项 fileItem = new 文件项
                    {
                        标题 = one.ReadNodeAttribute("FileName"),
                        路径 = Path.Combine(UnZipZBFolder, EnsureInUnZipDir(one.ReadNodeAttribute("TenderName"))),
                        类型 = EFileSort.答疑正文,
                        Order_TimeStamp = Order_TimeStamp,
                        Group_GUID = Group_GUID,
                        一级菜单标题 = isFirstMode ? QiYeTi : "招标文件"
                    };
                    // 路径 is the workspace folder plus TenderName after the containment check, so a
                    // TenderName with ".." that escapes the folder aborts the import.
                    list.Add(fileItem);
                }
                // In XPath 1.0 a != test on a missing attribute is false, so a ZBFile without
                // TenderLx matches neither this loop nor the one above and is silently skipped.
                foreach (XmlNode one in ZBFileTender.SelectNodes("ZBFile[@TenderLx!='8']"))
                {
                    // Type mapping: 1 → 招标正文, 2 → 清单正文, 9 → 招标附件, 99 → 清单附件; any other value
                    // throws G7Exception from inside the initializer and aborts the whole import.
                    文件项 fileItem = new 文件项
                    {
                        标题 = one.ReadNodeAttribute("FileName"),
                        路径 = Path.Combine(UnZipZBFolder, EnsureInUnZipDir(one.ReadNodeAttribute("TenderName"))),
                        类型 = one.ReadNodeAttribute("TenderLx") == "1" ? EFileSort.招标正文 : one.ReadNodeAttribute("TenderLx") == "2" ? EFileSort.清单正文 : one.ReadNodeAttribute("TenderLx") == "8" ? EFileSort.答疑正文 : one.ReadNodeAttribute("TenderLx") == "9" ? EFileSort.招标附件 : one.ReadNodeAttribute("TenderLx") == "99" ? EFileSort.清单附件 : throw new G7Exception($"无法识别的招标文件附件类型[{one.ReadNodeAttribute("TenderLx")}]"),
                        Order_TimeStamp = Order_TimeStamp,
                        Group_GUID = Group_GUID,
                        一级菜单标题 = isFirstMode ? QiYeTi : "招标文件"
                    };
                    list.Add(fileItem);
                }
                // The bill is taken from the XML when JingJiBiao exists, has non-empty content and
                // has a Dxgcxx child; otherwise any TenderLx 99 attachments stay as the 清单附件
                // entries.
                if (XMXX.SelectSingleNode("JingJiBiao") != null && !string.IsNullOrEmpty(XMXX.SelectSingleNode("JingJiBiao").InnerXml) && XMXX.SelectSingleNode("JingJiBiao/Dxgcxx") != null)
                {
                    // Any 清单附件 entries from the package are dropped so exactly one bill file, the
                    // extracted one, remains in the list.
                    list.RemoveAll(p => p.类型 == EFileSort.清单附件);
                    // File name is 工程量清单 plus the region's 招标清单文件 extension.
                    string name = $"工程量清单{ServiceManager.Region.扩展名.招标清单文件}";
                    文件项 fileItem = new 文件项
                    {
                        标题 = "工程量清单",
                        路径 = Path.Combine(UnZipZBFolder, name),
                        类型 = EFileSort.清单附件,
                        Order_TimeStamp = Order_TimeStamp,
                        Group_GUID = Group_GUID,
                        一级菜单标题 = isFirstMode ? QiYeTi : "招标文件"
                    };
                    list.Add(fileItem);
                    XmlDocument xmlDoc1 = new XmlDocument();
                    // The JingJiBiao subtree is reparsed on its own with a UTF-8 declaration so it
                    // can be saved as a standalone document.
                    xmlDoc1.LoadXml("<?xml version=\"1.0\" encoding=\"UTF-8\"?>" + XMXX.SelectSingleNode("JingJiBiao").OuterXml);
                    // KBInfo is removed only from this saved copy; XMXX still contains it, and the
                    // 开标信息 block below reads it from there.
                    if (xmlDoc1.SelectSingleNode("JingJiBiao/KBInfo") != null) xmlDoc1.SelectSingleNode("JingJiBiao").RemoveChild(xmlDoc1.SelectSingleNode("JingJiBiao/KBInfo")); //去开标信息
                    // Saved at WorkDir plus 路径, which places it inside the workspace under the
                    // same relative path stored on the item.
                    xmlDoc1.Save(Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, fileItem.路径));
                    // Appends one 招标清单版本 item carrying JingJiBiao's Version attribute, with Xh tag
                    // "3" and the same BookMarkName/MarkValue tag layout as the ZBInfo items.
                    GApplication.Invoke(() =>
                    {
                        G8Item item = new G8Item();
                        item.Name = "招标清单版本";
                        item.Text = XMXX.SelectSingleNode("JingJiBiao").ReadAttribute("Version");
                        item.Tags.Add(new Tag("Xh", "3"));
                        item.Tags.Add(new Tag("BookMarkName", item.Name));
                        item.Tags.Add(new Tag("MarkValue", item.Text));
                        StructureModel<GModel>.Current.招标扩展信息.Add(item);
                    });
                }

                //设计图纸
                XmlNode ZBFileCAD = XMXX.SelectSingleNode("BiaoShu/ZBFileCAD");
                // Drawings are listed only when at least one CADMuLu exists; a "设计图纸" root item is
                // added first, and each directory is attached to it as a child.
                if (ZBFileCAD != null && ZBFileCAD.SelectNodes("CADMuLu").Count > 0)
                {
                    list.Add(new 文件项
                    {
                        标题 = "设计图纸",
                        类型 = EFileSort.设计图纸,
                        Order_TimeStamp = Order_TimeStamp,
                        Group_GUID = Group_GUID,
                        一级菜单标题 = isFirstMode ? QiYeTi : "招标文件"
                    });
                    foreach (XmlNode one in ZBFileCAD.SelectNodes("CADMuLu"))
                    {
                        文件项 fileItem = new 文件项
                        {
                            标题 = one.ReadNodeAttribute("MuLuName"),
                            类型 = EFileSort.设计图纸,
                            Order_TimeStamp = Order_TimeStamp,
                            Group_GUID = Group_GUID,
                            一级菜单标题 = isFirstMode ? QiYeTi : "招标文件"
                        };
                        // list.Last() is the "设计图纸" root, because nothing else is added to list
                        // inside this loop.
                        list.Last().文件项子项集合.Add(fileItem);
                        foreach (XmlNode subone in one.SelectNodes("CADFile"))
                        {
                            // File entries sit two levels down (root → directory → file); their 路径
                            // is the raw CADFileName, without the workspace prefix or containment
                            // check used for TenderName.
                            文件项 subfileItem = new 文件项
                            {
                                标题 = subone.ReadNodeAttribute("CADTenderName"),
                                路径 = subone.ReadNodeAttribute("CADFileName"),
                                类型 = EFileSort.设计图纸,
                                Order_TimeStamp = Order_TimeStamp,
                                Group_GUID = Group_GUID,
                                一级菜单标题 = isFirstMode ? QiYeTi : "招标文件"
                            };
                            fileItem.文件项子项集合.Add(subfileItem);
                        }
                    }
                }

                // 招标文件集 is replaced wholesale on create; the update path instead clears it only
                // when no 答疑文件标识 is stored.
                GApplication.Invoke(() =>
                {
                    DataModel<DModel>.Current.招标文件集.Clear();
                    DataModel<DModel>.Current.招标文件集.AddRange(list);
                });
            }
            #endregion

            #region 基本信息
            // 项目编号 and 标段编号 are both filled from BiaoDuanBM; ImportAndUpdateDY later compares the
            // incoming BiaoDuanBM against 标段编号.
            DataModel<DModel>.Current.地区 = XMXX.ReadNodeAttribute("AreaName");
            DataModel<DModel>.Current.项目编号 = XMXX.ReadNodeAttribute("BiaoDuanBM");
            DataModel<DModel>.Current.项目名称 = XMXX.ReadNodeAttribute("XiangMuMC");
            DataModel<DModel>.Current.标段编号 = XMXX.ReadNodeAttribute("BiaoDuanBM");
            DataModel<DModel>.Current.标段名称 = XMXX.ReadNodeAttribute("BiaoDuanMC");
            DataModel<DModel>.Current.招标人 = XMXX.ReadNodeAttribute("JianSheDW");
            DataModel<DModel>.Current.招标代理 = XMXX.ReadNodeAttribute("ZhaoBiaoDL");
            DataModel<DModel>.Current.范本编号 = XMXX.ReadNodeAttribute("UseZBTempCode");
            DataModel<DModel>.Current.范本名称 = XMXX.ReadNodeAttribute("UseZBTempName");
            // Method code, name and the two flags come from one PBBFSet element.
            DataModel<DModel>.Current.评标办法编号 = XMXX.ReadXPathNodeAttribute("BiaoShu/PFMethod/PBBFSet", "PBBFCode");
            DataModel<DModel>.Current.评标办法名称 = XMXX.ReadXPathNodeAttribute("BiaoShu/PFMethod/PBBFSet", "PBBFName");
            // Each flag is true only for the exact value "1"; any other value or a missing
            // attribute gives false.
            DataModel<DModel>.Current.是否技术标暗标 = XMXX.ReadXPathNodeAttribute("BiaoShu/PFMethod/PBBFSet", "TechAB") == "1";
            DataModel<DModel>.Current.是否双信封开标 = XMXX.ReadXPathNodeAttribute("BiaoShu/PFMethod/PBBFSet", "bIsNeedShuangXinFeng") == "1";
            // Null when no ZBInfoMx has BookMarkName 开标时间完整.
            DataModel<DModel>.Current.开标时间 = XMXX.SelectSingleNode("BiaoShu/ZBInfo/ZBInfoMx[@BookMarkName='开标时间完整']")?.ReadNodeAttribute("MarkValue");
            // Falls back to the PBBFCnName bookmark when PBBFSet gives no name.
            if (string.IsNullOrEmpty(DataModel<DModel>.Current.评标办法名称))
                DataModel<DModel>.Current.评标办法名称 = XMXX.SelectSingleNode("BiaoShu/ZBInfo/ZBInfoMx[@BookMarkName='PBBFCnName']")?.ReadNodeAttribute("MarkValue");
            // With no name from either source, the fixed 评标办法名称 entry added above is removed from
            // 招标信息.
            if (string.IsNullOrEmpty(DataModel<DModel>.Current.评标办法名称))
                StructureModel<GModel>.Current.招标信息.Remove(p => p.Name == "评标办法名称");
            #endregion

            #region 开标信息
            // 开标信息来源 is a comma list in priority order; the first source that yields at least one
            // item wins because of the break. Pieces are not trimmed, so " 招标文件" would match
            // neither branch.
            items = new List<G8Item>();
            foreach (string from in StructureModel<GModel>.Current.开标信息来源.Split(','))
            {
                if (from == "本地配置")
                {
                    // Copies references to the current 开标信息 items into the new list before that
                    // collection is cleared below, so local configuration survives the
                    // replacement.
                    foreach (G8Item item in StructureModel<GModel>.Current.开标信息)
                    {
                        items.Add(item);
                    }
                    if (items.Count > 0) { break; }
                }
                if (from == "招标文件")
                {
                    // Each KBInfoMX becomes one item; its Name comes from ConvertOpeningSort over
                    // AttributeBeiZhu and MC, and every item gets the configured 开标信息阶段值 as its
                    // stage.
                    foreach (XmlElement one in XMXX.SelectNodes("JingJiBiao/KBInfo/KBInfoMX")) //一般情况下只有一个
                    {
                        G8Item item = new G8Item();
                        item.Name = EpointComn.ConvertOpeningSort(one.ReadAttribute("AttributeBeiZhu"), one.ReadAttribute("MC"));//使用"备注"属性替代
                        item.Text = one.ReadAttribute("MC");
                        item.From = "BidOpening";
                        item.Unit = one.ReadAttribute("DW");
                        item.Tags.Add(new Tag("ID", one.ReadAttribute("ID")));
                        item.Tags.Add(new Tag("MC", one.ReadAttribute("MC")));
                        item.Tags.Add(new Tag("AttributeBeiZhu", one.ReadAttribute("AttributeBeiZhu")));
                        item.Tags.Add(new Tag("DW", one.ReadAttribute("DW")));
                        item.Tags.Add(new Tag("Type", one.ReadAttribute("Type")));
                        item.Stage = StructureModel<GModel>.Current.开标信息阶段值;
                        items.Add(item);
                    }
                    if (items.Count > 0) { break; }
                }
            }
            // Either the carried-over local items or the XML items replace 开标信息; if no source
            // produced any, the collection ends up empty.
            GApplication.Invoke(() =>
            {
                StructureModel<GModel>.Current.开标信息.Clear();
                StructureModel<GModel>.Current.开标信息.AddRange(items);
            });

            #endregion

            #region 资料要求
            // Each NetFileBT group's ZLLX becomes the name prefix, e.g. group 商务 with sub-type 01
            // gives item name "商务.01".
            items = new List<G8Item>();
            // Accumulates ZLMC names per group, each followed by a comma, e.g. A then B gives
            // "A,B,"; TryGetValue supplies "" for the first name of a group.
            Dictionary<string, string> tmpdic = new Dictionary<string, string>();
            foreach (XmlElement one in XMXX.SelectNodes("BiaoShu/NetFile/NetFileBT")) //一般情况下只有一个
            {
                string biaoti = one.ReadAttribute("ZLLX");
                foreach (XmlElement subone in one.SelectNodes("NetFileMX"))
                {
                    G8Item item = new G8Item();
                    item.Name = $"{biaoti}.{subone.ReadAttribute("ZLLX")}";
                    item.Text = subone.ReadAttribute("ZLMC");
                    item.Tags.Add(new Tag("PZLLX", biaoti));
                    item.Tags.Add(new Tag("ZLLX", subone.ReadAttribute("ZLLX")));
                    item.Tags.Add(new Tag("ZLMC", subone.ReadAttribute("ZLMC")));
                    items.Add(item);

                    //用于高斯
                    tmpdic.AddOrUpdate(biaoti, tmpdic.TryGetValue(biaoti, "") + $"{subone.ReadAttribute("ZLMC")},");
                }
            }
            // Requirements are replaced on the dispatcher, and each group is written as
            // 资料要求_{group} with the trailing comma trimmed, e.g. "A,B".
            GApplication.Invoke(() =>
            {
                //不同源之间资料
                DataModel<DModel>.Current.资料要求列表.Clear();
                DataModel<DModel>.Current.资料要求列表.AddRange(items);
                foreach (var one in tmpdic)
                {
                    DataModel<DModel>.Current.WriteValue($"资料要求_{one.Key}", one.Value.TrimEnd(','));
                }
            });
            #endregion

            #region 编制文件、编制清单、签章文件
            // Review entries for the technical part: each dictionary holds Xh, PSYS, PFDMapUrl and
            // TBFileLx recording which XML element it came from.
            List<Dictionary<string, string>> listTechs = new List<Dictionary<string, string>>();
            foreach (XmlElement one in XMXX.SelectNodes("BiaoShu/PFMethod/XXPS/TechPS/TechCS"))
            {
                // TechCS supplies its title through attribute Psys, whereas CBPSMX below uses
                // PSYS; XML attribute names are case-sensitive.
                listTechs.Add(new Dictionary<string, string>()
                {
                    { "Xh",one.GetAttribute("Xh") },
                    { "PSYS",one.GetAttribute("Psys") },
                    { "PFDMapUrl",one.GetAttribute("PFDMapUrl") },
                     {"TBFileLx","TechCS" }
                });
            }
            // CBPS entries with PSType 7 are used when there are no TechCS entries, or added after
            // them when 技术标多阶段评审 is set.
            if (listTechs.Count <= 0 || StructureModel<GModel>.Current.技术标多阶段评审)
            {
                foreach (XmlElement one in XMXX.SelectNodes("BiaoShu/PFMethod/CBPS[@PSType=7]/CBPSMX"))
                {
                    listTechs.Add(new Dictionary<string, string>()
                    {
                        { "Xh",one.GetAttribute("Xh") },
                        { "PSYS",one.GetAttribute("PSYS") },
                        { "PFDMapUrl",one.GetAttribute("PFDMapUrl") },
                         {"TBFileLx","CBPSMX" }
                    });
                }
            }
            // Removes every entry that has children, e.g. Xh "2" goes when "2.1" exists, while
            // "21" does not count as a child of "2" because a dot is required. Iterating a
            // snapshot keeps the removals from disturbing the loop.
            Dictionary<string, string>[] oldLs = listTechs.ToArray();
            for (int x = 0; x < oldLs.Length; x++)
            {
                Dictionary<string, string> one = oldLs[x];
                if (listTechs.Contains(p => p["Xh"].StartsWith($"{one["Xh"]}.")))
                {
                    listTechs.Remove(one);
                }
            }

            {
                // Debug-only map from 范本名称_title to exported template file name, written to
                // 范本.json after the tree is built.
                Dictionary<string, string> templateDic = new Dictionary<string, string>();
                // Filled concurrently by the workers below; every Add is done under locker,
                // because ObservableCollection is not thread-safe.
                ObservableCollection<DocumentNode> list = new ObservableCollection<DocumentNode>();

                #region 招标文件
                var TBFileMxNodes = XMXX.SelectNodes("BiaoShu/TBFileTender/TBFileMx");
                object locker = new object();
                // At most three TBFileMx entries are processed at once, so list order is
                // nondeterministic; SortByCatalog restores catalog order before the tree is
                // mounted.
                Parallel.For(0, TBFileMxNodes.Count, new ParallelOptions()
                {
                    MaxDegreeOfParallelism = 3//效果测试值
                }, item =>
                {
                    XmlElement one = TBFileMxNodes[item] as XmlElement;
                    string displayType = one.GetAttribute("DisplayType").Trim();
                    // DisplayType 3 and 12 entries are left to the bill block, which builds their
                    // four-node structure.
                    if (displayType == "3" || displayType == "12") return;

                    //读取title及扩展信息
                    DocumentNode node = new DocumentNode(one.GetAttribute("FileCatalog"), one.GetAttribute("FileName")?.Trim());
                    node.Tags.Add(new Tag("FileLx", one.ReadAttribute("FileLx").Trim()));
                    node.Tags.Add(new Tag("DisplayType", one.GetAttribute("DisplayType").Trim()));

                    //调试模式下导出招标模板
                    if (ServiceManager.IsDebug)
                    {
                        string templateBase64 = one.GetAttribute("FileBase64")?.Trim();
                        if (!string.IsNullOrEmpty(templateBase64)) templateBase64.Base64StrToFile(Path.Combine(this.UnZipDir, "TMP_ZB_TEMPLATE", $"{DataModel<DModel>.Current.范本名称}_{node.CalcDocumentID()}{templateBase64.GetFileExt()}"));
                        if (!string.IsNullOrEmpty(templateBase64) && templateBase64.GetFileExt().ToLower().Contains("htm"))
                        {
                            string templateKey = $"{DataModel<DModel>.Current.范本名称}_{node.Title}";
                            string templateValue = $"{DataModel<DModel>.Current.范本名称}_{node.CalcDocumentID()}{templateBase64.GetFileExt()}";
                            lock (locker)
                            {
                                templateDic.Add(templateKey, templateValue);
                                if (ServiceManager.IsInDevelop) G7EnumDic.范本.AddOrUpdate(templateKey, templateValue);
                            }
                        }
                    }

                    //技术标→不同评审分组同步在本地
                    if (displayType == "1" && StructureModel<GModel>.Current.技术标类型 == "招标条款")
                    {
                        // Only warns; the import continues with IsUnableSignature set on the
                        // outputs below.
                        if (one.ReadAttribute("IsNeedQianZhang") == "1" && DataModel<DModel>.Current.是否技术标暗标) GMessageHelper.ShowWarningInfo("招标文件设置了技术标暗标需要签章，会导致工具无法签章，请联系招标代理。");
                        //在本地文件库中追加默认"技术标"
                        if (listTechs.Count <= 0) listTechs.Add(new Dictionary<string, string>() { { "Xh", "1" }, { "PSYS", node.Title } });

                        string base64str = one.GetAttribute("FileBase64")?.Trim();
                        for (int i = 0; i < listTechs.Count; i++)
                        {
                            string title = listTechs[i]["PSYS"];
                            string catalog = $"{node.Catalog}.{i + 1}";
                            DocumentNode one_node = new DocumentNode(catalog, title);
                            // Tags are copied into new Tag objects, so each child owns its tag
                            // list, unlike the 其它材料 subnodes below, which share the parent's list.
                            foreach (Tag item1 in node.Tags)
                            {
                                one_node.Tags.Add(new Tag(item1.Key, item1.Value));
                            }

                            // No Template path is set here, so no template file is written for
                            // these children; ZbTemplateMark comes from MD5StringHash over the
                            // package's base64 text for the parent entry.
                            one_node.FileSegment = new 技术标节点
                            {
                                DocumentID = one_node.CalcDocumentID(),
                                MustImport = true,
                                ZbTemplateMark = base64str.MD5StringHash()
                            };

                            // The children carry the output and signature flags; the displayType 1
                            // parent itself gets no OutFile because 1 is excluded in the signature
                            // block below.
                            one_node.OutFile = new G7Document()
                            {
                                DocumentID = one_node.CalcDocumentID(),
                                IsNeedSignature = one.ReadAttribute("IsNeedQianZhang") == "1",
                                IsUnableSignature = DataModel<DModel>.Current.是否技术标暗标 //技术标暗标也需要签章
                            };
                            // The default entry has no TBFileLx, so only entries read from TechCS
                            // or CBPSMX get a 文件来源类型 tag.
                            if (listTechs[i].ContainsKey("TBFileLx")) one_node.Tags.Add(new Tag("文件来源类型", listTechs[i]["TBFileLx"]));

                            lock (locker)
                            {
                                list.Add(one_node);
                            }
                        }
                    }
                    else if (displayType == "1")
                    {
                        if (one.ReadAttribute("IsNeedQianZhang") == "1" && DataModel<DModel>.Current.是否技术标暗标) GMessageHelper.ShowWarningInfo("招标文件设置了技术标暗标需要签章，会导致工具无法签章，请联系招标代理。");

                        string base64str = one.GetAttribute("FileBase64")?.Trim();
                        string ext = base64str.GetFileExt();
                        node.FileSegment = new 技术标节点
                        {
                            DocumentID = node.CalcDocumentID(),
                            MustImport = true,
                            Template = Path.Combine("示范文本", $"{node.CalcDocumentID()}{ext}"),
                            ZbTemplateMark = base64str.MD5StringHash()
                        };
                        node.OutFile = new G7Document()
                        {
                            DocumentID = node.CalcDocumentID(),
                            IsNeedSignature = one.ReadAttribute("IsNeedQianZhang") == "1",
                            IsUnableSignature = DataModel<DModel>.Current.是否技术标暗标
                        };
                        // Writes the decoded template to the segment's TemplateFilePath so the bid
                        // can be drafted from it.
                        base64str.Base64StrToFile(node.FileSegment.TemplateFilePath());
                    }

                    //其它材料 新建其它材料目录，新增子节点
                    if (displayType == "10")
                    {
                        int count = 1;
                        foreach (XmlElement subone in one.SelectNodes("TBFileOther"))
                        {
                            string subcatalog = $"{node.Catalog}.{count++}";
                            string subtitle = subone.GetAttribute("FileName")?.Trim();
                            string subbase64str = subone.GetAttribute("OtherFileBase64")?.Trim();

                            // Tags = node.Tags assigns the same list object, so all subnodes and
                            // the parent share one tag collection.
                            DocumentNode subnode = new DocumentNode(subcatalog, subtitle)
                            {
                                Tags = node.Tags
                            };
                            subnode.FileSegment = new 其他材料节点
                            {
                                DocumentID = subnode.CalcDocumentID(),
                                MustImport = true,
                                Template = Path.Combine("示范文本", $"{subnode.CalcDocumentID()}{subbase64str.GetFileExt()}"),
                                ZbTemplateMark = subbase64str.MD5StringHash()
                            };
                            // Each subnode's own OtherFileBase64 is written as its template under
                            // 示范文本.
                            subbase64str.Base64StrToFile(subnode.FileSegment.TemplateFilePath());

                            //调试模式下导出招标模板
                            if (ServiceManager.IsDebug)
                            {
                                if (!string.IsNullOrEmpty(subbase64str)) subbase64str.Base64StrToFile(Path.Combine(this.UnZipDir, "TMP_ZB_TEMPLATE", $"{DataModel<DModel>.Current.范本名称}_{subnode.CalcDocumentID()}{subbase64str.GetFileExt()}"));
                                if (!string.IsNullOrEmpty(subbase64str) && subbase64str.GetFileExt().ToLower().Contains("htm"))
                                {
                                    string templateKey = $"{DataModel<DModel>.Current.范本名称}_{subnode.Title}";
                                    string templateValue = $"{DataModel<DModel>.Current.范本名称}_{subnode.CalcDocumentID()}{subbase64str.GetFileExt()}";
                                    lock (locker)
                                    {
                                        templateDic.Add(templateKey, templateValue);
                                        if (ServiceManager.IsInDevelop) G7EnumDic.范本.AddOrUpdate(templateKey, templateValue);
                                    }
                                }
                            }

                            lock (locker)
                            {
                                list.Add(subnode);
                            }
                        }
                    }

                    //本地文件模板
                    if (displayType != "-1" && displayType != "23" && displayType != "1" && displayType != "10")
                    {
                        string base64str = one.GetAttribute("FileBase64")?.Trim();
                        string ext = base64str.GetFileExt();
                        string templateId = $"{DataModel<DModel>.Current.范本名称}_{node.CalcDocumentID()}";
                        // With 本地配置 any extension may use a local HTML template; with 招标模板 the
                        // package template must itself be .html.
                        if (StructureModel<GModel>.Current.章节类型识别方式 == "本地配置" && G7EnumDic.范本.ContainsKey(templateId))
                        {
                            node.FileSegment = new HTML节点
                            {
                                DocumentID = node.CalcDocumentID(),
                                Template = Path.Combine("示范文本", G7EnumDic.范本[templateId]),
                                ZbTemplateMark = base64str.MD5StringHash()
                            };
                        }
                        if (StructureModel<GModel>.Current.章节类型识别方式 == "招标模板" && ext == ".html" && G7EnumDic.范本.ContainsKey(templateId))
                        {
                            node.FileSegment = new HTML节点
                            {
                                DocumentID = node.CalcDocumentID(),
                                Template = Path.Combine("示范文本", G7EnumDic.范本[templateId]),
                                ZbTemplateMark = base64str.MD5StringHash()
                            };
                        }
                        // The title key is checked after the id key, e.g. with 范本名称 X, id D and
                        // title T, a match on "X_T" replaces one on "X_D".
                        templateId = $"{DataModel<DModel>.Current.范本名称}_{node.Title}";
                        if (StructureModel<GModel>.Current.章节类型识别方式 == "本地配置" && G7EnumDic.范本.ContainsKey(templateId))
                        {
                            node.FileSegment = new HTML节点
                            {
                                DocumentID = node.CalcDocumentID(),
                                Template = Path.Combine("示范文本", G7EnumDic.范本[templateId]),
                                ZbTemplateMark = base64str.MD5StringHash()
                            };
                        }
                        if (StructureModel<GModel>.Current.章节类型识别方式 == "招标模板" && ext == ".html" && G7EnumDic.范本.ContainsKey(templateId))
                        {
                            node.FileSegment = new HTML节点
                            {
                                DocumentID = node.CalcDocumentID(),
                                Template = Path.Combine("示范文本", G7EnumDic.范本[templateId]),
                                ZbTemplateMark = base64str.MD5StringHash()
                            };
                        }
                        // A deposit section, or displayType 31, always becomes a mandatory PDF
                        // import even if an HTML template matched above.
                        if (node.Title.Equals("投标保证金（投标保函）") || displayType == "31")
                        {
                            node.FileSegment = new PDF节点
                            {
                                DocumentID = node.CalcDocumentID(),
                                MustImport = true,//默认显示
                                Template = Path.Combine("示范文本", $"{node.CalcDocumentID()}{ext}"),
                                ZbTemplateMark = base64str.MD5StringHash()
                            };
                        }
                        if (node.FileSegment == null)
                        {
                            node.FileSegment = new PDF节点
                            {
                                DocumentID = node.CalcDocumentID(),
                                MustImport = true,
                                Template = Path.Combine("示范文本", $"{node.CalcDocumentID()}{ext}"),
                                ZbTemplateMark = base64str.MD5StringHash()
                            };
                        }
                        // HTML segments point at local files under 示范文本 from G7EnumDic.范本, so only
                        // non-HTML segments have the package template written out.
                        if (!(node.FileSegment is HTML节点)) base64str.Base64StrToFile(node.FileSegment.TemplateFilePath());
                    }

                    //有签章文件的情况下
                    if (displayType != "-1" && displayType != "1" && displayType != "24")
                    {
                        node.OutFile = new G7Document()
                        {
                            DocumentID = node.CalcDocumentID(),
                            IsNeedSignature = one.ReadAttribute("IsNeedQianZhang") == "1"
                        };
                    }

                    // The node itself is always added, including displayType 1 parents, which end
                    // up as containers for their review children.
                    lock (locker)
                    {
                        list.Add(node);
                    }
                });
                #endregion

                // Runs on the dispatcher after all workers finish, because Parallel.For returns
                // only after every iteration has completed.
                GApplication.Invoke(() =>
                {
                    #region 追加"电子保函"文件节点
                    // The 电子保函 node is added under catalog "1" only when configured and no node
                    // already has that exact title.
                    if (StructureModel<GModel>.Current.追加电子保函 && !list.Contains(p => p.Title == "电子保函"))
                    {
                        list.Add(CreateFixedGuaranteeDocumentNodeAtLastChild(list, "1"));
                    }
                    #endregion

                    StructureModel<GModel>.Current.编制文件.Clear();
                    // SortByCatalog puts the flat list in catalog order, and MountChild links
                    // children to parents before 编制文件 is replaced.
                    StructureModel<GModel>.Current.编制文件.AddRange(list.SortByCatalog().MountChild());

                    //调试模式下输出范本配置
                    if (ServiceManager.IsDebug)
                    {
                        Dictionary<string, string> sortedDic = new Dictionary<string, string>();
                        foreach (KeyValuePair<string, string> one in templateDic.OrderBy(p => p.Value))
                        {
                            sortedDic.Add(one.Key, one.Value);
                        }
                        GFileHelper.DirectoryCreate(Path.Combine(this.UnZipDir, "TMP_ZB_TEMPLATE"), EPathType.Normal);
                        File.WriteAllText(Path.Combine(this.UnZipDir, "TMP_ZB_TEMPLATE", "范本.json"), JsonHelper.SerializeObject(sortedDic, true), Encoding.UTF8);
                        File.WriteAllText(Path.Combine(this.UnZipDir, "TMP_ZB_TEMPLATE", "Rules.txt"), sortedDic.Values.Select(p => $"<Item Source=\"Data\" Name=\"{Path.ChangeExtension(p, ".ALL")}\" Rules=\"Required\" />").Join(Environment.NewLine));
                    }
                });
            }

            {
                // Bill tree: each DisplayType 3 or 12 entry yields a parent with an OutFile and
                // three children, catalog.1 封面, catalog.2 总说明 and catalog.3 投标清单, all sharing the
                // parent's tag list.
                ObservableCollection<DocumentNode> list = new ObservableCollection<DocumentNode>();

                #region 投标清单
                foreach (XmlElement one in XMXX.SelectNodes("BiaoShu/TBFileTender/TBFileMx[@DisplayType='3'or @DisplayType='12']"))
                {
                    // v is the file hash of the 清单附件 in 招标文件集, used as every child's
                    // ZbTemplateMark; a 清单附件 entry must exist there, since FirstOrDefault
                    // returning null throws on FilePath.
                    string v = DataModel<DModel>.Current.招标文件集.FirstOrDefault(p => p.类型 == EFileSort.清单附件).FilePath().MD5FileHash();

                    //封面，表单封面，总说明，清单
                    DocumentNode item1 = new DocumentNode(one.GetAttribute("FileCatalog"), one.GetAttribute("FileName")?.Trim());
                    item1.Tags.Add(new Tag("FileLx", one.ReadAttribute("FileLx")));
                    item1.Tags.Add(new Tag("DisplayType", one.GetAttribute("DisplayType").Trim()));
                    item1.OutFile = new G7Document()
                    {
                        DocumentID = item1.CalcDocumentID(),
                        IsNeedSignature = one.ReadAttribute("IsNeedQianZhang") == "1"
                    };
                    list.Add(item1);

                    DocumentNode item2 = new DocumentNode($"{item1.Catalog}.1", "封面");
                    item2.Tags = item1.Tags;
                    list.Add(item2);
                    // An existing 投标清单/封面.html under WorkDir makes the cover an HTML 清单封面节点;
                    // otherwise the cover is a mandatory, non-editable PDF import.
                    string lastPath = Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "投标清单", "封面.html");
                    if (File.Exists(lastPath))
                    {
                        list.Last().FileSegment = new 清单封面节点
                        {
                            DocumentID = list.Last().CalcDocumentID(),
                            Template = Path.Combine("投标清单", "封面.html"),
                            ZbTemplateMark = v
                        };
                    }
                    else
                    {
                        list.Last().FileSegment = new PDF节点
                        {
                            DocumentID = list.Last().CalcDocumentID(),
                            MustImport = true,
                            Edit = false,
                            ZbTemplateMark = v
                        };
                    }

                    // The general description is an optional PDF (MustImport false) and cannot be
                    // edited.
                    DocumentNode item3 = new DocumentNode($"{item1.Catalog}.2", "总说明");
                    item3.Tags = item1.Tags;
                    list.Add(item3);
                    list.Last().FileSegment = new PDF节点
                    {
                        DocumentID = list.Last().CalcDocumentID(),
                        MustImport = false,
                        Edit = false,
                        ZbTemplateMark = v
                    };

                    // The bill node accepts files with the region's 投标清单文件 extension and must be
                    // imported.
                    DocumentNode item4 = new DocumentNode($"{item1.Catalog}.3", "投标清单");
                    item4.Tags = item1.Tags;
                    list.Add(item4);
                    list.Last().FileSegment = new 清单节点
                    {
                        DocumentID = list.Last().CalcDocumentID(),
                        MustImport = true,
                        Extensions = ServiceManager.Region.扩展名.投标清单文件,
                        ZbTemplateMark = v
                    };
                }
                #endregion

                GApplication.Invoke(() =>
                {
                    StructureModel<GModel>.Current.编制清单.Clear();
                    StructureModel<GModel>.Current.编制清单.AddRange(list.SortByCatalog().MountChild());
                });
            }

            {
                // Signature tree: for each node with an OutFile in 编制文件 and then 编制清单, its
                // ancestors missing from the list are added first as title-only entries, then the
                // node itself with its OutFile. E.g. "2.1" and "2.2" under a plain "2" add "2"
                // once.
                ObservableCollection<SignatureNode> list = new ObservableCollection<SignatureNode>();
                foreach (DocumentNode one in StructureModel<GModel>.Current.编制文件.ToArray())
                {
                    // Nodes without an output file do not appear in the signature tree except as
                    // ancestors of nodes that do.
                    if (one.OutFile == null) continue;

                    ObservableCollection<DocumentNode> parents = StructureModel<GModel>.Current.编制文件.FindAllParents(one);
                    // list.Find by catalog is what keeps an ancestor shared by several signable
                    // nodes from being added twice.
                    IEnumerable<DocumentNode> needs = parents?.Where(p => list.Find(p.Catalog) == null);
                    foreach (DocumentNode subone in needs)
                    {
                        list.Add(new SignatureNode
                        {
                            Catalog = subone.Catalog,
                            Title = subone.Title
                        });
                    }
                    list.Add(new SignatureNode
                    {
                        Catalog = one.Catalog,
                        Title = one.Title,
                        OutFile = one.OutFile
                    });
                }
                // The bill tree goes through the same pass; catalogs already added from 编制文件 are
                // matched by Find as well.
                foreach (DocumentNode one in StructureModel<GModel>.Current.编制清单.ToArray())
                {
                    if (one.OutFile == null) continue;

                    ObservableCollection<DocumentNode> parents = StructureModel<GModel>.Current.编制清单.FindAllParents(one);
                    IEnumerable<DocumentNode> needs = parents?.Where(p => list.Find(p.Catalog) == null);
                    foreach (DocumentNode subone in needs)
                    {
                        list.Add(new SignatureNode
                        {
                            Catalog = subone.Catalog,
                            Title = subone.Title
                        });
                    }
                    list.Add(new SignatureNode
                    {
                        Catalog = one.Catalog,
                        Title = one.Title,
                        OutFile = one.OutFile
                    });
                }
                // Replaces 签章文件 after sorting and mounting, so the flat insertion order does not
                // matter.
                GApplication.Invoke(() =>
                {
                    StructureModel<GModel>.Current.签章文件.Clear();
                    StructureModel<GModel>.Current.签章文件.AddRange(list.SortByCatalog().MountChild());
                });
            }
            #endregion
        }

        /// <summary>
        /// 将招标文件解压导入数据库（电子标书更新）
        /// </summary>
        /// <param name="zbfile"></param>
        public void ImportAndUpdateDY(string zbfile)
        {
            // As in ImportToDB, runs before any read of G7EnumDic.范本.
            G7EnumDic.InitTemplates();
            XmlDocument doc = new XmlDocument();
            doc.Load(zbfile);
            // Updates accept only a DYFile root; a ZBFile is rejected before anything changes.
            if (doc.SelectSingleNode("DYFile") == null) throw new Exception("该文件不是答疑文件，无法导入");
            // The file may list several sections; the current project's 标段编号 must be one of them.
            string[] bds = doc.SelectSingleNode("DYFile/BiaoDuanNo").InnerText
                .Split('★').Where(p => !string.IsNullOrEmpty(p)).ToArray();
            string[] bdmcs = doc.SelectSingleNode("DYFile/BiaoDuanName").InnerText
                .Split('★').Where(p => !string.IsNullOrEmpty(p)).ToArray();
            if (!bds.Contains(DataModel<DModel>.Current.标段编号)) throw new Exception("非本项目答疑文件，无法导入");

            //判断文件标识是否存在
            string content = doc.SelectSingleNode("DYFile/DYFileContent")?.InnerText;
            if (string.IsNullOrEmpty(content)) throw new Exception("文件信息损坏：FileContent为空！");
            string guid = doc.SelectSingleNode("DYFile/DYGuid")?.InnerText;
            // The duplicate check applies only once some identifier is stored. 答疑文件标识 is a
            // comma-joined string and Contains is a substring test, e.g. stored "a1,b2" rejects
            // guid "b2".
            if (!string.IsNullOrEmpty(DataModel<DModel>.Current.答疑文件标识))
            {
                if (string.IsNullOrEmpty(guid)) throw new Exception("文件信息损坏：DYGuid为空！");
                if (DataModel<DModel>.Current.答疑文件标识.Contains(guid)) throw new Exception("该文件已存在，不能重复导入！");
            }

            //判断答疑时间是否大于现有
            string checkTime = doc.SelectSingleNode("DYFile/CreateData")?.InnerText;
            // An older CreateData asks the user before continuing. Convert.ToDateTime(null) gives
            // DateTime.MinValue, so a missing CreateData counts as older, and an unparsable value
            // throws FormatException.
            if (!string.IsNullOrEmpty(DataModel<DModel>.Current.答疑时间))
            {
                if (DateTime.Compare(Convert.ToDateTime(checkTime), Convert.ToDateTime(DataModel<DModel>.Current.答疑时间)) < 0)
                {
                    if (!GMessageHelper.Question("当前答疑文件时间早于已导入过的答疑文件，确定要导入？"))
                    {
                        throw new Exception("导入答疑文件失败，用户取消了操作！");
                    }
                }
            }

            //更新现有文件标识及答疑时间
            if (!string.IsNullOrEmpty(DataModel<DModel>.Current.答疑文件标识) && !DataModel<DModel>.Current.答疑文件标识.Contains(guid))
            {
                DataModel<DModel>.Current.答疑文件标识 += string.IsNullOrEmpty(DataModel<DModel>.Current.答疑文件标识) ? guid : $",{guid}";
            }
            // Recorded even when it is older and the user confirmed, so the next comparison uses
            // this file's time.
            DataModel<DModel>.Current.答疑时间 = checkTime;

            //初步准备
            DataModel<DModel>.Current.答疑次数 += 1;
            UnZipZBFolder = $"答疑文件(第{DataModel<DModel>.Current.答疑次数}次导入)";
            GFileHelper.DirectoryDelete(this.UnZipDir, EPathType.Normal);
            GFileHelper.DirectoryCreate(this.UnZipDir, EPathType.Normal);
            ZipHelper.UnZipFileBase64(content, this.UnZipDir, true);

            //解压到工作区
            string pbzbFile = Path.Combine(this.UnZipDir, "PBZB.xml");
            // In a multi-section package the current 标段编号 picks PBZB_{code}.xml directly, without
            // the selection dialog used on create.
            if (bds.Length > 1) pbzbFile = Path.Combine(this.UnZipDir, EnsureInUnZipDir($"PBZB_{DataModel<DModel>.Current.标段编号}.xml"));
            if (!File.Exists(pbzbFile)) throw new Exception("招标文件缺失PBZB.xml！");
            XmlDocument pbzbDoc = new XmlDocument();
            pbzbDoc.Load(pbzbFile);
            XmlNode XMXX = pbzbDoc.SelectSingleNode("XiangMuInfo");
            XmlNode BIAOSHU = pbzbDoc.SelectSingleNode("项目信息/标段信息");
            if (XMXX == null) throw new Exception("招标文件损坏,无法解析！");
            // A second project check: the PBZB's BiaoDuanBM must equal the stored 标段编号.
            if (DataModel<DModel>.Current.标段编号 != XMXX.ReadNodeAttribute("BiaoDuanBM")) throw new Exception("非本项目答疑文件，无法导入");

            //拷贝招标文件
            GFileHelper.FileCopy(zbfile, Path.Combine(this.UnZipDir, Path.GetFileName(zbfile)), EPathType.Normal);
            // 招标文件位置 now points at the DY package copy inside this update's folder.
            DataModel<DModel>.Current.招标文件位置 = Path.Combine(this.UnZipZBFolder, Path.GetFileName(zbfile));

            //记录加密锁公钥及标识
            DataModel<DModel>.Current.招标加密公钥 = doc.SelectSingleNode("DYFile/ZBREncryptPublicKey")?.InnerText;
            // 招标文件标识 is overwritten with this DYGuid.
            DataModel<DModel>.Current.招标文件标识 = doc.SelectSingleNode("DYFile/DYGuid")?.InnerText;
            XmlElement zbrepuk = (XmlElement)(doc.SelectSingleNode("ZBFile/ZBREncryptPublicKey") ?? doc.SelectSingleNode("DYFile/ZBREncryptPublicKey"));
            if (zbrepuk != null) DataModel<DModel>.Current.WriteValue("招标加密公钥CA锁类型", zbrepuk.GetAttribute("CAType"));

            #region 招标扩展信息
            //加入项目的其它信息
            List<G8Item> items = new List<G8Item>();
            //扩展信息(评标办法及评标办法)
            foreach (XmlElement one in XMXX.SelectNodes("BiaoShu/ZBInfo/ZBInfoMx"))
            {
                // Same mapping as on create; the fixed 招标信息 entries are not added again on update.
                G8Item item = new G8Item();
                item.Name = one.ReadAttribute("BookMarkName");
                item.Text = one.ReadAttribute("MarkValue");
                item.From = "ZBInfo";
                item.Tags.Add(new Tag("Xh", one.ReadAttribute("Xh")));
                item.Tags.Add(new Tag("BookMarkName", one.ReadAttribute("BookMarkName")));
                item.Tags.Add(new Tag("MarkValue", one.ReadAttribute("MarkValue")));
                items.Add(item);
            }
            // Extension info is replaced wholesale with this file's bookmarks.
            GApplication.Invoke(() =>
            {
                StructureModel<GModel>.Current.招标扩展信息.Clear();
                StructureModel<GModel>.Current.招标扩展信息.AddRange(items);
            });
            #endregion

            #region 招标文件、设计图纸
            {
                List<文件项> list = new List<文件项>();

                // This timestamp is later than those of earlier imports, so the descending sort in
                // the bill block picks this import's 清单附件 when it has one.
                string Order_TimeStamp = Convert.ToInt64((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalMilliseconds).ToString();
                string Group_GUID = GuidHelper.GetGuidN();

                //招标正文
                XmlNode ZBFileTender = XMXX.SelectSingleNode("BiaoShu/ZBFileTender");
                foreach (XmlNode one in ZBFileTender.SelectNodes("ZBFile[@TenderLx='8']"))
                {
                    // Items are labelled with this update's folder name as the first-level menu
                    // title, so each import shows under its own heading.
                    文件项 fileItem = new 文件项
                    {
                        标题 = one.ReadNodeAttribute("FileName"),
                        路径 = Path.Combine(UnZipZBFolder, EnsureInUnZipDir(one.ReadNodeAttribute("TenderName"))),
                        类型 = EFileSort.答疑正文,
                        Order_TimeStamp = Order_TimeStamp,
                        Group_GUID = Group_GUID,
                        一级菜单标题 = UnZipZBFolder
                    };
                    list.Add(fileItem);
                }
                foreach (XmlNode one in ZBFileTender.SelectNodes("ZBFile[@TenderLx!='8']"))
                {
                    // Same TenderLx mapping as on create; an unknown value aborts the update.
                    文件项 fileItem = new 文件项
                    {
                        标题 = one.ReadNodeAttribute("FileName"),
                        路径 = Path.Combine(UnZipZBFolder, EnsureInUnZipDir(one.ReadNodeAttribute("TenderName"))),
                        类型 = one.ReadNodeAttribute("TenderLx") == "1" ? EFileSort.招标正文 : one.ReadNodeAttribute("TenderLx") == "2" ? EFileSort.清单正文 : one.ReadNodeAttribute("TenderLx") == "8" ? EFileSort.答疑正文 : one.ReadNodeAttribute("TenderLx") == "9" ? EFileSort.招标附件 : one.ReadNodeAttribute("TenderLx") == "99" ? EFileSort.清单附件 : throw new G7Exception($"无法识别的招标文件附件类型[{one.ReadNodeAttribute("TenderLx")}]"),
                        Order_TimeStamp = Order_TimeStamp,
                        Group_GUID = Group_GUID,
                        一级菜单标题 = UnZipZBFolder
                    };
                    list.Add(fileItem);
                }
                if (XMXX.SelectSingleNode("JingJiBiao") != null && !string.IsNullOrEmpty(XMXX.SelectSingleNode("JingJiBiao").InnerXml) && XMXX.SelectSingleNode("JingJiBiao/Dxgcxx") != null)
                {
                    // As on create, only this import's list loses its package 清单附件; entries from
                    // earlier imports already in 招标文件集 are untouched.
                    list.RemoveAll(p => p.类型 == EFileSort.清单附件);
                    string name = $"工程量清单{ServiceManager.Region.扩展名.招标清单文件}";
                    文件项 fileItem = new 文件项
                    {
                        标题 = "工程量清单",
                        路径 = Path.Combine(UnZipZBFolder, name),
                        类型 = EFileSort.清单附件,
                        Order_TimeStamp = Order_TimeStamp,
                        Group_GUID = Group_GUID,
                        一级菜单标题 = UnZipZBFolder
                    };
                    list.Add(fileItem);
                    XmlDocument xmlDoc1 = new XmlDocument();
                    xmlDoc1.LoadXml("<?xml version=\"1.0\" encoding=\"UTF-8\"?>" + XMXX.SelectSingleNode("JingJiBiao").OuterXml);
                    if (xmlDoc1.SelectSingleNode("JingJiBiao/KBInfo") != null) xmlDoc1.SelectSingleNode("JingJiBiao").RemoveChild(xmlDoc1.SelectSingleNode("JingJiBiao/KBInfo")); //去开标信息
                    // Saved inside this update's folder, matching the item's relative 路径.
                    xmlDoc1.Save(Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, fileItem.路径));
                    GApplication.Invoke(() =>
                    {
                        G8Item item = new G8Item();
                        item.Name = "招标清单版本";
                        item.Text = XMXX.SelectSingleNode("JingJiBiao").ReadAttribute("Version");
                        item.Tags.Add(new Tag("Xh", "3"));
                        item.Tags.Add(new Tag("BookMarkName", item.Name));
                        item.Tags.Add(new Tag("MarkValue", item.Text));
                        StructureModel<GModel>.Current.招标扩展信息.Add(item);
                    });
                }

                //设计图纸
                XmlNode ZBFileCAD = XMXX.SelectSingleNode("BiaoShu/ZBFileCAD");
                // Drawings are nested the same way as on create, labelled with this update's
                // folder.
                if (ZBFileCAD != null && ZBFileCAD.SelectNodes("CADMuLu").Count > 0)
                {
                    list.Add(new 文件项
                    {
                        标题 = "设计图纸",
                        类型 = EFileSort.设计图纸,
                        Order_TimeStamp = Order_TimeStamp,
                        Group_GUID = Group_GUID,
                        一级菜单标题 = UnZipZBFolder
                    });
                    foreach (XmlNode one in ZBFileCAD.SelectNodes("CADMuLu"))
                    {
                        文件项 fileItem = new 文件项
                        {
                            标题 = one.ReadNodeAttribute("MuLuName"),
                            类型 = EFileSort.设计图纸,
                            Order_TimeStamp = Order_TimeStamp,
                            Group_GUID = Group_GUID,
                            一级菜单标题 = UnZipZBFolder
                        };
                        list.Last().文件项子项集合.Add(fileItem);
                        foreach (XmlNode subone in one.SelectNodes("CADFile"))
                        {
                            文件项 subfileItem = new 文件项
                            {
                                标题 = subone.ReadNodeAttribute("CADTenderName"),
                                路径 = subone.ReadNodeAttribute("CADFileName"),
                                类型 = EFileSort.设计图纸,
                                Order_TimeStamp = Order_TimeStamp,
                                Group_GUID = Group_GUID,
                                一级菜单标题 = UnZipZBFolder
                            };
                            fileItem.文件项子项集合.Add(subfileItem);
                        }
                    }
                }

                GApplication.Invoke(() =>
                {
                    // 招标文件集 is cleared only when no 答疑文件标识 is stored; otherwise this import's
                    // items are appended after the earlier ones.
                    if (string.IsNullOrEmpty(DataModel<DModel>.Current.答疑文件标识)) DataModel<DModel>.Current.招标文件集.Clear();
                    DataModel<DModel>.Current.招标文件集.AddRange(list);
                });
            }
            #endregion

            #region 基本信息
            // Basic fields are overwritten from the DY package just as on create.
            DataModel<DModel>.Current.地区 = XMXX.ReadNodeAttribute("AreaName");
            DataModel<DModel>.Current.项目编号 = XMXX.ReadNodeAttribute("BiaoDuanBM");
            DataModel<DModel>.Current.项目名称 = XMXX.ReadNodeAttribute("XiangMuMC");
            DataModel<DModel>.Current.标段编号 = XMXX.ReadNodeAttribute("BiaoDuanBM");
            DataModel<DModel>.Current.标段名称 = XMXX.ReadNodeAttribute("BiaoDuanMC");
            DataModel<DModel>.Current.招标人 = XMXX.ReadNodeAttribute("JianSheDW");
            DataModel<DModel>.Current.招标代理 = XMXX.ReadNodeAttribute("ZhaoBiaoDL");
            DataModel<DModel>.Current.范本编号 = XMXX.ReadNodeAttribute("UseZBTempCode");
            DataModel<DModel>.Current.范本名称 = XMXX.ReadNodeAttribute("UseZBTempName");
            DataModel<DModel>.Current.评标办法编号 = XMXX.ReadXPathNodeAttribute("BiaoShu/PFMethod/PBBFSet", "PBBFCode");
            DataModel<DModel>.Current.评标办法名称 = XMXX.ReadXPathNodeAttribute("BiaoShu/PFMethod/PBBFSet", "PBBFName");
            DataModel<DModel>.Current.是否技术标暗标 = XMXX.ReadXPathNodeAttribute("BiaoShu/PFMethod/PBBFSet", "TechAB") == "1";
            DataModel<DModel>.Current.是否双信封开标 = XMXX.ReadXPathNodeAttribute("BiaoShu/PFMethod/PBBFSet", "bIsNeedShuangXinFeng") == "1";
            DataModel<DModel>.Current.开标时间 = XMXX.SelectSingleNode("BiaoShu/ZBInfo/ZBInfoMx[@BookMarkName='开标时间完整']")?.ReadNodeAttribute("MarkValue");
            // Same name fallback and removal of the 评标办法名称 entry as on create.
            if (string.IsNullOrEmpty(DataModel<DModel>.Current.评标办法名称))
                DataModel<DModel>.Current.评标办法名称 = XMXX.SelectSingleNode("BiaoShu/ZBInfo/ZBInfoMx[@BookMarkName='PBBFCnName']")?.ReadNodeAttribute("MarkValue");
            if (string.IsNullOrEmpty(DataModel<DModel>.Current.评标办法名称))
                StructureModel<GModel>.Current.招标信息.Remove(p => p.Name == "评标办法名称");
            #endregion

            #region 开标信息
            items = new List<G8Item>();
            // Same source priority as on create; the 本地配置 branch carries over the existing items
            // unchanged.
            foreach (string from in StructureModel<GModel>.Current.开标信息来源.Split(','))
            {
                if (from == "本地配置")
                {
                    foreach (G8Item item in StructureModel<GModel>.Current.开标信息)
                    {
                        items.Add(item);
                    }
                    if (items.Count > 0) { break; }
                }
                if (from == "招标文件")
                {
                    foreach (XmlElement one in XMXX.SelectNodes("JingJiBiao/KBInfo/KBInfoMX")) //一般情况下只有一个
                    {
                        G8Item item = new G8Item();
                        item.Name = EpointComn.ConvertOpeningSort(one.ReadAttribute("AttributeBeiZhu"), one.ReadAttribute("MC"));//使用"备注"属性替代
                        item.Text = one.ReadAttribute("MC");
                        item.From = "BidOpening";
                        item.Unit = one.ReadAttribute("DW");
                        item.Tags.Add(new Tag("ID", one.ReadAttribute("ID")));
                        item.Tags.Add(new Tag("MC", one.ReadAttribute("MC")));
                        item.Tags.Add(new Tag("AttributeBeiZhu", one.ReadAttribute("AttributeBeiZhu")));
                        item.Tags.Add(new Tag("DW", one.ReadAttribute("DW")));
                        item.Tags.Add(new Tag("Type", one.ReadAttribute("Type")));
                        item.Stage = StructureModel<GModel>.Current.开标信息阶段值;
                        //表里面不存在就增加，存在就判断是否更新
                        items.Add(item);
                        // Items new by Name are simply added; for an existing Name the old item is
                        // compared on text, DW and Type.
                        if (!StructureModel<GModel>.Current.开标信息.Contains(p => p.Name == item.Name)) { continue; }
                        G8Item old = StructureModel<GModel>.Current.开标信息.First(p => p.Name == item.Name);
                        if (item.Text != old.Text || item.Tags.TagValue("DW") != old.Tags.TagValue("DW") || item.Tags.TagValue("Type") != old.Tags.TagValue("Type"))
                        {
                            // Any change clears the value stored under the old item's Name in
                            // DataModel, so the user has to choose again.
                            DataModel<DModel>.Current[old.Name] = "";//更新后清空，要求用户重新选择
                        }
                    }
                    if (items.Count > 0) { break; }
                }
            }
            // The freshly built items replace 开标信息, including unchanged ones, which are new
            // objects with the same values.
            GApplication.Invoke(() =>
            {
                StructureModel<GModel>.Current.开标信息.Clear();
                StructureModel<GModel>.Current.开标信息.AddRange(items);
            });
            #endregion

            #region 资料要求
            // Same grouping as on create; the 资料要求_{group} values are overwritten for groups
            // present in this file.
            items = new List<G8Item>();
            Dictionary<string, string> tmpdic = new Dictionary<string, string>();
            foreach (XmlElement one in XMXX.SelectNodes("BiaoShu/NetFile/NetFileBT")) //一般情况下只有一个
            {
                string biaoti = one.ReadAttribute("ZLLX");
                foreach (XmlElement subone in one.SelectNodes("NetFileMX"))
                {
                    G8Item item = new G8Item();
                    item.Name = $"{biaoti}.{subone.ReadAttribute("ZLLX")}";
                    item.Text = subone.ReadAttribute("ZLMC");
                    item.Tags.Add(new Tag("PZLLX", biaoti));
                    item.Tags.Add(new Tag("ZLLX", subone.ReadAttribute("ZLLX")));
                    item.Tags.Add(new Tag("ZLMC", subone.ReadAttribute("ZLMC")));
                    items.Add(item);

                    //用于高斯
                    tmpdic.AddOrUpdate(biaoti, tmpdic.TryGetValue(biaoti, "") + $"{subone.ReadAttribute("ZLMC")},");
                }
            }
            GApplication.Invoke(() =>
            {
                //不同源之间资料
                DataModel<DModel>.Current.资料要求列表.Clear();
                DataModel<DModel>.Current.资料要求列表.AddRange(items);
                foreach (var one in tmpdic)
                {
                    DataModel<DModel>.Current.WriteValue($"资料要求_{one.Key}", one.Value.TrimEnd(','));
                }
            });
            #endregion

            #region 编制文件、编制清单、签章文件
            // Review entries are rebuilt exactly as on create, including removal of entries that
            // have children.
            List<Dictionary<string, string>> listTechs = new List<Dictionary<string, string>>();
            foreach (XmlElement one in XMXX.SelectNodes("BiaoShu/PFMethod/XXPS/TechPS/TechCS"))
            {
                listTechs.Add(new Dictionary<string, string>()
                {
                    { "Xh",one.GetAttribute("Xh") },
                    { "PSYS",one.GetAttribute("Psys") },
                    { "PFDMapUrl",one.GetAttribute("PFDMapUrl") },
                     {"TBFileLx","TechCS" }
                });
            }
            if (listTechs.Count <= 0 || StructureModel<GModel>.Current.技术标多阶段评审)
            {
                foreach (XmlElement one in XMXX.SelectNodes("BiaoShu/PFMethod/CBPS[@PSType=7]/CBPSMX"))
                {
                    listTechs.Add(new Dictionary<string, string>()
                    {
                        { "Xh",one.GetAttribute("Xh") },
                        { "PSYS",one.GetAttribute("PSYS") },
                        { "PFDMapUrl",one.GetAttribute("PFDMapUrl") },
                         {"TBFileLx","CBPSMX" }
                    });
                }
            }
            Dictionary<string, string>[] oldLs = listTechs.ToArray();
            for (int x = 0; x < oldLs.Length; x++)
            {
                Dictionary<string, string> one = oldLs[x];
                if (listTechs.Contains(p => p["Xh"].StartsWith($"{one["Xh"]}.")))
                {
                    listTechs.Remove(one);
                }
            }

            {
                // Rebuilds the compiled-file tree without the debug template export.
                ObservableCollection<DocumentNode> list = new ObservableCollection<DocumentNode>();

                #region 招标文件
                var TBFileMxNodes = XMXX.SelectNodes("BiaoShu/TBFileTender/TBFileMx");
                object locker = new object();
                // Same parallel build with up to three workers; every list.Add is locked.
                Parallel.For(0, TBFileMxNodes.Count, new ParallelOptions()
                {
                    MaxDegreeOfParallelism = 3//效果测试值
                }, item =>
                {
                    XmlElement one = TBFileMxNodes[item] as XmlElement;
                    string displayType = one.GetAttribute("DisplayType").Trim();
                    if (displayType == "3" || displayType == "12") return;

                    //读取title及扩展信息
                    DocumentNode node = new DocumentNode(one.GetAttribute("FileCatalog"), one.GetAttribute("FileName")?.Trim());
                    node.Tags.Add(new Tag("FileLx", one.ReadAttribute("FileLx").Trim()));
                    node.Tags.Add(new Tag("DisplayType", one.GetAttribute("DisplayType").Trim()));

                    //技术标→不同评审分组同步在本地
                    if (displayType == "1")
                    {
                        if (one.ReadAttribute("IsNeedQianZhang") == "1" && DataModel<DModel>.Current.是否技术标暗标) GMessageHelper.ShowWarningInfo("招标文件设置了技术标暗标需要签章，会导致工具无法签章，请联系招标代理。");
                        //在本地文件库中追加默认"技术标"
                        if (listTechs.Count <= 0) listTechs.Add(new Dictionary<string, string>() { { "Xh", "1" }, { "PSYS", node.Title } });

                        string base64str = one.GetAttribute("FileBase64")?.Trim();
                        for (int i = 0; i < listTechs.Count; i++)
                        {
                            string title = listTechs[i]["PSYS"];
                            string catalog = $"{node.Catalog}.{i + 1}";
                            DocumentNode one_node = new DocumentNode(catalog, title);
                            // Tags are copied per child so later tag changes stay local to that
                            // child.
                            foreach (Tag item1 in node.Tags)
                            {
                                one_node.Tags.Add(new Tag(item1.Key, item1.Value));
                            }

                            one_node.FileSegment = new 技术标节点
                            {
                                DocumentID = one_node.CalcDocumentID(),
                                MustImport = true,
                                ZbTemplateMark = base64str.MD5StringHash()
                            };

                            one_node.OutFile = new G7Document()
                            {
                                DocumentID = one_node.CalcDocumentID(),
                                IsNeedSignature = one.ReadAttribute("IsNeedQianZhang") == "1",
                                IsUnableSignature = DataModel<DModel>.Current.是否技术标暗标 //技术标暗标也需要签章
                            };
                            if (listTechs[i].ContainsKey("TBFileLx")) one_node.Tags.Add(new Tag("文件来源类型", listTechs[i]["TBFileLx"]));

                            lock (locker)
                            {
                                list.Add(one_node);
                            }
                        }
                    }

                    //其它材料 新建其它材料目录，新增子节点
                    if (displayType == "10")
                    {

                        int count = 1;
                        foreach (XmlElement subone in one.SelectNodes("TBFileOther"))
                        {
                            string subcatalog = $"{node.Catalog}.{count++}";
                            string subtitle = subone.GetAttribute("FileName")?.Trim();
                            string subbase64str = subone.GetAttribute("OtherFileBase64")?.Trim();

                            DocumentNode subnode = new DocumentNode(subcatalog, subtitle)
                            {
                                Tags = node.Tags
                            };
                            subnode.FileSegment = new 其他材料节点
                            {
                                DocumentID = subnode.CalcDocumentID(),
                                MustImport = true,
                                Template = Path.Combine("示范文本", $"{subnode.CalcDocumentID()}{subbase64str.GetFileExt()}"),
                                ZbTemplateMark = subbase64str.MD5StringHash()
                            };
                            // Templates are written into 示范文本 again, replacing files of the same
                            // DocumentID name.
                            subbase64str.Base64StrToFile(subnode.FileSegment.TemplateFilePath());

                            lock (locker)
                            {
                                list.Add(subnode);
                            }
                        }
                    }

                    //本地文件模板
                    if (displayType != "-1" && displayType != "23" && displayType != "1" && displayType != "10")
                    {
                        string base64str = one.GetAttribute("FileBase64")?.Trim();
                        string ext = base64str.GetFileExt();
                        string templateId = $"{DataModel<DModel>.Current.范本名称}_{node.CalcDocumentID()}";
                        if (StructureModel<GModel>.Current.章节类型识别方式 == "本地配置" && G7EnumDic.范本.ContainsKey(templateId))
                        {
                            node.FileSegment = new HTML节点
                            {
                                DocumentID = node.CalcDocumentID(),
                                Template = Path.Combine("示范文本", G7EnumDic.范本[templateId]),
                                ZbTemplateMark = base64str.MD5StringHash()
                            };
                        }
                        if (StructureModel<GModel>.Current.章节类型识别方式 == "招标模板" && ext == ".html" && G7EnumDic.范本.ContainsKey(templateId))
                        {
                            node.FileSegment = new HTML节点
                            {
                                DocumentID = node.CalcDocumentID(),
                                Template = Path.Combine("示范文本", G7EnumDic.范本[templateId]),
                                ZbTemplateMark = base64str.MD5StringHash()
                            };
                        }
                        templateId = $"{DataModel<DModel>.Current.范本名称}_{node.Title}";
                        if (StructureModel<GModel>.Current.章节类型识别方式 == "本地配置" && G7EnumDic.范本.ContainsKey(templateId))
                        {
                            node.FileSegment = new HTML节点
                            {
                                DocumentID = node.CalcDocumentID(),
                                Template = Path.Combine("示范文本", G7EnumDic.范本[templateId]),
                                ZbTemplateMark = base64str.MD5StringHash()
                            };
                        }
                        if (StructureModel<GModel>.Current.章节类型识别方式 == "招标模板" && ext == ".html" && G7EnumDic.范本.ContainsKey(templateId))
                        {
                            node.FileSegment = new HTML节点
                            {
                                DocumentID = node.CalcDocumentID(),
                                Template = Path.Combine("示范文本", G7EnumDic.范本[templateId]),
                                ZbTemplateMark = base64str.MD5StringHash()
                            };
                        }
                        if (node.Title.Equals("投标保证金（投标保函）") || displayType == "31")
                        {
                            node.FileSegment = new PDF节点
                            {
                                DocumentID = node.CalcDocumentID(),
                                MustImport = true,//默认显示
                                Template = Path.Combine("示范文本", $"{node.CalcDocumentID()}{ext}"),
                                ZbTemplateMark = base64str.MD5StringHash()
                            };
                        }
                        if (node.FileSegment == null)
                        {
                            node.FileSegment = new PDF节点
                            {
                                DocumentID = node.CalcDocumentID(),
                                MustImport = true,
                                Template = Path.Combine("示范文本", $"{node.CalcDocumentID()}{ext}"),
                                ZbTemplateMark = base64str.MD5StringHash()
                            };
                        }
                        // Non-HTML segments have their package template written out.
                        if (!(node.FileSegment is HTML节点)) base64str.Base64StrToFile(node.FileSegment.TemplateFilePath());
                    }

                    //有签章文件的情况下
                    if (displayType != "-1" && displayType != "1" && displayType != "24")
                    {
                        node.OutFile = new G7Document()
                        {
                            DocumentID = node.CalcDocumentID(),
                            IsNeedSignature = one.ReadAttribute("IsNeedQianZhang") == "1"
                        };
                    }

                    lock (locker)
                    {
                        list.Add(node);
                    }
                });
                #endregion

                GApplication.Invoke(() =>
                {
                    #region 江苏常州助投专用
                    // Region-specific step: if the package has no DisplayType 10 entry, a 其他材料
                    // node is added as a new top-level entry whose catalog is the first character
                    // of the last sorted catalog plus one, e.g. "7.2" gives "8".
                    if (ServiceManager.Region.地区.名称 == "江苏常州")
                    {
                        if (XMXX.SelectNodes("BiaoShu/TBFileTender/TBFileMx[@DisplayType='10']").Count == 0)
                        {
                            string parentcatalog = (int.Parse(list.SortByCatalog().LastOrDefault().Catalog.Substring(0, 1)) + 1).ToString();
                            CreateOtherNodeAtLastChild(list, parentcatalog);
                        }
                        else
                        {
                            // Otherwise an existing node tagged DisplayType -1 and FileLx 12 gets
                            // its add-child button shown.
                            DocumentNode one = list.FirstOrDefault(p => p.Tags.TagValue("DisplayType") == "-1" && p.Tags.TagValue("FileLx") == "12");
                            if (one != null)
                            {
                                one.AndNodeButtonVisible = true;
                            }
                        }
                    }
                    #endregion

                    #region 追加"电子保函"文件节点
                    // The 电子保函 node is appended under "1" when configured and missing, as on
                    // create.
                    if (StructureModel<GModel>.Current.追加电子保函 && !list.Contains(p => p.Title == "电子保函"))
                    {
                        list.Add(CreateFixedGuaranteeDocumentNodeAtLastChild(list, "1"));
                    }
                    #endregion

                    #region 发布前先对文件进行自动提取
                    // Runs before 编制文件 is cleared, because it compares each new node's subtree
                    // with the old tree; when they differ, any produced output file is deleted,
                    // while unchanged subtrees keep theirs.
                    foreach (DocumentNode one in list.ToArray())
                    {
                        if (one.OutFile == null) continue;
                        if (StructureModel<GModel>.Current.编制文件.FindNodeTree(one).SortByCatalog().IsSameTreeWith(list.FindNodeTree(one).SortByCatalog())) continue;
                        if (one.OutFile != null && one.OutFile.HasOutFile) one.OutFile.ClearAndDeleteOutFile();
                    }
                    #endregion

                    StructureModel<GModel>.Current.编制文件.Clear();
                    // The old compiled-file tree is replaced only after the comparison above.
                    StructureModel<GModel>.Current.编制文件.AddRange(list.SortByCatalog().MountChild());
                });
            }

            {
                ObservableCollection<DocumentNode> list = new ObservableCollection<DocumentNode>();

                #region 投标清单
                foreach (XmlElement one in XMXX.SelectNodes("BiaoShu/TBFileTender/TBFileMx[@DisplayType='3'or @DisplayType='12']"))
                {
                    // Picks the newest 清单附件 by Order_TimeStamp, compared as strings, which matches
                    // numeric order while the digit count stays equal; a 清单附件 must exist.
                    string v = DataModel<DModel>.Current.招标文件集.OrderByDescending(b => b.Order_TimeStamp).FirstOrDefault(p => p.类型 == EFileSort.清单附件).FilePath().MD5FileHash();

                    //封面，表单封面，总说明，清单
                    DocumentNode item1 = new DocumentNode(one.GetAttribute("FileCatalog"), one.GetAttribute("FileName")?.Trim());
                    item1.Tags.Add(new Tag("FileLx", one.ReadAttribute("FileLx")));
                    item1.Tags.Add(new Tag("DisplayType", one.GetAttribute("DisplayType").Trim()));
                    item1.OutFile = new G7Document()
                    {
                        DocumentID = item1.CalcDocumentID(),
                        IsNeedSignature = one.ReadAttribute("IsNeedQianZhang") == "1"
                    };
                    list.Add(item1);

                    DocumentNode item2 = new DocumentNode($"{item1.Catalog}.1", "封面");
                    item2.Tags = item1.Tags;
                    list.Add(item2);
                    string lastPath = Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "投标清单", "封面.html");
                    // Cover choice depends on 投标清单/封面.html under WorkDir, as on create.
                    if (File.Exists(lastPath))
                    {
                        list.Last().FileSegment = new 清单封面节点
                        {
                            DocumentID = list.Last().CalcDocumentID(),
                            Template = Path.Combine("投标清单", "封面.html"),
                            ZbTemplateMark = v
                        };
                    }
                    else
                    {
                        list.Last().FileSegment = new PDF节点
                        {
                            DocumentID = list.Last().CalcDocumentID(),
                            MustImport = true,
                            Edit = false,
                            ZbTemplateMark = v
                        };
                    }

                    DocumentNode item3 = new DocumentNode($"{item1.Catalog}.2", "总说明");
                    item3.Tags = item1.Tags;
                    list.Add(item3);
                    list.Last().FileSegment = new PDF节点
                    {
                        DocumentID = list.Last().CalcDocumentID(),
                        MustImport = false,
                        Edit = false,
                        ZbTemplateMark = v
                    };

                    DocumentNode item4 = new DocumentNode($"{item1.Catalog}.3", "投标清单");
                    item4.Tags = item1.Tags;
                    list.Add(item4);
                    list.Last().FileSegment = new 清单节点
                    {
                        DocumentID = list.Last().CalcDocumentID(),
                        MustImport = true,
                        Extensions = ServiceManager.Region.扩展名.投标清单文件,
                        ZbTemplateMark = v
                    };
                }
                #endregion

                GApplication.Invoke(() =>
                {
                    #region 发布前先对文件进行自动提取
                    // For each bill node whose ZbTemplateMark differs from the old node at the
                    // same catalog, the user's files are deleted: a cover through 清单封面节点, anything
                    // else through PDF节点.
                    foreach (DocumentNode one in list.ToArray())
                    {
                        if (one.FileSegment != null
                            && StructureModel<GModel>.Current.编制清单.Find(one.Catalog)?.FileSegment != null
                            && one.FileSegment.ZbTemplateMark != StructureModel<GModel>.Current.编制清单.Find(one.Catalog).FileSegment.ZbTemplateMark)
                        {
                            if (one.FileSegment is 清单封面节点)
                            {
                                清单封面节点 node = one.FileSegment as 清单封面节点;
                                node.ClearAndDeleteUserFileUserSourceFile();
                            }
                            else
                            {
                                PDF节点 node = one.FileSegment as PDF节点;
                                node.ClearAndDeleteUserFileUserSourceFile();
                            }
                        }
                        if (one.OutFile == null) continue;
                        // Outputs survive only when the old and new subtrees match; otherwise an
                        // existing output file is deleted.
                        if (StructureModel<GModel>.Current.编制清单.FindNodeTree(one).SortByCatalog().IsSameTreeWith(list.FindNodeTree(one).SortByCatalog())) continue;
                        if (one.OutFile.HasOutFile) one.OutFile.ClearAndDeleteOutFile();
                    }
                    #endregion

                    // The old bill tree is read above and only replaced afterwards.
                    StructureModel<GModel>.Current.编制清单.Clear();
                    StructureModel<GModel>.Current.编制清单.AddRange(list.SortByCatalog().MountChild());
                });
            }

            {
                // The signature tree is rebuilt from the just-replaced 编制文件 and 编制清单 in the same
                // way as on create.
                ObservableCollection<SignatureNode> list = new ObservableCollection<SignatureNode>();
                foreach (DocumentNode one in StructureModel<GModel>.Current.编制文件.ToArray())
                {
                    if (one.OutFile == null) continue;

                    ObservableCollection<DocumentNode> parents = StructureModel<GModel>.Current.编制文件.FindAllParents(one);
                    IEnumerable<DocumentNode> needs = parents?.Where(p => list.Find(p.Catalog) == null);
                    foreach (DocumentNode subone in needs)
                    {
                        list.Add(new SignatureNode
                        {
                            Catalog = subone.Catalog,
                            Title = subone.Title
                        });
                    }
                    list.Add(new SignatureNode
                    {
                        Catalog = one.Catalog,
                        Title = one.Title,
                        OutFile = one.OutFile
                    });
                }
                foreach (DocumentNode one in StructureModel<GModel>.Current.编制清单.ToArray())
                {
                    if (one.OutFile == null) continue;

                    ObservableCollection<DocumentNode> parents = StructureModel<GModel>.Current.编制清单.FindAllParents(one);
                    IEnumerable<DocumentNode> needs = parents?.Where(p => list.Find(p.Catalog) == null);
                    foreach (DocumentNode subone in needs)
                    {
                        list.Add(new SignatureNode
                        {
                            Catalog = subone.Catalog,
                            Title = subone.Title
                        });
                    }
                    list.Add(new SignatureNode
                    {
                        Catalog = one.Catalog,
                        Title = one.Title,
                        OutFile = one.OutFile
                    });
                }
                // Replaces 签章文件 sorted by catalog and mounted as a tree.
                GApplication.Invoke(() =>
                {
                    StructureModel<GModel>.Current.签章文件.Clear();
                    StructureModel<GModel>.Current.签章文件.AddRange(list.SortByCatalog().MountChild());
                });
            }
            #endregion
        }

        /// <summary>
        /// 校验相对路径位于解压目录内，返回原相对路径
        /// </summary>
        /// <param name="relative"></param>
        private string EnsureInUnZipDir(string relative)
        {
            // Null passes through unchanged, so callers get null back rather than an exception.
            if (relative == null) return relative;
            // Normalises the base to exactly one trailing separator, so a sibling such as
            // "...\招标书x" cannot pass a prefix test against "...\招标书".
            string baseDir = Path.GetFullPath(this.UnZipDir).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            // GetFullPath resolves ".." segments, and Path.Combine returns a rooted argument
            // unchanged, so absolute inputs are tested by where they really point.
            string full = Path.GetFullPath(Path.Combine(baseDir, relative));
            // Comparison ignores case; e.g. "sub\a.xml" passes, while "..\a.xml" resolves above
            // the base and throws.
            if (!full.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase)) throw new Exception($"文件路径无效：{relative}");
            // Returns the caller's relative string, not the resolved full path, so stored paths
            // stay relative.
            return relative;
        }

        /// <summary>
        /// 创建“其他材料”
        /// </summary>
        /// <param name="parentcatalog"></param>
        private void CreateOtherNodeAtLastChild(ObservableCollection<DocumentNode> list, string parentcatalog)
        {
            // The node gets no FileSegment or OutFile, so it appears in neither the template nor
            // the signature handling; only its add-child button is turned on.
            DocumentNode newnode = new DocumentNode(parentcatalog, "其他材料");
            newnode.Tags.Add(new Tag("FileLx", "12"));
            newnode.Tags.Add(new Tag("DisplayType", "-1"));
            newnode.AndNodeButtonVisible = true;
            list.Add(newnode);
        }

        /// <summary>
        /// 新增电子保函节点
        /// </summary>
        /// <param name="list"></param>
        private DocumentNode CreateFixedGuaranteeDocumentNodeAtLastChild(ObservableCollection<DocumentNode> list, string parentcatalog)
        {
            // Siblings are the entries whose catalog starts with parentcatalog plus a dot and that
            // sit one level deeper as measured by IndexsOf('.'), e.g. under "1" a "1.2" counts but
            // "11.1" does not; CalcContinueCatalog(true) derives the new catalog from them.
            DocumentNode firstnode = new DocumentNode($"{list.Where(p => p.Catalog.StartsWith($"{parentcatalog}.") && p.Catalog.IndexsOf('.').Count == parentcatalog.IndexsOf('.').Count + 1).CalcContinueCatalog(true)}", "电子保函");
            firstnode.Tags.Add(new Tag("FileLx", "12"));
            firstnode.Tags.Add(new Tag("DisplayType", "25"));
            // A mandatory PDF import whose template name is {DocumentID}.pdf under 示范文本; no
            // template content is written for it here.
            firstnode.FileSegment = new PDF节点
            {
                DocumentID = firstnode.CalcDocumentID(),
                MustImport = true,
                Template = Path.Combine("示范文本", $"{firstnode.CalcDocumentID()}.pdf"),
                ZbTemplateMark = "".MD5StringHash()
            };
            // IsNeedSignature false, so the node enters the signature tree as an output that does
            // not have to be signed.
            firstnode.OutFile = new G7Document()
            {
                DocumentID = firstnode.CalcDocumentID(),
                IsNeedSignature = false
            };
            // The caller adds the node to the list itself.
            return firstnode;
        }
    }
}
