/*
 * Writes the 工程项目总价表 section of the PDF: a title, contract and project-name lines, then a
 * three-column table built from the GcxmzjMx entries of globalCache.doc_temp. The font is set on
 * pdfGenerate before each group of content. Table cells are added through pdfGenerate rather than
 * through the returned table, so the order of AddToCell2 calls alone decides which column each
 * value lands in. An entry with Fyxlb "1" is followed by one sub-row per QdBt heading, and an
 * entry with Fyxlb "6" also produces the total row; any failure is rethrown with the table title
 * prefixed to the message.
 */
using System;
using iTextSharp.text;
using iTextSharp.text.pdf;
using System.Xml;

namespace TORVIVO.ComnBQItemToPDF
{
    public class HLJSL_DWGC_Writer : IReportWriter_HLJSL
    {
        /// <summary>
        /// Explicit interface implementation, reachable only through IReportWriter_HLJSL; this
        /// writer returns 1, while the other writers here return 2 and 6.
        /// </summary>
        int IReportWriter_HLJSL.Execute_Order
        {
            get
            {
                return 1;
            }
        }

        public void Execute(PDFGenerate pdfGenerate, GlobalCache globalCache)
        {
            try
            {
                Section chap2 = pdfGenerate.CreateSection("工程项目总价表", 1, globalCache.chap);

                pdfGenerate.SetFont("宋体", 18, Font.BOLD);
                pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, "工程项目总价表"), chap2);

                pdfGenerate.SetFont("宋体", 9);
                pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, "　　　"), chap2);
                pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(0, "合同编号："), chap2);
                pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, "　　　"), chap2);

                Phrase phrase2 = pdfGenerate.CreatePhrase("工程名称：");
                // Project name followed by its code in parentheses, e.g. DXGCMC "A" and DXGCBH
                // "01" give "A(01)".
                Chunk chunk2 = pdfGenerate.CreateChunk(globalCache.DXGCMC + "(" + globalCache.DXGCBH + ")");
                pdfGenerate.AddInSection(pdfGenerate.AddChunk(phrase2, chunk2), chap2);

                // The header must be built before the loop, since it creates the table and adds
                // the three header cells that every following row lines up under.
                PdfPTable tableDWGC = this.InitHeader(pdfGenerate);
                foreach (XmlNode node_Gcxmzjb in globalCache.doc_temp.SelectNodes("Dwgcxx/Gcxmzjb/GcxmzjMx"))
                {
                    XmlElement gcxmzjMx = (XmlElement)node_Gcxmzjb;
                    // An entry with Fyxlb "6" is printed twice, first as an ordinary row and then
                    // as the 合计 row carrying the same Je, so the total shown is that entry's
                    // amount, not a sum of the rows above.
                    if (gcxmzjMx.GetAttribute("Fyxlb").ToString() == "6")
                    {
                        pdfGenerate.AddToCell2(gcxmzjMx.GetAttribute("Xh"));
                        pdfGenerate.AddToCell2_Left(gcxmzjMx.GetAttribute("Mc"), 1, 1);
                        // An empty Je becomes "0", while other non-numeric text makes
                        // Convert.ToDecimal throw and ends the whole table through the catch
                        // below. Math.Round rounds half to even by default, so 12.345 becomes
                        // 12.34 and 12.355 becomes 12.36.
                        decimal sj3 = Convert.ToDecimal(gcxmzjMx.GetAttribute("Je") == "" ? "0" : gcxmzjMx.GetAttribute("Je"));
                        pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Convert.ToDecimal(Math.Round(sj3, 2)).ToString()), 1, 1);

                        // 合计 is followed by a single amount cell, so for this row to fill three
                        // columns the label has to cover both the 序号 and 汇总内容 columns.
                        pdfGenerate.AddToCell2("合计", 1, 2);
                        decimal sj4 = Convert.ToDecimal(gcxmzjMx.GetAttribute("Je") == "" ? "0" : gcxmzjMx.GetAttribute("Je"));
                        pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Convert.ToDecimal(Math.Round(sj4, 2)).ToString()), 1, 1);
                    }
                    else
                    {
                        pdfGenerate.AddToCell2(gcxmzjMx.GetAttribute("Xh"));
                        pdfGenerate.AddToCell2_Left(gcxmzjMx.GetAttribute("Mc"), 1, 1);
                        decimal sj = Convert.ToDecimal(gcxmzjMx.GetAttribute("Je") == "" ? "0" : gcxmzjMx.GetAttribute("Je"));
                        pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Convert.ToDecimal(Math.Round(sj, 2)).ToString()), 1, 1);
                        if (gcxmzjMx.GetAttribute("Fyxlb").ToString() == "1")
                        {
                            // Only QdBt elements directly under Dwgcxx/Qdxm are listed, in
                            // document order, and each is numbered from the parent's Xh, so parent
                            // "1" and QdBt Xh "2" give "1.2".
                            foreach (XmlNode Node_2 in globalCache.doc_temp.SelectNodes("Dwgcxx/Qdxm/QdBt"))
                            {
                                XmlElement QdBt_2 = (XmlElement)Node_2;
                                pdfGenerate.AddToCell2(gcxmzjMx.GetAttribute("Xh") + "." + QdBt_2.GetAttribute("Xh"));
                                pdfGenerate.AddToCell2_Left(QdBt_2.GetAttribute("Mc"), 1, 1);
                                decimal sj2 = Convert.ToDecimal(QdBt_2.GetAttribute("Hj") == "" ? "0" : QdBt_2.GetAttribute("Hj"));
                                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Convert.ToDecimal(Math.Round(sj2, 2)).ToString()), 1, 1);
                            }
                        }
                    }
                }
                pdfGenerate.AddInSection(tableDWGC, chap2);

                pdfGenerate.NewSectionPage(chap2);
            }
            catch (Exception ex)
            {
                // Rethrown as a plain Exception carrying only the table title and the inner
                // message, so the caller can tell which table failed.
                throw new Exception("工程项目总价表 创建失败：" + ex.Message.ToString());
            }
        }

        private PdfPTable InitHeader(PDFGenerate pdfgenerate_0)
        {
            // One width per column, matching the three cells that every row adds.
            float[] fls = new float[] { 2.0F, 5.0F, 2.0F };
            PdfPTable tableDWGC = pdfgenerate_0.CreatePDFTable(3, fls);
            // HeaderRows = 1 makes iTextSharp repeat the first row, the three cells added below,
            // at the top of each page the table spans.
            tableDWGC.HeaderRows = 1;
            pdfgenerate_0.SetFont("宋体", 9);
            pdfgenerate_0.AddToCell2("序号");
            pdfgenerate_0.AddToCell2("汇总内容");
            pdfgenerate_0.AddToCell2("金额(元)");
            return tableDWGC;
        }
    }
}
