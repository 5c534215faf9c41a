/*
 * Adds the general contracting service fee section, Execute_Order 11, under globalCache.chap. Each
 * ZcbfwfMx of globalCache.doc_temp gives a six-cell row of number, name, project value, service
 * content, rate and amount. The Je values of all rows are summed for the total row.
 */
using System;
using iTextSharp.text;
using iTextSharp.text.pdf;
using System.Xml;

namespace TORVIVO.ComnBQItemToPDF
{
    public class AH_tZCBFWF_Writer : IReportWriter_AH
    {
        int IReportWriter_AH.Execute_Order
        {
            get { return 11; }
        }

        public void Execute(PDFGenerate pdfGenerate, GlobalCache globalCache)
        {
            Section childSection = pdfGenerate.CreateSection("总承包服务费计价表", 1, globalCache.chap);
            pdfGenerate.SetFont("宋体", 18, 1);
            pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, "总承包服务费计价表"), childSection);
            pdfGenerate.SetFont("宋体", 9);
            Phrase workNamePhrase = pdfGenerate.CreatePhrase("工程名称：");
            Chunk workNameChunk = pdfGenerate.CreateChunk(globalCache.DXGCMC + "(" + globalCache.DXGCBH + ")");
            pdfGenerate.AddInSection(pdfGenerate.AddChunk(workNamePhrase, workNameChunk), childSection); ;

            PdfPTable pdfTable = InitHeader(pdfGenerate);

            XmlNodeList Xmxx_list = globalCache.doc_temp.SelectNodes("Dwgcxx/Zcbfwf/ZcbfwfMx");

            decimal totalprice = 0;

            for (int i = 0; i < Xmxx_list.Count; i++)
            {
                XmlNode Xmxx = Xmxx_list[i];
                XmlElement TXmxx = (XmlElement)Xmxx;
                pdfGenerate.AddToCell2(TXmxx.GetAttribute("Xh"));
                pdfGenerate.AddToCell2_Left(TXmxx.GetAttribute("Mc"),1,1);
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(TXmxx.GetAttribute("Xmjz")), 1, 1);
                pdfGenerate.AddToCell2_Left(TXmxx.GetAttribute("Fwnr"), 1, 1);
                // The rate cell goes through ConvertFl_With0_100, while the money cells use
                // ConvertJE_ContainsResult_0.
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertFl_With0_100(TXmxx.GetAttribute("Fl")), 1, 1);
                // Every row counts toward the total; an empty Je counts as 0, and other
                // non-numeric text throws out of Execute.
                totalprice+=Convert.ToDecimal(TXmxx.GetAttribute("Je") == "" ? "0" : TXmxx.GetAttribute("Je"));
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(TXmxx.GetAttribute("Je")), 1, 1);
            }
            // The label spans five columns, leaving only the amount column for the total.
            pdfGenerate.AddToCell2("合计", 1, 5);
            // AwayFromZero differs from the default banker's rounding the other writers use, so
            // 10.125 becomes 10.13 here rather than 10.12.
            pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(totalprice, 2, MidpointRounding.AwayFromZero).ToString()), 1, 1);
            pdfGenerate.AddInSection(pdfTable, childSection);
            pdfGenerate.NewSectionPage(childSection);
        }

        private static PdfPTable InitHeader(PDFGenerate pdfGenerate)
        {
            pdfGenerate.SetFont("宋体", 9);
            // The table has six columns in ratio 1:4:2:2:2:2, and HeaderRows = 1 repeats the
            // header on each page.
            float[] widths = new float[] { 1f, 4f, 2f, 2f, 2f, 2f };
            PdfPTable pdfTable = pdfGenerate.CreatePDFTable(6, widths);
            pdfTable.HeaderRows = 1;

            pdfGenerate.AddToCell2("序号");
            pdfGenerate.AddToCell2("项目名称");
            pdfGenerate.AddToCell2("项目价值(元)");
            pdfGenerate.AddToCell2("服务内容");
            pdfGenerate.AddToCell2("费率(%)");
            pdfGenerate.AddToCell2("金额(元)");
            return pdfTable;
        }
    }

}
