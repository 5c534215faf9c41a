/*
 * Renders the lump-sum measures table as a section under globalCache.chap. Execute writes a title,
 * a project-name line and a 9-column header from InitHeader. It then adds rows from the children
 * of Dwgcxx/Csxm/ZjCs in globalCache.doc_temp. Each child produces one row, followed directly by
 * one row for each element beneath it, so sub-items appear under their parent. A closing row shows
 * the amount total, and NewSectionPage is then called on the section.
 */
using System;
using System.Xml;
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace TORVIVO.ComnBQItemToPDF
{
    public class SH_tCSXM_Writer : IReportWriter_SH
    {

        #region IReportWriter 成员

        int IReportWriter_SH.Execute_Order
        {
            // Fixed value read through the IReportWriter_SH interface.
            get { return 3; }
        }

        public void Execute(PDFGenerate pdfGenerate, GlobalCache globalCache)
        {
            Section section = pdfGenerate.CreateSection("总价措施项目清单与计价表", 1, globalCache.chap);

            pdfGenerate.SetFont("宋体", 18, Font.BOLD);
            Paragraph paragraph = pdfGenerate.CreateParagraph(1, "总价措施项目清单与计价表");
            pdfGenerate.AddInSection(paragraph, section);

            pdfGenerate.SetFont("宋体", 9);
            Phrase phrase = pdfGenerate.CreatePhrase("工程名称：");
            Chunk chunk = pdfGenerate.CreateChunk(globalCache.DXGCMC + "(" + globalCache.DXGCBH + ")");
            pdfGenerate.AddInSection(pdfGenerate.AddChunk(phrase, chunk), section);

            PdfPTable table = InitHeader(pdfGenerate);

            // If ZjCs is missing SelectSingleNode returns null and the loop is skipped.
            XmlNode node_ZJCS = globalCache.doc_temp.SelectSingleNode("Dwgcxx/Csxm/ZjCs");
            decimal je_total = 0;
            if (node_ZJCS != null)
            foreach (XmlNode node in node_ZJCS.ChildNodes)
            {
                // Every child of ZjCs is cast to XmlElement, so a comment or text node there would
                // throw InvalidCastException.
                XmlElement ele = (XmlElement)node;

                pdfGenerate.AddToCell2(ele.GetAttribute("Xh"));
                pdfGenerate.AddToCell2(ele.GetAttribute("Bm"));
                pdfGenerate.AddToCell2_Left(ele.GetAttribute("Mc"), 1, 1);
                pdfGenerate.AddToCell2_Left(ele.GetAttribute("Jsjc"), 1, 1);
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertFl_With0_100(ele.GetAttribute("Fl")), 1, 1);

                // Only top-level items add to je_total. Sub-item rows print their Je but are not
                // summed, so a parent of 100 with children of 60 and 40 contributes 100, not 200.
                je_total += Convert.ToDecimal(ele.GetAttribute("Je") == "" ? "0" : ele.GetAttribute("Je"));
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(ele.GetAttribute("Je")), 1, 1);
                // Adjusted rate and adjusted amount are left blank in every row.
                pdfGenerate.AddToCell2_Right("", 1, 1);
                pdfGenerate.AddToCell2_Right("", 1, 1);
                pdfGenerate.AddToCell2_Left(ele.GetAttribute("Bz"), 1, 1);

                // Iterating as XmlElement casts each child, so the element-only rule applies at
                // this level as well. Levels deeper than this one are not visited.
                foreach (XmlElement childNode in node.ChildNodes)
                {
                    pdfGenerate.AddToCell2(childNode.GetAttribute("Xh"));
                    // Sub-item rows leave the code column empty.
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2_Left(childNode.GetAttribute("Mc"), 1, 1);
                    pdfGenerate.AddToCell2_Left(childNode.GetAttribute("Jsjc"), 1, 1);
                    pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertFl_With0_100(childNode.GetAttribute("Fl")), 1, 1);
                    pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(childNode.GetAttribute("Je")), 1, 1);
                    pdfGenerate.AddToCell2_Right("", 1, 1);
                    pdfGenerate.AddToCell2_Right("", 1, 1);
                    pdfGenerate.AddToCell2_Left(childNode.GetAttribute("Bz"), 1, 1);
                }
            }

            // The label covers the five columns up to the rate; the total and three blanks bring
            // the row to nine cells.
            pdfGenerate.AddToCell2("合计", 1, 5);
            // Rounded to two places only at the end; when ZjCs is missing the total is 0.
            pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(je_total, 2).ToString()), 1, 1);
            pdfGenerate.AddToCell2_Right("", 1, 1);
            pdfGenerate.AddToCell2_Right("", 1, 1);
            pdfGenerate.AddToCell2_Right("", 1, 1);

            pdfGenerate.AddInSection(table, section);

            //自动分页
            pdfGenerate.NewSectionPage(section);
        }

        #endregion
        /// <summary>
        /// 初始化PDF文档
        /// </summary>
        /// <returns>PdfPTable对象</returns>
        private PdfPTable InitHeader(PDFGenerate pdfgenerate_0)
        {
            #region "初始化PDF文档的格式"
            pdfgenerate_0.SetFont("宋体", 9);
            //创建9列表格
            float[] widths = new float[] { 1f, 4f, 4f, 4f, 2f, 2f, 2f, 2f,2f };
            PdfPTable table = pdfgenerate_0.CreatePDFTable(9, widths);
            // Single header row, repeated by iText on each page the table spans.
            table.HeaderRows = 1;
            //表格头结构
            pdfgenerate_0.AddToCell2("序号");
            pdfgenerate_0.AddToCell2("项目编码");
            pdfgenerate_0.AddToCell2("项目名称");
            pdfgenerate_0.AddToCell2("计算基础");
            pdfgenerate_0.AddToCell2("费率\n（%）");
            pdfgenerate_0.AddToCell2("金额\n（元）");
            pdfgenerate_0.AddToCell2("调整费率（%）");
            pdfgenerate_0.AddToCell2("调整后金额（元）");
            pdfgenerate_0.AddToCell2("备注");
            #endregion
            return table;
        }
    }
}
