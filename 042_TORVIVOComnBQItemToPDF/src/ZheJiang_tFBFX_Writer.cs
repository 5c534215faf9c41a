/*
 * Builds the bill-of-quantities and unit-price-measures table. After the title and project line,
 * it walks the children of Dwgcxx/Qdxm: a QdBt element becomes a heading row, then its child
 * items, then a subtotal, and any other element becomes one item row. Next come a 分部分项合计 row, the
 * Dwgcxx/Csxm/DjCs items, a 单价措施合计 row and a final 合计 row. Three running decimals carry the totals
 * through these loops, so the loop order decides what each total row contains.
 */
using iTextSharp.text.pdf;
using System;
using System.Xml;

namespace TORVIVO.ComnBQItemToPDF
{
    public class ZheJiang_tFBFX_Writer : IReportWriter_ZJ
    {
        /// <summary>
        /// Order value 1, read only through IReportWriter_ZJ.
        /// </summary>
        int IReportWriter_ZJ.Execute_Order
        {
            get { return 1; }
        }

        public void Execute(PDFGenerate pdfGenerate, GlobalCache globalCache)
        {
            iTextSharp.text.Section section = pdfGenerate.CreateSection("分部分项工程和单价措施项目清单与计价表", 1, globalCache.chap);
            pdfGenerate.SetFont("宋体", 18, iTextSharp.text.Font.BOLD);
            pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, "分部分项工程和单价措施项目清单与计价表"), section);
            pdfGenerate.SetFont("宋体", 9);
            iTextSharp.text.Phrase p = pdfGenerate.CreatePhrase("工程名称：");
            iTextSharp.text.Chunk c = pdfGenerate.CreateChunk(globalCache.DXGCMC + "(" + globalCache.DXGCBH + ")");
            pdfGenerate.AddInSection(pdfGenerate.AddChunk(p, c), section);
            //初始化表格表头
            iTextSharp.text.pdf.PdfPTable table = InitHeader(pdfGenerate,globalCache);
            XmlNode QDXM_NODE = globalCache.ReadNode_Temp("Dwgcxx/Qdxm");
            //声明分部分项合计,单价措施合计，两者的合计
            decimal fbfx_hj_hj = 0; decimal fbfx_hj_zg = 0; decimal dj_hj_hj = 0;
            // fbfx_hj_hj sums Zhhj over every item row in both loops, fbfx_hj_zg sums Zgj over
            // every item row, and dj_hj_hj sums Zhhj over DjCs items only. Each child is cast to
            // XmlElement, so only element children are expected.
            foreach (XmlNode node_item in QDXM_NODE.ChildNodes)
            {
                XmlElement xml_element = (XmlElement)node_item;
                if (node_item.LocalName == "QdBt")
                {
                    //添加分部
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2("");
                    // Heading row: two blanks, the name spanning two columns (the arguments are
                    // row span then column span, as the header's nested cells show), and five
                    // blanks make nine cells.
                    pdfGenerate.AddToCell2_Left(xml_element.GetAttribute("Mc"), 1, 2);
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2("");
                    // Per-group subtotal, reset for each QdBt so that its 分部小计 row shows only that
                    // group's Zhhj. A QdBt holds one level of item elements.
                    decimal fb_hj_hj = 0;
                    foreach (XmlNode node_itemChild in node_item.ChildNodes)
                    {
                        XmlElement xml_element_child = (XmlElement)node_itemChild;
                        pdfGenerate.AddToCell2(xml_element_child.GetAttribute("Xh"));
                        pdfGenerate.AddToCell2(xml_element_child.GetAttribute("Qdbm"));
                        pdfGenerate.AddToCell2_Left(xml_element_child.GetAttribute("Mc"));
                        string xmtz = xml_element_child.GetAttribute("Xmtz");
                        pdfGenerate.AddToCell2_Left(xmtz);
                        pdfGenerate.AddToCell2(xml_element_child.GetAttribute("Dw"));
                        decimal sl = Convert.ToDecimal(xml_element_child.GetAttribute("Sl")==""?"0":xml_element_child.GetAttribute("Sl"));
                        // Quantity is rounded to three places with midpoints away from zero, so
                        // 2.0005 becomes 2.001.
                        pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(sl, 3,MidpointRounding.AwayFromZero).ToString()));
                        // Zhdj, Zhhj and Zgj are shown as the stored text; only the quantity and
                        // the total rows are rounded here.
                        pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(xml_element_child.GetAttribute("Zhdj")));
                        fbfx_hj_hj+=Convert.ToDecimal(xml_element_child.GetAttribute("Zhhj")=="" ? "0" : xml_element_child.GetAttribute("Zhhj"));
                        fb_hj_hj += Convert.ToDecimal(String.IsNullOrEmpty(xml_element_child.GetAttribute("Zhhj")) ? "0" : xml_element_child.GetAttribute("Zhhj"));
                        fbfx_hj_zg += Convert.ToDecimal(xml_element_child.GetAttribute("Zgj") == "" ? "0" : xml_element_child.GetAttribute("Zgj"));
                        pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(xml_element_child.GetAttribute("Zhhj")));
                        pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(xml_element_child.GetAttribute("Zgj")));
                    }
                    //小结
                    pdfGenerate.AddToCell2("");
                    // Subtotal row: the sum sits in the eighth column under 综合合价 and the 暂估价
                    // column stays blank, again giving nine cells.
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2_Left("分部小计");
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2("");
                    string fb_hj_hj_str = PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(fb_hj_hj, 2, MidpointRounding.AwayFromZero).ToString());
                    pdfGenerate.AddToCell2_Right(fb_hj_hj_str);
                    pdfGenerate.AddToCell2("");
                }
                else
                {
                    //分项
                    pdfGenerate.AddToCell2(xml_element.GetAttribute("Xh"));
                    // A standalone item outside any QdBt adds to the running totals but to no
                    // group subtotal.
                    pdfGenerate.AddToCell2(xml_element.GetAttribute("Qdbm"));
                    pdfGenerate.AddToCell2_Left(xml_element.GetAttribute("Mc"));
                    pdfGenerate.AddToCell2_Left(xml_element.GetAttribute("Xmtz"));
                    pdfGenerate.AddToCell2(xml_element.GetAttribute("Dw"));
                    decimal sl = Convert.ToDecimal(xml_element.GetAttribute("Sl") == "" ? "0" : xml_element.GetAttribute("Sl"));
                    pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(sl, 3,MidpointRounding.AwayFromZero).ToString()));
                    pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(xml_element.GetAttribute("Zhdj")));
                    fbfx_hj_hj += Convert.ToDecimal(xml_element.GetAttribute("Zhhj") == "" ? "0" : xml_element.GetAttribute("Zhhj"));
                    fbfx_hj_zg += Convert.ToDecimal(xml_element.GetAttribute("Zgj") == "" ? "0" : xml_element.GetAttribute("Zgj"));
                    pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(xml_element.GetAttribute("Zhhj")));
                    pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(xml_element.GetAttribute("Zgj")));
                }
            }
            //小结
            pdfGenerate.AddToCell2("");
            // This row is written before the DjCs loop runs, so it shows the Qdxm items only, even
            // though the loop below keeps adding to fbfx_hj_hj.
            pdfGenerate.AddToCell2("");
            pdfGenerate.AddToCell2_Left("分部分项合计");
            pdfGenerate.AddToCell2("");
            pdfGenerate.AddToCell2("");
            pdfGenerate.AddToCell2("");
            pdfGenerate.AddToCell2("");
            pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(fbfx_hj_hj, 2, MidpointRounding.AwayFromZero).ToString()));
            pdfGenerate.AddToCell2("");
            XmlNode Csxm_DjCsNode = globalCache.ReadNode_Temp("Dwgcxx/Csxm/DjCs");
            XmlNodeList djcs_mxNodeList = Csxm_DjCsNode.ChildNodes;
            foreach (XmlNode djcs_mx in djcs_mxNodeList)
            {
                XmlElement node = (XmlElement)djcs_mx;
                pdfGenerate.AddToCell2(node.GetAttribute("Xh"));
                pdfGenerate.AddToCell2(node.GetAttribute("Bm"));
                pdfGenerate.AddToCell2_Left(node.GetAttribute("Mc"));
                pdfGenerate.AddToCell2_Left(node.GetAttribute("Xmtz"));
                pdfGenerate.AddToCell2(node.GetAttribute("Dw"));
                decimal sl = Convert.ToDecimal(node.GetAttribute("Sl") == "" ? "0" : node.GetAttribute("Sl"));
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(sl, 3,MidpointRounding.AwayFromZero).ToString()));
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(node.GetAttribute("Zhdj")));
                dj_hj_hj += Convert.ToDecimal(node.GetAttribute("Zhhj") == "" ? "0" : node.GetAttribute("Zhhj"));
                // DjCs amounts go into both the measures total and the running grand total. With
                // Qdxm items summing 1000.00 and DjCs items 200.50, the rows read 1000.00, 200.50
                // and 合计 1200.50.
                fbfx_hj_hj += Convert.ToDecimal(node.GetAttribute("Zhhj") == "" ? "0" : node.GetAttribute("Zhhj"));
                fbfx_hj_zg += Convert.ToDecimal(node.GetAttribute("Zgj") == "" ? "0" : node.GetAttribute("Zgj"));
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(node.GetAttribute("Zhhj")));
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(node.GetAttribute("Zgj")));
            }
            //小结
            pdfGenerate.AddToCell2("");
            pdfGenerate.AddToCell2("");
            pdfGenerate.AddToCell2_Left("单价措施合计");
            pdfGenerate.AddToCell2("");
            pdfGenerate.AddToCell2("");
            pdfGenerate.AddToCell2("");
            pdfGenerate.AddToCell2("");
            pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(dj_hj_hj, 2, MidpointRounding.AwayFromZero).ToString()));
            pdfGenerate.AddToCell2("");
            //合计
            pdfGenerate.AddToCell2("合计",1,7);
            pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(fbfx_hj_hj, 2, MidpointRounding.AwayFromZero).ToString()));
            // The estimated-price total covers Zgj from group items, standalone items and DjCs
            // items alike.
            pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(fbfx_hj_zg, 2, MidpointRounding.AwayFromZero).ToString()));
            pdfGenerate.AddInSection(table, section);
            pdfGenerate.NewSectionPage(section);
        }
        private static iTextSharp.text.pdf.PdfPTable InitHeader(PDFGenerate pdfGenerate,GlobalCache globalCache)
        {
            pdfGenerate.SetFont("宋体", 9);
            // Nine widths. The first six header cells take six columns and the nested amount table
            // spans the last three, which matches the nine cells of every body row.
            float[] widths = { 1.5f, 3.0f, 3.0f, 8.0f, 1.2f, 2.0f, 2.2f, 2.2f, 1.5f };
            iTextSharp.text.pdf.PdfPTable table = pdfGenerate.CreatePDFTable(9, widths);
            table.HeaderRows = 1;
            pdfGenerate.AddToCell2("序号");
            pdfGenerate.AddToCell2("项目编码");
            pdfGenerate.AddToCell2("项目名称");
            pdfGenerate.AddToCell2("项目特征描述");
            pdfGenerate.AddToCell2("计量\n单位");
            pdfGenerate.AddToCell2("工程量");
            // widths is reused for the nested three-column table, whose columns sit under the
            // outer table's last three.
            widths = new float[] { 2.0f, 2.0f, 1.5f };
            iTextSharp.text.pdf.PdfPTable tableMc = pdfGenerate.CreatePDFTable(widths);
            // Nested layout: 金额 spans all three columns, 综合单价 and 综合合价 each span two rows, and 其中
            // sits above 暂估价 in the third column.
            tableMc.AddCell(pdfGenerate.CreateCell2("金  额(元)",1,3));
            tableMc.AddCell(pdfGenerate.CreateCell2("综合单价",2,1));
            tableMc.AddCell(pdfGenerate.CreateCell2("综合合价",2,1));
            tableMc.AddCell(pdfGenerate.CreateCell2("其中"));
            tableMc.AddCell(pdfGenerate.CreateCell2("暂估价"));
            // The nested table goes in as one cell spanning three columns, so with HeaderRows = 1
            // the whole two-level heading is the single header row that iTextSharp repeats on each
            // page.
            pdfGenerate.AddToCell2(tableMc,1,3);

            return table;
        }
    }
}
