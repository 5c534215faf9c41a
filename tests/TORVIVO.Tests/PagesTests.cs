using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using BrowserEngine;
using TORVIVO.ComnBidderV5;
using TORVIVO.Framework;
using Xunit;

namespace TORVIVO.Tests
{
    /// <summary>
    /// The bidder's local pages as the program shows them: 011's web resource unpacked (LocalWeb), each page loaded in a
    /// browser with the objects the program publishes to it, its script run by the browser-engine stand-in, and the
    /// user's clicks and typing on its elements. Projects are made for the DalviTix region (008) from an Alvorio tender, or
    /// for 上海 (036 GalnoVan) from a SelleTra tender where the page is the region's.
    /// </summary>
    public class PagesTests : IDisposable
    {
        private const string DalviTix = "DalviTix.房建市政.施工";
        private const string GalnoVan = "上海市.建设工程.施工";
        private readonly string dir = Path.Combine(Path.GetTempPath(), "torvivo-pages-" + Guid.NewGuid().ToString("N"));

        static PagesTests()
        {
            // What 011's App does with GBA.Properties.Resources.web before it shows Resource/list.html.
            var exe = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TORVIVO.Bidder.exe"));
            var zip = new MemoryStream();
            exe.GetManifestResourceStream("TORVIVO.Bidder.GBA.Properties.Resources.web").CopyTo(zip);
            LocalWeb.RegistLocalResources(zip.ToArray());
        }

        public PagesTests()
        {
            Directory.CreateDirectory(dir);
            ServiceManager.Init(ESolutionSort.GBA);
        }

        public void Dispose()
        {
            try { Directory.Delete(dir, true); } catch { }
            File.Delete(CompanyLibrary);
        }

        /// <summary>The local company library the company pages keep.</summary>
        private static readonly string CompanyLibrary = Path.Combine(ServiceManager.AppRoot, "localdb", "briralin.db");

        private static string Url(string page)
        {
            return LocalWeb.ResourcePath("Resource/" + page);
        }

        /// <summary>The page shown in the browser.</summary>
        private static BrowserView View(Browser browser)
        {
            return browser.Controls.OfType<BrowserView>().Single();
        }

        /// <summary>A flow page of the open project, as its page model shows it (a WebBrowserPageModel of the business adapter).</summary>
        private static BrowserView FlowPage(string name)
        {
            return View(new WebBrowserPageModel("business", Url(name)).Browser);
        }

        /// <summary>
        /// A new DalviTix project from its tender file (one section, one opening item 投标总价 in 元, one chapter 投标函 to sign),
        /// or a 上海 one from its tender file (one chapter, 投标文件正文).
        /// </summary>
        private JsBusinessAdapter NewProject(string name = "工程.GTB8", string region = DalviTix)
        {
            var zbfile = region == DalviTix ? ComnBidderV5Tests.AlvorioTender(dir) : RegionBidders4Tests.SelleTraTender(dir);
            ServiceManager.SlnService.NewSln(Path.Combine(dir, name), ServiceManager.DicRegions[region], zbfile, "示例投标有限公司", null);
            return (JsBusinessAdapter)ServiceManager.g7JsAdapter.business;
        }

        private static readonly BindingFlags Internal = BindingFlags.Instance | BindingFlags.NonPublic;

