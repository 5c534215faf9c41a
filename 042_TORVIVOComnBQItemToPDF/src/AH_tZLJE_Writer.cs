/*
 * Adds the provisional sum detail section, Execute_Order 8, under globalCache.chap. Each ZljeMx of
 * globalCache.doc_temp gives a five-cell row of number, name, unit, amount and remark. The Zdje
 * amounts are summed and rounded to two places for the total row.
 */
using System;
using System.Xml;
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace TORVIVO.ComnBQItemToPDF
{
    public class AH_tZLJE_Writer : IReportWriter_AH
    {
        int IReportWriter_AH.Execute_Order
        {
            get { return 8; }
        }

        public void Execute(PDFGenerate pdfGenerate, GlobalCache globalCache)
        {
            Section childSection = pdfGenerate.CreateSection("暂列金额明细表", 1, globalCache.chap);
            pdfGenerate.SetFont("宋体", 18, 1);
            pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, "暂列金额明细表"), childSection);
            pdfGenerate.SetFont("宋体", 9);
            Phrase workNamePhrase = pdfGenerate.CreatePhrase("工程名称：");
            Chunk workNameChunk = pdfGenerate.CreateChunk(globalCache.DXGCMC + "(" + globalCache.DXGCBH + ")");
            pdfGenerate.AddInSection(pdfGenerate.AddChunk(workNamePhrase, workNameChunk), childSection); ;

            PdfPTable pdfTable = InitHeader(pdfGenerate);

            XmlNodeList Xmxx_list = globalCache.doc_temp.SelectNodes("Dwgcxx/Zlje/ZljeMx");

            decimal totalprice = 0;

            for (int i = 0; i < Xmxx_list.Count; i++)
            {
                XmlNode Xmxx = Xmxx_list[i];
                XmlElement TXmxx = (XmlElement)Xmxx;
                pdfGenerate.AddToCell2(TXmxx.GetAttribute("Xh"));
                pdfGenerate.AddToCell2_Left(TXmxx.GetAttribute("Mc"),1,1);
                pdfGenerate.AddToCell2(TXmxx.GetAttribute("Dw"));
                // The amount read here is Zdje, not Je; an empty value counts as 0, and other
                // non-numeric text throws out of Execute.
                totalprice += Convert.ToDecimal(TXmxx.GetAttribute("Zdje") == "" ? "0" : TXmxx.GetAttribute("Zdje"));
                // Row amounts are passed to ConvertJE as raw text without rounding; only the total
                // is rounded.
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE(TXmxx.GetAttribute("Zdje")), 1, 1);
                pdfGenerate.AddToCell2_Left(TXmxx.GetAttribute("Bz"),1,1);
            }
            // The label spans three columns, the total fills the amount column, and the empty cell
            // fills the remark column, making five cells.
            pdfGenerate.AddToCell2("合计", 1, 3);
            // Default banker's rounding applies, so 3.005 becomes 3.00.
            pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE(Math.Round(totalprice, 2).ToString()), 1, 1);
            pdfGenerate.AddToCell2("");
            pdfGenerate.AddInSection(pdfTable, childSection);
            pdfGenerate.NewSectionPage(childSection);
        }

        private static PdfPTable InitHeader(PDFGenerate pdfGenerate)
        {
            pdfGenerate.SetFont("宋体", 9);
            // Column ratio is 1:4:2:2:3, and HeaderRows = 1 repeats the header on each page.
            float[] widths = new float[] { 1f, 4f, 2f, 2f, 3f };
            PdfPTable pdfTable = pdfGenerate.CreatePDFTable(5, widths);
            pdfTable.HeaderRows = 1;

            pdfGenerate.AddToCell2("序号");
            pdfGenerate.AddToCell2("项目名称");
            pdfGenerate.AddToCell2("计量单位");
            pdfGenerate.AddToCell2("暂定金额(元)");
            pdfGenerate.AddToCell2("备注");
            return pdfTable;
        }
    }
}
