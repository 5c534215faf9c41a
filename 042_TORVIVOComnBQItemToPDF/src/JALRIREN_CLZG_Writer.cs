/*
 * Renders the provisional material and equipment unit-price table as its own section: a title, the
 * project name with its code in brackets, then a 13-column table filled from the ClzgMx elements
 * of globalCache.doc_temp. Execute sets the font on pdfGenerate before each element it creates. It
 * builds the header through InitHeader, appends one row per element and then a total row. Only
 * after that does it add the table to the section and call NewSectionPage. Cells are appended
 * through pdfGenerate in reading order, so the column spans of every row must add up to exactly
 * 13.
 */
using System;
using iTextSharp.text;
using iTextSharp.text.pdf;
using System.Xml;
using iTextSharp.text.xml.simpleparser;

namespace TORVIVO.ComnBQItemToPDF
{
    public class JALRIREN_CLZG_Writer : IReportWriter_JALRIREN
    {
        #region IReportWriter_JALRIREN 成员
        int IReportWriter_JALRIREN.Execute_Order { get {
            return 6;
        } }
        public void Execute(PDFGenerate pdfGenerate, GlobalCache globalCache)
        {


            Section bqfy = pdfGenerate.CreateSection("材料（工程设备）暂估单价及调整表", 1, globalCache.chap);
            pdfGenerate.SetFont("宋体", 18, Font.BOLD);
            pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, "材料（工程设备）暂估单价及调整表"), bqfy);
            pdfGenerate.SetFont("宋体", 9);
            Phrase phrase_GCMC = pdfGenerate.CreatePhrase("工程名称：");
            Chunk chunk_GCMC = pdfGenerate.CreateChunk(globalCache.DXGCMC + "(" + globalCache.DXGCBH + ")");
            pdfGenerate.AddInSection(pdfGenerate.AddChunk(phrase_GCMC, chunk_GCMC), bqfy);
            PdfPTable pdfTable = InitHeader(pdfGenerate);

