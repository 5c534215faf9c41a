using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using PlatformServices;
using TORVIVO.Bidder.CyviTro;
using TORVIVO.Bidder.NorraRen;
using TORVIVO.Bidder.RenvoRio;
using TORVIVO.Bidder.ZenvaLor;
using TORVIVO.ComnBidderV5;
using TORVIVO.Framework;
using Xunit;

namespace TORVIVO.Tests
{
    /// <summary>
    /// Parts 015-021: the company-library clients of the region bidders, each against the platform stand-in at the
    /// address the shipped settings name (region 企业库地址, TORVIVO.Bidder.RenvoRio.ini).
    /// </summary>
    [Collection("ServiceManager.Region")]
    public class RegionBidders2Tests : IDisposable
    {
        private const string Service = "/EpointWebService/services/WebService";
        private readonly PlatformServer platform = new PlatformServer(8740);
        private readonly GRegion region = ServiceManager.Region;

        public void Dispose()
        {
            platform.Dispose();
            ServiceManager.Region = region;
        }

        private static string Soap(string text)
        {
            return "<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body><m:R xmlns:m=\"urn:qyk\"><return>"
                + System.Security.SecurityElement.Escape(text) + "</return></m:R></soap:Body></soap:Envelope>";
        }

        // 021 joins the bidder through its shipped add-in (bin\modules\8.0.0\RenvoRio.json): the framework reads it and
        // creates the module's ModuleBidder; the region names the platform stand-in as its company library.
        [Fact]
        public void AddInLoadsTheRenvoRioModule()
        {
            ServiceManager.Init(ESolutionSort.Solution);
            var region = ServiceManager.DicRegions["江苏泰州.建设工程.泰州市建设工程施工有清单无范本通用模板"];

            var module = ServiceManager.LoadModule(region);

            Assert.Equal("TORVIVO.Bidder.RenvoRio.ModuleBidder", module.GetType().FullName);
            Assert.Equal(Path.Combine(ServiceManager.ExesRoot, "TORVIVO.Bidder.RenvoRio.dll"), region.模块);
            Assert.Equal(platform.Url, region.企业库地址);
        }

