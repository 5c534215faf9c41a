/*
 * Writes the 分类分项工程量清单计价表 section: the same title and header lines as the other writers, then a
 * nine-column table filled from the Dwgcxx/Qdxm tree and closed by a 合计 row. InitHeader creates
 * the table and its header cells through pdfGenerate. InitQdBt then walks the Qdxm children
 * depth-first adding rows, and the total row comes last, so cells land in the right columns only
 * if every row adds exactly nine. QdBt elements become heading rows and may nest, while any other
 * element becomes an item row.
 */
using System;
using iTextSharp.text;
using iTextSharp.text.pdf;
using System.Xml;

namespace TORVIVO.ComnBQItemToPDF
{
    public class HLJSL_FBFX_Writer : IReportWriter_HLJSL
    {
        /// <summary>
        /// Returns 2; the 工程项目总价表 writer returns 1 and the 工程单价汇总表 writer returns 6.
        /// </summary>
        int IReportWriter_HLJSL.Execute_Order
        {
            get
            {
                return 2;
            }
        }

        public void Execute(PDFGenerate pdfGenerate, GlobalCache globalCache)
        {
            try
            {
                Section chap2 = pdfGenerate.CreateSection("分类分项工程量清单计价表", 1, globalCache.chap);

                pdfGenerate.SetFont("宋体", 18, Font.BOLD);
                pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, "分类分项工程量清单计价表"), chap2);

                pdfGenerate.SetFont("宋体", 9);
                pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, "　　　"), chap2);
                pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(0, "合同编号："), chap2);
                pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, "　　　"), chap2);

                Phrase phrase2 = pdfGenerate.CreatePhrase("工程名称：");
                Chunk chunk2 = pdfGenerate.CreateChunk(globalCache.DXGCMC + "(" + globalCache.DXGCBH + ")");
                pdfGenerate.AddInSection(pdfGenerate.AddChunk(phrase2, chunk2), chap2);

                PdfPTable tableDWGC = InitHeader(pdfGenerate, globalCache);

                XmlNode Node_Qdxm = globalCache.ReadNode_Temp("Dwgcxx/Qdxm");
                this.InitQdBt(pdfGenerate, Node_Qdxm);

                // 合计 is followed by the amount and one blank cell, so the label has to stand in
                // for the first seven columns to complete nine.
                pdfGenerate.AddToCell2("合计", 1, 7);
                // The total is not summed from the rows above. It is the Je of the first GcxmzjMx
                // whose Fyxlb is '1', with empty treated as "0" and the value rounded half to even
                // to two places.
                XmlElement gcxmzjMx = (XmlElement)globalCache.doc_temp.SelectSingleNode("Dwgcxx/Gcxmzjb/GcxmzjMx[@Fyxlb='1']");
                if (gcxmzjMx != null)
                {
                    pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Convert.ToDecimal(Math.Round(Convert.ToDecimal(gcxmzjMx.GetAttribute("Je") == "" ? "0" : gcxmzjMx.GetAttribute("Je")), 2)).ToString()), 1, 1);
                }
                pdfGenerate.AddToCell2("");
                pdfGenerate.AddInSection(tableDWGC, chap2);

                pdfGenerate.NewSectionPage(chap2);
            }
            catch (Exception ex)
            {
                throw new Exception("分类分项工程量清单计价表 创建失败：" + ex.Message.ToString());
            }
        }

        private void InitQdBt(PDFGenerate pdfGenerate, System.Xml.XmlNode QdxmNode)
        {
            // Each child is cast to XmlElement before its name is checked, so Qdxm and every QdBt
            // must contain only element children; a comment or text node would throw and fail the
            // table.
            foreach (XmlNode node in QdxmNode.ChildNodes)
            {
                XmlElement QdBt = (XmlElement)node;
                // A heading row has a blank 序号, the code, the name, four blanks, the raw Hj passed
                // to ConvertJE_ContainsResult_0 without rounding, and a final blank, nine cells in
                // all. The recursive call then lists the heading's own children beneath it.
                if (node.LocalName == "QdBt")
                {
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2_Left(QdBt.GetAttribute("Xmbm"), 1, 1);
                    pdfGenerate.AddToCell2_Left(QdBt.GetAttribute("Mc"), 1, 1);
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(QdBt.GetAttribute("Hj")), 1, 1);
                    pdfGenerate.AddToCell2("");
                    this.InitQdBt(pdfGenerate, node);
                }
                else
                {
                    // An item row of nine cells. Sl shows "0" when empty and Zhdj is passed
                    // through unrounded, while Zhhj is rounded half to even, so "10.005" becomes
                    // 10.00 and "10.015" becomes 10.02.
                    pdfGenerate.AddToCell2(QdBt.GetAttribute("Xh"));
                    pdfGenerate.AddToCell2(QdBt.GetAttribute("Xmbm"));
                    pdfGenerate.AddToCell2_Left(QdBt.GetAttribute("Mc"), 1, 1);
                    pdfGenerate.AddToCell2(QdBt.GetAttribute("Dw"));
                    pdfGenerate.AddToCell2_Left(QdBt.GetAttribute("Xmtz"), 1, 1);
                    pdfGenerate.AddToCell2_Right(QdBt.GetAttribute("Sl")==""?"0": QdBt.GetAttribute("Sl"), 1, 1);
                    pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(QdBt.GetAttribute("Zhdj")), 1, 1);
                    decimal sj2 = Convert.ToDecimal(QdBt.GetAttribute("Zhhj") == "" ? "0" : QdBt.GetAttribute("Zhhj"));
                    pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Convert.ToDecimal(Math.Round(sj2, 2)).ToString()), 1, 1);
                    pdfGenerate.AddToCell2("");
                }
            }
        }
        private static PdfPTable InitHeader(PDFGenerate pdfgenerate_0, GlobalCache globalCache_0)
        {
            pdfgenerate_0.SetFont("宋体", 9);
            // Nine relative widths, one per column, with 项目名称 getting the widest share at 4 and
            // 项目特征 next at 3.
            float[] fls = new float[] { 2.0F, 2.0F, 4.0F, 2.0F, 3.0F, 2.0F, 2.0F, 2.0f, 2.0f };
            PdfPTable tableDWGC = pdfgenerate_0.CreatePDFTable(9, fls);
            // The nine header cells added below repeat on each page the table spans.
            tableDWGC.HeaderRows = 1;
            pdfgenerate_0.AddToCell2("序号");
            pdfgenerate_0.AddToCell2("项目编码");
            pdfgenerate_0.AddToCell2("项目名称");
            pdfgenerate_0.AddToCell2("计量\n单位");
            pdfgenerate_0.AddToCell2("项目特征");
            pdfgenerate_0.AddToCell2("工程数量");
            pdfgenerate_0.AddToCell2("单价（元）");
            pdfgenerate_0.AddToCell2("合价（元）");
            pdfgenerate_0.AddToCell2("主要技术\n条款编码");
            return tableDWGC;
        }
    }
}
