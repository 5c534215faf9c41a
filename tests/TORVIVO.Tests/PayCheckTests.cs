using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml;
using Newtonsoft.Json.Linq;
using TORVIVO.ComnBidderV5;
using TORVIVO.Framework;
using UserCenter;
using Xunit;

namespace TORVIVO.Tests
{
    /// <summary>
    /// What 041 asks of the region's CA driver (named by the region add-in, run in the host 057, reached through the
    /// framework's client): the pay check's SM4 queries to the user centre (its stand-in answers unpaid), and the
    /// bid-information page's key validity.
    /// </summary>
    [Collection("ServiceManager.Region")]
    public class PayCheckTests : IDisposable
    {
        private const string Bidder = "示例投标有限公司";
        private readonly string dir = Path.Combine(Path.GetTempPath(), "torvivo-pay-" + Guid.NewGuid().ToString("N"));
        private readonly GRegion region = ServiceManager.Region;

        public PayCheckTests()
        {
            // A project of a real region (DalviTix: NewSln from its tender, its shipped template); each test opens the region it is about on it.
            Directory.CreateDirectory(dir);
            ComnBidderV5Tests.NewProject(dir, ComnBidderV5Tests.DalviTix, ComnBidderV5Tests.AlvorioTender(dir), Bidder);
        }

        public void Dispose()
        {
            ServiceManager.Region = region;
            try { Directory.Delete(dir, true); } catch { }
        }

        private static void OpenRegion(string 专业标识)
        {
            ServiceManager.Region = ServiceManager.DicRegions[专业标识];
            ServiceManager.LoadModule(ServiceManager.Region);
            ServiceManager.g7JsAdapter.business = new JsBusinessAdapter();
        }

        // Bid generation of each region (its atom run by 041's IssuanceHelper from the add-in's modules) by a signed-in
        // user whose setting.ini says IsInDevelop=true: the pay check still sends its queries, SM4-encrypted by the
        // region's CA driver, to the user centre, which reads them and answers unpaid, so nothing is built or written.
        [Theory]
        [InlineData("DalviTix.房建市政.施工", "RegionIssuanceAtom", "GEB0012")]
        [InlineData("VeltaBex.水利.施工", "TorleToIssuanceAtom", "GEB0014")]
        [InlineData("江苏泰州.建设工程.泰州市建设工程施工有清单无范本通用模板", "RegionIssuanceAtom", "GEB0015")]
        [InlineData("江苏南通.房建市政.施工", "DorsaTraIssuanceAtom", "GEB0002")]
        [InlineData("上海市.建设工程.施工", "RegionIssuanceAtom", "GEB0019")]
        public void PayCheckAsksTheUserCentreAndNoSettingPassesIt(string 专业标识, string atom, string 平台编码)
        {
            OpenRegion(专业标识);
            StructureModel<GModel>.Current.标书生成 = new GXmlNodeList { new XmlDocument().CreateElement(atom) };
            var output = Path.Combine(dir, "输出");
            Directory.CreateDirectory(output);

            using (var user = new SignedInUser())
            using (new BoxCloser())
            {
                IniHelper.Set(ServiceManager.SYSTEM_INI, "IsInDevelop", true);
                IssuanceHelper.BuildFile(output, "投标文件");

                var queries = user.Centre.Requests.Where(r => r.Path.EndsWith("ByEncrypt")).ToList();
                Assert.NotEmpty(queries);
                foreach (var query in queries)
                {
                    var sent = JObject.Parse(query.Query);
                    Assert.Equal(Bidder, (string)sent["companyName"]);
                    Assert.Equal(平台编码, (string)sent["platformCode"]);
                    Assert.Equal("XM-03", (string)sent["projectCode"]);
                    Assert.DoesNotContain(Bidder, query.Body);
                }
            }
            Assert.Empty(Directory.GetFileSystemEntries(output));
            Assert.False(Directory.Exists(Path.Combine(GCache.WorkDir, "标书")));
        }