        [Theory]
        [InlineData("list.html")]
        [InlineData("listElretix.html")]
        public void HomePageMakesAProjectFromATenderFileAndOpensARecentOne(string home)
        {
            // 011's start shows the home page; the user picks the region, the tender file and the bidder.
            var zbfile = ComnBidderV5Tests.AlvorioTender(dir);
            var page = View(new WebBrowserPageModel("framework", Url(home)).Browser);
            page.Type("region", DalviTix);
            page.Type("zbfile", zbfile);
            page.Type("bidder", "示例投标有限公司");
            Assert.Equal(Path.Combine(dir, "招标.GTB8"), page.Text("file"));
            page.Click("new");

            var sln = ServiceManager.SlnService.CurrentSln;
            Assert.Equal(Path.Combine(dir, "招标.GTB8"), sln.FullName);
            Assert.Equal("测试桥梁", DataModel<DModel>.Current.项目名称);
            Assert.Equal("示例投标有限公司", DataModel<DModel>.Current.投标人);
            Assert.True(ServiceManager.WorkBenchService.IsInit);
            Assert.Equal("招标信息", ServiceManager.WorkBenchService.CurrentFlow.Title);

            // The next start lists it first; opening it loads it again into the workbench (once the module's own
            // background save of the new project has ended: saves take turns).
            ServiceManager.SlnService.SaveSln();
            ServiceManager.WorkBenchService.FlowPads.Clear();
            page = View(new WebBrowserPageModel("framework", Url(home)).Browser);
            Assert.Contains(sln.FullName, page.Text("solutions"));
            page.Click("open0");
            Assert.Equal(sln.Project.GUID, ServiceManager.SlnService.CurrentSln.Project.GUID);
            Assert.Equal(6, ServiceManager.WorkBenchService.FlowPads.Count);

            // A new project picked with it as the earlier project takes its data; a project of another region is refused
            // with the words of 041's history picker.
            DataModel<DModel>.Current.WriteValue("项目负责人", "王建国");
            ServiceManager.SlnService.SaveSln();
            var other = Path.Combine(dir, "其他地区.GTB8");
            File.Copy(sln.FullName, other);
            ZipHelper.WriteComment(other, new Project { GUID = "1", 专业标识 = GalnoVan });
            page = View(new WebBrowserPageModel("framework", Url(home)).Browser);
            page.Type("region", DalviTix);
            page.Type("zbfile", zbfile);
            page.Type("bidder", "示例投标有限公司");
            page.Type("file", Path.Combine(dir, "新工程.GTB8"));
            using (var answers = new ViewerTests.DialogAnswers(other))
            {
                page.Click("selectHisSolution");
                page.Click("new");
                Assert.Contains("因地区项目类型不同，结构差异大，不能复用", answers.Messages.Single());
            }
            using (new ViewerTests.DialogAnswers(sln.FullName)) page.Click("selectHisSolution");
            page.Click("new");
            Assert.Equal(Path.Combine(dir, "新工程.GTB8"), ServiceManager.SlnService.CurrentSln.FullName);
            Assert.Equal("王建国", DataModel<DModel>.Current.ReadValue("项目负责人"));
        }

        [Fact]
        public void SectionPageSavesTheSectionChosen()
        {
            // What a reader of a tender file with several sections hands the page before it shows it as a dialog.
            var init = NewProject().init;
            typeof(JsInitImportAdapter).GetProperty("BiaoDuan", Internal).SetValue(init, new List<BiaoDuanItem>
            {
                new BiaoDuanItem { id = "1", code = "BD-01", name = "一标段" },
                new BiaoDuanItem { id = "2", code = "BD-02", name = "二标段" },
            });
            var page = View(new WebBrowserDialogPageModel("business", Url("selectPackage.html"), 800, 700, "请选择标段（包）创建文件：").Browser);
            page.Click("package1");
            page.Click("ok");
            Assert.Equal("BD-02", ((BiaoDuanItem)typeof(JsInitImportAdapter).GetProperty("SelectedBiaoDuan", Internal).GetValue(init)).code);
        }

        [Fact]
        public void TenderInformationPageShowsTheTender()
        {
            NewProject();
            Assert.Contains("测试桥梁", FlowPage("bidInfo.html").Text("infos"));
        }

        [Fact]
        public void BidOpeningPageSavesAndChecksTheBidAndShowsTheKeysTerm()
        {
            NewProject().bidder.CATermOfValidity = "2030-12-31";
            // A second amount in 元, one that the region's rules do not name.
            StructureModel<GModel>.Current.开标信息.Add(new G8Item("暂列金额") { From = "BidOpening", Unit = "元" });
            var page = FlowPage("tenderInfo.html");
            Assert.Equal("2030-12-31", page.Text("caTerm"));
            page.Type("opening0", "1000000.5");
            Assert.Equal("1000000.5", DataModel<DModel>.Current.ReadValue("投标总价", ""));
            Assert.Equal("1000000.5".ToBigRMB(), page.Text("openingUpper0"));
            // A price in words: the page's rule tells the user, no capitals are asked for (nor an error box shown).
            var log = ((FileLogger)ServiceManager.LoggerFacade).LogFile;
            var before = File.Exists(log) ? File.ReadAllText(log).Length : 0;
            using (new BoxCloser()) page.Type("opening0", "8.65万");
            Assert.Equal("格式不正确，请输入数字", page.Text("openingError0"));
            Assert.Equal("", page.Text("openingUpper0"));
            using (new BoxCloser()) page.Type("opening1", "8.65万");
            Assert.Equal("", page.Text("openingUpper1"));
            Assert.DoesNotContain("ToBigRMB", File.Exists(log) ? File.ReadAllText(log).Substring(before) : "");
        }

