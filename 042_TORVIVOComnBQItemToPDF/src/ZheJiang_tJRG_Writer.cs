/*
 * Builds the day-work pricing section (计日工表) of the PDF report from the Dwgcxx/Jrg/JrgBt nodes of
 * globalCache.doc_temp. Execute writes a title and a project-name line, then calls InitHeader to
 * start an eight-column table. It then adds cells through pdfGenerate strictly left to right, so
 * every row must supply exactly eight column slots. Nodes with Lb 1, 2 or 3 print a heading row,
 * one row per child item and a subtotal row, while Lb 4 nodes print a single amount row. All
 * subtotals and Lb 4 amounts feed one running total, printed as the last row before the table is
 * placed in the section.
 */
namespace TORVIVO.ComnBQItemToPDF
{
    using iTextSharp.text;
    using iTextSharp.text.pdf;
    using System;    
    using System.Xml;

    public class ZheJiang_tJRG_Writer : IReportWriter_ZJ
    {
        /// <summary>
        /// Fixed position of this writer among the IReportWriter_ZJ implementations; the writers
        /// shown here use 4, 5, 7, 8, 9 and 11. Because the implementation is explicit, the value
        /// can only be read through an IReportWriter_ZJ reference.
        /// </summary>
        int IReportWriter_ZJ.Execute_Order
        {
            get
            {
                return 8;
            }
        }

