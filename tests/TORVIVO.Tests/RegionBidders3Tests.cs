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
    /// <summary>
    /// Region bidder parts 022-030 and 039: their company-library clients, and the
    /// Yancheng modules 026/027 and the TalneVan region on 026's module with 039's step as the bidder runs them (a project
    /// made by NewSln from a tender file through the add-in and its template).
    /// </summary>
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

        /// <summary>
        /// The Epoint company-library XML as 026's parser reads it (and the copies in 028, 022, 017 and 009): an attachment
        /// (DetailZheng) with content but no picture (PicItem) is kept without a viewer link, and the firm is still read.
        /// </summary>
        [Theory]
        [InlineData("TORVIVO.Bidder.QualaFen.ElreTix_BRIRALINUtilHelper, TORVIVO.Bidder.QualaFen")]
        [InlineData("TORVIVO.Bidder.RenroNor.ValsaNia_BRIRALINUtilHelper, TORVIVO.Bidder.RenroNor")]
        [InlineData("TORVIVO.ComnBidderV5.BrasaDex_BRIRALINUtilHelper, TORVIVO.Bidder.GarroMex")]
        [InlineData("TORVIVO.Bidder.ZenvaLor.RegionBRIRALINUtilHelper, TORVIVO.Bidder.ZenvaLor")]
        [InlineData("TORVIVO.Bidder.DrareTra.DrareTra_BRIRALINUtilHelper, TORVIVO.Bidder.DrareTra")]
        public void CompanyLibraryKeepsAnAttachmentWithoutAPicture(string helper)
        {
            var xml = new XmlDocument();
            // 017 also reads the A2 and A10 sections.
            xml.LoadXml(企业库.Replace("<Main Type=\"A12\">", "<Main Type=\"A2\"/><Main Type=\"A10\"/><Main Type=\"A12\">")
                .Replace("<BeiZhu>-</BeiZhu>", "<BeiZhu>-</BeiZhu><DetailZheng mc=\"信用承诺书\" Type=\"A1201\"><BeiZhu>待补</BeiZhu></DetailZheng>"));
            var type = Type.GetType(helper, true);
            var parser = Activator.CreateInstance(type, new BRIRALINConfig());
            type.GetProperty("_SysDate").SetValue(parser, "2026-12-13 12:00:00");

            var firm = (QYK企业)type.GetMethod("InitQYKQYInfo").Invoke(parser, new object[] { xml.DocumentElement });

            Assert.Equal("测试建设有限公司", firm.企业名称);
            Assert.Equal("", Assert.Single(Assert.Single(firm.其他投标用证明材料).附件).获取地址);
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

        /// <summary>
        /// A tender file (Braletor v4.3 package, the region's 招标文件 extension): structure.xml naming the data interface
        /// (zt.xml), the tender PDF and the tender bill; Project.xml; two envelopes (the bid letter, the construction plan),
        /// the opening items of each and a merged bill (清单类型 2) whose tender bill is the Jiangsu bill XML.
        /// </summary>
        internal static string YanchengTender(string dir, string 专业标识)
        {
            var zt = "<项目信息 招标项目编号=\"YC-01\" 招标项目名称=\"盐城办公楼\" 范本模板名称=\"盐城房建施工\" 招标文件标识=\"ZB-YC-01\">"
                + "<标段信息 标段编号=\"YC-01-1\" 标段名称=\"一标段\" 清单类型=\"2\" 评标办法模板名称=\"综合评估法\">"
                + "<投标文件信息 信封=\"1\"><投标文件格式 文件节点名称=\"投标函\" 文件节点类型=\"1\" 文件路径=\"tbh.pdf\" 投标人是否必须签章=\"true\" 文件类型=\"4\"/></投标文件信息>"
                + "<投标文件信息 信封=\"2\"><投标文件格式 文件节点名称=\"施工组织设计\" 文件节点类型=\"1\" 文件路径=\"sg.pdf\" 投标人是否必须签章=\"true\" 文件类型=\"2\"/></投标文件信息>"
                + "<开标一览表组成><开标一览表 信封=\"1\"><明细 明细序号=\"1\" 明细名称=\"投标人\" 明细类型=\"T01\"/><明细 明细序号=\"2\" 明细名称=\"工期\" 明细类型=\"Z01\" 明细单位=\"日历天\"/>"
                + "<明细 明细序号=\"3\" 明细名称=\"质量\" 明细类型=\"Z02\"/></开标一览表><开标一览表 信封=\"2\"><明细 明细序号=\"1\" 明细名称=\"投标报价\" 明细单位=\"元\"/></开标一览表></开标一览表组成>"
                + "<招标清单文件><清单文件信息列表 文件名称=\"招标清单\" 文件路径=\"qd.xml\" 文件类型=\"2\"/></招标清单文件></标段信息></项目信息>";
            ServiceManager.Init(ESolutionSort.Solution);
            var file = Path.Combine(dir, "盐城办公楼" + ServiceManager.DicRegions[专业标识].扩展名.招标文件);
            Directory.CreateDirectory(dir);
            File.WriteAllBytes(file, ComnBidderV5Tests.Zip(new Dictionary<string, string>
            {
                ["structure.xml"] = "<文件组成><文件 文件标识=\"1\" 文件路径=\"zt.xml\"/><文件 文件标识=\"2\" 文件名称=\"招标文件.pdf\" 文件路径=\"zb.pdf\"/><文件 文件标识=\"3\" 文件路径=\"qd.xml\"/></文件组成>",
                ["Project.xml"] = "<项目信息><招标人>盐城建设局</招标人></项目信息>",
                ["zt.xml"] = zt,
                ["qd.xml"] = RegionBidders2Tests.Bill("盐城办公楼"),
                ["zb.pdf"] = "%PDF-1.4 招标文件",
                ["tbh.pdf"] = "%PDF-1.4 投标函格式",
                ["sg.pdf"] = "%PDF-1.4 施工组织设计格式",
            }));
            return file;
        }

        private const string TalneVan = "TalneVan.房建市政.施工";

        /// <summary>
        /// 026 and 027 (Yancheng, the second with the provincial company library) and the TalneVan region on 026's module
        /// with 039's step (its add-in's 范本模块) as the bidder makes a project; they run only when the GBA host started
        /// the bidder (its "from:" arguments). The add-in's template (027's is 026's: its bid is built by 026's atom, which
        /// its add-in names as 范本模块; TalneVan's links 026's but for its Project.xml and CAInfo.xml) gives the structure
        /// its step, the opening items their rules and the bill its import and check (the bid bill's total becomes 投标报价).
        /// The two-envelope bid, the step after the CA check, by the region's CA driver in the host 057 (026/027: 053, the
        /// key chosen; TalneVan: 055, the mobile CA chosen, its QR codes scanned at the QR-signing stand-in): each
        /// envelope's 投标文件.xml, Project.xml and Structure.xml compiled, the envelopes signed and encrypted with their
        /// CAInfo xml, the package checked by decrypting it again. At the opening the bidder's CA decrypts both envelopes
        /// with the envelope in Stage1.xml/Stage2.xml and the tenderee reads their bid data.
        /// </summary>
        [Theory]
        [InlineData("江苏盐城.房建.施工", "TORVIVO.Bidder.QualaFen.ModuleBidder", "TORVIVO.Bidder.QualaFen.RegionIssuanceAtom")]
        [InlineData("江苏盐城.房建.施工（省企业库）", "TORVIVO.Bidder.JaldeRa.ModuleBidder", "TORVIVO.Bidder.QualaFen.RegionIssuanceAtom")]
        [InlineData(TalneVan, "TORVIVO.Bidder.QualaFen.ModuleBidder", "TORVIVO.Bidder.TalneVan.RegionIssuanceAtom")]
        public void StageProjectFromItsTenderGeneratesTheTwoEnvelopeBidTheBidderOpens(string 专业标识, string module, string atom)
        {
            WithNewGbaProject(专业标识, dir =>
            {
                Assert.Equal(module, ServiceManager.RModule.GetType().FullName);
                var step = RegionBidders2Tests.Step();
                Assert.Equal(atom, step.GetType().FullName);
                Assert.NotEmpty(RegionBidders2Tests.Validate("工期", "九十天"));
                Assert.Empty(RegionBidders2Tests.Validate("工期", "90"));
                Assert.NotEmpty(RegionBidders2Tests.Validate("质量标准", ""));
                Assert.Empty(RegionBidders2Tests.Validate("质量标准", "合格"));
                Assert.NotEmpty(RegionBidders2Tests.Validate("投标报价", "十万"));

                var bill = StructureModel<GModel>.Current.编制清单.Single(p => p.FileSegment is 清单节点);
                RegionBidders2Tests.OpenBillPage(bill);
                File.WriteAllText(Path.Combine(dir, "投标清单.xml"), RegionBidders2Tests.Bill("盐城办公楼", "Zhdj=\"5\" Zhhj=\"500\"", "500"));
                using (new BoxCloser())
                {
                    BQItemHelper.ImportBQItemFile(Path.Combine(dir, "投标清单.xml"));
                    BQItemHelper.CheckBQItem();
                }
                var data = DataModel<DModel>.Current;
                Assert.Empty(RegionBidders2Tests.Validate("投标报价", data.ReadValue("投标报价")));
                Assert.Equal("3", data.符合性检查状态);
                Assert.Equal("3", data.计算错误检查状态);

                foreach (var chapter in StructureModel<GModel>.Current.签章文件.Where(p => p.OutFile != null))
                    File.WriteAllText(chapter.OutFile.OutFilePath(), "%PDF-1.4 " + chapter.Title);
                data.BuildFilePath = Path.Combine(dir, "out");
                data.BuildFileName = "一标段";
                var open = Path.Combine(dir, "开标");
                if (专业标识 == TalneVan)
                    GenerateAndOpenWithMobileCA(step, open);
                else
                    GenerateAndOpenWithKey(step, open);

                var structure = new XmlDocument();
                structure.Load(Path.Combine(open, "Structure.xml"));
                Assert.All(structure.SelectNodes("//文件").Cast<XmlElement>(), f => Assert.True(File.Exists(Path.Combine(open, f.GetAttribute("文件路径").TrimStart('\\', '/')))));
                var first = new XmlDocument();
                first.Load(Path.Combine(open, "Stage1", "投标文件.xml"));
                Assert.Equal("90", first.SelectSingleNode("//明细[@明细名称='工期']/@明细内容").Value);
                Assert.Equal("%PDF-1.4 投标函", File.ReadAllText(Path.Combine(open, first.SelectSingleNode("//投标文件/@文件路径").Value.TrimStart('\\', '/'))));
                var second = new XmlDocument();
                second.Load(Path.Combine(open, "Stage2", "投标文件.xml"));
                Assert.Equal("500", second.SelectSingleNode("//明细[@明细名称='投标报价']/@明细内容").Value);
                // The bid bill (its data file and its PDF) in the second envelope.
                var bills = second.SelectNodes("//清单文件信息列表").Cast<XmlElement>().ToList();
                Assert.Equal(2, bills.Count);
                Assert.All(bills, f => Assert.True(File.Exists(Path.Combine(open, f.GetAttribute("文件路径").TrimStart('\\', '/')))));
            });
        }

        /// <summary>
        /// The first open of a 027 project by the bidder's start from the GBA host ("from:" and the file), for a signed-in
        /// user without a membership (the user-centre stand-in), after a paid project in the same run: the paid state is
        /// not kept, the user centre is asked for this project; no debug tool is shown (027's 会员状态切换 would set the
        /// paid state by hand), so the project and its 编制文件 page stay as the user centre answers, unpaid; the open marks
        /// the GBA guide shown and shows it on a thread of its own, a plain window that nothing here answers, which closes
        /// unanswered, so every task the open started ends.
        /// </summary>
        [Fact]
        public void FirstGbaOpenOfAProvincialLibraryProjectAfterAPaidOneShowsNoDebugToolStaysAsTheUserCentreAnswersAndPassesItsGuide()
        {
            const string 专业标识 = "江苏盐城.房建.施工（省企业库）";
            WithNewGbaProject(专业标识, dir =>
            {
                var file = ServiceManager.SlnService.CurrentSln.FullName;
                using (var user = new PayCheckTests.SignedInUser())
                {
                    IniHelper.Set(ServiceManager.SYSTEM_INI, "jsyc_gba_guide", 0);
                    // The tasks the open starts (the framework's tasker runs each on an STA thread) carry this value: each one's start and end is counted.
                    var running = 0;
                    var open = new AsyncLocal<bool>(e => { if (e.ThreadContextChanged && Thread.CurrentThread.GetApartmentState() == ApartmentState.STA) Interlocked.Add(ref running, e.CurrentValue ? 1 : -1); });
                    open.Value = true;
                    ServiceManager.StartupArgs = new[] { "from:0", file };
                    ServiceManager.HasPay = true; // the project open before this one was paid for
                    ServiceManager.WorkBenchService.OpenSlnOnStartup(file);
                    open.Value = false;
                    Assert.NotEmpty(user.Centre.Requests);
                    Assert.Equal(1, IniHelper.Get(ServiceManager.SYSTEM_INI, "jsyc_gba_guide", 0));
                    for (var deadline = DateTime.Now.AddSeconds(30); running > 0 && DateTime.Now < deadline; Thread.Sleep(100)) { }
                    Assert.Equal(0, running);
                }

                Assert.Empty(ServiceManager.WorkBenchService.DebugTools);
                Assert.False(ServiceManager.CanUseStatus);
                Assert.False(((PM_范本编制页面)ServiceManager.WorkBenchService.FlowPads.Single(p => p.Title == "编制文件").PageModel).CanUseStatus);
            });
        }

        /// <summary>
        /// 027's 编制文件 picked for the first time in a GBA run without membership: the drafting guide it shows closes
        /// unanswered and counts one showing (NavigationTimes 1 in the project's Config.ini), so the project saved and
        /// opened again shows the 编制文件 page's VIP notice.
        /// </summary>
        [Fact]
        public void FirstDraftingOfAProvincialLibraryProjectInAGbaRunCountsItsGuideAndTheProjectOpenedAgainShowsTheVipNotice()
        {
            const string 专业标识 = "江苏盐城.房建.施工（省企业库）";
            WithNewGbaProject(专业标识, dir =>
            {
                var file = ServiceManager.SlnService.CurrentSln.FullName;
                using (new PayCheckTests.SignedInUser())
                {
                    ServiceManager.WorkBenchService.OpenSlnOnStartup(file);
                    new MainWindowPageModel().FlowCommand.Execute(ServiceManager.WorkBenchService.FlowPads.Find("编制文件"));
                    var workDir = ServiceManager.SlnService.CurrentSln.WorkDir;
                    for (var deadline = DateTime.Now.AddSeconds(30); IniHelper.Get(workDir, "Config.ini", "NavigationTimes", 0) < 1 && DateTime.Now < deadline; Thread.Sleep(100)) { }
                    Assert.Equal(1, IniHelper.Get(workDir, "Config.ini", "NavigationTimes", 0));

                    ServiceManager.SlnService.SaveSln();
                    ServiceManager.WorkBenchService.OpenSlnOnStartup(file);
                    Assert.True(((PM_范本编制页面)ServiceManager.WorkBenchService.FlowPads.Find("编制文件").PageModel).VipMessageShow);
                }
            });
        }

        /// <summary>
        /// Runs <paramref name="test"/> on a new project of the region made from its tender in a temporary folder (handed
        /// to it) in a GBA run (the "from:" arguments the regions' modules run under); the arguments are put back and the
        /// folder deleted at the end.
        /// </summary>
        static void WithNewGbaProject(string 专业标识, Action<string> test)
        {
            var dir = Path.Combine(Path.GetTempPath(), "torvivo-yancheng-" + Guid.NewGuid().ToString("N"));
            var args = ServiceManager.StartupArgs;
            try
            {
                ServiceManager.StartupArgs = new[] { "from:0" };
                ComnBidderV5Tests.NewProject(dir, 专业标识, YanchengTender(dir, 专业标识), "示例投标有限公司");
                test(dir);
            }
            finally
            {
                ServiceManager.StartupArgs = args;
                GCache.WorkDir = null;
                try { Directory.Delete(dir, true); } catch (IOException) { }
            }
        }

        /// <summary>The output path of the open project's bid and its encrypted bid file (the region's 投标文件 extension).</summary>
        static string BidPath(out string encrypted)
        {
            var data = DataModel<DModel>.Current;
            var path = Path.Combine(data.BuildFilePath, data.BuildFileName);
            encrypted = path + "（加密）" + ServiceManager.Region.扩展名.投标文件;
            return path;
        }

        /// <summary>026's step with 053's key (multi-CA): each envelope decrypted with its CAInfo's digital envelope, its signature checked.</summary>
        static void GenerateAndOpenWithKey(IssuanceAtom step, string open)
        {
            string encrypted;
            var path = BidPath(out encrypted);
            var ca = GIssuance.SecurityService<SecurityPluginTests.IDraneLin>();
            ca.ChangeSort(0);
            try { RegionBidders2Tests.RunStep(step, "IssuanceBidForTwoStage", path); }
            finally { GIssuance.SecurityMult.Close(); }

            Assert.Equal(path + "（未加密）" + ServiceManager.Region.扩展名.未加密投标文件, DataModel<DModel>.Current.最后一次未加密标书文件路径);
            GIssuance.Zip.UnZip(encrypted, open);
            foreach (var stage in new[] { "Stage1", "Stage2" })
            {
                var info = new XmlDocument();
                info.Load(Path.Combine(open, stage + ".xml"));
                Assert.Equal("1", info.SelectSingleNode("//信封项/@加密方式").Value);
                GIssuance.SecurityMult.Decrypt(Path.Combine(open, stage + ".enc"), Path.Combine(open, stage + ".zip"), new List<CAItem> { new CAItem { CA类型 = "CA锁", 数字信封 = info.SelectSingleNode("//加密信封/@数字信封").Value } });
                GIssuance.Security.VerifySign(Path.Combine(open, stage + ".zip"), info.SelectSingleNode("//数字签名/@值").Value, ca.GetPublicSignKey());
                GIssuance.Zip.UnZip(Path.Combine(open, stage + ".zip"), Path.Combine(open, stage));
            }
        }

        /// <summary>
        /// 039's step with 055's mobile CA (every QR code it shows scanned): both envelopes decrypted by the mobile CA with
        /// the encryption result the envelope item carries (扩展项), as the step checks its bid.
        /// </summary>
        static void GenerateAndOpenWithMobileCA(IssuanceAtom step, string open)
        {
            string encrypted;
            var path = BidPath(out encrypted);
            using (var qr = new SecurityPluginTests.QRService())
            {
                new Thread(() => { try { while (true) qr.Server.Scan(qr.Server.WaitForQrCode()); } catch (Exception) { } }) { IsBackground = true }.Start();
                var ca = GIssuance.SecurityService<SecurityPluginTests.IEvvaTia>();
                ca.ChangeSort(2);
                try { RegionBidders2Tests.RunStep(step, "IssuanceBidForTwoStage", path); }
                finally { ca.CompleteOperate(); }

                GIssuance.Zip.UnZip(encrypted, open);
                var info = new XmlDocument();
                info.Load(Path.Combine(open, "Stage1.xml"));
                Assert.Equal("2", info.SelectSingleNode("//信封项/@加密方式").Value);
                var stages = new[] { "Stage1", "Stage2" };
                ca.DecryptFileList(stages.Select(p => Path.Combine(open, p + ".enc")).ToList(), stages.Select(p => Path.Combine(open, p + ".zip")).ToList(), info.SelectSingleNode("//信封项/@扩展项").Value);
                ca.CompleteOperate();
                foreach (var stage in stages)
                    GIssuance.Zip.UnZip(Path.Combine(open, stage + ".zip"), Path.Combine(open, stage));
            }
        }
    }
}