        // The pay page asks 041 for the key's order parameters (getWXCAInForPayOrderParam): a JSON object whose signed
        // data verifies under the certificate sent with it.
        [Fact]
        public void PayOrderParametersOfTheKeyAreJsonThatVerifies()
        {
            OpenRegion(ComnBidderV5Tests.DalviTix);
            var sent = JObject.Parse(new JsPayAdapter().getWXCAInForPayOrderParam());
            Assert.Equal(GIssuance.Security.Service.GetSignCertSN(), (string)sent["OrgData"]);
            Assert.True(GIssuance.Security.Service.VerifySignMD5((string)sent["OrgData"], (string)sent["SignData"], (string)sent["SignCert"]));
            Assert.Equal("127", (string)sent["CAType"]);
        }

        /// <summary>
        /// A signed-in user (the user settings' token and user) and the user-centre stand-in that the settings point at, on a
        /// free port; the settings are put back at the end.
        /// </summary>
        internal sealed class SignedInUser : IDisposable
        {
            private readonly string[] inis = { ServiceManager.SYSTEM_INI, ServiceManager.USER_SYSTEM_INI };
            private readonly byte[][] saved;
            public readonly UserCenterServer Centre;

            public SignedInUser()
            {
                saved = inis.Select(f => File.Exists(f) ? File.ReadAllBytes(f) : null).ToArray();
                IniHelper.Set(ServiceManager.USER_SYSTEM_INI, "Token", "token-1");
                IniHelper.Set(ServiceManager.USER_SYSTEM_INI, "UserInfo", "{\"userId\":\"u1\",\"userName\":\"投标员\"}");
                var url = "http://127.0.0.1:" + RegionBidders3Tests.FreePort() + "/";
                IniHelper.Set(ServiceManager.SYSTEM_INI, "UserSystem_Interface", url + "api");
                Centre = new UserCenterServer(url);
            }

            public void Dispose()
            {
                Centre.Dispose();
                for (int i = 0; i < inis.Length; i++)
                    if (saved[i] != null) File.WriteAllBytes(inis[i], saved[i]);
                    else File.Delete(inis[i]);
            }
        }

        public interface IKeyChoice : IRegionService
        {
            void ChangeSignature(int casort);
        }

        // The bid-information page's CA validity with the driver each add-in names: the first call starts the read in
        // the host and says so, a later call shows the validity of the key's signing certificate.
        [Theory]
        [InlineData("江苏泰州.建设工程.泰州市建设工程施工有清单无范本通用模板", false)]
        [InlineData("江苏盐城.房建.施工", false)]
        [InlineData("辽宁省.房建市政.辽宁省房屋建筑和市政工程施工招标文件示范文本", true)]
        [InlineData("TalneVan.房建市政.施工", false)]
        public void BidInfoPageShowsTheValidityOfTheKey(string 专业标识, bool keyChosen)
        {
            ServiceManager.Region = ServiceManager.DicRegions[专业标识];
            // The multi-CA driver reports a validity once the key holder has chosen the USB key (not the mobile CA).
            if (keyChosen) GIssuance.SecurityService<IKeyChoice>().ChangeSignature(1);
            var cert = new System.Security.Cryptography.X509Certificates.X509Certificate2(Convert.FromBase64String(GIssuance.Security.签名公钥));
            var page = new JsBusinessAdapter().bidder;

            Assert.Equal("读取中，请稍后...", page.getCATermOfValidity());
            var deadline = DateTime.Now.AddSeconds(60);
            while (page.CATermOfValidity == "未检测到CA锁" && DateTime.Now < deadline) Thread.Sleep(200);

            // Each driver writes the date its own way (2029-12-13, 2029年12月13日 ...).
            Assert.StartsWith(cert.NotAfter.ToString("yyyyMMdd"), Regex.Replace(page.getCATermOfValidity(), "\\D", ""));
        }
    }
}
