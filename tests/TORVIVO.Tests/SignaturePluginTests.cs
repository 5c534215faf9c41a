using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using TORVIVO.Framework;
using Xunit;
using Comn = TORVIVO.ComnBidderV5;

namespace TORVIVO.Tests
{
    /// <summary>The member 041's bidder asks before it opens another file (declared there in IAutoSignatureExtension).</summary>
    public interface ISignatureChanging : IRegionService
    {
        bool IsSignatureChanging();
    }

    /// <summary>The e-seal drivers in the host 057, through the framework client (GSignature), on a made-up PDF and seal key.</summary>
    [Collection("ServiceManager.Region")]
    public class SignaturePluginTests : IDisposable
    {
        private const string Pin = "123456";
        private readonly string dir = Path.Combine(Path.GetTempPath(), "torvivo-signature-" + Guid.NewGuid().ToString("N"));
        private static readonly string keyFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SealKey", "key.json");

        public SignaturePluginTests()
        {
            Directory.CreateDirectory(dir);
            // The seal key stand-in: a company seal and a legal person's seal, with its PIN.
            Directory.CreateDirectory(Path.GetDirectoryName(keyFile));
            var seals = new[] { "测试公司公章", "法定代表人章" }.Select(name => new { name, image = SealImage() });
            File.WriteAllText(keyFile, JsonHelper.SerializeObject(new { pin = Pin, seals }));
        }

        public void Dispose()
        {
            File.Delete(keyFile);
            Directory.Delete(dir, true);
        }

        private static string SealImage()
        {
            using (var bitmap = new Bitmap(60, 60))
            using (var stream = new MemoryStream())
            {
                using (var g = Graphics.FromImage(bitmap)) g.DrawEllipse(Pens.Red, 2, 2, 56, 56);
                bitmap.Save(stream, ImageFormat.Png);
                return Convert.ToBase64String(stream.ToArray());
            }
        }

        private string NewPdf()
        {
            return NewPdf(dir);
        }

        /// <summary>A two-page PDF 投标函.pdf in the folder.</summary>
        internal static string NewPdf(string dir)
        {
            var file = Path.Combine(dir, "投标函.pdf");
            var document = new iTextSharp.text.Document();
            using (var stream = new FileStream(file, FileMode.Create))
            {
                iTextSharp.text.pdf.PdfWriter.GetInstance(document, stream);
                document.Open();
                document.Add(new iTextSharp.text.Paragraph("bid letter"));
                document.NewPage();
                document.Add(new iTextSharp.text.Paragraph("page 2"));
                document.Close();
            }
            return file;
        }

        private static int Signatures(string file)
        {
            var reader = new iTextSharp.text.pdf.PdfReader(file);
            try { return reader.AcroFields.GetSignatureNames().Count; } finally { reader.Close(); }
        }

        private static void UseDriver(string dll)
        {
            ServiceManager.Region = JsonHelper.DeserializeObject<GRegion>("{\"签章\":\"" + dll + "\"}");
        }

        /// <summary>
        /// As the bidder's 签章 pad does it: the region of the shipped add-in <paramref name="专业标识"/> made current (it names
        /// the driver <paramref name="dll"/>) and the driver asked to pick its key (GSignature.SelectSignature). A driver no
        /// add-in names (专业标识 null) is set on a region of its own.
        /// </summary>
        private static void UseRegion(string 专业标识, string dll)
        {
            if (专业标识 == null)
            {
                UseDriver(dll);
                return;
            }
            ServiceManager.Init(ESolutionSort.Solution);
            ServiceManager.Region = ServiceManager.DicRegions[专业标识];
            Assert.Equal(Path.Combine(ServiceManager.ExesRoot, dll), ServiceManager.Region.签章);
            Assert.True(GSignature.SelectSignature());
        }

