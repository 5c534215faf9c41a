using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml;
using PlatformServices;
using TORVIVO.CompanyPkg;
using TORVIVO.ComnBidderV5;
using TORVIVO.Framework;
using Xunit;

namespace TORVIVO.Tests
{
    /// <summary>
    /// The bidder region modules 008 (DalviTix) and 013 (VeltaBex, with its successor library 014 ValreDex) as the bidder
    /// runs them: their add-ins in bin\modules\8.0.0 are read (ServiceManager.Init), a made-up project of the region is
    /// opened (its ModuleBidder creates the models), and the jobs run through the parts' own code. The CA key is the
    /// Epoint plug-in stand-in inside the security host 057; the company libraries are the PlatformServices stand-in.
    /// The bid generation starts behind the pay check (the pay stand-in answers unpaid), at the one-envelope step.
    /// </summary>
    [Collection("ServiceManager.Region")]
    public class RegionBidders1Tests : IDisposable
    {
        private const string DalviTix = "DalviTix.房建市政.施工";
        private const string VeltaBex = "VeltaBex.水利.施工";
        private const string Bidder = "示例投标有限公司";
        private readonly string dir = Path.Combine(Path.GetTempPath(), "torvivo-bidders1-" + Guid.NewGuid().ToString("N"));

        public RegionBidders1Tests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            G7BRIRALIN.企业.Clear();
            try { Directory.Delete(dir, true); } catch { }
        }

