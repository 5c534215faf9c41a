using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Xml;
using TORVIVO.ComnBidderV5;
using TORVIVO.CompanyPkg;
using PlatformServices;
using TORVIVO.Framework;
using Xunit;

namespace TORVIVO.Tests
{
    /// <summary>Region bidder parts 022-030: their company-library clients, bid generation and module add-ins.</summary>
    [Collection("ServiceManager.Region")]
    public class RegionBidders3Tests
    {
        /// <summary>
        /// A company library with one firm: the A0 record and one 其他投标用证明材料 (A12); the other sections are empty.
        /// </summary>
        const string 企业库 = "<Root>"
            + "<Main Type=\"A0\"><DanWeiItem><DanWeiGuid>DW-1★13</DanWeiGuid><DanWeiName>测试建设有限公司</DanWeiName><UnitOrgNum>91320000TEST</UnitOrgNum></DanWeiItem></Main>"
            + "<Main Type=\"A1\"/><Main Type=\"A3\"/><Main Type=\"A5\"/><Main Type=\"A6\"/><Main Type=\"A7\"/><Main Type=\"A8\"/><Main Type=\"A9\"/>"
            + "<Main Type=\"A12\"><ZMItem><ZMGuid>ZM-1</ZMGuid><ZhengMingName>信用承诺书</ZhengMingName><BeiZhu>-</BeiZhu></ZMItem></Main>"
            + "</Root>";

        [Theory]
        [InlineData("TORVIVO.ComnBidderV5.BrasaDex_BRIRALINWebServiceHelper, TORVIVO.Bidder.GarroMex", "江苏无锡.建设工程.施工", "/BriralinWebService_BrasaDex/services/WebService")]
        [InlineData("TORVIVO.Bidder.RenroNor.ValsaNia_BRIRALINWebServiceHelper, TORVIVO.Bidder.RenroNor", "江苏扬州.房建市政.施工", "/EpointWebService/services/WebService")]
        public void SoapCompanyLibraryDownloadsAndParsesTheFirm(string helper, string 专业标识, string path)
        {
            using (var platform = new PlatformServer(FreePort()))
            {
                platform.Set(path + "?wsdl", Wsdl, "text/xml; charset=utf-8");
                platform.Set(path + "#GetAllQyInfo", SoapReply("GetAllQyInfo", 企业库), "text/xml; charset=utf-8");
                platform.Set(path + "#GetSysDate", SoapReply("GetSysDate", "2026-12-13 12:00:00"), "text/xml; charset=utf-8");
                ServiceManager.Region = new GRegion { 专业标识 = 专业标识, 企业库地址 = platform.Url };
                var service = (IQYKWebService)Activator.CreateInstance(Type.GetType(helper, true));

                var doc = new XmlDocument();
                doc.LoadXml(service.GetAllQyInfo("1234567"));
                var firm = service.InitQYKQYInfo(doc.DocumentElement);

                Assert.Contains(platform.Requests, r => r.Method == "POST" && r.Body.Contains("GetAllQyInfo"));
                Assert.Equal("测试建设有限公司", firm.企业名称);
                Assert.Equal("A12", Assert.Single(firm.其他投标用证明材料).文件类型);
            }
        }