        /// <param name="专业标识">the bidder region whose add-in names the driver (each driver once), or null</param>
        /// <param name="wrongPin">the driver's answer to a wrong PIN</param>
        /// <param name="sealCount">its seal count of a file holding two seals (the epTools driver says only whether one is there)</param>
        [Theory]
        [InlineData("DalviTix.房建市政.施工", "TORVIVO.Signature.DortaVik.dll", 1, 2)]
        [InlineData("江苏泰州.建设工程.泰州市建设工程施工有清单无范本通用模板", "TORVIVO.Signature.JiangSuAlvorio2MobileCA.dll", 1, 2)]
        [InlineData("江苏盐城.房建.施工", "TORVIVO.Signature.MelneRex.dll", 1, 2)]
        [InlineData("黑龙江.建设工程.施工", "TORVIVO.Signature.ValraNor.dll", -1, 1)]
        [InlineData(null, "TORVIVO.Signature.RennoTo.dll", -1, 1)]
        public void KeySealsAreStampedAtTheGivenPlacesAndCountedBack(string 专业标识, string dll, int wrongPin, int sealCount)
        {
            UseRegion(专业标识, dll);
            var file = NewPdf();
            var document = GSignature.Service<IProcessDocument>();
            var signature = GSignature.Service<ISignDocument>();

            document.Open(file, true, false);
            Assert.Equal(0, GSignature.GetSealCount(file));
            var seals = signature.GetAllSealInfo();
            Assert.Equal(new[] { 1, 2 }, seals.Select(s => s.Sort));
            Assert.Equal(wrongPin, signature.VerifyUserPin("000000"));
            Assert.Equal(0, signature.VerifyUserPin(Pin));

            var places = new List<signpos>
            {
                new signpos { page = 1, x = 300, y = 400, type = 1 },
                new signpos { page = 2, x = 300, y = 400, type = 2 },
                new signpos { page = 1, x = 100, y = 100, type = 3 },
            };
            Assert.Equal(2, signature.AddSignatureToFile(file, places, seals, Pin));
            Assert.False(GSignature.Service<ISignatureChanging>().IsSignatureChanging());
            document.Save();
            document.Close();

            Assert.Equal(sealCount, GSignature.GetSealCount(file));
            Assert.Equal(2, Signatures(file));
        }

        /// <summary>The seals of another file are counted while the driver's window shows the user's file to sign: the window
        /// still shows it, ready to sign, and the user's click on its page stamps it.</summary>
        [Theory]
        [InlineData("DalviTix.房建市政.施工", "TORVIVO.Signature.DortaVik.dll", "frmGeb8UnHookSign")]
        [InlineData("江苏泰州.建设工程.泰州市建设工程施工有清单无范本通用模板", "TORVIVO.Signature.JiangSuAlvorio2MobileCA.dll", "frmGeb8UnHookSign")]
        [InlineData("江苏盐城.房建.施工", "TORVIVO.Signature.MelneRex.dll", "frmWeldania8UnHookSign")]
        public void CountingAnotherFileKeepsTheShownFileOpenForSigning(string 专业标识, string dll, string title)
        {
            UseRegion(专业标识, dll);
            var other = SealedPdf();
            var file = NewPdf(Directory.CreateDirectory(Path.Combine(dir, "shown")).FullName);
            var document = GSignature.Service<IProcessDocument>();

            document.Open(file, true, false);
            Assert.Equal(1, GSignature.GetSealCount(other));
            var window = Xdotool("search --sync --onlyvisible --name " + title);
            Xdotool("mousemove --window " + window + " 200 200 click 1");
            for (var deadline = DateTime.Now.AddSeconds(10); Signatures(file) == 0 && DateTime.Now < deadline; System.Threading.Thread.Sleep(200)) { }
            document.Close();
            Assert.Equal(1, Signatures(file));
        }
        /// <summary>A made-up PDF already holding one seal.</summary>
        private string SealedPdf()
        {
            var file = NewPdf();
            var document = new PdfSeal.SealDocument();
            document.Open(file);
            document.Stamp(1, 100, 100, 0, Pin);
            return file;
        }

