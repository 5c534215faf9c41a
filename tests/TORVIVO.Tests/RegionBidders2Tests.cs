using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml;
using Newtonsoft.Json.Linq;
using PayService;
using PlatformServices;
using TORVIVO.Bidder.CyviTro;
using TORVIVO.Bidder.NorraRen;
using TORVIVO.Bidder.RenvoRio;
using TORVIVO.Bidder.ZenvaLor;
using TORVIVO.ComnBidderV5;
using TORVIVO.CompanyPkg;
using TORVIVO.Framework;
using UserCenter;
using Xunit;

namespace TORVIVO.Tests
{
    /// <summary>
    /// Parts 015-022: the Taizhou module 021, and the Wuxi region on it with 022's step and its pay check, as the bidder runs them (a project
    /// made by NewSln from a tender file through the add-in and its template), and the company-library clients of 015-021 (and 027's, of the same provincial library)
    /// against the platform stand-in at the address their settings name (region 企业库地址, the part's ini).
    /// </summary>
    [Collection("ServiceManager.Region")]
    public class RegionBidders2Tests : IDisposable
    {
        private const string Service = "/EpointWebService/services/WebService";
        private const string RenvoRio = "江苏泰州.建设工程.泰州市建设工程施工有清单无范本通用模板";
        private const string GarroMex = "江苏无锡.建设工程.施工";
        private readonly GRegion region = ServiceManager.Region;
        private readonly string dir = Path.Combine(Path.GetTempPath(), "torvivo-b2-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            ServiceManager.Region = region;
            try { Directory.Delete(dir, true); } catch (IOException) { }
        }

        /// <summary>A bill of the project (Jiangsu bill XML, JingJiBiao): one unit work with one priced item, its total (投标总价) when given.</summary>
        internal static string Bill(string project, string prices = "", string total = null)
        {
            return "<JingJiBiao Xmmc=\"" + project + "\">" + (total == null ? "" : "<TouBiaoXx Tbzj=\"" + total + "\"/>")
                + "<Dxgcxx Dxgcbh=\"01\" Dxgcmc=\"主楼\"><Dwgcxx Dwgcmc=\"土建\"><Qdxm><QdBt Mc=\"土石方\">"
                + "<Qdmx Qdbm=\"010101001001\" Mc=\"挖土方\" Xmtz=\"一类土\" Dw=\"m3\" Sl=\"100\" " + prices + "/></QdBt></Qdxm></Dwgcxx></Dxgcxx></JingJiBiao>";
        }

        /// <summary>
        /// An Alvorio v3.0 tender file of the region (its 招标文件 extension): the ZBFile XML with the tenderee's encryption
        /// key and the base64 zip of PBZB.xml (project, tender body, the bid letter to sign, the priced bill chapter, the
        /// tender bill with its opening items) and the tender body.
        /// </summary>
        private string Tender(string region, string key)
        {
            var letter = Convert.ToBase64String(Encoding.UTF8.GetBytes("%PDF-1.4 投标函格式"));
            var opening = "<KBInfo><KBInfoMX MC=\"投标总价\" AttributeBeiZhu=\"Tbzj\" DW=\"元\"/><KBInfoMX MC=\"工期\" AttributeBeiZhu=\"Gq\" DW=\"日历天\"/>"
                + "<KBInfoMX MC=\"质量目标\" AttributeBeiZhu=\"Zlmb\" DW=\"\"/></KBInfo>";
            var pbzb = "<XiangMuInfo XiangMuMC=\"泰州办公楼\" BiaoDuanBM=\"TZ-01\" BiaoDuanMC=\"一标段\" JianSheDW=\"泰州建设局\" UseZBTempName=\"泰州市建设工程施工有清单无范本通用模板\">"
                + "<BiaoShu><ZBFileTender><ZBFile TenderLx=\"1\" FileName=\"招标文件正文\" TenderName=\"zb.pdf\"/></ZBFileTender>"
                + "<PFMethod><PBBFSet PBBFName=\"综合评估法\" TechAB=\"0\"/></PFMethod>"
                + "<TBFileTender><TBFileMx FileCatalog=\"1\" FileName=\"投标函\" FileLx=\"1\" DisplayType=\"2\" IsNeedQianZhang=\"1\" FileBase64=\"" + letter + "\"/>"
                + "<TBFileMx FileCatalog=\"2\" FileName=\"已标价工程量清单\" FileLx=\"3\" DisplayType=\"3\" IsNeedQianZhang=\"1\"/></TBFileTender></BiaoShu>"
                + Bill("泰州办公楼").Replace("</JingJiBiao>", opening + "</JingJiBiao>") + "</XiangMuInfo>";
            var content = Convert.ToBase64String(ComnBidderV5Tests.Zip(new Dictionary<string, string> { ["PBZB.xml"] = pbzb, ["zb.pdf"] = "%PDF-1.4 招标文件正文" }));
            var file = Path.Combine(dir, "泰州办公楼" + ServiceManager.DicRegions[region].扩展名.招标文件);
            Directory.CreateDirectory(dir);
            File.WriteAllText(file, "<ZBFile><ZBGuid>ZB-TZ-01</ZBGuid><BiaoDuanNo>TZ-01</BiaoDuanNo><BiaoDuanName>一标段</BiaoDuanName><ZBREncryptPublicKey>" + key
                + "</ZBREncryptPublicKey><ZBFileContent>" + content + "</ZBFileContent></ZBFile>", Encoding.UTF8);
            return file;
        }

