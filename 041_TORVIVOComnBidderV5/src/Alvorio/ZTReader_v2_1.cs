/*
 * Reads a tender package (ZBFile root) or clarification package (DYFile root), decodes its Base64
 * zip payload into a folder under the solution's work directory, and fills
 * DataModel<DModel>.Current and StructureModel<GModel>.Current from the section's PBZB XML. From
 * that XML it builds project fields, the tender file list, extension and opening info, material
 * requirements, the editable document tree, the bill tree and a signature tree. ImportToDB starts
 * a project and replaces these lists. ImportAndUpdateDY applies a later clarification to the same
 * project: it rejects packages for other sections or already imported ones, appends to the file
 * list, and deletes produced outputs whose subtree changed. Both assign UnZipZBFolder before using
 * UnZipDir, pass archive-relative names through InUnZipDir, and swap bound collections inside
 * GApplication.Invoke.
 */
using TORVIVO.Framework;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Xml;

namespace TORVIVO.ComnBidderV5.Alvorio
{
    /// <summary>
    /// Keeps no state but UnZipZBFolder, which each import assigns before it touches UnZipDir.
    /// File-tree paths are built by combining that folder name with archive-relative names, so a
    /// later clarification import on the same instance extracts into a fresh folder and leaves
    /// earlier folders in place.
    /// </summary>
    public class ZTReader_v2_1 : IComnReader
    {
        /// <summary>
        /// 解压文件目录
        /// </summary>
        public string UnZipDir
        {
            get
            {
                // Recomputed on every read from the current solution's work directory, so it
                // follows whichever solution is current. UnZipZBFolder starts unset, so read this
                // only after an import has assigned the folder name.
                return Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, UnZipZBFolder);
            }
        }
        /// <summary>
        /// 解压ZB文件夹名
        /// </summary>
        public string UnZipZBFolder { get; private set; }
        /// <summary>
        /// Creates a project from a tender or clarification package. It parses the outer XML,
        /// extracts the Base64 zip into UnZipDir, and picks the section's PBZB file, asking the
        /// user when there are several. It then fills the project fields and rebuilds the file
        /// list, info lists, document tree, bill tree and signature tree, in that order. An
        /// exception stops the import where it occurs; a failure after extraction leaves the newly
        /// extracted folder behind.
        /// </summary>
        public void ImportToDB(string zbfile)
        {
            /*
             * 解码/解压/读取文件
             * 读取项目信息
             * 读取技术部分
             */
            G7EnumDic.InitTemplates();
            // A first import extracts into this fixed folder. The relative 路径 values and 招标文件位置
            // below begin with it, while ImportAndUpdateDY switches to a numbered clarification
            // folder instead.
            UnZipZBFolder = "招标书";
            XmlDocument xmldocument = new XmlDocument();
            xmldocument.Load(zbfile);
            // Either root form is accepted, and the ZBFile node wins when both exist. If neither
            // content node exists, the null-conditional yields null, which the next check reports
            // as corruption just like an empty payload.
            string FileBase64 = (xmldocument.SelectSingleNode("ZBFile/ZBFileContent") ?? xmldocument.SelectSingleNode("DYFile/DYFileContent"))?.InnerText;
            if (string.IsNullOrEmpty(FileBase64)) throw new Exception("文件信息损坏：FileContent为空！");

            // Reaching this point means one of the two content nodes was found, so a missing
            // ZBFile node means the DYFile form. The flag changes the top-level menu title of the
            // file items and decides whether the clarification time is read.
            bool isDYFile = xmldocument.SelectSingleNode("ZBFile") == null;

            string guid = (xmldocument.SelectSingleNode("ZBFile/ZBGuid") ?? xmldocument.SelectSingleNode("DYFile/DYGuid"))?.InnerText;

            // The package's own identifier is recorded here even for a ZBFile. ImportAndUpdateDY
            // treats a non-empty value as the list of imported identifiers and rejects a package
            // whose DYGuid is contained in it.
            DataModel<DModel>.Current.答疑文件标识 = guid;
            if (isDYFile)
            {
                // Kept as raw text. ImportAndUpdateDY parses it with Convert.ToDateTime to detect
                // a later import that carries an earlier creation time.
                DataModel<DModel>.Current.答疑时间 = xmldocument.SelectSingleNode("DYFile/CreateData")?.InnerText;
            }

            // The folder is removed and recreated before extraction, so files left by an earlier
            // import into the same folder do not mix with this package's files.
            GFileHelper.DirectoryDelete(UnZipDir, 5);
            GFileHelper.DirectoryCreate(UnZipDir, 5);

            /*招标文件*/
            ZipHelper.UnZipFileBase64(FileBase64, UnZipDir, true);

            // Section codes and names arrive as ★-separated strings and are paired by position.
            // Empty pieces are dropped, so a trailing separator does no harm; for example,
            // "A01★A02★" gives two codes. Both nodes must exist, since InnerText is read directly
            // on the selected node.
            string[] bidnodes = (xmldocument.SelectSingleNode("ZBFile/BiaoDuanNo") ?? xmldocument.SelectSingleNode("DYFile/BiaoDuanNo")).InnerText.Split('★').Where(p => !string.IsNullOrEmpty(p)).ToArray();
            string[] bidtitles = (xmldocument.SelectSingleNode("ZBFile/BiaoDuanName") ?? xmldocument.SelectSingleNode("DYFile/BiaoDuanName")).InnerText.Split('★').Where(p => !string.IsNullOrEmpty(p)).ToArray();
            // A single-section package carries one PBZB.xml at the archive root; the multi-section
            // branch below replaces this with a section-specific file.
            string PBZBFile = Path.Combine(UnZipDir, @"PBZB.xml");
            // With two or more codes the user must choose a section. A package listing one
            // section, or none after filtering, keeps the default file name.
            if (bidnodes.Length > 1)
            {
                // Each code becomes both id and code of an entry, with the name taken from the
                // same index of bidtitles. The title list must therefore be at least as long as
                // the code list, or the indexing throws.
                JsBusinessAdapter b = ServiceManager.g7JsAdapter.business as JsBusinessAdapter;
                for (int _i = 0; _i < bidnodes.Length; _i++)
                {
                    b.init.BiaoDuan.Add(new BiaoDuanItem() { id = bidnodes[_i], code = bidnodes[_i], name = bidtitles[_i] });
                }
                // A cancelled or closed dialog aborts the import with an exception; by then the
                // archive is already extracted into UnZipDir.
                if (!GMessageHelper.ShowDialogWithBg(ServiceManager.CreateWindow(new WebBrowserDialogPageModel("business", LocalWeb.ResourcePath("Resource/selectPackage.html"), 800, 700, $"请选择标段（包）创建文件：")))) throw new Exception("新建失败，没有选择标段（包）！");
                // The chosen code forms the name PBZB_<code>.xml; for example, code A02 gives
                // PBZB_A02.xml. InUnZipDir rejects the name if it would resolve outside the
                // extraction folder before it is combined with that folder.
                PBZBFile = Path.Combine(UnZipDir, InUnZipDir($"PBZB_{b.init.SelectedBiaoDuan.code}.xml"));
            }
            /*读取标段信息文件*/
            if (!File.Exists(PBZBFile)) throw new Exception("招标文件缺失PBZB.xml！");
            XmlDocument PBZBxmldocument = new XmlDocument();
            PBZBxmldocument.Load(PBZBFile);
            // The section file must exist and have a XiangMuInfo root. Everything read afterwards,
            // from project fields to the document trees, comes from this XMXX node rather than the
            // outer package.
            XmlNode XMXX = PBZBxmldocument.SelectSingleNode("XiangMuInfo");
            if (XMXX == null) throw new Exception("招标文件损坏,无法解析！");
            /*拷贝zb文件到工作目录*/
            GFileHelper.FileCopy(zbfile, Path.Combine(UnZipDir, Path.GetFileName(zbfile)), 5);
            DataModel<DModel>.Current.招标文件位置 = Path.Combine(UnZipZBFolder, Path.GetFileName(zbfile));
            // The creation time uses local time in a sortable pattern with no time zone. A fresh
            // GUID becomes the project identifier, so importing the same package twice yields two
            // distinct projects.
            DataModel<DModel>.Current.创建时间 = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
            DataModel<DModel>.Current.工程标识 = Guid.NewGuid().ToString();


            // The public key and its CAType attribute come from whichever root is present. The
            // attribute is written only when the key node exists, and GetAttribute gives an empty
            // string when the node lacks CAType.
            DataModel<DModel>.Current.招标加密公钥 = (xmldocument.SelectSingleNode("ZBFile/ZBREncryptPublicKey") ?? xmldocument.SelectSingleNode("DYFile/ZBREncryptPublicKey"))?.InnerText;
            // 招标文件标识 receives the same identifier that was stored in 答疑文件标识 above.
            DataModel<DModel>.Current.招标文件标识 = (xmldocument.SelectSingleNode("ZBFile/ZBGuid") ?? xmldocument.SelectSingleNode("DYFile/DYGuid"))?.InnerText;
            var zbEncryptPublicKey = (XmlElement)(xmldocument.SelectSingleNode("ZBFile/ZBREncryptPublicKey") ?? xmldocument.SelectSingleNode("DYFile/ZBREncryptPublicKey"));
            if (zbEncryptPublicKey != null) DataModel<DModel>.Current.WriteValue("招标加密公钥CA锁类型", zbEncryptPublicKey.GetAttribute("CAType"));
            // Seven fixed keys are appended to 招标信息 without clearing it first, and their order
            // here is their display order. The 评标办法名称 entry is taken out again further down when
            // no evaluation method name can be found.
            StructureModel<GModel>.Current.招标信息.Add(new G8Item("项目名称"));
            StructureModel<GModel>.Current.招标信息.Add(new G8Item("标段编号"));
            StructureModel<GModel>.Current.招标信息.Add(new G8Item("标段名称"));
            StructureModel<GModel>.Current.招标信息.Add(new G8Item("招标人"));
            StructureModel<GModel>.Current.招标信息.Add(new G8Item("招标代理"));
            StructureModel<GModel>.Current.招标信息.Add(new G8Item("范本名称"));
            StructureModel<GModel>.Current.招标信息.Add(new G8Item("评标办法名称"));
            /*扩展信息*/
            {
                // Every ZBInfoMx bookmark becomes an item named by BookMarkName, with MarkValue as
                // its text. The raw attributes, including the Xh sequence number, are also copied
                // into tags.
                List<G8Item> list = new List<G8Item>();
                foreach (XmlElement markNode in XMXX.SelectNodes(@"BiaoShu/ZBInfo/ZBInfoMx"))
                {
                    G8Item g8 = new G8Item();
                    g8.Name = markNode.ReadAttribute(@"BookMarkName");
                    g8.Text = markNode.ReadAttribute(@"MarkValue");
                    g8.From = @"ZBInfo";
                    g8.Tags.Add(new Tag(@"Xh", markNode.ReadAttribute(@"Xh")));
                    g8.Tags.Add(new Tag(@"BookMarkName", markNode.ReadAttribute(@"BookMarkName")));
                    g8.Tags.Add(new Tag(@"MarkValue", markNode.ReadAttribute(@"MarkValue")));
                    list.Add(g8);
                }
                // The list is built separately and swapped in through GApplication.Invoke in one
                // step, replacing any earlier extension info rather than merging with it.
                GApplication.Invoke(() =>
                {
                    StructureModel<GModel>.Current.招标扩展信息.Clear();
                    StructureModel<GModel>.Current.招标扩展信息.AddRange(list);
                });
            }

            /*创建文件树*/
            {
                List<文件项> list = new List<文件项>();
                string guicaiName = "答疑文件";
                // orderNumber is the count of milliseconds since the Unix epoch in UTC, as a
                // decimal string. Every item from this import shares it and groupguid, and
                // ImportAndUpdateDY sorts on it to pick the newest bill attachment.
                string orderNumber = Convert.ToInt64((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalMilliseconds).ToString();
                string groupguid = GuidHelper.GetGuidN();
                /*添加首页和附件*/
                XmlNode TenderNode = XMXX.SelectSingleNode("BiaoShu/ZBFileTender");
                // Clarification body files (TenderLx 8) are added first. In XPath 1.0 an absent
                // attribute makes both ='8' and !='8' false, so a ZBFile node with no TenderLx is
                // skipped by both loops and never reaches the default case.
                foreach (XmlNode node in TenderNode.SelectNodes("ZBFile[@TenderLx='8']"))
                {
                    文件项 item;
                    list.Add(item = new 文件项()
                    {
                        标题 = node.ReadNodeAttribute("FileName"),
                        路径 = Path.Combine(UnZipZBFolder, InUnZipDir(node.ReadNodeAttribute("TenderName"))),
                        类型 = EFileSort.答疑正文,
                        Order_TimeStamp = orderNumber,
                        Group_GUID = groupguid,
                        一级菜单标题 = isDYFile ? guicaiName : "招标文件"
                    });
                }
                foreach (XmlNode node in TenderNode.SelectNodes("ZBFile[@TenderLx!='8']"))
                {
                    文件项 item = new 文件项()
                    {
                        标题 = node.ReadNodeAttribute("FileName"),
                        路径 = Path.Combine(UnZipZBFolder, InUnZipDir(node.ReadNodeAttribute("TenderName")))
                    };
                    // Each remaining TenderLx maps to one file category. Any value outside 1, 2,
                    // 8, 9 and 99 throws G7Exception naming it, which aborts the whole import.
                    switch (node.ReadNodeAttribute("TenderLx"))
                    {
                        case "1":
                            item.类型 = EFileSort.招标正文;
                            break;
                        case "2":
                            item.类型 = EFileSort.清单正文;
                            break;
                        case "8":
                            item.类型 = EFileSort.答疑正文;
                            break;
                        case "9":
                            item.类型 = EFileSort.招标附件;
                            break;
                        case "99":
                            {
                                item.类型 = EFileSort.清单附件;

                                // A bill attachment that is a zip or rar archive is redirected to
                                // the bill file named inside it. This happens only for packages
                                // whose UseZBTempCode matches this code case-insensitively, and
                                // only when the summary XML exists; otherwise the path keeps
                                // pointing at the archive.
                                if(GFileHelper.IsZipRarName(item.路径))
                                {
                                    var code = XMXX.ReadNodeAttribute("UseZBTempCode");
                                    if(code.ToUpper()=="HLJFJSLGLZHSHY")
                                    {
                                        var folderFN= Path.GetFileNameWithoutExtension(node.ReadNodeAttribute("TenderName"));

                                        // The summary is looked for in a folder named after the
                                        // archive without its extension; for example, TenderName
                                        // qd.zip gives UnZipDir\qd\工程量清单汇总表.xml.
                                        var xmlFns= Path.Combine(UnZipDir, folderFN, @"工程量清单汇总表.xml");

                                        if (File.Exists(xmlFns))
                                        {
                                            XmlDocument temXml = new XmlDocument();
                                            temXml.Load(xmlFns);

                                            // The qdname attribute of the first HuiZongBiaoMx
                                            // names the bill file. With qdname a.xml, the path
                                            // becomes 招标书\qd\a.xml once InUnZipDir has checked it
                                            // stays inside the extraction folder.
                                            var qdName= temXml.SelectSingleNode("HuiZongBiao/HuiZongBiaoMx").ReadNodeAttribute("qdname");
                                            
                                            item.路径 = Path.Combine(UnZipZBFolder, InUnZipDir(Path.Combine(folderFN, qdName)));
                                        }
                                    }
                                }
                                break;
                            }
                        default:
                            throw new G7Exception($"无法识别的招标文件附件类型[{node.ReadNodeAttribute("TenderLx")}]");
                    }
                    // The grouping fields are filled after the switch, so every accepted type gets
                    // the same timestamp, group and menu title as the clarification bodies.
                    item.Order_TimeStamp = orderNumber;
                    item.Group_GUID = groupguid;
                    item.一级菜单标题 = isDYFile ? guicaiName : "招标文件";
                    list.Add(item);
                }
                /*添加CAD图纸*/
                XmlNode CADNode = XMXX.SelectSingleNode("BiaoShu/ZBFileCAD");
                // The drawing branch is added only when ZBFileCAD has at least one CADMuLu. It
                // forms a three-level tree: one 设计图纸 root, a child per CADMuLu and a grandchild
                // per CADFile. Only the leaves get a 路径, taken directly from CADFileName without
                // the folder prefix.
                if (CADNode != null && CADNode.SelectNodes("CADMuLu").Count > 0)
                {
                    文件项 item = new 文件项()
                    {
                        标题 = "设计图纸",
                        类型 = EFileSort.设计图纸
                    };
                    item.Order_TimeStamp = orderNumber;
                    item.Group_GUID = groupguid;
                    item.一级菜单标题 = isDYFile ? guicaiName : "招标文件";
                    list.Add(item);
                    foreach (XmlNode node in CADNode.SelectNodes("CADMuLu"))
                    {
                        文件项 item1 = new 文件项()
                        {
                            标题 = node.ReadNodeAttribute("MuLuName"),
                            类型 = EFileSort.设计图纸
                        };
                        item1.Order_TimeStamp = orderNumber;
                        item1.Group_GUID = groupguid;
                        item1.一级菜单标题 = isDYFile ? guicaiName : "招标文件";
                        item.文件项子项集合.Add(item1);
                        foreach (XmlNode node1 in node.SelectNodes("CADFile"))
                        {
                            文件项 item2 = new 文件项()
                            {
                                标题 = node1.ReadNodeAttribute("CADTenderName"),
                                路径 = node1.ReadNodeAttribute("CADFileName"),
                                类型 = EFileSort.设计图纸
                            };
                            item2.Order_TimeStamp = orderNumber;
                            item2.Group_GUID = groupguid;
                            item2.一级菜单标题 = isDYFile ? guicaiName : "招标文件";
                            item1.文件项子项集合.Add(item2);
                        }

                    }
                }
                // 招标文件集 is cleared and refilled, so a new project lists only this package's files.
                GApplication.Invoke(() =>
                {
                    DataModel<DModel>.Current.招标文件集.Clear();
                    DataModel<DModel>.Current.招标文件集.AddRange(list);
                });
            }
            /*读取招标项目信息*/
            DataModel<DModel>.Current.地区 = XMXX.ReadNodeAttribute("AreaName");
            DataModel<DModel>.Current.项目编号 = XMXX.ReadNodeAttribute("XiangMuBM") ?? XMXX.ReadNodeAttribute("BiaoDuanBM");
            DataModel<DModel>.Current.项目名称 = XMXX.ReadNodeAttribute("XiangMuMC");
            DataModel<DModel>.Current.标段编号 = XMXX.ReadNodeAttribute("BiaoDuanBM");
            DataModel<DModel>.Current.标段名称 = XMXX.ReadNodeAttribute("BiaoDuanMC");
            DataModel<DModel>.Current.招标人 = XMXX.ReadNodeAttribute("JianSheDW");
            DataModel<DModel>.Current.招标代理 = XMXX.ReadNodeAttribute("ZhaoBiaoDL");
            /*范本*/
            DataModel<DModel>.Current.范本编号 = XMXX.ReadNodeAttribute("UseZBTempCode");
            DataModel<DModel>.Current.范本名称 = XMXX.ReadNodeAttribute("UseZBTempName");
            /*评标办法*/
            DataModel<DModel>.Current.评标办法编号 = XMXX.ReadXPathNodeAttribute("BiaoShu/PFMethod/PBBFSet", "PBBFCode");
            DataModel<DModel>.Current.评标办法名称 = XMXX.ReadXPathNodeAttribute("BiaoShu/PFMethod/PBBFSet", "PBBFName");
            DataModel<DModel>.Current.是否技术标暗标 = XMXX.ReadXPathNodeAttribute("BiaoShu/PFMethod/PBBFSet", "TechAB") == "1";
            DataModel<DModel>.Current.是否双信封开标 = XMXX.ReadXPathNodeAttribute("BiaoShu/PFMethod/PBBFSet", "bIsNeedShuangXinFeng") == "1";
            // The opening time comes from the 开标时间完整 bookmark and stays null when that bookmark is
            // absent.
            DataModel<DModel>.Current.开标时间 = XMXX.SelectSingleNode(@"BiaoShu/ZBInfo/ZBInfoMx[@BookMarkName='开标时间完整']")?.ReadNodeAttribute("MarkValue");
            // When PBBFSet gives no method name, the PBBFCnName bookmark is tried. If that is also
            // empty, the fixed 评标办法名称 key added above is removed from 招标信息.
            if (string.IsNullOrEmpty(DataModel<DModel>.Current.评标办法名称)) DataModel<DModel>.Current.评标办法名称 = XMXX.SelectSingleNode(@"BiaoShu/ZBInfo/ZBInfoMx[@BookMarkName='PBBFCnName']")?.ReadNodeAttribute("MarkValue");
            if (string.IsNullOrEmpty(DataModel<DModel>.Current.评标办法名称)) StructureModel<GModel>.Current.招标信息.Remove(p => p.Name == "评标办法名称");
            //  开标信息
            {
                List<G8Item> list = new List<G8Item>();
                // 开标信息来源 is a comma-separated list of sources tried in order, and the first source
                // that produces at least one item ends the loop. For example, "招标文件,本地配置" uses the
                // KBInfoMX rows and falls back to the configured items only when the file has
                // none. Unknown source names are ignored; if no source yields anything, the
                // opening info becomes empty.
                foreach (var item in StructureModel<GModel>.Current.开标信息来源.Split(','))
                {
                    if (item == "本地配置")
                    {
                        // The configured items are copied by reference into a separate list, so
                        // clearing 开标信息 afterwards does not lose them before they are added back.
                        foreach (G8Item g8 in StructureModel<GModel>.Current.开标信息)
                        {
                            list.Add(g8);
                        }
                        if (list.Count > 0) break;
                    }
                    if (item == "招标文件")
                    {
                        foreach (XmlElement node in XMXX.SelectNodes(@"JingJiBiao/KBInfo/KBInfoMX"))
                        {
                            G8Item g8 = new G8Item();
                            // The item name is derived by EpointComn.ConvertOpeningSort from the
                            // remark and the MC text. MC itself becomes the display text, DW
                            // becomes the unit, and all raw attributes are kept as tags.
                            g8.Name = EpointComn.ConvertOpeningSort(node.ReadAttribute(@"AttributeBeiZhu"), node.ReadAttribute(@"MC"));
                            g8.Text = node.ReadAttribute(@"MC");
                            g8.From = @"BidOpening";
                            g8.Unit = node.ReadAttribute(@"DW");
                            g8.Tags.Add(new Tag(@"ID", node.ReadAttribute(@"ID")));
                            g8.Tags.Add(new Tag(@"MC", node.ReadAttribute(@"MC")));
                            g8.Tags.Add(new Tag(@"AttributeBeiZhu", node.ReadAttribute(@"AttributeBeiZhu")));
                            g8.Tags.Add(new Tag(@"DW", node.ReadAttribute(@"DW")));
                            g8.Tags.Add(new Tag(@"Type", node.ReadAttribute(@"Type")));
                            // Opening items belong to stage 2 under two-envelope opening and to
                            // stage 1 otherwise.
                            g8.Stage = DataModel<DModel>.Current.是否双信封开标 ? 2 : 1;
                            list.Add(g8);
                        }
                        if (list.Count > 0) break;
                    }
                }
                GApplication.Invoke(() =>
                {
                    StructureModel<GModel>.Current.开标信息.Clear();
                    StructureModel<GModel>.Current.开标信息.AddRange(list);
                });
            }
            //  范本资料要求
            {
                List<G8Item> list = new List<G8Item>();
                // Requirement items are named parent type, dot, child type; for example, parent
                // ZLLX A with child ZLLX 3 gives A.3. tmpdic collects the ZLMC names per parent
                // type with a trailing comma, so X then Y under A become "X,Y,".
                Dictionary<string, string> tmpdic = new Dictionary<string, string>();
                foreach (XmlElement type in XMXX.SelectNodes(@"BiaoShu/NetFile/NetFileBT"))
                {
                    string pzllx = type.ReadAttribute(@"ZLLX");
                    foreach (XmlElement item in type.SelectNodes(@"NetFileMX"))
                    {
                        var g8 = new G8Item();
                        g8.Name = $"{pzllx}.{item.ReadAttribute(@"ZLLX")}";
                        g8.Text = item.ReadAttribute(@"ZLMC");
                        g8.Tags.Add(new Tag(@"PZLLX", pzllx));
                        g8.Tags.Add(new Tag(@"ZLLX", item.ReadAttribute(@"ZLLX")));
                        g8.Tags.Add(new Tag(@"ZLMC", item.ReadAttribute(@"ZLMC")));
                        list.Add(g8);
                        tmpdic.AddOrUpdate(pzllx, tmpdic.TryGetValue(pzllx, "") + $"{item.ReadAttribute(@"ZLMC")},");
                    }
                }
                GApplication.Invoke(() =>
                {
                    DataModel<DModel>.Current.资料要求列表.Clear();
                    DataModel<DModel>.Current.资料要求列表.AddRange(list);
                    foreach (var item in tmpdic)
                    {
                        // Each parent type is written as 资料要求_<type> with the trailing comma
                        // trimmed, so "X,Y," is stored as "X,Y".
                        DataModel<DModel>.Current.WriteValue($"资料要求_{item.Key}", item.Value.TrimEnd(','));
                    }
                });
            }
            /*判断是否多阶段*/
            List<Dictionary<string, string>> listTechs = new List<Dictionary<string, string>>();
            // Review stages come first from the TechCS rows, whose name attribute is spelled Psys.
            // Each entry also records its source as TBFileLx, so the stage nodes can be tagged
            // with it.
            foreach (XmlElement node in XMXX.SelectNodes(@"BiaoShu/PFMethod/XXPS/TechPS/TechCS"))
            {
                listTechs.Add(new Dictionary<string, string>() { { "Xh", node.GetAttribute("Xh") }, { "PSYS", node.GetAttribute("Psys") }, { "PFDMapUrl", node.GetAttribute("PFDMapUrl") }, { "TBFileLx", "TechCS" } });
            }
            // CBPS rows of PSType 7 (attribute PSYS) are used when there are no TechCS rows, or
            // are appended to them when 技术标多阶段评审 is set.
            if (listTechs.Count <= 0 || StructureModel<GModel>.Current.技术标多阶段评审)
            {
                foreach (XmlElement node in XMXX.SelectNodes(@"BiaoShu/PFMethod/CBPS[@PSType=7]/CBPSMX"))
                {
                    listTechs.Add(new Dictionary<string, string>() { { "Xh", node.GetAttribute("Xh") }, { "PSYS", node.GetAttribute("PSYS") }, { "PFDMapUrl", node.GetAttribute("PFDMapUrl") }, { "TBFileLx", "CBPSMX" } });
                }
            }
            //  删除子阶段
            foreach (var one in listTechs.ToArray())
            {
                // A stage is dropped when another stage's Xh starts with its own Xh plus a dot, so
                // only the deepest stages remain. For example, 1, 1.1 and 1.2 leave 1.1 and 1.2,
                // while 1 and 10 both stay, because "10" does not start with "1.". Looping over a
                // copy allows entries to be removed from listTechs during the loop.
                if (listTechs.Contains(p => p["Xh"].StartsWith(one["Xh"] + ".")))
                {
                    listTechs.Remove(one);
                }
            }
            // 创建子树
            {
                // tmpdic here collects debug template names only. Up to three TBFileMx rows are
                // processed at a time, so nodes reach the shared list in no fixed order; every
                // addition goes through locker, and the list is sorted by catalog before it is
                // published.
                Dictionary<string, string> tmpdic = new Dictionary<string, string>();
                ObservableCollection<DocumentNode> list = new ObservableCollection<DocumentNode>();
                XmlNodeList TBFileMxNodes = XMXX.SelectNodes("BiaoShu/TBFileTender/TBFileMx");
                object locker = new object();
                var ParallelResult=Parallel.For(0, TBFileMxNodes.Count, new ParallelOptions() { MaxDegreeOfParallelism = 3 }, item =>
                 {
                     var node = TBFileMxNodes[item] as XmlElement;
                     string DisplayType = node.GetAttribute("DisplayType").Trim();
                     // Rows of DisplayType 3 and 12 produce no node here; the bill block further
                     // down builds them.
                     if (DisplayType == "3" || DisplayType == "12") return;
                     /*创建节点*/
                     var aNode = new DocumentNode(node.GetAttribute("FileCatalog"), node.GetAttribute("FileName")?.Trim());
                     aNode.Tags.Add(new Tag("FileLx", node.ReadAttribute("FileLx").Trim()));
                     aNode.Tags.Add(new Tag("DisplayType", node.GetAttribute("DisplayType").Trim()));
                     //  比较原模板
                     if (ServiceManager.IsDebug)
                     {
                         // In debug runs the embedded template is also written to TMP_ZB_TEMPLATE,
                         // named by 范本名称, the document id and the detected extension. HTML
                         // templates are recorded in tmpdic keyed by 范本名称_<title>, and
                         // Dictionary.Add throws if two rows share a title.
                         string fileB64 = node.GetAttribute("FileBase64")?.Trim();
                         if (!string.IsNullOrEmpty(fileB64)) EpointComn.Base64StrToFile(fileB64, Path.Combine(UnZipDir, "TMP_ZB_TEMPLATE", $"{DataModel<DModel>.Current.范本名称}_{aNode.CalcDocumentID()}{EpointComn.GetFileExt(fileB64)}"));
                         if (!string.IsNullOrEmpty(fileB64) && EpointComn.GetFileExt(fileB64).ToLower().Contains("htm"))
                         {
                             tmpdic.Add($"{DataModel<DModel>.Current.范本名称}_{aNode.Title}", $"{DataModel<DModel>.Current.范本名称}_{aNode.CalcDocumentID()}{EpointComn.GetFileExt(fileB64)}");
                             // In development the same mapping is merged into G7EnumDic.范本, which
                             // the template lookup further down consults.
                             if (ServiceManager.IsInDevelop) G7EnumDic.范本.AddOrUpdate($"{DataModel<DModel>.Current.范本名称}_{aNode.Title}", $"{DataModel<DModel>.Current.范本名称}_{aNode.CalcDocumentID()}{EpointComn.GetFileExt(fileB64)}");
                         }
                     }
                     /*添加资料和输出*/
                     if (DisplayType == "1" && StructureModel<GModel>.Current.技术标类型 == "招标条款")
                     {
                         // Under the 招标条款 technical bid type, a DisplayType 1 row becomes a plain
                         // parent with one child per review stage. A row that needs a seal while
                         // the technical bid is anonymous only triggers a warning, and the import
                         // continues.
                         if (node.ReadAttribute(@"IsNeedQianZhang") == "1" && DataModel<DModel>.Current.是否技术标暗标) GMessageHelper.ShowWarningInfo("招标文件设置了技术标暗标需要签章，会导致工具无法签章，请联系招标代理。");
                         /*创建子节点*/
                         if (listTechs.Count <= 0) listTechs.Add(new Dictionary<string, string>() { { "Xh", "1" }, { "PSYS", aNode.Title } });
                         // If no review stage was found, a single stage numbered 1 and titled like
                         // the row is added, so the row still gets one child. The row's Base64
                         // content is hashed as the template mark of every stage node, but no
                         // template file is written for them.
                         string fileB64 = node.GetAttribute("FileBase64")?.Trim();
                         for (int _i = 0; _i < listTechs.Count; _i++)
                         {
                             string stageName = listTechs[_i]["PSYS"];
                             // Stage children get two-digit suffixes from their position; for
                             // example, a row with catalog 3 and two stages gives 3.01 and 3.02.
                             // The tags are copied into new Tag objects, so each child owns its
                             // own set.
                             var sNode = new DocumentNode($"{aNode.Catalog}.{(_i + 1).ToString("00")}", stageName);
                             foreach (var a in aNode.Tags) sNode.Tags.Add(new Tag(a.Key, a.Value));
                             sNode.FileSegment = new 技术标节点()
                             {
                                 DocumentID = sNode.CalcDocumentID(),
                                 MustImport = true,
                                 ZbTemplateMark = SecurityHelper.MD5StringHash(fileB64)
                             };
                             // Each stage child gets its own output document. It needs a signature
                             // when IsNeedQianZhang is 1 and is marked unable to sign when the
                             // technical bid is anonymous.
                             sNode.OutFile = new G7Document()
                             {
                                 DocumentID = sNode.CalcDocumentID(),
                                 IsNeedSignature = node.ReadAttribute(@"IsNeedQianZhang") == "1",
                                 IsUnableSignature = DataModel<DModel>.Current.是否技术标暗标
                             };
                             // Only stages read from TechCS or CBPSMX carry TBFileLx, so the
                             // fallback stage gets no 文件来源类型 tag.
                             if (listTechs[_i].ContainsKey("TBFileLx")) sNode.Tags.Add(new Tag("文件来源类型", listTechs[_i]["TBFileLx"]));
                             lock (locker)
                             {
                                 list.Add(sNode);
                             }
                         }
                     }
                     else if (DisplayType == "1")
                     {
                         // Under other technical bid types, the DisplayType 1 row itself holds the
                         // technical segment. Its template is named by the document id plus the
                         // extension EpointComn.GetFileExt detects in the Base64 data, and the
                         // decoded content is written to that template path.
                         if (node.ReadAttribute(@"IsNeedQianZhang") == "1" && DataModel<DModel>.Current.是否技术标暗标) GMessageHelper.ShowWarningInfo("招标文件设置了技术标暗标需要签章，会导致工具无法签章，请联系招标代理。");
                         string fileB64 = node.GetAttribute("FileBase64")?.Trim();
                         string extname = EpointComn.GetFileExt(fileB64);
                         aNode.FileSegment = new 技术标节点()
                         {
                             DocumentID = aNode.CalcDocumentID(),
                             MustImport = true,
                             Template = Path.Combine("示范文本", $"{aNode.CalcDocumentID()}{extname}"),
                             ZbTemplateMark = SecurityHelper.MD5StringHash(fileB64)
                         };
                         aNode.OutFile = new G7Document()
                         {
                             DocumentID = aNode.CalcDocumentID(),
                             IsNeedSignature = node.ReadAttribute(@"IsNeedQianZhang") == "1",
                             IsUnableSignature = DataModel<DModel>.Current.是否技术标暗标
                         };
                         EpointComn.Base64StrToFile(fileB64, aNode.FileSegment.TemplateFilePath());
                     }
                     /*通用格式*/
                     if (DisplayType == "10")
                     {
                         // A DisplayType 10 row expands into one child per TBFileOther, numbered
                         // from 1; for example, catalog 5 gives 5.1 and 5.2. The children are
                         // assigned the row's Tags collection itself rather than a copy. Their
                         // document id is computed on a temporary node with the same catalog,
                         // title and tags.
                         int Num = 1;
                         foreach (XmlElement one in node.SelectNodes("TBFileOther"))
                         {
                             var TBFileOtherCatalog = $"{aNode.Catalog}.{Num++}";
                             string _fileName = one.GetAttribute("FileName")?.Trim();
                             string _fileBase64 = one.GetAttribute("OtherFileBase64")?.Trim();
                             var _node = new DocumentNode(TBFileOtherCatalog, _fileName)
                             {
                                 Tags = aNode.Tags,
                                 FileSegment = new 其他材料节点()
                                 {
                                     DocumentID = new DocumentNode(TBFileOtherCatalog, _fileName)
                                     {
                                         Tags = aNode.Tags
                                     }.CalcDocumentID(),
                                     MustImport = true,
                                     Template = Path.Combine("示范文本", $"{new DocumentNode(TBFileOtherCatalog, _fileName) { Tags = aNode.Tags }.CalcDocumentID()}{EpointComn.GetFileExt(_fileBase64)}"),
                                     ZbTemplateMark = SecurityHelper.MD5StringHash(_fileBase64)
                                 }
                             };
                             // Each child's decoded content is written to its template path at
                             // once, before the node is added to the shared list.
                             EpointComn.Base64StrToFile(_fileBase64, _node.FileSegment.TemplateFilePath());
                             if (ServiceManager.IsDebug)
                             {
                                 if (!string.IsNullOrEmpty(_fileBase64)) EpointComn.Base64StrToFile(_fileBase64, Path.Combine(UnZipDir, "TMP_ZB_TEMPLATE", $"{DataModel<DModel>.Current.范本名称}_{_node.CalcDocumentID()}{EpointComn.GetFileExt(_fileBase64)}"));
                                 if (!string.IsNullOrEmpty(_fileBase64) && EpointComn.GetFileExt(_fileBase64).ToLower().Contains("htm"))
                                 {
                                     tmpdic.Add($"{DataModel<DModel>.Current.范本名称}_{_node.Title}", $"{DataModel<DModel>.Current.范本名称}_{_node.CalcDocumentID()}{EpointComn.GetFileExt(_fileBase64)}");
                                     if (ServiceManager.IsInDevelop) G7EnumDic.范本.AddOrUpdate($"{DataModel<DModel>.Current.范本名称}_{_node.Title}", $"{DataModel<DModel>.Current.范本名称}_{_node.CalcDocumentID()}{EpointComn.GetFileExt(_fileBase64)}");
                                 }
                             }
                             lock (locker)
                             {
                                 list.Add(_node);
                             }
                         }
                     }
                     /*>打开模板*/
                     if (DisplayType != "-1" && DisplayType != "23" && DisplayType != "1" && DisplayType != "10")
                     {
                         // Every row except DisplayType -1, 23, 1 and 10 gets one segment from
                         // checks run in sequence, each later match replacing an earlier one. The
                         // order is: a configured 范本 entry keyed by document id, one keyed by
                         // title, the forced PDF case, then the PDF fallbacks. Mode 本地配置 accepts a
                         // template of any extension, while 招标模板 accepts it only when the embedded
                         // content is detected as .html.
                         string fileB64 = node.GetAttribute("FileBase64")?.Trim();
                         string extname = EpointComn.GetFileExt(fileB64);

                         string range_1_Title = $"{DataModel<DModel>.Current.范本名称}_{aNode.CalcDocumentID()}";
                         if (StructureModel<GModel>.Current.章节类型识别方式 == "本地配置" && G7EnumDic.范本.ContainsKey(range_1_Title)) aNode.FileSegment = new HTML节点()
                         {
                             DocumentID = aNode.CalcDocumentID(),
                             Template = Path.Combine("示范文本", G7EnumDic.范本[range_1_Title]),
                             ZbTemplateMark = SecurityHelper.MD5StringHash(fileB64)
                         };
                         if (StructureModel<GModel>.Current.章节类型识别方式 == "招标模板" && extname == ".html" && G7EnumDic.范本.ContainsKey(range_1_Title)) aNode.FileSegment = new HTML节点()
                         {
                             DocumentID = aNode.CalcDocumentID(),
                             Template = Path.Combine("示范文本", G7EnumDic.范本[range_1_Title]),
                             ZbTemplateMark = SecurityHelper.MD5StringHash(fileB64)
                         };

                         string range_2_Title = $"{DataModel<DModel>.Current.范本名称}_{aNode.Title}";
                         if (StructureModel<GModel>.Current.章节类型识别方式 == "本地配置" && G7EnumDic.范本.ContainsKey(range_2_Title)) aNode.FileSegment = new HTML节点()
                         {
                             DocumentID = aNode.CalcDocumentID(),
                             Template = Path.Combine("示范文本", G7EnumDic.范本[range_2_Title]),
                             ZbTemplateMark = SecurityHelper.MD5StringHash(fileB64)
                         };
                         if (StructureModel<GModel>.Current.章节类型识别方式 == "招标模板" && extname == ".html" && G7EnumDic.范本.ContainsKey(range_2_Title)) aNode.FileSegment = new HTML节点()
                         {
                             DocumentID = aNode.CalcDocumentID(),
                             Template = Path.Combine("示范文本", G7EnumDic.范本[range_2_Title]),
                             ZbTemplateMark = SecurityHelper.MD5StringHash(fileB64)
                         };
                         // The bid bond title or DisplayType 31 overrides any HTML mapping and
                         // forces an importable PDF segment.
                         if (aNode.Title.Equals("投标保证金（投标保函）") || DisplayType == "31")
                         {
                             aNode.FileSegment = new PDF节点()
                             {
                                 DocumentID = aNode.CalcDocumentID(),
                                 MustImport = true,
                                 Template = Path.Combine("示范文本", $"{aNode.CalcDocumentID()}{extname}"),
                                 ZbTemplateMark = SecurityHelper.MD5StringHash(fileB64)
                             };
                         }

                         /*以上转换失败则默认*/
                         if (aNode.FileSegment == null && extname == ".html")
                         {
                             // An HTML template with no 范本 entry becomes a PDF segment whose
                             // template name ends in .pdf, whatever extension was detected.
                             aNode.FileSegment = new PDF节点()
                             {
                                 DocumentID = aNode.CalcDocumentID(),
                                 MustImport = true,
                                 Template = Path.Combine("示范文本", $"{aNode.CalcDocumentID()}{".pdf"}"),
                                 ZbTemplateMark = SecurityHelper.MD5StringHash(fileB64)
                             };
                         }
                         // Anything still unassigned becomes a PDF segment that keeps the detected
                         // extension. HTML segments point at a configured 示范文本 file, so only
                         // non-HTML segments have the embedded content written out afterwards.
                         if (aNode.FileSegment == null)
                         {
                             aNode.FileSegment = new PDF节点()
                             {
                                 DocumentID = aNode.CalcDocumentID(),
                                 MustImport = true,
                                 Template = Path.Combine("示范文本", $"{aNode.CalcDocumentID()}{extname}"),
                                 ZbTemplateMark = SecurityHelper.MD5StringHash(fileB64)
                             };
                         }
                         /*释放文件*/
                         if (!(aNode.FileSegment is HTML节点)) EpointComn.Base64StrToFile(fileB64, aNode.FileSegment.TemplateFilePath());
                     }
                     /*>创建导出文件*/
                     if (DisplayType != "-1" && DisplayType != "1" && DisplayType != "24")
                     {
                         // Output documents are created for all rows except DisplayType -1, 1 and
                         // 24. For DisplayType 1 the outputs were set above, on the stage children
                         // or on the technical node itself.
                         aNode.OutFile = new G7Document()
                         {
                             DocumentID = aNode.CalcDocumentID(),
                             IsNeedSignature = node.ReadAttribute(@"IsNeedQianZhang") == "1"
                         };
                     }
                     /*添加子节点*/
                     lock (locker)
                     {
                         // The row's own node is added after any children it produced, under the
                         // same lock as every other node from this loop.
                         list.Add(aNode);
                     }
                 });
                // IsCompleted is true when all rows ran without a break. An exception inside the
                // body propagates out of Parallel.For as an AggregateException, so the tree is not
                // published in that case.
                if(ParallelResult.IsCompleted)
                {
                    GApplication.Invoke(() =>
                    {
                        // When 追加电子保函 is set and no node is titled 电子保函, a guarantee node is
                        // appended under top-level catalog 1.
                        if(StructureModel<GModel>.Current.追加电子保函 && !list.Contains(p => p.Title == "电子保函"))
                        {
                            list.Add(CreateFixedGuaranteeDocumentNodeAtLastChild(list, "1"));
                        }

                        StructureModel<GModel>.Current.编制文件.Clear();
                        // The flat list is ordered by catalog, passed through MountChild, and
                        // replaces 编制文件 wholesale.
                        StructureModel<GModel>.Current.编制文件.AddRange(list.SortByCatalog().MountChild());
                        if (ServiceManager.IsDebug)
                        {
                            // Debug runs dump tmpdic, ordered by value, as 范本.json and as
                            // Rules.txt. Rules.txt has one Item line per template with its
                            // extension changed to .ALL; for example, T_abc.html becomes
                            // Name="T_abc.ALL".
                            Dictionary<string, string> temdic = new Dictionary<string, string>();
                            foreach (KeyValuePair<string, string> p in tmpdic.OrderBy(p => p.Value))
                            {
                                temdic.Add(p.Key, p.Value);
                            }
                            GFileHelper.DirectoryCreate(Path.Combine(UnZipDir, "TMP_ZB_TEMPLATE"), 5);
                            File.WriteAllText(Path.Combine(UnZipDir, "TMP_ZB_TEMPLATE", "范本.json"), JsonHelper.SerializeObject(temdic, true), Encoding.UTF8);
                            File.WriteAllText(Path.Combine(UnZipDir, "TMP_ZB_TEMPLATE", "Rules.txt"), temdic.Values.Select(p => $@"<Item Source=""Data"" Name=""{Path.ChangeExtension(p, ".ALL")}"" Rules=""Required"" />").Join(Environment.NewLine));
                        }
                    });
                }
            }
            /*=投标清单*/
            {
                // Each row of DisplayType 3 or 12 yields four nodes: the row itself with an output
                // document, and children .1 封面, .2 总说明 and .3 投标清单. The three children share the
                // row's Tags collection.
                ObservableCollection<DocumentNode> list = new ObservableCollection<DocumentNode>();
                foreach (XmlElement node in XMXX.SelectNodes("BiaoShu/TBFileTender/TBFileMx[@DisplayType='3'or @DisplayType='12']"))
                {
                    // The template mark of all three children is the MD5 of the first 清单附件 file in
                    // 招标文件集, which the file-tree block above refilled. Changed bill content
                    // therefore shows up as a different mark.
                    string xmlMd5 = SecurityHelper.MD5FileHash(DataModel<DModel>.Current.招标文件集.FirstOrDefault(p => p.类型 == EFileSort.清单附件).FilePath());

                    DocumentNode aNode = new DocumentNode(node.GetAttribute("FileCatalog"), node.GetAttribute("FileName")?.Trim());
                    aNode.Tags.Add(new Tag("FileLx", node.ReadAttribute("FileLx")));
                    aNode.Tags.Add(new Tag("DisplayType", node.GetAttribute("DisplayType").Trim()));
                    aNode.OutFile = new G7Document()
                    {
                        DocumentID = aNode.CalcDocumentID(),
                        IsNeedSignature = node.ReadAttribute(@"IsNeedQianZhang") == "1"
                    };
                    list.Add(aNode);
                    list.Add(new DocumentNode($"{aNode.Catalog}.1", "封面") { Tags = aNode.Tags });
                    // The cover is an editable 清单封面节点 when 投标清单\封面.html exists in the work
                    // directory; otherwise it is a required PDF that cannot be edited.
                    string 封面filepath = Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "投标清单", "封面.html");
                    if (File.Exists(封面filepath))
                    {
                        list.Last().FileSegment = new 清单封面节点()
                        {
                            DocumentID = list.Last().CalcDocumentID(),
                            Template = Path.Combine("投标清单", "封面.html"),
                            ZbTemplateMark = xmlMd5
                        };
                    }
                    else
                    {
                        list.Last().FileSegment = new PDF节点()
                        {
                            DocumentID = list.Last().CalcDocumentID(),
                            MustImport = true,
                            Edit=false,
                            ZbTemplateMark = xmlMd5
                        };
                    }
                    list.Add(new DocumentNode($"{aNode.Catalog}.2", "总说明") { Tags = aNode.Tags });
                    // The general description is an optional, non-editable PDF. The bill node is
                    // required and accepts the extensions configured for the region.
                    list.Last().FileSegment = new PDF节点()
                    {
                        DocumentID = list.Last().CalcDocumentID(),
                        MustImport = false,
                        Edit=false,
                        ZbTemplateMark = xmlMd5
                    };
                    list.Add(new DocumentNode($"{aNode.Catalog}.3", "投标清单") { Tags = aNode.Tags });
                    list.Last().FileSegment = new 清单节点()
                    {
                        DocumentID = list.Last().CalcDocumentID(),
                        MustImport = true,
                        Extensions=ServiceManager.Region.扩展名.投标清单文件,
                        ZbTemplateMark=xmlMd5
                    };
                }
                GApplication.Invoke(() =>
                {
                    StructureModel<GModel>.Current.编制清单.Clear();
                    StructureModel<GModel>.Current.编制清单.AddRange(list.SortByCatalog().MountChild());
                });
            }
            /*签章文件*/
            {
                // The signature tree mirrors every node that has an output document. Its ancestors
                // are added first, once each by catalog and without outputs, then the node itself
                // with its output. It reads 編制文件 and 编制清单 as they stand after the replacements
                // above.
                ObservableCollection<SignatureNode> list = new ObservableCollection<SignatureNode>();
                foreach (DocumentNode node in StructureModel<GModel>.Current.编制文件.ToArray())
                {
                    if (node.OutFile == null)
                    {
                        continue;
                    }
                    var all = StructureModel<GModel>.Current.编制文件.FindAllParents(node);
                    foreach (var one in all?.Where(p => list.Find(p.Catalog) == null))
                    {
                        list.Add(new SignatureNode()
                        {
                            Catalog = one.Catalog,
                            Title = one.Title
                        });
                    }
                    list.Add(new SignatureNode()
                    {
                        Catalog = node.Catalog,
                        Title = node.Title,
                        OutFile = node.OutFile
                    });
                }
                // The bill tree is merged into the same list, so an ancestor catalog already added
                // from the document tree is not added twice.
                foreach (DocumentNode node in StructureModel<GModel>.Current.编制清单.ToArray())
                {
                    if (node.OutFile == null)
                    {
                        continue;
                    }
                    var all = StructureModel<GModel>.Current.编制清单.FindAllParents(node);
                    foreach (var one in all?.Where(p => list.Find(p.Catalog) == null))
                    {
                        list.Add(new SignatureNode()
                        {
                            Catalog = one.Catalog,
                            Title = one.Title
                        });
                    }
                    list.Add(new SignatureNode()
                    {
                        Catalog = node.Catalog,
                        Title = node.Title,
                        OutFile = node.OutFile
                    });
                }
                // The combined list is sorted and mounted the same way as the document trees
                // before it replaces 签章文件.
                GApplication.Invoke(() =>
                {
                    StructureModel<GModel>.Current.签章文件.Clear();
                    StructureModel<GModel>.Current.签章文件.AddRange(list.SortByCatalog().MountChild());
                });
            }
        }
        // 导入解析答疑文件
        public void ImportAndUpdateDY(string zbfile)
        {
            /*
             * 禁止重复导入
             * 解码/解压/读取文件
             * 读取项目信息
             * 读取技术部分
             * 读取新的文件覆盖文件树的节点属性
             */
            G7EnumDic.InitTemplates();
            // Applies a clarification package to an existing project. It checks that the package
            // belongs to the current section and was not imported before, then extracts it into a
            // new numbered folder. It re-reads the project fields and lists and rebuilds the
            // trees, deleting produced outputs whose subtree changed. Unlike ImportToDB, it never
            // asks for a section and appends to the file list instead of replacing it.
            XmlDocument xmldocument = new XmlDocument();
            xmldocument.Load(zbfile);
            // Only DYFile packages are accepted here; a tender package is rejected before any
            // project data changes.
            if (xmldocument.SelectSingleNode("DYFile")==null) throw new Exception("该文件不是答疑文件，无法导入");

            // The section list uses the same ★ format. The project's current 标段编号 must be one of
            // the listed codes, or the package belongs to another project.
            string[] bidnodes = xmldocument.SelectSingleNode("DYFile/BiaoDuanNo").InnerText.Split('★').Where(p => !string.IsNullOrEmpty(p)).ToArray();
            string[] bidtitles = xmldocument.SelectSingleNode("DYFile/BiaoDuanName").InnerText.Split('★').Where(p => !string.IsNullOrEmpty(p)).ToArray();
            if (!bidnodes.Contains(DataModel<DModel>.Current.标段编号)) throw new Exception("非本项目答疑文件，无法导入");

            string FileBase64 = xmldocument.SelectSingleNode("DYFile/DYFileContent")?.InnerText;
            if (string.IsNullOrEmpty(FileBase64)) throw new Exception("文件信息损坏：FileContent为空！");
            string guid = xmldocument.SelectSingleNode("DYFile/DYGuid")?.InnerText;
            // Duplicate detection applies only once an identifier has been recorded. The package
            // then needs a DYGuid, and a guid found anywhere in the recorded comma-joined text by
            // Contains is rejected.
            if (!string.IsNullOrEmpty(DataModel<DModel>.Current.答疑文件标识))
            {
                if (string.IsNullOrEmpty(guid)) throw new Exception("文件信息损坏：DYGuid为空！");
                if (DataModel<DModel>.Current.答疑文件标识.Contains(guid)) throw new Exception("该文件已存在，不能重复导入！");
            }
            string AddTime = xmldocument.SelectSingleNode("DYFile/CreateData")?.InnerText;
            if (!string.IsNullOrEmpty(DataModel<DModel>.Current.答疑时间))
            {
                // A package whose CreateData is earlier than the last recorded clarification time
                // needs the user's confirmation. Convert.ToDateTime maps a null string to
                // DateTime.MinValue, so a package without CreateData counts as earliest and also
                // prompts; text it cannot parse throws.
                if (DateTime.Compare(Convert.ToDateTime(AddTime), Convert.ToDateTime(DataModel<DModel>.Current.答疑时间)) < 0)
                {
                    if (!GMessageHelper.Question("当前答疑文件时间早于已导入过的答疑文件，确定要导入？"))
                    {
                        throw new Exception("导入答疑文件失败，用户取消了操作！");
                    }
                }
            }
            // A new identifier is appended after a comma, so recorded g1 becomes g1,g2, when some
            // identifiers are recorded and this guid is not yet among them.
            if (!string.IsNullOrEmpty(DataModel<DModel>.Current.答疑文件标识)&&!DataModel<DModel>.Current.答疑文件标识.Contains(guid)) DataModel<DModel>.Current.答疑文件标识 += string.IsNullOrEmpty(DataModel<DModel>.Current.答疑文件标识) ? guid : "," + guid;
            // The clarification time is overwritten even when the user accepted an older package,
            // and the import count grows by one.
            DataModel<DModel>.Current.答疑时间 = AddTime;
            DataModel<DModel>.Current.答疑次数 += 1;

            // Each clarification import extracts into its own numbered folder; for example, when
            // 答疑次数 becomes 2 the folder is 答疑文件(第2次导入). Folders from earlier imports are left
            // untouched.
            UnZipZBFolder = $"答疑文件(第{DataModel<DModel>.Current.答疑次数}次导入)";
            GFileHelper.DirectoryDelete(UnZipDir, 5);
            GFileHelper.DirectoryCreate(UnZipDir, 5);
            /*招标文件*/
            ZipHelper.UnZipFileBase64(FileBase64, UnZipDir, true);

            // For multi-section packages, the PBZB file is chosen from the project's existing
            // section code instead of through a dialog.
            string PBZBFile = Path.Combine(UnZipDir, @"PBZB.xml");
            if (bidnodes.Length > 1)
            {
                PBZBFile = Path.Combine(UnZipDir, InUnZipDir($"PBZB_{DataModel<DModel>.Current.标段编号}.xml"));
            }
            /*读取标段信息文件*/
            if (!File.Exists(PBZBFile)) throw new Exception("招标文件缺失PBZB.xml！");
            XmlDocument PBZBxmldocument = new XmlDocument();
            PBZBxmldocument.Load(PBZBFile);
            XmlNode XMXX = PBZBxmldocument.SelectSingleNode("XiangMuInfo");
            XmlNode Sitting = PBZBxmldocument.SelectSingleNode("项目信息/标段信息");
            if (XMXX == null) throw new Exception("招标文件损坏,无法解析！");
            // The section code inside PBZB must also equal the project's, a second check after the
            // section list in the outer XML.
            if (DataModel<DModel>.Current.标段编号 != XMXX.ReadNodeAttribute("BiaoDuanBM")) throw new Exception("非本项目答疑文件，无法导入");
            /*拷贝zb文件到工作目录*/
            GFileHelper.FileCopy(zbfile, Path.Combine(UnZipDir, Path.GetFileName(zbfile)), 5);
            // 招标文件位置 here, and 招标文件标识 below, now point at the clarification package and its DYGuid
            // rather than the original tender.
            DataModel<DModel>.Current.招标文件位置 = Path.Combine(UnZipZBFolder, Path.GetFileName(zbfile));


            DataModel<DModel>.Current.招标加密公钥 = xmldocument.SelectSingleNode("DYFile/ZBREncryptPublicKey")?.InnerText;
            DataModel<DModel>.Current.招标文件标识 = xmldocument.SelectSingleNode("DYFile/DYGuid")?.InnerText;
            // The CAType attribute is read as in ImportToDB, from whichever root holds the key
            // node.
            var zbEncryptPublicKey = (XmlElement)(xmldocument.SelectSingleNode("ZBFile/ZBREncryptPublicKey") ?? xmldocument.SelectSingleNode("DYFile/ZBREncryptPublicKey"));
            if (zbEncryptPublicKey != null) DataModel<DModel>.Current.WriteValue("招标加密公钥CA锁类型", zbEncryptPublicKey.GetAttribute("CAType"));
            /*扩展信息*/
            {
                List<G8Item> list = new List<G8Item>();
                foreach (XmlElement markNode in XMXX.SelectNodes(@"BiaoShu/ZBInfo/ZBInfoMx"))
                {
                    G8Item g8 = new G8Item();
                    g8.Name = markNode.ReadAttribute(@"BookMarkName");
                    g8.Text = markNode.ReadAttribute(@"MarkValue");
                    g8.From = @"ZBInfo";
                    g8.Tags.Add(new Tag(@"Xh", markNode.ReadAttribute(@"Xh")));
                    g8.Tags.Add(new Tag(@"BookMarkName", markNode.ReadAttribute(@"BookMarkName")));
                    g8.Tags.Add(new Tag(@"MarkValue", markNode.ReadAttribute(@"MarkValue")));
                    list.Add(g8);
                }
                GApplication.Invoke(() =>
                {
                    StructureModel<GModel>.Current.招标扩展信息.Clear();
                    StructureModel<GModel>.Current.招标扩展信息.AddRange(list);
                });
            }
            /*创建文件树*/
            {
                // File items are built as in ImportToDB, but their top-level menu title is the
                // numbered folder name, so each clarification forms its own menu group. Bill
                // archives are not redirected to an inner bill file here.
                List<文件项> list = new List<文件项>();
                string orderNumber = Convert.ToInt64((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalMilliseconds).ToString();
                string groupguid = GuidHelper.GetGuidN();
                /*添加首页和附件*/
                XmlNode TenderNode = XMXX.SelectSingleNode("BiaoShu/ZBFileTender");
                foreach (XmlNode node in TenderNode.SelectNodes("ZBFile[@TenderLx='8']"))
                {
                    文件项 item;
                    list.Add(item = new 文件项()
                    {
                        标题 = node.ReadNodeAttribute("FileName"),
                        路径 = Path.Combine(UnZipZBFolder, InUnZipDir(node.ReadNodeAttribute("TenderName"))),
                        类型 = EFileSort.答疑正文,
                        Order_TimeStamp = orderNumber,
                        Group_GUID = groupguid,
                        一级菜单标题 = UnZipZBFolder
                    });
                }
                foreach (XmlNode node in TenderNode.SelectNodes("ZBFile[@TenderLx!='8']"))
                {
                    文件项 item = new 文件项()
                    {
                        标题 = node.ReadNodeAttribute("FileName"),
                        路径 = Path.Combine(UnZipZBFolder, InUnZipDir(node.ReadNodeAttribute("TenderName")))
                    };
                    switch (node.ReadNodeAttribute("TenderLx"))
                    {
                        case "1":
                            item.类型 = EFileSort.招标正文;
                            break;
                        case "2":
                            item.类型 = EFileSort.清单正文;
                            break;
                        case "8":
                            item.类型 = EFileSort.答疑正文;
                            break;
                        case "9":
                            item.类型 = EFileSort.招标附件;
                            break;
                        case "99":
                            item.类型 = EFileSort.清单附件;
                            break;
                        default:
                            throw new G7Exception($"无法识别的招标文件附件类型[{node.ReadNodeAttribute("TenderLx")}]");
                    }
                    item.Order_TimeStamp = orderNumber;
                    item.Group_GUID = groupguid;
                    item.一级菜单标题 = UnZipZBFolder;
                    list.Add(item);
                }
                /*添加CAD图纸*/
                XmlNode CADNode = XMXX.SelectSingleNode("BiaoShu/ZBFileCAD");
                if (CADNode != null && CADNode.SelectNodes("CADMuLu").Count > 0)
                {
                    文件项 item = new 文件项()
                    {
                        标题 = "设计图纸",
                        类型 = EFileSort.设计图纸
                    };
                    item.Order_TimeStamp = orderNumber;
                    item.Group_GUID = groupguid;
                    item.一级菜单标题 = UnZipZBFolder;
                    list.Add(item);
                    foreach (XmlNode node in CADNode.SelectNodes("CADMuLu"))
                    {
                        文件项 item1 = new 文件项()
                        {
                            标题 = node.ReadNodeAttribute("MuLuName"),
                            类型 = EFileSort.设计图纸
                        };
                        item1.Order_TimeStamp = orderNumber;
                        item1.Group_GUID = groupguid;
                        item1.一级菜单标题 = UnZipZBFolder;
                        item.文件项子项集合.Add(item1);
                        foreach (XmlNode node1 in node.SelectNodes("CADFile"))
                        {
                            文件项 item2 = new 文件项()
                            {
                                标题 = node1.ReadNodeAttribute("CADTenderName"),
                                路径 = node1.ReadNodeAttribute("CADFileName"),
                                类型 = EFileSort.设计图纸
                            };
                            item2.Order_TimeStamp = orderNumber;
                            item2.Group_GUID = groupguid;
                            item2.一级菜单标题 = UnZipZBFolder;
                            item1.文件项子项集合.Add(item2);
                        }

                    }
                }
                // When no identifier was recorded, 招标文件集 is cleared first. Otherwise the new group
                // is appended, and the files of earlier packages stay listed beside it.
                GApplication.Invoke(() =>
                {
                    if (string.IsNullOrEmpty(DataModel<DModel>.Current.答疑文件标识)) DataModel<DModel>.Current.招标文件集.Clear();
                    DataModel<DModel>.Current.招标文件集.AddRange(list);
                });
            }
            /*读取招标项目信息*/
            DataModel<DModel>.Current.地区 = XMXX.ReadNodeAttribute("AreaName");
            DataModel<DModel>.Current.项目编号 = XMXX.ReadNodeAttribute("XiangMuBM") ?? XMXX.ReadNodeAttribute("BiaoDuanBM");
            DataModel<DModel>.Current.项目名称 = XMXX.ReadNodeAttribute("XiangMuMC");
            DataModel<DModel>.Current.标段编号 = XMXX.ReadNodeAttribute("BiaoDuanBM");
            DataModel<DModel>.Current.标段名称 = XMXX.ReadNodeAttribute("BiaoDuanMC");
            DataModel<DModel>.Current.招标人 = XMXX.ReadNodeAttribute("JianSheDW");
            DataModel<DModel>.Current.招标代理 = XMXX.ReadNodeAttribute("ZhaoBiaoDL");
            /*范本*/
            DataModel<DModel>.Current.范本编号 = XMXX.ReadNodeAttribute("UseZBTempCode");
            DataModel<DModel>.Current.范本名称 = XMXX.ReadNodeAttribute("UseZBTempName");
            /*评标办法*/
            DataModel<DModel>.Current.评标办法编号 = XMXX.ReadXPathNodeAttribute("BiaoShu/PFMethod/PBBFSet", "PBBFCode");
            DataModel<DModel>.Current.评标办法名称 = XMXX.ReadXPathNodeAttribute("BiaoShu/PFMethod/PBBFSet", "PBBFName");
            DataModel<DModel>.Current.是否技术标暗标 = XMXX.ReadXPathNodeAttribute("BiaoShu/PFMethod/PBBFSet", "TechAB") == "1";
            DataModel<DModel>.Current.是否双信封开标 = XMXX.ReadXPathNodeAttribute("BiaoShu/PFMethod/PBBFSet", "bIsNeedShuangXinFeng") == "1";
            DataModel<DModel>.Current.开标时间 = XMXX.SelectSingleNode(@"BiaoShu/ZBInfo/ZBInfoMx[@BookMarkName='开标时间完整']")?.ReadNodeAttribute("MarkValue");
            if (string.IsNullOrEmpty(DataModel<DModel>.Current.评标办法名称)) DataModel<DModel>.Current.评标办法名称 = XMXX.SelectSingleNode(@"BiaoShu/ZBInfo/ZBInfoMx[@BookMarkName='PBBFCnName']")?.ReadNodeAttribute("MarkValue");
            if (string.IsNullOrEmpty(DataModel<DModel>.Current.评标办法名称)) StructureModel<GModel>.Current.招标信息.Remove(p => p.Name == "评标办法名称");
            //  开标信息
            {
                List<G8Item> list = new List<G8Item>();
                foreach (var item in StructureModel<GModel>.Current.开标信息来源.Split(','))
                {
                    if (item == "本地配置")
                    {
                        foreach (G8Item g8 in StructureModel<GModel>.Current.开标信息)
                        {
                            list.Add(g8);
                        }
                        if (list.Count > 0) break;
                    }
                    if (item == "招标文件")
                    {
                        foreach (XmlElement node in XMXX.SelectNodes(@"JingJiBiao/KBInfo/KBInfoMX"))
                        {
                            G8Item g8 = new G8Item();
                            g8.Name = EpointComn.ConvertOpeningSort(node.ReadAttribute(@"AttributeBeiZhu"), node.ReadAttribute(@"MC"));
                            g8.Text = node.ReadAttribute(@"MC");
                            g8.From = @"BidOpening";
                            g8.Unit = node.ReadAttribute(@"DW");
                            g8.Tags.Add(new Tag(@"ID", node.ReadAttribute(@"ID")));
                            g8.Tags.Add(new Tag(@"MC", node.ReadAttribute(@"MC")));
                            g8.Tags.Add(new Tag(@"AttributeBeiZhu", node.ReadAttribute(@"AttributeBeiZhu")));
                            g8.Tags.Add(new Tag(@"DW", node.ReadAttribute(@"DW")));
                            g8.Tags.Add(new Tag(@"Type", node.ReadAttribute(@"Type")));
                            g8.Stage = DataModel<DModel>.Current.是否双信封开标 ? 2 : 1;
                            list.Add(g8);

                            // Unlike ImportToDB, each opening item read from the file is compared
                            // by name with the current item. A change in text, DW or Type clears
                            // the value stored under that name in DataModel<DModel>.Current; for
                            // example, a unit that changes from 元 to 万元 leaves that stored value
                            // blank.
                            if (StructureModel<GModel>.Current.开标信息.Contains(p => p.Name == g8.Name))
                            {
                                var old = StructureModel<GModel>.Current.开标信息.First(p => p.Name == g8.Name);
                                if (g8.Text != old.Text || g8.Tags.TagValue("DW") != old.Tags.TagValue("DW") || g8.Tags.TagValue("Type") != old.Tags.TagValue("Type"))
                                {
                                    //  标注值改变 > 设置文档 数据被替换 为 空
                                    DataModel<DModel>.Current[g8.Name] = "";
                                }
                            }
                        }
                        if (list.Count > 0) break;
                    }
                }
                GApplication.Invoke(() =>
                {
                    StructureModel<GModel>.Current.开标信息.Clear();
                    StructureModel<GModel>.Current.开标信息.AddRange(list);
                });
            }
            //  范本资料要求
            {
                List<G8Item> list = new List<G8Item>();
                Dictionary<string, string> tmpdic = new Dictionary<string, string>();
                foreach (XmlElement type in XMXX.SelectNodes(@"BiaoShu/NetFile/NetFileBT"))
                {
                    string pzllx = type.ReadAttribute(@"ZLLX");
                    foreach (XmlElement item in type.SelectNodes(@"NetFileMX"))
                    {
                        var g8 = new G8Item();
                        g8.Name = $"{pzllx}.{item.ReadAttribute(@"ZLLX")}";
                        g8.Text = item.ReadAttribute(@"ZLMC");
                        g8.Tags.Add(new Tag(@"PZLLX", pzllx));
                        g8.Tags.Add(new Tag(@"ZLLX", item.ReadAttribute(@"ZLLX")));
                        g8.Tags.Add(new Tag(@"ZLMC", item.ReadAttribute(@"ZLMC")));
                        list.Add(g8);
                        tmpdic.AddOrUpdate(pzllx, tmpdic.TryGetValue(pzllx, "") + $"{item.ReadAttribute(@"ZLMC")},");
                    }
                }
                GApplication.Invoke(() =>
                {
                    DataModel<DModel>.Current.资料要求列表.Clear();
                    DataModel<DModel>.Current.资料要求列表.AddRange(list);
                    foreach (var item in tmpdic)
                    {
                        DataModel<DModel>.Current.WriteValue($"资料要求_{item.Key}", item.Value.TrimEnd(','));
                    }
                });
            }
            /*判断是否多阶段*/
            List<Dictionary<string, string>> listTechs = new List<Dictionary<string, string>>();
            foreach (XmlElement node in XMXX.SelectNodes(@"BiaoShu/PFMethod/XXPS/TechPS/TechCS"))
            {
                listTechs.Add(new Dictionary<string, string>() { { "Xh", node.GetAttribute("Xh") }, { "PSYS", node.GetAttribute("Psys") }, { "PFDMapUrl", node.GetAttribute("PFDMapUrl") }, { "TBFileLx", "TechCS" } });
            }
            if (listTechs.Count <= 0 || StructureModel<GModel>.Current.技术标多阶段评审)
            {
                foreach (XmlElement node in XMXX.SelectNodes(@"BiaoShu/PFMethod/CBPS[@PSType=7]/CBPSMX"))
                {
                    listTechs.Add(new Dictionary<string, string>() { { "Xh", node.GetAttribute("Xh") }, { "PSYS", node.GetAttribute("PSYS") }, { "PFDMapUrl", node.GetAttribute("PFDMapUrl") }, { "TBFileLx", "CBPSMX" } });
                }
            }
            //  删除子阶段
            foreach (var one in listTechs.ToArray())
            {
                if (listTechs.Contains(p => p["Xh"].StartsWith(one["Xh"] + ".")))
                {
                    listTechs.Remove(one);
                }
            }
            // 创建子树
            {
                // The document tree is rebuilt in parallel as in ImportToDB, with differences:
                // every DisplayType 1 row becomes a parent with stage children whatever the 技术标类型,
                // and no debug template dumps are written.
                ObservableCollection<DocumentNode> list = new ObservableCollection<DocumentNode>();
                //  输出分类取值
                XmlNodeList TBFileMxNodes = XMXX.SelectNodes("BiaoShu/TBFileTender/TBFileMx");
                object locker = new object();
                var ParallelResult = Parallel.For(0, TBFileMxNodes.Count, new ParallelOptions() { MaxDegreeOfParallelism = 3 }, item =>
                {
                    var node = TBFileMxNodes[item] as XmlElement;
                    string DisplayType = node.GetAttribute("DisplayType").Trim();
                    if (DisplayType == "3" || DisplayType == "12") return;
                    /*创建节点*/
                    var newNode = new DocumentNode(node.GetAttribute("FileCatalog"), node.GetAttribute("FileName")?.Trim());
                    newNode.Tags.Add(new Tag("FileLx", node.ReadAttribute("FileLx").Trim()));
                    newNode.Tags.Add(new Tag("DisplayType", node.GetAttribute("DisplayType").Trim()));
                    /*添加资料和输出*/
                    if (DisplayType == "1")
                    {
                        if (node.ReadAttribute(@"IsNeedQianZhang") == "1" && DataModel<DModel>.Current.是否技术标暗标) GMessageHelper.ShowWarningInfo("招标文件设置了技术标暗标需要签章，会导致工具无法签章，请联系招标代理。");
                        /*创建子节点*/
                        if (listTechs.Count <= 0) listTechs.Add(new Dictionary<string, string>() { { "Xh", "1" }, { "PSYS", newNode.Title } });
                        string fileB64 = node.GetAttribute("FileBase64")?.Trim();
                        for (int _i = 0; _i < listTechs.Count; _i++)
                        {
                            string stageName = listTechs[_i]["PSYS"];
                            var sNode = new DocumentNode($"{newNode.Catalog}.{(_i + 1).ToString("00")}", stageName);
                            foreach (var a in newNode.Tags) sNode.Tags.Add(new Tag(a.Key, a.Value));
                            sNode.FileSegment = new 技术标节点()
                            {
                                DocumentID = sNode.CalcDocumentID(),
                                MustImport = true,
                                ZbTemplateMark = SecurityHelper.MD5StringHash(fileB64)
                            };
                            sNode.OutFile = new G7Document()
                            {
                                DocumentID = sNode.CalcDocumentID(),
                                IsNeedSignature = node.ReadAttribute(@"IsNeedQianZhang") == "1",
                                IsUnableSignature = DataModel<DModel>.Current.是否技术标暗标
                            };
                            if (listTechs[_i].ContainsKey("TBFileLx")) sNode.Tags.Add(new Tag("文件来源类型", listTechs[_i]["TBFileLx"]));
                            lock (locker)
                            {
                                list.Add(sNode);
                            }
                        }
                    }
                    /*通用格式*/
                    if (DisplayType == "10")
                    {
                        int Num = 1;
                        foreach (XmlElement one in node.SelectNodes("TBFileOther"))
                        {
                            var TBFileOtherCatalog = $"{newNode.Catalog}.{Num++}";
                            string _fileName = one.GetAttribute("FileName")?.Trim();
                            string _fileBase64 = one.GetAttribute("OtherFileBase64")?.Trim();
                            var _node = new DocumentNode(TBFileOtherCatalog, _fileName)
                            {
                                Tags = newNode.Tags,
                                FileSegment = new 其他材料节点()
                                {
                                    DocumentID = new DocumentNode(TBFileOtherCatalog, _fileName)
                                    {
                                        Tags = newNode.Tags
                                    }.CalcDocumentID(),
                                    MustImport = true,
                                    Template = Path.Combine("示范文本", $"{new DocumentNode(TBFileOtherCatalog, _fileName) { Tags = newNode.Tags }.CalcDocumentID()}{EpointComn.GetFileExt(_fileBase64)}"),
                                    ZbTemplateMark = SecurityHelper.MD5StringHash(_fileBase64)
                                }
                            };
                            EpointComn.Base64StrToFile(_fileBase64, _node.FileSegment.TemplateFilePath());
                            lock (locker)
                            {
                                list.Add(_node);
                            }
                        }
                    }
                    /*>打开模板*/
                    if (DisplayType != "-1" && DisplayType != "23" && DisplayType != "1" && DisplayType != "10")
                    {
                        string fileB64 = node.GetAttribute("FileBase64")?.Trim();
                        string extname = EpointComn.GetFileExt(fileB64);

                        string range_1_Title = $"{DataModel<DModel>.Current.范本名称}_{newNode.CalcDocumentID()}";
                        if (StructureModel<GModel>.Current.章节类型识别方式 == "本地配置" && G7EnumDic.范本.ContainsKey(range_1_Title)) newNode.FileSegment = new HTML节点()
                        {
                            DocumentID = newNode.CalcDocumentID(),
                            Template = Path.Combine("示范文本", G7EnumDic.范本[range_1_Title]),
                            ZbTemplateMark = SecurityHelper.MD5StringHash(fileB64)
                        };
                        if (StructureModel<GModel>.Current.章节类型识别方式 == "招标模板" && extname == ".html" && G7EnumDic.范本.ContainsKey(range_1_Title)) newNode.FileSegment = new HTML节点()
                        {
                            DocumentID = newNode.CalcDocumentID(),
                            Template = Path.Combine("示范文本", G7EnumDic.范本[range_1_Title]),
                            ZbTemplateMark = SecurityHelper.MD5StringHash(fileB64)
                        };

                        string range_2_Title = $"{DataModel<DModel>.Current.范本名称}_{newNode.Title}";
                        if (StructureModel<GModel>.Current.章节类型识别方式 == "本地配置" && G7EnumDic.范本.ContainsKey(range_2_Title)) newNode.FileSegment = new HTML节点()
                        {
                            DocumentID = newNode.CalcDocumentID(),
                            Template = Path.Combine("示范文本", G7EnumDic.范本[range_2_Title]),
                            ZbTemplateMark = SecurityHelper.MD5StringHash(fileB64)
                        };
                        if (StructureModel<GModel>.Current.章节类型识别方式 == "招标模板" && extname == ".html" && G7EnumDic.范本.ContainsKey(range_2_Title)) newNode.FileSegment = new HTML节点()
                        {
                            DocumentID = newNode.CalcDocumentID(),
                            Template = Path.Combine("示范文本", G7EnumDic.范本[range_2_Title]),
                            ZbTemplateMark = SecurityHelper.MD5StringHash(fileB64)
                        };
                        if (newNode.Title.Equals("投标保证金（投标保函）") || DisplayType == "31")
                        {
                            newNode.FileSegment = new PDF节点()
                            {
                                DocumentID = newNode.CalcDocumentID(),
                                MustImport = true,
                                Template = Path.Combine("示范文本", $"{newNode.CalcDocumentID()}{extname}"),
                                ZbTemplateMark = SecurityHelper.MD5StringHash(fileB64)
                            };
                        }

                        /*以上转换失败则默认*/
                        if (newNode.FileSegment == null && extname == ".html")
                        {
                            newNode.FileSegment = new PDF节点()
                            {
                                DocumentID = newNode.CalcDocumentID(),
                                MustImport = true,
                                Template = Path.Combine("示范文本", $"{newNode.CalcDocumentID()}{".pdf"}"),
                                ZbTemplateMark = SecurityHelper.MD5StringHash(fileB64)
                            };
                        }
                        if (newNode.FileSegment == null)
                        {
                            newNode.FileSegment = new PDF节点()
                            {
                                DocumentID = newNode.CalcDocumentID(),
                                MustImport = true,
                                Template = Path.Combine("示范文本", $"{newNode.CalcDocumentID()}{extname}"),
                                ZbTemplateMark = SecurityHelper.MD5StringHash(fileB64)
                            };
                        }
                        /*释放文件*/
                        if (!(newNode.FileSegment is HTML节点)) EpointComn.Base64StrToFile(fileB64, newNode.FileSegment.TemplateFilePath());
                    }
                    /*>创建导出文件*/
                    if (DisplayType != "-1" && DisplayType != "1" && DisplayType != "24")
                    {
                        newNode.OutFile = new G7Document()
                        {
                            DocumentID = newNode.CalcDocumentID(),
                            IsNeedSignature = node.ReadAttribute(@"IsNeedQianZhang") == "1"
                        };
                    }
                    /*添加子节点*/
                    lock (locker)
                    {
                        list.Add(newNode);
                    }
                });
                if (ParallelResult.IsCompleted)
                {
                    GApplication.Invoke(() =>
                    {
                        /*江苏常州答疑文件，自动添加其他材料模板*/
                        //  检测其他材料
                        if (ServiceManager.Region.地区.名称=="江苏常州")
                        {
                            if(XMXX.SelectNodes("BiaoShu/TBFileTender/TBFileMx[@DisplayType='10']").Count==0)
                            {
                                // The next top-level catalog is one more than the first segment of
                                // the last catalog after sorting; for example, a last catalog of
                                // 7.2 gives 8.
                                var oldPCatalog = list.SortByCatalog().LastOrDefault().Catalog;
                                var parentcatalog = (int.Parse(oldPCatalog.Split('.')[0]) + 1).ToString();
                                CreateOtherNodeAtLastChild(list, parentcatalog);
                            }
                            else
                            {
                                var add = list.FirstOrDefault(p => p.Tags.TagValue("DisplayType") == "-1" && p.Tags.TagValue("FileLx") == "12");
                                if(add!=null)
                                {
                                    add.AndNodeButtonVisible = true;
                                }
                            }
                        }


                        if (StructureModel<GModel>.Current.追加电子保函 && !list.Contains(p => p.Title == "电子保函"))
                        {
                            list.Add(CreateFixedGuaranteeDocumentNodeAtLastChild(list, "1"));
                        }
                        /*释放已有的文稿资料*/
                        foreach (var doc in list.ToArray())
                        {
                            // For each new node with an output, its subtree in the current 编制文件 is
                            // compared with the one in the new list. An identical subtree keeps
                            // the produced output; otherwise an existing output is deleted. This
                            // must run before 编制文件 is cleared, because it reads the old tree.
                            if (doc.OutFile == null)
                            {
                                continue;
                            }
                            if (
                                StructureModel<GModel>.Current.编制文件.FindNodeTree(doc).SortByCatalog()
                                .IsSameTreeWith(list.FindNodeTree(doc).SortByCatalog())
                                )
                            {
                                continue;
                            }
                            if (doc.OutFile != null && doc.OutFile.HasOutFile) doc.OutFile.ClearAndDeleteOutFile();
                        }
                        StructureModel<GModel>.Current.编制文件.Clear();
                        StructureModel<GModel>.Current.编制文件.AddRange(list.SortByCatalog().MountChild());
                    });
                }
            }
            /*=投标清单*/
            {
                ObservableCollection<DocumentNode> list = new ObservableCollection<DocumentNode>();
                foreach (XmlElement node in XMXX.SelectNodes("BiaoShu/TBFileTender/TBFileMx[@DisplayType='3'or @DisplayType='12']"))
                {
                    // The newest 清单附件 is picked by sorting on Order_TimeStamp descending. The
                    // timestamps are millisecond strings, so text order matches time order while
                    // they have the same number of digits.
                    string xmlMd5 = SecurityHelper.MD5FileHash(DataModel<DModel>.Current.招标文件集.OrderByDescending(b => b.Order_TimeStamp).FirstOrDefault(p => p.类型 == EFileSort.清单附件).FilePath());

                    DocumentNode aNode = new DocumentNode(node.GetAttribute("FileCatalog"), node.GetAttribute("FileName")?.Trim());
                    aNode.Tags.Add(new Tag("FileLx", node.ReadAttribute("FileLx")));
                    aNode.Tags.Add(new Tag("DisplayType", node.GetAttribute("DisplayType").Trim()));
                    aNode.OutFile = new G7Document()
                    {
                        DocumentID = aNode.CalcDocumentID(),
                        IsNeedSignature = node.ReadAttribute(@"IsNeedQianZhang") == "1"
                    };
                    list.Add(aNode);
                    list.Add(new DocumentNode($"{aNode.Catalog}.1", "封面") { Tags = aNode.Tags });
                    string 封面filepath = Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "投标清单", "封面.html");
                    if (File.Exists(封面filepath))
                    {
                        list.Last().FileSegment = new 清单封面节点()
                        {
                            DocumentID = list.Last().CalcDocumentID(),
                            Template = Path.Combine("投标清单", "封面.html"),
                            ZbTemplateMark = xmlMd5
                        };
                    }
                    else
                    {
                        list.Last().FileSegment = new PDF节点()
                        {
                            DocumentID = list.Last().CalcDocumentID(),
                            MustImport = true,
                            Edit = false,
                            ZbTemplateMark = xmlMd5
                        };
                    }
                    list.Add(new DocumentNode($"{aNode.Catalog}.2", "总说明") { Tags = aNode.Tags });
                    list.Last().FileSegment = new PDF节点()
                    {
                        DocumentID = list.Last().CalcDocumentID(),
                        MustImport = false,
                        Edit = false,
                        ZbTemplateMark = xmlMd5
                    };
                    list.Add(new DocumentNode($"{aNode.Catalog}.3", "投标清单") { Tags = aNode.Tags });
                    list.Last().FileSegment = new 清单节点()
                    {
                        DocumentID = list.Last().CalcDocumentID(),
                        MustImport = true,
                        Extensions = ServiceManager.Region.扩展名.投标清单文件,
                        ZbTemplateMark = xmlMd5
                    };
                }
                GApplication.Invoke(() =>
                {
                    foreach (var doc in list.ToArray())
                    {
                        // When the old bill node at the same catalog had a segment with a
                        // different template mark, ClearAndDeleteUserFileUserSourceFile is called
                        // on the new segment. A 清单封面节点 is handled through its own type, and any
                        // other segment is handled as a PDF节点.
                        if (doc.FileSegment != null && StructureModel<GModel>.Current.编制清单.Find(doc.Catalog)?.FileSegment != null && doc.FileSegment.ZbTemplateMark != StructureModel<GModel>.Current.编制清单.Find(doc.Catalog).FileSegment.ZbTemplateMark)
                        {
                            if (doc.FileSegment is 清单封面节点)
                            {
                                var qdNode = doc.FileSegment as 清单封面节点;
                                qdNode.ClearAndDeleteUserFileUserSourceFile();
                            }
                            else
                            {
                                var pdfNode = doc.FileSegment as PDF节点;
                                pdfNode.ClearAndDeleteUserFileUserSourceFile();
                            }
                        }
                        if (doc.OutFile == null)
                        {
                            continue;
                        }
                        // Bill outputs are kept only when the node's subtree is unchanged,
                        // compared the same way as for the document tree.
                        if (
                            StructureModel<GModel>.Current.编制清单.FindNodeTree(doc).SortByCatalog()
                            .IsSameTreeWith(list.FindNodeTree(doc).SortByCatalog())
                            )
                        {
                            continue;
                        }
                        if (doc.OutFile.HasOutFile) doc.OutFile.ClearAndDeleteOutFile();
                    }
                    StructureModel<GModel>.Current.编制清单.Clear();
                    StructureModel<GModel>.Current.编制清单.AddRange(list.SortByCatalog().MountChild());
                });
            }
            /*签章文件*/
            {
                // The signature tree is rebuilt from the updated document and bill trees, exactly
                // as in ImportToDB.
                ObservableCollection<SignatureNode> list = new ObservableCollection<SignatureNode>();
                foreach (DocumentNode node in StructureModel<GModel>.Current.编制文件.ToArray())
                {
                    if (node.OutFile == null)
                    {
                        continue;
                    }
                    var all = StructureModel<GModel>.Current.编制文件.FindAllParents(node);
                    foreach (var one in all?.Where(p => list.Find(p.Catalog) == null))
                    {
                        list.Add(new SignatureNode()
                        {
                            Catalog = one.Catalog,
                            Title = one.Title
                        });
                    }
                    list.Add(new SignatureNode()
                    {
                        Catalog = node.Catalog,
                        Title = node.Title,
                        OutFile = node.OutFile
                    });
                }
                foreach (DocumentNode node in StructureModel<GModel>.Current.编制清单.ToArray())
                {
                    if (node.OutFile == null)
                    {
                        continue;
                    }
                    var all = StructureModel<GModel>.Current.编制清单.FindAllParents(node);
                    foreach (var one in all?.Where(p => list.Find(p.Catalog) == null))
                    {
                        list.Add(new SignatureNode()
                        {
                            Catalog = one.Catalog,
                            Title = one.Title
                        });
                    }
                    list.Add(new SignatureNode()
                    {
                        Catalog = node.Catalog,
                        Title = node.Title,
                        OutFile = node.OutFile
                    });
                }
                GApplication.Invoke(() =>
                {
                    StructureModel<GModel>.Current.签章文件.Clear();
                    StructureModel<GModel>.Current.签章文件.AddRange(list.SortByCatalog().MountChild());
                });
            }
        }

