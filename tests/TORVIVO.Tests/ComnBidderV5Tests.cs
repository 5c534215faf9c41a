using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using TORVIVO.ComnBidderV5;
using TORVIVO.Framework;
using Xunit;

namespace TORVIVO.Tests
{
    /// <summary>
    /// 041: a made-up tender file of each reader format becomes a project, and the validation rules reject a bad field.
    /// Projects are made through a real region's module and template (NewSln): VeltaBex (013) for TorleTo files,
    /// DalviTix (008) for Alvorio files; the formats of the regions of other families are read into a new DalviTix
    /// project with emptied models (the reader's ImportToDB on a new solution).
    /// </summary>
    public class ComnBidderV5Tests : IDisposable
    {
        internal const string DalviTix = "DalviTix.房建市政.施工";
        internal const string VeltaBex = "VeltaBex.水利.施工";
        readonly string temp = Path.Combine(Path.GetTempPath(), "c41" + Guid.NewGuid().ToString("N"));

        public ComnBidderV5Tests()
        {
            Directory.CreateDirectory(temp);
        }

        public void Dispose()
        {
            try { Directory.Delete(temp, true); } catch { }
        }

        /// <summary>A new project (dir\工程.GTB8) of the region from its tender file, through the region's add-in, module and template.</summary>
        internal static void NewProject(string dir, string region, string zbfile, string bidder = "投标人")
        {
            ServiceManager.Init(ESolutionSort.Solution);
            var file = Path.Combine(dir, "工程.GTB8");
            ServiceManager.SlnService.NewSln(file, ServiceManager.DicRegions[region], zbfile, bidder, null);
            // The modules save the new project once more on a thread of their own: waited for, so that it saves no later change.
            var saved = File.GetLastWriteTimeUtc(file);
            for (var i = 0; i < 40 && File.GetLastWriteTimeUtc(file) == saved; i++) System.Threading.Thread.Sleep(50);
        }

        /// <summary>A new DalviTix project whose models start empty, for a reader of another family's format.</summary>
        void NewProject()
        {
            NewProject(temp, DalviTix, AlvorioTender(temp));
            UsePartModels();
        }

        /// <summary>Makes the open solution's data and structure models the part's, empty.</summary>
        internal static void UsePartModels()
        {
            foreach (var file in new[] { GCache.DataFileName, GCache.StructureFileName })
                File.Delete(Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, file));
            GCache.Init<DModel>();
            GCache.InitStructure<GModel>();
        }

        /// <summary>A zip of the given entries (name → content).</summary>
        internal static byte[] Zip(Dictionary<string, string> entries)
        {
            using (var ms = new MemoryStream())
            {
                using (var zip = new ZipArchive(ms, ZipArchiveMode.Create, true, Encoding.UTF8))
                    foreach (var e in entries)
                        using (var w = new StreamWriter(zip.CreateEntry(e.Key).Open(), new UTF8Encoding(false)))
                            w.Write(e.Value);
                return ms.ToArray();
            }
        }

        /// <summary>A bill of quantities (JingJiBiao): one 单项工程 with one 单位工程 and one item; prices and the total only in a bid's.</summary>
        internal static string Bill(string prices = null, string total = null)
        {
            return "<?xml version=\"1.0\" encoding=\"utf-8\"?><JingJiBiao Xmmc=\"测试桥梁\">" + (total == null ? "" : "<TouBiaoXx Tbzj=\"" + total + "\"/>")
                + "<Dxgcxx Dxgcbh=\"01\" Dxgcmc=\"主桥\"" + (total == null ? "" : " Je=\"" + total + "\"") + "><Dwgcxx Dwgcmc=\"土建\"><Qdxm><QdBt Mc=\"土石方\">"
                + "<Qdmx Qdbm=\"010101001001\" Mc=\"挖土方\" Xmtz=\"一类土\" Dw=\"m3\" Sl=\"100\" " + prices + "/></QdBt></Qdxm></Dwgcxx></Dxgcxx></JingJiBiao>";
        }