        [Fact]
        public void QualaFenCompanyLibraryDownloadsThroughItsSoapProxy()
        {
            var dir = Path.Combine(Path.GetTempPath(), "torvivo-qualafen-" + Guid.NewGuid().ToString("N"));
            const string path = "/gfm/ws/GLDWebService";
            using (var platform = new PlatformServer(FreePort()))
            {
                try
                {
                    platform.Set(path + "#http://tempuri.org/GetAllQyInfo", DocumentReply("GetAllQyInfo", 企业库), "text/xml; charset=utf-8");
                    platform.Set(path + "#http://tempuri.org/GetSysDate", DocumentReply("GetSysDate", "2026-12-13 12:00:00"), "text/xml; charset=utf-8");
                    ServiceManager.Region = new GRegion { 专业标识 = "江苏盐城.房建.施工", 企业库地址 = platform.Url, 加解密 = "TORVIVO.Security.DraneLin.dll" };
                    GCache.WorkDir = dir;
                    GCache.Init<DModel>();
                    var service = (IQYKWebService)Activator.CreateInstance(Type.GetType("TORVIVO.Bidder.QualaFen.ElreTix_BRIRALINWebServiceHelper, TORVIVO.Bidder.QualaFen", true));

                    var doc = new XmlDocument();
                    doc.LoadXml(service.GetAllQyInfo("1234567"));
                    var firm = service.InitQYKQYInfo(doc.DocumentElement);

                    Assert.Contains(platform.Requests, r => r.PathAndQuery == path && r.Body.Contains("<SN>1234567</SN>"));
                    Assert.Equal("测试建设有限公司", firm.企业名称);
                    Assert.Equal("A12", Assert.Single(firm.其他投标用证明材料).文件类型);
                }
                finally
                {
                    GCache.WorkDir = null;
                    if (Directory.Exists(dir)) Directory.Delete(dir, true);
                }
            }
        }

        /// <summary>
        /// 027, the provincial company library (REST): token by the phone-shield tid, the firm, its qualifications in a
        /// batch, parsed into the company; the address comes from the part's ini beside its DLL.
        /// </summary>
        [Fact]
        public void JaldeRaProvincialLibraryDownloadBuildsTheCompany()
        {
            var type = Type.GetType("TORVIVO.Bidder.JaldeRa.IxbeVan_BRIRALINWebServiceHelper, TORVIVO.Bidder.JaldeRa", true);
            var ini = Path.ChangeExtension(type.Assembly.Location, "ini");
            var shipped = File.ReadAllBytes(ini);
            using (var platform = new PlatformServer(FreePort()))
            {
                try
                {
                    IniHelper.Set(ini, "briralin_serviceUrl", platform.Url.TrimEnd('/'));
                    IniHelper.Set(ini, "briralin_tokenUrl", platform.Url.TrimEnd('/'));
                    foreach (var path in new[] { "bank-accounts", "transportation-construction-qualifications", "traffic-supervision-qualifications", "traffic-design-qualifications",
                        "traffic-test-qualifications", "traffic-materials-procurement-qualifications", "traffic-engineering-audit-and-cost-consultation-qualifications",
                        "traffic-road-maintenance-qualifications", "traffic-other-consulting-services-qualifications", "enterprise-certificates", "awards", "enterprise-performances",
                        "enterprise-performances-traffic", "enterprise-performances-water", "ongoing-projects", "ongoing-traffic-construction-projects", "ongoing-water-resources-projects",
                        "financial-records", "attachments", "professional-personnel", "personnel-qualifications", "personnel-awards", "personnel-performances",
                        "personnel-performances-traffic", "personnel-performances-water", "personnel-education", "social-insurance-certificates" })
                        platform.Set("/client/v1/" + path, "{\"pagination\":{\"total\":0},\"data\":[]}");
                    platform.Set("/client/v1/token", "{\"token\":\"T1\",\"expireTime\":\"2099-01-01\"}");
                    platform.Set("/client/v1/my-legal-entities", "{\"data\":{\"PID\":\"c1\",\"LEGAL_NAME\":\"甲建设公司\",\"LEGAL_CODE\":\"91320000X\"}}");
                    platform.Set("/client/v1/enterprise-qualifications", "{\"pagination\":{\"total\":1},\"data\":[{\"PID\":\"q1\"}]}");
                    platform.Set("/client/v1/enterprise-qualifications/batch", "{\"data\":[{\"PID\":\"q1\",\"QUAL_CERT_STATE\":\"1\",\"QUAL_NAME\":\"市政公用工程施工总承包\",\"QUAL_CERT_FILE\":"
                        + "[{\"PID\":\"f1\",\"URL\":\"" + platform.Url + "f1.pdf\",\"ATTACHMENT_FORMAT\":\"pdf\",\"ATTACHMENT_FILE_NAME\":\"f1.pdf\"}]}]}");
                    var helper = Activator.CreateInstance(type);
                    type.GetProperty("CAType").SetValue(helper, "手机盾");
                    type.GetProperty("Tid").SetValue(helper, "t1");
                    type.GetProperty("TradingSystemCode").SetValue(helper, "GEB0015");

                    var info = type.GetMethod("GetAllQyInfo").Invoke(helper, null);
                    var company = (QYK企业)type.GetMethod("InitQYKQYInfo").Invoke(helper, new[] { info });

                    Assert.Equal("甲建设公司", company.企业名称);
                    Assert.Equal("市政公用工程施工总承包", company.企业资质.Single().材料名称);
                    Assert.Contains("\"tid\":\"t1\"", platform.Requests.First().Body);
                    Assert.Contains(platform.Requests, r => r.PathAndQuery == "/client/v1/enterprise-qualifications/batch" && r.Body.Contains("[\"q1\"]"));
                }
                finally
                {
                    File.WriteAllBytes(ini, shipped);
                }
            }
        }

