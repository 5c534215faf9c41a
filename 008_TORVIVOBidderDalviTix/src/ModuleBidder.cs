/*
 * Sets up this bidder solution and builds a project from a tender file. CreateModel initialises
 * the data caches and the script adapter. SyncDatasFrom imports the tender file, optionally after
 * merging an earlier project archive, so that fresh tender content lands on top of copied history
 * while selected bidder entries survive. Fields tied to a previous submission are then blanked.
 * The sync optionally exports tender files and templates, saves the data, saves the solution
 * through GTasker and logs an event with encrypted project identifiers. InitWorkBench registers
 * the workflow pages, the trading-platform tool and two debug tools.
 */
using TORVIVO.ComnBidderV5;
using TORVIVO.Framework;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using DataModel = TORVIVO.Framework.DataModel<TORVIVO.ComnBidderV5.DModel>;

namespace TORVIVO.Bidder.DalviTix
{
    public class ModuleBidder : GTBSolutionBase
    {
        /// <summary>
        /// 获取当前解决方案的版本
        /// </summary>
        public override string Version
        {
            get
            {
                // Reports the version of the executing assembly, which is the one holding this
                // code, as its dotted parts, e.g. 1.2.0.0.
                return Assembly.GetExecutingAssembly().GetName().Version.ToString();
            }
        }
        /// <summary>
        /// 创建解决方案的数据模型
        /// </summary>
        public override void CreateModel()
        {
			// The DModel data cache and the GModel structure cache are initialised before the
			// shared bidder library, and then the script adapter's business handler is set.
			GCache.Init<DModel>();
            GCache.InitStructure<GModel>();

            G8ComnBidderV5.Init();
            // Replaces the business handler of the JavaScript adapter with this module's
            // JsBusinessAdapter.
            ServiceManager.g7JsAdapter.business = new JsBusinessAdapter();
        }

