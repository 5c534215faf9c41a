/*
 * Renders the other-items part of a priced bill of quantities, plus a per-unit summary, as
 * iTextSharp PDF tables. Five writers implementing IReportWriter_JALRIREN each read one node group
 * under Dwgcxx in globalCache.doc_temp and follow the same steps. Each creates a section, writes a
 * bold 18-point title and a 9-point project line, and builds the header with InitHeader. It then
 * adds row cells in column order and a footer whose total comes from a Dwgcxx/Fywj/FywjMx node
 * picked by Fyxlb. Last, it places the table and calls NewSectionPage. JALRIREN_DWHZ_Writer
 * instead sums fee nodes per unit into a chapter added straight to the document.
 */
using TORVIVO.Framework;
using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.Xml;

namespace TORVIVO.ComnBQItemToPDF
{
    /// <summary>
    /// Builds the eight-column day-work table, grouped by JrgBt title nodes whose Lb picks a
    /// labour, material or machinery block with a subtotal, or a single amount line for Lb 4.
    /// </summary>
    public class JALRIREN_JRG_Writer : IReportWriter_JALRIREN
    {
        /// <summary>
        /// Position 8 in the report sequence; the values among these writers are 4, 5, 7, 8 and 9.
        /// </summary>
        int IReportWriter_JALRIREN.Execute_Order => 8;//报表输出顺序

        /// <summary>
        /// The generator holds the current font and table, so the call order below decides which
        /// font each element gets and which column each cell lands in.
        /// </summary>
        public void Execute(PDFGenerate pdfGenerate, GlobalCache globalCache)
        {
            Section item = pdfGenerate.CreateSection("计日工表", 1, globalCache.chap);

            // The title paragraph is created after this call, so it takes the 18-point style; the
            // 9-point call below then applies to the project line and the table.
            pdfGenerate.SetFont("宋体", 18f, 1);
            pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, "计日工表"), item);

            pdfGenerate.SetFont("宋体", 9f);
            Phrase element = pdfGenerate.CreatePhrase("工程名称：");
            // The project line reads name(number), e.g. DXGCMC "A" and DXGCBH "01" give "A(01)".
            Chunk element2 = pdfGenerate.CreateChunk(globalCache.DXGCMC + "(" + globalCache.DXGCBH + ")");
            pdfGenerate.AddInSection(pdfGenerate.AddChunk(element, element2), item);

            // InitHeader must run before any row cell is added, since the rows fill the table it
            // creates cell by cell.
            PdfPTable element3 = InitHeader(pdfGenerate);

            // The path is relative to the document node, so Dwgcxx must be the root element; title
            // nodes are handled in document order.
            XmlNodeList xmlNL = globalCache.doc_temp.SelectNodes("Dwgcxx/Jrg/JrgBt");