        static string DocumentReply(string method, string result)
        {
            return "<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body><" + method + "Response xmlns=\"http://tempuri.org/\"><" + method + "Result>"
                + System.Security.SecurityElement.Escape(result) + "</" + method + "Result></" + method + "Response></soap:Body></soap:Envelope>";
        }

        /// <summary>The company-library service's WSDL: GetAllQyInfo (six strings) and GetSysDate, rpc style.</summary>
        const string Wsdl = "<definitions xmlns=\"http://schemas.xmlsoap.org/wsdl/\" xmlns:soap=\"http://schemas.xmlsoap.org/wsdl/soap/\" xmlns:xs=\"http://www.w3.org/2001/XMLSchema\" xmlns:tns=\"http://platform/\" targetNamespace=\"http://platform/\">"
            + "<message name=\"GetAllQyInfo\"><part name=\"arg0\" type=\"xs:string\"/><part name=\"arg1\" type=\"xs:string\"/><part name=\"arg2\" type=\"xs:string\"/><part name=\"arg3\" type=\"xs:string\"/><part name=\"arg4\" type=\"xs:string\"/><part name=\"arg5\" type=\"xs:string\"/></message>"
            + "<message name=\"GetAllQyInfoResponse\"><part name=\"return\" type=\"xs:string\"/></message>"
            + "<message name=\"GetSysDate\"/><message name=\"GetSysDateResponse\"><part name=\"return\" type=\"xs:string\"/></message>"
            + "<portType name=\"WebService\"><operation name=\"GetAllQyInfo\"><input message=\"tns:GetAllQyInfo\"/><output message=\"tns:GetAllQyInfoResponse\"/></operation>"
            + "<operation name=\"GetSysDate\"><input message=\"tns:GetSysDate\"/><output message=\"tns:GetSysDateResponse\"/></operation></portType>"
            + "<binding name=\"WebServiceBinding\" type=\"tns:WebService\"><soap:binding style=\"rpc\" transport=\"http://schemas.xmlsoap.org/soap/http\"/>"
            + "<operation name=\"GetAllQyInfo\"><soap:operation soapAction=\"GetAllQyInfo\"/></operation><operation name=\"GetSysDate\"><soap:operation soapAction=\"GetSysDate\"/></operation></binding>"
            + "</definitions>";

        static string SoapReply(string method, string result)
        {
            return "<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body><m:" + method + "Response xmlns:m=\"http://platform/\"><return>"
                + System.Security.SecurityElement.Escape(result) + "</return></m:" + method + "Response></soap:Body></soap:Envelope>";
        }