            // Only ClzgMx children of Dwgcxx/Clzg are read; with none, the table holds the header
            // and a total row built from 0.
            XmlNodeList nodes_ZgMx = globalCache.doc_temp.SelectNodes("Dwgcxx/Clzg/ClzgMx");
            // Running sum of the raw Hj attributes; it is rounded only once, when the total row is
            // written.
            decimal je_together = 0;
            foreach (XmlNode node_ZgMx in nodes_ZgMx)
            {
                XmlElement element_ZgMx = (XmlElement)node_ZgMx;
                pdfGenerate.AddToCell2(element_ZgMx.GetAttribute("Xh"));
                pdfGenerate.AddToCell2(element_ZgMx.GetAttribute("Clbh"));
                pdfGenerate.AddToCell2_Left(element_ZgMx.GetAttribute("Mc") + " " + element_ZgMx.GetAttribute("Ggxh"), 1, 1);
                pdfGenerate.AddToCell2(element_ZgMx.GetAttribute("Dw"));


                // An empty Sl becomes 0; other text goes through Convert.ToDecimal, which throws
                // FormatException on non-numeric input and ends Execute. Decimal keeps the scale,
                // so "3.50" prints as 3.50.
                decimal Sl_dw = Convert.ToDecimal(element_ZgMx.GetAttribute("Sl") == "" ? "0" : element_ZgMx.GetAttribute("Sl"));
                // The quantity fills the 暂估 sub-column; the empty cell after it is the 确认
                // sub-column under the same 数量 heading.
                pdfGenerate.AddToCell2_Right(Sl_dw.ToString(), 1, 1);
                pdfGenerate.AddToCell2("");
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(element_ZgMx.GetAttribute("Dj")), 1, 1);
                // Hj is summed before formatting; an empty value counts as 0, while non-numeric
                // text throws.
                je_together += Convert.ToDecimal(element_ZgMx.GetAttribute("Hj") == "" ? "0" : element_ZgMx.GetAttribute("Hj"));
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(element_ZgMx.GetAttribute("Hj")), 1, 1);
                // These four blanks are the 确认 and 差额 unit-price and total-price columns, which
                // this report leaves empty.
                pdfGenerate.AddToCell2("");
                pdfGenerate.AddToCell2("");
                pdfGenerate.AddToCell2("");
                pdfGenerate.AddToCell2("");
                pdfGenerate.AddToCell2_Left(element_ZgMx.GetAttribute("Bz"),1,1);
            }
            // The label spans the first four columns. With three blanks, the total and five
            // trailing blanks, the row covers 4+3+1+5 = 13 columns and places the sum under 暂估 合价.
            pdfGenerate.AddToCell2("合计", 1, 4);
            pdfGenerate.AddToCell2("");
            pdfGenerate.AddToCell2("");
            pdfGenerate.AddToCell2("");
            // Math.Round uses banker's rounding by default, so a sum of 10.125 prints from 10.12
            // and one of 10.135 from 10.14.
            pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(je_together, 2).ToString()), 1, 1);
            pdfGenerate.AddToCell2("");
            pdfGenerate.AddToCell2("");
            pdfGenerate.AddToCell2("");
            pdfGenerate.AddToCell2("");
            pdfGenerate.AddToCell2("");
            pdfGenerate.AddInSection(pdfTable, bqfy);
            pdfGenerate.NewSectionPage(bqfy);
        }
        #endregion

        #region 初始化头部
        /// <summary>
        /// Builds the table and its single header row. The 13 relative widths sum to 30, so the
        /// name column gets 5/30 of the width. Four plain cells, four nested 2-column tables each
        /// spanning two outer columns, and 备注 give 4+8+1 = 13 cells.
        /// </summary>
        private static PdfPTable InitHeader(PDFGenerate pdfgenerate_0)
        {
            pdfgenerate_0.SetFont("宋体", 9);
            float[] headers = new float[] { 1, 3, 5, 2, 3,2,2,2,2,2, 2, 2, 2};
            // The two heading tiers sit in nested tables inside one outer row, so the single
            // header row set next repeats both tiers on each page.
            PdfPTable _pdfTable = pdfgenerate_0.CreatePDFTable(13, headers);
            //头行会动态分页
            _pdfTable.HeaderRows = 1;
            pdfgenerate_0.AddToCell2("序号");
            pdfgenerate_0.AddToCell2("材料编码");
            pdfgenerate_0.AddToCell2("材料(工程设备)名称、规格、型号");
            pdfgenerate_0.AddToCell2("计量单位");

            // Each nested table has a top cell spanning both its columns, such as 数量, over two
            // sub-headings, which produces the two-tier header.
            float[] widths_header1 = new float[] { 3, 2 };
            PdfPTable pdf_temp = pdfgenerate_0.CreatePDFTable(widths_header1);
            pdf_temp.AddCell(pdfgenerate_0.CreateCell2("数量", 1, 2));
            pdf_temp.AddCell(pdfgenerate_0.CreateCell2("暂估"));
            pdf_temp.AddCell(pdfgenerate_0.CreateCell2("确认"));
            pdfgenerate_0.AddToCell2(pdf_temp, 1, 2);

            widths_header1 = new float[] { 2,2 };
            pdf_temp = pdfgenerate_0.CreatePDFTable(widths_header1);
            pdf_temp.AddCell(pdfgenerate_0.CreateCell2("暂估（元）",1,2));
            pdf_temp.AddCell(pdfgenerate_0.CreateCell2("单价"));
            pdf_temp.AddCell(pdfgenerate_0.CreateCell2("合价"));
            pdfgenerate_0.AddToCell2(pdf_temp, 1, 2);

            widths_header1 = new float[] { 2, 2 };
            pdf_temp = pdfgenerate_0.CreatePDFTable(widths_header1);
            pdf_temp.AddCell(pdfgenerate_0.CreateCell2("确认（元）", 1, 2));
            pdf_temp.AddCell(pdfgenerate_0.CreateCell2("单价"));
            pdf_temp.AddCell(pdfgenerate_0.CreateCell2("合价"));
            pdfgenerate_0.AddToCell2(pdf_temp, 1, 2);

            widths_header1 = new float[] { 2, 2 };
            pdf_temp = pdfgenerate_0.CreatePDFTable(widths_header1);
            pdf_temp.AddCell(pdfgenerate_0.CreateCell2("差额±（元）", 1, 2));
            pdf_temp.AddCell(pdfgenerate_0.CreateCell2("单价"));
            pdf_temp.AddCell(pdfgenerate_0.CreateCell2("合价"));
            pdfgenerate_0.AddToCell2(pdf_temp, 1, 2);

            pdfgenerate_0.AddToCell2("备注");
            return _pdfTable;
        }
        #endregion
    }
}
