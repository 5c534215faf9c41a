using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml;
using PlatformServices;
using TORVIVO.ComnBidderV5;
using TORVIVO.Framework;
using Xunit;

namespace TORVIVO.Tests
{
    /// <summary>
    /// Region bidder parts 031-039: the modules joined through their add-ins, their company-library clients and parsers,
    /// and bid generation behind the pay check. The outside services are the platform stand-in at the address the shipped
    /// settings name (127.0.0.1:8740: region 企业库地址, TORVIVO.Bidder.AlroRex.ini).
    /// </summary>
    [Collection("ServiceManager.Region")]
    public class RegionBidders4Tests : IDisposable
    {
        private readonly PlatformServer platform = new PlatformServer(8740);
        private readonly GRegion region = ServiceManager.Region;

        public void Dispose()
        {
            platform.Dispose();
            ServiceManager.Region = region;
        }

        // 032, 033, 035 (with 034 as its template module), 036, 037 join the bidder through their shipped add-ins
        // (bin\modules\8.0.0\*.json): the framework reads them and creates each module's ModuleBidder.
        [Theory]
        [InlineData("辽宁省.房建市政.辽宁省房屋建筑和市政工程施工招标文件示范文本", "AlroRex", null)]
        [InlineData("安徽马鞍山.建设工程.施工", "RendaTo", null)]
        [InlineData("江苏南通.房建市政.施工", "FendaZo", "TORVIVO.ComnBidderV5.DorsaTra.Template.dll")]
        [InlineData("上海市.建设工程.施工", "GalnoVan", null)]
        [InlineData("安徽宣城.建设工程.施工", "ElroNix", null)]
        public void AddInLoadsTheModule(string 专业标识, string name, string template)
        {
            ServiceManager.Init(ESolutionSort.Solution);
            var region = ServiceManager.DicRegions[专业标识];

            var module = ServiceManager.LoadModule(region);

            Assert.Equal("TORVIVO.Bidder." + name + ".ModuleBidder", module.GetType().FullName);
            Assert.Equal(template == null ? "" : Path.Combine(ServiceManager.ExesRoot, template), region.范本模块 ?? "");
        }

        // 032 (Liaoning): the REST company library (token header, legalcode/pcode body) answers each section; the part's
        // InitQYKQYInfo builds the company from them with its parsers.
        [Fact]
        public void AlroRexCompanyLibraryDownloadBuildsTheCompany()
        {
            ServiceManager.Region = new GRegion { 专业标识 = "辽宁省.房建市政.辽宁省房屋建筑和市政工程施工招标文件示范文本" };
            const string empty = "{\"code\":\"0\",\"data\":[]}";
            foreach (var path in new[] { "company/operations/award", "company/lastex", "company/project", "company/other", "company/performance", "person/duty/type/tree", "person/info", "company/honor" })
                platform.Set("/zjtcloud-back/api/outside/" + path, empty);
            platform.Set("/zjtcloud-back/api/outside/company/info", "{\"code\":\"0\",\"data\":{\"corpname\":\"甲建设公司\",\"legalcode\":\"91210000X\"}}");
            platform.Set("/zjtcloud-back/api/outside/company/qualifications", "{\"code\":\"0\",\"data\":{\"qualificationlicense\":[{\"certificatename\":\"建筑工程施工总承包\",\"certificatenumber\":\"D1\",\"attachedurl\":\"" + platform.Url + "d1.pdf\"}]}}");
            platform.Set("/zjtcloud-back/api/outside/company/lawsuit", "{\"code\":\"0\",\"data\":[{\"datatype\":\"1\",\"content\":\"合同纠纷\"},{\"datatype\":\"2\",\"content\":\"工程款仲裁\"}]}");

            var helper = new TORVIVO.Bidder.AlroRex.BRIRALINWebServiceHelper();
            var company = helper.InitQYKQYInfo(helper.GetAllQyInfo());

            Assert.Equal("甲建设公司", company.企业名称);
            Assert.Equal("D1", company.企业经营资质.Single().资质证书编号);
            Assert.Equal("合同纠纷", company.企业诉讼.Single().诉讼内容);
            Assert.Single(company.企业仲裁);
            Assert.Contains(platform.Requests, r => r.PathAndQuery == "/zjtcloud-back/api/outside/company/info" && r.Body.Contains("\"pcode\":\"2\""));
        }