        private string Write(string path, string text)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text, Encoding.UTF8);
            return path;
        }

        /// <summary>
        /// A new project (.GTB8) with the bidder's data models, then the region made current (its extensions, CA driver
        /// and company-library address). The project is made by the tests' own module (RegionTests' TestModuleBidder):
        /// the region's ModuleBidder.CreateModel lists its assembly's page models, whose WPF base types Mono lacks.
        /// </summary>
        private void OpenProject(string region)
        {
            TestModuleBidder.NewProject(Path.Combine(dir, "项目.GTB8"), "招标文件", Bidder);
            GCache.Init<DModel>();
            GCache.InitStructure<GModel>();
            ServiceManager.Region = ServiceManager.DicRegions[region];
        }

        private static PlatformServer Server()
        {
            var port = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            port.Start();
            int number = ((System.Net.IPEndPoint)port.LocalEndpoint).Port;
            port.Stop();
            return new PlatformServer(number);
        }

        [Fact]
        public void RegionAddInsLoadTheirModules()
        {
            ServiceManager.Init(ESolutionSort.Solution);
            var region = ServiceManager.DicRegions[DalviTix];
            Assert.Equal("TORVIVO.Bidder.DalviTix.ModuleBidder", ServiceManager.LoadModule(region).GetType().FullName);
            Assert.EndsWith("TORVIVO.Security.Epoint.dll", region.加解密);
            Assert.Equal("TORVIVO.Bidder.VeltaBex.ModuleBidder", ServiceManager.LoadModule(ServiceManager.DicRegions[VeltaBex]).GetType().FullName);
        }

        /// <summary>
        /// 008: TB.xml compiled from the project, zipped, signed, encrypted to the tenderee, TBFileInfo.xml written with the
        /// ciphertext streamed in, split again and decrypted as a self-check, then the encrypted and plain files written.
        /// </summary>
        [Fact]
        public void DalviTixBuildsTheEncryptedBidAndChecksIt()
        {
            OpenProject(DalviTix);
            var data = DataModel<DModel>.Current;
            data.投标人 = Bidder;
            data.招标加密公钥 = GIssuance.Security.Service.GetPublicEncryptKey();
            data.BuildFilePath = Path.Combine(dir, "out");
            data.BuildFileName = "办公楼一标段";
            var item = new G8Item { Name = "投标总价", Text = "投标总价" };
            item.Tags.Add(new Tag("MC", "投标总价"));
            item.Tags.Add(new Tag("DW", "元"));
            StructureModel<GModel>.Current.开标信息.Add(item);
            data.WriteValue(item.Name, "1000000");
            var work = ServiceManager.SlnService.CurrentSln.WorkDir;
            Write(Path.Combine(work, "标书生成", "模板", "TB.xml"),
                "<XiangMuInfo FangWeiMa=\"{{CheckNo_TBXML}}\"><BiaoShu><TBFiles/><KaiBiao g7-foreach=\"开标一览表\" Name=\"{{Name}}\" Value=\"{{Value}}\" Unit=\"{{Unit}}\"/></BiaoShu></XiangMuInfo>");
            Write(Path.Combine(work, "标书生成", "模板", "TBFileInfo.xml"),
                "<TBFileInfo><FileGLGuid>{{FileGLGuid}}</FileGLGuid><Ehash>{{Ehash}}</Ehash><DigitalEnvelope>{{DigitalEnvelope}}</DigitalEnvelope>"
                + "<OrgHash>{{OrgHash}}</OrgHash><Cryptograph>{{Cryptograph}}</Cryptograph></TBFileInfo>");

            var atom = new TORVIVO.Bidder.DalviTix.RegionIssuanceAtom();
            typeof(IssuanceAtom).GetProperty("pbar").SetValue(atom, Activator.CreateInstance(typeof(G7ProgressBar), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { "Issuance" }, null));
            var outPath = Path.Combine(data.BuildFilePath, data.BuildFileName);
            try
            {
                typeof(TORVIVO.Bidder.DalviTix.RegionIssuanceAtom).GetMethod("IssuanceBidForOneEnvelope", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(atom, new object[] { outPath });
            }
            catch (TargetInvocationException ex)
            {
                throw ex.InnerException;
            }

            var encrypted = Path.Combine(outPath, "办公楼一标段（加密）.DTTB");
            Assert.Equal(encrypted, data.最后一次标书位置);
            var info = new XmlDocument();
            info.Load(encrypted);
            var cipher = info.SelectSingleNode("//Cryptograph").InnerText;
            Assert.Equal(SecurityHelper.SHA1HashWithUTF8(cipher), info.SelectSingleNode("//Ehash").InnerText);

            // The tenderee opens it: decrypt the ciphertext with the envelope, unzip, read TB.xml.
            var enc = Write(Path.Combine(dir, "open", "tb.base64Enc"), cipher);
            var zip = Path.Combine(dir, "open", "tb.zip");
            GIssuance.SecurityService<TORVIVO.Bidder.DalviTix.ISecurityExtension>().DecryptFile(enc, zip, info.SelectSingleNode("//DigitalEnvelope").InnerText);
            ZipHelper.UnZipFile(zip, Path.Combine(dir, "open", "tb"), false);
            var tb = new XmlDocument();
            tb.Load(Path.Combine(dir, "open", "tb", "TB.xml"));
            Assert.Equal("1000000", tb.SelectSingleNode("//KaiBiao[@Name='投标总价']/@Value").Value);
            Assert.Matches("^[0-9A-F]{32}$", tb.DocumentElement.GetAttribute("FangWeiMa"));
        }

        /// <summary>
        /// 013: the tender's menus and the compiled HostInfo/TenderInfo/PdfXml go into one zip, which is signed and encrypted
        /// (CA.TBWJ + CA.txt) into the bid file whose comment carries the signature; the bid is then opened as the
        /// tenderee would (decrypt, verify the signature, check the files) before it is written out.
        /// </summary>
        [Fact]
        public void VeltaBexBuildsTheSignedEncryptedBid()
        {
            OpenProject(VeltaBex);
            var data = DataModel<DModel>.Current;
            data.BuildFilePath = Path.Combine(dir, "out");
            data.BuildFileName = "水闸一标段";
            var item = new G8Item { Name = "投标报价", Text = "投标报价" };
            item.Tags.Add(new Tag("name", "投标报价"));
            item.Tags.Add(new Tag("key", "TBBJ"));
            StructureModel<GModel>.Current.开标信息.Add(item);
            data.WriteValue(item.Name, "2000000");
            var work = ServiceManager.SlnService.CurrentSln.WorkDir;
            Write(Path.Combine(work, "招标书", "Menu.xml"), "<menus/>");
            Write(Path.Combine(work, "招标书", "TenderMenu.xml"), "<menus/>");
            Write(Path.Combine(work, "招标书", "Xml", "ZBInfo.xml"), "<ZBInfo/>");
            foreach (var name in new[] { "CopyFile", "CopyFileZGSC", "HostInfo" })
                Write(Path.Combine(work, "标书生成", "模板", name + ".xml"), "<" + name + "/>");
            Write(Path.Combine(work, "标书生成", "模板", "TenderInfo.xml"), "<TenderInfo><Item g7-foreach=\"开标一览表\" key=\"{{key}}\" value=\"{{Value}}\"/></TenderInfo>");
            Write(Path.Combine(work, "标书生成", "模板", "PdfXml.xml"), "<root><menus/></root>");

            var atom = new TORVIVO.Bidder.VeltaBex.TorleToIssuanceAtom();
            typeof(IssuanceAtom).GetProperty("pbar").SetValue(atom, Activator.CreateInstance(typeof(G7ProgressBar), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { "Issuance" }, null));
            var outPath = Path.Combine(data.BuildFilePath, data.BuildFileName);
            try
            {
                typeof(TORVIVO.Bidder.VeltaBex.TorleToIssuanceAtom).GetMethod("IssuanceBidForOneEnvelope", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(atom, new object[] { outPath });
            }
            catch (TargetInvocationException ex)
            {
                throw ex.InnerException;
            }

            var bid = Path.Combine(outPath, "水闸一标段（加密）.VBTB");
            Assert.Equal(bid, data.最后一次标书位置);
            Assert.StartsWith("投标文件：" + GIssuance.Security.数字签名 + "|", GIssuance.Zip.ReadComment(bid).文件标识);
            GIssuance.Zip.UnZip(bid, Path.Combine(dir, "open"));
            GIssuance.Security.Decrypt(Path.Combine(dir, "open", "CA.TBWJ"), Path.Combine(dir, "open", "tb.zip"), File.ReadAllText(Path.Combine(dir, "open", "CA.txt")));
            GIssuance.Zip.UnZip(Path.Combine(dir, "open", "tb.zip"), Path.Combine(dir, "open", "tb"));
            var tender = new XmlDocument();
            tender.Load(Path.Combine(dir, "open", "tb", "Xml", "TenderInfo.xml"));
            Assert.Equal("2000000", tender.SelectSingleNode("//Item[@key='TBBJ']/@value").Value);
        }

        /// <summary>
        /// 013: 更新网络企业库 downloads the CA holder's company from the water credit system (TorleTo), caches it, and a
        /// person ticked in the picker gets his achievements; a certificate attachment is downloaded.
        /// </summary>
        [Fact]
        public void VeltaBexDownloadsTheCompanyLibrary()
        {
            OpenProject(VeltaBex);
            G7BRIRALIN.企业.Clear();
            using (var server = Server())
            {
                ServiceManager.Region.企业库地址 = server.Url;
                server.Set("/GetAllQyInfo", JsonHelper.SerializeObject(new
                {
                    CorpInfo = "[{\"COMPANYID\":\"C1\",\"NAME\":\"" + Bidder + "\",\"XINGYONGNO\":\"91610000MA6TEST001\"}]",
                    Persons = "[{\"RECID\":\"P1\",\"NAME\":\"张三\",\"IDCARDNO\":\"110101199001010011\"}]",
                    PersonsQuaInfo = "[{\"ID\":\"P1\",\"NAME\":\"张三\",\"CARDID\":\"水建安B001\",\"APTITUDEDES\":\"二级\"}]",
                    CorpKPIInfo = "", FinanceInfo = "", CurrentInfo = "", Attachments = "",
                }));
                server.Set("/GetUserPersonExperCacheForBS", "[{\"ID\":\"Y1\",\"DUTY\":\"项目经理\",\"PRJNAME\":\"某水闸工程\",\"BEGINTIME\":\"2019-01~2020-06\"}]");
                server.Set("/GetUserPersonQuaInfoCacheForBS", "[{\"CARDID\":\"水建安B001\",\"PROFESSIONALNAME\":\"水利水电\",\"APTITUDEDES\":\"二级\"}]");
                server.Set("/DownloadAttachment?guid=A1", new byte[] { 1, 2, 3 });

                var service = new TORVIVO.Bidder.VeltaBex.TorleTo_BRIRALINWebServiceHelper();
                service.DownloadData();

                var company = G7BRIRALIN.企业.Single();
                Assert.Equal(Bidder, company.企业名称);
                var cache = Path.Combine(ServiceManager.AppRoot, "localdb", SecurityHelper.MD5StringHash(Bidder) + ".db");
                Assert.True(File.Exists(cache));
                File.Delete(cache);
                var person = company.项目负责人.Single();
                Assert.Equal("水建安B001", person.资质情况.Single().证书编号);
                person.是否选中 = new g7bool(true);
                Assert.Equal("某水闸工程", person.业绩情况.Single().项目名称);
                Assert.Contains(server.Requests, r => r.PathAndQuery == "/GetUserPersonExperCacheForBS?orgcode=91610000MA6TEST001&param=P1");

                var file = Path.Combine(dir, "附件.pdf");
                Assert.True(service.DownloadAttachment("A1", file, 2));
                Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(file));
            }
        }

        /// <summary>
        /// 009: the Epoint company-library XML: a person's achievement starts on its 开工 date (not the award date) and the
        /// other bidding materials carry the company's name.
        /// </summary>
        [Fact]
        public void DrareTraReadsStartDatesAndTheCompanyOfMaterials()
        {
            var xml = new XmlDocument();
            xml.LoadXml("<Root><Main Type=\"A0\"><DanWeiItem><DanWeiName>" + Bidder + "</DanWeiName><DanWeiGuid>G1★1</DanWeiGuid></DanWeiItem></Main>"
                + "<Main Type=\"A1\"><PMItem><PMGuid>P1</PMGuid><PMName>张三</PMName></PMItem></Main>"
                + "<Main Type=\"A5\"><YJItem><PMGuid>P1</PMGuid><YJGuid>Y1</YJGuid><KaiGongDate>2019-03-01</KaiGongDate><ZhongBiaoDate>2018-12-01</ZhongBiaoDate><JunGongDate>2020-06-30</JunGongDate></YJItem></Main>"
                + "<Main Type=\"A3\"/><Main Type=\"A6\"/><Main Type=\"A7\"/><Main Type=\"A8\"/><Main Type=\"A9\"/>"
                + "<Main Type=\"A12\"><ZMItem><ZMGuid>M1</ZMGuid><ZhengMingName>无拖欠工资承诺</ZhengMingName><BeiZhu/></ZMItem></Main></Root>");

            var company = new TORVIVO.Bidder.DrareTra.DrareTra_BRIRALINUtilHelper(new BRIRALINConfig()).InitQYKQYInfo(xml.DocumentElement);

            Assert.Equal("2019-03-01", company.项目负责人.Single().业绩情况.Single().开工日期);
            Assert.Equal(Bidder, company.其他投标用证明材料.Single().所在单位);
        }

        /// <summary>
        /// 014: the provincial library (省库): the CA key signs the login, a token is fetched, every list is read page by
        /// page (batch by PID), and the company is built from it.
        /// </summary>
        [Fact]
        public void ValreDexReadsTheProvincialLibrary()
        {
            OpenProject(VeltaBex);
            var ini = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TORVIVO.Bidder.ValreDex.ini");
            var saved = File.ReadAllText(ini);
            using (var server = Server())
            {
                try
                {
                    IniHelper.Set(ini, "briralin_serviceUrl", server.Url.TrimEnd('/'));
                    IniHelper.Set(ini, "briralin_tokenUrl", server.Url.TrimEnd('/'));
                    server.Set("/client/v1/token", "{\"token\":\"T1\",\"expireTime\":\"2099-01-01\"}");
                    server.Set("/client/v1/my-legal-entities", "{\"data\":[{\"PID\":\"E1\",\"LEGAL_NAME\":\"" + Bidder + "\",\"LEGAL_CODE\":\"91610000MA6TEST001\"}]}");
                    server.Set("/client/v1/personnel-composition", "{\"data\":[]}");
                    server.Set("/client/v1/credit-rating", "{\"data\":[]}");
                    foreach (var list in new[] { "bank-accounts", "enterprise-qualifications", "transportation-construction-qualifications", "awards",
                        "enterprise-performances", "enterprise-performances-water", "ongoing-projects", "ongoing-water-resources-projects", "financial-records",
                        "attachments", "rewards", "professional-personnel", "personnel-qualifications", "personnel-awards", "personnel-performances",
                        "personnel-education", "social-insurance-certificates" })
                        server.Set("/client/v1/" + list, "{\"data\":[],\"pagination\":{\"total\":0}}");
                    server.Set("/client/v1/enterprise-certificates", "{\"data\":[{\"PID\":\"Z1\"}],\"pagination\":{\"total\":1}}");
                    server.Set("/client/v1/enterprise-certificates/batch", "{\"data\":[{\"PID\":\"Z1\",\"CERT_NAME\":\"安全生产许可证\",\"CERT_NO\":\"(苏)JZ安许证字[2020]000001\",\"DATA_STATE\":\"1\"}]}");

                    var service = new TORVIVO.Bidder.ValreDex.IxbeVan_BRIRALINWebServiceHelper();
                    service.InitParam();
                    var company = service.InitQYKQYInfo(service.GetAllQyInfo());

                    Assert.Equal(Bidder, company.企业名称);
                    Assert.Equal("91610000MA6TEST001", company.统一社会信用代码);
                    Assert.Equal("安全生产许可证", company.各类证书.Single().证书名称);
                    Assert.Contains(server.Requests, r => r.Method == "POST" && r.PathAndQuery == "/client/v1/enterprise-certificates/batch" && r.Body.Contains("\"Z1\""));
                }
                finally
                {
                    File.WriteAllText(ini, saved);
                }
            }
        }
    }
}
