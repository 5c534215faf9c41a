/*
 * Plugs a bid-preparation workbench into the host framework by overriding GTBSolutionBase hooks.
 * CreateModel loads the cached form model, the structure model and the company library, and hooks
 * personnel change handlers. SyncDatasFrom builds a solution from a tender file, optionally seeded
 * from an earlier bid package, then resets stale fields, saves and logs. InitWorkBench wires a
 * property-change handler, the company-library dialogs and the navigation flow and tool buttons.
 * The methods pass nothing to each other directly; they read and write shared static holders such
 * as DataModel<DModel>.Current, StructureModel<GModel>.Current, G7BRIRALIN and ServiceManager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.IO;
using TORVIVO.Framework;
using TORVIVO.ComnBidderV5;
using TORVIVO.ComnBidderV5.TorleTo;
using System.Windows;
using TORVIVO.CompanyPkg;
using TORVIVO.Bidder.GaldeTra;
using System.Diagnostics;
namespace TORVIVO.Bidder.VeltaBex
{
    /// <summary>
    /// 线程模式投标工作台
    /// </summary>
    public class ModuleBidder : GTBSolutionBase
    {
        /// <summary>
        /// 工作台模式的版本号
        /// </summary>
        public override string Version
        {
            get
            {
                // Reads the version of the assembly that contains this class, so the value follows
                // this module's build rather than the host application's.
                return Assembly.GetExecutingAssembly().GetName().Version.ToString();
            }
        }
        /// <summary>
        /// 创建模型
        /// </summary>
        public override void CreateModel()
        {
            // The form model is cached before the structure model and the company library, and the
            // later steps in this method read the library that G7BRIRALIN.Init loads.
            GCache.Init<DModel>();	//缓存界面填写模型
            GCache.InitStructure<GModel>();  ////缓存一个结构化文件
            G7BRIRALIN.Init();
            G8ComnBidderV5.Init();
            // Replaces the business adapter on the shared JS adapter, so script calls from HTML
            // pages go to ComnBidderV5.JsBusinessAdapter from here on.
            ServiceManager.g7JsAdapter.business = new ComnBidderV5.JsBusinessAdapter();
            G7BRIRALIN.IsWebAttachment = false;
            // A single helper instance serves as the handler for every company's personnel
            // collections.
            var _Helper = new TorleTo_BRIRALINWebServiceHelper();
            // Only companies already in G7BRIRALIN.企业 at this point get handlers; companies added
            // later are not covered by this loop.
            foreach (var briralin in G7BRIRALIN.企业)
            {
                briralin.项目负责人.RegistPropertyChanged(_Helper.RY_PropertyChangedEventHandler);
                briralin.项目主要人员.RegistPropertyChanged(_Helper.RY_PropertyChangedEventHandler);
            }
        }
        /// <summary>
        /// 使用招标文件和投标人名创建解决方案，并导入数据到结构化模型中
        /// </summary>
        /// <param name="zbfile"></param>
        /// <param name="bidder"></param>
        /// <param name="hisfile">往期数据文件</param>
        public override void SyncDatasFrom(string zbfile, string bidder, string hisfile)
        {
            // Set to true only on the history branch; at the end it chooses which action, "import
            // tender file" or "import earlier bid file", is logged.
            bool HasHis = false;
            if (!File.Exists(zbfile))
                throw new FileNotFoundException(string.Format("文件[{0}]不存在", Path.GetFileName(zbfile)));

            #region 往期数据处理
            // A missing or empty history path is not an error; it just falls back to a plain
            // import of the tender file.
            if (string.IsNullOrEmpty(hisfile) || !File.Exists(hisfile))
            {
                new ZTReader_v1_0().ImportToDB(zbfile);
            }
            else
            {
                if (!File.Exists(hisfile))
                    throw new FileNotFoundException(string.Format("文件[{0}]不存在", Path.GetFileName(hisfile)));
                HasHis = true;
                // The extraction folder is keyed by the MD5 of the history path string, so the
                // same path always unpacks into the same temp folder.
                var hisTmp = Path.Combine(ServiceManager.TempDatas, "his", MD5Helper.GetMD5FromString(hisfile));
                ZipHelper.UnZipFile(hisfile, hisTmp, false);
                var hisdata = !File.Exists(Path.Combine(hisTmp, "工程文件", "Data.json")) ? null : JsonHelper.DeserializeObject<DModel>(File.ReadAllText(Path.Combine(hisTmp, "工程文件", "Data.json"), Encoding.UTF8));
                if (File.Exists(Path.Combine(hisTmp, "工程文件", "BRIRALIN.xml")))
                {
                    // BRIRALIN.xml must be in the work directory before G7BRIRALIN.Init runs again, because
                    // the re-init loads the company library from the copied file.
                    GFileHelper.FileCopy(Path.Combine(hisTmp, "工程文件", "BRIRALIN.xml"), Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "BRIRALIN.xml"));
                    // The company library is reloaded from the copied file, so the earlier bid's
                    // companies and staff replace whatever CreateModel loaded.
                    G7BRIRALIN.Init();
                }
                if (File.Exists(Path.Combine(hisTmp, "工程文件", "Data.json")))
                {
                    GFileHelper.FileCopy(Path.Combine(hisTmp, "工程文件", "Data.json"), Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "Data.json"));
                    // The form model is reloaded from the copied Data.json, so the field resets
                    // below apply to the earlier bid's values and not to the previous cache.
                    GCache.Init<DModel>();
                }
                if (Directory.Exists(Path.Combine(hisTmp, "工程文件", "企业库")))
                    GFileHelper.DirectoryCopy(Path.Combine(hisTmp, "工程文件", "企业库"), Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "企业库"));
                if (Directory.Exists(Path.Combine(hisTmp, "工程文件", "用户文件")))
                    GFileHelper.DirectoryCopy(Path.Combine(hisTmp, "工程文件", "用户文件"), Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "用户文件"));
                if (Directory.Exists(Path.Combine(hisTmp, "工程文件", "输出文件")))
                    GFileHelper.DirectoryCopy(Path.Combine(hisTmp, "工程文件", "输出文件"), Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "输出文件"));

                // Values tied to the earlier submission, such as guarantee number, payment proof,
                // export and last-bid locations, bill-cover flag and Q&A count, are cleared so
                // they are not carried into the new bid.
                DataModel<DModel>.Current.保函申请编号 = "";
                DataModel<DModel>.Current.保函支付凭证 = "";
                DataModel<DModel>.Current.保函支付凭证原文件 = "";
                DataModel<DModel>.Current.导出文件位置 = "";
                DataModel<DModel>.Current.最后一次标书位置 = "";
                DataModel<DModel>.Current.清单封面已导入 = false;
                DataModel<DModel>.Current.答疑次数 = 0;
                // The new tender file is imported after the history data is restored, so the
                // tender's content is applied on top of the reused values.
                new ZTReader_v1_0().ImportToDB(zbfile);
                //保函信息要求
                if (File.Exists(Path.Combine(hisTmp, "工程文件", "Structure.xml")))
                {
                    var HisStrucure = XmlHelper.LoadFromXml<GModel>(Path.Combine(hisTmp, "工程文件", "Structure.xml"));
                    foreach (var item in HisStrucure.保函信息)
                    {
                        // Every field the earlier package listed under guarantee information is
                        // blanked, whatever the new tender requires.
                        DataModel<DModel>.Current[item.Name] = "";
                    }
                    // Compares the current opening-information items with the earlier ones by
                    // Name; an item is blanked when its Text, its DW tag or its Type tag differs.
                    // For example, an item whose DW tag was one unit and is now another is
                    // cleared, while an unchanged item keeps its value. Items missing from the
                    // earlier package are skipped.
                    foreach (var item in StructureModel<GModel>.Current.开标信息)
                    {
                        if (!HisStrucure.开标信息.Contains(p => p.Name == item.Name)) continue;
                        var hisItem = HisStrucure.开标信息.First(p => p.Name == item.Name);
                        if ((item.Text != hisItem.Text ||
                            item.Tags.TagValue("DW") != hisItem.Tags.TagValue("DW") ||
                            item.Tags.TagValue("Type") != hisItem.Tags.TagValue("Type")))
                        {
                            DataModel<DModel>.Current[item.Name] = "";
                        }
                    }
                }
                #region 清除原来的关联数据
                // ToArray takes a snapshot, so deleting output files cannot change the collection
                // while it is being walked.
                foreach (var node in StructureModel<GModel>.Current.编制文件.ToArray())
                {
                    if (node.OutFile == null) continue;
                    if (node.OutFile != null && node.OutFile.HasOutFile)
                        node.OutFile.ClearAndDeleteOutFile();
                }
                // Bill nodes also lose user-supplied PDF files, not only generated output, so no
                // file from the earlier bid stays linked to the new bill.
                foreach (var node in StructureModel<GModel>.Current.编制清单.ToArray())
                {
                    if (node.OutFile != null && node.OutFile.HasOutFile)
                        node.OutFile.ClearAndDeleteOutFile();
                    if (node.FileSegment != null && node.FileSegment is PDF节点 && (node.FileSegment as PDF节点).HasUserFile)
                        (node.FileSegment as PDF节点).ClearAndDeleteUserFileUserSourceFile();
                }
                #endregion
            }
            #endregion

            // Runs on both branches, after any history data has been loaded, so the bidder name
            // passed in always wins over the one stored in the earlier package.
            DataModel<DModel>.Current.投标人 = bidder;
            Clear_UNeed_Data();

            #region 投标函盖法人章
            // Only the first leaf signing node titled 投标函 that has an output file gets marked as
            // needing a signature; if no node matches, nothing is marked.
            var tbh = StructureModel<GModel>.Current.签章文件.FirstOrDefault(p => p.Title == "投标函" && !p.HasChild && p.OutFile != null);
            if (tbh != null)
                tbh.OutFile.IsNeedSignature = true;
            #endregion

            // The setting defaults to false, so the export runs only when the system ini turns it
            // on.
            var IsExportTenderFlies = IniHelper.Get(ServiceManager.SYSTEM_INI, "IsExportTenderFlies", false);
            if (IsExportTenderFlies)
            {
                //独立的导出文件文件夹
                ExportFiles();
            }
            // Data is saved before the copy below, so the Datas folder receives the current files
            // rather than older ones.
            ServiceManager.SlnService.CurrentSln.SaveData();
            // The snapshot copy happens only when Datas does not exist yet, so a solution that
            // already has the folder keeps its first copies.
            if (!Directory.Exists(Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "Datas")))
            {
                if (File.Exists(Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "BRIRALIN.xml")))
                    GFileHelper.FileCopy(Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "BRIRALIN.xml"), Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "Datas", "BRIRALIN.xml"));
                if (File.Exists(Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "Data.json")))
                    GFileHelper.FileCopy(Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "Data.json"), Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "Datas", "Data.json"));
                if (File.Exists(Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "Structure.xml")))
                    GFileHelper.FileCopy(Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "Structure.xml"), Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "Datas", "Structure.xml"));
            }
            // Saving the solution is handed to GTasker, so the log call below does not wait for
            // the save.
            GTasker.Run(() => ServiceManager.SlnService.SaveSln(), false);
            var logs = new Dictionary<string, string>();
            logs.Add("地区", ServiceManager.Region.地区.名称.ToString());
            logs.Add("专业", ServiceManager.Region.专业.名称.ToString());
            // The project and section names and numbers go through GEBEncryptString before
            // logging, while region and discipline names are logged as they are.
            logs.Add("项目名称", SecurityHelper.GEBEncryptString(DataModel<DModel>.Current.项目名称));
            logs.Add("项目编号", SecurityHelper.GEBEncryptString(DataModel<DModel>.Current.项目编号));
            logs.Add("标段名称", SecurityHelper.GEBEncryptString(DataModel<DModel>.Current.标段名称));
            logs.Add("标段编号", SecurityHelper.GEBEncryptString(DataModel<DModel>.Current.标段编号));
            ServiceManager.DaldarenLogFrameworkAction(HasHis ? FnSort.导入往期投标文件 : FnSort.导入招标文件, logs);
        }
        /// <summary>
        /// 清除可能存储一些出错的数据
        /// </summary>
        private void Clear_UNeed_Data()
        {
            // Clears the deposit type, total bid price and the bill-cover fields for bidder, date,
            // tenderer, legal representative, preparer and section name, so they have to be filled
            // again for this bid.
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
        /// 导出文件
        /// </summary>
        private void ExportFiles()
        {
            try
            {
                //招标文件和技术标导出
                var dir = Path.Combine(Path.GetDirectoryName(ServiceManager.SlnService.CurrentSln.FullName), $"{DataModel<DModel>.Current.标段名称.ToSafeFileName(' ')}-招文及模板-[{DateTime.Now.ToString("yyyy-M-d HH：mm：ss")}]");
                // Any folder that already has the same name is deleted first, so the export starts
                // empty.
                GFileHelper.DirectoryDelete(dir);
                GFileHelper.DirectoryCreate(dir);
                ServiceManager.LogAction((int)FnSort.启动导出, FnSort.启动导出.Name(), new Dictionary<string, string> { { "目标文件夹", dir } });
                // The location is stored in the model so the export folder can be found again from
                // the form data.
                DataModel<DModel>.Current.导出文件位置 = dir;
                var str = ServiceManager.SlnService.CurrentSln.WorkDir;
                foreach (var item in DataModel<DModel>.Current.招标文件集)
                {
                    // Project files, attachments and bidder instructions go under their top-level
                    // menu title, into a 招标文件 subfolder when that title is 招标文件 and into 答疑文件
                    // otherwise; bill files and bill schedules go into 工程量清单. Other file types are
                    // not exported.
                    switch (item.类型)
                    {
                        case EFileSort.工程文件:
                        case EFileSort.工程附件:
                        case EFileSort.投标须知:
                            GFileHelper.FileCopy(Path.Combine(str, item.路径), Path.Combine(dir, item.一级菜单标题, item.一级菜单标题 == "招标文件" ? "招标文件" : "答疑文件", Path.GetFileName(item.路径)));
                            break;
                        case EFileSort.清单文件:
                        case EFileSort.清单附表:
                            GFileHelper.FileCopy(Path.Combine(str, item.路径), Path.Combine(dir, item.一级菜单标题, "工程量清单", Path.GetFileName(item.路径)));
                            break;
                    }
                }
                foreach (var document in StructureModel<GModel>.Current.编制文件)
                {
                    // Only PDF-node documents are exported as templates, and bill nodes are
                    // skipped.
                    if (document.FileSegment == null || !(document.FileSegment is PDF节点)) continue;
                    if (document.FileSegment is 清单节点) continue;
                    var file = (document.FileSegment as PDF节点);
                    // When a node has no template of its own, the shared template.docx in the
                    // program folder is used instead, and the exported file name takes its
                    // extension from whichever template is chosen.
                    var templatepath = file.HasTemplateFile() ? file.TemplateFilePath() : Path.Combine(ServiceManager.ExesRoot, "template.docx");
                    var filename = $"{file.DocumentID}{Path.GetExtension(templatepath)}";
                    if (file is 技术标节点)
                    {
                        // Technical-bid templates are grouped into a subfolder named after the
                        // parent document's computed ID; all other templates go straight into
                        // 投标文件模板.
                        var pdoc = StructureModel<GModel>.Current.编制文件.FindParent(document);
                        GFileHelper.FileCopy(templatepath, Path.Combine(dir, "投标文件模板", pdoc.CalcDocumentID(), filename));
                    }
                    else
                        GFileHelper.FileCopy(templatepath, Path.Combine(dir, "投标文件模板", filename));
                }
            }
            catch (Exception ex)
            {
                // Errors are shown and logged but not rethrown, so SyncDatasFrom still saves and
                // logs after a failed export.
                ServiceManager.LogAndShow(ex);
            }
        }

        /// <summary>
        /// 记录当前项目信息日志
        /// </summary>
        public override void LoadDaldarenData()
        {
            var logs = new Dictionary<string, string>();
            // Keys N0001 to N0006 carry the project GUID, the tender-file location, and the
            // encrypted project and section numbers and names; the GUID and location are not
            // encrypted.
            logs.Add("N0001", ServiceManager.SlnService.CurrentSln.Project.GUID);
            logs.Add("N0002", DataModel<DModel>.Current.招标文件位置);
            logs.Add("N0003", SecurityHelper.GEBEncryptString(DataModel<DModel>.Current.项目编号));
            logs.Add("N0004", SecurityHelper.GEBEncryptString(DataModel<DModel>.Current.项目名称));
            logs.Add("N0005", SecurityHelper.GEBEncryptString(DataModel<DModel>.Current.标段编号));
            logs.Add("N0006", SecurityHelper.GEBEncryptString(DataModel<DModel>.Current.标段名称));
            ServiceManager.DaldarenLogFrameworkAction(FnSort.载入往期投标文件, logs);
        }
        /// <summary>
        /// 导入定义函
        /// </summary>
        /// <param name="file"></param>
        public override void ImportAndUpdateDY(string file)
        {
            // Delegates to the same reader type that SyncDatasFrom uses for the initial import.
            new ZTReader_v1_0().ImportAndUpdateDY(file);
        }
        /// <summary>
        /// 投标工作台模式下需要创建工作台界面及文档等等
        /// </summary>
        public override void InitWorkBench()
        {
            // These fixed codes are written into the structure model each time the workbench is
            // set up, overwriting any values the imported structure brought.
            StructureModel<GModel>.Current.省编号 = "320000";
            StructureModel<GModel>.Current.市编号 = "321200";
            StructureModel<GModel>.Current.平台编码 = "GEB0014";

            // The handler reacts only to the RaiseBRIRALINChanged notification, which is raised
            // after the company library changes. Each call to InitWorkBench subscribes another
            // handler.
            DataBaseModel.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == "RaiseBRIRALINChanged")
                {
                    // Takes the first selected project manager; with no selection, the stored name
                    // and ID are cleared.
                    var select = G7BRIRALIN.企业.ReadSelect(p => p.项目负责人).FirstOrDefault();
                    var oldItemId = select == null ? "" : select.人员ID;
                    // The prompt runs before the name is overwritten, so it shows the previous
                    // manager's name. Removing the old manager from both personnel lists happens
                    // only when an ID was stored, it differs from the new one and the user
                    // confirms.
                    if (!string.IsNullOrEmpty(DataModel<DModel>.Current["项目负责人ID"])
                        && oldItemId != DataModel<DModel>.Current["项目负责人ID"]
                        && GMessageHelper.ShowAsk(string.Format("项目经理已变更，是否在《项目管理机构组成表》《主要人员组成表》《主要人员简历表》中同步删除原项目经理：{0} ？", DataModel<DModel>.Current.项目负责人)))
                    {
                        G7BRIRALIN.QYData.项目管理人员.WhereItems(p => p.人员ID == DataModel<DModel>.Current["项目负责人ID"]).SetIsCheckedTo(false);
                        G7BRIRALIN.QYData.项目主要人员.WhereItems(p => p.人员ID == DataModel<DModel>.Current["项目负责人ID"]).SetIsCheckedTo(false);
                    }
                    DataModel<DModel>.Current.项目负责人 = select == null ? "" : select.姓名;
                    DataModel<DModel>.Current["项目负责人ID"] = select == null ? "" : select.人员ID;
                    if (select != null)
                    {
                        // The new manager is checked in both the management and main personnel
                        // lists, matched by the unique key rather than the person ID that was used
                        // for removal.
                        G7BRIRALIN.QYData.项目管理人员.WhereItems(p => p.唯一标识 == select.唯一标识).SetIsCheckedTo(true);
                        G7BRIRALIN.QYData.项目主要人员.WhereItems(p => p.唯一标识 == select.唯一标识).SetIsCheckedTo(true);
                    }
                    // For each management-staff entry that also appears among the main personnel,
                    // the check state of each certificate is copied to the entry matched by holder
                    // name and certificate number, so both tables show the same qualifications.
                    foreach (var one in G7BRIRALIN.QYData.项目管理人员)
                    {
                        var same = G7BRIRALIN.QYData.项目主要人员.FirstOrDefault(p => p.唯一标识 == one.唯一标识);
                        foreach (var zz in one.资质情况)
                        {
                            if (same == null) continue;
                            var samezz = same.资质情况?.WhereItems(p => p.人员姓名 == zz.人员姓名 && p.证书编号 == zz.证书编号);
                            if (samezz == null) continue;
                            samezz.SetIsCheckedTo(zz.是否选中 == true);
                        }
                    }
                    // After the local selection is updated, personnel data is downloaded again
                    // under a progress bar.
                    G7ProgressBarTasker.Start(pbar =>
                    {
                        pbar.SetPercent(5, "正在下载人员数据");
                        new TorleTo_BRIRALINWebServiceHelper().Load_RY_DatasFromBRIRALIN();
                    }, "Download", true, 200);
                }
            };
            // Pages for bill segments are opened with the Excel bill chapter page.
            FileSegmentPageHelper.Rigest(typeof(清单节点).Name, typeof(PM_章节文件_清单_EXCEL));

            #region 企业库选择情况
            // Each of the three registrations opens a company picker. The factory it receives
            // builds the page for the picked company, showing only the qualifications or personnel
            // whose 企业ID matches that company.
            GCache.BRIRALIN.Regist("选材料复印件", () =>
            {
                return GMessageHelper.ShowDialogWithBg(ServiceManager.CreateWindow(new SelectBRIRALINPageModel(source =>
                {
                    return new 企业资质PageModel(G7BRIRALIN.QYData.企业资质.WhereItems(p => p.企业ID == source.企业ID));
                })));
            }, "企业资质");
            GCache.BRIRALIN.Regist("项目管理机构组成", () =>
            {
                return GMessageHelper.ShowDialogWithBg(ServiceManager.CreateWindow(new SelectBRIRALINPageModel(source =>
                {
                    return new TorleTo_项目管理人员PageModel(G7BRIRALIN.QYData.项目管理人员.WhereItems(p => p.企业ID == source.企业ID));
                })));
            }, "项目管理人员");
            GCache.BRIRALIN.Regist("项目主要人员", () =>
            {
                return GMessageHelper.ShowDialogWithBg(ServiceManager.CreateWindow(new SelectBRIRALINPageModel(source =>
                {
                    return new TorleTo_项目主要人员PageModel(G7BRIRALIN.QYData.项目主要人员.WhereItems(p => p.企业ID == source.企业ID));
                })));
            }, "项目主要人员");
            #endregion
            HtmlExpButtonHelper.RegistFunc("更新网络企业库", obj =>
            {
                try
                {
                    // The CA name is required; without it an exception is thrown, which the catch
                    // below logs and shows.
                    var exist = GIssuance.Security.Service.GetCAName();
                    if (string.IsNullOrEmpty(exist)) throw new Exception("未能读取CA锁，请先插入锁并安装正确驱动程序后，再获取企业信息！");
                    // The local cache file is keyed by the MD5 of the CA name, so each CA gets its
                    // own cache.
                    string localdbpath = Path.Combine(ServiceManager.AppRoot, "localdb", $"{SecurityHelper.MD5StringHash(exist)}.db");
                    // With no companies loaded and a cache present, choosing "use cache" loads it
                    // and refreshes the cache and UI. Choosing "fresh download" skips the next two
                    // branches (the cache exists and the count is zero) and goes on to the
                    // download dialog.
                    if (G7BRIRALIN.企业.Count <= 0 && File.Exists(localdbpath) && GMessageHelper.ShowDialogWithBg(new frmAsk("本地已缓存您的企业资料，可直接使用缓存。若需更新，请耐心等待。", "使用缓存", "全新下载")))
                    {
                        new TorleTo_BRIRALINWebServiceHelper().LoadLocalData(localdbpath, exist);
                        GCache.BRIRALIN.UpdateForQYData();
                        // The change is raised on the UI dispatcher, which fires the
                        // RaiseBRIRALINChanged handler registered above.
                        Application.Current.Dispatcher.Invoke(() => G7BRIRALIN.RaiseChanged());
                        return;
                    }
                    else if (G7BRIRALIN.企业.Count <= 0 && !File.Exists(localdbpath) && !GMessageHelper.ShowDialogWithBg(new frmAsk("本地将缓存您的企业资料，供后续选择。建议先完善企业信用系统，避免多次更新耗时。", "确认更新", "暂不更新")))
                    {
                        return;
                    }
                    else if (G7BRIRALIN.企业.Count > 0 && !GMessageHelper.ShowDialogWithBg(new frmAsk("您的企业资料已经存在，需要重新更新企业资料吗？", "重新更新", "取消")))
                    {
                        return;
                    }
                    // Every path that was not declined ends here, showing the download dialog on
                    // the UI thread.
                    Application.Current.Dispatcher.Invoke(() => GMessageHelper.ShowDialogWithBg(new ComnBidderV5.ProcessOfDownData()));
                }
                catch (Exception ex)
                {
                    ServiceManager.LogAndShow(ex, "");
                }
            });

            //工作流加载
            #region 流程
            ServiceManager.WorkBenchService.FlowPads.Add(new NavFlow("招标信息", new PM_招标信息列表页面())
            {
                IcoImage = "招标信息",
                Status = -1
            });
            ServiceManager.WorkBenchService.FlowPads.Add(new NavFlow("编制文件", new PM_范本编制页面())
            {
                IcoImage = "编制文件"
            });
            // The bill pad is shown only while the structure has bill nodes, and the
            // bid-information pad only while it has opening-information items.
            ServiceManager.WorkBenchService.FlowPads.Add(new NavFlow("编制清单", new PM_清单编制页面())
            {
                IcoImage = "编制清单",
                Visible = () => StructureModel<GModel>.Current.编制清单.Count > 0
            });
            ServiceManager.WorkBenchService.FlowPads.Add(new NavFlow("投标信息", new PM_投标信息页面())
            {
                IcoImage = "投标信息",
                Visible = () => StructureModel<GModel>.Current.开标信息.Count > 0
            });
            ServiceManager.WorkBenchService.FlowPads.Add(new NavFlow("签章", new PM_文件签章页面())
            {
                IcoImage = "签章",
                Command = sender =>
                {
                    try
                    {
                        // If no signature is selected, neither conversion nor navigation happens.
                        if (!GSignature.SelectSignature()) return;
                        // Conversion errors are caught inside the task and logged, so the
                        // continuation still opens the signing page after a failed conversion.
                        var t = G7ProgressBarTasker.Start(pbar =>
                        {
                            try
                            {
                                pbar.SetPercent(5, "正在转换文件");
                                ConvertFilesHelper.RunConvert(pbar);
                            }
                            catch (G7MergePdfException ex)
                            {
                                ServiceManager.LogAndShow(ex, ($"转换文件失败，{ex.MergePath} {ex.Message}，请替换后重新签章！"));
                            }
                            catch (Exception ex)
                            {
                                ServiceManager.LogAndShow("转换文件失败", ex);
                            }
                        }, "Signature", false, 500);
                        // The null check covers a Start call that returns no task; in that case
                        // the page is not opened. The page is opened through GApplication.Invoke
                        // because the continuation runs off the UI thread.
                        t?.ContinueWith(a => { GApplication.Invoke(() => ServiceManager.WorkBenchService.OpenPage(sender)); });
                    }
                    catch (Exception ex)
                    {
                        ServiceManager.LogAndShow("签章失败", ex);
                    }
                }
            });
            ServiceManager.WorkBenchService.FlowPads.Add(new NavFlow("生成文件", new PM_标书生成页面())
            {
                IcoImage = "生成文件",
                Status = -1,
                Enabled = () => ServiceManager.ErrorCount == 0
            });
            #endregion

            #region 工具
            ServiceManager.WorkBenchService.ToolPads.Add(new NavTool("交易平台")
            {
                IcoImage = "交易系统.png",
                Command = sender =>
                {
                    try
                    {
                        try
                        {
                            try
                            {
                                // iexplore.exe is tried first with the region's platform address;
                                // if starting it throws, the address is handed to the shell to
                                // open with the default handler.
                                Process.Start("iexplore.exe", ServiceManager.Region.交易平台地址);
                            }
                            catch
                            {
                                Process.Start(ServiceManager.Region.交易平台地址);
                            }
                        }
                        finally
                        {
                            // The click is logged in finally, so it is recorded even when both
                            // attempts to open the site fail.
                            ServiceManager.DaldarenLogFrameworkAction(FnSort.点击交易平台, null);
                        }
                    }
                    catch (Exception ex)
                    {
                        ServiceManager.LogAndShow("打开交易平台网站失败", ex);
                    }
                }
            });
            ServiceManager.WorkBenchService.ToolPads.Add(new NavTool("同步企业库")
            {
                IcoImage = "同步企业库.png",
                Command = sender =>
                {
                    ((Func<object, object>)HtmlExpButtonHelper.ReadFunc("更新网络企业库")).Invoke(null);
                }
            });
            #endregion
        }
    }
}