        /// <summary>
        /// An Alvorio tender file (DalviTix's format): the ZBFile XML carrying the tenderee's public key and the base64 zip of
        /// PBZB.xml (project, tender documents with the bill, one bid chapter, the priced bill, the further chapters
        /// given as TBFileMx elements, one opening item).
        /// </summary>
        internal static string AlvorioTender(string dir, string publicKey = "", string chapters = "")
        {
            var chapter = Convert.ToBase64String(Encoding.UTF8.GetBytes("%PDF-1.4 投标函格式"));
            var pbzb = "<XiangMuInfo XiangMuBM=\"XM-03\" XiangMuMC=\"测试桥梁\" BiaoDuanBM=\"BD-03\" BiaoDuanMC=\"三标段\" JianSheDW=\"交通局\" UseZBTempName=\"施工范本\">"
                + "<BiaoShu><ZBFileTender><ZBFile TenderLx=\"1\" FileName=\"招标文件正文\" TenderName=\"zb.pdf\"/><ZBFile TenderLx=\"99\" FileName=\"招标清单\" TenderName=\"zbqd.xml\"/></ZBFileTender>"
                + "<PFMethod><PBBFSet PBBFName=\"综合评估法\" TechAB=\"0\"/></PFMethod>"
                + "<TBFileTender><TBFileMx FileCatalog=\"1\" FileName=\"投标函\" FileLx=\"1\" DisplayType=\"2\" IsNeedQianZhang=\"1\" FileBase64=\"" + chapter + "\"/>"
                + "<TBFileMx FileCatalog=\"2\" FileName=\"已标价工程量清单\" FileLx=\"3\" DisplayType=\"3\"/>" + chapters + "</TBFileTender></BiaoShu>"
                + "<JingJiBiao><KBInfo><KBInfoMX MC=\"投标总价\" AttributeBeiZhu=\"Tbzj\" DW=\"元\"/></KBInfo></JingJiBiao></XiangMuInfo>";
            var zip = Convert.ToBase64String(Zip(new Dictionary<string, string> { ["PBZB.xml"] = pbzb, ["zb.pdf"] = "%PDF-1.4 正文", ["zbqd.xml"] = Bill() }));
            var file = Path.Combine(dir, "招标.DTZB");
            File.WriteAllText(file, "<ZBFile><ZBGuid>G-03</ZBGuid><BiaoDuanNo>BD-03</BiaoDuanNo><BiaoDuanName>三标段</BiaoDuanName><ZBREncryptPublicKey>" + publicKey
                + "</ZBREncryptPublicKey><ZBFileContent>" + zip + "</ZBFileContent></ZBFile>", Encoding.UTF8);
            return file;
        }

        /// <summary>
        /// A TorleTo tender file (VeltaBex's format): a zip stored byte-reversed, with the menus, their PDFs and templates,
        /// the original copies asked for, the project, the evaluation method, the opening items and the tender bill (a bill
        /// chapter to price it if asked; the 投标函 and a 授权书 as chapters of a heading if asked).
        /// </summary>
        internal static string TorleToTender(string dir, bool billChapter = false, bool nested = false)
        {
            var bytes = Zip(new Dictionary<string, string>
            {
                ["Menu.xml"] = "<root><menu name=\"招标公告\" form=\"frmFile\" pdf=\"gg.pdf\"/><menu name=\"工程量清单\" form=\"frmQingDan\" pdf=\"qd.pdf\"/></root>",
                ["Pdf/gg.pdf"] = "%PDF-1.4 公告",
                ["Pdf/qd.pdf"] = "%PDF-1.4 清单",
                ["TenderMenu.xml"] = "<root>" + (nested ? "<menu name=\"商务文件\"><child name=\"投标函\" form=\"frmLoadDoc\" file=\"tbh.docx\" pdf=\"tbh.pdf\"/>"
                    + "<child name=\"授权书\" form=\"frmLoadDoc\" file=\"tbh.docx\" pdf=\"sq.pdf\"/></menu>" : "<menu name=\"投标函\" form=\"frmLoadDoc\" file=\"tbh.docx\" pdf=\"tbh.pdf\"/>")
                    + "<menu name=\"证明材料\" form=\"frmCopyFile\"/>"
                    + (billChapter ? "<menu name=\"已标价工程量清单\" form=\"frmQingDan\" pdf=\"qd.pdf\"/>" : "") + "</root>",
                ["Xml/CopyFile.xml"] = "<root><field name=\"营业执照\"/></root>",
                ["Xml/CopyFileZGSC.xml"] = "<root/>",
                ["Doc/tbh.docx"] = "投标函模板",
                ["Xml/ProMenu.xml"] = "<root><field name=\"项目编码\">XM-01</field><field name=\"项目名称\">测试大楼</field>"
                    + "<field name=\"标段编号\">BD-01</field><field name=\"标段名称\">一标段</field><field name=\"建设单位\">建设方</field></root>",
                ["Xml/MethodSettingPage.xml"] = "<root><node ismingan=\"2\"/></root>",
                ["Xml/TenderInfo.xml"] = "<root><field key=\"tenderPrice\" name=\"总价\" custom=\"true\">100</field><field key=\"margin\" name=\"保证金\" custom=\"true\"/></root>",
                ["Xml/ZtbAttachment.xml"] = "<root><field name=\"清单ZB\" file=\"Xml/zbqd.xml\"/></root>",
                ["Xml/zbqd.xml"] = Bill(),
            });
            Array.Reverse(bytes);
            var file = Path.Combine(dir, "招标.zbs");
            File.WriteAllBytes(file, bytes);
            return file;
        }