        [Fact]
        public void BidBondPageSavesTheGuarantee()
        {
            NewProject();
            var page = FlowPage("earnestMoney.html");
            page.Type("sort", "银行保函");
            page.Type("item0", "BH-001");
            Assert.Equal("银行保函", DataModel<DModel>.Current.保证金类型);
            Assert.Equal("BH-001", DataModel<DModel>.Current.ReadValue("保单号", ""));
        }

        [Fact]
        public void GenerationPageNamesTheBidAndStartsItsGeneration()
        {
            NewProject();
            // The region template's generation steps: none here.
            StructureModel<GModel>.Current.标书生成 = new GXmlNodeList();
            DataModel<DModel>.Current.最后一次标书位置 = Path.Combine(dir, "上次投标文件.DTTB");
            var page = FlowPage("generateFile.html");
            Assert.Contains("上次投标文件", page.Text("lastBuild"));
            Assert.Equal("BD-03", page.Text("name"));
            Assert.Equal(dir, page.Text("path"));
            Assert.Contains("投标函未编制", page.Text("signatures"));
            page.Type("name", "办公楼投标文件");
            page.Click("build");
            Assert.Equal("办公楼投标文件", DataModel<DModel>.Current.BuildFileName);
            Assert.Equal(dir, DataModel<DModel>.Current.BuildFilePath);
        }

        [Fact]
        public void PayPageClosesOnlyWhenTheAccountPasses()
        {
            NewProject();
            // What a region's generation step shows while the project is unpaid.
            var page = View(new WebBrowserDialogPageModel("framework", Url("pay.html"), 600, 510, "支付并生成投标文件").Browser);
            page.Type("username", "user");
            page.Type("password", "secret");
            // The cloud licence refuses: the user is told why, the page stays open.
            using (new BoxCloser()) page.Click("cloudLogin");
            Assert.StartsWith("未通过", page.Text("message"));
        }

        [Fact]
        public void CompanyLibraryPageAddsSavesAndDeletesACompany()
        {
            NewProject();
            var page = View(new PM_企业数据维护页面(Url("checkQYKUData.html")).Browser);
            page.Click("add");
            page.Type("c0_0", "甲建设有限公司");
            page.Click("save");
            Assert.Equal("甲建设有限公司", Assert.Single(G7LocalBRIRALIN.Current.ReadValue("企业"))["单位名称"]);

            page = View(new PM_企业数据维护页面(Url("checkQYKUData.html")).Browser);
            Assert.Equal("甲建设有限公司", page.Text("c0_0"));
            page.Click("check0");
            page.Click("delete");
            Assert.Empty(G7LocalBRIRALIN.Current.ReadValue("企业"));
        }

        [Fact]
        public void ImportPageMergesTheCompaniesChosenIntoTheLibrary()
        {
            // A company data package the import has read: two companies, one person of the first.
            var briralin = NewProject().briralin;
            briralin.企业信息列表 = new 企业库信息();
            briralin.企业信息列表.企业.Add(new 企业信息 { 企业ID = "A", 单位名称 = "甲建设有限公司" });
            briralin.企业信息列表.企业.Add(new 企业信息 { 企业ID = "B", 单位名称 = "乙建设有限公司" });
            briralin.企业信息列表.企业人员.Add(new 企业人员 { 企业ID = "A", 人员ID = "P", 姓名 = "张三" });
            var page = View(new PM_企业数据导入页面(Url("importData.html")).Browser);
            page.Click("check1");
            // Saved, the library's edit window opens (a WPF window: not here).
            using (new BoxCloser()) page.Click("import");

            G7LocalBRIRALIN.Current.Init();
            Assert.Equal("甲建设有限公司", Assert.Single(G7LocalBRIRALIN.Current.ReadValue("企业"))["单位名称"]);
            Assert.Equal("张三", Assert.Single(G7LocalBRIRALIN.Current.ReadValue("企业人员"))["姓名"]);
        }

