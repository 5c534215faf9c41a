/*
 * Builds the PDF section for the Zlje entries. Each ZljeMx node becomes a five-column row of
 * number, name, unit, provisional amount and remark, and a final row shows the rounded sum of the
 * provisional amounts.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.Xml;

namespace TORVIVO.ComnBQItemToPDF
{
    public class SH_tZLJE_Writer : IReportWriter_SH
    {
        int IReportWriter_SH.Execute_Order { get { return 5; } }

        public void Execute(PDFGenerate pdfGenerate, GlobalCache globalCache)
        {
            Section section = pdfGenerate.CreateSection("暂列金额明细表", 1, globalCache.chap);

            pdfGenerate.SetFont("宋体", 18f, iTextSharp.text.Font.BOLD);
            pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, "暂列金额明细表"), section);

            pdfGenerate.SetFont("宋体", 9f);
            iTextSharp.text.Phrase c = pdfGenerate.CreatePhrase("工程名称：");
            iTextSharp.text.Chunk c1 = pdfGenerate.CreateChunk(globalCache.DXGCMC + "(" + globalCache.DXGCBH + ")");
            pdfGenerate.AddInSection(pdfGenerate.AddChunk(c, c1), section);

            PdfPTable pdfPTable = InitHeader(pdfGenerate);

            XmlNodeList xnl = globalCache.doc_temp.SelectNodes("Dwgcxx/Zlje/ZljeMx");
            decimal sumSummarization = 0;
            for (int i = 0; i < xnl.Count; i++)
            {
                XmlNode xn = xnl[i];
                XmlElement xe = (XmlElement)xn;

                pdfGenerate.AddToCell2(xe.GetAttribute("Xh"));
                pdfGenerate.AddToCell2_Left(xe.GetAttribute("Mc"), 1, 1);
                pdfGenerate.AddToCell2(xe.GetAttribute("Dw"));
                // The total adds the parsed Zdje, with empty text as 0, while the cell shows the
                // raw attribute text; non-numeric text throws a FormatException.
                sumSummarization += Convert.ToDecimal(xe.GetAttribute("Zdje") == "" ? "0" : xe.GetAttribute("Zdje"));
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(xe.GetAttribute("Zdje")), 1, 1);
                pdfGenerate.AddToCell2_Left(xe.GetAttribute("Bz"), 1, 1);
            }

            // The label spans three columns, then the amount and a blank remark complete the five
            // cells.
            pdfGenerate.AddToCell2("合计", 1, 3);
            // Default rounding sends a midpoint to the even digit, so 7.125 becomes 7.12.
            pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0((Math.Round(sumSummarization, 2)).ToString()), 1, 1);
            pdfGenerate.AddToCell2("");

            pdfGenerate.AddInSection(pdfPTable, section);

            pdfGenerate.NewSectionPage(section);
        }

        private static PdfPTable InitHeader(PDFGenerate pdfgenerate_0)
        {
            pdfgenerate_0.SetFont("宋体", 9);
            // There are five relative widths, one for each column passed to CreatePDFTable.
            float[] colsz = new float[] { 1, 4, 2, 2, 3 };
            PdfPTable lPDF = pdfgenerate_0.CreatePDFTable(5, colsz);
            lPDF.HeaderRows = 1;   //设置标题行重复
            pdfgenerate_0.AddToCell2("序号");
            pdfgenerate_0.AddToCell2("项目名称");
            pdfgenerate_0.AddToCell2("计量单位");
            pdfgenerate_0.AddToCell2("暂定金额(元)");
            pdfgenerate_0.AddToCell2("备注");
            return lPDF;
        }
    }
}