        /// <summary>A SelleTra package: the 电子招标正文 XML (its 数据项子目 values) and PDF, plus a 补正说明文件 folder for a clarification.</summary>
        string SelleTraPackage(string name, string 报建编号, bool clarification)
        {
            var items = new Dictionary<string, string> { ["报建编号"] = 报建编号, ["项目名称"] = "测试学校", ["标段号"] = "BD-02", ["标段名称"] = "二标段", ["招标人"] = "教育局" };
            var xml = "<招标文件 文件生成时间=\"2026-01-02T10:00:00\"><正文>" + string.Concat(items.Select(p => "<数据项子目 数据项名称=\"" + p.Key + "\">" + p.Value + "</数据项子目>")) + "</正文></招标文件>";
            var entries = new Dictionary<string, string> { ["电子招标正文/XXzb.xml"] = xml, ["电子招标正文/XXzb.pdf"] = "%PDF-1.4 正文", ["工程量清单/XXzbqd.xml"] = "<JingJiBiao/>" };
            if (clarification) entries["补正说明文件/说明.pdf"] = "%PDF-1.4 补正";
            var file = Path.Combine(temp, name);
            File.WriteAllBytes(file, Zip(entries));
            return file;
        }

        [Fact]
        public void SelleTraTenderFileBecomesProjectAndTakesItsClarification()
        {
            var zbfile = SelleTraPackage("招标.ZBF", "BJ-02", false);
            NewProject();
            // The region whose module reads this format (036 GalnoVan), as its shipped add-in describes it.
            ServiceManager.Region = ServiceManager.DicRegions["上海市.建设工程.施工"];
            var reader = new TORVIVO.ComnBidderV5.SelleTra.ZTReader_v1_0();

            reader.ImportToDB(zbfile);

            var data = DataModel<DModel>.Current;
            Assert.Equal("测试学校", data.项目名称);
            Assert.Equal("教育局", data.招标人);
            Assert.Equal(new[] { EFileSort.招标正文, EFileSort.清单附件 }, data.招标文件集.Select(p => p.类型).ToArray());
            Assert.EndsWith("招标工程量清单.xml", data.招标文件集[1].路径);
            Assert.All(data.招标文件集, p => Assert.True(File.Exists(p.FilePath())));

            // A clarification of another project, and the tender package itself, are refused; the project's own is added.
            Assert.Equal("非本项目答疑文件，无法导入", Assert.Throws<Exception>(() => reader.ImportAndUpdateDY(SelleTraPackage("他项目.DY", "BJ-99", true))).Message);
            Assert.Equal("该文件已存在，不能重复导入！", Assert.Throws<Exception>(() => reader.ImportAndUpdateDY(zbfile)).Message);
            reader.ImportAndUpdateDY(SelleTraPackage("答疑.DY", "BJ-02", true));
            Assert.Equal(1, data.答疑次数);
            var added = data.招标文件集.Where(p => p.一级菜单标题 == "答疑文件(第1次导入)").ToList();
            Assert.Contains(added, p => p.类型 == EFileSort.答疑正文 && File.Exists(p.FilePath()));
        }

        [Fact]
        public void AlvorioV3TenderFileBecomesProject()
        {
            NewProject();
            var zbfile = AlvorioTender(temp);

            new TORVIVO.ComnBidderV5.Alvorio.ZTReader_v3_0().ImportToDB(zbfile);

            var data = DataModel<DModel>.Current;
            var structure = StructureModel<GModel>.Current;
            Assert.Equal("测试桥梁", data.项目名称);
            Assert.Equal("综合评估法", data.评标办法名称);
            Assert.Equal("G-03", data.招标文件标识);
            Assert.Equal(new[] { EFileSort.招标正文, EFileSort.清单附件 }, data.招标文件集.Select(p => p.类型).ToArray());
            Assert.All(data.招标文件集, p => Assert.True(File.Exists(p.FilePath())));
            Assert.Equal("投标总价", Assert.Single(structure.开标信息).Text);
            var letter = Assert.Single(structure.编制文件);
            Assert.IsType<PDF节点>(letter.FileSegment);
            Assert.StartsWith("%PDF", File.ReadAllText(letter.FileSegment.TemplateFilePath()));
            Assert.True(letter.OutFile.IsNeedSignature);
            Assert.Contains(structure.签章文件, p => p.Title == "投标函" && p.OutFile == letter.OutFile);
        }