        [Theory]
        [InlineData("checkQYData.html", "企业", "单位名称")]
        [InlineData("checkDYMember.html", "企业人员", "姓名")]
        public void PickPageWritesTheRowChosenIntoTheProject(string name, string table, string column)
        {
            NewProject();
            G7LocalBRIRALIN.Current.Init();
            G7LocalBRIRALIN.Current.WriteValue(table, new List<Dictionary<string, string>>
            {
                new Dictionary<string, string> { ["GUID"] = "1", [column] = "甲" },
                new Dictionary<string, string> { ["GUID"] = "2", [column] = "乙" },
            });
            G7LocalBRIRALIN.Current.Save();
            var page = View(new PM_企业数据挑选页面(Url(name)).Browser);
            page.Click("row1");
            page.Click("ok");
            Assert.Equal("乙", DataModel<DModel>.Current.ReadValue(column, ""));
        }

        [Fact]
        public void QuickEditPageWritesTheGroupsValues()
        {
            // 036's 快速编辑 tool on a 上海 project: the groups of its template's Resource/EditPages.
            NewProject(region: GalnoVan);
            var page = View(new PM_快速编辑页面(Url("quickEdit.html")).Browser);
            page.Type("group", "投标函附录");
            Assert.Contains("投标函附录价格调整的差额计算", page.Text("fields"));
            page.Type("group", "投标报价");
            Assert.NotEmpty(page.Text("error0"));
            page.Type("field0", "1000000");
            Assert.Equal("1000000", DataModel<DModel>.Current.ReadValue("施工报价", ""));
            Assert.Equal("", page.Text("error0"));
        }

        [Fact]
        public void QuotePageMarksTheItemsChosen()
        {
            NewProject();
            DataModel<DModel>.Current.WriteListValue("勘察费投标报价明细表", new List<Dictionary<string, string>>
            {
                new Dictionary<string, string> { ["项目"] = "地质勘察" },
                new Dictionary<string, string> { ["项目"] = "工程测量" },
            });
            var page = View(new PM_报价项选择页面(Url("selectQuoteDialog.html")).Browser);
            page.Click("item1");
            page.Click("ok");
            Assert.Equal(new[] { "false", "true" }, DataModel<DModel>.Current.ReadListValue("勘察费投标报价明细表", "").Select(p => p["Selection"]).ToArray());
        }

