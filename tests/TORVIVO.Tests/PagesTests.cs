using System;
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
    }
}
