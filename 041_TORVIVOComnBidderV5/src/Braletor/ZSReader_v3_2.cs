/*
 * Imports a zipped tender package into the current solution. It unzips the package, checks that
 * structure.xml, Project.xml and the data, template and PDF files named in structure.xml exist,
 * and picks one section (标段信息). It then writes that section's content into DModel and into the
 * structure model lists that drive file preparation and signing. ImportToDB does the first import;
 * ImportAndUpdateDY applies a later 答疑 package to the same project and, when the bill attachment's
 * hash changes, deletes the bidder's bill work. Both set UnZipZBFolder before UnZipDir or
 * EnsureInUnZipDir is used, and both use ReadTemplateTree and ReadBaoJiaList, which flatten nested
 * XML into dotted catalog numbers.
 */
using TORVIVO.CompanyPkg;
using TORVIVO.ComnBQItemToPDF;
using TORVIVO.Framework;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Xml;
using Path = System.IO.Path;
using File = System.IO.File;

namespace TORVIVO.ComnBidderV5.Braletor
{
    /// <summary>
    /// The only state this reader keeps is UnZipZBFolder. Each import method assigns it as its
    /// first step, and UnZipDir and EnsureInUnZipDir both read it, so those two members point at
    /// the package being imported only after an import has started.
    /// </summary>
    public class ZSReader_v3_2 : IComnReader
    {
        /// <summary>
        /// Recomputed on every read from the current solution's WorkDir and UnZipZBFolder, so it
        /// follows whichever folder was set last. For example, WorkDir "D:\w" with folder
        /// "招标书\&lt;hash&gt;" gives "D:\w\招标书\&lt;hash&gt;". ImportAndUpdateDY changes the folder
        /// halfway through, and any path taken from UnZipDir before that keeps pointing at the
        /// first folder.
        /// </summary>
        public string UnZipDir
        {
            get
            {
                return Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, UnZipZBFolder);
            }
        }
        /// <summary>
        /// Kept relative to WorkDir. The file entries (路径) and 招标文件位置 are built from this relative
        /// value, so paths stored in the models are resolved again against WorkDir whenever they
        /// are used, as the MD5 step does.
        /// </summary>
        public string UnZipZBFolder { get; private set; }

 
        /// <summary>
        /// 返回标段信息
        /// </summary>
        /// <param name="zbfile"></param>
        public void ImportToDB(string zbfile)
        {
            // Loads the G7EnumDic templates. This must happen before ReadTemplateTree runs,
            // because type "2" nodes there look up G7EnumDic.范本.
            G7EnumDic.InitTemplates();

            // The folder name is the MD5 of the package path string, not of the file's content.
            // Importing the same path again reuses and overwrites the same folder, while two
            // copies of one package at different paths get separate folders.
            UnZipZBFolder = Path.Combine("招标书", MD5Helper.GetMD5FromString(zbfile));
            // Deleting the folder before unzipping keeps files from an earlier unzip of the same
            // path from mixing with the new content and passing the existence checks below.
            GFileHelper.DirectoryDelete(UnZipDir);
            ZipHelper.UnZipFile(zbfile, UnZipDir);

            //检查文件有效性
            string structurepath = Path.Combine(UnZipDir, "structure.xml");
            // A package without structure.xml at its root is rejected with G7Exception before
            // anything is read or written to the models.
            if (string.IsNullOrEmpty(structurepath) || !File.Exists(structurepath)) throw new G7Exception("文件不符合规范，缺少Structure.xml");

            string ProjectFilePath = Path.Combine(UnZipDir, "Project.xml");
            // Project.xml supplies the 招标人, 招标代理 and 文件标识编码 element texts read further down, so it
            // is required here as well.
            if (string.IsNullOrEmpty(ProjectFilePath) || !File.Exists(ProjectFilePath)) throw new G7Exception("文件不符合规范，缺少Project.xml");

            XmlDocument dstDoc = new XmlDocument();
            // In structure.xml, files are addressed by 文件标识. Entry '1' names the data interface
            // XML that holds 项目信息, entry '3' names the template XML, and entry '2' names the
            // tender PDF. A missing path or a missing file for any of them aborts the import.
            dstDoc.Load(structurepath);
            //获取数据文件
            string txtXMLPath = dstDoc.ReadXPathNodeAttribute("文件组成/文件[@文件标识='1']", "文件路径").AsFilePath();
            if (string.IsNullOrEmpty(txtXMLPath)) throw new G7Exception("文件不符合规范，没有指定招投数据接口！");
            // EnsureInUnZipDir throws when the declared path resolves outside the unzip folder,
            // for example "..\x.xml". Otherwise it returns the path unchanged, so it is combined
            // with UnZipDir here to get the absolute path.
            string sourceXmlPath = Path.Combine(UnZipDir, EnsureInUnZipDir(txtXMLPath));
            if (!File.Exists(sourceXmlPath)) throw new G7Exception("文件不符合规范，缺少招投数据接口文件！");
            //获取数据模板文件
            string templotxtXMLPath = dstDoc.ReadXPathNodeAttribute("文件组成/文件[@文件标识='3']", "文件路径").AsFilePath();
            if (string.IsNullOrEmpty(templotxtXMLPath)) throw new G7Exception("文件不符合规范，没有指定招投数据接口！");
            // The template XML goes through the same containment check and existence check as the
            // data file.
            string templatetxtXMLPath = Path.Combine(UnZipDir, EnsureInUnZipDir(templotxtXMLPath));
            if (!File.Exists(templatetxtXMLPath)) throw new G7Exception("文件不符合规范，缺少招投数据接口文件！");
            //获取文件PDF
            string pdfName = Path.GetFileNameWithoutExtension(dstDoc.ReadXPathNodeAttribute("文件组成/文件[@文件标识='2']", "文件名称"));
            string pdfTemPath = dstDoc.ReadXPathNodeAttribute("文件组成/文件[@文件标识='2']", "文件路径").AsFilePath();
            // Forward slashes from the package are turned into backslashes. The same normalised
            // value is used for the existence check and for the 路径 of the first file entry.
            pdfTemPath = pdfTemPath.Replace("/", "\\");

            if (string.IsNullOrEmpty(pdfTemPath)) throw new G7Exception("文件不符合规范，没有指定招标文件PDF！");
            // The PDF is checked for existence only; its path is stored, and the file is not
            // opened here.
            if (!File.Exists(Path.Combine(UnZipDir, EnsureInUnZipDir(pdfTemPath)))) throw new G7Exception("文件不符合规范，缺少招标文件PDF！");

            //加载信息
            XmlDocument docProject = new XmlDocument();
            // All three documents are loaded before any model is touched, so a malformed XML file
            // stops the import with the models unchanged.
            docProject.Load(ProjectFilePath);
            XmlDocument dstEngineering = new XmlDocument();
            dstEngineering.Load(sourceXmlPath);
            XmlDocument templateEngineering = new XmlDocument();
            templateEngineering.Load(templatetxtXMLPath);

            //读取项目节点信息
            XmlNode PN_Project = dstEngineering.SelectSingleNode("项目信息");
            //读取标段节点信息
            XmlNode PN_Section = dstEngineering.SelectSingleNode("项目信息//标段信息");

            // With more than one 标段信息 in the data file, the user has to choose. Until then
            // PN_Section holds the first match in document order, which is the one used when there
            // is exactly one section.
            if (dstEngineering.SelectNodes("项目信息//标段信息").Count > 1)
            {
                // Each section's id, code and name are appended to the BiaoDuan list held by the
                // JS business adapter, which the selectPackage.html page shown below reads.
                var biaoDuanList = (ServiceManager.g7JsAdapter.business as JsBusinessAdapter).init.BiaoDuan;
                foreach (XmlNode node in dstEngineering.SelectNodes("项目信息//标段信息"))
                {
                    biaoDuanList.Add(new BiaoDuanItem
                    {
                        id = node.ReadNodeAttribute("标段统一交易标识码"),
                        code = node.ReadNodeAttribute("标段编号"),
                        name = node.ReadNodeAttribute("标段名称")
                    });

                }
                // Opens a modal 800×700 web dialog. If it does not return true, the import stops
                // with an exception. At that point only the unzip has happened; DModel and the
                // structure model are still untouched.
                if (!GMessageHelper.ShowDialogWithBg(ServiceManager.CreateWindow(new WebBrowserDialogPageModel("business", LocalWeb.ResourcePath("Resource/selectPackage.html"), 800, 700, "请选择标段（包）创建文件："))))
                {
                    throw new Exception("新建失败，没有选择标段（包）！");
                }
                // The section is found again by the 标段编号 of the entry the page stored in
                // SelectedBiaoDuan. If several sections share that code, the first one in document
                // order is used.
                PN_Section = dstEngineering.SelectSingleNode($"项目信息//标段信息[@标段编号='{(ServiceManager.g7JsAdapter.business as JsBusinessAdapter).init.SelectedBiaoDuan.code}']");
            }
            //拷贝招标文件
            GFileHelper.FileCopy(zbfile, Path.Combine(UnZipDir, "招标文件" + Path.GetExtension(zbfile)));

            //输入信息
            DataModel<DModel>.Current.招标文件位置 = Path.Combine(UnZipZBFolder, "招标文件" + Path.GetExtension(zbfile));
            // The creation time is local time in a sortable form, for example
            // "2024-01-31T09:05:00". The format string itself puts in the literal "T".
            DataModel<DModel>.Current.创建时间 = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
            // Each import creates a new 工程标识 GUID, so importing the same package twice gives two
            // different project identities.
            DataModel<DModel>.Current.工程标识 = Guid.NewGuid().ToString();
            // The encryption public key is reset to an empty string on every import.
            DataModel<DModel>.Current.招标加密公钥 = "";
            // These entries register the nine field names shown in 招标信息. The last one, 资审办法名称, is
            // filled further down through WriteValue from the section's 评标办法模板名称.
            StructureModel<GModel>.Current.招标信息.Add(new G8Item("项目编号"));
            StructureModel<GModel>.Current.招标信息.Add(new G8Item("项目名称"));
            StructureModel<GModel>.Current.招标信息.Add(new G8Item("标段编号"));
            StructureModel<GModel>.Current.招标信息.Add(new G8Item("标段名称"));
            StructureModel<GModel>.Current.招标信息.Add(new G8Item("招标人"));
            StructureModel<GModel>.Current.招标信息.Add(new G8Item("招标代理"));
            StructureModel<GModel>.Current.招标信息.Add(new G8Item("范本编号"));
            StructureModel<GModel>.Current.招标信息.Add(new G8Item("范本名称"));
            StructureModel<GModel>.Current.招标信息.Add(new G8Item("资审办法名称"));



            // The order in which entries are added here is the display order: the tender body
            // first, then the bill files in XML order.
            List<文件项> list_文件 = new List<文件项>();
            // Milliseconds since the Unix epoch in UTC, as a string. For example, one second after
            // 1970-01-01T00:00Z gives "1000". Every entry built in this import shares this stamp
            // and groupGUID, which puts them in one group.
            string orderTimeStamp = Convert.ToInt64((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalMilliseconds).ToString();
            string groupGUID = GuidHelper.GetGuidN();
            //招标文件
            list_文件.Add(new 文件项
            {
                标题 = "资审文件",
                路径 = Path.Combine(UnZipZBFolder, pdfTemPath),
                类型 = EFileSort.招标正文,
                Order_TimeStamp = orderTimeStamp,
                Group_GUID = groupGUID,
                一级菜单标题 = "资审文件"
            });
                
 
            // For 清单类型 "3", every 清单文件信息列表 entry becomes a 清单附件 listed under 招标文件, and its path is
            // checked against the unzip folder.
            if (PN_Section.ReadNodeAttribute("清单类型") == "3")
            {
                if (PN_Section.SelectNodes("招标清单文件/清单文件信息列表") != null)
                {
                    foreach (XmlNode node in PN_Section.SelectNodes("招标清单文件/清单文件信息列表"))
                    {
                        list_文件.Add(new 文件项
                        {
                            标题 = node.ReadNodeAttribute("文件名称"),
                            路径 = Path.Combine(UnZipZBFolder, EnsureInUnZipDir(node.ReadNodeAttribute("文件路径").Replace("/", "\\"))),
                            类型 = EFileSort.清单附件,
                            Order_TimeStamp = orderTimeStamp,
                            Group_GUID = groupGUID,
                            一级菜单标题 = "招标文件"
                        });
                    }
                }
                
            }
            // For 清单类型 "2", each entry's type comes from its 文件类型 attribute instead of being fixed
            // to 清单附件.
            if (PN_Section.ReadNodeAttribute("清单类型") == "2")
            {
                foreach (XmlNode node in PN_Section.SelectNodes("招标清单文件/清单文件信息列表"))
                {
                    文件项 f = new 文件项
                    {
                        标题 = node.ReadNodeAttribute("文件名称"),
                        路径 = Path.Combine(UnZipZBFolder, EnsureInUnZipDir(node.ReadNodeAttribute("文件路径").Replace("/", "\\"))),
                        Order_TimeStamp = orderTimeStamp,
                        Group_GUID = groupGUID,
                        一级菜单标题 = "招标文件"
                    };
                    // "1" maps to 清单正文 and "2" maps to 清单附件. Any other value leaves 类型 at the
                    // default of 文件项 and still adds the entry.
                    switch (node.ReadNodeAttribute("文件类型"))
                    {
                        case "1": //清单正文
                            f.类型 = EFileSort.清单正文;
                            break;
                        case "2": //清单附件
                            f.类型 = EFileSort.清单附件;
                            break;
                    }
                    list_文件.Add(f);
                }
            }
            // The whole 招标文件集 is replaced, so entries from an earlier import do not stay behind.
            DataModel<DModel>.Current.招标文件集.Clear();
            DataModel<DModel>.Current.招标文件集.AddRange(list_文件); //顺序就是左侧显示列表

            //招标信息
            foreach (文件项 f in list_文件)
            {
                // The hash of each 清单附件 is written to the same key, so when there are several the
                // last one wins. ImportAndUpdateDY later compares against the last 清单附件 as well,
                // so both methods track the same file.
                if (f.类型 == EFileSort.清单附件) //计算清单文件的MD5码
                {
                    // 路径 is relative to WorkDir; it is resolved here so the file can be hashed.
                    string path = Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, f.路径);
                    DModel.Current.WriteValue("招标清单MD5码", SecurityHelper.MD5FileHash(path));

                }
            }
            //工程相关
            DModel.Current.WriteValue("业务版本", PN_Project.ReadNodeAttribute("业务版本"));
            // These values are stored by key through WriteValue rather than as typed properties.
            // Of this group, ImportAndUpdateDY rewrites only 项目统一交易标识码, so the other values keep
            // what the first import wrote.
            DModel.Current.WriteValue("接口版本", PN_Project.ReadNodeAttribute("接口版本"));
            DModel.Current.WriteValue("文件类型", PN_Project.ReadNodeAttribute("文件类型"));
            DModel.Current.WriteValue("资格审查方式", PN_Project.ReadNodeAttribute("资格审查方式"));      //1：资审 2：资格后审 3：无需资格审查
            DModel.Current.WriteValue("招标方式", PN_Project.ReadNodeAttribute("招标方式"));      //招标方式 1：公开招标 2：邀请招标 3：议标 4：竞争性谈判 5：竞争性磋商 6：单一来源采购 7：框架协议 9：其他
            DModel.Current.WriteValue("专业类别", PN_Project.ReadNodeAttribute("专业类别"));
            DModel.Current.WriteValue("行业类型", PN_Project.ReadNodeAttribute("行业类型"));
            DModel.Current.WriteValue("项目统一交易标识码", PN_Project.ReadNodeAttribute("项目统一交易标识码"));  //招标平台用，可以忽略


            //项目信息
            DModel.Current.地区 = PN_Project.ReadNodeAttribute("项目所属区域");
            DModel.Current.招标文件标识 = PN_Project.ReadNodeAttribute("招标文件标识");
            // ImportAndUpdateDY compares ReadValue("项目编号") with a later package's 招标项目编号 and
            // accepts the package only when they are equal.
            DModel.Current.项目编号 = PN_Project.ReadNodeAttribute("招标项目编号");
            DModel.Current.项目名称 = PN_Project.ReadNodeAttribute("招标项目名称");
            //标段信息
            DModel.Current.WriteValue("标段统一交易标识码", PN_Section.ReadNodeAttribute("标段统一交易标识码"));
            DModel.Current.标段编号 = PN_Section.ReadNodeAttribute("标段编号");
            DModel.Current.标段名称 = PN_Section.ReadNodeAttribute("标段名称");
            // 招标人 and 招标代理 come from element text in Project.xml, not from attributes. The
            // null-conditional gives null when the element is missing.
            DModel.Current.招标人 = docProject.SelectSingleNode("项目信息/招标人")?.InnerText;
            DModel.Current.招标代理 = docProject.SelectSingleNode("项目信息/招标代理")?.InnerText;
            DModel.Current.范本编号 = PN_Project.ReadNodeAttribute("范本模板编号");
            DModel.Current.范本名称 = PN_Project.ReadNodeAttribute("范本模板名称");
            // 文件标识编码 is stored directly in the KVDB under its own name. It is also taken from
            // Project.xml element text and can be null.
            DModel.Current.KVDB["文件标识编码"] = docProject.SelectSingleNode("项目信息/文件标识编码")?.InnerText;
            DModel.Current.是否接受联合体投标 = PN_Section.ReadNodeAttribute("是否接受联合体").ToSafeBoolean(); //是否接受联合体

            //资审因素和标准
            DModel.Current.WriteValue("资审办法名称", PN_Section.ReadNodeAttribute("评标办法模板名称"));

            //导入其他附件信息
            List<G8OtherFile> g8OtherList = new List<G8OtherFile>();
            // Each 附件列表 entry copies its 文件名称, 文件路径 and 文件序号 attributes into a G8OtherFile, in XML
            // order. The path is stored as written and does not go through EnsureInUnZipDir.
            foreach (XmlNode xmlNodeAttachment in PN_Section.SelectNodes("附件/附件列表"))
            {
                G8OtherFile g8OtherFile = new G8OtherFile();
                g8OtherFile.Name = xmlNodeAttachment.ReadAttribute("文件名称");
                g8OtherFile.Path = xmlNodeAttachment.ReadAttribute("文件路径");
                g8OtherFile.Size = xmlNodeAttachment.ReadAttribute("文件序号");
                g8OtherList.Add(g8OtherFile);
            }
            // The list is built completely first and then swapped into 导入附件列表 with one Clear and
            // AddRange inside GApplication.Invoke.
            GApplication.Invoke(() =>
            {
                StructureModel<GModel>.Current.导入附件列表.Clear();
                StructureModel<GModel>.Current.导入附件列表.AddRange(g8OtherList);

            });



            //文件判断和定义
            DModel.Current.是否技术标暗标 = false;
            // Only 投标文件格式 elements directly under 投标文件信息 are checked, and the match is the exact
            // string "true". The first hit sets the flag and ends the loop.
            foreach (XmlNode node in PN_Section.SelectNodes("投标文件信息/投标文件格式"))
            {
                if (node.ReadNodeAttribute("是否暗标文件") == "true")
                {
                    DModel.Current.是否技术标暗标 = true;
                    break;
                }
            }
            // The bid is treated as double-envelope if either the bid-file info or any opening
            // table carries 信封='2'.
            DModel.Current.是否双信封开标 = PN_Section.SelectNodes("投标文件信息[@信封='2']").Count > 0 || PN_Section.SelectNodes("开标一览表组成/开标一览表[@信封='2']").Count > 0;

            //开标一览表组成
            //开标参数
            List<G8Item> g8OpenBidItems = new List<G8Item>();
            // 开标信息来源 is split on commas without trimming, and the sources are tried in order. The
            // first source that produces any items ends the loop. For example, "本地配置,招标文件" with an
            // empty local list falls through to the tender file, and an entry with a leading space
            // matches neither source.
            foreach (var type in StructureModel<GModel>.Current.开标信息来源.Split(','))
            {
                if (type == "本地配置") //1本地配置
                {
                    // The local items are copied into a separate list first. That is what lets
                    // them survive the Clear of 开标信息 further down, which re-adds this same list.
                    foreach (G8Item local in StructureModel<GModel>.Current.开标信息)
                    {
                        g8OpenBidItems.Add(local);
                    }
                    if (g8OpenBidItems.Count > 0)
                    {
                        break;
                    }
                }
                if (type == "招标文件") //招标文件
                {
                    // Each child of an 开标一览表 is cast to XmlElement by the foreach. A child that is
                    // text or a comment would throw, so the package must hold only elements there.
                    foreach (XmlElement xmlNodeOB in PN_Section.SelectNodes("开标一览表组成/开标一览表"))
                    {
                        foreach (XmlElement xmlNodeOB2 in xmlNodeOB)
                        {
                            G8Item commonWordOpenBID = new G8Item();

                            commonWordOpenBID.Code = xmlNodeOB2.ReadAttribute("明细序号");
                            // Stage and the 评审阶段 tag come from the parent table's 信封 attribute,
                            // not from the item itself, so every item in one table gets the same
                            // envelope.
                            commonWordOpenBID.Stage = xmlNodeOB.ReadAttribute("信封").ToSafeInt(); //从哪个信封获取到的数据
                            commonWordOpenBID.Name = xmlNodeOB2.ReadAttribute("明细名称");
                            commonWordOpenBID.Text = xmlNodeOB2.ReadAttribute("明细名称");
                            commonWordOpenBID.From = "BidOpening";
                            commonWordOpenBID.Type = "1";
                            // A missing 明细单位 becomes an empty string in Unit. The tag added below
                            // still receives the raw value.
                            commonWordOpenBID.Unit = xmlNodeOB2.ReadAttribute("明细单位") == null ? "" : xmlNodeOB2.ReadAttribute("明细单位");
                            commonWordOpenBID.Tags.Add(new Tag("Type", "1")); //eb
                            commonWordOpenBID.Tags.Add(new Tag("明细序号", xmlNodeOB2.ReadAttribute("明细序号")));//g7
                            commonWordOpenBID.Tags.Add(new Tag("明细名称", xmlNodeOB2.ReadAttribute("明细名称")));//g7
                            commonWordOpenBID.Tags.Add(new Tag("明细类型", xmlNodeOB2.ReadAttribute("明细类型")));//g7
                            commonWordOpenBID.Tags.Add(new Tag("明细单位", xmlNodeOB2.ReadAttribute("明细单位")));//g7
                            commonWordOpenBID.Tags.Add(new Tag("评审阶段", xmlNodeOB.ReadAttribute("信封")));//g7从哪个信封获取到的数据
                            g8OpenBidItems.Add(commonWordOpenBID);
                        }

                    }
                    if (g8OpenBidItems.Count > 0)
                    {
                        break;
                    }
                }
            }

            // The collected items replace 开标信息 in one step inside GApplication.Invoke.
            GApplication.Invoke(() =>
            {
                StructureModel<GModel>.Current.开标信息.Clear();
                StructureModel<GModel>.Current.开标信息.AddRange(g8OpenBidItems);
            });


            List<G8Item> g8Items = new List<G8Item>();
            // ReadBaoJiaList returns the nested quote items as a flat, depth-first list with
            // catalog tags "1", "1.1" and so on.
            g8Items = ReadBaoJiaList("", PN_Section.SelectNodes("报价明细/报价明细列表"));
            StructureModel<GModel>.Current.报价信息.Clear();
            StructureModel<GModel>.Current.报价信息.AddRange(g8Items);

            //对投标文件信息进行编制
            List<Dictionary<string, string>> fileinfos = new List<Dictionary<string, string>>();
            ObservableCollection<DocumentNode> allTemplateFiles = new ObservableCollection<DocumentNode>();
            // With a single envelope, top-level files are numbered "1", "2", and so on. With two
            // envelopes, synthetic parents "1 第一阶段" and "2 第二阶段" are added, and each envelope's
            // files are numbered under them, for example "1.1", "1.2", "2.1".
            if (!(PN_Section.SelectNodes("投标文件信息[@信封='2']").Count > 0))
            {
                allTemplateFiles = ReadTemplateTree("", true, PN_Section.SelectNodes("投标文件信息/投标文件格式"));
            }
            else
            {
                // The stage parents get no OutFile and no tags. In the signature pass they only
                // appear as file-less headers added through FindAllParents.
                DocumentNode documentNodeItem = new DocumentNode("1", "第一阶段");
                allTemplateFiles.Add(documentNodeItem);
                allTemplateFiles.AddRange(ReadTemplateTree("1.", true, PN_Section.SelectNodes("投标文件信息[@信封='1']/投标文件格式")));
                documentNodeItem = new DocumentNode("2", "第二阶段");
                allTemplateFiles.Add(documentNodeItem);
                allTemplateFiles.AddRange(ReadTemplateTree("2.", true, PN_Section.SelectNodes($"投标文件信息[@信封='2']/投标文件格式")));
            }

            StructureModel<GModel>.Current.编制文件.Clear();
            // The flat list is ordered by catalog and passed through MountChild before it replaces
            // 编制文件.
            StructureModel<GModel>.Current.编制文件.AddRange(allTemplateFiles.SortByCatalog().MountChild());




            // 编制清单 is emptied for every package. Only 清单类型 "2" rebuilds it, so for other types
            // 是否有工程量清单 below ends up false.
            StructureModel<GModel>.Current.编制清单.Clear();
            //对清单进行构造
            if (PN_Section.ReadNodeAttribute("清单类型") == "2")
            {
                ObservableCollection<DocumentNode> testDocumentnodes = new ObservableCollection<DocumentNode>();
                // The bill is numbered after the bid files. For example, 3 single-envelope files
                // give "4", and a double-envelope package with 2 second-envelope files gives
                // "2.3".
                string strcatalogBQ = "";
                //遍历招标文件设置中，是否存在双信封
                if (!(PN_Section.SelectNodes("投标文件信息[@信封='2']").Count > 0))
                {
                    //若不存在双信封，则从第二个序号开始，添加对应的招标文件设置投标文件组成的数量
                    strcatalogBQ = (PN_Section.SelectNodes("投标文件信息/投标文件格式").Count + 1).ToString();
                }
                else
                {
                    //若存在双信封，从2.1开始序号，
                    strcatalogBQ = "2." + (PN_Section.SelectNodes($"投标文件信息[@信封='2']/投标文件格式").Count + 1).ToString();
                }
                //添加已标价工程量清单
                DocumentNode documentNodeItem = new DocumentNode(strcatalogBQ, "已标价工程量清单");
                // The bill parent is the only node here whose OutFile requires a signature. Its
                // three children get no OutFile and receive the parent's Tags instance itself, not
                // a copy.
                documentNodeItem.OutFile = new G7Document { DocumentID = documentNodeItem.CalcDocumentID(), IsNeedSignature = true };
                testDocumentnodes.Add(documentNodeItem);
                testDocumentnodes.Add(new DocumentNode($"{documentNodeItem.Catalog}.1", "封面") { Tags = documentNodeItem.Tags });
                //约定存储的路径
                string coverPath = Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "投标清单", "封面.html");
                // If the solution already holds 投标清单\封面.html, the cover uses it as an HTML
                // template. Otherwise the cover is a PDF that the bidder must import.
                if (File.Exists(coverPath))
                {
                    testDocumentnodes.Last().FileSegment = new 清单封面节点 { DocumentID = testDocumentnodes.Last().CalcDocumentID(), Template = Path.Combine("投标清单", "封面.html"), ZbTemplateMark = "" };
                }
                else
                {
                    testDocumentnodes.Last().FileSegment = new PDF节点 { DocumentID = testDocumentnodes.Last().CalcDocumentID(), MustImport = true, Edit = false, ZbTemplateMark = "" };
                }

                // 总说明 is an optional PDF that cannot be edited, while the 投标清单 node requires an
                // import limited to the region's bill-file extensions.
                testDocumentnodes.Add(new DocumentNode($"{documentNodeItem.Catalog}.2", "总说明") { Tags = documentNodeItem.Tags });
                testDocumentnodes.Last().FileSegment = new PDF节点 { DocumentID = testDocumentnodes.Last().CalcDocumentID(), MustImport = false, Edit = false, ZbTemplateMark = "" };
                testDocumentnodes.Add(new DocumentNode($"{documentNodeItem.Catalog}.3", "投标清单") { Tags = documentNodeItem.Tags });
                testDocumentnodes.Last().FileSegment = new 清单节点 { DocumentID = testDocumentnodes.Last().CalcDocumentID(), MustImport = true, Extensions = ServiceManager.Region.扩展名.投标清单文件, ZbTemplateMark = "" };


                StructureModel<GModel>.Current.编制清单.AddRange(testDocumentnodes.SortByCatalog().MountChild());
            }
            // The flag follows whether 编制清单 is non-empty after this step, which is true only for
            // 清单类型 "2".
            DataModel<DModel>.Current.是否有工程量清单 = StructureModel<GModel>.Current.编制清单.Count > 0;
            {
                // When a node tagged 类型 "技术标文件" with children is reached, its catalog is
                // remembered. Its direct children then get an unsigned OutFile, unable to sign
                // when the technical bid is anonymous, and they inherit the parent's tags when
                // they have none. This relies on the parent being enumerated before its children.
                string techCatalog = "";
                foreach (DocumentNode node in StructureModel<GModel>.Current.编制文件.ToArray())
                {
                    if (node.Tags.TagValue("类型") == "技术标文件" && node.HasChild) techCatalog = node.Catalog;
                    var parent = StructureModel<GModel>.Current.编制文件.FindParent(node);
                    if (!string.IsNullOrEmpty(techCatalog) && parent != null && parent.Catalog == techCatalog)
                    {
                        if (node.OutFile == null) node.OutFile = new G7Document { DocumentID = node.CalcDocumentID(), IsNeedSignature = false, IsUnableSignature = DataModel<DModel>.Current.是否技术标暗标 };
                        // ReadTemplateTree tags only top-level nodes, so without this copy the
                        // children of a technical file would have no 类型 tag and would fall through
                        // to the non-technical branch below.
                        if (node.Tags.Count <= 0) node.Tags = parent.Tags;
                    }
                }
                // Nodes without an OutFile are skipped. A technical parent with children loses its
                // OutFile in the model itself and becomes a file-less header, so its children are
                // signed one by one. For other nodes, any ancestors not yet in the list are added
                // first as headers. For example, "1.1" adds "1 第一阶段" before itself.
                var list = new ObservableCollection<SignatureNode>();
                foreach (DocumentNode node in StructureModel<GModel>.Current.编制文件.ToArray())
                {
                    if (node.OutFile == null) continue;
                    if (node.Tags.TagValue("类型") == "技术标文件")
                    {
                        if (node.HasChild)
                        {
                            node.OutFile = null;
                            list.Add(new SignatureNode() { Catalog = node.Catalog, Title = node.Title, OutFile = null });
                        }
                        else
                        {
                            list.Add(new SignatureNode() { Catalog = node.Catalog, Title = node.Title, OutFile = node.OutFile });
                        }
                    }
                    else
                    {
                        foreach (var parent in StructureModel<GModel>.Current.编制文件.FindAllParents(node)?.Where(p => list.Find(p.Catalog) == null))
                        {
                            list.Add(new SignatureNode() { Catalog = parent.Catalog, Title = parent.Title });
                        }
                        list.Add(new SignatureNode() { Catalog = node.Catalog, Title = node.Title, OutFile = node.OutFile });
                    }
                }
                // Bill nodes are merged the same way. Only the bill parent has an OutFile, so it
                // is the one bill entry that carries a file.
                foreach (DocumentNode node in StructureModel<GModel>.Current.编制清单.ToArray())
                {
                    if (node.OutFile == null) continue;
                    foreach (var parent in StructureModel<GModel>.Current.编制清单.FindAllParents(node)?.Where(p => list.Find(p.Catalog) == null))
                    {
                        list.Add(new SignatureNode { Catalog = parent.Catalog, Title = parent.Title });
                    }
                    list.Add(new SignatureNode { Catalog = node.Catalog, Title = node.Title, OutFile = node.OutFile });
                }
                // The merged list is sorted by catalog, mounted, and swapped into 签章文件 inside
                // GApplication.Invoke.
                GApplication.Invoke(() =>
                {
                    StructureModel<GModel>.Current.签章文件.Clear();
                    StructureModel<GModel>.Current.签章文件.AddRange(list.SortByCatalog().MountChild());
                });
            }


        }

        /// <summary>
        /// 读取模板树
        /// </summary>
        /// <param name="mainIdx"></param>
        /// <param name="isMainLevel"></param>
        /// <param name="list"></param>
        /// <returns></returns>
        ObservableCollection<DocumentNode> ReadTemplateTree(string mainIdx, bool isMainLevel, XmlNodeList list)
        {
            // Each entry gets the catalog mainIdx plus its position, so with mainIdx "1." the
            // entries become "1.1", "1.2". Its children are then read recursively with prefix
            // "1.1." and appended right after it, which gives a depth-first flat list.
            ObservableCollection<DocumentNode> files = new ObservableCollection<DocumentNode>();
            int subindex = 0; //0.1.1.(0++)

            foreach (XmlNode item in list) //文件节点名称
            {
                // The title is the trimmed 文件节点名称 and is null when the attribute is absent.
                DocumentNode node = new DocumentNode(mainIdx + (++subindex), item.ReadAttribute("文件节点名称")?.Trim());

                string bname = DataModel<DModel>.Current.范本名称;
                // The lookup key joins the current 范本名称 and the node name, for example
                // "<范本名称>_<节点名称>". Both import methods set 范本名称 before this method runs.
                string name = string.Format("{0}_{1}", bname, item.ReadNodeAttribute("文件节点名称"));

                // Node types "0" and "3" get no FileSegment, but they still get a catalog, are
                // added to the list, and have their children read.
                if (item.ReadNodeAttribute("文件节点类型") == "0") // 文件节点
                {
                    ;//暂时不处理文件节点
                }
                else if (item.ReadNodeAttribute("文件节点类型") == "1") //文档节点
                {
                    bool isNeedImport = item.ReadAttribute("投标人是否必须导入", "true").ToSafeBoolean();//是否必须导入 
                    
                    if (!string.IsNullOrEmpty(item.ReadNodeAttribute("文件路径")))//选择指定类型的文档
                    {
                        // A type "1" node with a 文件路径 gets its own copy of the template under
                        // 示范文本, named by its DocumentID plus the source extension. The source
                        // file's MD5 is kept in ZbTemplateMark.
                        string templatePath = Path.Combine(UnZipDir, EnsureInUnZipDir(item.ReadNodeAttribute("文件路径")));
                        node.FileSegment = new PDF节点 { DocumentID = node.CalcDocumentID(), MustImport = isNeedImport, Template = Path.Combine("示范文本", node.CalcDocumentID() + Path.GetExtension(templatePath)), ZbTemplateMark = SecurityHelper.MD5FileHash(templatePath) };
                        GFileHelper.FileCopy(templatePath, NodeExtensions.TemplateFilePath(node.FileSegment));
                    }
                    else //没有指定类型的文档
                    {
                        // Without a 文件路径, the node gets a PDF节点 with no template and an empty
                        // mark, and MustImport taken from 投标人是否必须导入.
                        if (isNeedImport) //如果投标人必须导入【PDF】文件
                        {
                            node.FileSegment = new PDF节点 { DocumentID = node.CalcDocumentID(), MustImport = isNeedImport, Template = null, ZbTemplateMark = "" };
                        }
                        else
                        {
                            node.FileSegment = new PDF节点 { DocumentID = node.CalcDocumentID(), MustImport = isNeedImport, Template = null, ZbTemplateMark = "" };

                        }
                    }
                }
                else if (item.ReadNodeAttribute("文件节点类型") == "2")
                {
                    // A type "2" node becomes an HTML节点 only when G7EnumDic.范本 has the key.
                    // Otherwise it has no FileSegment.
                    if (G7EnumDic.范本.ContainsKey(name))
                    {
                        node.FileSegment = new HTML节点 { DocumentID = node.CalcDocumentID(), Template = Path.Combine("示范文本", G7EnumDic.范本[name]), ZbTemplateMark = "", PageModelType = "0" };
                    }
                }

                else if (item.ReadNodeAttribute("文件节点类型") == "3")
                {

                }
                // Only top-level entries get an OutFile and tags. Recursive calls pass false, so
                // nested entries get these only later from the technical-file step in the import
                // methods.
                if (isMainLevel)
                {
                   

                    bool isSign = item.ReadAttribute("投标人是否必须签章", "false").ToSafeBoolean();
                    bool isUnSignState = item.ReadAttribute("是否暗标文件", "false").ToSafeBoolean();


                    // A file that is both anonymous and required to be signed produces only a
                    // warning; the import continues and IsNeedSignature stays true.
                    if (isUnSignState & isSign)
                        GMessageHelper.ShowWarningInfo("招标文件设置了技术标暗标需要签章，会导致工具无法签章，请联系招标代理。");


                    node.OutFile = new G7Document { DocumentID = node.CalcDocumentID(), IsNeedSignature = isSign };
                    string bidClass = item.ReadNodeAttribute("文件类型");

                    //评审阶段 : "1"
                    string stageScore = "";
                    // Files in a single-envelope package ("" prefix) and in the first envelope
                    // ("1.") get stage "1"; any other prefix gets stage "2".
                    if (mainIdx == "" || mainIdx == "1.")
                        stageScore = "1";
                    else
                        stageScore = "2";

                    node.Tags.Add(new Tag("文件节点名称", item.ReadNodeAttribute("文件节点名称")));//g7
                    // Stored as lower-case "true" or "false" text.
                    node.Tags.Add(new Tag("是否暗标", isUnSignState.ToSafeString("").ToLower()));//g7
                    node.Tags.Add(new Tag("类型", bidClass)); //eb 通过该字段判断整节点是否是技术标
                    node.Tags.Add(new Tag("评审阶段", stageScore)); //eb 通过该字段判断是第一阶段还是第二阶段的文件

                }
                files.Add(node);


                // Recursion passes the node's ChildNodes and the dotted prefix, so a grandchild of
                // "2" becomes "2.1.1".
                files.AddRange(ReadTemplateTree(mainIdx + subindex + ".", false, item.ChildNodes));
            }

            return files;

        }

        /// <summary>
        /// 读取报价列表
        /// </summary>
        /// <param name="mainIdx"></param>
        /// <param name="list"></param>
        /// <returns></returns>
        List<G8Item> ReadBaoJiaList(string mainIdx, XmlNodeList list)
        {
            // Numbering and recursion work as in ReadTemplateTree: each item gets a catalog tag
            // such as "1" or "1.2", and its children follow it directly in the returned list.
            List<G8Item> vms = new List<G8Item>();
            int subindex = 0;
            foreach (XmlNode node in list)
            {
                //eb可以双向绑定的项目
                G8Item commonwordItem = new G8Item();
                commonwordItem.Code = node.ReadAttribute("报价序号");
                commonwordItem.Name = node.ReadAttribute("报价名称");
                commonwordItem.Text = node.ReadAttribute("报价名称");
                // Every quote item is marked with From "报价明细". Code and the 报价序号 tag both keep the
                // package's own 报价序号, which is separate from the generated catalog.
                commonwordItem.From = "报价明细";
                commonwordItem.Unit = node.ReadAttribute("报价单位");

                //g7可以双向绑定的字段
                commonwordItem.Tags.Add(new Tag("catalog", mainIdx + (++subindex)));//g7需要的值
                commonwordItem.Tags.Add(new Tag("报价ID", node.ReadAttribute("报价ID")));//g7
                commonwordItem.Tags.Add(new Tag("报价序号", node.ReadAttribute("报价序号")));
                commonwordItem.Tags.Add(new Tag("报价形式", node.ReadAttribute("报价形式")));//g7
                commonwordItem.Tags.Add(new Tag("报价方式", node.ReadAttribute("报价方式")));//g7
                commonwordItem.Tags.Add(new Tag("是否需响应", node.ReadAttribute("是否需响应")));//g7
                commonwordItem.Tags.Add(new Tag("最高限价单位", node.ReadAttribute("最高限价单位")));//g7


                vms.Add(commonwordItem);
                vms.AddRange(ReadBaoJiaList(mainIdx + subindex + ".", node.ChildNodes));

            }
            return vms;
        }


        /// <summary>
        /// Works in this order: unzip into 答疑文件\&lt;hash&gt;, validate the package, and check that
        /// it belongs to the current project. Then the same package is unzipped again into
        /// 招标书\&lt;hash&gt;, and the models are rebuilt from it. If validation or the project check
        /// fails, the models stay unchanged.
        /// </summary>
        public void ImportAndUpdateDY(string zbfile)
        {
            UnZipZBFolder = Path.Combine("答疑文件", MD5Helper.GetMD5FromString(zbfile));
            GFileHelper.DirectoryDelete(UnZipDir);
            ZipHelper.UnZipFile(zbfile, UnZipDir);

            //检查文件有效性
            string structurepath = Path.Combine(UnZipDir, "structure.xml");
            // The validation steps match ImportToDB, but the paths are resolved against the 答疑文件
            // folder set just above.
            if (string.IsNullOrEmpty(structurepath) || !File.Exists(structurepath)) throw new G7Exception("文件不符合规范，缺少Structure.xml");

            string ProjectFilePath = Path.Combine(UnZipDir, "Project.xml");
            if (string.IsNullOrEmpty(ProjectFilePath) || !File.Exists(ProjectFilePath)) throw new G7Exception("文件不符合规范，缺少Project.xml");

            XmlDocument dstDoc = new XmlDocument();
            dstDoc.Load(structurepath);
            //获取数据文件
            string txtXMLPath = dstDoc.ReadXPathNodeAttribute("文件组成/文件[@文件标识='1']", "文件路径").AsFilePath();
            if (string.IsNullOrEmpty(txtXMLPath)) throw new G7Exception("文件不符合规范，没有指定招投数据接口！");
            string sourceXmlPath = Path.Combine(UnZipDir, EnsureInUnZipDir(txtXMLPath));
            if (!File.Exists(sourceXmlPath)) throw new G7Exception("文件不符合规范，缺少招投数据接口文件！");
            //获取数据模板文件
            string templotxtXMLPath = dstDoc.ReadXPathNodeAttribute("文件组成/文件[@文件标识='3']", "文件路径").AsFilePath();
            if (string.IsNullOrEmpty(templotxtXMLPath)) throw new G7Exception("文件不符合规范，没有指定招投数据接口！");
            string templatetxtXMLPath = Path.Combine(UnZipDir, EnsureInUnZipDir(templotxtXMLPath));
            if (!File.Exists(templatetxtXMLPath)) throw new G7Exception("文件不符合规范，缺少招投数据接口文件！");
            //获取文件PDF
            string pdfName = Path.GetFileNameWithoutExtension(dstDoc.ReadXPathNodeAttribute("文件组成/文件[@文件标识='2']", "文件名称"));
            string pdfTemPath = dstDoc.ReadXPathNodeAttribute("文件组成/文件[@文件标识='2']", "文件路径").AsFilePath();
            pdfTemPath = pdfTemPath.Replace("/", "\\");

            if (string.IsNullOrEmpty(pdfTemPath)) throw new G7Exception("文件不符合规范，没有指定招标文件PDF！");
            if (!File.Exists(Path.Combine(UnZipDir, EnsureInUnZipDir(pdfTemPath)))) throw new G7Exception("文件不符合规范，缺少招标文件PDF！");


            //判断是否同一个项目（方式：招标项目编号判断）
            {
                XmlDocument xmlDocument = new XmlDocument();
                xmlDocument.Load(sourceXmlPath);
                XmlNode node = xmlDocument.SelectSingleNode("项目信息");
                // The package's 招标项目编号 must equal the stored 项目编号, otherwise the update stops
                // before any model is changed.
                if (node.ReadAttribute("招标项目编号") != DModel.Current.ReadValue("项目编号")) throw new G7Exception("招标文件和答疑文件的【招标项目编号】不同，非同一个项目！");
            }

            // From here on, UnZipDir points at 招标书\<MD5 of this package's path>. The XML paths
            // computed above are already fixed strings, so the documents loaded below still come
            // from the 答疑文件 copy, while the stored file entries point into this folder.
            UnZipZBFolder = Path.Combine("招标书", MD5Helper.GetMD5FromString(zbfile));
            GFileHelper.DirectoryDelete(UnZipDir);
            ZipHelper.UnZipFile(zbfile, UnZipDir);


            //加载信息
            XmlDocument docProject = new XmlDocument();
            docProject.Load(ProjectFilePath);
            XmlDocument dstEngineering = new XmlDocument();
            dstEngineering.Load(sourceXmlPath);
            XmlDocument templateEngineering = new XmlDocument(); //投标文件格式的结构文件
            templateEngineering.Load(templatetxtXMLPath);

            //读取项目节点信息
            XmlNode PN_Project = dstEngineering.SelectSingleNode("项目信息");
            //读取标段节点信息
            XmlNode PN_Section = dstEngineering.SelectSingleNode("项目信息//标段信息");
            if (dstEngineering.SelectNodes("项目信息//标段信息").Count > 1)
            {
                var biaoDuanList = (ServiceManager.g7JsAdapter.business as JsBusinessAdapter).init.BiaoDuan;
                foreach (XmlNode node in dstEngineering.SelectNodes("项目信息//标段信息"))
                {
                    biaoDuanList.Add(new BiaoDuanItem
                    {
                        id = node.ReadNodeAttribute("标段统一交易标识码"),
                        code = node.ReadNodeAttribute("标段编号"),
                        name = node.ReadNodeAttribute("标段名称")
                    });

                }
                if (!GMessageHelper.ShowDialogWithBg(ServiceManager.CreateWindow(new WebBrowserDialogPageModel("business", LocalWeb.ResourcePath("Resource/selectPackage.html"), 800, 700, "请选择标段（包）创建文件："))))
                {
                    throw new Exception("新建失败，没有选择标段（包）！");
                }
                PN_Section = dstEngineering.SelectSingleNode($"项目信息//标段信息[@标段编号='{(ServiceManager.g7JsAdapter.business as JsBusinessAdapter).init.SelectedBiaoDuan.code}']");
            }

            //更新本地信息
            G7EnumDic.InitTemplates();
            //拷贝招标文件
            GFileHelper.FileCopy(zbfile, Path.Combine(UnZipDir, "招标文件" + Path.GetExtension(zbfile)));

            //输入信息
            DataModel<DModel>.Current.招标文件位置 = Path.Combine(UnZipZBFolder, "招标文件" + Path.GetExtension(zbfile));
            DataModel<DModel>.Current.创建时间 = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
            // The update also creates a new 工程标识 and resets the public key, just as a first import
            // does.
            DataModel<DModel>.Current.工程标识 = Guid.NewGuid().ToString();
            DataModel<DModel>.Current.招标加密公钥 = "";
            // Unlike ImportToDB, the field list is cleared first and ends with 评标办法编号 and 评标办法名称
            // instead of 资审办法名称.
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

            {

                List<文件项> list_文件 = new List<文件项>();
                //招标变动文件
                string orderTimeStamp = Convert.ToInt64((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalMilliseconds).ToString();
                string groupGUID = GuidHelper.GetGuidN();
                // The file list is built as in ImportToDB, except that the first entry is titled
                // 招标文件 instead of 资审文件. No MD5 is written here; the bill check further down does
                // the comparing.
                文件项 projectFile = new 文件项
                {
                    标题 = "招标文件",
                    路径 = Path.Combine(UnZipZBFolder, pdfTemPath),
                    类型 = EFileSort.招标正文,
                    Order_TimeStamp = orderTimeStamp,
                    Group_GUID = groupGUID,
                    一级菜单标题 = "招标文件"
                };
                list_文件.Add(projectFile);
                if (PN_Section.ReadNodeAttribute("清单类型") == "3")
                {
                    if (PN_Section.SelectNodes("招标清单文件/清单文件信息列表") != null)
                    {
                        foreach (XmlNode node in PN_Section.SelectNodes("招标清单文件/清单文件信息列表"))
                        {
                            projectFile = new 文件项
                            {
                                标题 = node.ReadNodeAttribute("文件名称"),
                                路径 = Path.Combine(UnZipZBFolder, EnsureInUnZipDir(node.ReadNodeAttribute("文件路径").Replace("/", "\\"))),
                                类型 = EFileSort.清单附件,
                                Order_TimeStamp = orderTimeStamp,
                                Group_GUID = groupGUID,
                                一级菜单标题 = "招标文件"
                            };
                            list_文件.Add(projectFile);
                        }
                    }

                }

                if (PN_Section.ReadNodeAttribute("清单类型") == "2")
                {
                    foreach (XmlNode node in PN_Section.SelectNodes("招标清单文件/清单文件信息列表"))
                    {
                        projectFile = new 文件项
                        {
                            标题 = node.ReadNodeAttribute("文件名称"),
                            路径 = Path.Combine(UnZipZBFolder, EnsureInUnZipDir(node.ReadNodeAttribute("文件路径").Replace("/", "\\"))),
                            Order_TimeStamp = orderTimeStamp,
                            Group_GUID = groupGUID,
                            一级菜单标题 = "招标文件"
                        };
                        switch (node.ReadNodeAttribute("文件类型"))
                        {
                            case "1": //清单正文
                                projectFile.类型 = EFileSort.清单正文;
                                break;
                            case "2": //清单附件
                                projectFile.类型 = EFileSort.清单附件;
                                break;
                        }
                        list_文件.Add(projectFile);

                    }
                }
                // The new file list replaces 招标文件集 inside GApplication.Invoke. The MD5 check
                // further down reads this collection to find the last 清单附件.
                GApplication.Invoke(() =>
                {
                    DataModel<DModel>.Current.招标文件集.Clear();
                    DataModel<DModel>.Current.招标文件集.AddRange(list_文件);
                });
            }



            //工程相关
            DModel.Current.WriteValue("项目统一交易标识码", PN_Project.ReadNodeAttribute("项目统一交易标识码"));  //招标平台用，可以忽略


            //项目信息
            DModel.Current.地区 = PN_Project.ReadNodeAttribute("项目所属区域");
            DModel.Current.招标文件标识 = PN_Project.ReadNodeAttribute("招标文件标识");
            DModel.Current.项目编号 = PN_Project.ReadNodeAttribute("招标项目编号");
            DModel.Current.项目名称 = PN_Project.ReadNodeAttribute("招标项目名称");
            //标段信息
            DModel.Current.WriteValue("标段统一交易标识码", PN_Section.ReadNodeAttribute("标段统一交易标识码"));
            DModel.Current.标段编号 = PN_Section.ReadNodeAttribute("标段编号");
            DModel.Current.标段名称 = PN_Section.ReadNodeAttribute("标段名称");
            DModel.Current.招标人 = docProject.SelectSingleNode("项目信息/招标人")?.InnerText;
            DModel.Current.招标代理 = docProject.SelectSingleNode("项目信息/招标代理")?.InnerText;
            DModel.Current.范本编号 = PN_Project.ReadNodeAttribute("范本模板编号");
            DModel.Current.范本名称 = PN_Project.ReadNodeAttribute("范本模板名称");
            // The evaluation method code and name are written as typed properties here, while
            // ImportToDB stores the name through WriteValue under 资审办法名称.
            DModel.Current.评标办法编号 = PN_Section.ReadNodeAttribute("评标办法模板编号");
            DModel.Current.评标办法名称 = PN_Section.ReadNodeAttribute("评标办法模板名称");
            DModel.Current.KVDB["文件标识编码"] = docProject.SelectSingleNode("项目信息/文件标识编码")?.InnerText;
            DModel.Current.是否接受联合体投标 = PN_Section.ReadNodeAttribute("是否接受联合体").ToSafeBoolean(); //是否接受联合体

            //文件判断和定义
            DModel.Current.是否技术标暗标 = false;
            foreach (XmlNode node in PN_Section.SelectNodes("投标文件信息/投标文件格式"))
            {
                if (node.ReadNodeAttribute("是否暗标文件") == "true")
                {
                    DModel.Current.是否技术标暗标 = true;
                    break;
                }
            }
            DModel.Current.是否双信封开标 = PN_Section.SelectNodes("投标文件信息[@信封='2']").Count > 0 || PN_Section.SelectNodes("开标一览表组成/开标一览表[@信封='2']").Count > 0;

            //开标一览表组成
            //开标参数
            List<G8Item> g8OpenBidItems = new List<G8Item>();
            // The opening-table sources are handled exactly as in ImportToDB: the first source
            // that yields items wins, and local items are copied out before the collection is
            // cleared.
            foreach (var type in StructureModel<GModel>.Current.开标信息来源.Split(','))
            {
                if (type == "本地配置") //1本地配置
                {
                    foreach (G8Item local in StructureModel<GModel>.Current.开标信息)
                    {
                        g8OpenBidItems.Add(local);
                    }
                    if (g8OpenBidItems.Count > 0)
                    {
                        break;
                    }
                }
                if (type == "招标文件") //招标文件
                {
                    foreach (XmlElement xmlNodeOB in PN_Section.SelectNodes("开标一览表组成/开标一览表"))
                    {
                        foreach (XmlElement xmlNodeOB2 in xmlNodeOB)
                        {
                            G8Item commonWordOpenBID = new G8Item();

                            commonWordOpenBID.Code = xmlNodeOB2.ReadAttribute("明细序号");
                            commonWordOpenBID.Stage = xmlNodeOB.ReadAttribute("信封").ToSafeInt(); //从哪个信封获取到的数据
                            commonWordOpenBID.Name = xmlNodeOB2.ReadAttribute("明细名称");
                            commonWordOpenBID.Text = xmlNodeOB2.ReadAttribute("明细名称");
                            commonWordOpenBID.From = "BidOpening";
                            commonWordOpenBID.Type = "1";
                            commonWordOpenBID.Unit = xmlNodeOB2.ReadAttribute("明细单位") == null ? "" : xmlNodeOB2.ReadAttribute("明细单位");
                            commonWordOpenBID.Tags.Add(new Tag("Type", "1")); //eb
                            commonWordOpenBID.Tags.Add(new Tag("明细序号", xmlNodeOB2.ReadAttribute("明细序号")));//g7
                            commonWordOpenBID.Tags.Add(new Tag("明细名称", xmlNodeOB2.ReadAttribute("明细名称")));//g7
                            commonWordOpenBID.Tags.Add(new Tag("明细类型", xmlNodeOB2.ReadAttribute("明细类型")));//g7
                            commonWordOpenBID.Tags.Add(new Tag("明细单位", xmlNodeOB2.ReadAttribute("明细单位")));//g7
                            commonWordOpenBID.Tags.Add(new Tag("评审阶段", xmlNodeOB.ReadAttribute("信封")));//g7从哪个信封获取到的数据
                            g8OpenBidItems.Add(commonWordOpenBID);
                        }

                    }
                    if (g8OpenBidItems.Count > 0)
                    {
                        break;
                    }
                }
            }

            GApplication.Invoke(() =>
            {
                StructureModel<GModel>.Current.开标信息.Clear();
                StructureModel<GModel>.Current.开标信息.AddRange(g8OpenBidItems);
            });


            List<G8Item> g8Items = new List<G8Item>();
            g8Items = ReadBaoJiaList("", PN_Section.SelectNodes("报价明细/报价明细列表"));
            StructureModel<GModel>.Current.报价信息.Clear();
            StructureModel<GModel>.Current.报价信息.AddRange(g8Items);

            //对投标文件信息进行编制
            List<Dictionary<string, string>> fileinfos = new List<Dictionary<string, string>>();
            ObservableCollection<DocumentNode> allTemplateFiles = new ObservableCollection<DocumentNode>();
            // The bid-file tree is built the same way as in ImportToDB, and here it replaces 编制文件
            // inside GApplication.Invoke.
            if (!(PN_Section.SelectNodes("投标文件信息[@信封='2']").Count > 0))
            {
                allTemplateFiles = ReadTemplateTree("", true, PN_Section.SelectNodes("投标文件信息/投标文件格式"));
            }
            else
            {
                DocumentNode documentNodeItem = new DocumentNode("1", "第一阶段");
                allTemplateFiles.Add(documentNodeItem);
                allTemplateFiles.AddRange(ReadTemplateTree("1.", true, PN_Section.SelectNodes("投标文件信息[@信封='1']/投标文件格式")));
                documentNodeItem = new DocumentNode("2", "第二阶段");
                allTemplateFiles.Add(documentNodeItem);
                allTemplateFiles.AddRange(ReadTemplateTree("2.", true, PN_Section.SelectNodes($"投标文件信息[@信封='2']/投标文件格式")));
            }

            GApplication.Invoke(() =>
            {
                StructureModel<GModel>.Current.编制文件.Clear();
                StructureModel<GModel>.Current.编制文件.AddRange(allTemplateFiles.SortByCatalog().MountChild());
            });


            //对清单进行构造
            if (PN_Section.ReadNodeAttribute("清单类型") == "2")
            {
                // The bill nodes are built exactly as in ImportToDB. Unlike there, the old 编制清单 is
                // not cleared up front, so its user files can still be found inside the Invoke
                // below.
                ObservableCollection<DocumentNode> testDocumentnodes = new ObservableCollection<DocumentNode>();
                string strcatalogBQ = "";
                //遍历招标文件设置中，是否存在双信封
                if (!(PN_Section.SelectNodes("投标文件信息[@信封='2']").Count > 0))
                {
                    //若不存在双信封，则从第二个序号开始，添加对应的招标文件设置投标文件组成的数量
                    strcatalogBQ = (PN_Section.SelectNodes("投标文件信息/投标文件格式").Count + 1).ToString();
                }
                else
                {
                    //若存在双信封，从2.1开始序号，
                    strcatalogBQ = "2." + (PN_Section.SelectNodes($"投标文件信息[@信封='2']/投标文件格式").Count + 1).ToString();
                }
                //添加已标价工程量清单
                DocumentNode documentNodeItem = new DocumentNode(strcatalogBQ, "已标价工程量清单");
                documentNodeItem.OutFile = new G7Document { DocumentID = documentNodeItem.CalcDocumentID(), IsNeedSignature = true };
                testDocumentnodes.Add(documentNodeItem);
                testDocumentnodes.Add(new DocumentNode($"{documentNodeItem.Catalog}.1", "封面") { Tags = documentNodeItem.Tags });
                //约定存储的路径
                string coverPath = Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "投标清单", "封面.html");
                if (File.Exists(coverPath))
                {
                    testDocumentnodes.Last().FileSegment = new 清单封面节点 { DocumentID = testDocumentnodes.Last().CalcDocumentID(), Template = Path.Combine("投标清单", "封面.html"), ZbTemplateMark = "" };
                }
                else
                {
                    testDocumentnodes.Last().FileSegment = new PDF节点 { DocumentID = testDocumentnodes.Last().CalcDocumentID(), MustImport = true, Edit = false, ZbTemplateMark = "" };
                }

                testDocumentnodes.Add(new DocumentNode($"{documentNodeItem.Catalog}.2", "总说明") { Tags = documentNodeItem.Tags });
                testDocumentnodes.Last().FileSegment = new PDF节点 { DocumentID = testDocumentnodes.Last().CalcDocumentID(), MustImport = false, Edit = false, ZbTemplateMark = "" };
                testDocumentnodes.Add(new DocumentNode($"{documentNodeItem.Catalog}.3", "投标清单") { Tags = documentNodeItem.Tags });
                testDocumentnodes.Last().FileSegment = new 清单节点 { DocumentID = testDocumentnodes.Last().CalcDocumentID(), MustImport = true,Extensions = ServiceManager.Region.扩展名.投标清单文件, ZbTemplateMark = "" };

                GApplication.Invoke(() =>
                {
                    string userFilesPath = "";
                    string sourceFilesPath = "";
                    // Before the bill nodes are replaced, the paths of any user bill file and user
                    // source file on the existing 清单节点 are saved. If several nodes have them, the
                    // last one wins, and they stay empty strings when there are none.
                    foreach (DocumentNode node in StructureModel<GModel>.Current.编制清单.ToArray())
                    {
                        if (node.FileSegment != null && node.FileSegment is 清单节点)
                        {
                            var tnode = node.FileSegment as 清单节点;
                            if (tnode.HasUserFile) userFilesPath = tnode.UserFilePath();
                            if (tnode.HasUserSourceFile) sourceFilesPath = tnode.UserSourceFilePath();
                        }
                    }
                    StructureModel<GModel>.Current.编制清单.Clear();
                    StructureModel<GModel>.Current.编制清单.AddRange(testDocumentnodes.SortByCatalog().MountChild());
                    foreach (文件项 node in DModel.Current.招标文件集)
                    {
                        // Only the last 清单附件 in 招标文件集 is hashed, the same one whose hash
                        // ImportToDB kept. The Last call cannot fail here, because this branch is
                        // only reached for a 清单附件.
                        if (node.类型 == EFileSort.清单附件 && node == DModel.Current.招标文件集.Last(p => p.类型 == EFileSort.清单附件))
                        {
                            string md5 = SecurityHelper.MD5FileHash(Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, node.路径));
                            // The stored hash decides whether the bidder's bill work survives. If
                            // the package ships the same bill file, the hashes match and nothing
                            // is deleted. If the file differs, the new hash is stored and the
                            // saved user files, the node outputs and the PDF user files are
                            // removed.
                            if (DModel.Current.ReadValue("招标清单MD5码") != md5)
                            {
                                DModel.Current.WriteValue("招标清单MD5码", md5);
                                GFileHelper.FileDelete(userFilesPath);
                                GFileHelper.FileDelete(sourceFilesPath);
                                foreach (var delnode in StructureModel<GModel>.Current.编制清单.ToArray())
                                {
                                    if (delnode.OutFile != null && delnode.OutFile.HasOutFile) delnode.OutFile.ClearAndDeleteOutFile();
                                    if (delnode.FileSegment != null && delnode.FileSegment is PDF节点) (delnode.FileSegment as PDF节点).ClearAndDeleteUserFileUserSourceFile();
                                }

                                // The cover import flag, the generated cover PDF, the cover
                                // fields, the item info and all consistency and calculation check
                                // results and states are reset, so the bill has to be imported and
                                // checked again.
                                DataModel<DModel>.Current.清单封面已导入 = false;
                                GFileHelper.FileDelete(Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "投标清单", "封面.html.pdf"));
                                DataModel<DModel>.Current.投标总价 = "";
                                DataModel<DModel>.Current.清单投标人 = "";
                                DataModel<DModel>.Current.清单封面编制日期 = "";
                                DataModel<DModel>.Current.清单招标人名称 = "";
                                DataModel<DModel>.Current.投标总价 = "";
                                DataModel<DModel>.Current.清单投标人法定代表人或其授权人 = "";
                                DataModel<DModel>.Current.投标编制人 = "";
                                DataModel<DModel>.Current.清单标段名称 = "";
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

                                // The bill page is flagged for a forced refresh, and the
                                // file-changed and bill-file-changed events are raised after the
                                // reset.
                                DModel.Current.WriteValue("强制刷新清单页面", "是");
                                GCache.RaiseFileChanged();
                                GCache.RaiseBQFileChanged();
                            }
                        }
                    }
                });
            }
            // The flag is computed right after the Invoke above is queued. It reads whatever 编制清单
            // holds at this point.
            DataModel<DModel>.Current.是否有工程量清单 = StructureModel<GModel>.Current.编制清单.Count > 0;
            {
                // From here the technical-file handling and the building of the signature tree
                // repeat the steps at the end of ImportToDB, using the rebuilt 编制文件 and 编制清单.
                string techCatalog = "";
                foreach (DocumentNode node in StructureModel<GModel>.Current.编制文件.ToArray())
                {
                    if (node.Tags.TagValue("类型") == "技术标文件" && node.HasChild) techCatalog = node.Catalog;
                    var parent = StructureModel<GModel>.Current.编制文件.FindParent(node);
                    if (!string.IsNullOrEmpty(techCatalog) && parent != null && parent.Catalog == techCatalog)
                    {
                        if (node.OutFile == null) node.OutFile = new G7Document { DocumentID = node.CalcDocumentID(), IsNeedSignature = false, IsUnableSignature = DataModel<DModel>.Current.是否技术标暗标 };
                        if (node.Tags.Count <= 0) node.Tags = parent.Tags;
                    }
                }
                var list = new ObservableCollection<SignatureNode>();
                foreach (DocumentNode node in StructureModel<GModel>.Current.编制文件.ToArray())
                {
                    if (node.OutFile == null) continue;
                    if (node.Tags.TagValue("类型") == "技术标文件")
                    {
                        if (node.HasChild)
                        {
                            node.OutFile = null;
                            list.Add(new SignatureNode() { Catalog = node.Catalog, Title = node.Title, OutFile = null });
                        }
                        else
                        {
                            list.Add(new SignatureNode() { Catalog = node.Catalog, Title = node.Title, OutFile = node.OutFile });
                        }
                    }
                    else
                    {
                        foreach (var parent in StructureModel<GModel>.Current.编制文件.FindAllParents(node)?.Where(p => list.Find(p.Catalog) == null))
                        {
                            list.Add(new SignatureNode() { Catalog = parent.Catalog, Title = parent.Title });
                        }
                        list.Add(new SignatureNode() { Catalog = node.Catalog, Title = node.Title, OutFile = node.OutFile });
                    }
                }
                foreach (DocumentNode node in StructureModel<GModel>.Current.编制清单.ToArray())
                {
                    if (node.OutFile == null) continue;
                    foreach (var parent in StructureModel<GModel>.Current.编制清单.FindAllParents(node)?.Where(p => list.Find(p.Catalog) == null))
                    {
                        list.Add(new SignatureNode { Catalog = parent.Catalog, Title = parent.Title });
                    }
                    list.Add(new SignatureNode { Catalog = node.Catalog, Title = node.Title, OutFile = node.OutFile });
                }
                GApplication.Invoke(() =>
                {
                    StructureModel<GModel>.Current.签章文件.Clear();
                    StructureModel<GModel>.Current.签章文件.AddRange(list.SortByCatalog().MountChild());
                });
            }

        }



         
        /// <summary>
        /// Builds an "电子保函" node placed after the direct children of parentcatalog. The candidates
        /// are catalogs that start with parentcatalog plus "." and have exactly one more dot. For
        /// parent "3", "3.1" and "3.2" qualify and "3.1.1" does not. CalcContinueCatalog(true)
        /// turns them into the new catalog.
        /// </summary>
        DocumentNode CreateFixedGuaranteeDocumentNodeAtLastChild(ObservableCollection<DocumentNode> list, string parentcatalog)
        {
            DocumentNode node = new DocumentNode(list.Where(p => p.Catalog.StartsWith($"{parentcatalog}.") && p.Catalog.IndexsOf('.').Count == parentcatalog.IndexsOf('.').Count + 1).CalcContinueCatalog(true), "电子保函");
            node.Tags.Add(new Tag("FileLx", "12"));
            node.Tags.Add(new Tag("DisplayType", "25"));
            // The node requires a PDF import and uses a template under 示范文本 named by its
            // DocumentID with a .pdf extension. Its OutFile does not require a signature.
            node.FileSegment = new PDF节点 { DocumentID = node.CalcDocumentID(), MustImport = true, Template = Path.Combine("示范文本", $"{node.CalcDocumentID()}.pdf"), ZbTemplateMark = SecurityHelper.MD5StringHash("") };  //空的MD5
            node.OutFile = new G7Document { DocumentID = node.CalcDocumentID(), IsNeedSignature = false };
            return node;
        }

        /// <summary>
        /// Throws G7Exception when relativePath, combined with UnZipDir and normalised, lands
        /// outside the unzip folder, for example "..\..\x". Otherwise it returns relativePath
        /// unchanged, so callers can combine it with either UnZipDir or UnZipZBFolder.
        /// </summary>
        private string EnsureInUnZipDir(string relativePath)
        {
            // The base is normalised to end in exactly one separator. Without it, base "…\abc"
            // would also accept a sibling such as "…\abc2\f.xml".
            string baseDir = Path.GetFullPath(UnZipDir).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            // GetFullPath resolves ".." segments. A rooted relativePath replaces UnZipDir in
            // Path.Combine, so absolute paths are checked against the base as well.
            string fullPath = Path.GetFullPath(Path.Combine(UnZipDir, relativePath));
            // The prefix test ignores case, which matches how Windows paths compare.
            if (!fullPath.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase)) throw new G7Exception("文件不符合规范，文件路径超出文件包范围！");
            return relativePath;
        }
    }
}
