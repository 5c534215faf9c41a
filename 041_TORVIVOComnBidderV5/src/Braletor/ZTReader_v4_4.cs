/*
 * Reads a zipped tender package into the open project's DataModel and StructureModel. ImportToDB
 * builds a fresh project from the package. ImportAndUpdateDY re-reads a package for a project that
 * already exists, after checking that its 招标项目编号 matches. Both extract the zip under the solution
 * work directory, resolve the files named in structure.xml through CombineInUnZipDir, and let the
 * user pick one 标段信息 when there are several. They then fill project fields, the opening and
 * quotation rows, the document tree in 编制文件, the bill nodes in 编制清单 and the signature list in
 * 签章文件, with later steps reading values that earlier steps wrote.
 */
using TORVIVO.Framework;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.IO;
using System.Xml;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Security.Cryptography;
using TORVIVO.ComnBQItemToPDF;
using System.Data;
using DataModel = TORVIVO.Framework.DataModel<TORVIVO.ComnBidderV5.DModel>;
using StructureModel = TORVIVO.Framework.StructureModel<TORVIVO.ComnBidderV5.GModel>;

namespace TORVIVO.ComnBidderV5.Braletor
{
    /// <summary>
    /// The only state is UnZipZBFolder; each import sets it, and every path helper reads it through
    /// UnZipDir, so helpers resolve against whichever extraction was set last.
    /// </summary>
    public class ZTReader_v4_4 :IComnReader
    {
        /// <summary>
        /// Absolute extraction directory, recomputed on every read from the current solution's
        /// WorkDir and UnZipZBFolder, so it moves as soon as UnZipZBFolder is reassigned.
        /// </summary>
        public string UnZipDir
        {
            get { return System.IO.Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, UnZipZBFolder); }
        }
        /// <summary>
        /// Extraction folder relative to WorkDir, such as 招标书 plus a hash; 招标文件位置 and each 文件项.路径
        /// are stored in this relative form, joined with WorkDir only when a file is opened.
        /// </summary>
        public string UnZipZBFolder { get; private set; }

        /// <summary>
        /// Builds a new project from the package at zbfile; every validation failure throws before
        /// any DataModel field is written, although by then the extraction folder has already been
        /// deleted and refilled.
        /// </summary>
        public void ImportToDB(string zbfile)
        {
            // G7EnumDic.范本 has to be filled before ReadTemplateTree looks up HTML templates
            // further down.
            G7EnumDic.InitTemplates();//定义范本下不同文档存放的目录
            // The folder name hashes the path string of zbfile, not its bytes, so importing the
            // same path again reuses and first clears the same folder, while a copy of the package
            // at another path gets its own folder.
            UnZipZBFolder = System.IO.Path.Combine("招标书", MD5Helper.GetMD5FromString(zbfile));
            // Deleting first stops files from an earlier extraction of the same path from lying
            // next to the new ones.
            GFileHelper.DirectoryDelete(UnZipDir);
            ZipHelper.UnZipFile(zbfile, UnZipDir);

            //*******************************得到的是项目信息评标办法中的XmlDocument的值*********************************//
            var structure = System.IO.Path.Combine(UnZipDir, "structure.xml");
            // structure.xml and Project.xml must sit at the root of the extraction; the test on
            // the combined path only gates the existence check.
            if (string.IsNullOrEmpty(structure) || !File.Exists(structure))
                throw new G7Exception("文件不符合规范，缺少Structure.xml");
            var project = System.IO.Path.Combine(UnZipDir, "Project.xml");
            if (string.IsNullOrEmpty(project) || !File.Exists(project))
                throw new G7Exception("文件不符合规范，缺少Project.xml");

            // structure.xml lists the package's parts by 文件标识, and each path read from it is
            // confined to the extraction folder before use.
            XmlDocument ZBWJ = new XmlDocument();
            ZBWJ.Load(structure);
            // 文件标识 1 names the interface XML that supplies 项目信息 and every 标段信息 read below.
            string interfacePath = ZBWJ.ReadXPathNodeAttribute("文件组成/文件[@文件标识='1']", "文件路径", null).AsFilePath();
            if (String.IsNullOrEmpty(interfacePath)) throw new G7Exception("文件不符合规范，没有指定招投数据接口！");
            var interfaceFile = CombineInUnZipDir(interfacePath);
            if (!System.IO.File.Exists(interfaceFile)) throw new G7Exception("文件不符合规范，缺少招投数据接口文件！");
            //得到评标办法的地址路径，destPath为评标办法的路径
            string destPath = ZBWJ.ReadXPathNodeAttribute("文件组成/文件[@文件标识='3']", "文件路径", null).AsFilePath();
            if (String.IsNullOrEmpty(destPath)) throw new G7Exception("文件不符合规范，没有指定招投数据接口！");
            // The 文件标识 3 document is loaded into PBBF further down, so it must exist for the
            // import to continue.
            var destFile = CombineInUnZipDir(destPath);
            if (!System.IO.File.Exists(destFile)) throw new G7Exception("文件不符合规范，缺少招投数据接口文件！");
            //**********************************招标文件PDF***********************************************//
            string zbfilePath = ZBWJ.ReadXPathNodeAttribute("文件组成/文件[@文件标识='2']", "文件路径", null).AsFilePath();
            //若存在从“/”改成"\"
            zbfilePath = zbfilePath.Replace("/", "\\");
            // The 文件标识 2 document is the main tender file; its path, with forward slashes turned
            // into backslashes, becomes the 路径 of the first 文件项, so it has to exist in the
            // extraction.
            if (String.IsNullOrEmpty(zbfilePath)) throw new G7Exception("文件不符合规范，没有指定招标文件PDF！");
            if (!System.IO.File.Exists(CombineInUnZipDir(zbfilePath))) throw new G7Exception("文件不符合规范，缺少招标文件PDF！");
            //**********************************招标文件PDF***********************************************//
            

            //根据路径得到返回的XmlDocument
            XmlDocument project_Doc = new XmlDocument();
            // Project.xml supplies only 招标人, 招标代理 and 文件标识编码, read as element text; all other
            // values come from the interface XML.
            project_Doc.Load(project);
            //项目信息（项目 XML ）
            XmlDocument XMData = new XmlDocument();
            XMData.Load(interfaceFile);
            //评标办法
            XmlDocument PBBF = new XmlDocument();
            PBBF.Load(destFile);
            
            //得到Node节点
            XmlNode XMXX = XMData.SelectSingleNode("项目信息");
            // Defaults to the first 标段信息 at any depth under 项目信息, and that choice stands when the
            // package holds just one.
            XmlNode BDXX = XMData.SelectSingleNode("项目信息//标段信息");

            // With several 标段信息 the user must pick one: each is pushed into business.init.BiaoDuan
            // for the selectPackage.html page, and the dialog result decides whether the import
            // goes on.
            if (XMData.SelectNodes("项目信息//标段信息").Count > 1)
            {
                var business = TORVIVO.Framework.ServiceManager.g7JsAdapter.business as JsBusinessAdapter;
                //弹出标段窗口，包含全部标段的标段名称
                foreach (XmlNode item in XMData.SelectNodes("项目信息//标段信息"))
                {
                    // Items are appended to whatever BiaoDuan already holds; nothing here clears
                    // it first.
                    business.init.BiaoDuan.Add(new BiaoDuanItem
                    {
                        id = item.ReadNodeAttribute("标段统一交易标识码"),
                        code = item.ReadNodeAttribute("标段编号"),
                        name = item.ReadNodeAttribute("标段名称"),
                    });
                }
                // Cancelling the dialog aborts the import with an exception, before any DataModel
                // field is written.
                if (!GMessageHelper.ShowDialogWithBg(ServiceManager.CreateWindow(new WebBrowserDialogPageModel("business", LocalWeb.ResourcePath("Resource/selectPackage.html"), 800, 700, "请选择标段（包）创建文件：")))) { throw new Exception("新建失败，没有选择标段（包）！"); };
                // The chosen 标段 is looked up again by 标段编号 alone, so when two 标段信息 share a number
                // the first match is used.
                BDXX = XMData.SelectSingleNode(string.Format("项目信息//标段信息[@标段编号='{0}']", business.init.SelectedBiaoDuan.code));
            }
            // The whole package is kept inside the extraction folder as 招标文件 plus its original
            // extension, and 招标文件位置 records that copy relative to WorkDir.
            GFileHelper.FileCopy(zbfile, System.IO.Path.Combine(UnZipDir, "招标文件" + System.IO.Path.GetExtension(zbfile)));

            DataModel.Current.招标文件位置 = Path.Combine(UnZipZBFolder, "招标文件" + System.IO.Path.GetExtension(zbfile));
            // Local time with a T separator and no zone offset.
            DataModel.Current.创建时间 = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
            // A new GUID on every import, so importing the same package twice yields two different
            // 工程标识 values.
            DataModel.Current.工程标识 = Guid.NewGuid().ToString();
            DataModel.Current.招标加密公钥 = "";
            
            // These eight entries are appended without clearing first; ImportAndUpdateDY clears
            // the list and also adds 范本编号 and 评标办法编号.
            StructureModel.Current.招标信息.Add(new G8Item("项目编号"));
            StructureModel.Current.招标信息.Add(new G8Item("项目名称"));
            StructureModel.Current.招标信息.Add(new G8Item("标段编号"));
            StructureModel.Current.招标信息.Add(new G8Item("标段名称"));
            StructureModel.Current.招标信息.Add(new G8Item("招标人"));
            StructureModel.Current.招标信息.Add(new G8Item("招标代理"));
            StructureModel.Current.招标信息.Add(new G8Item("范本名称"));
            StructureModel.Current.招标信息.Add(new G8Item("评标办法名称"));
            #region 招标文件
            List<文件项> zbfiles = new List<文件项>();
            // Milliseconds since the Unix epoch in UTC, e.g. 1.5 seconds after the epoch gives
            // "1500"; it and Group_GUID are shared by every 文件项 created in this import.
            string Order_TimeStamp = Convert.ToInt64((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalMilliseconds).ToString();
            string Group_GUID = GuidHelper.GetGuidN();
            // The main tender file is always the first entry of 招标文件集, typed 招标正文, with a path
            // relative to WorkDir through UnZipZBFolder.
            文件项 zbfileItem = new 文件项
            {
                标题 = "招标文件",
                路径 = System.IO.Path.Combine(UnZipZBFolder , zbfilePath),
                类型 = EFileSort.招标正文,
                Order_TimeStamp = Order_TimeStamp,
                Group_GUID = Group_GUID,
                一级菜单标题 = "招标文件",
            };
            zbfiles.Add(zbfileItem);
            // 清单类型 3: every listed bill file is recorded as 清单附件, with no version check and no
            // configuration copying.
            if(BDXX.ReadNodeAttribute("清单类型")=="3")
            {
                if (BDXX.SelectNodes("招标清单文件/清单文件信息列表") != null)
                {
                    foreach (XmlNode item in BDXX.SelectNodes("招标清单文件/清单文件信息列表"))
                    {
                        zbfileItem = new 文件项
                        {
                            标题 = item.ReadNodeAttribute("文件名称"),
                            路径 = System.IO.Path.Combine(UnZipZBFolder,item.ReadNodeAttribute("文件路径").Replace("/","\\")),
                            类型 = EFileSort.清单附件,
                            Order_TimeStamp = Order_TimeStamp,
                            Group_GUID = Group_GUID,
                            一级菜单标题="招标文件",
                        };
                        zbfiles.Add(zbfileItem);
                    }
                }
            }
            // 清单类型 2: each listed file is typed by 文件类型, 1 giving 清单正文 and 2 清单附件; any other value
            // keeps the 清单附件 set in the initializer.
            if (BDXX.ReadNodeAttribute("清单类型") == "2")
            {
                foreach (XmlNode item in BDXX.SelectNodes("招标清单文件/清单文件信息列表"))
                {
                    zbfileItem = new 文件项
                    {
                        标题 = item.ReadNodeAttribute("文件名称"),
                        路径 = System.IO.Path.Combine(UnZipZBFolder , item.ReadNodeAttribute("文件路径").Replace("/","\\")),
                        类型 = EFileSort.清单附件,
                        Order_TimeStamp = Order_TimeStamp,
                        Group_GUID = Group_GUID,
                        一级菜单标题="招标文件",
                    };
                    if (item.ReadNodeAttribute("文件类型") == "1") zbfileItem.类型 = EFileSort.清单正文;
                    if (item.ReadNodeAttribute("文件类型") == "2") zbfileItem.类型 = EFileSort.清单附件;
                    zbfiles.Add(zbfileItem);
                    //根据招标清单的标准版本号确定投标清单的扩展名和配置文件
                    if (zbfileItem.类型 == EFileSort.清单附件)
                    {
                        // The attachment is resolved through CombineInUnZipDir and parsed as XML,
                        // so a 清单附件 that is not well-formed XML with a 建设项目 root stops the import.
                        string qdfilepath = CombineInUnZipDir(item.ReadNodeAttribute("文件路径").Replace("/", "\\"));
                        XmlDocument qdDoc = new XmlDocument();
                        qdDoc.Load(qdfilepath);
                        XmlNode jsxmNode = qdDoc.SelectSingleNode("建设项目");
                        string 标准版本号 = jsxmNode.ReadNodeAttribute("标准版本号");
                        string 版本目录 = "3.0版本";
                        // Only standard versions 3.1 and 4.0 are accepted: 3.1 maps to the 3.0版本
                        // folder and .SXTB, 4.0 to the 4.0版本 folder and .SXTB4; any other value, a
                        // missing attribute included, throws.
                        if (标准版本号 == "3.1")
                        {
                            版本目录 = "3.0版本";
                            // The extension lives in shared region state, and the 清单节点 built
                            // further down takes it as Extensions, so this step has to run before
                            // the bill nodes are created.
                            ServiceManager.Region.扩展名.投标清单文件 = ".SXTB";
                        }
                        else if (标准版本号 == "4.0")
                        {
                            版本目录 = "4.0版本";
                            ServiceManager.Region.扩展名.投标清单文件 = ".SXTB4";
                        }
                        else
                        {
                            throw new Exception("当前清单标准版本号不支持");
                        }
                        // Copies the version's bid-bill configuration from 投标清单 plus the version
                        // folder up into 投标清单, replacing same-named files; with several
                        // attachments the last one processed decides which version's files remain.
                        MoveFilesFromSubdirToParent(Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "投标清单", 版本目录));
                    }
                }
            }
            // The set is replaced rather than merged, so entries from a previous import disappear.
            DataModel.Current.招标文件集.Clear();
            DataModel.Current.招标文件集.AddRange(zbfiles);

            //保存招标清单文件的MD5码
            foreach (var item in zbfiles)
            {
                // Each 清单附件 writes the same 招标清单MD5码 key in turn, so with several attachments the
                // last one's hash is what stays; ImportAndUpdateDY compares against the last 清单附件
                // in the same way.
                if (item.类型 == EFileSort.清单附件)
                {
                    // 路径 is relative to WorkDir, so it is joined with WorkDir here to reach the
                    // extracted file.
                    string biaowenfilepath = Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, item.路径);
                    DataModel.Current.WriteValue("招标清单MD5码", SecurityHelper.MD5FileHash(biaowenfilepath));
                }
            }
            #endregion
            #region 项目信息
            // Project-level values come from the root 项目信息 attributes and 标段-level values from the
            // chosen BDXX.
            DataModel.Current.WriteValue("项目统一交易标识码",XMXX.ReadNodeAttribute("项目统一交易标识码"));
            DataModel.Current.地区 = XMXX.ReadNodeAttribute("项目所属区域");
            DataModel.Current.招标文件标识 = XMXX.ReadNodeAttribute("招标文件标识");
            DataModel.Current.项目编号 = XMXX.ReadNodeAttribute("招标项目编号");
            DataModel.Current.项目名称 = XMXX.ReadNodeAttribute("招标项目名称");
            DataModel.Current.WriteValue("标段统一交易标识码", BDXX.ReadNodeAttribute("标段统一交易标识码"));
            DataModel.Current.标段编号 = BDXX.ReadNodeAttribute("标段编号");
            DataModel.Current.标段名称 = BDXX.ReadNodeAttribute("标段名称");
            