        [Fact]
        public void HomePageMakesAProjectFromAnEarlierOneWithTheReusePage()
        {
            // An earlier 上海 project with a company list and an attachment of its sample text.
            NewProject("往期.GTB8", GalnoVan);
            DataModel<DModel>.Current.WriteListValue("投标单位列表", new List<Dictionary<string, string>> { new Dictionary<string, string> { ["单位名称"] = "王五建设有限公司" } });
            var attachments = Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "示范文本", "Attachments");
            Directory.CreateDirectory(attachments);
            File.WriteAllText(Path.Combine(attachments, "附件.txt"), "往期附件");
            ServiceManager.SlnService.SaveSln();
            var page = View(new WebBrowserPageModel("framework", Url("list.html")).Browser);
            page.Type("region", GalnoVan);
            page.Type("zbfile", RegionBidders4Tests.SelleTraTender(dir));
            page.Type("bidder", "示例投标有限公司");
            page.Type("file", Path.Combine(dir, "新工程.GTB8"));
            using (new ViewerTests.DialogAnswers(Path.Combine(dir, "往期.GTB8"))) page.Click("selectHisSolution");
            // A new 上海 project with it as the earlier one: 036 shows the reuse page in its window (041's, bound to geb7.window)
            // until the page closes it; meanwhile the user works the page, once the model shows it loaded.
            var user = System.Threading.Tasks.Task.Run(() =>
            {
                System.Windows.Window window = null;
                try
                {
                    PM_文件复用选择页面 model = null;
                    for (var deadline = DateTime.Now.AddSeconds(60); model?.BrowserVisibile != true && DateTime.Now < deadline; System.Threading.Thread.Sleep(100))
                        model = (window = ServiceManager.g7JsAdapter.window.BindWindow)?.DataContext as PM_文件复用选择页面;
                    var reuse = View(model.Browser);
                    reuse.Type("group", "投标文件正文");
                    Assert.Contains("1 投标文件正文", reuse.Text("fields"));
                    reuse.Type("group", "投标单位");
                    Assert.Contains("王五建设有限公司", reuse.Text("fields"));
                    reuse.Click("ok");
                }
                finally { window?.Close(); }
            });
            page.Click("new");
            user.GetAwaiter().GetResult();
            Assert.Equal(Path.Combine(dir, "新工程.GTB8"), ServiceManager.SlnService.CurrentSln.FullName);
            Assert.Equal("王五建设有限公司", DataModel<DModel>.Current.ReadListValue("投标单位列表", "[]").Single()["单位名称"]);
            Assert.Equal("往期附件", File.ReadAllText(Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "示范文本", "Attachments", "附件.txt")));
        }

        /// <summary>Waits up to 30 s for the element to show the text.</summary>
        private static string WaitFor(BrowserView page, string id, string text)
        {
            for (var deadline = DateTime.Now.AddSeconds(30); !(page.Text(id) ?? "").Contains(text) && DateTime.Now < deadline; System.Threading.Thread.Sleep(100)) { }
            return page.Text(id);
        }

        [Fact]
        public void BatchImportPageImportsTheFileOfAChapterUnderTheRegionsSizeLimit()
        {
            NewProject();
            var letter = StructureModel<GModel>.Current.编制文件.Single(p => p.Title == "投标函");
            var pdf = SignaturePluginTests.NewPdf(dir);
            // A file named for the chapter in a folder of its own, one byte over the 20M the region's add-in sets.
            var big = Path.Combine(dir, "大", ((PDF节点)letter.FileSegment).DocumentID + ".pdf");
            Directory.CreateDirectory(Path.GetDirectoryName(big));
            using (var stream = File.Create(big)) stream.SetLength((20 << 20) + 1);
            var page = View(new WebBrowserDialogPageModel("business", Url("importFiles.html"), 1200, 700, "批量匹配文件").Browser);
            // Matched by the folder and picked by hand, it is refused; the file under the limit is taken and imported.
            using (new ViewerTests.DialogAnswers(Path.GetDirectoryName(big))) page.Click("matchFolder");
            Assert.Contains("超过20M", page.Text("status0"));
            using (new ViewerTests.DialogAnswers(big)) page.Click("select0");
            Assert.Contains("超过20M", page.Text("status0"));
            // Its path typed in is not the page's to import.
            page.Type("path0", big);
            page.Click("import");
            Assert.Contains("超过20M", page.Text("status0"));
            using (new ViewerTests.DialogAnswers(pdf)) page.Click("select0");
            Assert.Equal(pdf, page.Text("path0"));
            page.Click("import");
            Assert.Contains("导入成功", WaitFor(page, "status0", "导入成功"));
            Assert.True(File.Exists(((PDF节点)letter.FileSegment).UserFilePath()));
        }

        [Fact]
        public void BillPagesShowTheBillAndRunItsCheck()
        {
            // The bill page's one browser, its adapter published as g7, as PM_章节文件_清单_导入检查报表 sets it up (the
            // page model itself hooks the data changes to the WPF dispatcher, which Mono lacks).
            NewProject();
            var browser = new Browser();
            browser.RegisterJsObject("g7", new JsTemplateAdapter());
            var page = View(browser);
            DataModel<DModel>.Current.单项工程信息.Add(new BQItemInfo { 单项工程编号 = "01", 单项工程名称 = "办公楼", 金额 = "1000000" });
            DataModel<DModel>.Current.投标总价 = "1000000";

            browser.LoadUrl(Url("listCheck_bidList.html"));
            Assert.Contains("办公楼", page.Text("projects"));
            Assert.Equal("1000000", page.Text("total"));

            // The check runs in the background; here it fails at the template's missing bill databases, and the failed run
            // goes back to the published state instead of showing a check in progress.
            browser.LoadUrl(Url("listCheck.html"));
            page.Click("start");
            System.Threading.Thread.Sleep(1000);
            for (var deadline = DateTime.Now.AddSeconds(30); page.Text("checks").Contains("正在检查") && DateTime.Now < deadline; System.Threading.Thread.Sleep(100)) { }
            Assert.DoesNotContain("正在检查", page.Text("checks"));
            page.Click("stop");
            Assert.Contains("未检查", page.Text("checks"));

            browser.LoadUrl(Url("listTransform.html"));
            Assert.Contains("办公楼", page.Text("projects"));
        }
    }
}