        public void Execute(PDFGenerate pdfGenerate, GlobalCache globalCache)
        {
            // Created under globalCache.chap, the same chapter object every writer shown here
            // uses, so this report becomes one section of that chapter.
            Section section = pdfGenerate.CreateSection("计日工表", 1, globalCache.chap);            
            pdfGenerate.SetFont("宋体", 18f, 1);
            pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, "计日工表"), section);
            // Set back to 9 point before the project-name line and the table are built; the
            // 18-point setting is used for the title only.
            pdfGenerate.SetFont("宋体", 9f);
            Phrase text = pdfGenerate.CreatePhrase("工程名称：");
            // Name followed by code in parentheses, e.g. DXGCMC "A" and DXGCBH "B" give "A(B)".
            Chunk element = pdfGenerate.CreateChunk((globalCache.DXGCMC + "(" + globalCache.DXGCBH + ")"));
            pdfGenerate.AddInSection(pdfGenerate.AddChunk(text, element), section);
            // Must run before any row cells are added: the cell calls below name no table, so they
            // depend on the table created here with its header row already filled.
            PdfPTable table2 = InitHeader(pdfGenerate);
            //将报价项目加入到PDF报表中
            XmlNodeList selectNodes = globalCache.doc_temp.SelectNodes("Dwgcxx/Jrg/JrgBt");
            // Grand total of all subtotals and Lb 4 amounts; it is kept unrounded and rounded only
            // once, at the 总计 row.
            decimal num = 0M;
            for (int i = 0; i < selectNodes.Count; i++)
            {
                XmlNode node = selectNodes[i];
                XmlElement de = (XmlElement)node;
                // Per-node subtotals for the three categories, with num6 holding the current
                // child's quantity. They are declared inside the loop, so each node starts from
                // zero and only the branch's own variable is used.
                decimal num2 = 0M;
                decimal num3 = 0M;
                decimal num4 = 0M;
                decimal num6 = 0M;
                // Lb selects the layout. Any value other than "1" to "4", including a missing
                // attribute (read as ""), adds no cells for that node and nothing to the total.
                if (de.GetAttribute("Lb").ToString() == "1")
                {
                    pdfGenerate.AddToCell2(de.GetAttribute("Xh"));
                    pdfGenerate.AddToCell2_Left(de.GetAttribute("Mc"), 1, 1);
                    // Six blanks fill columns 3 to 8, so the category heading row (number and name
                    // only) still takes exactly eight cells.
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2("");
                    // Each child must be an element; the cast below throws InvalidCastException on
                    // a comment or text child.
                    foreach (XmlNode node7 in node.ChildNodes)
                    {
                        XmlElement element4 = (XmlElement)node7;
                        pdfGenerate.AddToCell2(element4.GetAttribute("Xh"));
                        pdfGenerate.AddToCell2_Left(element4.GetAttribute("Mc"), 1, 1);
                        pdfGenerate.AddToCell2(element4.GetAttribute("Dw"));
                        // An empty Zdsl reads as 0. Any other non-numeric text makes
                        // Convert.ToDecimal throw FormatException, which stops the whole report.
                        // Parsing follows the current culture.
                        num6 = Convert.ToDecimal((element4.GetAttribute("Zdsl")) == "" ? "0" : element4.GetAttribute("Zdsl"));
                        // Quantity is rounded to three places for display, e.g. 1.23456 shows as
                        // 1.235. It fills 暂定数量, and the blank cell after it leaves 实际数量 empty.
                        pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(num6,3).ToString()), 1, 1);
                        pdfGenerate.AddToCell2("");
                        // Unit price is shown as the raw attribute text, with no rounding here.
                        pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(element4.GetAttribute("Zhdj")), 1, 1);
                        // The line amount is summed unrounded. An empty Zhhj counts as 0 but still
                        // gets its own display cell, formatted from the empty string.
                        num2 += Convert.ToDecimal((element4.GetAttribute("Zhhj")) == "" ? "0" : element4.GetAttribute("Zhhj"));
                        // Zhhj fills the 暂定 amount column, and the trailing blank leaves the 实际
                        // amount column empty.
                        pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(element4.GetAttribute("Zhhj")), 1, 1);
                        pdfGenerate.AddToCell2("");
                    }
                    // The label spans six columns, so the subtotal lands under the same 暂定 amount
                    // column as the child rows.
                    pdfGenerate.AddToCell2("人工小计", 1, 6);
                    num += num2;                    
                    // Math.Round without a mode uses banker's rounding: children 10.005 and 2.5
                    // sum to 12.505, which displays as 12.50, not 12.51.
                    pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(num2,2).ToString()), 1, 1);
                    pdfGenerate.AddToCell2("");                    
                }
                else if (de.GetAttribute("Lb").ToString() == "2")
                {
                    // Same layout as the Lb 1 branch; only the subtotal variable (num3) and the
                    // label 材料小计 differ.
                    pdfGenerate.AddToCell2(de.GetAttribute("Xh"));
                    pdfGenerate.AddToCell2_Left(de.GetAttribute("Mc"), 1, 1);
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2("");
                    foreach (XmlNode node8 in node.ChildNodes)
                    {
                        XmlElement element5 = (XmlElement)node8;
                        pdfGenerate.AddToCell2(element5.GetAttribute("Xh"));
                        pdfGenerate.AddToCell2_Left(element5.GetAttribute("Mc"), 1, 1);
                        pdfGenerate.AddToCell2(element5.GetAttribute("Dw"));
                        num6 = Convert.ToDecimal((element5.GetAttribute("Zdsl")) == "" ? "0" : element5.GetAttribute("Zdsl"));
                        pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(num6,3).ToString()), 1, 1);
                        pdfGenerate.AddToCell2("");
                        pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(element5.GetAttribute("Zhdj")), 1, 1);
                        num3 += Convert.ToDecimal((element5.GetAttribute("Zhhj")) == "" ? "0" : element5.GetAttribute("Zhhj"));
                        pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(element5.GetAttribute("Zhhj")), 1, 1);
                        pdfGenerate.AddToCell2("");
                    }
                    pdfGenerate.AddToCell2("材料小计", 1, 6);
                    num += num3;
                    pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(num3, 2).ToString()), 1, 1);
                    pdfGenerate.AddToCell2("");
                }
                else if (de.GetAttribute("Lb").ToString() == "3")
                {
                    // Same layout again, summing into num4 under the label 机械小计.
                    pdfGenerate.AddToCell2(de.GetAttribute("Xh"));
                    pdfGenerate.AddToCell2_Left(de.GetAttribute("Mc"), 1, 1);
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2("");
                    foreach (XmlNode node9 in node.ChildNodes)
                    {
                        XmlElement element6 = (XmlElement)node9;
                        pdfGenerate.AddToCell2(element6.GetAttribute("Xh"));
                        pdfGenerate.AddToCell2_Left(element6.GetAttribute("Mc"), 1, 1);
                        pdfGenerate.AddToCell2(element6.GetAttribute("Dw"));
                        num6 = Convert.ToDecimal((element6.GetAttribute("Zdsl")) == "" ? "0" : element6.GetAttribute("Zdsl"));
                        pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0( Math.Round(num6,3).ToString()), 1, 1);                        
                        pdfGenerate.AddToCell2("");
                        pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(element6.GetAttribute("Zhdj")), 1, 1);
                        num4 += Convert.ToDecimal((element6.GetAttribute("Zhhj")) == "" ? "0" : element6.GetAttribute("Zhhj"));
                        pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(element6.GetAttribute("Zhhj")), 1, 1);
                        pdfGenerate.AddToCell2("");
                    }
                    pdfGenerate.AddToCell2("机械小计", 1, 6);
                    num += num4;                    
                    pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(num4,2).ToString()), 1, 1);
                    pdfGenerate.AddToCell2("");
                }
                else if (de.GetAttribute("Lb").ToString() == "4")
                {
                    // Lb 4 nodes read no children. Number and name are joined with "、" into one
                    // cell spanning six columns, e.g. Xh "4" and Mc "X" give "4、X".
                    pdfGenerate.AddToCell2_Left(de.GetAttribute("Xh")+ "、" +de.GetAttribute("Mc"),1,6);
                    // Je goes straight into the grand total with no subtotal row; an empty Je
                    // counts as 0.
                    num += Convert.ToDecimal((de.GetAttribute("Je")) == "" ? "0" : de.GetAttribute("Je"));
                    pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(de.GetAttribute("Je")), 1, 1);
                    pdfGenerate.AddToCell2("");
                }
            }
            // The closing row uses the same six-column label span. The grand total is rounded to
            // two places with banker's rounding.
            pdfGenerate.AddToCell2("总计",1,6);
            pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(num,2).ToString()), 1, 1);
            pdfGenerate.AddToCell2("");

            // The table is added to the section only after every row, including the total, has
            // been filled.
            pdfGenerate.AddInSection(table2,section);

            //最后开启新的一页，准备写后面的报表
            pdfGenerate.NewSectionPage(section);
        }
        
        /// <summary>
        /// Creates the eight-column table and fills its header row: six plain headings plus a
        /// nested table covering the last two columns. The relative widths 1:4:2:2:2:2:2:2 give the
        /// item name 4/17 of the table width. HeaderRows = 1 makes iTextSharp repeat that row on
        /// each page the table runs onto.
        /// </summary>
        private static PdfPTable InitHeader(PDFGenerate pdfgenerate_0)
        {
            pdfgenerate_0.SetFont("宋体", 9f);
            float[] widths = new float[] { 1f, 4f, 2f, 2f, 2f, 2f, 2f, 2f };
            PdfPTable table = pdfgenerate_0.CreatePDFTable(8, widths);
            table.HeaderRows = 1;
            pdfgenerate_0.AddToCell2("编号");
            pdfgenerate_0.AddToCell2("项目名称");
            pdfgenerate_0.AddToCell2("单位");
            pdfgenerate_0.AddToCell2("暂定数量");
            pdfgenerate_0.AddToCell2("实际数量");
            pdfgenerate_0.AddToCell2("综合单价(元)");
            widths = new float[] { 2f, 2f };
            // Inner table with two equal columns, matching the two width-2 outer columns it will
            // cover.
            PdfPTable main = pdfgenerate_0.CreatePDFTable(widths);            
            // The top cell spans both inner columns, and 暂定 and 实际 then form a second inner row.
            // The outer header therefore shows a two-level heading over the amount columns.
            main.AddCell(pdfgenerate_0.CreateCell2("合价（元）",1,2));
            main.AddCell(pdfgenerate_0.CreateCell2("暂定"));
            main.AddCell(pdfgenerate_0.CreateCell2("实际"));            
            // Added with a two-column span, bringing the header row to 6 + 2 = 8 columns.
            pdfgenerate_0.AddToCell2(main,1,2);            
            return table;
        }          
    }
}