            //注意，项目信息和评标办法是调用的不同的XML文件！
            DataModel.Current.招标人 = project_Doc.SelectSingleNode("项目信息/招标人")?.InnerText;
            // Both 招标人 and 招标代理 use the null-conditional read, so a missing element stores null
            // instead of throwing.
            DataModel.Current.招标代理 = project_Doc.SelectSingleNode("项目信息/招标代理")?.InnerText;
            DataModel.Current.范本编号 = XMXX.ReadNodeAttribute("范本模板编号");
            // 范本名称 and 范本版本号 must be set before ReadTemplateTree runs, because its template lookup
            // keys are built from them.
            DataModel.Current.范本名称 = XMXX.ReadNodeAttribute("范本模板名称");
            DataModel.Current.范本版本号 = XMXX.ReadNodeAttribute("范本模板版本号");
            DataModel.Current.评标办法编号 = BDXX.ReadNodeAttribute("评标办法模板编号");
            DataModel.Current.评标办法名称 = BDXX.ReadNodeAttribute("评标办法模板名称");
            DataModel.Current.WriteValue("文件标识编码", project_Doc.SelectSingleNode("项目信息/文件标识编码")?.InnerText);
            DataModel.Current.是否接受联合体投标 = BDXX.ReadNodeAttribute("是否接受联合体").ToSafeBoolean();
            // The limit is read from the 报价明细列表 matched under 报价明细, defaulting to an empty string
            // when the attribute is absent.
            DataModel.Current.WriteValue("最高投标限价", BDXX.ReadXPathAttribute("报价明细/报价明细列表", "最高投标限价", ""));
            // A non-empty limit adds a 最高投标限价 row to 招标信息 and gets its unit appended, e.g. limit
            // "500" with unit "万元" becomes "500万元"; an empty limit adds no row.
            if (!string.IsNullOrEmpty(DataModel.Current.ReadValue("最高投标限价"))) { 
                StructureModel.Current.招标信息.Add(new G8Item("最高投标限价"));
                DataModel.Current.WriteValue("最高投标限价", DataModel.Current.ReadValue("最高投标限价") + BDXX.ReadXPathAttribute("报价明细/报价明细列表", "最高限价单位", ""));
            }
            //获得所有是否暗标文件判断
            DataModel.Current.是否技术标暗标 = false;
            // Any 投标文件格式 in either envelope whose 是否暗标文件 is exactly "true" sets the flag; the
            // comparison is case-sensitive and the loop stops at the first hit.
            foreach (XmlNode ff in BDXX.SelectNodes("投标文件信息/投标文件格式"))
            {
                if (ff.ReadNodeAttribute("是否暗标文件") == "true")
                {
                    DataModel.Current.是否技术标暗标 = true;
                    break;
                }
            }

            // Two-envelope opening is assumed as soon as either a second-envelope 投标文件信息 or a
            // second-envelope 开标一览表 exists.
            DataModel.Current.是否双信封开标 = (BDXX.SelectNodes("投标文件信息[@信封='2']").Count > 0 || BDXX.SelectNodes("开标一览表组成/开标一览表[@信封='2']").Count > 0);

            #region 开标一览表