            for (int i = 0; i < xmlNL.Count; i++)
            {
                XmlNode xmlN = xmlNL[i];//每一个标题小项
                // The cast holds here because the XPath selects elements only.
                XmlElement xmlE = (XmlElement)xmlN;
                // These are declared inside the loop, so each title item's subtotal starts from
                // zero; only the one matching Lb is used, and b holds the current child's
                // quantity.
                decimal a = 0;
                decimal c = 0;
                decimal d = 0;
                decimal b = 0;

                // Lb 1, 2 and 3 render the same layout and differ only in the accumulator and the
                // subtotal label; an Lb other than 1 to 4 adds no row at all.
                if (xmlE.GetAttribute("Lb").ToString() == "1")//人工
                { pdfGenerate.AddToCell2(xmlE.GetAttribute("Xh")); pdfGenerate.AddToCell2_Left(xmlE.GetAttribute("Mc"), 1, 1); 
                    // The title row is the number, the name, and six blank cells that fill out the
                    // eight columns.
                    pdfGenerate.AddToCell2(""); pdfGenerate.AddToCell2(""); pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2(""); pdfGenerate.AddToCell2(""); pdfGenerate.AddToCell2("");
                    foreach (XmlNode x in xmlN.ChildNodes)
                    {
                        // Child nodes are cast as well, so a comment or text child under a title
                        // node throws InvalidCastException.
                        XmlElement xx = (XmlElement)x;
                        pdfGenerate.AddToCell2(xx.GetAttribute("Xh")); pdfGenerate.AddToCell2_Left(xx.GetAttribute("Mc"), 1, 1); pdfGenerate.AddToCell2(xx.GetAttribute("Dw"));//"Dw"
                        // An empty Zdsl is read as 0 because Convert.ToDecimal rejects an empty
                        // string; other non-numeric text still throws FormatException.
                        b = Convert.ToDecimal(xx.GetAttribute("Zdsl") == "" ? "0" : xx.GetAttribute("Zdsl"));
                        // The quantity is shown rounded to three places, e.g. 2.34567 shows 2.346;
                        // the blank cell after it is the actual-quantity column.
                        pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(b, 3).ToString()), 1, 1); pdfGenerate.AddToCell2(""); //"Zdsl"
                        // The unit price and line total are printed from the raw attribute
                        // strings, while the subtotal adds the parsed Zhhj with empty as 0, e.g.
                        // Zhhj 100.5 and an empty Zhhj add 100.5 to a; the last blank is the
                        // actual-amount column.
                        pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(xx.GetAttribute("Zhdj")), 1, 1); a += Convert.ToDecimal(xx.GetAttribute("Zhhj") == "" ? "0" : xx.GetAttribute("Zhhj")); pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(xx.GetAttribute("Zhhj")), 1, 1); pdfGenerate.AddToCell2(""); //Zhdj 综合单价 "Zhhj"
                    }  //小计
                    // The label spans six columns, then the sum is rounded to two places with the
                    // default banker's rounding, e.g. 10.125 becomes 10.12, followed by a blank
                    // actual-amount cell.
                    pdfGenerate.AddToCell2("人工小计", 1, 6); pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(a, 2).ToString()), 1, 1); pdfGenerate.AddToCell2(""); //"Zhhj"
                }
                else if (xmlE.GetAttribute("Lb").ToString() == "2")//材料
                { pdfGenerate.AddToCell2(xmlE.GetAttribute("Xh")); pdfGenerate.AddToCell2_Left(xmlE.GetAttribute("Mc"), 1, 1);
                    pdfGenerate.AddToCell2(""); pdfGenerate.AddToCell2(""); pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2(""); pdfGenerate.AddToCell2(""); pdfGenerate.AddToCell2("");
                    foreach (XmlNode x in xmlN.ChildNodes)
                    {
                        XmlElement xx = (XmlElement)x;
                        pdfGenerate.AddToCell2(xx.GetAttribute("Xh")); pdfGenerate.AddToCell2_Left(xx.GetAttribute("Mc"), 1, 1); pdfGenerate.AddToCell2(xx.GetAttribute("Dw"));
                        b = Convert.ToDecimal(xx.GetAttribute("Zdsl") == "" ? "0" : xx.GetAttribute("Zdsl"));
                        pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(b, 3).ToString()), 1, 1); pdfGenerate.AddToCell2(""); //"Zdsl"
                        // Same row layout as the labour block, with the total adding into c.
                        pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(xx.GetAttribute("Zhdj")), 1, 1); c += Convert.ToDecimal(xx.GetAttribute("Zhhj") == "" ? "0" : xx.GetAttribute("Zhhj")); pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(xx.GetAttribute("Zhhj")), 1, 1); pdfGenerate.AddToCell2(""); //"Zhhj"
                    }
                    pdfGenerate.AddToCell2("材料小计", 1, 6); pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(c, 2).ToString()), 1, 1); pdfGenerate.AddToCell2(""); //"Zhhj"
                }
                else if (xmlE.GetAttribute("Lb").ToString() == "3")//机械
                {
                    pdfGenerate.AddToCell2(xmlE.GetAttribute("Xh")); pdfGenerate.AddToCell2_Left(xmlE.GetAttribute("Mc"), 1, 1);
                    pdfGenerate.AddToCell2(""); pdfGenerate.AddToCell2(""); pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2(""); pdfGenerate.AddToCell2(""); pdfGenerate.AddToCell2("");
                    foreach (XmlNode x in xmlN.ChildNodes)
                    {
                        XmlElement xx = (XmlElement)x;
                        pdfGenerate.AddToCell2(xx.GetAttribute("Xh")); pdfGenerate.AddToCell2_Left(xx.GetAttribute("Mc"), 1, 1); pdfGenerate.AddToCell2(xx.GetAttribute("Dw"));
                        b = Convert.ToDecimal(xx.GetAttribute("Zdsl") == "" ? "0" : xx.GetAttribute("Zdsl"));
                        pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(b, 3).ToString()), 1, 1); pdfGenerate.AddToCell2(""); //"Zdsl"
                        // Same row layout again, with the total adding into d.
                        pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(xx.GetAttribute("Zhdj")), 1, 1); d += Convert.ToDecimal(xx.GetAttribute("Zhhj") == "" ? "0" : xx.GetAttribute("Zhhj")); pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(xx.GetAttribute("Zhhj")), 1, 1); pdfGenerate.AddToCell2(""); //"Zhhj"
                    }
                    pdfGenerate.AddToCell2("机械小计", 1, 6); pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(d, 2).ToString()), 1, 1); pdfGenerate.AddToCell2(""); //"Zhhj
                }
                else if (xmlE.GetAttribute("Lb").ToString() == "4")//企管费和利润
                {
                    // Lb 4 is one line whose child nodes are not read: number and name joined by 、
                    // across six columns, e.g. Xh "4" and Mc "X" give "4、X", then the Je amount as
                    // given and a blank.
                    pdfGenerate.AddToCell2_Left(xmlE.GetAttribute("Xh") + "、" + xmlE.GetAttribute("Mc"), 1, 6);
                    pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(xmlE.GetAttribute("Je")), 1, 1); 
                    pdfGenerate.AddToCell2("");
                }
            }
            // The grand total is not summed from the subtotals above; it is the Je of the FywjMx
            // node with Fyxlb 3.3, rounded to two places.
            pdfGenerate.AddToCell2("总计", 1, 6);
            XmlElement xmlEF = (XmlElement)globalCache.doc_temp.SelectSingleNode("Dwgcxx/Fywj/FywjMx[@Fyxlb='3.3']");
            // The amount cell is added only when that node exists, and an empty Je prints as 0.
            if (xmlEF != null) pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(Convert.ToDecimal((Convert.ToDecimal(xmlEF.GetAttribute("Je") == "" ? "0" : xmlEF.GetAttribute("Je")))), 2).ToString()), 1, 1);
            pdfGenerate.AddToCell2("");

            // The table is placed into the section only after every row is filled, and then
            // NewSectionPage is called for the section.
            pdfGenerate.AddInSection(element3, item);
            pdfGenerate.NewSectionPage(item);
        }
        /// <summary>
        /// Creates the eight-column table and its single header row: six plain cells plus a nested
        /// two-column table spanning the last two columns, whose top cell spans both and sits above
        /// the estimated and actual labels.
        /// </summary>
        private static PdfPTable InitHeader(PDFGenerate pdfGenerate)
        {
            pdfGenerate.SetFont("宋体", 9f);

            float[] widths = new float[8] { 1, 4, 2, 2, 2, 2, 2, 2 };
            PdfPTable table = pdfGenerate.CreatePDFTable(8, widths);
            // HeaderRows = 1 makes iTextSharp repeat the first row on every page the table runs
            // onto.
            table.HeaderRows = 1;
            pdfGenerate.AddToCell2("编号");
            pdfGenerate.AddToCell2("项目名称");
            pdfGenerate.AddToCell2("单位");
            pdfGenerate.AddToCell2("暂定数量");
            pdfGenerate.AddToCell2("实际数量");
            pdfGenerate.AddToCell2("综合单价(元)");
            widths = new float[2] { 2, 2 };
            PdfPTable nestedTable = pdfGenerate.CreatePDFTable(widths);

            nestedTable.AddCell(pdfGenerate.CreateCell2("合价（元）", 1, 2));
            nestedTable.AddCell(pdfGenerate.CreateCell2("暂定"));
            nestedTable.AddCell(pdfGenerate.CreateCell2("实际"));
            pdfGenerate.AddToCell2(nestedTable, 1, 2);
            return table;
        }
    }

    /// <summary>
    /// Builds the five-column other-items summary table from Dwgcxx/Qtxm/QtxmMx rows, with the
    /// settlement column left blank.
    /// </summary>
    public class JALRIREN_QTXM_Writer : IReportWriter_JALRIREN
    {
        /// <summary>
        /// Position 4, the lowest value among these writers.
        /// </summary>
        int IReportWriter_JALRIREN.Execute_Order => 4;//报表输出顺序

        public void Execute(PDFGenerate pdfGenerate, GlobalCache globalCache)
        {
            Section item = pdfGenerate.CreateSection("其他项目清单与计价汇总表", 1, globalCache.chap);

            pdfGenerate.SetFont("宋体", 18f, 1);
            pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, "其他项目清单与计价汇总表"), item);

            pdfGenerate.SetFont("宋体", 9f);
            Phrase element = pdfGenerate.CreatePhrase("工程名称：");
            Chunk element2 = pdfGenerate.CreateChunk(globalCache.DXGCMC + "(" + globalCache.DXGCBH + ")");
            pdfGenerate.AddInSection(pdfGenerate.AddChunk(element, element2), item);

            PdfPTable element3 = InitHeader(pdfGenerate);

            XmlNodeList xmlNL = globalCache.doc_temp.SelectNodes("Dwgcxx/Qtxm/QtxmMx");
            foreach (XmlNode xmlN in xmlNL)
            {
                XmlElement xmlE = (XmlElement)xmlN;
                pdfGenerate.AddToCell2(xmlE.GetAttribute("Xh"));
                pdfGenerate.AddToCell2_Left(xmlE.GetAttribute("Mc"), 1, 1);
                // Je is parsed with empty as 0 but not rounded, and a decimal keeps its written
                // scale, so "12.50" is passed on as "12.50".
                decimal a = Convert.ToDecimal(xmlE.GetAttribute("Je") == "" ? "0" : xmlE.GetAttribute("Je"));
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(a.ToString()), 1, 1);
                // Blank settlement-amount cell.
                pdfGenerate.AddToCell2("");
                pdfGenerate.AddToCell2_Left(xmlE.GetAttribute("Bz"), 1, 1);
            }
            // The label spans the number and name columns; the total comes from Fyxlb 3, and the
            // two trailing blanks fill the settlement and remark columns.
            pdfGenerate.AddToCell2("合计", 1, 2);
            XmlElement xmlEF = (XmlElement)globalCache.doc_temp.SelectSingleNode("Dwgcxx/Fywj/FywjMx[@Fyxlb='3']");
            if (xmlEF != null) pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(Convert.ToDecimal((Convert.ToDecimal(xmlEF.GetAttribute("Je") == "" ? "0" : xmlEF.GetAttribute("Je")))), 2).ToString()), 1, 1);
            pdfGenerate.AddToCell2("");
            pdfGenerate.AddToCell2("");
            pdfGenerate.AddInSection(element3, item);
            pdfGenerate.NewSectionPage(item);
        }

        /// <summary>
        /// Five columns, with one header cell each.
        /// </summary>
        private static PdfPTable InitHeader(PDFGenerate pdfGenerate)
        {
            pdfGenerate.SetFont("宋体", 9f);

            float[] widths = new float[5] { 1, 4, 2, 2, 3 };
            PdfPTable table = pdfGenerate.CreatePDFTable(5, widths);
            table.HeaderRows = 1;
            pdfGenerate.AddToCell2("序号");
            pdfGenerate.AddToCell2("项目名称");
            pdfGenerate.AddToCell2("金额(元)");
            pdfGenerate.AddToCell2("结算金额（元）");
            pdfGenerate.AddToCell2("备注");

            return table;
        }
    }

    /// <summary>
    /// Builds the seven-column general contracting service fee table from Dwgcxx/Zcbfwf/ZcbfwfMx.
    /// </summary>
    public class JALRIREN_ZCBFWF_Writer : IReportWriter_JALRIREN
    {
        /// <summary>
        /// Position 9, the highest value among these writers.
        /// </summary>
        int IReportWriter_JALRIREN.Execute_Order => 9;//报表输出顺序

        public void Execute(PDFGenerate pdfGenerate, GlobalCache globalCache)
        {
            Section item = pdfGenerate.CreateSection("总承包服务费计价表", 1, globalCache.chap);

            pdfGenerate.SetFont("宋体", 18f, 1);
            pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, "总承包服务费计价表"), item);

            pdfGenerate.SetFont("宋体", 9f);
            Phrase element = pdfGenerate.CreatePhrase("工程名称：");
            Chunk element2 = pdfGenerate.CreateChunk(globalCache.DXGCMC + "(" + globalCache.DXGCBH + ")");
            pdfGenerate.AddInSection(pdfGenerate.AddChunk(element, element2), item);

            PdfPTable element3 = InitHeader(pdfGenerate);

            XmlNodeList xmlNL = globalCache.doc_temp.SelectNodes("Dwgcxx/Zcbfwf/ZcbfwfMx");
            foreach (XmlNode xmlN in xmlNL)
            {
                XmlElement xmlE = (XmlElement)xmlN;
                pdfGenerate.AddToCell2(xmlE.GetAttribute("Xh"));
                pdfGenerate.AddToCell2_Left(xmlE.GetAttribute("Mc"), 1, 1);
                // The project value is passed as the raw attribute string; this method does no
                // decimal parse on it.
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(xmlE.GetAttribute("Xmjz")), 1, 1);//项目价
                pdfGenerate.AddToCell2_Left(xmlE.GetAttribute("Fwnr"), 1, 1);//服务内容
                pdfGenerate.AddToCell2_Left(xmlE.GetAttribute("Jsjc"), 1, 1);//计算基础
                // The rate goes through ConvertFl_With0_100 rather than the amount formatter used
                // by the other numeric cells.
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertFl_With0_100(xmlE.GetAttribute("Fl")), 1, 1);//费率
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(xmlE.GetAttribute("Je")), 1, 1);
            }
            // The label spans the first six columns, so the Fyxlb 3.4 total lands under the amount
            // column and the row needs no trailing blank.
            pdfGenerate.AddToCell2("合计", 1, 6);
            XmlElement xmlEF = (XmlElement)globalCache.doc_temp.SelectSingleNode("Dwgcxx/Fywj/FywjMx[@Fyxlb='3.4']");
            if (xmlEF != null) pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(Convert.ToDecimal((Convert.ToDecimal(xmlEF.GetAttribute("Je") == "" ? "0" : xmlEF.GetAttribute("Je")))), 2).ToString()), 1, 1);
            pdfGenerate.AddInSection(element3, item);
            pdfGenerate.NewSectionPage(item);
        }

        private static PdfPTable InitHeader(PDFGenerate pdfGenerate)
        {
            pdfGenerate.SetFont("宋体", 9f);
            // Seven columns, matching the seven cells each detail row adds.
            float[] widths = new float[7] { 1, 4, 2, 2, 2, 2, 2 };
            PdfPTable table = pdfGenerate.CreatePDFTable(7, widths);
            table.HeaderRows = 1;
            pdfGenerate.AddToCell2("序号");
            pdfGenerate.AddToCell2("项目名称");
            pdfGenerate.AddToCell2("项目价值(元)");
            pdfGenerate.AddToCell2("服务内容");
            pdfGenerate.AddToCell2("计算基础");
            pdfGenerate.AddToCell2("费率(%)");
            pdfGenerate.AddToCell2("金额(元)");
            return table;
        }
    }

    /// <summary>
    /// Builds the five-column provisional sum table from Dwgcxx/Zlje/ZljeMx.
    /// </summary>
    public class JALRIREN_ZLJE_Writer : IReportWriter_JALRIREN
    {
        /// <summary>
        /// Position 5 in the report sequence.
        /// </summary>
        int IReportWriter_JALRIREN.Execute_Order => 5;//报表输出顺序

        public void Execute(PDFGenerate pdfGenerate, GlobalCache globalCache)
        {
            Section item = pdfGenerate.CreateSection("暂列金额明细表", 1, globalCache.chap);

            pdfGenerate.SetFont("宋体", 18f, 1);
            pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, "暂列金额明细表"), item);

            pdfGenerate.SetFont("宋体", 9f);
            Phrase element = pdfGenerate.CreatePhrase("工程名称：");
            Chunk element2 = pdfGenerate.CreateChunk(globalCache.DXGCMC + "(" + globalCache.DXGCBH + ")");
            pdfGenerate.AddInSection(pdfGenerate.AddChunk(element, element2), item);

            PdfPTable element3 = InitHeader(pdfGenerate);

            XmlNodeList xmlNL = globalCache.doc_temp.SelectNodes("Dwgcxx/Zlje/ZljeMx");
            foreach (XmlNode xmlN in xmlNL)
            {
                XmlElement xmlE = (XmlElement)xmlN;
                pdfGenerate.AddToCell2(xmlE.GetAttribute("Xh"));
                pdfGenerate.AddToCell2_Left(xmlE.GetAttribute("Mc"), 1, 1);
                pdfGenerate.AddToCell2(xmlE.GetAttribute("Dw"));
                // Zdje is parsed with empty as 0 and shown rounded to two places, e.g. 1500.456
                // shows 1500.46.
                decimal a = Convert.ToDecimal(xmlE.GetAttribute("Zdje") == "" ? "0" : xmlE.GetAttribute("Zdje"));
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(a, 2).ToString()), 1, 1);
                pdfGenerate.AddToCell2_Left(xmlE.GetAttribute("Bz"), 1, 1);
            }
            // The label spans number, name and unit, so the Fyxlb 3.1 total sits under the amount
            // column, and a blank fills the remark.
            pdfGenerate.AddToCell2("合计", 1, 3);
            XmlElement xmlEF = (XmlElement)globalCache.doc_temp.SelectSingleNode("Dwgcxx/Fywj/FywjMx[@Fyxlb='3.1']");
            if (xmlEF != null) pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(Convert.ToDecimal((Convert.ToDecimal(xmlEF.GetAttribute("Je") == "" ? "0" : xmlEF.GetAttribute("Je")))), 2).ToString()), 1, 1);
            pdfGenerate.AddToCell2("");
            pdfGenerate.AddInSection(element3, item);
            pdfGenerate.NewSectionPage(item);
        }

        private static PdfPTable InitHeader(PDFGenerate pdfGenerate)
        {
            pdfGenerate.SetFont("宋体", 9f);

            float[] widths = new float[5] { 1, 4, 2, 2, 3 };
            PdfPTable table = pdfGenerate.CreatePDFTable(5, widths);
            table.HeaderRows = 1;
            pdfGenerate.AddToCell2("序号");
            pdfGenerate.AddToCell2("项目名称");
            pdfGenerate.AddToCell2("计量单位");
            pdfGenerate.AddToCell2("暂定金额(元)");
            pdfGenerate.AddToCell2("备注");
            return table;
        }
    }

    /// <summary>
    /// Builds the seven-column table of professional works with estimated and settlement amounts,
    /// from Dwgcxx/Zygczg/ZygczgMx.
    /// </summary>
    public class JALRIREN_ZYGC_Writer : IReportWriter_JALRIREN
    {
        /// <summary>
        /// Position 7 in the report sequence.
        /// </summary>
        int IReportWriter_JALRIREN.Execute_Order => 7;//报表输出顺序

        public void Execute(PDFGenerate pdfGenerate, GlobalCache globalCache)
        {
            Section item = pdfGenerate.CreateSection("专业工程暂估价及结算价表", 1, globalCache.chap);

            pdfGenerate.SetFont("宋体", 18f, 1);
            pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, "专业工程暂估价及结算价表"), item);

            pdfGenerate.SetFont("宋体", 9f);
            Phrase element = pdfGenerate.CreatePhrase("工程名称：");
            Chunk element2 = pdfGenerate.CreateChunk(globalCache.DXGCMC + "(" + globalCache.DXGCBH + ")");
            pdfGenerate.AddInSection(pdfGenerate.AddChunk(element, element2), item);

            PdfPTable element3 = InitHeader(pdfGenerate);

            XmlNodeList xmlNL = globalCache.doc_temp.SelectNodes("Dwgcxx/Zygczg/ZygczgMx");
            foreach (XmlNode xmlN in xmlNL)
            {
                XmlElement xmlE = (XmlElement)xmlN;
                pdfGenerate.AddToCell2(xmlE.GetAttribute("Xh"));
                pdfGenerate.AddToCell2_Left(xmlE.GetAttribute("Mc"), 1, 1);
                pdfGenerate.AddToCell2_Left(xmlE.GetAttribute("Gcnr"), 1, 1);
                // The estimated amount is shown as given; the next two blanks are the settlement
                // and difference columns.
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(xmlE.GetAttribute("Je")), 1, 1);
                pdfGenerate.AddToCell2("");
                pdfGenerate.AddToCell2("");
                pdfGenerate.AddToCell2_Left(xmlE.GetAttribute("Bz"), 1, 1);
            }
            // The label spans three columns; the Fyxlb 3.2 total sits under the estimated amount,
            // and three blanks fill the settlement, difference and remark columns.
            pdfGenerate.AddToCell2("合计", 1, 3);
            XmlElement xmlEF = (XmlElement)globalCache.doc_temp.SelectSingleNode("Dwgcxx/Fywj/FywjMx[@Fyxlb='3.2']");
            if (xmlEF != null) pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(Convert.ToDecimal((Convert.ToDecimal(xmlEF.GetAttribute("Je") == "" ? "0" : xmlEF.GetAttribute("Je")))), 2).ToString()), 1, 1);
            pdfGenerate.AddToCell2("");
            pdfGenerate.AddToCell2("");
            pdfGenerate.AddToCell2("");
            pdfGenerate.AddInSection(element3, item);
            pdfGenerate.NewSectionPage(item);
        }

        private static PdfPTable InitHeader(PDFGenerate pdfGenerate)
        {
            pdfGenerate.SetFont("宋体", 9f);

            float[] widths = new float[7] { 1, 3, 3, 2, 2, 2, 2 };
            PdfPTable table = pdfGenerate.CreatePDFTable(7, widths);
            table.HeaderRows = 1;
            pdfGenerate.AddToCell2("序号");
            pdfGenerate.AddToCell2("工程名称");
            pdfGenerate.AddToCell2("工程内容");
            pdfGenerate.AddToCell2("暂估金额（元）");
            pdfGenerate.AddToCell2("结算金额（元）");
            pdfGenerate.AddToCell2("差额±（元）");
            pdfGenerate.AddToCell2("备注");
            return table;
        }
    }

    /// <summary>
    /// Has no Execute_Order; a static method turns each unit node in the given list into one
    /// summary row and adds the chapter straight to the document.
    /// </summary>
    public class JALRIREN_DWHZ_Writer
    {
        /// <summary>
        /// Each node in list needs a Fywj child whose children are all elements, because a null
        /// from SelectSingleNode or a non-element child would throw.
        /// </summary>
        public static void Execute(PDFGenerate pdfGenerate, GlobalCache globalCache, XmlNodeList list, Document document)
        {
            // Four per-row values and four running totals; the totals are never reset, so they
            // cover every node in list.
            decimal jine = 0, zzjbgn = 0, anquan = 0, anquanhj = 0, guanfh = 0, zdayhj = 0, lirun = 0, qiguan = 0;
            Chapter chapter = pdfGenerate.CreateChapter("单项工程投标报价汇总表");//章节生成一级到三级标题

            pdfGenerate.SetFont("宋体", 18f, 1);
            pdfGenerate.AddInChapter(pdfGenerate.CreateParagraph(1, "单项工程投标报价汇总表"), chapter);

            pdfGenerate.SetFont("宋体", 9f);
            Phrase element = pdfGenerate.CreatePhrase("工程名称：");
            Chunk element2 = pdfGenerate.CreateChunk(globalCache.QD_XMMC);
            pdfGenerate.AddInChapter(pdfGenerate.AddChunk(element, element2), chapter);

            PdfPTable element3 = InitHeader(pdfGenerate);

            // Row numbers are counted here from 1, not read from the XML.
            int i = 1;
            foreach (XmlNode node in list)
            {
                XmlElement elenode = (XmlElement)node;
                pdfGenerate.AddToCell2(i.ToString());
                pdfGenerate.AddToCell2_Left(elenode.GetAttribute("Dwgcmc"), 1, 1);
                // These are reset before each unit, so a unit with no matching node shows 0 rather
                // than the previous unit's value.
                zzjbgn = 0;
                jine = anquan = lirun = 0;
                foreach (XmlNode xn in node.SelectSingleNode("Fywj").ChildNodes)
                {
                    XmlElement xe = (XmlElement)xn;
                    // Fyxlb 6 feeds the amount column with Je and the provisional-price column
                    // with Zgj; with several such nodes, the row shows the last Je while guanfh
                    // adds them all.
                    if (xe.GetAttribute("Fyxlb") == "6")
                    {
                        jine = Convert.ToDecimal(xe.GetAttribute("Je") == "" ? "0" : xe.GetAttribute("Je"));
                        guanfh += jine;
                        decimal zgj = Convert.ToDecimal(xe.GetAttribute("Zgj") == "" ? "0" : xe.GetAttribute("Zgj"));
                        zzjbgn += zgj;
                        zdayhj += zgj;
                    }
                    else if (xe.GetAttribute("Fyxlb") == "3.2")
                    {
                        // Fyxlb 3.2 also adds into the provisional-price column, e.g. a Zgj of 200
                        // on Fyxlb 6 and a Je of 50 here give 250.
                        decimal decl = Convert.ToDecimal(xe.GetAttribute("Je") == "" ? "0" : xe.GetAttribute("Je"));
                        zzjbgn += decl;
                        zdayhj += decl;
                    }
                    else if (xe.GetAttribute("Fyxlb") == "2.2.1")
                    {
                        // Fyxlb 2.2.1 fills the safety and civilised construction fee column.
                        anquan = Convert.ToDecimal(xe.GetAttribute("Je") == "" ? "0" : xe.GetAttribute("Je"));
                        anquanhj += anquan;
                    }
                    else if (xe.GetAttribute("Fyxlb") == "4")
                    {
                        // Fyxlb 4 fills the last column, which the header labels 规费.
                        lirun = Convert.ToDecimal(xe.GetAttribute("Je") == "" ? "0" : xe.GetAttribute("Je"));
                        qiguan += lirun;
                    }
                }
                // Four amounts, each rounded to two places, in the order of the header's amount
                // column and its three nested columns.
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(jine, 2).ToString()), 1, 1);
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(zzjbgn, 2).ToString()), 1, 1);
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(anquan, 2).ToString()), 1, 1);
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(lirun, 2).ToString()), 1, 1);
                i++;
            }
            // The label spans the number and name columns; the four running totals follow in the
            // same order, each rounded only after summing the unrounded values.
            pdfGenerate.AddToCell2("合计", 1, 2);
            pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(guanfh, 2).ToString()), 1, 1);
            pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(zdayhj, 2).ToString()), 1, 1);
            pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(anquanhj, 2).ToString()), 1, 1);
            pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(qiguan, 2).ToString()), 1, 1);

            pdfGenerate.AddInChapter(element3, chapter);

            // BookmarkOpen shows the chapter's bookmark expanded in the PDF outline.
            chapter.BookmarkOpen = true;
            document.Add(chapter);
        }

        /// <summary>
        /// Six columns: three plain header cells and a nested three-column table spanning the rest,
        /// whose top cell spans all three above the provisional price, safety fee and 规费 labels.
        /// </summary>
        private static PdfPTable InitHeader(PDFGenerate pdfGenerate)
        {
            pdfGenerate.SetFont("宋体", 9f);

            float[] widths = new float[6] { 1, 5, 3, 2, 2, 2 };
            PdfPTable table = pdfGenerate.CreatePDFTable(6, widths);
            table.HeaderRows = 1;
            pdfGenerate.AddToCell2("序号");
            pdfGenerate.AddToCell2("单位工程名称");
            pdfGenerate.AddToCell2("金额(元)");
            widths = new float[3] { 2, 2, 2 };
            PdfPTable nestedTable = pdfGenerate.CreatePDFTable(widths);

            nestedTable.AddCell(pdfGenerate.CreateCell2("其中：(元)", 1, 3));
            nestedTable.AddCell(pdfGenerate.CreateCell2("暂估价"));
            nestedTable.AddCell(pdfGenerate.CreateCell2("安全文明施工费"));
            nestedTable.AddCell(pdfGenerate.CreateCell2("规费"));
            pdfGenerate.AddToCell2(nestedTable, 1, 3);

            return table;
        }
    }
}
