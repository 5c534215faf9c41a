/*
 * Adapts a bidding module to its host framework. CreateModel sets up the DModel and GModel caches,
 * the G7BRIRALIN and G8ComnBidderV5 initializers, and the script adapters. SyncDatasFrom imports a
 * tender file, optionally on top of data restored from an earlier bid archive. InitWorkBench wires
 * a property-change handler, the navigation pages and the tool buttons. The private helpers under
 * 业务逻辑 copy enterprise-library data from G7BRIRALIN.企业 into named fields of
 * DataModel<DModel>.Current, and that handler calls them when it sees particular property names.
 * Every member reads and writes shared singletons (DataModel<DModel>.Current, GModel.Current,
 * ServiceManager) rather than passing data between methods.
 */
using 投标人承诺 = TORVIVO.Bidder.RenroNor.投标人承诺;
using TORVIVO.Framework;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Linq;
using TORVIVO.CompanyPkg;
using TORVIVO.ComnBidderV5;
using TORVIVO.ComnBidderV5.FenroNia;
using System.Diagnostics;
using System.Windows;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Controls;

namespace TORVIVO.Bidder.AlroRex
{
    /// <summary>
    /// Overrides of GTBSolutionBase that the host calls to build the model, import tender data,
    /// report statistics, import Q&amp;A material and set up the workbench.
    /// </summary>
    public class ModuleBidder : GTBSolutionBase
    {
        /// <summary>
        /// Reports the version of the assembly that contains this class, formatted by
        /// Version.ToString.
        /// </summary>
        public override string Version => System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();

        public override void CreateModel()
        {
            // The DModel data cache and the GModel structure cache are initialized first, followed
            // by the other initializers in this fixed order.
            GCache.Init<DModel>();
            GCache.InitStructure<GModel>();
            G7BRIRALIN.Init();
            G8ComnBidderV5.Init();
            ServiceManager.InitRunMode();
            // The business adapter is assigned here so that the next line can cast it back to
            // JsBusinessAdapter and set its template extension. The cast succeeds only because
            // this exact type was just assigned.
            ServiceManager.g7JsAdapter.business = new ComnBidderV5.JsBusinessAdapter();
            (ServiceManager.g7JsAdapter.business as ComnBidderV5.JsBusinessAdapter).template.extension = new ComnBidderV5.JsRegionTemplateExtensionAdapter();
        }