            {
                List<G8Item> 开标信息 = new List<G8Item>();

                // 开标信息来源 is a comma list tried in order, and the first source that yields at least
                // one row ends the search; names must match exactly, so a space around a comma
                // makes that source unrecognised.
                foreach (var source in StructureModel.Current.开标信息来源.Split(','))
                {
                    if (source == "本地配置")
                    {
                        // The rows already held in StructureModel are copied into the local list
                        // before that collection is cleared below, so they survive the Clear.
                        foreach (var item in StructureModel.Current.开标信息)
                        {
                            开标信息.Add(item);
                        }
                        if (开标信息.Count > 0)
                        {
                            break;
                        }
                    }

                    if (source == "招标文件")
                    {
                        // Every child of each 开标一览表 becomes one row, and each child node is cast
                        // to XmlElement, so the table is expected to hold only elements.
                        foreach (XmlElement Elm in BDXX.SelectNodes("开标一览表组成/开标一览表"))
                        {
                            foreach (XmlElement aaa in Elm)
                            {                            
                                G8Item temp = new G8Item();
                                temp.Code = aaa.ReadAttribute("明细序号");
                                // Stage and the 评审阶段 tag come from the parent table's 信封, e.g. a
                                // child of a table with 信封 "2" gets Stage 2.
                                temp.Stage = Elm.ReadAttribute("信封").ToSafeInt();
                                temp.Name = aaa.ReadAttribute("明细名称");
                                temp.Text = aaa.ReadAttribute("明细名称");
                                temp.From = "BidOpening";
                                temp.Type = "1";
                                // A missing 明细单位 becomes an empty Unit, while the 明细单位 tag below
                                // still receives the raw value.
                                temp.Unit = aaa.ReadAttribute("明细单位") == null ? "" : aaa.ReadAttribute("明细单位");
                                temp.Tags.Add(new Tag("Type", "1"));
                                temp.Tags.Add(new Tag("明细序号", aaa.ReadAttribute("明细序号")));
                                temp.Tags.Add(new Tag("明细名称", aaa.ReadAttribute("明细名称")));
                                string 明细类型 = aaa.ReadAttribute("明细类型");
                                temp.Tags.Add(new Tag("明细类型", 明细类型));
                                temp.Tags.Add(new Tag("明细单位", aaa.ReadAttribute("明细单位")));
                                temp.Tags.Add(new Tag("评审阶段", Elm.ReadAttribute("信封")));
                                开标信息.Add(temp);
                            }
                        }
                        if (开标信息.Count > 0)
                        {
                            break;
                        }
                    }
                }
                // This replacement, like the later 签章文件 update, goes through GApplication.Invoke;
                // the other StructureModel lists in this method are changed directly.
                GApplication.Invoke(() =>
                {
                    StructureModel.Current.开标信息.Clear();
                    StructureModel.Current.开标信息.AddRange(开标信息);
                });
            }

            #endregion

            List<G8Item> 报价信息 = new List<G8Item>();
            // ReadBaoJiaList also writes 报价类型 as a side effect; that method's comments trace which
            // row decides it.
            报价信息 = ReadBaoJiaList("", BDXX.SelectNodes("报价明细/报价明细列表"));
            StructureModel.Current.报价信息.Clear();
            StructureModel.Current.报价信息.AddRange(报价信息);

            List<G8Item> 其他费用 = new List<G8Item>();
            // Selects 费用明细 at any depth under 其他费用, whereas ImportAndUpdateDY takes only direct
            // children; ReadQTFYList also resets 暂估价 and sets 暂列金额系数.
            其他费用 = ReadQTFYList("", BDXX.SelectNodes("其他费用//费用明细"));
            StructureModel.Current.其他费用.Clear();
            StructureModel.Current.其他费用.AddRange(其他费用);

            //现建立项目信息树
            ObservableCollection<DocumentNode> projectInfoTrees = new ObservableCollection<DocumentNode>();

            // Catalog "1" is the first-envelope root; each first-envelope 投标文件格式 becomes 1.1, 1.2
            // and so on, with its subtree numbered beneath it by ReadTemplateTree.
            projectInfoTrees.Add(new DocumentNode("1", "投标文件格式"));
            int ii = 1;
            foreach (XmlNode fff in BDXX.SelectNodes("投标文件信息[@信封='1']/投标文件格式"))
            {

                projectInfoTrees.AddRange(ReadTemplateTree(string.Format("1.{0}", ii++), fff, true));
            }
            // With a second envelope the single root is swapped for stage roots 1 and 2; the
            // first-envelope subtrees keep their 1.n numbers under 第一阶段, and second-envelope
            // formats are numbered 2.1, 2.2 and so on.
            if (BDXX.SelectNodes("投标文件信息[@信封='2']").Count > 0)
            {
                //如果存在双信封技术
                projectInfoTrees.Remove(p => p.Catalog == "1");
                projectInfoTrees.Add(new DocumentNode("1", "第一阶段"));
                projectInfoTrees.Add(new DocumentNode("2", "第二阶段"));
                ii = 1;

                foreach (XmlNode fff in BDXX.SelectNodes("投标文件信息[@信封='2']/投标文件格式"))
                {

                    projectInfoTrees.AddRange(ReadTemplateTree(string.Format("2.{0}", ii++), fff, true));
                }
            }

            // 是否智能评标 is reset to false on every import and set to true only when either rule
            // container exists.
            DataModel.Current.WriteValue("是否智能评标", "false");
            //添加智能评标数据文件
            if (BDXX.SelectSingleNode("智能评审规则组") != null || BDXX.SelectSingleNode("智能评审规则参数列表组") != null)
            {
                DataModel.Current.WriteValue("是否智能评标", "true");
                ReadEvalListToDModel(BDXX);
                // An envelope gets an 智能评审数据 document only if it has a rule or a parameter marked
                // with 所属系统 BID.
                if (BDXX.SelectNodes("智能评审规则组/智能评审规则[@信封='1']/规则信息/智能评审规则参数信息[@所属系统='BID']").Count > 0 ||
                    BDXX.SelectNodes("智能评审规则参数列表组/智能评审规则参数列表[@信封='1']/智能评审规则参数信息[@所属系统='BID']").Count > 0)
                {
                    // The catalog is the envelope's format count plus two, leaving count plus one
                    // for the bill node; e.g. with three formats, all in envelope 1 and no second
                    // envelope, the bill takes 1.4 and this node 1.5.
                    var node1 = new DocumentNode($"1.{BDXX.SelectNodes("投标文件信息[@信封='1']/投标文件格式").Count + 2}", "智能评审数据");
                    node1.OutFile = new G7Document
                    {
                        DocumentID = node1.CalcDocumentID(),
                        IsNeedSignature = true
                    };
                    node1.FileSegment = new HTML节点
                    {
                        DocumentID = node1.CalcDocumentID(),
                        Template = Path.Combine("示范文本", $"信封1_智能评审数据.html"),
                        ZbTemplateMark = ""
                    };
                    node1.Tags.Add(new Tag("文件节点名称", "智能评审数据"));
                    node1.Tags.Add(new Tag("是否暗标", "false"));
                    node1.Tags.Add(new Tag("类型", "其他文件"));
                    projectInfoTrees.Add(node1);
                }
                if (BDXX.SelectNodes("智能评审规则组/智能评审规则[@信封='2']/规则信息/智能评审规则参数信息[@所属系统='BID']").Count > 0 ||
                    BDXX.SelectNodes("智能评审规则参数列表组/智能评审规则参数列表[@信封='2']/智能评审规则参数信息[@所属系统='BID']").Count > 0)
                {
                    // Same layout for the second envelope with the 信封2 template: with two
                    // second-envelope formats the bill node takes 2.3 and this node 2.4.
                    var node2 = new DocumentNode($"2.{BDXX.SelectNodes("投标文件信息[@信封='2']/投标文件格式").Count + 2}", "智能评审数据");
                    node2.OutFile = new G7Document
                    {
                        DocumentID = node2.CalcDocumentID(),
                        IsNeedSignature = true
                    };
                    node2.FileSegment = new HTML节点
                    {
                        DocumentID = node2.CalcDocumentID(),
                        Template = Path.Combine("示范文本", $"信封2_智能评审数据.html"),
                        ZbTemplateMark = ""
                    };
                    node2.Tags.Add(new Tag("文件节点名称", "智能评审数据"));
                    node2.Tags.Add(new Tag("是否暗标", "false"));
                    node2.Tags.Add(new Tag("类型", "其他文件"));
                    projectInfoTrees.Add(node2);
                }
            }
            StructureModel.Current.编制文件.Clear();
            // The flat list is ordered by catalog and passed through MountChild before it replaces
            // 编制文件.
            StructureModel.Current.编制文件.AddRange(projectInfoTrees.SortByCatalog().MountChild());

            // Cleared before either branch runs, so a 清单类型 other than 2 or 3 leaves 编制清单 empty and
            // 是否有工程量清单 false.
            StructureModel.Current.编制清单.Clear();
            //清单方式导入
            if (BDXX.ReadNodeAttribute("清单类型") == "2")
            {
                ObservableCollection<DocumentNode> projectLists = new ObservableCollection<DocumentNode>();
                // Without a second envelope the bill node follows all formats, e.g. four formats
                // give 1.5; with one it follows the second-envelope formats, e.g. two give 2.3.
                string qdCatalog = BDXX.SelectNodes("投标文件信息[@信封='2']").Count <= 0
                    ? $"1.{BDXX.SelectNodes("投标文件信息/投标文件格式").Count + 1}"
                    : $"2.{BDXX.SelectNodes("投标文件信息[@信封='2']/投标文件格式").Count + 1}";
                // The parent node carries the signed output document and a 类型 tag of 2, while its
                // three children carry the cover, notes and bill segments.
                var s = new DocumentNode(qdCatalog, "已标价工程量清单");
                s.OutFile = new G7Document
                {
                    DocumentID = s.CalcDocumentID(),
                    IsNeedSignature = true
                };
                s.Tags.Add(new Tag("类型", "2"));

                projectLists.Add(s);

                #region  封面 清单
                //如果清单封面没有做，则直接导入PDF，如果导入了招标清单，就要replace之
                projectLists.Add(new DocumentNode($"{s.Catalog}.1", "封面") { Tags = s.Tags});
                // A generated 封面.html under WorkDir's 投标清单 folder makes the cover an HTML-based
                // segment; without it the cover is a PDF that must be imported and cannot be
                // edited.
                if (File.Exists(Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "投标清单", "封面.html")))
                {
                    projectLists.Last().FileSegment = new 清单封面节点
                    {
                        DocumentID = projectLists.Last().CalcDocumentID(),
                        Template = Path.Combine("投标清单", "封面.html"),
                        ZbTemplateMark = ""
                    };
                }
                else
                {
                    projectLists.Last().FileSegment = new PDF节点
                    {
                        DocumentID = projectLists.Last().CalcDocumentID(),
                        MustImport = true,
                        Edit = false,
                        ZbTemplateMark = ""
                    };
                }


                // The general notes are an optional PDF that cannot be edited.
                projectLists.Add(new DocumentNode($"{s.Catalog}.2", "总说明") { Tags = s.Tags });
                projectLists.Last().FileSegment = new PDF节点
                {
                    DocumentID = projectLists.Last().CalcDocumentID(),
                    MustImport = false,
                    Edit = false,
                    ZbTemplateMark = ""
                };
                
