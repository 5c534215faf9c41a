/*
 * Adds the specialty project provisional estimate section, Execute_Order 9, under
 * globalCache.chap. Each ZygczgMx of globalCache.doc_temp gives a five-cell row of number, name,
 * work content, amount and remark. The Je values are summed and rounded to two places for the
 * total row.
 */
using System;
using iTextSharp.text;
using iTextSharp.text.pdf;
using System.Xml;

namespace TORVIVO.ComnBQItemToPDF
{
    public class AH_tZYGC_Writer : IReportWriter_AH
    {
        int IReportWriter_AH.Execute_Order
        {
            get { return 9; }
        }

        public void Execute(PDFGenerate pdfGenerate, GlobalCache globalCache)
        {
            Section childSection = pdfGenerate.CreateSection("专业工程暂估价计价表", 1, globalCache.chap);
            pdfGenerate.SetFont("宋体", 18, 1);
            pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, "专业工程暂估价计价表"), childSection);
            pdfGenerate.SetFont("宋体", 9);
            Phrase workNamePhrase = pdfGenerate.CreatePhrase("工程名称：");
            Chunk workNameChunk = pdfGenerate.CreateChunk(globalCache.DXGCMC + "(" + globalCache.DXGCBH + ")");
            pdfGenerate.AddInSection(pdfGenerate.AddChunk(workNamePhrase, workNameChunk), childSection); ;

            PdfPTable pdfTable = InitHeader(pdfGenerate);

            XmlNodeList Xmxx_list = globalCache.doc_temp.SelectNodes("Dwgcxx/Zygczg/ZygczgMx");

            decimal totalprice = 0;

            for (int i = 0; i < Xmxx_list.Count; i++)
            {
                XmlNode Xmxx = Xmxx_list[i];
                XmlElement TXmxx = (XmlElement)Xmxx;
                pdfGenerate.AddToCell2(TXmxx.GetAttribute("Xh"));
                pdfGenerate.AddToCell2_Left(TXmxx.GetAttribute("Mc"), 1, 1);
                pdfGenerate.AddToCell2_Left(TXmxx.GetAttribute("Gcnr"), 1, 1);
                // An empty Je counts as 0, while other non-numeric text throws out of Execute.
                totalprice += Convert.ToDecimal(TXmxx.GetAttribute("Je") == "" ? "0" : TXmxx.GetAttribute("Je"));
                // Row amounts are passed to ConvertJE as raw text without rounding; only the total
                // is rounded.
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE(TXmxx.GetAttribute("Je")), 1, 1);
                pdfGenerate.AddToCell2_Left(TXmxx.GetAttribute("Bz"), 1, 1);
            }
            // The label spans three columns, then the total and an empty remark cell complete the
            // five. Banker's rounding turns 7.125 into 7.12.
            pdfGenerate.AddToCell2("合计", 1, 3);
            pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE(Math.Round(totalprice, 2).ToString()), 1, 1);
            pdfGenerate.AddToCell2("");
            pdfGenerate.AddInSection(pdfTable, childSection);
            pdfGenerate.NewSectionPage(childSection);
        }

        private static PdfPTable InitHeader(PDFGenerate pdfGenerate)
        {
            pdfGenerate.SetFont("宋体", 9);
            // Column ratio is 1:3:3:2:2, and HeaderRows = 1 repeats the header on every page the
            // table reaches.
            float[] widths = new float[] { 1f, 3f, 3f, 2f, 2f };
            PdfPTable pdfTable = pdfGenerate.CreatePDFTable(5, widths);
            pdfTable.HeaderRows = 1;

            pdfGenerate.AddToCell2("序号");
            pdfGenerate.AddToCell2("工程名称");
            pdfGenerate.AddToCell2("工程内容");
            pdfGenerate.AddToCell2("金额（元）");
            pdfGenerate.AddToCell2("备注");
            return pdfTable;
        }
    }
}