        /// <summary>
        /// 1. 导入标书数据
        /// 2. 上一次投标信息对比判断
        /// 3. 清除文件
        /// 4. "投标人名称" 设置值
        /// 5. 保存工程属性
        /// </summary>
        public override void SyncDatasFrom(string zbfile, string bidder, string hisfile)
        {
            // Stays false on a plain import and becomes true only when a history archive is
            // restored. At the end it selects which log action is reported.
            var isLoaded = false;
            // The tender file is mandatory and is checked before any state is touched, so a
            // missing file throws and leaves the current data as it was.
            if (!File.Exists(zbfile)) throw new FileNotFoundException($"文件[{Path.GetFileName(zbfile)}]不存在");
            // A null, empty or nonexistent hisfile all take the plain-import path, so a missing
            // history file is not an error here.
            if (string.IsNullOrEmpty(hisfile) || !File.Exists(hisfile)) //没有历史标书，清空导入
            {
                new ZTReader_v1_0().ImportToDB(zbfile);
            }
            else
            {
                if (!File.Exists(hisfile)) throw new FileNotFoundException($"文件[{Path.GetFileName(hisfile)}]不存在");
                isLoaded = true;
                // Each history archive is extracted to its own folder under TempDatas/his, named
                // by the MD5 of the archive path string, not of its contents. The same path
                // therefore always maps to the same folder.
                string other = Path.Combine(ServiceManager.TempDatas, "his", MD5Helper.GetMD5FromString(hisfile));
                ZipHelper.UnZipFile(hisfile, other, false);
                // The archive's Data.json is read here, before the existence check further down,
                // so an archive without 工程文件/Data.json throws at this point.
                DModel dModel = JsonHelper.DeserializeObject<DModel>(File.ReadAllText(Path.Combine(new string[3]
                {
                    other,
                    "工程文件",
                    "Data.json"
                }), Encoding.UTF8));
                // The copied registry file is only picked up after G7BRIRALIN.Init runs again.
                if (File.Exists(Path.Combine(new string[3]
                {
                    other,
                    "工程文件",
                    "BRIRALIN.xml"
                })))
                {
                    GFileHelper.FileCopy(Path.Combine(new string[3]
                    {
                        other,
                        "工程文件",
                        "BRIRALIN.xml"
                    }), Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "BRIRALIN.xml"));
                    G7BRIRALIN.Init();
                }
                if (File.Exists(Path.Combine(new string[3]
                {
                    other,
                    "工程文件",
                    "Data.json"
                })))
                {
                    // After the archived Data.json is copied into the work directory,
                    // GCache.Init<DModel>() runs again, as in CreateModel. The field resets below
                    // act on DataModel<DModel>.Current as it stands after this call.
                    GFileHelper.FileCopy(Path.Combine(new string[3]
                    {
                        other,
                        "工程文件",
                        "Data.json"
                    }), Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "Data.json"));
                    GCache.Init<DModel>();
                }
                // Each of the three archive folders is copied only if it is present. An absent
                // folder leaves the matching work-directory folder untouched.
                if (Directory.Exists(Path.Combine(other, "工程文件", "企业库")))
                {
                    GFileHelper.DirectoryCopy(Path.Combine(other, "工程文件", "企业库"), Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "企业库"));
                }
                if (Directory.Exists(Path.Combine(other, "工程文件", "用户文件")))
                {
                    GFileHelper.DirectoryCopy(Path.Combine(other, "工程文件", "用户文件"), Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "用户文件"));
                }
                if (Directory.Exists(Path.Combine(other, "工程文件", "输出文件")))
                {
                    GFileHelper.DirectoryCopy(Path.Combine(other, "工程文件", "输出文件"), Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "输出文件"));
                }
                // These fields are reset on the restored model before the new tender is imported,
                // so their archived values are not carried into this bid. 答疑次数 restarts at 0 and
                // 清单封面已导入 at false.
                DataModel<DModel>.Current.保函申请编号 = "";
                DataModel<DModel>.Current.保函支付凭证 = "";
                DataModel<DModel>.Current.保函支付凭证原文件 = "";
                DataModel<DModel>.Current.导出文件位置 = "";
                DataModel<DModel>.Current.最后一次标书位置 = "";
                DataModel<DModel>.Current.清单封面已导入 = false;
                DataModel<DModel>.Current.答疑次数 = 0;
                // The tender is imported on top of the restored data, after the resets above.
                // BQItemHelper.InitBQItemData then runs on the result.
                new ZTReader_v1_0().ImportToDB(zbfile);
                BQItemHelper.InitBQItemData();

                //对比判断
                if (File.Exists(Path.Combine(other, "工程文件", "Structure.xml")))
                {
                    // The archived structure is loaded separately so that it can be compared with
                    // GModel.Current, which now holds the structure from the new tender.
                    GModel gModel = XmlHelper.LoadFromXml<GModel>(Path.Combine(other, "工程文件", "Structure.xml"));
                    // Every field named by an archived 保函信息 item is blanked, whether or not its
                    // value changed.
                    foreach (G8Item item in gModel.保函信息)
                    {
                        DataModel<DModel>.Current[item.Name] = "";
                    }
                    // A 开标信息 value is kept only if the same-named item exists in both structures
                    // and its Text, DW tag and Type tag all match. For example, an item whose DW
                    // tag changed from 元 to 万元 has its value cleared. Items found only in the new
                    // structure are skipped, and items found only in the old one are never
                    // visited.
                    foreach (G8Item item in GModel.Current.开标信息)
                    {
                        if (!gModel.开标信息.Contains(p => p.Name == item.Name)) continue;
                        // Cannot throw, because the Contains check above guarantees a match. If
                        // names repeat, the first matching item is compared.
                        G8Item item2 = gModel.开标信息.First(p => p.Name == item.Name);
                        if (item.Text != item2.Text || item.Tags.TagValue("DW") != item2.Tags.TagValue("DW") || item.Tags.TagValue("Type") != item2.Tags.TagValue("Type"))
                        {
                            DataModel<DModel>.Current[item.Name] = "";
                        }
                    }
                }
                //删除生成文件和导出文件
                foreach (DocumentNode doc in GModel.Current.编制文件.ToArray())
                {
                    if (doc.OutFile == null) continue;
                    if (doc.OutFile != null && doc.OutFile.HasOutFile)
                        doc.OutFile.ClearAndDeleteOutFile();
                }

                //清空编制页面中的文件
                foreach (DocumentNode doc in GModel.Current.编制清单.ToArray())
                {

                    if (doc.OutFile != null && doc.OutFile.HasOutFile)
                        doc.OutFile.ClearAndDeleteOutFile();
                    if (doc.FileSegment != null && doc.FileSegment is PDF节点 && (doc.FileSegment as PDF节点).HasUserFile)
                        (doc.FileSegment as PDF节点).ClearAndDeleteUserFileUserSourceFile();
                    if (doc.FileSegment != null && doc.FileSegment is 自定义节点 && (doc.FileSegment as 自定义节点).HasUserFile)
                        (doc.FileSegment as 自定义节点).ClearAndDeleteUserFileUserSourceFile();
                }
                //导入附件库
                if (Directory.Exists(Path.Combine(other, "工程文件", "示范文本", "Attachments")))
                {
                    GFileHelper.DirectoryCopy(Path.Combine(other, "工程文件", "示范文本", "Attachments"), Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "示范文本", "Attachments"));
                }
                //导出企业库数据
                BRIRALINOutDataHelper.OutData();
            }
            // Both branches meet here. The bidder name is set, the price-related fields are
            // blanked and 是否使用联合体结构 is forced to true, whatever the archive held.
            DataModel<DModel>.Current.投标人 = bidder;
            DataModel<DModel>.Current.WriteValue("投标报价", "");
            DataModel<DModel>.Current.WriteValue("安全文明施工费", "");
            DataModel<DModel>.Current.WriteValue("暂列金额", "");
            DataModel<DModel>.Current.WriteValue("暂估价", "");
            DataModel<DModel>.Current.WriteValue("投标保证金", "");
            DataModel<DModel>.Current.是否使用联合体结构 = true;
            // SetDefaultDate writes today's date before Clear_UNeed_Data blanks the template-only
            // fields.
            SetDefaultDate();
            Clear_UNeed_Data();
            // Reads IsExportTenderFlies from the system ini file. It defaults to false when the
            // key is absent, so the export runs only when the flag is set.
            var isExport = IniHelper.Get(ServiceManager.SYSTEM_INI, "IsExportTenderFlies", false);
            //导出招标文件和模板数据
            if (isExport)
            {
                // ExportFiles catches its own exceptions, so a failed export does not stop the
                // save that follows.
                ExportFiles();
            }
            // Data is saved before the Datas snapshot below, so the snapshot copies the files this
            // import just wrote.
            ServiceManager.SlnService.CurrentSln.SaveData();

            // A snapshot of BRIRALIN.xml, Data.json and Structure.xml is made only when the Datas
            // folder does not exist yet. Later imports into the same work directory leave an
            // existing snapshot untouched. Each file is copied only if it is present.
            if (!Directory.Exists(Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "Datas")))
            {
                if (File.Exists(Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "BRIRALIN.xml"))) GFileHelper.FileCopy(Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "BRIRALIN.xml"), Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "Datas", "BRIRALIN.xml"));
                if (File.Exists(Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "Data.json"))) GFileHelper.FileCopy(Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "Data.json"), Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "Datas", "Data.json"));
                if (File.Exists(Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "Structure.xml"))) GFileHelper.FileCopy(Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "Structure.xml"), Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "Datas", "Structure.xml"));
            }
            // The solution is saved through GTasker, and this method continues without waiting for
            // the save to finish.
            GTasker.Run(() => ServiceManager.SlnService.SaveSln());
            // Region and specialty names are logged as plain text. The project and section
            // identifiers go through SecurityHelper.GEBEncryptString first.
            var log = new Dictionary<string, string>();
            log.Add("地区", ServiceManager.Region.地区.名称.ToString());
            log.Add("专业", ServiceManager.Region.专业.名称.ToString());
            log.Add("项目名称", SecurityHelper.GEBEncryptString(DataModel<DModel>.Current.项目名称));
            log.Add("项目编号", SecurityHelper.GEBEncryptString(DataModel<DModel>.Current.项目编号));
            log.Add("标段名称", SecurityHelper.GEBEncryptString(DataModel<DModel>.Current.标段名称));
            log.Add("标段编号", SecurityHelper.GEBEncryptString(DataModel<DModel>.Current.标段编号));
            ServiceManager.DaldarenLogFrameworkAction(isLoaded ? FnSort.导入最后一次标书 : FnSort.导入招标文件, log);
            // For the 农业农村 industry, a background task polls every 10 ms until the workbench
            // reports IsInit. It then shows the 投标人承诺 dialog through GApplication.Invoke, so the
            // dialog appears only after the workbench exists.
            if (ServiceManager.Region.行业.名称 == "农业农村")
                GTasker.Run(() =>
                {
                    while (!ServiceManager.WorkBenchService.IsInit) Thread.Sleep(10);
                    GApplication.Invoke(() => GMessageHelper.ShowDialogWithBg(new 投标人承诺()));
                }, true);
        }

        /// <summary>
        /// Writes today's date as year, month and day with 年/月/日 separators. D4 and D2 zero-pad the
        /// parts, so month 3 is written as 03.
        /// </summary>
        private void SetDefaultDate()
        {
            DateTime now = default(DateTime);
            now = DateTime.Now;
            string value = $"{now.Year:D4}年{now.Month:D2}月{now.Day:D2}日";
            DataModel<DModel>.Current.WriteValue("投标日期", value);
        }
        /// <summary>
        /// 清除模板无需数据
        /// </summary>
        private void Clear_UNeed_Data()
        {
            //保证金类型
            DataModel<DModel>.Current.保证金类型 = "";
            //投标总价
            DataModel<DModel>.Current.投标总价 = "";
            //清单投标人
            DataModel<DModel>.Current.清单投标人 = "";
            //清单封面编制日期
            DataModel<DModel>.Current.清单封面编制日期 = "";
            //清单招标人名称
            DataModel<DModel>.Current.清单招标人名称 = "";
            //清单投标人法定代表人或其授权人
            DataModel<DModel>.Current.清单投标人法定代表人或其授权人 = "";
            //投标编制人员
            DataModel<DModel>.Current.投标编制人 = "";
            //清单标段名称
            DataModel<DModel>.Current.清单标段名称 = "";
        }
        /// <summary>
        /// 导出文件(导出招标文件和投标模板文件)
        /// </summary>
        private void ExportFiles()
        {
            // The whole export sits inside this try. Any failure is logged and shown, and the
            // caller goes on to save normally.
            try
            {
                // The target folder sits next to the solution file. Its name is the 标段名称 made
                // file-safe with spaces, followed by a timestamp that uses full-width colons,
                // because Windows file names cannot contain an ASCII colon.
                string targ = Path.Combine((Path.GetDirectoryName(ServiceManager.SlnService.CurrentSln.FullName)), $"{DataModel<DModel>.Current.标段名称.ToSafeFileName(' ')}-招文及模板-[{DateTime.Now.ToString("yyyy-M-d HH：mm：ss")}]");
                // Any folder of the same name is deleted before it is recreated, so the export
                // starts empty.
                GFileHelper.DirectoryDelete(targ);
                GFileHelper.DirectoryCreate(targ);
                int actionCode = 81003;
                string actionName = FnSort.投标客户端_招文及模板_前往目标文件夹.Name();
                var log = new Dictionary<string, string>();
                log.Add("目标文件夹", targ);
                ServiceManager.LogAction(actionCode, actionName, log);
                // Records the export folder in the model. On the history path this overwrites the
                // blank value set earlier in SyncDatasFrom.
                DataModel<DModel>.Current.导出文件位置 = targ;
                string currentpath = ServiceManager.SlnService.CurrentSln.WorkDir;
                foreach (var item in DataModel<DModel>.Current.招标文件集)
                {
                    // The switch is on the integer value of 类型. System, addendum and Q&A files go
                    // to 一级菜单标题/(招标文件 or 答疑文件), and bill files go to 一级菜单标题/工程量清单. Any other type
                    // is not copied. For example, a system file titled 招标文件 at x/a.pdf ends up at
                    // targ/招标文件/招标文件/a.pdf.
                    switch ((int)item.类型)
                    {
                        case (int)EFileSort.系统文件:
                        case (int)EFileSort.补遗文件:
                        case (int)EFileSort.答疑澄清文件:
                            GFileHelper.FileCopy(Path.Combine(currentpath, item.路径), Path.Combine(targ, item.一级菜单标题, item.一级菜单标题 == "招标文件" ? "招标文件" : "答疑文件", Path.GetFileName(item.路径)));
                            break;
                        case (int)EFileSort.工程量清单:
                        case (int)EFileSort.补充清单:
                            GFileHelper.FileCopy(Path.Combine(currentpath, item.路径), Path.Combine(targ, item.一级菜单标题, "工程量清单", Path.GetFileName(item.路径)));
                            break;
                    }
                }
                // Only PDF节点 segments are exported. Each one uses its own template when it has
                // one, otherwise template.docx from ExesRoot.
                foreach (DocumentNode doc in GModel.Current.编制文件)
                {
                    if (doc.FileSegment == null || !(doc.FileSegment is PDF节点)) continue;
                    PDF节点 node = doc.FileSegment as PDF节点;
                    string soure = node.HasTemplateFile() ? node.TemplateFilePath() : Path.Combine(ServiceManager.ExesRoot, "template.docx");
                    // The exported name is the node's DocumentID plus the source file's extension.
                    // For example, DocumentID 12 with the default template gives 12.docx.
                    string target = $"{node.DocumentID}{Path.GetExtension(soure)}";
                    // Technical-bid nodes are placed in a subfolder named by their parent's
                    // CalcDocumentID. All other nodes go directly into 投标文件模板.
                    if (node is 技术标节点)
                    {
                        var parentNode = GModel.Current.编制文件.FindParent(doc);
                        GFileHelper.FileCopy(soure, Path.Combine(targ, $"投标文件模板", parentNode.CalcDocumentID(), target));
                    }
                    else
                        GFileHelper.FileCopy(soure, Path.Combine(targ, $"投标文件模板", target));
                }
            }
            catch (Exception e)
            {
                ServiceManager.LogAndShow(e, "");
            }
        }
        /// <summary>
        /// GUX数据统计
        /// </summary>
        public override void LoadDaldarenData()
        {
            // Keys N0001 and N0002 carry the project GUID and the tender file location as plain
            // text. N0003 to N0006 carry the four project and section identifiers passed through
            // GEBEncryptString.
            var log = new Dictionary<string, string>();
            log.Add("N0001", ServiceManager.SlnService.CurrentSln.Project.GUID);
            log.Add("N0002", DataModel<DModel>.Current.招标文件位置);
            log.Add("N0003", SecurityHelper.GEBEncryptString(DataModel<DModel>.Current.项目编号));
            log.Add("N0004", SecurityHelper.GEBEncryptString(DataModel<DModel>.Current.项目名称));
            log.Add("N0005", SecurityHelper.GEBEncryptString(DataModel<DModel>.Current.标段编号));
            log.Add("N0006", SecurityHelper.GEBEncryptString(DataModel<DModel>.Current.标段名称));
            ServiceManager.DaldarenLogFrameworkAction(FnSort.投标客户端_注册登录页_两定一附, log);
        }
        /// <summary>
        /// 导入电子答疑资料
        /// </summary>
        public override void ImportAndUpdateDY(string file)
        {
            // After the Q&A import, 是否使用联合体结构 is forced back to true and enterprise data is
            // exported again, matching the end of SyncDatasFrom.
            new ZTReader_v1_0().ImportAndUpdateDY(file);
            DataModel<DModel>.Current.是否使用联合体结构 = true;
            BRIRALINOutDataHelper.OutData();
        }

        public override void InitWorkBench()
        {
            // Constant codes are written into GModel.Current every time the workbench is
            // initialized, replacing whatever values the model held before.
            GModel.Current.产品编码 = 3496;
            GModel.Current.平台编码 = "GEB0031";
            GModel.Current.平台地区 = "galrarel";
            GModel.Current.市编号 = "210001";
            GModel.Current.省编号 = "210000";
            // A single handler dispatches on the changed property name. The first three cases form
            // one if/else chain, and the 是否联合体投标 case is a separate check.
            DataBaseModel.PropertyChanged += (sender, e) =>
            {
                // Refreshes the representative fields, shows only the page that matches the chosen
                // mode in both 编制文件 and 签章文件, then navigates to it. If the value is neither
                // option, both pages are hidden.
                if (e.PropertyName == "法人身份证明或授权委托书")
                {
                    SetFROrSQWTR();
                    if (GModel.Current.编制文件.FindByTitle("授权委托书") != null) GModel.Current.编制文件.FindByTitle("授权委托书").IsVisible = DataModel<DModel>.Current.ReadValue("法人身份证明或授权委托书") == "授权委托书";
                    if (GModel.Current.编制文件.FindByTitle("法定代表人身份证明") != null) GModel.Current.编制文件.FindByTitle("法定代表人身份证明").IsVisible = DataModel<DModel>.Current.ReadValue("法人身份证明或授权委托书") == "法人身份证明";
                    if (GModel.Current.签章文件.FindByTitle("授权委托书") != null) GModel.Current.签章文件.FindByTitle("授权委托书").IsVisible = DataModel<DModel>.Current.ReadValue("法人身份证明或授权委托书") == "授权委托书";
                    if (GModel.Current.签章文件.FindByTitle("法定代表人身份证明") != null) GModel.Current.签章文件.FindByTitle("法定代表人身份证明").IsVisible = DataModel<DModel>.Current.ReadValue("法人身份证明或授权委托书") == "法人身份证明";
                    // Any value other than 授权委托书, including an empty one, selects the 法定代表人身份证明
                    // page here.
                    DocumentNode menu = DataModel<DModel>.Current.ReadValue("法人身份证明或授权委托书") == "授权委托书"
                                ? GModel.Current.编制文件.FindByTitle("授权委托书")
                                : GModel.Current.编制文件.FindByTitle("法定代表人身份证明");
                    // Navigation happens only if the node was found. It goes through the 编制文件 flow
                    // pad, whose page model is the PM_范本编制页面 registered below.
                    if (menu != null) (ServiceManager.WorkBenchService.FlowPads.Find("编制文件").PageModel as PM_范本编制页面).NavTreeMenuCommand.Execute(menu);
                }
                else if (e.PropertyName == "RaiseBRIRALINChanged")
                {
                    // When the enterprise data changes, all derived fields are recomputed first,
                    // and only then is the data exported and its files downloaded, so the export
                    // reflects the updated fields.
                    SetFROrSQWTR();
                    SetXMFZR();
                    SetJBXX();
                    SetLHTXX();
                    BRIRALINOutDataHelper.OutData();
                    BRIRALINDownFilesHelper.DownLoadFiles();
                }
                else if (e.PropertyName == "设计费报价单位" || e.PropertyName == "专业设备材料费报价单位" || e.PropertyName == "建筑安装工程费报价单位")
                {
                    // Any of the three price-unit fields triggers a full resync of units for all
                    // three 开标信息 items.
                    SetKBInfo();
                }
                // Whenever 是否联合体投标 changes, whatever its new value, the joint-venture agreement
                // page of every listed template is removed.
                if (e.PropertyName == "是否联合体投标")
                {
                    HtmlItemsHelper.RemovePage("辽宁省房屋建筑和市政工程项目管理招标文件示范文本_4联合体协议书");
                    HtmlItemsHelper.RemovePage("辽宁省房屋建筑和市政工程造价咨询招标文件示范文本_4联合体协议书");
                    HtmlItemsHelper.RemovePage("辽宁省房屋建筑和市政工程设计示范文本招标文件_4联合体协议书");
                    HtmlItemsHelper.RemovePage("辽宁省房屋建筑和市政工程设计施工总承包招标文件示范文本_4联合体协议书");
                    HtmlItemsHelper.RemovePage("辽宁省房屋建筑和市政工程设备采购招标文件示范文本_07四、联合体协议书");
                    HtmlItemsHelper.RemovePage("辽宁省房屋建筑和市政工程监理招标文件示范文本_08四、联合体协议书");
                    HtmlItemsHelper.RemovePage("辽宁省房屋建筑和市政工程材料采购招标文件示范文本_4联合体协议书");
                    HtmlItemsHelper.RemovePage("辽宁省房屋建筑和市政工程施工资格预审文件示范文本_3联合体协议书");
                    HtmlItemsHelper.RemovePage("辽宁省房屋建筑和市政工程施工招标文件示范文本_4联合体协议书");
                    HtmlItemsHelper.RemovePage("辽宁省房屋建筑和市政工程施工总承包资格预审文件示范文本_3联合体协议书");
                    HtmlItemsHelper.RemovePage("辽宁省房屋建筑和市政工程勘察招标文件示范文本_4联合体协议书");
                    HtmlItemsHelper.RemovePage("辽宁省房屋建筑和市政工程其他服务招标文件示范文本_4联合体协议书");
                    HtmlItemsHelper.RemovePage("辽宁省农业农村设计施工总承包资格预审文件示范文本_3联合体协议书");
                    HtmlItemsHelper.RemovePage("辽宁省农业农村工程项目管理招标文件示范文本_4联合体协议书");
                    HtmlItemsHelper.RemovePage("辽宁省农业农村工程设备材料采购招标文件示范文本_4联合体协议书");
                    HtmlItemsHelper.RemovePage("辽宁省农业农村工程监理招标文件示范文本_08四、联合体协议书");
                    HtmlItemsHelper.RemovePage("辽宁省农业农村工程施工资格预审示范文本_3联合体协议书");
                    HtmlItemsHelper.RemovePage("辽宁省农业农村工程施工招标文件示范文本_4联合体协议书");
                    HtmlItemsHelper.RemovePage("辽宁省农业农村工程勘察设计招标文件示范文本_4联合体协议书");
                    HtmlItemsHelper.RemovePage("辽宁省农业农村工程其他服务类招标文件示范文本_4联合体协议书");
                    HtmlItemsHelper.RemovePage("辽宁省农业农村工程设计施工总承包招标文件示范文本_4联合体协议书");
                }
            };
            // Flow pads appear in the order they are added.
            ServiceManager.WorkBenchService.FlowPads.Add(new NavFlow("招标信息", new PM_招标信息列表页面()) { IcoImage = "招标信息", Status = -1 });
            ServiceManager.WorkBenchService.FlowPads.Add(new NavFlow("投标信息", new PM_投标基本信息页面()) { IcoImage = "投标基本信息" });
            ServiceManager.WorkBenchService.FlowPads.Add(new NavFlow("编制文件", new PM_范本编制页面()) { IcoImage = "编制文件" });
            // The 编制清单 pad is shown only while 编制清单 contains at least one node.
            ServiceManager.WorkBenchService.FlowPads.Add(new NavFlow("编制清单", new PM_清单编制页面()) { IcoImage = "编制清单", Visible = () => (GModel.Current.编制清单.Count > 0) });
            // The 签章 pad runs a command before the page opens. It first asks for a signature, and
            // if the selection returns false, nothing else happens.
            ServiceManager.WorkBenchService.FlowPads.Add(new NavFlow("签章", new PM_文件签章页面()) { IcoImage = "签章", 
                Command = (sender) => 
                { 
                    try 
                    { 
                        if (!GSignature.SelectSignature()) return;
                        Task task = G7ProgressBarTasker.Start((pbar) => 
                        { 
                            try 
                            { 
                                pbar.SetPercent(5, "正在转换文件");
                                ConvertFilesHelper.RunConvert(pbar);
                                // Only compiled signature nodes that have an output file are
                                // handled. Each one not yet signed gets a backup copy at its
                                // output path plus .unsign, so a.pdf is backed up as a.pdf.unsign.
                                foreach (SignatureNode each in GModel.Current.签章文件)
                                { 
                                    if (each.OutFile == null || !each.OutFile.IsCompiled || !each.OutFile.HasOutFile) continue;

                                    if (!each.OutFile.IsSignature) GFileHelper.FileCopy(each.OutFile.OutFilePath(), each.OutFile.OutFilePath() + ".unsign");
                                }
                            }
                            catch(G7MergePdfException ex) 
                            {
                                // A merge failure names the PDF path that failed, so the user
                                // knows which file to replace before signing again.
                                ServiceManager.LogAndShow(ex, $"转换文件失败，{ex.MergePath} {ex.Message}，请替换后重新签章！");
                            }
                            catch (Exception e) 
                            { 
                                ServiceManager.LogAndShow($"转换文件失败", e); 
                            } 
                        }, "Signature", false, 500); 
                        // Both exceptions are caught inside the task, so the page still opens on
                        // the UI thread after a failed conversion. If Start returns null, the page
                        // is not opened.
                        task?.ContinueWith((t) => GApplication.Invoke(() => ServiceManager.WorkBenchService.OpenPage(sender))); 
                    }
                    catch (Exception e) 
                    { 
                        ServiceManager.LogAndShow("签章失败", e); 
                    } 
                } 
            });
            // 生成文件 is enabled only while ServiceManager.ErrorCount is exactly 0.
            ServiceManager.WorkBenchService.FlowPads.Add(new NavFlow("生成文件", new PM_标书生成页面()) 
            { 
                IcoImage = "生成文件", 
                Status = -1, 
                Enabled = () => ServiceManager.ErrorCount == 0 
            });
            //增加工具箱
            if (ServiceManager.Region.行业.名称 == "农业农村")
            {
                // The tool box is added only for the 农业农村 industry, and its dialog is shown
                // through the WPF dispatcher.
                ServiceManager.WorkBenchService.ToolPads.Add(new NavTool("工具箱")
                {
                    IcoImage = "工具箱.png",
                    Command = (sender) =>
                    {
                        System.Windows.Application.Current.Dispatcher.Invoke(new Func<bool>(() => GMessageHelper.ShowDialogWithBg(ServiceManager.CreateWindow(new PM_工具箱页面()))));
                    },
                });
            }
            // Confirmation is asked only when enterprise data already exists. With an empty list
            // the download dialog opens directly.
            ServiceManager.WorkBenchService.ToolPads.Add(new NavTool("同步企业库")
            {
                IcoImage = "同步企业库.png",
                Command = (sender) =>
                {
                    var nowDate = DateTime.Now;
                    bool Confirm = true;
                    if (G7BRIRALIN.企业.Count > 0)
                        Confirm = System.Windows.Application.Current.Dispatcher.Invoke(new Func<bool>(() => GMessageHelper.ShowDialogWithBg(new frmConfirm())));
                    if (Confirm)
                    {
                        System.Windows.Application.Current.Dispatcher.Invoke(new Func<bool>(() => GMessageHelper.ShowDialogWithBg(new ProcessOfDownData())));
                    }
                    else return;
                },
            });
            // Opens the region's enterprise-library address with Process.Start. Failures, such as
            // an address that cannot be started, are logged and shown instead of thrown. The
            // button is hidden for one specific 专业标识.
            ServiceManager.WorkBenchService.ToolPads.Add(new NavTool("云主体库")
            {
                IcoImage = "云主体库.png",
                Command = (sender) =>
                {
                    try
                    {
                        Process.Start(ServiceManager.Region.企业库地址);
                    }
                    catch (Exception e)
                    {
                        ServiceManager.LogAndShow("打开云主体库网站失败", e);
                    }
                },
                Visible=()=>ServiceManager.Region.专业标识!= "江苏徐州.建设工程.资格预审"
            });
            // Visible only when 专业标识 contains the given substring, and opens the region's
            // guarantee address.
            ServiceManager.WorkBenchService.ToolPads.Add(new NavTool("电子保函")
            {
                IcoImage = "云主体库.png",
                Command = (sender) =>
                {
                    try
                    {
                        Process.Start(ServiceManager.Region.电子保函地址);
                    }
                    catch (Exception e)
                    {
                        ServiceManager.LogAndShow("打开电子保函网站失败", e);
                    }
                },
                Visible=()=> ServiceManager.Region.专业标识.Contains("alvonor.房建市政")
            });
            // No Visible rule is set, unlike the two buttons above. It opens the region's
            // trading-platform address.
            ServiceManager.WorkBenchService.ToolPads.Add(new NavTool("盲盒系统")
            {
                IcoImage = "维护资信库.png",
                Command = (sender) =>
                {
                    try
                    {
                        Process.Start(ServiceManager.Region.交易平台地址);
                    }
                    catch (Exception e)
                    {
                        ServiceManager.LogAndShow("打开盲盒系统网站失败", e);
                    }
                },
            });
            // Registers two HTML buttons, each writing one of the two modes into 法人身份证明或授权委托书. The
            // last predicate of each is true only while the field holds the other value.
            HtmlExpButtonHelper.RegistFunc("切换法人身份证明", (sender) =>
            {
                try
                {
                    DataModel<DModel>.Current.WriteValue("法人身份证明或授权委托书", "法人身份证明");
                }
                catch (Exception ex)
                {
                    ServiceManager.LogAndShow(ex);
                }
            }, () => true, () => DataModel<DModel>.Current.ReadValue("法人身份证明或授权委托书") != "法人身份证明");
            HtmlExpButtonHelper.RegistFunc("切换授权委托书", (sender) =>
            {
                try
                {
                    DataModel<DModel>.Current.WriteValue("法人身份证明或授权委托书", "授权委托书");
                }
                catch (Exception ex)
                {
                    ServiceManager.LogAndShow(ex);
                }
            }, () => true, () => DataModel<DModel>.Current.ReadValue("法人身份证明或授权委托书") != "授权委托书");
            // The command repeats the commitment dialog shown at import. It does something only
            // for 农业农村, which is also the only industry where the button is visible.
            ServiceManager.WorkBenchService.ToolPads.Add(new NavTool("用户须知")
            {
                IcoImage = "云主体库.png",
                Command = (sender) =>
                {
                    try
                    {
                        if (ServiceManager.Region.行业.名称 == "农业农村")
                            GTasker.Run(() =>
                            {
                                while (!ServiceManager.WorkBenchService.IsInit) Thread.Sleep(10);
                                GApplication.Invoke(() => GMessageHelper.ShowDialogWithBg(new 投标人承诺()));
                            }, true);
                    }
                    catch (Exception ex)
                    {
                        ServiceManager.LogAndShow("打开用户须知异常", ex);
                    }
                },
                Visible = () => ServiceManager.Region.行业.名称 == "农业农村",
            });

        }

        #region 业务逻辑

        /// <summary>
        /// In 授权委托书 mode, the representative and agent fields take the first 授权委托人 returned by
        /// ReadSelect. In any other mode the agent fields are blanked and the representative is the
        /// first enterprise's legal representative. The legal-representative fields are always
        /// filled from the first enterprise, and get null when the list is empty.
        /// </summary>
        private void SetFROrSQWTR()
        {
            if (DataModel<DModel>.Current.ReadValue("法人身份证明或授权委托书") == "授权委托书")
            {
                DataModel<DModel>.Current.WriteValue("法定代表人或授权委托人", QYK企业Extension.ReadSelect(G7BRIRALIN.企业, p => p.授权委托人)?.Select(p => $"{p.姓名}")?.FirstOrDefault());
                DataModel<DModel>.Current.WriteValue("委托代理人", QYK企业Extension.ReadSelect(G7BRIRALIN.企业, p => p.授权委托人)?.Select(p => $"{p.姓名}")?.FirstOrDefault());
                DataModel<DModel>.Current.WriteValue("委托代理人身份证号码", QYK企业Extension.ReadSelect(G7BRIRALIN.企业, p => p.授权委托人)?.Select(p => $"{p.身份证号}")?.FirstOrDefault());
            }
            else
            {
                DataModel<DModel>.Current.WriteValue("委托代理人", "");
                DataModel<DModel>.Current.WriteValue("委托代理人身份证号码", "");
                DataModel<DModel>.Current.WriteValue("法定代表人或授权委托人", G7BRIRALIN.企业.Select(p => p.法定代表人姓名)?.FirstOrDefault());
            }
            DataModel<DModel>.Current.WriteValue("法定代表人姓名", G7BRIRALIN.企业.Select(p => p.法定代表人姓名)?.FirstOrDefault());
            DataModel<DModel>.Current.WriteValue("法定代表人身份证号码", G7BRIRALIN.企业.Select(p => p.法定代表人身份证号)?.FirstOrDefault());
            DataModel<DModel>.Current.WriteValue("法定代表人年龄", G7BRIRALIN.企业.Select(p => p.法定代表人年龄)?.FirstOrDefault());
            DataModel<DModel>.Current.WriteValue("法定代表人性别", G7BRIRALIN.企业.Select(p => p.法定代表人性别)?.FirstOrDefault());
            DataModel<DModel>.Current.WriteValue("企业信用代码", G7BRIRALIN.企业.Select(p => p.统一社会信用代码)?.FirstOrDefault());
        }

        /// <summary>
        /// 设置项目负责人信息
        /// </summary>
        private void SetXMFZR()
        {
            //项目负责人
            var item = QYK企业Extension.ReadSelect(G7BRIRALIN.企业, p => p.项目负责人)?.Where(p => p.是否选中)?.FirstOrDefault();
            // Each of the three roles takes the first person marked 是否选中. If no one is marked, all
            // four fields for that role are blanked.
            if (item == null)
            {
                DataModel<DModel>.Current.WriteValue("项目负责人", "");
                DataModel<DModel>.Current.WriteValue("项目负责人身份证号码", "");
                DataModel<DModel>.Current.WriteValue("项目负责人证书名称", "");
                DataModel<DModel>.Current.WriteValue("项目负责人证书编号", "");
            }                
            else
            {
                DataModel<DModel>.Current.WriteValue("项目负责人", item.姓名);
                DataModel<DModel>.Current.WriteValue("项目负责人身份证号码", item.身份证号);
                // The selected qualifications are joined with 、. For example, selected names A and
                // B with numbers 1 and 2 give A、B and 1、2. With none selected, both fields are
                // blanked.
                var listname = item.注册执业资格.Where(p => p.是否选中)?.Select(p => $"{p.注册执业名称}");
                if (listname != null && listname.Count() > 0) 
                    DataModel<DModel>.Current.WriteValue("项目负责人证书名称", listname.Join("、"));
                else
                    DataModel<DModel>.Current.WriteValue("项目负责人证书名称", "");

                var listno = item.注册执业资格.Where(p => p.是否选中)?.Select(p => $"{p.编号}");
                if (listno != null && listno.Count() > 0) 
                    DataModel<DModel>.Current.WriteValue("项目负责人证书编号", listno.Join("、"));
                else
                    DataModel<DModel>.Current.WriteValue("项目负责人证书编号", "");
            }
            //施工负责人列表
            item = QYK企业Extension.ReadSelect(G7BRIRALIN.企业, p => p.施工负责人列表)?.Where(p => p.是否选中)?.FirstOrDefault();
            if (item == null)
            {
                DataModel<DModel>.Current.WriteValue("施工负责人", "");
                DataModel<DModel>.Current.WriteValue("施工负责人身份证号", "");
                DataModel<DModel>.Current.WriteValue("施工负责人证书名称", "");
                DataModel<DModel>.Current.WriteValue("施工负责人证书编号", "");
            }
            else
            {
                DataModel<DModel>.Current.WriteValue("施工负责人", item.姓名);
                DataModel<DModel>.Current.WriteValue("施工负责人身份证号", item.身份证号);
                var listname = item.注册执业资格.Where(p => p.是否选中)?.Select(p => $"{p.注册执业名称}");
                if (listname != null && listname.Count() > 0)
                    DataModel<DModel>.Current.WriteValue("施工负责人证书名称", listname.Join("、"));
                else
                    DataModel<DModel>.Current.WriteValue("施工负责人证书名称", "");

                var listno = item.注册执业资格.Where(p => p.是否选中)?.Select(p => $"{p.编号}");
                if (listno != null && listno.Count() > 0)
                    DataModel<DModel>.Current.WriteValue("施工负责人证书编号", listno.Join("、"));
                else
                    DataModel<DModel>.Current.WriteValue("施工负责人证书编号", "");
            }
            //设计负责人列表
            item = QYK企业Extension.ReadSelect(G7BRIRALIN.企业, p => p.设计负责人列表)?.Where(p => p.是否选中)?.FirstOrDefault();
            if (item == null)
            {
                DataModel<DModel>.Current.WriteValue("设计负责人", "");
                DataModel<DModel>.Current.WriteValue("设计负责人身份证号", "");
                DataModel<DModel>.Current.WriteValue("设计负责人证书名称", "");
                DataModel<DModel>.Current.WriteValue("设计负责人证书编号", "");
            }
            else
            {
                DataModel<DModel>.Current.WriteValue("设计负责人", item.姓名);
                DataModel<DModel>.Current.WriteValue("设计负责人身份证号", item.身份证号);
                var listname = item.注册执业资格.Where(p => p.是否选中)?.Select(p => $"{p.注册执业名称}");
                if (listname != null && listname.Count() > 0)
                    DataModel<DModel>.Current.WriteValue("设计负责人证书名称", listname.Join("、"));
                else
                    DataModel<DModel>.Current.WriteValue("设计负责人证书名称", "");

                var listno = item.注册执业资格.Where(p => p.是否选中)?.Select(p => $"{p.编号}");
                if (listno != null && listno.Count() > 0)
                    DataModel<DModel>.Current.WriteValue("设计负责人证书编号", listno.Join("、"));
                else
                    DataModel<DModel>.Current.WriteValue("设计负责人证书编号", "");
            }
        }

        /// <summary>
        /// 公司基本信息
        /// </summary>
        private void SetJBXX()
        {
            // Basic company fields come only from the first enterprise, and are all blanked when
            // the list is empty.
            var qyItem = G7BRIRALIN.企业.FirstOrDefault();
            if (qyItem == null)
            {
                DataModel<DModel>.Current.WriteValue("地址", "");
                DataModel<DModel>.Current.WriteValue("电话", "");
                DataModel<DModel>.Current.WriteValue("单位性质", "");
                DataModel<DModel>.Current.WriteValue("经营期限", "");
                DataModel<DModel>.Current.WriteValue("网址", "");
                DataModel<DModel>.Current.WriteValue("传真", "");
                DataModel<DModel>.Current.WriteValue("邮政编码", "");
                DataModel<DModel>.Current.WriteValue("成立时间", "");
            }
            else
            {
                DataModel<DModel>.Current.WriteValue("地址", qyItem.办公地址);
                DataModel<DModel>.Current.WriteValue("电话", qyItem.联系电话);
                DataModel<DModel>.Current.WriteValue("单位性质", qyItem.企业类型);
                DataModel<DModel>.Current.WriteValue("经营期限", qyItem.营业期限);
                DataModel<DModel>.Current.WriteValue("网址", qyItem.网址);
                DataModel<DModel>.Current.WriteValue("传真", qyItem.传真);
                DataModel<DModel>.Current.WriteValue("邮政编码", qyItem.邮政编码);
                DataModel<DModel>.Current.WriteValue("成立时间", qyItem.成立日期);
            }

            // Each enterprise's 资质等级 is rebuilt from its selected qualifications as 名称·等级, joined
            // with 、. For example, 建筑 一级 and 市政 二级 give 建筑·一级、市政·二级. With nothing selected the
            // field is blanked.
            foreach (var item in G7BRIRALIN.企业)
            {
                var list = item.企业资质.Where(p => p.是否选中);
                if (list != null && list.Count() > 0)
                {
                    string s = "";
                    foreach (var i in list)
                    {
                        if (s=="")
                            s = i.资质证书名称 + "·" + i.资质证书等级;
                        else
                            s = s + "、" + i.资质证书名称 + "·" + i.资质证书等级;
                    }
                    item.资质等级 = s;
                }
                else
                {
                    item.资质等级 = "";
                }

                //设置安全许可证编号
                var clist = item.安全生产考核合格证列表.Where(p => p.是否选中);
                if (clist != null)
                {
                    // 安全许可证编号 becomes the numbers of the selected certificates, joined with 、.
                    item.安全许可证编号 = clist.Select(p => p.证书编号)?.Join("、");
                }
                else
                {
                    item.安全许可证编号 = "";
                }
            }
        }

        /// <summary>
        /// 设置联合体信息
        /// </summary>
        private void SetLHTXX()
        {
            // A null or empty 联合体列表, or JSON that deserializes to null, leaves the list unchanged.
            var js = DataModel<DModel>.Current.联合体列表;
            if (string.IsNullOrEmpty(js)) return;
            var items = JsonHelper.DeserializeObject<ObservableCollection<联合体信息>>(js);
            if (items == null) return;
            foreach (var item in items)
            {
                // Members are matched to enterprises by exact name. If several enterprises share a
                // name, the last match sets 法定代表人.
                foreach (var item2 in G7BRIRALIN.企业)
                {
                    if (item.单位名称 == item2.企业名称)
                        item.法定代表人 = item2.法定代表人姓名;
                }
            }
            // The list is written back as fresh JSON, so member fields that were not matched keep
            // their deserialized values.
            DataModel<DModel>.Current.联合体列表 = JsonHelper.SerializeObject(items);
        }

        /// <summary>
        /// 计量单位同步
        /// </summary>
        private void SetKBInfo()
        {
            // Only items named 设计费, 专业设备材料费 and 建筑安装工程费 are updated, and only when their unit
            // field is non-empty and differs from the item's Unit. The DW tag is replaced together
            // with Unit, and it is the tag that SyncDatasFrom compares when deciding whether to
            // keep a 开标信息 value.
            foreach (G8Item info in GModel.Current.开标信息)
            {
                if (info.Name == "设计费" && !string.IsNullOrEmpty(DataModel<DModel>.Current.ReadValue("设计费报价单位")) && DataModel<DModel>.Current.ReadValue("设计费报价单位") != info.Unit)
                {
                    info.Unit = DataModel<DModel>.Current.ReadValue("设计费报价单位");
                    info.Tags.RemoveTag("DW");
                    info.Tags.Add(new Tag("DW", DataModel<DModel>.Current.ReadValue("设计费报价单位")));
                }
                else if (info.Name == "专业设备材料费" && !string.IsNullOrEmpty(DataModel<DModel>.Current.ReadValue("专业设备材料费报价单位")) && DataModel<DModel>.Current.ReadValue("专业设备材料费报价单位") != info.Unit)
                {
                    info.Unit = DataModel<DModel>.Current.ReadValue("专业设备材料费报价单位");
                    info.Tags.RemoveTag("DW");
                    info.Tags.Add(new Tag("DW", DataModel<DModel>.Current.ReadValue("专业设备材料费报价单位")));
                }
                else if (info.Name == "建筑安装工程费" && !string.IsNullOrEmpty(DataModel<DModel>.Current.ReadValue("建筑安装工程费报价单位")) && DataModel<DModel>.Current.ReadValue("建筑安装工程费报价单位") != info.Unit)
                {
                    info.Unit = DataModel<DModel>.Current.ReadValue("建筑安装工程费报价单位");
                    info.Tags.RemoveTag("DW");
                    info.Tags.Add(new Tag("DW", DataModel<DModel>.Current.ReadValue("建筑安装工程费报价单位")));
                }
            }
        }
        #endregion
    }
}