        /// <summary>
        /// 从招标文件、投标人信息文件、系统历史信息中导入数据
        /// </summary>
        public override void SyncDatasFrom(string zbfile, string bidder, string hisfile)
        {
            // Records whether a history archive was merged; it picks which of two event codes is
            // logged at the end.
            bool hasHistory = false;

            // A missing tender file stops the sync before anything is changed, and only the file
            // name, not the full path, appears in the message.
            if (!File.Exists(zbfile)) throw new FileNotFoundException(string.Format("文件[{0}]不存在", Path.GetFileName(zbfile)));
            // A null, empty or nonexistent history path takes the plain route, where the tender
            // file is imported on its own.
            if (string.IsNullOrEmpty(hisfile) || !File.Exists(hisfile)) {
                new ComnBidderV5.Alvorio.ZTReader_v2_1().ImportToDB(zbfile);
            } else {//有历史文件
                hasHistory = true;

                //手动复制历史文件
                string tempPath = Path.Combine(ServiceManager.TempDatas, "his", MD5Helper.GetMD5FromString(hisfile));
                // The archive is extracted into a temp folder named from the MD5 of the history
                // path, so the same path always maps to the same folder.
                ZipHelper.UnZipFile(hisfile, tempPath, false);
                //合并数据
                DModel hisdata = !File.Exists(Path.Combine(tempPath, "工程文件", "Data.json")) ? null : JsonHelper.DeserializeObject<DModel>(File.ReadAllText(Path.Combine(tempPath, "工程文件", "Data.json"), System.Text.Encoding.UTF8));
                //工程数据
                if (File.Exists(Path.Combine(tempPath, "工程文件", "Data.json"))) {
                    // The old Data.json is copied into the work directory and the DModel cache is
                    // initialised again before any field below is reset.
                    GFileHelper.FileCopy(Path.Combine(tempPath, "工程文件", "Data.json"), Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "Data.json"));
                    GCache.Init<DModel>();
                }
                //用户文件夹
                if (Directory.Exists(Path.Combine(tempPath, "工程文件", "用户文件"))) GFileHelper.DirectoryCopy(Path.Combine(tempPath, "工程文件", "用户文件"), Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "用户文件"));
                //输出文件夹
                if (Directory.Exists(Path.Combine(tempPath, "工程文件", "输出文件"))) GFileHelper.DirectoryCopy(Path.Combine(tempPath, "工程文件", "输出文件"), Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "输出文件"));
                //初始化无效的投标数据
                DataModel.Current.保函申请编号 = "";
                // These fields and the one above belong to an earlier submission and are reset,
                // with 答疑次数 set back to 0 and 清单封面已导入 to false.
                DataModel.Current.保函支付凭证 = "";
                DataModel.Current.保函支付凭证原文件 = "";
                DataModel.Current.导出文件位置 = "";
                DataModel.Current.最后一次标书位置 = "";
                DataModel.Current.清单封面已导入 = false;
                DataModel.Current.答疑次数 = 0;
                //==准备替换数据 开始
                new ComnBidderV5.Alvorio.ZTReader_v2_1().ImportToDB(zbfile);
                //准备文件品采用已有的
                BQItemHelper.InitBQItemData();
                //投标信息采用已有的
                if (File.Exists(Path.Combine(tempPath, "工程文件", "Structure.xml"))) {
                    // Loads the old structure for comparison, and every name listed in its 保函信息
                    // has its data value blanked.
                    GModel hisModel = XmlHelper.LoadFromXml<GModel>(Path.Combine(tempPath, "工程文件", "Structure.xml"));
                    foreach (var item in hisModel.保函信息) {
                        DataModel.Current[item.Name] = "";
                    }

                    // For each current 开标信息 entry, a name absent from the old structure keeps its
                    // value. A name present in both is blanked when its Text, DW tag or Type tag
                    // differ, so an entry whose DW changed loses its carried-over value while an
                    // unchanged one keeps it.
                    foreach (var item in StructureModel<GModel>.Current.开标信息) {
                        if (!hisModel.开标信息.Contains(p => p.Name == item.Name)) {

                        } else {
                            var oitem = hisModel.开标信息.First(p => p.Name == item.Name);
                            if (item.Text != oitem.Text || item.Tags.TagValue("DW") != oitem.Tags.TagValue("DW")
                                || item.Tags.TagValue("Type") != oitem.Tags.TagValue("Type")
                                ) {
                                DataModel.Current[item.Name] = "";
                            }
                        }
                    }
                }
                //投标文件指针转接
                foreach (var doc in StructureModel<GModel>.Current.编制文件.ToArray()) {
                    if (doc.OutFile == null) continue;
                    if (doc.OutFile != null && doc.OutFile.HasOutFile) doc.OutFile.ClearAndDeleteOutFile();
                }
                //清单文件指针转接
                foreach (var doc in StructureModel<GModel>.Current.编制清单.ToArray()) {
                    // 编制清单 nodes drop their output file the same way, and a PDF节点 segment with a
                    // user file also has that file and its source removed.
                    if (doc.OutFile != null && doc.OutFile.HasOutFile) doc.OutFile.ClearAndDeleteOutFile();
                    if (doc.FileSegment != null && doc.FileSegment is PDF节点 && (doc.FileSegment as PDF节点).HasUserFile) (doc.FileSegment as PDF节点).ClearAndDeleteUserFileUserSourceFile();
                }
                //==准备替换数据 结束
            }

            // Runs on both routes: TBDW-tagged opening-bid entries become read-only, the bidder is
            // stored, and list cover fields, the bid total and the two Ept_ values are cleared.
            SetOpeningBid();
            DataModel.Current.投标人 = bidder;
            Clear_UNeed_Data();
            DataModel.Current.WriteValue("Ept_Tbzj", "");
            DataModel.Current.WriteValue("Ept_Tbzjfv", "");

            // Export is opt-in through the IsExportTenderFlies key of the system ini, which
            // defaults to false.
            var iben = IniHelper.Get(ServiceManager.SYSTEM_INI, "IsExportTenderFlies", false);
            if (iben) {
                ExportFiles();
            }

            //保存数据
            ServiceManager.SlnService.CurrentSln.SaveData();
            // Data.json and Structure.xml are copied into Datas only when that folder does not
            // exist yet; an existing Datas folder is left as it is.
            if (!Directory.Exists(Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "Datas"))) {
                if (File.Exists(Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "Data.json"))) {
                    GFileHelper.FileCopy(Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "Data.json"), Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "Datas", "Data.json"));
                }
                if (File.Exists(Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "Structure.xml"))) {
                    GFileHelper.FileCopy(Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "Structure.xml"), Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "Datas", "Structure.xml"));
                }
            }
            GTasker.Run(() => ServiceManager.SlnService.SaveSln(), false);
            var ct = new Dictionary<string, string>();
            ct.Add("地区", ServiceManager.Region.地区.名称.ToString());
            ct.Add("专业", ServiceManager.Region.专业.名称.ToString());
            // Project and section names and numbers are logged only after GEBEncryptString, while
            // region and specialty names go in as plain text.
            ct.Add("项目名称", SecurityHelper.GEBEncryptString(DataModel.Current.项目名称));
            ct.Add("项目编号", SecurityHelper.GEBEncryptString(DataModel.Current.项目编号));
            ct.Add("标段名称", SecurityHelper.GEBEncryptString(DataModel.Current.标段名称));
            ct.Add("标段编号", SecurityHelper.GEBEncryptString(DataModel.Current.标段编号));
            // The event code depends on the route: one value when a history archive was merged,
            // another for a plain import.
            ServiceManager.DaldarenLogFrameworkAction(hasHistory ? (FnSort)801040205 : (FnSort)801040105, ct);
        }

        /// <summary>
        /// Called only from SyncDatasFrom, after the bidder is stored, to blank list cover, deposit
        /// type and bid total fields.
        /// </summary>
        private void Clear_UNeed_Data()
        {
            DataModel.Current.保证金类型 = "";
            DataModel.Current.投标总价 = "";
            DataModel.Current.清单投标人 = "";
            DataModel.Current.清单封面编制日期 = "";
            DataModel.Current.清单招标人名称 = "";
            DataModel.Current.清单投标人法定代表人或其授权人 = "";
            DataModel.Current.投标编制人 = "";
            DataModel.Current.清单标段名称 = "";
        }

        /// <summary>
        /// 设置“开标信息”
        /// </summary>
        private static void SetOpeningBid()
        {
            foreach (var item in StructureModel<GModel>.Current.开标信息)
            {
                // ToUpper makes the TBDW match case-insensitive. An entry without the
                // AttributeBeiZhu tag compares null through ?., so it is not made read-only.
                if (item.Tags.TagValue("AttributeBeiZhu")?.ToUpper() == "TBDW")
                {
                    item.IsReadonly = true;
                }
            }
        }

        /// <summary>
        /// 导出标书文件
        /// </summary>
        private void ExportFiles()
        {
            try
            {
                // The export folder sits next to the solution file. It is named from the file-safe
                // section name plus the current time in the yyyy-M-d HH：mm：ss pattern.
                string tempfolder = Path.Combine(Path.GetDirectoryName(ServiceManager.SlnService.CurrentSln.FullName), string.Format("{0}-招文及模板-[{1}]", DataModel.Current.标段名称.ToSafeFileName(' '),DateTime.Now.ToString("yyyy-M-d HH：mm：ss")));
                // Deleting and recreating the folder leaves an empty target even when a folder of
                // that name already exists.
                GFileHelper.DirectoryDelete(tempfolder);
                GFileHelper.DirectoryCreate(tempfolder);
                ServiceManager.LogAction(81003, ((FnSort)81003).Name(), new Dictionary<string, string> { { "目标文件夹", tempfolder } });
                DataModel.Current.导出文件位置 = tempfolder;

                var wp = ServiceManager.SlnService.CurrentSln.WorkDir;
                //导出招文 开始
                foreach (var item in DataModel.Current.招标文件集)
                {

                    // Kinds 1, 2 and 5 go under their first-level menu title, into 招标文件 when that
                    // title is 招标文件 and into 答疑文件 otherwise. Kinds 3 and 4 go into 工程量清单, and any
                    // other kind is not exported.
                    switch (item.类型)
                    {
                        case (EFileSort)1:
                        case (EFileSort)2:
                        case (EFileSort)5:
                            GFileHelper.FileCopy(Path.Combine(wp, item.路径), Path.Combine(tempfolder, item.一级菜单标题, item.一级菜单标题 == "招标文件" ? "招标文件" : "答疑文件", Path.GetFileName(item.路径)));
                            break;
                        case (EFileSort)3:
                        case (EFileSort)4:
                            GFileHelper.FileCopy(Path.Combine(wp, item.路径), Path.Combine(tempfolder, item.一级菜单标题, "工程量清单", Path.GetFileName(item.路径)));
                            break;
                    }
                }
                //导出招文 结束
                //投标文件模板 开始
                foreach (var node in StructureModel<GModel>.Current.编制文件)
                {
                    // Only PDF节点 segments yield a template, and a node without its own template
                    // uses template.docx from the program folder. The copy is named DocumentID
                    // plus the source extension, e.g. ID 12 with a .docx source becomes 12.docx.
                    if (node.FileSegment == null || !(node.FileSegment is PDF节点)) continue;
                    PDF节点 fs = node.FileSegment as PDF节点;
                    string path = fs.HasTemplateFile() ? fs.TemplateFilePath() : Path.Combine(ServiceManager.ExesRoot, "template.docx");
                    string target = string.Format("{0}{1}", fs.DocumentID, Path.GetExtension(path));
                    // 技术标节点 templates go into a subfolder named by CalcDocumentID of the
                    // DocumentNode parent found by FindParent, while all others go straight into
                    // 投标文件模板.
                    if (fs is 技术标节点)
                    {
                        var docnav = StructureModel<GModel>.Current.编制文件.FindParent<DocumentNode>(node);

                        GFileHelper.FileCopy(path, Path.Combine(tempfolder, "投标文件模板", docnav.CalcDocumentID(), target));
                    }
                    else
                        GFileHelper.FileCopy(path, Path.Combine(tempfolder, "投标文件模板", target));
                }
                //导出投标文件模板 结束
            }
            catch (Exception ex)
            {
                // An export failure is logged and shown, and SyncDatasFrom still goes on to save;
                // files copied before the failure stay in place.
                ServiceManager.LogAndShow(ex, "");
            }
        }
        /// <summary>
        /// 记录工程信息
        /// </summary>
        public override void LoadDaldarenData()
        {
            // Logs the project GUID and tender file location in clear under N0001 and N0002, and
            // the project and section numbers and names encrypted under N0003 to N0006.
            var ct = new Dictionary<string, string>();
            ct.Add("N0001", ServiceManager.SlnService.CurrentSln.Project.GUID);
            ct.Add("N0002", DataModel.Current.招标文件位置);
            ct.Add("N0003", SecurityHelper.GEBEncryptString(DataModel.Current.项目编号));
            ct.Add("N0004", SecurityHelper.GEBEncryptString(DataModel.Current.项目名称));
            ct.Add("N0005", SecurityHelper.GEBEncryptString(DataModel.Current.标段编号));
            ct.Add("N0006", SecurityHelper.GEBEncryptString(DataModel.Current.标段名称));
            ServiceManager.DaldarenLogFrameworkAction((FnSort)80031, ct);
        }
        /// <summary>
        /// 导入定义文件并调整
        /// </summary>
        public override void ImportAndUpdateDY(string file)
        {
            // Delegates wholly to the tender reader's ImportAndUpdateDY.
            new ComnBidderV5.Alvorio.ZTReader_v2_1().ImportAndUpdateDY(file);
        }
		public override void InitWorkBench()
		{
			// Three fixed codes are written into the structure model before any page is added.
			StructureModel<GModel>.Current.省编号 = "340000";
			StructureModel<GModel>.Current.市编号 = "341300";
			StructureModel<GModel>.Current.平台编码 = "GEB0012";

			// Raises a property change for 报价类型 on the current data model before the pages are
			// registered.
			DataBaseModel.RaiseDataChanged(DataModel.Current, new System.ComponentModel.PropertyChangedEventArgs("报价类型"));
			// Pages are added in workflow order. 招标信息 and 生成文件 start with Status -1, 编制清单 shows
			// only while the structure has list items, and 生成文件 is enabled only while
			// ServiceManager.ErrorCount is 0.
			ServiceManager.WorkBenchService.FlowPads.Add(new NavFlow("招标信息", new ComnBidderV5.PM_招标信息列表页面()) { IcoImage = "招标信息", Status = -1 });
			ServiceManager.WorkBenchService.FlowPads.Add(new NavFlow("编制文件", new ComnBidderV5.PM_范本编制页面()) { IcoImage = "编制文件" });
			ServiceManager.WorkBenchService.FlowPads.Add(new NavFlow("编制清单", new ComnBidderV5.PM_清单编制页面()) { IcoImage = "编制清单", Visible = () => StructureModel<ComnBidderV5.GModel>.Current.编制清单.Count > 0 });
			ServiceManager.WorkBenchService.FlowPads.Add(new NavFlow("投标信息", new ComnBidderV5.PM_投标信息页面()) { IcoImage = "投标信息" });
			ServiceManager.WorkBenchService.FlowPads.Add(new NavFlow("签章", new ComnBidderV5.PM_文件签章页面()) { IcoImage = "签章", Command = (sender) =>
			{
				try
				{
					// Cancelling signature selection ends the command. Otherwise files are
					// converted inside a progress task named Signature, and a merge error also
					// reports the failing path.
					if (!GSignature.SelectSignature()) return;
					var task = G7ProgressBarTasker.Start(pbar =>
					{
						try
						{
							pbar.SetPercent(5, "正在转换文件");
							ConvertFilesHelper.RunConvert(pbar, false);
						}
                        catch (G7MergePdfException ex)
                        {
                            ServiceManager.LogAndShow(ex, $"转换文件失败，{ex.MergePath} {ex.Message}，请替换后重新签章！");
                        }
                        catch (Exception ex)
						{
                            ServiceManager.LogAndShow("转换文件失败", ex);
                        }
					}, "Signature");
					// The ?. skips the follow-up when no task was returned. Otherwise the
					// signature page opens through GApplication.Invoke after conversion, whether
					// it succeeded or an error was caught.
					task?.ContinueWith(a => GApplication.Invoke(() => ServiceManager.WorkBenchService.OpenPage(sender)));
				}
				catch (Exception ex) { ServiceManager.LogAndShow("签章失败", ex); }
			} });
			ServiceManager.WorkBenchService.FlowPads.Add(new NavFlow("生成文件", new ComnBidderV5.PM_标书生成页面()) { IcoImage = "生成文件", Status = -1, Enabled = () => ServiceManager.ErrorCount == 0 });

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
								// The platform address is first opened with iexplore.exe, and if
								// that throws it is passed to Process.Start on its own; the
								// finally logs the click either way.
								System.Diagnostics.Process.Start("iexplore.exe", ServiceManager.Region.交易平台地址);
							}
							catch { System.Diagnostics.Process.Start(ServiceManager.Region.交易平台地址); }
						}
						finally { ServiceManager.DaldarenLogFrameworkAction((FnSort)8020201); }
					}
					catch (Exception ex) { ServiceManager.LogAndShow("打开交易平台网站失败", ex); }
				}
			});

            // Debug tool that empties DataModel.Current.OutDocuments and reports success.
            ServiceManager.WorkBenchService.DebugTools.Add(new NavTool("重新签章")
			{ Command = (sender) => { DataModel.Current.OutDocuments.Clear(); GMessageHelper.ShowSuccessInfo("重置完成"); } });

			ServiceManager.WorkBenchService.DebugTools.Add(new NavTool("读文件填挖空")
			{
				Command = (sender) =>
				{
					// Expects a JSON file with a KVDB entry. That entry is serialised and read
					// back to turn the loosely typed object into a string-to-string map.
					var dialog = new OpenFileDialog();
					dialog.Filter = "文件(*.json)|*.json";
					if (dialog.ShowDialog() != true) return;

					string file = dialog.FileName;

					var data = JsonHelper.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(file, System.Text.Encoding.UTF8));
					var dict = JsonHelper.DeserializeObject<Dictionary<string, string>>(JsonHelper.SerializeObject(data["KVDB"]));
					// Only HTML节点 pages known to HtmlItemsHelper are scanned. Only their items
					// with Source "Data" whose name is a key in the map are written, and other
					// keys are ignored.
					foreach (var file2 in StructureModel<GModel>.Current.编制文件)
					{
						if (file2.FileSegment == null || !(file2.FileSegment is HTML节点)) continue;
						var name = Path.GetFileNameWithoutExtension((file2.FileSegment as HTML节点).TemplateFilePath());
						if (!HtmlItemsHelper.ContainsPage(name)) continue;
						foreach (var item in HtmlItemsHelper.ReadItemList(name))
						{
							if (item.Source != "Data") continue;
							if (!dict.ContainsKey(item.ItemName)) continue;
							DataModel.Current.WriteValue(item.ItemName, dict[item.ItemName]);
						}
					}

					GMessageHelper.ShowSuccessInfo("数据填充完成");
				}
			});
		}
    }
}