        // 035 (Nantong): the framework's company-library adapter finds the module's service (the Jiangsu Epoint XML
        // client) in the region's module and downloads the company from the region's 企业库地址 over SOAP.
        [Fact]
        public void FendaZoCompanyLibraryIsFoundInTheModuleAndDownloads()
        {
            const string service = "/EpointWebService/services/WebService";
            platform.Set(service + "?wsdl", "<definitions xmlns=\"http://schemas.xmlsoap.org/wsdl/\" xmlns:soap=\"http://schemas.xmlsoap.org/wsdl/soap/\" targetNamespace=\"urn:qyk\">"
                + "<message name=\"All\">" + string.Concat(Enumerable.Range(0, 6).Select(i => "<part name=\"a" + i + "\"/>")) + "</message><message name=\"Date\"/>"
                + "<portType name=\"P\"><operation name=\"GetAllQyInfo\"><input message=\"All\"/></operation><operation name=\"GetSysDate\"><input message=\"Date\"/></operation></portType>"
                + "<binding name=\"B\" type=\"P\"><operation name=\"GetAllQyInfo\"><soap:operation soapAction=\"All\"/></operation><operation name=\"GetSysDate\"><soap:operation soapAction=\"Date\"/></operation></binding></definitions>", "text/xml");
            platform.Set(service + "#All", Soap("<ZhengType><Main Type=\"A0\"><DanWeiItem><DanWeiGuid>g1★13</DanWeiGuid><DanWeiName>丙建设公司</DanWeiName></DanWeiItem></Main>"
                + string.Concat(new[] { "A1", "A3", "A5", "A6", "A7", "A8", "A9", "A12" }.Select(t => "<Main Type=\"" + t + "\"/>")) + "</ZhengType>"), "text/xml");
            platform.Set(service + "#Date", Soap("2026-12-13 09:30:00"), "text/xml");
            ServiceManager.Region = new GRegion { 专业标识 = "江苏南通.房建市政.施工", 模块 = Path.Combine(ServiceManager.ExesRoot, "TORVIVO.Bidder.FendaZo.dll"), 企业库地址 = platform.Url };

            BRIRALINWebServiceAdapter.InitBRIRALINWebService();
            var library = BRIRALINWebServiceAdapter.currentBRIRALINService;
            var doc = new XmlDocument();
            doc.LoadXml(library.GetAllQyInfo("123"));

            Assert.Equal("TORVIVO.Bidder.FendaZo.DorsaTra_BRIRALINWebServiceHelper", library.GetType().FullName);
            Assert.Equal("丙建设公司", library.InitQYKQYInfo(doc.DocumentElement).企业名称);
        }

        private static string Soap(string text)
        {
            return "<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body><m:R xmlns:m=\"urn:qyk\"><return>"
                + System.Security.SecurityElement.Escape(text) + "</return></m:R></soap:Body></soap:Envelope>";
        }