        [Theory]
        [InlineData("TalneVan.房建市政.施工", "TORVIVO.Signature.PelbeNo.dll")]
        [InlineData("辽宁省.房建市政.辽宁省房屋建筑和市政工程施工招标文件示范文本", "TORVIVO.Signature.AlroRex.dll")]
        [InlineData(null, "TORVIVO.Signature.RennoTo.dll")]
        public void SigningWindowDriverOpensCountsAndClosesThroughTheHost(string 专业标识, string dll)
        {
            UseRegion(专业标识, dll);
            var file = SealedPdf();
            var document = GSignature.Service<IProcessDocument>();
            // The epTools window (064) waits without limit for its page to say it is ready: a minute here.
            Assert.True(System.Threading.Tasks.Task.Run(() => document.Open(file, true, false)).Wait(60000), "the driver never opened the file");
            // Counting another file leaves the shown one open.
            Assert.Equal(0, GSignature.GetSealCount(NewPdf(Directory.CreateDirectory(Path.Combine(dir, "other")).FullName)));
            Assert.Equal(1, GSignature.GetSealCount(file));
            document.Close();
            Assert.Equal(1, Signatures(file));
        }

        [Fact]
        public void SealStampedByHandInThePdfViewIsSavedIntoTheOriginal()
        {
            var file = NewPdf();
            using (var viewer = new TORVIVO.Signature.PelbeNo.PDFViewers())
            {
                viewer.Show();
                Assert.True(viewer.OpenFile(file, true));
                var view = viewer.Controls.Find("axPDFView1", true).Single();
                // The user clicks the page with the signing tool on.
                Click(view);
                Assert.Equal(1, Signatures(file));
                viewer.CloseFile();
            }
            Assert.Equal(1, Signatures(file));
        }
        /// <summary>
        /// 065's phone scan signing (手机扫码签章), here without its signing tool installed: neither the request it wrote
        /// beside the document (with the service's secrets) nor the working copy the viewer had open is left behind.
        /// </summary>
        [Fact]
        public void ScanSigningLeavesNothingBehind()
        {
            var file = NewPdf();
            using (new BoxCloser())
            using (var viewer = new TORVIVO.Signature.PelbeNo.PDFViewers())
            {
                viewer.Show();
                Assert.True(viewer.OpenFile(file, true));
                var copy = viewer.TempPdfFilePath;
                var button = viewer.Controls.Find("buttonXXZSign", true).Single();
                typeof(System.Windows.Forms.Control).GetMethod("OnClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(button, new object[] { EventArgs.Empty });
                Assert.Equal(new[] { file }, Directory.GetFiles(dir));
                Assert.False(File.Exists(copy), "the old working copy is left behind");
                Assert.True(File.Exists(viewer.TempPdfFilePath));
                viewer.CloseFile();
            }
        }
        [Fact]
        public void SealStampedByHandInTheEpToolsPageIsSavedIntoTheOriginal()
        {
            var file = NewPdf();
            bool opened = false;
            int stamped = -1;
            Exception error = null;
            // The window waits without limit for the page to say it is ready: its own thread, given a minute.
            var ui = new System.Threading.Thread(() =>
            {
                try
                {
                    using (var window = new TORVIVO.Signature.RennoTo.SignBrowser("4"))
                    {
                        window.Show();
                        opened = window.OpenFile(file, true, false);
                        var page = window.wb.Controls.OfType<BrowserEngine.BrowserView>().Single();
                        // The user clicks the page with the signing tool on.
                        Click(page);
                        stamped = Signatures(file);
                        window.CloseFile();
                    }
                }
                catch (Exception ex) { error = ex; }
            }) { IsBackground = true };
            ui.Start();
            Assert.True(ui.Join(60000), "the epTools page never said it was ready");
            Assert.Null(error);
            Assert.True(opened);
            Assert.Equal(1, stamped);
            Assert.Equal(1, Signatures(file));
        }
        /// <summary>
        /// The epTools windows (060, 064) keep the working copy of each file they opened: a seal the page saves into the
        /// copy of a file opened before goes back into that file, and the file open now stays as it was.
        /// </summary>
        [Theory]
        [InlineData("TORVIVO.Signature.ValraNor")]
        [InlineData("TORVIVO.Signature.RennoTo")]
        public void SealSavedIntoTheCopyOfAFileOpenedBeforeGoesBackIntoThatFile(string driver)
        {
            var first = NewPdf(Directory.CreateDirectory(Path.Combine(dir, "1")).FullName);
            var second = NewPdf(Directory.CreateDirectory(Path.Combine(dir, "2")).FullName);
            var sealedPdf = SealedPdf();
            int firstSeals = -1, secondSeals = -1;
            Exception error = null;
            // The window waits without limit for the page to say it is ready: its own thread, given a minute.
            var ui = new System.Threading.Thread(() =>
            {
                try
                {
                    var assembly = System.Reflection.Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, driver + ".dll"));
                    var args = driver.EndsWith("RennoTo") ? new object[] { "4" } : new object[0];
                    using (var form = (System.Windows.Forms.Form)Activator.CreateInstance(assembly.GetType(driver + ".SignBrowser"), args))
                    {
                        dynamic window = form;
                        form.Show();
                        dynamic service = assembly.GetType(driver + ".EpointiWebNet2Service").GetProperty("Current").GetValue(null);
                        var workspace = Path.Combine((string)service.WebWorkPath, "workspace");
                        var before = Directory.Exists(workspace) ? Directory.GetFiles(workspace) : new string[0];
                        Assert.True((bool)window.OpenFile(first, true, false));
                        var copy = Directory.GetFiles(workspace).Except(before).Single();
                        Assert.True((bool)window.OpenFile(second, true, false));
                        // The page saves the user's seal into the first file's copy and reports its address.
                        File.Copy(sealedPdf, copy, true);
                        window.SaveFileEx("http://localhost:30000/workspace/" + Path.GetFileName(copy));
                        firstSeals = Signatures(first);
                        secondSeals = Signatures(second);
                        window.CloseFile();
                    }
                }
                catch (Exception ex) { error = ex; }
            }) { IsBackground = true };
            ui.Start();
            Assert.True(ui.Join(60000), "the epTools page never said it was ready");
            Assert.Null(error);
            Assert.Equal(1, firstSeals);
            Assert.Equal(0, secondSeals);
        }
        /// <summary>Whether a reader process runs for <paramref name="file"/> (read from /proc), waiting up to 10 s for <paramref name="running"/>.</summary>
        private static bool ReaderRuns(string file, bool running)
        {
            for (var deadline = DateTime.Now.AddSeconds(10); ; System.Threading.Thread.Sleep(200))
            {
                var runs = Directory.GetDirectories("/proc").Any(d =>
                {
                    try { var line = File.ReadAllText(Path.Combine(d, "cmdline")); return line.Contains("SumatraPDF.exe") && line.Contains(file); }
                    catch (IOException) { return false; }
                    catch (UnauthorizedAccessException) { return false; }
                });
                if (runs == running || DateTime.Now > deadline) return runs;
            }
        }

