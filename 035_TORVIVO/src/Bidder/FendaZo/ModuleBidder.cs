/*
 * Sets up and maintains one bid project: CreateModel loads the data and structure caches, discards
 * a list cover that is older than the converted list PDF, starts the shared services and migrates
 * data saved by older versions. SyncDatasFrom fills the project either from a tender file alone or
 * from a tender file plus an unpacked earlier bid, then resets per-bid fields, rebuilds the
 * guarantee items, saves, and can export a helper folder. InitWorkBench refreshes output-file
 * marks, reacts to enterprise-library changes and builds the workbench pads and tools. All methods
 * read and write the shared DataModel.Current and StructureModel.Current, which CreateModel loads
 * through GCache before anything else touches them.
 */
using TORVIVO.CompanyPkg;
using TORVIVO.ComnBidderV5;
using TORVIVO.ComnBidderV5.Alvorio;
using TORVIVO.Framework;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.IO;
using DataModel = TORVIVO.Framework.DataModel<TORVIVO.ComnBidderV5.DModel>;
using StructureModel = TORVIVO.Framework.StructureModel<TORVIVO.ComnBidderV5.GModel>;

namespace TORVIVO.Bidder.FendaZo
{
    /// <summary>
    /// Solution module for this region and specialty, plugged into the framework by overriding the
    /// GTBSolutionBase hooks for model creation, data import, reporting and workbench setup.
    /// </summary>
    public class ModuleBidder : GTBSolutionBase
    {
        public override string Version
        {
            // Reports the version of the assembly that contains this class, not the host
            // application's version.
            get { return Assembly.GetExecutingAssembly().GetName().Version.ToString(); }
        }