        // 038 (PelbeNo): the company library's JSON parts (base info, certificates, qualifications) become the company,
        // its licence valid "long-term" and one material entry per sub-qualification.
        [Fact]
        public void PelbeNoCompanyLibraryParsesTheCompany()
        {
            NewProject();
            var info = new TORVIVO.Bidder.PelbeNo.PelbeNo_BRIRALINInfo
            {
                CorpInfo = "{\"legalName\":\"乙工程公司\",\"socialCreditCode\":\"9134X\",\"validity\":\"1\",\"attachmentInfoExtendVOList\":[{\"certificateType\":\"营业执照附件\",\"attachmentPath\":\"http://127.0.0.1:8740/l.pdf\",\"suffix\":\"pdf\"}]}",
                CorpCredInfo = "[{\"personName\":\"乙工程公司\",\"validityStartDate\":\"2020-01-01\",\"validityEndDate\":\"2030-01-01\"}]",
                CorpQuaInfo = "{\"data\":[{\"qualCertNo\":\"Q1\",\"qualCertEndDate\":\"2028-05-01\",\"entrepriseQualSubInfo\":[{\"qualName\":\"市政公用\",\"qualificationsType\":\"施工总承包\",\"qualificationsGrade\":\"一级\"}],\"attachmentInfoExtendVOList\":[]}]}"
            };

            var company = new TORVIVO.Bidder.PelbeNo.PelbeNo_BRIRALINUtilHelper(new BRIRALINConfig()).InitQYKQYInfo(info, "CA-1");

            Assert.Equal("乙工程公司", company.企业名称);
            Assert.Equal("2124/12/31", company.营业执照失效日期);
            Assert.Equal("施工总承包", company.企业资质.Single().资质证书类型);
            Assert.Contains(company.智能评材料列表, m => m.材料名称 == "市政公用" && m.有效期 == "2028/05/01");
            Assert.Equal("http://127.0.0.1:8740/l.pdf", company.智能评材料列表.First(m => m.材料名称 == "营业执照").获取地址);
        }

        // 035 (Nantong, AI template): the selected 企业库 attachments are downloaded from the library's addresses, made
        // PDF, merged into one file and mounted on the template page that lists them; the selection is recorded.
        [Fact]
        public void FendaZoMergesTheSelectedAttachmentsOntoTheirPage()
        {
            NewProject();
            ServiceManager.Region = new GRegion { 专业标识 = "江苏南通.房建市政.南通施工招标文件无范本新（AI）" };
            platform.Set("/files/zz1.pdf", Pdf("资质证书"), "application/pdf");
            platform.Set("/files/zz2.pdf", Pdf("安全生产许可证"), "application/pdf");
            const string html = "南通施工招标文件无范本新（AI）_2.06.01投标人基本情况表.html";
            StructureModel<GModel>.Current.编制文件.Add(new DocumentNode { Title = "投标人基本情况表", FileSegment = new HTML节点 { DocumentID = "2.06.01", Template = html } });
            var firm = new TORVIVO.CompanyPkg.QYK企业 { 企业名称 = "甲建设公司" };
            foreach (var id in new[] { "zz1", "zz2" })
                firm.企业资质.Add(new TORVIVO.CompanyPkg.QYK企业资质 { 唯一标识 = id, 材料名称 = id, 文件类型 = "pdf", 获取地址 = platform.Url + "files/" + id + ".pdf", 是否选中 = new g7bool(true) });
            TORVIVO.CompanyPkg.G7BRIRALIN.企业.Add(firm);
            HtmlItemsHelper.Init();
            try
            {
                // What the module runs when the chosen company-library data changes.
                Type.GetType("TORVIVO.Bidder.FendaZo.BRIRALINDownFilesHelper, TORVIVO.Bidder.FendaZo", true).GetMethod("DownLoadFiles").Invoke(null, null);

                var recorded = "";
                for (int i = 0; i < 300 && string.IsNullOrEmpty(recorded); i++, Thread.Sleep(100))
                    recorded = DataModel<DModel>.Current.ReadValue("投标人基本情况表附件列表", "");
                Assert.Contains("zz2", recorded);
                var attach = DataModel<DModel>.Current.ReadListValue(((HtmlStandardPageModel)HtmlModels.TryGetPageModel(html)).PageId + ".UserAttachList", "[]").Single();
                Assert.Equal("投标人基本情况表附件", attach["name"]);
                using (var reader = new iTextSharp.text.pdf.PdfReader(Path.Combine(GCache.WorkDir, "示范文本", attach["filesrc"])))
                    Assert.Equal(2, reader.NumberOfPages);
            }
            finally
            {
                TORVIVO.CompanyPkg.G7BRIRALIN.企业.Remove(firm);
            }
        }