        internal static int FreePort()
        {
            var tcp = new TcpListener(IPAddress.Loopback, 0);
            tcp.Start();
            var port = ((IPEndPoint)tcp.LocalEndpoint).Port;
            tcp.Stop();
            return port;
        }

        [Theory]
        [InlineData("江苏盐城.房建.施工", "TORVIVO.Bidder.QualaFen")]
        [InlineData("江苏盐城.房建.施工（省企业库）", "TORVIVO.Bidder.JaldeRa")]
        public void YanchengModulesAreLoadedThroughTheirAddIns(string 专业标识, string assembly)
        {
            ServiceManager.Init(ESolutionSort.Solution);
            var region = ServiceManager.DicRegions[专业标识];

            var module = ServiceManager.LoadModule(region);

            Assert.Equal(assembly + ".ModuleBidder", module.GetType().FullName);
            Assert.Equal(Path.Combine(ServiceManager.ExesRoot, assembly + ".dll"), region.模块);
        }

        [Fact]
        public void GarroMexBidGenerationWritesNothingWhileTheOrderIsUnverified()
        {
            var dir = Path.Combine(Path.GetTempPath(), "torvivo-garromex-" + Guid.NewGuid().ToString("N"));
            var output = Path.Combine(dir, "输出");
            Directory.CreateDirectory(output);
            using (new BoxCloser())
            {
                try
                {
                    ServiceManager.Region = new GRegion { 专业标识 = "江苏无锡.建设工程.施工", 加解密 = "TORVIVO.Security.Demo.dll", 扩展名 = new RegionExtensions { 投标文件 = ".WXTB" } };
                    GCache.WorkDir = Path.Combine(dir, "工程文件");
                    GCache.Init<DModel>();
                    GCache.InitStructure<GModel>();
                    DataModel<DModel>.Current.投标人 = "测试建设有限公司";
                    DataModel<DModel>.Current.标段编号 = "BD-001";
                    StructureModel<GModel>.Current.中金地址 = "http://127.0.0.1:9/";  // the pay service stays on this machine
                    DataModel<DModel>.Current.BuildFilePath = output;
                    DataModel<DModel>.Current.BuildFileName = "投标文件";
                    // The atom the region's 标书生成 node names (IssuanceHelper.BuildFile creates it the same way).
                    var atom = (IssuanceAtom)Activator.CreateInstance(Type.GetType("TORVIVO.Bidder.GarroMex.GarroMexIssuanceAtom, TORVIVO.Bidder.GarroMex", true));
                    typeof(IssuanceAtom).GetProperty("pbar").SetValue(atom, new G7ProgressBar("Issuance"));

                    var log = ((FileLogger)ServiceManager.LoggerFacade).LogFile;
                    var before = File.Exists(log) ? File.ReadAllText(log).Length : 0;

                    atom.Execute(new XmlDocument().CreateElement("GarroMexIssuanceAtom"));

                    // The atom ran (its issuance log) and ended unsuccessful at the pay step.
                    var lines = File.ReadAllText(log).Substring(before);
                    Assert.Contains("投标文件生成 {\"生成结果\":\"失败\"", lines);
                    Assert.Contains("EpointPayHelper.CheckAndPayOrder", lines);

                    // The order query is signed by the CA (the demo driver cannot sign it): the pay check refuses and
                    // nothing is written.
                    Assert.Empty(Directory.GetFileSystemEntries(output));
                    Assert.False(Directory.Exists(Path.Combine(GCache.WorkDir, "标书")));
                }
                finally
                {
                    GCache.WorkDir = null;
                    Directory.Delete(dir, true);
                }
            }
        }

