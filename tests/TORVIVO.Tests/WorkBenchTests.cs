/*
 * Checks that opening a file at startup goes through region configuration. A JSON file under the
 * modules root maps an extension to a file sort and names the test assembly as the viewer module.
 * After Init and OpenFileOnStartup, TestModuleViewer records its arguments and adds the flow that
 * should become current. The finally block removes the folder and the file.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Text;
using TORVIVO.Framework;
using Xunit;

namespace TORVIVO.Tests
{
    public class WorkBenchTests
    {
        [Fact]
        public void ViewerOpensAFileThroughItsRegionModule()
        {
            // 066's start with a file: the region whose extensions name it, its viewer module, the workbench it fills.
            var dir = Path.Combine(ServiceManager.ModulesRoot, "8.96");
            Directory.CreateDirectory(dir);
            // The extension is upper case while the JSON lists it in lower case, so the assertions
            // also require case-insensitive matching.
            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".TZBV");
            try
            {
                File.WriteAllText(Path.Combine(dir, "查看测试.json"), "{\"专业标识\":\"查看测试.房建.施工\",\"地区模块\":{\"模块\":"
                    + JsonHelper.SerializeObject(typeof(TestModuleViewer).Assembly.Location) + "},\"扩展名\":{\"招标文件\":\".tzbv\"}}", Encoding.UTF8);
                File.WriteAllText(file, "<ZBFile/>");
                // Init runs only after the JSON is written, so the new region configuration is
                // present when it starts.
                ServiceManager.Init(ESolutionSort.GDP);

                ServiceManager.WorkBenchService.OpenFileOnStartup(file);

                Assert.Equal(file, TestModuleViewer.Opened);
                Assert.Equal(FileSort.招标文件, TestModuleViewer.Sort);
                Assert.Equal("查看测试.房建.施工", ServiceManager.Region.专业标识);
                Assert.True(ServiceManager.WorkBenchService.IsInit);
                Assert.Same(ServiceManager.WorkBenchService.FlowPads.Find("标书查看"), ServiceManager.WorkBenchService.CurrentFlow);
            }
            finally
            {
                Directory.Delete(dir, true);
                File.Delete(file);
            }
        }
    }

    /// <summary>The made-up viewer module of the tests (the test assembly is its DLL).</summary>
    public class TestModuleViewer : GEBViewerBase
    {
        /// <summary>
        /// These fields are static because the module is created inside the framework, so the test
        /// reads its results here.
        /// </summary>
        public static string Opened;
        public static FileSort Sort;
        public override string Version { get { return "8.0.0.1"; } }
        public override void InitWorkBench(string filepath, FileSort sort)
        {
            Opened = filepath;
            Sort = sort;
            // The assertions expect this added pad to be CurrentFlow after opening.
            ServiceManager.WorkBenchService.FlowPads.Add(new NavFlow("标书查看", new NavTreeMainPageModel(new ObservableCollection<NavMenu>(), true)));
        }
    }
}
