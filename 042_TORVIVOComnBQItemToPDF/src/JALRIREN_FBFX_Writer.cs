/*
 * Renders the bill-of-quantities table for sub-items and unit-priced measures into its own PDF
 * section, reading rows from the temporary XML held by globalCache. Execute writes the title and
 * the project name, then has InitHeader build a nine-column table whose header row repeats. It
 * then writes rows one cell at a time: the Dwgcxx/Qdxm items, a sub-item subtotal, the
 * Dwgcxx/Csxm/DjCs measure items, a measure subtotal and a grand total. Three running decimals
 * carry amounts across both loops, so the order of the loops and subtotal rows decides what each
 * total shows. The finished table is added to the section only after all rows are written.
 */
using System;
using iTextSharp.text;
using iTextSharp.text.pdf;
using System.Xml;



namespace TORVIVO.ComnBQItemToPDF
{
    /// <summary>
    /// 分部分项工程和单价措施项目清单与计价表
    /// </summary>
    public class JALRIREN_FBFX_Writer : IReportWriter_JALRIREN
    {
        #region IReportWriter 成员
        /// <summary>
        /// Explicit interface implementation, so this fixed value of 1 is visible only through an
        /// IReportWriter_JALRIREN reference.
        /// </summary>
        int IReportWriter_JALRIREN.Execute_Order { get { return 1; } }

        /// <summary>
        ///  执行输出
        /// </summary>
        /// <param name="pdfGenerate"></param>
        /// <param name="globalCache"></param>
        public void Execute(PDFGenerate pdfGenerate, GlobalCache globalCache)
        {
            //创建一个章节
            Section section1 = pdfGenerate.CreateSection("分部分项工程和单价措施项目清单与计价表", 1, globalCache.chap);

            //显示标题
            pdfGenerate.SetFont("宋体", 18, Font.BOLD);
            pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, "分部分项工程和单价措施项目清单与计价表"), section1);

            //写入工程编码和名称
            pdfGenerate.SetFont("宋体", 9);
            Phrase pharse1 = pdfGenerate.CreatePhrase("工程名称：");
            // The project line joins name and code as "name(code)", so an empty code still prints
            // the empty parentheses.
            Chunk ch1 = pdfGenerate.CreateChunk(globalCache.DXGCMC + "(" + globalCache.DXGCBH + ")");
            pdfGenerate.AddInSection(pdfGenerate.AddChunk(pharse1, ch1), section1);
            //初始化标题和头部
            PdfPTable preTable = InitHeader(pdfGenerate, globalCache);
            //  计算总金额
            decimal zhhj = 0.00M, zgj = 0.00M, sl = 0.0M, csxj = 0.00M;

            // Children of Dwgcxx/Qdxm are either QdBt heading groups with their own item children
            // or plain item elements. Each child is cast to XmlElement, so the cast throws for any
            // other node kind.
            XmlNode xmlnode1 = globalCache.ReadNode_Temp("Dwgcxx/Qdxm");
            foreach (XmlNode xiangmuOne in xmlnode1.ChildNodes)
            {
                XmlElement ele1 = (XmlElement)xiangmuOne;
                // Heading row: two blank cells, the name, then five blanks. Reading the last
                // argument as a column span, the name covers two columns and the row totals nine.
                if (xiangmuOne.LocalName == "QdBt")
                {
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2_Left(ele1.GetAttribute("Mc"), 1, 2);
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2("");

                    // Each child of a heading becomes an ordinary item row, with the same nine
                    // cells and the same summing as the direct items in the else branch.
                    foreach (XmlNode xiangmuTWo in xiangmuOne.ChildNodes)
                    {
                        XmlElement ele2 = (XmlElement)xiangmuTWo;
                        pdfGenerate.AddToCell2(ele2.GetAttribute("Xh"));
                        pdfGenerate.AddToCell2(ele2.GetAttribute("Qdbm"));
                        pdfGenerate.AddToCell2_Left(ele2.GetAttribute("Mc"), 1, 1);
                        //项目特征
                        pdfGenerate.AddToCell2_Left(ele2.GetAttribute("Xmtz"), 1, 1);
                        pdfGenerate.AddToCell2(ele2.GetAttribute("Dw"));
                        // An empty Sl becomes 0, but other non-numeric text makes
                        // Convert.ToDecimal throw. The quantity prints to three places with halves
                        // rounded away from zero, so 2.0005 shows as 2.001.
                        sl = Convert.ToDecimal(ele2.GetAttribute("Sl") == "" ? "0" : ele2.GetAttribute("Sl"));
                        pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(sl, 3, MidpointRounding.AwayFromZero)
                                .ToString()));
                        // Zhdj, Zhhj and Zgj are printed from the raw attribute text. Only the
                        // sums go through decimal conversion, where an empty value counts as 0.
                        pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(ele2.GetAttribute("Zhdj")));
                        