        /// <summary>A Braletor package: structure.xml naming the data interface, the tender PDF and the bill; Project.xml; one section with one chapter, one opening item and a bill.</summary>
        string BraletorPackage(string name = "招标.BLZB", bool twoBills = false)
        {
            var zt = "<项目信息 招标项目编号=\"XM-04\" 招标项目名称=\"测试隧道\" 范本模板名称=\"隧道范本\">"
                + "<标段信息 标段编号=\"BD-04\" 标段名称=\"四标段\" 清单类型=\"2\" 评标办法模板名称=\"经评审的最低投标价法\" 是否接受联合体=\"true\">"
                + "<投标文件信息 信封=\"1\"><投标文件格式 文件节点名称=\"投标函\" 文件节点类型=\"1\" 文件路径=\"tbh.pdf\" 投标人是否必须签章=\"true\" 文件类型=\"4\"/></投标文件信息>"
                + "<开标一览表组成><开标一览表 信封=\"1\"><明细 明细序号=\"1\" 明细名称=\"投标报价\" 明细单位=\"元\"/></开标一览表></开标一览表组成>"
                + "<招标清单文件><清单文件信息列表 文件名称=\"招标清单\" 文件路径=\"qd.xml\" 文件类型=\"2\"/>"
                + (twoBills ? "<清单文件信息列表 文件名称=\"招标清单二\" 文件路径=\"qd2.xml\" 文件类型=\"2\"/>" : "") + "</招标清单文件></标段信息></项目信息>";
            var file = Path.Combine(temp, name);
            var files = new Dictionary<string, string>
            {
                ["structure.xml"] = "<文件组成><文件 文件标识=\"1\" 文件路径=\"zt.xml\"/><文件 文件标识=\"2\" 文件名称=\"招标文件.pdf\" 文件路径=\"zb.pdf\"/><文件 文件标识=\"3\" 文件路径=\"qd.xml\"/></文件组成>",
                ["Project.xml"] = "<项目信息><招标人>水务局</招标人></项目信息>",
                ["zt.xml"] = zt,
                ["qd.xml"] = "<建设项目 标准版本号=\"4.0\"/>",
                ["zb.pdf"] = "%PDF-1.4 正文",
                ["tbh.pdf"] = "%PDF-1.4 投标函",
            };
            if (twoBills) files["qd2.xml"] = "<建设项目 标准版本号=\"4.0\" 名称=\"二\"/>";
            File.WriteAllBytes(file, Zip(files));
            return file;
        }

        [Theory]
        [InlineData(typeof(TORVIVO.ComnBidderV5.Braletor.ZTReader_v4_3))]
        [InlineData(typeof(TORVIVO.ComnBidderV5.Braletor.ZTReader_v4_4))]
        [InlineData(typeof(TORVIVO.ComnBidderV5.Braletor.ZSReader_v3_2))]
        public void BraletorTenderFileBecomesProject(Type reader)
        {
            var zbfile = BraletorPackage();
            NewProject();
            // The bill settings the region's template puts into the work folder (v4.4 takes those of the bill's 标准版本号).
            var settings = Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "投标清单", "4.0版本");
            Directory.CreateDirectory(settings);
            File.WriteAllText(Path.Combine(settings, "工程量清单Config.xml"), "<Config/>");

            ((IComnReader)Activator.CreateInstance(reader)).ImportToDB(zbfile);

