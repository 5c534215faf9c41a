/*
 * Writes the 工程单价汇总表 section: title and header lines, then an eleven-column table listing
 * unit-price components for each item in the Dwgcxx/Qdxm tree. InitHeader creates the table and
 * its header row. InitQdBt then walks Qdxm depth-first, emitting a mostly blank heading row for
 * each QdBt and a price row for every other element. Everything goes through pdfGenerate, so cell
 * order fixes the columns. Unlike the other writers it adds no 合计 row, and only the last column's
 * value is parsed and rounded.
 */
using System;
using iTextSharp.text;
using iTextSharp.text.pdf;
using System.Xml;

namespace TORVIVO.ComnBQItemToPDF
{
    /// <summary>
    /// 工程单价汇总表
    /// </summary>
    public class HLJSL_GCDJHZ_Writer : IReportWriter_HLJSL
    {
        /// <summary>
        /// Returns 6; the other two writers here return 1 and 2.
        /// </summary>
        int IReportWriter_HLJSL.Execute_Order
        {
            get
            {
                return 6;
            }
        }

        public void Execute(PDFGenerate pdfGenerate, GlobalCache globalCache)
        {
            try
            {
                Section chap2 = pdfGenerate.CreateSection("工程单价汇总表", 1, globalCache.chap);

                pdfGenerate.SetFont("宋体", 18, Font.BOLD);
                pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, "工程单价汇总表"), chap2);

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

                pdfGenerate.AddInSection(tableDWGC, chap2);

                pdfGenerate.NewSectionPage(chap2);
            }
            catch (Exception ex)
            {
                throw new Exception("工程单价汇总表 创建失败：" + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Every child of the node passed in must be an element, because the cast comes before the
        /// name check. If Qdxm is empty, no rows are added and the table holds only its header.
        /// </summary>
        private void InitQdBt(PDFGenerate pdfGenerate, System.Xml.XmlNode QdxmNode)
        {
            foreach (XmlNode node in QdxmNode.ChildNodes)
            {
                XmlElement QdBt = (XmlElement)node;
                // A heading row has a blank 序号, Xmbm, Mc, then eight blank cells to make eleven.
                // The recursive call then adds the heading's children, which may include nested
                // QdBt headings.
                if (node.LocalName == "QdBt")
                {
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2_Left(QdBt.GetAttribute("Xmbm"), 1, 1);
                    pdfGenerate.AddToCell2_Left(QdBt.GetAttribute("Mc"), 1, 1);
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2("");
                    this.InitQdBt(pdfGenerate, node);
                }
                else
                {
                    pdfGenerate.AddToCell2(QdBt.GetAttribute("Xh"));
                    pdfGenerate.AddToCell2(QdBt.GetAttribute("Xmbm"));
                    pdfGenerate.AddToCell2_Left(QdBt.GetAttribute("Mc"), 1, 1);
                    pdfGenerate.AddToCell2(QdBt.GetAttribute("Dw"));
                    // Rgf, Clf and Jxsyf are written exactly as they appear in the attribute, with
                    // no default for empty values and no rounding.
                    pdfGenerate.AddToCell2_Right(QdBt.GetAttribute("Rgf"), 1, 1);
                    pdfGenerate.AddToCell2_Right(QdBt.GetAttribute("Clf"), 1, 1);
                    pdfGenerate.AddToCell2_Right(QdBt.GetAttribute("Jxsyf"), 1, 1);
                    // The 施工管理费 column gets an empty cell with no attribute read for it, which
                    // keeps Lr and Sj under their own headers.
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2_Right(QdBt.GetAttribute("Lr"), 1, 1);
                    pdfGenerate.AddToCell2_Right(QdBt.GetAttribute("Sj"), 1, 1);
                    // Only Zhdj is parsed. Empty becomes "0", other non-numeric text throws and
                    // fails the whole table through the catch, and rounding is half to even, so
                    // 8.125 gives 8.12.
                    decimal sj2 = Convert.ToDecimal(QdBt.GetAttribute("Zhdj") == "" ? "0" : QdBt.GetAttribute("Zhdj"));
                    pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Convert.ToDecimal(Math.Round(sj2, 2)).ToString()), 1, 1);
                }
            }
        }
        private static PdfPTable InitHeader(PDFGenerate pdfgenerate_0, GlobalCache globalCache_0)
        {
            pdfgenerate_0.SetFont("宋体", 9);
            // Eleven widths for eleven columns; every row InitQdBt adds must have exactly eleven
            // cells to keep the columns aligned.
            float[] fls = new float[] { 2.0F, 3.0F, 3.0F, 2.0F, 2.0F, 2.0F, 2.0F, 2.0f, 2.0f, 2.0f, 2.0f };
            PdfPTable tableDWGC = pdfgenerate_0.CreatePDFTable(11, fls);
            // The first row, the eleven header cells below, repeats at the top of every page the
            // table spans.
            tableDWGC.HeaderRows = 1;
            pdfgenerate_0.AddToCell2("序号");
            pdfgenerate_0.AddToCell2("项目编码");
            pdfgenerate_0.AddToCell2("项目名称");
            pdfgenerate_0.AddToCell2("计量\n单位");
            pdfgenerate_0.AddToCell2("人工费");
            pdfgenerate_0.AddToCell2("材料费");
            pdfgenerate_0.AddToCell2("机械费");
            pdfgenerate_0.AddToCell2("施工管理费");
            pdfgenerate_0.AddToCell2("企业利润");
            pdfgenerate_0.AddToCell2("税金");
            pdfgenerate_0.AddToCell2("合计");
            return tableDWGC;
        }
    }
}
