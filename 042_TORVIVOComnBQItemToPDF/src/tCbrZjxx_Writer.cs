/*
 * Writes one section of the JS report: the list of main materials and equipment supplied by the
 * contractor. The section has a bold centered title and a line with the project name and number
 * from GlobalCache. Below that is a ten-column table with one row per CbrgyclMx node read from
 * doc_temp, and a page break afterwards. InitWriters finds this class through IReportWriter_JS and
 * orders it by its Execute_Order.
 */
using System;

namespace TORVIVO.ComnBQItemToPDF
{
    using System.Xml;

    using iTextSharp.text;
    using iTextSharp.text.pdf;

    using Element = iTextSharp.text.Element;

    public class tCbrZjxx_Writer:IReportWriter_JS
    {
        /// <summary>
        /// globalCache.chap must already hold the chapter, since the section is added under it.
        /// CreateSection leaves a 1-point font current, which is why SetFont runs before any
        /// visible text.
        /// </summary>
        public void Execute(PDFGenerate pdfGenerate, GlobalCache globalCache)
        {
            //章
            Section chap = pdfGenerate.CreateSection("承包人提供主要材料和工程设备一览表（适用造价信息差额调整法）", 1, globalCache.chap);
            //节
            pdfGenerate.SetFont("宋体", 18, Font.BOLD);
            pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(Element.ALIGN_CENTER, "承包人提供主要材料和工程设备一览表"), chap);
            pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(Element.ALIGN_CENTER, "（适用造价信息差额调整法）"), chap);

            pdfGenerate.SetFont("宋体", 9);
            var phrase = pdfGenerate.CreatePhrase("工程名称：");
            // Printed as name(number). A null value turns into empty text inside the same pattern.
            var chunk = pdfGenerate.CreateChunk(globalCache.DXGCMC + "(" + globalCache.DXGCBH + ")");
            pdfGenerate.AddInSection(pdfGenerate.AddChunk(phrase, chunk), chap);

            // InitHeader makes this table the current table2, so the AddToCell2 calls below fill
            // it.
            var table = InitHeader(pdfGenerate);
            
            var nodes = globalCache.doc_temp.SelectNodes("Dwgcxx/Cbrgycl/CbrgyclMx");
            // Each node adds ten cells, one per column, so it fills exactly one row in header
            // order.
            for (var i=0;i<nodes.Count;i++)
            {
                var node = nodes[i];
                var element = (XmlElement) node;
                pdfGenerate.AddToCell2(element.GetAttribute("Xh"));
                pdfGenerate.AddToCell2(element.GetAttribute("Clbh"));
                pdfGenerate.AddToCell2_Left(element.GetAttribute("Mc") + " " + element.GetAttribute("Ggxh"));
                pdfGenerate.AddToCell2(element.GetAttribute("Dw"));
                // An empty Sl becomes "0"; other text goes through Convert.ToDecimal, which throws
                // on non-numeric values. The value is rounded to three places and then trimmed:
                // "2.34567" → 2.346 → "2.346", and "5.000" → "5".
                var sl = Convert.ToDecimal(element.GetAttribute("Sl")==""?"0":element.GetAttribute("Sl"));
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0( Math.Round(sl,3).ToString()));
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(element.GetAttribute("Fxxs")));
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(element.GetAttribute("JzDj")));
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(element.GetAttribute("TbDj")));
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(element.GetAttribute("")));//发承包人确认单价
                pdfGenerate.AddToCell2_Left(element.GetAttribute("Bz"));

            }
            // Added after all rows are in. With no nodes, AddInSection appends a blank row under
            // the header.
            pdfGenerate.AddInSection(table,chap);
            //增加一个分页标志
            pdfGenerate.NewSectionPage(chap);
        }


        /// <summary>
        /// Explicit implementation read by InitWriters' OrderBy.
        /// </summary>
        int IReportWriter_JS.Execute_Order
        {
            get { return 13; }
        }


        private static PdfPTable InitHeader(PDFGenerate pdfgenerate)
        {
            pdfgenerate.SetFont("宋体", 9);
            // The widths are relative and total 21 units, so the name column takes 4/21 of the
            // table width and the index column 1/21.
            float[] HeaderWidths = new float[10] { 1f,2f,4f,2f,2f, 2f, 2f, 2f, 2f, 2f };
            PdfPTable table = pdfgenerate.CreatePDFTable(10, HeaderWidths);
            // The first row, made of the ten cells below, becomes a header that iTextSharp repeats
            // at the top of every page the table spans.
            table.HeaderRows = 1;

            pdfgenerate.AddToCell2("序号");
            pdfgenerate.AddToCell2("材料编码");
            pdfgenerate.AddToCell2("名称、规格、型号");
            pdfgenerate.AddToCell2("单位");
            pdfgenerate.AddToCell2("数量");
            pdfgenerate.AddToCell2("风险系数(%)");
            pdfgenerate.AddToCell2("基准单价\n(元)");
            pdfgenerate.AddToCell2("投标单价\n(元)");
            pdfgenerate.AddToCell2("发承包人确认单价(元)");
            pdfgenerate.AddToCell2("备注");
            return table;
        }
    }
}
