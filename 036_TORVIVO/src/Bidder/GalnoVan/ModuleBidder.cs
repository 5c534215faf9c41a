/*
 * Sets up and runs a bidding-document module for the Shanghai region specialties. The host calls
 * CreateModel to register the data and structure models and the JS adapters. SyncDatasFrom imports
 * a tender file, either fresh or on top of a reused historic solution; ImportAndUpdateDY applies
 * clarification files; InitWorkBench wires change handlers, navigation flows, tool buttons and
 * template buttons. All of these share the key/value store DataModel<DModel>.Current and the
 * document tree StructureModel<GModel>.Current. Most actions write keys there and then raise
 * RaiseBgDataChanged so open views reload. SyncDatasFrom casts ServiceManager.g7JsAdapter.business
 * to the adapter type that CreateModel assigns, so it relies on CreateModel having run first.
 */
using TORVIVO.CompanyPkg;
using TORVIVO.ComnBidderV5;
using TORVIVO.ComnBidderV5.SelleTra;
using TORVIVO.Framework;
using Microsoft.JScript;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Xml;

namespace TORVIVO.Bidder.GalnoVan
{

    /// <summary>
    /// 上海市2020年标准模块
    /// </summary>
    public class ModuleBidder : GTBSolutionBase
    {
        /// <summary>
        /// 模块版本，请重写获取真实版本
        /// </summary>
        public override string Version
        {
            get
            {
                // Reflection gives the version of the assembly holding this class, so the module
                // reports its own build version rather than the host program's.
                return Assembly.GetExecutingAssembly().GetName().Version.ToString();
            }
        }

        /// <summary>
        /// 创建数据模型
        /// </summary>
        public override void CreateModel()
        {
            // Registers DModel as the data model and GModel as the structure model; every
            // DataModel<DModel>.Current and StructureModel<GModel>.Current access later in this
            // class depends on these two calls.
            GCache.Init<DModel>();
            GCache.InitStructure<GModel>();
            // Both component initializers run before the JS adapters below are replaced, keeping
            // their setup ahead of any adapter use in this method.
            G7BRIRALIN.Init();
            G8ComnBidderV5.Init();

            // A fresh business adapter with a region-specific issuance adapter replaces whatever
            // was set before; the cast on the following line cannot yield null because the object
            // was assigned just above.
            ServiceManager.g7JsAdapter.business = new JsBusinessAdapter { issuance = new RegionJsIssuanceAdapter() };
            (ServiceManager.g7JsAdapter.business as JsBusinessAdapter).template.extension = new JsRegionTemplateExtensionAdapter();

            // Global validation switch on ValidateHelper; it stays set for everything that
            // validates after this module is created.
            ValidateHelper.IsChineseTwoChar = true;
        }



        /// <summary>
        /// 导入招标数据
        /// </summary>
        /// <param name="zbfile"></param>
        /// <param name="bidder"></param>
        /// <param name="hisfile"></param>
        public override void SyncDatasFrom(string zbfile, string bidder, string hisfile)
        {
            // Records whether a historic solution was reused; it is read only at the end, to
            // choose which log action is sent.
            bool ischange = false;

            // Fails before any model value is touched, and the message carries only the file name,
            // not the full path.
            if (!File.Exists(zbfile)) { throw new FileNotFoundException(string.Format("文件[{0}]不存在", Path.GetFileName(zbfile))); }


            //判断是否为复用
            if (string.IsNullOrEmpty(hisfile) || !File.Exists(hisfile))
            {
                #region 新建

                // A null, empty or non-existent history path all land here, so a wrong history
                // path silently produces a brand-new import instead of a reuse.
                new ZTReader_v1_0().ImportToDB(zbfile);

                #endregion
            }
            else
            {
                #region 更改
                // Reuse branch: historic data is loaded first, then the user is asked in a modal
                // dialog which parts to reuse.
                ischange = true;

                (ServiceManager.g7JsAdapter.business as JsBusinessAdapter).his.LoadHisSolutionDatasFromFile(hisfile);

                // Attachments are copied only when the dialog returns true; cancelling keeps the
                // loaded history data but brings no attachment files over.
                if (GMessageHelper.ShowDialogWithBg(ServiceManager.CreateWindow(new PM_文件复用选择页面(LocalWeb.ResourcePath("Resource/multiplex.html")))))
                {
                    // HisWorkDir comes from the history data loaded just before the dialog, so it
                    // points at the unpacked historic solution.
                    string hisworkdir = (ServiceManager.g7JsAdapter.business as JsBusinessAdapter).his.HisWorkDir;
                    // The attachment folder is copied only if the historic solution has one; the
                    // target is the same relative folder under the current work directory.
                    if (Directory.Exists(Path.Combine(hisworkdir, "示范文本", "Attachments")))
                        GFileHelper.DirectoryCopy(Path.Combine(hisworkdir, "示范文本", "Attachments"), Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "示范文本", "Attachments"));
                }

                // Values carried over from the old solution are reset before the new tender file
                // is imported on top of them, so the import starts with zero clarifications and no
                // imported list cover.
                DataModel<DModel>.Current.答疑次数 = 0;
                DataModel<DModel>.Current.清单封面已导入 = false;

                new ZTReader_v1_0().ImportToDB(zbfile);
                #endregion
            }

            // Both branches meet here: the bidder is set, the deposit type is emptied and the
            // saved price-list path is cleared, so a reused solution no longer points at an old
            // list file.
            DataModel<DModel>.Current.投标人 = bidder;
            DataModel<DModel>.Current.保证金类型 = "";
            DataModel<DModel>.Current.WriteValue("清单文件保存路径", "");

            //监理报价表的标题更新逻辑
            if (ServiceManager.Region.专业标识.Contains("上海市.建设工程.监理.F-01-Ver2-2020") && G8NavMenuNodeExtension.Find(StructureModel<GModel>.Current.编制文件, "1.03.02") != null)
            {
                ((G8NavMenu)G8NavMenuNodeExtension.Find(StructureModel<GModel>.Current.编制文件, "1.03.02")).Title = DataModel<DModel>.Current.ReadValue("监理投标报价计算方式") == "依据工程规模计算" ? "监理投标报价明细表（依据工程规模计算）" : "监理投标报价明细表（依据监理组人均产值计算）";
            }

            // Missing key or missing ini file yields the default false, so exporting the tender
            // file set happens only when the setting is switched on.
            bool isExportTenderFlies = IniHelper.Get(ServiceManager.SYSTEM_INI, "IsExportTenderFlies", false);
            if (isExportTenderFlies)
            {
                //导出投标文件集

                ExportFiles();
            }

            // Model values are saved before the copy block below and before the region-specific
            // derivations further down.
            ServiceManager.SlnService.CurrentSln.SaveData();

