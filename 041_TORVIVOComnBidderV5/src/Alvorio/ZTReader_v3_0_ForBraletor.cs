/*
 * Reads a tender XML file with a ZBFile or DYFile root, unpacks its base64 zip payload under the
 * solution work directory, parses the PBZB XML inside and fills DataModel<DModel>.Current and
 * StructureModel<GModel>.Current with project fields, file lists, opening items, material
 * requirements, technical chapters, the list structure and the signature tree. ImportToDB builds a
 * project and asks the user to pick a section when several are listed. ImportAndUpdateDY applies a
 * later DY file to an existing project after section, guid and time checks. Both run the same
 * sequence and end with the signature tree, which is built from the 编制文件 and 编制清单 trees rebuilt
 * before it.
 */
using TORVIVO.Framework;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Xml;
namespace TORVIVO.ComnBidderV5.Alvorio
{
    /// <summary>
    /// Implements IComnReader with two public entry points that share only the UnZipZBFolder
    /// property; each call sets that folder first and otherwise reads and writes the global current
    /// models, so no other data is kept between calls.
    /// </summary>
    public class ZTReader_v3_0_ForBraletor : IComnReader
    {
        /// <summary>
        /// Recomputed on every read from the current solution's WorkDir and UnZipZBFolder, so it
        /// points somewhere new as soon as UnZipZBFolder changes; with work dir W and folder 招标书 it
        /// yields W/招标书.
        /// </summary>
        public string UnZipDir => Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, UnZipZBFolder);
        /// <summary>
        /// Folder name relative to the work directory; it is also stored in file item paths and
        /// menu titles, so those stay relative and are joined with WorkDir where a real path is
        /// needed, as the saved list file shows.
        /// </summary>
        public string UnZipZBFolder { get; private set; }
        /// <summary>
        /// Creates the project data from a ZBFile or DYFile: it validates and unpacks the payload,
        /// picks the PBZB XML for the chosen section, then replaces each model collection in turn.
        /// An exception thrown part way leaves the fields and files written before it in place.
        /// </summary>
        public void ImportToDB(string zbfile)
        {
            // Runs first in both entry points, before any model is touched.
            G7EnumDic.InitTemplates();
            UnZipZBFolder = "招标书";
            // With XmlResolver set to null, Load does not fetch external DTDs or entities
            // referenced by the file; the PBZB document below is loaded the same way.
            var XMLDoc = new XmlDocument { XmlResolver = null };
            XMLDoc.Load(zbfile);
            // ZBFile/ZBFileContent is tried first and DYFile/DYFileContent second, so this method
            // accepts both roots; an empty or absent payload stops the import before any folder is
            // touched.
            var FileContent = XMLDoc.SelectSingleNode("ZBFile/ZBFileContent")?.InnerText ?? XMLDoc.SelectSingleNode("DYFile/DYFileContent")?.InnerText;
            if (string.IsNullOrEmpty(FileContent))
                throw new Exception("文件信息损坏：FileContent为空！");
            var isHasZtzb = XMLDoc.SelectSingleNode("ZBFile") == null; // 文件中是否有ZTZB的标签，如果没有则认为是答疑文件
            // The guid comes from ZBGuid or DYGuid by the same fallback and seeds 答疑文件标识, which
            // ImportAndUpdateDY later uses to reject a repeated DY file and to decide whether to
            // append to the file set or replace it.
            var zbguid = XMLDoc.SelectSingleNode("ZBFile/ZBGuid")?.InnerText ?? XMLDoc.SelectSingleNode("DYFile/DYGuid")?.InnerText;
            DataModel<DModel>.Current.答疑文件标识 = zbguid;
            // isHasZtzb is true when the ZBFile root is missing, so only a DYFile input stores its
            // CreateData as 答疑时间; ImportAndUpdateDY compares later DY files against that value.
            if (isHasZtzb)
            {
                DataModel<DModel>.Current.答疑时间 = XMLDoc.SelectSingleNode("DYFile/CreateData")?.InnerText;
            }
            //清空或创建解压目录
            GFileHelper.DirectoryDelete(UnZipDir);
            // Deleting first means a re-import never mixes old extracted files with new ones; the
            // zip is then unpacked into the empty folder.
            GFileHelper.DirectoryCreate(UnZipDir);
            //解压文件到招标书目录
            ZipHelper.UnZipFileBase64(FileContent, UnZipDir);
            // Section numbers are joined with ★ and empty pieces are dropped, so "B1★B2★" gives
            // [B1, B2]. BiaoDuanNo is read from whichever root exists.
            var BIAODUANNOS = (XMLDoc.SelectSingleNode("ZBFile/BiaoDuanNo") ?? XMLDoc.SelectSingleNode("DYFile/BiaoDuanNo")).InnerText.Split('★').Where(p => !string.IsNullOrEmpty(p)).ToArray();
            var BIAODUANNAMES = (XMLDoc.SelectSingleNode("ZBFile/BiaoDuanName") ?? XMLDoc.SelectSingleNode("DYFile/BiaoDuanName")).InnerText.Split('★').Where(p => !string.IsNullOrEmpty(p)).ToArray();
            // Single-section files keep their data in PBZB.xml; the multi-section branch below
            // switches to a per-section file name.
            var zbPath = Path.Combine(UnZipDir, "PBZB.xml");

            // With two or more sections the user must choose one; a single section skips the
            // dialog entirely.
            if (BIAODUANNOS.Length > 1)
            {
                var js = ServiceManager.g7JsAdapter.business as JsBusinessAdapter;
                for (int i = 0; i < BIAODUANNOS.Length; i++)
                {
                    // Each number is paired with the name at the same index and added to the
                    // business adapter's init.BiaoDuan list, which is filled before the selection
                    // page is opened.
                    js.init.BiaoDuan.Add(new BiaoDuanItem { id = BIAODUANNOS[i], code = BIAODUANNOS[i], name = BIAODUANNAMES[i] });
                }
                // A false dialog result, such as closing without a choice, aborts the import with
                // an exception; the folder extracted above stays in place.
                if (!GMessageHelper.ShowDialogWithBg(ServiceManager.CreateWindow(new WebBrowserDialogPageModel("business", LocalWeb.ResourcePath("Resource/selectPackage.html"), 800, 700, "请选择标段（包）创建文件："))))
                {
                    throw new Exception("新建失败，没有选择标段（包）！");
                }
                // The chosen section's code selects the file, so choosing B2 loads PBZB_B2.xml
                // from the unpacked folder.
                zbPath = Path.Combine(UnZipDir, $"PBZB_{js.init.SelectedBiaoDuan.code}.xml");
            }
            // This check covers both the single PBZB.xml and the per-section file name.
            if (!File.Exists(zbPath))
                throw new Exception("招标文件缺失PBZB.xml！");
            var zbDoc = new XmlDocument { XmlResolver = null };
            zbDoc.Load(zbPath);
            // XiangMuInfo is the root for every later read of the tender data; without it nothing
            // else can be parsed.
            XmlNode XMXX = zbDoc.SelectSingleNode("XiangMuInfo");
            if (XMXX == null)
                throw new Exception("招标文件损坏,无法解析！");
            //复制招标文件
            GFileHelper.FileCopy(zbfile, Path.Combine(UnZipDir, Path.GetFileName(zbfile)));
            // The source file is copied into the unpacked folder and its location stored relative
            // to WorkDir, i.e. 招标书 joined with the file name.
            DataModel<DModel>.Current.招标文件位置 = Path.Combine(UnZipZBFolder, Path.GetFileName(zbfile));
            // In this pattern T is not a format specifier, so it is written literally between the
            // date and time parts.
            DataModel<DModel>.Current.创建时间 = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");

            // A fresh guid is made on each call, so importing the same file twice gives two
            // different project ids.
            DataModel<DModel>.Current.工程标识 = Guid.NewGuid().ToString();
            // Key and file id use the ZBFile-first, DYFile-second fallback; 招标文件标识 receives the
            // same value as 答疑文件标识 above.
            DataModel<DModel>.Current.招标加密公钥 = XMLDoc.SelectSingleNode("ZBFile/ZBREncryptPublicKey")?.InnerText ?? XMLDoc.SelectSingleNode("DYFile/ZBREncryptPublicKey")?.InnerText;
            DataModel<DModel>.Current.招标文件标识 = XMLDoc.SelectSingleNode("ZBFile/ZBGuid")?.InnerText ?? XMLDoc.SelectSingleNode("DYFile/DYGuid")?.InnerText;

            //初始化记录招标信息
            StructureModel<GModel>.Current.招标信息.Add(new G8Item("项目名称"));
            // These seed rows are added, not replaced, so they stack on whatever 招标信息 already
            // holds; the 评标办法名称 row is removed again further down when no method name can be
            // found.
            StructureModel<GModel>.Current.招标信息.Add(new G8Item("标段编号"));
            StructureModel<GModel>.Current.招标信息.Add(new G8Item("标段名称"));
            StructureModel<GModel>.Current.招标信息.Add(new G8Item("招标人"));
            StructureModel<GModel>.Current.招标信息.Add(new G8Item("招标代理"));
            StructureModel<GModel>.Current.招标信息.Add(new G8Item("范本名称"));
            StructureModel<GModel>.Current.招标信息.Add(new G8Item("评标办法名称"));
            //初始化BiaoShu/ZBInfo中的数据
            {
                // Each ZBInfoMx becomes one item named by BookMarkName with MarkValue as its text,
                // and the Xh, BookMarkName and MarkValue attributes are also kept as tags.
                var list = new List<G8Item>();
                foreach (XmlElement ZBInfoMX in XMXX.SelectNodes("BiaoShu/ZBInfo/ZBInfoMx"))
                {
                    var item = new G8Item();
                    item.Name = ZBInfoMX.ReadAttribute("BookMarkName");
                    item.Text = ZBInfoMX.ReadAttribute("MarkValue");
                    item.From = "ZBInfo";
                    item.Tags.Add(new Tag("Xh", ZBInfoMX.ReadAttribute("Xh")));
                    item.Tags.Add(new Tag("BookMarkName", ZBInfoMX.ReadAttribute("BookMarkName")));
                    item.Tags.Add(new Tag("MarkValue", ZBInfoMX.ReadAttribute("MarkValue")));
                    list.Add(item);
                }
                // The collection is cleared and refilled through GApplication.Invoke, so 招标扩展信息
                // holds only rows from this file plus the list version row that may be added
                // below.
                GApplication.Invoke(() =>
                {
                    StructureModel<GModel>.Current.招标扩展信息.Clear();
                    StructureModel<GModel>.Current.招标扩展信息.AddRange(list);
                });
            }
            //初始化招标文件集
            {
                var list = new List<文件项>();
                //答疑文件
                var wjyl1 = "答疑文件";
                // Milliseconds since the Unix epoch as a string; it and Group_GUID are shared by
                // every file item of this import, which lets ImportAndUpdateDY pick the newest
                // 清单附件 by ordering on this value.
                var CC1 = Convert.ToInt64((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalMilliseconds).ToString();
                var Group_GUID = GuidHelper.GetGuidN();
                var node = XMXX.SelectSingleNode("BiaoShu/ZBFileTender");
                // Entries with TenderLx 8 are collected first, so they come ahead of all other
                // files in the list.
                foreach (XmlNode item in node.SelectNodes("ZBFile[@TenderLx='8']"))
                {
                    var temp = new 文件项
                    {
                        标题 = item.ReadNodeAttribute("FileName"),
                        路径 = Path.Combine(UnZipZBFolder, item.ReadNodeAttribute("TenderName")),
                        类型 = EFileSort.答疑正文, //答疑正文
                        Order_TimeStamp = CC1,
                        Group_GUID = Group_GUID,
                        一级菜单标题 = isHasZtzb ? wjyl1 : "招标文件"
                    };
                    list.Add(temp);
                }

                // In XPath 1.0 a comparison against a missing attribute is false for both = and
                // !=, so a ZBFile with no TenderLx is picked by neither query and is left out of
                // the list.
                foreach (XmlNode item in node.SelectNodes("ZBFile[@TenderLx!='8']"))
                {
                    var temp = new 文件项
                    {
                        标题 = item.ReadNodeAttribute("FileName"),
                        路径 = Path.Combine(UnZipZBFolder, item.ReadNodeAttribute("TenderName")),
                        Order_TimeStamp = CC1,
                        Group_GUID = Group_GUID,
                        一级菜单标题 = isHasZtzb ? wjyl1 : "招标文件"
                    };
                    // Maps TenderLx to file sorts: 1 and 2 to the 招标 and 清单 main texts, 9 and 99
                    // to the 招标 and 清单 attachments.
                    switch (item.ReadNodeAttribute("TenderLx"))
                    {
                        case "1":
                            temp.类型 = EFileSort.招标正文; //"招标正文";
                            break;
                        case "2":
                            temp.类型 = EFileSort.清单正文; //"清单正文";
                            break;
                        case "8":
                            temp.类型 = EFileSort.答疑正文; //"答疑正文";
                            break;
                        case "9":
                            temp.类型 = EFileSort.招标附件; //"招标附件";
                            break;
                        case "99":
                            temp.类型 = EFileSort.清单附件; //"清单附件";
                            break;
                        default:
                            // Any other code throws and ends the import; fields and files written
                            // before this point stay as they are.
                            throw new G7Exception($"无法识别的招标文件附件类型[{item.ReadNodeAttribute("TenderLx")}]");
                    }
                    list.Add(temp);
                }

                // A list file is generated only when JingJiBiao exists, has non-empty inner XML
                // and contains a Dxgcxx child.
                if (XMXX.SelectSingleNode("JingJiBiao") != null && !string.IsNullOrEmpty(XMXX.SelectSingleNode("JingJiBiao").InnerXml) && XMXX.SelectSingleNode("JingJiBiao/Dxgcxx") != null)
                {
                    // 清单附件 items taken from ZBFileTender are dropped, so the generated file below
                    // is the only item of that sort in this import.
                    list.RemoveAll(p => p.类型 == EFileSort.清单附件);
                    var tempclist = new 文件项
                    {
                        标题 = "工程量清单",
                        路径 = Path.Combine(UnZipZBFolder, $"工程量清单{ServiceManager.Region.扩展名.招标清单文件}"),
                        类型 = EFileSort.清单附件,
                        Order_TimeStamp = CC1,
                        Group_GUID = Group_GUID,
                        一级菜单标题 = isHasZtzb ? wjyl1 : "招标文件"
                    };
                    //删除招标清单开标信息之前对文件进行修改
                    var kbinfodoc = new XmlDocument();
                    // JingJiBiao is copied into its own document with a UTF-8 declaration, so
                    // removing KBInfo does not alter XMXX, from which the opening-info block later
                    // reads JingJiBiao/KBInfo.
                    kbinfodoc.LoadXml("<?xml version=\"1.0\" encoding=\"UTF-8\"?>" + XMXX.SelectSingleNode("JingJiBiao").OuterXml);
                    if ((kbinfodoc.SelectSingleNode("JingJiBiao/KBInfo") != null)) kbinfodoc.SelectSingleNode("JingJiBiao").RemoveChild(kbinfodoc.SelectSingleNode("JingJiBiao/KBInfo"));
                    // 路径 is relative to WorkDir, so combining both writes the file inside the
                    // unpacked folder, e.g. W/招标书/工程量清单 followed by the region's tender list
                    // extension.
                    kbinfodoc.Save(Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, tempclist.路径));
                    list.Add(tempclist);
                    // The list version from JingJiBiao's Version attribute is appended to 招标扩展信息
                    // as an extra row with Xh 3, with tags in the same Xh, BookMarkName, MarkValue
                    // shape as the ZBInfo rows.
                    GApplication.Invoke(() =>
                    {
                        var tempg = new G8Item();
                        tempg.Name = "招标清单版本";
                        tempg.Text = XMXX.SelectSingleNode("JingJiBiao").ReadAttribute("Version");
                        tempg.Tags.Add(new Tag("Xh", "3"));
                        tempg.Tags.Add(new Tag("BookMarkName", tempg.Name));
                        tempg.Tags.Add(new Tag("MarkValue", tempg.Text));
                        StructureModel<GModel>.Current.招标扩展信息.Add(tempg);
                    });
                }

                // Drawings form a three-level tree: one 设计图纸 root, one child per CADMuLu directory
                // and one grandchild per CADFile.
                var node2 = XMXX.SelectSingleNode("BiaoShu/ZBFileCAD");
                if (node2 != null && node2.SelectNodes("CADMuLu").Count > 0)
                {
                    var templuandan = new 文件项
                    {
                        标题 = "设计图纸",
                        类型 = EFileSort.设计图纸,
                        Order_TimeStamp = CC1,
                        Group_GUID = Group_GUID,
                        一级菜单标题 = isHasZtzb ? wjyl1 : "招标文件"
                    };
                    // Only the root goes into the flat list; directories and files hang off
                    // 文件项子项集合 of their parent item.
                    list.Add(templuandan);
                    foreach (XmlNode item in node2.SelectNodes("CADMuLu"))
                    {
                        var tempml = new 文件项
                        {
                            标题 = item.ReadNodeAttribute("MuLuName"),
                            类型 = EFileSort.设计图纸,
                            Order_TimeStamp = CC1,
                            Group_GUID = Group_GUID,
                            一级菜单标题 = isHasZtzb ? wjyl1 : "招标文件"
                        };
                        templuandan.文件项子项集合.Add(tempml);
                        // CADFile paths are taken as given from CADFileName, not joined with
                        // UnZipZBFolder like the other entries.
                        foreach (XmlNode item2 in item.SelectNodes("CADFile"))
                        {
                            var tempfile = new 文件项
                            {

                                标题 = item2.ReadNodeAttribute("CADTenderName"),
                                路径 = item2.ReadNodeAttribute("CADFileName"),
                                类型 = EFileSort.设计图纸,
                                Order_TimeStamp = CC1,
                                Group_GUID = Group_GUID,
                                一级菜单标题 = isHasZtzb ? wjyl1 : "招标文件"
                            };
                            tempml.文件项子项集合.Add(tempfile);
                        }
                    }
                }


                // 招标文件集 is cleared and refilled, so a new import discards any earlier file set.
                GApplication.Invoke(() =>
                {
                    DataModel<DModel>.Current.招标文件集.Clear();
                    DataModel<DModel>.Current.招标文件集.AddRange(list);
                });
            }

            //项目信息
            DataModel<DModel>.Current.地区 = XMXX.ReadNodeAttribute("AreaName");
            // BiaoDuanBM fills both 项目编号 and 标段编号, so the two match after import;
            // ImportAndUpdateDY later checks 标段编号 against the DY file.
            DataModel<DModel>.Current.项目编号 = XMXX.ReadNodeAttribute("BiaoDuanBM");
            DataModel<DModel>.Current.项目名称 = XMXX.ReadNodeAttribute("XiangMuMC");
            DataModel<DModel>.Current.标段编号 = XMXX.ReadNodeAttribute("BiaoDuanBM");
            DataModel<DModel>.Current.标段名称 = XMXX.ReadNodeAttribute("BiaoDuanMC");
            DataModel<DModel>.Current.招标人 = XMXX.ReadNodeAttribute("JianSheDW");
            DataModel<DModel>.Current.招标代理 = XMXX.ReadNodeAttribute("ZhaoBiaoDL");
            DataModel<DModel>.Current.范本编号 = XMXX.ReadNodeAttribute("UseZBTempCode");
            DataModel<DModel>.Current.范本名称 = XMXX.ReadNodeAttribute("UseZBTempName");
            //BiaoShu/PFMethod
            DataModel<DModel>.Current.评标办法编号 = XMXX.ReadXPathNodeAttribute("BiaoShu/PFMethod/PBBFSet", "PBBFCode");
            DataModel<DModel>.Current.评标办法名称 = XMXX.ReadXPathNodeAttribute("BiaoShu/PFMethod/PBBFSet", "PBBFName");
            // Only the exact string "1" sets these flags; any other value, or a missing attribute,
            // gives false.
            DataModel<DModel>.Current.是否技术标暗标 = XMXX.ReadXPathNodeAttribute("BiaoShu/PFMethod/PBBFSet", "TechAB") == "1";
            DataModel<DModel>.Current.是否双信封开标 = XMXX.ReadXPathNodeAttribute("BiaoShu/PFMethod/PBBFSet", "bIsNeedShuangXinFeng") == "1";
            // Stays null when no ZBInfoMx carries the bookmark 开标时间完整.
            DataModel<DModel>.Current.开标时间 = XMXX.SelectSingleNode("BiaoShu/ZBInfo/ZBInfoMx[@BookMarkName='开标时间完整']")?.ReadNodeAttribute("MarkValue");
            // If PBBFSet gives no name, the PBBFCnName bookmark is tried; if that is empty too,
            // the seeded 评标办法名称 row is removed from 招标信息.
            if (string.IsNullOrEmpty(DataModel<DModel>.Current.评标办法名称)) DataModel<DModel>.Current.评标办法名称 = XMXX.SelectSingleNode("BiaoShu/ZBInfo/ZBInfoMx[@BookMarkName='PBBFCnName']")?.ReadNodeAttribute("MarkValue");
            if (string.IsNullOrEmpty(DataModel<DModel>.Current.评标办法名称)) StructureModel<GModel>.Current.招标信息.Remove(p => p.Name == "评标办法名称");
            //开标信息 优先使用本地开标信息，如果没有则使用 招标文件清单版中的开标信息
            {
                List<G8Item> list = new List<G8Item>();
                // 开标信息来源 is a comma list tried in order, and the first source that yields at least
                // one item wins. With "本地配置,招标文件", existing local items are kept if there are any,
                // otherwise KBInfoMX rows are read from the file. A source that yields nothing
                // leaves the list empty for the next one.
                foreach (var item in StructureModel<GModel>.Current.开标信息来源.Split(','))
                {
                    //开标信息设置 优先使用本地开标信息
                    if (item == "本地配置")
                    {
                        // Local items are copied into a separate list, so they survive the Clear
                        // below and are added back.
                        foreach (var g8Item in StructureModel<GModel>.Current.开标信息)
                        {
                            list.Add(g8Item);
                        }
                        if (list.Count > 0)
                        {
                            break;
                        }
                    }
                    if (item == "招标文件")
                    {
                        foreach (XmlElement node in XMXX.SelectNodes("JingJiBiao/KBInfo/KBInfoMX"))
                        {
                            var tempg = new G8Item();
                            // Name is computed by ConvertOpeningSort from AttributeBeiZhu and MC,
                            // while Text keeps the raw MC; these nodes come from XMXX, which still
                            // holds KBInfo.
                            tempg.Name = EpointComn.ConvertOpeningSort(node.ReadAttribute("AttributeBeiZhu"), node.ReadAttribute("MC"));
                            tempg.Text = node.ReadAttribute("MC");
                            tempg.From = "BidOpening";
                            tempg.Unit = node.ReadAttribute("DW");
                            tempg.Tags.Add(new Tag("ID", node.ReadAttribute("ID")));
                            tempg.Tags.Add(new Tag("MC", node.ReadAttribute("MC")));
                            tempg.Tags.Add(new Tag("AttributeBeiZhu", node.ReadAttribute("AttributeBeiZhu")));
                            tempg.Tags.Add(new Tag("DW", node.ReadAttribute("DW")));
                            tempg.Tags.Add(new Tag("Type", node.ReadAttribute("Type")));
                            list.Add(tempg);
                        }
                        if (list.Count > 0)
                        {
                            break;
                        }

                    }
                }

                // Whatever the sources yielded replaces 开标信息; when neither source gives anything
                // the collection ends up empty.
                GApplication.Invoke(() =>
                {
                    StructureModel<GModel>.Current.开标信息.Clear();
                    StructureModel<GModel>.Current.开标信息.AddRange(list);
                });
            }
            //资料要求
            {
                List<G8Item> list = new List<G8Item>();
                Dictionary<string, string> tmpdic = new Dictionary<string, string>();
                // Each NetFileBT groups its NetFileMX entries under its own ZLLX code.
                foreach (XmlElement NetFileBT in XMXX.SelectNodes("BiaoShu/NetFile/NetFileBT"))
                {
                    string PZLLX = NetFileBT.ReadAttribute("ZLLX");
                    foreach (XmlElement NetFileMX in NetFileBT.SelectNodes("NetFileMX"))
                    {
                        G8Item g8Item = new G8Item();
                        // Item names combine parent and child codes, so parent A with child 3
                        // gives A.3.
                        g8Item.Name = $"{PZLLX}.{NetFileMX.ReadAttribute("ZLLX")}";
                        g8Item.Text = NetFileMX.ReadAttribute("ZLMC");
                        g8Item.Tags.Add(new Tag("PZLLX", PZLLX));
                        g8Item.Tags.Add(new Tag("ZLLX", NetFileMX.ReadAttribute("ZLLX")));
                        g8Item.Tags.Add(new Tag("ZLMC", NetFileMX.ReadAttribute("ZLMC")));
                        list.Add(g8Item);
                        // For each parent code the ZLMC names are concatenated with trailing
                        // commas: names x and y under A build "x,y,".
                        tmpdic.AddOrUpdate(PZLLX, tmpdic.TryGetValue(PZLLX, "") + $"{NetFileMX.ReadAttribute("ZLMC")},");
                    }
                }
                GApplication.Invoke(() =>
                {
                    DataModel<DModel>.Current.资料要求列表.Clear();
                    DataModel<DModel>.Current.资料要求列表.AddRange(list);
                    foreach (var item in tmpdic)
                    {
                        // Each group is written under 资料要求_ plus the parent code with the last
                        // comma trimmed, so the example stores "x,y" under 资料要求_A.
                        DataModel<DModel>.Current.WriteValue($"资料要求_{item.Key}", item.Value.TrimEnd(','));
                    }
                });
            }
            // 下面是获取技术标大章节名称
            var techFilterMethods = new List<Dictionary<string, string>>();
            // Technical chapters come first from TechCS; the attribute is read as Psys here and as
            // PSYS below, and GetAttribute is case-sensitive and returns an empty string for an
            // absent attribute.
            foreach (XmlElement techCS in XMXX.SelectNodes("BiaoShu/PFMethod/XXPS/TechPS/TechCS"))
            {
                techFilterMethods.Add(new Dictionary<string, string>
                {
                    { "Xh", techCS.GetAttribute("Xh") },
                    { "PSYS", techCS.GetAttribute("Psys") },
                    { "PFDMapUrl", techCS.GetAttribute("PFDMapUrl")},
                });
            }
            // CBPS rows with PSType 7 are appended when TechCS gave nothing, or whenever 技术标多阶段评审
            // is set, in which case both sets are kept.
            if (techFilterMethods.Count <= 0 || StructureModel<GModel>.Current.技术标多阶段评审)
            {
                foreach (XmlElement techCS in XMXX.SelectNodes("BiaoShu/PFMethod/CBPS[@PSType=7]/CBPSMX"))
                {
                    techFilterMethods.Add(new Dictionary<string, string>
                    {
                        { "Xh", techCS.GetAttribute("Xh") },
                        { "PSYS", techCS.GetAttribute("PSYS") },
                        { "PFDMapUrl", techCS.GetAttribute("PFDMapUrl") }
                    });
                }
            }
            //找到具有子节点的父节点并删除
            {
                // An entry is dropped when another entry's Xh starts with its Xh plus a dot, so
                // only leaves remain: 1, 1.1, 1.2, 2 becomes 1.1, 1.2, 2. The dot keeps 1 from
                // matching 10.1, and looping over a copy allows removal from the live list.
                foreach (var one in techFilterMethods.ToArray())
                {
                    if (techFilterMethods.Contains(p => p["Xh"].StartsWith($"{one["Xh"]}.")))
                    {
                        techFilterMethods.Remove(one);
                    }
                }
            }
            {
                // Nodes are kept unless both they and their parent have DisplayType 1. Generated
                // chapters share their parent's tags, so chapters made by an earlier run are
                // filtered out here and rebuilt below rather than duplicated.
                var list = new ObservableCollection<DocumentNode>(
                    StructureModel<GModel>.Current.编制文件.Where(p => p.Tags?.TagValue("DisplayType") != "1" || StructureModel<GModel>.Current.编制文件.FindParent(p)?.Tags?.TagValue("DisplayType") != "1"));
                // The first remaining DisplayType 1 node is the parent for the generated chapters;
                // without one, 编制文件 is rebuilt from the filtered nodes only.
                var node1 = list.FirstOrDefault(p => p.Tags?.TagValue("DisplayType") == "1");
                if (node1 != null)
                {
                    // The TBFileMx with DisplayType 1 supplies IsNeedQianZhang, used both for the
                    // warning and for every generated OutFile.
                    var proofread204 = XMXX.SelectSingleNode("BiaoShu/TBFileTender/TBFileMx[@DisplayType='1']") as XmlElement;
                    // The warning fires only when signing is required and 是否技术标暗标 is set; the
                    // import continues either way.
                    if (proofread204.ReadAttribute("IsNeedQianZhang") == "1" && DataModel<DModel>.Current.是否技术标暗标)
                        GMessageHelper.ShowWarningInfo("招标文件设置了技术标暗标需要签章，会导致工具无法签章，请联系招标代理。");
                    // With no chapters from the file, a single chapter titled after node1 is
                    // generated.
                    if (techFilterMethods.Count <= 0)
                        techFilterMethods.Add(new Dictionary<string, string> { { "Xh", "1" }, { "PSYS", node1.Title } });
                    var tmpstr = "";
                    for (var i = 0; i < techFilterMethods.Count; i++)
                    {
                        var node1_PSYS = techFilterMethods[i]["PSYS"];
                        // Chapters are numbered by position after filtering, not by Xh: under
                        // catalog 3.2, three chapters become 3.2.1, 3.2.2 and 3.2.3.
                        var try_catalog = $"{node1.Catalog}.{i + 1}";
                        var node2 = new DocumentNode(try_catalog, node1_PSYS);
                        // Sharing node1's Tags object gives each chapter DisplayType 1, which the
                        // filter above relies on to remove them on the next run.
                        node2.Tags = node1.Tags;
                        // tmpstr is never changed in the loop, so every chapter gets the same
                        // ZbTemplateMark.
                        node2.FileSegment = new 技术标节点
                        {
                            DocumentID = node2.CalcDocumentID(),
                            MustImport = true,
                            ZbTemplateMark = tmpstr.MD5StringHash()
                        };
                        // Every chapter gets an OutFile, which places it in the signature tree
                        // built at the end; IsUnableSignature follows 是否技术标暗标.
                        node2.OutFile = new G7Document
                        {
                            DocumentID = node2.CalcDocumentID(),
                            IsNeedSignature = proofread204.ReadAttribute("IsNeedQianZhang")=="1",
                            IsUnableSignature= DataModel<DModel>.Current.是否技术标暗标,
                        };
                        list.Add(node2);
                    }
                }

                // The flat list is passed through SortByCatalog and MountChild before it replaces
                // 编制文件.
                GApplication.Invoke(() =>
                {
                    StructureModel<GModel>.Current.编制文件.Clear();
                    StructureModel<GModel>.Current.编制文件.AddRange(list.SortByCatalog().MountChild());
                });
            }
            // 先获取所有清单附件的路径
            {
                var list = new ObservableCollection<DocumentNode>();
                //这里改为判断是不是有 StructureModel<GModel>.Current.编制清单 这个结构，而不是直接就默认加了
                if (StructureModel<GModel>.Current.编制清单.Count > 0)
                {
                    // The mark is the MD5 of the file of the first 清单附件 in 招标文件集 and is shared by
                    // all three list children; ImportAndUpdateDY compares such marks to decide
                    // which user files to clear.
                    var templateMark = DataModel<DModel>.Current.招标文件集.FirstOrDefault(p => p.类型 == EFileSort.清单附件).FilePath().MD5FileHash();
                    //---------------新建标签结构（清单封面、PDF导入）
                    var 清单FM = StructureModel<GModel>.Current.编制清单[0];
                    list.Add(清单FM);
                    list.Add(new DocumentNode($"{清单FM.Catalog}.1", "封面") { Tags = 清单FM.Tags });
                    //替换清单封面节点为HTML清单封面节点 HTML节点
                    var qdfmhtml = Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "投标清单", "封面.html");
                    // If 投标清单/封面.html exists in the work directory, the cover is an HTML node
                    // using it as template; otherwise it is a PDF node that must be imported.
                    if (System.IO.File.Exists(qdfmhtml))
                    {
                        list.Last().FileSegment = new 清单封面节点
                        {
                            DocumentID = list.Last().CalcDocumentID(),
                            Template = Path.Combine("投标清单", "封面.html"),
                            ZbTemplateMark = templateMark
                        };
                    }
                    else
                    {
                        //如果没有所以导入pdf封面   PDF节点
                        list.Last().FileSegment = new PDF节点
                        {
                            DocumentID = list.Last().CalcDocumentID(), MustImport = true,
                            Edit = false, //默认不可修改  只允许盲投修改
                            ZbTemplateMark = templateMark
                        };
                    }

                    // The summary PDF is optional (MustImport false) and not editable.
                    list.Add(new DocumentNode($"{清单FM.Catalog}.2", "总说明") { Tags = 清单FM.Tags });
                    list.Last().FileSegment = new PDF节点
                    {
                        DocumentID = list.Last().CalcDocumentID(), MustImport = false, Edit = false,
                        ZbTemplateMark = templateMark
                    };
                    // The list node must be imported and accepts the region's bid list file
                    // extension.
                    list.Add(new DocumentNode($"{清单FM.Catalog}.3", "投标清单") { Tags = 清单FM.Tags });
                    list.Last().FileSegment = new 清单节点
                    {
                        DocumentID = list.Last().CalcDocumentID(), MustImport = true,
                        Extensions = ServiceManager.Region.扩展名.投标清单文件,
                        ZbTemplateMark = templateMark
                    };
                }

                GApplication.Invoke(() =>
                {
                    StructureModel<GModel>.Current.编制清单.Clear();
                    StructureModel<GModel>.Current.编制清单.AddRange(list.SortByCatalog().MountChild());
                });
            }

