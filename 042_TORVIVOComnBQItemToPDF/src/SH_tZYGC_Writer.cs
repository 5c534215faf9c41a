/*
 * Builds the PDF section for the Zygczg entries. Each ZygczgMx node becomes a seven-column row in
 * which only number, name, content, provisional amount and remark are filled, and a final row
 * shows the rounded sum of the provisional amounts.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.Xml;

namespace TORVIVO.ComnBQItemToPDF
{
    public class SH_tZYGC_Writer : IReportWriter_SH
    {
        int IReportWriter_SH.Execute_Order { get { return 7; } }

        public void Execute(PDFGenerate pdfGenerate, GlobalCache globalCache)
        {
            Section section = pdfGenerate.CreateSection("专业工程暂估价及结算价表", 1, globalCache.chap);

            pdfGenerate.SetFont("宋体", 18f, iTextSharp.text.Font.BOLD);
            pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, "专业工程暂估价及结算价表"), section);

            pdfGenerate.SetFont("宋体", 9f);
            iTextSharp.text.Phrase c = pdfGenerate.CreatePhrase("工程名称：");
            iTextSharp.text.Chunk c1 = pdfGenerate.CreateChunk(globalCache.DXGCMC + "(" + globalCache.DXGCBH + ")");
            pdfGenerate.AddInSection(pdfGenerate.AddChunk(c, c1), section);

            PdfPTable pdfPTable = InitHeader(pdfGenerate);

            XmlNodeList xnl = globalCache.doc_temp.SelectNodes("Dwgcxx/Zygczg/ZygczgMx");
            decimal sumSummarization = 0;
            for (int i = 0; i < xnl.Count; i++)
            {
                XmlNode xn = xnl[i];
                XmlElement xe = (XmlElement)xn;

                pdfGenerate.AddToCell2(xe.GetAttribute("Xh"));
                pdfGenerate.AddToCell2_Left(xe.GetAttribute("Mc"), 1, 1);
                pdfGenerate.AddToCell2_Left(xe.GetAttribute("Gcnr"), 1, 1);
                // Empty Je counts as 0 in the total; any other non-numeric text throws a
                // FormatException.
                sumSummarization += Convert.ToDecimal(xe.GetAttribute("Je") == "" ? "0" : xe.GetAttribute("Je"));
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(xe.GetAttribute("Je")), 1, 1);
                // The settlement and difference columns are left blank on every row.
                pdfGenerate.AddToCell2("");
                pdfGenerate.AddToCell2("");
                pdfGenerate.AddToCell2_Left(xe.GetAttribute("Bz"), 1, 1);
            }

            // The label spans three columns, then the amount and three blanks for settlement,
            // difference and remark make seven cells.
            pdfGenerate.AddToCell2("合计", 1, 3);
            // Default rounding sends a midpoint to the even digit, so 3.005 prints as 3.00 before
            // formatting.
            pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0((Math.Round(sumSummarization, 2)).ToString()), 1, 1);
            pdfGenerate.AddToCell2("");
            pdfGenerate.AddToCell2("");
            pdfGenerate.AddToCell2("");


            pdfGenerate.AddInSection(pdfPTable, section);

            pdfGenerate.NewSectionPage(section);
        }

        private static PdfPTable InitHeader(PDFGenerate pdfgenerate_0)
        {
            pdfgenerate_0.SetFont("宋体", 9);
            // There are seven relative widths, and the name and content columns each get three
            // parts.
            float[] colsz = new float[] { 1, 3, 3, 2, 2, 2, 2 };
            PdfPTable lPDF = pdfgenerate_0.CreatePDFTable(7, colsz);
            lPDF.HeaderRows = 1;   //设置标题行重复
            pdfgenerate_0.AddToCell2("序号");
            pdfgenerate_0.AddToCell2("工程名称");
            pdfgenerate_0.AddToCell2("工程内容");
            pdfgenerate_0.AddToCell2("暂估金额（元）");
            pdfgenerate_0.AddToCell2("结算金额（元）");
            pdfgenerate_0.AddToCell2("差额±（元）");
            pdfgenerate_0.AddToCell2("备注");
            return lPDF;
        }
    }
}
