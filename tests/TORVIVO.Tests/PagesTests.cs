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
    /// user's clicks and typing on its elements. Projects are made for the DalviTix region (008) from an Alvorio tender.
    /// </summary>
    public class PagesTests : IDisposable
    {
        private const string DalviTix = "DalviTix.房建市政.施工";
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
        }

        /// <summary>The page shown in the browser.</summary>
        private static BrowserView View(Browser browser)
        {
            return browser.Controls.OfType<BrowserView>().Single();
        }

        /// <summary>A flow page of the open project, as its page model shows it (a WebBrowserPageModel of the business adapter).</summary>
        private static BrowserView FlowPage(string name)
        {
            return View(new WebBrowserPageModel("business", LocalWeb.ResourcePath("Resource/" + name)).Browser);
        }

        /// <summary>A new DalviTix project from its tender file (one section, one opening item 投标报价 in 元, one chapter 投标函 to sign).</summary>
        private JsBusinessAdapter NewProject()
        {
            ServiceManager.SlnService.NewSln(Path.Combine(dir, "工程.GTB8"), ServiceManager.DicRegions[DalviTix], ComnBidderV5Tests.AlvorioPackage(dir, "招标.DTZB"), "示例投标有限公司", null);
            return (JsBusinessAdapter)ServiceManager.g7JsAdapter.business;
        }

        private static readonly BindingFlags Internal = BindingFlags.Instance | BindingFlags.NonPublic;

        [Theory]
        [InlineData("list.html")]
        [InlineData("listElretix.html")]
        public void HomePageMakesAProjectFromATenderFileAndOpensARecentOne(string home)
        {
            // 011's start shows the home page; the user picks the region, the tender file and the bidder.
            var zbfile = ComnBidderV5Tests.AlvorioPackage(dir, "招标.DTZB");
            var page = View(new WebBrowserPageModel("framework", LocalWeb.ResourcePath("Resource/" + home)).Browser);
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

            // The next start lists it first; opening it loads it again into the workbench.
            ServiceManager.WorkBenchService.FlowPads.Clear();
            page = View(new WebBrowserPageModel("framework", LocalWeb.ResourcePath("Resource/" + home)).Browser);
            Assert.Contains(sln.FullName, page.Text("solutions"));
            page.Click("open0");
            Assert.Equal(sln.Project.GUID, ServiceManager.SlnService.CurrentSln.Project.GUID);
            Assert.Equal(6, ServiceManager.WorkBenchService.FlowPads.Count);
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
            var page = View(new WebBrowserDialogPageModel("business", LocalWeb.ResourcePath("Resource/selectPackage.html"), 800, 700, "请选择标段（包）创建文件：").Browser);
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
            var page = FlowPage("tenderInfo.html");
            Assert.Equal("2030-12-31", page.Text("caTerm"));
            page.Type("opening0", "1000000.5");
            Assert.Equal("1000000.5", DataModel<DModel>.Current.ReadValue("投标报价", ""));
            Assert.Equal("1000000.5".ToBigRMB(), page.Text("openingUpper0"));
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
            var page = FlowPage("generateFile.html");
            Assert.Equal("BD-03", page.Text("name"));
            Assert.Equal(dir, page.Text("path"));
            Assert.Contains("投标函未编制", page.Text("signatures"));
            page.Type("name", "办公楼投标文件");
            page.Click("build");
            Assert.Equal("办公楼投标文件", DataModel<DModel>.Current.BuildFileName);
            Assert.Equal(dir, DataModel<DModel>.Current.BuildFilePath);
        }
    }
}