        // 021, one envelope (the step after the pay check): TB.xml compiled from the project, zipped, signed and encrypted
        // (JS-crypto calls of its CA extension), the ciphertext streamed into TBFileInfo.xml and self-checked; the
        // tenderee then opens the encrypted bid again (decrypt with the envelope, read TB.xml).
        [Fact]
        public void OneEnvelopeBuildsTheEncryptedBidAndOpensIt()
        {
            var dir = Path.Combine(Path.GetTempPath(), "torvivo-b21-" + Guid.NewGuid().ToString("N"));
            TestModuleBidder.NewProject(Path.Combine(dir, "工程.GTB8"), "招标.TZB", "示例投标有限公司");
            new ModuleBidder().CreateModel();
            ServiceManager.Region = ServiceManager.DicRegions["江苏泰州.建设工程.泰州市建设工程施工有清单无范本通用模板"];
            var data = DataModel<DModel>.Current;
            data.BuildFilePath = Path.Combine(dir, "输出");
            data.BuildFileName = "投标文件";
            var item = new G8Item { Name = "投标总价", Text = "投标总价" };
            item.Tags.Add(new Tag("MC", "投标总价"));
            StructureModel<GModel>.Current.开标信息.Add(item);
            data.WriteValue(item.Name, "1000000");
            var work = ServiceManager.SlnService.CurrentSln.WorkDir;
            Directory.CreateDirectory(Path.Combine(work, "标书生成", "模板"));
            File.WriteAllText(Path.Combine(work, "标书生成", "模板", "TB.xml"), "<XiangMuInfo FangWeiMa=\"{{CheckNo_TBXML}}\"><BiaoShu><TBFiles/>"
                + "<KaiBiao g7-foreach=\"开标一览表\" Name=\"{{Name}}\" Value=\"{{Value}}\"/></BiaoShu></XiangMuInfo>", Encoding.UTF8);
            File.WriteAllText(Path.Combine(work, "标书生成", "模板", "TBFileInfo.xml"), "<TBFileInfo><DigitalEnvelope>{{DigitalEnvelope}}</DigitalEnvelope>"
                + "<OrgHash>{{OrgHash}}</OrgHash><Cryptograph>{{Cryptograph}}</Cryptograph></TBFileInfo>", Encoding.UTF8);
            var atom = new RegionIssuanceAtom();
            typeof(IssuanceAtom).GetProperty("pbar").SetValue(atom, new G7ProgressBar("Issuance"));

            using (new BoxCloser())
                try
                {
                    typeof(RegionIssuanceAtom).GetMethod("IssuanceBidForOneEnvelope_EncryptByTB", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                        .Invoke(atom, new object[] { Path.Combine(data.BuildFilePath, data.BuildFileName) });
                }
                catch (System.Reflection.TargetInvocationException ex) when (!(ex.InnerException is System.ComponentModel.Win32Exception))
                {
                    throw ex.InnerException;
                }
                catch (System.Reflection.TargetInvocationException)
                {
                    // The last step opens the output folder in the desktop's file manager, which xvfb lacks.
                }

            var info = new XmlDocument();
            info.Load(data.最后一次标书位置);
            var enc = Path.Combine(dir, "开标", "tb.base64Enc");
            Directory.CreateDirectory(Path.GetDirectoryName(enc));
            File.WriteAllText(enc, info.SelectSingleNode("//Cryptograph").InnerText);
            GIssuance.SecurityService<TORVIVO.Bidder.RenvoRio.ISecurityExtensionForEpoint>().DecryptFile(enc, Path.Combine(dir, "开标", "tb.zip"), info.SelectSingleNode("//DigitalEnvelope").InnerText);
            ZipHelper.UnZipFile(Path.Combine(dir, "开标", "tb.zip"), Path.Combine(dir, "开标", "tb"), false);
            var tb = new XmlDocument();
            tb.Load(Path.Combine(dir, "开标", "tb", "TB.xml"));
            Assert.Equal("1000000", tb.SelectSingleNode("//KaiBiao[@Name='投标总价']/@Value").Value);
            Assert.Matches("^[0-9A-F]{32}$", tb.DocumentElement.GetAttribute("FangWeiMa"));
            Assert.True(File.Exists(Path.Combine(data.BuildFilePath, data.BuildFileName, "投标文件（不加密）.TZUTB")));
        }

        // 015 Huai'an, 017 and 019 Taizhou: the SOAP service (parameters from its WSDL) returns the Epoint company XML,
        // parsed by 017's RegionBRIRALINUtilHelper; each helper signs its request with its own check code.
        [Theory]
        [InlineData(typeof(HuaiAn_BRIRALINWebServiceHelper), "TPBidder", true)]
        [InlineData(typeof(RegionBRIRALINWebServiceHelper), "PSPBidder", false)]
        [InlineData(typeof(BrasaDex_BRIRALINWebServiceHelper), "TPBidder", true)]
        public void SoapLibraryDownloadsAndParsesTheCompany(Type type, string viewer, bool swappedCode)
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

        // 021: the provincial library (REST, after the CA sign-in): token, one counting request and the pages of each
        // section, the full records by batch; InitQYKQYInfo builds the company from them.
        [Fact]
        public void ProvincialLibraryDownloadBuildsTheCompany()
        {
            foreach (var path in new[] { "personnel-composition", "bank-accounts", "transportation-construction-qualifications", "enterprise-certificates", "awards",
                "enterprise-performances", "financial-records", "attachments", "professional-personnel", "personnel-qualifications", "personnel-awards",
                "personnel-performances", "credit-rating", "personnel-education", "social-insurance-certificates" })
                platform.Set("/client/v1/" + path, "{\"pagination\":{\"total\":0},\"data\":[]}");
            platform.Set("/client/v1/token", "{\"token\":\"T1\",\"expireTime\":\"2099-01-01\"}");
            platform.Set("/client/v1/my-legal-entities", "{\"data\":{\"PID\":\"c1\",\"LEGAL_NAME\":\"甲建设公司\",\"LEGAL_CODE\":\"91320000X\"}}");
            platform.Set("/client/v1/enterprise-qualifications", "{\"pagination\":{\"total\":2},\"data\":[{\"PID\":\"q1\"},{\"PID\":\"q2\"}]}");
            platform.Set("/client/v1/enterprise-qualifications/batch", "{\"data\":[{\"PID\":\"q1\",\"QUAL_CERT_STATE\":\"1\",\"QUAL_NAME\":\"市政公用工程施工总承包\",\"QUAL_CERT_FILE\":"
                + "[{\"PID\":\"f1\",\"URL\":\"" + platform.Url + "f1.pdf\",\"ATTACHMENT_FORMAT\":\"pdf\",\"ATTACHMENT_FILE_NAME\":\"f1.pdf\"}]},{\"PID\":\"q2\",\"QUAL_CERT_STATE\":\"0\",\"QUAL_CERT_FILE\":[]}]}");
            platform.Set("/client/v1/ongoing-projects", "{\"pagination\":{\"total\":1},\"data\":[{\"PID\":\"o1\"}]}");
            platform.Set("/client/v1/ongoing-projects/batch", "{\"data\":[{\"PID\":\"o1\",\"TENDER_PROJECT_NAME\":\"办公楼\",\"CONTRACT_AMOUNT\":\"500\"}]}");

            var helper = new IxbeVan_BRIRALINWebServiceHelper { CAType = "手机盾", Tid = "t1", TradingSystemCode = "GEB0015" };
            var company = helper.InitQYKQYInfo(helper.GetAllQyInfo());

            Assert.Equal("甲建设公司", company.企业名称);
            Assert.Equal("市政公用工程施工总承包", company.企业资质.Single().材料名称);
            Assert.Equal("500元", company.正在施工项目和新承接项目情况.Single().合同金额及单位);
            Assert.Contains("\"tid\":\"t1\"", platform.Requests.First().Body);
            Assert.Contains(platform.Requests, r => r.PathAndQuery == "/client/v1/enterprise-qualifications/batch" && r.Body.Contains("[\"q1\",\"q2\"]"));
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
