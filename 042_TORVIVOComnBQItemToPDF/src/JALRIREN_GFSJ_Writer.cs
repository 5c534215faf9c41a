/*
 * Builds the 规费、税金项目计价表 section: a six-column table with a repeating heading row, one row for each
 * Gfsj/GfsjMx entry, and a total row. The table is added to a new section, which then ends with a
 * new page. An entry whose Fyxlb is 3 is not printed as a row; its Je becomes the total instead.
 */
using System;
using TORVIVO.Framework;
using System.Xml;
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace TORVIVO.ComnBQItemToPDF
{
    public class JALRIREN_GFSJ_Writer : IReportWriter_JALRIREN
    {
        #region IReportWriter 成员

        /// <summary>
        /// Explicit interface implementation that returns the fixed value 10.
        /// </summary>
        int IReportWriter_JALRIREN.Execute_Order
        {
            get { return 10; }
        }

        public void Execute(PDFGenerate pdfGenerate, GlobalCache globalCache)
        {
            Section detailSection = pdfGenerate.CreateSection("规费、税金项目计价表", 1, globalCache.chap);
            pdfGenerate.SetFont("宋体", 18, Font.BOLD);
            pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, "规费、税金项目计价表"), detailSection);
            pdfGenerate.SetFont("宋体", 9);

            Phrase ph_down = pdfGenerate.CreatePhrase("工程名称：");
            Chunk gcmc = pdfGenerate.CreateChunk(globalCache.DXGCMC+"("+globalCache.DXGCBH+")");

            pdfGenerate.AddInSection(pdfGenerate.AddChunk(ph_down, gcmc), detailSection);
            PdfPTable gfsjTable = InitHeader(pdfGenerate);

            XmlNodeList xnl_gfsj = globalCache.doc_temp.SelectNodes("Dwgcxx/Gfsj/GfsjMx");



            // If several entries have Fyxlb 3, the last one wins; if none does, the total stays 0.
            decimal fyhjZl = 0.0M;
            for (int i = 0; i < xnl_gfsj.Count; ++i)
            {
                XmlNode node = xnl_gfsj[i];
                XmlElement xe_gfsj = (XmlElement)node;
                if (xe_gfsj.GetAttribute("Fyxlb") == "3")
                {
                    fyhjZl = Convert.ToDecimal(xe_gfsj.GetAttribute("Je") == "" ? "0" : xe_gfsj.GetAttribute("Je"));
                }
                else
                {
                    pdfGenerate.AddToCell2((xe_gfsj.GetAttribute("Xh")));
                    pdfGenerate.AddToCell2_Left((xe_gfsj.GetAttribute("Mc")), 1, 1);
                    pdfGenerate.AddToCell2_Left((xe_gfsj.GetAttribute("Jsjc")), 1, 1);
                    // The base and amount cells pass the attribute text through
                    // ConvertJE_ContainsResult_0, and the rate cell goes through
                    // ConvertFl_With0_100.
                    pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(xe_gfsj.GetAttribute("Qfjs")), 1, 1);

                    pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertFl_With0_100(xe_gfsj.GetAttribute("Fl")), 1, 1);
                    pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0((xe_gfsj.GetAttribute("Je"))), 1, 1);

                }
            }

            // A 5-column label plus one amount cell fills all six columns.
            pdfGenerate.AddToCell2("合计", 1, 5);
            // Math.Round without a mode rounds halves to even, unlike the away-from-zero rounding
            // in the other writer; for example, 2.345 becomes 2.34.
            pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(fyhjZl, 2).ToString()), 1, 1);

            pdfGenerate.AddInSection(gfsjTable, detailSection);
            pdfGenerate.NewSectionPage(detailSection);
        }

        #endregion

        /// <summary>
        /// Creates the table with widths 1:5:5:2:2:2 and writes its heading cells. HeaderRows = 1
        /// makes iText repeat that row on every page the table spans.
        /// </summary>
        private static PdfPTable InitHeader(PDFGenerate pdfgenerate)
        {
            pdfgenerate.SetFont("宋体", 9);
            float[] width = new float[6] { 1f, 5f, 5f, 2f, 2f, 2f };
            PdfPTable pdfTable = pdfgenerate.CreatePDFTable(6, width);
            pdfTable.HeaderRows = 1;
            pdfgenerate.AddToCell2("序号");
            pdfgenerate.AddToCell2("项目名称");
            pdfgenerate.AddToCell2("计算基础");
            pdfgenerate.AddToCell2("计算基数(元)");
            pdfgenerate.AddToCell2("计算费率(％)");
            pdfgenerate.AddToCell2("金额（元）");
            return pdfTable;

        }
    }
}