        /// <summary>An opening item checked as the bid-info page checks it (the template's Rules.xml, the region's validators).</summary>
        internal static string Validate(string item, string value)
        {
            DataModel<DModel>.Current.WriteValue(item, value);
            return ((JsBusinessAdapter)ServiceManager.g7JsAdapter.business).template.jsValidateBidOpeningItem(item);
        }

        /// <summary>
        /// Opens the bill chapter's import page (041's, or the region's own <paramref name="page"/>) as the bidder's 编制清单
        /// page does (it points the structure at the chapter).
        /// The refresh it adds to the data-changed bus calls WPF's Dispatcher.Invoke(Action), which Mono's WindowsBase lacks,
        /// so the bus is given back its handlers of before.
        /// </summary>
        internal static void OpenBillPage(DocumentNode bill, Type page = null)
        {
            var bus = typeof(DataBaseModel).GetField("PropertyChanged", BindingFlags.NonPublic | BindingFlags.Static);
            var handlers = bus.GetValue(null);
            Activator.CreateInstance(page ?? typeof(PM_章节文件_清单_导入检查报表), bill.Title, (清单节点)bill.FileSegment);
            bus.SetValue(null, handlers);
        }

        /// <summary>
        /// The bid generation step of the open project, found as IssuanceHelper finds it in a bidder just started (the
        /// module's atoms and its 范本模块's; none kept from another region's project).
        /// </summary>
        internal static IssuanceAtom Step()
        {
            var flags = BindingFlags.NonPublic | BindingFlags.Static;
            ((System.Collections.IDictionary)typeof(IssuanceHelper).GetField("dicAtoms", flags).GetValue(null)).Clear();
            typeof(IssuanceHelper).GetMethod("LoadAtoms", flags).Invoke(null, null);
            return (IssuanceAtom)typeof(IssuanceHelper).GetMethod("CreateAtom", flags).Invoke(null, new object[] { StructureModel<GModel>.Current.标书生成.Single() });
        }

