/*
 * Builds the PDF section that lists materials and equipment supplied by the employer. It writes a
 * title, a project-name line and a 7-column table with one row per Dwgcxx/Fbrgycl/FbrgyclMx node
 * in document order, and adds the table to the section once all rows are written. With no matching
 * nodes, the table holds only its header row.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.Xml;

namespace TORVIVO.ComnBQItemToPDF
{
    public class AH_tFBR_Writer : IReportWriter_AH
    {
        int IReportWriter_AH.Execute_Order
        {
            get
            {
                return 14;
            }
        }

        public void Execute(PDFGenerate pdfGenerate, GlobalCache globalCache)
        {

            var chapter = pdfGenerate.CreateSection("发包人提供材料(工程设备)一览表", 1, globalCache.chap);

            pdfGenerate.SetFont("宋体", 18, iTextSharp.text.Font.BOLD);
            pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, "发包人提供材料(工程设备)一览表"), chapter);


            pdfGenerate.SetFont("宋体", 9);
            var phrase = pdfGenerate.CreatePhrase("工程名称：");
            var chunk = pdfGenerate.CreateChunk(globalCache.DXGCMC + "(" + globalCache.DXGCBH + ")");
            pdfGenerate.AddInSection(pdfGenerate.AddChunk(phrase, chunk), chapter);



            var table = InitHeader(pdfGenerate);


            XmlNodeList nodeList = globalCache.doc_temp.SelectNodes("Dwgcxx/Fbrgycl/FbrgyclMx");

            // The row number starts at 1 and rises by one per node, so it always equals i + 1 and
            // ignores any numbering stored in the XML.
            int len = 0;
            for (int i = 0; i < nodeList.Count; i++)
            {
                XmlNode xn = nodeList[i];
                XmlElement xe = (XmlElement)xn;

                len++;

                pdfGenerate.AddToCell2(len + "");
                // Name and specification share one cell, separated by a space, e.g. Mc A with Ggxh
                // B gives A B; an empty Ggxh leaves a trailing space.
                pdfGenerate.AddToCell2_Left((xe.GetAttribute("Mc") + " " + xe.GetAttribute("Ggxh")), 1, 1);
                pdfGenerate.AddToCell2((xe.GetAttribute("Dw") + ""));
                // An empty Sl counts as 0. Math.Round without a MidpointRounding argument rounds
                // midpoints to even, so 1.2345 shows as 1.234, unlike the away-from-zero rounding
                // in AH_tFBFX_Writer.
                decimal sl = Convert.ToDecimal((xe.GetAttribute("Sl") == "" ? "0" : xe.GetAttribute("Sl")));
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE(Math.Round(sl, 3).ToString() + ""), 1, 1);
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE(xe.GetAttribute("Dj") + ""), 1, 1);
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE(xe.GetAttribute("Hj") + ""), 1, 1);
                pdfGenerate.AddToCell2_Left(xe.GetAttribute("Bz") + "", 1, 1);
            }

            pdfGenerate.AddInSection(table, chapter);

            pdfGenerate.NewSectionPage(chapter);
        }



        private static PdfPTable InitHeader(PDFGenerate pdfgenerate_0)
        {
            pdfgenerate_0.SetFont("宋体", 9);
            float[] widths = { 1, 4, 2, 2, 2, 2, 2 };
            var table = pdfgenerate_0.CreatePDFTable(7, widths);
            // There is one header row, which iTextSharp repeats on each page the table runs onto.
            // Its seven cells match the seven cells written for each data row.
            table.HeaderRows = 1;
            pdfgenerate_0.AddToCell2("序号");
            pdfgenerate_0.AddToCell2("材料（工程设备）名称、规格、型号");
            pdfgenerate_0.AddToCell2("计量单位");
            pdfgenerate_0.AddToCell2("数量");
            pdfgenerate_0.AddToCell2("单价(元)");
            pdfgenerate_0.AddToCell2("合价(元)");
            pdfgenerate_0.AddToCell2("备注");

            return table;
        }
    }
}
