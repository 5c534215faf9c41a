/*
 * Drives the 江苏盐城 bidding module. CreateModel readies the caches and adapters. SyncDatasFrom
 * parses a tender file, optionally merging a zipped earlier project, and applies a fixed
 * adjustment sequence; ImportAndUpdateDY repeats that sequence on the UI thread after a
 * clarification import. InitWorkBench migrates older projects, revalidates outputs, attaches
 * data-change handlers and builds the navigation. State is shared through the static
 * ServiceManager, DataModel.Current and StructureModel<GModel>.Current. Region branches test
 * substrings of 专业标识, so a longer identifier such as 江苏盐城.房建.施工总承包 must be tested before the
 * shorter one it contains.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Reflection;
using TORVIVO.Framework;
using TORVIVO.ComnBidderV5;
using System.Collections.ObjectModel;
using System.Xml;
using System.IO;
using TORVIVO.CompanyPkg;
using System.Threading;
using System.Windows;
using DataModel = TORVIVO.Framework.DataModel<TORVIVO.ComnBidderV5.DModel>;
using JsYCBidderInfoAdapter = TORVIVO.Bidder.QualaFen.JsYCBidderInfoAdapter;
using frmGuideGBA = TORVIVO.Bidder.QualaFen.frmGuideGBA;

namespace TORVIVO.Bidder.JaldeRa
{
    /// <summary>
    /// Solution module whose overrides are called by the host framework; it declares no fields and
    /// works only through the static services and the current data and structure models.
    /// </summary>
    public class ModuleBidder : GTBSolutionBase
    {
        /// <summary>
        /// Reports the version of the executing assembly, so it follows whatever build this module
        /// is loaded from.
        /// </summary>
        public override String Version { get { return Assembly.GetExecutingAssembly().GetName().Version.ToString(); } }

        /// <summary>
        /// Prepares the data and structure caches and the JS adapter chain for the open project.
        /// The version warning only informs the user and initialisation continues either way; the
        /// IsGBA check comes last, so caches and adapters are already set up when it throws.
        /// </summary>
        public override void CreateModel()
        {
            var project = ServiceManager.SlnService.CurrentSln.Project;
            // Projects whose CreateVers is lower than this build number get the attachment
            // warning; equal or newer ones do not. new Version throws if project.CreateVers is not
            // a dotted version string.
            var runvers = new Version("8.0.1041.21120");
            var createVers = new Version(project.CreateVers);
            if (createVers < runvers)
            {
                GMessageHelper.ShowWarningInfo("因功能升级，历史工程的部分企业附件可能无法显示，可新建-从历史工程创建（选择当前文件）进行更新。");
            }
            // The data cache is initialised before the structure cache and the company library,
            // and InitRunMode runs after them, before IsGBA is read below.
            GCache.Init<DModel>();
            GCache.InitStructure<GModel>();
            G7BRIRALIN.Init();
            G8ComnBidderV5.Init();
            ServiceManager.InitRunMode();
            Geb8JsAdapter g7JsAdapter = ServiceManager.g7JsAdapter;

            // The business adapter receives the bidder-info and issuance adapters and is then
            // attached to the shared g7JsAdapter, replacing whatever business adapter it held.
            JsBusinessAdapter businessAdapter = new JsBusinessAdapter();
            businessAdapter.bidder = new JsYCBidderInfoAdapter();
            businessAdapter.issuance = new RegionJsIssuanceAdapter();
            g7JsAdapter.business = businessAdapter;
            // Non-GBA runs are refused here and again at the start of InitWorkBench.
            if (!ServiceManager.IsGBA)
            {
                throw new Exception("当前不是最新版本，请到http://203.0.113.10:8088/下载盐城最新版本并使用。");
            }
        }

        /// <summary>
        /// Converts the Word template of the priced bill node to a PDF and mounts it as the node's
        /// user file. Only the node titled （四）已标价工程量清单 in 江苏盐城.房建.施工 is touched, and 施工总承包 must be
        /// excluded explicitly because its identifier also contains 江苏盐城.房建.施工; every other node is
        /// skipped.
        /// </summary>
        private void ChangePDF(ObservableCollection<DocumentNode> Nodes)
        {
            foreach (var node in Nodes)
            {
                if (node.FileSegment is PDF节点)
                {
                    bool HasPdfNode = false;
                    string name = node.Title;
                    if (ServiceManager.Region.专业标识.Contains("江苏盐城.房建.施工") && !ServiceManager.Region.专业标识.Contains("江苏盐城.房建.施工总承包"))
                    {
                        HasPdfNode = (name == "（四）已标价工程量清单");
                    }

                    if (HasPdfNode)
                    {
                        var pdfNode = node.FileSegment as PDF节点;
                        // The template path is relative to the project work directory; templates
                        // that are not .doc or .docx are left as they are.
                        string templatePath = Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, pdfNode.Template);
                        if (!GFileHelper.IsDocName(templatePath) && !GFileHelper.IsDocxName(templatePath))
                        {
                            continue;
                        }
                        try
                        {
                            // Each conversion writes to a new GUID-named PDF in the temp folder,
                            // so repeated runs never overwrite one another; the old user and
                            // source files are cleared before the new PDF is committed with the
                            // template as its source.
                            string outPath = Path.Combine(ServiceManager.TempDatas, string.Format("{0}.pdf", GuidHelper.GetGuid()));
                            WordHelper.WordSaveToPDF(templatePath, outPath, true);
                            pdfNode.ClearAndDeleteUserFileUserSourceFile();
                            pdfNode.CommitAndMountUserFile(outPath, templatePath);
                        }
                        catch (Exception ex)
                        {
                            // Any conversion failure is logged with its details and rethrown as a
                            // general message, which stops the calling SyncDatasFrom or
                            // ImportAndUpdateDY sequence at this step.
                            ServiceManager.LogError("Word文件转换到PDF错误：", ex);
                            throw new Exception("Word文件转换到PDF错误，请确认组件安装正常！");
                        }
                    }
                }
            }

        }
        /// <summary>
        /// 重置节点
        /// </summary>
        /// <param name="Nodes"></param>
        private void ResetNodes(ObservableCollection<DocumentNode> Nodes)
        {
            // Uses the same region and title test as ChangePDF, but unmarks the node for import
            // and deletes its Word template and user source file from the work directory. Callers
            // run ChangePDF first, because after this runs the template it converts is gone. Files
            // that do not exist are skipped.
            foreach (var node in Nodes)
            {
                if (node.FileSegment is PDF节点)
                {
                    var pdfNode = node.FileSegment as PDF节点;
                    string name = node.Title;
                    if (ServiceManager.Region.专业标识.Contains("江苏盐城.房建.施工") && !ServiceManager.Region.专业标识.Contains("江苏盐城.房建.施工总承包"))
                    {
                        if (name == "（四）已标价工程量清单")
                        {
                            pdfNode.Import = false;
                            string templatePath = Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, pdfNode.Template);
                            if (File.Exists(templatePath)) GFileHelper.FileDelete(templatePath);
                            string suPdfPath = Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, pdfNode.Documents.UserSourceFile);
                            if (File.Exists(suPdfPath)) GFileHelper.FileDelete(suPdfPath);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes the date into the first KVDB key containing both the table text and the field
        /// text, then stops; if no key matches, nothing is written. Matching is by substring, so
        /// table 投标保证金信用承诺函 with field 信用承诺函日期 also matches 盐城房建施工_投标保证金信用承诺函.投标保证金信用承诺函日期, and the
        /// key that wins depends on KVDB enumeration order.
        /// </summary>
        private void SetTableDate(string table, string field, string date)
        {
            foreach (var item in DataModel.Current.KVDB)
            {
                if (item.Key.Contains(table) && item.Key.Contains(field))
                {
                    DataModel.Current.WriteValue(item.Key, date);
                    break;
                }
            }
        }

        /// <summary>
        /// Stamps today's date into every known date key of the cover, bid letter, authorisation
        /// and declaration pages and into the keyed form fields. Month and day are not zero-padded,
        /// so a single-digit month appears as 3 rather than 03. Fixed keys are written directly,
        /// and table-scoped keys are located through SetTableDate.
        /// </summary>
        private void SetDefaultDate()
        {
            DateTime date = new DateTime();
            date = DateTime.Now;
            string dates = string.Format("{0}年{1}月{2}日", date.Year, date.Month, date.Day);
            DataModel.Current.WriteValue("封面日期", dates);
            DataModel.Current.WriteValue("投标函日期", dates);
            DataModel.Current.WriteValue("投标函附录日期", dates);
            DataModel.Current.WriteValue("委托人日期", dates);
            DataModel.Current.WriteValue("法人日期", dates);
            DataModel.Current.WriteValue("日期", dates);
            DataModel.Current.WriteValue("资格审查封面日期", dates);
            DataModel.Current.WriteValue("商务标封面日期", dates);
            DataModel.Current.WriteValue("经济标封面日期", dates);
            DataModel.Current.WriteValue("技术标1封面日期", dates);
            DataModel.Current.WriteValue("技术标2封面日期", dates);
            DataModel.Current.WriteValue("投标人承诺函日期", dates);
            DataModel.Current.WriteValue("投标函附表日期", dates);
            DataModel.Current.WriteValue("授权委托日期", dates);
            DataModel.Current.WriteValue("法定代表人申明日期", dates);
            DataModel.Current.WriteValue("法定代表人身份证明日期", dates);
            DataModel.Current.WriteValue("法定证明日期", dates);
            DataModel.Current.WriteValue("授权委托书日期", dates);
            DataModel.Current.WriteValue("盐城房建施工_1.03二、商务标(投标函).date1", dates);
            DataModel.Current.WriteValue("盐城房建施工_1.03.02(二)法定代表人身份证明.text9", dates);
            DataModel.Current.WriteValue("盐城房建施工_1.03.03(三)授权委托书.date1", dates);
            DataModel.Current.WriteValue("盐城房建施工_1.04四、法定代表人申明.date1", dates);
            DataModel.Current.WriteValue("盐城房建施工_1.05.1五、投标文件封袋格式.date1", dates);
            DataModel.Current.WriteValue("盐城房建施工_1.05.1五、投标文件封袋格式.date2", dates);

            // These keys exist only when the matching HTML templates are loaded, so they are found
            // by substring; when a template is absent, nothing matches and nothing is written.
            SetTableDate("盐城房建施工_投标保证金信用承诺函", "投标保证金信用承诺函日期", dates);
            SetTableDate("投标保证金信用承诺函", "信用承诺函日期", dates);
            SetTableDate("江苏盐城货物_十一、投标保证金缴纳证明材料", "投标保证金信用承诺函日期", dates);
            SetTableDate("投标保证金缴纳证明材料", "日期", dates);
            SetTableDate("6、投标保证金信用承诺函", "日期", dates);
            SetTableDate("入库信息诚信承诺书", "入库信息诚信承诺书日期", dates);
        }
        /// <summary>
        /// 设置默认值
        /// </summary>
        private void SetDefaultValue()
        {
            // 质量目标 is always 合格. 质量标准 is blanked for any 江苏盐城.房建.施工 profession, including 施工总承包
            // since the test is a substring, and set to 合格 elsewhere. The bid total and the fields
            // in Clear_UNeed_Data are then blanked after import.
            DataModel.Current.质量目标 = "合格";
            if (ServiceManager.Region.专业标识.Contains("江苏盐城.房建.施工"))
                DataModel.Current.WriteValue("质量标准", "");
            else
                DataModel.Current.WriteValue("质量标准", "合格");

            DataModel.Current.WriteValue("投标总报价", "");

            Clear_UNeed_Data();
        }

        /// <summary>
        /// Blanks the guarantee type and the bill cover fields: bidder, representative, preparer,
        /// tenderer, section name, compile date and total. It is called from SetDefaultValue.
        /// </summary>
        private void Clear_UNeed_Data()
        {
            DataModel.Current.WriteValue("保证金类型", "");
            DataModel.Current.WriteValue("投标总价", "");
            DataModel.Current.WriteValue("清单投标人", "");
            DataModel.Current.WriteValue("清单封面编制日期", "");
            DataModel.Current.WriteValue("清单招标人名称", "");
            DataModel.Current.WriteValue("投标总价", "");
            DataModel.Current.WriteValue("清单投标人法定代表人或其授权人", "");
            DataModel.Current.WriteValue("投标编制人", "");
            DataModel.Current.WriteValue("清单标段名称", "");

        }
        /// <summary>
        /// 重新设置唯性验证规则
        /// </summary>
        private void ResetCheckRules()
        {
            //读取本地规则XML
            string rulesPath = Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "示范文本", "Rules.xml");
            // Loads 示范文本/Rules.xml from the work directory. XmlDocument.Load throws if the file is
            // missing or malformed, which aborts the caller before any rule is changed.
            XmlDocument doc = new XmlDocument();
            doc.Load(rulesPath);
            XmlNode root = doc.DocumentElement;

            //取得开标信息中责任人节点
            string cfjZerName = "";
            // Every 报价信息 item with no Item element of the same Name gets a new rule requiring a
            // non-negative decimal, and its data value is blanked. Items that already have a rule
            // keep both their rule and their value, so a later clarification import only adds
            // rules for newly appearing quote items.
            foreach (G8Item item in StructureModel<GModel>.Current.报价信息)
            {
                bool boolNode = false;
                foreach (XmlNode node in root.ChildNodes)
                {
                    if (node.ReadAttribute("Name", null) == item.Name)
                        boolNode = true;
                }

                if (!boolNode)
                {
                    XmlNode node = doc.CreateElement("Item");
                    XmlElement element = (XmlElement)node;
                    element.SetAttribute("Source", "Data");
                    element.SetAttribute("Name", item.Name);
                    element.SetAttribute("Rules", "Required,Decimal13_2,GreaterEqual0");
                    root.AppendChild(node);
                    DataModel.Current.WriteValue(item.Name, "");
                }
            }

            // The first 开标信息 item tagged 明细类型 Z02 supplies the name for a required text rule
            // capped at 200 characters; any later Z02 items are ignored.
            foreach (G8Item item in StructureModel<GModel>.Current.开标信息)
            {
                if (item.Tags.TagValue("明细类型") == "Z02")
                {
                    cfjZerName = item.Name;
                    break;
                }
            }

            //添加
            if (cfjZerName != "")
            {
                // Every existing element with that name has its Rules overwritten, not just the
                // first one; a new element is appended only when none exists. If there is no Z02
                // item, cfjZerName stays empty and this whole step is skipped.
                bool boolNode = false;
                foreach (XmlNode node in root.ChildNodes)
                {
                    if (node.ReadAttribute("Name", null) == cfjZerName)
                    {
                        boolNode = true;
                        XmlElement element = (XmlElement)node;
                        element.SetAttribute("Rules", "Required,MaxLength200");
                    }
                }
                if (!boolNode)
                {
                    XmlNode node = doc.CreateElement("Item");
                    XmlElement element = (XmlElement)node;
                    element.SetAttribute("Source", "Data");
                    element.SetAttribute("Name", cfjZerName);
                    element.SetAttribute("Rules", "Required,MaxLength200");
                    root.AppendChild(node);
                }
            }
            // The document is saved in place before ValidateHelper.Init, so the reinitialised
            // validator reads the updated rules.
            doc.Save(rulesPath);
            ValidateHelper.Init();
        }

        /// <summary>
        /// 修改公路的已标价工程量清单节点的所属章节类型
        /// </summary>
        private void ChangeBQItemChapterType()
        {
            // Used for 公路 and 农业农村 professions. Replaces the PDF segment of each node titled
            // exactly 已标价工程量清单 with a 清单节点 carrying the same DocumentID, template mark and import,
            // edit and must-import flags; no other PDF节点 data is carried over. A node whose
            // segment is no longer a PDF节点, for instance one converted on an earlier import, is
            // skipped.
            foreach (DocumentNode documentNode in StructureModel<GModel>.Current.编制文件)
            {
                if (documentNode.Title == "已标价工程量清单")
                {
                    PDF节点 pdf节点 = documentNode.FileSegment as PDF节点;
                    if (pdf节点 == null) continue;
                    TORVIVO.ComnBidderV5.清单节点 node = new TORVIVO.ComnBidderV5.清单节点
                    {
                        DocumentID = pdf节点.DocumentID,
                        ZbTemplateMark = pdf节点.ZbTemplateMark,
                        Import = pdf节点.Import,
                        Edit = pdf节点.Edit,
                        MustImport = pdf节点.MustImport
                    };
                    documentNode.FileSegment = node;
                }
            }
        }

        private void ChangeStepName()
        {
            // Renames 第一阶段 and 第二阶段 to 第一信封 and 第二信封 in both the compile and signature trees for
            // 公路 professions. Other titles and already-renamed nodes are untouched, so the method
            // can run on every import.
            foreach (var item in StructureModel<GModel>.Current.编制文件)
            {
                if (item.Title == "第一阶段")
                    item.Title = "第一信封";
                else if (item.Title == "第二阶段")
                    item.Title = "第二信封";
            }
            foreach (var item in StructureModel<GModel>.Current.签章文件)
            {
                if (item.Title == "第一阶段")
                    item.Title = "第一信封";
                else if (item.Title == "第二阶段")
                    item.Title = "第二信封";
            }
        }

        /// <summary>
        /// 重置开标项
        /// </summary>
        private void ResetBidOpening()
        {
            // Gives opening items with known 明细类型 codes fixed names: T01 becomes 投标人 and
            // read-only, P01 becomes 项目负责人, Z01 becomes 工期 and Z02 becomes 质量标准. Items with any
            // other code keep their Name, but every item's Text is set equal to its Name, so any
            // differing display text is replaced.
            foreach (TORVIVO.ComnBidderV5.G8Item item in TORVIVO.Framework.StructureModel<TORVIVO.ComnBidderV5.GModel>.Current.开标信息)
            {
                string Type = item.Tags.TagValue("明细类型");
                string name = item.Name;

                if (Type == "T01")
                {
                    name = "投标人";
                    item.IsReadonly = true;
                }
                else if (Type == "P01")
                {
                    name = "项目负责人";
                }
                else if (Type == "Z01")
                {
                    name = "工期";
                }
                else if (Type == "Z02")
                {
                    name = "质量标准";
                }
                item.Name = name;
                item.Text = name;


            }
        }

        /// <summary>
        /// Builds a project from a tender file (zbfile), optionally merging an earlier project
        /// archive (hisfile). It then applies the shared adjustment sequence, saves and logs. A
        /// missing tender file throws before anything changes, while a blank or missing hisfile
        /// means no merge rather than an error.
        /// </summary>
        public override void SyncDatasFrom(string zbfile, string bidder, string hisfile)
        {
            bool mergeHisFile = false;
            if (!File.Exists(zbfile)) throw new FileNotFoundException(string.Format("文件[{0}]不存在", Path.GetFileName(zbfile)));
            if (string.IsNullOrEmpty(hisfile) || !File.Exists(hisfile))
            {
                // Without a history archive, the tender file is parsed straight into the data
                // model.
                new TORVIVO.ComnBidderV5.Braletor.ZTReader_v4_3().ImportToDB(zbfile);
            }
            else
            {
                if (!File.Exists(hisfile)) throw new FileNotFoundException(string.Format("文件[{0}]不存在", Path.GetFileName(hisfile)));
                mergeHisFile = true;
                // The archive is unpacked under TempDatas/his into a folder named by the MD5 of
                // the archive path, so the same path always reuses the same folder.
                var tempPath = Path.Combine(ServiceManager.TempDatas, "his", MD5Helper.GetMD5FromString(hisfile));
                ZipHelper.UnZipFile(hisfile, tempPath);
                var datapath = Path.Combine(tempPath, "工程文件", "Data.json");
                // Data.json must exist in the archive's 工程文件 folder; otherwise ReadAllText throws
                // before any file is copied.
                DModel hisdata = JsonHelper.DeserializeObject<DModel>(File.ReadAllText(datapath, Encoding.UTF8));

                #region 历史工程文件合并

                // Library and data files are copied in before their caches are re-initialised.
                // That way G7BRIRALIN and the data model reload from the merged files.
                if (File.Exists(Path.Combine(tempPath, "工程文件", "BRIRALIN.xml")))
                {
                    GFileHelper.FileCopy(Path.Combine(tempPath, "工程文件", "BRIRALIN.xml"), Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "BRIRALIN.xml"));
                    G7BRIRALIN.Init();
                }
                if (File.Exists(Path.Combine(tempPath, "工程文件", "Data.json")))
                {
                    GFileHelper.FileCopy(Path.Combine(tempPath, "工程文件", "Data.json"), Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "Data.json"));
                    GCache.Init<DModel>();//重做数据模型
                }

                // The company library, user files and output files are copied as whole directories
                // when present; missing ones are skipped.
                if (Directory.Exists(Path.Combine(tempPath, "工程文件", "企业库"))) GFileHelper.DirectoryCopy(Path.Combine(tempPath, "工程文件", "企业库"), Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "企业库")); //江苏限制
                if (Directory.Exists(Path.Combine(tempPath, "工程文件", "用户文件"))) GFileHelper.DirectoryCopy(Path.Combine(tempPath, "工程文件", "用户文件"), Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "用户文件"));
                if (Directory.Exists(Path.Combine(tempPath, "工程文件", "输出文件"))) GFileHelper.DirectoryCopy(Path.Combine(tempPath, "工程文件", "输出文件"), Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "输出文件"));
                #endregion

                //清空数据，因为这些数据不方便复制
                DataModel.Current.保函申请编号 = "";
                DataModel.Current.保函支付凭证 = "";
                DataModel.Current.保函支付凭证原文件 = "";
                DataModel.Current.导出文件位置 = "";
                DataModel.Current.最后一次标书位置 = "";

                //招标文件解析/复制到此工程即可，不按照之前的招标方重新走解析到数据库
                new TORVIVO.ComnBidderV5.Braletor.ZTReader_v4_3().ImportToDB(zbfile);
                BQItemHelper.InitBQItemData();  //重新解析清单导入数据模型
                #region 记录里面的 个别基本信息内容是否在投标文档里面有引用，整体引用过的数据信息，就直接全部清空
                // Using the old project's Structure.xml, every value of its 保函信息 items is blanked.
                // An opening item found in both projects is blanked only when its Text, DW tag or
                // Type tag differs; for example, a changed DW unit clears the copied value. Items
                // new to this tender keep what the import set.
                if (File.Exists(Path.Combine(tempPath, "工程文件", "Structure.xml")))
                {
                    var mokuai = XmlHelper.LoadFromXml<GModel>(Path.Combine(tempPath, "工程文件", "Structure.xml"));
                    foreach (TORVIVO.ComnBidderV5.G8Item item in mokuai.保函信息)
                    {
                        DataModel.Current[item.Name] = "";
                    }
                    foreach (TORVIVO.ComnBidderV5.G8Item item in TORVIVO.Framework.StructureModel<TORVIVO.ComnBidderV5.GModel>.Current.开标信息)
                    {
                        if (!mokuai.开标信息.Contains(p => p.Name == item.Name)) continue;
                        var old = mokuai.开标信息.First(p => p.Name == item.Name);
                        if (item.Text != old.Text ||
                            item.Tags.TagValue("DW") != old.Tags.TagValue("DW") ||
                            item.Tags.TagValue("Type") != old.Tags.TagValue("Type")
                            )
                        {
                            DataModel.Current[item.Name] = "";
                        }
                    }
                }
                #endregion

                #region  删除之前已经导出的信息清空
                // Every generated output under 编制文件 and 编制清单 is deleted, together with the
                // imported bill cover PDF and the bill PDF user files, so the merged project has
                // to be regenerated against the new tender. ToArray snapshots each collection
                // before iterating.
                foreach (DocumentNode node in StructureModel<GModel>.Current.编制文件.ToArray())
                {
                    if (node.OutFile == null) continue;
                    if (node.OutFile != null && node.OutFile.HasOutFile) node.OutFile.ClearAndDeleteOutFile();
                }
                DataModel.Current.清单封面已导入 = false;
                GFileHelper.FileDelete(Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "投标清单", "封面.html.pdf"));
                foreach (DocumentNode node in StructureModel<GModel>.Current.编制清单.ToArray())
                {
                    if (node.OutFile != null && node.OutFile.HasOutFile) node.OutFile.ClearAndDeleteOutFile();
                    if (node.FileSegment != null && node.FileSegment is PDF节点) (node.FileSegment as PDF节点).ClearAndDeleteUserFileUserSourceFile();
                }
                #endregion

                // The platform and region codes are set to the same values here and in
                // InitWorkBench.
                StructureModel<GModel>.Current.产品编码 = 3496;//产品编码
                StructureModel<GModel>.Current.平台编码 = "GEB0018";
                StructureModel<GModel>.Current.平台地区 = "江苏盐城";
                StructureModel<GModel>.Current.市编号 = "320900";
                StructureModel<GModel>.Current.省编号 = "320000";

                // A merge requires the upload VIP feature. If the payment check fails, an upload
                // order is offered; if a second check still fails, an exception is thrown after
                // the archive files have already been copied into the work directory.
                BraletorPayHelper.SVIP.AddRange(new List<string>() { "autosign", "upload" });
                ServiceManager.HasPay = BraletorPayHelper.CheckHasPay(false);
                if (!ServiceManager.HasPay)
                {
                    BraletorPayHelper.CheckAndPayOrder("upload");
                    ServiceManager.HasPay = BraletorPayHelper.CheckHasPay(false);
                    if (!ServiceManager.HasPay) throw new Exception("登录VIP或者支付失败！");
                }

            }
            // Shared adjustment sequence, repeated in ImportAndUpdateDY: ChangePDF must precede
            // ResetNodes, and SetDefaultDate runs after SetDefaultValue.
            SetOpeningBid();

            ChangePDF(StructureModel<GModel>.Current.编制文件);
            ResetNodes(StructureModel<GModel>.Current.编制文件);
            IxbeVan_BRIRALINAttachmentHelper.SetAttachmentDefaultFiles();
            //设置模板数据
            SetDefaultValue();
            ResetCheckRules(); //设置验证规则
            if (ServiceManager.Region.专业标识.Contains("江苏盐城.公路") || ServiceManager.Region.专业标识.Contains("江苏盐城.农业农村"))
                ChangeBQItemChapterType();  //修改公路的已标价工程量清单节点的所属章节类型
            if (ServiceManager.Region.专业标识.Contains("江苏盐城.公路")) ChangeStepName();
            ResetBidOpening();  //重置开标项
            SetDefaultDate();
            // The caller's bidder name, the cleared guarantee type and total, and the consortium
            // structure flag are set after all defaults are applied, so nothing above overwrites
            // them.
            DataModel.Current.投标人 = bidder;
            DataModel.Current.保证金类型 = "";
            DataModel.Current.投标总价 = "";
            DataModel.Current.是否使用联合体结构 = true;
            DataModel.Current.WriteValue("SignatureGuideCount", "0");
            // The tender and template export runs only when IsExportTenderFlies is true in the
            // system ini; its default is false.
            bool isExportTenderFlies = IniHelper.Get(ServiceManager.SYSTEM_INI, "IsExportTenderFlies", false);
            if (isExportTenderFlies)
            {
                ExportFiles();//此功能专门为甲方导出全部的招标文件和招标范本文件内容
            }
            // Data is saved before the snapshot below, so the Datas copies reflect the fully
            // adjusted project.
            ServiceManager.SlnService.CurrentSln.SaveData();
            // The Datas snapshot is taken only when that folder does not exist yet, so later syncs
            // in the same work directory keep the first snapshot.
            if (!Directory.Exists(Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "Datas")))
            {
                if (File.Exists(Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "BRIRALIN.xml"))) GFileHelper.FileCopy(Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "BRIRALIN.xml"), Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "Datas", "BRIRALIN.xml"));
                if (File.Exists(Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "Data.json"))) GFileHelper.FileCopy(Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "Data.json"), Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "Datas", "Data.json"));
                if (File.Exists(Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "Structure.xml"))) GFileHelper.FileCopy(Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "Structure.xml"), Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "Datas", "Structure.xml"));
            }
            GTasker.Run(() => ServiceManager.SlnService.SaveSln(), false);

            // The log entry records region and profession in clear text and the project and
            // section identifiers encrypted; the action code distinguishes a merge from a fresh
            // parse.
            Dictionary<string, string> dicLog = new Dictionary<string, string>();
            dicLog.Add("地区", ServiceManager.Region.地区.名称.ToString());
            dicLog.Add("专业", ServiceManager.Region.专业.名称.ToString());
            dicLog.Add("项目名称", SecurityHelper.GEBEncryptString(DataModel.Current.项目名称));
            dicLog.Add("项目编号", SecurityHelper.GEBEncryptString(DataModel.Current.项目编号));
            dicLog.Add("标段名称", SecurityHelper.GEBEncryptString(DataModel.Current.标段名称));
            dicLog.Add("标段编号", SecurityHelper.GEBEncryptString(DataModel.Current.标段编号));
            ServiceManager.DaldarenLogFrameworkAction(mergeHisFile ? FnSort.投标工具数据合并 : FnSort.投标工具业主标方放大镜开始解析, dicLog);
        }

        /// <summary>
        /// Hides opening items coded B01 or B02 and makes Z02 items read-only for 监理, 设计 and 货物
        /// professions. It only hides and locks and never unhides or unlocks, so the effects of
        /// earlier calls remain.
        /// </summary>
        private static void SetOpeningBid()
        {
            foreach (G8Item item in TORVIVO.Framework.StructureModel<TORVIVO.ComnBidderV5.GModel>.Current.开标信息)
            {
                if (item.Tags.TagValue("明细类型") == "B01" || item.Tags.TagValue("明细类型") == "B02")
                    item.IsVisable = false;
                else if (item.Tags.TagValue("明细类型") == "Z02")
                {
                    if (ServiceManager.Region.专业标识.Contains("江苏盐城.房建.监理"))
                    {
                        item.IsReadonly = true;
                    }
                }
            }
            if (ServiceManager.Region.专业标识.Contains("江苏盐城.房建.设计"))
            {
                foreach (G8Item item in TORVIVO.Framework.StructureModel<TORVIVO.ComnBidderV5.GModel>.Current.开标信息)
                {
                    if (item.Tags.TagValue("明细类型") == "Z02") item.IsReadonly = true;
                }
            }
            else if (ServiceManager.Region.专业标识.Contains("江苏盐城.房建.货物与服务（省企业库）"))
            {
                // This branch must stay before the 货物 branch, because 江苏盐城.房建.货物与服务（省企业库） contains
                // 江苏盐城.房建.货物. Matching it first, even though it only returns, keeps its Z02 items
                // editable.
                return;
            }
            else if (ServiceManager.Region.专业标识.Contains("江苏盐城.房建.货物"))
            {
                foreach (G8Item item in TORVIVO.Framework.StructureModel<TORVIVO.ComnBidderV5.GModel>.Current.开标信息)
                {
                    if (item.Tags.TagValue("明细类型") == "Z02") item.IsReadonly = true;
                }
            }
        }

        /// <summary>
        /// Copies the tender, clarification and bill files, plus every PDF node's template, into a
        /// timestamped folder beside the solution file, and records that folder in 导出文件位置. The
        /// timestamp uses a full-width colon because ':' is not allowed in Windows file names, and
        /// any existing folder of the same name is deleted first. Exceptions are logged and shown
        /// but not rethrown, so SyncDatasFrom continues after a failed export.
        /// </summary>
        private void ExportFiles()
        {
            try
            {
                var targeFolder = Path.Combine(Path.GetDirectoryName(ServiceManager.SlnService.CurrentSln.FullName), string.Format("{0}-招文及模板-[{1}]", DataModel.Current.标段名称.ToSafeFileName(' '), DateTime.Now.ToString("yyyy-M-d HH：mm：ss")));
                GFileHelper.DirectoryDelete(targeFolder);
                GFileHelper.DirectoryCreate(targeFolder);

                const FnSort sort = FnSort.投标工具导出了招文及范本;
                string msg = sort.Name();
                Dictionary<string, string> dic = new Dictionary<string, string>();
                dic.Add("目标文件夹", targeFolder);
                ServiceManager.LogAction((int)sort, msg, dic);

                DataModel.Current.导出文件位置 = targeFolder;
                //拿到资源包位置
                var folder = ServiceManager.SlnService.CurrentSln.WorkDir;
                // Files are grouped by first-level menu title. For the three document types, the
                // subfolder is 招标文件 when that title is 招标文件 and 答疑文件 for any other title,
                // preamble-table files included. Other file types are not exported.
                foreach (var wj in DataModel.Current.招标文件集)
                {
                    switch (wj.类型)
                    {
                        case EFileSort.投标须知前附表文件:
                        case EFileSort.招标文件:
                        case EFileSort.答疑文件:
                            GFileHelper.FileCopy(Path.Combine(folder, wj.路径), Path.Combine(targeFolder, wj.一级菜单标题,
                                wj.一级菜单标题 == "招标文件" ? "招标文件" : "答疑文件", Path.GetFileName(wj.路径)));
                            break;
                        case EFileSort.工程量清单文件:
                        case EFileSort.已标价工程量清单:
                            GFileHelper.FileCopy(Path.Combine(folder, wj.路径),
                                Path.Combine(targeFolder, wj.一级菜单标题, "工程量清单", Path.GetFileName(wj.路径)));
                            break;
                        default:
                            break;
                    }
                }

                foreach (var node in StructureModel<GModel>.Current.编制文件)
                {
                    if (node.FileSegment == null || !(node.FileSegment is PDF节点)) continue;
                    var pdfNode = node.FileSegment as PDF节点;
                    //获取模板文件位置
                    var file = pdfNode.HasTemplateFile() ? pdfNode.TemplateFilePath() : Path.Combine(ServiceManager.ExesRoot, "template.docx");
                    var spath = $"{pdfNode.DocumentID}{Path.GetExtension(file)}";
                    // Technical-bid templates go into a subfolder named by their parent's computed
                    // document ID, keeping them apart from the other templates.
                    if (pdfNode is 技术标节点)
                    {
                        DocumentNode parent = StructureModel<GModel>.Current.编制文件.FindParent<DocumentNode>(node);

                        GFileHelper.FileCopy(file, Path.Combine(targeFolder, "投标文件模板", parent.CalcDocumentID<DocumentNode>(), spath));
                    }
                    else
                        GFileHelper.FileCopy(file, Path.Combine(targeFolder, "投标文件模板", spath));
                }
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow(ex, "");
            }
        }

        /// <summary>
        /// Logs entry into the compile workflow with the project GUID, the tender file location and
        /// the encrypted project and section identifiers.
        /// </summary>
        public override void LoadDaldarenData()
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add("N0001", ServiceManager.SlnService.CurrentSln.Project.GUID); //项目guid
            dic.Add("N0002", DataModel.Current.招标文件位置);  //工作目录路径
            dic.Add("N0003", SecurityHelper.GEBEncryptString(DataModel.Current.项目编号)); // 项目编码
            dic.Add("N0004", SecurityHelper.GEBEncryptString(DataModel.Current.项目名称));   //项目名称
            dic.Add("N0005", SecurityHelper.GEBEncryptString(DataModel.Current.标段编号)); //标段编号
            dic.Add("N0006", SecurityHelper.GEBEncryptString(DataModel.Current.标段名称)); //标段名称
            ServiceManager.DaldarenLogFrameworkAction(FnSort.投标工具工作流编制文件进入, dic);
        }

        /// <summary>
        /// Applies a clarification (答疑) file. Parsing runs on the calling thread, then the model
        /// adjustments are marshalled onto the UI thread. It repeats SyncDatasFrom's node, rule and
        /// opening-item steps but not SetDefaultValue or SetDefaultDate, so the values it resets
        /// itself are limited to the guarantee type and any newly ruled quote items.
        /// </summary>
        public override void ImportAndUpdateDY(string file)
        {
            new TORVIVO.ComnBidderV5.Braletor.ZTReader_v4_3().ImportAndUpdateDY(file);
            GApplication.Invoke(new Action(() =>
            {
                DataModel.Current.是否使用联合体结构 = true;
                DataModel.Current.保证金类型 = "";
                SetOpeningBid();
                ChangePDF(StructureModel<GModel>.Current.编制文件);
                ResetNodes(StructureModel<GModel>.Current.编制文件);
                IxbeVan_BRIRALINAttachmentHelper.SetAttachmentDefaultFiles();
                ResetCheckRules();//设置验证规则
                if (ServiceManager.Region.专业标识.Contains("江苏盐城.公路") || ServiceManager.Region.专业标识.Contains("江苏盐城.农业农村"))
                    ChangeBQItemChapterType();  //修改公路的已标价工程量清单节点的所属章节类型
                if (ServiceManager.Region.专业标识.Contains("江苏盐城.公路")) ChangeStepName();
                ResetBidOpening();  //重置开标项

                string version = DataModel.Current.ReadValue("工具版本", "");
                // A missing tool version, or exactly "1.0.1", selects the older trading address.
                // Any other value selects the newer one. The same rule is applied in
                // InitWorkBench.
                // The region add-in's 交易平台地址 (its setting) is kept; the version picks the platform only when it names none.
                if (string.IsNullOrEmpty(ServiceManager.Region.交易平台地址))
                if (string.IsNullOrEmpty(version) || version == "1.0.1")
                {
                    // The else below pairs with the inner version test, so when the region already
                    // names an address, neither assignment runs.
                    ServiceManager.Region.交易平台地址 = "http://203.0.113.20:880/#/login";
                }
                else
                {
                    ServiceManager.Region.交易平台地址 = "https://trading.example/gb-web/#/login";
                }
            }));
        }



        /// <summary>
        /// Swaps the node titled title between its original PDF segment and an HTML credit-letter
        /// segment built from 示范文本/htmlFile, according to 保证金类型. Both segments are cached on the
        /// structure model on first use, so the original PDF node is captured before any swap. If
        /// no node has this title, nothing is cached and the method returns.
        /// </summary>
        public void ChangeBZJInfo(string title, string htmlFile)
        {
            #region 读取工程文件中保存的 保证金缴纳的PDF和HTML节点

            if (StructureModel<GModel>.Current.保证金PDFNode == null)
            {
                foreach (var node in StructureModel<GModel>.Current.编制文件)
                {
                    if (node.Title == title)
                    {
                        StructureModel<GModel>.Current.保证金PDFNode = node.Clone();
                        break;
                    }
                }
            }
            if (StructureModel<GModel>.Current.保证金HTMLNode == null)
            {
                if (StructureModel<GModel>.Current.保证金PDFNode == null) return;
                // The HTML node reuses the cached PDF node's catalog and the same title, and its
                // DocumentID is computed from this new node.
                StructureModel<GModel>.Current.保证金HTMLNode = new DocumentNode(StructureModel<GModel>.Current.保证金PDFNode.Catalog, title);
                StructureModel<GModel>.Current.保证金HTMLNode.FileSegment = new HTML节点
                {
                    DocumentID = StructureModel<GModel>.Current.保证金HTMLNode.CalcDocumentID<DocumentNode>(),
                    Template = Path.Combine("示范文本", htmlFile),
                    ZbTemplateMark = ""
                };
            }

            #endregion

            DocumentNode node1 = null;
            foreach (var node in StructureModel<GModel>.Current.编制文件)
            {
                if (node.Title == title)
                {
                    node1 = node;
                    break;
                }
            }
            if (node1 == null) return;
            // Choosing 投标保证金信用承诺函 while the live node holds a non-HTML segment installs a clone of
            // the cached HTML segment. When the segment already matches the chosen type, nothing
            // changes.
            if (DataModel.Current.保证金类型 == "投标保证金信用承诺函" && !(node1.FileSegment is HTML节点))
            {
                if (StructureModel<GModel>.Current.保证金HTMLNode != null)
                {
                    var node = StructureModel<GModel>.Current.保证金HTMLNode.Clone();
                    node1.FileSegment = node.FileSegment;
                    foreach (var document in DataModel.Current.Documents)
                    {
                        if (document.Key == node.FileSegment.DocumentID)
                        {
                            var docu = document.Value;
                            docu.FileMark = "";
                        }
                    }
                }
            }
            // Choosing any other guarantee type while the live node holds HTML restores a clone of
            // the cached PDF segment. Either swap blanks the FileMark of the document whose key
            // equals the new segment's DocumentID.
            if (DataModel.Current.保证金类型 != "投标保证金信用承诺函" && node1.FileSegment is HTML节点)
            {
                if (StructureModel<GModel>.Current.保证金PDFNode != null)
                {
                    var node = StructureModel<GModel>.Current.保证金PDFNode.Clone();
                    node1.FileSegment = node.FileSegment;
                    foreach (var document in DataModel.Current.Documents)
                    {
                        if (document.Key == node.FileSegment.DocumentID)
                        {
                            var docu = document.Value;
                            docu.FileMark = "";
                        }
                    }
                }
            }
        }

        private void SetNodeIsNeedSignatureByName(string nodeName)
        {
            // Marks the first signature node with this title as needing a signature only when the
            // credit letter is the chosen guarantee type; if no such node exists, nothing happens.
            var signatureNode = StructureModel<GModel>.Current.签章文件.FirstOrDefault(p => p.Title == nodeName);
            if (DataModel.Current.保证金类型 == "投标保证金信用承诺函")
            {
                if (signatureNode != null) signatureNode.OutFile.IsNeedSignature = true;
            }
            else
            {
                if (signatureNode != null) signatureNode.OutFile.IsNeedSignature = false;
            }
        }

        /// <summary>
        /// Prepares the workbench for an opened project. It enforces the GBA build, sets platform
        /// codes and VIP features, migrates older projects, revalidates generated outputs, attaches
        /// the data-change handlers and registers the navigation pages and tools.
        /// </summary>
        public override void InitWorkBench()
        {
            if (!ServiceManager.IsGBA)
            {
                throw new Exception("当前不是最新版本，请到http://203.0.113.10:8088/下载盐城最新版本并使用。");
            }
            StructureModel<GModel>.Current.产品编码 = 3496;//产品编码
            StructureModel<GModel>.Current.平台编码 = "GEB0018";
            StructureModel<GModel>.Current.平台地区 = "江苏盐城";
            StructureModel<GModel>.Current.市编号 = "320900";
            StructureModel<GModel>.Current.省编号 = "320000";

            // SVIP is cleared before adding, so it holds exactly autosign and upload afterwards.
            BraletorPayHelper.SVIP.Clear();
            BraletorPayHelper.SVIP.AddRange(new List<string>() { "autosign", "upload" });
            ServiceManager.StaticValueChanged += ServiceManager_StaticValueChanged;
            // When payment is already known, the pages are updated at once through the same
            // handler StaticValueChanged triggers later; otherwise payment is checked again and
            // stored.
            if (!ServiceManager.HasPay)
            {
                ServiceManager.HasPay = BraletorPayHelper.CheckHasPay(false);
            }
            else
            {
                ServiceManager_StaticValueChanged(null, true);
            }

            var project = ServiceManager.SlnService.CurrentSln.Project;

            //历史工程文件 <=1.0.1 避免篡改用款数据丢失导致不能用款等问题
            var oldVers = new Version("8.0.1041.14740");
            var lastVers = new Version(project.UpdateVers);
            // Projects last updated at or before the oldVers build get the consortium flag set
            // from the company library: more than one company gives 是 and a prompt to build the
            // consortium, otherwise 否.
            if (lastVers <= oldVers)
            {
                if (G7BRIRALIN.企业.Count > 1)
                {
                    //参与固化历史工程联合体标志
                    DataModel.Current.是否联合体投标 = "是";

                    GMessageHelper.ShowSuccessInfo("请在【投标信息】组建联合体信息！");
                }
                else
                {
                    DataModel.Current.是否联合体投标 = "否";
                }
            }

            // For projects at or before this older build in 房建.施工 (excluding 施工总承包) with at least
            // one company, output documents whose key contains 投标人资格审查资料 have their FileMark
            // blanked.
            if (new Version(project.UpdateVers) <= new Version("8.0.1041.9910"))
            {
                if (TORVIVO.CompanyPkg.G7BRIRALIN.企业.Count > 0 && (ServiceManager.Region.专业标识.Contains("江苏盐城.房建.施工") && !ServiceManager.Region.专业标识.Contains("江苏盐城.房建.施工总承包")))
                    foreach (KeyValuePair<string, OutDocument> pair in DataModel.Current.OutDocuments)
                    {
                        if (pair.Key.Contains("投标人资格审查资料"))
                        {
                            pair.Value.FileMark = "";
                        }
                    }
            }
            DataModel.Current.是否使用联合体结构 = true;
            SetOpeningBid();


            // For each 编制文件 output, if any node in its tree has errors, the output file is
            // deleted. Otherwise, if no segment in the tree has UpdateTicks greater than the
            // output's, its FileMark is recomputed from the tree. For example, output ticks of 100
            // with one segment at 120 give a count of 1, so the mark is left as it was.
            foreach (var one in StructureModel<GModel>.Current.编制文件.ToArray())
            {
                if (one.OutFile == null) continue;
                if (StructureModel<GModel>.Current.编制文件.FindNodeTree(one).Sum(p => p.SumErrorCount()) > 0) { one.OutFile?.ClearAndDeleteOutFile(); continue; }
                if (StructureModel<GModel>.Current.编制文件.FindNodeTree(one).Count(p => p.FileSegment != null && p.FileSegment.Documents.UpdateTicks > one.OutFile.Documents.UpdateTicks) == 0) { one.OutFile.Documents.FileMark = StructureModel<GModel>.Current.编制文件.CalcNodeTreeFileMark(one); }
            }

            // The bill tree follows the same rule, except that a tree with errors keeps its output
            // file and is only skipped.
            foreach (var one in StructureModel<GModel>.Current.编制清单.ToArray())
            {
                if (one.OutFile == null) continue;
                if (StructureModel<GModel>.Current.编制清单.FindNodeTree(one).Sum(p => p.SumErrorCount()) > 0) { continue; }
                if (StructureModel<GModel>.Current.编制清单.FindNodeTree(one).Count(p => p.FileSegment != null && p.FileSegment.Documents.UpdateTicks > one.OutFile.Documents.UpdateTicks) == 0) { one.OutFile.Documents.FileMark = StructureModel<GModel>.Current.编制清单.CalcNodeTreeFileMark(one); }
            }

            // Keeps derived keys in sync whenever a data property changes; the branches are tested
            // in order and the first match wins.
            DataBaseModel.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == "投标总价")
                {
                    // 投标总价 is mirrored into 投标总报价 on every change, including a change to empty.
                    DataModel.Current.WriteValue("投标总报价", DataModel.Current.ReadValue("投标总价", null));
                }
                else if (e.PropertyName.Contains("盐城房建施工_1.03.05(五)项目经理简历表.") ||
                        e.PropertyName.Contains("盐城房建施工_1.02.04(四)项目负责人简历表"))
                {
                    // Mirrors each field between the 项目经理简历表 and 项目负责人简历表 keys. Trace for
                    // 盐城房建施工_1.03.05(五)项目经理简历表.姓名.text1: ext is .text1, frontName becomes
                    // .姓名.text1 and then 姓名. Because table rebuilds the same name, it switches to
                    // 盐城房建施工_1.02.04(四)项目负责人简历表.姓名.text1, which receives the value. Names are
                    // expected to carry a middle part and a suffix after the prefix.
                    string vKey = DataModel.Current.KVDB[e.PropertyName].ToSafeString();
                    string ext = e.PropertyName.Substring(e.PropertyName.LastIndexOf("."));
                    if (string.IsNullOrEmpty(ext)) return;
                    string frontName = e.PropertyName.Replace("盐城房建施工_1.03.05(五)项目经理简历表", "")
                        .Replace("盐城房建施工_1.02.04(四)项目负责人简历表", "");
                    frontName = frontName.Substring(1, frontName.LastIndexOf(".") - 1);
                    var table = "盐城房建施工_1.03.05(五)项目经理简历表." + frontName + ext;
                    if (e.PropertyName == table) table = "盐城房建施工_1.02.04(四)项目负责人简历表." + frontName + ext;
                    if (DataModel.Current.KVDB.Keys.Contains(table)) DataModel.Current.KVDB[table] = vKey;
                    else DataModel.Current.KVDB.Add(table, vKey);
                }
                else if (e.PropertyName == "保证金类型")
                {
                    // 施工总承包 must be tested before 施工, since it contains that identifier; it swaps
                    // two differently titled nodes. 货物与服务（省企业库） likewise precedes 货物 and does
                    // nothing. Professions with no branch leave the guarantee node unchanged.
                    if (ServiceManager.Region.专业标识.Contains("江苏盐城.房建.施工总承包"))
                    {
                        ChangeBZJInfo("（九）投标保证金缴纳证明材料", "6、投标保证金信用承诺函.html");
                        ChangeBZJInfo("投标保证金缴纳证明材料", "6、投标保证金信用承诺函.html");
                        SetNodeIsNeedSignatureByName("投标保证金缴纳证明材料");
                    }
                    else if (ServiceManager.Region.专业标识.Contains("江苏盐城.房建.施工"))
                    {
                        ChangeBZJInfo("（七）投标保证金缴纳证明材料", "盐城房建施工_投标保证金信用承诺函.html");
                        SetNodeIsNeedSignatureByName("（七）投标保证金缴纳证明材料");
                    }
                    else if (ServiceManager.Region.专业标识.Contains("江苏盐城.房建.设计"))
                    {
                        ChangeBZJInfo("投标保证金缴纳证明材料", "投标保证金缴纳证明材料.html");
                        SetNodeIsNeedSignatureByName("投标保证金缴纳证明材料");
                    }
                    else if (ServiceManager.Region.专业标识.Contains("江苏盐城.房建.监理"))
                    {
                        ChangeBZJInfo("投标保证金缴纳证明材料", "投标保证金信用承诺函.html");
                        SetNodeIsNeedSignatureByName("投标保证金缴纳证明材料");
                    }
                    else if (ServiceManager.Region.专业标识.Contains("江苏盐城.房建.货物与服务（省企业库）"))
                    {

                    }
                    else if (ServiceManager.Region.专业标识.Contains("江苏盐城.房建.货物"))
                    {
                        ChangeBZJInfo("投标保证金缴纳证明材料", "江苏盐城货物_十一、投标保证金缴纳证明材料.html");
                    }
                    else if (ServiceManager.Region.专业标识.Contains("江苏盐城.公路.施工"))
                    {
                        ChangeBZJInfo("投标保证金", "盐城公路工程标准施工招标文件示范文本_03四、投标保证金.html");
                    }
                }
                else if (e.PropertyName.Contains("投标保证金信用承诺函日期"))
                {
                    // Any key containing 投标保证金信用承诺函日期 copies its value to both credit-letter date
                    // keys, so both pages show the same date.
                    string dateValue = DataModel.Current.ReadValue(e.PropertyName);
                    DataModel.Current.KVDB.SetValue("盐城房建施工_投标保证金信用承诺函.投标保证金信用承诺函日期", dateValue);
                    DataModel.Current.KVDB.SetValue("6、投标保证金信用承诺函.投标保证金信用承诺函日期", dateValue);
                }
                else if (e.PropertyName.Contains("业绩类别"))
                {
                    // Any change to a key containing 业绩类别 resets all three keys to these fixed
                    // categories, whatever value was entered.
                    DataModel.Current.KVDB.SetValue("业绩类别", "设计业绩");
                    DataModel.Current.KVDB.SetValue("2.11、资格审查资料-类似工程业绩情况表.业绩类别", "设计业绩");
                    DataModel.Current.KVDB.SetValue("2.10、投标人类似工程业绩一览表.业绩类别", "加分业绩");
                }
            };

            // Bill nodes open in the Excel page for 公路 and in the Excel/XML page for 农业农村,
            // matching the 清单节点 segments ChangeBQItemChapterType creates for those professions.
            if (ServiceManager.Region.专业标识.Contains("江苏盐城.公路"))
                FileSegmentPageHelper.Rigest(typeof(清单节点).Name, typeof(PM_章节文件_清单_EXCEL));
            else if (ServiceManager.Region.专业标识.Contains("江苏盐城.农业农村"))
            {
                FileSegmentPageHelper.Rigest(typeof(清单节点).Name, typeof(PM_章节文件_清单_EXCEL_XML));
            }

            // Read after the first handler is attached. The unbraced outer test below governs both
            // the version branch and its else, as in ImportAndUpdateDY.
            string version = DataModel.Current.ReadValue("工具版本", "");
            // The region add-in's 交易平台地址 (its setting) is kept; the version picks the platform only when it names none.
            if (string.IsNullOrEmpty(ServiceManager.Region.交易平台地址))
            if (string.IsNullOrEmpty(version) || version == "1.0.1")
            {
                ServiceManager.Region.交易平台地址 = "http://203.0.113.20:880/#/login";
            }
            else
            {
                ServiceManager.Region.交易平台地址 = "https://trading.example/gb-web/#/login";
            }

            // Reacts only to RaiseBRIRALINChanged by copying company-library data into the bid.
            // The first company's registered address, legal representative name and ID are copied;
            // with no companies, FirstOrDefault yields null for each.
            DataBaseModel.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == "RaiseBRIRALINChanged")
                {
                    DataModel.Current.地区 = TORVIVO.CompanyPkg.G7BRIRALIN.企业.Select(p => p.注册地址).FirstOrDefault();
                    DataModel.Current.法定代表人姓名 = TORVIVO.CompanyPkg.G7BRIRALIN.企业.Select(p => p.法定代表人姓名).FirstOrDefault();
                    DataModel.Current.WriteValue("法定代表人身份证号码", TORVIVO.CompanyPkg.G7BRIRALIN.企业.Select(p => p.法定代表人身份证号).FirstOrDefault());
                    // For 施工总承包, three person lists are each joined with '；' (names X and Y give
                    // X；Y). A value is written only when the MD5 of the joined text differs from
                    // the stored hash, so a manual edit stays until the library's list changes. An
                    // empty or missing list clears both the value and its hash.
                    if (ServiceManager.Region.专业标识.Contains("江苏盐城.房建.施工总承包"))
                    {
                        var managers = G7BRIRALIN.企业.ReadSelect(p => p.施工总承包项目经理列表);
                        var names = managers?.Select(p => $"{p.姓名}");
                        if (names != null && names.Count() > 0)
                        {
                            string value = names.Join("；");
                            string hash = TORVIVO.Framework.MD5Helper.GetMD5FromString(value);
                            if (DataModel.Current.项目负责人Hash != hash)
                            {
                                DataModel.Current.项目负责人Hash = hash;
                                DataModel.Current.项目负责人 = value;
                            }
                        }
                        else
                        {
                            DataModel.Current.项目负责人Hash = "";
                            DataModel.Current.项目负责人 = "";
                        }

                        var designmanagers = G7BRIRALIN.企业.ReadSelect(p => p.设计负责人列表);
                        var designnames = designmanagers?.Select(p => $"{p.姓名}");
                        if (designnames != null && designnames.Count() > 0)
                        {
                            string value = designnames.Join("；");
                            string hash = TORVIVO.Framework.MD5Helper.GetMD5FromString(value);
                            if (DataModel.Current.设计负责人Hash != hash)
                            {
                                DataModel.Current.设计负责人Hash = hash;
                                DataModel.Current.设计负责人 = value;
                            }
                        }
                        else
                        {
                            DataModel.Current.设计负责人Hash = "";
                            DataModel.Current.设计负责人 = "";
                        }

                        var mtmanagers = G7BRIRALIN.企业.ReadSelect(p => p.施工负责人列表);
                        var mtnames = mtmanagers?.Select(p => $"{p.姓名}");
                        if (mtnames != null && mtnames.Count() > 0)
                        {
                            string value = mtnames.Join("；");
                            string hash = TORVIVO.Framework.MD5Helper.GetMD5FromString(value);
                            if (DataModel.Current.施工负责人Hash != hash)
                            {
                                DataModel.Current.施工负责人Hash = hash;
                                DataModel.Current.施工负责人 = value;
                            }
                        }
                        else
                        {
                            DataModel.Current.施工负责人Hash = "";
                            DataModel.Current.施工负责人 = "";
                        }
                    }
                    else if (!(ServiceManager.Region.专业标识.Contains("江苏盐城.水利.监理")
                        || ServiceManager.Region.专业标识.Contains("江苏盐城.交通.水运监理")
                        || ServiceManager.Region.专业标识.Contains("江苏盐城.交通.水运施工")
                        || ServiceManager.Region.专业标识.Contains("江苏盐城.交通.公路监理")
                        || ServiceManager.Region.专业标识.Contains("江苏盐城.交通.公路勘察设计")))
                    {
                        var managers = G7BRIRALIN.企业.ReadSelect(p => p.项目负责人);
                        var names = managers?.Select(p => $"{p.姓名}");
                        if (names != null && names.Count() > 0)
                        {
                            string value = names.Join("；");
                            string hash = TORVIVO.Framework.MD5Helper.GetMD5FromString(value);
                            if (DataModel.Current.项目负责人Hash != hash)
                            {
                                DataModel.Current.项目负责人Hash = hash;
                                DataModel.Current.项目负责人 = value;
                            }
                        }
                        else
                        {
                            DataModel.Current.项目负责人Hash = "";
                            DataModel.Current.项目负责人 = "";
                        }
                    }
                    // Because && binds tighter than ||, this reads as (房建.施工 but not 施工总承包) or any
                    // of the listed professions. The first selected authorised agent is copied
                    // into both name and ID key pairs; with none selected, all four are cleared.
                    if (ServiceManager.Region.专业标识.Contains("江苏盐城.房建.施工") && !ServiceManager.Region.专业标识.Contains("江苏盐城.房建.施工总承包")
                        || (ServiceManager.Region.专业标识.Contains("江苏盐城.房建.监理")
                        || ServiceManager.Region.专业标识.Contains("江苏盐城.房建.设计")
                        || ServiceManager.Region.专业标识.Contains("江苏盐城.水利.监理")
                        || ServiceManager.Region.专业标识.Contains("江苏盐城.交通.水运监理")
                        || ServiceManager.Region.专业标识.Contains("江苏盐城.交通.公路监理")
                        || ServiceManager.Region.专业标识.Contains("江苏盐城.交通.公路勘察设计")))
                    {
                        //非施工类 操作授权委托人
                        //取得授权人信息为共享材料
                        var ccc = G7BRIRALIN.企业.ReadSelect(p => p.授权委托人)?.Where(p => p.是否选中).FirstOrDefault();
                        if (ccc != null)
                        {
                            DataModel.Current.授权委托人姓名 = ccc.姓名;
                            DataModel.Current.授权委托人身份证号 = ccc.身份证号;
                            DataModel.Current.WriteValue("委托代理人姓名", ccc.姓名);
                            DataModel.Current.WriteValue("委托代理人身份证号", ccc.身份证号);
                        }
                        else
                        {
                            DataModel.Current.授权委托人姓名 = "";
                            DataModel.Current.授权委托人身份证号 = "";
                            DataModel.Current.WriteValue("委托代理人姓名", "");
                            DataModel.Current.WriteValue("委托代理人身份证号", "");
                        }
                    }
                    // Company attachments are downloaded and merged after the fields above are
                    // updated.
                    IxbeVan_BRIRALINAttachmentHelper.DownLoadAndMergeFiles();
                }
            };

            // Flow pages are added to FlowPads in the order they are created here.
            var menu0 = new NavFlow("招标信息", new PM_招标信息列表页面());
            menu0.IcoImage = "招标信息";
            menu0.Status = -1;
            ServiceManager.WorkBenchService.FlowPads.Add(menu0);

            var menu = new NavFlow("投标信息", new PM_投标基本信息页面());
            menu.IcoImage = "投标基本信息";
            ServiceManager.WorkBenchService.FlowPads.Add(menu);

            // The VIP notice shows only when the tool cannot be used and NavigationTimes in the
            // project's Config.ini is already at least 1; while it is 0, the navigation dialog in
            // the command below is offered instead.
            var menu2 = new NavFlow("编制文件", new PM_范本编制页面() { CanUseStatus = ServiceManager.CanUseStatus, VipMessageShow = !ServiceManager.CanUseStatus && !(IniHelper.Get(ServiceManager.SlnService.CurrentSln.WorkDir, "Config.ini", "NavigationTimes", 0) < 1) });
            menu2.IcoImage = "编制文件";
            menu2.Command = new FlowCommand(delegate (NavFlow sender)
            {
                try
                {
                    // The navigation dialog is started from a background task and marshalled to
                    // the UI, and the page open is invoked right after.
                    if (ServiceManager.IsGBA && !ServiceManager.HasPay && IniHelper.Get(ServiceManager.SlnService.CurrentSln.WorkDir, "Config.ini", "NavigationTimes", 0) < 1)
                    {
                        GTasker.Run(() =>
                        {
                            GApplication.Invoke(() => GMessageHelper.ShowDialogWithBg(new frmNavigationGBA()));
                        }, true);
                    }
                    GApplication.Invoke(() => ServiceManager.WorkBenchService.OpenPage(sender));
                }
                catch (Exception ex)
                {
                    ServiceManager.LogAndShow("编制文件失败", ex);
                }
            });
            ServiceManager.WorkBenchService.FlowPads.Add(menu2);

            var menu9 = new NavFlow("编制清单", new PM_清单编制页面());
            menu9.IcoImage = "编制清单";
            // The bill page is visible only when the bill tree has nodes and the profession is not
            // 水利.
            menu9.Visible = () => StructureModel<GModel>.Current.编制清单.Count > 0 && !ServiceManager.Region.专业标识.Contains("江苏盐城.水利");
            ServiceManager.WorkBenchService.FlowPads.Add(menu9);

            var menu13 = new NavFlow("开标信息", new PM_投标信息页面());
            menu13.IcoImage = "投标信息";
            ServiceManager.WorkBenchService.FlowPads.Add(menu13);

            var menu3 = new NavFlow("签章", new PM_文件签章页面());
            menu3.IcoImage = "签章";
            menu3.Command = new FlowCommand(delegate (NavFlow sender)
            {
                try
                {
                    // Nothing happens unless a signature is selected. Conversion errors are shown
                    // rather than rethrown, so the signature page still opens when the task
                    // completes; if Start returns null, the page is not opened.
                    if (!GSignature.SelectSignature()) return;
                    var ptask = G7ProgressBarTasker.Start(delegate (G7ProgressBar pbar)
                    {
                        try
                        {
                            pbar.SetPercent(5, "正在转换文件");

                            ConvertFilesHelper.RunConvert(pbar);
                        }
                        catch (G7MergePdfException gex)
                        {
                            ServiceManager.LogAndShow(gex, $"转换文件失败，{gex.MergePath} {gex.Message}，请替换后重新签章！");
                        }
                        catch (Exception ex)
                        {
                            ServiceManager.LogAndShow("转换文件失败", ex);
                        }
                    }, "Signature", false);
                    ((PM_文件签章页面)sender.PageModel).IsShowSignatureGuide = true;
                    ptask?.ContinueWith(p => GApplication.Invoke(() => ServiceManager.WorkBenchService.OpenPage(sender)));
                }
                catch (Exception ex)
                {
                    ServiceManager.LogAndShow("签章失败", ex);
                }
            });
            ServiceManager.WorkBenchService.FlowPads.Add(menu3);

            var menu5 = new NavFlow("生成文件", new PM_标书生成页面());
            menu5.IcoImage = "生成文件";
            menu5.Status = -1;
            // Generation is enabled only in debug mode or when there are no validation errors.
            menu5.Enabled = () => ServiceManager.IsDebug || ServiceManager.ErrorCount == 0;
            ServiceManager.WorkBenchService.FlowPads.Add(menu5);

            HtmlHelper.IsOpenURLByPopupBrowser = true;
            HtmlHelper.IsTryOpenURLByIEFirst = false;

            var tool1 = new NavTool("同步企业库");
            tool1.IcoImage = "同步企业库.png";
            tool1.Command = new ToolCommand(delegate (NavTool sender)
            {
                DateTime startTime = DateTime.Now;
                bool flag = true;
                // With an existing company library, the user must confirm before the download
                // dialog opens; an empty library goes straight to the download.
                if (G7BRIRALIN.企业.Count > 0)
                    flag = Application.Current.Dispatcher.Invoke(() => GMessageHelper.ShowDialogWithBg(new frmConfirm()));
                if (flag)
                    Application.Current.Dispatcher.Invoke(() => GMessageHelper.ShowDialogWithBg(new ProcessOfDownData()));
                else
                    return;
            });
            ServiceManager.WorkBenchService.ToolPads.Add(tool1);

            var tool4 = new NavTool("重新签章");
            tool4.Command = new ToolCommand(delegate (NavTool sender)
            {
                // Debug tool that clears every output document record at once.
                DataModel.Current.OutDocuments.Clear();
                GMessageHelper.ShowSuccessInfo("重置完成");
            });
            ServiceManager.WorkBenchService.DebugTools.Add(tool4);

            var tool5 = new NavTool("读文件填挖空");
            tool5.Command = new ToolCommand(delegate (NavTool sender)
            {
                var dlgpath = new Microsoft.Win32.OpenFileDialog();
                dlgpath.Filter = "文件(*.json)|*.json";
                if (dlgpath.ShowDialog() != true) return;
                string filename = dlgpath.FileName;

                // Debug tool that reads a saved JSON whose KVDB object supplies values. Only
                // Data-sourced items on HTML pages known to HtmlItemsHelper are filled, and keys
                // absent from the file leave their fields unchanged. A file without a KVDB entry
                // throws on the dictionary lookup.
                var dic = JsonHelper.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(filename, Encoding.UTF8));
                Dictionary<string, string> kvs = JsonHelper.DeserializeObject<Dictionary<string, string>>(JsonHelper.SerializeObject(dic["KVDB"]));
                foreach (var node in StructureModel<GModel>.Current.编制文件)
                {
                    if (node.FileSegment == null) continue;
                    if (!(node.FileSegment is TORVIVO.ComnBidderV5.HTML节点)) continue;
                    var htmlfile = Path.GetFileNameWithoutExtension(((TORVIVO.ComnBidderV5.HTML节点)node.FileSegment).TemplateFilePath());

                    if (!HtmlItemsHelper.ContainsPage(htmlfile)) continue;
                    var items = HtmlItemsHelper.ReadItemList(htmlfile);
                    foreach (var item in items)
                    {
                        if (item.Source != "Data") continue;
                        if (!kvs.ContainsKey(item.ItemName)) continue;
                        DataModel.Current.WriteValue(item.ItemName, kvs[item.ItemName]);
                    }
                }
                GMessageHelper.ShowSuccessInfo("数据填充完成");
            });
            ServiceManager.WorkBenchService.DebugTools.Add(tool5);

            // The guide is shown only in gba run mode, while jsyc_gba_guide in the system ini is
            // below 1 and the user has no VIP. The flag is set immediately, while the dialog waits
            // on a background task until the workbench reports IsInit.
            if (ServiceManager.RunMode == "gba" && IniHelper.Get(ServiceManager.SYSTEM_INI, "jsyc_gba_guide", 0) < 1 && !BraletorPayHelper.IsCurrentUserHaveVip())
            {
                GTasker.Run(() =>
                {
                    while (!ServiceManager.WorkBenchService.IsInit) Thread.Sleep(10);
                    GApplication.Invoke(() => GMessageHelper.ShowDialogWithBg(new frmGuideGBA()));
                }, true);

                IniHelper.Set(ServiceManager.SYSTEM_INI, "jsyc_gba_guide", 1);
            }

            var tool6 = new NavTool("会员状态切换");
            tool6.Command = new ToolCommand((p) =>
            {
                // Debug tool that flips membership by setting HasPay to the opposite of the
                // current CanUseStatus.
                ServiceManager.HasPay = !ServiceManager.CanUseStatus;
            });
            ServiceManager.WorkBenchService.DebugTools.Add(tool6);

            ServiceManager.WorkBenchService.ViewModel.CanUseStatus = ServiceManager.CanUseStatus;

            // Diagnostic log of the inputs behind the compile page's VIP notice.
            ServiceManager.LogDebug(" ((PM_范本编制页面)page.PageModel).VipMessageShow=" + (!ServiceManager.CanUseStatus && !(IniHelper.Get(ServiceManager.SlnService.CurrentSln.WorkDir, "Config.ini", "NavigationTimes", 0) < 1)).ToString());
            ServiceManager.LogDebug("CanUseStatus=" + (!ServiceManager.CanUseStatus).ToString());
            ServiceManager.LogDebug("Config.ini&NavigationTimes=" + IniHelper.Get(ServiceManager.SlnService.CurrentSln.WorkDir, "Config.ini", "NavigationTimes", 0));
        }

        /// <summary>
        /// Pushes the current CanUseStatus to the workbench view model, the compile page
        /// (recomputing and refreshing its VIP notice) and the signature page. Failures go to
        /// LogAndShowInDebug instead of being thrown, so a payment-state change never breaks its
        /// caller.
        /// </summary>
        private void ServiceManager_StaticValueChanged(object sender, bool e)
        {
            try
            {
                ServiceManager.WorkBenchService.ViewModel.CanUseStatus = ServiceManager.CanUseStatus;
                foreach (NavFlow item in ServiceManager.WorkBenchService.FlowPads)
                {
                    if (item.PageModel is PM_范本编制页面)
                    {
                        (item.PageModel as PM_范本编制页面).CanUseStatus = ServiceManager.CanUseStatus;
                        (item.PageModel as PM_范本编制页面).VipMessageShow = !ServiceManager.CanUseStatus && !(IniHelper.Get(ServiceManager.SlnService.CurrentSln.WorkDir, "Config.ini", "NavigationTimes", 0) < 1);
                        (item.PageModel as PM_范本编制页面).RefreshPage();
                    }
                    if (item.PageModel is PM_文件签章页面)
                    {
                        (item.PageModel as PM_文件签章页面).CanUseStatus = ServiceManager.CanUseStatus;
                    }
                }
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShowInDebug(ex, "");
            }
        }
    }
}
