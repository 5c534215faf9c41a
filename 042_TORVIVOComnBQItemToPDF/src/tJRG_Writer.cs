/*
 * Builds the day-work section of the PDF from the Jrg part of the cached XML: a bold title, a
 * project-name line, then an eight-column table whose header InitHeader creates before any row is
 * written. Each JrgBt element becomes a group. Lb 1, 2 and 3 each print a heading row, one row per
 * child item and a subtotal row, while Lb 4 prints a single line carrying its own amount. The
 * subtotals and the Lb 4 amounts add into one grand total, which is printed last. Cells are added
 * through pdfGenerate without naming a table, so the order of the calls decides where every cell
 * lands.
 */
using iTextSharp.text.pdf;
using iTextSharp.text;
using System;
using System.Xml;
namespace TORVIVO.ComnBQItemToPDF
{
    public class tJRG_Writer : IReportWriter_JS
    {

        #region IReportWriter Members

        /// <summary>
        /// Fixed value 8 returned through the interface; the other writers in this set return 4, 5,
        /// 7, 9 and 11.
        /// </summary>
        int IReportWriter_JS.Execute_Order
        {
            get { return 8; }
        }

        public void Execute(PDFGenerate pdfGenerate, GlobalCache globalCache)
        {

            // Nested under globalCache.chap. Every later paragraph and the table go into this
            // section, which is also the one passed to NewSectionPage at the end.
            Section chapJZ_QZ = pdfGenerate.CreateSection("计日工表", 1, globalCache.chap);

            // pdfGenerate keeps the chosen font between calls. The title is therefore created
            // after switching to 18-point bold, and the switch back to 9 has to come before the
            // body text.
            pdfGenerate.SetFont("宋体", 18, Font.BOLD);
            pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, "计日工表"), chapJZ_QZ);

            pdfGenerate.SetFont("宋体", 9);
          
