/*
 * Builds the PDF section for the Qtxm entries. After the title and project line, each QtxmMx node
 * becomes a five-column row, and a final row carries the rounded total of the counted amounts.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.Xml;

namespace TORVIVO.ComnBQItemToPDF
{
    public class SH_tQTXM_Writer : IReportWriter_SH
    {
        int IReportWriter_SH.Execute_Order { get { return 4; } }

        public void Execute(PDFGenerate pdfGenerate, GlobalCache globalCache)
        {
            Section section = pdfGenerate.CreateSection("其他项目清单与计价汇总表", 1, globalCache.chap);

            pdfGenerate.SetFont("宋体", 18f, iTextSharp.text.Font.BOLD);
            pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, "其他项目清单与计价汇总表"), section);

            pdfGenerate.SetFont("宋体", 9f);
            iTextSharp.text.Phrase c = pdfGenerate.CreatePhrase("工程名称：");
            iTextSharp.text.Chunk c1 = pdfGenerate.CreateChunk(globalCache.DXGCMC + "(" + globalCache.DXGCBH + ")");
            pdfGenerate.AddInSection(pdfGenerate.AddChunk(c, c1), section);

            PdfPTable pdfPTable = InitHeader(pdfGenerate);

            XmlNodeList xnl = globalCache.doc_temp.SelectNodes("Dwgcxx/Qtxm/QtxmMx");
            // This totals Je only over the rows whose Xmlb has no dot.
            decimal sumSummarization = 0;
            for (int i = 0; i < xnl.Count; i++)
            {
                XmlNode xn = xnl[i];
                XmlElement xe = (XmlElement)xn;

                pdfGenerate.AddToCell2(xe.GetAttribute("Xh"));
                pdfGenerate.AddToCell2_Left(xe.GetAttribute("Mc"), 1, 1);
                // A row with a dot in Xmlb, such as 2.1, is printed but left out of the total,
                // while 2 is counted; a missing Xmlb reads as empty text and so is counted.
                if (xe.GetAttribute("Xmlb").IndexOf(".") < 0)
                {
                    // Empty Je is read as 0; other non-numeric text throws a FormatException.
                    sumSummarization += Convert.ToDecimal(xe.GetAttribute("Je") == "" ? "0" : xe.GetAttribute("Je"));
                }
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(xe.GetAttribute("Je")), 1, 1);
                // The settlement amount column is left blank.
                pdfGenerate.AddToCell2("");
                pdfGenerate.AddToCell2_Left(xe.GetAttribute("Bz"), 1, 1);
            }
            // The label spans two columns, and the amount, blank settlement and blank remark
            // complete the five cells. Default rounding sends a midpoint to the even digit, so
            // 10.125 prints as 10.12.
            pdfGenerate.AddToCell2("合计", 1, 2);
            pdfGenerate.AddToCell2_Right((PDFGenerate.ConvertJE_ContainsResult_0((Math.Round(sumSummarization, 2)).ToString())), 1, 1);
            pdfGenerate.AddToCell2("");
            pdfGenerate.AddToCell2("");

            pdfGenerate.AddInSection(pdfPTable, section);

            pdfGenerate.NewSectionPage(section);
        }

        private static PdfPTable InitHeader(PDFGenerate pdfgenerate_0)
        {
            pdfgenerate_0.SetFont("宋体", 9);
            float[] colsz = new float[] { 1, 4, 2, 2,3 };
            PdfPTable lPDF = pdfgenerate_0.CreatePDFTable(5, colsz);
            lPDF.HeaderRows = 1;   //设置标题行重复
            pdfgenerate_0.AddToCell2("序号");
            pdfgenerate_0.AddToCell2("项目名称");
            pdfgenerate_0.AddToCell2("金额(元)");
            pdfgenerate_0.AddToCell2("结算金额（元）");
            pdfgenerate_0.AddToCell2("备注");
            return lPDF;
        }
    }
}
