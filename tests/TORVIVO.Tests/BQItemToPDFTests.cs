/*
 * Feeds bill-of-quantities XML to the regional PDF creators and table writers and checks what
 * comes out. The whole-bill tests write Bill(region) to a temporary folder, convert it with the
 * region's creator, then read the result back with iTextSharp. The writer tests build a small
 * XmlDocument, run one writer, and read the rows of pg.table2, the table that writer left in the
 * shared PDFGenerate. Bill builds the same project in every region, changing only the layout for
 * HLJGL and JALRIREN.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using iTextSharp.text.pdf;
using System.util;
using TORVIVO.ComnBQItemToPDF;
using Xunit;

namespace TORVIVO.Tests
{
    // 042: a bill-of-quantities XML (<JingJiBiao>) becomes one PDF of the region's pricing tables.
    // 041 picks the creator by region: 江苏 -> JS; 黑龙江 -> HLJGL (highways), HLJSL (water works) or
    // JALRIREN (building works).
    public class BQItemToPDFTests
    {
        /// <summary>
        /// The trailing '|' lets an InlineData append further titles directly, so Split('|') yields
        /// one flat list; for example JsTables + "A|B" ends in "规费、税金项目计价表|A|B".
        /// </summary>
        const string JsTables = "单位工程投标报价汇总表|分部分项工程和单价措施项目清单与计价表|综合单价分析表|总价措施项目清单与计价表|其他项目清单与计价汇总表|暂列金额明细表|材料（工程设备）暂估单价及调整表|专业工程暂估价及结算价表|计日工表|总承包服务费计价表|规费、税金项目计价表|";

        // The PDF's bookmarks: the project and 单项 summaries (where the region has them), then the
        // 单位工程's chapter with one section per table in the writers' order; a page per table.
        [Theory]
        [InlineData("JS", true, JsTables + "总价项目进度款支付分解表|发包人提供材料和工程设备一览表|承包人提供主要材料和工程设备一览表（适用造价信息差额调整法）")]
        [InlineData("JALRIREN", true, JsTables + "发包人提供材料和工程设备一览表|承包人提供主要材料和工程设备一览表（适用造价信息差额调整法）")]
        [InlineData("HLJSL", false, "工程项目总价表|分类分项工程量清单计价表|其他项目清单计价表|零星工作项目计价表|工程单价汇总表|工程单价费（税）率汇总表|投标人生产电、风、水、砂石基础单价汇总表|投标人生产混凝土配合比材料费表|招标人供应材料价格汇总表|投标人自行采购主要材料预算价格汇总表|招标人提供施工机械台时（班）费汇总表|投标人自备施工机械台时（班）费汇总表|总价项目分类分项工程分解表|工程单价计算表")]
        [InlineData("HLJGL", false, "工程量清单表|专业工程暂估价表|材料暂估价表|工程设备暂估价表|工程量清单单价分析表")]
        public void BillBecomesOnePdfOfTheRegionsTables(string region, bool summaries, string tables)
        {
            // A GUID-named folder per run keeps the XML and PDF of concurrent or repeated runs
            // apart.
            string dir = Path.Combine(Path.GetTempPath(), "bq2pdf" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string xml = Path.Combine(dir, "清单.xml"), pdf = Path.Combine(dir, "工程量清单_转换后.PDF");
            File.WriteAllText(xml, Bill(region));

            bool ok;
            // Every region other than the three named here, HLJGL included, falls to the default
            // case.
            switch (region)
            {
                case "JS": ok = new JS_BQReport_PDFCreater().ConvertBQReport2PDF(xml, pdf); break;
                case "JALRIREN": ok = new JALRIREN_BQReport_PDFCreater().ConvertBQReport2PDF(xml, pdf); break;
                case "HLJSL": ok = new HLJSL_BQReport_PDFCreater().ConvertBQReport2PDF(xml, pdf); break;
                default: ok = new HLJGL_BQReport_PDFCreater().ConvertBQReport2PDF(xml, pdf); break;
            }

            Assert.True(ok);
            var reader = new PdfReader(pdf);
            var marks = SimpleBookmark.GetBookmark(reader);
            string[] expected = tables.Split('|');
            var top = marks.Select(m => (string)m["Title"]).ToArray();
            // Regions with summaries put the project and 单项 summaries before the unit's chapter;
            // "土建工程" is the Dwgcmc that Bill gives the unit.
            Assert.Equal(summaries ? new[] { "建设项目投标报价汇总表", "单项工程投标报价汇总表", "土建工程" } : new[] { "土建工程" }, top);
            // The unit's chapter is the last top-level bookmark, and its Kids are the table
            // sections, in the writers' order.
            var kids = (IList<INullValueDictionary<string, object>>)marks.Last()["Kids"];
            Assert.Equal(expected, kids.Select(m => (string)m["Title"]).ToArray());
            // The check is ">=" because it only requires a page per table plus two summary pages;
            // a long table may take more.
            Assert.True(reader.NumberOfPages >= expected.Length + (summaries ? 2 : 0));
            reader.Close();
            Directory.Delete(dir, true);
        }

        // Each region's 单项 summary gives each 单位工程 its own fee amounts: a unit without the fee
        // entries shows 0, not the previous unit's amounts; the total row sums the units.
        [Theory]
        [InlineData("JS", "1000|7|20|30", "0|5|0|0", "1000|12|20|30")]
        [InlineData("SH", "1000|7|20|30", "0|5|0|0", "1000|12|20|30")]
        [InlineData("ZJ", "1000|7|20|30", "0|5|0|0", "1000|12|20|30")]
        [InlineData("JALRIREN", "1000|0|15|30", "0|0|0|0", "1000|0|15|30")]
        public void UnitSummaryDoesNotCarryAmountsIntoTheNextUnit(string region, string first, string second, string total)
        {
            var units = new System.Xml.XmlDocument();
            // 土建 carries Fyxlb 6 Je 1000, Fyxlb 4 Je 30, Fyxlb 2.1 Zgj 7, Fyxlb 2.2.1 Je 15 and a
            // ZjCsMx of 20, while 安装 has only Fyxlb 1 Zgj 5. So JS reads 1000|7|20|30 and then
            // 0|5|0|0, totalling 1000|12|20|30, while JALRIREN takes 15 from 2.2.1 instead.
            units.LoadXml("<Dxgcxx>"
                + "<Dwgcxx Dwgcmc=\"土建\"><Fywj><FywjMx Fyxlb=\"6\" Je=\"1000\"/><FywjMx Fyxlb=\"4\" Je=\"30\"/><FywjMx Fyxlb=\"2.1\" Zgj=\"7\"/>"
                + "<FywjMx Fyxlb=\"2.2.1\" Je=\"15\"/></Fywj><Qtxm/><Csxm><ZjCs><ZjCsMx Xmlb=\"1\" Je=\"20\"/></ZjCs></Csxm></Dwgcxx>"
                + "<Dwgcxx Dwgcmc=\"安装\"><Fywj><FywjMx Fyxlb=\"1\" Zgj=\"5\"/></Fywj><Qtxm/></Dwgcxx></Dxgcxx>");
            var pg = new PDFGenerate();
            var cache = new GlobalCache { QD_XMMC = "测试项目" };
            using (var document = new iTextSharp.text.Document())
            {
                // The writers need an open Document, and a writer on a MemoryStream gives them one
                // without a file.
                PdfWriter.GetInstance(document, new MemoryStream());
                document.Open();
                var list = units.SelectNodes("/Dxgcxx/Dwgcxx");
                switch (region)
                {
                    case "JS": tDWHZ_Writer.Execute(pg, cache, list, document); break;
                    case "SH": SH_tDWHZ_Writer.Execute(pg, cache, list, document); break;
                    case "ZJ": ZheJiang_tDWHZ_Writer.Execute(pg, cache, list, document); break;
                    default: JALRIREN_DWHZ_Writer.Execute(pg, cache, list, document); break;
                }
                document.Close();
            }

            // Cells with no content come back as null, which is how the blank name column of the
            // total row is matched.
            string[] Row(int i) => pg.table2.Rows[i].GetCells().Select(c => c == null ? null : c.Phrase.Content).ToArray();
            // Rows 1 to 3 are the two units in document order and then the total row.
            Assert.Equal(new[] { "1", "土建" }.Concat(first.Split('|')), Row(1));
            Assert.Equal(new[] { "2", "安装" }.Concat(second.Split('|')), Row(2));
            Assert.Equal(new[] { "合计", null }.Concat(total.Split('|')), Row(3));
        }

        // An empty amount or a unit without 总价措施 (ZjCs) still gives the whole PDF.
        [Theory]
        [InlineData("JALRIREN", "Dj=\"400\" Rcjlb=\"2\"", "Dj=\"\" Rcjlb=\"1\"")]
        [InlineData("JALRIREN", "Je=\"10\"( Zgj=\"0\" Fyxlb=\"2\\.2\")", "Je=\"\"$1")]
        [InlineData("JS", "<ZjCs>.*?</ZjCs>", "")]
        public void BillWithAnEmptyAmountOrNoLumpSumMeasuresStillBecomesAPdf(string region, string pattern, string replacement)
        {
            string dir = Path.Combine(Path.GetTempPath(), "bq2pdf" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string xml = Path.Combine(dir, "清单.xml"), pdf = Path.Combine(dir, "工程量清单_转换后.PDF");
            // The patterns touch only what the test means to empty. For example, "2\.2\"" matches
            // Fyxlb="2.2" but not "2.2.1", and the lazy ".*?" removes the single ZjCs element of
            // the JS bill.
            string bill = Regex.Replace(Bill(region), pattern, replacement);
            // This keeps a pattern that no longer matches from letting the test pass on an
            // untouched bill.
            Assert.NotEqual(Bill(region), bill);
            File.WriteAllText(xml, bill);

            // Only JS has its own creator here; every other region goes to the JALRIREN creator.
            bool ok = region == "JS" ? new JS_BQReport_PDFCreater().ConvertBQReport2PDF(xml, pdf)
                : new JALRIREN_BQReport_PDFCreater().ConvertBQReport2PDF(xml, pdf);

            Assert.True(ok);
            Directory.Delete(dir, true);
        }

        // 安徽 计日工表 (six columns): a lump item (Lb 4) puts its amount under 合价 like the
        // subtotals, and the grand total row stays aligned after it.
        [Fact]
        public void AhDayWorkLumpItemKeepsItsAmountInTheTotalColumn()
        {
            var pg = new PDFGenerate();
            var cache = new GlobalCache { DXGCMC = "教学楼", DXGCBH = "01" };
            // The writer takes its input from cache.doc_temp, so the XML is loaded before Execute.
            cache.doc_temp.LoadXml("<Dwgcxx><Jrg>"
                + "<JrgBt Lb=\"1\" Xh=\"1\" Mc=\"人工\"><JrgMx Xh=\"1.1\" Mc=\"普工\" Dw=\"工日\" Zdsl=\"2\" Zhdj=\"100\" Zhhj=\"200\"/></JrgBt>"
                + "<JrgBt Lb=\"4\" Xh=\"2\" Mc=\"其他\" Je=\"50\"/></Jrg></Dwgcxx>");
            cache.chap = pg.CreateChapter("土建工程");
            new AH_tJRG_Writer().Execute(pg, cache);

            string[] Row(int i) => pg.table2.Rows[i].GetCells().Select(c => c == null ? null : c.Phrase.Content).ToArray();
            // The 人工 subtotal is the single item's Zhhj of 200; rows 4 and 5 give the lump item's
            // Je of 50 and the total 200 + 50 = 250, all in the sixth (合价) column.
            Assert.Equal(new[] { "人工费小计", null, null, null, null, "200" }, Row(3));
            Assert.Equal(new[] { "2、其他", null, null, null, null, "50" }, Row(4));
            Assert.Equal(new[] { "总计", null, null, null, null, "250" }, Row(5));
        }

        // One 单项工程 with one 单位工程, one bill item with one quota and one material, in the
        // region's layout.
        static string Bill(string region)
        {
            // There are fifteen fee entries, one per category, each with Je 10; Xh counts from 1,
            // so index 0 gives Xh 1 with Fyxlb "1".
            string fywj = string.Join("", new[] { "1", "2", "2.1", "2.2", "2.2.1", "2.2.2", "2.2.3", "3", "3.1", "3.2", "3.3", "3.4", "4", "5", "6" }
                .Select((lb, i) => $"<FywjMx Xh=\"{i + 1}\" Mc=\"费用{lb}\" Je=\"10\" Zgj=\"0\" Fyxlb=\"{lb}\" Fl=\"1\" Jsjc=\"100\"/>"));
            string hl = "RcjId=\"C1\" Rcjhl=\"0.5\" Rcjhj=\"200\" Zyclbz=\"true\" Zgjbz=\"false\"";
            string de = "Debm=\"1-1\" Mc=\"定额\" Dw=\"m3\" Sl=\"1\" Dj=\"5\" Hj=\"5\" Rgf=\"1\" Clf=\"2\" Jxf=\"1\" Glf=\"0.5\" Lr=\"0.5\"";
            string qd = "Xh=\"1\" Qdbm=\"010101001001\" Mc=\"挖土方\" Xmtz=\"一类土\" Dw=\"m3\" Sl=\"100\" Zhdj=\"5\" Zhhj=\"500\" Zgj=\"0\" Rgf=\"1\" Clf=\"2\" Jxf=\"1\" Glf=\"0.5\" Lr=\"0.5\"";
            string zjcsMx = "<ZjCsMx Xh=\"1\" Bm=\"011707001001\" Mc=\"安全文明施工费\" Jsjc=\"100\" Fl=\"2\" Je=\"20\" Xmlb=\"1\"/>";
            // JALRIREN nests the measure under Aqwmf with empty Qtcsxmf and Zygccsxmf siblings,
            // while the other regions put ZjCsMx directly in ZjCs.
            string zjcs = region == "JALRIREN" ? $"<Aqwmf>{zjcsMx}</Aqwmf><Qtcsxmf/><Zygccsxmf/>" : zjcsMx;
            // HLJGL uses QdXm/QdMx with no quota and an empty ZgCl. The other regions use
            // Qdxm/Qdmx with a quota and add measures, other items and the project summary.
            string dw = region == "HLJGL"
                ? $"<QdXm><QdBt Mc=\"第100章 总则\" Je=\"500\"><QdMx {qd}><Qdxrcjhl><QdxrcjhlMx {hl}/></Qdxrcjhl></QdMx></QdBt></QdXm><ZgCl/>"
                : $"<Qdxm><QdBt Mc=\"土石方工程\"><Qdmx {qd}><Qdxdezj><QdxdezjMx {de}/></Qdxdezj><Qdxrcjhl><QdxrcjhlMx {hl}/></Qdxrcjhl></Qdmx></QdBt></Qdxm>"
                  + $"<Csxm><ZjCs>{zjcs}</ZjCs><DjCs/></Csxm>"
                  + "<Qtxm><QtxmMx Xh=\"1\" Mc=\"暂列金额\" Je=\"10\" Xmlb=\"1\"/></Qtxm>"
                  + "<Gcxmzjb><GcxmzjMx Xh=\"1\" Mc=\"分类分项工程\" Je=\"500\" Fyxlb=\"1\"/></Gcxmzjb>";
            // The header totals (1000, 20, 30) match the 单项 attributes, so the summaries agree
            // with the unit.
            return "<?xml version=\"1.0\" encoding=\"utf-8\"?>"
                + "<JingJiBiao Xmmc=\"测试项目\" Version=\"1.0\"><TouBiaoXx Tbzj=\"1000\" Zgj=\"0\" Aqwmf=\"20\" Gf=\"30\"/>"
                + "<QtXinXi><QtXinXiMx Mc=\"招标代理费\" Zhi=\"5\"/></QtXinXi>"
                + "<Dxgcxx Dxgcmc=\"教学楼\" Dxgcbh=\"01\" Je=\"1000\" Zgj=\"0\" Aqwmf=\"20\" Gf=\"30\"><Dwgcxx Dwgcmc=\"土建工程\">"
                + $"<Fywj>{fywj}</Fywj>{dw}"
                + "<Rcjhz><RcjhzMx RcjId=\"C1\" Mc=\"水泥\" Ggxh=\"42.5\" Dw=\"t\" Dj=\"400\" Rcjlb=\"2\" Zgjbz=\"false\"/></Rcjhz>"
                + "</Dwgcxx></Dxgcxx></JingJiBiao>";
        }
    }
}
