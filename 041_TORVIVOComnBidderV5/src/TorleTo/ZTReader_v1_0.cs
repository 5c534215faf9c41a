/*
 * Imports a packaged tender file into the current solution. ImportToDB turns the package into a
 * temp file, unpacks it into a folder under the solution's work directory, and then fills the
 * shared DataModel and StructureModel singletons from the XML and document files found there. The
 * steps depend on their order: InportTemplateAndFile fills 招标文件集, which the 清单 branch of
 * CreateDocumentNodesFromXmlElement later reads, and InportXmlToDB sets 范本名称, which the HTML
 * template lookup keys on. Each builder collects its items in a local list and then swaps them
 * into a shared collection inside GApplication.Invoke. XML files are read through LoadXmlDocument,
 * so a missing file stops the import with an exception.
 */
using TORVIVO.Framework;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Xml;
using TORVIVO.ComnBQItemToPDF;

namespace TORVIVO.ComnBidderV5.TorleTo
{
    /// <summary>
    /// Reader for one package layout behind IComnReader; its only own state is the unpack folder
    /// name, and everything else it produces lands in the global models.
    /// </summary>
    public class ZTReader_v1_0 : IComnReader
    {
        /// <summary>
        /// Absolute unpack folder: the current solution's WorkDir joined with UnZipZBFolder,
        /// recomputed on each read so it follows whichever solution is current; UnZipZBFolder must
        /// be set first, as ImportToDB does.
        /// </summary>
        public string UnZipDir
        {
            get { return Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, UnZipZBFolder); }
        }

        /// <summary>
        /// Folder name relative to the work directory; paths stored in the models use this relative
        /// form, such as "招标书\招标文件集\x.pdf", while file copies use UnZipDir.
        /// </summary>
        public string UnZipZBFolder { get; private set; }

        /// <summary>
        /// Full import: rebuilds the unpack folder, writes header values and default 招标信息 rows,
        /// then runs the three builders. Anything left in the unpack folder from an earlier import
        /// is deleted.
        /// </summary>
        public void ImportToDB(string zbfile)
        {
            // Runs before any template lookup so G7EnumDic.范本 is ready when
            // CreateDocumentNodesFromXmlElement reads it.
            G7EnumDic.InitTemplates();
            // Must be assigned before any UnZipDir access below, since UnZipDir is built from it.
            UnZipZBFolder = "招标书";
            // The package is not unzipped directly: ReverseBytes writes from zbfile to this fresh
            // GUID-named temp path, and that temp file is what UnZipFile reads.
            string path = Path.Combine(Path.GetTempPath(), GuidHelper.GetGuid());
            TORVIVO.Framework.GFileHelper.ReverseBytes(zbfile, path);
            // Delete then create leaves an empty folder for the unpacked content.
            TORVIVO.Framework.GFileHelper.DirectoryDelete(UnZipDir, 5);
            TORVIVO.Framework.GFileHelper.DirectoryCreate(UnZipDir, 5);
            TORVIVO.Framework.ZipHelper.UnZipFile(path, UnZipDir);
            // A copy of the original package is kept inside the unpack folder; 招标文件位置 records it
            // relative to the work directory.
            TORVIVO.Framework.GFileHelper.FileCopy(zbfile, Path.Combine(UnZipDir, Path.GetFileName(zbfile)), 5);
            TORVIVO.Framework.DataModel<ComnBidderV5.DModel>.Current.招标文件位置 = Path.Combine(UnZipZBFolder, Path.GetFileName(zbfile));
            // Local time in a sortable form with a literal 'T' between date and time and no zone
            // offset.
            TORVIVO.Framework.DataModel<ComnBidderV5.DModel>.Current.创建时间 = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
            // Each import gets a new 工程标识, so importing the same package twice yields two
            // different identifiers.
            TORVIVO.Framework.DataModel<ComnBidderV5.DModel>.Current.工程标识 = Guid.NewGuid().ToString();
            TORVIVO.Framework.DataModel<ComnBidderV5.DModel>.Current.招标加密公钥 = "";
            TORVIVO.Framework.DataModel<ComnBidderV5.DModel>.Current.招标文件标识 = "";
            // The six default rows are added only when 招标信息 is empty, so an existing list is kept
            // as it is.
            if (TORVIVO.Framework.StructureModel<ComnBidderV5.GModel>.Current.招标信息.Count <= 0)
            {
                TORVIVO.Framework.StructureModel<ComnBidderV5.GModel>.Current.招标信息.Add(new G8Item("项目编号"));
                TORVIVO.Framework.StructureModel<ComnBidderV5.GModel>.Current.招标信息.Add(new G8Item("项目名称"));
                TORVIVO.Framework.StructureModel<ComnBidderV5.GModel>.Current.招标信息.Add(new G8Item("标段编号"));
                TORVIVO.Framework.StructureModel<ComnBidderV5.GModel>.Current.招标信息.Add(new G8Item("标段名称"));
                TORVIVO.Framework.StructureModel<ComnBidderV5.GModel>.Current.招标信息.Add(new G8Item("招标人"));
                TORVIVO.Framework.StructureModel<ComnBidderV5.GModel>.Current.招标信息.Add(new G8Item("招标代理"));
            }
            this.InportTemplateAndFile();
            this.InportXmlToDB();
            this.InportDocumentsAndSignature();
        }

