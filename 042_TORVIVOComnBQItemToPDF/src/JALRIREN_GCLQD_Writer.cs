/*
 * Builds the PDF section titled 综合单价分析表. For each item under Dwgcxx/Qdxm, and for each DjCs entry
 * with a non-zero Zhdj, it writes a block of rows into a 16-column table, then adds the table to a
 * new section. Execute walks the items and calls HandleQdxm for each. HandleQdxm zeroes the static
 * running totals, then calls the row writers in a fixed order: item header, quota heading, one row
 * per quota line, subtotal, listed materials with 未计价材料费, item unit price, and material detail.
 * InitTable6 adds to static totals that InitTable3_4 prints, and HandleQdxm stores the Zhdj text
 * in a static field for InitHeader7, so this call order must be kept. Resource details are looked
 * up by RcjId in a DataView built from Dwgcxx/Rcjhz.
 */
using System;
using TORVIVO.Framework;
using System.Xml;
using System.Data;
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace TORVIVO.ComnBQItemToPDF
{
    /// <summary>
    /// All state in this class is static, so every instance and every call of Execute shares one
    /// set of running totals.
    /// </summary>
    public class JALRIREN_GCLQD_Writer : IReportWriter_JALRIREN
    {
        #region IReportWriter 成员

        /// <summary>
        /// Zhdj attribute text of the item being rendered; HandleQdxm sets it before the item's
        /// rows are written, and only InitHeader7 reads it.
        /// </summary>
        static string dw_qd = string.Empty;
        /// <summary>
        /// Per-item running total of labour cost (Rgf) times quantity. InitTable6 adds to it,
        /// HandleQdxm zeroes it for each item, and InitTable3_4 prints it.
        /// </summary>
        static decimal hj_zhdj = 0.0M;
        /// <summary>
        /// Running total of material cost (Clf) times quantity, with the Zcf part included;
        /// InitTable3_4 subtracts hj_zcf before printing it.
        /// </summary>
        static decimal hj_sbj = 0.0M;
        /// <summary>
        /// Running total of machine cost (Jxf) times quantity.
        /// </summary>
        static decimal hj_je = 0.0M;
        /// <summary>
        /// Only zeroed by HandleQdxm; InitTable6 declares a local of the same name, which hides
        /// this field inside that method.
        /// </summary>
        static decimal Dw_sl = 0.0M;
        /// <summary>
        /// Running total of Glf plus Lr, times quantity.
        /// </summary>
        static decimal hj_glflr = 0.0M;
        /// <summary>
        /// Running total of Zcf times quantity, kept so the subtotal can show material cost without
        /// it.
        /// </summary>
        static decimal hj_zcf = 0.0M;

        /// <summary>
        /// Implemented explicitly, so it is reachable only through the interface; it returns the
        /// fixed value 2.
        /// </summary>
        int IReportWriter_JALRIREN.Execute_Order
        {
            get { return 2; }
        }

        /// <summary>
        /// Expects doc_temp to contain Dwgcxx with Rcjhz and Qdxm children and a Csxm/DjCs path.
        /// </summary>
        public void Execute(PDFGenerate pdfGenerate, GlobalCache globalCache)
        {
            Section detailSection = pdfGenerate.CreateSection("综合单价分析表", 1, globalCache.chap);
            pdfGenerate.SetFont("宋体", 18, Font.BOLD);
            pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, "综合单价分析表"), detailSection);
            pdfGenerate.SetFont("宋体", 9);
            pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(0, "工程名称：" + globalCache.DXGCMC + "(" + globalCache.DXGCBH + ")\n\n"), detailSection);

            // Sixteen relative widths. Every row written below spans exactly these 16 columns, so
            // a span changed in one writer must be balanced elsewhere in the same row.
            float[] width = new float[16] { 2f, 2f, 2f, 2f, 2f, 1f, 1f, 
                2f, 2f, 2f, 2f, 2f, 2f, 2f, 2f, 2f };

            PdfPTable pdfTable_qdzjj = pdfGenerate.CreatePDFTable(16, width);

            // Resource rows from Rcjhz, searched later by RcjId. If the result has no table, no
            // item is written and only the empty table is added.
            DataSet ds_rcj = PDFCommon.ConvertXMLToDataSet(globalCache.doc_temp.SelectSingleNode("Dwgcxx/Rcjhz").OuterXml);
            if (ds_rcj.Tables.Count != 0)
            {
                DataView dv_rcj = ds_rcj.Tables[0].DefaultView;

                // Counts the blocks written so far; from the second block on, a borderless
                // full-width blank row is written before each block to separate them.
                int Row_ShowEntr = 0;
                foreach (XmlNode childNode in globalCache.doc_temp.SelectSingleNode("Dwgcxx/Qdxm").ChildNodes)
                {
                    // A QdBt node is a group whose own children are the items, one level down; any
                    // other node at this level is an item itself.
                    if (childNode.LocalName == "QdBt")
                    {
                        foreach (XmlNode childNode_qdbt in childNode.ChildNodes)
                        {
                            // Items with no child nodes are skipped and do not count towards the
                            // separator.
                            if (childNode_qdbt.ChildNodes.Count != 0)
                            {
                                Row_ShowEntr++;
                                if (Row_ShowEntr > 1)
                                    pdfGenerate.AddToCell2_NoBoard("\n", 1, 16);
                                HandleQdxm(childNode_qdbt, dv_rcj, pdfGenerate, globalCache);
                            }
                        }
                    }
                    else
                    {
                        if (childNode.ChildNodes.Count != 0)
                        {
                            Row_ShowEntr++;
                            if (Row_ShowEntr > 1)
                                pdfGenerate.AddToCell2_NoBoard("\n", 1, 16);
                            HandleQdxm(childNode, dv_rcj, pdfGenerate, globalCache);
                        }
                    }
                }

                // 措施项目所有项目列在这里
                foreach (XmlNode djcs_node in globalCache.doc_temp.SelectSingleNode("Dwgcxx/Csxm/DjCs").ChildNodes)
                {
                    XmlElement djcsElement = (XmlElement)djcs_node;
                    // Measure entries whose Zhdj is empty or zero are skipped; a value that is not
                    // numeric makes Convert.ToDecimal throw.
                    if (Convert.ToDecimal(
                        djcsElement.GetAttribute("Zhdj") == "" ? "0" : djcsElement.GetAttribute("Zhdj")) == 0M)
                        continue;

                    Row_ShowEntr++;
                    if (Row_ShowEntr > 1)
                        pdfGenerate.AddToCell2_NoBoard("\n", 1, 16);
                    HandleQdxm(djcs_node, dv_rcj, pdfGenerate, globalCache);
                }
            }
            
            // The table is added to the section only after every block has been written, and the
            // section then ends with a new page.
            pdfGenerate.AddInSection(pdfTable_qdzjj, detailSection);
            pdfGenerate.NewSectionPage(detailSection);
        }


        /// <summary>
        /// Writes the first row of an item block: code, name, unit and quantity, with spans
        /// 2+2+3+3+2+1+1+2 = 16. The code comes from Qdbm on a Qdmx node and from Bm on a DjCsMx
        /// node.
        /// </summary>
        private static void InitHeader(XmlNode qdxmNode,PDFGenerate pdfgenerate)
        {
            pdfgenerate.SetFont("宋体", 9);
            pdfgenerate.AddToCell2("项目编码", 1, 2);
            if (qdxmNode.LocalName == "Qdmx")
            {
                pdfgenerate.AddToCell2(((XmlElement)qdxmNode).GetAttribute("Qdbm"), 1, 2);
            }
            else if (qdxmNode.LocalName == "DjCsMx")
            {
                pdfgenerate.AddToCell2(((XmlElement)qdxmNode).GetAttribute("Bm"), 1, 2);
            }
            pdfgenerate.AddToCell2("项目名称", 1, 3);
            pdfgenerate.AddToCell2(((XmlElement)qdxmNode).GetAttribute("Mc"), 1, 3);
            pdfgenerate.AddToCell2("计量单位", 1, 2);
            pdfgenerate.AddToCell2(((XmlElement)qdxmNode).GetAttribute("Dw"));
            pdfgenerate.AddToCell2("工程量", 1, 1);
            pdfgenerate.AddToCell2(((XmlElement)qdxmNode).GetAttribute("Sl"), 1, 2);
        }

        /// <summary>
        /// Writes the two-row heading for the quota lines. The first four cells span two rows, 单价
        /// spans the six unit-price columns and 合价 the five total columns. The second row fills
        /// those 11 columns with the labour, material, machine and overhead-plus-profit labels
        /// (2+1+1+2 and 1+1+1+2).
        /// </summary>
        private static void InitHeader1(PDFGenerate pdfgenerate)
        {
            pdfgenerate.AddToCell2("定额编号", 2, 1);
            pdfgenerate.AddToCell2("定额项目名称", 2, 2);
            pdfgenerate.AddToCell2("定额单位", 2, 1);
            pdfgenerate.AddToCell2("数量", 2, 1);
            pdfgenerate.AddToCell2("单价", 1, 6);
            pdfgenerate.AddToCell2("合价", 1, 5);

            pdfgenerate.AddToCell2("人工费", 1, 2);
            pdfgenerate.AddToCell2("材料费");
            pdfgenerate.AddToCell2("机械费");
            pdfgenerate.AddToCell2("管理费和利润", 1, 2);
            pdfgenerate.AddToCell2("人工费");
            pdfgenerate.AddToCell2("材料费");
            pdfgenerate.AddToCell2("机械费");
            pdfgenerate.AddToCell2("管理费和利润", 1, 2);
        }

        /// <summary>
        /// Writes one quota line and adds its amounts to the static totals. Unit columns show
        /// per-unit costs, with material shown net of Zcf; total columns multiply by DwQdSl.
        /// Example: Rgf 10, Clf 20, Zcf 4 and DwQdSl 0.5 give unit cells 10.00 and 16.00 and total
        /// cells 5.00 and 8.00, while hj_zhdj grows by 5, hj_sbj by 10 and hj_zcf by 2.
        /// </summary>
        private static void InitTable6(XmlElement xe_dezjMx,PDFGenerate pdfgenerate)
        {
            pdfgenerate.AddToCell2(xe_dezjMx.GetAttribute("Debm"));
            pdfgenerate.AddToCell2_Left(xe_dezjMx.GetAttribute("Mc"), 1, 2);
            pdfgenerate.AddToCell2(xe_dezjMx.GetAttribute("Dw"));
            decimal Dw_sl = 0.0M;
            // An empty attribute counts as zero here and below; the quantity cell itself is
            // written from the raw attribute text.
            Dw_sl = Convert.ToDecimal(xe_dezjMx.GetAttribute("DwQdSl") == "" ? "0" : xe_dezjMx.GetAttribute("DwQdSl"));
            pdfgenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(xe_dezjMx.GetAttribute("DwQdSl")), 1, 1);
            decimal rgf = 0.0M;//人工费
            decimal clf = 0.0M;//材料费
            decimal jxf = 0.0M;//机械费
            decimal glf = 0.0M;//管理费
            decimal lr = 0.0M;//利润
            decimal zgflr = 0.0M;//管理费和利润
            decimal zcf = 0.0M;//暂估费

            rgf = Convert.ToDecimal(xe_dezjMx.GetAttribute("Rgf") == "" ? "0" : xe_dezjMx.GetAttribute("Rgf"));
            clf = Convert.ToDecimal(xe_dezjMx.GetAttribute("Clf") == "" ? "0" : xe_dezjMx.GetAttribute("Clf"));
            jxf = Convert.ToDecimal(xe_dezjMx.GetAttribute("Jxf") == "" ? "0" : xe_dezjMx.GetAttribute("Jxf"));
            glf = Convert.ToDecimal(xe_dezjMx.GetAttribute("Glf") == "" ? "0" : xe_dezjMx.GetAttribute("Glf"));
            lr = Convert.ToDecimal(xe_dezjMx.GetAttribute("Lr") == "" ? "0" : xe_dezjMx.GetAttribute("Lr"));
            // Overhead and profit share one column, so Glf and Lr are summed before rounding.
            zgflr = glf + lr;//管理费和利润
            zcf = Convert.ToDecimal(xe_dezjMx.GetAttribute("Zcf") == "" ? "0" : xe_dezjMx.GetAttribute("Zcf"));
            // Each cell is rounded to two places with halves away from zero, so the printed cells
            // can differ from the unrounded sums kept for the subtotal.
            pdfgenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(rgf, 2, MidpointRounding.AwayFromZero).ToString()), 1, 2);
            pdfgenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round((clf - zcf), 2, MidpointRounding.AwayFromZero).ToString()), 1, 1);
            pdfgenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(jxf, 2, MidpointRounding.AwayFromZero).ToString()), 1, 1);
            pdfgenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(zgflr, 2, MidpointRounding.AwayFromZero).ToString()), 1, 2);
            pdfgenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round((rgf * Dw_sl), 2, MidpointRounding.AwayFromZero).ToString()), 1, 1);
            pdfgenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round((clf * Dw_sl) - (zcf * Dw_sl), 2, MidpointRounding.AwayFromZero).ToString()), 1, 1);
            pdfgenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round((jxf * Dw_sl), 2, MidpointRounding.AwayFromZero).ToString()), 1, 1);
            pdfgenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round((zgflr * Dw_sl), 2, MidpointRounding.AwayFromZero).ToString()), 1, 2);
            // These totals add the unrounded products; InitTable3_4 rounds only the final sums.
            hj_zhdj += rgf * Dw_sl;
            hj_sbj += clf * Dw_sl;
            hj_je += jxf * Dw_sl;
            hj_glflr += (zgflr * Dw_sl);
            hj_zcf += (zcf * Dw_sl);
        }

        /// <summary>
        /// Writes the subtotal row: a 3-column label, an 8-column label, then the four totals
        /// (1+1+1+2), for 16 columns in all. Material is printed as hj_sbj minus hj_zcf; with the
        /// InitTable6 example that is 10 − 2 = 8.00.
        /// </summary>
        private static void InitTable3_4(PDFGenerate pdfgenerate)
        {
            pdfgenerate.AddToCell2("综合人工工日", 1, 3);
            pdfgenerate.AddToCell2("小计", 1, 8);
            pdfgenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(hj_zhdj, 2, MidpointRounding.AwayFromZero).ToString()), 1, 1);
            pdfgenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(hj_sbj - hj_zcf, 2, MidpointRounding.AwayFromZero).ToString()), 1, 1);
            pdfgenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(hj_je, 2, MidpointRounding.AwayFromZero).ToString()), 1, 1);
            pdfgenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(hj_glflr, 2, MidpointRounding.AwayFromZero).ToString()), 1, 2);
        }

        /// <summary>
        /// Builds one text cell from the item's resources whose Rcjhz row has Rcjlb 1. Each entry
        /// is the name, the unit price rounded to two places, a slash and the unit, followed by a
        /// semicolon and a line break. It then writes the 未计价材料费 label and the item's Zcf, with
        /// spans 3+8+5 = 16. DjCsMx items read Csxrcjhl/CsxrcjhlMx; all other items read
        /// Qdxrcjhl/QdxrcjhlMx.
        /// </summary>
        private static void InitHeader5_6(XmlElement xe_qdmx, XmlNode qdxmNode, DataView dv_rcj,PDFGenerate pdfgenerate)
        {
            string sbj = string.Empty;
            XmlNodeList xnl_ddxrcj1 = qdxmNode.SelectNodes(qdxmNode.LocalName == "DjCsMx" ? "Csxrcjhl/CsxrcjhlMx" : "Qdxrcjhl/QdxrcjhlMx");
            foreach (XmlNode xnl_rcj in xnl_ddxrcj1)
            {
                XmlElement xe_rcj = (XmlElement)xnl_rcj;
                string rcj_id = xe_rcj.GetAttribute("RcjId");
                // Only the first matching row is used; an entry with no match adds nothing to the
                // text.
                DataRow[] row = dv_rcj.Table.Select("RcjId='" + rcj_id + "' and Rcjlb='1'");
                if (row.Length != 0)
                {
                    sbj += row[0]["Mc"].ToString();
                    sbj += PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(Convert.ToDecimal(row[0]["Dj"].ToString() == "" ? "0" : row[0]["Dj"].ToString()), 2, MidpointRounding.AwayFromZero).ToString());
                    sbj += "/";
                    sbj += row[0]["Dw"].ToString();
                    sbj +=  ";\r\n";
                }
            }
            pdfgenerate.AddToCell2_Right(sbj, 1, 3);
            pdfgenerate.AddToCell2("未计价材料费", 1, 8);
            pdfgenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0((xe_qdmx.GetAttribute("Zcf"))), 1, 5);
        }


        /// <summary>
        /// Prints dw_qd, the Zhdj text HandleQdxm stored for the current item, across the last five
        /// columns.
        /// </summary>
        private static void InitHeader7(PDFGenerate pdfgenerate)
        {
            pdfgenerate.AddToCell2("清单项目综合单价", 1, 11);
            pdfgenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(dw_qd), 1, 5);
        }

        /// <summary>
        /// Writes the material detail block of a Qdmx item: a heading row, one row per main
        /// material (Zyclbz true), then the 其他材料费 and 材料费小计 rows. Rows after the heading hold 15
        /// columns, because the vertical label on the left spans every row of the block.
        /// </summary>
        private static void InitClxm_Qdmx(XmlNode qdxmNode, DataView dv_rcj, PDFGenerate pdfgenerate, GlobalCache globalCache)
        {
            try
            {
                int cnt = 3;
                XmlNodeList xnl_clxrcj = qdxmNode.SelectNodes("Qdxrcjhl/QdxrcjhlMx");
                if (qdxmNode.SelectSingleNode("Qdxrcjhl") != null)
                {
                    DataSet ds_clfZl = PDFCommon.ConvertXMLToDataSet(qdxmNode.SelectSingleNode("Qdxrcjhl").OuterXml);
                    if (ds_clfZl.Tables.Count != 0)
                    {
                        // The label's row span is the number of main materials plus 3 (the heading
                        // row and the two summary rows). Example: two main materials give 5.
                        cnt = ds_clfZl.Tables[0].DefaultView.Table.Select("Zyclbz='true'").Length + 3;
                    }
                }
                pdfgenerate.AddToCell2("材\n料\n费\n明\n细\n", cnt, 1);
                pdfgenerate.AddToCell2("主要材料名称、规格、型号", 1, 7);
                pdfgenerate.AddToCell2("单位");
                pdfgenerate.AddToCell2("数量", 1, 2);
                pdfgenerate.AddToCell2("单价(元)");
                pdfgenerate.AddToCell2("合价(元)", 1, 2);
                pdfgenerate.AddToCell2("暂估单价(元)");
                pdfgenerate.AddToCell2("暂估合价(元)");

                decimal temp_zgje = 0.0M;
                decimal temp_zcjf_je = 0.0M;

                foreach (XmlNode childNode in xnl_clxrcj)
                {
                    XmlElement clxmElement = (XmlElement)childNode;
                    // Only main materials get a row of their own; all others fall into the 其他材料费
                    // remainder.
                    if (clxmElement.GetAttribute("Zyclbz").ToLower() == "true")
                    {
                        decimal dj = 0.0M;
                        decimal hl = 0.0M;
                        string rcjId = clxmElement.GetAttribute("RcjId");
                        string hl_str = clxmElement.GetAttribute("Rcjhl");
                        hl = Convert.ToDecimal(hl_str == "" ? "0" : hl_str);


                        // The name cell joins Mc and Ggxh with no separator.
                        DataRow[] rowList = dv_rcj.Table.Select("RcjId='" + rcjId + "'");
                        if (rowList.Length != 0)
                        {
                            pdfgenerate.AddToCell2_Left(rowList[0]["Mc"].ToString() + rowList[0]["Ggxh"].ToString(), 1, 7);//Ggxh
                            pdfgenerate.AddToCell2(rowList[0]["Dw"].ToString());
                            pdfgenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(hl, 3, MidpointRounding.AwayFromZero).ToString()), 1, 2);

                            // Rcjhj is the line total summed into the remainders below, while the
                            // printed total is recomputed as unit price times Rcjhl.
                            decimal hj = Convert.ToDecimal(clxmElement.GetAttribute("Rcjhj").ToString() == "" ? "0" : clxmElement.GetAttribute("Rcjhj").ToString());
                            // Only a Zgjbz of false, in any letter case, fills the normal price
                            // columns; any other value, empty included, fills the estimated price
                            // columns instead.
                            if (clxmElement.GetAttribute("Zgjbz").ToLower() == "false")
                            {
                                dj = Convert.ToDecimal(
                                    rowList[0]["Dj"].ToString() == "" ? "0" : rowList[0]["Dj"].ToString());
                                pdfgenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(dj, 2, MidpointRounding.AwayFromZero).ToString()), 1, 1);
                                temp_zgje += hj;
                                pdfgenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(dj * hl, 2, MidpointRounding.AwayFromZero).ToString()), 1, 2);
                                pdfgenerate.AddToCell2_Right("", 1, 1);
                                pdfgenerate.AddToCell2_Right("", 1, 1);
                            }
                            else
                            {
                                dj = Convert.ToDecimal(
                                    rowList[0]["Dj"].ToString() == "" ? "0" : rowList[0]["Dj"].ToString());
                                pdfgenerate.AddToCell2_Right("", 1, 1);
                                pdfgenerate.AddToCell2_Right("", 1, 2);
                                pdfgenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(dj, 2, MidpointRounding.AwayFromZero).ToString()), 1, 1);
                                temp_zcjf_je += hj;
                                pdfgenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(dj * hl, 2, MidpointRounding.AwayFromZero).ToString()), 1, 1);

                            }
                        }
                        else
                        {
                            // When no Rcjhz row matches the RcjId, blank cells still fill all 15
                            // columns so the table stays aligned.
                            pdfgenerate.AddToCell2_Left("", 1, 7);
                            pdfgenerate.AddToCell2("");
                            pdfgenerate.AddToCell2_Right("", 1, 2);
                            dj = 0.0M;
                            pdfgenerate.AddToCell2_Right("", 1, 1);
                            pdfgenerate.AddToCell2_Right("", 1, 2);
                            pdfgenerate.AddToCell2_Right("", 1, 1);
                            pdfgenerate.AddToCell2_Right("", 1, 1);
                        }
                    }
                }

                XmlElement clxm_mx = (XmlElement)qdxmNode;
                decimal clf = 0.0M;
                decimal zgj = 0.0M;
                decimal zgjbz = 0.0M;
                decimal qt_cl_jtzj = 0.0M;//其他材料
                decimal cl_jtzj = 0.0M;//材料小计
                decimal Sl = 0.0M;
                // Zgj is divided by Sl to get a per-unit estimated amount; an Sl of zero yields
                // zero instead of a division error.
                clf = Convert.ToDecimal(clxm_mx.GetAttribute("Clf") == "" ? "0" : clxm_mx.GetAttribute("Clf"));
                zgj = Convert.ToDecimal(clxm_mx.GetAttribute("Zgj") == "" ? "0" : clxm_mx.GetAttribute("Zgj"));
                Sl = Convert.ToDecimal(clxm_mx.GetAttribute("Sl") == "" ? "0" : clxm_mx.GetAttribute("Sl"));
                if (Sl != 0)
                {
                    zgj = zgj / Sl;
                }
                else
                {
                    zgj = 0.0M;
                }

                // Non-estimated material is Clf minus the per-unit Zgj, and each remainder is its
                // total minus the listed main materials. Example: Clf 100, Zgj 60 and Sl 2 give
                // zgj 30 and zgjbz 70. Listed totals of 50 non-estimated and 25 estimated leave 20
                // and 5 as other materials, and the subtotal row shows 70 and 30.
                zgjbz = clf - zgj;
                qt_cl_jtzj = zgjbz - temp_zgje;
                cl_jtzj = zgj - temp_zcjf_je;
                // Both summary rows span 10+1+2+1+1 = 15 columns, sitting beside the vertical
                // label.
                pdfgenerate.AddToCell2("其他材料费", 1, 10);
                pdfgenerate.AddToCell2("--");
                pdfgenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(qt_cl_jtzj, 2, MidpointRounding.AwayFromZero).ToString()), 1, 2);
                pdfgenerate.AddToCell2("--");
                pdfgenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(cl_jtzj, 2, MidpointRounding.AwayFromZero).ToString()), 1, 1);
                pdfgenerate.AddToCell2("材料费小计", 1, 10);
                pdfgenerate.AddToCell2("--");
                pdfgenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(zgjbz, 2, MidpointRounding.AwayFromZero).ToString()), 1, 2);
                pdfgenerate.AddToCell2("--");
                pdfgenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(zgj, 2, MidpointRounding.AwayFromZero).ToString()), 1, 1);
            }
            catch (Exception err)
            {
                throw err;
            }
        }


        /// <summary>
        /// Writes the same block for a DjCsMx item, reading Csxrcjhl. The name cell spans 8 columns
        /// and the quantity one, where the Qdmx version uses 7 and 2. The remainders here sum unit
        /// price times Rcjhl rather than Rcjhj, so the two versions can print different remainders
        /// for the same data.
        /// </summary>
        private static void InitClxm_Csmx(XmlNode qdxmNode, DataView dv_rcj, PDFGenerate pdfgenerate, GlobalCache globalCache)
        {
            int cnt = 3;
            XmlNodeList xnl_clxrcj = qdxmNode.SelectNodes("Csxrcjhl/CsxrcjhlMx");
            if (qdxmNode.SelectSingleNode("Csxrcjhl") != null)
            {
                DataSet ds_clfZl = PDFCommon.ConvertXMLToDataSet(qdxmNode.SelectSingleNode("Csxrcjhl").OuterXml);
                if (ds_clfZl.Tables.Count != 0)
                {
                    // Label row span, as in InitClxm_Qdmx: main materials plus 3.
                    cnt = ds_clfZl.Tables[0].DefaultView.Table.Select("Zyclbz='true'").Length + 3;
                }
            }
            pdfgenerate.AddToCell2("材\n料\n费\n明\n细\n", cnt, 1);
            pdfgenerate.AddToCell2("主要材料名称、规格、型号", 1, 8);
            pdfgenerate.AddToCell2("单位");
            pdfgenerate.AddToCell2("数量");
            pdfgenerate.AddToCell2("单价(元)");
            pdfgenerate.AddToCell2("合价(元)", 1, 2);
            pdfgenerate.AddToCell2("暂估单价(元)");
            pdfgenerate.AddToCell2("暂估合价(元)");

            decimal temp_zgje = 0.0M;
            decimal temp_zcjf_je = 0.0M;

            foreach (XmlNode childNode in xnl_clxrcj)
            {
                XmlElement clxmElement = (XmlElement)childNode;
                if (clxmElement.GetAttribute("Zyclbz").ToLower() == "true")
                {
                    decimal dj = 0.0M;
                    decimal hl = 0.0M;
                    string rcjId = clxmElement.GetAttribute("RcjId");
                    string hl_str = clxmElement.GetAttribute("Rcjhl");
                    hl = Convert.ToDecimal(hl_str == "" ? "0" : hl_str);


                    DataRow[] rowList = dv_rcj.Table.Select("RcjId='" + rcjId + "'");
                    if (rowList.Length != 0)
                    {
                        pdfgenerate.AddToCell2_Left(rowList[0]["Mc"].ToString() + rowList[0]["Ggxh"].ToString(), 1, 8);//Ggxh
                        pdfgenerate.AddToCell2(rowList[0]["Dw"].ToString());
                        pdfgenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(hl, 3, MidpointRounding.AwayFromZero).ToString()), 1, 1);

                        // As in InitClxm_Qdmx, only a Zgjbz of false selects the normal price
                        // columns.
                        if (clxmElement.GetAttribute("Zgjbz").ToLower() == "false")
                        {
                            dj = Convert.ToDecimal(
                                rowList[0]["Dj"].ToString() == "" ? "0" : rowList[0]["Dj"].ToString());
                            pdfgenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(dj, 2, MidpointRounding.AwayFromZero).ToString()), 1, 1);
                            temp_zgje = temp_zgje + dj * hl;
                            pdfgenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(dj * hl, 2, MidpointRounding.AwayFromZero).ToString()), 1, 2);
                            pdfgenerate.AddToCell2_Right("", 1, 1);
                            pdfgenerate.AddToCell2_Right("", 1, 1);
                        }
                        else
                        {
                            dj = Convert.ToDecimal(
                                rowList[0]["Dj"].ToString() == "" ? "0" : rowList[0]["Dj"].ToString());
                            pdfgenerate.AddToCell2_Right("", 1, 1);
                            pdfgenerate.AddToCell2_Right("", 1, 2);
                            pdfgenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(dj, 2, MidpointRounding.AwayFromZero).ToString()), 1, 1);
                            temp_zcjf_je = temp_zcjf_je + dj * hl;
                            pdfgenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(dj * hl, 2, MidpointRounding.AwayFromZero).ToString()), 1, 1);

                        }
                    }
                    else
                    {
                        // Blank cells keep the row at 15 columns when no Rcjhz row matches the
                        // RcjId.
                        pdfgenerate.AddToCell2_Left("", 1, 8);
                        pdfgenerate.AddToCell2("");
                        pdfgenerate.AddToCell2_Right("", 1, 1);
                        dj = 0.0M;
                        pdfgenerate.AddToCell2_Right("", 1, 1);
                        temp_zgje = temp_zgje + 0.0M;
                        pdfgenerate.AddToCell2_Right("", 1, 2);
                        pdfgenerate.AddToCell2_Right("", 1, 1);
                        pdfgenerate.AddToCell2_Right("", 1, 1);
                    }
                }
            }

            XmlElement clxm_mx = (XmlElement)qdxmNode;
            decimal clf = 0.0M;
            decimal zgj = 0.0M;
            decimal zgjbz = 0.0M;
            decimal qt_cl_jtzj = 0.0M;//其他材料
            decimal cl_jtzj = 0.0M;//材料小计
            decimal Sl = 0.0M;
            // Same per-unit split and remainder arithmetic as in InitClxm_Qdmx.
            clf = Convert.ToDecimal(clxm_mx.GetAttribute("Clf") == "" ? "0" : clxm_mx.GetAttribute("Clf"));
            zgj = Convert.ToDecimal(clxm_mx.GetAttribute("Zgj") == "" ? "0" : clxm_mx.GetAttribute("Zgj"));
            Sl = Convert.ToDecimal(clxm_mx.GetAttribute("Sl") == "" ? "0" : clxm_mx.GetAttribute("Sl"));
            if (Sl != 0)
            {
                zgj = zgj / Sl;
            }
            else
            {
                zgj = 0.0M;
            }

            zgjbz = clf - zgj;
            qt_cl_jtzj = zgjbz - temp_zgje;
            cl_jtzj = zgj - temp_zcjf_je;
            pdfgenerate.AddToCell2("其他材料费", 1, 10);
            pdfgenerate.AddToCell2("--");
            pdfgenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(qt_cl_jtzj, 2, MidpointRounding.AwayFromZero).ToString()), 1, 2);
            pdfgenerate.AddToCell2("--");
            pdfgenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(cl_jtzj, 2, MidpointRounding.AwayFromZero).ToString()), 1, 1);
            pdfgenerate.AddToCell2("材料费小计", 1, 10);
            pdfgenerate.AddToCell2("--");
            pdfgenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(zgjbz, 2, MidpointRounding.AwayFromZero).ToString()), 1, 2);
            pdfgenerate.AddToCell2("--");
            pdfgenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(zgj, 2, MidpointRounding.AwayFromZero).ToString()), 1, 1);
        }

        /// <summary>
        /// Renders one item block. The totals are zeroed first because they are static and would
        /// otherwise carry over from the previous item. Quota lines come from Qdxdezj for Qdmx and
        /// from Csxdezj for DjCsMx; an item with any other node name gets neither quota rows nor
        /// material detail. The method always returns true, and Execute ignores the result.
        /// </summary>
        private static bool HandleQdxm(XmlNode qdxmNode, DataView dv_rcj, PDFGenerate pdfgenerate, GlobalCache globalCache)
        {
            hj_zhdj = 0.0M;
            hj_sbj = 0.0M;
            hj_je = 0.0M;
            Dw_sl = 0.0M;
            hj_glflr = 0.0M;
            hj_zcf = 0.0M;

            XmlNode childNode;
            XmlElement nodeElement = (XmlElement)qdxmNode;

            //表信息头部
            InitHeader(qdxmNode, pdfgenerate);

            //清单综合单价
            dw_qd = nodeElement.GetAttribute("Zhdj");

            //清单解析表头
            pdfgenerate.AddToCell2("清单综合单价组成明细", 1, 16);

            //定额明细表头
            InitHeader1(pdfgenerate);

            if (qdxmNode.LocalName == "Qdmx")
            {
                childNode = qdxmNode.SelectSingleNode("Qdxdezj");
                if (childNode != null)
                {
                    foreach (XmlNode dezjNode in childNode.ChildNodes)
                    {
                        XmlElement xe_dezjMx = (XmlElement)dezjNode;
                        InitTable6(xe_dezjMx, pdfgenerate);
                    }
                }
            }
            else if (qdxmNode.LocalName == "DjCsMx")
            {
                childNode = qdxmNode.SelectSingleNode("Csxdezj");
                if (childNode != null)
                {
                    foreach (XmlNode dezjNode in childNode.ChildNodes)
                    {
                        XmlElement xe_dezjMx = (XmlElement)dezjNode;
                        InitTable6(xe_dezjMx, pdfgenerate);
                    }
                }
            }

            // Must come after the quota rows, because it prints the totals those rows accumulated.
            InitTable3_4(pdfgenerate);

            // nodeElement and qdxmNode are the same node: the element form is used to read Zcf and
            // the node form for the XPath search.
            InitHeader5_6(nodeElement, qdxmNode, dv_rcj, pdfgenerate);

            //合计清单表头
            InitHeader7(pdfgenerate);

            //材料费明细
            if (qdxmNode.LocalName == "Qdmx")
            {
                InitClxm_Qdmx(qdxmNode, dv_rcj, pdfgenerate, globalCache);
            }
            else if (qdxmNode.LocalName == "DjCsMx")
            {
                InitClxm_Csmx(qdxmNode, dv_rcj, pdfgenerate, globalCache);
            }
            return true;
        }
        #endregion
    }

}
