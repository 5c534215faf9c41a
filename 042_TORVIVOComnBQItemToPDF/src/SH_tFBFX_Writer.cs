/*
 * Renders the sub-item and unit-price measure bill as a nine-column PDF table, placed in a new
 * section under the shared chapter. The section gets a title line and a project-name line, then
 * InitHeader creates the table and its header row. Execute then adds cells one by one through
 * pdfGenerate, first for the items under Dwgcxx/Qdxm and then for the measures under
 * Dwgcxx/Csxm/DjCs. Because the cell calls never name the table, each row's content comes only
 * from call order and must add up to nine cells. While the rows are written, running decimal sums
 * feed the subtotal and total rows.
 */
using System;

using System.Xml;
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace TORVIVO.ComnBQItemToPDF
{
    /// <summary>
    /// 分部分项工程和单价措施项目清单与计价表
    /// </summary>
    public class SH_tFBFX_Writer : IReportWriter_SH
    {
        #region IReportWriter 成员

        /// <summary>
        /// This writer reports 1 through IReportWriter_SH.Execute_Order; the provider-material
        /// writer reports 12.
        /// </summary>
        int IReportWriter_SH.Execute_Order { get { return 1; } }

        public void Execute(PDFGenerate pdfGenerate, GlobalCache globalCache)
        {
            // The section is created under globalCache.chap, so every writer sharing that cache
            // adds to the same chapter.
            Section sec = pdfGenerate.CreateSection("分部分项工程和单价措施项目清单与计价表", 1, globalCache.chap);
            pdfGenerate.SetFont("宋体", 18, Font.BOLD);
            pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, "分部分项工程和单价措施项目清单与计价表"), sec);     //length==1，人为规定，会在第1级目录上显示
            pdfGenerate.SetFont("宋体", 9);
            Phrase pr = pdfGenerate.CreatePhrase("工程名称：");
            Chunk um = pdfGenerate.CreateChunk(globalCache.DXGCMC + "(" + globalCache.DXGCBH + ")");        //单项工程名称及编号
            pdfGenerate.AddInSection(pdfGenerate.AddChunk(pr, um), sec);

            // InitHeader has to run before any row cells, because its header cells are the first
            // ones added after the table is created.
            PdfPTable table = InitHeader(pdfGenerate, globalCache);

            // The Qdxm node must exist, since its ChildNodes are read without a null check.
            XmlNode fbfxNode = globalCache.ReadNode_Temp("Dwgcxx/Qdxm");
            // sumZhhj is the running grand total across items and measures. sumZgj covers every
            // Zgj value. sumZhhjMini is reset for each title group.
            decimal sumZhhj = 0, sumZgj = 0, decTemp,sumZhhjMini;
            foreach (XmlNode node in fbfxNode.ChildNodes)
            {
                // Every child must be an element; a comment or text node would make this cast
                // throw.
                XmlElement el = (XmlElement)node;
                // A QdBt title opens a group: one title row, then its child items, then a subtotal
                // row.
                if (node.LocalName == "QdBt") { 
                    //标题，标题/注释不参与计算
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2("");
                    // The title takes the name and feature columns together, so two blanks, two
                    // spanned columns and five blanks make nine.
                    pdfGenerate.AddToCell2_Left(el.GetAttribute("Mc"), 1, 2);
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2("");
                    // The group subtotal starts again from zero at each title, for example 100.5 +
                    // 20.25 gives 120.75 for this group only.
                    sumZhhjMini = 0;
                    foreach (XmlNode nodeChild in node.ChildNodes)
                    {
                        XmlElement elChild = (XmlElement)nodeChild;
                        pdfGenerate.AddToCell2(elChild.GetAttribute("Xh"));
                        pdfGenerate.AddToCell2(elChild.GetAttribute("Qdbm"));
                        pdfGenerate.AddToCell2_Left(elChild.GetAttribute("Mc"), 1, 1);
                        var jsgzXx = elChild.GetAttribute("Mc");
                        var jsstcdInf = elChild.GetAttribute("Xmtz");
                        pdfGenerate.AddToCell2_Left(jsstcdInf, 1, 1);
                        pdfGenerate.AddToCell2(elChild.GetAttribute("Dw"));
                        // An empty or missing Sl counts as 0. A non-numeric value makes
                        // Convert.ToDecimal throw. The quantity is shown to three decimals
                        // rounding halves away from zero, so 2.0005 becomes 2.001.
                        decTemp = Convert.ToDecimal(elChild.GetAttribute("Sl") == "" ? "0" : elChild.GetAttribute("Sl"));
                        pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(decTemp, 3, MidpointRounding.AwayFromZero).ToString()), 1, 1);
                        pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(elChild.GetAttribute("Zhdj")), 1, 1);
                        // Each item's Zhhj goes into both the grand total and the group subtotal.
                        // GetAttribute returns an empty string for a missing attribute, so the ==
                        // "" and IsNullOrEmpty checks behave the same.
                        sumZhhj += Convert.ToDecimal(elChild.GetAttribute("Zhhj") == "" ? "0" : elChild.GetAttribute("Zhhj"));
                        sumZhhjMini += Convert.ToDecimal(string.IsNullOrEmpty(elChild.GetAttribute("Zhhj"))?"0": elChild.GetAttribute("Zhhj"));
                        sumZgj += Convert.ToDecimal(elChild.GetAttribute("Zgj") == "" ? "0" : elChild.GetAttribute("Zgj"));
                        pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(elChild.GetAttribute("Zhhj")), 1, 1);
                        pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(elChild.GetAttribute("Zgj")), 1, 1);
                    } 
                    // The subtotal row fills only the composite-total column; the Zgj column stays
                    // blank here.
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2_Left("分部小计", 1, 1);
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2("");
                    var zhhjS = PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(sumZhhjMini, 2, MidpointRounding.AwayFromZero).ToString());
                    pdfGenerate.AddToCell2_Right(zhhjS, 1, 1);
                    pdfGenerate.AddToCell2("");
                }
                else{ 
                    // An item outside any title still counts toward the grand totals, but it has
                    // no subtotal row of its own.
                    pdfGenerate.AddToCell2(el.GetAttribute("Xh"));
                    pdfGenerate.AddToCell2(el.GetAttribute("Qdbm"));
                    pdfGenerate.AddToCell2_Left(el.GetAttribute("Mc"), 1, 1);
                    pdfGenerate.AddToCell2_Left(el.GetAttribute("Xmtz"), 1, 1);
                    pdfGenerate.AddToCell2(el.GetAttribute("Dw"));
                    decTemp = Convert.ToDecimal(el.GetAttribute("Sl") == "" ? "0" : el.GetAttribute("Sl"));
                    pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(decTemp, 3, MidpointRounding.AwayFromZero).ToString()), 1, 1);
                    pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(el.GetAttribute("Zhdj")), 1, 1);
                    sumZhhj += Convert.ToDecimal(el.GetAttribute("Zhhj") == "" ? "0" : el.GetAttribute("Zhhj"));
                    sumZgj += Convert.ToDecimal(el.GetAttribute("Zgj") == "" ? "0" : el.GetAttribute("Zgj"));
                    pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(el.GetAttribute("Zhhj")), 1, 1);
                    pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(el.GetAttribute("Zgj")), 1, 1);
                }
            }

            // This row shows sumZhhj before the measures are added, so it is the sub-item total
            // alone.
            pdfGenerate.AddToCell2("");
            pdfGenerate.AddToCell2("");
            pdfGenerate.AddToCell2_Left("分部分项合计", 1, 1);
            pdfGenerate.AddToCell2("");
            pdfGenerate.AddToCell2("");
            pdfGenerate.AddToCell2("");
            pdfGenerate.AddToCell2("");
            pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(sumZhhj, 2, MidpointRounding.AwayFromZero).ToString()), 1, 1);
            pdfGenerate.AddToCell2("");

            // As with Qdxm, the DjCs node must exist. Its rows read the code from Bm rather than
            // Qdbm.
            XmlNode csNodeList = globalCache.ReadNode_Temp("Dwgcxx/Csxm/DjCs");
            decimal sumZhhj_2 = 0;
            foreach (XmlNode node_cs in csNodeList.ChildNodes)
            {
                XmlElement el = (XmlElement)node_cs;
                pdfGenerate.AddToCell2(el.GetAttribute("Xh"));
                pdfGenerate.AddToCell2(el.GetAttribute("Bm"));
                pdfGenerate.AddToCell2_Left(el.GetAttribute("Mc"), 1, 1);
                pdfGenerate.AddToCell2_Left(el.GetAttribute("Xmtz"), 1, 1);
                pdfGenerate.AddToCell2(el.GetAttribute("Dw"));
                decTemp = Convert.ToDecimal(el.GetAttribute("Sl") == "" ? "0" : el.GetAttribute("Sl"));
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(decTemp, 3, MidpointRounding.AwayFromZero).ToString()), 1, 1);
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(el.GetAttribute("Zhdj")), 1, 1);
                sumZhhj_2 += Convert.ToDecimal(el.GetAttribute("Zhhj") == "" ? "0" : el.GetAttribute("Zhhj"));
                // Measure totals go into their own sum and also into the grand total, so the final
                // row covers items plus measures.
                sumZhhj += Convert.ToDecimal(el.GetAttribute("Zhhj") == "" ? "0" : el.GetAttribute("Zhhj"));
                sumZgj += Convert.ToDecimal(el.GetAttribute("Zgj") == "" ? "0" : el.GetAttribute("Zgj"));
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(el.GetAttribute("Zhhj")), 1, 1);
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(el.GetAttribute("Zgj")), 1, 1);
            }
            // The measure subtotal row has the same nine-cell layout as the group subtotal.
            pdfGenerate.AddToCell2("");
            pdfGenerate.AddToCell2("");
            pdfGenerate.AddToCell2_Left( "单价措施合计", 1, 1);
            pdfGenerate.AddToCell2("");
            pdfGenerate.AddToCell2("");
            pdfGenerate.AddToCell2("");
            pdfGenerate.AddToCell2("");
            pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(sumZhhj_2, 2, MidpointRounding.AwayFromZero).ToString()), 1, 1);
            pdfGenerate.AddToCell2("");
            // The label spans seven columns. With the rounded composite total and Zgj total that
            // makes nine.
            pdfGenerate.AddToCell2("合计", 1, 7);
            pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(sumZhhj, 2, MidpointRounding.AwayFromZero).ToString()), 1, 1);
            pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(sumZgj, 2, MidpointRounding.AwayFromZero).ToString()), 1, 1);

            // The table joins the section only after all its cells exist.
            pdfGenerate.AddInSection(table, sec);

            // The section is finished by the page call that follows its table.
            pdfGenerate.NewSectionPage(sec);
        }

        /// <summary>
        ///创建表头
        /// </summary>
        /// <param name="pdfgenerate_0"></param>
        /// <returns></returns>
        private static PdfPTable InitHeader(PDFGenerate pdfgenerate_0, GlobalCache globalCache_0)
        {

            // Widths are relative. The nine values match the nine columns, and the project-feature
            // column is the widest at 8.
            pdfgenerate_0.SetFont("宋体", 9);
            float[] columnw9 = new float[] { 1.5f, 3.0f, 3f, 8f, 1.2f, 2.0f,2.2f, 2.2f, 1.5f };
            PdfPTable headertable9 = pdfgenerate_0.CreatePDFTable(9, columnw9);
            // With HeaderRows set to 1, iTextSharp repeats the first row whenever the table breaks
            // across pages.
            headertable9.HeaderRows = 1;
            pdfgenerate_0.AddToCell2("序号");
            pdfgenerate_0.AddToCell2("项目编码");
            pdfgenerate_0.AddToCell2("项目名称");
            pdfgenerate_0.AddToCell2("项目特征描述");
            pdfgenerate_0.AddToCell2("计量\n单位" );
            pdfgenerate_0.AddToCell2("工程量");
           
            // This nested three-column table draws the amount header. "金  额(元)" spans all three
            // columns. The unit-price and total cells span two rows, and "暂估价" sits below "其中" in
            // the third column.
            float[] columnw11 = new float[] { 2.0f, 2f, 1.5f};
            PdfPTable tb2 = pdfgenerate_0.CreatePDFTable(columnw11);
            tb2.AddCell(pdfgenerate_0.CreateCell2("金  额(元)", 1, 3));
            tb2.AddCell(pdfgenerate_0.CreateCell2("综合单价", 2, 1));
            tb2.AddCell(pdfgenerate_0.CreateCell2("综合合价", 2, 1));
            tb2.AddCell(pdfgenerate_0.CreateCell2("其中"));tb2.AddCell(pdfgenerate_0.CreateCell2("暂估价"));
            // Placing the nested table across three columns brings the header row to nine cells:
            // six plus three.
            pdfgenerate_0.AddToCell2(tb2, 1, 3);
            return headertable9;
        }
        #endregion


        
    }
}