        /// <summary>
        /// Always throws; this reader has no 答疑 import.
        /// </summary>
        public void ImportAndUpdateDY(string zbfile)
        {
            throw new Exception("该项目不支持答疑，无法导入");
        }

        /// <summary>
        /// Builds 招标文件集 from Menu.xml. Each menu except the three excluded names contributes its
        /// PDF when that file exists, copied under 招标文件集 as the file-safe menu name plus the PDF's
        /// extension. A frmQingDan menu is typed 清单正本 and also pulls the 清单ZB attachment; if its
        /// PDF is missing it still gets the attachment entry.
        /// </summary>
        private void InportTemplateAndFile()
        {
            ObservableCollection<TORVIVO.ComnBidderV5.文件项> list = new ObservableCollection<TORVIVO.ComnBidderV5.文件项>();
            foreach (XmlElement xmlElement in LoadXmlDocument(Path.Combine(UnZipDir, "Menu.xml")).SelectNodes("//menu"))
            {
                string text = xmlElement.GetAttribute("name").Trim();
                if (!(text == "生成招标文件") && !(text == "证件扫描件") && !(text == "招标信息"))
                {
                    // Marks the bill menu: decides 清单正本 versus 附件 and triggers the attachment step
                    // below.
                    bool flag = xmlElement.GetAttribute("form").Trim() == "frmQingDan";
                    // The pdf attribute is resolved inside the Pdf subfolder; a value that leads
                    // outside the unpack folder throws instead of being copied.
                    string text2 = this.CombineInUnZipDir("Pdf", xmlElement.GetAttribute("pdf").Trim());
                    if (File.Exists(text2))
                    {
                        // The copy target and the stored 路径 use the same format, so both name the
                        // same file; for a menu "工程量清单" with pdf "a.pdf", both end in
                        // 招标文件集\工程量清单.pdf when the name needs no replacing.
                        TORVIVO.Framework.GFileHelper.FileCopy(text2, Path.Combine(UnZipDir, "招标文件集", string.Format("{0}{1}", text.ToSafeFileName(' '), Path.GetExtension(text2))), 5);
                        list.Add(new TORVIVO.ComnBidderV5.文件项
                        {
                            一级菜单标题 = "招标文件",
                            类型 = (flag ? TORVIVO.ComnBidderV5.EFileSort.清单正本 : TORVIVO.ComnBidderV5.EFileSort.附件),
                            标题 = text,
                            路径 = Path.Combine(UnZipZBFolder, "招标文件集", string.Format("{0}{1}", text.ToSafeFileName(' '), Path.GetExtension(text2)))
                        });
                    }
                    if (flag)
                    {
                        // ZtbAttachment.xml is loaded for each frmQingDan menu, and
                        // LoadXmlDocument throws if it is absent, so a bill menu requires that
                        // file even when it has no 清单ZB field.
                        XmlElement xmlElement2 = this.LoadXmlDocument(Path.Combine(UnZipDir, "Xml", "ZtbAttachment.xml")).SelectSingleNode("//field[@name='清单ZB']") as XmlElement;
                        if (xmlElement2 != null)
                        {
                            // This file attribute is relative to the unpack root, not to the Pdf
                            // subfolder.
                            string text3 = this.CombineInUnZipDir(xmlElement2.GetAttribute("file").Trim());
                            if (File.Exists(text3))
                            {
                                // Saved beside the PDF as "{menu}-附件{ext}"; its 类型 清单附件 is what
                                // CreateDocumentNodesFromXmlElement searches for when hashing the
                                // bill attachment.
                                TORVIVO.Framework.GFileHelper.FileCopy(text3, Path.Combine(UnZipDir, "招标文件集", string.Format("{0}-附件{1}", text.ToSafeFileName(' '), Path.GetExtension(text3))), 5);
                                list.Add(new TORVIVO.ComnBidderV5.文件项
                                {
                                    一级菜单标题 = "招标文件",
                                    类型 = TORVIVO.ComnBidderV5.EFileSort.清单附件,
                                    标题 = string.Format("{0}-附件", text.ToSafeFileName(' ')),
                                    路径 = Path.Combine(UnZipZBFolder, "招标文件集", string.Format("{0}-附件{1}", text.ToSafeFileName(' '), Path.GetExtension(text3)))
                                });
                            }
                        }
                    }
                }
            }
            // Clear and refill run in one Invoke call, so the previous 招标文件集 is replaced, not
            // merged.
            TORVIVO.Framework.GApplication.Invoke(new Action(delegate ()
            {
                TORVIVO.Framework.DataModel<ComnBidderV5.DModel>.Current.招标文件集.Clear();
                TORVIVO.Framework.DataModel<ComnBidderV5.DModel>.Current.招标文件集.AddRange(list);
            }));
        }

