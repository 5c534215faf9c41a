/*
 * Sets up and drives one bidding solution. CreateModel prepares the data and structure models, the
 * enterprise library and the script adapter. SyncDatasFrom imports a tender file, first restoring
 * a history bid package when one is given, then resets per-bid fields, rebuilds the check rules,
 * optionally exports files, saves and logs. InitWorkBench registers the navigation pages, the
 * toolbar tools and a handler that keeps the project-leader field in step with the enterprise
 * library. All of this shares state through DataModel<DModel>.Current,
 * StructureModel<GModel>.Current and the current solution's WorkDir.
 */
using TORVIVO.ComnBidderV5;
using TORVIVO.ComnBidderV5.Alvorio;
using TORVIVO.CompanyPkg;
using TORVIVO.Framework;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Xml;

namespace TORVIVO.Bidder.RenvoRio
{
    /// <summary>
    /// Solution hooks called by the framework through the GTBSolutionBase overrides below.
    /// </summary>
    public class ModuleBidder : GTBSolutionBase
    {
        /// <summary>
        /// Read from the executing assembly at every access, so it follows the build's assembly
        /// version rather than a constant.
        /// </summary>
        public override string Version => Assembly.GetExecutingAssembly().GetName().Version.ToString();
        //说明生成企业库文件的顺序
        public override void CreateModel()
        {
            //创建数据模型，虽然资源文件已经进行了预定义，但是此代码可以减少解决方案代码体积
            //没有创建类型名称为{PlantformCode}_DataModel的类型，则创建
            GCache.Init<DModel>();
            //没有创建类型名称为{PlantformCode}_StructureModel的类型，则创建
            GCache.InitStructure<GModel>();
            //读取或创建RegionQYK文件
            G7BRIRALIN.Init();
            //初始化模型
            G8ComnBidderV5.Init();
            //设置使用自定义接口
            var jsAdapter = ServiceManager.g7JsAdapter;
            // From here on, script calls through the shared ServiceManager.g7JsAdapter use this
            // business adapter, whose issuance part is the region adapter set on the next line.
            var businessAdapter = new JsBusinessAdapter();
            businessAdapter.issuance = new RegionJsIssuanceAdapter();
            jsAdapter.business = businessAdapter;
        }
        /// <summary>
        /// Loads 示范文本/Rules.xml from the work directory. For each 开标信息 entry other than 投标人 whose
        /// Name is not already on a root child, it appends a Required rule. It then saves the file
        /// and re-initialises ValidateHelper. Example: if 开标信息 holds 工期 and no root child has
        /// Name="工期", then &lt;Item Source="Data" Name="工期" Rules="Required"/&gt; is appended.
        /// </summary>
        private void ResetCheckRules()
        {
            var svrFile = Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "示范文本", "Rules.xml");
            var doc = new XmlDocument();
            // XmlDocument.Load throws if Rules.xml is missing, and nothing here catches it, so the
            // exception reaches the SyncDatasFrom caller.
            doc.Load(svrFile);
            var totalNode = doc.DocumentElement;
            //20201012新增
            foreach (var item in StructureModel<GModel>.Current.开标信息)
            {
                //投标人的规则在工程文件Rulels.xml中没有，不用重复增加
                if (item.Name == "投标人")
                {
                    continue;
                }
                bool exist = false;
                // The match is an exact, case-sensitive string comparison over every root child.
                // Because new nodes are appended inside the outer loop, a second 开标信息 entry with
                // the same Name finds the first one's node and is not added twice.
                foreach (XmlNode xmlItem in totalNode.ChildNodes)
                {
                    if (xmlItem.ReadAttribute("Name") == item.Name)
                        exist = true;
                }
                if (!exist)
                {
                    var newNode = doc.CreateElement("Item");
                    var el = (XmlElement)newNode;
                    el.SetAttribute("Source", "Data");
                    el.SetAttribute("Name", item.Name);
                    el.SetAttribute("Rules", "Required");
                    totalNode.AppendChild(newNode);
                    // A newly added required field with no value yet gets an empty value in the
                    // data model, so the value exists when the validator is re-initialised.
                    if (DataModel<DModel>.Current[item.Name] == null)
                        DataModel<DModel>.Current.WriteValue(item.Name, "");
                }
            }
            // The file is written before the validator is re-initialised, so the new rules are on
            // disk when ValidateHelper.Init runs.
            doc.Save(svrFile);
            ValidateHelper.Init();
        }
        //20200616新增
        public override void SyncDatasFrom(string zbfile, string bidder, string hisfile)
        {
            // Stays false for a plain tender import and becomes true once a history package is
            // restored. It selects the log category at the end of the method.
            bool isChanged = false;
            if (!File.Exists(zbfile))
                throw new FileNotFoundException(string.Format("文件[{0}]不存在", Path.GetFileName(zbfile)));
            // A null, empty or non-existent history path falls back to a plain import of the
            // tender file, with no restore and no output cleanup.
            if (string.IsNullOrEmpty(hisfile) || !File.Exists(hisfile))
            {
                new ZTReader_v3_0().ImportToDB(zbfile);
            }
            else
            {
                if (!File.Exists(hisfile))
                    throw new FileNotFoundException(string.Format("文件[{0}]不存在", Path.GetFileName(hisfile)));
                isChanged = true;
                //标书文件解压缩至工作目录
                var temp = Path.Combine(ServiceManager.TempDatas, "his", MD5Helper.GetMD5FromString(hisfile));
                ZipHelper.UnZipFile(hisfile, temp, false);
                var dataModel = File.Exists(Path.Combine(temp, "工程文件", "Data.json")) ? JsonHelper.DeserializeObject<DModel>(File.ReadAllText(Path.Combine(temp, "工程文件", "Data.json"), System.Text.Encoding.UTF8)) : null;
                //覆盖工程文件
                if (File.Exists(Path.Combine(temp, "工程文件", "BRIRALIN.xml")))
                {
                    GFileHelper.FileCopy(Path.Combine(temp, "工程文件", "BRIRALIN.xml"), Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "BRIRALIN.xml"), 5);
                    // The enterprise library is re-initialised so it reads the BRIRALIN.xml just copied
                    // from the history package.
                    G7BRIRALIN.Init();
                }
                // Copying Data.json and re-running GCache.Init reloads DataModel<DModel>.Current
                // from the restored file. The field resets below must come after this, or the
                // reload would bring the history values back.
                if (File.Exists(Path.Combine(temp, "工程文件", "Data.json")))
                {
                    GFileHelper.FileCopy(Path.Combine(temp, "工程文件", "Data.json"), Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "Data.json"), 5);
                    GCache.Init<DModel>();
                }
                // Each of these folders is copied only if the history package contains it; missing
                // ones are skipped without error.
                if (Directory.Exists(Path.Combine(temp, "工程文件", "企业库")))
                    GFileHelper.DirectoryCopy(Path.Combine(temp, "工程文件", "企业库"), Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "企业库"));
                if (Directory.Exists(Path.Combine(temp, "工程文件", "用户文件")))
                    GFileHelper.DirectoryCopy(Path.Combine(temp, "工程文件", "用户文件"), Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "用户文件"));
                if (Directory.Exists(Path.Combine(temp, "工程文件", "输出文件")))
                    GFileHelper.DirectoryCopy(Path.Combine(temp, "工程文件", "输出文件"), Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "输出文件"));

                //新加属性重置
                DataModel<DModel>.Current.保函申请编号 = "";
                // These per-bid values are cleared so that payment, export and import state from
                // the old bid does not carry over into the new one.
                DataModel<DModel>.Current.保函支付凭证 = "";
                DataModel<DModel>.Current.保函支付凭证原文件 = "";
                DataModel<DModel>.Current.导出文件位置 = "";
                DataModel<DModel>.Current.最后一次标书位置 = "";
                DataModel<DModel>.Current.清单封面已导入 = false;
                DataModel<DModel>.Current.答疑次数 = 0;

                //更改CDS
                new ZTReader_v3_0().ImportToDB(zbfile);
                BQItemHelper.InitBQItemData();
                // 新增属性初始化
                if (File.Exists(Path.Combine(temp, "工程文件", "Structure.xml")))
                {
                    //从历史标书中读取信息
                    var comObj = XmlHelper.LoadFromXml<GModel>(Path.Combine(temp, "工程文件", "Structure.xml"));
                    //初始化保函信息
                    foreach (var item in comObj.保函信息)
                    {
                        // Every 保函信息 name listed in the history Structure.xml has its data value
                        // blanked.
                        DataModel<DModel>.Current[item.Name] = "";
                    }
                    //初始化开标信息
                    foreach (var item in StructureModel<GModel>.Current.开标信息)
                    {
                        // Current 开标信息 items that are absent from the history structure are
                        // skipped and keep their value. Items that are present are blanked when
                        // their Text, DW tag or Type tag differs. Example: history DW "天" against
                        // current DW "日历天" clears that value.
                        if (!comObj.开标信息.Contains(p => p.Name == item.Name))
                        {
                            continue;
                        }
                        var hisItem = comObj.开标信息.First(p => p.Name == item.Name);
                        if (item.Text != hisItem.Text || item.Tags.TagValue("DW") != hisItem.Tags.TagValue("DW") || item.Tags.TagValue("Type") != hisItem.Tags.TagValue("Type"))
                        {
                            DataModel<DModel>.Current[item.Name] = "";
                        }
                    }
                }
                //20200306 增补临时标记[WFileFirst]，wfile有文件的，且不是有none标记，清理掉输出文件
                foreach (var item in StructureModel<GModel>.Current.编制文件.ToArray())
                {
                    // The loop walks a ToArray snapshot, so it is unaffected if clearing an output
                    // changes the collection.
                    if (null == item.OutFile)
                        continue;
                    if (null != item.OutFile && item.OutFile.HasOutFile) 
                        item.OutFile.ClearAndDeleteOutFile();
                }
                foreach (var item in StructureModel<GModel>.Current.编制清单.ToArray())
                {
                    if (null != item.OutFile && item.OutFile.HasOutFile)
                        item.OutFile.ClearAndDeleteOutFile();
                    // Only PDF nodes that hold a user file lose it; other segment types in 编制清单
                    // keep their files.
                    if (null != item.FileSegment && item.FileSegment is PDF节点 && (item.FileSegment as PDF节点).HasUserFile)
                        (item.FileSegment as PDF节点).ClearAndDeleteUserFileUserSourceFile();
                }
            }
            // Runs for both plain and history imports. It sets the bidder and blanks the deposit
            // type and total bid price.
            DataModel<DModel>.Current.投标人 = bidder;
            DataModel<DModel>.Current.保证金类型 = "";
            DataModel<DModel>.Current.投标总价 = "";

            //20220802 无锡导入后系统崩溃不导出
            var exportTenderFlies = IniHelper.Get(ServiceManager.SYSTEM_INI, "IsExportTenderFlies", false);
            if (exportTenderFlies)
            {
                ExportFiles();
            }

            // Must run after the import, because it reads 开标信息 from the newly imported structure
            // and may write empty values into the data model.
            ResetCheckRules();
            //规则增加后设定恢复为默认范本
            foreach (var node in StructureModel<GModel>.Current.编制文件)
            {
                // Example: with 范本名称 "X", the key is "X_预算编制人员组成表". Only a node with that title
                // whose key is in G7EnumDic.范本 gets a fresh HTML segment pointing to 示范文本/<mapped
                // file>. The cast throws if such a node is not a DocumentNode.
                var key = $"{DataModel<DModel>.Current.范本名称}_{node.Title}";
                if (node.Title == "预算编制人员组成表" && G7EnumDic.范本.ContainsKey(key))
                {
                    var doc = (DocumentNode)node;
                    var hNode = new HTML节点();
                    hNode.DocumentID = node.CalcDocumentID();
                    hNode.Template = Path.Combine("示范文本", G7EnumDic.范本[key]);
                    hNode.ZbTemplateMark = "";
                    doc.FileSegment = hNode;
                }
            }
            // Persists the data after all the resets and template changes above.
            ServiceManager.SlnService.CurrentSln.SaveData();
            //拷贝Structure.xml
            if (!Directory.Exists(Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "Datas")))
            {
                if (File.Exists(Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "BRIRALIN.xml")))
                    GFileHelper.FileCopy(Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "BRIRALIN.xml"), Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "Datas", "BRIRALIN.xml"), 5);
                if (File.Exists(Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "Data.json")))
                    GFileHelper.FileCopy(Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "Data.json"), Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "Datas", "Data.json"), 5);
                if (File.Exists(Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "Structure.xml")))
                    GFileHelper.FileCopy(Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "Structure.xml"), Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "Datas", "Structure.xml"), 5);
            }
            GTasker.Run(() => ServiceManager.SlnService.SaveSln(), false);
            // Project and section names are encrypted before logging. The category is 变更专业标段 after
            // a history restore and 选择专业 otherwise.
            var keyValuePairs = new Dictionary<string, string>();
            keyValuePairs.Add("地区", ServiceManager.Region.地区.名称.ToString());
            keyValuePairs.Add("专业", ServiceManager.Region.专业.名称.ToString());
            keyValuePairs.Add("项目名称", DataModel<DModel>.Current.项目名称.GEBEncryptString());
            keyValuePairs.Add("项目编号", DataModel<DModel>.Current.项目编号.GEBEncryptString());
            keyValuePairs.Add("标段名称", DataModel<DModel>.Current.标段名称.GEBEncryptString());
            keyValuePairs.Add("标段编号", DataModel<DModel>.Current.标段编号.GEBEncryptString());
            ServiceManager.DaldarenLogFrameworkAction(isChanged ? FnSort.变更专业标段 : FnSort.选择专业, keyValuePairs);
        }
        /// <summary>
        /// Copies the tender package and the bid templates into a timestamped folder beside the
        /// solution file, and records that folder in 导出文件位置. Any exception is logged and shown but
        /// not rethrown, so SyncDatasFrom carries on. The time uses a full-width colon, which
        /// Windows allows in folder names where an ASCII colon is not.
        /// </summary>
        private void ExportFiles()
        {
            try
            {
                //源文件目录
                var SourcePath = ServiceManager.SlnService.CurrentSln.WorkDir;
                //目标文件夹
                var targetPath = Path.Combine(Path.GetDirectoryName(ServiceManager.SlnService.CurrentSln.FullName), $"{DataModel<DModel>.Current.标段名称.ToSafeFileName()}-招文及模板-[{ DateTime.Now.ToString("yyyy-M-d HH：mm：ss")}]");
                // Deleting first and then creating leaves an empty folder, even if an export from
                // the same second already exists.
                GFileHelper.DirectoryDelete(targetPath, 5);
                GFileHelper.DirectoryCreate(targetPath, 5);
                int Id = 81003;
                string Name = FnSort.导出招文及模板.Name();
                ServiceManager.LogAction(Id, Name, new Dictionary<string, string>() { { "目标文件夹", targetPath } });
                //记录路径        
                DataModel<DModel>.Current.导出文件位置 = targetPath;
                //导出招标文件包
                foreach (var item in DataModel<DModel>.Current.招标文件集)
                {
                    // Example: an item of type 文件 with 一级菜单标题 "答疑一" and 路径 "a/b.pdf" goes to
                    // target/答疑一/答疑文件/b.pdf. Only the title 招标文件 uses the 招标文件 subfolder. Types
                    // not listed in the switch are not copied.
                    switch (item.类型)
                    {
                        case EFileSort.文件:
                        case EFileSort.招标函:
                        case EFileSort.其它:
                            GFileHelper.FileCopy(Path.Combine(SourcePath, item.路径), Path.Combine(targetPath, item.一级菜单标题, item.一级菜单标题 == "招标文件" ? "招标文件" : "答疑文件", Path.GetFileName(item.路径)), 5);
                            break;
                        case EFileSort.工程量清单:
                        case EFileSort.控制价:
                            GFileHelper.FileCopy(Path.Combine(SourcePath, item.路径), Path.Combine(targetPath, item.一级菜单标题, "工程量清单", Path.GetFileName(item.路径)), 5);
                            break;
                    }
                }
                //导出模板文件
                foreach (var node in StructureModel<GModel>.Current.编制文件)
                {
                    if (null == node.FileSegment || !(node.FileSegment is PDF节点))
                        continue;
                    var pdfnode = node.FileSegment as PDF节点;
                    // When the node has no template file, template.docx from ExesRoot is used
                    // instead. The copy is named DocumentID plus the source file's extension.
                    string tempPath = pdfnode.HasTemplateFile() ? pdfnode.TemplateFilePath() : Path.Combine(ServiceManager.ExesRoot, "template.docx");
                    string ext = $"{pdfnode.DocumentID}{Path.GetExtension(tempPath)}";
                    // Technical-bid templates go under a subfolder named by the parent document's
                    // CalcDocumentID; all other PDF templates go straight into 投标文件模板.
                    if (pdfnode is 技术标节点)  //需要重命名模板文件
                    {
                        var doc = StructureModel<GModel>.Current.编制文件.FindParent(node);
                        GFileHelper.FileCopy(tempPath, Path.Combine(targetPath, "投标文件模板", doc.CalcDocumentID(), ext), 5);
                    }
                    else //无需重命名
                        GFileHelper.FileCopy(tempPath, Path.Combine(targetPath, "投标文件模板", ext), 5);
                }
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow(ex);
            }
        }
        /// <summary>
        /// Logs entry into the workbench. The project GUID and the tender file location are sent as
        /// they are, while the four project and section names are encrypted.
        /// </summary>
        public override void LoadDaldarenData()
        {
            //进入工作平台后记录信息
            var keyValuePairs = new Dictionary<string, string>();
            keyValuePairs.Add("N0001", ServiceManager.SlnService.CurrentSln.Project.GUID);
            keyValuePairs.Add("N0002", DataModel<DModel>.Current.招标文件位置);
            keyValuePairs.Add("N0003", DataModel<DModel>.Current.项目编号.GEBEncryptString());
            keyValuePairs.Add("N0004", DataModel<DModel>.Current.项目名称.GEBEncryptString());
            keyValuePairs.Add("N0005", DataModel<DModel>.Current.标段编号.GEBEncryptString());
            keyValuePairs.Add("N0006", DataModel<DModel>.Current.标段名称.GEBEncryptString());
            ServiceManager.DaldarenLogFrameworkAction(FnSort.进入工作平台, keyValuePairs);
        }
        /// <summary>
        /// Delegates the Q&amp;A import and update entirely to ZTReader_v3_0.
        /// </summary>
        public override void ImportAndUpdateDY(string file)
        {
            new ZTReader_v3_0().ImportAndUpdateDY(file);
        }
        public override void InitWorkBench()
        {
            StructureModel<GModel>.Current.省编号 = "320000";
            StructureModel<GModel>.Current.市编号 = "321201";
            StructureModel<GModel>.Current.平台编码 = "GEB0015";
            // Reacts only to the RaiseBRIRALINChanged property name. It rebuilds the
            // project-leader text from the enterprise library's selected 项目负责人 entries.
            DataBaseModel.PropertyChanged += new PropertyChangedEventHandler((sender, e) =>
            {
                if (e.PropertyName == "RaiseBRIRALINChanged")
                {
                    var persons = G7BRIRALIN.企业.ReadSelect(p => p.项目负责人);
                    var pers = persons?.Select(p => $"{(p.姓名)}");
                    // Example: leaders A and B give "A；B". Its MD5 is compared with the stored
                    // hash, and both the field and the hash are written only when the hash
                    // differs. An empty or null list leaves the existing field untouched.
                    if (pers != null && pers.Count() > 0)
                    {
                        var newValue = pers.Join("；");
                        var hash = MD5Helper.GetMD5FromString(newValue);
                        if (DataModel<DModel>.Current.项目负责人Hash != hash)
                        {
                            DataModel<DModel>.Current.项目负责人Hash = hash;
                            DataModel<DModel>.Current.项目负责人 = newValue;
                        }
                    }
                }
            });
            //202202水利 需要替换
            ConvertFilesHelper.IsReplaceLinkCode = true;
            //添加 WorkBench 功能页面或者功能菜单（工具栏）
            ServiceManager.WorkBenchService.FlowPads.Add(new NavFlow("招标信息", new PM_招标信息列表页面()) { IcoImage = "招标信息", Status = -1 });
            // Visible and Enabled are lambdas evaluated by the workbench, so these pages appear or
            // disappear as the lists fill or empty.
            ServiceManager.WorkBenchService.FlowPads.Add(new NavFlow("编制文件", new PM_范本编制页面()) { IcoImage = "编制文件" });
            ServiceManager.WorkBenchService.FlowPads.Add(new NavFlow("编制清单", new PM_清单编制页面()) { IcoImage = "编制清单", Visible = () => StructureModel<GModel>.Current.编制清单.Count > 0 });
            ServiceManager.WorkBenchService.FlowPads.Add(new NavFlow("投标信息", new PM_投标信息页面()) { IcoImage = "投标信息", Visible = () => StructureModel<GModel>.Current.开标信息.Count > 0 });
            ServiceManager.WorkBenchService.FlowPads.Add(new NavFlow("签章", new PM_文件签章页面())
            {
                IcoImage = "签章",
                Command = (sender) =>
                {
                    try
                    {
                        // If signature selection is cancelled or fails, nothing is converted and
                        // the page is not opened.
                        if (false == GSignature.SelectSignature())
                            return;
                        // Conversion errors are caught inside the task, so it still completes and
                        // the continuation opens the signature page on the UI thread through
                        // GApplication.Invoke. If Start returns null, the page is not opened.
                        var progressTask = G7ProgressBarTasker.Start((pbar) =>
                        {
                            try
                            {
                                pbar.SetPercent(5, "正在转换文件");
                                ConvertFilesHelper.RunConvert(pbar, false);
                            }
                            catch (G7MergePdfException me)
                            {
                                // This catch comes before the general one so that merge failures
                                // can report the offending file path.
                                ServiceManager.LogAndShow(me, $"转换文件失败，{me.MergePath} {me.Message}，请替换后重新签章！");
                            }
                            catch (Exception e)
                            {
                                ServiceManager.LogAndShow("转换文件失败", e);
                            }
                        }, "Signature", false, 500);
                        progressTask?.ContinueWith(t => GApplication.Invoke(() => ServiceManager.WorkBenchService.OpenPage(sender)));
                    }
                    catch (Exception ex)
                    {
                        ServiceManager.LogAndShow("签章失败", ex);
                    }
                }
            });
            // File generation stays disabled while ServiceManager.ErrorCount is non-zero.
            ServiceManager.WorkBenchService.FlowPads.Add(new NavFlow("生成文件", new PM_标书生成页面()) { IcoImage = "生成文件", Status = -1, Enabled = () => ServiceManager.ErrorCount == 0 });

            // First tries to open the trading-platform URL in iexplore.exe, then through the shell
            // if that throws. The finally block logs the action even when both attempts fail, and
            // the outer catch reports the failure.
            ServiceManager.WorkBenchService.ToolPads.Add(new NavTool("交易平台") { IcoImage = "交易系统.png", Command = (sender) => { try { try { try { Process.Start("iexplore.exe", ServiceManager.Region.交易平台地址); } catch { Process.Start(ServiceManager.Region.交易平台地址); } } finally { ServiceManager.DaldarenLogFrameworkAction(FnSort.交易平台, null); } } catch (Exception ex) { ServiceManager.LogAndShow("打开交易平台网站失败", ex); } } });
            // The overwrite confirmation appears only when the enterprise library already has
            // entries; with none, the download dialog opens directly. Declining the confirmation
            // ends the command.
            ServiceManager.WorkBenchService.ToolPads.Add(new NavTool("同步企业库") { IcoImage = "同步企业库.png", Command = (sender) => { var dt = DateTime.Now; var ret = true; if (G7BRIRALIN.企业.Count > 0) ret = System.Windows.Application.Current.Dispatcher.Invoke(() => GMessageHelper.ShowDialogWithBg(new frmConfirm())); if (ret) { Application.Current.Dispatcher.Invoke(() => GMessageHelper.ShowDialogWithBg(new ProcessOfDownData())); } else { return; } } });
            // Debug tool. For each add-in JSON in modules/AddIns whose 专业标识 matches the current
            // region, it strips fixed words from 范本名称 to form a new 专业 name (for example "水利XYZ"
            // becomes "XYZ"), rebuilds 专业标识 as 地区.行业.专业, and writes the add-in under that name
            // after deleting the old file. It also deletes the top-level JSON files in ModulesRoot
            // and moves the template folder when its name changes.
            ServiceManager.WorkBenchService.DebugTools.Add(new NavTool("重命名范本") { Command = (sender) => { foreach (var addInFile in Directory.GetFiles(Path.Combine(Directory.GetParent(ServiceManager.AppRoot).FullName, "modules", "AddIns"), "*.json", SearchOption.TopDirectoryOnly)) { var addIn = JsonHelper.DeserializeObject<GRegionAddIn>(File.ReadAllText(addInFile, Encoding.UTF8)); if (addIn.专业标识 != ServiceManager.Region.专业标识) continue; var zhuanYe = DataModel<DModel>.Current.范本名称.Replace("无锡市", "").Replace("无锡", "").Replace("建设工程", "").Replace("水利", ""); addIn.地区模块.环境检查 = ""; addIn.地区信息.专业.名称 = zhuanYe; addIn.地区信息.专业.显示名 = zhuanYe; addIn.专业标识 = $"{addIn.地区信息.地区.名称}.{addIn.地区信息.行业.名称}.{addIn.地区信息.专业.名称}"; addIn.地区模块.范本 = addIn.专业标识; GFileHelper.FileDelete(addInFile, 5); File.WriteAllText(Path.Combine(Directory.GetParent(ServiceManager.AppRoot).FullName, "modules", "AddIns", $"{addIn.专业标识}.json"), JsonHelper.SerializeObject(addIn, true), Encoding.UTF8); foreach (var file in Directory.GetFiles(ServiceManager.ModulesRoot, "*.json", SearchOption.TopDirectoryOnly)) { GFileHelper.FileDelete(file, 5); } var oldZhuanYe = Path.Combine(Directory.GetParent(ServiceManager.AppRoot).FullName, "template", $"{Path.GetFileNameWithoutExtension(ServiceManager.Region.范本)}"); var newZhuanYe = Path.Combine(Directory.GetParent(ServiceManager.AppRoot).FullName, "template", addIn.地区模块.范本); if (oldZhuanYe != newZhuanYe) GFileHelper.DirectoryMove(oldZhuanYe, newZhuanYe, 5); } GMessageHelper.ShowSuccessInfo("重命名完成"); } });
        }
    }
}
