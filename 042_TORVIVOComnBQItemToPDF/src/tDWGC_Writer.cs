/*
 * Renders the bid summary for the unit project: a heading, the project name line and a 4-column
 * table with one row per Dwgcxx/Fywj/FywjMx element. Each row holds the sequence number, the
 * content name, the amount and the provisional-price part of that amount, with no total row. Its
 * Execute_Order of 0 is the lowest among the writers shown.
 */
using System;
using System.Xml;
using TORVIVO.Framework;
using iTextSharp.text;

namespace TORVIVO.ComnBQItemToPDF
{
    public class tDWGC_Writer : IReportWriter_JS
    {

        #region IReportWriter_JS 成员
        int IReportWriter_JS.Execute_Order
        {
            get { return 0; }
        }
        public void Execute(PDFGenerate pdfGenerate, GlobalCache globalCache)
        {
            Section chap1_section1 = pdfGenerate.CreateSection("单位工程投标报价汇总表", PDFGenerate.EF_SECTION_TITLE_LEVER_1, globalCache.chap);
            pdfGenerate.SetFont("宋体", 18, iTextSharp.text.Font.BOLD);
            pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(PDFGenerate.EF_SECTION_TITLE_LEVER_1, "单位工程投标报价汇总表"), chap1_section1);
            pdfGenerate.SetFont(PDFGenerate.Font_ST, 9);
            Phrase prange = pdfGenerate.CreatePhrase("工程名称：");
            Chunk c1 = pdfGenerate.CreateChunk(globalCache.DXGCMC + "(" + globalCache.DXGCBH + ")");
            pdfGenerate.AddInSection(pdfGenerate.AddChunk(prange, c1), chap1_section1);
            iTextSharp.text.pdf.PdfPTable tb = InitHeader(pdfGenerate);
            XmlNodeList xnl1 = globalCache.doc_temp.SelectNodes("Dwgcxx/Fywj/FywjMx");
            foreach (XmlNode xmlNode in xnl1)
            {
                XmlElement xmlE = (XmlElement)xmlNode;
                pdfGenerate.AddToCell2(xmlE.GetAttribute("Xh"));
                pdfGenerate.AddToCell2_Left(xmlE.GetAttribute("Mc"), 1, 1);
                // Empty or missing Je and Zgj values count as 0; other non-numeric text throws.
                // Each value is rounded to 2 places with the default to-even rule, so 0.125 prints
                // as 0.12 and 0.135 as 0.14.
                decimal je = Convert.ToDecimal(xmlE.GetAttribute("Je") == "" ? "0" : xmlE.GetAttribute("Je"));
                decimal Zgj = Convert.ToDecimal(xmlE.GetAttribute("Zgj") == "" ? "0" : xmlE.GetAttribute("Zgj"));
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(decimal.Round(je, 2).ToString()), 1, 1);
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(decimal.Round(Zgj, 2).ToString()), 1, 1);
            }
            pdfGenerate.AddInSection(tb, chap1_section1);
            pdfGenerate.NewSectionPage(chap1_section1);
        }
        //生成头部
        private iTextSharp.text.pdf.PdfPTable InitHeader(PDFGenerate pdfgenerate_0)
        {
            // Four relative widths; the name column is five times as wide as the sequence column.
            float[] widths = new float[]{
                1f,5,2f,2f
            };
            iTextSharp.text.pdf.PdfPTable GB3 = pdfgenerate_0.CreatePDFTable(4, widths);
            GB3.HeaderRows = 1;
            pdfgenerate_0.SetFont(PDFGenerate.Font_ST, 9);
            pdfgenerate_0.AddToCell2("序号");
            pdfgenerate_0.AddToCell2("汇总内容");
            pdfgenerate_0.AddToCell2("金额(元)");
            pdfgenerate_0.AddToCell2("其中:暂估价(元)");
            return GB3;
        }
        #endregion

    }
}