        /// <summary>Runs the atom's step after the pay and CA checks (with its own progress bar when it has none; its last line opens the folder in the desktop's file manager, which xvfb lacks).</summary>
        internal static void RunStep(IssuanceAtom atom, string step, params object[] args)
        {
            if (atom.pbar == null) typeof(IssuanceAtom).GetProperty("pbar").SetValue(atom, new G7ProgressBar("Issuance"));
            using (new BoxCloser())
            {
                try { atom.GetType().GetMethod(step, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(atom, args); }
                catch (TargetInvocationException ex) when (ex.InnerException is System.ComponentModel.Win32Exception) { }
                catch (TargetInvocationException ex) { throw ex.InnerException; }
            }
        }

        // 021 (Taizhou) and the Wuxi region on 021's module with 022's step (its add-in's 范本模块) as the bidder makes a
        // project: the add-in's template gives the work folder its rules, bill files and bid templates and the structure
        // its one step. The opening items follow the template's rules (the module requires the ones it has none for); the
        // bid bill is imported (its total becomes 投标总价) and checked against the tender's. The bid (one envelope, the
        // step after the pay check): TB.xml compiled from the project, zipped with the signed chapters and the bill, signed
        // and encrypted by the region's CA driver (021 for the bidder only, 022 for the bidder and the tenderee's key of
        // the tender), the ciphertext streamed into TBFileInfo.xml and self-checked; the tenderee decrypts it with the
        // envelope and opens it in the Jiangsu viewer (044) as its unencrypted bid.
        [Theory]
        [InlineData(RenvoRio, "RegionIssuanceAtom", "IssuanceBidForOneEnvelope_EncryptByTB")]
        [InlineData(GarroMex, "GarroMexIssuanceAtom", "IssuanceBidForOneEnvelope")]
        public void JiangsuProjectFromItsTenderGeneratesTheBidTheTendereeOpens(string region, string atom, string step)
        {
            ServiceManager.Init(ESolutionSort.Solution);
            ServiceManager.Region = ServiceManager.DicRegions[region];
            var key = GIssuance.Security.Service.GetPublicEncryptKey();
            ComnBidderV5Tests.NewProject(dir, region, Tender(region, key), "示例投标有限公司");

            Assert.IsType<ModuleBidder>(ServiceManager.RModule);
            Assert.Equal(key, DataModel<DModel>.Current.招标加密公钥);
            Assert.Equal(new[] { atom }, StructureModel<GModel>.Current.标书生成.Select(p => p.Name));
            Assert.NotEmpty(Validate("工期", "九十天"));
            Assert.Empty(Validate("工期", "90"));
            Assert.NotEmpty(Validate("质量目标", ""));
            Assert.Empty(Validate("质量目标", "合格"));

            var bill = StructureModel<GModel>.Current.编制清单.Single(p => p.FileSegment is 清单节点);
            OpenBillPage(bill);
            File.WriteAllText(Path.Combine(dir, "投标清单.xml"), Bill("泰州办公楼", "Zhdj=\"5\" Zhhj=\"600\"", "600"));
            using (new BoxCloser())
            {
                BQItemHelper.ImportBQItemFile(Path.Combine(dir, "投标清单.xml"));
                BQItemHelper.CheckBQItem();
            }
            var data = DataModel<DModel>.Current;
            Assert.Equal("600", data.投标总价);
            Assert.Empty(Validate("投标总价", data.投标总价));
            Assert.Empty(data.符合性错误);
            Assert.Equal("010101001001", Assert.Single(data.计算性错误).编码);

            // The signed chapters, as the signing page leaves them.
            foreach (var chapter in StructureModel<GModel>.Current.签章文件.Where(p => p.OutFile != null))
                File.WriteAllText(chapter.OutFile.OutFilePath(), "%PDF-1.4 " + chapter.Title);
            data.BuildFilePath = Path.Combine(dir, "输出");
            data.BuildFileName = "投标文件";
            RunStep(Step(), step, Path.Combine(data.BuildFilePath, data.BuildFileName));

            var info = new XmlDocument();
            info.Load(data.最后一次标书位置);
            var open = Path.Combine(dir, "开标");
            Directory.CreateDirectory(open);
            File.WriteAllText(Path.Combine(open, "tb.base64Enc"), info.SelectSingleNode("//Cryptograph").InnerText);
            GIssuance.SecurityService<TORVIVO.Bidder.RenvoRio.ISecurityExtensionForEpoint>().DecryptFile(Path.Combine(open, "tb.base64Enc"), Path.Combine(open, "投标文件.NJSTF"), info.SelectSingleNode("//DigitalEnvelope").InnerText);
            Assert.Equal(new[] { "项目基本信息", "开标信息", "投标文件格式/投标函", "投标文件格式/已标价工程量清单" }, ViewerTests.Open(Path.Combine(open, "投标文件.NJSTF")));
            ZipHelper.UnZipFile(Path.Combine(open, "投标文件.NJSTF"), Path.Combine(open, "投标文件"), false);
            var tb = new XmlDocument();
            tb.Load(Path.Combine(open, "投标文件", "TB.xml"));
            Assert.Equal("600", tb.SelectSingleNode("//TBInfo[@Key='投标总价']/@Value").Value);
            Assert.True(File.Exists(Path.Combine(open, "投标文件", "JingJibiao", "Echo.xml")));
        }

        // A Wuxi project's 生成: 022's pay check asks the pay service at the address its template ships (the stand-in) for
        // the order of the project's tender file and section, with the key's serial signed by the region's CA driver.
        // Unpaid, generation is refused and writes nothing; paid (only by the test's own call on the stand-in), the order
        // is recorded at the user centre (its stand-in, at the address of the settings) and the seal check after it stops
        // at the unsigned chapters.
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void WuxiGenerationAsksThePayServiceForTheOrderOfItsTender(bool paid)
        {
            ServiceManager.Init(ESolutionSort.Solution);
            ServiceManager.Region = ServiceManager.DicRegions[GarroMex];
            ComnBidderV5Tests.NewProject(dir, GarroMex, Tender(GarroMex, GIssuance.Security.Service.GetPublicEncryptKey()), "示例投标有限公司");
            var output = Path.Combine(dir, "输出");
            Directory.CreateDirectory(output);
            using (var pay = new PayServer(new Uri(StructureModel<GModel>.Current.中金地址).GetLeftPart(UriPartial.Authority) + "/"))
            using (var userCentre = new UserCenterServer())
            using (new BoxCloser())
            {
                var payment = paid ? pay.Pay("ZB-TZ-01", "TZ-01", "100.00") : null;
                IssuanceHelper.BuildFile(output, "投标文件");

                var query = JObject.Parse(pay.Queries.First());
                Assert.Equal("ZB-TZ-01", (string)query["UseZBFileGuid"]);
                Assert.Equal("TZ-01", (string)query["BiaoDuanNo"]);
                Assert.Equal(GIssuance.Security.Service.GetCASerial(), (string)query["OrgData"]);
                Assert.True(GIssuance.Security.Service.VerifySignMD5((string)query["OrgData"], (string)query["SignData"], (string)query["SignCert"]));
                var records = userCentre.Requests.Where(r => r.Path.EndsWith("/gebOrder/queryWxProjectRecordByEncrypt")).Select(r => (string)JObject.Parse(r.Query)["paymentno"]).ToList();
                Assert.Equal(paid, records.Any());
                Assert.All(records, p => Assert.Equal(payment, p));
            }
            Assert.Empty(Directory.GetFileSystemEntries(output));
            Assert.False(Directory.Exists(Path.Combine(GCache.WorkDir, "标书")));
        }

        // 015 Huai'an, 017 and 019 Taizhou: the SOAP service (parameters from its WSDL) returns the Epoint company XML,
        // parsed by 017's RegionBRIRALINUtilHelper; each helper signs its request with its own check code.
        [Theory]
        [InlineData(typeof(HuaiAn_BRIRALINWebServiceHelper), "TPBidder", true)]
        [InlineData(typeof(RegionBRIRALINWebServiceHelper), "PSPBidder", false)]
        [InlineData(typeof(BrasaDex_BRIRALINWebServiceHelper), "TPBidder", true)]
        public void SoapLibraryDownloadsAndParsesTheCompany(Type type, string viewer, bool swappedCode)
        {
            using (var platform = new PlatformServer(RegionBidders3Tests.FreePort()))
            {
                ServiceManager.Region = new GRegion { 企业库地址 = platform.Url };
                platform.Set(Service + "?wsdl", "<definitions xmlns=\"http://schemas.xmlsoap.org/wsdl/\" xmlns:soap=\"http://schemas.xmlsoap.org/wsdl/soap/\" targetNamespace=\"urn:qyk\">"
                    + "<message name=\"All\">" + string.Concat(Enumerable.Range(0, 6).Select(i => "<part name=\"a" + i + "\"/>")) + "</message><message name=\"Date\"/>"
                    + "<portType name=\"P\"><operation name=\"GetAllQyInfo\"><input message=\"All\"/></operation><operation name=\"GetSysDate\"><input message=\"Date\"/></operation></portType>"
                    + "<binding name=\"B\" type=\"P\"><operation name=\"GetAllQyInfo\"><soap:operation soapAction=\"All\"/></operation><operation name=\"GetSysDate\"><soap:operation soapAction=\"Date\"/></operation></binding></definitions>", "text/xml");
                platform.Set(Service + "#All", Soap("<ZhengType><Main Type=\"A0\"><DanWeiItem><DanWeiGuid>g1★13</DanWeiGuid><DanWeiName>甲建设公司</DanWeiName>"
                    + "<DetailZheng mc=\"营业执照\" Type=\"A091\"><PicItem FileGuid=\"f1\"/></DetailZheng></DanWeiItem></Main>"
                    + string.Concat(new[] { "A1", "A2", "A3", "A5", "A6", "A7", "A8", "A9", "A10", "A12" }.Select(t => "<Main Type=\"" + t + "\"/>")) + "</ZhengType>"), "text/xml");
                platform.Set(Service + "#Date", Soap("2026-12-13 09:30:00"), "text/xml");

                var helper = (IQYKWebService)Activator.CreateInstance(type);
                var doc = new XmlDocument();
                doc.LoadXml(helper.GetAllQyInfo("123"));
                var company = helper.InitQYKQYInfo(doc.SelectSingleNode("ZhengType"));

                Assert.Equal("甲建设公司", company.企业名称);
                Assert.StartsWith(platform.Url + viewer + "/showImMirror?SoftName=BRALETOR&DanWeiGuid=g1&ClientGuid=g1&DanWeiType=13&Type=A0&FileCode=A091&FileGuid=f1&StampTime=2026-12-13%2009:30:00&p=", company.企业资质.Single().获取地址);
                var config = (BRIRALINConfig)type.GetProperty("_BRIRALINConfig").GetValue(helper);
                var md5 = MD5Helper.CreateMD5Hash("**BRALETOR12300" + config.SN + "##").ToLower();
                var code = swappedCode ? Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes(md5[31] + "" + md5[30] + md5.Substring(2, 28) + md5[1] + md5[0])) : md5;
                Assert.Contains("<a0>" + code + "</a0>", platform.Requests.First(r => r.Body.Contains("GetAllQyInfo")).Body);
            }
        }

