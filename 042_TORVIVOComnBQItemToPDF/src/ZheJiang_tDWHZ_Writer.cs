/*
 * Adds one chapter to an already open PDF document: a summary table with one row per XML node in
 * list. Each row shows a running number, the Dwgcmc name and four amounts gathered from the node's
 * Fywj, Qtxm and Csxm children. The amounts are rounded to two places. Per-row values are reset
 * for each node, while the column totals build up across all nodes and form the last row. The
 * caller opens and closes the document.
 */
using TORVIVO.Framework;
using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.Xml;

namespace TORVIVO.ComnBQItemToPDF
{
    public class ZheJiang_tDWHZ_Writer
    {
        /// <summary>
        /// Every node must have Fywj and Qtxm children, because SelectSingleNode returns null for a
        /// missing child and reading ChildNodes would then throw. Child nodes that are not elements
        /// would fail the XmlElement cast.
        /// </summary>
        public static void Execute(PDFGenerate pdfGenerate, GlobalCache globalCache, XmlNodeList list, Document document)
        {
            #region 变量
            decimal zgj = 0;
            decimal zgj_Other = 0;
            decimal zgj_Other_Sum = 0;
            decimal zgj_Qtxm = 0;
            decimal zgj_Qtxm_Sum = 0;
            decimal zgj_Csxm = 0;
            decimal zgj_Csxm_Sum = 0;
            decimal sF_SBHJ_Sum = 0;
            #endregion
            Chapter chapter_0 = pdfGenerate.CreateChapter("单项工程投标报价汇总表");
            // The font is set on pdfGenerate and applies to the elements created after it, so it
            // is set back to 9 pt before the body.
            pdfGenerate.SetFont("宋体", 18, Font.BOLD);
            pdfGenerate.AddInChapter(pdfGenerate.CreateParagraph(1, "单项工程投标报价汇总表"), chapter_0);
            pdfGenerate.SetFont("宋体", 9f);
            Phrase phrase_1 = pdfGenerate.CreatePhrase("工程名称：");
            Chunk chunk_1 = pdfGenerate.CreateChunk(globalCache.QD_XMMC);
            pdfGenerate.AddInChapter(pdfGenerate.AddChunk(phrase_1, chunk_1), chapter_0);
            PdfPTable table_0 = InitHeader(pdfGenerate);
            int index = 1;
            foreach (XmlNode node in list)
            {
                XmlElement element = (XmlElement)node;
                pdfGenerate.AddToCell2(index.ToString());
                pdfGenerate.AddToCell2_Left(element.GetAttribute("Dwgcmc"), 1, 1);
                // Row values start at zero for each node; the *_Sum totals are never reset, so
                // they cover all rows.
                zgj_Other = 0;
                zgj = zgj_Qtxm = zgj_Csxm = 0;
                #region 分析
                foreach (XmlNode node1 in node.SelectSingleNode("Fywj").ChildNodes)
                {
                    XmlElement element1 = (XmlElement)node1;
                    // Plain assignment means the last Fyxlb 6 item sets the row value, while the
                    // total adds every such item. For example, items with Je 100 and 50 show 50 in
                    // the row and add 150 to the total.
                    if (element1.GetAttribute("Fyxlb") == "6")
                    {
                        // An empty Je counts as 0; a non-numeric Je throws a FormatException.
                        zgj = Convert.ToDecimal(element1.GetAttribute("Je") == "" ? "0" : element1.GetAttribute("Je"));
                        sF_SBHJ_Sum += zgj;
                    }
                    // This check is separate from the Fyxlb 6 test. Like Fyxlb 6, the last Fyxlb 4
                    // item wins for the row value.
                    if (element1.GetAttribute("Fyxlb") == "4")
                    {
                        zgj_Csxm = Convert.ToDecimal(element1.GetAttribute("Je") == "" ? "0" : element1.GetAttribute("Je"));
                        zgj_Csxm_Sum += zgj_Csxm;
                    }
                    else if (element1.GetAttribute("Fyxlb") == "1" || element1.GetAttribute("Fyxlb") == "2.1")
                    {
                        // Zgj from Fyxlb 1 and 2.1 items is summed here, and the Qtxm loop below
                        // keeps adding to the same value.
                        zgj_Other += Convert.ToDecimal(element1.GetAttribute("Zgj") == "" ? "0" : element1.GetAttribute("Zgj"));
                        zgj_Other_Sum += Convert.ToDecimal(element1.GetAttribute("Zgj") == "" ? "0" : element1.GetAttribute("Zgj"));
                    }
                }
                // Math.Round on decimal rounds to even by default: 1.005 becomes 1.00, and 1.015
                // becomes 1.02.
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(zgj, 2).ToString()), 1, 1);
                #endregion
                #region 其他项目
                foreach (XmlNode node1 in node.SelectSingleNode("Qtxm").ChildNodes)
                {
                    XmlElement element1 = (XmlElement)node1;
                    if (element1.GetAttribute("Xmlb") == "2.2")
                    {
                        // Adds the Je of Xmlb 2.2 items to the Zgj total already gathered from
                        // Fywj, so this column combines both sources.
                        zgj_Other += Convert.ToDecimal(element1.GetAttribute("Je") == "" ? "0" : element1.GetAttribute("Je"));
                        zgj_Other_Sum += Convert.ToDecimal(element1.GetAttribute("Je") == "" ? "0" : element1.GetAttribute("Je"));
                    }
                }
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(zgj_Other, 2).ToString()), 1, 1);
                #endregion
                #region 措施项目
                // SelectNodes returns an empty list when the path matches nothing, so the value
                // stays 0. The break means only the first Xmlb 1 item counts.
                foreach (XmlNode node1 in node.SelectNodes("Csxm/ZjCs/ZjCsMx"))
                {
                    XmlElement element1 = (XmlElement)node1;
                    if (element1.GetAttribute("Xmlb") == "1")
                    {
                        zgj_Qtxm = Convert.ToDecimal(element1.GetAttribute("Je") == "" ? "0" : element1.GetAttribute("Je"));
                        zgj_Qtxm_Sum += zgj_Qtxm;
                        break;
                    }
                }
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(zgj_Qtxm, 2).ToString()), 1, 1);
                #endregion
                // This column shows the Fyxlb 4 value taken in the Fywj loop, written after the
                // Csxm column.
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(zgj_Csxm, 2).ToString()), 1, 1);
                index++;
            }
            // Four amount cells follow, so in the six-column table the label takes the place of
            // the number and name columns.
            pdfGenerate.AddToCell2("合计", 1, 2);
            pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(sF_SBHJ_Sum, 2).ToString()), 1, 1);
            pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(zgj_Other_Sum, 2).ToString()), 1, 1);
            pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(zgj_Qtxm_Sum, 2).ToString()), 1, 1);
            pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(zgj_Csxm_Sum, 2).ToString()), 1, 1);
            pdfGenerate.AddInChapter(table_0, chapter_0);
            // Makes the chapter's bookmark appear expanded in the PDF outline.
            chapter_0.BookmarkOpen = true;
            // Writes the chapter into the document, which stays open for the caller.
            document.Add(chapter_0);
        }

        /// <summary>
        /// Builds a six-column table with relative widths 1:5:3:2:2:2. Its header is the number,
        /// name and amount titles plus a nested three-column table that fills the last three
        /// columns.
        /// </summary>
        private static PdfPTable InitHeader(PDFGenerate pdfgenerate_0)
        {
            float[] widths = new float[]
            {
                1f,
                5f,
                3f,
                2f,
                2f,
                2f
            };

            pdfgenerate_0.SetFont("宋体", 9f);
            PdfPTable table = pdfgenerate_0.CreatePDFTable(6, widths);
            // Repeats the first row as the header on every page the table spans.
            table.HeaderRows = 1;
            float[] widths2 = new float[]
            {
                2f,
                2f,
                2f
            };
            pdfgenerate_0.AddToCell2("序号");
            pdfgenerate_0.AddToCell2("单位工程名称");
            pdfgenerate_0.AddToCell2("金额(元)");
            PdfPTable table2 = pdfgenerate_0.CreatePDFTable(widths2);
            // This title cell spans all three nested columns, so the three subheadings sit on a
            // second line beneath it.
            table2.AddCell(pdfgenerate_0.CreateCell2("其中：(元)", 1, 3));
            table2.AddCell(pdfgenerate_0.CreateCell2("暂估价"));
            table2.AddCell(pdfgenerate_0.CreateCell2("安全文明施工费"));
            table2.AddCell(pdfgenerate_0.CreateCell2("规费"));
            pdfgenerate_0.AddToCell2(table2, 1, 3);
            return table;
        }
    }
}