        /// <summary>
        /// 028 and its near twin 022 (one envelope), past the pay check: TB.xml compiled from the project, zipped, signed and
        /// encrypted to the tenderee through its Epoint contract (the Epoint CA stand-in in the host 057), TBFileInfo.xml
        /// written with the ciphertext, split and decrypted as its own check, then written out; the tenderee opens it again
        /// (decrypt, unzip, TB.xml).
        /// </summary>
        [Theory]
        [InlineData("TORVIVO.Bidder.RenroNor.RenroNorIssuanceAtom, TORVIVO.Bidder.RenroNor", "江苏扬州.房建市政.施工", ".YZTB", ".YZUTB")]
        [InlineData("TORVIVO.Bidder.GarroMex.GarroMexIssuanceAtom, TORVIVO.Bidder.GarroMex", "江苏无锡.建设工程.施工", ".WXTB", ".WXUTB")]
        public void EpointStyleAtomBuildsTheEncryptedBidAndTheTendereeOpensIt(string atomType, string 专业标识, string 投标文件, string 未加密投标文件)
        {
            var dir = Path.Combine(Path.GetTempPath(), "torvivo-epoint-" + Guid.NewGuid().ToString("N"));
            try
            {
                TestModuleBidder.NewProject(Path.Combine(dir, "项目.GTB8"), "招标文件", "示例投标有限公司");
                GCache.Init<DModel>();
                GCache.InitStructure<GModel>();
                ServiceManager.Region = new GRegion { 专业标识 = 专业标识, 加解密 = "TORVIVO.Security.Epoint.dll", 扩展名 = new RegionExtensions { 投标文件 = 投标文件, 未加密投标文件 = 未加密投标文件 } };
                var data = DataModel<DModel>.Current;
                data.投标人 = "示例投标有限公司";
                data.招标加密公钥 = GIssuance.Security.Service.GetPublicEncryptKey();
                data.BuildFilePath = Path.Combine(dir, "out");
                data.BuildFileName = "一标段";
                var item = new G8Item { Name = "投标总价", Text = "投标总价" };
                item.Tags.Add(new Tag("MC", "投标总价"));
                item.Tags.Add(new Tag("DW", "元"));
                StructureModel<GModel>.Current.开标信息.Add(item);
                data.WriteValue(item.Name, "1000000");
                var templates = Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "标书生成", "模板");
                Directory.CreateDirectory(templates);
                File.WriteAllText(Path.Combine(templates, "TB.xml"), "<XiangMuInfo FangWeiMa=\"{{CheckNo_TBXML}}\"><BiaoShu><TBFiles/><KaiBiao g7-foreach=\"开标一览表\" Name=\"{{Name}}\" Value=\"{{Value}}\"/></BiaoShu></XiangMuInfo>");
                File.WriteAllText(Path.Combine(templates, "TBFileInfo.xml"), "<TBFileInfo><Ehash>{{Ehash}}</Ehash><DigitalEnvelope>{{DigitalEnvelope}}</DigitalEnvelope><OrgHash>{{OrgHash}}</OrgHash><Cryptograph>{{Cryptograph}}</Cryptograph></TBFileInfo>");
                var atom = (IssuanceAtom)Activator.CreateInstance(Type.GetType(atomType, true));
                typeof(IssuanceAtom).GetProperty("pbar").SetValue(atom, Activator.CreateInstance(typeof(G7ProgressBar), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { "Issuance" }, null));
                var outPath = Path.Combine(data.BuildFilePath, data.BuildFileName);

                using (new BoxCloser())
                {
                    try { atom.GetType().GetMethod("IssuanceBidForOneEnvelope", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(atom, new object[] { outPath }); }
                    // Its last line opens the output folder in the desktop's file manager, which this machine lacks.
                    catch (TargetInvocationException ex) when (ex.InnerException is System.ComponentModel.Win32Exception) { }
                    catch (TargetInvocationException ex) { throw ex.InnerException; }
                }

                var bid = Path.Combine(outPath, "一标段（加密）" + 投标文件);
                Assert.Equal(bid, data.最后一次标书位置);
                var info = new XmlDocument();
                info.Load(bid);
                var enc = Path.Combine(dir, "open", "tb.base64Enc");
                Directory.CreateDirectory(Path.GetDirectoryName(enc));
                File.WriteAllText(enc, info.SelectSingleNode("//Cryptograph").InnerText);
                GIssuance.SecurityService<TORVIVO.Bidder.RenroNor.ISecurityExtensionForEpoint>().DecryptAndValidateFile(enc, Path.Combine(dir, "open", "tb.zip"),
                    info.SelectSingleNode("//DigitalEnvelope").InnerText, info.SelectSingleNode("//OrgHash").InnerText.Split('★')[0], data.招标加密公钥);
                ZipHelper.UnZipFile(Path.Combine(dir, "open", "tb.zip"), Path.Combine(dir, "open", "tb"), false);
                var tb = new XmlDocument();
                tb.Load(Path.Combine(dir, "open", "tb", "TB.xml"));
                Assert.Equal("1000000", tb.SelectSingleNode("//KaiBiao[@Name='投标总价']/@Value").Value);
                Assert.Matches("^[0-9A-F]{32}$", tb.DocumentElement.GetAttribute("FangWeiMa"));
            }
            finally
            {
                GCache.WorkDir = null;
                try { Directory.Delete(dir, true); } catch (IOException) { }
            }
        }

