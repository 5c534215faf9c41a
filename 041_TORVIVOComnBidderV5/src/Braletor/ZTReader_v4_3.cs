/*
 * Unpacks a zipped tender package into a folder under the current solution's work directory. It
 * checks that structure.xml, Project.xml and the files they list exist inside that folder, then
 * copies project, section, file, opening, quotation and template data from the XML into
 * DataModel<DModel>.Current and StructureModel<GModel>.Current. ImportToDB performs a first
 * import. ImportAndUpdateDY re-imports for the same project number and resets user bill data when
 * the last bill attachment's hash changes. UnZipZBFolder must be set before UnZipDir or
 * CombineInUnZipDir is used, because both derive their paths from it.
 */
using TORVIVO.Framework;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Xml;

namespace TORVIVO.ComnBidderV5.Braletor
{
    /// <summary>
    /// 招投项目
    /// </summary>
    public class ZTReader_v4_3 : IComnReader
    {
        /// <summary>
        /// 招标文件解压后在工作目录中的位置
        /// </summary>
        public string UnZipDir { get { return Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, UnZipZBFolder); } }
        /// <summary>
        /// 招标文件解压后md5相对工作目录中的位置
        /// </summary>
        public string UnZipZBFolder { get; private set; }

        /// <summary>
        /// 初始化数据库
        /// </summary>
        /// <param name="zbfile"></param>
        public void ImportToDB(string zbfile)
        {
            // Runs before anything else because ReadTemplateTree later looks up G7EnumDic.范本 with
            // keys of the form 范本名称_文件节点名称.
            G7EnumDic.InitTemplates();
            // 工作目录
            UnZipZBFolder = Path.Combine("招标书", MD5Helper.GetMD5FromString(zbfile));
            // 重置工作目录
            GFileHelper.DirectoryDelete(UnZipDir);
            // 解压招标文件PackageForT
            ZipHelper.UnZipFile(zbfile, UnZipDir);

            // 检查
            string packstructure = Path.Combine(UnZipDir, "structure.xml");
            // By now the package sits in 招标书 under the MD5 of the package path string, not of its
            // contents, so importing the same path again deletes and refills the same folder.
            // Path.Combine never returns an empty string here, so only the existence check
            // decides, and a package without structure.xml at its root stops before DataModel or
            // StructureModel is written.
            if (string.IsNullOrEmpty(packstructure) || !File.Exists(packstructure))
                throw new G7Exception("文件不符合规范，缺少Structure.xml");

            // Project.xml supplies 招标人, 招标代理, 文件标识编码 and 工具版本 as element text further down; the
            // file marked '1' in structure.xml supplies the 项目信息 and 标段信息 attributes.
            string packproject = Path.Combine(UnZipDir, "Project.xml");
            if (string.IsNullOrEmpty(packproject) || !File.Exists(packproject))
                throw new G7Exception("文件不符合规范，缺少Project.xml");

            // structure.xml lists the package contents as 文件 elements told apart by 文件标识. The code
            // requires entries '1' and '3' as interface files and '2' as the tender PDF, and each
            // listed path must exist inside UnZipDir.
            XmlDocument stru = new XmlDocument();
            stru.Load(packstructure);

            string rtdf = stru.ReadXPathNodeAttribute("文件组成/文件[@文件标识='1']", "文件路径").AsFilePath();
            if (string.IsNullOrEmpty(rtdf)) throw new G7Exception("文件不符合规范，没有指定招投数据接口！");
            // CombineInUnZipDir resolves the listed path and throws when it lands outside
            // UnZipDir, so an entry such as "..\x.xml" aborts the import before the existence
            // check runs.
            string rtdfpath = CombineInUnZipDir(rtdf);
            if (!File.Exists(rtdfpath)) throw new G7Exception("文件不符合规范，缺少招投数据接口文件！");

            // The '3' entry is validated with the same messages as '1' and is loaded into zb
            // further down.
            string qd = stru.ReadXPathNodeAttribute("文件组成/文件[@文件标识='3']", "文件路径").AsFilePath();
            if (string.IsNullOrEmpty(qd)) throw new G7Exception("文件不符合规范，没有指定招投数据接口！");
            string qdpath = CombineInUnZipDir(qd);
            if (!File.Exists(qdpath)) throw new G7Exception("文件不符合规范，缺少招投数据接口文件！");

            // 招标文件名，不含路径和扩展名
            string zbmc = Path.GetFileNameWithoutExtension(stru.ReadXPathNodeAttribute("文件组成/文件[@文件标识='2']", "文件名称"));

            // 工程量清单文件相对工作目录的路径，此路径在前边给的相对路径基础上追加解压文件夹名称是最终在工作目录中的文件路径
            // 可从zbwj.设置工作目录下的[工程量清单文件]
            string pdf = stru.ReadXPathNodeAttribute("文件组成/文件[@文件标识='2']", "文件路径").AsFilePath();
            // Slashes become backslashes because this path is later joined with UnZipZBFolder and
            // stored as the 路径 of the first 文件项.
            pdf = pdf.Replace("/", "\\");
            if (string.IsNullOrEmpty(pdf)) throw new G7Exception("文件不符合规范，没有指定招标文件PDF！");
            if (!File.Exists(CombineInUnZipDir(pdf))) throw new G7Exception("文件不符合规范，缺少招标文件PDF！");

            // 加载信息
            XmlDocument proj = new XmlDocument();
            // Three documents are loaded here: proj from Project.xml, zt from the '1' file that
            // holds 项目信息 and 标段信息, and zb from the '3' file.
            proj.Load(packproject);

            XmlDocument zt = new XmlDocument();
            zt.Load(rtdfpath);

            XmlDocument zb = new XmlDocument();
            zb.Load(qdpath);

            // 9.1. 项目相关节点
            XmlNode xmletp_prj = zt.SelectSingleNode("项目信息");

            // 9.1.1. 判断是否包含标段
            XmlNode xmletp_env = zt.SelectSingleNode("项目信息//标段信息");
            // xmletp_prj is the 项目信息 root, and xmletp_env starts as the first 标段信息 found anywhere
            // under it. When there are several sections, each is appended to the adapter's
            // BiaoDuan list and offered in selectPackage.html. A false dialog result throws;
            // otherwise the section whose 标段编号 equals the selected code replaces xmletp_env.
            if (zt.SelectNodes("项目信息//标段信息").Count > 1)
            {
                // 提示选择包名
                JsBusinessAdapter adapter = ServiceManager.g7JsAdapter.business as JsBusinessAdapter;
                foreach (XmlNode item in zt.SelectNodes("项目信息//标段信息"))
                {
                    // BiaoDuan is only appended to here and is not cleared by this method.
                    adapter.init.BiaoDuan.Add(new BiaoDuanItem
                    {
                        id = item.ReadNodeAttribute("标段统一交易标识码"),
                        code = item.ReadNodeAttribute("标段编号"),
                        name = item.ReadNodeAttribute("标段名称"),
                    });
                }
                if (!GMessageHelper.ShowDialogWithBg(ServiceManager.CreateWindow(new WebBrowserDialogPageModel("business", LocalWeb.ResourcePath("Resource/selectPackage.html"), 800, 700, "请选择标段（包）创建文件：")))) throw new Exception("新建失败，没有选择标段（包）！");
                // The lookup matches on 标段编号 alone, and SelectSingleNode returns the first match
                // in document order.
                xmletp_env = zt.SelectSingleNode(string.Format("项目信息//标段信息[@标段编号='{0}']", adapter.init.SelectedBiaoDuan.code));
            }


            // 9.2. 拷贝招标文件到解压目录，命名为“招标文件.原扩展名”
            GFileHelper.FileCopy(zbfile, Path.Combine(UnZipDir, $"招标文件{Path.GetExtension(zbfile)}"));

            // 9.3. 创建 High7DB
            DataModel<DModel>.Current.招标文件位置 = Path.Combine(UnZipZBFolder, "招标文件" + Path.GetExtension(zbfile));
            // The original package was just copied into UnZipDir as 招标文件 plus its extension (x.zip
            // becomes 招标文件.zip), and 招标文件位置 stores that path relative to the work directory. The
            // creation time is local time without an offset. 工程标识 is a fresh GUID on every import,
            // so importing the same package twice yields two identities.
            DataModel<DModel>.Current.创建时间 = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
            DataModel<DModel>.Current.工程标识 = Guid.NewGuid().ToString();
            DataModel<DModel>.Current.招标加密公钥 = "";

            // These ten G8Item entries are appended to whatever 招标信息 already holds.
            // ImportAndUpdateDY clears the collection first; this method does not.
            StructureModel<GModel>.Current.招标信息.Add(new G8Item("项目编号"));
            StructureModel<GModel>.Current.招标信息.Add(new G8Item("项目名称"));
            StructureModel<GModel>.Current.招标信息.Add(new G8Item("标段编号"));
            StructureModel<GModel>.Current.招标信息.Add(new G8Item("标段名称"));
            StructureModel<GModel>.Current.招标信息.Add(new G8Item("招标人"));
            StructureModel<GModel>.Current.招标信息.Add(new G8Item("招标代理"));
            StructureModel<GModel>.Current.招标信息.Add(new G8Item("范本编号"));
            StructureModel<GModel>.Current.招标信息.Add(new G8Item("范本名称"));
            StructureModel<GModel>.Current.招标信息.Add(new G8Item("评标办法编号"));
            StructureModel<GModel>.Current.招标信息.Add(new G8Item("评标办法名称"));

            List<文件项> zbss = new List<文件项>();
            // The timestamp is the whole number of milliseconds since the Unix epoch as text, so
            // 1.5 s past the epoch gives "1500". Every 文件项 built in this import shares this stamp
            // and groupguid.
            string timestamp = Convert.ToInt64((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalMilliseconds).ToString();
            string groupguid = GuidHelper.GetGuidN();
            文件项 item2;
            // The main tender PDF is always the first entry. Its 路径 is relative to the work
            // directory and is joined with WorkDir wherever the file is opened.
            zbss.Add(item2 = new 文件项()
            {
                标题 = "招标文件",
                路径 = Path.Combine(UnZipZBFolder, pdf),
                类型 = EFileSort.招标正文,
                Order_TimeStamp = timestamp,
                Group_GUID = groupguid,
                一级菜单标题 = ComnBidderResource.招标文件,
            });
            // 清单类型 "3" means separate bill files: each 清单文件信息列表 entry becomes a 清单附件 item with
            // slashes normalised in its path.
            if (xmletp_env.ReadNodeAttribute("清单类型") == "3")
            {
                // 3为单独清单文件，说明可以有多个
                if (xmletp_env.SelectNodes("招标清单文件/清单文件信息列表") != null)
                {
                    foreach (XmlNode item in xmletp_env.SelectNodes("招标清单文件/清单文件信息列表"))
                    {
                        zbss.Add(item2 = new 文件项()
                        {
                            标题 = item.ReadNodeAttribute("文件名称"),
                            路径 = Path.Combine(UnZipZBFolder, item.ReadNodeAttribute("文件路径").Replace("/", "\\")),
                            类型 = EFileSort.清单附件,
                            Order_TimeStamp = timestamp,
                            Group_GUID = groupguid,
                            一级菜单标题 = ComnBidderResource.招标文件,
                        });
                    }
                }
            }
            // For 清单类型 "2", entries are typed by 文件类型: "1" gives 清单正文 and "2" gives 清单附件. Any
            // other value leaves 类型 at its initial value, because the switch has no default
            // branch.
            if (xmletp_env.ReadNodeAttribute("清单类型") == "2")
            {
                // 2为合并清单文件，由于清单文件信息列表会包含正文或其他文件，需要单独处理
                foreach (XmlNode item in xmletp_env.SelectNodes("招标清单文件/清单文件信息列表"))
                {
                    zbss.Add(item2 = new 文件项()
                    {
                        标题 = item.ReadNodeAttribute("文件名称"),
                        路径 = Path.Combine(UnZipZBFolder, item.ReadNodeAttribute("文件路径").Replace("/", "\\")),
                    });
                    switch (item.ReadNodeAttribute("文件类型"))
                    {
                        case "1":
                            item2.类型 = EFileSort.清单正文;
                            break;
                        case "2":
                            item2.类型 = EFileSort.清单附件;
                            break;
                    }
                    item2.Order_TimeStamp = timestamp;
                    item2.Group_GUID = groupguid;
                    item2.一级菜单标题 = ComnBidderResource.招标文件;
                }
            }

            // 招标文件集 is replaced wholesale rather than merged, so entries from an earlier import
            // are dropped.
            DataModel<DModel>.Current.招标文件集.Clear();
            DataModel<DModel>.Current.招标文件集.AddRange(zbss);

            // Each 清单附件 overwrites the same 招标清单MD5码 key. With attachments A, B and C, only C's
            // hash remains, and ImportAndUpdateDY compares against exactly that last attachment.
            foreach (var item in zbss)
            {
                if (item.类型 == EFileSort.清单附件)
                {
                    // 路径 is relative, so it is joined with WorkDir before the file is hashed.
                    string path = Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, item.路径);
                    DataModel<DModel>.Current.WriteValue("招标清单MD5码", SecurityHelper.MD5FileHash(path));
                }
            }

            // 9.3.1. 项目相关节点
            DataModel<DModel>.Current.WriteValue("项目统一交易标识码", xmletp_prj.ReadNodeAttribute("项目统一交易标识码"));
            // Project-level values come from attributes of 项目信息 in the '1' file. Section-level
            // values come from the chosen xmletp_env, so they change with the section picked in
            // the dialog.
            DataModel<DModel>.Current.地区 = xmletp_prj.ReadNodeAttribute("项目所属区域");
            DataModel<DModel>.Current.招标文件标识 = xmletp_prj.ReadNodeAttribute("招标文件标识");
            DataModel<DModel>.Current.项目编号 = xmletp_prj.ReadNodeAttribute("招标项目编号");
            DataModel<DModel>.Current.项目名称 = xmletp_prj.ReadNodeAttribute("招标项目名称");

            // 9.3.2. 标段相关节点
            DataModel<DModel>.Current.WriteValue("标段统一交易标识码", xmletp_env.ReadNodeAttribute("标段统一交易标识码"));
            DataModel<DModel>.Current.标段编号 = xmletp_env.ReadNodeAttribute("标段编号");
            DataModel<DModel>.Current.标段名称 = xmletp_env.ReadNodeAttribute("标段名称");

            // Null-conditional access leaves 招标人 and 招标代理 null, rather than throwing, when
            // Project.xml lacks the element.
            DataModel<DModel>.Current.招标人 = proj.SelectSingleNode("项目信息/招标人")?.InnerText;
            DataModel<DModel>.Current.招标代理 = proj.SelectSingleNode("项目信息/招标代理")?.InnerText;

            DataModel<DModel>.Current.范本编号 = xmletp_prj.ReadNodeAttribute("范本模板编号");
            DataModel<DModel>.Current.范本名称 = xmletp_prj.ReadNodeAttribute("范本模板名称");
            DataModel<DModel>.Current.评标办法编号 = xmletp_env.ReadNodeAttribute("评标办法模板编号");
            DataModel<DModel>.Current.评标办法名称 = xmletp_env.ReadNodeAttribute("评标办法模板名称");

            // 9.3.3. 工具提供者的信息
            DataModel<DModel>.Current.KVDB.SetValue("文件标识编码", proj.SelectSingleNode("项目信息/文件标识编码")?.InnerText);
            // 文件标识编码 and 工具版本 go into KVDB as raw element text. The union-bid flag is converted
            // with false passed as the fallback.
            DataModel<DModel>.Current.是否接受联合体投标 = xmletp_env.ReadNodeAttribute("是否接受联合体").ToSafeBoolean(false);
            DataModel<DModel>.Current.KVDB.SetValue("工具版本", proj.SelectSingleNode("项目信息/工具版本")?.InnerText);

            // 判断是否存在暗标
            DataModel<DModel>.Current.是否技术标暗标 = false;
            // The flag was reset to false just before this scan so that no value from an earlier
            // import lingers. Only the exact string "true" on some 投标文件格式 sets it, because the
            // comparison is ordinal and case-sensitive, and the loop stops at the first match.
            foreach (XmlNode item in xmletp_env.SelectNodes("投标文件信息/投标文件格式"))
            {
                if (item.ReadNodeAttribute("是否暗标文件") == "true") { DataModel<DModel>.Current.是否技术标暗标 = true; break; }
            }

            // Double-envelope opening is on when envelope '2' appears either on 投标文件信息 or on an
            // 开标一览表; either one alone is enough.
            DataModel<DModel>.Current.是否双信封开标 =
                xmletp_env.SelectNodes("投标文件信息[@信封='2']").Count > 0 ||
                xmletp_env.SelectNodes("开标一览表组成/开标一览表[@信封='2']").Count > 0;

            // 9.4. 创建开标信息
            {
                // 开标信息来源 is a comma-separated list read in order, and the first source that yields
                // any item ends the search. With "本地配置,招标文件" and three local items, those three
                // are kept and the tender file is not read; with none configured, items come from
                // 开标一览表. Tokens are compared exactly, so a space after a comma keeps that source
                // from matching.
                List<G8Item> kb = new List<G8Item>();
                foreach (string from in StructureModel<GModel>.Current.开标信息来源.Split(','))
                {
                    // 本地设置优先顺序最高
                    if (from == "本地配置")
                    {
                        foreach (var item in StructureModel<GModel>.Current.开标信息)
                        {
                            // Existing items are copied into kb before the Clear further down, so
                            // the local list survives being cleared and re-added.
                            kb.Add(item);
                        }
                        if (kb.Count > 0) break;
                    }

                    // 根据选择的开标信息来源，顺序读取
                    if (from == "招标文件")
                    {
                        foreach (XmlElement mxs in xmletp_env.SelectNodes("开标一览表组成/开标一览表"))
                        {
                            // Enumerating an XmlElement walks its child nodes, and the foreach
                            // casts each one to XmlElement. Each child becomes one opening item
                            // carrying its table's 信封.
                            foreach (XmlElement mx in mxs)
                            {
                                // Stage is the envelope number converted with 0 as the fallback,
                                // so 信封='2' gives 2. Name and Text both hold 明细名称.
                                G8Item kbItem = new G8Item
                                {
                                    Code = mx.ReadAttribute("明细序号"),
                                    Stage = mxs.ReadAttribute("信封").ToSafeInt(0),
                                    Name = mx.ReadAttribute("明细名称"),
                                    Text = mx.ReadAttribute("明细名称"),
                                    From = "BidOpening",
                                    Type = "1",
                                    Unit = mx.ReadAttribute("明细单位") == null ? "" : mx.ReadAttribute("明细单位"),
                                };
                                // The tags repeat the raw attributes, including 明细单位 unreplaced,
                                // so a missing unit is "" on Unit but raw in its tag.
                                kbItem.Tags.Add(new Tag("Type", "1"));
                                kbItem.Tags.Add(new Tag("明细序号", mx.ReadAttribute("明细序号")));
                                kbItem.Tags.Add(new Tag("明细名称", mx.ReadAttribute("明细名称")));
                                kbItem.Tags.Add(new Tag("明细类型", mx.ReadAttribute("明细类型")));
                                kbItem.Tags.Add(new Tag("明细单位", mx.ReadAttribute("明细单位")));
                                kbItem.Tags.Add(new Tag("评审阶段", mxs.ReadAttribute("信封")));
                                kb.Add(kbItem);
                            }
                        }
                        if (kb.Count > 0) break;
                    }

                }

                // The opening list is swapped inside the delegate passed to GApplication.Invoke,
                // whereas 报价信息 below is cleared and refilled directly.
                GApplication.Invoke(() =>
                {
                    StructureModel<GModel>.Current.开标信息.Clear();
                    StructureModel<GModel>.Current.开标信息.AddRange(kb);
                });
            }


            // 9.5. 创建报价明细
            List<G8Item> bp = new List<G8Item>();
            // ReadBaoJiaList flattens the nested 报价明细列表 elements depth-first, and each item
            // carries its dotted position in a catalog tag.
            bp = ReadBaoJiaList("", xmletp_env.SelectNodes("报价明细/报价明细列表"));
            StructureModel<GModel>.Current.报价信息.Clear();
            StructureModel<GModel>.Current.报价信息.AddRange(bp);

            // 9.6. 创建模版文件
            List<Dictionary<string, string>> dt = new List<Dictionary<string, string>>();

            // tmps_zt is built as a flat list of DocumentNode whose dotted catalogs encode the
            // hierarchy.
            var tmps_zt = new ObservableCollection<DocumentNode>();

            // If any 投标文件信息 has envelope '2', two stage nodes "1" and "2" are created, and their
            // formats are numbered beneath them as "1.1", "1.2" … and "2.1" …. Otherwise the
            // formats are numbered "1", "2" … at the top level.
            if (xmletp_env.SelectNodes("投标文件信息[@信封='2']").Count > 0)
            {
                tmps_zt.Add(new DocumentNode("1", "第一阶段"));
                tmps_zt.AddRange(ReadTemplateTree("1.", true, xmletp_env.SelectNodes("投标文件信息[@信封='1']/投标文件格式"), ""));
                tmps_zt.Add(new DocumentNode("2", "第二阶段"));
                tmps_zt.AddRange(ReadTemplateTree("2.", true, xmletp_env.SelectNodes("投标文件信息[@信封='2']/投标文件格式"), ""));
            }
            else
            {
                tmps_zt.AddRange(ReadTemplateTree("", true, xmletp_env.SelectNodes("投标文件信息/投标文件格式"), ""));
            }

            StructureModel<GModel>.Current.编制文件.Clear();
            // The flat list is passed through SortByCatalog and MountChild before it replaces
            // 编制文件. Later passes look nodes up again with FindParent and FindAllParents.
            StructureModel<GModel>.Current.编制文件.AddRange(tmps_zt.SortByCatalog().MountChild());

            // 清空清单模版
            StructureModel<GModel>.Current.编制清单.Clear();
            // 编制清单 was just cleared unconditionally, so for any 清单类型 other than "2" the bill tree
            // stays empty in this method.
            if (xmletp_env.ReadNodeAttribute("清单类型") == "2")
            {
                ObservableCollection<DocumentNode> tmps_qd = new ObservableCollection<DocumentNode>();
                string tmp_catalog = "";
                // The bill section takes the catalog after the last format of its envelope. With
                // no envelope '2' and four formats it becomes "5"; with envelope '2' holding three
                // formats it becomes "2.4".
                if (xmletp_env.SelectNodes("投标文件信息[@信封='2']").Count == 0)
                    tmp_catalog = (xmletp_env.SelectNodes("投标文件信息/投标文件格式").Count + 1).ToString();
                else
                    tmp_catalog = "2." + (xmletp_env.SelectNodes("投标文件信息[@信封='2']/投标文件格式").Count + 1).ToString();
                var part1 = new DocumentNode(tmp_catalog, ComnBidderResource.已标价工程量清单);
                // Only the section node gets an OutFile here, marked as needing a signature. Its
                // three children are built with part1.Tags and catalogs ".1" to ".3" under it.
                part1.OutFile = new G7Document() { DocumentID = part1.CalcDocumentID(), IsNeedSignature = true };
                tmps_qd.Add(part1);
                tmps_qd.Add(new DocumentNode($"{part1.Catalog}.1", ComnBidderResource.封面) { Tags = part1.Tags });
                // The cover becomes a 清单封面节点 only when 封面.html already exists in the work
                // directory's 投标清单 folder. Otherwise a PDF node with MustImport set takes its
                // place.
                string file = Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, ComnBidderResource.投标清单, $"{ComnBidderResource.封面}.html");
                // 导入模板
                if (File.Exists(file)) tmps_qd.Last()
                        .FileSegment = new 清单封面节点()
                        {
                            DocumentID = tmps_qd.Last().CalcDocumentID(),
                            Template = Path.Combine(ComnBidderResource.投标清单, $"{ComnBidderResource.封面}.html"),
                            ZbTemplateMark = ""
                        };
                else
                {
                    // 源文件情况不明，先赋值为可以导入
                    tmps_qd.Last()
                        .FileSegment = new PDF节点()
                        {
                            DocumentID = tmps_qd.Last().CalcDocumentID(),
                            MustImport = true,
                            Edit = false,
                            ZbTemplateMark = ""
                        };
                }

                // The general notes node is a PDF node with MustImport false, making it the only
                // optional child. The bill node below accepts the region's 投标清单文件 extensions.
                tmps_qd.Add(new DocumentNode($"{part1.Catalog}.2", ComnBidderResource.总说明) { Tags = part1.Tags });
                tmps_qd.Last()
                    .FileSegment = new PDF节点()
                    {
                        DocumentID = tmps_qd.Last().CalcDocumentID(),
                        MustImport = false,
                        Edit = false,
                        ZbTemplateMark = ""
                    };
                tmps_qd.Add(new DocumentNode($"{part1.Catalog}.3", ComnBidderResource.投标清单) { Tags = part1.Tags });
                tmps_qd.Last()
                    .FileSegment = new 清单节点()
                    {
                        DocumentID = tmps_qd.Last().CalcDocumentID(),
                        MustImport = true,
                        Extensions = ServiceManager.Region.扩展名.投标清单文件,
                        ZbTemplateMark = ""
                    };
                // 是否有工程量清单, set right after, is therefore true only when this 清单类型 "2" branch has
                // run.
                StructureModel<GModel>.Current.编制清单.AddRange(tmps_qd.SortByCatalog().MountChild());
            }
            // 显示工程量清单的数量
            // 有模板就显示工程量清单的树结构,无模板就显示“此项目没有设置工程量清单”
            DataModel<DModel>.Current.是否有工程量清单 = StructureModel<GModel>.Current.编制清单.Count > 0;

