/*
 * Builds one PDF section that lists the Jrg entries of the cached XML document in an eight-column
 * table. Execute opens the section, then writes the title and the project line. It lets InitHeader
 * create the table and its header row, then adds the body cells through pdfGenerate and finally
 * puts the table into the section. Each JrgBt group is printed according to its Lb attribute,
 * either as a group row with child rows and a subtotal or as a single amount row, and every
 * subtotal or amount also feeds the grand total. The cell calls never name the table, so their
 * order alone decides which column each value lands in.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.Xml;

namespace TORVIVO.ComnBQItemToPDF
{
    public class SH_tJRG_Writer : IReportWriter_SH
    {
        /// <summary>
        /// Explicit implementation, so the value 8 is only reachable through an IReportWriter_SH
        /// reference; the other writers here return 4, 5, 7, 9 and 11.
        /// </summary>
        int IReportWriter_SH.Execute_Order { get { return 8; } }

        public void Execute(PDFGenerate pdfGenerate, GlobalCache globalCache)
        {
            Section section = pdfGenerate.CreateSection("计日工表", 1, globalCache.chap);

            // SetFont changes the font that later Create and AddToCell2 calls use, so the 18pt
            // bold call must come before the title paragraph and the 9pt call before the body.
            pdfGenerate.SetFont("宋体", 18f, iTextSharp.text.Font.BOLD);
            pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, "计日工表"), section);

            pdfGenerate.SetFont("宋体", 9f);
            iTextSharp.text.Phrase c = pdfGenerate.CreatePhrase("工程名称：");
            // The project line reads name(code): a name A and a code B give A(B).
            iTextSharp.text.Chunk c1 = pdfGenerate.CreateChunk(globalCache.DXGCMC + "(" + globalCache.DXGCBH + ")");
            pdfGenerate.AddInSection(pdfGenerate.AddChunk(c, c1), section);

            // Body cells are added after this call in strict eight-per-row order, following the
            // header row that InitHeader has already filled.
            PdfPTable pdfPTable = InitHeader(pdfGenerate);

            XmlNodeList xnl = globalCache.doc_temp.SelectNodes("Dwgcxx/Jrg/JrgBt");
            // The grand total is the subtotals of Lb 1, 2 and 3 groups plus the Je of Lb 4 groups;
            // groups with any other Lb value add neither rows nor money.
            decimal sumSummarization = 0;
            for (int i = 0; i < xnl.Count; i++)
            {
                XmlNode xn = xnl[i];
                XmlElement xe = (XmlElement)xn;

                // The subtotal accumulators start at zero for each JrgBt, so two groups with the
                // same Lb print two separate subtotals.
                decimal subSummarization = 0;
                decimal c1Summarization = 0;
                decimal c2Summarization = 0;
                decimal c3Summarization = 0;
                decimal qtSummarization = 0;
                // Lb is a plain string match; groups 1, 2 and 3 share one row layout and differ
                // only in the subtotal label and accumulator.
                if (xe.GetAttribute("Lb").ToString() == "1")//人工
                {
                    // The group row holds the number and name followed by six empty cells, which
                    // fills the eight columns.
                    pdfGenerate.AddToCell2(xe.GetAttribute("Xh"));
                    pdfGenerate.AddToCell2_Left(xe.GetAttribute("Mc"), 1, 1);
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2("");
                    // Every child node is cast to XmlElement, so a text or comment child would
                    // throw an InvalidCastException.
                    foreach (XmlNode xn1 in xn.ChildNodes)
                    {
                        XmlElement xe1 = (XmlElement)xn1;
                        pdfGenerate.AddToCell2(xe1.GetAttribute("Xh"));
                        pdfGenerate.AddToCell2_Left(xe1.GetAttribute("Mc"), 1, 1);
                        pdfGenerate.AddToCell2(xe1.GetAttribute("Dw"));
                        // An empty Zdsl is read as 0, and other non-numeric text makes
                        // Convert.ToDecimal throw a FormatException. The value is only used for
                        // this row's display, rounded to three places, so 1.23456 is shown from
                        // 1.235.
                        qtSummarization = Convert.ToDecimal(xe1.GetAttribute("Zdsl") == "" ? "0" : xe1.GetAttribute("Zdsl"));
                        pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0((Math.Round(qtSummarization, 3)).ToString()), 1, 1);
                        // The column order is number, name, unit, provisional quantity, actual
                        // quantity (blank), unit price, provisional total and actual total
                        // (blank).
                        pdfGenerate.AddToCell2("");
                        pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(xe1.GetAttribute("Zhdj")), 1, 1);
                        // The row shows Zhhj as the raw attribute text, while the subtotal adds
                        // its parsed value, with empty text counted as 0.
                        subSummarization += Convert.ToDecimal(xe1.GetAttribute("Zhhj") == "" ? "0" : xe1.GetAttribute("Zhhj"));
                        pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(xe1.GetAttribute("Zhhj")), 1, 1);
                        pdfGenerate.AddToCell2("");
                    }


                    // The third argument is the column span: a label over six columns, then the
                    // amount and a blank, makes eight cells.
                    pdfGenerate.AddToCell2("人工小计", 1, 6);
                    sumSummarization += subSummarization;
                    // Math.Round without a mode sends a midpoint to the even digit, so a subtotal
                    // of 2.345 prints as 2.34 and 2.355 as 2.36.
                    pdfGenerate.AddToCell2_Right((PDFGenerate.ConvertJE_ContainsResult_0((Math.Round(subSummarization, 2)).ToString())), 1, 1);
                    pdfGenerate.AddToCell2("");
                }
                else if (xe.GetAttribute("Lb").ToString() == "2")//材料
                {
                    pdfGenerate.AddToCell2(xe.GetAttribute("Xh"));
                    pdfGenerate.AddToCell2_Left(xe.GetAttribute("Mc"), 1, 1);
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2("");
                    foreach (XmlNode xn1 in xn.ChildNodes)
                    {
                        XmlElement xe1 = (XmlElement)xn1;
                        pdfGenerate.AddToCell2(xe1.GetAttribute("Xh"));
                        pdfGenerate.AddToCell2_Left(xe1.GetAttribute("Mc"), 1, 1);
                        pdfGenerate.AddToCell2(xe1.GetAttribute("Dw"));
                        qtSummarization = Convert.ToDecimal(xe1.GetAttribute("Zdsl") == "" ? "0" : xe1.GetAttribute("Zdsl"));
                        pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0((Math.Round(qtSummarization, 3)).ToString()), 1, 1);
                        pdfGenerate.AddToCell2("");
                        pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(xe1.GetAttribute("Zhdj")), 1, 1);
                        c1Summarization += Convert.ToDecimal(xe1.GetAttribute("Zhhj") == "" ? "0" : xe1.GetAttribute("Zhhj"));
                        pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(xe1.GetAttribute("Zhhj")), 1, 1);
                        pdfGenerate.AddToCell2("");
                    }


                    pdfGenerate.AddToCell2("材料小计", 1, 6);
                    sumSummarization += c1Summarization;
                    pdfGenerate.AddToCell2_Right((PDFGenerate.ConvertJE_ContainsResult_0((Math.Round(c1Summarization, 2)).ToString())), 1, 1);
                    pdfGenerate.AddToCell2("");
                }
                else if (xe.GetAttribute("Lb").ToString() == "3")//机械
                {
                    pdfGenerate.AddToCell2(xe.GetAttribute("Xh"));
                    pdfGenerate.AddToCell2_Left(xe.GetAttribute("Mc"), 1, 1);
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2("");
                    foreach (XmlNode xn1 in xn.ChildNodes)
                    {
                        XmlElement xe1 = (XmlElement)xn1;
                        pdfGenerate.AddToCell2(xe1.GetAttribute("Xh"));
                        pdfGenerate.AddToCell2_Left(xe1.GetAttribute("Mc"), 1, 1);
                        pdfGenerate.AddToCell2(xe1.GetAttribute("Dw"));
                        qtSummarization = Convert.ToDecimal(xe1.GetAttribute("Zdsl") == "" ? "0" : xe1.GetAttribute("Zdsl"));
                        pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0((Math.Round(qtSummarization, 3)).ToString()), 1, 1);
                        pdfGenerate.AddToCell2("");
                        pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(xe1.GetAttribute("Zhdj")), 1, 1);
                        c2Summarization += Convert.ToDecimal(xe1.GetAttribute("Zhhj") == "" ? "0" : xe1.GetAttribute("Zhhj"));
                        pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(xe1.GetAttribute("Zhhj")), 1, 1);
                        pdfGenerate.AddToCell2("");
                    }


                    pdfGenerate.AddToCell2("机械小计", 1, 6);
                    sumSummarization += c2Summarization;
                    pdfGenerate.AddToCell2_Right((PDFGenerate.ConvertJE_ContainsResult_0((Math.Round(c2Summarization, 2)).ToString())), 1, 1);
                    pdfGenerate.AddToCell2("");
                }
                else if (xe.GetAttribute("Lb").ToString() == "4")//其他
                {
                    // Lb 4 groups have no child rows. Their number and name are joined into one
                    // cell spanning six columns, and the group's own Je is shown and added
                    // directly.
                    pdfGenerate.AddToCell2_Left(xe.GetAttribute("Xh") + "、" + xe.GetAttribute("Mc"), 1, 6);
                    sumSummarization += Convert.ToDecimal(xe.GetAttribute("Je") == "" ? "0" : xe.GetAttribute("Je"));
                    pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(xe.GetAttribute("Je")), 1, 1);
                    pdfGenerate.AddToCell2("");
                }
            }
            // The grand total row keeps the same six-span label, amount and blank layout; with no
            // JrgBt nodes the total stays 0.
            pdfGenerate.AddToCell2("总计", 1, 6);
            pdfGenerate.AddToCell2_Right((PDFGenerate.ConvertJE_ContainsResult_0((Math.Round(sumSummarization, 2)).ToString())), 1, 1);
            pdfGenerate.AddToCell2("");


            // The table joins the section only after all its rows are in it.
            pdfGenerate.AddInSection(pdfPTable, section);

            pdfGenerate.NewSectionPage(section);
        }

        /// <summary>
        /// Creates the eight-column table with relative widths 1:4:2:2:2:2:2:2 and writes its
        /// single header row.
        /// </summary>
        private static PdfPTable InitHeader(PDFGenerate pdfgenerate_0)
        {
            pdfgenerate_0.SetFont("宋体", 9);
            float[] colsz = new float[] { 1, 4, 2, 2, 2, 2, 2, 2 };
            PdfPTable lPDF = pdfgenerate_0.CreatePDFTable(8, colsz);
            lPDF.HeaderRows = 1;   //设置标题行重复
            pdfgenerate_0.AddToCell2("编号");
            pdfgenerate_0.AddToCell2("项目名称");
            pdfgenerate_0.AddToCell2("单位");
            pdfgenerate_0.AddToCell2("暂定数量");
            pdfgenerate_0.AddToCell2("实际数量");
            pdfgenerate_0.AddToCell2("综合单价(元)");
            // The last two columns get a nested two-column table whose title spans both columns,
            // with 暂定 and 实际 below it, so the header's two levels form one outer row.
            colsz = new float[] { 2, 2 };
            PdfPTable tableCell8 = pdfgenerate_0.CreatePDFTable(colsz);
            tableCell8.AddCell(pdfgenerate_0.CreateCell2("合价（元）", 1, 2));
            tableCell8.AddCell(pdfgenerate_0.CreateCell2("暂定"));
            tableCell8.AddCell(pdfgenerate_0.CreateCell2("实际"));
            // A column span of 2 brings the header row to the full eight columns.
            pdfgenerate_0.AddToCell2(tableCell8, 1, 2);
            return lPDF;
        }
    }
}