        /// <summary>
        /// Returns name unchanged after checking that UnZipDir combined with it resolves to the
        /// folder itself or a path below it. Both sides are made absolute and stripped of trailing
        /// separators, and the prefix test appends a separator. With UnZipDir C:\w\招标书, the name
        /// sub\a.pdf passes, while ..\a.pdf and a name resolving into C:\w\招标书2 throw. Case is
        /// ignored, and a rooted name replaces UnZipDir in Path.Combine, so an absolute path
        /// elsewhere also throws.
        /// </summary>
        private string InUnZipDir(string name)
        {
            string baseDir = Path.GetFullPath(UnZipDir).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            string fullPath = Path.GetFullPath(Path.Combine(UnZipDir, name)).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            if (!fullPath.Equals(baseDir, StringComparison.OrdinalIgnoreCase) && !fullPath.StartsWith(baseDir + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase))
                throw new Exception($"招标文件损坏,文件路径无效[{name}]！");
            return name;
        }
        /// <summary>
        /// Adds a top-level 其他材料 node at the given catalog, with FileLx 12 and DisplayType -1 tags
        /// and its add button shown. It has no segment or output document, so it produces no
        /// signature entry.
        /// </summary>
        private void CreateOtherNodeAtLastChild(ObservableCollection<DocumentNode> list, string parentcatalog)
        {
            list.Add(new DocumentNode(parentcatalog, "其他材料")
            {
                Tags = { new Tag("FileLx", "12"), new Tag("DisplayType", "-1") },
                AndNodeButtonVisible = true
            });
        }
        /// <summary>
        /// Builds an 电子保函 node without adding it; its catalog comes from CalcContinueCatalog(true)
        /// over entries starting with parentcatalog plus a dot whose IndexsOf('.') count is one
        /// higher than parentcatalog's. For 1, that takes 1.1 and 1.2 but not 1.2.1. The node gets
        /// FileLx 12 and DisplayType 25 tags, a required PDF segment named by its document id plus
        /// .pdf, and an output document needing no signature.
        /// </summary>
        private DocumentNode CreateFixedGuaranteeDocumentNodeAtLastChild(ObservableCollection<DocumentNode> list, string parentcatalog)
        {
            var node = new DocumentNode(list.Where(p => p.Catalog.StartsWith($"{parentcatalog}.") && p.Catalog.IndexsOf('.').Count == parentcatalog.IndexsOf('.').Count + 1).CalcContinueCatalog(true), "电子保函")
            {
                Tags = { new Tag("FileLx", "12"), new Tag("DisplayType", "25") }
            };
            node.FileSegment = new PDF节点()
            {
                DocumentID = node.CalcDocumentID(),
                MustImport = true,
                Template = Path.Combine("示范文本", $"{node.CalcDocumentID()}.pdf"),
                ZbTemplateMark = SecurityHelper.MD5StringHash("")
            };
            node.OutFile = new G7Document()
            {
                DocumentID = node.CalcDocumentID(),
                IsNeedSignature = false
            };
            return node;
        }

    }
}
