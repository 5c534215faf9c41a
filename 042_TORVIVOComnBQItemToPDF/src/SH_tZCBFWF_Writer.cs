/*
 * Builds the PDF section for the Zcbfwf entries. Each ZcbfwfMx node becomes a seven-column row of
 * number, name, value, service, basis, rate and amount, and a closing row shows the sum of the
 * amounts.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.Xml;

namespace TORVIVO.ComnBQItemToPDF
{
    public class SH_tZCBFWF_Writer : IReportWriter_SH
    {
        int IReportWriter_SH.Execute_Order { get { return 9; } }

        public void Execute(PDFGenerate pdfGenerate, GlobalCache globalCache)
        {
            Section section = pdfGenerate.CreateSection("总承包服务费计价表", 1, globalCache.chap);

            pdfGenerate.SetFont("宋体", 18f, iTextSharp.text.Font.BOLD);
            pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, "总承包服务费计价表"), section);

            pdfGenerate.SetFont("宋体", 9f);
            iTextSharp.text.Phrase c = pdfGenerate.CreatePhrase("工程名称：");
            iTextSharp.text.Chunk c1 = pdfGenerate.CreateChunk(globalCache.DXGCMC + "(" + globalCache.DXGCBH + ")");
            pdfGenerate.AddInSection(pdfGenerate.AddChunk(c, c1), section);

            PdfPTable pdfPTable = InitHeader(pdfGenerate);

            XmlNodeList xnl = globalCache.doc_temp.SelectNodes("Dwgcxx/Zcbfwf/ZcbfwfMx");
            // The total sums the parsed Je values, not the displayed text.
            decimal sumSummarization = 0;
            for (int i = 0; i < xnl.Count; i++)
            {
                XmlNode xn = xnl[i];
                XmlElement xe = (XmlElement)xn;

                pdfGenerate.AddToCell2(xe.GetAttribute("Xh"));
                pdfGenerate.AddToCell2_Left(xe.GetAttribute("Mc"), 1, 1);
                // Xmjz is shown through the same amount formatter as Je but is not added to the
                // total.
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(xe.GetAttribute("Xmjz")), 1, 1);
                pdfGenerate.AddToCell2_Left(xe.GetAttribute("Fwnr"), 1, 1);
                pdfGenerate.AddToCell2_Left(xe.GetAttribute("Jsjc"), 1, 1);
                // The rate goes through ConvertFl_With0_100 rather than the amount formatter.
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertFl_With0_100(xe.GetAttribute("Fl")), 1, 1);
                // Empty Je counts as 0; other non-numeric text throws a FormatException.
                sumSummarization += Convert.ToDecimal(xe.GetAttribute("Je") == "" ? "0" : xe.GetAttribute("Je"));
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(xe.GetAttribute("Je")), 1, 1);
            }

            // Six spanned columns plus the amount make seven, so this row needs no trailing blank
            // cell.
            pdfGenerate.AddToCell2("合计", 1, 6);
            // Rounding is AwayFromZero here, so a sum of 2.345 prints as 2.35, where the default
            // rounding of the other tables would give 2.34.
            pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(sumSummarization, 2, MidpointRounding.AwayFromZero).ToString()), 1, 1);

            pdfGenerate.AddInSection(pdfPTable, section);

            pdfGenerate.NewSectionPage(section);
        }

        private static PdfPTable InitHeader(PDFGenerate pdfgenerate_0)
        {
            pdfgenerate_0.SetFont("宋体", 9);
            // These are relative widths: the name column is four times as wide as the number
            // column.
            float[] colsz = new float[] { 1, 4, 2, 2, 2, 2, 2 };
            PdfPTable lPDF = pdfgenerate_0.CreatePDFTable(7, colsz);
            lPDF.HeaderRows = 1;   //设置标题行重复
            pdfgenerate_0.AddToCell2("序号");
            pdfgenerate_0.AddToCell2("项目名称");
            pdfgenerate_0.AddToCell2("项目价值(元)");
            pdfgenerate_0.AddToCell2("服务内容");
            pdfgenerate_0.AddToCell2("计算基础");
            pdfgenerate_0.AddToCell2("费率(%)");
            pdfgenerate_0.AddToCell2("金额(元)");
            return lPDF;
        }
    }
}