            // Project line: for example, DXGCMC "A" and DXGCBH "01" print as 工程名称：A(01).
            pdfGenerate.AddInSection(pdfGenerate.AddChunk(pdfGenerate.CreatePhrase("工程名称："), pdfGenerate.CreateChunk(globalCache.DXGCMC + "(" + globalCache.DXGCBH + ")")), chapJZ_QZ);
            // Must run before any row cell is added, because AddToCell2 takes no table argument
            // and the header cells have to come first.
            PdfPTable tHeader = InitHeader(pdfGenerate);
            // If nothing matches, the loop is skipped and only the 总计 row follows, carrying a
            // total of 0.
            XmlNodeList xnl = globalCache.doc_temp.SelectNodes("Dwgcxx/Jrg/JrgBt");
            // Grand total across all groups. It stays unrounded until the 总计 row, so rounding is
            // applied only once.
            decimal zj = 0;//总计
            for (int i = 0; i < xnl.Count; i++)
            {
                XmlNode xn = xnl[i];
                XmlElement new_node_xe = (XmlElement)xn;
                // Only one of these three accumulators is used in a given pass, chosen by Lb, and
                // each restarts at 0 for every JrgBt.
                decimal rgje = 0;//人工合计
                decimal clje = 0;//材料合计
                decimal jxje = 0;//机械合计
                // Lb is compared as text, so "01" or " 1" match no branch. Any value other than 1
                // to 4 leaves the element out of both the table and the totals.
                if (new_node_xe.GetAttribute("Lb").ToString() == "1")//人工表头
                {
                    // Heading row: number and name, then six empty cells so the row fills all
                    // eight columns before the items start.
                    pdfGenerate.AddToCell2(new_node_xe.GetAttribute("Xh"));
                    pdfGenerate.AddToCell2_Left(new_node_xe.GetAttribute("Mc"), 1, 1);
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2("");
                    // Iterates every child node. The cast below throws InvalidCastException if the
                    // group holds anything other than elements, such as an XML comment.
                    foreach (XmlNode xn_tem in xn.ChildNodes)
                    {
                        XmlElement new_node_xe_tem = (XmlElement)xn_tem;
                        pdfGenerate.AddToCell2(new_node_xe_tem.GetAttribute("Xh"));
                        pdfGenerate.AddToCell2_Left(new_node_xe_tem.GetAttribute("Mc"), 1, 1);
                        pdfGenerate.AddToCell2(new_node_xe_tem.GetAttribute("Dw"));//单位
                        // A missing or empty Zdsl (GetAttribute gives "") is read as 0.
                        // Non-numeric text makes Convert.ToDecimal throw FormatException, and
                        // parsing follows the current culture.
                        decimal result_sl = System.Convert.ToDecimal(new_node_xe_tem.GetAttribute("Zdsl") == "" ? "0" : new_node_xe_tem.GetAttribute("Zdsl"));//系统上不应该有零的，，为了导表更好而已，，，正规的导表导入应该不会有零，除非用工具生成的
                        // The quantity is shown to three decimals, e.g. 12.34567 becomes 12.346.
                        // Math.Round on decimal rounds halves to even, so 0.0005 becomes 0.000.
                        pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(result_sl, 3).ToString()), 1, 1);//暂定数量
                        pdfGenerate.AddToCell2("");//实际数量
                        // The unit price is passed as the raw attribute text, without parsing or
                        // rounding.
                        pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(new_node_xe_tem.GetAttribute("Zhdj")), 1, 1);//综合单价
                        // The subtotal adds the unrounded amounts, while each item cell shows its
                        // raw text. For example, 10.004 and 20.004 give 30.008, which is printed
                        // later as 30.01.
                        rgje += System.Convert.ToDecimal(new_node_xe_tem.GetAttribute("Zhhj") == "" ? "0" : new_node_xe_tem.GetAttribute("Zhhj"));
                        // The amount lands in the seventh column, under the 暂定 half of the nested
                        // 合价 header. The next call leaves the 实际 half blank.
                        pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(new_node_xe_tem.GetAttribute("Zhhj")), 1, 1);//结算金额
                        pdfGenerate.AddToCell2("");
                    }
                    // Passed 6 as its last argument, the label stands in for six cells, leaving
                    // the subtotal and a blank to complete the eight columns.
                    pdfGenerate.AddToCell2("人工小计", 1, 6);
                    // Added unrounded; the rounding below affects only the printed subtotal.
                    zj += rgje;
                    // Two decimals, halves to even: 30.005 prints from 30.00 and 30.015 from
                    // 30.02.
                    pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(rgje, 2).ToString()), 1, 1);
                    pdfGenerate.AddToCell2("");
                       
                   
                }
                else if (new_node_xe.GetAttribute("Lb").ToString() == "2")//材料表头
                {
                    // Same layout as the labour group, with the items summed into clje. The three
                    // branches differ only in the accumulator and the subtotal label.
                    pdfGenerate.AddToCell2(new_node_xe.GetAttribute("Xh"));
                    pdfGenerate.AddToCell2_Left(new_node_xe.GetAttribute("Mc"), 1, 1);
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2("");
                    foreach (XmlNode xn_tem in xn.ChildNodes)
                    {
                        XmlElement new_node_xe_tem = (XmlElement)xn_tem;
                        pdfGenerate.AddToCell2(new_node_xe_tem.GetAttribute("Xh"));
                        pdfGenerate.AddToCell2_Left(new_node_xe_tem.GetAttribute("Mc"), 1, 1);
                        pdfGenerate.AddToCell2(new_node_xe_tem.GetAttribute("Dw"));//单位
                        decimal result_sl = System.Convert.ToDecimal(new_node_xe_tem.GetAttribute("Zdsl") == "" ? "0" : new_node_xe_tem.GetAttribute("Zdsl"));//系统上不应该有零的，，为了导表更好而已，，，正规的导表导入应该不会有零，除非用工具生成的
                        pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(result_sl, 3).ToString()), 1, 1);//暂定数量
                        pdfGenerate.AddToCell2("");//实际数量
                        pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(new_node_xe_tem.GetAttribute("Zhdj")), 1, 1);//综合单价
                        clje += System.Convert.ToDecimal(new_node_xe_tem.GetAttribute("Zhhj") == "" ? "0" : new_node_xe_tem.GetAttribute("Zhhj"));
                        pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(new_node_xe_tem.GetAttribute("Zhhj")), 1, 1);//结算金额
                        pdfGenerate.AddToCell2("");
                    }
                    pdfGenerate.AddToCell2("材料小计", 1, 6);
                    zj += clje;
                    pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(clje, 2).ToString()), 1, 1);
                    pdfGenerate.AddToCell2("");
                }
                else if (new_node_xe.GetAttribute("Lb").ToString() == "3")//机械表头
                {
                    // Machinery group; its items are summed into jxje and labelled 机械小计.
                    pdfGenerate.AddToCell2(new_node_xe.GetAttribute("Xh"));
                    pdfGenerate.AddToCell2_Left(new_node_xe.GetAttribute("Mc"), 1, 1);
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2("");
                    foreach (XmlNode xn_tem in xn.ChildNodes)
                    {
                        XmlElement new_node_xe_tem = (XmlElement)xn_tem;
                        pdfGenerate.AddToCell2(new_node_xe_tem.GetAttribute("Xh"));
                        pdfGenerate.AddToCell2_Left(new_node_xe_tem.GetAttribute("Mc"), 1, 1);
                        pdfGenerate.AddToCell2(new_node_xe_tem.GetAttribute("Dw"));//单位
                        decimal result_sl = System.Convert.ToDecimal(new_node_xe_tem.GetAttribute("Zdsl") == "" ? "0" : new_node_xe_tem.GetAttribute("Zdsl"));//系统上不应该有零的，，为了导表更好而已，，，正规的导表导入应该不会有零，除非用工具生成的
                        pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(result_sl, 3).ToString()), 1, 1);//暂定数量
                        pdfGenerate.AddToCell2("");//实际数量
                        pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(new_node_xe_tem.GetAttribute("Zhdj")), 1, 1);//综合单价
                        jxje += System.Convert.ToDecimal(new_node_xe_tem.GetAttribute("Zhhj") == "" ? "0" : new_node_xe_tem.GetAttribute("Zhhj"));
                        pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(new_node_xe_tem.GetAttribute("Zhhj")), 1, 1);//结算金额
                        pdfGenerate.AddToCell2("");
                    }
                    pdfGenerate.AddToCell2("机械小计", 1, 6);
                    zj += jxje;
                    pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(jxje, 2).ToString()), 1, 1);
                    pdfGenerate.AddToCell2("");
                }
                else if (new_node_xe.GetAttribute("Lb").ToString() == "4")
                {
                    // Lb 4 has no items. Number and name are joined with "、" across six columns,
                    // e.g. Xh "4" and Mc "X" print as "4、X".
                    pdfGenerate.AddToCell2_Left(new_node_xe.GetAttribute("Xh") + "、" + new_node_xe.GetAttribute("Mc"), 1, 6);
                    // Je counts straight into the grand total with no subtotal; an empty Je counts
                    // as 0.
                    zj += System.Convert.ToDecimal(new_node_xe.GetAttribute("Je") == "" ? "0" : new_node_xe.GetAttribute("Je"));
                    pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(new_node_xe.GetAttribute("Je")), 1, 1);
                    pdfGenerate.AddToCell2("");
                }
            }
            // Printed after all groups, so it sums every subtotal and every Lb 4 amount, e.g. 100
            // + 50.5 + 20 gives 170.5.
            pdfGenerate.AddToCell2("总计", 1, 6);
            pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(zj, 2).ToString()), 1, 1);
            pdfGenerate.AddToCell2("");
            // The table goes into the section only after its last row, so every row written above
            // is part of it.
            pdfGenerate.AddInSection(tHeader, chapJZ_QZ);

          



            pdfGenerate.NewSectionPage(chapJZ_QZ);
        }
        /// <summary>
        /// 初始化表头。返回表格主体对象
        /// </summary>
        /// <param name="pdfGenerate">PDF生成对象</param>
        private static PdfPTable InitHeader(PDFGenerate pdfGenerate)
        {
            
            // Sets 9-point before the header cells are created, whatever font the caller left in
            // place.
            pdfGenerate.SetFont("宋体", 9);

            // Eight relative widths summing to 17, so the name column takes 4/17 of the table
            // width and most others 2/17.
            float[] widths = new float[] { 1f, 4f, 2f, 2f, 2f, 2f, 2f, 2f };
            PdfPTable pDFTable = pdfGenerate.CreatePDFTable(8, widths);
            // iTextSharp repeats this first row, including the nested 合价 table, on each page the
            // table spills onto.
            pDFTable.HeaderRows = 1;

            // Six single header cells come first, then the nested table covering the last two
            // columns.
            pdfGenerate.AddToCell2("编号");
            pdfGenerate.AddToCell2("项目名称");
            pdfGenerate.AddToCell2("单位");
            pdfGenerate.AddToCell2("暂定数量");
            pdfGenerate.AddToCell2("实际数量");
            pdfGenerate.AddToCell2("综合单价(元)");
            widths = new float[] { 2f, 2f };
            PdfPTable pDFTable_KService = pdfGenerate.CreatePDFTable(widths);
            // The (1, 2) arguments make 合价（元） cover both columns of the nested table, with 暂定 and
            // 实际 under it.
            pDFTable_KService.AddCell(pdfGenerate.CreateCell2("合价（元）", 1, 2));
            pDFTable_KService.AddCell(pdfGenerate.CreateCell2("暂定"));
            pDFTable_KService.AddCell(pdfGenerate.CreateCell2("实际"));
            // Added as one cell covering the seventh and eighth columns, completing the
            // eight-column header row.
            pdfGenerate.AddToCell2(pDFTable_KService, 1, 2);

            // The returned table already holds the header row. Execute fills the body rows through
            // pdfGenerate and adds the table to the section.
            return pDFTable;
        }
        #endregion
    }
}