                // The bill itself must be imported and accepts the extension chosen from the
                // standard version earlier in this method.
                projectLists.Add(new DocumentNode($"{s.Catalog}.3", "投标清单") { Tags = s.Tags });
                projectLists.Last().FileSegment = new 清单节点
                {
                    DocumentID = projectLists.Last().CalcDocumentID(),
                    MustImport = true,
                    Extensions = ServiceManager.Region.扩展名.投标清单文件,
                    ZbTemplateMark = ""
                };
                #endregion

                StructureModel.Current.编制清单.AddRange(projectLists.SortByCatalog().MountChild());


            }
            //清单自动生成
            if (BDXX.ReadNodeAttribute("清单类型") == "3")
            {
                ObservableCollection<DocumentNode> projectLists = new ObservableCollection<DocumentNode>();
                string qdCatalog = BDXX.SelectNodes("投标文件信息[@信封='2']").Count <= 0
                    ? $"1.{BDXX.SelectNodes("投标文件信息/投标文件格式").Count + 1}"
                    : $"2.{BDXX.SelectNodes("投标文件信息[@信封='2']/投标文件格式").Count + 1}";
                
                // 清单类型 3 uses one node that is both the signed output and the bill segment, bound
                // to the PM_章节文件_清单_EXCEL form.
                var s = new DocumentNode(qdCatalog, "已标价工程量清单");
                s.OutFile = new G7Document
                {
                    DocumentID = s.CalcDocumentID(),
                    IsNeedSignature = true
                };
                s.Tags.Add(new Tag("类型", "3"));
                projectLists.Add(s);

                projectLists.Last().FileSegment = new 清单节点
                {
                    DocumentID = projectLists.Last().CalcDocumentID(),
                    MustImport = true,
                    BindForm = "PM_章节文件_清单_EXCEL",
                    Extensions = ServiceManager.Region.扩展名.投标清单文件,
                    ZbTemplateMark = ""
                };

                StructureModel.Current.编制清单.AddRange(projectLists.SortByCatalog().MountChild());
            }

            // True only when one of the two bill branches above added nodes.
            DataModel.Current.是否有工程量清单 = StructureModel.Current.编制清单.Count > 0;
            #endregion
            #region 文档设置
            {
                // 签章文件 is rebuilt from both trees: for every node with an OutFile, its ancestors
                // not yet listed are added first without an OutFile, then the node itself with its
                // OutFile, so a shared heading appears once.
                ObservableCollection<SignatureNode> editableList = new ObservableCollection<SignatureNode>();
                foreach (var f in StructureModel.Current.编制文件.ToArray())
                {
                    if (f.OutFile == null) continue;
                    // Ancestors already in editableList, matched by Catalog, are skipped.
                    var ps = StructureModel.Current.编制文件.FindAllParents(f)?.Where(p => editableList.Find(p.Catalog) == null);
                    foreach (var p in ps)
                    {
                        editableList.Add(new SignatureNode
                        {
                            Catalog = p.Catalog,
                            Title = p.Title
                        });
                    }

                    editableList.Add(new SignatureNode
                    {
                        Catalog = f.Catalog,
                        Title = f.Title,
                        OutFile = f.OutFile
                    });
                }
                // Bill nodes are processed after the document tree, and the combined list is
                // sorted by catalog before it replaces 签章文件.
                foreach (var f in StructureModel.Current.编制清单.ToArray())
                {
                    if (f.OutFile == null) continue;
                    var ps = StructureModel.Current.编制清单.FindAllParents(f)?.Where(p => editableList.Find(p.Catalog) == null);
                    foreach (var p in ps)
                    {
                        editableList.Add(new SignatureNode
                        {
                            Catalog = p.Catalog,
                            Title = p.Title
                        });
                    }

                    editableList.Add(new SignatureNode
                    {
                        Catalog = f.Catalog,
                        Title = f.Title,
                        OutFile = f.OutFile
                    });
                }
                GApplication.Invoke(() =>
                {
                    StructureModel.Current.签章文件.Clear();
                    StructureModel.Current.签章文件.AddRange(editableList.SortByCatalog().MountChild());
                });
            }

            #endregion

            // 企业资质专业分工 is cleared on every new import.
            DataModel.Current.WriteValue("企业资质专业分工", "");

            // Each 扩展参数信息 is written straight into DataModel under its own 参数名称, so a parameter
            // whose name matches a key set earlier in this method replaces that value.
            if (BDXX.SelectSingleNode("扩展参数列表") != null || BDXX.SelectSingleNode("扩展参数列表") != null)
            {
                var node = BDXX.SelectSingleNode("扩展参数列表");
                foreach (XmlNode item in node.SelectNodes("扩展参数信息"))
                {
                    var key = item.ReadAttribute("参数名称", string.Empty);
                    var value = item.ReadAttribute("参数值", string.Empty);
                    DataModel.Current.WriteValue(key, value);
                }
            }

        }

        /// <summary>
        /// Resolves a path from the package against the extraction folder and throws for anything
        /// that normalises outside it. The base gets exactly one trailing separator, so a sibling
        /// such as C:\w\abc2 fails the prefix check for C:\w\abc. E.g. with base C:\w\abc,
        /// "..\x.xml" becomes C:\w\x.xml and throws, while "sub\x.xml" returns C:\w\abc\sub\x.xml.
        /// </summary>
        private string CombineInUnZipDir(string relativePath)
        {
            string baseDir = Path.GetFullPath(UnZipDir).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(Path.Combine(baseDir, relativePath));
            // An absolute relativePath makes Path.Combine drop the base, so it passes only if it
            // already lies inside the folder; the prefix comparison ignores case.
            if (!fullPath.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase))
                throw new G7Exception("文件不符合规范，文件路径超出招标文件目录！");
            return fullPath;
        }

        /// <summary>
        /// Node names that give PageModelType 0 in ReadTemplateTree, FirmArrStr giving 1 and
        /// PersonnelArrStr 2; matching is exact against the untrimmed 文件节点名称.
        /// </summary>
        private string[] AllArrStr = new string[] { "智能评审数据" };
        private string[] FirmArrStr = new string[] { "（1）企业证照和企业资质" };
        private string[] PersonnelArrStr = new string[] { "（2）拟派总监理工程师注册证书", "（2）项目经理资质资料" };
        /// <summary>
        /// Copies every file directly inside subDirectoryPath into its parent folder, replacing
        /// same-named files; the source files stay and subfolders are not copied. Any exception,
        /// the two missing-directory checks included, is caught and rethrown as the single
        /// 投标清单配置文件移动失败 G7Exception.
        /// </summary>
        public void MoveFilesFromSubdirToParent(string subDirectoryPath)
        {
            try
            {
                DirectoryInfo subDir = new DirectoryInfo(subDirectoryPath);
                if (!subDir.Exists)
                {
                    throw new G7Exception("投标清单配置文件丢失！");
                }

                DirectoryInfo parentDir = subDir.Parent;
                if (parentDir == null)
                {
                    throw new G7Exception("投标清单配置文件丢失！");
                }

                FileInfo[] files = subDir.GetFiles();
                foreach (FileInfo file in files)
                {
                    string destFileName = System.IO.Path.Combine(parentDir.FullName, file.Name);
                    // An existing target is deleted first because FileInfo.CopyTo without the
                    // overwrite flag throws when the destination exists.
                    if (File.Exists(destFileName))
                    {
                        File.Delete(destFileName); // Delete existing file in parent directory
                    }

                    file.CopyTo(destFileName);
                }
            }
            catch (Exception)
            {
                throw new G7Exception("投标清单配置文件移动失败！");
            }
        }

        private ObservableCollection<DocumentNode> ReadTemplateTree(string catalog, XmlNode node, bool isRoot)
        {
            var result = new ObservableCollection<DocumentNode>();
            // The title is trimmed, while the template keys and name lists below use the untrimmed
            // 文件节点名称.
            var tree = new DocumentNode(catalog, node.ReadAttribute("文件节点名称")?.Trim());
            // The keys read 范本名称 and 范本版本号 from DataModel, so the caller must set both before
            // building the tree.
            var pre1 = DataModel.Current.范本名称;
            var pre2 = $"{pre1}_{node.ReadNodeAttribute("文件节点名称")}";
            var pre3 = $"{pre1}_{DataModel.Current.范本版本号}_{node.ReadNodeAttribute("文件节点名称")}";
            // 文件节点类型 0 and 3 leave FileSegment unset, as does type 2 when neither key is found in
            // G7EnumDic.范本.
            if (node.ReadNodeAttribute("文件节点类型") == "0")
            {
            }
            else if (node.ReadNodeAttribute("文件节点类型") == "1")
            {
                // 投标人是否必须导入 defaults to true when the attribute is absent.
                var mustImport = node.ReadAttribute("投标人是否必须导入", "true").ToSafeBoolean();
                if (!string.IsNullOrEmpty(node.ReadNodeAttribute("文件路径")))
                {
                    // A supplied sample file is confined to the extraction folder, named in the
                    // project as 示范文本 plus DocumentID and its extension, and its MD5 is stored in
                    // ZbTemplateMark.
                    var path = CombineInUnZipDir(node.ReadNodeAttribute("文件路径"));
                    tree.FileSegment = new PDF节点
                    {
                        DocumentID = tree.CalcDocumentID(),
                        MustImport = mustImport,
                        Template = Path.Combine("示范文本", $"{tree.CalcDocumentID()}{System.IO.Path.GetExtension(path)}"),
                        ZbTemplateMark = SecurityHelper.MD5FileHash(path)
                    };
                    // The copy target comes from the segment's own TemplateFilePath, so the
                    // segment has to be assigned before copying.
                    GFileHelper.FileCopy(path, tree.FileSegment.TemplateFilePath());
                }
                else
                {
                    tree.FileSegment = new PDF节点
                    {
                        DocumentID = tree.CalcDocumentID(),
                        MustImport = mustImport,
                        Template = null, //时间有限，免得这边的处理也太复杂； 这里规定文件路径为空时，说明给PDF文件
                        ZbTemplateMark = ""
                    };
                }
            }
            else if (node.ReadNodeAttribute("文件节点类型") == "2")
            {
                // The versioned key is tried before the plain one, e.g. 范本名称 A, version 2 and node
                // B look up A_2_B and then A_B.
                if (G7EnumDic.范本.ContainsKey(pre3))
                {
                    // PageModelType stays -1 unless the name is found in AllArrStr, FirmArrStr or
                    // PersonnelArrStr, checked in that order.
                    string PageModelType = "-1";
                    if (AllArrStr.Contains(node.ReadNodeAttribute("文件节点名称")))
                    {
                        PageModelType = "0";
                    }
                    else if (FirmArrStr.Contains(node.ReadNodeAttribute("文件节点名称")))
                    { 
                        PageModelType = "1"; 
                    }
                    else if (PersonnelArrStr.Contains(node.ReadNodeAttribute("文件节点名称")))
                    {
                        PageModelType = "2";
                    }

                    tree.FileSegment = new HTML节点
                    {
                        DocumentID = tree.CalcDocumentID(),
                        Template = Path.Combine("示范文本", G7EnumDic.范本[pre3]),
                        ZbTemplateMark = "",
                        PageModelType=PageModelType
                    };
                }
                else if (G7EnumDic.范本.ContainsKey(pre2))
                {
                    string PageModelType = "-1";
                    if (AllArrStr.Contains(node.ReadNodeAttribute("文件节点名称")))
                    {
                        PageModelType = "0";
                    }
                    else if (FirmArrStr.Contains(node.ReadNodeAttribute("文件节点名称")))
                    {
                        PageModelType = "1";
                    }
                    else if (PersonnelArrStr.Contains(node.ReadNodeAttribute("文件节点名称")))
                    {
                        PageModelType = "2";
                    }

                    tree.FileSegment = new HTML节点
                    {
                        DocumentID = tree.CalcDocumentID(),
                        Template = Path.Combine("示范文本", G7EnumDic.范本[pre2]),
                        ZbTemplateMark = "",
                        PageModelType = PageModelType
                    };
                }
            }
            else if (node.ReadNodeAttribute("文件节点类型") == "3")
            {
            }
            if (isRoot)
            {
                // Both flags default to false; when both are true the user is warned, and the
                // OutFile is still created with both values set.
                bool 投标人是否必须签章 = node.ReadAttribute("投标人是否必须签章", "false").ToSafeBoolean();
                bool 是否暗标文件 = node.ReadAttribute("是否暗标文件", "false").ToSafeBoolean();
                if (投标人是否必须签章 && 是否暗标文件) GMessageHelper.ShowWarningInfo("招标文件设置了技术标暗标需要签章，会导致工具无法签章，请联系招标代理。");

                tree.OutFile = new G7Document
                {
                    DocumentID = tree.CalcDocumentID(),
                    IsNeedSignature = 投标人是否必须签章,
                    IsUnableSignature = 是否暗标文件
                };
                
                {
                    string fileType = "";
                    // 文件类型 codes 1 to 7 map to the category stored in the 类型 tag, and any other
                    // value leaves that tag empty.
                    switch (node.ReadNodeAttribute("文件类型"))
                    {
                        case "1":
                            fileType = "资格标文件";
                            break;
                        case "2":
                            fileType = "技术标文件";
                            break;
                        case "3":
                            fileType = "经济标文件";
                            break;
                        case "4":
                            fileType = "商务标文件";
                            break;
                        case "5":
                            fileType = "其他文件";
                            break;
                        case "6":
                            fileType = "报价文件";
                            break;
                        case "7":
                            fileType = "商务及技术文件";
                            break;
                    }
                    tree.Tags.Add(new Tag("文件节点名称", node.ReadNodeAttribute("文件节点名称")));
                    // 是否暗标 is stored as the lowercase text of the flag.
                    tree.Tags.Add(new Tag("是否暗标", 是否暗标文件.ToSafeString("").ToLower()));
                    tree.Tags.Add(new Tag("类型", fileType));
                }
            }
            result.Add(tree);

            // Child numbering starts at 1 for each parent and follows document order.
            int i = 1;
            foreach (XmlNode subNode in node.ChildNodes)
                result.AddRange(ReadTemplateTree(string.Format("{0}.{1}", catalog, i++), subNode, false));

            return result;
        }
        /// <summary>
        /// Flattens a nested quote list into preorder rows whose catalog tags are numbered from
        /// mainIdx, e.g. with an empty mainIdx the top rows get 1 and 2 and the children of row 2
        /// get 2.1 and 2.2.
        /// </summary>
        private List<G8Item> ReadBaoJiaList(string mainIdx, XmlNodeList list)
        {
            var Orders = new List<G8Item>();
            int inum = 0;
            foreach (XmlNode item in list)
            {

                var row = new G8Item();
                inum++;
                row.Code = item.ReadAttribute("报价序号");
                row.Name = item.ReadAttribute("报价名称");
                row.Text = item.ReadAttribute("报价名称");
                row.From = "报价明细";
                row.Unit = item.ReadAttribute("报价单位");
                row.Tags.Add(new Tag("catalog", mainIdx + inum.ToString()));
                row.Tags.Add(new Tag("报价ID", item.ReadAttribute("报价ID")));
                row.Tags.Add(new Tag("报价序号", item.ReadAttribute("报价序号")));
                row.Tags.Add(new Tag("报价名称", item.ReadAttribute("报价名称")));
                row.Tags.Add(new Tag("报价形式", item.ReadAttribute("报价形式")));
                row.Tags.Add(new Tag("报价方式", item.ReadAttribute("报价方式")));
                row.Tags.Add(new Tag("是否需响应", item.ReadAttribute("是否需响应")));
                row.Tags.Add(new Tag("报价单位", item.ReadAttribute("报价单位")));
                row.Tags.Add(new Tag("最高投标限价", item.ReadAttribute("最高投标限价")));
                row.Tags.Add(new Tag("最高限价单位", item.ReadAttribute("最高限价单位")));
                // The Type tag joins 报价类型 with the raw 报价形式 code, e.g. code 2 gives 报价类型2.
                row.Tags.Add(new Tag("Type", "报价类型" + item.ReadAttribute("报价形式")));

                Orders.Add(row);
                // The recursive call for children finishes its own 报价类型 write before this level
                // writes after the loop.
                Orders.AddRange(ReadBaoJiaList(mainIdx + inum + ".", item.ChildNodes));

            }

            // Writes 报价类型 from the first row of this call's result; since the outer call writes
            // after its recursive calls, the first top-level row decides for one call, and any
            // later call, such as ReadQTFYList's reads of fee children, writes again. An unknown
            // or missing code writes an empty string, and an empty list writes nothing.
            if (Orders.Count >= 1)
            {
                string num = Orders[0].Tags.getItem("报价形式").Value;
                string 报价形式 = "";
                switch (num)
                {
                    case "1":
                        报价形式 = "金额报价";
                        break;
                    case "2":
                        报价形式 = "下浮率报价";
                        break;
                    case "3":
                        报价形式 = "折扣报价";
                        break;
                    case "4":
                        报价形式 = "费率报价";
                        break;
                    case "5":
                        报价形式 = "其他报价";
                        break;
                    default:
                        break;
                }
                DataModel.Current.WriteValue("报价类型", 报价形式);
            }

            return Orders;
        }
        /// <summary>
        /// Builds fee rows from 费用明细 nodes, resetting 暂估价 and 暂列金额系数 to "0" on every call before
        /// reading; a row's Text holds 费用值 and not the name.
        /// </summary>
        private List<G8Item> ReadQTFYList(string mainIdx, XmlNodeList list)
        {
            var Orders = new List<G8Item>();
            DataModel.Current.WriteValue("暂估价", "0");
            DataModel.Current.WriteValue("暂列金额系数", "0");
            int inum = 0;
            foreach (XmlNode item in list)
            {

                var row = new G8Item();
                inum++;
                row.Code = item.ReadAttribute("费用编码");
                row.Name = item.ReadAttribute("费用名称");
                row.Unit = item.ReadAttribute("费用单位");
                row.Text = item.ReadAttribute("费用值");
                row.Tags.Add(new Tag("catalog", mainIdx + inum.ToString()));
                Orders.Add(row);
                // A fee's child nodes are read with ReadBaoJiaList, so nested rows carry
                // quote-style tags and also write 报价类型.
                Orders.AddRange(ReadBaoJiaList(mainIdx + inum + ".", item.ChildNodes));

                // A fee coded PS sets 暂列金额系数 to its 费用值; with several PS rows the last one wins,
                // and without any the value stays "0".
                if (row.Code == "PS") { DataModel.Current.WriteValue("暂列金额系数", row.Text);}
            }
            return Orders;
        }

        /// <summary>
        /// Re-imports a package for the open project: a first extraction under 答疑文件 is used to read
        /// the interface XML and compare project numbers, then the package is extracted again under
        /// 招标书 and the same structures as in ImportToDB are rebuilt. Bill user files and check
        /// results are discarded only when the bill attachment's hash differs from the stored
        /// 招标清单MD5码.
        /// </summary>
        public void ImportAndUpdateDY(string zbfile)
        {
            UnZipZBFolder = System.IO.Path.Combine("答疑文件", MD5Helper.GetMD5FromString(zbfile));
            GFileHelper.DirectoryDelete(UnZipDir);
            ZipHelper.UnZipFile(zbfile, UnZipDir);
            var structure = System.IO.Path.Combine(UnZipDir, "structure.xml");
            if (string.IsNullOrEmpty(structure) || !File.Exists(structure))
                throw new G7Exception("文件不符合规范，缺少Structure.xml");
            var project = System.IO.Path.Combine(UnZipDir, "Project.xml");
            if (string.IsNullOrEmpty(project) || !File.Exists(project))
                throw new G7Exception("文件不符合规范，缺少Project.xml");


            XmlDocument ZBWJ = new XmlDocument();
            ZBWJ.Load(structure);
            string interfacePath = ZBWJ.ReadXPathNodeAttribute("文件组成/文件[@文件标识='1']", "文件路径", null).AsFilePath();
            if (String.IsNullOrEmpty(interfacePath)) throw new G7Exception("文件不符合规范，没有指定招投数据接口！");
            var interfaceFile = CombineInUnZipDir(interfacePath);
            if (!System.IO.File.Exists(interfaceFile)) throw new G7Exception("文件不符合规范，缺少招投数据接口文件！");
            //得到评标办法的地址路径，destPath为评标办法的路径
            string destPath = ZBWJ.ReadXPathNodeAttribute("文件组成/文件[@文件标识='3']", "文件路径", null).AsFilePath();
            if (String.IsNullOrEmpty(destPath)) throw new G7Exception("文件不符合规范，没有指定招投数据接口！");
            var destFile = CombineInUnZipDir(destPath);
            if (!System.IO.File.Exists(destFile)) throw new G7Exception("文件不符合规范，缺少招投数据接口文件！");
            string zbfilePath = ZBWJ.ReadXPathNodeAttribute("文件组成/文件[@文件标识='2']", "文件路径", null).AsFilePath();
            //若存在从“/”改成"\"
            zbfilePath = zbfilePath.Replace("/", "\\");
            if (String.IsNullOrEmpty(zbfilePath)) throw new G7Exception("文件不符合规范，没有指定招标文件PDF！");
            if (!System.IO.File.Exists(CombineInUnZipDir(zbfilePath))) throw new G7Exception("文件不符合规范，缺少招标文件PDF！");


            //项目信息（项目 XML ）
            XmlDocument XMData = new XmlDocument();
            XMData.Load(interfaceFile);



            // Only 招标项目编号 is compared with the stored 项目编号; the 标段 is not checked against the
            // stored one and is chosen again below.
            XmlNode XMXX1 = XMData.SelectSingleNode("项目信息");
            //招标项目编号不一致 答疑文件的标段编号必须和当前项目的（选择的标段编号一致）
            if (XMXX1.ReadAttribute("招标项目编号")!= DataModel.Current.ReadValue("项目编号"))
                throw new G7Exception("招标文件和答疑文件的【招标项目编号】不同，非同一个项目！");


            //下面是XML的覆盖答疑文件把招标PDF文件和原先的标段编号，以及上级目录给覆盖掉了。
            UnZipZBFolder = System.IO.Path.Combine("招标书", MD5Helper.GetMD5FromString(zbfile));
            // Switching UnZipZBFolder moves UnZipDir to the same 招标书 folder ImportToDB uses for
            // this path, which is deleted and refilled, so the relative paths stored below point
            // into it.
            GFileHelper.DirectoryDelete(UnZipDir);
            ZipHelper.UnZipFile(zbfile, UnZipDir);
            //根据路径得到返回的XmlDocument
            XmlDocument project_Doc = new XmlDocument();
            // project, interfaceFile and destFile were resolved before the switch, so these
            // documents are read from the 答疑文件 extraction; both extractions come from the same
            // zbfile.
            project_Doc.Load(project);
            //项目信息（项目 XML ）
            XmlDocument XMData_Doc = new XmlDocument();
            XMData_Doc.Load(interfaceFile);
            //评标办法
            XmlDocument pingbiao_Doc = new XmlDocument();
            pingbiao_Doc.Load(destFile);


            //得到Node节点
            XmlNode XMXX = XMData_Doc.SelectSingleNode("项目信息");
            XmlNode BDXX = XMData_Doc.SelectSingleNode("项目信息//标段信息");

            // Same 标段 selection as in ImportToDB; cancelling throws before any DataModel field is
            // changed in this phase.
            if (XMData_Doc.SelectNodes("项目信息//标段信息").Count > 1)
            {
                var business = TORVIVO.Framework.ServiceManager.g7JsAdapter.business as JsBusinessAdapter;
                //弹出标段窗口，包含全部标段的标段名称
                foreach (XmlNode item in XMData_Doc.SelectNodes("项目信息//标段信息"))
                {
                    business.init.BiaoDuan.Add(new BiaoDuanItem
                    {
                        id = item.ReadNodeAttribute("标段统一交易标识码"),
                        code = item.ReadNodeAttribute("标段编号"),
                        name = item.ReadNodeAttribute("标段名称"),
                    });
                }
                if (!GMessageHelper.ShowDialogWithBg(ServiceManager.CreateWindow(new WebBrowserDialogPageModel("business", LocalWeb.ResourcePath("Resource/selectPackage.html"), 800, 700, "请选择标段（包）创建文件：")))) { throw new Exception("新建失败，没有选择标段（包）！"); };
                BDXX = XMData_Doc.SelectSingleNode(string.Format("项目信息//标段信息[@标段编号='{0}']", business.init.SelectedBiaoDuan.code));
            }

            #region face
            // Templates are initialised here, after the checks and still before ReadTemplateTree
            // needs them.
            G7EnumDic.InitTemplates();//定义范本下不同文档存放的目录
            GFileHelper.FileCopy(zbfile, System.IO.Path.Combine(UnZipDir, "招标文件" + System.IO.Path.GetExtension(zbfile)));

            DataModel.Current.招标文件位置 = Path.Combine(UnZipZBFolder, "招标文件" + System.IO.Path.GetExtension(zbfile));
            DataModel.Current.创建时间 = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
            DataModel.Current.工程标识 = Guid.NewGuid().ToString();
            DataModel.Current.招标加密公钥 = "";

            // 招标信息 is cleared and refilled with ten entries, and the 最高投标限价 row that ImportToDB
            // may add is not added here.
            StructureModel.Current.招标信息.Clear();
            StructureModel.Current.招标信息.Add(new G8Item("项目编号"));
            StructureModel.Current.招标信息.Add(new G8Item("项目名称"));
            StructureModel.Current.招标信息.Add(new G8Item("标段编号"));
            StructureModel.Current.招标信息.Add(new G8Item("标段名称"));
            StructureModel.Current.招标信息.Add(new G8Item("招标人"));
            StructureModel.Current.招标信息.Add(new G8Item("招标代理"));
            StructureModel.Current.招标信息.Add(new G8Item("范本编号"));
            StructureModel.Current.招标信息.Add(new G8Item("范本名称"));
            StructureModel.Current.招标信息.Add(new G8Item("评标办法编号"));
            StructureModel.Current.招标信息.Add(new G8Item("评标办法名称"));
            #region 招标文件
            List<文件项> zbfiles = new List<文件项>();
            string Order_TimeStamp = Convert.ToInt64((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalMilliseconds).ToString();
            string Group_GUID = GuidHelper.GetGuidN();
            文件项 zbfileItem = new 文件项
            {
                标题 = "招标文件",
                路径 = System.IO.Path.Combine(UnZipZBFolder , zbfilePath),
                类型 = EFileSort.招标正文,
                Order_TimeStamp = Order_TimeStamp,
                Group_GUID = Group_GUID,
                一级菜单标题 = "招标文件",
            };
            zbfiles.Add(zbfileItem);
            if (BDXX.ReadNodeAttribute("清单类型") == "3")
            {
                if (BDXX.SelectNodes("招标清单文件/清单文件信息列表") != null)
                {
                    foreach (XmlNode item in BDXX.SelectNodes("招标清单文件/清单文件信息列表"))
                    {
                        zbfileItem = new 文件项
                        {
                            标题 = item.ReadNodeAttribute("文件名称"),
                            路径 = System.IO.Path.Combine(UnZipZBFolder , item.ReadNodeAttribute("文件路径").Replace("/","\\")),
                            类型 = EFileSort.清单附件,
                            Order_TimeStamp = Order_TimeStamp,
                            Group_GUID = Group_GUID,
                            一级菜单标题="招标文件",
                        };
                        zbfiles.Add(zbfileItem);
                    }
                }
            }
            if (BDXX.ReadNodeAttribute("清单类型") == "2")
            {
                foreach (XmlNode item in BDXX.SelectNodes("招标清单文件/清单文件信息列表"))
                {
                    zbfileItem = new 文件项
                    {
                        标题 = item.ReadNodeAttribute("文件名称"),
                        路径 = System.IO.Path.Combine(UnZipZBFolder , item.ReadNodeAttribute("文件路径").Replace("/","\\")),
                        类型 = EFileSort.清单附件,
                        Order_TimeStamp = Order_TimeStamp,
                        Group_GUID = Group_GUID,
                        一级菜单标题="招标文件",
                    };
                    if (item.ReadNodeAttribute("文件类型") == "1") zbfileItem.类型 = EFileSort.清单正文;
                    if (item.ReadNodeAttribute("文件类型") == "2") zbfileItem.类型 = EFileSort.清单附件;
                    zbfiles.Add(zbfileItem);
                }
            }
            // No standard-version check, configuration copy or hash write happens while collecting
            // these files; the bill hash is handled in the 清单类型 2 branch below.
            GApplication.Invoke(() =>
            {
                DataModel.Current.招标文件集.Clear();
                DataModel.Current.招标文件集.AddRange(zbfiles);
            });
            #endregion
            #region 项目信息

            DataModel.Current.WriteValue("项目统一交易标识码", XMXX.ReadNodeAttribute("项目统一交易标识码"));
            DataModel.Current.地区 = XMXX.ReadNodeAttribute("项目所属区域");
            DataModel.Current.招标文件标识 = XMXX.ReadNodeAttribute("招标文件标识");
            DataModel.Current.项目编号 = XMXX.ReadNodeAttribute("招标项目编号");
            DataModel.Current.项目名称 = XMXX.ReadNodeAttribute("招标项目名称");
            DataModel.Current.WriteValue("标段统一交易标识码", BDXX.ReadNodeAttribute("标段统一交易标识码"));
            DataModel.Current.标段编号 = BDXX.ReadNodeAttribute("标段编号");
            DataModel.Current.标段名称 = BDXX.ReadNodeAttribute("标段名称");

            //注意，项目信息和评标办法是调用的不同的XML文件！
            DataModel.Current.招标人 = project_Doc.SelectSingleNode("项目信息/招标人")?.InnerText;
            DataModel.Current.招标代理 = project_Doc.SelectSingleNode("项目信息/招标代理")?.InnerText;
            DataModel.Current.范本编号 = XMXX.ReadNodeAttribute("范本模板编号");
            DataModel.Current.范本名称 = XMXX.ReadNodeAttribute("范本模板名称");
            DataModel.Current.范本版本号 = XMXX.ReadNodeAttribute("范本模板版本号");
            DataModel.Current.评标办法编号 = BDXX.ReadNodeAttribute("评标办法模板编号");
            DataModel.Current.评标办法名称 = BDXX.ReadNodeAttribute("评标办法模板名称");
            // 文件标识编码 is written through KVDB.SetValue here rather than WriteValue.
            DataModel.Current.KVDB.SetValue("文件标识编码", project_Doc.SelectSingleNode("项目信息/文件标识编码")?.InnerText);
            DataModel.Current.是否接受联合体投标 = BDXX.ReadNodeAttribute("是否接受联合体").ToSafeBoolean();

            //获得所有是否暗标文件判断
            DataModel.Current.是否技术标暗标 = false;
            foreach (XmlNode ff in BDXX.SelectNodes("投标文件信息/投标文件格式"))
            {
                if (ff.ReadNodeAttribute("是否暗标文件") == "true")
                {
                    DataModel.Current.是否技术标暗标 = true; break;
                }
            }

            DataModel.Current.是否双信封开标 = (BDXX.SelectNodes("投标文件信息[@信封='2']").Count > 0 || BDXX.SelectNodes("开标一览表组成/开标一览表[@信封='2']").Count > 0);
            #region 开标一览表

            {
                List<G8Item> 开标信息 = new List<G8Item>();

                foreach (var source in StructureModel.Current.开标信息来源.Split(','))
                {
                    if (source == "本地配置")
                    {
                        foreach (var item in StructureModel.Current.开标信息)
                        {
                            开标信息.Add(item);
                        }
                        if (开标信息.Count > 0)
                        {
                            break;
                        }
                    }

                    if (source == "招标文件")
                    {
                        foreach (XmlElement Elm in BDXX.SelectNodes("开标一览表组成/开标一览表"))
                        {
                            foreach (XmlElement aaa in Elm)
                            {
                                G8Item temp = new G8Item();
                                temp.Code = aaa.ReadAttribute("明细序号");
                                temp.Stage = Elm.ReadAttribute("信封").ToSafeInt();
                                temp.Name = aaa.ReadAttribute("明细名称");
                                temp.Text = aaa.ReadAttribute("明细名称");
                                temp.From = "BidOpening";
                                temp.Type = "1";
                                temp.Unit = aaa.ReadAttribute("明细单位") == null ? "" : aaa.ReadAttribute("明细单位");
                                temp.Tags.Add(new Tag("Type", "1"));
                                temp.Tags.Add(new Tag("明细序号", aaa.ReadAttribute("明细序号")));
                                temp.Tags.Add(new Tag("明细名称", aaa.ReadAttribute("明细名称")));
                                temp.Tags.Add(new Tag("明细类型", aaa.ReadAttribute("明细类型")));
                                temp.Tags.Add(new Tag("明细单位", aaa.ReadAttribute("明细单位")));
                                temp.Tags.Add(new Tag("评审阶段", Elm.ReadAttribute("信封")));
                                开标信息.Add(temp);
                            }
                        }
                        if (开标信息.Count > 0)
                        {
                            break;
                        }
                    }
                }
                GApplication.Invoke(() =>
                {
                    StructureModel.Current.开标信息.Clear();
                    StructureModel.Current.开标信息.AddRange(开标信息);
                });
            }

            #endregion

            var 报价信息 = new List<G8Item>();
            报价信息 = ReadBaoJiaList("", BDXX.SelectNodes("报价明细/报价明细列表"));
            StructureModel.Current.报价信息.Clear();
            StructureModel.Current.报价信息.AddRange(报价信息);

            var 其他费用 = new List<G8Item>();
            // Only direct 费用明细 children of 其他费用 are read here.
            其他费用 = ReadQTFYList("", BDXX.SelectNodes("其他费用/费用明细"));
            StructureModel.Current.其他费用.Clear();
            StructureModel.Current.其他费用.AddRange(其他费用);

            //现建立项目信息树
            ObservableCollection<DocumentNode> projectInfoTrees = new ObservableCollection<DocumentNode>();

            projectInfoTrees.Add(new DocumentNode("1", "投标文件格式"));

            int ii = 1;
            foreach (XmlNode fff in BDXX.SelectNodes("投标文件信息[@信封='1']/投标文件格式"))
            {
                projectInfoTrees.AddRange(ReadTemplateTree(string.Format("1.{0}", ii++), fff, true));
            }
            if (BDXX.SelectNodes("投标文件信息[@信封='2']").Count > 0)
            {
                //如果存在双信封技术
                projectInfoTrees.Remove(p => p.Catalog == "1");
                projectInfoTrees.Add(new DocumentNode("1", "第一阶段"));
                projectInfoTrees.Add(new DocumentNode("2", "第二阶段"));
                ii = 1;

                foreach (XmlNode fff in BDXX.SelectNodes("投标文件信息[@信封='2']/投标文件格式"))
                {
                    projectInfoTrees.AddRange(ReadTemplateTree(string.Format("2.{0}", ii++), fff, true));
                }
            }

            DataModel.Current.WriteValue("是否智能评标", "false");
            //添加智能评标数据文件
            if (BDXX.SelectSingleNode("智能评审规则组") != null || BDXX.SelectSingleNode("智能评审规则参数列表组") != null)
            {
                DataModel.Current.WriteValue("是否智能评标", "true");
                ReadEvalListToDModel(BDXX);
                // A single 智能评审数据 node at catalog 3 is added whenever either rule container
                // exists, with one shared template and PageModelType 0, regardless of envelopes or
                // BID markers.
                var node = new DocumentNode("3", "智能评审数据");
                node.OutFile = new G7Document
                {
                    DocumentID = node.CalcDocumentID(),
                    IsNeedSignature = true
                };
                node.FileSegment = new HTML节点
                {
                    DocumentID = node.CalcDocumentID(),
                    Template = Path.Combine("示范文本", $"智能评审数据.html"),
                    ZbTemplateMark = "",
                    PageModelType = "0",
                };
                projectInfoTrees.Add(node);
            }
            StructureModel.Current.编制文件.Clear();
            StructureModel.Current.编制文件.AddRange(projectInfoTrees.SortByCatalog().MountChild());


            //清单方式导入
            if (BDXX.ReadNodeAttribute("清单类型") == "2")
            {
                ObservableCollection<DocumentNode> projectLists = new ObservableCollection<DocumentNode>();
                //标段信息/投标文件信息/投标文件格式
                string qdCatalog = BDXX.SelectNodes("投标文件信息[@信封='2']").Count <= 0
                    ? $"1.{BDXX.SelectNodes("投标文件信息/投标文件格式").Count + 1}"
                    : $"2.{BDXX.SelectNodes("投标文件信息[@信封='2']/投标文件格式").Count + 1}";

                // Same catalog rule and child layout as in ImportToDB, but no 类型 tag is put on the
                // parent here.
                var s = new DocumentNode(qdCatalog, "已标价工程量清单");
                s.OutFile = new G7Document
                {
                    DocumentID = s.CalcDocumentID(),
                    IsNeedSignature = true
                };

                projectLists.Add(s);
                #region  封面 清单
                //如果清单封面没有做，则直接导入PDF，如果导入了招标清单，就要replace之
                projectLists.Add(new DocumentNode($"{s.Catalog}.1", "封面") { Tags = s.Tags });
                if (File.Exists(Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "投标清单", "封面.html")))
                {
                    //一般走不进来
                    projectLists.Last().FileSegment = new 清单封面节点
                    {
                        DocumentID = projectLists.Last().CalcDocumentID(),
                        Template = Path.Combine("投标清单", "封面.html"),
                        ZbTemplateMark = ""
                    };
                }
                else
                {
                    projectLists.Last().FileSegment = new PDF节点
                    {
                        DocumentID = projectLists.Last().CalcDocumentID(),
                        MustImport = true,
                        Edit = false,
                        ZbTemplateMark = ""
                    };
                }
                projectLists.Add(new DocumentNode($"{s.Catalog}.2", "总说明") { Tags = s.Tags });
                projectLists.Last().FileSegment = new PDF节点
                {
                    DocumentID = projectLists.Last().CalcDocumentID(),
                    MustImport = false,
                    Edit = false,
                    ZbTemplateMark = ""
                };
                projectLists.Add(new DocumentNode($"{s.Catalog}.3", "投标清单") { Tags = s.Tags });
                projectLists.Last().FileSegment = new 清单节点
                {
                    DocumentID = projectLists.Last().CalcDocumentID(),
                    MustImport = true,
                    Extensions = ServiceManager.Region.扩展名.投标清单文件,
                    ZbTemplateMark = ""
                };
                #endregion
                // The user file paths of the current bill segments are captured before 编制清单 is
                // replaced, so those files can still be deleted if the bill changed; with several
                // bill segments the last one found supplies each path.
                GApplication.Invoke(() =>
                    {
                        //删除原来存在的用户文件和用户源文件
                        string UserFilePath = "";
                        string UserSourceFilePath = "";
                        foreach (var ff in StructureModel.Current.编制清单.ToArray())
                        {
                            if (ff.FileSegment != null && ff.FileSegment is 清单节点)
                            {
                                var p = ff.FileSegment as 清单节点;
                                if (p.HasUserFile) UserFilePath = p.UserFilePath();
                                if (p.HasUserSourceFile) UserSourceFilePath = p.UserSourceFilePath();
                            }
                        }
                        StructureModel.Current.编制清单.Clear();
                        StructureModel.Current.编制清单.AddRange(projectLists.SortByCatalog().MountChild());
                        #region 比较招标文件的MD5码          
                        // Only the last 清单附件 in 招标文件集 is hashed, matching the value ImportToDB
                        // stored from its last attachment; an unchanged hash keeps all existing
                        // bill work.
                        foreach (文件项 item in DataModel.Current.招标文件集.Where(p => p.类型 == EFileSort.清单附件).Reverse().Take(1))
                        {
                            if (item.类型 == EFileSort.清单附件)
                            {
                                string biaowenfilepath = Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, item.路径);
                                string biaowenfiletemp = SecurityHelper.MD5FileHash(biaowenfilepath);
                                // A changed hash stores the new value, deletes the old bill user
                                // files, clears the output and PDF user files of the new bill
                                // nodes, resets cover, total and check fields, and raises both
                                // file-changed events.
                                if (DataModel.Current.ReadValue("招标清单MD5码") != biaowenfiletemp)
                                {
                                    DataModel.Current.WriteValue("招标清单MD5码", biaowenfiletemp);
                                    //删除原来的清单用户文件和清单用户源文件
                                    GFileHelper.FileDelete(UserFilePath);
                                    GFileHelper.FileDelete(UserSourceFilePath);
                                    foreach (var ff in StructureModel.Current.编制清单.ToArray())
                                    {
                                        if (ff.OutFile != null && ff.OutFile.HasOutFile) ff.OutFile.ClearAndDeleteOutFile();
                                        if (ff.FileSegment != null && ff.FileSegment is PDF节点) (ff.FileSegment as PDF节点).ClearAndDeleteUserFileUserSourceFile();
                                    }
                                    DataModel.Current.清单封面已导入 = false;
                                    GFileHelper.FileDelete(Path.Combine(TORVIVO.Framework.ServiceManager.SlnService.CurrentSln.WorkDir, "投标清单", "封面.html.pdf"));
                                    DataModel.Current.投标总价 = "";
                                    DataModel.Current.清单投标人 = "";
                                    DataModel.Current.清单封面编制日期 = "";
                                    DataModel.Current.清单招标人名称 = "";
                                    DataModel.Current.投标总价 = "";
                                    DataModel.Current.清单投标人法定代表人或其授权人 = "";
                                    DataModel.Current.投标编制人 = "";
                                    DataModel.Current.清单标段名称 = "";
                                    DataModel.Current.单项工程信息 = new ObservableCollection<BQItemInfo>();
                                    DataModel.Current.符合性错误 = new ObservableCollection<ConsistentError>();
                                    DataModel.Current.计算性错误 = new ObservableCollection<CalculateError>();
                                    DataModel.Current.清单检查时间 = "";
                                    DataModel.Current.符合性检查时间 = "";
                                    DataModel.Current.符合性检查状态 = "0";
                                    DataModel.Current.符合性检查时间2 = "";
                                    DataModel.Current.符合性检查状态2 = "0";
                                    DataModel.Current.计算错误检查时间 = "";
                                    DataModel.Current.计算错误检查状态 = "0";
                                    DataModel.Current.计算错误检查时间2 = "";
                                    DataModel.Current.计算错误检查状态2 = "0";
                                    DataModel.Current.用户停止清单检查 = false;
                                    DataModel.Current.WriteValue("强制刷新清单页面", "是");
                                    GCache.RaiseFileChanged();
                                    GCache.RaiseBQFileChanged();
                                }
                            }
                        }
                        #endregion
                    });
            }
            // 清单类型 3 only replaces 编制清单; it compares no hashes and removes no user files.
            if (BDXX.ReadNodeAttribute("清单类型") == "3")
            {
                ObservableCollection<DocumentNode> projectLists = new ObservableCollection<DocumentNode>();
                //标段信息/投标文件信息/投标文件格式
                string qdCatalog = BDXX.SelectNodes("投标文件信息[@信封='2']").Count <= 0
                    ? $"1.{BDXX.SelectNodes("投标文件信息/投标文件格式").Count + 1}"
                    : $"2.{BDXX.SelectNodes("投标文件信息[@信封='2']/投标文件格式").Count + 1}";

                var s = new DocumentNode(qdCatalog, "已标价工程量清单");
                s.OutFile = new G7Document
                {
                    DocumentID = s.CalcDocumentID(),
                    IsNeedSignature = true
                };
                projectLists.Add(s);

                projectLists.Last().FileSegment = new 清单节点
                {
                    DocumentID = projectLists.Last().CalcDocumentID(),
                    MustImport = true,
                    BindForm = "PM_章节文件_清单_EXCEL",
                    Extensions = ServiceManager.Region.扩展名.投标清单文件,
                    ZbTemplateMark = ""
                };
                StructureModel.Current.编制清单.Clear();
                StructureModel.Current.编制清单.AddRange(projectLists.SortByCatalog().MountChild());
            }
            // When 清单类型 is neither 2 nor 3, 编制清单 is not cleared in this method, so the previous
            // bill nodes and this flag carry over.
            DataModel.Current.是否有工程量清单 = StructureModel.Current.编制清单.Count > 0;
            #endregion

            #region 文档设置
            {
                // Same 签章文件 rebuild as in ImportToDB: ancestors first without an OutFile, then
                // each node that has one.
                ObservableCollection<SignatureNode> editableList = new ObservableCollection<SignatureNode>();
                foreach (var f in StructureModel.Current.编制文件.ToArray())
                {
                    if (f.OutFile == null) continue;
                    var ps = StructureModel.Current.编制文件.FindAllParents(f)?.Where(p => editableList.Find(p.Catalog) == null);
                    foreach (var p in ps)
                    {
                        editableList.Add(new SignatureNode
                        {
                            Catalog = p.Catalog,
                            Title = p.Title
                        });
                    }

                    editableList.Add(new SignatureNode
                    {
                        Catalog = f.Catalog,
                        Title = f.Title,
                        OutFile = f.OutFile
                    });
                }
                foreach (var f in StructureModel.Current.编制清单.ToArray())
                {
                    if (f.OutFile == null) continue;
                    var ps = StructureModel.Current.编制清单.FindAllParents(f)?.Where(p => editableList.Find(p.Catalog) == null);
                    foreach (var p in ps)
                    {
                        editableList.Add(new SignatureNode
                        {
                            Catalog = p.Catalog,
                            Title = p.Title
                        });
                    }

                    editableList.Add(new SignatureNode
                    {
                        Catalog = f.Catalog,
                        Title = f.Title,
                        OutFile = f.OutFile
                    });
                }

                GApplication.Invoke(() =>
                {
                    StructureModel.Current.签章文件.Clear();
                    StructureModel.Current.签章文件.AddRange(editableList.SortByCatalog().MountChild());
                });
            }

            #endregion
            #endregion
        }

        /// <summary>
        /// 在列表列表尾部创建保密文档
        /// </summary>
        /// <param name="list"></param>
        /// <param name="parentcatalog"></param>
        private DocumentNode CreateFixedGuaranteeDocumentNodeAtLastChild(ObservableCollection<DocumentNode> list, string parentcatalog)
        {
            // Picks the nodes whose catalog starts with parentcatalog plus a dot and whose
            // IndexsOf('.') count is one above the parent's, and lets CalcContinueCatalog derive
            // the new catalog from them; the node is returned, not added to list.
            DocumentNode dd = new DocumentNode(list.Where(p => p.Catalog.StartsWith($"{parentcatalog}.") && p.Catalog.IndexsOf('.').Count == parentcatalog.IndexsOf('.').Count + 1)
                .CalcContinueCatalog(true), "电子保函");
            dd.Tags.Add(new Tag("FileLx", "12"));//保密文档类型标识
            dd.Tags.Add(new Tag("DisplayType", "25"));//章节类型标识
            // The PDF must be imported, and its template is named after the DocumentID with a .pdf
            // extension.
            dd.FileSegment = new PDF节点
            {
                DocumentID = dd.CalcDocumentID(),
                MustImport = true,
                Template = Path.Combine("示范文本", $"{dd.CalcDocumentID()}.pdf"),
                ZbTemplateMark = SecurityHelper.MD5StringHash("")
            };

            // The output document does not require a signature.
            dd.OutFile = new G7Document
            {
                DocumentID = dd.CalcDocumentID(),
                IsNeedSignature = false
            };
            return dd;
        }
        /// <summary>
        /// 把智能评标数据读取到键值特性库
        /// </summary>
        private void ReadEvalListToDModel(XmlNode BDXX)
        {
            // Stores the raw rule-group XML, or null when the group is missing.
            DataModel.Current.WriteValue("智能评审数据_评审规则组", BDXX.SelectSingleNode("智能评审规则组")?.OuterXml);
            // For each rule, only 规则信息 entries holding a BID parameter become commitment rows with
            // 是否响应 "true"; WriteListValue is called once per rule under a key per 信封, default 1,
            // so rules sharing an envelope write the same key and a rule without BID entries
            // writes an empty list.
            foreach (XmlElement a in BDXX.SelectNodes("智能评审规则组/智能评审规则"))
            {
                var bd = new List<Dictionary<string, string>>();
                foreach (XmlElement c in a.SelectNodes("规则信息"))
                {
                    #region ZBlog条件解读
                    if (c.SelectNodes("智能评审规则参数信息[@所属系统='BID']").Count <= 0) continue;
                    bd.Add(new Dictionary<string, string>
                                    {
                                        {"响应点",c.ReadAttribute("规则名称","") },
                                        {"响应标准",c.ReadAttribute("规则表达式描述","") },
                                        {"是否响应","true" }
                                    });
                    #endregion
                }
                DataModel.Current.WriteListValue($"智能评审数据_信封{a.ReadAttribute("信封", "1")}_投标承诺", bd);
            }
            DataModel.Current.WriteValue("智能评审数据_评审规则参数列表组", BDXX.SelectSingleNode("智能评审规则参数列表组")?.OuterXml);
            // Only BID parameters are read; each key joins the parent list's 信封 with the
            // ConvertEvalSort result for the parameter's 编号 and 名称.
            foreach (XmlElement a in BDXX.SelectNodes("智能评审规则参数列表组/智能评审规则参数列表/智能评审规则参数信息[@所属系统='BID']"))
            {
                var key = $"智能评审数据_信封{a.ParentNode.ReadAttribute("信封")}_{BraletorComn.ConvertEvalSort(a.ReadAttribute("参数编号",""), a.ReadAttribute("参数名称", ""))}";
            
                //如果不是复合结构
                if (a.ReadAttribute("参数值类型", "") != "COMPLEX")
                {
                    // Parameters that are not COMPLEX are registered with a null value.
                    DataModel.Current.WriteValue(key, null);
                    continue;
                }

                //复合结构存在
                var d = new Dictionary<string, string>();
                #region 复合结构解读

                // A COMPLEX parameter becomes one dictionary keyed by its 属性名 values, all null,
                // plus 单位标识 "" and 是否牵头单位 "false" once any 属性记录 exists; a 属性名 equal to 单位标识 is
                // overwritten by that step.
                foreach (XmlElement b in a.SelectNodes("属性记录/属性"))
                {
                    d[b.ReadAttribute("属性名","")] = null;
                }
                foreach (XmlElement b in a.SelectNodes("属性记录"))
                {
                    d["单位标识"] = "";
                    d["是否牵头单位"] = "false";
                }

                // The dictionary is stored as a one-element list under the parameter's key.
                DataModel.Current.WriteListValue(key, new List<Dictionary<string, string>> { d });
                #endregion
            }
        }
    }
}
