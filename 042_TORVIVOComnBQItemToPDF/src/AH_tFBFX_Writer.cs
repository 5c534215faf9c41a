/*
 * Builds the PDF section for the bill-of-quantities pricing table. It opens a section under
 * globalCache.chap, writes a title and a project-name line, fills an 11-column table whose header
 * comes from InitHeader, and then adds the table to the section. Rows come from the children of
 * Dwgcxx/Qdxm in document order. A QdBt child yields a heading row, one row per item it holds and
 * a subtotal row, while any other child yields a single item row. Row cells are appended through
 * pdfGenerate without naming the table, so each row must fill exactly 11 column slots in header
 * order.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.Xml;

namespace TORVIVO.ComnBQItemToPDF
{
    public class AH_tFBFX_Writer : IReportWriter_AH
    {
        /// <summary>
        /// Returns the constant 2 through the IReportWriter_AH interface; the other two writers
        /// here return 14 and 4.
        /// </summary>
        int IReportWriter_AH.Execute_Order
        {
            get
            {
                return 2;
            }
        }

        public void Execute(PDFGenerate pdfGenerate, GlobalCache globalCache )
        {

            var chapter = pdfGenerate.CreateSection("分部分项工程量清单计价表", 1, globalCache.chap);

            // The font is set on pdfGenerate before the content is created, so the title takes
            // 18-point bold and the project-name line after the next switch uses 9 points.
            pdfGenerate.SetFont("宋体", 18, iTextSharp.text.Font.BOLD);
            pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, "分部分项工程量清单计价表"), chapter);


            pdfGenerate.SetFont("宋体", 9);
            var phrase = pdfGenerate.CreatePhrase("工程名称：");
            // The project line reads as the name followed by the code in parentheses, e.g. name A
            // and code B give A(B).
            var chunk = pdfGenerate.CreateChunk(globalCache.DXGCMC + "(" + globalCache.DXGCBH + ")");
            pdfGenerate.AddInSection(pdfGenerate.AddChunk(phrase, chunk), chapter);



            var table = InitHeader(pdfGenerate, globalCache);


            var root = globalCache.ReadNode_Temp("Dwgcxx/Qdxm");
            decimal je = 0;//分部分项合计
            decimal zgj = 0;//总估价合计
            decimal je1num, je2num;
            // Children are visited in document order, so PDF rows follow the XML order. Every
            // child must be an element, since a comment or text node would make the cast below
            // throw InvalidCastException.
            foreach (XmlNode xn in root.ChildNodes)
            {
                XmlElement xe = (XmlElement)xn;
                // Heading row for a group: a blank, then code Bm, then name Mc spanning the name
                // and feature columns (one row, two columns), then the group's own Je under 综合合价
                // and Zgj under 暂估价, with blanks filling the rest up to 11 slots.
                if (xn.LocalName == "QdBt")
                {
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2(xe.GetAttribute("Bm"));
                    pdfGenerate.AddToCell2_Left(xe.GetAttribute("Mc"), 1, 2);
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2_Right(xe.GetAttribute("Je"), 1, 1);
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2_Right(xe.GetAttribute("Zgj"), 1, 1);

                    // Sum of Zhhj over this group's items only. It is reset for each group and
                    // printed in the subtotal row, and an empty attribute counts as 0.
                    decimal rowHeJe = 0;
                    foreach (XmlNode xn2 in xn.ChildNodes)
                    {
                        XmlElement xe2 = (XmlElement)xn2;

                        pdfGenerate.AddToCell2(xe2.GetAttribute("Xh"));
                        pdfGenerate.AddToCell2(xe2.GetAttribute("Qdbm"));
                        pdfGenerate.AddToCell2_Left(xe2.GetAttribute("Mc"), 1, 1);

                        string pm = xe2.GetAttribute("Mc");
                        string tz = xe2.GetAttribute("Xmtz");

                        pdfGenerate.AddToCell2_Left(tz, 1, 1);
                        pdfGenerate.AddToCell2(xe2.GetAttribute("Dw"));
                        // An empty Sl counts as 0, while other non-numeric text makes
                        // Convert.ToDecimal throw FormatException. The quantity is shown to 3
                        // places with midpoints rounded away from zero, e.g. 1.2345 becomes 1.235.
                        var sl = Convert.ToDecimal((xe2.GetAttribute("Sl") == "" ? "0" : xe2.GetAttribute("Sl")));
                        pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(sl, 3, MidpointRounding.AwayFromZero).ToString()), 1, 1);
                        pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(xe2.GetAttribute("Zhdj")), 1, 1);
                        je += Convert.ToDecimal((xe2.GetAttribute("Zhhj") == "" ? "0" : xe2.GetAttribute("Zhhj")));
                        rowHeJe += Convert.ToDecimal(string.IsNullOrEmpty(xe2.GetAttribute("Zhhj")) ? "0" : xe2.GetAttribute("Zhhj"));

                      

                        pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(xe2.GetAttribute("Zhhj")), 1, 1);

                        // The labour amount is quantity times Rgjj, rounded to 2 places away from
                        // zero, e.g. Sl 3 and Rgjj 1.235 give 3.705, shown as 3.71. It is printed
                        // with plain decimal ToString rather than through
                        // ConvertJE_ContainsResult_0.
                        je1num = Math.Round(xn2.ReadAttribute("Sl").ToSafeDecimal() * xn2.ReadAttribute("Rgjj").ToSafeDecimal(), 2, MidpointRounding.AwayFromZero);
                        pdfGenerate.AddToCell2_Right(je1num + "", 1, 1);


                        // The machinery amount follows the same rule, with Jxjj in place of Rgjj.
                        je2num = Math.Round(xn2.ReadAttribute("Sl").ToSafeDecimal() * xn2.ReadAttribute("Jxjj").ToSafeDecimal(), 2, MidpointRounding.AwayFromZero);       
                        pdfGenerate.AddToCell2_Right(je2num + "", 1, 1);

                        zgj += Convert.ToDecimal((xe2.GetAttribute("Zgj") == "" ? "0" : xe2.GetAttribute("Zgj")));
                        pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(xe2.GetAttribute("Zgj")), 1, 1);
                    }

                    // Subtotal row: 分部小计 spans columns 3 and 4, and the rounded group total sits
                    // under 综合合价, e.g. a rowHeJe of 12.345 becomes 12.35 before
                    // ConvertJE_ContainsResult_0 formats it.
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2("分部小计", 1, 2);
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2("");
                    string baoliu = PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(rowHeJe, 2, MidpointRounding.AwayFromZero).ToString());
                    pdfGenerate.AddToCell2_Right(baoliu, 1, 1);
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2("");
                }
                else
                {
                    // A child outside any group is written as one item row with the same 11 cells
                    // as a grouped item, and it adds to no subtotal.
                    pdfGenerate.AddToCell2(xe.GetAttribute("Xh"));
                    pdfGenerate.AddToCell2(xe.GetAttribute("Qdbm"));
                    pdfGenerate.AddToCell2_Left(xe.GetAttribute("Mc"), 1, 1);
                    pdfGenerate.AddToCell2_Left(xe.GetAttribute("Xmtz"), 1, 1);
                    pdfGenerate.AddToCell2(xe.GetAttribute("Dw"));
                    var sl1 = Convert.ToDecimal(xe.GetAttribute("Sl") == "" ? "0" : xe.GetAttribute("Sl"));
                    pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(sl1, 3, MidpointRounding.AwayFromZero).ToString()), 1, 1);
                    pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(xe.GetAttribute("Zhdj")), 1, 1);
                    je += Convert.ToDecimal(xe.GetAttribute("Zhhj") == "" ? "0" : xe.GetAttribute("Zhhj"));
                    zgj += Convert.ToDecimal((xe.GetAttribute("Zgj") == "" ? "0" : xe.GetAttribute("Zgj")));
                    pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(xe.GetAttribute("Zhhj")), 1, 1);

                    je1num = Math.Round(xn.ReadAttribute("Sl").ToSafeDecimal() * xn.ReadAttribute("Rgjj").ToSafeDecimal(), 2, MidpointRounding.AwayFromZero);
                    pdfGenerate.AddToCell2_Right(je1num + "", 1, 1);

                    je2num = Math.Round(xn.ReadAttribute("Sl").ToSafeDecimal() * xn.ReadAttribute("Jxjj").ToSafeDecimal(), 2, MidpointRounding.AwayFromZero);                 
                    pdfGenerate.AddToCell2_Right(je2num + "", 1, 1);

                    zgj += Convert.ToDecimal((xe.GetAttribute("Zgj") == "" ? "0" : xe.GetAttribute("Zgj")));
                    pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(xe.GetAttribute("Zgj")), 1, 1);
                }
            }

            // The table is added to the section only after every row has been written into it.
            pdfGenerate.AddInSection(table, chapter);
            pdfGenerate.NewSectionPage(chapter);
        }

        /// <summary>
        /// Builds the 11-column table and its single header row. The first six headings are plain
        /// cells. The money headings form a nested 5-column table placed in one cell spanning the
        /// last five columns, so the three-level money heading still counts as one outer row. The
        /// nested widths equal the outer table's last five widths, which keeps the nested columns
        /// aligned with the data cells below.
        /// </summary>
        private static PdfPTable InitHeader(PDFGenerate pdfgenerate_0, GlobalCache globalCache_0 )
        {
            pdfgenerate_0.SetFont("宋体", 9);
            float[] widths = { 1.5f, 3, 3, 8, 1.2f,2, 2, 2, 1.5f, 1.5f, 1.5f };
            var table = pdfgenerate_0.CreatePDFTable(11,widths);
            // HeaderRows = 1 makes iTextSharp repeat this first row at the top of each page the
            // table spills onto.
            table.HeaderRows = 1;
            pdfgenerate_0.AddToCell2("序号");
            pdfgenerate_0.AddToCell2("项目编码");
            pdfgenerate_0.AddToCell2("项目名称");
            pdfgenerate_0.AddToCell2("项目特征描述");
            pdfgenerate_0.AddToCell2("计量\n单位");
            pdfgenerate_0.AddToCell2("工程量");
 
            widths = new float[] { 2, 2, 1.5f, 1.5f, 1.5f };
            var table2 = pdfgenerate_0.CreatePDFTable(widths);
            // Nested layout: 金额(元) spans all five columns, 综合单价 and 综合合价 each span two rows, and
            // 其中 spans three columns above 定额人工费, 定额机械费 and 暂估价.
            table2.AddCell(pdfgenerate_0.CreateCell2("金  额(元)", 1, 5));
            table2.AddCell(pdfgenerate_0.CreateCell2("综合单价", 2, 1));
            table2.AddCell(pdfgenerate_0.CreateCell2("综合合价", 2, 1));
            table2.AddCell(pdfgenerate_0.CreateCell2("其中", 1, 3));
            table2.AddCell(pdfgenerate_0.CreateCell2("定额人工费"));
            table2.AddCell(pdfgenerate_0.CreateCell2("定额机械费"));
            table2.AddCell(pdfgenerate_0.CreateCell2("暂估价"));

            pdfgenerate_0.AddToCell2(table2, 1, 5);

            return table;
        }
    }
}