        [Fact]
        public void ReaderDriverShowsTheFileInTheReaderAndCountsItsSeal()
        {
            UseRegion("上海市.建设工程.施工", "TORVIVO.Signature.Demo.dll");
            var file = SealedPdf();

            var document = GSignature.Service<IProcessDocument>();
            document.Open(file, true, false);
            Assert.True(ReaderRuns(file, true));
            Assert.Equal(1, GSignature.GetSealCount(file));
            document.Close();
            Assert.False(ReaderRuns(file, false));
        }
        /// <summary>
        /// 062's shared-CA choice (共享CA签章 in frmSelect): a copy of the chapter goes to the shared-CA client, registered for
        /// its URL protocol as its installer does, with the request 063 builds from its shipped settings; the client signs the
        /// copy and writes it back under the chapter's name, where 062 then checks it (frmFinish).
        /// </summary>
        [Fact]
        public void SharedCaChoiceReturnsTheChapterStampedByTheClient()
        {
            var bin = AppDomain.CurrentDomain.BaseDirectory;
            using (var install = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("mono", "\"" + Path.Combine(bin, "CAShareDetectInstallTool.exe") + "\" /register") { UseShellExecute = false }))
                Assert.True(install.WaitForExit(30000) && install.ExitCode == 0, "the client did not register");
            var file = NewPdf();
            var type = System.Reflection.Assembly.LoadFrom(Path.Combine(bin, "TORVIVO.Signature.MelneRex.dll")).GetType("TORVIVO.Signature.MelneRex.frmSelect");
            using (var select = (System.Windows.Forms.Form)Activator.CreateInstance(type, file))
            {
                select.Show();
                var choice = select.Controls.Find("pBtn_GXCA", true).Single();
                typeof(System.Windows.Forms.Control).GetMethod("OnClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(choice, new object[] { EventArgs.Empty });
                Assert.Equal(System.Windows.Forms.DialogResult.Abort, select.DialogResult);
            }
            // The client runs on its own; the chapter may be half written while it is polled.
            var seals = 0;
            for (var deadline = DateTime.Now.AddSeconds(30); seals == 0 && DateTime.Now < deadline; System.Threading.Thread.Sleep(200))
                try { seals = Signatures(file); } catch (Exception) { }
            Assert.Equal(1, seals);
        }

