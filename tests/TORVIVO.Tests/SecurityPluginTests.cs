using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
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
            public readonly QRSignServer Server;

            public QRService()
            {
                var listener = new TcpListener(IPAddress.Loopback, 0);
                listener.Start();
                int port = ((IPEndPoint)listener.LocalEndpoint).Port;
                listener.Stop();
                Server = new QRSignServer(port);
                string bin = AppDomain.CurrentDomain.BaseDirectory;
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
                IniHelper.Set(Path.Combine(bin, "TORVIVO.Security.AlroRex.GALMEVAN.ini"), "serviceUrl", Server.Url.TrimEnd('/'));
                IniHelper.Set(Path.Combine(bin, "TORVIVO.Security.AlroRex.WL.ini"), "caInfoUrl", Server.Url + "mh/platform/caGetInfo");
            }

            public void Dispose() { Server.Dispose(); }
        }

        // The drivers' own members beyond the framework interfaces, called by name as their bidders declare them.
        public interface ITorraTec : ISecurityMultEx
        {
            void ChangeSignature(int casort);
            CAItemEX GetCAInfoEx();
            void SetCAInfoEx(CAItemEX paras);
        }

        public interface IDraneLin : ISecurity
        {
            void ChangeSort(int casort);
            string EncryptFileOnlyTBR(string zipfile, out string encfile, out string randHash, out string caType);
            void DecryptFileByTBR(string encfile, string dest, string envelope, string caType);
        }

        public interface IEvvaTia : ISecurity
        {
            void ChangeSort(int casort);
            string SignAndEncryptList(List<string> source, List<string> dest);
            void DecryptFileList(List<string> source, List<string> dest, string envelope);
            void CompleteOperate();
        }

        public interface IGALMEVAN : ISecurity
        {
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

        private readonly QRSignServer server;
        private readonly string dir = Path.Combine(Path.GetTempPath(), "torvivo-ca-" + Guid.NewGuid().ToString("N"));

        public SecurityPluginTests(QRService qr)
        {
            server = qr.Server;
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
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
            File.WriteAllText(file, "投标文件 " + name + " " + Guid.NewGuid() + new string('x', 1000));
            return file;
        }

        private string Path_(string name) { return Path.Combine(dir, name); }

        [Theory]
        [InlineData("TORVIVO.Security.AlroRex.WL.dll")]
        [InlineData("TORVIVO.Security.AlroRex.TorraTec.dll")]
        public void MultiCAKeySignsVerifiesAndDecryptsItsEnvelope(string dll)
        {
            UseDriver(dll);
            var service = GIssuance.SecurityMult.Service;
            if (dll.Contains("TorraTec")) GIssuance.SecurityService<ITorraTec>().ChangeSignature(1);
            Assert.True(service.InitService(OpSort.招投标));
            server.SetCompany(service.GetCASerial(), new { yhdwmc = "示例投标有限公司", unifiedSocialCreditCode = QRSignServer.OrgCode });
            Assert.Equal("示例投标有限公司", service.GetCAName());
            Assert.NotEqual("", service.GetCATermOfValidity());

            var file = NewFile("投标文件.zip");
            var items = GIssuance.SecurityMult.Sign(file);
            Assert.True(service.VerifySignFile(file, items));
            var encrypted = Path_("投标文件.enc");
            var envelopes = GIssuance.SecurityMult.SignAndEncrypt(file, encrypted);
            GIssuance.SecurityMult.Decrypt(encrypted, Path_("解密.zip"), envelopes);
            Assert.Equal(File.ReadAllBytes(file), File.ReadAllBytes(Path_("解密.zip")));

            File.AppendAllText(file, "!");
            Assert.ThrowsAny<Exception>(() => service.VerifySignFile(file, items));
        }

        [Fact]
        public void TorraTecMobileCAScansToSignEncryptAndDecrypt()
        {
            UseDriver("TORVIVO.Security.AlroRex.TorraTec.dll");
            var service = GIssuance.SecurityService<ITorraTec>();
            service.ChangeSignature(2);
            server.ScanNext();
            Assert.True(service.InitService(OpSort.上传));

            var file = NewFile("投标文件.zip");
            server.ScanNext();
            var items = GIssuance.SecurityMult.SignAndEncrypt(file, Path_("投标文件.enc"));
            Assert.Equal("手机盾", items[0].CA类型);
            Assert.True(service.VerifySignFile(file, items));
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
            var sign = GIssuance.Security.Sign(file);
            GIssuance.Security.VerifySign(file, sign, service.GetPublicSignKey());

            string encfile, hash, caType;
            var envelope = service.EncryptFileOnlyTBR(file, out encfile, out hash, out caType);
            Assert.Equal("127", caType);
            service.DecryptFileByTBR(encfile, Path_("解密.zip"), envelope, caType);
            Assert.Equal(File.ReadAllBytes(file), File.ReadAllBytes(Path_("解密.zip")));
        }

        [Fact]
        public void DraneLinMobileCAEnvelopeDecryptsInAFreshHost()
        {
            UseDriver("TORVIVO.Security.DraneLin.dll");
            var service = GIssuance.SecurityService<IDraneLin>();
            service.ChangeSort(1);
            var file = NewFile("投标文件.zip");
            string encfile, hash, caType;
            server.ScanNext();
            var envelope = service.EncryptFileOnlyTBR(file, out encfile, out hash, out caType);
            Assert.Equal("391", caType);

            UseDriver("TORVIVO.Security.Demo.dll");
            GIssuance.Security.Service.GetIssuer();
            UseDriver("TORVIVO.Security.DraneLin.dll");
            server.ScanNext();
            GIssuance.SecurityService<IDraneLin>().DecryptFileByTBR(encfile, Path_("解密.zip"), envelope, caType);
            Assert.Equal(File.ReadAllBytes(file), File.ReadAllBytes(Path_("解密.zip")));
        }

        [Fact]
        public void EvvaTiaMobileCAEncryptsFileListAndDecryptsAfterScan()
        {
            UseDriver("TORVIVO.Security.EvvaTia.dll");
            var service = GIssuance.SecurityService<IEvvaTia>();
            service.ChangeSort(2);
            var files = new List<string> { NewFile("Stage1.zip"), NewFile("Stage2.zip") };
            var encrypted = files.Select(f => Path.ChangeExtension(f, ".enc")).ToList();
            server.ScanNext();
            var result = JObject.Parse(service.SignAndEncryptList(files, encrypted));
            Assert.Equal("2", (string)result["CA类型"]);
            Assert.Equal(QRSignServer.OrgName, service.GetCAName());
            service.CompleteOperate();

            var decrypted = files.Select(f => f + ".dec").ToList();
            server.ScanNext();
            service.DecryptFileList(encrypted, decrypted, Convert.ToBase64String(Encoding.UTF8.GetBytes(result.ToString())));
            for (int i = 0; i < files.Count; i++) Assert.Equal(File.ReadAllBytes(files[i]), File.ReadAllBytes(decrypted[i]));
        }

        [Fact]
        public void GALMEVANQrCodesGiveTheCertificateAndTheServiceOpensTheEnvelope()
        {
            UseDriver("TORVIVO.Security.GALMEVAN.dll");
            var service = GIssuance.SecurityService<IGALMEVAN>();
            var qr = service.ApplyQrCode(StatusHelper.QRCodeType.加密, "");
            Assert.False(service.QueryQrStatus(qr));
            server.Scan(qr.data.tid);
            Assert.True(service.QueryQrStatus(qr));
            Assert.Equal(QRSignServer.OrgName, service.GetCAName());
            Assert.Equal(QRSignServer.OrgCode, service.GetOrganizationCode());

            var file = NewFile("投标文件.zip");
            var key = service.EncryptFile(file, Path_("投标文件.enc"));
            service.DecryptFile(Path_("投标文件.enc"), Path_("解密1.zip"), key);
            Assert.Equal(File.ReadAllBytes(file), File.ReadAllBytes(Path_("解密1.zip")));

            var item = new CAItem { 数字信封 = service.EncryptByCert(key), 加密证书序列号 = service.GetEncryptCertSN() };
            string caOrg = service.GetCAType(), idCard = service.GetidCardMD5(), algorithm = service.GetalgorithmType();
            var decryptQr = service.ApplyQrCode(StatusHelper.QRCodeType.解密, service.GetUserType(), idCard, service.GetOrganizationCode());
            server.Scan(decryptQr.data.tid);
            Assert.True(service.QueryQrStatus(decryptQr));
            service.DecryptFile(Path_("投标文件.enc"), Path_("解密2.zip"), new List<CAItem> { item }, caOrg, idCard, algorithm);
            Assert.Equal(File.ReadAllBytes(file), File.ReadAllBytes(Path_("解密2.zip")));
        }

        [Fact]
        public void PelbeNoKeyReportsItsCertificate()
        {
            UseDriver("TORVIVO.Security.PelbeNo.dll");
            var service = GIssuance.Security.Service;
            Assert.Equal("示例投标有限公司", service.GetCAName());
            Assert.Equal("陕西互通CA", service.GetIssuer());
            Assert.Equal(service.GetCASerial(), service.GetSignCertSN());
            Assert.NotEqual(service.GetPublicSignKey(), service.GetPublicEncryptKey());
        }
    }
}
