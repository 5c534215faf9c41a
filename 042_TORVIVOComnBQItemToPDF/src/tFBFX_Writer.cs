/*
 * Renders the table of itemized work and unit-price measures: a heading, the project name line,
 * then one 9-column table in three blocks. The first block walks the children of Dwgcxx/Qdxm. A
 * QdBt element becomes a group title row, one row per child item and a group subtotal row; any
 * other element is written as a single item row. The second block lists the children of
 * Dwgcxx/Csxm/DjCs with its own subtotal, and a final row totals both blocks. Three decimals are
 * shared across the blocks, so the order of their updates decides what each summary row shows.
 */
using System;
using System.Xml;
using TORVIVO.Framework;
using iTextSharp.text;

namespace TORVIVO.ComnBQItemToPDF
{
    //分部分项，综合单价的写入
    public class tFBFX_Writer : IReportWriter_JS
    {
        #region IReportWriter_JS 成员
        /// <summary>
        /// Returns 1, placing this writer right after the summary writer's 0 among the writers
        /// shown.
        /// </summary>
        int IReportWriter_JS.Execute_Order
        {
            get { return 1; }
        }
        public void Execute(PDFGenerate pdfGenerate, GlobalCache globalCache)
        {
            Section chap1_section1 = pdfGenerate.CreateSection("分部分项工程和单价措施项目清单与计价表", PDFGenerate.EF_SECTION_TITLE_LEVER_1, globalCache.chap);
            pdfGenerate.SetFont("宋体", 18, iTextSharp.text.Font.BOLD);
            pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(PDFGenerate.EF_SECTION_TITLE_LEVER_1, "分部分项工程和单价措施项目清单与计价表"), chap1_section1);
            pdfGenerate.SetFont(PDFGenerate.Font_ST, 9);
            Phrase prange = pdfGenerate.CreatePhrase("工程名称：");
            Chunk c1 = pdfGenerate.CreateChunk(globalCache.DXGCMC + "(" + globalCache.DXGCBH + ")");
            pdfGenerate.AddInSection(pdfGenerate.AddChunk(prange, c1), chap1_section1);
            //写入标题
            iTextSharp.text.pdf.PdfPTable tb = InitHeader(pdfGenerate, globalCache);
            XmlNode Qdxm = globalCache.ReadNode_Temp("Dwgcxx/Qdxm");
            // Grand total of Zhhj across group items, loose items and DjCs items. The 分部分项合计 row
            // is written before the DjCs loop, so it shows only the first block. Example: group
            // items of 100, a loose item of 50 and DjCs items of 30 print 150 there, 30 in the
            // 单价措施合计 row and 180 in the final row.
            decimal totalJe;
            totalJe = 0;
            // Sum of Zgj from all three sources; it is shown only in the final row.
            decimal totalZgj;
            totalZgj = 0;
            // Sum of Zhhj from DjCs items only, printed in the 单价措施合计 row.
            decimal totalBottomMoney;
            totalBottomMoney = 0;
            foreach (XmlNode ChildNode in Qdxm.ChildNodes)
            {
                XmlElement xmlE = (XmlElement)ChildNode;
                // Elements named QdBt are groups whose children are the items. Every other child
                // of Qdxm is treated as an item itself and read through the same attribute names.
                if (ChildNode.LocalName == "QdBt")
                {
                    // Group title row: two blanks, the group name spanning the name and
                    // description columns, then five blanks, 9 cells in all.
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2_Left(xmlE.GetAttribute("Mc"), 1, 2);
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2("");
                    // Per-group subtotal, reset for every QdBt so that each 分部小计 row covers only
                    // its own items.
                    decimal topMonny;
                    topMonny = 0;
                    foreach (XmlNode xmlNodeChild in ChildNode.ChildNodes)
                    {
                        XmlElement child = (XmlElement)xmlNodeChild;
                        pdfGenerate.AddToCell2(child.GetAttribute("Xh"));
                        pdfGenerate.AddToCell2(child.GetAttribute("Qdbm"));
                        pdfGenerate.AddToCell2_Left(child.GetAttribute("Mc"), 1, 1);
                        string Mc = child.GetAttribute("Mc");
                        string Xmtz = child.GetAttribute("Xmtz");
                        pdfGenerate.AddToCell2_Left(Xmtz, 1, 1);
                        pdfGenerate.AddToCell2(child.GetAttribute("Dw"));
                        // An empty Sl counts as 0. Rounding here is away from zero, unlike the
                        // to-even default used by the other writers, so 1.0005 shows as 1.001.
                        decimal sl = Convert.ToDecimal(child.GetAttribute("Sl") == "" ? "0" : child.GetAttribute("Sl"));
                        pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(decimal.Round(sl,3,MidpointRounding.AwayFromZero).ToString()), 1, 1);
                        pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(child.GetAttribute("Zhdj")), 1, 1);
                        totalJe += Convert.ToDecimal(child.GetAttribute("Zhhj") == "" ? "0" : child.GetAttribute("Zhhj"));
                        // This adds the same value that was added to totalJe just above.
                        // GetAttribute returns an empty string for a missing attribute, so the
                        // IsNullOrEmpty test behaves like the == "" tests used elsewhere.
                        topMonny += Convert.ToDecimal(String.IsNullOrEmpty(child.GetAttribute("Zhhj")) ? "0" : child.GetAttribute("Zhhj"));
                        totalZgj += Convert.ToDecimal(child.GetAttribute("Zgj") == "" ? "0" : child.GetAttribute("Zgj"));
                        pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(child.GetAttribute("Zhhj")), 1, 1);
                        pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(child.GetAttribute("Zgj")), 1, 1);
                    }
                    // Subtotal row: the label sits in the name column and four blanks push the
                    // subtotal into the combined-amount column. A final blank fills the
                    // provisional-price column.
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2_Left("分部小计", 1, 1);
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2("");
                    String topMonyStr = PDFGenerate.ConvertJE_ContainsResult_0(decimal.Round(topMonny, 2, MidpointRounding.AwayFromZero).ToString());
                    pdfGenerate.AddToCell2_Right(topMonyStr, 1, 1);
                    pdfGenerate.AddToCell2("");
                }
                else//父节点
                {
                    pdfGenerate.AddToCell2(xmlE.GetAttribute("Xh"));
                    pdfGenerate.AddToCell2(xmlE.GetAttribute("Qdbm"));
                    pdfGenerate.AddToCell2_Left(xmlE.GetAttribute("Mc"), 1, 1);
                    pdfGenerate.AddToCell2_Left(xmlE.GetAttribute("Xmtz"), 1, 1);
                    pdfGenerate.AddToCell2(xmlE.GetAttribute("Dw"));
                    // The loose-item row mirrors the group-item row cell for cell. It adds to
                    // totalJe and totalZgj but to no group subtotal.
                    decimal sl = Convert.ToDecimal(xmlE.GetAttribute("Sl") == "" ? "0" : xmlE.GetAttribute("Sl"));
                    pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(decimal.Round(sl, 3, MidpointRounding.AwayFromZero).ToString()), 1, 1);
                    pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(xmlE.GetAttribute("Zhdj")), 1, 1);
                    totalJe += Convert.ToDecimal(xmlE.GetAttribute("Zhhj") == "" ? "0" : xmlE.GetAttribute("Zhhj"));
                    totalZgj += Convert.ToDecimal(xmlE.GetAttribute("Zgj") == "" ? "0" : xmlE.GetAttribute("Zgj"));

                    pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(xmlE.GetAttribute("Zhhj")), 1, 1);
                    pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(xmlE.GetAttribute("Zgj")), 1, 1);
                }
            }
            // Written before the DjCs loop, so the amount in this row is totalJe for the first
            // block only.
            pdfGenerate.AddToCell2("");
            pdfGenerate.AddToCell2("");
            pdfGenerate.AddToCell2_Left("分部分项合计", 1, 1);
            pdfGenerate.AddToCell2("");
            pdfGenerate.AddToCell2("");
            pdfGenerate.AddToCell2("");
            pdfGenerate.AddToCell2("");
            pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(decimal.Round(totalJe, 2, MidpointRounding.AwayFromZero).ToString()), 1, 1);
            pdfGenerate.AddToCell2("");
            //单价措施项目
            XmlNode node_DJCsNode = globalCache.ReadNode_Temp("Dwgcxx/Csxm/DjCs");
            foreach (XmlNode xmlNode in node_DJCsNode.ChildNodes)
            {
                XmlElement xmlE = (XmlElement)xmlNode;
                pdfGenerate.AddToCell2(xmlE.GetAttribute("Xh"));
                pdfGenerate.AddToCell2(xmlE.GetAttribute("Bm"));
                pdfGenerate.AddToCell2_Left(xmlE.GetAttribute("Mc"), 1, 1);
                pdfGenerate.AddToCell2_Left(xmlE.GetAttribute("Xmtz"), 1, 1);
                pdfGenerate.AddToCell2(xmlE.GetAttribute("Dw"));
                decimal sl = Convert.ToDecimal(xmlE.GetAttribute("Sl") == "" ? "0" : xmlE.GetAttribute("Sl"));
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(decimal.Round(sl, 3, MidpointRounding.AwayFromZero).ToString()), 1, 1);

                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(xmlE.GetAttribute("Zhdj")), 1, 1);
                // Each DjCs amount goes into both totalBottomMoney and totalJe, so it appears in
                // the block subtotal and again in the final total.
                totalBottomMoney += (Convert.ToDecimal(xmlE.GetAttribute("Zhhj") == "" ? "0" : xmlE.GetAttribute("Zhhj")));
                totalJe += (Convert.ToDecimal(xmlE.GetAttribute("Zhhj") == "" ? "0" : xmlE.GetAttribute("Zhhj")));
                totalZgj += Convert.ToDecimal(xmlE.GetAttribute("Zgj") == "" ? "0" : xmlE.GetAttribute("Zgj"));
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(xmlE.GetAttribute("Zhhj")), 1, 1);
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(xmlE.GetAttribute("Zgj")), 1, 1);
            }
            pdfGenerate.AddToCell2("");
            pdfGenerate.AddToCell2("");
            pdfGenerate.AddToCell2_Left("单价措施合计", 1, 1);
            pdfGenerate.AddToCell2("");
            pdfGenerate.AddToCell2("");
            pdfGenerate.AddToCell2("");
            pdfGenerate.AddToCell2("");
            pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(decimal.Round(totalBottomMoney, 2, MidpointRounding.AwayFromZero).ToString()), 1, 1);
            pdfGenerate.AddToCell2("");

            // The label spans the first seven columns, leaving the combined amount and the
            // provisional-price sum in the last two columns.
            pdfGenerate.AddToCell2("合计", 1, 7);
            pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(decimal.Round(totalJe, 2, MidpointRounding.AwayFromZero).ToString()), 1, 1);
            pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(decimal.Round(totalZgj, 2, MidpointRounding.AwayFromZero).ToString()), 1, 1);
            pdfGenerate.AddInSection(tb, chap1_section1);
            //准备开启一个全新的页面
            pdfGenerate.NewSectionPage(chap1_section1);
        }
        //生成头部
        private static iTextSharp.text.pdf.PdfPTable InitHeader(PDFGenerate pdfgenerate_0, GlobalCache globalCache_0)
        {
            pdfgenerate_0.SetFont(PDFGenerate.Font_ST, 9);
            float[] widths = new float[] {
                //序号，项目编码，项目名称，项目特征描述，计量单位
                1.5f,3,3,8,1.2f,
                //工程量，金额（元）：综合单价，综合合价，其中 暂估价
                2,2.2f,2.2f,1.5f
            };
            iTextSharp.text.pdf.PdfPTable GB_0 = pdfgenerate_0.CreatePDFTable(9, widths);
            GB_0.HeaderRows = 1;
            pdfgenerate_0.AddToCell2("序号");
            pdfgenerate_0.AddToCell2("项目编码");
            pdfgenerate_0.AddToCell2("项目名称");
            pdfgenerate_0.AddToCell2("项目特征描述");
            pdfgenerate_0.AddToCell2("计量\n单位");
            pdfgenerate_0.AddToCell2("工程量");

            //金额（元）
            widths = new float[] { 2f, 2,1.5f };
            iTextSharp.text.pdf.PdfPTable GB_1 = pdfgenerate_0.CreatePDFTable(widths);
            GB_1.AddCell(pdfgenerate_0.CreateCell2("金  额(元)", 1, 3));
            GB_1.AddCell(pdfgenerate_0.CreateCell2("综合单价",2,1));
            GB_1.AddCell(pdfgenerate_0.CreateCell2("综合合价",2,1));
            GB_1.AddCell(pdfgenerate_0.CreateCell2("其中"));
            GB_1.AddCell(pdfgenerate_0.CreateCell2("暂估价"));
            pdfgenerate_0.AddToCell2(GB_1,1,3);

            return GB_0;
        }
        #endregion

    }
}
