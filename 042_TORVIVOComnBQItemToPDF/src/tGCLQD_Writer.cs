/*
 * Builds two report sections of a PDF with iTextSharp from the XML in globalCache.doc_temp. The
 * first writer produces a 16-column analysis table. It writes one block per bill item and per
 * priced measure item, and each block holds quota detail rows, subtotals, the composite unit price
 * and a main-material breakdown. Its block helpers share static running totals, so
 * insertToReportFs2 must reset them before add_detail fills them and add_total reads them. The
 * second writer produces a 6-column fee and tax table. That table lists each fee row and takes its
 * grand total from the one row whose Fyxlb is "3". Both writers add their cells through
 * PDFGenerate after creating the table, then place the table in a new section.
 */
using System;
using System.Linq;
using System.Data;

using iTextSharp.text;
using iTextSharp.text.pdf;


using System.Xml;

using TORVIVO.Framework;

namespace TORVIVO.ComnBQItemToPDF
{
    /// <summary>
    /// 综合单价分析表
    /// </summary>
    public class tGCLQD_Writer : IReportWriter_JS
    {
        /// <summary>
        /// Per-block amount accumulators. insertToReportFs2 zeroes them, add_detail adds each quota
        /// line's unit amount times its quantity, and add_total prints them. Being static, they are
        /// shared by every instance and every call, so only one block may be in progress at a time.
        /// </summary>
        static decimal je_rg = 0;
        static decimal je_cl = 0;
        static decimal je_jx = 0;
        static decimal je_gl = 0;
        static decimal je_lr = 0;
        static decimal je_zc = 0;
        /// <summary>
        /// Holds the current block's Zhdj attribute text between insertToReportFs2, which sets it,
        /// and add_zhdj, which prints it unchanged.
        /// </summary>
        static string ZHDJ_Result = string.Empty;

        #region IReportWriter_JS 成员

        /// <summary>
        /// Explicit interface implementation, reachable only through an IReportWriter_JS reference;
        /// this writer reports 2, the fee and tax writer reports 10.
        /// </summary>
        int IReportWriter_JS.Execute_Order
        {
            get { return 2; }
        }