            // 10.0. 拆分【资格等报审查资料】多个文件
            {

                // First pass over the prepared tree. curFolder remembers the latest 技术标文件 node
                // that has children; it is never reset, so it keeps the last such folder seen.
                string curFolder = "";
                foreach (DocumentNode item in StructureModel<GModel>.Current.编制文件.ToArray())
                {
                    //判断节点是否为技术标的父节点
                    if (item.Tags.TagValue("类型") == "技术标文件" && item.HasChild) curFolder = item.Catalog;

                    //取得当前节点的父节点
                    DocumentNode dnParent = StructureModel<GModel>.Current.编制文件.FindParent(item);

                    // Direct children of that folder get an unsigned OutFile, which cannot be
                    // signed when the technical bid is dark, and they take the parent's tags when
                    // they have none. ReadTemplateTree sets neither OutFile nor tags on
                    // non-main-level nodes, so this is where those nodes get them.
                    if (!string.IsNullOrEmpty(curFolder) && dnParent != null && dnParent.Catalog == curFolder)
                    {
                        if (item.OutFile == null) item.OutFile = new G7Document() { DocumentID = item.CalcDocumentID(), IsNeedSignature = false, IsUnableSignature = DataModel<DModel>.Current.是否技术标暗标 };
                        if (item.Tags.Count <= 0) item.Tags = dnParent.Tags;
                    }
                }

                // 此表用来存储已创建的节点以便判断父目录是否已创建需要的签章信息节点
                ObservableCollection<SignatureNode> parents = new ObservableCollection<SignatureNode>();
                // 通过案例，文件标题是作为目录存储的垃圾数据，不能作为目录存储
                foreach (DocumentNode item in StructureModel<GModel>.Current.编制文件.ToArray())
                {
                    // parents collects the signature tree, and parents.Find by catalog prevents a
                    // folder from being added twice. Nodes without an OutFile are skipped,
                    // including the qualification titles cleared for the listed regions in
                    // ReadTemplateTree.
                    if (item.OutFile == null) continue;
                    if (item.Tags.TagValue("类型") == "技术标文件")
                    {
                        // A technical folder loses its OutFile and appears only as a heading. A
                        // technical leaf keeps its file, with IsUnableSignature following the
                        // dark-bid flag. Neither branch adds ancestor entries.
                        if (item.HasChild)
                        {
                            // 如果是技术标的目录
                            item.OutFile = null;
                            parents.Add(new SignatureNode() { Catalog = item.Catalog, Title = item.Title, OutFile = null });
                            continue;
                        }
                        else
                        {
                            // 如果是技术标的末级
                            item.OutFile.IsUnableSignature = DataModel<DModel>.Current.是否技术标暗标;
                            parents.Add(new SignatureNode() { Catalog = item.Catalog, Title = item.Title, OutFile = item.OutFile });
                            continue;
                        }
                    }
                    else
                    {
                        // 呈现父节点目录
                        var tags = StructureModel<GModel>.Current.编制文件.FindAllParents(item);
                        // 为当前项创建父级目录
                        foreach (var node in tags?.Where(p => parents.Find(p.Catalog) == null))
                        {
                            // For other nodes, each node returned by FindAllParents that is not
                            // yet in parents is added as a heading without OutFile before the node
                            // itself, so ancestors shared by several children appear once.
                            parents.Add(new SignatureNode() { Catalog = node.Catalog, Title = node.Title, });
                        }
                        parents.Add(new SignatureNode { Catalog = item.Catalog, Title = item.Title, OutFile = item.OutFile });
                    }

                }
                foreach (DocumentNode item in StructureModel<GModel>.Current.编制清单.ToArray())
                {
                    // Bill nodes are added the same way after the format nodes, so the signature
                    // list can mix catalogs from both trees before sorting.
                    if (item.OutFile == null) continue;
                    // 呈现父节点目录
                    var tags = StructureModel<GModel>.Current.编制清单.FindAllParents(item);
                    // 为当前项创建父级目录
                    foreach (var node in tags?.Where(p => parents.Find(p.Catalog) == null))
                    {
                        parents.Add(new SignatureNode() { Catalog = node.Catalog, Title = node.Title, });
                    }
                    parents.Add(new SignatureNode() { Catalog = item.Catalog, Title = item.Title, OutFile = item.OutFile });
                }
                // 签章文件 is rebuilt from scratch on each import, inside GApplication.Invoke.
                GApplication.Invoke(() =>
                {
                    StructureModel<GModel>.Current.签章文件.Clear();
                    StructureModel<GModel>.Current.签章文件.AddRange(parents.SortByCatalog().MountChild());
                });
            }
        }

        /// <summary>
        /// 根据模版配置创建模版节点树
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        private ObservableCollection<DocumentNode> ReadTemplateTree(string mainIdx, bool isMainLevel, XmlNodeList list, string wjType = "")
        {
            // Builds one DocumentNode per element in list, numbering them with mainIdx plus a
            // 1-based counter. Each element's children are then read with that catalog and "." as
            // prefix and appended right after it, giving a flat pre-order list. With mainIdx "1.",
            // the first item is "1.1", its children "1.1.1" …, and then "1.2".
            var tmps = new ObservableCollection<DocumentNode>();
            // temp lives across loop iterations, so a main-level item whose 文件类型 matches no case
            // keeps the label of the item before it. The 类型 tag falls back to wjType only while
            // temp is still empty.
            string temp = "";
            int i = 0;
            foreach (XmlNode item in list)
            {
                // ++i runs before the catalog is built, so the first item gets 1; the same i forms
                // the recursive prefix below.
                var tmp_dn = new DocumentNode(mainIdx + (++i).ToString(), item.ReadAttribute("文件节点名称")?.Trim());

                // 判断文件节点名称，符合情况的文件直接读取范本模板中的信息
                string ztmbmc = DataModel<DModel>.Current.范本名称;
                // The key joins 范本名称 and the node name with "_". 范本名称 must already be in
                // DataModel, which is why both import methods write it before building templates.
                string id = string.Format("{0}_{1}", ztmbmc, item.ReadNodeAttribute("文件节点名称"));
                if (G7EnumDic.范本.ContainsKey(id))
                {
                    // A matching model text becomes an HTML node with its template under 示范文本 and
                    // skips the PDF handling below.
                    tmp_dn.FileSegment = new HTML节点()
                    {
                        DocumentID = tmp_dn.CalcDocumentID(),
                        Template = Path.Combine("示范文本", G7EnumDic.范本[id]),
                        ZbTemplateMark = ""
                    };
                }
                else
                {
                    // 文件节点类型 "1" is handled as a PDF slot; any other type without a model text
                    // gets no FileSegment here.
                    if (item.ReadNodeAttribute("文件节点类型") == "1")
                    {
                        if (!string.IsNullOrEmpty(item.ReadNodeAttribute("文件路径")))
                        {

                            // 读取文档的真实位置
                            string unzipFilePath = CombineInUnZipDir(item.ReadNodeAttribute("文件路径"));
                            // The PDF template is named by the node's document ID plus the source
                            // extension. ZbTemplateMark records the MD5 of the extracted source
                            // file. A listed path outside UnZipDir throws inside
                            // CombineInUnZipDir.
                            tmp_dn.FileSegment = new PDF节点()
                            {
                                DocumentID = tmp_dn.CalcDocumentID(),
                                MustImport = true,
                                Template = Path.Combine("示范文本", $"{tmp_dn.CalcDocumentID()}{Path.GetExtension(unzipFilePath)}"),
                                ZbTemplateMark = SecurityHelper.MD5FileHash(unzipFilePath)
                            };
                            // The copy must follow the FileSegment assignment because its
                            // destination comes from TemplateFilePath on that segment.
                            GFileHelper.FileCopy(unzipFilePath, tmp_dn.FileSegment.TemplateFilePath());
                        }
                        else
                        {
                            // 前置：对采用PDF模板的节点，chapterxml中没有指定范本，先创建为加载一个空文件，使用时再尝试导入
                            tmp_dn.FileSegment = new PDF节点() { DocumentID = tmp_dn.CalcDocumentID(), MustImport = true, Template = null, ZbTemplateMark = "" };
                        }
                    }
                }

                // Only main-level nodes get an OutFile and the four tags here; nested nodes get
                // neither.
                if (isMainLevel)
                {
                    // Both flags default to "false" when the attribute is missing. Requiring a
                    // signature on a dark file only shows a warning, and the import continues.
                    bool qz = item.ReadAttribute("投标人是否必须签章", "false").ToSafeBoolean(false);
                    bool am = item.ReadAttribute("是否暗标文件", "false").ToSafeBoolean(false);
                    if (qz && am) GMessageHelper.ShowWarningInfo("招标文件设置了技术标暗标需要签章，会导致工具无法签章，请联系招标代理。");

                    // For the four listed 专业标识 values, the four listed qualification titles get no
                    // OutFile, so the signing passes skip them. Every other main-level node gets
                    // an OutFile whose IsNeedSignature follows 投标人是否必须签章.
                    if (ServiceManager.Region.专业标识.Contains("江苏盐城.房建.设计（省企业库）")
                        || ServiceManager.Region.专业标识.Contains("江苏盐城.房建.监理（省企业库）")
                        || ServiceManager.Region.专业标识.Contains("江苏盐城.房建.施工（省企业库）")
                        || ServiceManager.Region.专业标识.Contains("江苏盐城.房建.施工总承包（省企业库）"))
                    {
                        if (tmp_dn.Title == "一、投标人资格审查资料" || tmp_dn.Title == "投标人基本情况表（含附件）" || tmp_dn.Title == "封面（资格审查资料）" || tmp_dn.Title == "资格审查资料")
                        {
                            tmp_dn.OutFile = null;
                        }
                        else
                        {
                            tmp_dn.OutFile = new G7Document() { DocumentID = tmp_dn.CalcDocumentID(), IsNeedSignature = qz };
                        }
                    }
                    else
                    {
                        tmp_dn.OutFile = new G7Document() { DocumentID = tmp_dn.CalcDocumentID(), IsNeedSignature = qz };
                    }
                    // Codes "1" to "7" map to labels stored in the 类型 tag. The import methods key
                    // their technical-folder handling on 技术标文件.
                    switch (item.ReadNodeAttribute("文件类型"))
                    {
                        case "1":
                            temp = "资格标文件";
                            break;
                        case "2":
                            temp = "技术标文件";
                            break;
                        case "3":
                            temp = "经济标文件";
                            break;
                        case "4":
                            temp = "商务标文件";
                            break;
                        case "5":
                            temp = "其他文件";
                            break;
                        case "6":
                            temp = "报价文件";
                            break;
                        case "7":
                            temp = "商务及技术文件";
                            break;

                    }
                    string tmp_wjlx = "";
                    // The review-stage tag is "1" only for prefix "" or "1."; any other prefix,
                    // such as "2." or "3.", gives "2".
                    if (mainIdx == "" || mainIdx == "1.") tmp_wjlx = "1";
                    else tmp_wjlx = "2";
                    tmp_dn.Tags.Add(new Tag("文件节点名称", item.ReadNodeAttribute("文件节点名称")));
                    // am is written as lowercase "true" or "false".
                    tmp_dn.Tags.Add(new Tag("是否暗标", am.ToSafeString("").ToLower()));
                    tmp_dn.Tags.Add(new Tag("类型", temp.IsNullOrEmpty() ? wjType : temp));
                    tmp_dn.Tags.Add(new Tag("评审阶段", tmp_wjlx));
                }

                // The parent is added before its descendants, which keeps the list in pre-order.
                tmps.Add(tmp_dn);

                // Under the four listed regions, children of the listed qualification titles are
                // also read as main level and receive the current temp as wjType, so they get
                // their own OutFile and tags. Elsewhere, children are read as non-main-level.
                if (ServiceManager.Region.专业标识.Contains("江苏盐城.房建.设计（省企业库）")
                    || ServiceManager.Region.专业标识.Contains("江苏盐城.房建.监理（省企业库）")
                    || ServiceManager.Region.专业标识.Contains("江苏盐城.房建.施工（省企业库）")
                    || ServiceManager.Region.专业标识.Contains("江苏盐城.房建.施工总承包（省企业库）"))
                {
                    if (tmp_dn.Title == "一、投标人资格审查资料" || tmp_dn.Title == "投标人基本情况表（含附件）" || tmp_dn.Title == "封面（资格审查资料）" || tmp_dn.Title == "资格审查资料")
                    {
                        tmps.AddRange(ReadTemplateTree(mainIdx + i + ".", true, item.ChildNodes, temp));
                    }
                    else
                    {
                        tmps.AddRange(ReadTemplateTree(mainIdx + i + ".", false, item.ChildNodes));
                    }
                }
                else
                {
                    tmps.AddRange(ReadTemplateTree(mainIdx + i + ".", false, item.ChildNodes));
                }
            }
            return tmps;
        }

        /// <summary>
        /// Resolves a package-relative path against the current UnZipDir and returns it as an
        /// absolute path, throwing G7Exception when it resolves outside that folder.
        /// </summary>
        private string CombineInUnZipDir(string relativePath)
        {
            // The trailing separator stops a sibling folder with a longer name from passing, so
            // base "C:\w\a\" rejects "C:\w\ab\x.pdf". GetFullPath collapses ".." first, so
            // "sub\..\..\x" is judged by where it really resolves, and the prefix comparison
            // ignores case.
            string baseDir = Path.GetFullPath(UnZipDir).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(Path.Combine(UnZipDir, relativePath));
            if (!fullPath.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase))
                throw new G7Exception("文件不符合规范，文件路径不在招标文件目录内！");
            return fullPath;
        }

        /// <summary>
        /// Flattens 报价明细 elements depth-first in the same way as ReadTemplateTree. The catalog tag
        /// is mainIdx plus a 1-based counter, so the second top item gets "2" and its first child
        /// "2.1". Code keeps 报价序号 from the XML, independent of the catalog.
        /// </summary>
        private List<G8Item> ReadBaoJiaList(string mainIdx, XmlNodeList list)
        {
            List<G8Item> tmps = new List<G8Item>();
            int i = 0;
            foreach (XmlNode item in list)
            {
                G8Item bjItem = new G8Item
                {
                    Code = item.ReadAttribute("报价序号"),
                    Name = item.ReadAttribute("报价名称"),
                    Text = item.ReadAttribute("报价名称"),
                    From = "报价明细",
                    Unit = item.ReadAttribute("报价单位"),
                };
                bjItem.Tags.Add(new Tag("catalog", mainIdx + (++i).ToString()));
                bjItem.Tags.Add(new Tag("报价ID", item.ReadAttribute("报价ID")));
                bjItem.Tags.Add(new Tag("报价序号", item.ReadAttribute("报价序号")));
                bjItem.Tags.Add(new Tag("报价形式", item.ReadAttribute("报价形式")));
                bjItem.Tags.Add(new Tag("报价方式", item.ReadAttribute("报价方式")));
                bjItem.Tags.Add(new Tag("是否需响应", item.ReadAttribute("是否需响应")));
                bjItem.Tags.Add(new Tag("最高限价单位", item.ReadAttribute("最高限价单位")));
                tmps.Add(bjItem);

                // Every child node of the element is read as a further quotation item under the
                // current catalog.
                tmps.AddRange(ReadBaoJiaList(mainIdx + i + ".", item.ChildNodes));
            }

            return tmps;
        }

        /// <summary>
        /// Re-imports a package for the project already loaded. It first extracts into a 答疑文件
        /// folder to read the '1' file and refuse a different 招标项目编号, then extracts again into the
        /// 招标书 folder and rebuilds the same models as ImportToDB. The bill tree is replaced inside
        /// GApplication.Invoke, and user bill data is wiped when the last bill attachment's MD5
        /// differs from the stored one.
        /// </summary>
        public void ImportAndUpdateDY(string zbfile)
        {

            // 工作目录
            UnZipZBFolder = Path.Combine("答疑文件", MD5Helper.GetMD5FromString(zbfile));
            // 重置工作目录
            GFileHelper.DirectoryDelete(UnZipDir);
            // 解压招投文件PackageForT
            ZipHelper.UnZipFile(zbfile, UnZipDir);

            // 检查
            string packstructure = Path.Combine(UnZipDir, "structure.xml");
            // At this point the package sits under 答疑文件 rather than 招标书, and the checks below
            // resolve their paths against that folder.
            if (string.IsNullOrEmpty(packstructure) || !File.Exists(packstructure))
                throw new G7Exception("文件不符合规范，缺少Structure.xml");

            string packproject = Path.Combine(UnZipDir, "Project.xml");
            if (string.IsNullOrEmpty(packproject) || !File.Exists(packproject))
                throw new G7Exception("文件不符合规范，缺少Project.xml");

            XmlDocument stru = new XmlDocument();
            stru.Load(packstructure);

            string rtdf = stru.ReadXPathNodeAttribute("文件组成/文件[@文件标识='1']", "文件路径").AsFilePath();
            if (string.IsNullOrEmpty(rtdf)) throw new G7Exception("文件不符合规范，没有指定招投数据接口！");
            string rtdfpath = CombineInUnZipDir(rtdf);
            if (!File.Exists(rtdfpath)) throw new G7Exception("文件不符合规范，缺少招投数据接口文件！");

            string qd = stru.ReadXPathNodeAttribute("文件组成/文件[@文件标识='3']", "文件路径").AsFilePath();
            if (string.IsNullOrEmpty(qd)) throw new G7Exception("文件不符合规范，没有指定招投数据接口！");
            string qdpath = CombineInUnZipDir(qd);
            if (!File.Exists(qdpath)) throw new G7Exception("文件不符合规范，缺少招投数据接口文件！");

            // 招标文件名，不含路径和扩展名
            string zbmc = Path.GetFileNameWithoutExtension(stru.ReadXPathNodeAttribute("文件组成/文件[@文件标识='2']", "文件名称"));

            // 工程量清单文件相对工作目录的路径，此路径在前边给的相对路径基础上追加解压文件夹名称是最终在工作目录中的文件路径
            // 可从zbwj.设置工作目录下的[工程量清单文件]
            string pdf = stru.ReadXPathNodeAttribute("文件组成/文件[@文件标识='2']", "文件路径").AsFilePath();
            pdf = pdf.Replace("/", "\\");
            if (string.IsNullOrEmpty(pdf)) throw new G7Exception("文件不符合规范，没有指定招标文件PDF！");
            if (!File.Exists(CombineInUnZipDir(pdf))) throw new G7Exception("文件不符合规范，缺少招标文件PDF！");

            XmlDocument xmletp_temp = new XmlDocument();
            xmletp_temp.Load(rtdfpath);

            //判断是不是本项目
            XmlNode xn_temp = xmletp_temp.SelectSingleNode("项目信息");
            // The 招标项目编号 attribute is compared as a string with the stored 项目编号; a mismatch throws
            // before any model is written.
            if (xn_temp.ReadAttribute("招标项目编号") != DataModel<DModel>.Current.ReadValue("项目编号")) throw new G7Exception("招标文件和答疑文件的【招标项目编号】不同，非同一个项目！");

            // 工作目录
            UnZipZBFolder = Path.Combine("招标书", MD5Helper.GetMD5FromString(zbfile));
            // 重置工作目录
            GFileHelper.DirectoryDelete(UnZipDir);
            // 解压招投文件PackageForT
            ZipHelper.UnZipFile(zbfile, UnZipDir);


            // 加载信息
            XmlDocument proj = new XmlDocument();
            // The code has just switched to the 招标书 folder, named by the same MD5 of the path, and
            // extracted again, leaving the 答疑文件 copy in place. packproject, rtdfpath and qdpath
            // were built while UnZipZBFolder pointed at 答疑文件, so these loads read that extraction.
            // pdf and 招标文件 paths below use the 招标书 folder.
            proj.Load(packproject);

            XmlDocument zt = new XmlDocument();
            zt.Load(rtdfpath);

            XmlDocument zb = new XmlDocument();
            zb.Load(qdpath);

            // 9.1. 项目相关节点
            XmlNode xmletp_prj = zt.SelectSingleNode("项目信息");

            // 9.1.1. 判断是否包含标段
            XmlNode xmletp_env = zt.SelectSingleNode("项目信息//标段信息");
            // The section choice works as in ImportToDB and appends to the same adapter list.
            if (zt.SelectNodes("项目信息//标段信息").Count > 1)
            {
                // 提示选择包名
                JsBusinessAdapter adapter = ServiceManager.g7JsAdapter.business as JsBusinessAdapter;
                foreach (XmlNode item in zt.SelectNodes("项目信息//标段信息"))
                {
                    adapter.init.BiaoDuan.Add(new BiaoDuanItem
                    {
                        id = item.ReadNodeAttribute("标段统一交易标识码"),
                        code = item.ReadNodeAttribute("标段编号"),
                        name = item.ReadNodeAttribute("标段名称"),
                    });
                }
                if (!GMessageHelper.ShowDialogWithBg(ServiceManager.CreateWindow(new WebBrowserDialogPageModel("business", LocalWeb.ResourcePath("Resource/selectPackage.html"), 800, 700, "请选择标段（包）创建文件：")))) throw new Exception("新建失败，没有选择标段（包）！");
                xmletp_env = zt.SelectSingleNode(string.Format("项目信息//标段信息[@标段编号='{0}']", adapter.init.SelectedBiaoDuan.code));
            }

            // This runs after the section choice here, but still before ReadTemplateTree needs
            // G7EnumDic.范本.
            G7EnumDic.InitTemplates();


            // 9.2. 拷贝招标文件到解压目录，命名为“招标文件.原扩展名”
            GFileHelper.FileCopy(zbfile, Path.Combine(UnZipDir, $"招标文件{Path.GetExtension(zbfile)}"));

            // 9.3. 创建 High7DB
            DataModel<DModel>.Current.招标文件位置 = Path.Combine(UnZipZBFolder, "招标文件" + Path.GetExtension(zbfile));
            // As in ImportToDB, 招标文件位置 points at the copied package, and 工程标识 is regenerated on
            // each update.
            DataModel<DModel>.Current.创建时间 = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
            DataModel<DModel>.Current.工程标识 = Guid.NewGuid().ToString();
            DataModel<DModel>.Current.招标加密公钥 = "";

            // Cleared first, so repeated updates do not pile up copies of the ten items.
            StructureModel<GModel>.Current.招标信息.Clear();
            StructureModel<GModel>.Current.招标信息.Add(new G8Item("项目编号"));
            StructureModel<GModel>.Current.招标信息.Add(new G8Item("项目名称"));
            StructureModel<GModel>.Current.招标信息.Add(new G8Item("标段编号"));
            StructureModel<GModel>.Current.招标信息.Add(new G8Item("标段名称"));
            StructureModel<GModel>.Current.招标信息.Add(new G8Item("招标人"));
            StructureModel<GModel>.Current.招标信息.Add(new G8Item("招标代理"));
            StructureModel<GModel>.Current.招标信息.Add(new G8Item("范本编号"));
            StructureModel<GModel>.Current.招标信息.Add(new G8Item("范本名称"));
            StructureModel<GModel>.Current.招标信息.Add(new G8Item("评标办法编号"));
            StructureModel<GModel>.Current.招标信息.Add(new G8Item("评标办法名称"));

            List<文件项> zbss = new List<文件项>();
            string timestamp = Convert.ToInt64((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalMilliseconds).ToString();
            string groupguid = GuidHelper.GetGuidN();
            文件项 item2;
            zbss.Add(item2 = new 文件项()
            {
                标题 = "招标文件",
                路径 = Path.Combine(UnZipZBFolder, pdf),
                类型 = EFileSort.招标正文,
                Order_TimeStamp = timestamp,
                Group_GUID = groupguid,
                一级菜单标题 = ComnBidderResource.招标文件,
            });
            if (xmletp_env.ReadNodeAttribute("清单类型") == "3")
            {
                // 3为单独清单文件，说明可以有多个
                if (xmletp_env.SelectNodes("招标清单文件/清单文件信息列表") != null)
                {
                    foreach (XmlNode item in xmletp_env.SelectNodes("招标清单文件/清单文件信息列表"))
                    {
                        zbss.Add(item2 = new 文件项()
                        {
                            标题 = item.ReadNodeAttribute("文件名称"),
                            路径 = Path.Combine(UnZipZBFolder, item.ReadNodeAttribute("文件路径").Replace("/", "\\")),
                            类型 = EFileSort.清单附件,
                            Order_TimeStamp = timestamp,
                            Group_GUID = groupguid,
                            一级菜单标题 = ComnBidderResource.招标文件,
                        });
                    }
                }
            }
            if (xmletp_env.ReadNodeAttribute("清单类型") == "2")
            {
                // 2为合并清单文件，由于清单文件信息列表会包含正文或其他文件，需要单独处理
                foreach (XmlNode item in xmletp_env.SelectNodes("招标清单文件/清单文件信息列表"))
                {
                    zbss.Add(item2 = new 文件项()
                    {
                        标题 = item.ReadNodeAttribute("文件名称"),
                        路径 = Path.Combine(UnZipZBFolder, item.ReadNodeAttribute("文件路径").Replace("/", "\\")),
                    });
                    switch (item.ReadNodeAttribute("文件类型"))
                    {
                        case "1":
                            item2.类型 = EFileSort.清单正文;
                            break;
                        case "2":
                            item2.类型 = EFileSort.清单附件;
                            break;
                    }
                    item2.Order_TimeStamp = timestamp;
                    item2.Group_GUID = groupguid;
                    item2.一级菜单标题 = ComnBidderResource.招标文件;
                }
            }
            // Unlike ImportToDB, no hash is written while 招标文件集 is replaced; the comparison and
            // update happen inside the bill rebuild below.
            GApplication.Invoke(() =>
            {
                DataModel<DModel>.Current.招标文件集.Clear();
                DataModel<DModel>.Current.招标文件集.AddRange(zbss);
            });
            // 9.3.1. 项目相关节点
            DataModel<DModel>.Current.WriteValue("项目统一交易标识码", xmletp_prj.ReadNodeAttribute("项目统一交易标识码"));
            DataModel<DModel>.Current.地区 = xmletp_prj.ReadNodeAttribute("项目所属区域");
            DataModel<DModel>.Current.招标文件标识 = xmletp_prj.ReadNodeAttribute("招标文件标识");
            DataModel<DModel>.Current.项目编号 = xmletp_prj.ReadNodeAttribute("招标项目编号");
            DataModel<DModel>.Current.项目名称 = xmletp_prj.ReadNodeAttribute("招标项目名称");

            // 9.3.2. 标段相关节点
            DataModel<DModel>.Current.WriteValue("标段统一交易标识码", xmletp_env.ReadNodeAttribute("标段统一交易标识码"));
            DataModel<DModel>.Current.标段编号 = xmletp_env.ReadNodeAttribute("标段编号");
            DataModel<DModel>.Current.标段名称 = xmletp_env.ReadNodeAttribute("标段名称");

            DataModel<DModel>.Current.招标人 = proj.SelectSingleNode("项目信息/招标人")?.InnerText;
            DataModel<DModel>.Current.招标代理 = proj.SelectSingleNode("项目信息/招标代理")?.InnerText;

            DataModel<DModel>.Current.范本编号 = xmletp_prj.ReadNodeAttribute("范本模板编号");
            DataModel<DModel>.Current.范本名称 = xmletp_prj.ReadNodeAttribute("范本模板名称");
            DataModel<DModel>.Current.评标办法编号 = xmletp_env.ReadNodeAttribute("评标办法模板编号");
            DataModel<DModel>.Current.评标办法名称 = xmletp_env.ReadNodeAttribute("评标办法模板名称");

            // 9.3.3. 工具提供者的信息
            DataModel<DModel>.Current.KVDB.SetValue("文件标识编码", proj.SelectSingleNode("项目信息/文件标识编码")?.InnerText);
            DataModel<DModel>.Current.是否接受联合体投标 = xmletp_env.ReadNodeAttribute("是否接受联合体").ToSafeBoolean(false);
            DataModel<DModel>.Current.KVDB.SetValue("工具版本", proj.SelectSingleNode("项目信息/工具版本")?.InnerText);

            // 判断是否存在暗标
            DataModel<DModel>.Current.是否技术标暗标 = false;
            foreach (XmlNode item in xmletp_env.SelectNodes("投标文件信息/投标文件格式"))
            {
                if (item.ReadNodeAttribute("是否暗标文件") == "true") { DataModel<DModel>.Current.是否技术标暗标 = true; break; }
            }

            // The dark-bid and double-envelope flags are recomputed from the newly chosen section
            // exactly as in ImportToDB.
            DataModel<DModel>.Current.是否双信封开标 =
                xmletp_env.SelectNodes("投标文件信息[@信封='2']").Count > 0 ||
                xmletp_env.SelectNodes("开标一览表组成/开标一览表[@信封='2']").Count > 0;

            // 9.4. 创建开标信息
            {
                List<G8Item> kb = new List<G8Item>();
                foreach (string from in StructureModel<GModel>.Current.开标信息来源.Split(','))
                {
                    // 本地设置优先顺序最高
                    if (from == "本地配置")
                    {
                        foreach (var item in StructureModel<GModel>.Current.开标信息)
                        {
                            kb.Add(item);
                        }
                        if (kb.Count > 0) break;
                    }

                    // 根据选择的开标信息来源，顺序读取
                    if (from == "招标文件")
                    {
                        foreach (XmlElement mxs in xmletp_env.SelectNodes("开标一览表组成/开标一览表"))
                        {
                            foreach (XmlElement mx in mxs)
                            {
                                G8Item kbItem = new G8Item
                                {
                                    Code = mx.ReadAttribute("明细序号"),
                                    Stage = mxs.ReadAttribute("信封").ToSafeInt(0),
                                    Name = mx.ReadAttribute("明细名称"),
                                    Text = mx.ReadAttribute("明细名称"),
                                    From = "BidOpening",
                                    Type = "1",
                                    Unit = mx.ReadAttribute("明细单位") == null ? "" : mx.ReadAttribute("明细单位"),
                                };
                                kbItem.Tags.Add(new Tag("Type", "1"));
                                kbItem.Tags.Add(new Tag("明细序号", mx.ReadAttribute("明细序号")));
                                kbItem.Tags.Add(new Tag("明细名称", mx.ReadAttribute("明细名称")));
                                kbItem.Tags.Add(new Tag("明细类型", mx.ReadAttribute("明细类型")));
                                kbItem.Tags.Add(new Tag("明细单位", mx.ReadAttribute("明细单位")));
                                kbItem.Tags.Add(new Tag("评审阶段", mxs.ReadAttribute("信封")));
                                kb.Add(kbItem);
                            }
                        }
                        if (kb.Count > 0) break;
                    }

                }
                GApplication.Invoke(() =>
                {
                    StructureModel<GModel>.Current.开标信息.Clear();
                    StructureModel<GModel>.Current.开标信息.AddRange(kb);
                });
            }

            // 9.5. 创建报价明细
            List<G8Item> bp = new List<G8Item>();
            // 报价信息 is replaced directly, as in ImportToDB.
            bp = ReadBaoJiaList("", xmletp_env.SelectNodes("报价明细/报价明细列表"));
            StructureModel<GModel>.Current.报价信息.Clear();
            StructureModel<GModel>.Current.报价信息.AddRange(bp);


            // 9.6. 创建模版文件
            List<Dictionary<string, string>> dt = new List<Dictionary<string, string>>();

            //投标文件模版
            var tmps_zt = new ObservableCollection<DocumentNode>();

            if (xmletp_env.SelectNodes("投标文件信息[@信封='2']").Count > 0)
            {
                tmps_zt.Add(new DocumentNode("1", "第一阶段"));
                tmps_zt.AddRange(ReadTemplateTree("1.", true, xmletp_env.SelectNodes("投标文件信息[@信封='1']/投标文件格式"), ""));
                tmps_zt.Add(new DocumentNode("2", "第二阶段"));
                tmps_zt.AddRange(ReadTemplateTree("2.", true, xmletp_env.SelectNodes("投标文件信息[@信封='2']/投标文件格式"), ""));
            }
            else
            {
                tmps_zt.AddRange(ReadTemplateTree("", true, xmletp_env.SelectNodes("投标文件信息/投标文件格式"), ""));
            }
            // 编制文件 is replaced inside GApplication.Invoke here, whereas ImportToDB replaces it
            // directly.
            GApplication.Invoke(() =>
            {
                StructureModel<GModel>.Current.编制文件.Clear();
                StructureModel<GModel>.Current.编制文件.AddRange(tmps_zt.SortByCatalog().MountChild());
            });

            // 清空清单模版
            if (xmletp_env.ReadNodeAttribute("清单类型") == "2")
            {
                // No Clear of 编制清单 precedes this branch in this method, so for 清单类型 other than "2"
                // the bill tree keeps whatever an earlier import built.
                ObservableCollection<DocumentNode> tmps_qd = new ObservableCollection<DocumentNode>();
                string tmp_catalog = "";
                if (xmletp_env.SelectNodes("投标文件信息[@信封='2']").Count == 0)
                    tmp_catalog = (xmletp_env.SelectNodes("投标文件信息/投标文件格式").Count + 1).ToString();
                else
                    tmp_catalog = "2." + (xmletp_env.SelectNodes("投标文件信息[@信封='2']/投标文件格式").Count + 1).ToString();
                var part1 = new DocumentNode(tmp_catalog, ComnBidderResource.已标价工程量清单);
                part1.OutFile = new G7Document() { DocumentID = part1.CalcDocumentID(), IsNeedSignature = true };
                tmps_qd.Add(part1);
                tmps_qd.Add(new DocumentNode($"{part1.Catalog}.1", ComnBidderResource.封面) { Tags = part1.Tags });
                string file = Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, ComnBidderResource.投标清单, $"{ComnBidderResource.封面}.html");
                // 导入模板
                if (File.Exists(file)) tmps_qd.Last()
                        .FileSegment = new 清单封面节点()
                        {
                            DocumentID = tmps_qd.Last().CalcDocumentID(),
                            Template = Path.Combine(ComnBidderResource.投标清单, $"{ComnBidderResource.封面}.html"),
                            ZbTemplateMark = ""
                        };
                else
                {
                    // 源文件情况不明，先赋值为可以导入
                    tmps_qd.Last()
                        .FileSegment = new PDF节点()
                        {
                            DocumentID = tmps_qd.Last().CalcDocumentID(),
                            MustImport = true,
                            Edit = false,
                            ZbTemplateMark = ""
                        };
                }

                tmps_qd.Add(new DocumentNode($"{part1.Catalog}.2", ComnBidderResource.总说明) { Tags = part1.Tags });
                tmps_qd.Last()
                    .FileSegment = new PDF节点()
                    {
                        DocumentID = tmps_qd.Last().CalcDocumentID(),
                        MustImport = false,
                        Edit = false,
                        ZbTemplateMark = ""
                    };
                tmps_qd.Add(new DocumentNode($"{part1.Catalog}.3", ComnBidderResource.投标清单) { Tags = part1.Tags });
                tmps_qd.Last()
                    .FileSegment = new 清单节点()
                    {
                        DocumentID = tmps_qd.Last().CalcDocumentID(),
                        MustImport = true,
                        Extensions = ServiceManager.Region.扩展名.投标清单文件,
                        ZbTemplateMark = ""
                    };
                //清单更新需要跟载入进行处理，方便清空数据
                GApplication.Invoke(() =>
                {
                    // Before the tree is replaced, the user bill file paths are read from existing
                    // 清单节点 entries, with the last one winning if several exist. The new nodes
                    // carry no such files.
                    string userfilepath = "";
                    string usersourcefilepath = "";
                    foreach (var item in StructureModel<GModel>.Current.编制清单.ToArray())
                    {
                        if (item.FileSegment != null && item.FileSegment is 清单节点)
                        {
                            if ((item.FileSegment as 清单节点).HasUserFile)
                                userfilepath = (item.FileSegment as 清单节点).UserFilePath();
                            if ((item.FileSegment as 清单节点).HasUserSourceFile)
                                usersourcefilepath = (item.FileSegment as 清单节点).UserSourceFilePath();
                        }
                    }
                    // The fresh bill tree replaces the old one before the hash check, so the
                    // cleanup below works on the new nodes.
                    StructureModel<GModel>.Current.编制清单.Clear();
                    StructureModel<GModel>.Current.编制清单.AddRange(tmps_qd.SortByCatalog().MountChild());
                    //比较md5码数据
                    foreach (var item in DataModel<DModel>.Current.招标文件集.Where(p => p.类型 == EFileSort.清单附件).Reverse().Take(1))
                    {
                        // Only the last 清单附件 entry is inspected, matching ImportToDB, where the
                        // last attachment's hash is the one stored.
                        if (item.类型 == EFileSort.清单附件)
                        {
                            string path = Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, item.路径);
                            // The last bill attachment is compared with the stored hash, which
                            // holds the last one's hash. If it differs it overwrites it and
                            // triggers the reset below.
                            // When the files are unchanged nothing is deleted, and the user's bill
                            // data stays in place.
                            if (DataModel<DModel>.Current.ReadValue("招标清单MD5码") != SecurityHelper.MD5FileHash(path))
                            {
                                DataModel<DModel>.Current.WriteValue("招标清单MD5码", SecurityHelper.MD5FileHash(path));
                                //重新解析清单文件
                                //删除清单数据文件
                                GFileHelper.FileDelete(userfilepath);
                                // The captured paths stay empty when no old 清单节点 reported user
                                // files.
                                GFileHelper.FileDelete(usersourcefilepath);
                                //清空已生成的文档
                                foreach (var qdItem in StructureModel<GModel>.Current.编制清单.ToArray())
                                {
                                    // Generated outputs and user-imported PDFs are cleared on the
                                    // new bill nodes so nothing from the previous bill remains
                                    // attached.
                                    if (qdItem.OutFile != null && qdItem.OutFile.HasOutFile) qdItem.OutFile.ClearAndDeleteOutFile();
                                    if (qdItem.FileSegment != null && qdItem.FileSegment is PDF节点) (qdItem.FileSegment as PDF节点).ClearAndDeleteUserFileUserSourceFile();
                                }
                                //封面清空
                                DataModel<DModel>.Current.清单封面已导入 = false;
                                // The cover's generated PDF is deleted along with the bill header
                                // fields reset below.
                                GFileHelper.FileDelete(Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, ComnBidderResource.投标清单, $"{ComnBidderResource.封面}.html.pdf"));
                                DataModel<DModel>.Current.投标总价 = "";
                                DataModel<DModel>.Current.清单投标人 = "";
                                DataModel<DModel>.Current.清单封面编制日期 = "";
                                DataModel<DModel>.Current.清单招标人名称 = "";
                                DataModel<DModel>.Current.投标总价 = "";
                                DataModel<DModel>.Current.清单投标人法定代表人或其授权人 = "";
                                DataModel<DModel>.Current.投标编制人 = "";
                                DataModel<DModel>.Current.清单标段名称 = "";

                                // Check results are replaced with empty collections and statuses
                                // set to "0", so no result from the previous bill remains.
                                DataModel<DModel>.Current.单项工程信息 = new ObservableCollection<BQItemInfo>();
                                DataModel<DModel>.Current.符合性错误 = new ObservableCollection<ConsistentError>();
                                DataModel<DModel>.Current.计算性错误 = new ObservableCollection<CalculateError>();
                                DataModel<DModel>.Current.清单检查时间 = "";
                                DataModel<DModel>.Current.符合性检查时间 = "";
                                DataModel<DModel>.Current.符合性检查状态 = "0";
                                DataModel<DModel>.Current.符合性检查时间2 = "";
                                DataModel<DModel>.Current.符合性检查状态2 = "0";
                                DataModel<DModel>.Current.计算错误检查时间 = "";
                                DataModel<DModel>.Current.计算错误检查状态 = "0";
                                DataModel<DModel>.Current.计算错误检查时间2 = "";
                                DataModel<DModel>.Current.计算错误检查状态2 = "0";
                                DataModel<DModel>.Current.用户停止清单检查 = false;

                                // The refresh flag and the two GCache events come last, after all
                                // state has been reset.
                                DataModel<DModel>.Current.WriteValue("强制刷新清单页面", "是");
                                GCache.RaiseFileChanged();
                                GCache.RaiseBQFileChanged();
                            }
                        }
                    }
                });
            }

            // 显示工程量清单的数量
            // 有模板就显示工程量清单的树结构,无模板就显示“此项目没有设置工程量清单”
            DataModel<DModel>.Current.是否有工程量清单 = StructureModel<GModel>.Current.编制清单.Count > 0;
            // 10.0. 拆分【资格等报审查资料】多个文件
            {
                // Same two passes as in ImportToDB: technical-folder children get OutFile and tags
                // first, then the signature list is built.
                string curFolder = "";
                foreach (DocumentNode item in StructureModel<GModel>.Current.编制文件.ToArray())
                {
                    //判断节点是否为技术标的父节点
                    if (item.Tags.TagValue("类型") == "技术标文件" && item.HasChild) curFolder = item.Catalog;

                    //取得当前节点的父节点
                    DocumentNode dnParent = StructureModel<GModel>.Current.编制文件.FindParent(item);

                    if (!string.IsNullOrEmpty(curFolder) && dnParent != null && dnParent.Catalog == curFolder)
                    {
                        if (item.OutFile == null) item.OutFile = new G7Document() { DocumentID = item.CalcDocumentID(), IsNeedSignature = false, IsUnableSignature = DataModel<DModel>.Current.是否技术标暗标 };
                        if (item.Tags.Count <= 0) item.Tags = dnParent.Tags;
                    }
                }

                // 此表用来存储已创建的节点以便判断父目录是否已创建需要的签章信息节点
                ObservableCollection<SignatureNode> parents = new ObservableCollection<SignatureNode>();
                // 通过案例，文件标题是作为目录存储的垃圾数据，不能作为目录存储
                foreach (DocumentNode item in StructureModel<GModel>.Current.编制文件.ToArray())
                {
                    // Nodes without OutFile, including titles cleared for the listed regions, stay
                    // out of the signature list.
                    if (item.OutFile == null) continue;
                    if (item.Tags.TagValue("类型") == "技术标文件")
                    {
                        if (item.HasChild)
                        {
                            // 如果是技术标的目录
                            item.OutFile = null;
                            parents.Add(new SignatureNode() { Catalog = item.Catalog, Title = item.Title, OutFile = null });
                            continue;
                        }
                        else
                        {
                            // 如果是技术标的末级
                            item.OutFile.IsUnableSignature = DataModel<DModel>.Current.是否技术标暗标;
                            parents.Add(new SignatureNode() { Catalog = item.Catalog, Title = item.Title, OutFile = item.OutFile });
                            continue;
                        }
                    }
                    else
                    {
                        // 呈现父节点目录
                        var tags = StructureModel<GModel>.Current.编制文件.FindAllParents(item);
                        // 为当前项创建父级目录
                        foreach (var node in tags?.Where(p => parents.Find(p.Catalog) == null))
                        {
                            parents.Add(new SignatureNode() { Catalog = node.Catalog, Title = node.Title, });
                        }
                        parents.Add(new SignatureNode { Catalog = item.Catalog, Title = item.Title, OutFile = item.OutFile });
                    }
                }
                // Bill nodes are read from 编制清单 as rebuilt in the GApplication.Invoke call above.
                foreach (DocumentNode item in StructureModel<GModel>.Current.编制清单.ToArray())
                {
                    if (item.OutFile == null) continue;
                    // 呈现父节点目录
                    var tags = StructureModel<GModel>.Current.编制清单.FindAllParents(item);
                    // 为当前项创建父级目录
                    foreach (var node in tags?.Where(p => parents.Find(p.Catalog) == null))
                    {
                        parents.Add(new SignatureNode() { Catalog = node.Catalog, Title = node.Title, });
                    }
                    parents.Add(new SignatureNode() { Catalog = item.Catalog, Title = item.Title, OutFile = item.OutFile });
                }
                // 签章文件 is rebuilt from scratch on each update.
                GApplication.Invoke(() =>
                {
                    StructureModel<GModel>.Current.签章文件.Clear();
                    StructureModel<GModel>.Current.签章文件.AddRange(parents.SortByCatalog().MountChild());
                });
            }
        }

        /// <summary>
        /// Builds an 电子保函 node for direct children of parentcatalog. Siblings are those whose
        /// catalog starts with parentcatalog plus "." and whose count of '.' positions is one more
        /// than the parent's, and CalcContinueCatalog(true) on them yields the new catalog.
        /// </summary>
        private DocumentNode CreateFixedGuaranteeDocumentNodeAtLastChild(ObservableCollection<DocumentNode> list, string parentcatalog)
        {
            var item = new DocumentNode(
                    list.Where(p => p.Catalog.StartsWith($"{parentcatalog}.") && p.Catalog.IndexsOf('.').Count == parentcatalog.IndexsOf('.').Count + 1)
                    .CalcContinueCatalog(true), ComnBidderResource.电子保函);
            // The FileLx and DisplayType tags are set to the literal values shown.
            item.Tags.Add(new Tag("FileLx", "12"));
            item.Tags.Add(new Tag("DisplayType", "25"));
            // The PDF template is named by the document ID under 示范文本, must be imported, and
            // ZbTemplateMark holds MD5StringHash of the empty string.
            item.FileSegment = new PDF节点()
            {
                DocumentID = item.CalcDocumentID(),
                MustImport = true,
                Template = Path.Combine("示范文本", $"{item.CalcDocumentID()}.pdf"),
                ZbTemplateMark = SecurityHelper.MD5StringHash("")
            };
            // The node's OutFile does not require a signature.
            item.OutFile = new G7Document() { DocumentID = item.CalcDocumentID(), IsNeedSignature = false };

            return item;
        }
    }
}
