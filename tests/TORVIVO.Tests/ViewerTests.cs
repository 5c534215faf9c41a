using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using TORVIVO.Framework;
using Xunit;
using WinForms = System.Windows.Forms;

namespace TORVIVO.Tests
{
    /// <summary>
    /// The viewer modules as 066 runs them: the region add-ins shipped in bin\modules\8.0 are read (ServiceManager.Init),
    /// the file's extension picks the region and its ModuleViewer (LoadViewerModule), the module fills the workbench
    /// (InitWorkBench) and its "导出" tool exports to a folder. Every file is made up here.
    /// </summary>
    [Collection("ServiceManager.Region")]
    public class ViewerTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "torvivo-viewer-" + Guid.NewGuid().ToString("N"));

        public ViewerTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            ServiceManager.WorkBenchService.Clear();
            try { Directory.Delete(dir, true); } catch { }
        }

        private string Write(string rel, string text)
        {
            var file = Path.Combine(dir, rel);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, text, Encoding.UTF8);
            return file;
        }

        private string Zip(string folder, string name)
        {
            var file = Path.Combine(dir, name);
            GIssuance.Zip.ZipFolder(Path.Combine(dir, folder), file);
            return file;
        }

        /// <summary>What 066's WorkBenchService.OpenFileOnStartup does, without the WPF dispatcher: the tree of "标书查看".</summary>
        private static string[] Open(string file)
        {
            ServiceManager.Init(ESolutionSort.GDP);
            FileSort sort;
            var module = LoadViewerModule(file, out sort);
            ServiceManager.WorkBenchService.Clear();
            module.InitWorkBench(file, sort);
            var tree = (NavTreeMainPageModel)ServiceManager.WorkBenchService.FlowPads.Find("标书查看").PageModel;
            return tree.NavTree.Select(p => p.Header).ToArray();
        }

        private static GEBViewerBase LoadViewerModule(string file, out FileSort sort)
        {
            sort = FileSort.无法识别;
            try
            {
                return ServiceManager.LoadViewerModule(file, out sort);
            }
            catch (ReflectionTypeLoadException ex)
            {
                // Mono has no WPF: listing the types of a module that also holds a WPF view (044, 045) fails inside
                // ServiceManager.LoadModule. The region and the sort are the framework's; its ModuleViewer is made here.
                var type = ex.Types.First(p => p != null && typeof(GEBViewerBase).IsAssignableFrom(p));
                var region = ServiceManager.DicRegions.Values.First(p => p.模块 == type.Assembly.Location);
                var module = (GEBViewerBase)Activator.CreateInstance(type);
                typeof(GRegionModuleBase).GetProperty("Region").SetValue(module, region);
                ServiceManager.Region = region;
                return module;
            }
        }

        /// <summary>Runs the module's "导出" tool with the folder dialog answered by <paramref name="to"/>; the files exported.</summary>
        private string[] Export(string to)
        {
            Directory.CreateDirectory(to);
            var tool = ServiceManager.WorkBenchService.ToolPads.First(p => p.Title == "导出");
            using (new DialogAnswers(to))
            {
                // The tool ends by opening the folder in the file manager, which this machine may lack.
                try { tool.Command(tool); }
                catch (Win32Exception) { }
            }
            return Directory.GetFiles(to, "*", SearchOption.AllDirectories).Select(p => p.Substring(to.Length + 1).Replace('\\', '/')).OrderBy(p => p, StringComparer.Ordinal).ToArray();
        }

        /// <summary>Answers the WinForms dialogs the tools show (folder browser: the given folder; message boxes: OK).</summary>
        private class DialogAnswers : IDisposable
        {
            private readonly WinForms.Timer timer = new WinForms.Timer { Interval = 50 };

            public DialogAnswers(string folder)
            {
                timer.Tick += (s, e) =>
                {
                    foreach (var form in WinForms.Application.OpenForms.Cast<WinForms.Form>().ToArray())
                    {
                        var owner = form.GetType().GetField("owner", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(form) as WinForms.FolderBrowserDialog;
                        if (owner != null) owner.SelectedPath = folder;
                        form.DialogResult = WinForms.DialogResult.OK;
                    }
                };
                timer.Start();
            }

            public void Dispose()
            {
                timer.Dispose();
            }
        }

        // ---- 045 BraletorJava: zip packages described by structure.xml; a bid carries the MD5 of its files in the zip comment.

        private string BraletorBid(string name, bool tamper)
        {
            Write("tb/structure.xml", "<文件组成><文件 文件标识=\"7\" 文件名称=\"投标数据.xml\" 文件路径=\"/投标数据.xml\"/><文件 文件标识=\"8\" 文件名称=\"投标函.pdf\" 文件路径=\"/投标函.pdf\"/></文件组成>");
            Write("tb/投标数据.xml", "<投标项目 项目编号=\"P1\" 项目名称=\"办公楼\" 投标单位名称=\"甲公司\"><标段信息 标段编号=\"B1\" 标段名称=\"一标段\">"
                + "<开标一览表><明细 明细名称=\"投标总价\" 明细内容=\"100万\"/></开标一览表>"
                + "<文件信息><投标文件 评审阶段=\"1\" 文件名称=\"投标函.pdf\" 文件路径=\"/投标函.pdf\"/></文件信息></标段信息></投标项目>");
            Write("tb/投标函.pdf", "%PDF-1.4 投标函");
            var comment = new ZipComment();
            foreach (var f in new[] { "structure.xml", "投标数据.xml", "投标函.pdf" })
                comment.文件列表.Add(new ZipCommentFile { File = f, MD5 = SecurityHelper.MD5FileHash(Path.Combine(dir, "tb", f)) });
            if (tamper) Write("tb/投标函.pdf", "%PDF-1.4 改过的投标函");
            var file = Zip("tb", name);
            ZipHelper.WriteComment(file, comment);
            return file;
        }

        [Fact]
        public void BraletorJava_tender_opens_as_tree_and_exports_its_pdfs()
        {
            Write("zb/structure.xml", "<文件组成><文件 文件标识=\"1\" 文件名称=\"招标数据.xml\" 文件路径=\"/招标数据.xml\"/><文件 文件标识=\"2\" 文件名称=\"招标文件.pdf\" 文件路径=\"/招标文件.pdf\"/><文件 文件标识=\"3\" 文件名称=\"工程量清单.pdf\" 文件路径=\"/清单/工程量清单.pdf\"/></文件组成>");
            Write("zb/招标数据.xml", "<项目信息 招标项目编号=\"P1\" 招标项目名称=\"办公楼\"><标段信息 标段编号=\"B1\" 标段名称=\"一标段\">"
                + "<招标清单文件><清单文件信息列表 文件类型=\"1\" 文件名称=\"工程量清单.pdf\" 文件路径=\"/清单/工程量清单.pdf\"/></招标清单文件></标段信息>"
                + "<招标文件><文件信息列表 文件名称=\"招标文件.pdf\" 文件路径=\"/招标文件.pdf\"/></招标文件></项目信息>");
            Write("zb/招标文件.pdf", "%PDF-1.4 招标文件");
            Write("zb/清单/工程量清单.pdf", "%PDF-1.4 清单");
            var file = Zip("zb", "办公楼.BJZB");

            Assert.Equal(new[] { "项目基本信息", "招标文件", "工程量清单" }, Open(file));
            Assert.Equal(new[] { "办公楼/工程量清单.pdf", "办公楼/招标文件.pdf" }, Export(Path.Combine(dir, "out")));
        }

        [Fact]
        public void BraletorJava_bid_opens_only_while_its_files_match_the_md5_list()
        {
            Assert.Equal(new[] { "项目基本信息", "开标信息", "投标文件格式/投标函" }, Open(BraletorBid("甲.BJUTB", false)));
            Assert.Equal(new[] { "甲/投标函.pdf" }, Export(Path.Combine(dir, "out")));

            var ex = Assert.Throws<Exception>(() => Open(BraletorBid("乙.BJUTB", true)));
            Assert.Contains("文件校验未通过", ex.Message);
        }
    }
}