            // The three files are copied into the Datas folder only when that folder does not yet
            // exist, and each file is copied only if it is present in the work directory.
            if (!Directory.Exists(Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "Datas")))
            {
                //部分客户要求输出所有json内容给指定版本的校核文件 
                if (File.Exists(Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "BRIRALIN.xml")))
                    GFileHelper.FileCopy(Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "BRIRALIN.xml"), Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "Datas", "BRIRALIN.xml"), 5);

                if (File.Exists(Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "Data.json")))
                    GFileHelper.FileCopy(Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "Data.json"), Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "Datas", "Data.json"), 5);

                if (File.Exists(Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "Structure.xml")))
                    GFileHelper.FileCopy(Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "Structure.xml"), Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "Datas", "Structure.xml"), 5);
            }

            // Design and general-contracting (EPC) specialties: 是否为投标保函 mirrors 是否设置投标保证金, and the
            // form becomes 投标保函 only for "是"; for example "是" gives 投标保证金形式 = 投标保函, while "否" or
            // an empty value gives "".
            if (ServiceManager.Region.专业标识.Contains("上海市.建设工程.设计") || ServiceManager.Region.专业标识.Contains("上海市.建设工程.工程总承包."))
            {
                DataModel<DModel>.Current.WriteValue("是否为投标保函", DataModel<DModel>.Current.ReadValue("是否设置投标保证金"));
                DataModel<DModel>.Current.WriteValue("投标保证金形式", DataModel<DModel>.Current.ReadValue("是否为投标保函") == "是" ? "投标保函" : "");
            }
            else if (ServiceManager.Region.专业标识.Contains("上海市.公路养护.工程施工") || ServiceManager.Region.专业标识.Contains("上海市.公路工程.工程施工"))
            {
                // Highway maintenance and highway construction use 是否要求投标保证金 as the source for
                // both flags; the form is then derived from the copied 是否为投标保函 exactly as in the
                // branch above.
                DataModel<DModel>.Current.WriteValue("是否为投标保函", DataModel<DModel>.Current.ReadValue("是否要求投标保证金"));
                DataModel<DModel>.Current.WriteValue("是否设置投标保证金", DataModel<DModel>.Current.ReadValue("是否要求投标保证金"));
                DataModel<DModel>.Current.WriteValue("投标保证金形式", DataModel<DModel>.Current.ReadValue("是否为投标保函") == "是" ? "投标保函" : "");
            }

            // EPC tenders always accept consortia, so both the string key and the typed property
            // are forced, whatever the tender file said.
            if (ServiceManager.Region.专业标识.Contains("上海市.建设工程.工程总承包."))
            {
                DataModel<DModel>.Current.WriteValue("是否接受联合体", "是");
                DataModel<DModel>.Current.是否接受联合体投标 = true;
            }

            // Project and lot names fill each other in, in this order: with project "" and lot
            // "A", the project becomes "A" and the lot stays "A"; if both are empty, both stay
            // empty.
            if (string.IsNullOrEmpty(DataModel<DModel>.Current.项目名称)) { DataModel<DModel>.Current.项目名称 = DataModel<DModel>.Current.标段名称; }

            if (string.IsNullOrEmpty(DataModel<DModel>.Current.标段名称)) { DataModel<DModel>.Current.标段名称 = DataModel<DModel>.Current.项目名称; }
            // Bid and application dates are overwritten with the current time on every sync,
            // reused or not.
            SetDefaultDate();
            // These two appendix texts are fixed and overwrite any value that came from the tender
            // or history data.
            DataModel<DModel>.Current.WriteValue("投标函附录分包", "见拟分包计划表");
            DataModel<DModel>.Current.WriteValue("投标函附录价格调整的差额计算", "在施工合同执行期间（包括工期拖延期间），合同价格不随人工、材料、设备价格的波动而调整");
            // The solution save is handed to GTasker.Run only after every model value above has
            // been written.
            GTasker.Run(() => ServiceManager.SlnService.SaveSln(), false);

            // Region and specialty go into the log in plain text; the specialty is cut to its part
            // before the first dot, and the four project and lot identifiers pass through
            // WELDANIAEncryptString.
            Dictionary<string, string> p = new Dictionary<string, string>();
            p.Add("地区", ServiceManager.Region.地区.名称.ToString());
            p.Add("专业", SubSpecialtyString(ServiceManager.Region.专业.名称));
            p.Add("项目名称", SecurityHelper.WELDANIAEncryptString(DataModel<DModel>.Current.项目名称));
            p.Add("项目编号", SecurityHelper.WELDANIAEncryptString(DataModel<DModel>.Current.项目编号));
            p.Add("标段名称", SecurityHelper.WELDANIAEncryptString(DataModel<DModel>.Current.标段名称));
            p.Add("标段编号", SecurityHelper.WELDANIAEncryptString(DataModel<DModel>.Current.标段编号));
            // A reused solution logs as opening an old bid; a fresh import logs as opening a lot.
            ServiceManager.DaldarenLogFrameworkAction(ischange ? FnSort.B编制打开利旧标书 : FnSort.A编制打开技术标标段, p);
        }

        /// <summary>
        /// Stamps the local time as "yyyy-MM-dd HH:mm:ss" with zero padding, so 9:05:03 becomes
        /// 09:05:03. The same string is written to both 投标日期 and 申请日期.
        /// </summary>
        private void SetDefaultDate()
        {
            DateTime t = new DateTime();
            t = DateTime.Now;
            string value = string.Format("{0:D4}-{1:D2}-{2:D2} {3:D2}:{4:D2}:{5:D2}", t.Year, t.Month, t.Day, t.Hour, t.Minute, t.Second);
            DataModel<DModel>.Current.WriteValue("投标日期", value);
            DataModel<DModel>.Current.WriteValue("申请日期", value);
        }
        /// <summary>
        /// Writes the tender file set and the blank templates into a new folder beside the solution
        /// file. Any exception is logged and shown here and not rethrown, so SyncDatasFrom carries
        /// on to save even when the export fails.
        /// </summary>
        private void ExportFiles()
        {
            try
            {
                // Characters that are not valid in file names are replaced by spaces in the lot
                // name. The timestamp uses full-width colons because an ASCII colon is not allowed
                // in Windows folder names.
                string dyzipfile = Path.Combine(Path.GetDirectoryName(ServiceManager.SlnService.CurrentSln.FullName), $"{DataModel<DModel>.Current.标段名称.ToSafeFileName(' ')}-招文及模板-[{DateTime.Now.ToString("yyyy-M-d HH：mm：ss")}]");
                // Delete then create guarantees an empty target folder, even if one with the same
                // second-resolution name already exists.
                GFileHelper.DirectoryDelete(dyzipfile);
                GFileHelper.DirectoryCreate(dyzipfile);

                ServiceManager.LogAction((int)FnSort.记录生成文件结果集, FnSort.记录生成文件结果集.Name(), new Dictionary<string, string> { { "目标文件夹", dyzipfile } });
                // The export location is kept in the model so other parts of the program can find
                // the folder later.
                DataModel<DModel>.Current.导出文件位置 = dyzipfile;
                string workdir = ServiceManager.SlnService.CurrentSln.WorkDir;
                // Each tender file is filed under its first-level menu title; types not named in
                // the switch are skipped, because there is no default case.
                foreach (var item in DataModel<DModel>.Current.招标文件集)
                {
                    switch (item.类型)
                    {
                        case EFileSort.招标文件: //这里包含CEP,PDF
                        case EFileSort.答疑文件:
                        case EFileSort.证书图片:
                            GFileHelper.FileCopy(Path.Combine(workdir, item.路径), Path.Combine(dyzipfile, item.一级菜单标题, item.一级菜单标题 == "招标文件" ? "招标文件" : "答疑文件", Path.GetFileName(item.路径)));
                            break;
                        case EFileSort.工程量清单:
                        case EFileSort.控制价预览:
                            GFileHelper.FileCopy(Path.Combine(workdir, item.路径), Path.Combine(dyzipfile, item.一级菜单标题, "工程量清单", Path.GetFileName(item.路径)));
                            break;
                    }
                }
                // Every document node carrying a PDF segment contributes one template file; nodes
                // without a segment, or with another segment type, are skipped.
                foreach (DocumentNode item in StructureModel<GModel>.Current.编制文件)
                {
                    if (item.FileSegment == null || !(item.FileSegment is PDF节点)) { continue; }

                    PDF节点 pdf = item.FileSegment as PDF节点;

                    // A node without its own template falls back to template.docx under ExesRoot;
                    // the copied file takes the node's DocumentID plus the template's extension,
                    // for example 12.docx.
                    string stpl = pdf.HasTemplateFile() ? pdf.TemplateFilePath() : Path.Combine(ServiceManager.ExesRoot, "template.docx");
                    string sdestfile = $"{pdf.DocumentID}{Path.GetExtension(stpl)}";

                    // Technical-bid nodes are grouped under a subfolder named after their parent's
                    // calculated document ID; other PDF nodes go straight into 投标文件模板.
                    if (pdf is 技术标节点)
                    {
                        DocumentNode parent = G8NavMenuNodeExtension.FindParent<DocumentNode>(StructureModel<GModel>.Current.编制文件, item);
                        GFileHelper.FileCopy(stpl, Path.Combine(dyzipfile, "投标文件模板", parent.CalcDocumentID(), sdestfile));
                    }
                    else
                        GFileHelper.FileCopy(stpl, Path.Combine(dyzipfile, "投标文件模板", sdestfile));
                }
            }
            catch (Exception ex)
            {
                // Any failure in the export, including one partway through the loops, is logged
                // and shown with an empty extra message.
                ServiceManager.LogAndShow(ex, "");
            }
        }



        /// <summary>
        /// 更新数据清理项
        /// </summary>
        public override void LoadDaldarenData()
        {
            // Sends one log record keyed N0001 to N0006: the project GUID and the tender file
            // location in plain text, and the four project and lot identifiers encrypted.
            Dictionary<string, string> p = new Dictionary<string, string>();
            p.Add("N0001", ServiceManager.SlnService.CurrentSln.Project.GUID);
            p.Add("N0002", DataModel<DModel>.Current.招标文件位置);
            p.Add("N0003", SecurityHelper.WELDANIAEncryptString(DataModel<DModel>.Current.项目编号));
            p.Add("N0004", SecurityHelper.WELDANIAEncryptString(DataModel<DModel>.Current.项目名称));
            p.Add("N0005", SecurityHelper.WELDANIAEncryptString(DataModel<DModel>.Current.标段编号));
            p.Add("N0006", SecurityHelper.WELDANIAEncryptString(DataModel<DModel>.Current.标段名称));
            ServiceManager.DaldarenLogFrameworkAction(FnSort.B编制修正招标数据, p);
        }

        public override void ImportAndUpdateDY(string file)
        {
            // After the clarification file is imported, the supervision title, deposit and
            // consortium values are recomputed with the same rules as in SyncDatasFrom; when one
            // copy of these rules changes, the other has to change with it.
            new ZTReader_v1_0().ImportAndUpdateDY(file);

            //监理报价表的标题更新逻辑
            if (ServiceManager.Region.专业标识.Contains("上海市.建设工程.监理.F-01-Ver2-2020") && G8NavMenuNodeExtension.Find(StructureModel<GModel>.Current.编制文件, "1.03.02") != null)
            {
                ((G8NavMenu)G8NavMenuNodeExtension.Find(StructureModel<GModel>.Current.编制文件, "1.03.02")).Title = DataModel<DModel>.Current.ReadValue("监理投标报价计算方式") == "依据工程规模计算" ? "监理投标报价明细表（依据工程规模计算）" : "监理投标报价明细表（依据监理组人均产值计算）";
            }

            // Same deposit derivation as during sync: design and EPC read 是否设置投标保证金, and the form
            // is 投标保函 only when the flag is "是".
            if (ServiceManager.Region.专业标识.Contains("上海市.建设工程.设计") || ServiceManager.Region.专业标识.Contains("上海市.建设工程.工程总承包."))
            {
                DataModel<DModel>.Current.WriteValue("是否为投标保函", DataModel<DModel>.Current.ReadValue("是否设置投标保证金"));
                DataModel<DModel>.Current.WriteValue("投标保证金形式", DataModel<DModel>.Current.ReadValue("是否为投标保函") == "是" ? "投标保函" : "");
            }
            else if (ServiceManager.Region.专业标识.Contains("上海市.公路养护.工程施工") || ServiceManager.Region.专业标识.Contains("上海市.公路工程.工程施工"))
            {
                DataModel<DModel>.Current.WriteValue("是否为投标保函", DataModel<DModel>.Current.ReadValue("是否要求投标保证金"));
                DataModel<DModel>.Current.WriteValue("是否设置投标保证金", DataModel<DModel>.Current.ReadValue("是否要求投标保证金"));
                DataModel<DModel>.Current.WriteValue("投标保证金形式", DataModel<DModel>.Current.ReadValue("是否为投标保函") == "是" ? "投标保函" : "");
            }
            // EPC again forces consortium acceptance, both as a string key and as the typed
            // property.
            if (ServiceManager.Region.专业标识.Contains("上海市.建设工程.工程总承包."))
            {
                DataModel<DModel>.Current.WriteValue("是否接受联合体", "是");
                DataModel<DModel>.Current.是否接受联合体投标 = true;
            }
        }

        /// <summary>
        /// Returns the text before the first dot; "A.B.C" gives "A", and text without a dot comes
        /// back unchanged. A null value would throw at Contains.
        /// </summary>
        private string SubSpecialtyString(string value)
        {
            string w = value;
            if (w.Contains(".")) { int i = w.IndexOf("."); w = w.Substring(0, i); }
            return w;
        }

        /// <summary>
        /// 初始化功能扩展区
        /// </summary>
        public override void InitWorkBench()
        {
            // Fixed province, city and platform codes are written into the structure model on
            // every workbench start.
            StructureModel<GModel>.Current.省编号 = "310000";
            StructureModel<GModel>.Current.市编号 = "310000";
            StructureModel<GModel>.Current.平台编码 = "WELDANIA0019";
            // A single handler serves every model property change and switches on the property
            // name, copying values from list-valued keys into the scalar keys that templates use.
            DataBaseModel.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == "项目负责人列表")
                {
                    // A missing key is read as "[]" and gives an empty list; only the first row is
                    // used, and a missing column becomes "" through TryGetValue.
                    List<Dictionary<string, string>> temp = DataModel<DModel>.Current.ReadListValue(e.PropertyName, "[]");
                    if (temp.Count > 0)
                    {
                        DataModel<DModel>.Current.WriteValue("项目负责人", temp[0].TryGetValue("姓名", ""));


                        //暗标重复了
                        DataModel<DModel>.Current.WriteValue("项目负责人姓名", temp[0].TryGetValue("姓名", ""));
                        DataModel<DModel>.Current.WriteValue("项目负责人证件号码", temp[0].TryGetValue("证件号码", ""));
                    }
                    else
                    {
                        // When the list is emptied, the derived keys are cleared too, so templates
                        // do not keep showing a removed person.
                        DataModel<DModel>.Current.WriteValue("项目负责人", "");
                        DataModel<DModel>.Current.WriteValue("项目负责人姓名", "");
                        DataModel<DModel>.Current.WriteValue("项目负责人证件号码", "");
                    }
                }
                // The chief supervisor's first row feeds eight scalar keys; note the renames, such
                // as 身份证件类型 to 总监理工程师证件类型 and 证件号码 to 总监理工程师证件号.
                if (e.PropertyName == "总监理工程师列表")
                {
                    List<Dictionary<string, string>> temp = DataModel<DModel>.Current.ReadListValue(e.PropertyName, "[]");
                    if (temp.Count > 0)
                    {
                        DataModel<DModel>.Current.WriteValue("拟任总监理工程师", temp[0].TryGetValue("姓名", ""));
                        DataModel<DModel>.Current.WriteValue("总监理工程师姓名", temp[0].TryGetValue("姓名", ""));
                        DataModel<DModel>.Current.WriteValue("总监理工程师性别", temp[0].TryGetValue("性别", ""));
                        DataModel<DModel>.Current.WriteValue("总监理工程师职称", temp[0].TryGetValue("职称", ""));
                        DataModel<DModel>.Current.WriteValue("总监理工程师注册专业", temp[0].TryGetValue("注册专业", ""));
                        DataModel<DModel>.Current.WriteValue("总监理工程师注册号", temp[0].TryGetValue("注册号", ""));
                        DataModel<DModel>.Current.WriteValue("总监理工程师证件类型", temp[0].TryGetValue("身份证件类型", ""));
                        DataModel<DModel>.Current.WriteValue("总监理工程师证件号", temp[0].TryGetValue("证件号码", ""));

                    }
                    else
                    {
                        DataModel<DModel>.Current.WriteValue("拟任总监理工程师", "");
                        DataModel<DModel>.Current.WriteValue("总监理工程师姓名", "");
                        DataModel<DModel>.Current.WriteValue("总监理工程师性别", "");
                        DataModel<DModel>.Current.WriteValue("总监理工程师职称", "");
                        DataModel<DModel>.Current.WriteValue("总监理工程师注册专业", "");
                        DataModel<DModel>.Current.WriteValue("总监理工程师注册号", "");
                        DataModel<DModel>.Current.WriteValue("总监理工程师证件类型", "");
                        DataModel<DModel>.Current.WriteValue("总监理工程师证件号", "");
                    }
                }
                // Legal-representative fields come only from the first row whose 是否牵头单位 is "是";
                // when no row is marked lead, the fields are cleared even if rows exist. The
                // representative's ID number is written to two keys.
                if (e.PropertyName == "投标单位列表")
                {
                    List<Dictionary<string, string>> temp = DataModel<DModel>.Current.ReadListValue(e.PropertyName, "[]");
                    List<Dictionary<string, string>> lst = temp?.Where(p => p.TryGetValue("是否牵头单位", "") == "是").ToList();
                    if (lst?.Count() > 0)
                    {
                        DataModel<DModel>.Current.WriteValue("法定代表人姓名", lst[0].TryGetValue("法定代表人姓名", ""));
                        DataModel<DModel>.Current.WriteValue("法定代表人身份证号", lst[0].TryGetValue("法定代表人证件号码", ""));
                        DataModel<DModel>.Current.WriteValue("法定代表人证件号码", lst[0].TryGetValue("法定代表人证件号码", ""));
                        DataModel<DModel>.Current.WriteValue("统一社会信用代码", lst[0].TryGetValue("统一社会信用代码", ""));
                    }
                    else
                    {
                        DataModel<DModel>.Current.WriteValue("法定代表人姓名", "");
                        DataModel<DModel>.Current.WriteValue("法定代表人身份证号", "");
                        DataModel<DModel>.Current.WriteValue("法定代表人证件号码", "");
                        DataModel<DModel>.Current.WriteValue("统一社会信用代码", "");
                    }


                    // The list is read again for the SME flag: "是" if any row is marked as an SME,
                    // otherwise "否". 是否联合体 becomes "是" only when consortia are accepted and there
                    // are more than one row; two rows with acceptance "是" give "是", and a single
                    // row gives "否".
                    List<Dictionary<string, string>> temp2 = DataModel<DModel>.Current.ReadListValue(e.PropertyName, "[]");
                    lst = temp2?.Where(p => p.TryGetValue("是否为中小企业", "") == "是").ToList();
                    if (lst?.Count() > 0)
                        DataModel<DModel>.Current.WriteValue("是否为中小企业", "是");
                    else
                        DataModel<DModel>.Current.WriteValue("是否为中小企业", "否");

                    //是否联合体
                    DataModel<DModel>.Current.WriteValue("是否联合体", DataModel<DModel>.Current.ReadValue("是否接受联合体") == "是" && DataModel<DModel>.Current.ReadListValue(e.PropertyName, "[]").Count > 1 ? "是" : "否");

                }
                //暗标特有
                if (e.PropertyName == "投标文件类型")
                {
                    // Only under the 澄清低价法 evaluation method: choosing 商务标 clears MustImport on
                    // every PDF node, while any other file type sets it on all of them. Other
                    // evaluation methods leave MustImport untouched.
                    if (DataModel<DModel>.Current.ReadValue("评标办法名称") == "澄清低价法")
                    {
                        if (DataModel<DModel>.Current.ReadValue("投标文件类型") == "商务标")
                        {
                            foreach (DocumentNode item in StructureModel<GModel>.Current.编制文件)
                            {
                                if (item.FileSegment is PDF节点) (item.FileSegment as PDF节点).MustImport = false;
                            }
                        }
                        else
                        {
                            foreach (DocumentNode item in StructureModel<GModel>.Current.编制文件)
                            {
                                if (item.FileSegment is PDF节点) (item.FileSegment as PDF节点).MustImport = true;
                            }
                        }
                    }

                }
                // Changing the price-list type discards the imported list file and every value
                // taken from it, because the old file no longer matches the chosen type.
                if (e.PropertyName == "价格清单类型")
                {
                    //删除
                    string filepath = Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, DataModel<DModel>.Current.ReadValue("清单文件保存路径"));
                    // With an empty saved path, Path.Combine gives the work directory itself, and
                    // File.Exists is false for a directory, so nothing is deleted.
                    if (File.Exists(filepath))
                    {
                        GFileHelper.FileDelete(filepath);
                    }
                    DataModel<DModel>.Current.WriteListValue("清单数据明细", new List<Dictionary<string, string>>());
                    DataModel<DModel>.Current.WriteValue("分部分项工程费用", "");
                    DataModel<DModel>.Current.WriteValue("工程设备费", "");
                    DataModel<DModel>.Current.WriteValue("措施项目费", "");
                    DataModel<DModel>.Current.WriteValue("其他项目费", "");
                    DataModel<DModel>.Current.WriteValue("增值税", "");
                    DataModel<DModel>.Current.WriteValue("合计报价", "");
                    DataModel<DModel>.Current.WriteValue("合计报价（大写）", "");
                    DataModel<DModel>.Current.WriteValue("清单文件保存路径", "");
                    DataModel<DModel>.Current.WriteValue("施工报价", "");
                    DataModel<DModel>.Current.WriteValue("施工报价（大写）", "");

                }
            };

            //一条企业库数据改变触发
            G7LocalBRIRALIN.Current.Init();
            // The local data store is initialized before the subscription. Each finished edit
            // there triggers a merge into the solution, and the call after the subscription merges
            // once at start-up.
            G7LocalBRIRALIN.Current.EditDataEnded += (sender) =>
                     {
                         LocalDatasMergeHelper.CheckAndMergeDatasFromLocalDB();
                     };

            LocalDatasMergeHelper.CheckAndMergeDatasFromLocalDB();

            //定义范本生成的时候需要生成章节头尾
            ConvertFilesHelper.IsContaisCover = true;

            //生成的时候添加页码
            ConvertFilesHelper.IsContainsPageNo = true;

            //生成目录
            ConvertFilesHelper.IsContainsCatalog = true;

            // Flow pads are added in display order: tender information, document editing, list
            // editing, preview, generation.
            ServiceManager.WorkBenchService.FlowPads.Add(new NavFlow("招标信息", new PM_招标信息列表页面())
            {
                IcoImage = "招标信息",
                Status = -1
            });
            ServiceManager.WorkBenchService.FlowPads.Add(new NavFlow("编制文件", new PM_范本编制页面())
            {
                IcoImage = "编制文件"
            });
            // The list-editing step is shown only while the structure model has at least one 编制清单
            // node.
            ServiceManager.WorkBenchService.FlowPads.Add(new NavFlow("编制清单", new PM_清单编制页面())
            {
                IcoImage = "编制清单",
                Visible = () => { return StructureModel<GModel>.Current.编制清单.Count > 0; }
            });
            // Preview requires a signature choice first; cancelling returns before any conversion.
            // The pad is enabled only while ServiceManager.ErrorCount is zero.
            ServiceManager.WorkBenchService.FlowPads.Add(new NavFlow("标书预览", new PM_文件预览页面())
            {
                IcoImage = "标书预览",
                Command = (sender) =>
                {
                    try
                    {
                        if (!GSignature.SelectSignature()) { return; }
                        // Conversion runs under a progress bar; every exception is caught inside
                        // the task, so the task itself completes even when conversion fails.
                        Task t = G7ProgressBarTasker.Start((pbar) =>
                        {
                            try
                            {
                                pbar.SetPercent(5, "正在转换文件");

                                ConvertFilesHelper.RunConvert(pbar, false);
                            }
                            catch (G7MergePdfException mex)
                            {
                                ServiceManager.LogAndShow(mex, $"转换文件失败，{mex.MergePath} {mex.Message}，请替换后重新预览！");
                            }
                            catch (Exception ex)
                            {
                                ServiceManager.LogAndShow($"转换文件失败", ex);
                            }
                        }, "Signature", false, 500);

                        // The continuation runs after success or failure and opens the page
                        // through GApplication.Invoke, which moves the call off the task's thread.
                        // A null task means no page is opened.
                        t?.ContinueWith((a) => GApplication.Invoke(new Action(() => ServiceManager.WorkBenchService.OpenPage(sender))));
                    }
                    catch (Exception ex)
                    {
                        ServiceManager.LogAndShow($"预览失败", ex);
                    }
                },
                Status = -1,
                Enabled = () => { return ServiceManager.ErrorCount == 0; }
            });
            // Same flow as preview: signature, conversion, then the generate page opens. Only the
            // error texts differ, and it is enabled under the same error-count rule.
            ServiceManager.WorkBenchService.FlowPads.Add(new NavFlow("生成文件", new PM_标书生成页面())
            {
                IcoImage = "生成文件",
                Command = (sender) =>
                {
                    try
                    {
                        if (!GSignature.SelectSignature()) { return; }

                        Task t = G7ProgressBarTasker.Start((pbar) =>
                        {
                            try
                            {
                                pbar.SetPercent(5, "正在转换文件");

                                ConvertFilesHelper.RunConvert(pbar, false);
                            }
                            catch (G7MergePdfException mex)
                            {
                                ServiceManager.LogAndShow(mex, $"转换文件失败，{mex.MergePath} {mex.Message}，请替换后重新生成！");
                            }
                            catch (Exception ex)
                            {
                                ServiceManager.LogAndShow($"转换文件失败", ex);
                            }
                        }, "Signature", false, 500);

                        t?.ContinueWith((a) => GApplication.Invoke(new Action(() => ServiceManager.WorkBenchService.OpenPage(sender))));
                    }
                    catch (Exception ex)
                    {
                        ServiceManager.LogAndShow($"转换失败", ex);
                    }
                },
                Status = -1,
                Enabled = () => { return ServiceManager.ErrorCount == 0; }
            });

            // Each tool runs its dialog and then raises RaiseBgDataChanged so that views reload
            // the values the dialog may have changed.
            ServiceManager.WorkBenchService.ToolPads.Add(new NavTool("快速编辑")
            {
                IcoImage = "快速编辑.png",
                Command = (sender) =>
                {
                    try
                    {
                        GMessageHelper.ShowDialogWithBg(ServiceManager.CreateWindow(new PM_快速编辑页面(LocalWeb.ResourcePath("Resource/quickEdit.html"))));

                        DataBaseModel.RaiseDataChanged(DataModel<DModel>.Current, new PropertyChangedEventArgs("RaiseBgDataChanged"));
                    }
                    catch (Exception ex)
                    {
                        ServiceManager.LogAndShow(ex, "");
                    }
                }
            });

            ServiceManager.WorkBenchService.ToolPads.Add(new NavTool("基础数据")
            {
                IcoImage = "同步企业库.png",
                Command = (sender) =>
                {
                    try
                    {
                        // Opens the base-data editor through its mutex-guarded entry point; any
                        // exception is logged and shown.
                        G7LocalBRIRALIN.OpenBRIRALINEditWindowWithMutex();
                    }
                    catch (Exception ex)
                    {
                        ServiceManager.LogAndShow(ex, "");
                    }
                }
            });
            ServiceManager.WorkBenchService.ToolPads.Add(new NavTool("文件签章")
            {
                IcoImage = "文件签章.png",
                Command = (sender) =>
                {
                    try
                    {
                        // Only packed bid files with the listed extensions can be chosen;
                        // cancelling or closing the dialog returns without doing anything.
                        OpenFileDialog fbd = new OpenFileDialog();
                        fbd.Filter = "文件|*.ATB;*.BTB;*.CTB;*.CYS;*.FTB;*.RTB;*.UTB;*.QTB;*.QYS";
                        bool? result = fbd.ShowDialog();
                        if (!result.HasValue || result == false) { return; }
                        //这里传递的文件，需要转成encodeURI( ),不然有中文的路径，会报错。

                        string takeUrl = $"https://jzjc.letusign.com/zjw/static/zjw/publicSign.html?filepath={GlobalObject.encodeURI(fbd.FileName)}";

                        try
                        {
                            // The chosen path is URL-encoded with the JScript encodeURI so
                            // non-ASCII characters survive in the query string. iexplore.exe is
                            // tried first, and if starting it throws, the address is opened with
                            // the system's default handler.
                            System.Diagnostics.Process.Start("iexplore.exe", takeUrl);
                        }
                        catch
                        {
                            System.Diagnostics.Process.Start(takeUrl);
                        }
                    }
                    catch (Exception ex)
                    {
                        ServiceManager.LogAndShow($"打开签章平台失败", ex);
                    }
                }
            });


            ServiceManager.WorkBenchService.ToolPads.Add(new NavTool("加密准备")
            {
                IcoImage = "加密准备.png",
                Command = (sender) =>
                {
                    try
                    {
                        // Reads the chosen bid package to build a file name the encryption step
                        // expects, then copies the package into a fixed folder under that name and
                        // opens the folder.
                        OpenFileDialog fbd = new OpenFileDialog();
                        fbd.Filter = "文件|*.ATB;*.BTB;*.CTB;*.CYS;*.FTB;*.RTB;*.UTB;*.QTB;*.QYS;";
                        bool? result = fbd.ShowDialog();
                        if (!result.HasValue || result == false) { return; }
                        string zippath = fbd.FileName;
                        // Each run unpacks into a new GUID-named folder under the temp path, so
                        // runs never overwrite each other's files.
                        string tempdir = Path.Combine(Path.GetTempPath(), GuidHelper.GetGuid());
                        ZipHelper.UnZipFile(zippath, tempdir);

                        string[] files = Directory.GetFiles(tempdir, "*.*", SearchOption.AllDirectories);


                        // The first file ending in "tb.xml" (case-insensitive) inside a folder
                        // whose path ends with 正文 is taken; if there is none, one ending in
                        // "ys.xml" is used instead.
                        string file = files.FirstOrDefault(p => p.ToLower().EndsWith("tb.xml") &&
                                                                Path.GetDirectoryName(p).EndsWith("正文"));//获取投标文件txml
                        if (string.IsNullOrEmpty(file) || !File.Exists(file))
                            file = files.FirstOrDefault(p => p.ToLower().EndsWith("ys.xml") &&
                                                Path.GetDirectoryName(p).EndsWith("正文"));//如果没有获取到投标文件txml，就取预览文件yxml

                        // With neither file found, the exception is reported through the catch
                        // below as a failed preparation.
                        if (string.IsNullOrEmpty(file) || !File.Exists(file)) { throw new Exception("读取文件失败，请检查后再试！"); }


                        XmlDocument doc = new XmlDocument();
                        doc.Load(file);
                        // Each XPath lookup yields null when its data item is absent; the null
                        // checks further down decide which naming rule applies.
                        string sbuildId = doc.SelectSingleNode("//正文/数据项子目[@数据项名称='报建编号']")?.InnerText;
                        string sbiaoduanhao = doc.SelectSingleNode("//正文/数据项子目[@数据项名称='标段号']")?.InnerText;
                        string sjizhong = doc.SelectSingleNode("//正文/数据项子目[@数据项名称='集中采购招标交易登记号']")?.InnerText;//浦东的报建 这个字段是空的
                        string stongyidaima = "";
                        // Members may sit in any of three table names. The credit code comes from
                        // the first row marked as lead unit; if none is marked and there is
                        // exactly one row, that row is used, as for a single bidder without a lead
                        // flag.
                        var ls = doc.SelectNodes("//数据表子目[@数据表名称='投标人成员名单' or @数据表名称='申请人成员名单' or @数据表名称='投标人情况表']/数据行子目");
                        foreach (XmlElement item in ls)
                        {
                            if (item.SelectSingleNode("数据列子目[@数据列名称='是否牵头单位']")?.InnerText?.Trim() == "是")
                            {
                                stongyidaima = item.SelectSingleNode("数据列子目[@数据列名称='统一社会信用代码']")?.InnerText?.Trim();
                                break;
                            }
                        }
                        if(string.IsNullOrEmpty(stongyidaima)&&ls.Count==1)
                        {
                            stongyidaima = ls[0].SelectSingleNode("数据列子目[@数据列名称='统一社会信用代码']")?.InnerText?.Trim();
                        }
                        if (string.IsNullOrEmpty(stongyidaima)) { throw new Exception("解析文件信息失败，统一社会信用代码为空，请修改后再试！"); }

                        // Naming rule: with both 报建编号 and 标段号, the name is 报建编号_标段号_code plus the
                        // original extension; for example A1, 2, C3 and x.CTB give A1_2_C3.CTB.
                        // Otherwise 集中采购招标交易登记号_code is used, and with neither the preparation
                        // fails.
                        if (!string.IsNullOrEmpty(sbuildId) && !string.IsNullOrEmpty(sbiaoduanhao))
                        {
                            GFileHelper.FileCopy(fbd.FileName, Path.Combine(@"C:\zjwztb", $"{sbuildId}_{sbiaoduanhao}_{stongyidaima}{Path.GetExtension(fbd.FileName)}"));
                            GMessageHelper.ShowSuccessInfo("加密准备完成");
                            System.Diagnostics.Process.Start(@"C:\zjwztb");
                        }
                        else if (!string.IsNullOrEmpty(sjizhong))
                        {
                            GFileHelper.FileCopy(fbd.FileName, Path.Combine(@"C:\zjwztb", $"{sjizhong}_{stongyidaima}{Path.GetExtension(fbd.FileName)}"));
                            GMessageHelper.ShowSuccessInfo("加密准备完成");
                            System.Diagnostics.Process.Start(@"C:\zjwztb");
                        }
                        else
                        {
                            throw new Exception("解析文件信息失败，请检查后再试！");
                        }

                    }
                    catch (Exception ex)
                    {
                        ServiceManager.LogAndShow($"加密准备失败", ex);
                    }
                }
            });
            // Opens the region's trading-platform address, trying iexplore.exe first and then the
            // default handler.
            ServiceManager.WorkBenchService.ToolPads.Add(new NavTool("交易平台")
            {
                IcoImage = "交易系统.png",
                Command = (sender) =>
                {
                    try
                    {
                        try
                        {
                            try
                            {
                                System.Diagnostics.Process.Start("iexplore.exe", ServiceManager.Region.交易平台地址);
                            }
                            catch
                            {
                                System.Diagnostics.Process.Start(ServiceManager.Region.交易平台地址);
                            }
                        }
                        finally
                        {
                            // The finally block sends the usage log even when both start attempts
                            // fail; the exception then reaches the outer catch and is shown.
                            ServiceManager.DaldarenLogFrameworkAction(FnSort.D打开交易平台, null);
                        }
                    }
                    catch (Exception ex)
                    {
                        ServiceManager.LogAndShow($"打开交易平台网站失败", ex);
                    }
                }
            });


            // Template buttons are registered by name. This one opens an equipment dialog only for
            // the two listed template sources; any other source opens no dialog, but the refresh
            // below still runs.
            HtmlExpButtonHelper.RegistFunc("快捷新增", (sender) =>
            {
                try
                {
                    if ((sender as TemplateExpButton).Source == "上海市建设工程房建施工范本_1.03.11第十一节拟投入本工程的主要施工设备表"
                        || (sender as TemplateExpButton).Source == "上海市房屋建筑和市政工程施工电子资格预审文本_15第三节拟投入本工程的主要施工设备表")
                    {
                        GMessageHelper.ShowDialogWithBg(ServiceManager.CreateWindow(new PM_拟投入本工程的主要施工设备表()));
                    }

                    if ((sender as TemplateExpButton).Source == "上海市建设工程房建施工范本_1.03.12第十二节拟配备本工程的试验和检测仪器设备表")
                    {
                        GMessageHelper.ShowDialogWithBg(ServiceManager.CreateWindow(new PM_拟配备本工程的实验和检测仪器设备表()));
                    }


                    // The refresh runs after the dialog closes, whether the user saved anything or
                    // not.
                    DataBaseModel.RaiseDataChanged(DataModel<DModel>.Current, new PropertyChangedEventArgs("RaiseBgDataChanged"));
                }
                catch (Exception ex)
                {
                    ServiceManager.LogAndShow(ex, "");
                }
            });

            HtmlExpButtonHelper.RegistFunc("选择报价项目", (sender) =>
            {
                try
                {
                    GMessageHelper.ShowDialogWithBg(ServiceManager.CreateWindow(new PM_报价项选择页面(LocalWeb.ResourcePath("Resource/selectQuoteDialog.html"))));
                    DataBaseModel.RaiseDataChanged(DataModel<DModel>.Current, new PropertyChangedEventArgs("RaiseBgDataChanged"));
                }
                catch (Exception ex)
                {
                    ServiceManager.LogAndShow(ex, "");
                }
            });

            // Clearing keeps every row but empties its quantity, unit price and cost cells. The
            // second delegate returns true only while the table key exists and has rows.
            HtmlExpButtonHelper.RegistFunc("清空数据", (sender) =>
            {
                try
                {
                    if (!GMessageHelper.Question("表格数据已经进行编辑，确定要清空吗？")) { return; }

                    List<Dictionary<string, string>> tds = DataModel<DModel>.Current.ReadListValue("勘察费投标报价明细表", "[]");
                    // AddOrUpdate writes the column even when a row lacks it, so every row ends up
                    // with the three keys set to "".
                    foreach (Dictionary<string, string> td in tds)
                    {
                        td.AddOrUpdate("数量", "");
                        td.AddOrUpdate("单价（元）", "");
                        td.AddOrUpdate("费用（元）", "");
                    }

                    DataModel<DModel>.Current.WriteListValue("勘察费投标报价明细表", tds);

                    DataBaseModel.RaiseDataChanged(DataModel<DModel>.Current, new PropertyChangedEventArgs("RaiseBgDataChanged"));
                }
                catch (Exception ex)
                {
                    ServiceManager.LogAndShow(ex, "");
                }
            }, () => DataModel<DModel>.Current.ContainsKey("勘察费投标报价明细表") && DataModel<DModel>.Current.ReadListValue("勘察费投标报价明细表", "[]").Count > 0);

            // Removing the table writes an empty list, so the availability delegate then returns
            // false for both this button and 清空数据.
            HtmlExpButtonHelper.RegistFunc("删除表格", (sender) =>
            {
                try
                {
                    if (!GMessageHelper.Question("表格已编辑，确定要删除整个表格吗？")) { return; }

                    DataModel<DModel>.Current.WriteListValue("勘察费投标报价明细表", new List<Dictionary<string, string>>());
                    DataBaseModel.RaiseDataChanged(DataModel<DModel>.Current, new PropertyChangedEventArgs("RaiseBgDataChanged"));
                }
                catch (Exception ex)
                {
                    ServiceManager.LogAndShow(ex, "");
                }
            }, () => DataModel<DModel>.Current.ContainsKey("勘察费投标报价明细表") && DataModel<DModel>.Current.ReadListValue("勘察费投标报价明细表", "[]").Count > 0);

            // Picks the bid price-list file by specialty. Every branch copies the chosen file into
            // 投标清单 under a new GUID name before checking it; a failed check throws before 清单文件保存路径
            // is written, and the catch shows the message.
            HtmlExpButtonHelper.RegistFunc("导入清单", (sender) =>
            {
                try
                {
                    #region 决定导入文件的格式
                    // Other industries: the root must declare 投标价格清单, and its 价格清单文件版本号 must equal
                    // the version recorded from the tender.
                    if (ServiceManager.Region.专业标识.Contains("上海市.其他行业.工程施工"))
                    {
                        OpenFileDialog fbd = new OpenFileDialog();
                        fbd.Filter = $"投标清单|{"*.XML;"}";
                        bool? result = fbd.ShowDialog();
                        if (!result.HasValue || result == false) { return; }
                        string path = fbd.FileName;
                        // The copy gets a fresh GUID name, so importing the same file twice
                        // produces two separate copies.
                        string rPath = Path.Combine("投标清单", $"{GuidHelper.GetGuidN()}.XML");//重新构建文件路径

                        string ePath = Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, rPath);
                        GFileHelper.FileCopy(path, ePath);//导入到当前工程文件

                        XmlDocument doc = new XmlDocument();
                        doc.Load(ePath);
                        XmlNode root = doc.DocumentElement;
                        if (root.ReadAttribute("文件类型") != "投标价格清单") { throw new Exception("非法的投标价格清单！"); }
                        if (root.ReadAttribute("价格清单文件版本号") != DataModel<DModel>.Current.ReadValue("工程量清单文件版本号")) { throw new Exception("价格清单文件版本号和招标不相同！"); }

                        DataModel<DModel>.Current.WriteValue("清单文件保存路径", rPath);//记录工程相对清单文件路径
                        List<Dictionary<string, string>> temp = DataModel<DModel>.Current.ReadListValue("清单数据明细", "[]"); temp.Clear();

                        root = root.SelectSingleNode("正文");
                        foreach (XmlNode item in root.ChildNodes)
                        {
                            // Each child item is matched by code or by display name, so a file
                            // that carries either one still maps onto the model keys.
                            if (item.ReadAttribute("数据项代码") == "QD050007" || item.ReadAttribute("数据项名称") == "安全文明施工费（元）") { DataModel<DModel>.Current.WriteValue("安全文明施工措施费", (item as XmlElement).InnerText); }
                            else if (item.ReadAttribute("数据项代码") == "QD050011" || item.ReadAttribute("数据项名称") == "暂列金额合计（元）") { DataModel<DModel>.Current.WriteValue("暂列金额", (item as XmlElement).InnerText); }
                            else if (item.ReadAttribute("数据项代码") == "QD050012" || item.ReadAttribute("数据项名称") == "暂估价合计（元）") { DataModel<DModel>.Current.WriteValue("暂估价", (item as XmlElement).InnerText); }
                            else if (item.ReadAttribute("数据项代码") == "QD050018" || item.ReadAttribute("数据项名称") == "投标报价金额（元）")
                            {
                                // The total item also rebuilds 清单数据明细 as a single row of total and
                                // uppercase total, which the delete button's availability check
                                // reads.
                                DataModel<DModel>.Current.WriteValue("合计报价", (item as XmlElement).InnerText);
                                DataModel<DModel>.Current.WriteValue("合计报价（大写）", ToBigRMB2((item as XmlElement).InnerText));

                                Dictionary<string, string> dic = new Dictionary<string, string>();
                                dic.Add("合计报价", (item as XmlElement).InnerText);
                                dic.Add("合计报价（大写）", ToBigRMB2((item as XmlElement).InnerText));
                                temp.Add(dic);
                                DataModel<DModel>.Current.WriteListValue("清单数据明细", temp);
                            }
                        }

                    }
                    else if (ServiceManager.Region.专业标识.Contains("上海市.公路养护.工程施工") || ServiceManager.Region.专业标识.Contains("上海市.公路工程.工程施工"))
                    {
                        // Highway specialties: the root must declare 投标工程量清单, and its 工程量清单文件版本号
                        // must match the tender's.
                        OpenFileDialog fbd = new OpenFileDialog();
                        fbd.Filter = $"投标清单|{"*.XML"}";
                        bool? result = fbd.ShowDialog();
                        if (!result.HasValue || result == false) { return; }
                        string path = fbd.FileName;
                        string rPath = Path.Combine("投标清单", $"{GuidHelper.GetGuidN()}.XML");//重新构建文件路径

                        string ePath = Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, rPath);

                        GFileHelper.FileCopy(path, ePath);//导入到当前工程文件

                        XmlDocument doc = new XmlDocument();
                        doc.Load(ePath);
                        XmlNode root = doc.DocumentElement;
                        // Defaults stand when no price item is found, so the model gets 合计报价 "0"
                        // with an empty uppercase amount.
                        string tanPrice = "0";
                        string tanPrice2 = "";
                        if (root.ReadAttribute("文件类型") != "投标工程量清单") { throw new Exception("非法的投标价格清单！"); }
                        if (root.ReadAttribute("工程量清单文件版本号") != DataModel<DModel>.Current.ReadValue("工程量清单文件版本号"))
                        { throw new Exception("清单文件版本号和招标不一致！"); }
                        root = root.SelectSingleNode("正文");
                        foreach (XmlNode item in root.ChildNodes)
                        {
                            // When more than one child matches the name or one of the two codes,
                            // the last match wins.
                            if (item.ReadAttribute("数据项名称") == "投标报价-金额（元）" || item.ReadAttribute("数据项代码") == "QD020012" || item.ReadAttribute("数据项代码") == "QD020013")
                            {
                                tanPrice = (item as XmlElement).InnerText;
                                tanPrice2 = ToBigRMB2((item as XmlElement).InnerText);
                            }
                        }
                        DataModel<DModel>.Current.WriteValue("合计报价", tanPrice);
                        DataModel<DModel>.Current.WriteValue("合计报价（大写）", tanPrice2);

                        DataModel<DModel>.Current.WriteValue("清单文件保存路径", rPath);//记录工程相对清单文件路径
                        List<Dictionary<string, string>> temp = DataModel<DModel>.Current.ReadListValue("清单数据明细", "[]"); temp.Clear();
                        Dictionary<string, string> dic = new Dictionary<string, string>();
                        dic.Add("合计报价", tanPrice);
                        dic.Add("合计报价（大写）", tanPrice2);

                        temp.Add(dic);
                        DataModel<DModel>.Current.WriteListValue("清单数据明细", temp);
                    }
                    else if (ServiceManager.Region.专业标识.Contains("上海市.建设工程.工程总承包"))
                    {
                        // EPC needs a price-list type first. Types 一 and 二 may also be picked as
                        // .TBQD, while the copy is always stored with a .TBQD extension whatever
                        // the source file's extension.
                        if (string.IsNullOrEmpty(DataModel<DModel>.Current.ReadValue("价格清单类型"))) { throw new Exception("请先选择【价格清单类型】"); }
                        string stype = $"投标清单|{"*.xml;"}";
                        //两个施工价格清单格式相同
                        if (DataModel<DModel>.Current.ReadValue("价格清单类型") == "施工价格清单一" || DataModel<DModel>.Current.ReadValue("价格清单类型") == "施工价格清单二")
                            stype = $"投标清单|{"*.xml;*.TBQD"}";


                        OpenFileDialog fbd = new OpenFileDialog();
                        fbd.Filter = stype;
                        bool? result = fbd.ShowDialog();
                        if (!result.HasValue || result == false) { return; }
                        string path = fbd.FileName;
                        string rPath = Path.Combine("投标清单", $"{GuidHelper.GetGuidN()}.TBQD");//重新构建文件路径
                        string ePath = Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, rPath);

                        GFileHelper.FileCopy(path, ePath);//导入到当前工程文件

                        XmlDocument doc = new XmlDocument();
                        doc.Load(ePath);
                        XmlNode root = doc.DocumentElement;
                        string tanPrice = "0";
                        string tanPrice2 = "";

                        // Type 一 writes its expected version into the model before checking, so
                        // the root's 版本号 is compared against that fixed value rather than one from
                        // the tender.
                        if (DataModel<DModel>.Current.ReadValue("价格清单类型") == "施工价格清单一")
                        {
                            DataModel<DModel>.Current.WriteValue("工程量清单文件版本号", "1.2(2023)");
                            if (root.Name != "上海市工程量清单电子文件") { throw new Exception("非法的施工价格清单文件！"); }

                            if (root.ReadAttribute("版本号") != DataModel<DModel>.Current.ReadValue("工程量清单文件版本号"))
                            { throw new Exception("清单文件版本号和招标不一致！"); }

                            // These header nodes are dereferenced without a null check; a file
                            // lacking one throws a NullReferenceException, which the outer catch
                            // shows.
                            string baojiaobh = doc.SelectSingleNode("//正文/项目基本信息/工程报建号").InnerText;
                            string zbbaojiaobh = DataModel<DModel>.Current.ReadValue("报建编号");
                            if (baojiaobh != zbbaojiaobh) { throw new Exception("工程报建号和招标不一致！"); }

                            string gcmc = doc.SelectSingleNode("//正文/项目基本信息/工程名称").InnerText;
                            string zbgcmc = DataModel<DModel>.Current.ReadValue("项目名称");
                            if (gcmc != zbgcmc) { throw new Exception("工程名称和招标不一致！"); }

                            string bdh = doc.SelectSingleNode("//正文/项目基本信息/标段号").InnerText;
                            string zbbdh = DataModel<DModel>.Current.ReadValue("标段号");
                            if (bdh != zbbdh) { throw new Exception("标段号和招标不一致！"); }

                            // The total comes from the 总合计 attribute of the 工程量清单 element under
                            // 正文.
                            root = root.SelectSingleNode("正文/工程量清单");
                            tanPrice = root.ReadAttribute("总合计");
                            tanPrice2 = ToBigRMB2(tanPrice);
                        }
                        else if (DataModel<DModel>.Current.ReadValue("价格清单类型") == "施工价格清单二")
                        {
                            // Type 二 repeats type 一's checks, but with the water-engineering root
                            // name and its own fixed version.
                            DataModel<DModel>.Current.WriteValue("工程量清单文件版本号", "1.1(2024)");
                            if (root.Name != "上海市水利工程量清单电子文件") { throw new Exception("非法的水利价格清单文件！"); }

                            if (root.ReadAttribute("版本号") != DataModel<DModel>.Current.ReadValue("工程量清单文件版本号"))
                            { throw new Exception("清单文件版本号和招标不一致！"); }

                            string baojiaobh = doc.SelectSingleNode("//正文/项目基本信息/工程报建号").InnerText;
                            string zbbaojiaobh = DataModel<DModel>.Current.ReadValue("报建编号");
                            if (baojiaobh != zbbaojiaobh) { throw new Exception("工程报建号和招标不一致！"); }

                            string gcmc = doc.SelectSingleNode("//正文/项目基本信息/工程名称").InnerText;
                            string zbgcmc = DataModel<DModel>.Current.ReadValue("项目名称");
                            if (gcmc != zbgcmc) { throw new Exception("工程名称和招标不一致！"); }

                            string bdh = doc.SelectSingleNode("//正文/项目基本信息/标段号").InnerText;
                            string zbbdh = DataModel<DModel>.Current.ReadValue("标段号");
                            if (bdh != zbbdh) { throw new Exception("标段号和招标不一致！"); }

                            root = root.SelectSingleNode("正文/工程量清单");
                            tanPrice = root.ReadAttribute("总合计");
                            tanPrice2 = ToBigRMB2(tanPrice);
                        }
                        else if (DataModel<DModel>.Current.ReadValue("价格清单类型") == "施工价格清单三")
                        {
                            // Type 三 checks a different root name and the 价格清单文件版本号 attribute,
                            // then reads the construction fee from item QD120043 or from the item
                            // named 施工费（元）.
                            DataModel<DModel>.Current.WriteValue("工程量清单文件版本号", "Ver1.2-2020");
                            if (root.Name != "工程总承包价格清单") { throw new Exception("非法的总承包价格清单文件！"); }
                            if (root.ReadAttribute("价格清单文件版本号") != DataModel<DModel>.Current.ReadValue("工程量清单文件版本号"))
                            { throw new Exception("清单文件版本号和招标不一致！"); }
                            root = root.SelectSingleNode("正文");
                            foreach (XmlNode item in root.ChildNodes)
                            {
                                if (item.ReadAttribute("数据项代码") == "QD120043" || item.ReadAttribute("数据项名称") == "施工费（元）")
                                {
                                    tanPrice = (item as XmlElement).InnerText;
                                    tanPrice2 = ToBigRMB2((item as XmlElement).InnerText);
                                }

                            }
                        }
                        else
                        {
                            //其他行业（市政）
                            DataModel<DModel>.Current.WriteValue("工程量清单文件版本号", "Ver1.1-2024");
                            // Any other type is checked as an other-industries list and takes its
                            // amount from item QD050018 or from the item named 投标报价金额（元）.
                            if (root.Name != "其他行业工程施工价格清单") { throw new Exception("非法的其他行业价格清单文件！"); }
                            if (root.ReadAttribute("价格清单文件版本号") != DataModel<DModel>.Current.ReadValue("工程量清单文件版本号"))
                            { throw new Exception("清单文件版本号和招标不一致！"); }
                            root = root.SelectSingleNode("正文");
                            foreach (XmlNode item in root.ChildNodes)
                            {

                                if (item.ReadAttribute("数据项代码") == "QD050018" || item.ReadAttribute("数据项名称") == "投标报价金额（元）")
                                {
                                    tanPrice = (item as XmlElement).InnerText;
                                    tanPrice2 = ToBigRMB2((item as XmlElement).InnerText);
                                }


                            }
                        }

                        //2024-03-23 修改为导入后默认取施工报价
                        DataModel<DModel>.Current.WriteValue("施工报价", tanPrice);
                        // Whatever the type, one amount feeds both 施工报价 and 合计报价, each with its
                        // uppercase form, and 清单数据明细 becomes a single row of the total.
                        DataModel<DModel>.Current.WriteValue("施工报价（大写）", tanPrice2);
                        DataModel<DModel>.Current.WriteValue("合计报价", tanPrice);
                        DataModel<DModel>.Current.WriteValue("合计报价（大写）", tanPrice2);

                        DataModel<DModel>.Current.WriteValue("清单文件保存路径", rPath);//记录工程相对清单文件路径
                        List<Dictionary<string, string>> temp = DataModel<DModel>.Current.ReadListValue("清单数据明细", "[]"); temp.Clear();
                        Dictionary<string, string> dic = new Dictionary<string, string>();
                        dic.Add("合计报价", tanPrice);
                        dic.Add("合计报价（大写）", tanPrice2);
                        temp.Add(dic);
                        DataModel<DModel>.Current.WriteListValue("清单数据明细", temp);
                    }
                    else
                    {
                        // The default branch accepts only .TBQD files and checks them against the
                        // tender's own list attachment rather than against model values.
                        OpenFileDialog fbd = new OpenFileDialog();
                        fbd.Filter = $"投标清单|{"*.TBQD;"}";
                        bool? result = fbd.ShowDialog();
                        if (!result.HasValue || result == false) { return; }
                        string path = fbd.FileName;
                        string rPath = Path.Combine("投标清单", $"{GuidHelper.GetGuidN()}.TBQD");//重新构建文件路径
                        string ePath = Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, rPath);

                        GFileHelper.FileCopy(path, ePath);//导入到当前工程文件

                        // With no list attachment in the tender set, the path collapses to the
                        // work directory, which File.Exists reports as false, so the import stops
                        // with a message.
                        string zbPath = Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, DataModel<DModel>.Current.招标文件集.FirstOrDefault(p => p.类型 == EFileSort.工程量清单)?.路径 ?? "");
                        if (!File.Exists(zbPath)) { throw new Exception("检测到招标文件无清单附件，请联系客服或工作人员！"); }

                        XmlDocument doc = new XmlDocument();
                        doc.Load(ePath);

                        XmlDocument zbdoc = new XmlDocument();
                        zbdoc.Load(zbPath);

                        // Construction permit number, project name and lot number must match the
                        // tender file's list exactly, as plain string comparisons.
                        string baojiaobh = doc.SelectSingleNode("//正文/项目基本信息/工程报建号").InnerText;
                        string zbbaojiaobh = zbdoc.SelectSingleNode("//正文/项目基本信息/工程报建号").InnerText;
                        if (baojiaobh != zbbaojiaobh) { throw new Exception("工程报建号和招标不一致！"); }

                        string gcmc = doc.SelectSingleNode("//正文/项目基本信息/工程名称").InnerText;
                        string zbgcmc = zbdoc.SelectSingleNode("//正文/项目基本信息/工程名称").InnerText;
                        if (gcmc != zbgcmc) { throw new Exception("工程名称和招标不一致！"); }

                        string bdh = doc.SelectSingleNode("//正文/项目基本信息/标段号").InnerText;
                        string zbbdh = zbdoc.SelectSingleNode("//正文/项目基本信息/标段号").InnerText;
                        if (bdh != zbbdh) { throw new Exception("标段号和招标不一致！"); }

                        DataModel<DModel>.Current.WriteValue("清单文件保存路径", rPath);//记录工程相对清单文件路径
                        List<Dictionary<string, string>> temp = DataModel<DModel>.Current.ReadListValue("清单数据明细", "[]"); temp.Clear();
                        Dictionary<string, string> dic = new Dictionary<string, string>();
                        // Cost components are copied from the attributes of the 工程量清单 element; a
                        // missing attribute is written as whatever ReadAttribute returns for it.
                        XmlNode root = doc.SelectSingleNode("//正文/工程量清单");

                        dic.Add("分部分项工程费用", root.ReadAttribute("分部分项合计"));
                        temp.Add(dic);
                        DataModel<DModel>.Current.WriteListValue("清单数据明细", temp);//先临时计算上，导入后会被更新。

                        // These keys are the same ones cleared by the 删除 button and by a change of
                        // 价格清单类型.
                        DataModel<DModel>.Current.WriteValue("分部分项工程费用", root.ReadAttribute("分部分项合计"));
                        DataModel<DModel>.Current.WriteValue("工程设备费", root.ReadAttribute("工程设备合计"));
                        DataModel<DModel>.Current.WriteValue("措施项目费", root.ReadAttribute("措施项目合计"));
                        DataModel<DModel>.Current.WriteValue("其他项目费", root.ReadAttribute("其他项目合计"));
                        DataModel<DModel>.Current.WriteValue("增值税", root.ReadAttribute("增值税项目合计"));
                        DataModel<DModel>.Current.WriteValue("合计报价", root.ReadAttribute("总合计"));
                        DataModel<DModel>.Current.WriteValue("合计报价（大写）", ToBigRMB2(root.ReadAttribute("总合计")));

                    }
                    #endregion
                    // The refresh runs only after a branch completes; a cancelled dialog returns
                    // earlier and an exception jumps to the catch.
                    DataBaseModel.RaiseDataChanged(DataModel<DModel>.Current, new PropertyChangedEventArgs("RaiseBgDataChanged"));
                }
                catch (Exception ex)
                {
                    ServiceManager.LogAndShow(ex, "");
                }
            });
            // The button is offered only while 清单数据明细 has rows, and it asks for confirmation
            // before deleting.
            HtmlExpButtonHelper.RegistFunc("删除", (sender) =>
            {
                try
                {
                    if (!GMessageHelper.Question("确定要删除清单及所有数据吗？")) { return; }
                    //删除
                    string filepath = Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, DataModel<DModel>.Current.ReadValue("清单文件保存路径"));
                    // The list-derived values are cleared only when the saved file still exists;
                    // either way the refresh below runs.
                    if (File.Exists(filepath))
                    {
                        GFileHelper.FileDelete(filepath);

                        DataModel<DModel>.Current.WriteListValue("清单数据明细", new List<Dictionary<string, string>>());
                        DataModel<DModel>.Current.WriteValue("分部分项工程费用", "");
                        DataModel<DModel>.Current.WriteValue("工程设备费", "");
                        DataModel<DModel>.Current.WriteValue("措施项目费", "");
                        DataModel<DModel>.Current.WriteValue("其他项目费", "");
                        DataModel<DModel>.Current.WriteValue("增值税", "");
                        DataModel<DModel>.Current.WriteValue("合计报价", "");
                        DataModel<DModel>.Current.WriteValue("合计报价（大写）", "");
                        DataModel<DModel>.Current.WriteValue("清单文件保存路径", "");
                        DataModel<DModel>.Current.WriteValue("施工报价", "");
                        DataModel<DModel>.Current.WriteValue("施工报价（大写）", "");
                    }
                    DataBaseModel.RaiseDataChanged(DataModel<DModel>.Current, new PropertyChangedEventArgs("RaiseBgDataChanged"));
                }
                catch (Exception ex)
                {
                    ServiceManager.LogAndShow(ex, "");
                }
            }, () => DataModel<DModel>.Current.ContainsKey("清单数据明细") && DataModel<DModel>.Current.ReadListValue("清单数据明细", "[]").Count > 0);
        }
        /// <summary>
        /// Uses GConverter.ToBigRMB and drops every "整" when the result contains 角 or 分, so only
        /// whole-yuan amounts keep the 整 suffix.
        /// </summary>
        private string ToBigRMB2(string data)
        {
            string ls = GConverter.ToBigRMB(data);
            if (ls.Contains("角") || ls.Contains("分"))
                ls = ls.Replace("整", "");
            return ls;
        }
    }
}