        /// <summary>
        /// Copies project fields from ProMenu.xml into DModel; a missing field leaves its property
        /// null through ?. rather than throwing. Then sets the template name and builds 开标信息 from
        /// the configured sources.
        /// </summary>
        private void InportXmlToDB()
        {
            XmlDocument xmlDocument = this.LoadXmlDocument(Path.Combine(UnZipDir, "Xml", "ProMenu.xml"));
            TORVIVO.Framework.DataModel<ComnBidderV5.DModel>.Current.地区 = TORVIVO.Framework.ServiceManager.Region.地区.名称;
            // The XML field names differ from the model names here: 项目编号 comes from 项目编码, and 招标人
            // below from 建设单位.
            TORVIVO.Framework.DataModel<ComnBidderV5.DModel>.Current.项目编号 = xmlDocument.SelectSingleNode("//field[@name='项目编码']")?.InnerText;
            TORVIVO.Framework.DataModel<ComnBidderV5.DModel>.Current.项目名称 = xmlDocument.SelectSingleNode("//field[@name='项目名称']")?.InnerText;
            TORVIVO.Framework.DataModel<ComnBidderV5.DModel>.Current.标段编号 = xmlDocument.SelectSingleNode("//field[@name='标段编号']")?.InnerText;
            TORVIVO.Framework.DataModel<ComnBidderV5.DModel>.Current.标段名称 = xmlDocument.SelectSingleNode("//field[@name='标段名称']")?.InnerText;
            TORVIVO.Framework.DataModel<ComnBidderV5.DModel>.Current.招标人 = xmlDocument.SelectSingleNode("//field[@name='建设单位']")?.InnerText;
            TORVIVO.Framework.DataModel<ComnBidderV5.DModel>.Current.招标代理 = xmlDocument.SelectSingleNode("//field[@name='招标代理']")?.InnerText;
            TORVIVO.Framework.DataModel<ComnBidderV5.DModel>.Current.范本编号 = "";
            // 范本名称 is region name, industry name, CalcTemplateNameFormXml's category, then "范本";
            // region "A", industry "B" and category "施工" give "AB施工范本", and an empty category
            // gives "AB范本". This string prefixes the template keys.
            TORVIVO.Framework.DataModel<ComnBidderV5.DModel>.Current.范本名称 = string.Format("{0}{1}{2}范本", TORVIVO.Framework.ServiceManager.Region.地区.名称, TORVIVO.Framework.ServiceManager.Region.行业.名称, CalcTemplateNameFormXml());
            TORVIVO.Framework.DataModel<ComnBidderV5.DModel>.Current.评标办法编号 = "";
            TORVIVO.Framework.DataModel<ComnBidderV5.DModel>.Current.评标办法名称 = "";
            // True only when the first node element's ismingan attribute reads "2"; any other
            // value, including the "1" passed as the second argument, gives false.
            TORVIVO.Framework.DataModel<ComnBidderV5.DModel>.Current.是否技术标暗标 = (this.LoadXmlDocument(Path.Combine(UnZipDir, "Xml", "MethodSettingPage.xml"))?.SelectSingleNode("//node") as XmlElement)?.ReadNodeAttribute("ismingan", "1") == "2";
            TORVIVO.Framework.DataModel<ComnBidderV5.DModel>.Current.是否双信封开标 = false;
            TORVIVO.Framework.DataModel<ComnBidderV5.DModel>.Current.开标时间 = "";
            // 评标办法名称 was just set to empty, so the 评标办法名称 row is removed from 招标信息 on each import.
            if (string.IsNullOrEmpty(TORVIVO.Framework.DataModel<ComnBidderV5.DModel>.Current.评标办法名称))
            {
                TORVIVO.Framework.StructureModel<ComnBidderV5.GModel>.Current.招标信息.Remove((G8Item p) => p.Name == "评标办法名称");
            }
            // 开标信息来源 is a comma-separated, ordered list of sources; the first source that yields
            // at least one item ends the loop. With "本地配置,招标文件", existing local items win if there
            // are any, otherwise TenderInfo.xml is read. Unknown names are ignored, and if no
            // source yields items 开标信息 ends up empty.
            List<G8Item> list = new List<G8Item>();
            string[] array = TORVIVO.Framework.StructureModel<ComnBidderV5.GModel>.Current.开标信息来源.Split(new char[]
            {
                ','
            });
            foreach (string a in array)
            {
                if (a == "本地配置")
                {
                    // list holds the same item objects, so clearing 开标信息 below does not lose them
                    // before AddRange puts them back.
                    foreach (G8Item item in TORVIVO.Framework.StructureModel<ComnBidderV5.GModel>.Current.开标信息)
                    {
                        list.Add(item);
                    }
                    if (list.Count > 0)
                    {
                        break;
                    }
                }
                if (a == "招标文件")
                {
                    // One item per field in TenderInfo.xml: Name comes from ConvertOpeningSort on
                    // key and name, Text from name, and visibility and read-only from custom and
                    // readonly, with false as fallback.
                    foreach (XmlElement xmlElement in this.LoadXmlDocument(Path.Combine(UnZipDir, "Xml", "TenderInfo.xml")).SelectNodes("//field"))
                    {
                        G8Item g8Item = new G8Item();
                        g8Item.Name = ComnBidderV5.TorleToComn.ConvertOpeningSort(xmlElement.ReadAttribute("key", null), xmlElement.ReadAttribute("name", null));
                        g8Item.Text = xmlElement.ReadAttribute("name", null);
                        g8Item.From = "BidOpening";
                        g8Item.IsVisable = xmlElement.ReadAttribute("custom", null).ToSafeBoolean(false);
                        g8Item.IsReadonly = xmlElement.ReadAttribute("readonly", null).ToSafeBoolean(false);
                        g8Item.Unit = "";
                        g8Item.Tags.Add(new Tag("name", xmlElement.ReadAttribute("name", null)));
                        g8Item.Tags.Add(new Tag("key", xmlElement.ReadAttribute("key", null)));
                        g8Item.Tags.Add(new Tag("Type", "1"));
                        list.Add(g8Item);
                        // Non-empty field text is written into DModel at once under the item's
                        // Name as its initial value.
                        if (!string.IsNullOrEmpty(xmlElement.InnerText))
                        {
                            TORVIVO.Framework.DataModel<ComnBidderV5.DModel>.Current.WriteValue(g8Item.Name, xmlElement.InnerText);
                        }
                    }
                    if (list.Count > 0)
                    {
                        break;
                    }
                }
            }
            TORVIVO.Framework.GApplication.Invoke(new Action(delegate ()
            {
                TORVIVO.Framework.StructureModel<ComnBidderV5.GModel>.Current.开标信息.Clear();
                TORVIVO.Framework.StructureModel<ComnBidderV5.GModel>.Current.开标信息.AddRange(list);
            }));
        }

