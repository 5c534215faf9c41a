/*
 * Prepares and fills a bidder project from a tender file. It can also carry over data from an
 * earlier bid package, and it builds the bidding workbench. SyncDatasFrom imports the tender file
 * and checks that the project carries the required market flag. It clears fields that must not be
 * reused, optionally exports the tender files and templates, saves the solution and logs the
 * import. InitWorkBench adds the flow pages, tools and debug tools, and hooks a quote-type handler
 * that switches the opening-bid price item between an amount and a rate. Every method reads and
 * writes the shared DataModel<DModel>.Current and StructureModel<GModel>.Current objects rather
 * than fields of its own.
 */
using 投标人承诺 = TORVIVO.Bidder.RenroNor.投标人承诺;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using TORVIVO.ComnBidderV5;
using TORVIVO.ComnBidderV5.Alvorio;
using System.IO;
using System.Windows;
using System.Threading;
using TORVIVO.Framework;
using Microsoft.Win32;
using System.ComponentModel;
using System.Reflection;
using System.Text;
namespace TORVIVO.Bidder.RendaTo {
    public class ModuleBidder : GTBSolutionBase {
        
        #region 重写方法

        /// <summary>
        /// Reports the version of the assembly that contains this module.
        /// </summary>
        public override string Version { get { return Assembly.GetExecutingAssembly().GetName().Version.ToString(); } }

        public override void CreateModel() {
            // Sets up the DModel data cache and the GModel structure cache, then the common bidder
            // library and the run mode, and finally attaches the JavaScript business adapter.
            GCache.Init<DModel>();
            GCache.InitStructure<GModel>();
            G8ComnBidderV5.Init();
            ServiceManager.InitRunMode();
            ServiceManager.g7JsAdapter.business = new JsBusinessAdapter();
        }