        [Fact]
        public void SealStampedByHandInTheGeb8SignPageIsSavedIntoTheOriginal()
        {
            var file = NewPdf();
            // 004 is loaded by the host, not referenced: its window comes from the built DLL.
            var type = System.Reflection.Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TORVIVO.Signature.AlroRex.dll")).GetType("TORVIVO.Signature.AlroRex.SignBrowser");
            using (var form = (System.Windows.Forms.Form)Activator.CreateInstance(type))
            {
                dynamic window = form;
                form.Show();
                window.OpenFile(file, true, false);
                string ticks = window.SignatureTicks;
                var page = ((Browser)window.wb).Controls.OfType<BrowserEngine.BrowserView>().Single();
                // The user clicks the page while signing is on.
                Click(page);
                Assert.NotEqual(ticks, (string)window.SignatureTicks);
                Assert.False((bool)window.IsSignatureChanging);
                window.CloseFile();
            }
            Assert.Equal(1, Signatures(file));
            Assert.Equal(0, Signatures(file + ".unsign"));
        }

        /// <summary>A new DalviTix project (NewSln from its tender, its shipped template) whose letter of bid 投标函 to sign is the given PDF.</summary>
        private Comn.SignatureNode SigningProject(string pdf)
        {
            ComnBidderV5Tests.NewProject(dir, ComnBidderV5Tests.DalviTix, ComnBidderV5Tests.AlvorioTender(dir), "投标人");
            return SigningNode(pdf);
        }

        /// <summary>The open project's 投标函, the PDF mounted as its file to sign.</summary>
        private static Comn.SignatureNode SigningNode(string pdf)
        {
            var node = StructureModel<Comn.GModel>.Current.签章文件.Single(p => p.Title == "投标函");
            Comn.G7DocumentExtensions.CommitAndMountOutFile(node.OutFile, pdf, "");
            return node;
        }