                        zhhj += Convert.ToDecimal(ele2.GetAttribute("Zhhj") == "" ? "0" : ele2.GetAttribute("Zhhj"));
                        zgj += Convert.ToDecimal(ele2.GetAttribute("Zgj") == "" ? "0" : ele2.GetAttribute("Zgj"));
                        pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(ele2.GetAttribute("Zhhj")));
                        pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(ele2.GetAttribute("Zgj")));

                    }
                }
                else
                {
                    pdfGenerate.AddToCell2(ele1.GetAttribute("Xh"));
                    pdfGenerate.AddToCell2(ele1.GetAttribute("Qdbm"));
                    pdfGenerate.AddToCell2_Left(ele1.GetAttribute("Mc"), 1, 1);
                    //项目特征
                    pdfGenerate.AddToCell2_Left(ele1.GetAttribute("Xmtz"), 1, 1);
                    pdfGenerate.AddToCell2(ele1.GetAttribute("Dw"));

                    sl = Convert.ToDecimal(ele1.GetAttribute("Sl") == "" ? "0" : ele1.GetAttribute("Sl"));
                    pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(sl, 3, MidpointRounding.AwayFromZero)
                                .ToString()));
                    pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(ele1.GetAttribute("Zhdj")));
                    zhhj += Convert.ToDecimal(ele1.GetAttribute("Zhhj") == "" ? "0" : ele1.GetAttribute("Zhhj"));
                    zgj += Convert.ToDecimal(ele1.GetAttribute("Zgj") == "" ? "0" : ele1.GetAttribute("Zgj"));                    
                    pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(ele1.GetAttribute("Zhhj")));
                    pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(ele1.GetAttribute("Zgj")));
                }
            }
            // Sub-item subtotal row: the label sits in the name column, then four blanks, zhhj in
            // the combined-total column and a blank under Zgj. It is written before the measure
            // loop adds to zhhj, so zhhj holds only Qdxm items at this point. For example, items
            // of 1000 and measures of 200 show 1000 here and 1200 in the total row.
            pdfGenerate.AddToCell2("");
            pdfGenerate.AddToCell2("");
            pdfGenerate.AddToCell2_Left("分部小计", 1, 1);
            pdfGenerate.AddToCell2("");
            pdfGenerate.AddToCell2("");
            pdfGenerate.AddToCell2("");
            pdfGenerate.AddToCell2("");
            // Rounded to two places with halves away from zero, so 1234.565 shows as 1234.57.
            pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(zhhj, 2, MidpointRounding.AwayFromZero)
                                .ToString()));
            pdfGenerate.AddToCell2("");
            //写入数据
            XmlNode xmlnode2 = globalCache.ReadNode_Temp("Dwgcxx/Csxm/DjCs");
            // Measure items follow the same structure as Qdxm, with DjCsBt elements as headings
            // that hold item children.
            foreach (XmlNode xiangmuOne in xmlnode2.ChildNodes)
            {
                XmlElement ele1 = (XmlElement)xiangmuOne;
                // Unlike a QdBt heading, a DjCsBt heading prints its own Xh in the second column
                // after one blank, and still fills nine columns.
                if (xiangmuOne.LocalName == "DjCsBt")
                {
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2(ele1.GetAttribute("Xh"));
                    pdfGenerate.AddToCell2_Left(ele1.GetAttribute("Mc"), 1, 2);
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2("");
                    foreach (XmlNode xiangmuTWo in xiangmuOne.ChildNodes)
                    {
                        XmlElement ele2 = (XmlElement)xiangmuTWo;
                        pdfGenerate.AddToCell2(ele2.GetAttribute("Xh"));
                        pdfGenerate.AddToCell2(ele2.GetAttribute("Qdbm"));
                        pdfGenerate.AddToCell2_Left(ele2.GetAttribute("Mc"), 1, 1);
                        //项目特征
                        pdfGenerate.AddToCell2_Left(ele2.GetAttribute("Xmtz"), 1, 1);
                        pdfGenerate.AddToCell2(ele2.GetAttribute("Dw"));
                        sl = Convert.ToDecimal(ele2.GetAttribute("Sl") == "" ? "0" : ele2.GetAttribute("Sl"));
                        pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(sl, 3, MidpointRounding.AwayFromZero)
                                .ToString()));

                        pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(ele2.GetAttribute("Zhdj")));
                        // Each measure's Zhhj goes into both csxj, for the measure subtotal, and
                        // zhhj, for the grand total.
                        csxj += Convert.ToDecimal(ele2.GetAttribute("Zhhj") == "" ? "0" : ele2.GetAttribute("Zhhj"));
                        zhhj += Convert.ToDecimal(ele2.GetAttribute("Zhhj") == "" ? "0" : ele2.GetAttribute("Zhhj"));
                        zgj += Convert.ToDecimal(ele2.GetAttribute("Zgj") == "" ? "0" : ele2.GetAttribute("Zgj"));
                        pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(ele2.GetAttribute("Zhhj")));
                        pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(ele2.GetAttribute("Zgj")));

                    }
                }
                else
                {
                    pdfGenerate.AddToCell2(ele1.GetAttribute("Xh"));
                    pdfGenerate.AddToCell2(ele1.GetAttribute("Qdbm"));
                    pdfGenerate.AddToCell2_Left(ele1.GetAttribute("Mc"), 1, 1);
                    //项目特征
                    pdfGenerate.AddToCell2_Left(ele1.GetAttribute("Xmtz"), 1, 1);
                    pdfGenerate.AddToCell2(ele1.GetAttribute("Dw"));
                    sl = Convert.ToDecimal(ele1.GetAttribute("Sl") == "" ? "0" : ele1.GetAttribute("Sl"));
                    pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(sl, 3, MidpointRounding.AwayFromZero)
                                .ToString()));
                    pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(ele1.GetAttribute("Zhdj")));

                    csxj += Convert.ToDecimal(ele1.GetAttribute("Zhhj") == "" ? "0" : ele1.GetAttribute("Zhhj"));
                    zhhj += Convert.ToDecimal(ele1.GetAttribute("Zhhj") == "" ? "0" : ele1.GetAttribute("Zhhj"));
                    zgj += Convert.ToDecimal(ele1.GetAttribute("Zgj") == "" ? "0" : ele1.GetAttribute("Zgj"));
                    pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(ele1.GetAttribute("Zhhj")));
                    pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(ele1.GetAttribute("Zgj")));
                }
            }
            // Measure subtotal row, laid out like the sub-item subtotal but showing only csxj.
            pdfGenerate.AddToCell2("");
            pdfGenerate.AddToCell2("");
            pdfGenerate.AddToCell2_Left("措施小计", 1, 1);
            pdfGenerate.AddToCell2("");
            pdfGenerate.AddToCell2("");
            pdfGenerate.AddToCell2("");
            pdfGenerate.AddToCell2("");
            pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(csxj, 2, MidpointRounding.AwayFromZero)
                                .ToString()));
            pdfGenerate.AddToCell2("");

            //合计
            pdfGenerate.AddToCell2("合计", 1, 7);
            pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(zhhj, 2, MidpointRounding.AwayFromZero)
                                .ToString()));
            pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(zgj, 2, MidpointRounding.AwayFromZero)
                                .ToString()));

            pdfGenerate.AddInSection(preTable, section1);
            pdfGenerate.NewSectionPage(section1);
        }

        /// <summary>
        /// 初始化表格头部中的单元格
        /// </summary>
        /// <param name="pdfgenerate_0"></param>
        /// <param name="globalCache_0"></param>
        /// <returns></returns>
        private static PdfPTable InitHeader(PDFGenerate pdfgenerate_0, GlobalCache globalCache_0)
        {
            pdfgenerate_0.SetFont("宋体", 9);
            // Relative widths for the nine columns. The feature-description column (8) is widest,
            // and the last three (2.2, 2.2, 1.5) hold the unit price, combined price and
            // provisional price.
            float[] columnWidthArr = new float[] { 1.5f, 3, 3, 8, 1.2f, 2, 2.2f, 2.2f, 1.5f };
            PdfPTable preTable = pdfgenerate_0.CreatePDFTable(9, columnWidthArr);
            // HeaderRows = 1 makes iTextSharp repeat the first row on every page the table spans.
            // That single row holds six caption cells plus the nested amount table.
            preTable.HeaderRows = 1;
            pdfgenerate_0.AddToCell2("序号");
            pdfgenerate_0.AddToCell2("项目编码");
            pdfgenerate_0.AddToCell2("项目名称");
            pdfgenerate_0.AddToCell2("项目特征描述");
            pdfgenerate_0.AddToCell2("计量\n单位");
            pdfgenerate_0.AddToCell2("工程量");
            //初始化包含在表中的二级表格

            columnWidthArr = new float[] { 2, 2, 1.5f };
            PdfPTable jineTable = pdfgenerate_0.CreatePDFTable(columnWidthArr);
            jineTable.AddCell(pdfgenerate_0.CreateCell2("金  额(元)",1,3));
            jineTable.AddCell(pdfgenerate_0.CreateCell2("综合单价", 2, 1));
            jineTable.AddCell(pdfgenerate_0.CreateCell2("综合合价", 2, 1));
            jineTable.AddCell(pdfgenerate_0.CreateCell2("其中"));
            jineTable.AddCell(pdfgenerate_0.CreateCell2("暂估价"));
            // The nested table goes in as one cell spanning three columns, completing the
            // nine-column header row (six captions plus three).
            pdfgenerate_0.AddToCell2(jineTable, 1, 3);
            return preTable;

        }
        #endregion
    }
}
