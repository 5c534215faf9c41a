/*
 * Plugs a bid-preparation workbench into its host by overriding GTBSolutionBase. CreateModel
 * rejects projects stamped with two specific versions, then initialises the caches, the enterprise
 * library and the run mode. SyncDatasFrom imports the tender file zbfile, optionally restoring
 * earlier work from the hisfile archive first, then clears data that must not carry over, saves
 * and logs. InitWorkBench registers a quotation-type handler, page routing rules, one selection
 * handler per enterprise-library key, and the flow, tool and debug entries. The selection handlers
 * apply FuncItem rules to DataModel<DModel>.Current and mount PDFs onto 编制文件 nodes through
 * CopyGBAUserFileToNode or CopyAndMergeGBAUserFilesToNode.
 */
using frmGuideGBA = TORVIVO.Bidder.QualaFen.frmGuideGBA;
using TORVIVO.ComnBidderV5;
using TORVIVO.ComnBidderV5.Alvorio;
using TORVIVO.SydaRix;
using TORVIVO.Framework;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.ComponentModel;
using System.Threading;
using System.Diagnostics;
using Microsoft.Win32;

namespace TORVIVO.Bidder.ElroNix
{
    //工作台
    public class ModuleBidder : GTBSolutionBase
    {
        /// <summary>
        /// Reports the version of the assembly that contains this code, so it gives this module's
        /// version, not the host's.
        /// </summary>
        public override string Version => Assembly.GetExecutingAssembly().GetName().Version.ToString();

        /// <summary>
        /// 更新工程文件
        /// </summary>
        public override void CreateModel()
        {
            var project = ServiceManager.SlnService.CurrentSln.Project;
            // A project whose UpdateVers or CreateVers equals either listed value is refused
            // before any cache is touched. The exception asks the user to create the project
            // again, and none of the steps below run for it.
            if (project.UpdateVers == "8.0.1041.7180" || project.UpdateVers == "8.0.1041.7410" || project.CreateVers == "8.0.1041.7180" || project.CreateVers == "8.0.1041.7410")
            {
                throw new Exception(" 因文件结构调整，请重新新建制作。");
            }

            // The DModel data cache and the GModel structure cache are set up first, because every
            // other step in this class works on DataModel<DModel>.Current and
            // StructureModel<GModel>.Current.
            GCache.Init<DModel>();
            GCache.InitStructure<GModel>();

            GBAQYK.Init();
            G8ComnBidderV5.Init();

            // Run mode initialisation happens here. InitWorkBench later compares
            // ServiceManager.RunMode with "gba" to decide whether to show the credit-library tool
            // and the first-run guide.
            ServiceManager.InitRunMode();

            // Installs this module's JsBusinessAdapter as the business handler of
            // ServiceManager.g7JsAdapter.
            ServiceManager.g7JsAdapter.business = new JsBusinessAdapter();
        }

        /// <summary>
        /// 添加招标文件和历史文件
        /// </summary>
        /// <param name="zbfile"></param>
        /// <param name="bidder"></param>
        /// <param name="hisfile"></param>
        public override void SyncDatasFrom(string zbfile, string bidder, string hisfile)
        {
            // isReload records which path ran. Its only effect is to choose the activity logged at
            // the end: Activity_重载工作簿 for a reload, Activity_碎片制作 otherwise.
            bool isReload = false;

            // The tender file is required in both paths, so a missing zbfile stops the sync before
            // anything is imported or cleared.
            if (!File.Exists(zbfile))
                throw new FileNotFoundException($"文件[{Path.GetFileName(zbfile)}]不存在");
            
            // An empty or missing hisfile is not an error; it means a fresh import from the tender
            // file alone. Only when hisfile exists does the reload branch restore earlier work and
            // then import the tender file over it.
            if (String.IsNullOrEmpty(hisfile) || !File.Exists(hisfile))
            {
                new ZTReader_v2_1().ImportToDB(zbfile);
            }
            else
            {
                if (!File.Exists(hisfile))
                    throw new FileNotFoundException($"文件[{Path.GetFileName(hisfile)}]不存在");

                //标记成重载模式
                isReload = true;

                //清除原始数据文件和本地库数据
                var dir = Path.Combine(ServiceManager.TempDatas, "his", hisfile.GetMD5FromString());
                // The archive is unpacked into TempDatas\his\<hisfile.GetMD5FromString()>, so the
                // same hisfile value always maps to the same folder. Every later read in this
                // branch comes from that folder's 工程文件 subfolder.
                ZipHelper.UnZipFile(hisfile, dir);

                // The archive must contain 工程文件\Data.json. File.ReadAllText throws when the file
                // is missing, which aborts the reload at this point.
                var m = JsonHelper.DeserializeObject<DModel>(File.ReadAllText(Path.Combine(dir, "工程文件", "Data.json"), Encoding.UTF8));

                //内置原始文件
                if (File.Exists(Path.Combine(dir, "工程文件", "BRIRALIN.xml")))
                {
                    // A restored file overwrites the work directory copy, and BRIRALIN.xml is
                    // copied only if the archive contains it.
                    GFileHelper.FileCopy(Path.Combine(dir, "工程文件", "BRIRALIN.xml"), Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "BRIRALIN.xml"));
                }

                //内置本地库
                if (File.Exists(Path.Combine(dir, "工程文件", "Data.json")))
                {
                    GFileHelper.FileCopy(Path.Combine(dir, "工程文件", "Data.json"), Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "Data.json"));
                    // Data.json is placed in the work directory before GCache.Init<DModel>() runs
                    // again. The cache is therefore initialised with the restored file in place,
                    // and the field resets below apply to that data.
                    GCache.Init<DModel>();
                }

                //拷贝企业库
                if (Directory.Exists(Path.Combine(dir, "工程文件", @"企业库")))
                    GFileHelper.DirectoryCopy(Path.Combine(dir, "工程文件", @"企业库"), Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, @"企业库"));