        private static byte[] Pdf(string text)
        {
            using (var ms = new MemoryStream())
            {
                var doc = new iTextSharp.text.Document();
                iTextSharp.text.pdf.PdfWriter.GetInstance(doc, ms);
                doc.Open();
                doc.Add(new iTextSharp.text.Paragraph(text));
                doc.Close();
                return ms.ToArray();
            }
        }

        // 034 (the Nantong generator, run over 035's region with the Epoint CA of the add-in in the host 057), past the pay
        // check: TB.xml compiled, zipped, signed, encrypted to the tenderee, TBFileInfo.xml with the ciphertext, split and
        // decrypted again as a self-check; the tenderee then opens the bid and reads TB.xml.
        [Fact]
        public void DorsaTraBuildsTheEncryptedBidTheTendereeOpens()
        {
            var output = NewProject();
            var data = DataModel<DModel>.Current;
            ServiceManager.Region = ServiceManager.DicRegions["江苏南通.房建市政.施工"];
            data.招标加密公钥 = GIssuance.Security.Service.GetPublicEncryptKey();
            var item = new G8Item { Name = "投标总价", Text = "投标总价" };
            item.Tags.Add(new Tag("MC", "投标总价"));
            StructureModel<GModel>.Current.开标信息.Add(item);
            data.WriteValue(item.Name, "3000000");
            Template("TB.xml", "<XiangMuInfo FangWeiMa=\"{{CheckNo_TBXML}}\"><BiaoShu><TBFiles/><KaiBiao g7-foreach=\"开标一览表\" Name=\"{{Name}}\" Value=\"{{Value}}\"/></BiaoShu></XiangMuInfo>");
            Template("TBFileInfo.xml", "<TBFileInfo><DigitalEnvelope>{{DigitalEnvelope}}</DigitalEnvelope><OrgHash>{{OrgHash}}</OrgHash><Cryptograph>{{Cryptograph}}</Cryptograph></TBFileInfo>");

            Step("TORVIVO.ComnBidderV5.DorsaTra.Template.DorsaTraIssuanceAtom, TORVIVO.ComnBidderV5.DorsaTra.Template", Path.Combine(output, "投标文件"));

            var info = new XmlDocument();
            info.Load(Path.Combine(output, "投标文件", "投标文件（加密）.NTTB"));
            var open = Path.Combine(GCache.WorkDir, "开标");
            Directory.CreateDirectory(open);
            File.WriteAllText(Path.Combine(open, "tb.enc"), info.SelectSingleNode("//Cryptograph").InnerText);
            GIssuance.Security.Decrypt(Path.Combine(open, "tb.enc"), Path.Combine(open, "tb.zip"), info.SelectSingleNode("//DigitalEnvelope").InnerText);
            GIssuance.Zip.UnZip(Path.Combine(open, "tb.zip"), Path.Combine(open, "tb"));
            var tb = new XmlDocument();
            tb.Load(Path.Combine(open, "tb", "TB.xml"));
            Assert.Equal("3000000", tb.SelectSingleNode("//KaiBiao[@Name='投标总价']/@Value").Value);
            Assert.Matches("^[0-9A-F]{32}$", tb.DocumentElement.GetAttribute("FangWeiMa"));
        }