        /// <summary>
        /// 026 (Yancheng, two envelopes) with the CA driver of its add-in (053, the key chosen) in the host 057, past the CA
        /// check: each envelope's 投标文件.xml, Project.xml and Structure.xml compiled, Stage1/2.zip signed, the unencrypted
        /// bid built, each zip signed and encrypted (SecurityMult) with its CAInfo xml, the encrypted bid built, then opened
        /// and both envelopes decrypted and checked again; only past that check is the encrypted bid written out. The
        /// tenderee then opens it: the first envelope decrypts with the envelope in Stage1.xml and matches its signature.
        /// </summary>
        [Fact]
        public void QualaFenBuildsTheTwoEnvelopeBidThroughTheDraneLinKey()
        {
            var dir = Path.Combine(Path.GetTempPath(), "torvivo-qualafen-" + Guid.NewGuid().ToString("N"));
            try
            {
                TestModuleBidder.NewProject(Path.Combine(dir, "项目.GTB8"), "招标文件", "示例投标有限公司");
                GCache.Init<DModel>();
                GCache.InitStructure<GModel>();
                ServiceManager.Region = new GRegion { 专业标识 = "江苏盐城.房建.施工", 加解密 = "TORVIVO.Security.DraneLin.dll", 扩展名 = new RegionExtensions { 投标文件 = ".YCTB", 未加密投标文件 = ".YCUTB" } };
                var data = DataModel<DModel>.Current;
                data.是否双信封开标 = true;
                data.BuildFilePath = Path.Combine(dir, "out");
                data.BuildFileName = "一标段";
                foreach (var stage in new[] { "1", "2" })
                {
                    var item = new G8Item { Name = "报价" + stage, Text = "报价" + stage };
                    item.Tags.Add(new Tag("评审阶段", stage));
                    item.Tags.Add(new Tag("明细名称", "报价" + stage));
                    StructureModel<GModel>.Current.开标信息.Add(item);
                    data.WriteValue(item.Name, stage + "000000");
                }
                var work = Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "标书生成");
                Directory.CreateDirectory(Path.Combine(work, "模板"));
                // The region's bid templates (标书生成\模板) and schemas (标书生成\*.xsd, taking the root with any content).
                void Template(string name, string text, string xsd = null)
                {
                    File.WriteAllText(Path.Combine(work, "模板", name), text);
                    if (xsd != null)
                        File.WriteAllText(Path.Combine(work, xsd), "<xs:schema xmlns:xs=\"http://www.w3.org/2001/XMLSchema\"><xs:element name=\"" + text.Substring(1, text.IndexOfAny(new[] { ' ', '>' }) - 1)
                            + "\"><xs:complexType><xs:sequence><xs:any processContents=\"skip\" minOccurs=\"0\" maxOccurs=\"unbounded\"/></xs:sequence><xs:anyAttribute processContents=\"skip\"/></xs:complexType></xs:element></xs:schema>");
                }
                Template("一信封.xml", "<投标文件><项 g7-foreach=\"开标一览表\" 名称=\"{{Name}}\" 值=\"{{Value}}\"/></投标文件>", "投标文件.xsd");
                Template("二信封.xml", "<投标文件><项 g7-foreach=\"二信封开标一览表\" 名称=\"{{Name}}\" 值=\"{{Value}}\"/></投标文件>");
                Template("Project.xml", "<项目 投标人=\"{{投标单位名称}}\"/>", "Project.xsd");
                Template("Structure.xml", "<文件组成><文件 g7-foreach=\"文件组成列表\" 文件名称=\"{{名称}}\" 文件路径=\"{{文件路径}}\"/></文件组成>", "Structure.xsd");
                Template("CAInfo.xml", "<CA信息><加密信封 数字信封=\"{{数字信封2}}\"><信封项 加密方式=\"{{加密方式}}\" 加密证书序列号=\"EC-1\"/></加密信封><数字签名 值=\"{{数字签名2}}\"/></CA信息>");
                var ca = GIssuance.SecurityService<SecurityPluginTests.IDraneLin>();
                ca.ChangeSort(0);
                var type = Type.GetType("TORVIVO.Bidder.QualaFen.RegionIssuanceAtom, TORVIVO.Bidder.QualaFen", true);
                var atom = (IssuanceAtom)Activator.CreateInstance(type);
                typeof(IssuanceAtom).GetProperty("pbar").SetValue(atom, new G7ProgressBar("Issuance"));

                using (new BoxCloser())
                {
                    try { type.GetMethod("IssuanceBidForTwoStage", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(atom, new object[] { Path.Combine(data.BuildFilePath, data.BuildFileName) }); }
                    catch (TargetInvocationException ex) { throw ex.InnerException; }
                    finally { GIssuance.SecurityMult.Close(); }
                }

                Assert.Equal(Path.Combine(data.BuildFilePath, "一标段（未加密）.YCUTB"), data.最后一次未加密标书文件路径);
                Assert.Equal("91610000MA6TEST001", data.ReadValue("OrganizationCode_单位代码组织机构代码", ""));
                var open = Path.Combine(dir, "开标");
                GIssuance.Zip.UnZip(Path.Combine(data.BuildFilePath, "一标段（加密）.YCTB"), open);
                var stage1 = new XmlDocument();
                stage1.Load(Path.Combine(open, "Stage1.xml"));
                Assert.Equal("1", stage1.SelectSingleNode("//信封项/@加密方式").Value);
                GIssuance.SecurityMult.Decrypt(Path.Combine(open, "Stage1.enc"), Path.Combine(open, "Stage1.zip"), new List<CAItem> { new CAItem { CA类型 = "CA锁", 数字信封 = stage1.SelectSingleNode("//加密信封/@数字信封").Value } });
                Assert.True(GIssuance.SecurityMult.Service.VerifySignFile(Path.Combine(open, "Stage1.zip"), new List<CAItem> { new CAItem { 数字签名 = stage1.SelectSingleNode("//数字签名/@值").Value, 签名公钥 = ca.GetPublicSignKey() } }));
                GIssuance.Zip.UnZip(Path.Combine(open, "Stage1.zip"), Path.Combine(open, "Stage1"));
                var bid = new XmlDocument();
                bid.Load(Path.Combine(open, "Stage1", "投标文件.xml"));
                Assert.Equal("1000000", bid.SelectSingleNode("//项[@名称='报价1']/@值").Value);
            }
            finally
            {
                GCache.WorkDir = null;
                try { Directory.Delete(dir, true); } catch (IOException) { }
            }
        }
    }
}
