/*
 * Adds the other-items summary section, Execute_Order 7, under globalCache.chap, listing each
 * QtxmMx of globalCache.doc_temp with its number, name and amount. The total row sums only the
 * rows whose Xmlb holds no dot.
 */
using System;
using iTextSharp.text;
using iTextSharp.text.pdf;
using System.Xml;

namespace TORVIVO.ComnBQItemToPDF
{
    public class AH_tQTXM_Writer : IReportWriter_AH
    {
        int IReportWriter_AH.Execute_Order
        {
            get { return 7; }
        }

        public void Execute(PDFGenerate pdfGenerate, GlobalCache globalCache)
        {
            Section childSection = pdfGenerate.CreateSection("其他项目清单与计价汇总表", 1, globalCache.chap);
            pdfGenerate.SetFont("宋体", 18, 1);
            pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, "其他项目清单与计价汇总表"), childSection);
            pdfGenerate.SetFont("宋体", 9);
            Phrase workNamePhrase = pdfGenerate.CreatePhrase("工程名称：");
            Chunk workNameChunk = pdfGenerate.CreateChunk(globalCache.DXGCMC + "(" + globalCache.DXGCBH + ")");
            pdfGenerate.AddInSection(pdfGenerate.AddChunk(workNamePhrase, workNameChunk), childSection); ;

            PdfPTable pdfTable = InitHeader(pdfGenerate);

            XmlNodeList Xmxx_list = globalCache.doc_temp.SelectNodes("Dwgcxx/Qtxm/QtxmMx");

            decimal totalprice = 0;

            for (int i = 0; i < Xmxx_list.Count; i++)
            {
                XmlNode Xmxx = Xmxx_list[i];
                XmlElement TXmxx = (XmlElement)Xmxx;
                pdfGenerate.AddToCell2(TXmxx.GetAttribute("Xh"));
                pdfGenerate.AddToCell2_Left(TXmxx.GetAttribute("Mc"),1,1);
                // Rows whose Xmlb contains "." show their amount but stay out of the total, and an
                // absent Xmlb reads as "" and counts. For example, Xmlb "1" with Je 100, "2" with
                // Je 50 and "2.1" with Je 30 give a total of 150.
                if (TXmxx.GetAttribute("Xmlb").IndexOf(".") < 0)
                {
                    // An empty Je counts as 0, while other non-numeric text throws out of Execute.
                    totalprice += Convert.ToDecimal(TXmxx.GetAttribute("Je") == "" ? "0" : TXmxx.GetAttribute("Je"));
                }
                // Row amounts go to ConvertJE_ContainsResult_0 as raw text without rounding; only
                // the total is rounded.
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(TXmxx.GetAttribute("Je")), 1, 1);
            }
            // The label spans two columns to fill the three-column row, and the total uses
            // banker's rounding, so 0.125 becomes 0.12.
            pdfGenerate.AddToCell2("合计", 1, 2);
            pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(totalprice, 2).ToString()), 1, 1);
            pdfGenerate.AddInSection(pdfTable, childSection);
            pdfGenerate.NewSectionPage(childSection);
        }

        private static PdfPTable InitHeader(PDFGenerate pdfGenerate)
        {
            pdfGenerate.SetFont("宋体", 9);
            float[] widths = new float[] { 1f, 4f, 2f };
            PdfPTable pdfTable = pdfGenerate.CreatePDFTable(3, widths);
            pdfTable.HeaderRows = 1;

            pdfGenerate.AddToCell2("序号");
            pdfGenerate.AddToCell2("项目名称");
            pdfGenerate.AddToCell2("金额(元)");
            return pdfTable;
        }

    }
}