            //签章信息
            {
                var list = new ObservableCollection<SignatureNode>();
                // Each node with an OutFile is added with its ancestors, and an ancestor already
                // present by catalog is skipped, so 2.1.3 adds 2 and 2.1 once even when sibling
                // 2.1.4 follows.
                foreach (var item in StructureModel<GModel>.Current.编制文件.ToArray())
                {
                    if (item.OutFile == null) continue;
                    foreach (var p1 in StructureModel<GModel>.Current.编制文件.FindAllParents(item).Where(p => list.Find(p.Catalog) == null))
                    {
                        list.Add(new SignatureNode { Catalog = p1.Catalog, Title = p1.Title });
                    }
                    list.Add(new SignatureNode { Catalog = item.Catalog, Title = item.Title, OutFile = item.OutFile });
                }
                // 编制清单 nodes go into the same list after 编制文件, and the whole list is then sorted
                // by catalog.
                foreach (var item in StructureModel<GModel>.Current.编制清单.ToArray())
                {
                    if (item.OutFile == null) continue;
                    foreach (var p1 in StructureModel<GModel>.Current.编制清单.FindAllParents(item).Where(p => list.Find(p.Catalog) == null))
                    {
                        list.Add(new SignatureNode { Catalog = p1.Catalog, Title = p1.Title });
                    }
                    list.Add(new SignatureNode { Catalog = item.Catalog, Title = item.Title, OutFile = item.OutFile });
                }
                GApplication.Invoke(() =>
                {
                    StructureModel<GModel>.Current.签章文件.Clear();
                    StructureModel<GModel>.Current.签章文件.AddRange(list.SortByCatalog().MountChild());
                });
            }
        }
        /// <summary>
        /// 导入并更新答疑文件
        /// </summary>
        /// <param name="zbfile"></param>
        public void ImportAndUpdateDY(string zbfile)
        {
            // Applies a DYFile to an existing project: checks run first, the payload goes to a new
            // numbered folder, the file set is appended to rather than replaced, and user files
            // tied to a changed list template are cleared.
            G7EnumDic.InitTemplates();
            var XMLDoc = new XmlDocument { XmlResolver = null };
            XMLDoc.Load(zbfile);
            // Only a DYFile root is accepted here; unlike ImportToDB there is no ZBFile fallback.
            if (XMLDoc.SelectSingleNode("DYFile") == null)
                throw new Exception("该文件不是答疑文件，无法导入");
            //检查答疑包名和standard的包名同步
            var BIAODUANNOS = XMLDoc.SelectSingleNode("DYFile/BiaoDuanNo").InnerText.Split('★').Where(p => !string.IsNullOrEmpty(p)).ToArray();
            var BIAODUANNAMES = XMLDoc.SelectSingleNode("DYFile/BiaoDuanName").InnerText.Split('★').Where(p => !string.IsNullOrEmpty(p)).ToArray();
            // The project's 标段编号 must be one of the listed sections; it is checked again against
            // BiaoDuanBM once PBZB is loaded.
            if (!BIAODUANNOS.Contains(DataModel<DModel>.Current.标段编号))
                throw new Exception("非本项目答疑文件，无法导入");
            var FileContent = XMLDoc.SelectSingleNode("DYFile/DYFileContent")?.InnerText;
            if (string.IsNullOrEmpty(FileContent))
                throw new Exception("文件信息损坏：FileContent为空！");
            string DYFileGuid = XMLDoc.SelectSingleNode("DYFile/DYGuid")?.InnerText;
            // The duplicate check applies only when some guid is already stored; 答疑文件标识 is a
            // comma-joined string and Contains is a substring test on it.
            if (!string.IsNullOrEmpty(DataModel<DModel>.Current.答疑文件标识))
            {
                if (string.IsNullOrEmpty(DYFileGuid))
                    throw new Exception("文件信息损坏：DYGuid为空！");
                if (DataModel<DModel>.Current.答疑文件标识.Contains(DYFileGuid))
                    throw new Exception("该文件已存在，不能重复导入！");
            }
            var DYFileTime = XMLDoc.SelectSingleNode("DYFile/CreateData")?.InnerText;
            if (!string.IsNullOrEmpty(DataModel<DModel>.Current.答疑时间))
            {
                // When a DY time is already stored and the new CreateData is earlier, the user
                // must confirm; declining throws before any folder or model changes.
                if (DateTime.Compare(Convert.ToDateTime(DYFileTime), Convert.ToDateTime(DataModel<DModel>.Current.答疑时间)) < 0)
                {
                    if (!GMessageHelper.Question($"当前答疑文件时间早于已导入过的答疑文件，确定要导入？"))
                    {
                        throw new Exception($"导入答疑文件失败，用户取消了操作！");
                    }
                }
            }
            // The new guid is appended after a comma, so stored g0 and new g1 give g0,g1; when
            // nothing was stored, the field stays empty.
            if (!string.IsNullOrEmpty(DataModel<DModel>.Current.答疑文件标识) && !DataModel<DModel>.Current.答疑文件标识.Contains(DYFileGuid))
                DataModel<DModel>.Current.答疑文件标识 += (string.IsNullOrEmpty(DataModel<DModel>.Current.答疑文件标识) ? DYFileGuid : $",{DYFileGuid}");
            DataModel<DModel>.Current.答疑时间 = DYFileTime;
            // The counter is raised before the folder is named, so a count of 1 becomes 2 and
            // extraction goes to 答疑文件(第2次导入), leaving earlier folders untouched.
            DataModel<DModel>.Current.答疑次数++;
            UnZipZBFolder = $"答疑文件(第{DataModel<DModel>.Current.答疑次数}次导入)";
            //清空或创建解压目录
            GFileHelper.DirectoryDelete(UnZipDir);
            GFileHelper.DirectoryCreate(UnZipDir);
            //解压文件到招标书目录
            ZipHelper.UnZipFileBase64(FileContent, UnZipDir);
            var zbPath = Path.Combine(UnZipDir, "PBZB.xml");
            // For multi-section files the project's 标段编号 selects PBZB_ plus that code without any
            // dialog.
            if (BIAODUANNOS.Length > 1)
                zbPath = Path.Combine(UnZipDir, $"PBZB_{DataModel<DModel>.Current.标段编号}.xml");
            if (!File.Exists(zbPath))
                throw new Exception("招标文件缺失PBZB.xml！");
            var zbDoc = new XmlDocument { XmlResolver = null };
            zbDoc.Load(zbPath);
            XmlNode XMXX = zbDoc.SelectSingleNode("XiangMuInfo");
            XmlNode XMXX2 = zbDoc.SelectSingleNode("项目信息/标段信息");
            if (XMXX == null)
                throw new Exception("招标文件损坏,无法解析！");
            // The loaded section must match the project too; otherwise the import stops after the
            // payload has been unpacked.
            if (DataModel<DModel>.Current.标段编号 != XMXX.ReadNodeAttribute("BiaoDuanBM"))
                throw new Exception("非本项目答疑文件，无法导入");
            //复制招标文件
            GFileHelper.FileCopy(zbfile, Path.Combine(UnZipDir, Path.GetFileName(zbfile)));
            // File location, key and file id are overwritten with this DY file's values.
            DataModel<DModel>.Current.招标文件位置 = Path.Combine(UnZipZBFolder, Path.GetFileName(zbfile));
            DataModel<DModel>.Current.招标加密公钥 = XMLDoc.SelectSingleNode("DYFile/ZBREncryptPublicKey")?.InnerText;
            DataModel<DModel>.Current.招标文件标识 = XMLDoc.SelectSingleNode("DYFile/DYGuid")?.InnerText;
            //初始化BiaoShu/ZBInfo中的数据
            {
                // ZBInfo rows are rebuilt as in ImportToDB and replace the previous rows.
                var list = new List<G8Item>();
                foreach (XmlElement ZBInfoMX in XMXX.SelectNodes("BiaoShu/ZBInfo/ZBInfoMx"))
                {
                    var item = new G8Item();
                    item.Name = ZBInfoMX.ReadAttribute("BookMarkName");
                    item.Text = ZBInfoMX.ReadAttribute("MarkValue");
                    item.From = "ZBInfo";
                    item.Tags.Add(new Tag("Xh", ZBInfoMX.ReadAttribute("Xh")));
                    item.Tags.Add(new Tag("BookMarkName", ZBInfoMX.ReadAttribute("BookMarkName")));
                    item.Tags.Add(new Tag("MarkValue", ZBInfoMX.ReadAttribute("MarkValue")));
                    list.Add(item);
                }
                GApplication.Invoke(() =>
                {
                    StructureModel<GModel>.Current.招标扩展信息.Clear();
                    StructureModel<GModel>.Current.招标扩展信息.AddRange(list);
                });
            }
            //初始化招标文件集
            {
                var list = new List<文件项>();

                //文件uid生成规则
                var CC1 = Convert.ToInt64((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalMilliseconds).ToString();
                // As in ImportToDB, every item shares one timestamp and group id; here the menu
                // title is the numbered folder name, so items from each DY import carry their own
                // title.
                var Group_GUID = GuidHelper.GetGuidN();
                var node = XMXX.SelectSingleNode("BiaoShu/ZBFileTender");
                foreach (XmlNode item in node.SelectNodes("ZBFile[@TenderLx='8']"))
                {
                    var temp = new 文件项
                    {
                        标题 = item.ReadNodeAttribute("FileName"),
                        路径 = Path.Combine(UnZipZBFolder, item.ReadNodeAttribute("TenderName")),
                        类型 = EFileSort.答疑正文, //答疑正文
                        Order_TimeStamp = CC1,
                        Group_GUID = Group_GUID,
                        一级菜单标题 = UnZipZBFolder
                    };
                    list.Add(temp);
                }

                foreach (XmlNode item in node.SelectNodes("ZBFile[@TenderLx!='8']"))
                {
                    var temp = new 文件项
                    {
                        标题 = item.ReadNodeAttribute("FileName"),
                        路径 = Path.Combine(UnZipZBFolder, item.ReadNodeAttribute("TenderName")),
                        Order_TimeStamp = CC1,
                        Group_GUID = Group_GUID,
                        一级菜单标题 = UnZipZBFolder
                    };
                    switch (item.ReadNodeAttribute("TenderLx"))
                    {
                        case "1":
                            temp.类型 = EFileSort.招标正文; //"招标正文";
                            break;
                        case "2":
                            temp.类型 = EFileSort.清单正文; //"清单正文";
                            break;
                        case "8":
                            temp.类型 = EFileSort.答疑正文; //"答疑正文";
                            break;
                        case "9":
                            temp.类型 = EFileSort.招标附件; //"招标附件";
                            break;
                        case "99":
                            temp.类型 = EFileSort.清单附件; //"清单附件";
                            break;
                        default:
                            throw new G7Exception($"无法识别的招标文件附件类型[{item.ReadNodeAttribute("TenderLx")}]");
                    }
                    list.Add(temp);
                }

                // Same list file generation as ImportToDB, written into this import's folder;
                // RemoveAll works on the local list, so 清单附件 items from earlier imports remain in
                // 招标文件集.
                if (XMXX.SelectSingleNode("JingJiBiao") != null && !string.IsNullOrEmpty(XMXX.SelectSingleNode("JingJiBiao").InnerXml) && XMXX.SelectSingleNode("JingJiBiao/Dxgcxx") != null)
                {
                    list.RemoveAll(p => p.类型 == EFileSort.清单附件);
                    var tempclist = new 文件项
                    {
                        标题 = "工程量清单",
                        路径 = Path.Combine(UnZipZBFolder, $"工程量清单{ServiceManager.Region.扩展名.招标清单文件}"),
                        类型 = EFileSort.清单附件,
                        Order_TimeStamp = CC1,
                        Group_GUID = Group_GUID,
                        一级菜单标题 = UnZipZBFolder
                    };
                    //删除招标清单开标信息之前对文件进行修改
                    var kbinfodoc = new XmlDocument();
                    kbinfodoc.LoadXml("<?xml version=\"1.0\" encoding=\"UTF-8\"?>" + XMXX.SelectSingleNode("JingJiBiao").OuterXml);
                    if ((kbinfodoc.SelectSingleNode("JingJiBiao/KBInfo") != null)) kbinfodoc.SelectSingleNode("JingJiBiao").RemoveChild(kbinfodoc.SelectSingleNode("JingJiBiao/KBInfo"));
                    kbinfodoc.Save(Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, tempclist.路径));
                    list.Add(tempclist);
                    GApplication.Invoke(() =>
                    {
                        var tempg = new G8Item();
                        tempg.Name = "招标清单版本";
                        tempg.Text = XMXX.SelectSingleNode("JingJiBiao").ReadAttribute("Version");
                        tempg.Tags.Add(new Tag("Xh", "3"));
                        tempg.Tags.Add(new Tag("BookMarkName", tempg.Name));
                        tempg.Tags.Add(new Tag("MarkValue", tempg.Text));
                        StructureModel<GModel>.Current.招标扩展信息.Add(tempg);
                    });
                }

                var node2 = XMXX.SelectSingleNode("BiaoShu/ZBFileCAD");
                if (node2 != null && node2.SelectNodes("CADMuLu").Count > 0)
                {
                    var templuandan = new 文件项
                    {
                        标题 = "设计图纸",
                        类型 = EFileSort.设计图纸,
                        Order_TimeStamp = CC1,
                        Group_GUID = Group_GUID,
                        一级菜单标题 = UnZipZBFolder
                    };
                    list.Add(templuandan);
                    foreach (XmlNode item in node2.SelectNodes("CADMuLu"))
                    {
                        var tempml = new 文件项
                        {
                            标题 = item.ReadNodeAttribute("MuLuName"),
                            类型 = EFileSort.设计图纸,
                            Order_TimeStamp = CC1,
                            Group_GUID = Group_GUID,
                            一级菜单标题 = UnZipZBFolder
                        };
                        templuandan.文件项子项集合.Add(tempml);
                        foreach (XmlNode item2 in item.SelectNodes("CADFile"))
                        {
                            var tempfile = new 文件项
                            {

                                标题 = item2.ReadNodeAttribute("CADTenderName"),
                                路径 = item2.ReadNodeAttribute("CADFileName"),
                                类型 = EFileSort.设计图纸,
                                Order_TimeStamp = CC1,
                                Group_GUID = Group_GUID,
                                一级菜单标题 = UnZipZBFolder
                            };
                            tempml.文件项子项集合.Add(tempfile);
                        }
                    }
                }

                // 答疑文件标识 is empty only when nothing was stored before this import, and only then
                // is the file set replaced; otherwise this import's items are appended to the
                // earlier ones.
                GApplication.Invoke(() =>
                {
                    if (string.IsNullOrEmpty(DataModel<DModel>.Current.答疑文件标识))
                        DataModel<DModel>.Current.招标文件集.Clear();
                    DataModel<DModel>.Current.招标文件集.AddRange(list);
                });
            }

            //项目信息
            DataModel<DModel>.Current.地区 = XMXX.ReadNodeAttribute("AreaName");
            DataModel<DModel>.Current.项目编号 = XMXX.ReadNodeAttribute("BiaoDuanBM");
            DataModel<DModel>.Current.项目名称 = XMXX.ReadNodeAttribute("XiangMuMC");
            DataModel<DModel>.Current.标段编号 = XMXX.ReadNodeAttribute("BiaoDuanBM");
            DataModel<DModel>.Current.标段名称 = XMXX.ReadNodeAttribute("BiaoDuanMC");
            DataModel<DModel>.Current.招标人 = XMXX.ReadNodeAttribute("JianSheDW");
            DataModel<DModel>.Current.招标代理 = XMXX.ReadNodeAttribute("ZhaoBiaoDL");
            DataModel<DModel>.Current.范本编号 = XMXX.ReadNodeAttribute("UseZBTempCode");
            DataModel<DModel>.Current.范本名称 = XMXX.ReadNodeAttribute("UseZBTempName");
            //BiaoShu/PFMethod
            DataModel<DModel>.Current.评标办法编号 = XMXX.ReadXPathNodeAttribute("BiaoShu/PFMethod/PBBFSet", "PBBFCode");
            DataModel<DModel>.Current.评标办法名称 = XMXX.ReadXPathNodeAttribute("BiaoShu/PFMethod/PBBFSet", "PBBFName");
            DataModel<DModel>.Current.是否技术标暗标 = XMXX.ReadXPathNodeAttribute("BiaoShu/PFMethod/PBBFSet", "TechAB") == "1";
            DataModel<DModel>.Current.是否双信封开标 = XMXX.ReadXPathNodeAttribute("BiaoShu/PFMethod/PBBFSet", "bIsNeedShuangXinFeng") == "1";
            DataModel<DModel>.Current.开标时间 = XMXX.SelectSingleNode("BiaoShu/ZBInfo/ZBInfoMx[@BookMarkName='开标时间完整']")?.ReadNodeAttribute("MarkValue");
            if (string.IsNullOrEmpty(DataModel<DModel>.Current.评标办法名称)) DataModel<DModel>.Current.评标办法名称 = XMXX.SelectSingleNode("BiaoShu/ZBInfo/ZBInfoMx[@BookMarkName='PBBFCnName']")?.ReadNodeAttribute("MarkValue");
            if (string.IsNullOrEmpty(DataModel<DModel>.Current.评标办法名称)) StructureModel<GModel>.Current.招标信息.Remove(p => p.Name == "评标办法名称");
            //开标信息 优先使用本地配置，如果没有则使用 招标文件清单版中的开标信息
            {
                List<G8Item> list = new List<G8Item>();
                foreach (var item in StructureModel<GModel>.Current.开标信息来源.Split(','))
                {
                    //开标信息设置 优先使用本地配置
                    if (item == "本地配置")
                    {
                        foreach (var g8Item in StructureModel<GModel>.Current.开标信息)
                        {
                            list.Add(g8Item);
                        }
                        if (list.Count > 0)
                        {
                            break;
                        }
                    }
                    if (item == "招标文件")
                    {
                        foreach (XmlElement node in XMXX.SelectNodes("JingJiBiao/KBInfo/KBInfoMX"))
                        {
                            var tempg = new G8Item();
                            tempg.Name = EpointComn.ConvertOpeningSort(node.ReadAttribute("AttributeBeiZhu"), node.ReadAttribute("MC"));
                            tempg.Text = node.ReadAttribute("MC");
                            tempg.From = "BidOpening";
                            tempg.Unit = node.ReadAttribute("DW");
                            tempg.Tags.Add(new Tag("ID", node.ReadAttribute("ID")));
                            tempg.Tags.Add(new Tag("MC", node.ReadAttribute("MC")));
                            tempg.Tags.Add(new Tag("AttributeBeiZhu", node.ReadAttribute("AttributeBeiZhu")));
                            tempg.Tags.Add(new Tag("DW", node.ReadAttribute("DW")));
                            tempg.Tags.Add(new Tag("Type", node.ReadAttribute("Type")));
                            list.Add(tempg);

                            // When a file item matches an existing 开标信息 item by Name and its text,
                            // DW or Type tag differs, the value stored in DataModel under that
                            // name is blanked. This reads 开标信息 before it is replaced below, and
                            // does not run when local items are chosen.
                            if (!StructureModel<GModel>.Current.开标信息.Contains(p => p.Name == tempg.Name))
                            {
                                continue;
                            }
                            var tempdb = StructureModel<GModel>.Current.开标信息.First(p => p.Name == tempg.Name);
                            if (tempg.Text != tempdb.Text || tempg.Tags.TagValue("DW") != tempdb.Tags.TagValue("DW") || tempg.Tags.TagValue("Type") != tempdb.Tags.TagValue("Type"))
                            {
                                DataModel<DModel>.Current[tempg.Name] = "";
                            }
                        }
                        if (list.Count > 0)
                        {
                            break;
                        }

                    }
                }

                GApplication.Invoke(() =>
                {
                    StructureModel<GModel>.Current.开标信息.Clear();
                    StructureModel<GModel>.Current.开标信息.AddRange(list);
                });
            }
            //资料要求
            {
                List<G8Item> list = new List<G8Item>();
                Dictionary<string, string> tmpdic = new Dictionary<string, string>();
                foreach (XmlElement NetFileBT in XMXX.SelectNodes("BiaoShu/NetFile/NetFileBT"))
                {
                    string PZLLX = NetFileBT.ReadAttribute("ZLLX");
                    foreach (XmlElement NetFileMX in NetFileBT.SelectNodes("NetFileMX"))
                    {
                        G8Item g8Item = new G8Item();
                        g8Item.Name = $"{PZLLX}.{NetFileMX.ReadAttribute("ZLLX")}";
                        g8Item.Text = NetFileMX.ReadAttribute("ZLMC");
                        g8Item.Tags.Add(new Tag("PZLLX", PZLLX));
                        g8Item.Tags.Add(new Tag("ZLLX", NetFileMX.ReadAttribute("ZLLX")));
                        g8Item.Tags.Add(new Tag("ZLMC", NetFileMX.ReadAttribute("ZLMC")));
                        list.Add(g8Item);
                        tmpdic.AddOrUpdate(PZLLX, tmpdic.TryGetValue(PZLLX, "") + $"{NetFileMX.ReadAttribute("ZLMC")},");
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
            // 下面是获取技术标大章节名称
            var techFilterMethods = new List<Dictionary<string, string>>();
            // Technical chapters and the 编制文件 rebuild repeat ImportToDB's steps, so regenerated
            // chapters replace those from the earlier import.
            foreach (XmlElement techCS in XMXX.SelectNodes("BiaoShu/PFMethod/XXPS/TechPS/TechCS"))
            {
                techFilterMethods.Add(new Dictionary<string, string>
                {
                    { "Xh", techCS.GetAttribute("Xh") },
                    { "PSYS", techCS.GetAttribute("Psys") },
                    { "PFDMapUrl", techCS.GetAttribute("PFDMapUrl")},
                });
            }
            if (techFilterMethods.Count <= 0 || StructureModel<GModel>.Current.技术标多阶段评审)
            {
                foreach (XmlElement techCS in XMXX.SelectNodes("BiaoShu/PFMethod/CBPS[@PSType=7]/CBPSMX"))
                {
                    techFilterMethods.Add(new Dictionary<string, string>
                    {
                        { "Xh", techCS.GetAttribute("Xh") },
                        { "PSYS", techCS.GetAttribute("PSYS") },
                        { "PFDMapUrl", techCS.GetAttribute("PFDMapUrl") }
                    });
                }
            }
            //找到具有子节点的父节点并删除
            {
                foreach (var one in techFilterMethods.ToArray())
                {
                    if (techFilterMethods.Contains(p => p["Xh"].StartsWith($"{one["Xh"]}.")))
                    {
                        techFilterMethods.Remove(one);
                    }
                }
            }
            {
                var list = new ObservableCollection<DocumentNode>(
                    StructureModel<GModel>.Current.编制文件.Where(p => p.Tags?.TagValue("DisplayType") != "1" || StructureModel<GModel>.Current.编制文件.FindParent(p)?.Tags?.TagValue("DisplayType") != "1"));
                var node1 = list.FirstOrDefault(p => p.Tags?.TagValue("DisplayType") == "1");
                if (node1 != null)
                {
                    var proofread204 = XMXX.SelectSingleNode("BiaoShu/TBFileTender/TBFileMx[@DisplayType='1']") as XmlElement;
                    if (proofread204.ReadAttribute("IsNeedQianZhang") == "1" && DataModel<DModel>.Current.是否技术标暗标)
                        GMessageHelper.ShowWarningInfo("招标文件设置了技术标暗标需要签章，会导致工具无法签章，请联系招标代理。");
                    if (techFilterMethods.Count <= 0)
                        techFilterMethods.Add(new Dictionary<string, string> { { "Xh", "1" }, { "PSYS", node1.Title } });
                    var tmpstr = "";
                    for (var i = 0; i < techFilterMethods.Count; i++)
                    {
                        var node1_PSYS = techFilterMethods[i]["PSYS"];
                        var try_catalog = $"{node1.Catalog}.{i + 1}";
                        var node2 = new DocumentNode(try_catalog, node1_PSYS);
                        node2.Tags = node1.Tags;
                        node2.FileSegment = new 技术标节点
                        {
                            DocumentID = node2.CalcDocumentID(),
                            MustImport = true,
                            ZbTemplateMark = tmpstr.MD5StringHash()
                        };
                        node2.OutFile = new G7Document
                        {
                            DocumentID = node2.CalcDocumentID(),
                            IsNeedSignature = proofread204.ReadAttribute("IsNeedQianZhang")=="1",
                            IsUnableSignature= DataModel<DModel>.Current.是否技术标暗标,
                        };
                        list.Add(node2);
                    }
                }

                GApplication.Invoke(() =>
                {
                    StructureModel<GModel>.Current.编制文件.Clear();
                    StructureModel<GModel>.Current.编制文件.AddRange(list.SortByCatalog().MountChild());
                });
            }
            // 先获取所有清单附件的路径
            {
                var list = new ObservableCollection<DocumentNode>();
                //这里改为判断是不是有 StructureModel<GModel>.Current.编制清单 这个结构，而不是直接就默认加了
                if (StructureModel<GModel>.Current.编制清单.Count > 0)
                {
                    // Items are ordered by Order_TimeStamp descending, so the newest import's 清单附件
                    // supplies the mark; while the millisecond strings have the same digit count,
                    // text order matches time order.
                    var templateMark = DataModel<DModel>.Current.招标文件集.OrderByDescending(p => p.Order_TimeStamp).FirstOrDefault(p => p.类型 == EFileSort.清单附件).FilePath().MD5FileHash();
                    //---------------新建标签结构（清单封面、PDF导入）
                    var 清单FM = StructureModel<GModel>.Current.编制清单[0];

                    list.Add(清单FM);
                    list.Add(new DocumentNode($"{清单FM.Catalog}.1", "封面") { Tags = 清单FM.Tags });
                    //替换清单封面节点为HTML清单封面节点 HTML节点
                    var qdfmhtml = Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "投标清单", "封面.html");
                    if (System.IO.File.Exists(qdfmhtml))
                    {
                        list.Last().FileSegment = new 清单封面节点
                        {
                            DocumentID = list.Last().CalcDocumentID(),
                            Template = Path.Combine("投标清单", "封面.html"),
                            ZbTemplateMark = templateMark
                        };
                    }
                    else
                    {
                        //如果没有所以导入pdf封面   PDF节点
                        list.Last().FileSegment = new PDF节点
                        {
                            DocumentID = list.Last().CalcDocumentID(), MustImport = true,
                            Edit = false, //默认不可修改  只允许盲投修改
                            ZbTemplateMark = templateMark
                        };
                    }

                    list.Add(new DocumentNode($"{清单FM.Catalog}.2", "总说明") { Tags = 清单FM.Tags });
                    list.Last().FileSegment = new PDF节点
                    {
                        DocumentID = list.Last().CalcDocumentID(), MustImport = false, Edit = false,
                        ZbTemplateMark = templateMark
                    };
                    list.Add(new DocumentNode($"{清单FM.Catalog}.3", "投标清单") { Tags = 清单FM.Tags });
                    list.Last().FileSegment = new 清单节点
                    {
                        DocumentID = list.Last().CalcDocumentID(), MustImport = true,
                        Extensions = ServiceManager.Region.扩展名.投标清单文件,
                        ZbTemplateMark = templateMark
                    };
                }
                //----------保留旧标段模板数据
                GApplication.Invoke(() =>
                {
                    // Runs before 编制清单 is cleared, so each new node is compared with the old node
                    // at the same catalog.
                    foreach (var item in list.ToArray())
                    {
                        // A different template mark means the list attachment changed, so the user
                        // file of an HTML cover or a PDF node is cleared and deleted.
                        if (item.FileSegment != null && item.FileSegment.ZbTemplateMark!=StructureModel<GModel>.Current.编制清单.Find(item.Catalog).FileSegment.ZbTemplateMark)
                        {
                            if(item.FileSegment is 清单封面节点)
                            (item.FileSegment as 清单封面节点).ClearAndDeleteUserFileUserSourceFile();
                            else
                            (item.FileSegment as PDF节点)?.ClearAndDeleteUserFileUserSourceFile();

                        }
                        if (item.OutFile == null) continue;
                        //找到所有还有的目录
                        if (StructureModel<GModel>.Current.编制清单.FindNodeTree(item).SortByCatalog().IsSameTreeWith(list.FindNodeTree(item).SortByCatalog())) continue;
                        // The output file is deleted only when the node's subtree differs between
                        // the old and new structures; an identical tree keeps it.
                        if (item.OutFile.HasOutFile) item.OutFile.ClearAndDeleteOutFile();
                    }

                    StructureModel<GModel>.Current.编制清单.Clear();
                    StructureModel<GModel>.Current.编制清单.AddRange(list.SortByCatalog().MountChild());
                });
            }

            //签章信息
            {
                // Rebuilt as in ImportToDB from the 编制文件 and 编制清单 replaced above.
                var list = new ObservableCollection<SignatureNode>();
                foreach (var item in StructureModel<GModel>.Current.编制文件.ToArray())
                {
                    if (item.OutFile == null) continue;
                    foreach (var p1 in StructureModel<GModel>.Current.编制文件.FindAllParents(item).Where(p => list.Find(p.Catalog) == null))
                    {
                        list.Add(new SignatureNode { Catalog = p1.Catalog, Title = p1.Title });
                    }
                    list.Add(new SignatureNode { Catalog = item.Catalog, Title = item.Title, OutFile = item.OutFile });
                }
                foreach (var item in StructureModel<GModel>.Current.编制清单.ToArray())
                {
                    if (item.OutFile == null) continue;
                    foreach (var p1 in StructureModel<GModel>.Current.编制清单.FindAllParents(item).Where(p => list.Find(p.Catalog)==null))
                    {
                        list.Add(new SignatureNode { Catalog = p1.Catalog, Title = p1.Title });
                    }
                    list.Add(new SignatureNode { Catalog = item.Catalog, Title = item.Title, OutFile = item.OutFile });
                }
                GApplication.Invoke(() =>
                {
                    StructureModel<GModel>.Current.签章文件.Clear();
                    StructureModel<GModel>.Current.签章文件.AddRange(list.SortByCatalog().MountChild());
                });
            }
        }
        /// <summary>
        /// Builds, without inserting it, a PDF DocumentNode titled 电子保函 as the next direct child of
        /// parentcatalog; the caller has to add the returned node to the list.
        /// </summary>
        private DocumentNode CreateFixedGuaranteeDocumentNodeAtLastChild(ObservableCollection<DocumentNode> list, string parentcatalog)
        {
            //创建电子保函节点(老版本时需要，但目前用不着了）
            var dzbhDocNode = new DocumentNode(list.Where(p => p.Catalog.StartsWith($"{parentcatalog}.") && p.Catalog.IndexsOf('.').Count == parentcatalog.IndexsOf('.').Count + 1).CalcContinueCatalog(true), "电子保函")
            {
                // Direct children are those starting with parentcatalog plus a dot and having
                // exactly one more dot, so under 3, 3.1 and 3.2 count but 3.1.1 does not;
                // CalcContinueCatalog(true) turns them into the new node's catalog.
                Tags =
                    {
                        new Tag("FileLx", "12"),  //指定一级电子保函文件类型代码
                        new Tag("DisplayType", "25")
                    }
            };
            // DocumentID, template name and OutFile id all come from CalcDocumentID on the same
            // node, so they agree; the template path is 示范文本 joined with that id plus .pdf.
            dzbhDocNode.FileSegment = new PDF节点
            {
                DocumentID = dzbhDocNode.CalcDocumentID(),
                MustImport = true,
                Template = Path.Combine("示范文本", $"{dzbhDocNode.CalcDocumentID()}.pdf"),
                ZbTemplateMark = "".MD5StringHash()
            };
            // The output file is created with no signature requirement.
            dzbhDocNode.OutFile = new G7Document
            {
                DocumentID = dzbhDocNode.CalcDocumentID(),
                IsNeedSignature = false
            };
            return dzbhDocNode;
        }
    }
}