        /// <summary>
        /// Builds the 编制文件 tree from TenderMenu.xml, then derives 签章文件 from the nodes that carry an
        /// OutFile in both 编制文件 and 编制清单.
        /// </summary>
        private void InportDocumentsAndSignature()
        {
            ObservableCollection<DocumentNode> observableCollection = new ObservableCollection<DocumentNode>();
            XmlDocument xmlDocument = this.LoadXmlDocument(Path.Combine(UnZipDir, "TenderMenu.xml"));
            // num is increased before use, so the first menu gets "1.02", and skipped frmFile or
            // frmCheckFile menus still use up a number: menus A, frmFile, B give A "1.02" and B
            // "1.04".
            int num = 1;
            foreach (XmlElement xmlElement in xmlDocument.SelectNodes("//menu"))
            {
                int num2 = num;
                num = num2 + 1;
                string a = xmlElement.GetAttribute("form").Trim();
                if (!(a == "frmFile") && !(a == "frmCheckFile"))
                {
                    observableCollection.AddRange(this.CreateDocumentNodesFromXmlElement(string.Format("1.{0}", num.ToString("00")), xmlElement));
                }
            }
            TORVIVO.Framework.GApplication.Invoke(new Action(delegate ()
            {
                TORVIVO.Framework.StructureModel<ComnBidderV5.GModel>.Current.编制文件.Clear();
                // CreateDocumentNodesFromXmlElement returns flat lists; the combined list is
                // ordered by catalog and passed through MountChild before being stored.
                TORVIVO.Framework.StructureModel<ComnBidderV5.GModel>.Current.编制文件.AddRange(observableCollection.SortByCatalog<DocumentNode>().MountChild<DocumentNode>());
            }));
            // For each node with an OutFile, its parents not yet in the list (looked up by
            // Catalog) are added first as title-only entries without OutFile, then the node
            // itself. Children "1.02.01" and "1.02.02" under "1.02" thus give 1.02 once, followed
            // by both children.
            ObservableCollection<SignatureNode> list = new ObservableCollection<SignatureNode>();
            foreach (DocumentNode documentNode in TORVIVO.Framework.StructureModel<ComnBidderV5.GModel>.Current.编制文件.ToArray<DocumentNode>())
            {
                if (documentNode.OutFile != null)
                {
                    ObservableCollection<DocumentNode> observableCollection2 = TORVIVO.Framework.StructureModel<ComnBidderV5.GModel>.Current.编制文件.FindAllParents(documentNode);
                    IEnumerable<DocumentNode> enumerable = (observableCollection2 != null) ? observableCollection2.Where((DocumentNode p) => list.Find(p.Catalog) == null) : null;
                    foreach (DocumentNode documentNode2 in enumerable)
                    {
                        list.Add(new SignatureNode
                        {
                            Catalog = documentNode2.Catalog,
                            Title = documentNode2.Title
                        });
                    }
                    list.Add(new SignatureNode
                    {
                        Catalog = documentNode.Catalog,
                        Title = documentNode.Title,
                        OutFile = documentNode.OutFile
                    });
                }
            }
            // Same derivation for 编制清单, sharing the list, so a parent already added from 编制文件 is
            // not added again.
            foreach (DocumentNode documentNode3 in TORVIVO.Framework.StructureModel<ComnBidderV5.GModel>.Current.编制清单.ToArray<DocumentNode>())
            {
                if (documentNode3.OutFile != null)
                {
                    ObservableCollection<DocumentNode> observableCollection3 = TORVIVO.Framework.StructureModel<ComnBidderV5.GModel>.Current.编制清单.FindAllParents(documentNode3);
                    IEnumerable<DocumentNode> enumerable2 = (observableCollection3 != null) ? observableCollection3.Where((DocumentNode p) => list.Find(p.Catalog) == null) : null;
                    foreach (DocumentNode documentNode4 in enumerable2)
                    {
                        list.Add(new SignatureNode
                        {
                            Catalog = documentNode4.Catalog,
                            Title = documentNode4.Title
                        });
                    }
                    list.Add(new SignatureNode
                    {
                        Catalog = documentNode3.Catalog,
                        Title = documentNode3.Title,
                        OutFile = documentNode3.OutFile
                    });
                }
            }
            TORVIVO.Framework.GApplication.Invoke(new Action(delegate ()
            {
                TORVIVO.Framework.StructureModel<ComnBidderV5.GModel>.Current.签章文件.Clear();
                // Sorted and mounted the same way as 编制文件 before replacing 签章文件.
                TORVIVO.Framework.StructureModel<ComnBidderV5.GModel>.Current.签章文件.AddRange(list.SortByCatalog<SignatureNode>().MountChild<SignatureNode>());
            }));
        }