                //拷贝用户文件
                if (Directory.Exists(Path.Combine(dir, "工程文件", @"用户文件")))
                    GFileHelper.DirectoryCopy(Path.Combine(dir, "工程文件", @"用户文件"), Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, @"用户文件"));

                //拷贝输出文件
                if (Directory.Exists(Path.Combine(dir, "工程文件", @"输出文件")))
                    GFileHelper.DirectoryCopy(Path.Combine(dir, "工程文件", @"输出文件"), Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, @"输出文件"));
                
                //清除非必要保留的数据
                DataModel<DModel>.Current.保函申请编号 = "";
                // The guarantee payment data, the export locations, the bill cover import flag and
                // the answer count are reset so the reloaded project starts them empty. 导出文件位置 may
                // be set again by ExportFiles later in this method.
                DataModel<DModel>.Current.保函支付凭证 = "";
                DataModel<DModel>.Current.保函支付凭证原文件 = "";

                DataModel<DModel>.Current.导出文件位置 = "";
                DataModel<DModel>.Current.最后一次标书位置 = "";

                DataModel<DModel>.Current.清单封面已导入 = false;

                DataModel<DModel>.Current.答疑次数 = 0;

                // The tender file is imported only after the restored data is in place, so every
                // field that ImportToDB writes replaces the restored value.
                new ZTReader_v2_1().ImportToDB(zbfile);
                
                //根据清单项的基础数据生成数据
                BQItemHelper.InitBQItemData();

                //非本项目的情况下清除不通项目的清单项
                if (File.Exists(Path.Combine(dir, "工程文件", "Structure.xml")))
                {
                    // The archived Structure.xml is compared with the current structure. Every
                    // 保函信息 field named in the archive is blanked. A current 开标信息 entry keeps its
                    // restored value only if the archive has an entry with the same Name and equal
                    // Text, DW tag and Type tag. For example, matching Name and Text with DW "元"
                    // in the archive but "%" now blanks the value. Entries absent from the archive
                    // keep their restored values.
                    var hisgm = XmlHelper.LoadFromXml<GModel>(Path.Combine(dir, "工程文件", "Structure.xml"));
                    foreach (var item in hisgm.保函信息)
                    {
                        DataModel<DModel>.Current[item.Name] = "";
                    }
                    foreach (var item in StructureModel<GModel>.Current.开标信息)
                    {
                        if (!hisgm.开标信息.Contains(p => p.Name == item.Name))
                            continue;
                        var temp = hisgm.开标信息.First(p => p.Name == item.Name);
                        if (item.Text != temp.Text || item.Tags.TagValue("DW") != temp.Tags.TagValue("DW") || item.Tags.TagValue("Type") != temp.Tags.TagValue("Type"))
                        {
                            DataModel<DModel>.Current[item.Name] = "";
                        }
                    }
                }

                //清除不属于工程的用户文件
                foreach (var item in StructureModel<GModel>.Current.编制文件.ToArray())
                {
                    //外挂节点和外挂文件
                    if (item.OutFile == null)
                    {
                        continue;
                    }

                    if (item.OutFile != null && item.OutFile.HasOutFile)
                        item.OutFile.ClearAndDeleteOutFile();
                }

                // Each bill node loses its mounted out file. A node whose segment is a PDF节点 also
                // loses its user file and that file's source file.
                foreach (var item in StructureModel<GModel>.Current.编制清单.ToArray())
                {
                    //外挂节点和外挂文件或节点
                    if (item.OutFile != null && item.OutFile.HasOutFile)
                        item.OutFile.ClearAndDeleteOutFile();
                    if (item.FileSegment != null && item.FileSegment is PDF节点 && (item.FileSegment as PDF节点).HasUserFile)
                        (item.FileSegment as PDF节点).ClearAndDeleteUserFileUserSourceFile();
                }
            }
            // Both paths meet here. The bidder is written after any restore, so the caller's value
            // replaces an archived one.
            DataModel<DModel>.Current.投标人 = bidder;

            // This runs in both paths, so even a fresh import starts with the bid and bill cover
            // fields empty.
            Clear_UNeed_Data();

            // Both bid amount keys are emptied. InitWorkBench's 报价类型 handler switches the amount
            // entry between these two names.
            DataModel<DModel>.Current.WriteValue("Ept_Tbzj", "");
            DataModel<DModel>.Current.WriteValue("Ept_Tbzjfv", "");

            //08-25释放文件
            var isProject = IniHelper.Get(ServiceManager.SYSTEM_INI, "IsExportTenderFlies", false);
            // Export runs only when SYSTEM_INI has IsExportTenderFlies set, and the setting
            // defaults to false. Because it runs before SaveData, the 导出文件位置 it records is
            // included in the save.
            if (isProject)
            {
                ExportFiles();
            }

            // Data is saved only after every restore, reset and the optional export have finished.
            ServiceManager.SlnService.CurrentSln.SaveData();

            //2020-11-17改默认从datas文件夹取数据文件
            if (!Directory.Exists(Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "Datas")))
            {
                // When no Datas folder exists yet, BRIRALIN.xml, Data.json and Structure.xml are
                // copied into it from the work directory, each only if present. An existing Datas
                // folder is left as it is, even if some of these files are missing from it.
                if (File.Exists(Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "BRIRALIN.xml")))
                    GFileHelper.FileCopy(Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "BRIRALIN.xml"), Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "Datas", "BRIRALIN.xml"));
                if (File.Exists(Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "Data.json")))
                    GFileHelper.FileCopy(Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "Data.json"), Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "Datas", "Data.json"));
                if (File.Exists(Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "Structure.xml")))
                    GFileHelper.FileCopy(Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "Structure.xml"), Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "Datas", "Structure.xml"));
            }

            GTasker.Run(() => ServiceManager.SlnService.SaveSln(), false);

            //G7日志
            Dictionary<string, string> dict = new Dictionary<string, string>();
            // Region and specialty names are logged as plain text. Project and bid section names
            // and numbers are passed through SecurityHelper.GEBEncryptString first.
            dict.Add("地区", ServiceManager.Region.地区.名称.ToString());
            dict.Add("专业", ServiceManager.Region.专业.名称.ToString());
            dict.Add("项目名称", SecurityHelper.GEBEncryptString(DataModel<DModel>.Current.项目名称));
            dict.Add("项目编号", SecurityHelper.GEBEncryptString(DataModel<DModel>.Current.项目编号));
            dict.Add("标段名称", SecurityHelper.GEBEncryptString(DataModel<DModel>.Current.标段名称));
            dict.Add("标段编号", SecurityHelper.GEBEncryptString(DataModel<DModel>.Current.标段编号));

            // Exactly one activity is logged per sync, chosen by isReload.
            ServiceManager.DaldarenLogFrameworkAction(isReload ? FnSort.Activity_重载工作簿 : FnSort.Activity_碎片制作, dict);
        }


        //清除不用的数据
        private void Clear_UNeed_Data()
        {
            // Empties the bid guarantee type, the total bid price, the bill cover fields and the
            // preparer. SyncDatasFrom calls this for both fresh and reloaded projects, after it
            // sets the bidder.
            DataModel<DModel>.Current.保证金类型 = "";
            DataModel<DModel>.Current.投标总价 = "";
            DataModel<DModel>.Current.清单投标人 = "";
            DataModel<DModel>.Current.清单封面编制日期 = "";
            DataModel<DModel>.Current.清单招标人名称 = "";
            DataModel<DModel>.Current.清单投标人法定代表人或其授权人 = "";
            DataModel<DModel>.Current.投标编制人 = "";
            DataModel<DModel>.Current.清单标段名称 = "";
        }
        /// <summary>
        /// Copies the tender documents and the bid document templates into a new folder next to the
        /// solution file. Any exception is logged and shown by LogAndShow and is not rethrown, so
        /// SyncDatasFrom still saves and logs when the export fails.
        /// </summary>
        private void ExportFiles()
        {
            try
            {
                // The folder name is the file-safe 标段名称, then "-招文及模板-", then a bracketed
                // timestamp in yyyy-M-d HH：mm：ss form. The timestamp uses full-width colons
                // because ':' is not allowed in Windows file names.
                var dir = Path.Combine(Path.GetDirectoryName(ServiceManager.SlnService.CurrentSln.FullName), $"{(DataModel<DModel>.Current.标段名称).ToSafeFileName()}-招文及模板-[{DateTime.Now.ToString("yyyy-M-d HH：mm：ss")}]");
                // Any folder with the same name is deleted first, so each export starts from an
                // empty folder.
                GFileHelper.DirectoryDelete(dir);
                GFileHelper.DirectoryCreate(dir);

                ServiceManager.LogAction((int)FnSort.F_Tender_投标文件输出, FnSort.F_Tender_投标文件输出.Name(), new Dictionary<string, string>()
                {
                    {"目标文件夹", dir},
                });

                // The export folder is recorded in the data model, replacing the value that
                // SyncDatasFrom cleared for a reload.
                DataModel<DModel>.Current.导出文件位置 = dir;

                var srcdir = ServiceManager.SlnService.CurrentSln.WorkDir;

                //投标资料输出
                foreach (var item in DataModel<DModel>.Current.招标文件集)
                {
                    // Only five file types are exported, and source paths are relative to the work
                    // directory. 招标文件, 答疑文件 and 强交文件 go to <一级菜单标题>\招标文件 when the menu title is
                    // 招标文件, and to <一级菜单标题>\答疑文件 otherwise. Both bill types go to <一级菜单标题>\工程量清单.
                    // All other types are skipped.
                    switch (item.类型)
                    {
                        case EFileSort.招标文件:
                        case EFileSort.答疑文件:
                        case EFileSort.强交文件:
                            GFileHelper.FileCopy(Path.Combine(srcdir, item.路径), Path.Combine(dir, item.一级菜单标题, item.一级菜单标题 == "招标文件" ? "招标文件" : "答疑文件", Path.GetFileName(item.路径)));
                            break;
                        case EFileSort.投标清单报价:
                        case EFileSort.投标清单未报价:
                            GFileHelper.FileCopy(Path.Combine(srcdir, item.路径), Path.Combine(dir, item.一级菜单标题, "工程量清单", Path.GetFileName(item.路径)));
                            break;
                    }
                }
                //投标文件资料
                //投标文件模板除流程中形成的，一部分还会含有用户选择的部分，将用户可能选择的文件拷贝到模板对应的目录
                foreach (var item in StructureModel<GModel>.Current.编制文件)
                {
                    // Only nodes with a PDF节点 segment yield a template; every other 编制文件 node is
                    // skipped.
                    if (!(item.FileSegment is PDF节点))
                        continue;

                    var pdfnode = item.FileSegment as PDF节点;
                    // A node without its own template file falls back to template.docx from
                    // ExesRoot. The copy is named DocumentID plus the extension of the source, so
                    // DocumentID 3 with the fallback gives 3.docx.
                    var srcfile = (pdfnode).HasTemplateFile() ? (pdfnode).TemplateFilePath() : Path.Combine(ServiceManager.ExesRoot, "template.docx");
                    var outfile = $"{(pdfnode).DocumentID}{Path.GetExtension(srcfile)}";

                    // 技术标节点 templates go into a subfolder named by the parent node's
                    // CalcDocumentID(). All other templates are placed directly in 投标文件模板.
                    if (pdfnode is 技术标节点)
                    {
                        var parent = StructureModel<GModel>.Current.编制文件.FindParent(item);
                        GFileHelper.FileCopy(srcfile, Path.Combine(dir, "投标文件模板", parent.CalcDocumentID(), outfile));
                    }
                    else
                        GFileHelper.FileCopy(srcfile, Path.Combine(dir, "投标文件模板", outfile));
                }
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow(ex);
            }
        }

        public override void LoadDaldarenData()
        {
            // Logs the new-workbook activity under the fixed keys N0001 to N0006. The project GUID
            // and the tender file location are sent as plain values, while the project and bid
            // section numbers and names are encrypted.
            ServiceManager.DaldarenLogFrameworkAction(FnSort.UserActivate_新建工作簿, new Dictionary<string, string>()
            {
                {"N0001",ServiceManager.SlnService.CurrentSln.Project.GUID},
                {"N0002",DataModel<DModel>.Current.招标文件位置},
                {"N0003",SecurityHelper.GEBEncryptString(DataModel<DModel>.Current.项目编号)},
                {"N0004",SecurityHelper.GEBEncryptString(DataModel<DModel>.Current.项目名称)},
                {"N0005",SecurityHelper.GEBEncryptString(DataModel<DModel>.Current.标段编号)},
                {"N0006",SecurityHelper.GEBEncryptString(DataModel<DModel>.Current.标段名称)},
            });
        }

        /// <summary>
        /// 导入单一对应的再修改
        /// </summary>
        /// <param name="file"></param>
        public override void ImportAndUpdateDY(string file)
            => new ZTReader_v2_1().ImportAndUpdateDY(file);

        /// <summary>
        /// Sets the region codes, then registers handlers and builds the flow, tool and debug
        /// navigation. The flow pads are added in the order marked ① to ⑥.
        /// </summary>
        public override void InitWorkBench()
        {
            //项目基本信息
            GModel.Current.省编号 = "340000";
            GModel.Current.市编号 = "341800";
            GModel.Current.平台编码 = "GEB0005";

            // The handler reacts only to changes of 报价类型, and only for the two listed specialty
            // identifiers. Any other property or specialty leaves the amount entry unchanged.
            DataBaseModel.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == "报价类型" && (Region.专业标识 == "安徽宣城.建设工程.监理" || Region.专业标识 == "安徽宣城.建设工程.其他服务"))
                {
                    // The entry is looked up under either name because the switch below renames
                    // it, so it is found whichever name it currently has.
                    var bobj = GModel.Current.开标信息.FirstOrDefault(p => p.Name == "Ept_Tbzj") ?? GModel.Current.开标信息.FirstOrDefault(p => p.Name == "Ept_Tbzjfv");

                    var amt = bobj;
                    var val = DataModel<DModel>.Current.报价类型;

                    // 费率 turns the entry into a rate (Ept_Tbzjfv, %, 费率报价) and 金额 turns it into an
                    // amount (Ept_Tbzj, 元, 投标报价金额). Unit, Name, Text, the DW and MC tags and
                    // Tbzjdw are all updated together. For example, 费率 with the entry named
                    // Ept_Tbzj renames it to Ept_Tbzjfv with unit %. Any other value leaves the
                    // entry as it was.
                    switch (val)
                    {
                        case "费率":
                            amt.Unit = "%";
                            amt.Name = "Ept_Tbzjfv";
                            amt.Text = "费率报价";
                            amt.Tags.getItem("DW").Value = "%";
                            amt.Tags.getItem("MC").Value = "费率报价";
                            DataModel<DModel>.Current.WriteValue("Tbzjdw", "%");
                            break;
                        case "金额":
                            amt.Unit = "元";
                            amt.Name = "Ept_Tbzj";
                            amt.Text = "投标报价金额";
                            amt.Tags.getItem("DW").Value = "元";
                            amt.Tags.getItem("MC").Value = "投标报价金额";
                            DataModel<DModel>.Current.WriteValue("Tbzjdw", "元");
                            break;
                    }
                }
            };
            // Raises the change once at start-up so the entry matches the 报价类型 already stored,
            // without waiting for the user to edit it.
            DataBaseModel.RaiseDataChanged(DataModel<DModel>.Current, new PropertyChangedEventArgs("报价类型"));


            //页面路由规则
            GApplication.RegistPageRoutingRule(typeof(TORVIVO.SydaRix.章节文件_HTML), typeof(章节文件_HTML_JALRIREN));
            GApplication.RegistPageRoutingRule(typeof(章节文件_PDF), typeof(TORVIVO.ComnBidderV5.章节文件_PDF));
            // Applies the 企业基本证件 rule set to the certificates selected in the dialog. DataClear
            // rules run for every selected item first. Then each item runs its DataCopy and
            // FileCopy rules. Last, FilesMergeCopy rules run over every selected certificate whose
            // file exists. The result is true only if at least one such file exists, so records
            // without files return false even though fields were cleared and copied.
            Func<object> FuncAtomForSelect_JBZJ = () =>
            {
                #region 执行企业库规则
                var funcitems = GBAQYK.FuncItems.TryGetValue("企业基本证件", new List<FuncItem>());
                foreach (var item in GBAQYK.QYData.ReadSelect(p => p.企业基本证件))
                {
                    foreach (var rule in funcitems.Where(p => p.Sort == "DataClear"))//字段清空
                    {
                        // A rule with an empty IsEnabled always applies. Otherwise the expression
                        // is evaluated with variables read from the current item, and any result
                        // that is not true skips the rule.
                        if (!rule.IsEnabled.IsNullOrEmpty() && !CalculatorHelper.Evaluate(rule.IsEnabled, (evaluator, args) => item.ReadValue(evaluator)).ToSafeBoolean()) continue;
                        // A Dest ending in .ALL clears every KVDB key that starts with
                        // rule.Dest.TrimEnd(".ALL"). The keys are copied with ToArray first so
                        // that writing values cannot disturb the enumeration.
                        if (rule.Dest.EndsWith(".ALL"))
                        {
                            foreach (var key in DataModel<DModel>.Current.KVDB.Keys.ToArray().Where(p => p.StartsWith(rule.Dest.TrimEnd(".ALL"))))
                            {
                                DataModel<DModel>.Current.WriteValue(key, "");
                            }
                        }
                        else
                            DataModel<DModel>.Current.WriteValue(rule.Dest, "");
                    }
                }
                foreach (var item in GBAQYK.QYData.ReadSelect(p => p.企业基本证件))
                {
                    foreach (var rule in funcitems.Where(p => p.Sort == "DataCopy"))//字段关联拷贝
                    {
                        if (!rule.IsEnabled.IsNullOrEmpty() && !CalculatorHelper.Evaluate(rule.IsEnabled, (evaluator, args) => item.ReadValue(evaluator)).ToSafeBoolean()) continue;
                        // Copied values are read from the certificate's parent enterprise record
                        // (ParentQY), while IsEnabled is evaluated against the certificate itself.
                        // When several certificates are selected, each runs the rules in turn, so
                        // for a shared Dest the last item's value remains.
                        DataModel<DModel>.Current.WriteValue(rule.Dest, item.ParentQY().ReadValue(rule.Source));
                    }
                    foreach (var rule in funcitems.Where(p => p.Sort == "FileCopy"))//文件复制
                    {
                        if (!rule.IsEnabled.IsNullOrEmpty() && !CalculatorHelper.Evaluate(rule.IsEnabled, (evaluator, args) => item.ReadValue(evaluator)).ToSafeBoolean()) continue;
                        // Each certificate's own file is mounted onto the node titled rule.Dest.
                        // CopyGBAUserFileToNode replaces whatever is already there, so with
                        // several items the last existing file ends up on the node.
                        CopyGBAUserFileToNode(item.获取地址, rule.Dest);
                    }
                }
                // files is a lazy query. ReadSelect may return null, hence the ?., and both
                // Count() and each Select re-run the File.Exists check.
                var files = GBAQYK.QYData.ReadSelect(p => p.企业基本证件)
                                ?.Where(p => File.Exists(p.获取地址));
                if (files != null && files.Count() > 0)
                {
                    foreach (var rule in funcitems.Where(p => p.Sort == "FilesMergeCopy"))
                    {
                        CopyAndMergeGBAUserFilesToNode(files.Select(p => p.获取地址).ToList(), rule.Dest);
                    }
                    return true;
                }
                else
                    return false;
                #endregion
            };

            // Each registration opens the enterprise library selection dialog and, when it is
            // confirmed, runs the shared certificate rules. A cancelled dialog returns false with
            // no data changed. This one lists every 企业基本证件 row of the chosen enterprise, matched
            // by 企业ID.
            GCache.BRIRALIN.Regist("企业基本证件", () =>
            {
                //选择企业库资源的对话框
                if (!ServiceManager.CreateWindow(new SelectBRIRALINPageModel(source => //构建单选类型的视图模型
                  {
                      //以【企业ID】为外键去【企业基本证件】【项目负责人】等分表中查到这家企业对应的数据
                      return new 企业基本证件PageModel(GBAQYK.QYData.企业基本证件.WhereItems(p => p.企业ID == source.企业ID));//创建的 ViewModel，能够查到【企业基本证件】【项目负责人】的数据
                  })).ShowDialogWithBg()) return false;

                return FuncAtomForSelect_JBZJ();
            }, "企业基本证件");

            // Same flow, but limited to the chosen enterprise's 营业执照 rows with single selection.
            // It still runs the 企业基本证件 rule set, not a set keyed by 企业营业执照.
            GCache.BRIRALIN.Regist("企业营业执照", () =>
            {
                //选择企业库资源的对话框
                if (!ServiceManager.CreateWindow(new SelectBRIRALINPageModel(source => //构建单选类型的视图模型
              {
                  //以【企业ID】为外键去【企业基本证件】【项目负责人】等分表中查到这家企业对应的数据
                  //先找分表，把外键相同的全部除出来
                  return new 企业基本证件PageModel(GBAQYK.QYData.企业基本证件.WhereItems(p => p.企业ID == source.企业ID && p.材料名称 == "营业执照"))
                  { IsMultiSelect = false };  //创建的 ViewModel，能够查到【企业基本证件】【项目负责人】的数据
              })).ShowDialogWithBg()) return false;

                return FuncAtomForSelect_JBZJ();
            }, "企业基本证件");

            // Same flow for 安全生产许可证 rows, again using the 企业基本证件 rules.
            GCache.BRIRALIN.Regist("安全生产许可证", () =>
            {
                //选择企业库资源的对话框
                if (!ServiceManager.CreateWindow(new SelectBRIRALINPageModel(source => //构建单选类型的视图模型
               {
                   //以【企业ID】为外键去【企业基本证件】【项目负责人】等分表中查到这家企业对应的数据
                   return new 企业基本证件PageModel(GBAQYK.QYData.企业基本证件.WhereItems(p => p.企业ID == source.企业ID && p.材料名称 == "安全生产许可证"))
                   { IsMultiSelect = false };  //创建的 ViewModel，能够查到【企业基本证件】【项目负责人】的数据
               })).ShowDialogWithBg()) return false;

                return FuncAtomForSelect_JBZJ();
            }, "企业基本证件");

            // Qualification grades use the 企业经营资质 table, and only the FilesMergeCopy rules under
            // 企业资质等级 run, merging every selected qualification file that exists. No fields are
            // cleared or copied. The result is false when none of the selected rows has an
            // existing file.
            GCache.BRIRALIN.Regist("企业资质等级", () =>
            {
                //选择企业库资源的对话框
                if (!ServiceManager.CreateWindow(new SelectBRIRALINPageModel(source => //构建单选类型的视图模型
              {
                  return new 企业资质等级PageModel(GBAQYK.QYData.企业经营资质.WhereItems(p => p.企业ID == source.企业ID));
              })).ShowDialogWithBg()) return false;

                var items = GBAQYK.QYData.ReadSelect(p => p.企业经营资质)
                                    ?.Where(p => File.Exists(p.获取地址));
                if (items != null && items.Count() > 0)
                {
                    var funcitems = GBAQYK.FuncItems.TryGetValue("企业资质等级", new List<FuncItem>());
                    foreach (var rule in funcitems.Where(p => p.Sort == "FilesMergeCopy"))
                    {
                        CopyAndMergeGBAUserFilesToNode(items.Select(p => p.获取地址).ToList(), rule.Dest);
                    }
                    return true;
                }
                else
                    return false;
            }, "企业经营资质");

            // Shared handler for responsible persons. After a single-select dialog, the first
            // selected 负责人列表 row drives the DataClear and then DataCopy rules under rulemark, with
            // values read from the person row itself. FilesMergeCopy then merges that person's
            // existing attachments. Unlike the certificate handler, it returns true whenever a
            // person was selected, even if there are no files.
            Func<string, object> Func_SelectBRIRALIN_FZR = (rulemark) =>
            {
                #region 选择企业库资源的对话框
                //选择企业库资源的对话框
                if (!ServiceManager.CreateWindow(new SelectBRIRALINPageModel(source => //构建单选类型的视图模型
                {
                    return new 项目负责人PageModel(GBAQYK.QYData.负责人列表.WhereItems(p => p.企业ID == source.企业ID))
                    { IsMultiSelect = false };
                })).ShowDialogWithBg()) return false;
                #endregion

                // A confirmed dialog with nothing selected returns false before any rule runs.
                var item = GBAQYK.QYData.ReadFirstSelect(p => p.负责人列表);
                if (item == null) return false;
                var funcitems = GBAQYK.FuncItems.TryGetValue(rulemark, new List<FuncItem>());
                foreach (var rule in funcitems.Where(p => p.Sort == "DataClear"))
                {
                    if (!rule.IsEnabled.IsNullOrEmpty() && !CalculatorHelper.Evaluate(rule.IsEnabled, (evaluator, args) => item.ReadValue(evaluator)).ToSafeBoolean()) continue;
                    if (rule.Dest.EndsWith(".ALL"))
                    {
                        foreach (var key in DataModel<DModel>.Current.KVDB.Keys.ToArray().Where(p => p.StartsWith(rule.Dest.TrimEnd(".ALL"))))
                        {
                            DataModel<DModel>.Current.WriteValue(key, "");
                        }
                    }
                    else
                        DataModel<DModel>.Current.WriteValue(rule.Dest, "");
                }
                foreach (var rule in funcitems.Where(p => p.Sort == "DataCopy"))
                {
                    if (!rule.IsEnabled.IsNullOrEmpty() && !CalculatorHelper.Evaluate(rule.IsEnabled, (evaluator, args) => item.ReadValue(evaluator)).ToSafeBoolean()) continue;
                    DataModel<DModel>.Current.WriteValue(rule.Dest, item.ReadValue(rule.Source));
                }
                var files = item.附件列表.ReadSelect()
                    ?.Where(p => File.Exists(p.获取地址));

                foreach (var rule in funcitems.Where(p => p.Sort == "FilesMergeCopy"))
                {
                    // files is null when the attachment list has no selection.
                    // CopyAndMergeGBAUserFilesToNode still clears the target node in that case, so
                    // the node ends up empty instead of keeping an earlier person's file.
                    CopyAndMergeGBAUserFilesToNode(files?.Select(p => p.获取地址)?.ToList(), rule.Dest);
                }
                return true;
            };

            // 项目经理 and 技术负责人 share this handler but each reads its own rule set, named after the
            // role.
            GCache.BRIRALIN.Regist("项目经理", () => Func_SelectBRIRALIN_FZR("项目经理"), "负责人列表");
            GCache.BRIRALIN.Regist("技术负责人", () => Func_SelectBRIRALIN_FZR("技术负责人"), "负责人列表");

            // Works like the responsible-person handler, but first combines the attachments into a
            // staging PDF, 用户文件\原始\<rulemark>.pdf, which is deleted when the person has no
            // selected attachments. The nodes are then built from staging files under the
            // fjrulemark rule set, so several roles can feed one node.
            Func<string, string, object> Func_SelectBRIRALIN_ZCB_FZR = (rulemark, fjrulemark) =>
            {
                #region 选择企业库资源的对话框
                //选择企业库资源的对话框
                if (!ServiceManager.CreateWindow(new SelectBRIRALINPageModel(source => //构建单选类型的视图模型
                {
                    return new 项目负责人PageModel(GBAQYK.QYData.负责人列表.WhereItems(p => p.企业ID == source.企业ID))
                    { IsMultiSelect = false };
                })).ShowDialogWithBg()) return false;
                #endregion

                var item = GBAQYK.QYData.ReadFirstSelect(p => p.负责人列表);
                if (item == null) return false;
                //字段清空
                var funcitems = GBAQYK.FuncItems.TryGetValue(rulemark, new List<FuncItem>());
                foreach (var rule in funcitems.Where(p => p.Sort == "DataClear"))
                {
                    if (!rule.IsEnabled.IsNullOrEmpty() && !CalculatorHelper.Evaluate(rule.IsEnabled, (evaluator, args) => item.ReadValue(evaluator)).ToSafeBoolean()) continue;
                    if (rule.Dest.EndsWith(".ALL"))
                    {
                        foreach (var key in DataModel<DModel>.Current.KVDB.Keys.ToArray().Where(p => p.StartsWith(rule.Dest.TrimEnd(".ALL"))))
                        {
                            DataModel<DModel>.Current.WriteValue(key, "");
                        }
                    }
                    else
                        DataModel<DModel>.Current.WriteValue(rule.Dest, "");
                }
                //字段拷贝
                foreach (var rule in funcitems.Where(p => p.Sort == "DataCopy"))
                {
                    if (!rule.IsEnabled.IsNullOrEmpty() && !CalculatorHelper.Evaluate(rule.IsEnabled, (evaluator, args) => item.ReadValue(evaluator)).ToSafeBoolean()) continue;
                    DataModel<DModel>.Current.WriteValue(rule.Dest, item.ReadValue(rule.Source));
                }

                var items = item.附件列表.ReadSelect();
                if (items == null || items.Count() <= 0)
                {
                    GFileHelper.FileDelete(Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "用户文件", "原始", $"{rulemark}.pdf"));
                }
                else
                {
                    GFileHelper.FileCopy(GBAQYK.ConvertAndCombineToPdf(items.Select(p => p.获取地址).ToList()), Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "用户文件", "原始", $"{rulemark}.pdf"));
                }

                funcitems = GBAQYK.FuncItems.TryGetValue(fjrulemark, new List<FuncItem>());
                //文件简历
                foreach (var rule in funcitems.Where(p => p.Sort == "FilesMergeCopy"))
                {
                    //查找还有的ruledest中的文件
                    var instuple = new List<string>();
                    // rule.Source is a comma-separated list of staging names. Blank names, and
                    // names without an existing <name>.pdf, are skipped. For example, Source
                    // "施工负责人,设计负责人" with only 施工负责人.pdf present merges that single file into
                    // rule.Dest, and with neither present the node is cleared.
                    var files = rule.Source.Split(',');
                    foreach (var file in files)
                    {
                        if (file.Trim().IsNullOrEmpty()) continue;
                        var srcpath = Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "用户文件", "原始", $"{file}.pdf");
                        if (!File.Exists(srcpath)) continue;
                        instuple.Add(srcpath);
                    }

                    CopyAndMergeGBAUserFilesToNode(instuple, rule.Dest);
                }

                return true;
            };

            // 施工负责人 and 设计负责人 share the 负责人简历附件 attachment rules. Choosing either one rebuilds
            // those nodes from whichever staging PDFs exist at that moment.
            GCache.BRIRALIN.Regist("施工负责人", () => Func_SelectBRIRALIN_ZCB_FZR("施工负责人", "负责人简历附件"), "负责人列表");
            GCache.BRIRALIN.Regist("设计负责人", () => Func_SelectBRIRALIN_ZCB_FZR("设计负责人", "负责人简历附件"), "负责人列表");

            // Same staging-and-merge flow as the responsible-person handler, applied to the chosen
            // enterprise's 企业业绩 rows.
            Func<string, string, object> Func_SelectBRIRALIN_YJ = (rulemark, fjrulemark) =>
            {
                #region 选择企业库资源的对话框
                //选择企业库资源的对话框
                if (!ServiceManager.CreateWindow(new SelectBRIRALINPageModel(source => //构建单选类型的视图模型
                {
                    return new 企业业绩PageModel(GBAQYK.QYData.企业业绩.WhereItems(p => p.企业ID == source.企业ID))
                    { IsMultiSelect = false };
                })).ShowDialogWithBg()) return false;
                #endregion

                var item = GBAQYK.QYData.ReadFirstSelect(p => p.企业业绩);
                if (item == null) return false;
                //字段清空
                var funcitems = GBAQYK.FuncItems.TryGetValue(rulemark, new List<FuncItem>());
                foreach (var rule in funcitems.Where(p => p.Sort == "DataClear"))
                {
                    if (!rule.IsEnabled.IsNullOrEmpty() && !CalculatorHelper.Evaluate(rule.IsEnabled, (evaluator, args) => item.ReadValue(evaluator)).ToSafeBoolean()) continue;
                    if (rule.Dest.EndsWith(".ALL"))
                    {
                        foreach (var key in DataModel<DModel>.Current.KVDB.Keys.ToArray().Where(p => p.StartsWith(rule.Dest.TrimEnd(".ALL"))))
                        {
                            DataModel<DModel>.Current.WriteValue(key, "");
                        }
                    }
                    else
                        DataModel<DModel>.Current.WriteValue(rule.Dest, "");
                }
                //字段拷贝
                foreach (var rule in funcitems.Where(p => p.Sort == "DataCopy"))
                {
                    if (!rule.IsEnabled.IsNullOrEmpty() && !CalculatorHelper.Evaluate(rule.IsEnabled, (evaluator, args) => item.ReadValue(evaluator)).ToSafeBoolean()) continue;
                    DataModel<DModel>.Current.WriteValue(rule.Dest, item.ReadValue(rule.Source));
                }

                var items = item.附件列表.ReadSelect();
                if (items == null || items.Count() <= 0)
                {
                    GFileHelper.FileDelete(Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "用户文件", "原始", $"{rulemark}.pdf"));
                }
                else
                {
                    GFileHelper.FileCopy(GBAQYK.ConvertAndCombineToPdf(items.Select(p => p.获取地址).ToList()), Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "用户文件", "原始", $"{rulemark}.pdf"));
                }

                funcitems = GBAQYK.FuncItems.TryGetValue(fjrulemark, new List<FuncItem>());
                //文件简历
                foreach (var rule in funcitems.Where(p => p.Sort == "FilesMergeCopy"))
                {
                    //查找还有的ruledest中的文件
                    var instuple = new List<string>();
                    var files = rule.Source.Split(',');
                    foreach (var file in files)
                    {
                        if (file.Trim().IsNullOrEmpty()) continue;
                        var srcpath = Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "用户文件", "原始", $"{file}.pdf");
                        if (!File.Exists(srcpath)) continue;
                        instuple.Add(srcpath);
                    }

                    CopyAndMergeGBAUserFilesToNode(instuple, rule.Dest);
                }
                return true;
            };
            // Each numbered slot writes its own staging PDF named after the slot, then rebuilds
            // the nodes in its attachment rule set. For example, choosing for 企业业绩2 refreshes
            // 原始\企业业绩2.pdf and then runs every FilesMergeCopy rule under 企业业绩附件.
            GCache.BRIRALIN.Regist("企业业绩1", () => Func_SelectBRIRALIN_YJ("企业业绩1", "企业业绩附件"), "企业业绩");
            GCache.BRIRALIN.Regist("企业业绩2", () => Func_SelectBRIRALIN_YJ("企业业绩2", "企业业绩附件"), "企业业绩");
            GCache.BRIRALIN.Regist("企业业绩3", () => Func_SelectBRIRALIN_YJ("企业业绩3", "企业业绩附件"), "企业业绩");
            GCache.BRIRALIN.Regist("项目经理业绩1", () => Func_SelectBRIRALIN_YJ("项目经理业绩1", "项目经理业绩附件"), "企业业绩");
            GCache.BRIRALIN.Regist("项目经理业绩2", () => Func_SelectBRIRALIN_YJ("项目经理业绩2", "项目经理业绩附件"), "企业业绩");
            GCache.BRIRALIN.Regist("项目经理业绩3", () => Func_SelectBRIRALIN_YJ("项目经理业绩3", "项目经理业绩附件"), "企业业绩");

            // The 资信 slots use their own attachment rule sets, separate from the plain enterprise
            // and project manager ones.
            GCache.BRIRALIN.Regist("资信企业业绩1", () => Func_SelectBRIRALIN_YJ("资信企业业绩1", "资信企业业绩附件"), "企业业绩");
            GCache.BRIRALIN.Regist("资信企业业绩2", () => Func_SelectBRIRALIN_YJ("资信企业业绩2", "资信企业业绩附件"), "企业业绩");
            GCache.BRIRALIN.Regist("资信企业业绩3", () => Func_SelectBRIRALIN_YJ("资信企业业绩3", "资信企业业绩附件"), "企业业绩");
            GCache.BRIRALIN.Regist("资信项目经理业绩1", () => Func_SelectBRIRALIN_YJ("资信项目经理业绩1", "资信项目经理业绩附件"), "企业业绩");
            GCache.BRIRALIN.Regist("资信项目经理业绩2", () => Func_SelectBRIRALIN_YJ("资信项目经理业绩2", "资信项目经理业绩附件"), "企业业绩");
            GCache.BRIRALIN.Regist("资信项目经理业绩3", () => Func_SelectBRIRALIN_YJ("资信项目经理业绩3", "资信项目经理业绩附件"), "企业业绩");
            GCache.BRIRALIN.Regist("资信设计人员业绩1", () => Func_SelectBRIRALIN_YJ("资信设计人员业绩1", "资信设计人员业绩附件"), "企业业绩");
            GCache.BRIRALIN.Regist("资信设计人员业绩2", () => Func_SelectBRIRALIN_YJ("资信设计人员业绩2", "资信设计人员业绩附件"), "企业业绩");
            GCache.BRIRALIN.Regist("资信设计人员业绩3", () => Func_SelectBRIRALIN_YJ("资信设计人员业绩3", "资信设计人员业绩附件"), "企业业绩");

            // Award handler with the same clear, copy, stage and merge flow over 投标人奖项. The
            // difference is that the staging PDF comes from the award's single 获取地址 file via
            // ConvertToPdf, and it is deleted when that path is empty or the file is missing.
            Func<string, string, object> Func_SelectBRIRALIN_JX = (rulemark, fjrulemark) =>
            {
                #region 选择企业库资源的对话框
                //选择企业库资源的对话框
                if (!ServiceManager.CreateWindow(new SelectBRIRALINPageModel(source => //构建单选类型的视图模型
                {
                    return new 投标人奖项PageModel(GBAQYK.QYData.投标人奖项.WhereItems(p => p.企业ID == source.企业ID))
                    { IsMultiSelect = false };
                })).ShowDialogWithBg()) return false;
                #endregion

                var item = GBAQYK.QYData.ReadFirstSelect(p => p.投标人奖项);
                if (item == null) return false;
                //字段清空
                var funcitems = GBAQYK.FuncItems.TryGetValue(rulemark, new List<FuncItem>());
                foreach (var rule in funcitems.Where(p => p.Sort == "DataClear"))
                {
                    if (!rule.IsEnabled.IsNullOrEmpty() && !CalculatorHelper.Evaluate(rule.IsEnabled, (evaluator, args) => item.ReadValue(evaluator)).ToSafeBoolean()) continue;
                    if (rule.Dest.EndsWith(".ALL"))
                    {
                        foreach (var key in DataModel<DModel>.Current.KVDB.Keys.ToArray().Where(p => p.StartsWith(rule.Dest.TrimEnd(".ALL"))))
                        {
                            DataModel<DModel>.Current.WriteValue(key, "");
                        }
                    }
                    else
                        DataModel<DModel>.Current.WriteValue(rule.Dest, "");
                }
                //字段拷贝
                foreach (var rule in funcitems.Where(p => p.Sort == "DataCopy"))
                {
                    if (!rule.IsEnabled.IsNullOrEmpty() && !CalculatorHelper.Evaluate(rule.IsEnabled, (evaluator, args) => item.ReadValue(evaluator)).ToSafeBoolean()) continue;
                    DataModel<DModel>.Current.WriteValue(rule.Dest, item.ReadValue(rule.Source));
                }

                if (string.IsNullOrEmpty(item.获取地址) || !File.Exists(item.获取地址))
                {
                    GFileHelper.FileDelete(Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "用户文件", "原始", $"{rulemark}.pdf"));
                }
                else
                {
                    GFileHelper.FileCopy(GBAQYK.ConvertToPdf(item.获取地址), Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "用户文件", "原始", $"{rulemark}.pdf"));
                }

                funcitems = GBAQYK.FuncItems.TryGetValue(fjrulemark, new List<FuncItem>());
                //文件简历
                foreach (var rule in funcitems.Where(p => p.Sort == "FilesMergeCopy"))
                {
                    //查找还有的ruledest中的文件
                    var instuple = new List<string>();
                    var files = rule.Source.Split(',');
                    foreach (var file in files)
                    {
                        if (file.Trim().IsNullOrEmpty()) continue;
                        var srcpath = Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "用户文件", "原始", $"{file}.pdf");
                        if (!File.Exists(srcpath)) continue;
                        instuple.Add(srcpath);
                    }

                    CopyAndMergeGBAUserFilesToNode(instuple, rule.Dest);
                }
                return true;
            };
            // Enterprise, project manager and designer award slots 1 to 3 each have their own
            // staging name and share the attachment rules of their group.
            GCache.BRIRALIN.Regist("企业奖项1", () => Func_SelectBRIRALIN_JX("企业奖项1", "企业奖项附件"), "投标人奖项");
            GCache.BRIRALIN.Regist("企业奖项2", () => Func_SelectBRIRALIN_JX("企业奖项2", "企业奖项附件"), "投标人奖项");
            GCache.BRIRALIN.Regist("企业奖项3", () => Func_SelectBRIRALIN_JX("企业奖项3", "企业奖项附件"), "投标人奖项");
            GCache.BRIRALIN.Regist("项目经理奖项1", () => Func_SelectBRIRALIN_JX("项目经理奖项1", "项目经理奖项附件"), "投标人奖项");
            GCache.BRIRALIN.Regist("项目经理奖项2", () => Func_SelectBRIRALIN_JX("项目经理奖项2", "项目经理奖项附件"), "投标人奖项");
            GCache.BRIRALIN.Regist("项目经理奖项3", () => Func_SelectBRIRALIN_JX("项目经理奖项3", "项目经理奖项附件"), "投标人奖项");
            GCache.BRIRALIN.Regist("设计人员奖项1", () => Func_SelectBRIRALIN_JX("设计人员奖项1", "设计人员奖项附件"), "投标人奖项");
            GCache.BRIRALIN.Regist("设计人员奖项2", () => Func_SelectBRIRALIN_JX("设计人员奖项2", "设计人员奖项附件"), "投标人奖项");
            GCache.BRIRALIN.Regist("设计人员奖项3", () => Func_SelectBRIRALIN_JX("设计人员奖项3", "设计人员奖项附件"), "投标人奖项");


            /////////////////////页面集结构
            ServiceManager.WorkBenchService.FlowPads.Add(new NavFlow("招标信息", new PM_招标信息列表页面())
            { IcoImage = "招标信息", Status = -1 });                        //①
            // Pads follow 招标信息 in the marked order ① to ⑥.
            ServiceManager.WorkBenchService.FlowPads.Add(new NavFlow("编制文件", new PM_范本编制页面())
            { IcoImage = "编制文件" });                                     //②
            // The bill step is shown only while the structure has at least one 编制清单 node. Visible
            // is a delegate, so it is evaluated when needed rather than computed once here.
            ServiceManager.WorkBenchService.FlowPads.Add(new NavFlow("编制清单", new PM_清单编制页面())
            { IcoImage = "编制清单", Visible = (() => GModel.Current.编制清单.Count > 0) });//③
            ServiceManager.WorkBenchService.FlowPads.Add(new NavFlow("投标信息", new PM_投标信息页面())
            { IcoImage = "投标信息" });                                              //④
            ServiceManager.WorkBenchService.FlowPads.Add(new NavFlow("签章", new PM_文件签章页面())
            { IcoImage = "签章",                                            //⑤
                Command = (sender) =>
                {
                    try
                    {
                        // Signing first asks the user to choose a signature. If SelectSignature
                        // returns false, nothing else happens.
                        if (!GSignature.SelectSignature())
                            return;

                        // Conversion runs inside a progress bar task. Conversion errors are caught
                        // within the task and shown, with the failing merge path for a
                        // G7MergePdfException, so the task itself completes normally.
                        var ret = G7ProgressBarTasker.Start(
                                   (pbar) =>
                                   {
                                       try
                                       {
                                           pbar.SetPercent(5, "正在转换文件");
                                           ConvertFilesHelper.RunConvert(pbar, false);
                                       }
                                       catch (G7MergePdfException exp)
                                       {
                                           ServiceManager.LogAndShow(exp, $"转换文件失败，{exp.MergePath} {exp.Message}，请替换后重新签章！");
                                       }
                                       catch (Exception exp)
                                       {
                                           ServiceManager.LogAndShow("转换文件失败", exp);
                                       }
                                   },
                                        "Signature", false, 500
                              );
                        // ret may be null, hence the ?.. Otherwise, once the task ends, the 签章
                        // page is opened on the UI thread through GApplication.Invoke, even after
                        // a failed conversion because those errors were already caught.
                        ret?.ContinueWith(_ => GApplication.Invoke(() => ServiceManager.WorkBenchService.OpenPage(sender)));
                    }
                    catch (Exception exp)
                    {
                        ServiceManager.LogAndShow("签章失败", exp);
                    }
                }
            });
            // The final step is enabled only while ServiceManager.ErrorCount is 0, checked through
            // the Enabled delegate.
            ServiceManager.WorkBenchService.FlowPads.Add(new NavFlow("生成文件", new PM_标书生成页面())
            { IcoImage = "生成文件"                                          //⑥
                , Status = -1, Enabled = () => ServiceManager.ErrorCount == 0 });

            /////////////////////工具集结构
            ServiceManager.WorkBenchService.ToolPads.Add(new NavTool("维护资信库")
            {
                IcoImage = "维护资信库.png",
                Visible = () => ServiceManager.RunMode == "gba",
                Command = (sender) =>
                {
                    try
                    {
                        // The tool is visible only in gba run mode. GBidAssistant.exe is looked
                        // for in the parent of AppRoot, or in AppRoot itself when it has no
                        // parent. A missing file raises an exception that the catch below logs and
                        // shows; otherwise the assistant starts with fixed arguments.
                        var assistant = Path.Combine(new DirectoryInfo(ServiceManager.AppRoot).Parent?.FullName ?? ServiceManager.AppRoot, "GBidAssistant.exe");
                        if (!File.Exists(assistant))
                        {
                            throw new Exception("软件模块缺失，请尝试重新安装。");
                        }

                        //启动资信库模块窗体
                        System.Diagnostics.Process process = new Process();
                        process.StartInfo.FileName = assistant;
                        process.StartInfo.Arguments = "--obj=creditBase --sub=1";
                        process.Start();
                    }
                    catch(Exception ex)
                    {
                        ServiceManager.LogAndShow("打开资信库失败", ex);
                    }
                }
            });
            // Opens the region's trading platform address. Internet Explorer is tried first, and
            // any failure falls back to Process.Start with the address alone, which lets the
            // system choose the handler. If that also fails, the error is shown.
            ServiceManager.WorkBenchService.ToolPads.Add(new NavTool("交易平台") { IcoImage = "交易系统.png", Command = (sender) =>
            {
                try
                {
                    try
                    {
                        //优先打开IE浏览器
                        Process.Start("iexplore.exe", ServiceManager.Region.交易平台地址);
                    }
                    catch
                    {
                        //退回用系统默认浏览器打开
                        Process.Start(ServiceManager.Region.交易平台地址);
                    };
                }
                catch (Exception exp)
                {
                    ServiceManager.LogAndShow("打开交易平台网站失败", exp);
                }
            } });

            /////////////////////调试集结构
            ServiceManager.WorkBenchService.DebugTools.Add(new NavTool("重新签章") { Command = (sender) =>
            {
                // Clearing OutDocuments discards the recorded output documents so that signing can
                // run again.
                DataModel<DModel>.Current.OutDocuments.Clear();

                GMessageHelper.ShowSuccessInfo("重置完成");
            } });
            ServiceManager.WorkBenchService.DebugTools.Add(new NavTool("读文件填挖空") { Command = (sender) =>
            {
                // Debug fill. The chosen JSON must have a top-level KVDB object, because indexing
                // src["KVDB"] throws otherwise. That object is serialised again and read back to
                // obtain string values.
                OpenFileDialog ofd = new OpenFileDialog();
                ofd.Filter = "文件(*.json)|*.json";
                // ShowDialog returns bool?, so a dialog that is cancelled or closed (false or
                // null) ends here.
                if (ofd.ShowDialog() != true)
                    return;

                var file = ofd.FileName;
                var src = JsonHelper.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(file, Encoding.UTF8));
                var kvdb = JsonHelper.DeserializeObject<Dictionary<string, string>>(JsonHelper.SerializeObject(src["KVDB"]));

                // Only HTML节点 pages whose template name HtmlItemsHelper knows are filled, and only
                // their items with Source "Data" that also appear in the file. All other values in
                // the model are left as they are.
                foreach (var item in StructureModel<GModel>.Current.编制文件)
                {
                    if (item.FileSegment == null)
                        continue;

                    if (!(item.FileSegment is HTML节点))
                        continue;

                    var pagename = Path.GetFileNameWithoutExtension((item.FileSegment as HTML节点).TemplateFilePath());
                    if (!HtmlItemsHelper.ContainsPage(pagename))
                        continue;

                    foreach (var value in HtmlItemsHelper.ReadItemList(pagename))
                    {
                        if (value.Source != "Data")
                            continue;

                        if (!kvdb.ContainsKey(value.ItemName))
                            continue;

                        DataModel<DModel>.Current.WriteValue(value.ItemName, kvdb[value.ItemName]);
                    }
                }
                GMessageHelper.ShowSuccessInfo("数据填充完成");
            } });
            


            // The guide is shown only in gba mode while SYSTEM_INI's gba_guide is below 1, which
            // is the default of 0. The flag is set to 1 right after the task starts, without
            // waiting for the dialog, so the guide appears at most once per setting.
            if (ServiceManager.RunMode == "gba" && IniHelper.Get(ServiceManager.SYSTEM_INI, "gba_guide", 0) < 1)
            {
                GTasker.Run(() =>
                {
                    // The task polls every 10 ms until the workbench reports IsInit, then shows
                    // the guide on the UI thread through GApplication.Invoke.
                    while (!ServiceManager.WorkBenchService.IsInit)
                        Thread.Sleep(10);

                    GApplication.Invoke(() => new frmGuideGBA().ShowDialogWithBg());
                }, true);

                IniHelper.Set(ServiceManager.SYSTEM_INI,"gba_guide",1);
            }
        }

        /// <summary>
        /// Replaces the user file of the 编制文件 node titled destnode with a PDF conversion of source,
        /// keeping source as the original. Nothing happens when no such PDF node exists or when
        /// source is missing. The existence check comes before the clear, so a missing source
        /// leaves the node's current file in place.
        /// </summary>
        public void CopyGBAUserFileToNode(string source, string destnode)
        {
            //拷贝章节文件
            var pdfnode = GModel.Current.编制文件.FindByTitle(destnode)?.FileSegment as PDF节点;
            if (pdfnode == null)
                return;

            if (!File.Exists(source))
                return;

            (pdfnode).ClearAndDeleteUserFileUserSourceFile();
            (pdfnode).CommitAndMountUserFile(GBAQYK.ConvertToPdf(source), source);

            // The file-changed notification is raised only after a file has actually been mounted.
            GCache.RaiseFileChanged();
        }
        /// <summary>
        /// Replaces the node's user file with a single PDF built from all sources by
        /// ConvertAndCombineToPdf, mounted as both the file and its source. Unlike the single-file
        /// variant, it clears the node before checking sources, so a null or empty list leaves the
        /// node empty. A missing node is still a no-op.
        /// </summary>
        public void CopyAndMergeGBAUserFilesToNode(List<string> sources, string destnode)
        {
            //拷贝章节文件
            var pdfnode = GModel.Current.编制文件.FindByTitle(destnode)?.FileSegment as PDF节点;
            if (pdfnode == null)
                return;

            (pdfnode).ClearAndDeleteUserFileUserSourceFile();

            if (sources == null || sources.Count <= 0)
                return;

            var destfile = GBAQYK.ConvertAndCombineToPdf(sources);

            (pdfnode).CommitAndMountUserFile(destfile, destfile);

            GCache.RaiseFileChanged();
        }
    }
}
