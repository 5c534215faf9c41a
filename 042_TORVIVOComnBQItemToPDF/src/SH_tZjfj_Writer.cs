/*
 * Builds the PDF section for the Zjxmjdkzffj entries in a thirteen-column table of number, name,
 * total amount and ten payment columns. Each ZjxmjdkzffjMx node fills the payment columns from its
 * child nodes in order and pads the rest with blanks, so each row holds thirteen cells when it has
 * ten or fewer children. A final row shows the rounded sum of the total amounts.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.Xml;

namespace TORVIVO.ComnBQItemToPDF
{
    public class SH_tZjfj_Writer : IReportWriter_SH
    {
        int IReportWriter_SH.Execute_Order { get { return 11; } }

        public void Execute(PDFGenerate pdfGenerate, GlobalCache globalCache)
        {
            Section section = pdfGenerate.CreateSection("总价项目进度款支付分解表", 1, globalCache.chap);

            pdfGenerate.SetFont("宋体", 18f, iTextSharp.text.Font.BOLD);
            pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, "总价项目进度款支付分解表"), section);

            pdfGenerate.SetFont("宋体", 9f);
            iTextSharp.text.Phrase c = pdfGenerate.CreatePhrase("工程名称：");
            iTextSharp.text.Chunk c1 = pdfGenerate.CreateChunk(globalCache.DXGCMC + "(" + globalCache.DXGCBH + ")");
            pdfGenerate.AddInSection(pdfGenerate.AddChunk(c, c1), section);

            PdfPTable pdfPTable = InitHeader(pdfGenerate);

            XmlNodeList xnl = globalCache.doc_temp.SelectNodes("Dwgcxx/Zjxmjdkzffj/ZjxmjdkzffjMx");
            decimal sumSummarization = 0;
            for (int i = 0; i < xnl.Count; i++)
            {
                XmlNode xn = xnl[i];
                XmlElement xe = (XmlElement)xn;

                pdfGenerate.AddToCell2(xe.GetAttribute("Xh"));
                pdfGenerate.AddToCell2(xe.GetAttribute("Mc"));
                // Empty Zjje counts as 0 and other non-numeric text throws a FormatException; the
                // row shows the value rounded to two places away from zero.
                var ki= Convert.ToDecimal(xe.GetAttribute("Zjje") == "" ? "0" : xe.GetAttribute("Zjje"));
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(ki,2, MidpointRounding.AwayFromZero).ToString()), 1, 1);

                // The total adds the unrounded value, so two rows of 1.005 each print 1.01 while
                // the total prints 2.01.
                sumSummarization += Convert.ToDecimal(xe.GetAttribute("Zjje") == "" ? "0" : xe.GetAttribute("Zjje"));

                // k counts every child node, and each one fills the next payment column in
                // document order.
                int k = xn.ChildNodes.Count;
                foreach (XmlNode xn1 in xn.ChildNodes)
                {
                    XmlElement xe1 = (XmlElement)xn1;
                    pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(xe1.GetAttribute("Zfje")), 1, 1);
                }
                // Padding adds 10 − k blank cells, so 4 payments give 6 blanks; at ten or more
                // children it adds none.
                for (int j =k;j<10;j++)
                {
                    pdfGenerate.AddToCell2_Right("", 1, 1);
                }

            }

            // The label spans two columns, then the total and ten blank payment cells make
            // thirteen cells.
            pdfGenerate.AddToCell2("合计", 1, 2);
            // AwayFromZero matches the rounding used for each row's own amount.
            pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(sumSummarization, 2, MidpointRounding.AwayFromZero).ToString()), 1, 1);
            pdfGenerate.AddToCell2_Right("", 1, 1);
            pdfGenerate.AddToCell2_Right("", 1, 1);
            pdfGenerate.AddToCell2_Right("", 1, 1);
            pdfGenerate.AddToCell2_Right("", 1, 1);
            pdfGenerate.AddToCell2_Right("", 1, 1);
            pdfGenerate.AddToCell2_Right("", 1, 1);
            pdfGenerate.AddToCell2_Right("", 1, 1);
            pdfGenerate.AddToCell2_Right("", 1, 1);
            pdfGenerate.AddToCell2_Right("", 1, 1);
            pdfGenerate.AddToCell2_Right("", 1, 1);
            pdfGenerate.AddInSection(pdfPTable, section);

            pdfGenerate.NewSectionPage(section);
        }

        private static PdfPTable InitHeader(PDFGenerate pdfgenerate_0)
        {
            pdfgenerate_0.SetFont("宋体", 9);
            // There are thirteen relative widths, matching the column count passed next.
            float[] colsz = new float[] { 1, 3, 3, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2 };
            PdfPTable lPDF = pdfgenerate_0.CreatePDFTable(13, colsz);
            lPDF.HeaderRows = 1;   //设置标题行重复
            pdfgenerate_0.AddToCell2("序号");
            pdfgenerate_0.AddToCell2("项目名称");
            pdfgenerate_0.AddToCell2("总价\n金额");
            pdfgenerate_0.AddToCell2("首次\n支付");
            pdfgenerate_0.AddToCell2("二次\n支付");
            pdfgenerate_0.AddToCell2("三次\n支付");
            pdfgenerate_0.AddToCell2("四次\n支付");
            pdfgenerate_0.AddToCell2("五次\n支付");
            pdfgenerate_0.AddToCell2("六次\n支付");
            pdfgenerate_0.AddToCell2("七次\n支付");
            pdfgenerate_0.AddToCell2("八次\n支付");
            pdfgenerate_0.AddToCell2("九次\n支付");
            pdfgenerate_0.AddToCell2("十次\n支付");
            return lPDF;
        }
    }
}