        // 036 (Shanghai, with its add-in), past the pay check: the main-body PDF and the data XML compiled from TB.xml go
        // into the plain one-envelope bid file (no CA encryption in this region), which is opened again as a self-check;
        // the tenderee then reads the file's header and the bidders in its data XML.
        [Fact]
        public void GalnoVanBuildsTheBidFileTheTendereeOpens()
        {
            var output = NewProject();
            var data = DataModel<DModel>.Current;
            ServiceManager.Region = ServiceManager.DicRegions["上海市.建设工程.施工"];
            data.项目编号 = "P1";
            data.标段编号 = "B1";
            // The self-check's "no extra file" rule compares backslash paths with the unzipped ones as strings (Windows
            // only); this method (澄清低价法) is the one that waives it.
            data.WriteValue("评标办法名称", "澄清低价法");
            data.WriteListValue("投标单位列表", new System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>> { new System.Collections.Generic.Dictionary<string, string> { { "单位名称", "甲建设公司" } } });
            var body = new DocumentNode { Title = "投标文件正文", OutFile = new G7Document { DocumentID = "ZW" } };
            StructureModel<GModel>.Current.编制文件.Add(body);
            File.WriteAllBytes(body.OutFile.OutFilePath(), Pdf("正文"));
            Template("TB.xml", "<TB><投标单位 g7-foreach=\"投标单位列表\" 名称=\"{{单位名称}}\"/></TB>");

            Step("TORVIVO.Bidder.GalnoVan.RegionIssuanceAtom, TORVIVO.Bidder.GalnoVan", output);

            var bid = Path.Combine(output, "投标文件.SHTB");
            Assert.Equal(BidSort.OneEnvelope.ToString(), GIssuance.Zip.ReadComment(bid).文件标识);
            var open = Path.Combine(GCache.WorkDir, "开标");
            GIssuance.Zip.UnZip(bid, open);
            var tb = new XmlDocument();
            tb.Load(Path.Combine(open, "施工正文", "P1B1TB.xml"));
            Assert.Equal("甲建设公司", tb.SelectSingleNode("//投标单位/@名称").Value);
            Assert.True(File.Exists(Path.Combine(open, "施工正文", "P1B1TB.pdf")));
        }

        // 039 (TalneVan, the Stage bid) with the CA its ISecurityEx calls (EvvaTia, the mobile CA chosen, the QR codes scanned
        // at the QR-signing stand-in), past the pay check: Stage.zip signed and encrypted, Structure/Project/Stage.xml, the
        // shell built, opened and decrypted again as a self-check; the tenderee then opens the shell with the envelope in
        // Stage.xml and reads the opening table.
        [Fact]
        public void TalneVanBuildsTheEncryptedStageBidTheTendereeOpens()
        {
            var output = NewProject();
            ServiceManager.Region = new GRegion { 专业标识 = "TalneVan.测试.施工", 加解密 = "TORVIVO.Security.EvvaTia.dll", 扩展名 = new RegionExtensions { 投标文件 = ".TVTB", 未加密投标文件 = ".TVZB" } };
            var item = new G8Item { Name = "投标报价", Text = "投标报价" };
            item.Tags.Add(new Tag("明细名称", "投标报价"));
            StructureModel<GModel>.Current.开标信息.Add(item);
            DataModel<DModel>.Current.WriteValue(item.Name, "4000000");
            Template("单信封.xml", "<投标文件><项 g7-foreach=\"开标一览表\" 名称=\"{{Name}}\" 值=\"{{Value}}\"/></投标文件>", "投标文件.xsd");
            Template("Project.xml", "<项目 投标人=\"{{投标单位名称}}\"/>", "Project.xsd");
            Template("Structure.xml", "<文件组成><文件 g7-foreach=\"文件组成列表\" 文件名称=\"{{名称}}\" 文件路径=\"{{文件路径}}\"/></文件组成>", "Structure.xsd");
            Template("CAInfo.xml", "<CA信息><加密信封><信封项 加密证书序列号=\"EC-1\" 扩展项=\"{{中招协数字信封}}\"/></加密信封></CA信息>");
            using (var qr = new SecurityPluginTests.QRService())
            {
                new Thread(() => { try { while (true) qr.Server.Scan(qr.Server.WaitForQrCode()); } catch (Exception) { } }) { IsBackground = true }.Start();
                var ca = GIssuance.SecurityService<SecurityPluginTests.IEvvaTia>();
                ca.ChangeSort(2);
                try
                {
                    Step("TORVIVO.Bidder.TalneVan.RegionIssuanceAtom, TORVIVO.Bidder.TalneVan", Path.Combine(output, "投标文件"));
                }
                finally
                {
                    ca.CompleteOperate();
                }

                var open = Path.Combine(GCache.WorkDir, "开标");
                GIssuance.Zip.UnZip(Path.Combine(output, "投标文件（加密）.TVTB"), open);
                var stage = new XmlDocument();
                stage.Load(Path.Combine(open, "Stage.xml"));
                GIssuance.Security.Decrypt(Path.Combine(open, "Stage.enc"), Path.Combine(open, "Stage.zip"), stage.SelectSingleNode("//信封项/@扩展项").Value);
            }
            GIssuance.Zip.UnZip(Path.Combine(GCache.WorkDir, "开标", "Stage.zip"), Path.Combine(GCache.WorkDir, "开标", "Stage"));
            var bid = new XmlDocument();
            bid.Load(Path.Combine(GCache.WorkDir, "开标", "Stage", "投标文件.xml"));
            Assert.Equal("4000000", bid.SelectSingleNode("//项[@名称='投标报价']/@值").Value);
        }