        /// <summary>
        /// A missing file throws an Exception that names only the file; XmlDocument.Load itself
        /// throws on malformed XML.
        /// </summary>
        private XmlDocument LoadXmlDocument(string xmlpath)
        {
            if (!File.Exists(xmlpath))
            {
                throw new Exception(string.Format("招标文件缺失{0}！", Path.GetFileName(xmlpath)));
            }
            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.Load(xmlpath);
            return xmlDocument;
        }

        /// <summary>
        /// Joins the parts under UnZipDir and returns the absolute path, throwing when the
        /// normalized result lies outside the unpack folder. baseDir ends with a separator so a
        /// sibling such as "...\招标书2\x" fails the prefix test against "...\招标书". Parts ("Pdf",
        /// "..\..\x.pdf") resolve above UnZipDir and throw; the folder itself also throws, because
        /// its full path lacks the trailing separator. Case is ignored.
        /// </summary>
        private string CombineInUnZipDir(params string[] parts)
        {
            string baseDir = Path.GetFullPath(UnZipDir).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(Path.Combine(new[] { UnZipDir }.Concat(parts).ToArray()));
            if (!fullPath.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase))
            {
                throw new Exception(string.Format("招标文件路径无效：{0}", string.Join(Path.DirectorySeparatorChar.ToString(), parts)));
            }
            return fullPath;
        }

        /// <summary>
        /// Recursive: returns a flat list that starts with the node for ele, then any nodes its
        /// form type adds, then the nodes of each child element, numbered "{catalog}.{NN}" from 01.
        /// The xmlnode tag records the element name.
        /// </summary>
        private List<DocumentNode> CreateDocumentNodesFromXmlElement(string catalog, XmlElement ele)
        {
            List<DocumentNode> list = new List<DocumentNode>();
            string attribute = ele.GetAttribute("form").Trim();
            DocumentNode documentNode = new DocumentNode(catalog, ele.GetAttribute("name").Trim());
            list.Add(documentNode);
            documentNode.Tags.Add(new Tag("xmlnode", ele.Name));
            if (attribute == "frmLoadDoc")
            {
                // The Doc file is hashed into ZbTemplateMark and copied to the template path,
                // named from DocumentID plus the source extension under 示范文本.
                string text = this.CombineInUnZipDir("Doc", ele.GetAttribute("file").Trim());
                documentNode.FileSegment = new PDF节点
                {
                    DocumentID = documentNode.CalcDocumentID(),
                    MustImport = true,
                    Template = Path.Combine("示范文本", string.Format("{0}{1}", documentNode.CalcDocumentID(), Path.GetExtension(text))),
                    ZbTemplateMark = SecurityHelper.MD5FileHash(text)
                };
                documentNode.OutFile = new G7Document
                {
                    DocumentID = documentNode.CalcDocumentID(),
                    IsNeedSignature = false
                };
                documentNode.Tags.Add(new Tag("pdf", ele.ReadAttribute("pdf", null).Trim()));
                TORVIVO.Framework.GFileHelper.FileCopy(text, documentNode.FileSegment.TemplateFilePath(), 5);
            }
            if (attribute == "frmQingDan")
            {
                // Reads the 清单附件 entry that InportTemplateAndFile put into 招标文件集; with none, the
                // mark stays empty.
                TORVIVO.ComnBidderV5.文件项 文件项 = TORVIVO.Framework.DataModel<ComnBidderV5.DModel>.Current.招标文件集.FirstOrDefault((TORVIVO.ComnBidderV5.文件项 p) => p.类型 == TORVIVO.ComnBidderV5.EFileSort.清单附件);
                string mark = (文件项 == null) ? "" : TORVIVO.Framework.SecurityHelper.MD5FileHash(文件项.FilePath());
                documentNode.FileSegment = new 清单节点
                {
                    DocumentID = documentNode.CalcDocumentID(),
                    MustImport = true,
                    Extensions = TORVIVO.Framework.ServiceManager.Region.扩展名.投标清单文件,
                    ZbTemplateMark = mark
                };
                documentNode.OutFile = new G7Document
                {
                    DocumentID = documentNode.CalcDocumentID(),
                    IsNeedSignature = false
                };
                documentNode.Tags.Add(new Tag("pdf", ele.ReadAttribute("pdf", null).Trim()));
                // The zbbqfile tag is added only when the 清单ZB file exists, and its path is stored
                // relative to the work directory.
                XmlElement xmlElement = this.LoadXmlDocument(Path.Combine(UnZipDir, "Xml", "ZtbAttachment.xml")).SelectSingleNode("//field[@name='清单ZB']") as XmlElement;
                if (xmlElement != null && File.Exists(this.CombineInUnZipDir(xmlElement.GetAttribute("file").Trim())))
                {
                    documentNode.Tags.Add(new Tag("zbbqfile", Path.Combine(UnZipZBFolder, xmlElement.GetAttribute("file").Trim())));
                }
            }
            if (attribute == "frmCopyFile")
            {
                DocumentNode documentNode2 = new DocumentNode(string.Format("{0}.01", documentNode.Catalog), "原件复印件");
                list.Add(documentNode2);
                int num = 1;
                foreach (XmlElement xmlElement2 in this.LoadXmlDocument(Path.Combine(UnZipDir, "Xml", "CopyFile.xml")).SelectNodes("//field"))
                {
                    int num2 = num;
                    num = num2 + 1;
                    int num3 = num2;
                    string value = xmlElement2.GetAttribute("name").Trim();
                    DocumentNode documentNode3 = new DocumentNode(string.Format("{0}.{1}", documentNode2.Catalog, num3), value);
                    documentNode3.FileSegment = new 自定义节点
                    {
                        DocumentID = documentNode3.CalcDocumentID(),
                        BindForm = "PM_章节文件_WebFile"
                    };
                    documentNode3.OutFile = new G7Document
                    {
                        DocumentID = documentNode3.CalcDocumentID(),
                        IsNeedSignature = false
                    };
                    documentNode3.Tags.Add(new Tag("id", num3.ToString()));
                    documentNode3.Tags.Add(new Tag("name", xmlElement2.GetAttribute("name")));
                    documentNode3.Tags.Add(new Tag("xmlnode", "child"));
                    list.Add(documentNode3);
                }
                DocumentNode documentNode4 = new DocumentNode(string.Format("{0}.02", documentNode.Catalog), "资格审查复印件");
                list.Add(documentNode4);
                int num4 = 1;
                foreach (XmlElement xmlElement3 in this.LoadXmlDocument(Path.Combine(UnZipDir, "Xml", "CopyFileZGSC.xml")).SelectNodes("//field"))
                {
                    string name = xmlElement3.GetAttribute("name").Trim();
                    int num2 = num4;
                    num4 = num2 + 1;
                    int num5 = num2;
                    DocumentNode documentNode5 = new DocumentNode(string.Format("{0}.{1}", documentNode4.Catalog, num5), name);
                    documentNode5.FileSegment = new 自定义节点
                    {
                        DocumentID = documentNode5.CalcDocumentID(),
                        BindForm = "PM_章节文件_WebFile"
                    };
                    documentNode5.OutFile = new G7Document
                    {
                        DocumentID = documentNode5.CalcDocumentID(),
                        IsNeedSignature = false
                    };
                    documentNode5.Tags.Add(new Tag("id", num5.ToString()));
                    documentNode5.Tags.Add(new Tag("name", xmlElement3.GetAttribute("name")));
                    documentNode5.Tags.Add(new Tag("xmlnode", "child"));
                    list.Add(documentNode5);
                }
            }
            if (attribute == "frmLoadHtml" || attribute == "ProjectPerson" || attribute == "ProjectMainPeople" || attribute == "CompanyProject" || attribute == "CompanyProjectIng" || attribute == "Infomations" || attribute == "frmInfo")
            {
                string text2 = ele.GetAttribute("file").Trim();
                // A file attribute ending in ".xml" (compared case-sensitively) is resolved under
                // Xml, any other under Html.
                string text3 = this.CombineInUnZipDir(text2.EndsWith(".xml") ? "Xml" : "Html", text2);
                // Lines are joined without line breaks and spaces are removed before hashing, so
                // changes only in spaces or line breaks leave the mark unchanged; tabs still
                // count.
                string mark2 = SecurityHelper.MD5StringHash(string.Join("", File.ReadAllLines(text3)).Replace(" ", ""));
                string key = string.Format("{0}_{1}", TORVIVO.Framework.DataModel<ComnBidderV5.DModel>.Current.范本名称, documentNode.Title);
                // Two lookups: the general key "{范本名称}_{Title}", then the content-specific
                // "{范本名称}_{Title}_{mark}". When both match, the second overwrites the first, so
                // one exact file version can map to its own template.
                if (G7EnumDic.范本.ContainsKey(key))
                {
                    documentNode.FileSegment = new HTML节点
                    {
                        DocumentID = documentNode.CalcDocumentID(),
                        Template = Path.Combine("示范文本", G7EnumDic.范本[key]),
                        ZbTemplateMark = mark2
                    };
                }
                key = string.Format("{0}_{1}_{2}", TORVIVO.Framework.DataModel<ComnBidderV5.DModel>.Current.范本名称, documentNode.Title, mark2);
                if (G7EnumDic.范本.ContainsKey(key))
                {
                    documentNode.FileSegment = new HTML节点
                    {
                        DocumentID = documentNode.CalcDocumentID(),
                        Template = Path.Combine("示范文本", G7EnumDic.范本[key]),
                        ZbTemplateMark = mark2
                    };
                }
                // In develop mode the content-specific key and the source file name are recorded
                // in TMP_ZB_TEMPLATE\范本.json (new keys only) and the source is copied there, so
                // unmatched templates are captured instead of stopping the import.
                if (ServiceManager.IsInDevelop)
                {
                    TORVIVO.Framework.GFileHelper.DirectoryCreate(Path.Combine(UnZipDir, "TMP_ZB_TEMPLATE"), 5);
                    string text4 = Path.Combine(UnZipDir, "TMP_ZB_TEMPLATE", "范本.json");
                    Dictionary<string, string> dictionary = File.Exists(text4) ? JsonHelper.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(text4, Encoding.UTF8)) : new Dictionary<string, string>();
                    if (!dictionary.ContainsKey(key))
                    {
                        dictionary.Add(key, Path.GetFileName(text3));
                        File.WriteAllText(Path.Combine(UnZipDir, "TMP_ZB_TEMPLATE", "范本.json"), JsonHelper.SerializeObject(dictionary, true), Encoding.UTF8);
                    }
                    TORVIVO.Framework.GFileHelper.FileCopy(text3, Path.Combine(UnZipDir, "TMP_ZB_TEMPLATE", dictionary[key]), 5);
                }
                // Outside develop mode an unmatched template stops the import; in develop mode the
                // node keeps a null FileSegment but still gets an OutFile below.
                if (documentNode.FileSegment == null && !ServiceManager.IsInDevelop)
                {
                    throw new Exception(string.Format("识别到尚未支持的范本：{0}", Path.GetFileName(text3)));
                }
                documentNode.OutFile = new G7Document
                {
                    DocumentID = documentNode.CalcDocumentID(),
                    IsNeedSignature = false
                };
                documentNode.Tags.Add(new Tag("pdf", ele.ReadAttribute("pdf", null).Trim()));
            }
            // Nested child elements are numbered from 01 with two digits under this node's catalog
            // and expanded through the same method.
            int num6 = 1;
            foreach (XmlElement xmlElement4 in ele.SelectNodes("child"))
            {
                List<DocumentNode> list2 = list;
                string format = "{0}.{1}";
                string catalog2 = documentNode.Catalog;
                int num2 = num6;
                num6 = num2 + 1;
                list2.AddRange(this.CreateDocumentNodesFromXmlElement(string.Format(format, catalog2, num2.ToString("00")), xmlElement4));
            }
            return list;
        }

        /// <summary>
        /// Picks a category from the names of all menu and child elements in TenderMenu.xml by
        /// required name endings, checked in the order 施工, 监理, 设计, 设备采购; the first rule met wins,
        /// and none gives "". Names ending in 施工组织设计 and 拟分包项目情况表 yield "施工" even when the 监理 names
        /// are present too.
        /// </summary>
        private string CalcTemplateNameFormXml()
        {
            List<string> nameList = new List<string>();
            foreach (XmlElement xmlElement in this.LoadXmlDocument(Path.Combine(UnZipDir, "TenderMenu.xml")).SelectNodes("//menu | //child"))
            {
                nameList.Add(xmlElement.ReadAttribute("name", null));
            }
            return nameList.Contains((string p) => p.EndsWith("施工组织设计")) && nameList.Contains((string p) => p.EndsWith("拟分包项目情况表")) ? "施工" : ((nameList.Contains((string p) => p.EndsWith("监理大纲")) && nameList.Contains((string p) => p.EndsWith("监理报酬清单")) && nameList.Contains((string p) => p.EndsWith("监理机构组建"))) ? "监理" : ((nameList.Contains((string p) => p.EndsWith("设计费用清单")) && nameList.Contains((string p) => p.EndsWith("勘察设计工作大纲"))) ? "设计" : ((nameList.Contains((string p) => p.EndsWith("分项报价表")) && nameList.Contains((string p) => p.EndsWith("制造商授权书")) && nameList.Contains((string p) => p.EndsWith("商务和技术偏差表"))) ? "设备采购" : "")));
        }
    }
}