        private static string Soap(string text)
        {
            return "<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body><m:R xmlns:m=\"urn:qyk\"><return>"
                + System.Security.SecurityElement.Escape(text) + "</return></m:R></soap:Body></soap:Envelope>";
        }

        // 021 and 027 (the same provincial library client; 027 parses with 021's helper), the address from the part's
        // ini beside its DLL: token (after the CA sign-in), one counting request and the pages of each section, the full
        // records by batch; InitQYKQYInfo builds the company from them, its professional staff offered as the project
        // managers (the pick the bid's 项目负责人 is taken from).
        [Theory]
        [InlineData("TORVIVO.Bidder.RenvoRio.IxbeVan_BRIRALINWebServiceHelper, TORVIVO.Bidder.RenvoRio")]
        [InlineData("TORVIVO.Bidder.JaldeRa.IxbeVan_BRIRALINWebServiceHelper, TORVIVO.Bidder.JaldeRa")]
        public void ProvincialLibraryDownloadBuildsTheCompany(string helperType)
        {
            var type = Type.GetType(helperType, true);
            var ini = Path.ChangeExtension(type.Assembly.Location, "ini");
            var shipped = File.ReadAllBytes(ini);
            using (var platform = new PlatformServer(RegionBidders3Tests.FreePort()))
            {
                try
                {
                    IniHelper.Set(ini, "briralin_serviceUrl", platform.Url.TrimEnd('/'));
                    IniHelper.Set(ini, "briralin_tokenUrl", platform.Url.TrimEnd('/'));
                    foreach (var path in new[] { "personnel-composition", "bank-accounts", "transportation-construction-qualifications", "traffic-supervision-qualifications",
                        "traffic-design-qualifications", "traffic-test-qualifications", "traffic-materials-procurement-qualifications",
                        "traffic-engineering-audit-and-cost-consultation-qualifications", "traffic-road-maintenance-qualifications", "traffic-other-consulting-services-qualifications",
                        "enterprise-certificates", "awards", "enterprise-performances", "enterprise-performances-traffic", "enterprise-performances-water",
                        "ongoing-traffic-construction-projects", "ongoing-water-resources-projects", "financial-records", "attachments", "personnel-qualifications",
                        "personnel-awards", "personnel-performances", "personnel-performances-traffic", "personnel-performances-water", "credit-rating",
                        "personnel-education", "social-insurance-certificates" })
                        platform.Set("/client/v1/" + path, "{\"pagination\":{\"total\":0},\"data\":[]}");
                    platform.Set("/client/v1/token", "{\"token\":\"T1\",\"expireTime\":\"2099-01-01\"}");
                    platform.Set("/client/v1/my-legal-entities", "{\"data\":{\"PID\":\"c1\",\"LEGAL_NAME\":\"甲建设公司\",\"LEGAL_CODE\":\"91320000X\"}}");
                    platform.Set("/client/v1/enterprise-qualifications", "{\"pagination\":{\"total\":2},\"data\":[{\"PID\":\"q1\"},{\"PID\":\"q2\"}]}");
                    platform.Set("/client/v1/enterprise-qualifications/batch", "{\"data\":[{\"PID\":\"q1\",\"QUAL_CERT_STATE\":\"1\",\"QUAL_NAME\":\"市政公用工程施工总承包\",\"QUAL_CERT_FILE\":"
                        + "[{\"PID\":\"f1\",\"URL\":\"" + platform.Url + "f1.pdf\",\"ATTACHMENT_FORMAT\":\"pdf\",\"ATTACHMENT_FILE_NAME\":\"f1.pdf\"}]},{\"PID\":\"q2\",\"QUAL_CERT_STATE\":\"0\",\"QUAL_CERT_FILE\":[]}]}");
                    platform.Set("/client/v1/ongoing-projects", "{\"pagination\":{\"total\":1},\"data\":[{\"PID\":\"o1\"}]}");
                    platform.Set("/client/v1/ongoing-projects/batch", "{\"data\":[{\"PID\":\"o1\",\"TENDER_PROJECT_NAME\":\"办公楼\",\"CONTRACT_AMOUNT\":\"500\"}]}");
                    platform.Set("/client/v1/professional-personnel", "{\"pagination\":{\"total\":2},\"data\":[{\"PID\":\"p1\"},{\"PID\":\"p2\"}]}");
                    platform.Set("/client/v1/professional-personnel/batch", "{\"data\":[{\"PID\":\"p1\",\"DATA_STATE\":\"1\",\"PERSON_NAME\":\"王建国\",\"ID_CARD\":\"320100198001010011\"},"
                        + "{\"PID\":\"p2\",\"DATA_STATE\":\"0\",\"PERSON_NAME\":\"已离职\",\"ID_CARD\":\"320100198001010022\"}]}");
                    var helper = Activator.CreateInstance(type);
                    type.GetProperty("CAType").SetValue(helper, "手机盾");
                    type.GetProperty("Tid").SetValue(helper, "t1");
                    type.GetProperty("TradingSystemCode").SetValue(helper, "GEB0015");

                    var company = (QYK企业)type.GetMethod("InitQYKQYInfo").Invoke(helper, new[] { type.GetMethod("GetAllQyInfo").Invoke(helper, null) });

                    Assert.Equal("甲建设公司", company.企业名称);
                    Assert.Equal("市政公用工程施工总承包", company.企业资质.Single().材料名称);
                    Assert.Equal("500元", company.正在施工项目和新承接项目情况.Single().合同金额及单位);
                    var manager = Assert.Single(company.项目负责人);
                    Assert.Equal("王建国", manager.姓名);
                    Assert.Equal("320100198001010011", manager.身份证号);
                    Assert.Contains("\"tid\":\"t1\"", platform.Requests.First().Body);
                    Assert.Contains(platform.Requests, r => r.PathAndQuery == "/client/v1/enterprise-qualifications/batch" && r.Body.Contains("[\"q1\",\"q2\"]"));
                }
                finally
                {
                    File.WriteAllBytes(ini, shipped);
                }
            }
        }
    }

    /// <summary>Answers the message boxes a job shows on its own thread ("No" to a question, closes the rest).</summary>
    internal sealed class BoxCloser : IDisposable
    {
        private volatile bool stop;

        public BoxCloser()
        {
            new System.Threading.Thread(() =>
            {
                while (!stop)
                {
                    try
                    {
                        foreach (var form in System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().ToArray())
                            form.BeginInvoke(new Action(() => form.DialogResult = System.Windows.Forms.DialogResult.No));
                    }
                    catch (Exception) { }
                    System.Threading.Thread.Sleep(100);
                }
            }) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            stop = true;
        }
    }
}