        /// <summary>Writes a bid template (标书生成\模板) and, when <paramref name="xsd"/> is given, that schema (标书生成\)
        /// taking the template's root with any content.</summary>
        private static void Template(string name, string text, string xsd = null)
        {
            var path = Path.Combine(GCache.WorkDir, "标书生成", "模板", name);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text, System.Text.Encoding.UTF8);
            if (xsd == null) return;
            var root = new XmlDocument();
            root.LoadXml(text);
            File.WriteAllText(Path.Combine(GCache.WorkDir, "标书生成", xsd), "<xs:schema xmlns:xs=\"http://www.w3.org/2001/XMLSchema\"><xs:element name=\"" + root.DocumentElement.Name
                + "\"><xs:complexType><xs:sequence><xs:any processContents=\"skip\" minOccurs=\"0\" maxOccurs=\"unbounded\"/></xs:sequence><xs:anyAttribute processContents=\"skip\"/></xs:complexType></xs:element></xs:schema>", System.Text.Encoding.UTF8);
        }

        /// <summary>Runs the atom's one-envelope step (what Execute runs once the pay and CA checks pass), its closing
        /// success box answered.</summary>
        private static void Step(string atomType, string outPath)
        {
            var type = Type.GetType(atomType, true);
            var atom = (IssuanceAtom)Activator.CreateInstance(type);
            typeof(IssuanceAtom).GetProperty("pbar").SetValue(atom, new G7ProgressBar("Issuance"));
            using (new BoxCloser())
            {
                try
                {
                    type.GetMethod("IssuanceBidForOneEnvelope", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(atom, new object[] { outPath });
                }
                catch (System.Reflection.TargetInvocationException ex)
                {
                    // The step ends by opening the output folder in the file manager, which this machine lacks.
                    if (!(ex.InnerException is System.ComponentModel.Win32Exception)) throw ex.InnerException;
                }
            }
        }

        /// <summary>A new project (a solution of the tests' own region, with the bidder's data models); returns its
        /// empty output folder.</summary>
        private static string NewProject()
        {
            var dir = Path.Combine(Path.GetTempPath(), "torvivo-b4-" + Guid.NewGuid().ToString("N"));
            var output = Path.Combine(dir, "输出");
            Directory.CreateDirectory(output);
            TestModuleBidder.NewProject(Path.Combine(dir, "工程.GTB8"), "招标.TZB", "甲建设公司");
            GCache.Init<DModel>();
            GCache.InitStructure<GModel>();
            DataModel<DModel>.Current.投标人 = "甲建设公司";
            DataModel<DModel>.Current.BuildFilePath = output;
            DataModel<DModel>.Current.BuildFileName = "投标文件";
            return output;
        }
    }
}
