/*
 * Runs each CA plug-in through the framework client on generated files and checks that signatures
 * verify and fail once a byte is added, and that encrypted files decrypt byte for byte. A class
 * fixture starts one QRSignServer on a free loopback port for the whole class and writes its URL
 * and test credentials into the plug-ins' .ini files beside the test binaries, so the drivers talk
 * to it; tests answer the QR codes a driver waits on with ScanNext or Scan before or while that
 * step runs. Typed interfaces reach driver members beyond the framework ones, dialog tests load a
 * driver into this process and click its buttons, and PinTyper answers a PIN dialog with X11 key
 * events.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;
using QRSignService;
using TORVIVO.Framework;
using TORVIVO.Security.Common;
using TORVIVO.Security.GALMEVAN;
using Xunit;

namespace TORVIVO.Tests
{
    /// <summary>
    /// The CA-key plug-ins (006, 050-055) run in the host 057 through the framework client, on made-up files, with the
    /// stand-in keys (stubs/CryptoKitLib, ZTCA, DorsaTra_HA) and the stand-in QR-signing service (stubs/QRSignService),
    /// whose QR codes the test scans as the phone would.
    /// </summary>
    [Collection("ServiceManager.Region")]
    public class SecurityPluginTests : IClassFixture<SecurityPluginTests.QRService>, IDisposable
    {
        /// <summary>The QR-signing stand-in on 127.0.0.1, set in each plug-in's own settings file.</summary>
        public class QRService : IDisposable
        {
            /// <summary>
            /// Shared by every test of the class; the fixture is built once before the first test
            /// and disposed after the last.
            /// </summary>
            public readonly QRSignServer Server;

            public QRService()
            {
                // Binding to port 0 lets the system choose a free loopback port; the listener is
                // stopped at once so QRSignServer can bind that port itself.
                var listener = new TcpListener(IPAddress.Loopback, 0);
                listener.Start();
                int port = ((IPEndPoint)listener.LocalEndpoint).Port;
                listener.Stop();
                Server = new QRSignServer(port);
                string bin = AppDomain.CurrentDomain.BaseDirectory;
                // These three plug-ins get the same keys, each in an .ini file named after its
                // assembly in the binaries folder.
                foreach (var part in new[] { "TORVIVO.Security.GALMEVAN", "TORVIVO.Security.DraneLin", "TORVIVO.Security.ZallaNix" })
                {
                    string ini = Path.Combine(bin, part + ".ini");
                    IniHelper.Set(ini, "serviceUrl", Server.Url);
                    IniHelper.Set(ini, "clientId", "testclient");
                    IniHelper.Set(ini, "clientSecret", "testsecret");
                    IniHelper.Set(ini, "signatureSecret", "testsignature");
                    IniHelper.Set(ini, "tradingSystemCode", "TEST");
                    IniHelper.Set(ini, "version", "1.0");
                }
                // The GALMEVAN settings get the URL without its trailing slash, while caInfoUrl
                // appends the path straight onto Url, so that join relies on Url ending in '/'.
                IniHelper.Set(Path.Combine(bin, "TORVIVO.Security.AlroRex.GALMEVAN.ini"), "serviceUrl", Server.Url.TrimEnd('/'));
                IniHelper.Set(Path.Combine(bin, "TORVIVO.Security.AlroRex.WL.ini"), "caInfoUrl", Server.Url + "mh/platform/caGetInfo");
            }

            public void Dispose() { Server.Dispose(); }
        }

        // The drivers' own members beyond the framework interfaces, called by name as their bidders declare them.
        public interface ITorraTec : ISecurityMultEx
        {
            /// <summary>
            /// The tests pass 1 for the key route and 2 for the phone route, whose items report
            /// CA类型 手机盾; it is called before InitService.
            /// </summary>
            void ChangeSignature(int casort);
            CAItemEX GetCAInfoEx();
            void SetCAInfoEx(CAItemEX paras);
        }

        public interface IDraneLin : ISecurity
        {
            /// <summary>
            /// 0 gives the key whose caType is "127", 1 the phone route whose caType is "391", as
            /// the tests assert.
            /// </summary>
            void ChangeSort(int casort);
            string EncryptFileOnlyTBR(string zipfile, out string encfile, out string randHash, out string caType);
            void DecryptFileByTBR(string encfile, string dest, string envelope, string caType);
        }

        public interface IEvvaTia : ISecurity
        {
            /// <summary>
            /// The tests pass 2, the phone route, whose result JSON has CA类型 "2".
            /// </summary>
            void ChangeSort(int casort);
            string SignAndEncryptList(List<string> source, List<string> dest);
            void DecryptFileList(List<string> source, List<string> dest, string envelope);
            void CompleteOperate();
        }

        public interface IGALMEVAN : ISecurity
        {
            /// <summary>
            /// The first overload is used with an empty path for 加密 and with the file for 签名; the
            /// second carries the user identity for a 解密 request.
            /// </summary>
            PostReturn_QrCodeInfo ApplyQrCode(StatusHelper.QRCodeType qrCodeType, string signFilePath);
            PostReturn_QrCodeInfo ApplyQrCode(StatusHelper.QRCodeType qrCodeType, string userType, string idCardMD5, string orgCode);
            bool QueryQrStatus(PostReturn_QrCodeInfo qr);
            string GetUserType();
            string GetidCardMD5();
            string GetalgorithmType();
            string GetCAType();
            string GetOrganizationCode();
            void DecryptFile(string source, string dest, List<CAItem> listObj, string caOrgCode, string idCardMD5, string algorithm);
        }

        /// <summary>
        /// The fixture's server, through which each test answers the QR codes the drivers wait on.
        /// </summary>
        private readonly QRSignServer server;
        private readonly string dir = Path.Combine(Path.GetTempPath(), "torvivo-ca-" + Guid.NewGuid().ToString("N"));

        public SecurityPluginTests(QRService qr)
        {
            server = qr.Server;
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            // The server lives for the whole class, so its scanning is stopped after each test,
            // before the folder is removed.
            server.StopScanning();
            Directory.Delete(dir, true);
        }

        private static void UseDriver(string dll)
        {
            ServiceManager.Region = JsonHelper.DeserializeObject<GRegion>("{\"加解密\":\"" + dll + "\"}");
        }

        private string NewFile(string name)
        {
            var file = Path.Combine(dir, name);
            // A fresh GUID makes every file's content differ, and the thousand x's give each file
            // some body.
            File.WriteAllText(file, "投标文件 " + name + " " + Guid.NewGuid() + new string('x', 1000));
            return file;
        }

        /// <summary>
        /// The trailing underscore keeps this helper apart from System.IO.Path, which the class
        /// also uses.
        /// </summary>
        private string Path_(string name) { return Path.Combine(dir, name); }

        [Theory]
        [InlineData("TORVIVO.Security.AlroRex.WL.dll")]
        [InlineData("TORVIVO.Security.AlroRex.TorraTec.dll")]
        public void MultiCAKeySignsVerifiesAndDecryptsItsEnvelope(string dll)
        {
            // Each InlineData runs the whole body for one multi-CA driver; TorraTec must have
            // signature kind 1 set before InitService.
            UseDriver(dll);
            var service = GIssuance.SecurityMult.Service;
            if (dll.Contains("TorraTec")) GIssuance.SecurityService<ITorraTec>().ChangeSignature(1);
            Assert.True(service.InitService(OpSort.招投标));
            // Registers company data for this key's serial with the server, so the CA name read
            // next comes from it.
            server.SetCompany(service.GetCASerial(), new { yhdwmc = "示例投标有限公司", unifiedSocialCreditCode = QRSignServer.OrgCode });
            Assert.Equal("示例投标有限公司", service.GetCAName());
            Assert.NotEqual("", service.GetCATermOfValidity());

            var file = NewFile("投标文件.zip");
            // Sign returns the per-CA items VerifySignFile checks, and SignAndEncrypt returns the
            // envelopes Decrypt needs.
            var items = GIssuance.SecurityMult.Sign(file);
            Assert.True(service.VerifySignFile(file, items));
            var encrypted = Path_("投标文件.enc");
            var envelopes = GIssuance.SecurityMult.SignAndEncrypt(file, encrypted);
            GIssuance.SecurityMult.Decrypt(encrypted, Path_("解密.zip"), envelopes);
            Assert.Equal(File.ReadAllBytes(file), File.ReadAllBytes(Path_("解密.zip")));

            File.AppendAllText(file, "!");
            // Once the file changes, verification throws rather than answering false, hence
            // ThrowsAny.
            Assert.ThrowsAny<Exception>(() => service.VerifySignFile(file, items));
        }

        [Fact]
        public void TorraTecMobileCAScansToSignEncryptAndDecrypt()
        {
            UseDriver("TORVIVO.Security.AlroRex.TorraTec.dll");
            var service = GIssuance.SecurityService<ITorraTec>();
            service.ChangeSignature(2);
            // Each phone step waits on one scan, so ScanNext comes before InitService, before
            // SignAndEncrypt and before Decrypt, three in all.
            server.ScanNext();
            Assert.True(service.InitService(OpSort.上传));

            var file = NewFile("投标文件.zip");
            server.ScanNext();
            var items = GIssuance.SecurityMult.SignAndEncrypt(file, Path_("投标文件.enc"));
            Assert.Equal("手机盾", items[0].CA类型);
            Assert.True(service.VerifySignFile(file, items));
            // Writing back the info just read checks that SetCAInfoEx accepts what GetCAInfoEx
            // gives, before the decrypt.
            service.SetCAInfoEx(service.GetCAInfoEx());

            server.ScanNext();
            GIssuance.SecurityMult.Decrypt(Path_("投标文件.enc"), Path_("解密.zip"), items);
            Assert.Equal(File.ReadAllBytes(file), File.ReadAllBytes(Path_("解密.zip")));
        }

        [Fact]
        public void DraneLinKeySignsAndDecryptsItsBidFile()
        {
            UseDriver("TORVIVO.Security.DraneLin.dll");
            var service = GIssuance.SecurityService<IDraneLin>();
            service.ChangeSort(0);
            var file = NewFile("投标文件.zip");
            SecurityHostTests.SignVerifyAndChange(file);
            // A fixed 32-digit hex value; a signature of the 33-character md5 + "0" must not
            // verify against md5.
            var md5 = "0123456789abcdef0123456789abcdef";
            Assert.True(service.VerifySignMD5(md5, service.SignMD5(md5), service.GetPublicSignKey()));
            Assert.False(service.VerifySignMD5(md5, service.SignMD5(md5 + "0"), service.GetPublicSignKey()));

            string encfile, hash, caType;
            // Returns the envelope and hands out the encrypted file's path, a hash and the caType
            // that DecryptFileByTBR takes back.
            var envelope = service.EncryptFileOnlyTBR(file, out encfile, out hash, out caType);
            Assert.Equal("127", caType);
            service.DecryptFileByTBR(encfile, Path_("解密.zip"), envelope, caType);
            Assert.Equal(File.ReadAllBytes(file), File.ReadAllBytes(Path_("解密.zip")));
        }

        [Fact]
        public void DraneLinMobileCASignsAndItsEnvelopeDecryptsInAFreshHost()
        {
            UseDriver("TORVIVO.Security.DraneLin.dll");
            var service = GIssuance.SecurityService<IDraneLin>();
            service.ChangeSort(1);
            server.ScanNext();
            SecurityHostTests.SignVerifyAndChange(NewFile("签名.zip"));
            var file = NewFile("投标文件.zip");
            string encfile, hash, caType;
            server.ScanNext();
            var envelope = service.EncryptFileOnlyTBR(file, out encfile, out hash, out caType);
            Assert.Equal("391", caType);

            // A call under the demo driver comes between, so the decrypt below does not run on the
            // service that encrypted and has only the envelope and caType to go on.
            UseDriver("TORVIVO.Security.Demo.dll");
            GIssuance.Security.Service.GetIssuer();
            UseDriver("TORVIVO.Security.DraneLin.dll");
            // The phone route needs a scan again to decrypt.
            server.ScanNext();
            GIssuance.SecurityService<IDraneLin>().DecryptFileByTBR(encfile, Path_("解密.zip"), envelope, caType);
            Assert.Equal(File.ReadAllBytes(file), File.ReadAllBytes(Path_("解密.zip")));
        }

        /// <summary>A driver made in this process as the host makes it, so that the test answers its dialogs itself.</summary>
        private static dynamic InProcess(string dll, string type)
        {
            // Loads the same dll from the binaries folder and creates the type through its
            // parameterless constructor; dynamic lets the tests call its members by name.
            return Activator.CreateInstance(System.Reflection.Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, dll)).GetType(type));
        }

        /// <summary>The user at the CA choice (frmSelect): clicks the button of that name or text whenever it shows.</summary>
        private static IDisposable Choose(string button)
        {
            // A Windows Forms timer ticks only while this thread pumps messages, which it does
            // while a dialog the driver shows on this thread runs its loop, so the click lands
            // inside that dialog.
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                // ToList copies OpenForms first because a click can close the form and change the
                // collection; OnClick is protected, hence reflection, and First throws if no
                // control has that name or text.
                foreach (var form in System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().Where(f => f.GetType().Name == "frmSelect").ToList())
                    typeof(System.Windows.Forms.Control).GetMethod("OnClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                        .Invoke(form.Controls.Cast<System.Windows.Forms.Control>().First(c => c.Name == button || c.Text == button), new object[] { EventArgs.Empty });
            };
            timer.Start();
            // Disposing the timer at the end of the using block stops the clicking.
            return timer;
        }

        [Fact]
        public void DraneLinCancelledCAChoiceNeitherEncryptsNorSigns()
        {
            dynamic ca = InProcess("TORVIVO.Security.DraneLin.dll", "TORVIVO.Security.DraneLin.SecurityService");
            var file = NewFile("投标文件.zip");
            string encfile, hash, caType;
            // pBtn_Close is clicked on every frmSelect that shows, so each call below meets a
            // cancelled choice.
            using (Choose("pBtn_Close"))
            {
                Assert.Contains("已取消操作", Assert.ThrowsAny<Exception>(() => ca.EncryptFileOnlyTBR(file, out encfile, out hash, out caType)).Message);
                Assert.Contains("已取消操作", Assert.ThrowsAny<Exception>(() => ca.EncryptFile(file, "", out encfile, out hash, out caType)).Message);
                Assert.Contains("已取消操作", Assert.ThrowsAny<Exception>(() => ca.EncryptFileByZTBRCaType(file, "", "127", out encfile, out hash, out caType)).Message);
                // On cancel SignData gives an empty string instead of throwing.
                Assert.Equal("", ca.SignData("2024-01-01T00:00:00Z"));
            }
        }

        /// <summary>A bidder reads the CA name and starts its operation at once: the CA chosen stays for it past the two seconds.</summary>
        [Fact]
        public void CAChosenForGetCANameStaysForTheOperationStartedRightAfter()
        {
            dynamic drane = InProcess("TORVIVO.Security.DraneLin.dll", "TORVIVO.Security.DraneLin.SecurityService");
            // pBtn_CA picks the key in frmSelect, so GetCAName and Init both run on the chosen CA.
            using (Choose("pBtn_CA"))
            {
                Assert.Equal("示例投标有限公司", drane.GetCAName());
                Assert.True(drane.Init(OpSort.Sign, ""));
                // 2500 ms is past the two seconds, so the check shows the choice did not lapse
                // between reading the name and starting the operation.
                Thread.Sleep(2500);
                Assert.False(drane.IsUninitializedCA());
            }
            dynamic torra = InProcess("TORVIVO.Security.AlroRex.TorraTec.dll", "TORVIVO.Security.AlroRex.TorraTec.SecurityService");
            using (Choose("CA锁"))
            {
                Assert.True(torra.InitService(OpSort.招投标));
                server.SetCompany(torra.GetCASerial(), new { yhdwmc = "示例投标有限公司", unifiedSocialCreditCode = QRSignServer.OrgCode });
                // After Close(true) the name is read and InitService is called again; the
                // signature after the wait shows that choice still holds.
                torra.Close(true);
                Assert.Equal("示例投标有限公司", torra.GetCAName());
                Assert.True(torra.InitService(OpSort.招投标));
                Thread.Sleep(2500);
                Assert.NotEmpty(torra.SignFile(NewFile("投标文件.zip")));
            }
        }

        [Fact]
        public void EvvaTiaMobileCAEncryptsFileListAndDecryptsAfterScan()
        {
            UseDriver("TORVIVO.Security.EvvaTia.dll");
            var service = GIssuance.SecurityService<IEvvaTia>();
            // ChangeSort(2) selects the phone route; a scan is called before the list encryption,
            // the signing and the decryption.
            service.ChangeSort(2);
            var files = new List<string> { NewFile("Stage1.zip"), NewFile("Stage2.zip") };
            var encrypted = files.Select(f => Path.ChangeExtension(f, ".enc")).ToList();
            server.ScanNext();
            var result = JObject.Parse(service.SignAndEncryptList(files, encrypted));
            Assert.Equal("2", (string)result["CA类型"]);
            Assert.Equal(QRSignServer.OrgName, service.GetCAName());
            server.ScanNext();
            SecurityHostTests.SignVerifyAndChange(NewFile("签名.zip"));
            // Called once signing and encryption are done, before anything is decrypted.
            service.CompleteOperate();

            var decrypted = files.Select(f => f + ".dec").ToList();
            server.ScanNext();
            // The envelope handed back is the result JSON, rewritten by JObject.ToString and
            // Base64-encoded from UTF-8; each source is then compared with its .dec output in
            // order.
            service.DecryptFileList(encrypted, decrypted, Convert.ToBase64String(Encoding.UTF8.GetBytes(result.ToString())));
            for (int i = 0; i < files.Count; i++) Assert.Equal(File.ReadAllBytes(files[i]), File.ReadAllBytes(decrypted[i]));
        }

        [Fact]
        public void GALMEVANQrCodesGiveTheCertificateAndTheServiceOpensTheEnvelope()
        {
            UseDriver("TORVIVO.Security.GALMEVAN.dll");
            var service = GIssuance.SecurityService<IGALMEVAN>();
            // With no scan yet the status is false; Scan with the QR's tid answers it and the
            // status turns true.
            var qr = service.ApplyQrCode(StatusHelper.QRCodeType.加密, "");
            Assert.False(service.QueryQrStatus(qr));
            server.Scan(qr.data.tid);
            Assert.True(service.QueryQrStatus(qr));
            Assert.Equal(QRSignServer.OrgName, service.GetCAName());
            Assert.Equal(QRSignServer.OrgCode, service.GetOrganizationCode());

            var file = NewFile("投标文件.zip");
            // EncryptFile returns the key that the three-argument DecryptFile takes directly.
            var key = service.EncryptFile(file, Path_("投标文件.enc"));
            service.DecryptFile(Path_("投标文件.enc"), Path_("解密1.zip"), key);
            Assert.Equal(File.ReadAllBytes(file), File.ReadAllBytes(Path_("解密1.zip")));

            // The second route rebuilds what a bid carries: the key wrapped by EncryptByCert with
            // the cert serial, plus the CA type, id hash and algorithm the six-argument
            // DecryptFile needs after a 解密 scan.
            var item = new CAItem { 数字信封 = service.EncryptByCert(key), 加密证书序列号 = service.GetEncryptCertSN() };
            string caOrg = service.GetCAType(), idCard = service.GetidCardMD5(), algorithm = service.GetalgorithmType();
            var decryptQr = service.ApplyQrCode(StatusHelper.QRCodeType.解密, service.GetUserType(), idCard, service.GetOrganizationCode());
            server.Scan(decryptQr.data.tid);
            Assert.True(service.QueryQrStatus(decryptQr));
            service.DecryptFile(Path_("投标文件.enc"), Path_("解密2.zip"), new List<CAItem> { item }, caOrg, idCard, algorithm);
            Assert.Equal(File.ReadAllBytes(file), File.ReadAllBytes(Path_("解密2.zip")));

            // Signing comes last because SignVerifyAndChange appends a byte to the file the
            // decrypt checks compared against.
            var signQr = service.ApplyQrCode(StatusHelper.QRCodeType.签名, file);
            server.Scan(signQr.data.tid);
            Assert.True(service.QueryQrStatus(signQr));
            SecurityHostTests.SignVerifyAndChange(file);
        }

        [Fact]
        public void GALMEVANServiceRefusesToOpenAnEnvelopeForAnotherUser()
        {
            UseDriver("TORVIVO.Security.GALMEVAN.dll");
            var service = GIssuance.SecurityService<IGALMEVAN>();
            var qr = service.ApplyQrCode(StatusHelper.QRCodeType.加密, "");
            server.Scan(qr.data.tid);
            Assert.True(service.QueryQrStatus(qr));
            var file = NewFile("投标文件.zip");
            var key = service.EncryptFile(file, Path_("投标文件.enc"));
            var item = new CAItem { 数字信封 = service.EncryptByCert(key), 加密证书序列号 = service.GetEncryptCertSN() };
            string caOrg = service.GetCAType(), algorithm = service.GetalgorithmType();

            // The request carries a fixed user type and id hash instead of those the service
            // reports, so the scan goes through but the envelope must not open.
            var decryptQr = service.ApplyQrCode(StatusHelper.QRCodeType.解密, "02", "0123456789abcdef0123456789abcdef", QRSignServer.OrgCode);
            server.Scan(decryptQr.data.tid);
            Assert.True(service.QueryQrStatus(decryptQr));
            Assert.ThrowsAny<Exception>(() => service.DecryptFile(Path_("投标文件.enc"), Path_("解密.zip"), new List<CAItem> { item }, caOrg, "0123456789abcdef0123456789abcdef", algorithm));
            // No output file may remain after the refusal.
            Assert.False(File.Exists(Path_("解密.zip")));
        }

        public interface IPelbeNo : ISecurity
        {
            string SignAndEncryptList(List<string> source, List<string> dest);
            void DecryptFileList(List<string> source, List<string> dest, string envelope);
        }

        [Fact]
        public void PelbeNoKeyReportsItsCertificateRefusesAWrongPinSignsAndEncryptsBehindItsPin()
        {
            UseDriver("TORVIVO.Security.PelbeNo.dll");
            var service = GIssuance.SecurityService<IPelbeNo>();
            // These reads come before any PIN is typed; the signing and encryption public keys
            // must differ.
            Assert.Equal("示例投标有限公司", service.GetCAName());
            Assert.Equal("陕西互通CA", service.GetIssuer());
            Assert.Equal(service.GetCASerial(), service.GetSignCertSN());
            Assert.NotEqual(service.GetPublicSignKey(), service.GetPublicEncryptKey());

            // Started before the call, which blocks on the dialog; "000000\r123456" splits into
            // two PINs, the first expected to be refused so the dialog stays and the second gets
            // typed.
            PinTyper.TypeWhenShown("请输入CA密码", "000000\r123456");
            SecurityHostTests.SignVerifyAndChange(NewFile("签名.zip"));

            var files = new List<string> { NewFile("Stage1.zip"), NewFile("Stage2.zip") };
            var encrypted = files.Select(f => Path.ChangeExtension(f, ".enc")).ToList();
            var envelope = service.SignAndEncryptList(files, encrypted);
            var decrypted = files.Select(f => f + ".dec").ToList();
            // Decrypting asks again, and a single correct PIN is typed.
            PinTyper.TypeWhenShown("请输入CA密码", "123456");
            service.DecryptFileList(encrypted, decrypted, envelope);
            for (int i = 0; i < files.Count; i++) Assert.Equal(File.ReadAllBytes(files[i]), File.ReadAllBytes(decrypted[i]));
        }

        /// <summary>The key holder at the keyboard: types the PIN into the key's PIN dialog (in the host process) once it shows (X11, libX11).</summary>
        private static class PinTyper
        {
            /// <summary>
            /// Xlib entry points; every call gets the display handle the typing thread opened.
            /// </summary>
            [DllImport("libX11.so.6")] static extern IntPtr XOpenDisplay(IntPtr name);
            [DllImport("libX11.so.6")] static extern int XCloseDisplay(IntPtr d);
            [DllImport("libX11.so.6")] static extern IntPtr XDefaultRootWindow(IntPtr d);
            [DllImport("libX11.so.6")] static extern int XQueryTree(IntPtr d, IntPtr w, out IntPtr root, out IntPtr parent, out IntPtr children, out int n);
            [DllImport("libX11.so.6")] static extern IntPtr XInternAtom(IntPtr d, string name, bool onlyIfExists);
            [DllImport("libX11.so.6")] static extern int XGetWindowProperty(IntPtr d, IntPtr w, IntPtr prop, IntPtr offset, IntPtr length, bool delete, IntPtr type, out IntPtr actualType, out int format, out IntPtr items, out IntPtr after, out IntPtr data);
            [DllImport("libX11.so.6")] static extern int XFree(IntPtr p);
            [DllImport("libX11.so.6")] static extern int XSync(IntPtr d, bool discard);
            [DllImport("libX11.so.6")] static extern IntPtr XStringToKeysym(string s);
            [DllImport("libX11.so.6")] static extern byte XKeysymToKeycode(IntPtr d, IntPtr keysym);
            [DllImport("libX11.so.6")] static extern int XSendEvent(IntPtr d, IntPtr w, bool propagate, IntPtr mask, ref XKeyEvent e);

            [StructLayout(LayoutKind.Sequential)]
            struct XKeyEvent
            {
                /// <summary>
                /// Laid out as Xlib's XKeyEvent on 64-bit; only the key fields are set and the
                /// trailing fields stay zero.
                /// </summary>
                public int type; public IntPtr serial; public int send_event; public IntPtr display; public IntPtr window, root, subwindow, time;
                public int x, y, x_root, y_root; public uint state, keycode; public int same_screen;
                public IntPtr pad0, pad1, pad2, pad3, pad4, pad5, pad6, pad7, pad8, pad9, pad10;
            }

            public static void TypeWhenShown(string title, string text)
            {
                // Runs apart from the test thread, which is blocked in the CA call while the
                // dialog waits; IsBackground keeps it from holding the process open.
                new Thread(() =>
                {
                    var d = XOpenDisplay(IntPtr.Zero);
                    try
                    {
                        // Polls every 200 ms for up to 30 seconds for a window titled exactly as
                        // given; if none shows, nothing is typed.
                        var end = DateTime.Now.AddSeconds(30);
                        IntPtr w = IntPtr.Zero;
                        while (w == IntPtr.Zero && DateTime.Now < end) { Thread.Sleep(200); w = Find(d, XDefaultRootWindow(d), title); }
                        // One PIN a line, each with its Return; the next one only while the dialog still shows (it refused the last).
                        foreach (var pin in text.Split('\r'))
                        {
                            if (w == IntPtr.Zero) return;
                            Thread.Sleep(500);
                            foreach (var ch in pin + "\r")
                            {
                                // The character's own string serves as the keysym name, which
                                // holds for digits and letters; '\r' maps to Return.
                                uint code = XKeysymToKeycode(d, XStringToKeysym(ch == '\r' ? "Return" : ch.ToString()));
                                foreach (var press in new[] { true, false })
                                {
                                    // X event types 2 and 3 are KeyPress and KeyRelease, sent with
                                    // KeyPressMask 1 and KeyReleaseMask 2.
                                    var e = new XKeyEvent { type = press ? 2 : 3, display = d, window = w, root = XDefaultRootWindow(d), keycode = code, same_screen = 1 };
                                    XSendEvent(d, w, true, (IntPtr)(press ? 1 : 2), ref e);
                                }
                                // XSync pushes the events to the X server before the short pause
                                // between keys.
                                XSync(d, false);
                                Thread.Sleep(30);
                            }
                            Thread.Sleep(1500);
                            // After 1.5 s the dialog is looked up again; if it closed, w is zero
                            // and no further PIN is typed.
                            w = Find(d, XDefaultRootWindow(d), title);
                        }
                    }
                    finally { XCloseDisplay(d); }
                }) { IsBackground = true }.Start();
            }

            static IntPtr Find(IntPtr d, IntPtr w, string title)
            {
                IntPtr type, items, after, data;
                int format;
                // Reads _NET_WM_NAME as UTF8_STRING, at most 256 four-byte units; with 8-bit
                // format, items is the byte count.
                if (XGetWindowProperty(d, w, XInternAtom(d, "_NET_WM_NAME", false), IntPtr.Zero, (IntPtr)256, false, XInternAtom(d, "UTF8_STRING", false), out type, out format, out items, out after, out data) == 0 && data != IntPtr.Zero)
                {
                    var bytes = new byte[(int)items];
                    Marshal.Copy(data, bytes, 0, bytes.Length);
                    XFree(data);
                    // Only an exact title match counts.
                    if (Encoding.UTF8.GetString(bytes) == title) return w;
                }
                IntPtr root, parent, children;
                int n;
                // Otherwise searches the children depth first and returns the first match; the
                // children list is freed even when a match returns early.
                if (XQueryTree(d, w, out root, out parent, out children, out n) == 0) return IntPtr.Zero;
                try
                {
                    for (int i = 0; i < n; i++)
                    {
                        var found = Find(d, Marshal.ReadIntPtr(children, i * IntPtr.Size), title);
                        if (found != IntPtr.Zero) return found;
                    }
                }
                finally { if (children != IntPtr.Zero) XFree(children); }
                return IntPtr.Zero;
            }
        }
    }
}