        /// <summary>
        /// Runs in a fixed order: version gate, cache load, stale-cover cleanup, service init, then
        /// data migration. Failures in the first three steps abort the load. Migration failures are
        /// only logged.
        /// </summary>
        public override void CreateModel()
        {
            var pro = ServiceManager.SlnService.CurrentSln.Project;
            // Only exact string matches on these two version values are rejected, for either the
            // create or the update version. Any other version continues.
            if (pro.UpdateVers == "8.0.1041.7180" || pro.UpdateVers == "8.0.1041.7410" || pro.CreateVers == "8.0.1041.7180" || pro.CreateVers == "8.0.1041.7410")
                throw new Exception(" 因文件结构调整，请重新新建制作。");

            // Loads the data and structure models before the first read of DataModel.Current or
            // StructureModel.Current below.
            GCache.Init<DModel>();
            GCache.InitStructure<GModel>();

            HtmlModels.Init();

            try
            {
                // p1 is the PDF rendered from the cover HTML, and p2 is the converted
                // bill-of-quantities PDF. Both live under the 投标清单 folder of the work directory.
                var p1 = System.IO.Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "投标清单", "封面.html.pdf");
                var p2 = System.IO.Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "投标清单", "工程量清单_转换后.PDF");
                if (File.Exists(p2))
                {
                    // The check only runs while the cover is not marked as imported and both PDFs
                    // exist. SyncDatasFrom resets the flag to false when importing from a history
                    // bid.
                    if (!DataModel.Current.清单封面已导入 && File.Exists(p1))
                    {
                        var fi1 = new FileInfo(p1);
                        var fi2 = new FileInfo(p2);
                        // A converted list written later than the cover PDF means the cover is out
                        // of date. For example, p2 written at 10:05 and p1 at 10:00 triggers the
                        // cleanup. Equal times do not.
                        if (fi2.LastWriteTime > fi1.LastWriteTime)
                        {
                            GFileHelper.FileDelete(p1);

                            // Clears the user and source files of every cover and list segment in
                            // 编制清单, plus any generated output, so the list has to be imported
                            // again.
                            foreach (var item in StructureModel.Current.编制清单)
                            {
                                if (item.FileSegment is 清单封面节点) (item.FileSegment as 清单封面节点).ClearAndDeleteUserFileUserSourceFile();
                                if (item.FileSegment is 清单节点) (item.FileSegment as 清单节点).ClearAndDeleteUserFileUserSourceFile();
                                if (item.OutFile != null)
                                {
                                    item.OutFile?.ClearAndDeleteOutFile();
                                }
                            }

                            // The warning is shown from a background task that polls every 300 ms
                            // until the workbench reports IsInit, so the message cannot appear
                            // before the UI exists.
                            GTasker.Run(delegate
                            {
                                while (!ServiceManager.WorkBenchService.IsInit)
                                {
                                    System.Threading.Thread.Sleep(300);
                                }
                                GMessageHelper.ShowWarningInfo("检测到清单封面模板已更新，请重新导入清单。");
                            }, true);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure in the cover cleanup stops CreateModel. Only the original message
                // text is carried, after a fixed prefix.
                throw new Exception("清单模板操作异常：" + ex.Message.ToString());
            }

            //企业库
            G7BRIRALIN.Init();

            //通用投标节点业务逻辑
            G8ComnBidderV5.Init();

            //javascript业务扩展
            ServiceManager.g7JsAdapter.business = new JsBusinessAdapter();

            //检查模板版本
            try
            {
                // Items titled 封面 whose segment is not already a 清单封面节点 get a new cover segment.
                // It takes a DocumentID computed from the item and the cover HTML template, and
                // keeps the old segment's ZbTemplateMark.
                foreach (var item in StructureModel.Current.编制清单)
                {
                    if (item.Title != "封面")
                        continue;
                    if (item.FileSegment is 清单封面节点)
                    {
                        continue;
                    }
                    item.FileSegment = new 清单封面节点()
                    {
                        DocumentID = item.CalcDocumentID(),
                        Template = Path.Combine("投标清单", "封面.html"),
                        ZbTemplateMark = item.FileSegment.ZbTemplateMark
                    };
                }
                // Parses the stored update version for the migrations. A parse failure, like any
                // failure in the cover loop above, is caught below, logged and shown, and
                // CreateModel still returns normally.
                UpdateOldDatas(new Version(ServiceManager.SlnService.CurrentSln.Project.UpdateVers));
            }
            catch (Exception e)
            {
                ServiceManager.LogAndShow("数据兼容处理失败", e);
            }

        }
        /// <summary>
        /// Applies two independent migrations keyed on the version the project was last updated
        /// with. A version equal to a threshold still counts as old.
        /// </summary>
        private void UpdateOldDatas(Version slnver)
        {
            // The guarantee list is rebuilt when the project is old enough or holds fewer than 10
            // items. The rebuilt list has 11 items, so later loads skip this unless the version
            // check alone still applies. A 9-item list is rebuilt on any version.
            if (slnver <= new Version("8.0.1041.8330") || StructureModel.Current.保函信息.Count < 10)
            {
                DataModel.Current.保证金类型 = "";
                StructureModel.Current.保函信息.Clear();
                StructureModel.Current.保函信息.Add(new G8Item("保单号"));
                // Each tag is added to Last(), the item just appended, so every Add must stay
                // directly before its tag line.
                StructureModel.Current.保函信息.Last().Tags.Add(new Tag("AttributeBeiZhu", "bdbh"));
                StructureModel.Current.保函信息.Add(new G8Item("经办人姓名"));
                StructureModel.Current.保函信息.Last().Tags.Add(new Tag("AttributeBeiZhu", "jbrname"));
                StructureModel.Current.保函信息.Add(new G8Item("经办人电话"));
                StructureModel.Current.保函信息.Last().Tags.Add(new Tag("AttributeBeiZhu", "jbrtel"));
                StructureModel.Current.保函信息.Add(new G8Item("保证金金额/元"));
                StructureModel.Current.保函信息.Last().Tags.Add(new Tag("AttributeBeiZhu", "extbzj"));
                StructureModel.Current.保函信息.Add(new G8Item("保函费用/元"));
                StructureModel.Current.保函信息.Last().Tags.Add(new Tag("AttributeBeiZhu", "bhfy"));
                StructureModel.Current.保函信息.Add(new G8Item("单位名称"));
                StructureModel.Current.保函信息.Last().Tags.Add(new Tag("AttributeBeiZhu", "dwmc"));
                StructureModel.Current.保函信息.Add(new G8Item("保函编号"));
                StructureModel.Current.保函信息.Last().Tags.Add(new Tag("AttributeBeiZhu", "bhbh"));
                StructureModel.Current.保函信息.Add(new G8Item("出函机构"));
                StructureModel.Current.保函信息.Last().Tags.Add(new Tag("AttributeBeiZhu", "chjg"));
                StructureModel.Current.保函信息.Add(new G8Item("出函机构联系人（非必填）"));
                StructureModel.Current.保函信息.Last().Tags.Add(new Tag("AttributeBeiZhu", "chjglxr"));
                StructureModel.Current.保函信息.Add(new G8Item("出函机构联系电话（非必填）"));
                StructureModel.Current.保函信息.Last().Tags.Add(new Tag("AttributeBeiZhu", "chjglxdh"));
                StructureModel.Current.保函信息.Add(new G8Item("保函有效期/天"));
                StructureModel.Current.保函信息.Last().Tags.Add(new Tag("AttributeBeiZhu", "bhyxq"));
            }
            // Only the values 本票 and 其他 are reset to empty, and every other guarantee type is
            // kept. If the first migration ran, the field is already empty.
            if (slnver <= new Version("8.0.1041.13560"))
            {
                if (DataModel.Current.保证金类型 == "本票" || DataModel.Current.保证金类型 == "其他")
                {
                    DataModel.Current.保证金类型 = "";
                }
            }
        }

        /// <summary>
        /// 从招标文件或者历史投标文件导入数据
        /// </summary>
        /// <param name="zbfile">招标文件路径</param>
        /// <param name="hisfile">历史投标文件路径</param>
        public override void SyncDatasFrom(string zbfile, string bidder, string hisfile)
        {
            // Records which import path was taken, so the final usage log names the right action.
            bool bTenderFile = false;
            // The tender file is required on both paths. The history file is optional.
            if (!File.Exists(zbfile))
                throw new FileNotFoundException(string.Format("文件[{0}]不存在", Path.GetFileName(zbfile)));

            //导入招标文件数据库
            if (string.IsNullOrEmpty(hisfile) || !File.Exists(hisfile))
            {
                //直接导入招标文件
                new ZTReader_v3_0().ImportToDB(zbfile);
            }
            else
            {
                //导入招标文件
                if (!File.Exists(hisfile))
                    throw new FileNotFoundException(string.Format("文件[{0}]不存在", Path.GetFileName(hisfile)));
                bTenderFile = true;

                //解压标书文件
                var fdir = Path.Combine(ServiceManager.TempDatas, "his", MD5Helper.GetMD5FromString(hisfile));
                ZipHelper.UnZipFile(hisfile, fdir);
                var ir = JsonHelper.DeserializeObject<DModel>(File.ReadAllText(Path.Combine(fdir, "工程文件", "Data.json"), System.Text.Encoding.UTF8));


                // Each copied model file is followed by a re-init of its cache, so the current
                // models reflect the earlier bid's data before it is partly cleared below.
                if (File.Exists(Path.Combine(fdir, "工程文件", "BRIRALIN.xml")))
                {
                    GFileHelper.FileCopy(Path.Combine(fdir, "工程文件", "BRIRALIN.xml"), Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "BRIRALIN.xml"));
                    G7BRIRALIN.Init();
                }
                if (File.Exists(Path.Combine(fdir, "工程文件", "Data.json")))
                {
                    GFileHelper.FileCopy(Path.Combine(fdir, "工程文件", "Data.json"), Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "Data.json"));
                    GCache.Init<DModel>();
                }

                // The enterprise library, user file and output file folders are copied only when
                // present in the archive.
                if (Directory.Exists(Path.Combine(fdir, "工程文件", "企业库")))
                    GFileHelper.DirectoryCopy(Path.Combine(fdir, "工程文件", "企业库"), Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "企业库"));
                if (Directory.Exists(Path.Combine(fdir, "工程文件", "用户文件")))
                    GFileHelper.DirectoryCopy(Path.Combine(fdir, "工程文件", "用户文件"), Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "用户文件"));
                if (Directory.Exists(Path.Combine(fdir, "工程文件", "输出文件")))
                    GFileHelper.DirectoryCopy(Path.Combine(fdir, "工程文件", "输出文件"), Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "输出文件"));

                //清理工程文件中的引用
                DataModel.Current.保函申请编号 = "";
                DataModel.Current.保函支付凭证 = "";
                DataModel.Current.保函支付凭证原文件 = "";
                DataModel.Current.导出文件位置 = "";
                DataModel.Current.最后一次标书位置 = "";
                // Marking the cover as not imported lets the stale-cover check in CreateModel run
                // again for this project.
                DataModel.Current.清单封面已导入 = false;
                // The Q&A count restarts at zero because the tender file is imported afresh next.
                DataModel.Current.答疑次数 = 0;

                //导入招标文件
                new ZTReader_v3_0().ImportToDB(zbfile);
                //初始化或者刷新工程量清单数据
                BQItemHelper.InitBQItemData();

                //根据历史投标文件的结构，处理打包数据
                if (File.Exists(Path.Combine(fdir, "工程文件", "Structure.xml")))
                {
                    // Uses the earlier bid's structure to decide which carried-over values to
                    // blank. Every guarantee field it names is cleared. An opening item present in
                    // both is cleared when its text, DW tag or Type tag differ, and items absent
                    // from the old structure keep their values.
                    var infos = XmlHelper.LoadFromXml<GModel>(Path.Combine(fdir, "工程文件", "Structure.xml"));
                    foreach (var iff in infos.保函信息)
                    {
                        // DataModel is indexed by the item name, so each name maps directly to a
                        // stored value.
                        DataModel.Current[iff.Name] = "";
                    }
                    foreach (var item in StructureModel.Current.开标信息)
                    {
                        if (!infos.开标信息.Contains(p => p.Name == item.Name))
                            continue;
                        var buf = infos.开标信息.First(p => p.Name == item.Name);
                        if (item.Text != buf.Text || item.Tags.TagValue("DW") != buf.Tags.TagValue("DW") || item.Tags.TagValue("Type") != buf.Tags.TagValue("Type"))
                        {
                            DataModel.Current[item.Name] = "";
                        }
                    }
                }

                //清理生成文件、生成清单
                foreach (var item in StructureModel.Current.编制文件.ToArray())
                {
                    // Nodes without an output are skipped. Only outputs that actually have a file
                    // are deleted.
                    if (item.OutFile == null)
                    {
                        continue;
                    }
                    if (item.OutFile != null && item.OutFile.HasOutFile)
                        item.OutFile.ClearAndDeleteOutFile();
                }
                // Iterates over a snapshot because clearing outputs and user files may change the
                // live collection. Only PDF segments that hold a user file lose it.
                foreach (var item in StructureModel.Current.编制清单.ToArray())
                {
                    if (item.OutFile != null && item.OutFile.HasOutFile)
                        item.OutFile.ClearAndDeleteOutFile();
                    if (item.FileSegment != null && item.FileSegment is PDF节点 && (item.FileSegment as PDF节点).HasUserFile)
                        (item.FileSegment as PDF节点).ClearAndDeleteUserFileUserSourceFile();
                }
            }

            //更新编制文件最后一个的状态
            var pageNodeView = StructureModel<GModel>.Current.编制文件.SortByCatalog().FirstOrDefault(p => p.Tags.TagValue("DisplayType") == "-1" && p.Tags.TagValue("FileLx") == "-1" && !p.HasChild);
            // Shows the add button on the first node in catalog order that is a leaf with
            // DisplayType and FileLx both "-1". If no node matches, nothing changes.
            // ImportAndUpdateDY repeats the same step.
            if (pageNodeView != null)
            {
                pageNodeView.AndNodeButtonVisible = true;
            }

            //清理投标人
            DataModel.Current.投标人 = bidder;
            // Runs after the bidder is set on both import paths, so list and pricing fields never
            // carry over from the tender or an earlier bid.
            Clear_UNeed_Data();

            // Unlike UpdateOldDatas, this always rebuilds the same 11 guarantee items, discarding
            // any earlier structure.
            StructureModel.Current.保函信息.Clear();
            StructureModel.Current.保函信息.Add(new G8Item("保单号"));
            StructureModel.Current.保函信息.Last().Tags.Add(new Tag("AttributeBeiZhu", "bdbh"));
            StructureModel.Current.保函信息.Add(new G8Item("经办人姓名"));
            StructureModel.Current.保函信息.Last().Tags.Add(new Tag("AttributeBeiZhu", "jbrname"));
            StructureModel.Current.保函信息.Add(new G8Item("经办人电话"));
            StructureModel.Current.保函信息.Last().Tags.Add(new Tag("AttributeBeiZhu", "jbrtel"));
            StructureModel.Current.保函信息.Add(new G8Item("保证金金额/元"));
            StructureModel.Current.保函信息.Last().Tags.Add(new Tag("AttributeBeiZhu", "extbzj"));
            StructureModel.Current.保函信息.Add(new G8Item("保函费用/元"));
            StructureModel.Current.保函信息.Last().Tags.Add(new Tag("AttributeBeiZhu", "bhfy"));
            StructureModel.Current.保函信息.Add(new G8Item("单位名称"));
            StructureModel.Current.保函信息.Last().Tags.Add(new Tag("AttributeBeiZhu", "dwmc"));
            StructureModel.Current.保函信息.Add(new G8Item("保函编号"));
            StructureModel.Current.保函信息.Last().Tags.Add(new Tag("AttributeBeiZhu", "bhbh"));
            StructureModel.Current.保函信息.Add(new G8Item("出函机构"));
            StructureModel.Current.保函信息.Last().Tags.Add(new Tag("AttributeBeiZhu", "chjg"));
            StructureModel.Current.保函信息.Add(new G8Item("出函机构联系人（非必填）"));
            StructureModel.Current.保函信息.Last().Tags.Add(new Tag("AttributeBeiZhu", "chjglxr"));
            StructureModel.Current.保函信息.Add(new G8Item("出函机构联系电话（非必填）"));
            StructureModel.Current.保函信息.Last().Tags.Add(new Tag("AttributeBeiZhu", "chjglxdh"));
            StructureModel.Current.保函信息.Add(new G8Item("保函有效期/天"));
            StructureModel.Current.保函信息.Last().Tags.Add(new Tag("AttributeBeiZhu", "bhyxq"));
            //保存初始化数据
            ServiceManager.SlnService.CurrentSln.SaveData();
            //打包初始化数据
            if (!Directory.Exists(Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "Datas")))
            {
                // The Datas snapshot is made only when that folder does not exist yet, so later
                // imports keep the first copies. It runs after SaveData, so the copies reflect the
                // saved state.
                if (File.Exists(Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "BRIRALIN.xml")))
                    GFileHelper.FileCopy(Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "BRIRALIN.xml"),
                        Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "Datas", "BRIRALIN.xml"));
                if (File.Exists(Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "Data.json")))
                    GFileHelper.FileCopy(Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "Data.json"),
                        Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "Datas", "Data.json"));
                if (File.Exists(Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "Structure.xml")))
                    GFileHelper.FileCopy(Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "Structure.xml"),
                        Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "Datas", "Structure.xml"));
            }

            //导出文件
            var isExportFiles = IniHelper.Get(ServiceManager.SYSTEM_INI, "IsExportTenderFlies", false);
            // Export is opt-in through the system ini and defaults to off when the key is missing.
            if (isExportFiles)
            {
                ExportFiles();
            }

            //保存SLN文件
            GTasker.Run(() => ServiceManager.SlnService.SaveSln(), false);

            // Region and specialty names are logged as plain text. Project and section identifiers
            // are encrypted before being reported.
            Dictionary<string, string> fparams = new Dictionary<string, string>();
            fparams.Add("地区", ServiceManager.Region.地区.名称.ToString());
            fparams.Add("专业", ServiceManager.Region.专业.名称.ToString());
            fparams.Add("项目名称", SecurityHelper.GEBEncryptString(DataModel.Current.项目名称));
            fparams.Add("项目编号", SecurityHelper.GEBEncryptString(DataModel.Current.项目编号));
            fparams.Add("标段名称", SecurityHelper.GEBEncryptString(DataModel.Current.标段名称));
            fparams.Add("标段编号", SecurityHelper.GEBEncryptString(DataModel.Current.标段编号));
            // Logs a history-bid import or a tender-file import, depending on which branch ran.
            ServiceManager.DaldarenLogFrameworkAction((bTenderFile ? FnSort.从历史标书导入 : FnSort.从招标文件导入), fparams);
        }

        /// <summary>
        /// 清理不需要的数据库项目
        /// </summary>
        private void Clear_UNeed_Data()
        {
            // Blanks fields that belong to a specific bid, such as price, list cover details and
            // preparer, so the next bid cannot inherit them.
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
        /// 创建一个辅助投标文件制作的导出文件夹
        /// </summary>
        private void ExportFiles()
        {
            // Any failure is logged and shown but not rethrown, so the import still finishes. A
            // partly filled folder may remain.
            try
            {
                //创建导出文件夹
                var zipFile = Path.Combine(Path.GetDirectoryName(ServiceManager.SlnService.CurrentSln.FullName), string.Format("{0}-招文及模板-[{1}]", DataModel.Current.标段名称.ToSafeFileName(' '), DateTime.Now.ToString("yyyy-M-d HH：mm：ss")));
                // The folder name combines the section name with a year-month-day
                // hours：minutes：seconds stamp that uses full-width colons. Any existing folder
                // with the same name is removed first.
                GFileHelper.DirectoryDelete(zipFile);
                GFileHelper.DirectoryCreate(zipFile);
                ServiceManager.LogAction((int)FnSort.打包招标书模板文件, FnSort.打包招标书模板文件.Name(), new Dictionary<string, string>() { { "目标文件夹", zipFile } });
                // Saves the export path on the project. A later history import clears it.
                DataModel.Current.导出文件位置 = zipFile;
                //获取当前工程模型目录
                var workdir = ServiceManager.SlnService.CurrentSln.WorkDir;

                foreach (var item in DataModel.Current.招标文件集)
                {
                    // Tender, Q&A and attachment files go to a 招标文件 subfolder when their menu
                    // title is 招标文件, and to 答疑文件 otherwise. List files go to 工程量清单. Other file
                    // types are not exported.
                    switch (item.类型)
                    {
                        case EFileSort.招标文件:
                        case EFileSort.答疑正文:
                        case EFileSort.招标附件:
                            GFileHelper.FileCopy(Path.Combine(workdir, item.路径),
                                Path.Combine(zipFile, item.一级菜单标题,
                                    item.一级菜单标题 == "招标文件" ? "招标文件" : "答疑文件", Path.GetFileName(item.路径)));
                            break;
                        case EFileSort.清单正文:
                        case EFileSort.清单附件:
                            GFileHelper.FileCopy(Path.Combine(workdir, item.路径),
                                Path.Combine(zipFile, item.一级菜单标题,
                                    "工程量清单", Path.GetFileName(item.路径)));
                            break;
                    }
                }
                foreach (var item in StructureModel.Current.编制文件)
                {
                    // Only PDF segments produce templates. Every other segment kind is skipped.
                    if (item.FileSegment == null || !(item.FileSegment is PDF节点))
                        continue;
                    var pdfnode = (item.FileSegment as PDF节点);
                    // Falls back to template.docx from the executable folder when the node has no
                    // template. The copy is named DocumentID plus the source extension, so an ID
                    // of X01 with the fallback gives X01.docx.
                    string sfile = pdfnode.HasTemplateFile() ? pdfnode.TemplateFilePath() : Path.Combine(ServiceManager.ExesRoot, "template.docx");
                    var fname = string.Format("{0}{1}", pdfnode.DocumentID, Path.GetExtension(sfile));
                    // Technical-bid templates are grouped in a subfolder named by the parent
                    // node's computed DocumentID. All others sit directly in 投标文件模板.
                    if (pdfnode is 技术标节点)
                    {
                        var pitem = StructureModel.Current.编制文件.FindParent(item);
                        GFileHelper.FileCopy(sfile, Path.Combine(zipFile,
                            "投标文件模板",
                            pitem.CalcDocumentID(),
                            fname));
                    }
                    else
                        GFileHelper.FileCopy(sfile, Path.Combine(zipFile, "投标文件模板", fname));
                }
            }
            catch (Exception e)
            {
                ServiceManager.LogAndShow(e);
            }
        }

        /// <summary>
        /// 上报项目概览数据
        /// </summary>
        public override void LoadDaldarenData()
        {
            //项目概览
            var param = new Dictionary<string, string>();
            // The project GUID and tender file location are sent as they are. The project and
            // section fields are encrypted before reporting.
            param.Add("N0001", ServiceManager.SlnService.CurrentSln.Project.GUID);
            param.Add("N0002", DataModel.Current.招标文件位置);
            param.Add("N0003", SecurityHelper.GEBEncryptString(DataModel.Current.项目编号));
            param.Add("N0004", SecurityHelper.GEBEncryptString(DataModel.Current.项目名称));
            param.Add("N0005", SecurityHelper.GEBEncryptString(DataModel.Current.标段编号));
            param.Add("N0006", SecurityHelper.GEBEncryptString(DataModel.Current.标段名称));
            ServiceManager.DaldarenLogFrameworkAction(FnSort.项目概览, param);
        }

        public override void ImportAndUpdateDY(string file)
        {
            // After the Q&A import updates the model, the add-button rule from SyncDatasFrom is
            // applied again.
            new ZTReader_v3_0().ImportAndUpdateDY(file);
            var pageNodeView = StructureModel<GModel>.Current.编制文件.SortByCatalog().FirstOrDefault(p => p.Tags.TagValue("DisplayType") == "-1" && p.Tags.TagValue("FileLx") == "-1" && !p.HasChild);
            if (pageNodeView != null)
            {
                pageNodeView.AndNodeButtonVisible = true;
            }
        }

        /// <summary>
        /// 定制投标工作台
        /// </summary>
        public override void InitWorkBench()
        {
            //填充投标人信息
            StructureModel.Current.省编号 = "320000";
            // These fixed codes are written every time the workbench is built, overwriting any
            // stored values.
            StructureModel.Current.市编号 = "320600";
            StructureModel.Current.平台编码 = "GEB0002";
            foreach (var item in StructureModel<GModel>.Current.开标信息)
            {
                // Opening items with no unit take the value of their DW tag.
                if (string.IsNullOrEmpty(item.Unit))
                    item.Unit = item.Tags.FirstOrDefault(p => p.Key == "DW").Value;
            }

            // For each generated file: if its node tree has errors, the output is deleted. If no
            // segment in the tree changed after the output, the FileMark is refreshed. Otherwise
            // it is left as is. For example, output ticks 100 and one segment at 120 give a count
            // of 1, so neither branch applies.
            foreach (var item in StructureModel<GModel>.Current.编制文件.ToArray())
            {
                if (item.OutFile == null)
                {
                    continue;
                }
                if (StructureModel<GModel>.Current.编制文件.FindNodeTree(item).Sum(p => p.SumErrorCount()) > 0)
                {
                    item.OutFile?.ClearAndDeleteOutFile();
                    continue;
                }
                if (StructureModel<GModel>.Current.编制文件.FindNodeTree(item).Count(p => p.FileSegment != null && p.FileSegment.Documents.UpdateTicks > item.OutFile.Documents.UpdateTicks) == 0)
                {
                    item.OutFile.Documents.FileMark = StructureModel.Current.编制文件.CalcNodeTreeFileMark(item);
                    continue;
                }
            }

            // Same pass for the list tree, except that errors only skip the node and do not delete
            // its output.
            foreach (var item in StructureModel<GModel>.Current.编制清单.ToArray())
            {
                if (item.OutFile == null)
                {
                    continue;
                }
                if (StructureModel<GModel>.Current.编制清单.FindNodeTree(item).Sum(p => p.SumErrorCount()) > 0)
                {
                    continue;
                }
                if (StructureModel<GModel>.Current.编制清单.FindNodeTree(item).Count(p => p.FileSegment != null && p.FileSegment.Documents.UpdateTicks > item.OutFile.Documents.UpdateTicks) == 0)
                {
                    item.OutFile.Documents.FileMark = StructureModel.Current.编制清单.CalcNodeTreeFileMark(item);
                    continue;
                }
            }

            // The handler is attached to a static event each time InitWorkBench runs. It only
            // reacts to the enterprise-library change notification.
            DataBaseModel.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == "RaiseBRIRALINChanged")
                {
                    if (ServiceManager.Region.专业标识 == "江苏南通.房建市政.南通施工招标文件无范本新（AI）")
                    {
                        BRIRALINDownFilesHelper.DownLoadFiles();
                    }
                    // Project leader names are joined with "；", so A and B give "A；B". The MD5
                    // comparison writes the field only when the list changed. An empty or null
                    // list leaves both fields untouched.
                    var persons = G7BRIRALIN.企业.ReadSelect(p => p.项目负责人);
                    var t = persons?.Select(p => string.Format("{0}", p.姓名));
                    if (t != null && t.Count() > 0)
                    {
                        var buffer = t.Join("；");
                        var hash = MD5Helper.GetMD5FromString(buffer);
                        if (DataModel.Current.项目负责人Hash != hash)
                        {
                            DataModel.Current.项目负责人Hash = hash;
                            DataModel.Current.项目负责人 = buffer;
                        }
                    }
                }
            };

            // Set before the pads are built, so every later conversion, including the signature
            // step, uses link-code replacement.
            ConvertFilesHelper.IsReplaceLinkCode = true;

            //构造投标工作台
            //1、招标信息
            if (string.IsNullOrEmpty(DataModel.Current.答疑文件标识))
            {
                ServiceManager.WorkBenchService.FlowPads.Add(new NavFlow("招标信息", new PM_招标信息页面()) { IcoImage = "招标信息", Status = -1 });
            }
            else
            {
                ServiceManager.WorkBenchService.FlowPads.Add(new NavFlow("招标信息", new PM_招标信息列表页面()) { IcoImage = "招标信息", Status = -1 });
            }
            //2、编制文件
            ServiceManager.WorkBenchService.FlowPads.Add(new NavFlow("编制文件", new PM_范本编制页面()) { IcoImage = "编制文件" });
            //3、编制清单
            ServiceManager.WorkBenchService.FlowPads.Add(new NavFlow("编制清单", new PM_清单编制页面()) { IcoImage = "编制清单", Visible = (() => StructureModel.Current.编制清单.Count > 0) });
            //4、投标信息
            ServiceManager.WorkBenchService.FlowPads.Add(new NavFlow("投标信息", new PM_投标信息页面()) { IcoImage = "投标信息" });
            //5、文件签章
            ServiceManager.WorkBenchService.FlowPads.Add(new NavFlow("签章", new PM_文件签章页面())
            {
                IcoImage = "签章",
                Command = (sender) =>
                {
                    try
                    {
                        // Nothing happens unless a signature is selected. Conversion then runs in
                        // a progress task.
                        if (GSignature.SelectSignature())
                        //发起转换  
                        {
                            var task = G7ProgressBarTasker.Start((pbar) =>
                            {
                                try
                                {
                                    pbar.SetPercent(5, "正在转换文件");
                                    ConvertFilesHelper.RunConvert(pbar);
                                }
                                catch (G7MergePdfException mg)
                                {
                                    // Conversion errors are caught inside the task, so it still
                                    // completes and the continuation below opens the page even
                                    // after a failed conversion.
                                    ServiceManager.LogAndShow(mg, $"转换文件失败，{mg.MergePath} {mg.Message}，请替换后重新签章！");
                                }
                                catch (Exception exx)
                                {
                                    ServiceManager.LogAndShow("转换文件失败", exx);
                                }
                            }, "Signature");
                            //转换成功后打开页面
                            task?.ContinueWith(a => GApplication.Invoke(() => ServiceManager.WorkBenchService.OpenPage(sender)));
                        }
                    }
                    catch (Exception ex)
                    {
                        ServiceManager.LogAndShow("签章失败", ex);
                    }
                }
            });
            //6、生成文件
            ServiceManager.WorkBenchService.FlowPads.Add(new NavFlow("生成文件", new PM_标书生成页面()) { IcoImage = "生成文件", Enabled = () => ServiceManager.ErrorCount == 0, Status = -1 });

            //构造常用工具
            //1.1 交易平台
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
                                // Tries the named browser first and, if starting it throws, opens
                                // the address with the system default handler.
                                System.Diagnostics.Process.Start("iexplore.exe", ServiceManager.Region.交易平台地址);
                            }
                            catch
                            {
                                System.Diagnostics.Process.Start(ServiceManager.Region.交易平台地址);
                            }
                        }
                        finally
                        {
                            // The usage log in finally runs whether or not either launch
                            // succeeded. Any exception left over, including from the log, is shown
                            // by the outer catch.
                            ServiceManager.DaldarenLogFrameworkAction(FnSort.打开交易平台);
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
                Command = (sender) =>
                {
                    // Confirmation is asked only when an enterprise is already loaded. With none,
                    // the download starts directly.
                    bool doBriralin = true;
                    //同步前询问当前企业是否确认
                    if (G7BRIRALIN.企业.Count > 0)
                        doBriralin = Application.Current.Dispatcher.Invoke(()=>
                        {
                                // Dialogs are shown through the dispatcher so they run on the UI
                                // thread even when the command is invoked elsewhere.
                                return GMessageHelper.ShowDialogWithBg(new frmConfirm());
                        });

                    if (doBriralin)
                    {
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            return GMessageHelper.ShowDialogWithBg(new ProcessOfDownData());
                        });
                    }
                    else
                    {
                        return;
                    }
                }
            }); 

            // Debug tool that clears every stored output document, so signing and conversion start
            // over.
            ServiceManager.WorkBenchService.DebugTools.Add(
                new NavTool("重新签章") { Command = (sender) => { DataModel.Current.OutDocuments.Clear(); GMessageHelper.ShowSuccessInfo("重置完成"); } });
        }
    }
}