        [Fact]
        public void SigningPageShowsTheFileInTheDriversWindowAndMarksItSignedAfterTheUsersStamp()
        {
            var node = SigningProject(NewPdf());
            UseDriver("TORVIVO.Signature.Demo.dll");
            var file = Comn.G7DocumentExtensions.OutFilePath(node.OutFile);
            var page = new Comn.PM_文件签章_PDF("投标函", node.OutFile);

            page.OpenDocument();
            // The reader's window is named after the file; the user clicks its page once it shows.
            var window = Xdotool("search --sync --onlyvisible --name " + ServiceManager.SlnService.CurrentSln.Project.GUID);
            Xdotool("mousemove --window " + window + " 200 200 click 1");
            for (var deadline = DateTime.Now.AddSeconds(10); GSignature.GetSealCount(file) == 0 && DateTime.Now < deadline; System.Threading.Thread.Sleep(200)) { }
            page.CloseDocument();

            Assert.False(ReaderRuns(file, false));
            Assert.True(node.OutFile.IsSignature);
            Assert.Equal(1, Signatures(file));
        }

        private static object Call(object target, string method)
        {
            return target.GetType().GetMethod(method, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(target, null);
        }

        private const string Yancheng = "江苏盐城.房建.施工";

        /// <summary>
        /// A 盐城 project (026's module, whose paid features include autosign): its template's seal rules make the signing
        /// page offer smart signing; the pay check refuses the signed-in user without a membership (the user-centre
        /// stand-in) and nothing is signed; the step behind it stamps the seals where the preview tool places them by the
        /// shipped rules. A TalneVan project (026's module too) ships no seal rules, its seal plug-in (065) having no
        /// stamping by position: its signing page offers no smart signing.
        /// </summary>
        [Theory]
        [InlineData(Yancheng, true)]
        [InlineData("TalneVan.房建市政.施工", false)]
        public void SmartSigningIsOfferedByTheYanchengTemplateRefusedUnpaidAndStampsTheSealsByTheShippedRules(string region, bool offered)
        {
            var node = GbaSigningProject(region);
            var file = Comn.G7DocumentExtensions.OutFilePath(node.OutFile);
            var page = new Comn.PM_文件签章页面();
            Assert.Equal(offered, page.IsSmartSignatureEnabled);
            if (!offered) return;

            var log = ((FileLogger)ServiceManager.LoggerFacade).LogFile;
            var before = File.Exists(log) ? File.ReadAllText(log).Length : 0;
            using (var user = new PayCheckTests.SignedInUser())
            using (new BoxCloser())
            {
                page.SmartSignatureFirstCommand.Execute(null);
                Assert.Contains(user.Centre.Requests, r => r.Path.EndsWith("/bidOrder/memberWriteOff") && r.Body.Contains("\"znqz\""));
            }
            Assert.Contains("当前账号无权益", File.ReadAllText(log).Substring(before));
            Assert.Equal(0, Signatures(file));

            // ExecuteSmartSignature past its WPF dialogs: the key's seals, its PIN and the seal types are chosen.
            typeof(Comn.PM_文件签章页面).GetField("seals", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .SetValue(page, GSignature.Service<Comn.IAutoSignatureExtension>().GetAllSealInfo());
            typeof(Comn.PM_文件签章页面).GetField("SignPassword", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(page, Pin);
            page.isSelectSealType = true;
            using (new BoxCloser())
            {
                Assert.True((bool)Call(page, "BuildSignatureParams"));
                Call(page, "CreateNamedPipeServer");
                Assert.True((bool)Call(page, "StartSignatureApp"));
                // Once the tool has ended the page stamps the places it wrote, then asks whether to go on with another key.
                for (var deadline = DateTime.Now.AddSeconds(60); page.SignaturePanelSubIdx != 1 && DateTime.Now < deadline; System.Threading.Thread.Sleep(200)) { }
            }

            // The company seal and the legal person's seal.
            Assert.True(node.OutFile.IsSignature);
            Assert.Equal(2, Signatures(file));
        }

        /// <summary>A new project of the region, made as the GBA host starts the bidder (the module runs only then), its workbench filled and its 投标函 to sign.</summary>
        private Comn.SignatureNode GbaSigningProject(string region)
        {
            var args = ServiceManager.StartupArgs;
            ServiceManager.StartupArgs = new[] { "from:0" };
            try
            {
                ComnBidderV5Tests.NewProject(dir, region, RegionBidders3Tests.YanchengTender(dir, region));
                ((GTBSolutionBase)ServiceManager.RModule).InitWorkBench();
            }
            finally { ServiceManager.StartupArgs = args; }
            return SigningNode(NewPdf());
        }

        /// <summary>
        /// A guest's smart signing on a 盐城 project: the user centre knows no order of the project, so the pay check asks
        /// how to pay in a plain window that nothing here answers; it closes unanswered, the check refuses, nothing is stamped.
        /// </summary>
        [Fact]
        public void GuestSmartSigningOnAYanchengProjectIsRefusedWhenTheChoiceOfPaymentIsClosed()
        {
            var node = GbaSigningProject(Yancheng);
            var page = new Comn.PM_文件签章页面();
            using (var user = new PayCheckTests.SignedInUser())
            using (new BoxCloser())
            {
                // A guest: nobody signed in, the user centre's stand-in at the settings' address.
                IniHelper.Set(ServiceManager.USER_SYSTEM_INI, "UserInfo", "");
                // A dialog that waits for ever fails the test; its thread is ended (the program's box about it closed), so the run can end.
                var signing = new System.Threading.Thread(() => page.SmartSignatureFirstCommand.Execute(null));
                signing.Start();
                var done = signing.Join(60000);
                if (!done) { signing.Abort(); signing.Join(10000); }
                Assert.True(done);
                Assert.Contains(user.Centre.Requests, r => r.Path.EndsWith("/gebOrder/queryProjectRecordByEncrypt"));
                Assert.DoesNotContain(user.Centre.Requests, r => r.Path.EndsWith("/bidOrder/memberWriteOff"));
            }
            Assert.False(node.OutFile.IsSignature);
            Assert.Equal(0, Signatures(Comn.G7DocumentExtensions.OutFilePath(node.OutFile)));
        }

        /// <summary>The user clicks the control at (200, 200).</summary>
        private static void Click(System.Windows.Forms.Control control)
        {
            typeof(System.Windows.Forms.Control).GetMethod("OnMouseClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Invoke(control, new object[] { new System.Windows.Forms.MouseEventArgs(System.Windows.Forms.MouseButtons.Left, 1, 200, 200, 0) });
        }

        /// <summary>Runs xdotool (real X input to another process's windows) and returns what it prints.</summary>
        private static string Xdotool(string arguments)
        {
            using (var xdotool = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("xdotool", arguments) { UseShellExecute = false, RedirectStandardOutput = true }))
            {
                var output = System.Threading.Tasks.Task.Run(() => xdotool.StandardOutput.ReadToEnd());
                if (!xdotool.WaitForExit(30000)) xdotool.Kill();
                return output.Result.Trim();
            }
        }

        [Fact]
        public void UsersClickOnTheReadersPageStampsTheSealThroughTheReaderDriver()
        {
            UseDriver("TORVIVO.Signature.Demo.dll");
            var file = NewPdf();
            var document = GSignature.Service<IProcessDocument>();
            var signature = GSignature.Service<ISignDocument>();

            document.Open(file, true, false);
            // The reader's window is named after the file; the user clicks its page once it shows.
            var window = Xdotool("search --sync --onlyvisible --name " + Path.GetFileName(dir));
            var ticks = signature.SignatureTicks();
            Xdotool("mousemove --window " + window + " 200 200 click 1");
            for (var deadline = DateTime.Now.AddSeconds(10); (GSignature.GetSealCount(file) == 0 || signature.SignatureTicks() == ticks) && DateTime.Now < deadline; System.Threading.Thread.Sleep(200)) { }
            Assert.Equal(1, GSignature.GetSealCount(file));
            Assert.NotEqual(ticks, signature.SignatureTicks());
            document.Close();
        }
    }
}