            var data = DataModel<DModel>.Current;
            var structure = StructureModel<GModel>.Current;
            Assert.Equal("测试隧道", data.项目名称);
            Assert.Equal("水务局", data.招标人);
            Assert.True(data.是否接受联合体投标);
            Assert.Equal(new[] { EFileSort.招标正文, EFileSort.清单附件 }, data.招标文件集.Select(p => p.类型).ToArray());
            Assert.All(data.招标文件集, p => Assert.True(File.Exists(p.FilePath())));
            Assert.Equal("投标报价", Assert.Single(structure.开标信息).Name);
            var letter = structure.编制文件.Single(p => p.Title == "投标函");
            Assert.Equal("%PDF-1.4 投标函", File.ReadAllText(letter.FileSegment.TemplateFilePath()));
            // The priced bill (清单类型 2): cover, notes and the bill chapter under 已标价工程量清单.
            Assert.Equal(new[] { "已标价工程量清单", "封面", "总说明", "投标清单" }, structure.编制清单.Select(p => p.Title).ToArray());
            Assert.IsType<清单节点>(structure.编制清单.Last().FileSegment);
            Assert.True(data.是否有工程量清单);
            Assert.Contains(structure.签章文件, p => p.Title == "投标函" && p.OutFile == letter.OutFile);
            Assert.Contains(structure.签章文件, p => p.Title == "已标价工程量清单" && p.OutFile != null);
        }

        [Theory]
        [InlineData(typeof(TORVIVO.ComnBidderV5.Braletor.ZTReader_v4_3))]
        [InlineData(typeof(TORVIVO.ComnBidderV5.Braletor.ZTReader_v4_4))]
        [InlineData(typeof(TORVIVO.ComnBidderV5.Braletor.ZSReader_v3_2))]
        public void BraletorClarificationWithUnchangedBillsKeepsThePricedBill(Type type)
        {
            // A tender with two bill attachments; a clarification that leaves both as they were.
            var zbfile = BraletorPackage("招标.BLZB", true);
            NewProject();
            var settings = Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "投标清单", "4.0版本");
            Directory.CreateDirectory(settings);
            File.WriteAllText(Path.Combine(settings, "工程量清单Config.xml"), "<Config/>");
            var reader = (IComnReader)Activator.CreateInstance(type);
            reader.ImportToDB(zbfile);
            var priced = Path.Combine(temp, "已标价.xml");
            File.WriteAllText(priced, "<建设项目/>");
            var bill = (清单节点)StructureModel<GModel>.Current.编制清单.Last().FileSegment;
            bill.CommitAndMountUserFile(priced, priced);

            reader.ImportAndUpdateDY(BraletorPackage("答疑.BLDY", true));

            bill = (清单节点)StructureModel<GModel>.Current.编制清单.Last().FileSegment;
            Assert.True(File.Exists(bill.UserSourceFilePath()));
        }

        [Fact]
        public void FenroNiaTenderFileBecomesProject()
        {
            // The ZBFile XML carries the base64 zip of DTDInfo.xml (project, tender documents, the technical-bid format)
            // and BEMInfo.xml (evaluation method with one technical review factor).
            var format = Convert.ToBase64String(Encoding.UTF8.GetBytes("%PDF-1.4 技术标格式"));
            var dtd = "<DTDInfo ProjectCode=\"XM-05\" ProjectName=\"测试码头\" BidSectionCode=\"BD-05\" BidSectionName=\"五标段\" TenderingUnit=\"港务局\" DTDTemplateName=\"码头范本\">"
                + "<DTDMainText><DTDFileForm><DTDFileAttachment FileName=\"招标文件正文\" FileExtension=\"pdf\"/></DTDFileForm>"
                + "<DBDFile><DBDFileFormat NodeFileCode=\"2\" NodeFileName=\"技术标\" TBidType=\"1\" IsNeedSignature=\"0\" NodeFileBase64=\"" + format + "\"/></DBDFile></DTDMainText></DTDInfo>";
            var bem = "<BEMInfo BEMName=\"综合评估法\" DarkBidMode=\"1\"><DetReview><TBid RFactor=\"施工组织设计\"/></DetReview></BEMInfo>";
            var zip = Convert.ToBase64String(Zip(new Dictionary<string, string> { ["DTDInfo.xml"] = dtd, ["BEMInfo.xml"] = bem, ["招标文件正文.pdf"] = "%PDF-1.4 正文" }));
            var zbfile = Path.Combine(temp, "招标.FNZB");
            File.WriteAllText(zbfile, "<ZBFile><ZBGuid>G-05</ZBGuid><ClarificationCount>0</ClarificationCount><DTDFileContent>" + zip + "</DTDFileContent></ZBFile>", Encoding.UTF8);
            NewProject();

            new TORVIVO.ComnBidderV5.FenroNia.ZTReader_v1_0().ImportToDB(zbfile);

            var data = DataModel<DModel>.Current;
            var structure = StructureModel<GModel>.Current;
            Assert.Equal("测试码头", data.项目名称);
            Assert.Equal("综合评估法", data.评标办法名称);
            Assert.False(data.是否技术标暗标);
            Assert.Equal("G-05.0", data.答疑文件标识);
            var body = Assert.Single(data.招标文件集);
            Assert.Equal(EFileSort.招标正文, body.类型);
            Assert.True(File.Exists(body.FilePath()));
            var factor = structure.编制文件.Single(p => p.Title == "施工组织设计");
            Assert.IsType<技术标节点>(factor.FileSegment);
            Assert.Equal("%PDF-1.4 技术标格式", File.ReadAllText(factor.FileSegment.TemplateFilePath()));
            Assert.Contains(structure.签章文件, p => p.Title == "施工组织设计" && p.OutFile != null);
        }

        [Fact]
        public void ChapterAndMaterialFilesOverTheRegionsSizeLimitAreRefused()
        {
            // A Nantong project (035): its module offers adding materials on the tender's folder page 其他资料.
            using (new BoxCloser())
                NewProject(temp, "江苏南通.房建市政.施工", AlvorioTender(temp, "", "<TBFileMx FileCatalog=\"3\" FileName=\"其他资料\" FileLx=\"-1\" DisplayType=\"-1\"/>"));
            var letter = (PDF节点)StructureModel<GModel>.Current.编制文件.Single(p => p.Title == "投标函").FileSegment;
            var chapter = new PM_章节文件_PDF(letter);
            var materials = new PM_范本编制页面();
            // One byte over the 20M the region's add-in sets: the chapter's import and the added material are refused
            // (the user is told so, the log says why).
            var big = Path.Combine(temp, "大.pdf");
            using (var stream = File.Create(big)) stream.SetLength((20 << 20) + 1);
            var log = ((FileLogger)ServiceManager.LoggerFacade).LogFile;
            void Refused(System.Windows.Input.ICommand pick, string shown)
            {
                var before = File.Exists(log) ? File.ReadAllText(log).Length : 0;
                using (var answers = new ViewerTests.DialogAnswers(big))
                {
                    pick.Execute(null);
                    Assert.Equal(shown, Assert.Single(answers.Messages));
                }
                Assert.Contains("文件大小不能超过20M！", File.ReadAllText(log).Substring(before));
            }
            Refused(chapter.ImportCommand, "导入失败");
            Refused(materials.AndOtherNodeCommand, "添加文件失败");
            Assert.False(letter.HasUserFile);

            // A file under it is taken by both.
            var pdf = Path.Combine(temp, "营业执照.pdf");
            File.Move(SignaturePluginTests.NewPdf(temp), pdf);
            using (new ViewerTests.DialogAnswers(pdf))
            {
                chapter.ImportCommand.Execute(null);
                materials.AndOtherNodeCommand.Execute(null);
            }
            for (var deadline = DateTime.Now.AddSeconds(30); !letter.HasUserFile && DateTime.Now < deadline; System.Threading.Thread.Sleep(100)) { }
            Assert.True(letter.HasUserFile);
            Assert.IsType<其他材料节点>(StructureModel<GModel>.Current.编制文件.Single(p => p.Title == "营业执照").FileSegment);
        }

        [Fact]
        public void ChapterTemplateIsExportedWhereTheSavePickerPoints()
        {
            NewProject(temp, DalviTix, AlvorioTender(temp));
            var letter = (PDF节点)StructureModel<GModel>.Current.编制文件.Single(p => p.Title == "投标函").FileSegment;
            var export = new PM_章节文件_PDF(letter).ExportCommand;
            var target = Path.Combine(temp, "导出", "投标函模板.pdf");
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            // A cancelled picker writes nothing; the place picked gets the chapter's template.
            using (new BoxCloser()) export.Execute(null);
            Assert.Empty(Directory.GetFileSystemEntries(Path.GetDirectoryName(target)));
            using (new ViewerTests.DialogAnswers(target)) export.Execute(null);
            Assert.Equal(File.ReadAllBytes(letter.TemplateFilePath()), File.ReadAllBytes(target));
        }

        [Fact]
        public void TenderFilesAndTemplatesAreExportedToTheFolderTheSavePickerNames()
        {
            // A chapter the tender gives no template of its own is exported as the program's blank template.docx.
            NewProject(temp, DalviTix, AlvorioTender(temp, "", "<TBFileMx FileCatalog=\"3\" FileName=\"资格审查资料\" FileLx=\"1\" DisplayType=\"2\"/>"));
            ServiceManager.WorkBenchService.FlowPads.Clear();
            ((GTBSolutionBase)ServiceManager.RModule).InitWorkBench();
            var page = (PM_招标信息列表页面)ServiceManager.WorkBenchService.FlowPads.Find("招标信息").PageModel;
            var folder = Path.Combine(temp, "招文及模板");
            using (new ViewerTests.DialogAnswers(folder)) page.ExportZBFilesCommand.Execute(null);
            var letter = (PDF节点)StructureModel<GModel>.Current.编制文件.Single(p => p.Title == "投标函").FileSegment;
            Assert.Equal(File.ReadAllBytes(letter.TemplateFilePath()), File.ReadAllBytes(Path.Combine(folder, "投标文件模板", letter.DocumentID + ".pdf")));
            var blank = StructureModel<GModel>.Current.编制文件.Single(p => p.Title == "资格审查资料").FileSegment.DocumentID;
            Assert.Equal(File.ReadAllBytes(Path.Combine(ServiceManager.ExesRoot, "template.docx")), File.ReadAllBytes(Path.Combine(folder, "投标文件模板", blank + ".docx")));
            Assert.Equal("%PDF-1.4 正文", File.ReadAllText(Path.Combine(folder, "招标文件", "招标文件", "zb.pdf")));
        }

        /// <summary>
        /// The 编制文件 page opens its three chapters one after another, and the 编制清单 page its cover, its notes and the
        /// cover again: each click shows that chapter's page (under Mono a Document setter that compares with Equals fails
        /// every second one with "打开失败").
        /// </summary>
        [Fact]
        public void TemplateAndBillPagesOpenOneChapterAfterAnother()
        {
            NewProject(temp, DalviTix, AlvorioTender(temp, "", "<TBFileMx FileCatalog=\"3\" FileName=\"资格审查资料\" FileLx=\"1\" DisplayType=\"2\"/>"
                + "<TBFileMx FileCatalog=\"4\" FileName=\"商务文件\" FileLx=\"1\" DisplayType=\"2\"/>"));
            var page = new PM_范本编制页面();
            var chapters = page.NavTree.Where(p => p.FileSegment is PDF节点).ToList();
            Assert.Equal(3, chapters.Count);
            // The bill chapter is left out: its page's data-change refresh calls Dispatcher.Invoke(Action), which Mono lacks.
            var bills = new PM_清单编制页面();
            var billChapters = bills.NavTree.Where(p => p.FileSegment is PDF节点 and not 清单节点).ToList();
            Assert.Equal(new[] { "封面", "总说明" }, billChapters.Select(p => p.Title));
            // The user clicks the chapters in the tree one after another: each opens in the content area.
            using (new BoxCloser())
            {
                foreach (var chapter in chapters)
                {
                    page.NavTreeMenuCommand.Execute(chapter);
                    Assert.Same(chapter, ((BaseFileSegmentPage)page.Document.DataContext).Menu);
                }
                foreach (var chapter in billChapters.Append(billChapters[0]))
                {
                    bills.NavTreeMenuCommand.Execute(chapter);
                    Assert.Same(chapter, ((BaseFileSegmentPage)bills.Document.DataContext).Menu);
                }
            }
        }

        [Fact]
        public void ValidationRulesRejectABadField()
        {
            NewProject();
            // The template's rules: the page's own rule for a field comes before the rule of the field on any page.
            var rules = Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "示范文本", "Rules.xml");
            Directory.CreateDirectory(Path.GetDirectoryName(rules));
            File.WriteAllText(rules, "<Rules><Item Source=\"Data\" Name=\"P1.联系电话\" Rules=\"Required,PhoneNum\"/><Item Source=\"Data\" Name=\"联系电话\" Rules=\"Required\"/>"
                + "<Item Source=\"Data\" Name=\"备注\" Rules=\"未知规则\"/></Rules>", Encoding.UTF8);

            ValidateHelper.Init();

            Assert.Equal("格式不正确，请输入正确的手机号码", ValidateHelper.FindExecuteRule("Data", "P1", "联系电话", "12345"));
            Assert.Equal("", ValidateHelper.FindExecuteRule("Data", "P1", "联系电话", "13812345678"));
            Assert.Equal("", ValidateHelper.FindExecuteRule("Data", "P2", "联系电话", "12345"));
            Assert.NotEmpty(ValidateHelper.FindExecuteRule("Data", "P2", "联系电话", ""));
            Assert.Equal("配置了不识别的校验规则[未知规则]", Assert.Throws<Exception>(() => ValidateHelper.FindExecuteRule("Data", "P1", "备注", "x")).Message);
        }

        [Fact]
        public void TemplateFieldConfigWindowOpensWithTheHistoryAndDropsATypedBlankLine()
        {
            // 范本编辑 (EditHtmlItemCommand) of the chapter's page opens this window; it shows the saved history fields.
            NewProject();
            var his = Path.Combine(Directory.GetParent(ServiceManager.AppRoot).FullName, "template", "common", "hisfields.json");
            Directory.CreateDirectory(Path.GetDirectoryName(his));
            File.WriteAllText(his, "{\"联系人\":\"张三\",\"联系电话\":\"13812345678\"}", Encoding.UTF8);
            try
            {
                // The project has no company library nor its mapping (企业库对照.json): the form tells so once the boxes are filled.
                using (new BoxCloser())
                    new PM_章节文件_HTML_JALRIREN(new HTML节点 { Template = Path.Combine("示范文本", "投标函.html") }).EditHtmlItemCommand.Execute(null);
                using (var window = System.Windows.Forms.Application.OpenForms.OfType<frmHtmlItemsConfig>().Single())
                {
                    Assert.Equal("投标函", window.Controls.Find("txt_PageId", true).Single().Text);
                    var box = (System.Windows.Forms.RichTextBox)window.Controls.Find("rTxt_His", true).Single();
                    var shown = "联系人：张三" + Environment.NewLine + "联系电话：13812345678" + Environment.NewLine;
                    Assert.Equal(shown, box.Text);
                    // The user adds an empty line at the end.
                    box.AppendText(Environment.NewLine);
                    Assert.Equal(shown, box.Text);
                }
            }
            finally { File.Delete(his); }
        }

        [Fact]
        public void ConvertedChapterInsideAnotherHoldsItsOwnSubtree()
        {
            // Chapter 7 holds 7.1, which holds 7.1.1; 7 and 7.1 each get an output. 7.1.1's two-page PDF belongs in both.
            NewProject();
            // No covers, page numbers or catalog: a GalnoVan project opened by an earlier test turns them on for the process.
            ConvertFilesHelper.IsContaisCover = ConvertFilesHelper.IsContainsPageNo = ConvertFilesHelper.IsContainsCatalog = false;
            var nodes = new System.Collections.ObjectModel.ObservableCollection<DocumentNode>();
            foreach (var catalog in new[] { "7", "7.1", "7.1.1" })
            {
                var node = new DocumentNode(catalog, "第" + catalog + "章");
                if (catalog != "7.1.1") node.OutFile = new G7Document { DocumentID = node.CalcDocumentID() };
                if (catalog != "7")
                {
                    node.FileSegment = new PDF节点 { DocumentID = node.CalcDocumentID() };
                    var pdf = SignaturePluginTests.NewPdf(Directory.CreateDirectory(Path.Combine(temp, catalog)).FullName);
                    ((PDF节点)node.FileSegment).CommitAndMountUserFile(pdf, pdf);
                }
                nodes.Add(node);
            }
            StructureModel<GModel>.Current.编制文件.AddRange(nodes.MountChild());

            ConvertFilesHelper.RunConvert(null, true);

            Assert.Equal(4, PDFHelper.GetPageNumbers(nodes[0].OutFile.OutFilePath()));
            Assert.Equal(4, PDFHelper.GetPageNumbers(nodes[1].OutFile.OutFilePath()));
        }

        [Fact]
        public void PageItemsOfATemplatePageAreKeptInTheOpenProject()
        {
            // A template page registers the fields it shows; a project opened after another keeps its own list.
            var first = Path.Combine(temp, "一");
            var second = Path.Combine(temp, "二");
            Directory.CreateDirectory(first);
            Directory.CreateDirectory(second);
            NewProject(first, DalviTix, AlvorioTender(first));
            new JsTemplateAdapter().jsRegistPageItem("Data", "P1", "联系人");
            var firstItems = Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "示范文本", "PageItems.json");
            Assert.Contains("联系人", File.ReadAllText(firstItems, Encoding.UTF8));

            NewProject(second, DalviTix, AlvorioTender(second));
            Assert.False(HtmlItemsHelper.ContainsPage("P1"));
            new JsTemplateAdapter().jsRegistPageItem("Data", "P2", "联系电话");
            Assert.Contains("联系电话", File.ReadAllText(Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "示范文本", "PageItems.json"), Encoding.UTF8));
            Assert.DoesNotContain("联系电话", File.ReadAllText(firstItems, Encoding.UTF8));
        }

        [Fact]
        public void ConsortiumMemberDeletedOnTheTemplatePageLeavesTheList()
        {
            NewProject();
            DataModel<DModel>.Current.联合体列表 = JsonHelper.SerializeObject(new List<联合体信息> { new 联合体信息 { 单位名称 = "甲公司", 锁序列号 = "A1" }, new 联合体信息 { 单位名称 = "乙公司", 锁序列号 = "B2" } });
            new JsTemplateAdapter().deleteCAInfo("乙公司");
            Assert.Equal(new[] { "甲公司" }, JsonHelper.DeserializeObject<List<联合体信息>>(DataModel<DModel>.Current.联合体列表).Select(p => p.单位名称).ToArray());
        }

        [Fact]
        public void AttachmentAddedToATemplatePageCountsInThePagesMark()
        {
            NewProject();
            var file = Path.Combine(temp, "营业执照.pdf");
            File.WriteAllText(file, "%PDF-1.4 营业执照");
            var node = new HTML节点 { DocumentID = "9.01", Template = "附件页.html" }.CommitAndAddToAttachList(file, "营业执照", "甲公司");
            Assert.EndsWith("Attach:" + SecurityHelper.MD5FileHash(file), node.Documents.FileMark);
        }

        [Fact]
        public void BillReportServiceFollowsTheRegion()
        {
            // The bill-to-PDF service is the one whose Area the region's name contains; the other loaded assemblies
            // (some of whose types cannot load here) must not stop the search.
            NewProject();
            ServiceManager.RModule.Region.地区.名称 = "黑龙江省";
            BQReportServiceAdapter.InitBQReportService();
            Assert.IsType<ValraNor_BQ2PDFOperater>(BQReportServiceAdapter.currentBQReportService);
            ServiceManager.RModule.Region.地区.名称 = "江苏省";
            BQReportServiceAdapter.InitBQReportService();
            Assert.IsType<JiangSu_BQ2PDFOperater>(BQReportServiceAdapter.currentBQReportService);
        }
    }
}
