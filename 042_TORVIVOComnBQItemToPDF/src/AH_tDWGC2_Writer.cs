/*
 * Builds the summary section for one unit project under globalCache.chap; with Execute_Order 0 it
 * runs first among the sorted writers. Rows come from the FywjMx elements of globalCache.doc_temp
 * in two passes: rows whose Fyxlb is not "6" become detail lines, then rows with Fyxlb "6" become
 * total lines. Cells are added through pdfGenerate without naming the table, so InitHeader's
 * header cells must come first and each row's cells must follow column order.
 */
using System;
using iTextSharp.text;
using iTextSharp.text.pdf;
using System.Xml;

namespace TORVIVO.ComnBQItemToPDF
{
    public class AH_tDWGC2_Writer : IReportWriter_AH
    {
        int IReportWriter_AH.Execute_Order
        {
            get { return 0; }
        }

        public void Execute(PDFGenerate pdfGenerate, GlobalCache globalCache)
        {
            Section childSection = pdfGenerate.CreateSection("单位工程最高投标限价汇总表", 1, globalCache.chap);
            pdfGenerate.SetFont("宋体", 18, 1);
            pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, "单位工程最高投标限价汇总表"), childSection);
            pdfGenerate.SetFont("宋体", 9);
            Phrase workNamePhrase = pdfGenerate.CreatePhrase("工程名称：");
            Chunk workNameChunk = pdfGenerate.CreateChunk(globalCache.DXGCMC + "(" + globalCache.DXGCBH + ")");

            pdfGenerate.AddInSection(pdfGenerate.AddChunk(workNamePhrase, workNameChunk), childSection); ;

            PdfPTable pdfTable = InitHeader(pdfGenerate);

            XmlNodeList Xmxx_list = globalCache.doc_temp.SelectNodes("Dwgcxx/Fywj/FywjMx");

            foreach (XmlNode node in Xmxx_list)
            {
                XmlElement TXmxx = (XmlElement)node;
                // Fyxlb "6" rows are held back here for the second loop, so they land below every
                // detail line.
                if (TXmxx.GetAttribute("Fyxlb") == "6") continue;
                pdfGenerate.AddToCell2(TXmxx.GetAttribute("Xh"));
                pdfGenerate.AddToCell2_Left(TXmxx.GetAttribute("Mc"), 1, 1);
                // An empty attribute parses as 0, while any other non-numeric text makes
                // Convert.ToDecimal throw out of Execute.
                decimal je = Convert.ToDecimal(TXmxx.GetAttribute("Je") == "" ? "0" : TXmxx.GetAttribute("Je"));
                decimal zgj = Convert.ToDecimal(TXmxx.GetAttribute("Zgj") == "" ? "0" : TXmxx.GetAttribute("Zgj"));
                // Math.Round uses banker's rounding by default, so 12.345 shows as 12.34 and
                // 12.355 as 12.36.
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(je, 2).ToString()), 1, 1);
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(zgj, 2).ToString()), 1, 1);
            }

            foreach (XmlNode node in Xmxx_list)
            {
                XmlElement TXmxx = (XmlElement)node;
                if (TXmxx.GetAttribute("Fyxlb") != "6") continue;
                // The label spans two columns, so with the two amounts it fills the four-column
                // row. Several Fyxlb "6" rows give several total lines, and none gives no total
                // line.
                pdfGenerate.AddToCell2("工程造价=1+2+3+4+5", 1, 2);
                decimal je = Convert.ToDecimal(TXmxx.GetAttribute("Je") == "" ? "0" : TXmxx.GetAttribute("Je"));
                decimal zgj = Convert.ToDecimal(TXmxx.GetAttribute("Zgj") == "" ? "0" : TXmxx.GetAttribute("Zgj"));
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(je, 2).ToString()), 1, 1);
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(zgj, 2).ToString()), 1, 1);
            }

            pdfGenerate.AddInSection(pdfTable, childSection);
            pdfGenerate.NewSectionPage(childSection);
        }

        private PdfPTable InitHeader(PDFGenerate pdfGenerate)
        {
            // Column ratio is 1:5:2:2, and HeaderRows = 1 makes iTextSharp repeat the header row
            // on each page the table spills onto.
            float[] widths = new float[] { 1f, 5f, 2f, 2f };
            PdfPTable pdfTable = pdfGenerate.CreatePDFTable(4, widths);
            pdfTable.HeaderRows = 1;
            pdfGenerate.SetFont("宋体", 9);
            pdfGenerate.AddToCell2("序号");
            pdfGenerate.AddToCell2("汇总内容");
            pdfGenerate.AddToCell2("金额(元)");
            pdfGenerate.AddToCell2("其中：材料、设备暂估价（元）");
            return pdfTable;
        }
    }
}
