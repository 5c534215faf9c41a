/*
 * Tests two company libraries. The first is kept under the static G7BRIRALIN and saved with the
 * project. The second is GBAQYK, loaded from the host's JSON data file. In both, company records
 * are flattened into per-record lists stamped with their company, picked through page models, and
 * the ticks are read back from the source records. The company lists and QYData are static and
 * shared across tests, so each test replaces or clears them before asserting.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using TORVIVO.CompanyPkg;
using TORVIVO.Framework;
using Xunit;

namespace TORVIVO.Tests
{
    /// <summary>Company library (047): BRIRALIN.xml in the solution, flattening per company, picking into the bid.</summary>
    public class CompanyPkgTests
    {
        /// <summary>
        /// Builds a company with one of each record kind. Every name is derived from the company
        /// name, so "甲公司" gives "甲公司资质", "甲公司工程" and "甲公司奖", and tests can tell the companies apart
        /// after flattening.
        /// </summary>
        static QYK企业 Company(string name, string person)
        {
            var qy = new QYK企业 { 企业名称 = name };
            qy.项目负责人.Add(new QYK人员 { 姓名 = person });
            qy.企业资质.Add(new QYK企业资质 { 材料名称 = name + "资质" });
            var yj = new QYK企业业绩 { 项目名称 = name + "工程" };
            yj.附件.Add(new QYK附件 { 材料名称 = "合同", 获取地址 = "" });
            qy.企业业绩.Add(yj);
            qy.荣誉表彰.Add(new QYK荣誉表彰 { 奖项名称 = name + "奖" });
            return qy;
        }

        /// <summary>013 (VeltaBex) keeps the company library with its projects: its module loads it when a project opens.</summary>
        [Fact]
        public void CompanyDataRoundTripsThroughTheSolution()
        {
            // A unique temp folder per run keeps projects from colliding; the finally block
            // deletes it recursively.
            var folder = Path.Combine(Path.GetTempPath(), "qyk" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                // Creates a real project in the folder so SaveSln has a solution to write the
                // company data into.
                ComnBidderV5Tests.NewProject(folder, ComnBidderV5Tests.VeltaBex, ComnBidderV5Tests.TorleToTender(folder), "投标人甲");
                G7BRIRALIN.企业.Add(Company("甲公司", "张三"));
                ((g7xml)G7BRIRALIN.企业[0].企业业绩[0].附件[0].是否选中).Edit = false;
                // The in-memory list is cleared after saving, so the assertions below can only
                // pass if OpenSln reloads the data from disk.
                ServiceManager.SlnService.SaveSln();
                G7BRIRALIN.企业.Clear();

                ServiceManager.SlnService.OpenSln(Path.Combine(folder, "工程.GTB8"));

                var qy = Assert.Single(G7BRIRALIN.企业);
                Assert.Equal("甲公司", qy.企业名称);
                Assert.Equal("张三", qy.项目负责人.Single().姓名);
                // The attachment's unticked flag survives the round trip, so selection state is
                // stored along with content.
                Assert.False(((g7xml)qy.企业业绩[0].附件[0].是否选中).Edit);
                // QYData already holds the manager after opening, without an explicit
                // UpdateForQYData call here.
                Assert.Equal("张三", G7BRIRALIN.QYData.负责人列表.Single().姓名);
            }
            finally
            {
                // Clearing the shared static list keeps this company out of later tests.
                G7BRIRALIN.企业.Clear();
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void FlattenStampsEachRecordWithItsCompany()
        {
            G7BRIRALIN.企业 = new System.Collections.ObjectModel.ObservableCollection<QYK企业> { Company("甲公司", "张三"), Company("乙公司", "李四") };
            // Flattens every company's records into QYData lists, stamping each record with its
            // owning company.
            new G7BRIRALINService().UpdateForQYData();

            var data = G7BRIRALIN.QYData;
            Assert.Equal(2, data.企业.Count);
            // Flattened company rows start ticked.
            Assert.True(data.企业.All(p => p.是否选中));
            var li = data.负责人列表.Single(p => p.姓名 == "李四");
            Assert.Equal(G7BRIRALIN.企业[1].唯一标识, li.企业ID);
            Assert.Equal("乙公司", li.企业名称);
            // A flattened person's 人员ID is its own 唯一标识, while 企业ID points at the company.
            Assert.Equal(li.唯一标识, li.人员ID);
            Assert.Equal("甲公司", data.企业资质.Single(p => p.企业ID == G7BRIRALIN.企业[0].唯一标识).企业名称);
            // Honours come out in company order, 甲 before 乙.
            Assert.Equal(new[] { "甲公司奖", "乙公司奖" }, data.工程荣誉表彰.Select(p => p.奖项名称));
        }

        [Fact]
        public void PickingOneManagerOfTheChosenCompanyIntoTheBid()
        {
            var yi = Company("乙公司", "李四");
            yi.项目负责人.Add(new QYK人员 { 姓名 = "王五" });
            G7BRIRALIN.企业 = new System.Collections.ObjectModel.ObservableCollection<QYK企业> { Company("甲公司", "张三"), yi };
            new G7BRIRALINService().UpdateForQYData();
            // Unticks every manager so only the picks below count.
            G7BRIRALIN.QYData.负责人列表.SetIsCheckedTo(false);

            // The factory receives the chosen company row and builds a single-select page limited
            // to managers with that row's 企业ID.
            var picker = new SelectBRIRALINPageModel(source => new 单选项目负责人PageModel(G7BRIRALIN.QYData.负责人列表.WhereItems(p => p.企业ID == source.企业ID)));
            // Setting SelectedItem builds the page; index 1 is 乙公司, so the page lists 李四 and 王五.
            picker.SelectedItem = G7BRIRALIN.QYData.企业[1];
            var page = Assert.IsType<单选项目负责人PageModel>(picker.CurrentPageModel);
            Assert.Equal(new[] { "李四", "王五" }, page.ResultDatas.Select(p => p.姓名));
            page.ResultDatas[0].是否选中 = true;
            // In single-select, ticking 王五 after 李四 leaves only 王五 ticked, as the next assertions
            // show.
            page.ResultDatas[1].是否选中 = true;

            // Reading ticks through the original company collection proves that flattened rows and
            // source records share selection state. Each result also carries its company name.
            var picked = G7BRIRALIN.企业.ReadSelect(p => p.项目负责人);
            Assert.Equal("王五", Assert.Single(picked).姓名);
            Assert.Equal("乙公司", picked[0].企业名称);

            // A later multi-select pick over the same people is not held to the closed single-select page.
            var multi = new 项目负责人PageModel(G7BRIRALIN.QYData.负责人列表.WhereItems(p => p.企业ID == G7BRIRALIN.QYData.企业[1].企业ID));
            // A multi-select page does not untick 王五 when 李四 is ticked, so two managers are read
            // back.
            multi.ResultDatas[0].是否选中 = true;
            Assert.Equal(2, G7BRIRALIN.企业.ReadSelect(p => p.项目负责人).Count);
        }

        [Fact]
        public void ExecuteRefusesWithoutCompanyDataAndUnknownKeys()
        {
            var service = new G7BRIRALINService();
            // Registers the key with a condition that returns true, so only the data and key
            // checks can refuse.
            service.Regist("企业信誉", () => true, "企业信誉");
            G7BRIRALIN.企业 = new System.Collections.ObjectModel.ObservableCollection<QYK企业>();
            Assert.Contains("请先下载企业库资料", Assert.Throws<G7Exception>(() => service.Execute("企业信誉")).Message);
            // The company list is still empty here, yet the unknown key yields the not-found
            // message.
            Assert.Contains("未找到", Assert.Throws<G7Exception>(() => service.Execute("没有的")).Message);
        }
    }

    /// <summary>The GBA host's company library (043): read from the host's file, picked records and their files into the bid.</summary>
    public class GBAQYKTests
    {
        /// <summary>
        /// Writes a one-page PDF holding the given text and returns its path. The document is
        /// closed before the stream is disposed, so the file is complete.
        /// </summary>
        static string Pdf(string dir, string name, string text)
        {
            var path = Path.Combine(dir, name);
            using (var fs = new FileStream(path, FileMode.Create))
            {
                var doc = new iTextSharp.text.Document();
                iTextSharp.text.pdf.PdfWriter.GetInstance(doc, fs);
                doc.Open();
                doc.Add(new iTextSharp.text.Paragraph(text));
                doc.Close();
            }
            return path;
        }

        [Fact]
        public void PickedManagerAndHisFilesComeFromTheHostLibrary()
        {
            var dir = Path.Combine(Path.GetTempPath(), "gba" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            // DataFile is a fixed host path; its directory is created if missing and the file is
            // deleted in finally.
            var file = TORVIVO.SydaRix.GBAQYK.DataFile;
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            try
            {
                var a = Pdf(dir, "a.pdf", "A");
                var b = Pdf(dir, "b.pdf", "B");
                var data = new TORVIVO.SydaRix.GBAQYKData();
                data.企业.Add(new TORVIVO.SydaRix.QYK投标人基本情况表 { 企业ID = "q1", 投标人名称 = "甲公司", 注册地址 = "南京" });
                var fzr = new TORVIVO.SydaRix.QYK从业人员信息表 { 企业ID = "q1", 姓名 = "张三" };
                fzr.附件列表.Add(new QYK附件 { 材料名称 = "身份证", 获取地址 = a });
                fzr.附件列表.Add(new QYK附件 { 材料名称 = "职称", 获取地址 = b });
                // A third attachment reuses a.pdf and is unticked below, so it must not add a
                // page.
                fzr.附件列表.Add(new QYK附件 { 材料名称 = "不要", 获取地址 = a });
                data.负责人列表.Add(fzr);
                data.负责人列表.Add(new TORVIVO.SydaRix.QYK从业人员信息表 { 企业ID = "q1", 姓名 = "李四" });
                // Maps the key 项目经理 to a rule that copies the record's 姓名 into 项目经理.
                var rules = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<TORVIVO.SydaRix.FuncItem>>
                {
                    ["项目经理"] = new System.Collections.Generic.List<TORVIVO.SydaRix.FuncItem> { new TORVIVO.SydaRix.FuncItem { Sort = "DataCopy", Source = "姓名", Dest = "项目经理" } }
                };
                // The JSON carries QYData and FuncItems, which Init reads back into GBAQYK.
                File.WriteAllText(file, JsonHelper.SerializeObject(new { QYData = data, FuncItems = rules }), Encoding.UTF8);

                TORVIVO.SydaRix.GBAQYK.Init();
                // In the pick dialog: ticking the manager ticks his files; one is unticked again.
                var page = new TORVIVO.SydaRix.项目负责人PageModel(TORVIVO.SydaRix.GBAQYK.QYData.负责人列表.WhereItems(p => p.企业ID == "q1")) { IsMultiSelect = false };
                page.ResultDatas[1].是否选中 = true;
                // Ticking 李四 and then 张三 leaves 张三 picked, and ticking him also ticks his
                // attachments.
                page.ResultDatas[0].是否选中 = true;
                page.ResultDatas[0].附件列表[2].是否选中 = false;

                var item = TORVIVO.SydaRix.GBAQYK.QYData.ReadFirstSelect(p => p.负责人列表);
                var rule = TORVIVO.SydaRix.GBAQYK.FuncItems["项目经理"].Single();
                Assert.Equal("张三", TORVIVO.SydaRix.GBAQYKExtension.ReadValue(item, rule.Source));
                Assert.Equal("甲公司", item.企业名称);
                // ParentQY finds the company row by 企业ID, giving its address.
                Assert.Equal("南京", TORVIVO.SydaRix.GBAQYKExtension.ParentQY(item).注册地址);
                var files = TORVIVO.SydaRix.GBAQYKExtension.ReadSelect(item.附件列表).Select(p => p.获取地址).ToList();
                var merged = TORVIVO.SydaRix.GBAQYK.ConvertAndCombineToPdf(files);
                var reader = new iTextSharp.text.pdf.PdfReader(merged);
                // Two pages: one each from a.pdf and b.pdf, the two attachments still ticked.
                Assert.Equal(2, reader.NumberOfPages);
                reader.Close();
                Assert.Contains("请先在GBA中维护企业库资料", Assert.Throws<G7Exception>(() =>
                {
                    // Empty host data makes Execute refuse, even with the key registered and its
                    // condition true.
                    TORVIVO.SydaRix.GBAQYK.QYData = new TORVIVO.SydaRix.GBAQYKData();
                    GCache.BRIRALIN.Regist("项目经理", () => true, "负责人列表");
                    GCache.BRIRALIN.Execute("项目经理");
                }).Message);
            }
            finally
            {
                File.Delete(file);
                Directory.Delete(dir, true);
            }
        }
    }
}
