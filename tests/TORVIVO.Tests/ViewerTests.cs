/*
 * Runs viewer modules end to end against packages that each test builds in its own temporary
 * folder, then checks the navigation headers and the relative paths of exported files. Helpers
 * nest one zip inside another as base64 text, add MD5 zip comments or reverse bytes so each
 * package has its format's layout, and some packages come from other test classes. Open has to run
 * before Export, because Export uses the "导出" tool pad of whichever module Open last loaded.
 * Dialogs raised during an export get answered by a polling thread that reaches into private
 * fields of the WinForms dialog forms.
 */
using System;
using System.Collections.Generic;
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
    /// (InitWorkBench) and its "导出" tool exports to a folder. Every file is made up here but the TorleTo bid, which 013's step writes.
    /// </summary>
    [Collection("ServiceManager.Region")]
    public class ViewerTests : IDisposable
    {
        /// <summary>
        /// A fresh GUID folder per test instance keeps files from different tests apart, because
        /// xUnit builds a new instance for every test.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "torvivo-viewer-" + Guid.NewGuid().ToString("N"));

        public ViewerTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            // Clears the workbench so pads left by this test's module can't be found by the next
            // test, since ServiceManager is static.
            ServiceManager.WorkBenchService.Clear();
            // A failed delete, such as a file still held open, is ignored so cleanup never fails
            // the test.
            try { Directory.Delete(dir, true); } catch { }
        }

        private string Write(string rel, string text)
        {
            var file = Path.Combine(dir, rel);
            // Creates the parent folders, so a relative path such as "zb/清单/工程量清单.pdf" works
            // without creating them first.
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, text, Encoding.UTF8);
            return file;
        }

        private string Zip(string folder, string name)
        {
            var file = Path.Combine(dir, name);
            // Zips dir/folder into dir/name and returns the zip's path; the caller may then add a
            // comment or reverse the bytes.
            GIssuance.Zip.ZipFolder(Path.Combine(dir, folder), file);
            return file;
        }

        private string Base64Zip(string folder)
        {
            // The zip gets written next to its folder as folder + ".zip", then its bytes are
            // returned as base64 so formats that embed a package in XML text or attributes can
            // carry it.
            return Convert.ToBase64String(File.ReadAllBytes(Zip(folder, folder + ".zip")));
        }

        private static string[] Lines(string text)
        {
            // Lets one InlineData string stand for an array: "项目基本信息|招标公告" becomes two expected
            // entries, in that order.
            return text.Split('|');
        }

        /// <summary>What 066's WorkBenchService.OpenFileOnStartup does, without the WPF dispatcher: the tree of "标书查看".</summary>
        internal static string[] Open(string file)
        {
            // Reloads the viewer-kind region add-ins each time, because a test such as the
            // region-kind one may have switched ServiceManager to the bidder kind.
            ServiceManager.Init(ESolutionSort.GDP);
            FileSort sort;
            // Picks the module from the file's extension and reports through sort which kind of
            // file it found; an unknown extension throws.
            var module = ServiceManager.LoadViewerModule(file, out sort);
            // Pads from any earlier open are removed first, so the Find below sees only this
            // module's tree.
            ServiceManager.WorkBenchService.Clear();
            module.InitWorkBench(file, sort);
            var tree = (NavTreeMainPageModel)ServiceManager.WorkBenchService.FlowPads.Find("标书查看").PageModel;
            // Returns headers in tree order, so the assertions also check the order of the pages.
            return tree.NavTree.Select(p => p.Header).ToArray();
        }

        /// <summary>Runs the module's "导出" tool with the folder dialog answered by <paramref name="to"/>; the files exported.</summary>
        private string[] Export(string to)
        {
            // The folder must exist before the dialog reports it as the user's choice.
            Directory.CreateDirectory(to);
            // First throws if the loaded module added no "导出" tool, so Open must have run
            // beforehand.
            var tool = ServiceManager.WorkBenchService.ToolPads.First(p => p.Title == "导出");
            // Dialogs get answered only while this block runs; disposing stops the polling thread.
            using (new DialogAnswers(to))
            {
                // The tool ends by opening the folder in the file manager, which this machine may lack.
                try { tool.Command(tool); }
                catch (Win32Exception) { }
            }
            // Gives paths relative to the target folder with '/' separators, sorted ordinally so
            // expectations are stable: "<out>\办公楼\招标文件.pdf" becomes "办公楼/招标文件.pdf".
            return Directory.GetFiles(to, "*", SearchOption.AllDirectories).Select(p => p.Substring(to.Length + 1).Replace('\\', '/')).OrderBy(p => p, StringComparer.Ordinal).ToArray();
        }

        /// <summary>Answers the WinForms dialogs shown on any thread (folder browser: the given folder; file picker: the
        /// given file, typed and opened; message boxes: OK, their texts kept in <see cref="Messages"/>).</summary>
        internal class DialogAnswers : IDisposable
        {
            /// <summary>
            /// Volatile, so the polling thread sees the Dispose call's write without a lock.
            /// </summary>
            private volatile bool stop;
            /// <summary>
            /// Filled on UI threads from Answer and read by the test thread, so every access takes
            /// its lock.
            /// </summary>
            private readonly List<string> messages = new List<string>();

            public DialogAnswers(string path)
            {
                // Used only by the polling thread, so each form is answered once even though it
                // stays in OpenForms across many polls.
                var answered = new HashSet<WinForms.Form>();
                new System.Threading.Thread(() =>
                {
                    while (!stop)
                    {
                        try
                        {
                            // Iterates over a snapshot, because forms can open or close while it
                            // runs; forms without a handle are picked up on a later poll.
                            foreach (var form in WinForms.Application.OpenForms.Cast<WinForms.Form>().ToArray())
                                if (form.IsHandleCreated && answered.Add(form)) form.BeginInvoke(new Action(() => Answer(form, path)));
                        }
                        catch (Exception) { }
                        System.Threading.Thread.Sleep(50);
                    }
                }) { IsBackground = true }.Start();
            }

            /// <summary>
            /// Returns a copy, so callers can enumerate it while more messages arrive.
            /// </summary>
            public List<string> Messages { get { lock (messages) return messages.ToList(); } }

            private void Answer(WinForms.Form form, string path)
            {
                // The dialog component that owns the form is read from a private field; ordinary
                // message boxes have none, so owner is null.
                var owner = Field(form, "owner");
                // A folder browser gets the path and then falls through to DialogResult OK below,
                // which closes it with that selection.
                if (owner is WinForms.FolderBrowserDialog) ((WinForms.FolderBrowserDialog)owner).SelectedPath = path;
                // A file dialog is answered by typing the path and clicking its open button, which
                // closes it, so no DialogResult is set.
                if (owner is WinForms.FileDialog)
                {
                    ((WinForms.ComboBox)Field(owner, "fileNameComboBox")).Text = path;
                    ((WinForms.Button)Field(owner, "openSaveButton")).PerformClick();
                    return;
                }
                var text = Field(form, "msgbox_text") as string;
                // Only message box forms have this field; its text is kept for the Messages
                // property.
                if (text != null) lock (messages) messages.Add(text);
                form.DialogResult = WinForms.DialogResult.OK;
            }

            /// <summary>A field of Mono's dialog forms (null when the form has none).</summary>
            private static object Field(object target, string name)
            {
                // Walks up the base types, because GetField with NonPublic does not return private
                // fields declared on a base class.
                for (var type = target.GetType(); type != null; type = type.BaseType)
                {
                    var field = type.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
                    if (field != null) return field.GetValue(target);
                }
                return null;
            }

            public void Dispose()
            {
                // The thread checks the flag at most about 50 ms later and then ends; being a
                // background thread, it never keeps the process alive.
                stop = true;
            }
        }

        [Fact]
        public void Each_program_offers_only_the_regions_of_its_kind()
        {
            // 066's open dialog lists the extensions of DicRegions; a bidder region's tender file is not the viewer's to open.
            ServiceManager.Init(ESolutionSort.GDP);
            // Each region key must be present for exactly one program kind: GDP lists the viewer
            // region and not the bidder one.
            Assert.Contains("Alvorio.查看.XC", ServiceManager.DicRegions.Keys);
            Assert.DoesNotContain("DalviTix.房建市政.施工", ServiceManager.DicRegions.Keys);
            FileSort sort;
            // A bidder's tender file extension is not in the viewer's regions, so LoadViewerModule
            // refuses it.
            var error = Assert.Throws<Exception>(() => ServiceManager.LoadViewerModule(Write("招标.DTZB", "<ZBFile/>"), out sort));
            Assert.StartsWith("无法识别的文件类型", error.Message);
            // The bidder's home page lists the regions it can make projects of.
            ServiceManager.Init(ESolutionSort.Solution);
            Assert.Contains("DalviTix.房建市政.施工", ServiceManager.DicRegions.Keys);
            Assert.DoesNotContain("Alvorio.查看.XC", ServiceManager.DicRegions.Keys);
        }

        // ---- 045 BraletorJava: zip packages described by structure.xml; a bid carries the MD5 of its files in the zip comment.

        private string BraletorBid(string name, bool tamper)
        {
            // structure.xml maps file ids to paths inside the package; the bid's data file then
            // points its chapter at the PDF by path.
            Write("tb/structure.xml", "<文件组成><文件 文件标识=\"7\" 文件名称=\"投标数据.xml\" 文件路径=\"/投标数据.xml\"/><文件 文件标识=\"8\" 文件名称=\"投标函.pdf\" 文件路径=\"/投标函.pdf\"/></文件组成>");
            Write("tb/投标数据.xml", "<投标项目 项目编号=\"P1\" 项目名称=\"办公楼\" 投标单位名称=\"甲公司\"><标段信息 标段编号=\"B1\" 标段名称=\"一标段\">"
                + "<开标一览表><明细 明细名称=\"投标总价\" 明细内容=\"100万\"/></开标一览表>"
                + "<文件信息><投标文件 评审阶段=\"1\" 文件名称=\"投标函.pdf\" 文件路径=\"/投标函.pdf\"/></文件信息></标段信息></投标项目>");
            Write("tb/投标函.pdf", "%PDF-1.4 投标函");
            var comment = new ZipComment();
            foreach (var f in new[] { "structure.xml", "投标数据.xml", "投标函.pdf" })
                comment.文件列表.Add(new ZipCommentFile { File = f, MD5 = SecurityHelper.MD5FileHash(Path.Combine(dir, "tb", f)) });
            // With tamper set, the PDF is rewritten after hashing, so its contents no longer match
            // the list while the zip still carries the old hash.
            if (tamper) Write("tb/投标函.pdf", "%PDF-1.4 改过的投标函");
            var file = Zip("tb", name);
            // The MD5 list goes into the zip's comment after zipping, so it is not one of the
            // zipped files.
            ZipHelper.WriteComment(file, comment);
            return file;
        }

        [Fact]
        public void BraletorJava_tender_opens_as_tree_and_exports_its_pdfs()
        {
            // The bill PDF sits in a subfolder; the export expectation below shows it copied flat
            // under the project name.
            Write("zb/structure.xml", "<文件组成><文件 文件标识=\"1\" 文件名称=\"招标数据.xml\" 文件路径=\"/招标数据.xml\"/><文件 文件标识=\"2\" 文件名称=\"招标文件.pdf\" 文件路径=\"/招标文件.pdf\"/><文件 文件标识=\"3\" 文件名称=\"工程量清单.pdf\" 文件路径=\"/清单/工程量清单.pdf\"/></文件组成>");
            Write("zb/招标数据.xml", "<项目信息 招标项目编号=\"P1\" 招标项目名称=\"办公楼\"><标段信息 标段编号=\"B1\" 标段名称=\"一标段\">"
                + "<招标清单文件><清单文件信息列表 文件类型=\"1\" 文件名称=\"工程量清单.pdf\" 文件路径=\"/清单/工程量清单.pdf\"/></招标清单文件></标段信息>"
                + "<招标文件><文件信息列表 文件名称=\"招标文件.pdf\" 文件路径=\"/招标文件.pdf\"/></招标文件></项目信息>");
            Write("zb/招标文件.pdf", "%PDF-1.4 招标文件");
            Write("zb/清单/工程量清单.pdf", "%PDF-1.4 清单");
            var file = Zip("zb", "办公楼.BJZB");

            // The tree shows project info plus one page per listed document, in structure order.
            Assert.Equal(new[] { "项目基本信息", "招标文件", "工程量清单" }, Open(file));
            Assert.Equal(new[] { "办公楼/工程量清单.pdf", "办公楼/招标文件.pdf" }, Export(Path.Combine(dir, "out")));
        }

        [Fact]
        public void BraletorJava_bid_opens_only_while_its_files_match_the_md5_list()
        {
            // Headers of a bid are the project page, the opening-price list and each chapter under
            // its format heading.
            Assert.Equal(new[] { "项目基本信息", "开标信息", "投标文件格式/投标函" }, Open(BraletorBid("甲.BJUTB", false)));
            Assert.Equal(new[] { "甲/投标函.pdf" }, Export(Path.Combine(dir, "out")));

            // The tampered package has a PDF whose MD5 differs from the comment's list, so opening
            // it throws.
            var ex = Assert.Throws<Exception>(() => Open(BraletorBid("乙.BJUTB", true)));
            Assert.Contains("文件校验未通过", ex.Message);
        }

        [Theory]
        [InlineData("TORVIVO.ComnViewerForBraletorJava.Base64Helper, TORVIVO.ComnViewerForBraletorJava")]
        [InlineData("TORVIVO.Common.EvvaTia.Base64Helper, TORVIVO.Common.EvvaTia")]
        public void Base64HelperDecodesBase64AndGivesBackOtherText(string helper)
        {
            // throwOnError is true, so a type or assembly that can't be found fails the test
            // rather than giving null; the method is static, so Invoke gets a null target.
            var decode = Type.GetType(helper, true).GetMethod("DecodeBase64");
            // Valid base64 must come back decoded in the given encoding.
            Assert.Equal("甲", decode.Invoke(null, new object[] { "utf-8", "55Sy" }));
            // Text that is not base64 must come back unchanged rather than throwing.
            Assert.Equal("不是base64", decode.Invoke(null, new object[] { "utf-8", "不是base64" }));
        }

        public interface IPelbeNo : ISecurity
        {
            /// <summary>
            /// Declares the typed SignAndEncryptList call the CA test makes through
            /// GIssuance.SecurityService.
            /// </summary>
            string SignAndEncryptList(List<string> source, List<string> dest);
        }

        [Fact]
        public void BraletorJava_bid_encrypted_by_its_CA_driver_is_decrypted_behind_the_pin_then_opens_and_exports()
        {
            Write("inner/投标函.pdf", "%PDF-1.4 投标函");
            // The plain inner zip holds the chapter PDF; the structure below lists it under /投标/,
            // the path it has inside that zip once decrypted.
            var plain = Zip("inner", "投标.zip");
            Write("tb/structure.xml", "<文件组成><文件 文件标识=\"7\" 文件名称=\"投标数据.xml\" 文件路径=\"/投标数据.xml\"/><文件 文件标识=\"8\" 文件名称=\"投标函.pdf\" 文件路径=\"/投标/投标函.pdf\"/></文件组成>");
            Write("tb/投标数据.xml", "<投标项目 项目编号=\"P1\" 项目名称=\"办公楼\" 投标单位名称=\"甲公司\"><标段信息 标段编号=\"B1\" 标段名称=\"一标段\">"
                + "<文件信息><投标文件 评审阶段=\"1\" 文件名称=\"投标函.pdf\" 文件路径=\"/投标/投标函.pdf\"/></文件信息></标段信息></投标项目>");
            // The bidder's side: 054 through the framework client and the 057 host, the key holder typing the PIN.
            ServiceManager.Region = new GRegion { 加解密 = "TORVIVO.Security.PelbeNo.dll" };
            // PinTyper is a non-public nested type of another test class, reached by reflection;
            // TypeWhenShown is static and types the PIN into the prompt with that title.
            var pin = typeof(SecurityPluginTests).GetNestedType("PinTyper", BindingFlags.NonPublic).GetMethod("TypeWhenShown");
            pin.Invoke(null, new object[] { "请输入CA密码", "123456" });
            // Encrypts the inner zip to tb/投标.enc and returns the envelope text, which the bid's
            // CA XML then carries in its 扩展项 attribute.
            var envelope = GIssuance.SecurityService<IPelbeNo>().SignAndEncryptList(new List<string> { plain }, new List<string> { Path.Combine(dir, "tb", "投标.enc") });
            Write("tb/投标.xml", "<CA信息><加密信封><信封项 加密方式=\"2\" 扩展项=\"" + envelope + "\"/></加密信封></CA信息>");
            var comment = new ZipComment();
            // The hash list covers every file in tb, including the encrypted payload and the CA
            // XML, so those are written first.
            foreach (var f in Directory.GetFiles(Path.Combine(dir, "tb")))
                comment.文件列表.Add(new ZipCommentFile { File = Path.GetFileName(f), MD5 = SecurityHelper.MD5FileHash(f) });
            var file = Zip("tb", "戊.BJTB");
            ZipHelper.WriteComment(file, comment);

            // Arms the PIN typer again, because opening the bid decrypts through the same driver
            // and asks for the PIN once more.
            pin.Invoke(null, new object[] { "请输入CA密码", "123456" });
            Assert.Equal(new[] { "项目基本信息", "投标文件格式/投标函" }, Open(file));
            Assert.Equal(new[] { "戊/投标函.pdf" }, Export(Path.Combine(dir, "out")));
        }

        // ---- Alvorio: 044 (older, its own reader) and 067 (046's ZTViewer_v3_0) read the same formats.

        /// <summary>The unencrypted bid: a zip of TB.xml whose TBFiles carry their documents as base64 zips.</summary>
        private string AlvorioBid(string name)
        {
            // The chapter document goes in its own folder so Base64Zip can embed it in the TBFiles
            // BinFile attribute.
            Write("bin/投标函.pdf", "%PDF-1.4 投标函");
            Write("tb/TB.xml", "<?xml version=\"1.0\" encoding=\"utf-8\"?><XiangMuInfo XiangMuMC=\"办公楼\" BiaoDuanBM=\"B1\" BiaoDuanMC=\"一标段\" JianSheDW=\"建设单位\" ZhaoBiaoDL=\"代理\" TBDW=\"甲公司\" MachineKey=\"M1\">"
                + "<TBInfo Key=\"投标总价\" KeyExt=\"\" Value=\"100万\"/><BiaoShu CreatBiaoShuDate=\"2026-01-01T08:00:00\" EndBiaoShuDate=\"2026-01-02T08:00:00\" CreateGuid=\"G1\"><TBNetFileInfo/>"
                + "<TBFiles FileName=\"投标函\" TenderName=\"投标函.pdf\" TBFileLx=\"1\" FileCatalog=\"1\" BinFile=\"" + Base64Zip("bin") + "\"/></BiaoShu></XiangMuInfo>");
            return Zip("tb", name);
        }

        private string AlvorioFile(string name)
        {
            // The extension picks the format: ".NJSTF" starts with ".N", giving a bid; ".JSBF"
            // ends in "BF", giving a control price file; anything else is a tender.
            var ext = Path.GetExtension(name).ToUpper();
            if (ext.StartsWith(".N")) return AlvorioBid(name);
            if (ext.EndsWith("BF"))
            {
                // A control price file is an XML wrapper whose BDFileContent holds a base64 zip of
                // BD.xml and its PDF.
                Write("bd/BD.xml", "<XiangMuInfo XiangMuMC=\"办公楼\" BiaoDuanBM=\"B1\" BiaoDuanMC=\"一标段\" JianSheDW=\"建设单位\" ZhaoBiaoDL=\"代理\"><BiaoShu><KongZhiJia>"
                    + "<EconFile FileName=\"控制价\" TenderName=\"控制价.pdf\" FileSignature=\"\" PbSignatureKey=\"\" FileType=\"1\"/></KongZhiJia></BiaoShu></XiangMuInfo>");
                Write("bd/BiaoShu/控制价.pdf", "%PDF-1.4 控制价");
                return Write(name, "<?xml version=\"1.0\" encoding=\"utf-8\"?><BDFile><BDFileContent>" + Base64Zip("bd") + "</BDFileContent></BDFile>");
            }
            Write("zb/PBZB.xml", "<XiangMuInfo XiangMuMC=\"办公楼\" BiaoDuanBM=\"B1\" BiaoDuanMC=\"一标段\" JianSheDW=\"建设单位\" ZhaoBiaoDL=\"代理\" UseZBTempName=\"范本\">"
                + "<JingJiBiao><Jyxx DogNum=\"D1\"/><Dxgcxx><Dwgcxx DogNum=\"D2\"/></Dxgcxx><KBInfo/></JingJiBiao>"
                + "<BiaoShu><ZBFileTender><ZBFile FileName=\"招标公告\" TenderName=\"招标公告.pdf\" TenderLx=\"1\" FileLx=\"1\"/></ZBFileTender></BiaoShu></XiangMuInfo>");
            Write("zb/招标公告.pdf", "%PDF-1.4 招标公告");
            // ".JSZF" ends in "ZF", giving the root ZBFile; any other tender extension uses
            // DYFile, with the same content zip.
            var root = ext.EndsWith("ZF") ? "ZBFile" : "DYFile";
            return Write(name, "<?xml version=\"1.0\" encoding=\"utf-8\"?><" + root + "><" + root + "Content>" + Base64Zip("zb") + "</" + root + "Content></" + root + ">");
        }

        [Theory]
        [InlineData("甲.JSZF", "项目基本信息|招标公告", "甲_招标文件/招标公告.pdf|甲_招标文件/招标工程量清单.13jz")]
        [InlineData("甲.NJSTF", "项目基本信息|开标信息|投标文件格式/投标函", "甲_投标文件/投标文件格式/投标函.pdf")]
        [InlineData("甲.JSBF", "项目基本信息|控制价文件", "甲_控制价文件/控制价文件.pdf")]
        [InlineData("乙.XCZF", "项目基本信息|招标公告", "乙_招标文件/招标公告.pdf|乙_招标文件/招标工程量清单.18xczb")]
        [InlineData("乙.NXCTF", "项目基本信息|开标信息|文件特征信息|投标文件格式/投标函", "乙_投标文件/投标文件格式/投标函.pdf")]
        [InlineData("乙.XCBF", "项目基本信息|控制价文件", "乙_控制价文件/控制价文件.pdf")]
        public void Alvorio_files_open_as_tree_and_export(string name, string tree, string exported)
        {
            // The same helper builds JS and XC files; XC bids also show a 文件特征信息 page.
            Assert.Equal(Lines(tree), Open(AlvorioFile(name)));
            // Tender exports also hold a bill file the module produces, whose extension differs
            // between the JS and XC rows.
            Assert.Equal(Lines(exported), Export(Path.Combine(dir, "out")));
        }

        [Fact]
        public void Alvorio_bid_whose_chapters_are_all_word_documents_exports_them()
        {
            Write("word/商务标.docx", "商务标");
            Write("tb/TB.xml", "<?xml version=\"1.0\" encoding=\"utf-8\"?><XiangMuInfo XiangMuMC=\"办公楼\" BiaoDuanBM=\"B1\" BiaoDuanMC=\"一标段\" JianSheDW=\"建设单位\" ZhaoBiaoDL=\"代理\" TBDW=\"甲公司\" MachineKey=\"M1\">"
                + "<TBInfo Key=\"投标总价\" KeyExt=\"\" Value=\"100万\"/><BiaoShu CreatBiaoShuDate=\"2026-01-01T08:00:00\" EndBiaoShuDate=\"2026-01-02T08:00:00\" CreateGuid=\"G1\"><TBNetFileInfo/>"
                + "<TBFiles FileName=\"商务标\" TenderName=\"商务标.docx\" TBFileLx=\"1\" FileCatalog=\"1\" BinFile=\"" + Base64Zip("word") + "\"/></BiaoShu></XiangMuInfo>");
            var file = Zip("tb", "乙.NXCTF");

            // A .docx chapter still appears as a page under the format heading.
            Assert.Equal(new[] { "项目基本信息", "开标信息", "文件特征信息", "投标文件格式/商务标" }, Open(file));
            // The chapter keeps its .docx extension on export, and no PDF is produced.
            Assert.Equal(new[] { "乙_投标文件/投标文件格式/商务标.docx" }, Export(Path.Combine(dir, "out")));
        }

        // ---- 005 TorleTo (046's TorleTo ZTViewer_v1_0): a byte-reversed tender zip; the bid 013 writes, encrypted by the CA driver.

        private void TorleToProject(string folder)
        {
            // Every TorleTo package shares these project fields and method settings; the tender
            // and bid tests add the menu and documents.
            Write(folder + "/Xml/ProMenu.xml", "<fields><field name=\"项目编码\">P1</field><field name=\"项目名称\">办公楼</field><field name=\"标段编号\">B1</field>"
                + "<field name=\"标段名称\">一标段</field><field name=\"建设单位\">建设单位</field><field name=\"招标代理\">代理</field></fields>");
            Write(folder + "/Xml/MethodSettingPage.xml", "<nodes><node ismingan=\"2\"/></nodes>");
        }

        [Fact]
        public void TorleTo_tender_opens_as_tree_and_exports_with_its_bill()
        {
            TorleToProject("zb");
            // The menu item with an empty pdf gives no tree page; the 清单 item names a form and a
            // PDF.
            Write("zb/Menu.xml", "<menus><menu name=\"招标公告\" pdf=\"招标公告.pdf\"/><menu name=\"招标信息\" pdf=\"\"/><menu name=\"工程量清单\" pdf=\"清单.pdf\" form=\"frmQingDan\"/></menus>");
            // The attachment list points 清单ZB at the bill XML, which is exported as 招标工程量清单.xml.
            Write("zb/Xml/ZtbAttachment.xml", "<fields><field name=\"清单ZB\" file=\"Xml/清单.xml\"/></fields>");
            Write("zb/Xml/清单.xml", "<清单/>");
            Write("zb/Pdf/招标公告.pdf", "%PDF-1.4 招标公告");
            Write("zb/Pdf/清单.pdf", "%PDF-1.4 清单");
            var file = Path.Combine(dir, "甲.zbs");
            // The .zbs tender is the zip with its bytes reversed, the layout the module reads.
            GFileHelper.ReverseBytes(Zip("zb", "zb.zip"), file);

            Assert.Equal(new[] { "项目信息", "招标公告", "工程量清单" }, Open(file));
            Assert.Equal(new[] { "甲_招标文件/工程量清单.pdf", "甲_招标文件/招标公告.pdf", "甲_招标文件/招标工程量清单.xml" }, Export(Path.Combine(dir, "out")));
        }

        [Fact]
        public void TorleTo_tender_whose_menu_points_outside_the_package_is_refused()
        {
            TorleToProject("zb");
            // A menu path that climbs out of the extracted package must be refused before any file
            // is read.
            Write("zb/Menu.xml", "<menus><menu name=\"招标公告\" pdf=\"../../招标公告.pdf\"/></menus>");
            var file = Path.Combine(dir, "丁.zbs");
            GFileHelper.ReverseBytes(Zip("zb", "zb.zip"), file);

            var ex = Assert.Throws<Exception>(() => Open(file));
            Assert.Contains("文件路径无效", ex.Message);
        }

        [Fact]
        public void TorleTo_bid_that_013_writes_opens_and_exports_its_nested_chapters_and_copies()
        {
            // Written by 013's step (named by VeltaBex's add-in, encrypted by its CA driver) from a tender whose 投标函 and
            // 授权书 are chapters of a heading and whose 证明材料 holds an original copy.
            ComnBidderV5Tests.NewProject(dir, ComnBidderV5Tests.VeltaBex, ComnBidderV5Tests.TorleToTender(dir, nested: true), "甲公司");
            // Writes the encrypted bid through the bidder step that RegionBidders1Tests drives.
            var file = RegionBidders1Tests.Generate(Path.Combine(dir, "bid"), "乙");

            // Nested chapters show under their heading as "商务文件/投标函"; the headings themselves are
            // pages too.
            Assert.Equal(new[] { "项目信息", "开标信息", "商务文件", "商务文件/投标函", "商务文件/授权书", "证明材料", "证明材料/营业执照" }, Open(file));
            // The export flattens each nested header with "_", adds "（加密）" to the file's base
            // name, and writes no file for a heading.
            Assert.Equal(new[] { "乙（加密）_投标文件/商务文件_投标函.pdf", "乙（加密）_投标文件/商务文件_授权书.pdf", "乙（加密）_投标文件/证明材料_营业执照.pdf" },
                Export(Path.Combine(dir, "out")));
        }

        // ---- 068 FenroNia (046's FenroNia ZTViewer_v1_0).

        [Fact]
        public void FenroNia_tender_opens_as_tree_and_exports_its_attachments()
        {
            // One attachment, 招标公告, has no base64 and is read from the PDF next to the XML; the 图纸
            // attachment carries its content inline.
            Write("zb/DTDInfo.xml", "<DTDInfo BidSectionUnifiedCode=\"U1\" ProjectCode=\"P1\" ProjectName=\"办公楼\" BidSectionCode=\"B1\" BidSectionName=\"一标段\" TenderingUnit=\"建设单位\" BiddingAgency=\"代理\" DTDTemplateName=\"范本\">"
                + "<DTDMainText><DTDFileForm><DTDFileAttachment FileName=\"招标公告\" FileExtension=\"pdf\"/></DTDFileForm>"
                + "<DBDFileOtherForm><DTDFileAttachment FileName=\"图纸.docx\" FileExtension=\"docx\" FileBase64=\"" + Convert.ToBase64String(Encoding.UTF8.GetBytes("图纸")) + "\"/></DBDFileOtherForm></DTDMainText></DTDInfo>");
            Write("zb/BEMInfo.xml", "<BEMInfo BEMName=\"综合评估法\" DarkBidMode=\"1\"/>");
            Write("zb/招标公告.pdf", "%PDF-1.4 招标公告");
            var file = Write("甲.FNZB", "<?xml version=\"1.0\" encoding=\"utf-8\"?><ZBFile><DTDFileContent>" + Base64Zip("zb") + "</DTDFileContent></ZBFile>");

            // The inline attachment gives no tree page, yet the export below includes it.
            Assert.Equal(new[] { "项目基本信息", "招标公告" }, Open(file));
            Assert.Equal(new[] { "甲_招标文件/图纸.docx", "甲_招标文件/招标公告.pdf" }, Export(Path.Combine(dir, "out")));
        }

        [Fact]
        public void FenroNia_old_template_bid_opens_as_tree()
        {
            // An old-template FenroNia bid has the Alvorio bid layout, so it opens with the same
            // pages as the XC bid rows.
            Assert.Equal(new[] { "项目基本信息", "开标信息", "文件特征信息", "投标文件格式/投标函" }, Open(AlvorioBid("丙.FNWTB")));
        }

        // ---- 072 GalnoVan (046's GalnoVan ZTViewer_v1_0): the Shanghai files of 036's region, its tender (whose layout the
        // Q&A file shares) and the bid its step writes.

        [Theory]
        [InlineData(".SHZB", "项目信息|招标文件/招标文件正文", "招标_招标文件/招标工程量清单.xml|招标_招标文件/招标文件正文.pdf")]
        [InlineData(".SHDY", "项目信息|招标文件/招标文件正文", "招标/招标工程量清单.xml|招标/招标文件正文.pdf")]
        [InlineData(".SHTB", "项目信息|投标信息|投标文件/投标文件正文|投标文件/资质证书", "投标文件_投标文件/投标工程量清单.xml|投标文件_投标文件/投标文件正文.pdf|投标文件_投标文件/资质证书.pdf")]
        public void GalnoVan_files_of_036_open_as_tree_and_export(string ext, string tree, string exported)
        {
            // The tender and bid come from RegionBidders4Tests' helpers for region 036.
            var file = ext == ".SHTB" ? RegionBidders4Tests.GalnoVanBid(dir) : RegionBidders4Tests.SelleTraTender(dir);
            // The Q&A file is the tender renamed, so the module must handle the .SHDY extension
            // with the tender layout.
            if (ext == ".SHDY") File.Move(file, file = Path.ChangeExtension(file, ext));

            Assert.Equal(Lines(tree), Open(file));
            if (ext == ".SHTB")
            {
                // The pages' values, read from the bid's data file: the project from the tender, the bidder from the project.
                var pages = ((NavTreeMainPageModel)ServiceManager.WorkBenchService.FlowPads.Find("标书查看").PageModel).NavTree;
                // Reads a page's first model object dynamically and joins its 项目信息 pairs as
                // "key=value" with '|', so key order counts.
                Func<string, string> values = header => string.Join("|", ((IDictionary<string, string>)((dynamic)((object[])pages.Single(p => p.Header == header).PageModel)[0]).项目信息).Select(p => p.Key + "=" + p.Value));
                Assert.Equal("报建编号=BJ-01|项目名称=测试学校|标段号=BD-01|标段名称=一标段|招标人=教育局|招标代理机构=示例代理有限公司|是否联合体=是", values("项目信息"));
                Assert.Equal("投标人=示例投标有限公司|信用代码或组织机构=91310000X|法定代表人名称=张三|法定代表人证件类型=居民身份证|法定代表人证件号=310101", values("投标信息"));
            }
            // The export folder is named "导出"; the .SHDY export folder has no "_招标文件" suffix,
            // unlike the tender's.
            Assert.Equal(Lines(exported), Export(Path.Combine(dir, "导出")));
        }
    }
}
