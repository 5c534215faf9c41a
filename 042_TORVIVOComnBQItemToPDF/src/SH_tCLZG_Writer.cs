/*
 * Renders a table of provisionally priced materials and equipment as one section under the chapter
 * held in globalCache.chap. Execute adds a bold title and a project-name line built from DXGCMC
 * and DXGCBH. It then asks InitHeader for a 13-column table with a two-level header, writes one
 * row per Dwgcxx/Clzg/ClzgMx element of globalCache.doc_temp, and ends with a total row. Cells are
 * appended through pdfGenerate in reading order, so every row must supply exactly thirteen cells
 * for the columns to stay aligned. The finished table goes into the section, and NewSectionPage is
 * called on that section last.
 */
using System;
using System.Xml;
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace TORVIVO.ComnBQItemToPDF
{
    public class SH_tCLZG_Writer : IReportWriter_SH
    {

        #region IReportWriter 成员

        /// <summary>
        /// Fixed value exposed only through the explicit interface implementation; the other
        /// writers shown here return 0, 3 and 13.
        /// </summary>
        int IReportWriter_SH.Execute_Order
        {
            get { return 6; }
        }

        public void Execute(PDFGenerate pdfGenerate, GlobalCache globalCache)
        {
            Section section = pdfGenerate.CreateSection("材料（工程设备）暂估单价及调整表", 1, globalCache.chap);

            pdfGenerate.SetFont("宋体", 18, Font.BOLD);
            Paragraph paragraph = pdfGenerate.CreateParagraph(1, "材料（工程设备）暂估单价及调整表");
            pdfGenerate.AddInSection(paragraph, section);

            pdfGenerate.SetFont("宋体", 9);
            Phrase phrase = pdfGenerate.CreatePhrase("工程名称：");
            Chunk chunk = pdfGenerate.CreateChunk(globalCache.DXGCMC + "(" + globalCache.DXGCBH + ")");
            pdfGenerate.AddInSection(pdfGenerate.AddChunk(phrase, chunk), section);

            // InitHeader has to run before the data loop, because the header cells must be
            // appended ahead of the data cells.
            PdfPTable table = InitHeader(pdfGenerate);

            XmlNodeList nodeList = globalCache.doc_temp.SelectNodes("Dwgcxx/Clzg/ClzgMx");
            // Sums the raw Hj values and is rounded only once, in the total row: two rows of
            // 10.004 give 20.008, which prints as 20.01, while each row prints its own unrounded
            // text.
            decimal je_total = 0;
            for (int i = 0; i < nodeList.Count; i++)
            {
                XmlNode node = nodeList[i];
                // The XPath path selects element nodes only, so this direct cast holds for every
                // item in nodeList.
                XmlElement ele = (XmlElement)node;

                pdfGenerate.AddToCell2(ele.GetAttribute("Xh"));
                pdfGenerate.AddToCell2(ele.GetAttribute("Clbh"));
                // Name and specification share one left-aligned cell, joined by a single space
                // even when Ggxh is empty.
                pdfGenerate.AddToCell2_Left(ele.GetAttribute("Mc") + " " + ele.GetAttribute("Ggxh"), 1, 1);
                pdfGenerate.AddToCell2(ele.GetAttribute("Dw"));
                // An absent or empty Sl counts as 0. Text that is not a decimal in the current
                // culture makes Convert.ToDecimal throw FormatException, which stops the whole
                // section.
                decimal Sl = Convert.ToDecimal(ele.GetAttribute("Sl") == "" ? "0" : ele.GetAttribute("Sl"));
                // Quantity is rounded to three places with Math.Round's default to-even rule, so
                // 2.0005 becomes 2.000 and 2.0015 becomes 2.002.
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(Sl, 3).ToString()), 1, 1);
                // The confirmed-quantity column stays blank; only the bid quantity is filled.
                pdfGenerate.AddToCell2("");
                // The unit price is passed as raw attribute text, without the rounding applied to
                // the quantity.
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(ele.GetAttribute("Dj")), 1, 1);
                je_total += Convert.ToDecimal(ele.GetAttribute("Hj") == "" ? "0" : ele.GetAttribute("Hj"));
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(ele.GetAttribute("Hj")), 1, 1);
                // The four confirmed and difference cells are left blank, giving thirteen cells
                // per row.
                pdfGenerate.AddToCell2("");
                pdfGenerate.AddToCell2("");
                pdfGenerate.AddToCell2("");            
                pdfGenerate.AddToCell2("");
                pdfGenerate.AddToCell2_Left(ele.GetAttribute("Bz"), 1, 1);
            }

            // The label covers the four identifying columns. With three blanks, the total and five
            // more blanks, the row again comes to thirteen columns.
            pdfGenerate.AddToCell2("合计", 1, 4);
            pdfGenerate.AddToCell2("");
            pdfGenerate.AddToCell2("");
            pdfGenerate.AddToCell2("");
            // Only the provisional total-amount column carries a sum; the confirmed and difference
            // columns have no data to total.
            pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(je_total, 2).ToString()), 1, 1);
            pdfGenerate.AddToCell2("");
            pdfGenerate.AddToCell2("");
            pdfGenerate.AddToCell2("");          
            pdfGenerate.AddToCell2("");          
            pdfGenerate.AddToCell2("");          
            pdfGenerate.AddInSection(table, section);

            //自动分页
            pdfGenerate.NewSectionPage(section);
        }

        #endregion
        /// <summary>
        /// 初始化PDF文档
        /// </summary>
        /// <returns>PdfPTable对象</returns>
        private static PdfPTable InitHeader(PDFGenerate pdfgenerate_0)
        {
            #region "初始化PDF文档的格式"
            pdfgenerate_0.SetFont("宋体", 9);
            //创建13列表格
            float[] widths = new float[] { 1f, 3f, 5f, 2f, 2f, 2f, 2f, 2f, 2f, 2f, 2f, 2f,2f };
            PdfPTable table = pdfgenerate_0.CreatePDFTable(13, widths);
            // The whole two-level header is one outer row because the grouped headings live in
            // nested tables, so iText repeats this single header row on every page the table
            // spans.
            table.HeaderRows = 1;
            //表格头结构

            pdfgenerate_0.AddToCell2("序号");
            pdfgenerate_0.AddToCell2("材料编码");
            pdfgenerate_0.AddToCell2("材料(工程设备)名称、规格、型号");
            pdfgenerate_0.AddToCell2("计量单位");
            widths = new float[] { 2f, 2f};

            PdfPTable table_1 = pdfgenerate_0.CreatePDFTable(widths);
            // The nested table's top cell carries the group name across both of its columns, with
            // the two sub-headings beneath it; the three groups that follow repeat this layout.
            table_1.AddCell(pdfgenerate_0.CreateCell2("数量", 1, 2));
            table_1.AddCell(pdfgenerate_0.CreateCell2("投标"));
            table_1.AddCell(pdfgenerate_0.CreateCell2("确认"));

            // Each two-level header group spans two outer columns: 4 single columns plus 4 pairs
            // plus the note column gives 13 cells.
            pdfgenerate_0.AddToCell2(table_1, 1, 2);           

            widths = new float[] { 2f, 2f};

            PdfPTable table_2 = pdfgenerate_0.CreatePDFTable(widths);
            table_2.AddCell(pdfgenerate_0.CreateCell2("暂估（元）", 1, 2));
            table_2.AddCell(pdfgenerate_0.CreateCell2("单价"));
            table_2.AddCell(pdfgenerate_0.CreateCell2("合价"));
            
            pdfgenerate_0.AddToCell2(table_2, 1, 2);

            widths = new float[] { 2f, 2f};      

            PdfPTable table_3 = pdfgenerate_0.CreatePDFTable(widths);
            table_3.AddCell(pdfgenerate_0.CreateCell2("确认（元）", 1, 2));
            table_3.AddCell(pdfgenerate_0.CreateCell2("单价"));
            table_3.AddCell(pdfgenerate_0.CreateCell2("合价"));
           
            pdfgenerate_0.AddToCell2(table_3, 1, 2);

            widths = new float[] { 2f, 2f};

            PdfPTable table_4 = pdfgenerate_0.CreatePDFTable(widths);
            table_4.AddCell(pdfgenerate_0.CreateCell2("差额±（元）", 1, 2));
            table_4.AddCell(pdfgenerate_0.CreateCell2("单价"));
            table_4.AddCell(pdfgenerate_0.CreateCell2("合价"));
            
            pdfgenerate_0.AddToCell2(table_4, 1, 2);

            pdfgenerate_0.AddToCell2("备注");
            #endregion
            return table;
        }
    }
}