        public void Execute(PDFGenerate pdfGenerate, GlobalCache globalCache)
        {
            Section mainSection = pdfGenerate.CreateSection("综合单价分析表", 1, globalCache.chap);

            pdfGenerate.SetFont("宋体", 18, iTextSharp.text.Font.BOLD);
            pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, "综合单价分析表"), mainSection);
            pdfGenerate.SetFont("宋体", 9);
            pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(0, "工程名称：" + globalCache.DXGCMC + "(" + globalCache.DXGCBH + ")" + "\n\n"), mainSection);
            // Sixteen relative widths summing to 30, with columns 6 and 7 at half width; every row
            // written below must add up to exactly 16 columns or later cells shift into the wrong
            // places.
            float[] arrWidth = { 2f, 2f, 2f, 2f, 2f, 1f, 1f, 2f, 2f, 2f, 2f, 2f, 2f, 2f, 2f, 2f };
            // None of the code below touches mainTable directly; all cells go through
            // pdfGenerate's AddToCell2 calls, and the table is placed in the section only after
            // every block is written.
            PdfPTable mainTable = pdfGenerate.CreatePDFTable(16, arrWidth);

            // Dwgcxx/Rcjhz, Dwgcxx/Qdxm and Dwgcxx/Csxm/DjCs are read without null checks, so
            // doc_temp must contain them. The first table of this DataSet is the lookup that
            // material rows search by RcjId for name, spec, unit and price.
            DataSet ds_tempRcj = PDFCommon.ConvertXMLToDataSet(globalCache.doc_temp.SelectSingleNode(@"Dwgcxx/Rcjhz").OuterXml);
            // When the summary converts to no tables, no blocks are written and an empty table is
            // still added to the section.
            if (ds_tempRcj.Tables.Count > 0)
            {
                DataView dv_tempRcj = ds_tempRcj.Tables[0].DefaultView;
                int index = 0;
                // Children named QdBt are grouping nodes whose own children are the items, one
                // level down only; any other child is treated as an item itself. Items with no
                // child nodes are skipped.
                foreach (XmlNode oNode in globalCache.doc_temp.SelectSingleNode(@"Dwgcxx/Qdxm").ChildNodes)
                {
                    if (oNode.LocalName == "QdBt")
                    {
                        foreach (XmlNode childNode in oNode.ChildNodes)
                        {
                            if (childNode.ChildNodes.Count > 0)
                            {
                                ++index;
                                // index counts blocks across both loops, so a full-width blank row
                                // separates consecutive blocks but none precedes the first.
                                if (index > 1)
                                    pdfGenerate.AddToCell2_NoBoard("\n", 1, 16);
                                insertToReportFs2(childNode, dv_tempRcj, pdfGenerate, globalCache);
                            }
                            continue;
                        }
                        continue;
                    }
                    if (oNode.ChildNodes.Count > 0)
                    {
                        ++index;
                        if (index > 1)
                            pdfGenerate.AddToCell2_NoBoard("\n", 1, 16);
                        insertToReportFs2(oNode, dv_tempRcj, pdfGenerate, globalCache);
                    }
                }
                // Measure items are written only when Zhdj is non-zero; an empty Zhdj counts as 0,
                // and non-numeric text makes Convert.ToDecimal throw a FormatException.
                foreach (XmlNode oNode in globalCache.doc_temp.SelectSingleNode(@"Dwgcxx/Csxm/DjCs").ChildNodes)
                {
                    XmlElement el = (XmlElement)oNode;
                    if (Convert.ToDecimal(((el.GetAttribute("Zhdj") == "") ? "0" : el.GetAttribute("Zhdj"))) != decimal.Zero)
                    {
                        ++index;
                        if (index > 1)
                            pdfGenerate.AddToCell2_NoBoard("\n", 1, 16);
                        insertToReportFs2(oNode, dv_tempRcj, pdfGenerate, globalCache);
                    }
                }
            }
            pdfGenerate.AddInSection(mainTable, mainSection);
            pdfGenerate.NewSectionPage(mainSection);
        }

        /// <summary>
        /// Writes one block in this order: item head row, caption row, two column-header rows,
        /// quota rows, subtotal row, workday and unpriced-material row, composite price row, then
        /// the material breakdown. Qdmx items use Qdxdezj and Qdxrcjhl, and DjCsMx items use
        /// Csxdezj and Csxrcjhl. Any other element name gets the head and total rows but no quota
        /// rows or material section. The method always returns true, and Execute ignores the
        /// result.
        /// </summary>
        private static bool insertToReportFs2(XmlNode node, DataView dv_tempRcj, PDFGenerate pdfGenerate, GlobalCache globalCache)
        {
            // The reset must come before any add_detail call, otherwise the previous block's
            // totals would carry into this block's subtotal row.
            je_rg = je_cl = je_jx = je_gl = je_lr = je_zc = 0;
            XmlNode node_tempdez;
            XmlElement el = (XmlElement)node;
            // add_head2 also sets the 9-point font that every later cell of the block uses.
            add_head2(el, pdfGenerate);
            ZHDJ_Result = el.GetAttribute("Zhdj");

            pdfGenerate.AddToCell2("清单综合单价组成明细", 1, 16);
            add_Normal(pdfGenerate);

            if (node.LocalName == "Qdmx")
            {
                node_tempdez = node.SelectSingleNode(@"Qdxdezj");
                if (node_tempdez != null)
                {
                    foreach (XmlNode dezNode in node_tempdez.ChildNodes)
                    {
                        // Each child is cast to XmlElement, so a comment or text node among the
                        // quota children would throw an InvalidCastException.
                        XmlElement xe_detail = (XmlElement)dezNode;
                        add_detail(xe_detail, pdfGenerate);
                    }
                }
            }
            else if (node.LocalName == "DjCsMx")
            {
                node_tempdez = node.SelectSingleNode(@"Csxdezj");
                if (node_tempdez != null)
                {
                    foreach (XmlNode dezNode in node_tempdez.ChildNodes)
                    {
                        XmlElement xe_detail = (XmlElement)dezNode;
                        add_detail(xe_detail, pdfGenerate);
                    }
                }
            }
            // add_total reads the static accumulators, so it must run after every add_detail call
            // for this block.
            add_total(pdfGenerate);
            add_rcf(el, pdfGenerate);
            add_zhdj(pdfGenerate);
            if (node.LocalName == "Qdmx")
            {
                add_rcjhl2(node, dv_tempRcj, pdfGenerate, globalCache);
            }
            else if (node.LocalName == "DjCsMx")
            {
                add_csxhl2(node, dv_tempRcj, pdfGenerate, globalCache);
            }

            return true;
        }
        /// <summary>
        /// Writes the item head row. Assuming the one-argument AddToCell2 spans one column, its
        /// spans are 2+2+3+3+2+1+1+2 = 16. Only Qdmx and DjCsMx elements get a code cell; for any
        /// other name the row is two columns short.
        /// </summary>
        private static void add_head2(XmlElement xmlElement_0, PDFGenerate pdfgenerate_0)
        {
            pdfgenerate_0.SetFont("宋体", 9f);
            pdfgenerate_0.AddToCell2("项目编码", 1, 2);
            if (xmlElement_0.LocalName == "Qdmx")
            {
                pdfgenerate_0.AddToCell2(xmlElement_0.GetAttribute("Qdbm"), 1, 2);
            }
            else if (xmlElement_0.LocalName == "DjCsMx")
            {
                pdfgenerate_0.AddToCell2(xmlElement_0.GetAttribute("Bm"), 1, 2);
            }
            pdfgenerate_0.AddToCell2("项目名称", 1, 3);
            pdfgenerate_0.AddToCell2(xmlElement_0.GetAttribute("Mc"), 1, 3);
            pdfgenerate_0.AddToCell2("计量单位", 1, 2);
            pdfgenerate_0.AddToCell2(xmlElement_0.GetAttribute("Dw"));
            pdfgenerate_0.AddToCell2("工程量", 1, 1);
            pdfgenerate_0.AddToCell2(xmlElement_0.GetAttribute("Sl"), 1, 2);
        }
        /// <summary>
        /// Two header rows. The first five columns span both rows and take 5 columns, then unit
        /// price takes 6 and amount takes 5, giving 16. The second row fills the remaining 11
        /// columns: labour at width 2 plus four singles under unit price, then five singles under
        /// amount.
        /// </summary>
        private static void add_Normal(PDFGenerate pdfgenerate_0)
        {
            pdfgenerate_0.AddToCell2("定额编号",2,1);
            pdfgenerate_0.AddToCell2("定额项目名称", 2, 2);
            pdfgenerate_0.AddToCell2("定额单位", 2,1);
            pdfgenerate_0.AddToCell2("数量", 2, 1);
            pdfgenerate_0.AddToCell2("单价", 1, 6);//master_count = 16
            pdfgenerate_0.AddToCell2("合价", 1, 5);//master_count = 16
            pdfgenerate_0.AddToCell2("人工费", 1, 2);
            pdfgenerate_0.AddToCell2("材料费");
            pdfgenerate_0.AddToCell2("机械费");
            pdfgenerate_0.AddToCell2("管理费");
            pdfgenerate_0.AddToCell2("利润");
            pdfgenerate_0.AddToCell2("人工费");
            pdfgenerate_0.AddToCell2("材料费");
            pdfgenerate_0.AddToCell2("机械费");
            pdfgenerate_0.AddToCell2("管理费");
            pdfgenerate_0.AddToCell2("利润");
        }
        /// <summary>
        /// Writes one quota row, 1+2+1+1 columns of identity and quantity, 6 columns of unit prices
        /// and 5 of amounts, and adds this row's unrounded amounts to the static accumulators.
        /// </summary>
        private static void add_detail(XmlElement xmlElement_0, PDFGenerate pdfgenerate_0)
        {
            pdfgenerate_0.AddToCell2(xmlElement_0.GetAttribute("Debm"));
            pdfgenerate_0.AddToCell2_Left(xmlElement_0.GetAttribute("Mc"), 1, 2);
            pdfgenerate_0.AddToCell2(xmlElement_0.GetAttribute("Dw"));
            decimal je_xmsl = 0;
            // The parsed quantity multiplies every amount below. An empty DwQdSl gives 0, so every
            // amount on the row shows zero.
            je_xmsl = Convert.ToDecimal(xmlElement_0.GetAttribute("DwQdSl")==""?"0": xmlElement_0.GetAttribute("DwQdSl"));
            // The quantity cell shows the raw DwQdSl text, not the parsed and rounded value.
            pdfgenerate_0.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(xmlElement_0.GetAttribute("DwQdSl")));

            decimal rgf = 0, clf = 0, jxf = 0, glf = 0, lr = 0,zcf=0;
            rgf = Convert.ToDecimal(xmlElement_0.GetAttribute("Rgf") == "" ? "0" : xmlElement_0.GetAttribute("Rgf"));
            clf = Convert.ToDecimal(xmlElement_0.GetAttribute("Clf") == "" ? "0" : xmlElement_0.GetAttribute("Clf"));
            jxf = Convert.ToDecimal(xmlElement_0.GetAttribute("Jxf") == "" ? "0" : xmlElement_0.GetAttribute("Jxf"));
            glf = Convert.ToDecimal(xmlElement_0.GetAttribute("Glf") == "" ? "0" : xmlElement_0.GetAttribute("Glf"));
            lr = Convert.ToDecimal(xmlElement_0.GetAttribute("Lr") == "" ? "0" : xmlElement_0.GetAttribute("Lr"));
            zcf = Convert.ToDecimal(xmlElement_0.GetAttribute("Zcf") == "" ? "0" : xmlElement_0.GetAttribute("Zcf"));

            decimal glflr = glf + lr;
            pdfgenerate_0.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(rgf, 2, MidpointRounding.AwayFromZero).ToString()), 1, 2);
            // The material unit price shown excludes Zcf. For example, Clf 50 with Zcf 30 prints
            // 20.00.
            pdfgenerate_0.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(clf-zcf, 2, MidpointRounding.AwayFromZero).ToString()));
            pdfgenerate_0.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(jxf, 2, MidpointRounding.AwayFromZero).ToString()));
            pdfgenerate_0.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(glf, 2, MidpointRounding.AwayFromZero).ToString()));
            pdfgenerate_0.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(lr, 2, MidpointRounding.AwayFromZero).ToString()));
            // Each amount is unit price times quantity rounded to 2 places away from zero. For
            // example, Rgf 10.005 with DwQdSl 2 prints 10.01 as the unit price and 20.01 as the
            // amount.
            pdfgenerate_0.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round((rgf * je_xmsl), 2, MidpointRounding.AwayFromZero).ToString()));
            pdfgenerate_0.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round((clf * je_xmsl - zcf * je_xmsl), 2, MidpointRounding.AwayFromZero).ToString()));
            pdfgenerate_0.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round((jxf * je_xmsl), 2, MidpointRounding.AwayFromZero).ToString()));
            pdfgenerate_0.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round((glf * je_xmsl), 2, MidpointRounding.AwayFromZero).ToString()));
            pdfgenerate_0.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round((lr * je_xmsl), 2, MidpointRounding.AwayFromZero).ToString()));
            // The accumulators take unrounded products, and je_cl keeps Zcf included. With Clf 50,
            // Zcf 30 and quantity 0.5, je_cl gains 25 and je_zc gains 15, and add_total later
            // prints the difference of 10.
            je_rg += rgf * je_xmsl;
            je_cl += clf * je_xmsl;
            je_jx += jxf * je_xmsl;
            je_gl += glf * je_xmsl;
            je_lr += lr * je_xmsl;
            je_zc += zcf * je_xmsl;
        }
        /// <summary>
        /// Writes the subtotal row: 3 + 8 label columns, then the five accumulated amounts under
        /// the five amount columns, each rounded to 2 places away from zero.
        /// </summary>
        private static void add_total(PDFGenerate pdfgenerate_0)
        {
            pdfgenerate_0.AddToCell2("综合人工工日", 1, 3);
            pdfgenerate_0.AddToCell2("小计", 1, 8);
            pdfgenerate_0.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(je_rg, 2, MidpointRounding.AwayFromZero).ToString()));
            // Main-material cost is taken out of the material subtotal here, matching the per-row
            // material columns in add_detail.
            pdfgenerate_0.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(je_cl-je_zc, 2, MidpointRounding.AwayFromZero).ToString()));
            pdfgenerate_0.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(je_jx, 2, MidpointRounding.AwayFromZero).ToString()));
            pdfgenerate_0.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(je_gl, 2, MidpointRounding.AwayFromZero).ToString()));
            pdfgenerate_0.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(je_lr, 2, MidpointRounding.AwayFromZero).ToString()));
        }
        /// <summary>
        /// Fills the row under the subtotal labels. The workday figure and the unpriced material
        /// cost come straight from the item's Zgr and Zcf attributes, not from the accumulators,
        /// with spans 3 + 8 + 5 = 16.
        /// </summary>
        private static void add_rcf(XmlElement xmlElement_0, PDFGenerate pdfgenerate_0)
        {
            pdfgenerate_0.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(xmlElement_0.GetAttribute("Zgr")) + "工日", 1, 3);
            pdfgenerate_0.AddToCell2("未计价材料费", 1, 8);
            pdfgenerate_0.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(xmlElement_0.GetAttribute("Zcf")), 1, 5);
        }
        /// <summary>
        /// Prints the item's composite unit price across the last 5 columns, exactly as the Zhdj
        /// text was stored.
        /// </summary>
        private static void add_zhdj(PDFGenerate pdfgenerate_0)
        {
            pdfgenerate_0.AddToCell2("清单项目综合单价", 1, 11);
            pdfgenerate_0.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(ZHDJ_Result), 1, 5);
        }
        /// <summary>
        /// Writes the material breakdown for a Qdmx item. A vertical label column spans every row
        /// of the section, then come a header row, one row per main material and two summary rows.
        /// Each row after the header covers only the other 15 columns.
        /// </summary>
        private static void add_rcjhl2(XmlNode xmlNode_0, DataView dataView_0, PDFGenerate pdfgenerate_0,GlobalCache globalCache_0)
        {
            try
            {
                int n = 3;
                if (xmlNode_0.SelectSingleNode("Qdxrcjhl") != null)
                {
                    DataSet ds_qdxrcjhl = PDFCommon.ConvertXMLToDataSet(xmlNode_0.SelectSingleNode("Qdxrcjhl").OuterXml);
                    if (ds_qdxrcjhl.Tables.Count > 0)
                    {
                        // n is the row span of the label cell and must equal the rows written
                        // below: one header row, one row per entry with Zyclbz true, and the two
                        // summary rows. The default of 3 covers an item with no Qdxrcjhl node.
                        n = ds_qdxrcjhl.Tables[0].DefaultView.Table.Select(@"Zyclbz='true'").Length + 3;
                    }
                }
                pdfgenerate_0.AddToCell2("材\n料\n费\n明\n细\n", n, 1);
                pdfgenerate_0.AddToCell2("主要材料名称、规格、型号", 1, 8);
                pdfgenerate_0.AddToCell2("单位");
                pdfgenerate_0.AddToCell2("数量");
                pdfgenerate_0.AddToCell2("单价(元)");
                pdfgenerate_0.AddToCell2("合价(元)", 1, 2);
                pdfgenerate_0.AddToCell2("暂估单价(元)");
                pdfgenerate_0.AddToCell2("暂估合价(元)");

                XmlNodeList nodesqdxhl = xmlNode_0.SelectNodes(@"Qdxrcjhl/QdxrcjhlMx");
                decimal je_hj_zg = 0;//总合价
                decimal je_hj_zgj = 0;//总暂估价
                foreach (XmlNode nodexqdxhl in nodesqdxhl)
                {
                    XmlElement elerow = (XmlElement)nodexqdxhl;
                    // Only entries with Zyclbz equal to "true" in any letter case get a row, which
                    // matches the count used for n.
                    if (elerow.GetAttribute(@"Zyclbz").ToLower() == @"true")
                    {
                        decimal num_rcjhl = 0;//人材机含量
                        decimal num_je = 0;//人材机金额
                        string rcjid_current = elerow.GetAttribute(@"RcjId");
                        string rcjhl_current = elerow.GetAttribute(@"Rcjhl");
                        num_rcjhl = Convert.ToDecimal(rcjhl_current == "" ? @"0" : rcjhl_current);

                        // Looks the entry up in the summary table, not in the view, and doubles
                        // single quotes so the RcjId stays a valid string literal in the filter
                        // expression.
                        DataRow[] arrRows_rcj = dataView_0.Table.Select(@"RcjId='" + rcjid_current.Replace("'", "''") + @"'");
                        if (arrRows_rcj.Length > 0)
                        {
                            pdfgenerate_0.AddToCell2_Left(arrRows_rcj[0][@"Mc"].ToString() + arrRows_rcj[0][@"Ggxh"].ToString(), 1, 8);
                            pdfgenerate_0.AddToCell2(arrRows_rcj[0][@"Dw"].ToString());
                            pdfgenerate_0.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(num_rcjhl, 3, MidpointRounding.AwayFromZero).ToString()));
                            // The entry's own Rcjhj value feeds the running totals in this method,
                            // while the amount cells show Dj × Rcjhl.
                            decimal num_je_hj = Convert.ToDecimal(elerow.GetAttribute(@"Rcjhj").ToString() == "" ? @"0" : elerow.GetAttribute(@"Rcjhj").ToString());
                            // Only a Zgjbz of "false" puts the price into the market-price
                            // columns; any other value, including an empty one, fills the estimate
                            // columns instead.
                            if (elerow.GetAttribute(@"Zgjbz").ToLower() == @"false")//使用市场信息价
                            {
                                num_je = Convert.ToDecimal(arrRows_rcj[0][@"Dj"].ToString() == @"" ? @"0" : arrRows_rcj[0][@"Dj"].ToString());
                                pdfgenerate_0.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(num_je, 2, MidpointRounding.AwayFromZero).ToString()));
                                // Adds the entry's Rcjhj value, not the displayed Dj × Rcjhl
                                // product, to the market-price total.
                                je_hj_zg += num_je_hj;
                                pdfgenerate_0.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(num_je * num_rcjhl, 2, MidpointRounding.AwayFromZero).ToString()), 1, 2);
                                pdfgenerate_0.AddToCell2_Right(@"");
                                pdfgenerate_0.AddToCell2_Right(@"");
                            }//使用暂估价
                            else
                            {
                                num_je = Convert.ToDecimal(arrRows_rcj[0][@"Dj"].ToString() == @"" ? @"0" : arrRows_rcj[0][@"Dj"].ToString());
                                pdfgenerate_0.AddToCell2_Right(@"");
                                pdfgenerate_0.AddToCell2_Right(@"", 1, 2);
                                pdfgenerate_0.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(num_je, 2, MidpointRounding.AwayFromZero).ToString()));
                                je_hj_zgj += num_je_hj;
                                pdfgenerate_0.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(num_je * num_rcjhl, 2, MidpointRounding.AwayFromZero).ToString()));
                            }
                        }
                        else
                        {
                            // An entry with no matching summary row still writes seven blank
                            // cells, so the row count stays equal to n and the grid stays aligned.
                            pdfgenerate_0.AddToCell2_Left(@"", 1, 8);
                            pdfgenerate_0.AddToCell2(@"");
                            pdfgenerate_0.AddToCell2_Right(@"");

                            pdfgenerate_0.AddToCell2_Right(@"");

                            pdfgenerate_0.AddToCell2_Right(@"", 1, 2);
                            pdfgenerate_0.AddToCell2_Right(@"");
                            pdfgenerate_0.AddToCell2_Right(@"");
                        }
                    }
                }

                // The summary rows come from the item's own Clf, Zgj and Sl attributes combined
                // with the totals gathered above.
                XmlElement xn = (XmlElement)xmlNode_0;
                decimal je_zgj = 0;//总估价    
                decimal je_clf = 0;//材料费
                decimal je_jxf = 0;//工程量
                decimal je_zg = 0;//总估
                decimal je_qtcl = 0;//其他材料费
                // This local hides the static je_zc, so the block's static accumulator is left
                // untouched here.
                decimal je_zc = 0;//总成
                je_clf = Convert.ToDecimal(xn.GetAttribute(@"Clf") == @"" ? @"0" : xn.GetAttribute(@"Clf"));
                je_zgj = Convert.ToDecimal(xn.GetAttribute(@"Zgj") == @"" ? @"0" : xn.GetAttribute(@"Zgj"));
                je_jxf = Convert.ToDecimal(xn.GetAttribute(@"Sl") == "" ? "0" : xn.GetAttribute("Sl"));
                // Only Zgj is divided by the quantity, so the estimate total becomes a per-unit
                // figure; a zero quantity gives 0 instead of dividing.
                if (je_jxf != decimal.Zero)
                {
                    je_zgj = je_zgj / je_jxf;
                }
                else
                {
                    je_zgj = 0;
                }
                // Worked example: Clf 120, Zgj 200 and Sl 4 give je_zgj 50 and je_zg 70. With
                // market rows totalling 60 and estimate rows totalling 45, the other-materials row
                // shows 10 and 5, and the subtotal row shows 70 and 50.
                je_zg = je_clf - je_zgj;
                je_qtcl = je_zg - je_hj_zg;
                je_zc = je_zgj - je_hj_zgj;
                // Each summary row spans 10+1+2+1+1 = 15 columns, because the label column is
                // still covered by the row span.
                pdfgenerate_0.AddToCell2(@"其他材料费", 1, 10);
                pdfgenerate_0.AddToCell2(@"--");
                pdfgenerate_0.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(je_qtcl, 2, MidpointRounding.AwayFromZero).ToString()), 1, 2);
                pdfgenerate_0.AddToCell2(@"--");
                pdfgenerate_0.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(je_zc, 2, MidpointRounding.AwayFromZero).ToString()));
                pdfgenerate_0.AddToCell2(@"材料费小计", 1, 10);
                pdfgenerate_0.AddToCell2(@"--");
                pdfgenerate_0.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(je_zg, 2, MidpointRounding.AwayFromZero).ToString()), 1, 2);
                pdfgenerate_0.AddToCell2(@"--");
                pdfgenerate_0.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(je_zgj, 2, MidpointRounding.AwayFromZero).ToString()));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Writes the material breakdown for a DjCsMx item from Csxrcjhl and its CsxrcjhlMx
        /// entries, with the same layout, row-count rule and summary arithmetic as add_rcjhl2. One
        /// difference is that its running totals add the displayed Dj × Rcjhl products rather than
        /// a stored Rcjhj value.
        /// </summary>
        private static void add_csxhl2(XmlNode xmlNode_0, DataView dataView_0, PDFGenerate pdfgenerate_0, GlobalCache globalCache_0)
        {
            int n = 3;
            if (xmlNode_0.SelectSingleNode("Csxrcjhl") != null)
            {
                DataSet ds_qdxrcjhl = PDFCommon.ConvertXMLToDataSet(xmlNode_0.SelectSingleNode("Csxrcjhl").OuterXml);
                if (ds_qdxrcjhl.Tables.Count > 0)
                {
                    n = ds_qdxrcjhl.Tables[0].DefaultView.Table.Select(@"Zyclbz='true'").Length + 3;
                }
            }
            pdfgenerate_0.AddToCell2("材\n料\n费\n明\n细\n", n, 1);
            pdfgenerate_0.AddToCell2("主要材料名称、规格、型号", 1, 8);
            pdfgenerate_0.AddToCell2("单位");
            pdfgenerate_0.AddToCell2("数量");
            pdfgenerate_0.AddToCell2("单价(元)");
            pdfgenerate_0.AddToCell2("合价(元)", 1, 2);
            pdfgenerate_0.AddToCell2("暂估单价(元)");
            pdfgenerate_0.AddToCell2("暂估合价(元)");

            XmlNodeList nodesqdxhl = xmlNode_0.SelectNodes(@"Csxrcjhl/CsxrcjhlMx");

            decimal je_hj_zg = 0;//总合价
            decimal je_hj_zgj = 0;//总暂估价
            foreach (XmlNode nodexqdxhl in nodesqdxhl)
            {
                XmlElement elerow = (XmlElement)nodexqdxhl;
                if (elerow.GetAttribute(@"Zyclbz").ToLower() == @"true")
                {
                    decimal num_rcjhl = 0;//人材机含量
                    decimal num_je = 0;//人材机金额
                    string rcjid_current = elerow.GetAttribute(@"RcjId");
                    string rcjhl_current = elerow.GetAttribute(@"Rcjhl");
                    num_rcjhl = Convert.ToDecimal(rcjhl_current == "" ? @"0" : rcjhl_current);

                    DataRow[] arrRows_rcj = dataView_0.Table.Select(@"RcjId='" + rcjid_current.Replace("'", "''") + @"'");
                    if (arrRows_rcj.Length > 0)
                    {
                        pdfgenerate_0.AddToCell2_Left(arrRows_rcj[0][@"Mc"].ToString() + arrRows_rcj[0][@"Ggxh"].ToString(), 1, 8);
                        pdfgenerate_0.AddToCell2(arrRows_rcj[0][@"Dw"].ToString());
                        pdfgenerate_0.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(num_rcjhl, 3, MidpointRounding.AwayFromZero).ToString()));
                        if (elerow.GetAttribute(@"Zgjbz").ToLower() == @"false")//使用市场信息价
                        {
                            num_je = Convert.ToDecimal(arrRows_rcj[0][@"Dj"].ToString() == @"" ? @"0" : arrRows_rcj[0][@"Dj"].ToString());
                            pdfgenerate_0.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(num_je, 2, MidpointRounding.AwayFromZero).ToString()));
                            // Here the market-price total gains the same rounded-before-display
                            // product that the amount cell shows, but unrounded.
                            je_hj_zg += num_je * num_rcjhl;
                            pdfgenerate_0.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(num_je * num_rcjhl, 2, MidpointRounding.AwayFromZero).ToString()), 1, 2);
                            pdfgenerate_0.AddToCell2_Right(@"");
                            pdfgenerate_0.AddToCell2_Right(@"");
                        }//使用暂估价
                        else
                        {
                            num_je = Convert.ToDecimal(arrRows_rcj[0][@"Dj"].ToString() == @"" ? @"0" : arrRows_rcj[0][@"Dj"].ToString());
                            pdfgenerate_0.AddToCell2_Right(@"");
                            pdfgenerate_0.AddToCell2_Right(@"", 1, 2);
                            pdfgenerate_0.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(num_je, 2, MidpointRounding.AwayFromZero).ToString()));
                            je_hj_zgj += num_je * num_rcjhl;
                            pdfgenerate_0.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(num_je * num_rcjhl, 2, MidpointRounding.AwayFromZero).ToString()));
                        }
                    }
                    else
                    {
                        pdfgenerate_0.AddToCell2_Left(@"", 1, 8);
                        pdfgenerate_0.AddToCell2(@"");
                        pdfgenerate_0.AddToCell2_Right(@"");

                        pdfgenerate_0.AddToCell2_Right(@"");

                        pdfgenerate_0.AddToCell2_Right(@"", 1, 2);
                        pdfgenerate_0.AddToCell2_Right(@"");
                        pdfgenerate_0.AddToCell2_Right(@"");
                    }
                }
            }

            // As in add_rcjhl2, only Zgj is divided by Sl; Clf is used as read. The local je_zc
            // again hides the static accumulator.
            XmlElement xn = (XmlElement)xmlNode_0;
            decimal je_zgj = 0;//总估价
            decimal je_clf = 0;//材料费
            decimal je_jxf = 0;//工程量
            decimal je_zg = 0;//总估
            decimal je_qtcl = 0;//其他材料费
            decimal je_zc = 0;//总成
            je_clf = Convert.ToDecimal(xn.GetAttribute(@"Clf") == @"" ? @"0" : xn.GetAttribute(@"Clf"));
            je_zgj = Convert.ToDecimal(xn.GetAttribute(@"Zgj") == @"" ? @"0" : xn.GetAttribute(@"Zgj"));
            je_jxf = Convert.ToDecimal(xn.GetAttribute(@"Sl") == "" ? "0" : xn.GetAttribute("Sl"));
            if (je_jxf != decimal.Zero)
            {
                je_zgj = je_zgj / je_jxf;
            }
            else
            {
                je_zgj = 0;
            }
            je_zg = je_clf - je_zgj;
            je_qtcl = je_zg - je_hj_zg;
            je_zc = je_zgj - je_hj_zgj;
            pdfgenerate_0.AddToCell2(@"其他材料费", 1, 10);
            pdfgenerate_0.AddToCell2(@"--");
            pdfgenerate_0.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(je_qtcl, 2, MidpointRounding.AwayFromZero).ToString()), 1, 2);
            pdfgenerate_0.AddToCell2(@"--");
            pdfgenerate_0.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(je_zc, 2, MidpointRounding.AwayFromZero).ToString()));
            pdfgenerate_0.AddToCell2(@"材料费小计", 1, 10);
            pdfgenerate_0.AddToCell2(@"--");
            pdfgenerate_0.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(je_zg, 2, MidpointRounding.AwayFromZero).ToString()), 1, 2);
            pdfgenerate_0.AddToCell2(@"--");
            pdfgenerate_0.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(je_zgj, 2, MidpointRounding.AwayFromZero).ToString()));
        }
        #endregion
    }

    /// <summary>
    /// 规费、税金项目计价表
    /// </summary>
    public class tGFSJ_Writer : IReportWriter_JS
    {
        #region IReportWriter_JS 成员

        /// <summary>
        /// Explicit interface value; this writer reports 10.
        /// </summary>
        int IReportWriter_JS.Execute_Order
        {
            get { return 10; }
        }

        public void Execute(PDFGenerate pdfGenerate, GlobalCache globalCache)
        {
            Section mainSection = pdfGenerate.CreateSection("规费、税金项目计价表", 1, globalCache.chap);
         
            pdfGenerate.SetFont("宋体", 18, iTextSharp.text.Font.BOLD);
            pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, "规费、税金项目计价表"), mainSection);
            pdfGenerate.SetFont("宋体", 9);
            pdfGenerate.AddInSection(pdfGenerate.AddChunk(pdfGenerate.CreatePhrase("工程名称："), pdfGenerate.CreateChunk(globalCache.DXGCMC + "(" + globalCache.DXGCBH + ")")), mainSection);

            // InitHeader creates the table and writes its header cells, so it must run before any
            // data row is added.
            PdfPTable mainTable = InitHeader(pdfGenerate);
            XmlNodeList xnl_Gfsj = globalCache.doc_temp.SelectNodes(@"Dwgcxx/Gfsj/GfsjMx");

            // Stays 0 when no row has Fyxlb "3". When several rows have it, the last one read sets
            // the total.
            decimal je_sjhj = 0;
            for (int index = 0; index < xnl_Gfsj.Count; index++)
            {
                XmlNode node_Gfsj = xnl_Gfsj[index];
                XmlElement xe_Gfsj = (XmlElement)node_Gfsj;
                // The row with Fyxlb "3" is not printed as a line; only its Je is kept for the
                // total row.
                if (xe_Gfsj.GetAttribute(@"Fyxlb") == "3")
                {
                    je_sjhj = Convert.ToDecimal(xe_Gfsj.GetAttribute(@"Je") == "" ? "0" : xe_Gfsj.GetAttribute(@"Je"));
                }
                else
                {
                    // Each printed row has six cells matching the six header columns. Amounts pass
                    // through ConvertJE_ContainsResult_0 as the raw attribute text, without
                    // rounding here.
                    pdfGenerate.AddToCell2(xe_Gfsj.GetAttribute(@"Xh"));
                    pdfGenerate.AddToCell2_Left(xe_Gfsj.GetAttribute(@"Mc"), 1,1);
                    pdfGenerate.AddToCell2_Left(xe_Gfsj.GetAttribute(@"Jsjc"),1,1);
                    pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(xe_Gfsj.GetAttribute(@"Qfjs")));
                    pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertFl_With0_100(xe_Gfsj.GetAttribute(@"Fl")));
                    pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(xe_Gfsj.GetAttribute(@"Je")));
                }
            }
            // The total label spans 5 columns, so the total amount falls under the amount column.
            pdfGenerate.AddToCell2(@"合计",1,5);
            // Math.Round without a MidpointRounding argument rounds half to even, so a total of
            // 1.005 prints as 1.00, where the AwayFromZero rounding in the other writer would give
            // 1.01.
            pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(je_sjhj, 2).ToString()));

            pdfGenerate.AddInSection(mainTable,mainSection);
            pdfGenerate.NewSectionPage(mainSection);

        }
        /// <summary>
        /// Creates the 6-column table with relative widths 1:5:5:2:2:2 and writes its header row.
        /// HeaderRows = 1 makes iTextSharp repeat that row at the top of each page the table spans.
        /// </summary>
        private static PdfPTable InitHeader(PDFGenerate pdfgenerate_0)
        {
            pdfgenerate_0.SetFont("宋体", 9f);
            float[] widths = { 1f, 5f, 5f, 2f, 2f, 2f };
            PdfPTable pdfptable = pdfgenerate_0.CreatePDFTable(6, widths);
            pdfptable.HeaderRows = 1;
            pdfgenerate_0.AddToCell2("序号");
            pdfgenerate_0.AddToCell2("项目名称");
            pdfgenerate_0.AddToCell2("计算基础");
            pdfgenerate_0.AddToCell2("计算基数(元)");
            pdfgenerate_0.AddToCell2("计算费率(％)");
            pdfgenerate_0.AddToCell2("金额（元）");
            return pdfptable;
        }

        #endregion
    }
}