        /// <summary>
        /// 获取投标文件
        /// </summary>
        public override void SyncDatasFrom(string zbfile, string bidder, string hisfile) {
            // Records whether a historical bid package was merged; it is used only to choose the
            // log action at the end.
            bool isHisTB = false;
            // The tender file is required on both paths, so a missing one stops the import before
            // any data is touched.
            if (!File.Exists(zbfile)) throw new FileNotFoundException("文件[{0}]不存在".F(Path.GetFileName(zbfile)));
            // With no usable history package, the tender file alone is imported into the database.
            if (string.IsNullOrEmpty(hisfile)||(!File.Exists(hisfile))) {
                new ZTReader_v2_1().ImportToDB(zbfile);
                // The project must carry an extension entry whose BookMarkName tag is
                // MASShiChangHua and whose MarkValue tag is "1". Otherwise the import aborts with
                // the non-market-project message, before the bidder is set or anything is saved.
                var item = StructureModel<GModel>.Current.招标扩展信息.FirstOrDefault(p => p.Tags.TagValue("BookMarkName") == "MASShiChangHua" && p.Tags.TagValue("MarkValue") == "1");
                if (item==null)
                {
                    throw new Exception("当前项目为非市场化项目，工具不支持");                  
                }

            }
            else {
                if (!File.Exists(hisfile)) throw new FileNotFoundException("文件[{0}]不存在".F(Path.GetFileName(hisfile)));
                isHisTB = true;
                // The temp folder is named by the MD5 of the history package's path string, not
                // its contents. Importing the same path twice therefore unzips into the same
                // folder.
                string tempPath = Path.Combine(ServiceManager.TempDatas, "his", MD5Helper.GetMD5FromString(hisfile));
                ZipHelper.UnZipFile(hisfile, tempPath, false);
                var datamodel = JsonHelper.DeserializeObject<DModel>(File.ReadAllText(Path.Combine(tempPath, "工程文件", "Data.json"), Encoding.UTF8));
                // Files from the package's 工程文件 folder are copied into the current solution's work
                // directory, each only if it exists in the package.
                if (File.Exists(Path.Combine(tempPath, "工程文件", "BRIRALIN.xml"))) {
                    GFileHelper.FileCopy(Path.Combine(tempPath, "工程文件", "BRIRALIN.xml"), Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "BRIRALIN.xml"));
                }
                if (File.Exists(Path.Combine(tempPath, "工程文件", "Data.json"))) {
                    GFileHelper.FileCopy(Path.Combine(tempPath, "工程文件", "Data.json"), Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "Data.json"));
                    //读入历史表单数据
                    GCache.Init<DModel>();
                }
                if (Directory.Exists(Path.Combine(tempPath, "工程文件", "企业库")))
                    GFileHelper.DirectoryCopy(Path.Combine(tempPath, "工程文件", "企业库"), Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "企业库"));
                if (Directory.Exists(Path.Combine(tempPath, "工程文件", "用户文件")))
                    GFileHelper.DirectoryCopy(Path.Combine(tempPath, "工程文件", "用户文件"), Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "用户文件"));
                if (Directory.Exists(Path.Combine(tempPath, "工程文件", "输出文件"))) GFileHelper.DirectoryCopy(Path.Combine(tempPath, "工程文件", "输出文件"), Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "输出文件"));
                //历史标书上读到的保函编号字段为空需要自动生成那么需要清除
                DataModel<DModel>.Current.保函申请编号 = "";
                // Besides the guarantee number, payment proofs, export and last-bid locations, the
                // imported-cover flag and the Q&A count are reset so they start fresh for the new
                // tender.
                DataModel<DModel>.Current.保函支付凭证 = "";
                DataModel<DModel>.Current.保函支付凭证原文件 = "";
                DataModel<DModel>.Current.导出文件位置 = "";
                DataModel<DModel>.Current.最后一次标书位置 = "";
                DataModel<DModel>.Current.清单封面已导入 = false;
                DataModel<DModel>.Current.答疑次数 = 0;

                // The tender file is imported after the historical data is in place, and the
                // bill-of-quantities item data is initialized from it. The same market-flag check
                // then applies as on the fresh path.
                new ZTReader_v2_1().ImportToDB(zbfile);
                BQItemHelper.InitBQItemData();
                var marketItem = StructureModel<GModel>.Current.招标扩展信息.FirstOrDefault(p => p.Tags.TagValue("BookMarkName") == "MASShiChangHua"&&p.Tags.TagValue("MarkValue")=="1");
                if (marketItem == null)
                {
                    throw new Exception("当前项目为非市场化项目，工具不支持");
                }
                // When the package has its own structure, every field listed in its 保函信息 is
                // blanked. An opening-bid item present in both structures keeps its value only if
                // its text, DW tag and Type tag all match. For example, if the old DW was "元" and
                // the current one is "%", the value is cleared.
                if (File.Exists(Path.Combine(tempPath, "工程文件", "Structure.xml"))) {
                    var tempStructure = XmlHelper.LoadFromXml<GModel>(Path.Combine(tempPath, "工程文件", "Structure.xml"));
                    foreach (var item1 in tempStructure.保函信息)
                    {
                        DataModel<DModel>.Current[item1.Name] = "";
                    }
                    foreach (var item in StructureModel<GModel>.Current.开标信息) {
                        if (!tempStructure.开标信息.Contains(p => p.Name == item.Name)) continue;
                        var item2 = tempStructure.开标信息.First(p => p.Name == item.Name);
                        if (item.Text != item2.Text || item.Tags.TagValue("DW") != item2.Tags.TagValue("DW")||item.Tags.TagValue("Type")!=item2.Tags.TagValue("Type")) {
                            DataModel<DModel>.Current[item.Name] = "";
                        }
                    }
                }
                // The loop runs over an array copy, so clearing output files cannot disturb the
                // iteration. Only nodes with an output file are cleared.
                foreach (var item in StructureModel<GModel>.Current.编制文件.ToArray()) {
                    if (item.OutFile == null) continue;
                    if (item.OutFile != null && item.OutFile.HasOutFile) item.OutFile.ClearAndDeleteOutFile();
                }
                // Bill-of-quantities nodes also lose any user file attached to a PDF segment, in
                // addition to their output files.
                foreach (var item in StructureModel<GModel>.Current.编制清单.ToArray()) {
                    if (item.OutFile != null && item.OutFile.HasOutFile) item.OutFile.ClearAndDeleteOutFile();
                    if (item.FileSegment != null && item.FileSegment is PDF节点&& (item.FileSegment as PDF节点).HasUserFile) (item.FileSegment as PDF节点).ClearAndDeleteUserFileUserSourceFile();
                }

            }

            // Set after both import paths, so the bidder passed in is what remains even if
            // imported data held another name.
            DataModel<DModel>.Current.投标人 = bidder;

            Clear_UNeed_Data();
            // Both opening-bid price keys are blanked. These are the same two names the quote-type
            // handler in InitWorkBench switches between.
            DataModel<DModel>.Current.WriteValue("Ept_Tbzj", "");
            DataModel<DModel>.Current.WriteValue("Ept_Tbzjfv", "");

            // Exporting runs only when IsExportTenderFlies is set in the system ini; it defaults
            // to false.
            bool result = IniHelper.Get(ServiceManager.SYSTEM_INI, "IsExportTenderFlies", false);
            if (result==true) {
                ExportFiles();
            }
            ServiceManager.SlnService.CurrentSln.SaveData();
            // A Datas folder is filled only when none exists yet. It receives copies of whichever
            // of the three data files are present in the work directory.
            if (!Directory.Exists(Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "Datas"))) {
                if (File.Exists(Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "BRIRALIN.xml")))
                    GFileHelper.FileCopy(Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "BRIRALIN.xml"), Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "Datas", "BRIRALIN.xml"));
                if (File.Exists(Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "Data.json")))
                    GFileHelper.FileCopy(Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "Data.json"), Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "Datas", "Data.json"));
                if (File.Exists(Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "Structure.xml")))
                    GFileHelper.FileCopy(Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "Structure.xml"), Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "Datas", "Structure.xml"));
            }
            // The solution is saved on a background task that is not awaited, so logging below
            // proceeds at once.
            GTasker.Run(() => ServiceManager.SlnService.SaveSln());
            // Region and discipline names are logged as plain text, while project and section
            // names and numbers pass through GEBEncryptString first.
            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add("地区", ServiceManager.Region.地区.名称.ToString());
            dic.Add("专业", ServiceManager.Region.专业.名称.ToString());
            dic.Add("项目名称", DataModel<DModel>.Current.项目名称.GEBEncryptString());
            dic.Add("项目编号", DataModel<DModel>.Current.项目编号.GEBEncryptString());
            dic.Add("标段名称", DataModel<DModel>.Current.标段名称.GEBEncryptString());
            dic.Add("标段编号", DataModel<DModel>.Current.标段编号.GEBEncryptString());
            // The log action distinguishes a history-based import from a plain one.
            ServiceManager.DaldarenLogFrameworkAction(isHisTB ? FnSort.历史投标文件导入并导出 : FnSort.导入并导出, dic);
        }

        /// <summary>
        /// 清楚不需要的数据
        /// </summary>
        private void Clear_UNeed_Data() {
            // Called on both import paths. It blanks eight bid-cover and pricing fields, so none
            // of them survive from the tender or from a history package.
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
        /// 独立导出方法
        /// </summary>
        private void ExportFiles() {
            try {
                // The export folder sits beside the solution file. Its name joins the section
                // name, with unsafe characters replaced by spaces, to a timestamp. Month and day
                // carry no leading zeros, and a full-width colon is used because Windows file
                // names reject the ASCII one.
                string ExportPath = Path.Combine(Path.GetDirectoryName(ServiceManager.SlnService.CurrentSln.FullName), "{0}-招文及模板-[{1}]".F(DataModel<DModel>.Current.标段名称.ToSafeFileName(' '), DateTime.Now.ToString("yyyy-M-d HH：mm：ss")));
                // Deleting and then recreating the folder leaves it empty even if the same name
                // already existed.
                GFileHelper.DirectoryDelete(ExportPath);
                GFileHelper.DirectoryCreate(ExportPath);
                ServiceManager.LogAction((int)FnSort.导出文件, FnSort.导出文件.Name(), new Dictionary<string, string>() { { "目标文件夹", ExportPath } });
                // The location is stored in the data model; a later history import clears it
                // again.
                DataModel<DModel>.Current.导出文件位置 = ExportPath;
                string tender_path = ServiceManager.SlnService.CurrentSln.WorkDir;
                // Ordinary, drawing and other files go under the item's first-level menu title,
                // into 招标文件 when that title is 招标文件 and into 答疑文件 otherwise. Both bill types go
                // into 工程量清单, and any other type is skipped.
                foreach (var item in DataModel<DModel>.Current.招标文件集) {
                    switch (item.类型) {

                        case EFileSort.文件:
                        case EFileSort.图纸:
                        case EFileSort.其他:
                                GFileHelper.FileCopy(Path.Combine(tender_path, item.路径), Path.Combine(ExportPath, item.一级菜单标题, item.一级菜单标题 == "招标文件" ? "招标文件" : "答疑文件", Path.GetFileName(item.路径)));
                            break;
                        case EFileSort.工程量清单:
                        case EFileSort.工程量清单压缩包:
                            GFileHelper.FileCopy(Path.Combine(tender_path, item.路径), Path.Combine(ExportPath, item.一级菜单标题, "工程量清单", Path.GetFileName(item.路径)));
                            break;
                    }
                }
                // Only PDF segments get a template. It is the node's own template if it has one,
                // otherwise template.docx from the program folder, named by DocumentID plus the
                // template's extension. Technical-bid nodes go into a subfolder named by their
                // parent's computed document ID.
                foreach (DocumentNode item in StructureModel<GModel>.Current.编制文件) {
                    if (item.FileSegment == null || !(item.FileSegment is PDF节点))
                        continue;
                    PDF节点 节点 = item.FileSegment as PDF节点;
                    string templatepath = (节点.HasTemplateFile()) ? 节点.TemplateFilePath() : Path.Combine(ServiceManager.ExesRoot, "template.docx");
                    string filename = "{0}{1}".F(节点.DocumentID, Path.GetExtension(templatepath));
                    if (节点 is 技术标节点) {
                        var documentNode = StructureModel<GModel>.Current.编制文件.FindParent(item);//父节点
                        GFileHelper.FileCopy(templatepath, Path.Combine(ExportPath, "投标文件模板", documentNode.CalcDocumentID(), filename));
                    }
                    else GFileHelper.FileCopy(templatepath, Path.Combine(ExportPath, "投标文件模板", filename));
                }

            }
            catch (Exception e) {
                // Failures are logged and shown but not rethrown, so SyncDatasFrom still saves the
                // solution after a failed export.
                ServiceManager.LogAndShow(e, "");
            }
        }

        /// <summary>
        /// 建销模块接口实现
        /// </summary>
        public override void LoadDaldarenData() {
            // The project GUID and the tender file location are sent as they are, while project
            // and section numbers and names are encrypted before the bookmark-read action is
            // logged.
            Dictionary<string, string> result = new Dictionary<string, string>();
            result.Add("N0001", ServiceManager.SlnService.CurrentSln.Project.GUID);
            result.Add("N0002", DataModel<DModel>.Current.招标文件位置);
            result.Add("N0003", DataModel<DModel>.Current.项目编号.GEBEncryptString());
            result.Add("N0004", DataModel<DModel>.Current.项目名称.GEBEncryptString());
            result.Add("N0005", DataModel<DModel>.Current.标段编号.GEBEncryptString());
            result.Add("N0006", DataModel<DModel>.Current.标段名称.GEBEncryptString());

            ServiceManager.DaldarenLogFrameworkAction(FnSort.读取书签, result);
        }

        public override void ImportAndUpdateDY(string file) {
            // Q&A updates go straight to the tender reader.
            new ZTReader_v2_1().ImportAndUpdateDY(file);
        }

        public override void InitWorkBench() {//工作台初始化
            // Fixed province, city and platform codes are written into the structure model every
            // time the workbench initializes.
            StructureModel<GModel>.Current.省编号 = "340000";
            StructureModel<GModel>.Current.市编号 = "340500";
            StructureModel<GModel>.Current.平台编码 = "GEB0021";
            // The handler reacts only to 报价类型 changes in the two listed disciplines. It takes the
            // opening-bid item under either price name and rewrites that same object. For example,
            // with 报价类型 "费率", an item named Ept_Tbzj is renamed Ept_Tbzjfv, gets unit and DW "%"
            // and the text 费率报价, and Tbzjdw becomes "%". Quote types other than the two cases
            // leave the item unchanged.
            DataModel<DModel>.PropertyChanged += (object sender, PropertyChangedEventArgs e) => {
                if (e.PropertyName == "报价类型" && (Region.专业标识 == "安徽宣城.建设工程.监理" || Region.专业标识 == "安徽宣城.建设工程.其他服务")) {//如果是宣城市的监理费率需要修改样式
                    var item = StructureModel<GModel>.Current.开标信息.FirstOrDefault(p => p.Name == "Ept_Tbzj");
                    if (item == null)
                    {
                        item = StructureModel<GModel>.Current.开标信息.FirstOrDefault(p => p.Name == "Ept_Tbzjfv");
                    }
                    var newitem = item;
                    switch (DataModel<DModel>.Current.报价类型) {
                        case "费率":
                            newitem.Unit = "%";
                            newitem.Name = "Ept_Tbzjfv";
                            newitem.Text = "费率报价";
                            newitem.Tags.getItem("DW").Value = "%";
                            newitem.Tags.getItem("MC").Value = "费率报价";
                            DataModel<DModel>.Current.WriteValue("Tbzjdw","%");
                            break;
                        case "金额":
                            newitem.Unit = "元";
                            newitem.Name = "Ept_Tbzj";
                            newitem.Text = "投标报价金额";
                            newitem.Tags.getItem("DW").Value = "元";
                            newitem.Tags.getItem("MC").Value = "投标报价金额";
                            DataModel<DModel>.Current.WriteValue("Tbzjdw", "元");
                            break;
                    }




                }
            };
            DataModel<DModel>.RaiseDataChanged(DataModel<DModel>.Current, new PropertyChangedEventArgs("报价类型"));//触发一次确保加载进来改变样式，但是不知道为什么导入项目后工作台没有初始化完成
            //流程页

            //第1阶段
            ServiceManager.WorkBenchService.FlowPads.Add(new NavFlow("招标信息", new PM_招标信息列表页面()) { IcoImage = "招标信息", Status = -1 });

            //第2阶段
            ServiceManager.WorkBenchService.FlowPads.Add(new NavFlow("编制文件", new PM_范本编制页面()) { IcoImage = "编制文件" });

            //第3阶段            
            ServiceManager.WorkBenchService.FlowPads.Add(new NavFlow("编制清单", new PM_清单编制页面()) { IcoImage = "编制清单", Visible = () => StructureModel<GModel>.Current.编制清单.Count > 0 });

            //第4阶段
            ServiceManager.WorkBenchService.FlowPads.Add(new NavFlow("投标信息", new PM_投标信息页面()) { IcoImage = "投标信息" });

            //第5阶段
            ServiceManager.WorkBenchService.FlowPads.Add(new NavFlow("签章", new PM_文件签章页面()) {
                IcoImage = "签章",
                Command = sender => {
                    try {
                        // Cancelling the signature choice ends the command without converting
                        // anything.
                        if (!GSignature.SelectSignature()) return;
                        var task = G7ProgressBarTasker.Start((pbar) => {//开始处理
                            try {
                                pbar.SetPercent(5, "正在转换文件");
                                ConvertFilesHelper.RunConvert(pbar, false);
                            }
                            catch (G7MergePdfException ex1) {
                                // A merge failure names the offending file so it can be replaced
                                // and signed again; other errors get a generic message.
                                ServiceManager.LogAndShow(ex1, "转换文件失败，{0} {1}，请替换后重新签章！".F(ex1.MergePath,ex1.Message));
                            }
                            catch (Exception ex) {
                                ServiceManager.LogAndShow("转换文件失败", ex);
                            }
                        }, "Signature", false, 500);
                        // Once the conversion task finishes, whatever its result, the signing page
                        // is opened on the UI thread. If no task was started, nothing is
                        // scheduled.
                        task?.ContinueWith(a => GApplication.Invoke(() => ServiceManager.WorkBenchService.OpenPage(sender)));
                    }
                    catch (Exception ex) {
                        ServiceManager.LogAndShow("签章失败", ex);
                    }
                }

            });

            //第6阶段
            ServiceManager.WorkBenchService.FlowPads.Add(new NavFlow("生成文件", new PM_标书生成页面()) { IcoImage = "生成文件", Status = -1, Enabled = () => ServiceManager.ErrorCount == 0 });

            //系统工具

            ServiceManager.WorkBenchService.ToolPads.Add(new NavTool("交易平台") {
                IcoImage = "交易系统.png", Command = sender => {
                    try {
                        try {
                            // The trading platform is opened in Internet Explorer first; if that
                            // fails to start, the address is handed to the default handler.
                            System.Diagnostics.Process.Start("iexplore.exe", ServiceManager.Region.交易平台地址);
                        }
                        catch {
                            System.Diagnostics.Process.Start(ServiceManager.Region.交易平台地址);
                        }
                    }
                    catch (Exception e) {
                        ServiceManager.LogAndShow("打开交易平台网站失败", e);
                    }
                }
            });

            //调试工具
            ServiceManager.WorkBenchService.DebugTools.Add(new NavTool("重新签章") {
                Command = sender => {
                    // Clearing the output documents resets signing so the files can be signed
                    // again.
                    DataModel<DModel>.Current.OutDocuments.Clear();
                    GMessageHelper.ShowSuccessInfo("重置完成");
                }
            });
            ServiceManager.WorkBenchService.DebugTools.Add(new NavTool("读文件填挖空") {
                Command = sender => {
                    Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
                    dlg.Filter = "文件(*.json)|*.json";
                    if (dlg.ShowDialog() != true) return;
                    var file = dlg.FileName;
                    // The JSON file must hold a KVDB object. It is re-serialized and read back as
                    // a string-to-string dictionary.
                    var dm = JsonHelper.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(file, Encoding.UTF8));
                    Dictionary<string, string> d = JsonHelper.DeserializeObject<Dictionary<string, string>>(JsonHelper.SerializeObject(dm["KVDB"]));
                    // Only HTML segments whose template file name is a known page are used. Of
                    // each page's items, only those sourced from "Data" and present in the
                    // dictionary are written. For example, an item whose name is a key in KVDB
                    // receives that key's value, and items whose names are not keys are left
                    // untouched.
                    foreach (var doc in StructureModel<GModel>.Current.编制文件) {
                        if (doc.FileSegment == null || !(doc.FileSegment is HTML节点))
                            continue;
                        string name = Path.GetFileNameWithoutExtension(doc.FileSegment.TemplateFilePath());
                        if (!HtmlItemsHelper.ContainsPage(name))
                            continue;
                        foreach (var item in HtmlItemsHelper.ReadItemList(name)) {
                            if (item.Source != "Data")
                                continue;
                            if (!d.ContainsKey(item.ItemName))
                                continue;
                            DataModel<DModel>.Current.WriteValue(item.ItemName, d[item.ItemName]);
                        }
                    }
                    GMessageHelper.ShowSuccessInfo("数据填充完成");
                }
            });
            // A background task polls every 10 ms until the workbench reports it is initialized,
            // then shows the bidder commitment dialog on the UI thread.
            GTasker.Run(() => {
                while (!ServiceManager.WorkBenchService.IsInit) Thread.Sleep(10);
                GApplication.Invoke<bool>(() => GMessageHelper.ShowDialogWithBg(new 投标人承诺()));
            }, true);
        }
        #endregion
    }
}
