/*
 * Builds the PDF section of composite unit price analysis tables (综合单价分析表), with one 16-column
 * block for each bill item under Dwgcxx/Qdxm and for each priced measure under Dwgcxx/Csxm/DjCs.
 * Execute walks those nodes and passes each one to AddToSheet. AddToSheet writes the item header,
 * the quota detail rows, the subtotals, the composite unit price and the material breakdown by
 * calling the other helpers in a fixed order. The helpers share private static fields: AddToSheet
 * resets the running sums and stores the item's Zhdj, AddDetailToSheet2 adds to the sums, and
 * AddLastDetailToSheet and AddZhdj read them back, so that sequence must be kept. Material lines
 * get their name, unit and price by looking up each RcjId in the table converted from
 * Dwgcxx/Rcjhz.
 */
using System;
using System.Linq;
using System.Data;
using System.Xml;

using iTextSharp.text;
using iTextSharp.text.pdf;

using TORVIVO.Framework;

namespace TORVIVO.ComnBQItemToPDF
{
    /// <summary>
    /// 分部分项综合单价分析表
    /// </summary>
    public class SH_tGCLQD_Writer : IReportWriter_SH
    {
        /// <summary>
        /// Composite unit price text of the item being written. AddToSheet sets it and AddZhdj
        /// prints it.
        /// </summary>
        private static string qdZhdj = string.Empty;
        /// <summary>
        /// Running totals over the quota rows of one item, each built from unit cost times the
        /// row's DwQdSl. AddToSheet resets them and AddLastDetailToSheet prints them. sumZcf is
        /// subtracted from sumClf there, so the printed material total leaves out the Zcf part.
        /// </summary>
        private static decimal sumRgf = new decimal(0);                
        private static decimal sumClf = new decimal(0);                
        private static decimal sumJxf = new decimal(0);                
        private static decimal sumGlf = new decimal(0);                
        private static decimal sumLr = new decimal(0);                
        private static decimal sumZcf = new decimal(0);                

        #region IReportWriter_SH 成员

        int IReportWriter_SH.Execute_Order
        {
            get
            {
                return 2;          
            }
        }

        public void Execute(PDFGenerate pdfGenerate, GlobalCache globalCache)
        {
            // The section is created under globalCache.chap; the title, the project line and
            // finally the table are added to it.
            Section chap = pdfGenerate.CreateSection("综合单价分析表", 1, globalCache.chap);
            
            pdfGenerate.SetFont("宋体", 18, Font.BOLD);
            pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, "综合单价分析表"), chap);

            pdfGenerate.SetFont("宋体", 9f);
            pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(0,
                "工程名称：" + globalCache.DXGCMC + "(" + globalCache.DXGCBH + ")" + "\n\n"),
                chap);

            // Sixteen relative widths totalling 30 units, with columns 6 and 7 at half width.
            // Every row the helpers write must fill exactly 16 columns; for example the item
            // header spans 2+2+3+3+2+1+1+2.
            float[] widths = new float[16]{
                2f, 2f, 2f, 2f, 2f,
                1f,1f,
                2f, 2f, 2f, 2f, 2f,2f,2f,2f,2f
            };

            // Cells are not added to this variable directly; the helpers call pdfGenerate, and the
            // table is added to the section after all items are written.
            PdfPTable table = pdfGenerate.CreatePDFTable(16, widths);
            XmlNodeList hlist;
            XmlElement xmlEle;

            //定位到人材机汇总数据集
            DataSet ds = PDFCommon.ConvertXMLToDataSet(globalCache.doc_temp.SelectSingleNode("Dwgcxx/Rcjhz").OuterXml);
            // If the resource summary converts to a DataSet with no table, no items or measures
            // are written and the section receives only the empty table.
            if (ds.Tables.Count > 0)
            {
                // Source for material name, spec, unit and price, filtered by RcjId in the
                // material helpers.
                DataView dvRcjhz = ds.Tables[0].DefaultView;

                // Counts blocks written so far across both bill items and measures, so that every
                // block after the first is preceded by a blank full-width row.
                int qdrowcount = 0;
                // A child of Qdxm is either a QdBt group, whose own children are the items, or an
                // item itself.
                foreach (XmlNode x in globalCache.doc_temp.SelectSingleNode("Dwgcxx/Qdxm").ChildNodes)
                {
                    if (x.LocalName == "QdBt")
                    {
                        foreach (XmlNode x1 in x.ChildNodes)
                        {
                            // Only nodes that have children are written; an empty node is skipped
                            // and does not advance the counter.
                            if(x1.ChildNodes.Count > 0)
                            {
                                qdrowcount++;
                                if (qdrowcount > 1) pdfGenerate.AddToCell2_NoBoard("\n",1,16);
                                SH_tGCLQD_Writer.AddToSheet(x1, dvRcjhz, pdfGenerate, globalCache);
                            }
                        }
                    }
                    else
                    {
                        if(x.ChildNodes.Count > 0)
                        {
                            qdrowcount++;
                            if (qdrowcount > 1) pdfGenerate.AddToCell2_NoBoard("\n",1,16);
                            SH_tGCLQD_Writer.AddToSheet(x, dvRcjhz, pdfGenerate, globalCache);                            
                        }                        
                    }
                }
                //措施项目清单
                hlist = globalCache.doc_temp.SelectSingleNode("Dwgcxx/Csxm/DjCs").ChildNodes;
                // Measures use the same block layout, but AddToSheet reads their quota rows from
                // Csxdezj and their materials from Csxrcjhl.
                for (int i = 0; i < hlist.Count; i++)
                {
                    xmlEle = (XmlElement)hlist[i];
                    // A measure whose Zhdj is empty or parses to zero is skipped; any other
                    // non-numeric Zhdj makes Convert.ToDecimal throw.
                    if (Convert.ToDecimal((xmlEle.GetAttribute("Zhdj") == "" ? "0" : xmlEle.GetAttribute("Zhdj"))) == 0) continue;

                    qdrowcount++;
                    if (qdrowcount > 1) pdfGenerate.AddToCell2_NoBoard("\n",1,16);

                    SH_tGCLQD_Writer.AddToSheet(hlist[i], dvRcjhz, pdfGenerate, globalCache);
                }
            }

            pdfGenerate.AddInSection(table, chap);
            pdfGenerate.NewSectionPage(chap);
        }

        /// <summary>
        /// 单个清单
        /// </summary>
        /// <param name="qdElement"></param>
        /// <param name="pdfgenerate"></param>
        private static void InitTableHeader(XmlElement qdElement, PDFGenerate pdfgenerate)
        {
            // Writes the first row of a block: the labels and values for code, name, unit and
            // quantity, across 16 columns.
            pdfgenerate.SetFont("宋体", 9f);

            pdfgenerate.AddToCell2("项目编码", 1, 2);
            // The code value comes from Qdbm on bill items and from Bm on measures.
            if (qdElement.LocalName == "Qdmx")
            {
                pdfgenerate.AddToCell2(qdElement.GetAttribute("Qdbm"), 1, 2);
            }
            else if (qdElement.LocalName == "DjCsMx")
            {
                pdfgenerate.AddToCell2(qdElement.GetAttribute("Bm"), 1, 2);
            }
            pdfgenerate.AddToCell2("项目名称", 1, 3);
            pdfgenerate.AddToCell2(qdElement.GetAttribute("Mc"), 1, 3);
            pdfgenerate.AddToCell2("计量单位", 1, 2);
            pdfgenerate.AddToCell2(qdElement.GetAttribute("Dw"));
            pdfgenerate.AddToCell2("工程量", 1, 1);
            pdfgenerate.AddToCell2(qdElement.GetAttribute("Sl"), 1, 2);
        }

        /// <summary>
        /// Writes a two-row header. Row one has four labels spanning two rows (1+2+1+1 columns),
        /// then 单价 over 6 columns and 合价 over 5. Row two fills those 11 columns: 人工费 takes 2 under
        /// 单价 followed by four single cells, then five single cells under 合价. This matches the cell
        /// layout of AddDetailToSheet2.
        /// </summary>
        private static void InitTableHeader2(PDFGenerate pdfgenerate)
        {
            pdfgenerate.AddToCell2("定额编号", 2, 1);
            pdfgenerate.AddToCell2("定额项目名称", 2, 2);
            pdfgenerate.AddToCell2("定额单位", 2, 1);
            pdfgenerate.AddToCell2("数量", 2, 1);
            pdfgenerate.AddToCell2("单价", 1, 6);
            pdfgenerate.AddToCell2("合价", 1, 5); ;
            pdfgenerate.AddToCell2("人工费", 1, 2);
            pdfgenerate.AddToCell2("材料费");
            pdfgenerate.AddToCell2("机械费");
            pdfgenerate.AddToCell2("管理费");
            pdfgenerate.AddToCell2("利润");
            pdfgenerate.AddToCell2("人工费");
            pdfgenerate.AddToCell2("材料费");
            pdfgenerate.AddToCell2("机械费");
            pdfgenerate.AddToCell2("管理费");
            pdfgenerate.AddToCell2("利润");
        }

        /// <summary>
        /// Writes one quota row and adds its extended costs to the shared sums. Unit columns show
        /// each cost rounded to 2 places away from zero, and total columns multiply by DwQdSl
        /// before rounding. Material is shown as Clf minus Zcf. Example: Clf 120, Zcf 20 and DwQdSl
        /// 0.5 show 100.00 as unit and 50.00 as total, while sumClf grows by 60 and sumZcf by 10.
        /// </summary>
        private static void AddDetailToSheet2(XmlElement deElement, PDFGenerate pdfgenerate)
        {
            pdfgenerate.AddToCell2(deElement.GetAttribute("Debm"));
            pdfgenerate.AddToCell2_Left(deElement.GetAttribute("Mc"), 1, 2);
            pdfgenerate.AddToCell2(deElement.GetAttribute("Dw"));

            decimal sl = 0;
            // Empty attributes count as zero, here and for the costs below; other non-numeric text
            // makes Convert.ToDecimal throw.
            sl = Convert.ToDecimal(deElement.GetAttribute("DwQdSl") == "" ? "0" : deElement.GetAttribute("DwQdSl"));

            // The quantity cell is formatted from the raw attribute text, not from the parsed
            // value.
            pdfgenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(deElement.GetAttribute("DwQdSl")), 1, 1);
            decimal RGF = 0, CLF = 0, JXF = 0, GLF = 0, LR = 0,ZCF = 0;
            RGF = Convert.ToDecimal(deElement.GetAttribute("Rgf") == "" ? "0" : deElement.GetAttribute("Rgf"));
            CLF = Convert.ToDecimal(deElement.GetAttribute("Clf") == "" ? "0" : deElement.GetAttribute("Clf"));
            JXF = Convert.ToDecimal(deElement.GetAttribute("Jxf") == "" ? "0" : deElement.GetAttribute("Jxf"));
            GLF = Convert.ToDecimal(deElement.GetAttribute("Glf") == "" ? "0" : deElement.GetAttribute("Glf"));
            LR = Convert.ToDecimal(deElement.GetAttribute("Lr") == "" ? "0" : deElement.GetAttribute("Lr"));
            ZCF = Convert.ToDecimal(deElement.GetAttribute("Zcf") == "" ? "0" : deElement.GetAttribute("Zcf"));

            pdfgenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(RGF, 2, MidpointRounding.AwayFromZero).ToString()), 1, 2);
            pdfgenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(CLF - ZCF, 2, MidpointRounding.AwayFromZero).ToString()), 1, 1);
            pdfgenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(JXF, 2, MidpointRounding.AwayFromZero).ToString()), 1, 1);
            pdfgenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(GLF, 2, MidpointRounding.AwayFromZero).ToString()), 1, 1);
            pdfgenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(LR, 2, MidpointRounding.AwayFromZero).ToString()), 1, 1);
            pdfgenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(RGF * sl, 2, MidpointRounding.AwayFromZero).ToString()), 1, 1);
            pdfgenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(CLF * sl - ZCF * sl, 2, MidpointRounding.AwayFromZero).ToString()), 1, 1);
            pdfgenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(JXF * sl, 2, MidpointRounding.AwayFromZero).ToString()), 1, 1);
            pdfgenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(GLF * sl, 2, MidpointRounding.AwayFromZero).ToString()), 1, 1);
            pdfgenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(LR * sl, 2, MidpointRounding.AwayFromZero).ToString()), 1, 1);

            // The sums keep unrounded products, so the subtotal is rounded once. Example: two rows
            // of 0.004 each display 0.00, but their subtotal of 0.008 shows 0.01.
            sumRgf += RGF * sl;
            sumClf += CLF * sl;
            sumJxf += JXF * sl;
            sumGlf += GLF * sl;
            sumLr += LR * sl; ;
            sumZcf += ZCF * sl;
        }

        /// <summary>
        /// 计算所有的小计，并插入到表格
        /// </summary>
        /// <param name="pdfgenerate"></param>
        private static void AddLastDetailToSheet(PDFGenerate pdfgenerate)
        {
            // Subtotal row: two label cells span 3+8 columns, then five totals fill the last five
            // 合价 columns. Material again shows sumClf minus sumZcf. With no quota rows since the
            // last reset, every sum is zero.
            pdfgenerate.AddToCell2("综合人工工日", 1, 3);
            pdfgenerate.AddToCell2("小计", 1, 8);

            pdfgenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(sumRgf, 2, MidpointRounding.AwayFromZero).ToString()), 1, 1);
            pdfgenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(sumClf - sumZcf, 2, MidpointRounding.AwayFromZero).ToString()), 1, 1);
            pdfgenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(sumJxf, 2, MidpointRounding.AwayFromZero).ToString()), 1, 1);
            pdfgenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(sumGlf, 2, MidpointRounding.AwayFromZero).ToString()), 1, 1);
            pdfgenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(sumLr, 2, MidpointRounding.AwayFromZero).ToString()), 1, 1);
        }

        private static void AddZGRGF(XmlElement qdElement, PDFGenerate pdfgenerate)
        {
            // Row under the subtotal: the item's Zgr with a 工日 suffix sits below 综合人工工日 in 3
            // columns, then the 未计价材料费 label over 8 columns and the item's Zcf over the last 5.
            pdfgenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(qdElement.GetAttribute("Zgr")) + "工日", 1, 3);
            pdfgenerate.AddToCell2("未计价材料费", 1, 8);
            pdfgenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(qdElement.GetAttribute("Zcf")), 1, 5);
        }

        private static void AddZhdj(PDFGenerate pdfgenerate)
        {
            // Prints qdZhdj, which AddToSheet stored for the current item, across the last 5
            // columns.
            pdfgenerate.AddToCell2("清单项目综合单价", 1, 11);
            pdfgenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(qdZhdj), 1, 5);
        }

        /// <summary>
        /// 材料明细
        /// </summary>
        /// <param name="qdNode"></param>
        /// <param name="dvRcjhz"></param>
        /// <param name="pdfgenerate"></param>
        /// <param name="globalCache"></param>
        private static void AddCLfToSheet(XmlNode qdNode, DataView dvRcjhz, PDFGenerate pdfgenerate, GlobalCache globalCache)
        {
            try
            {
                // Row span of the vertical label cell: the header row, one row per Zyclbz='true'
                // line, plus the 其他材料费 and 材料费小计 rows. The default of 3 covers an item without
                // Qdxrcjhl. Example: 4 flagged lines give 7.
                int hrowspan = 3;
                XmlNodeList nodelist;
                decimal sumMainCLF;    //主材合计
                decimal sumZgCLF;      //暂估合计
                XmlElement element;
                decimal totalCLF1;  //其他材料费

                //取得主要材料明细条数                
                if (qdNode.SelectSingleNode("Qdxrcjhl") != null)
                {
                    DataSet ds = PDFCommon.ConvertXMLToDataSet(qdNode.SelectSingleNode("Qdxrcjhl").OuterXml);
                    if (ds.Tables.Count > 0)
                    {
                        hrowspan = ds.Tables[0].DefaultView.Table.Select("Zyclbz='true'").Length + 3;
                    }
                }

                pdfgenerate.AddToCell2("材\n料\n费\n明\n细\n", hrowspan, 1);

                pdfgenerate.AddToCell2("主要材料名称、规格、型号", 1, 8);
                pdfgenerate.AddToCell2("单位");
                pdfgenerate.AddToCell2("数量");
                pdfgenerate.AddToCell2("单价(元)");
                pdfgenerate.AddToCell2("合价(元)", 1, 2);
                pdfgenerate.AddToCell2("暂估单价(元)");
                pdfgenerate.AddToCell2("暂估合价(元)");

                // Only lines with Zyclbz true are printed or summed; the others are passed over.
                nodelist = qdNode.SelectNodes("Qdxrcjhl/QdxrcjhlMx");
                sumMainCLF = 0;
                sumZgCLF = 0;
                foreach (XmlNode node in nodelist)
                {
                    element = (XmlElement)node;
                    
                    if (element.GetAttribute("Zyclbz").ToLower() == "true")
                    {
                        decimal lySL, realDJ;
                        lySL = 0;
                        realDJ = 0;

                        string hRcjid = element.GetAttribute("RcjId");
                        string hSL = element.GetAttribute("Rcjhl");

                        lySL = Convert.ToDecimal(hSL == "" ? "0" : hSL);
                        // Apostrophes are doubled so the id stays a valid string literal inside
                        // the DataTable filter expression.
                        DataRow[] rows = dvRcjhz.Table.Select("RcjId='" + hRcjid.Replace("'", "''") + "'");
                        // An id missing from the summary still gets a row of blank cells covering
                        // 15 columns, which keeps the grid in line with the reserved row span. It
                        // adds nothing to the sums.
                        if (rows.Length <= 0)
                        {
                            pdfgenerate.AddToCell2_Left("", 1, 8);
                            pdfgenerate.AddToCell2("");
                            pdfgenerate.AddToCell2_Right("", 1, 1);
                            realDJ = 0;
                            pdfgenerate.AddToCell2_Right("", 1, 1);
                            pdfgenerate.AddToCell2_Right("", 1, 2);
                            pdfgenerate.AddToCell2_Right("", 1, 1);
                            pdfgenerate.AddToCell2_Right("", 1, 1);

                            continue;
                        }

                        // Name and spec are joined; the quantity is rounded to 3 places and the
                        // prices to 2.
                        pdfgenerate.AddToCell2_Left(rows[0]["Mc"].ToString() + rows[0]["Ggxh"].ToString(), 1, 8);
                        pdfgenerate.AddToCell2(rows[0]["Dw"].ToString());
                        pdfgenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(lySL, 3, MidpointRounding.AwayFromZero).ToString()), 1, 1);

                        // In this version the totals add up the line's own Rcjhj, while the 合价
                        // cell shows the summary Dj times the quantity.
                        decimal valuehj = Convert.ToDecimal(element.GetAttribute("Rcjhj").ToString() == "" ? "0" : element.GetAttribute("Rcjhj").ToString());
                        //main cail
                        if (element.GetAttribute("Zgjbz").ToLower() == "false")
                        {
                            realDJ = Convert.ToDecimal(rows[0]["Dj"].ToString() == "" ? "0" : rows[0]["Dj"].ToString());
                            pdfgenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(realDJ, 2, MidpointRounding.AwayFromZero).ToString()), 1, 1);
                            sumMainCLF += valuehj;
                            pdfgenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(realDJ * lySL, 2, MidpointRounding.AwayFromZero).ToString()), 1, 2);
                            pdfgenerate.AddToCell2_Right("", 1, 1);
                            pdfgenerate.AddToCell2_Right("", 1, 1);
                        }
                        else//zg cail
                        {
                            realDJ = Convert.ToDecimal(rows[0]["Dj"].ToString() == "" ? "0" : rows[0]["Dj"].ToString());
                            pdfgenerate.AddToCell2_Right("", 1, 1);
                            pdfgenerate.AddToCell2_Right("", 1, 2);
                            pdfgenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(realDJ, 2, MidpointRounding.AwayFromZero).ToString()), 1, 1);
                            sumZgCLF += valuehj;
                            pdfgenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(realDJ * lySL, 2, MidpointRounding.AwayFromZero).ToString()), 1, 1);
                        }                        
                    }
                }

                decimal fldCLF;     //分类的材料费
                decimal cLFhj;      //材料费的小计
                decimal totalCLF;  //主材材料费
                decimal wcjzCLF;//未计价材料费
                fldCLF = 0;
                cLFhj = 0;
                totalCLF = 0;
                wcjzCLF = 0;

                // Footer figures come from the item element itself, not from the printed lines.
                element = (XmlElement)qdNode;
                cLFhj = Convert.ToDecimal(element.GetAttribute("Clf") == "" ? "0" : element.GetAttribute("Clf"));
                wcjzCLF = Convert.ToDecimal(element.GetAttribute("Zgj") == "" ? "0" : element.GetAttribute("Zgj"));

                // Zgj is divided by the item quantity Sl to get a per-unit figure; an Sl of zero
                // gives zero instead of a division.
                decimal wcjzSL = Convert.ToDecimal(element.GetAttribute("Sl") == "" ? "0" : element.GetAttribute("Sl"));
                if (wcjzSL != 0)
                    wcjzCLF = wcjzCLF / wcjzSL;
                else
                    wcjzCLF = 0;
                
                // Example: Clf 150, Zgj 300 and Sl 10 give wcjzCLF 30 and totalCLF 120. With main
                // lines summing to 100 and estimated lines to 25, 其他材料费 shows 20 under 合价 and 5
                // under 暂估合价.
                totalCLF = cLFhj - wcjzCLF;

                fldCLF = totalCLF - sumMainCLF;
                totalCLF1 = wcjzCLF - sumZgCLF;

                /*材料费分类信息*/
                pdfgenerate.AddToCell2("其他材料费", 1, 10);
                // After the 10-column label come "--" under 单价, the amount over the 2 合价 columns,
                // "--" and the estimated amount, 15 columns in all.
                pdfgenerate.AddToCell2("--");
                pdfgenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(fldCLF, 2, MidpointRounding.AwayFromZero).ToString()), 1, 2);
                pdfgenerate.AddToCell2("--");
                pdfgenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(totalCLF1, 2, MidpointRounding.AwayFromZero).ToString()), 1, 1);

                /*材料费小计信息*/
                pdfgenerate.AddToCell2("材料费小计", 1, 10);
                pdfgenerate.AddToCell2("--");
                pdfgenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(totalCLF, 2, MidpointRounding.AwayFromZero).ToString()), 1, 2);
                pdfgenerate.AddToCell2("--");
                pdfgenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(wcjzCLF, 2, MidpointRounding.AwayFromZero).ToString()), 1, 1);

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 材料明细
        /// </summary>
        /// <param name="qdNode"></param>
        /// <param name="dvRcjhz"></param>
        /// <param name="pdfgenerate"></param>
        /// <param name="globalCache"></param>
        private static void AddCLfToSheet2(XmlNode qdNode, DataView dvRcjhz, PDFGenerate pdfgenerate, GlobalCache globalCache)
        {
            // Same layout and footer arithmetic as AddCLfToSheet, for measures: it reads Csxrcjhl
            // and its CsxrcjhlMx lines instead of the Qdxrcjhl nodes.
            int hrowspan = 3;
            XmlNodeList nodelist;
            decimal sumMainCLF;    //主材合计
            decimal sumZgCLF;      //暂估合计
            XmlElement element;
            decimal totalCLF1;  //其他材料费

            //取得主要材料明细条数                
            if (qdNode.SelectSingleNode("Csxrcjhl") != null)
            {
                DataSet ds = PDFCommon.ConvertXMLToDataSet(qdNode.SelectSingleNode("Csxrcjhl").OuterXml);
                if (ds.Tables.Count > 0)
                {
                    hrowspan = ds.Tables[0].DefaultView.Table.Select("Zyclbz='true'").Length + 3;
                }
            }

            pdfgenerate.AddToCell2("材\n料\n费\n明\n细\n", hrowspan, 1);

            pdfgenerate.AddToCell2("主要材料名称、规格、型号", 1, 8);
            pdfgenerate.AddToCell2("单位");
            pdfgenerate.AddToCell2("数量");
            pdfgenerate.AddToCell2("单价(元)");
            pdfgenerate.AddToCell2("合价(元)", 1, 2);
            pdfgenerate.AddToCell2("暂估单价(元)");
            pdfgenerate.AddToCell2("暂估合价(元)");

            nodelist = qdNode.SelectNodes("Csxrcjhl/CsxrcjhlMx");
            sumMainCLF = 0;
            sumZgCLF = 0;
            foreach (XmlNode node in nodelist)
            {
                element = (XmlElement)node;
                
                if (element.GetAttribute("Zyclbz").ToLower() == "true")
                {
                    decimal lySL, realDJ;
                    lySL = 0;
                    realDJ = 0;

                    string hRcjid = element.GetAttribute("RcjId");
                    string hSL = element.GetAttribute("Rcjhl");

                    lySL = Convert.ToDecimal(hSL == "" ? "0" : hSL);

                    DataRow[] rows = dvRcjhz.Table.Select("RcjId='" + hRcjid.Replace("'", "''") + "'");
                    if (rows.Length <= 0)
                    {
                        pdfgenerate.AddToCell2_Left("", 1, 8);
                        pdfgenerate.AddToCell2("");
                        pdfgenerate.AddToCell2_Right("", 1, 1);
                        realDJ = 0;
                        pdfgenerate.AddToCell2_Right("", 1, 1);
                        pdfgenerate.AddToCell2_Right("", 1, 2);
                        pdfgenerate.AddToCell2_Right("", 1, 1);
                        pdfgenerate.AddToCell2_Right("", 1, 1);

                        continue;
                    }
                                        
                    pdfgenerate.AddToCell2_Left(rows[0]["Mc"].ToString() + rows[0]["Ggxh"].ToString(), 1, 8);
                    pdfgenerate.AddToCell2(rows[0]["Dw"].ToString());
                    pdfgenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(lySL, 3, MidpointRounding.AwayFromZero).ToString()), 1, 1);

                    //main cail
                    if (element.GetAttribute("Zgjbz").ToLower() == "false")
                    {

                        realDJ = Convert.ToDecimal(rows[0]["Dj"].ToString() == "" ? "0" : rows[0]["Dj"].ToString());
                        pdfgenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(realDJ, 2, MidpointRounding.AwayFromZero).ToString()), 1, 1);
                        // In this version the totals add Dj times quantity, the same product shown
                        // in the cell, rather than the line's Rcjhj.
                        sumMainCLF += realDJ * lySL;
                        pdfgenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(realDJ * lySL, 2, MidpointRounding.AwayFromZero).ToString()), 1, 2);
                        pdfgenerate.AddToCell2_Right("", 1, 1);
                        pdfgenerate.AddToCell2_Right("", 1, 1);
                    }
                    else//zg cail
                    {
                        realDJ = Convert.ToDecimal(rows[0]["Dj"].ToString() == "" ? "0" : rows[0]["Dj"].ToString());
                        pdfgenerate.AddToCell2_Right("", 1, 1);
                        pdfgenerate.AddToCell2_Right("", 1, 2);
                        pdfgenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(realDJ, 2, MidpointRounding.AwayFromZero).ToString()), 1, 1);
                        sumZgCLF += realDJ * lySL;
                        pdfgenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(realDJ * lySL, 2, MidpointRounding.AwayFromZero).ToString()), 1, 1);
                    }
                    
                }
            }

            decimal fldCLF;     //分类的材料费
            decimal cLFhj;      //材料费的小计
            decimal totalCLF;  //主材材料费
            decimal wcjzCLF;//未计价材料费
            fldCLF = 0;
            cLFhj = 0;
            totalCLF = 0;
            wcjzCLF = 0;

            element = (XmlElement)qdNode;
            cLFhj = Convert.ToDecimal(element.GetAttribute("Clf") == "" ? "0" : element.GetAttribute("Clf"));
            wcjzCLF = Convert.ToDecimal(element.GetAttribute("Zgj") == "" ? "0" : element.GetAttribute("Zgj"));

            // As for bill items, Zgj becomes a per-unit figure over Sl, and an Sl of zero gives
            // zero.
            decimal wcjzSL = Convert.ToDecimal(element.GetAttribute("Sl") == "" ? "0" : element.GetAttribute("Sl"));
            if (wcjzSL != 0)
                wcjzCLF = wcjzCLF / wcjzSL;
            else
                wcjzCLF = 0;

            totalCLF = cLFhj - wcjzCLF;

            fldCLF = totalCLF - sumMainCLF;
            totalCLF1 = wcjzCLF - sumZgCLF;

            /*材料费分类信息*/
            pdfgenerate.AddToCell2("其他材料费", 1, 10);
            pdfgenerate.AddToCell2("--");
            pdfgenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(fldCLF, 2, MidpointRounding.AwayFromZero).ToString()), 1, 2);
            pdfgenerate.AddToCell2("--");
            pdfgenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(totalCLF1, 2, MidpointRounding.AwayFromZero).ToString()), 1, 1);

            /*材料费小计信息*/
            pdfgenerate.AddToCell2("材料费小计", 1, 10);
            pdfgenerate.AddToCell2("--");
            pdfgenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(totalCLF, 2, MidpointRounding.AwayFromZero).ToString()), 1, 2);
            pdfgenerate.AddToCell2("--");
            pdfgenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(wcjzCLF, 2, MidpointRounding.AwayFromZero).ToString()), 1, 1);
        }

        /// <summary>
        /// 将单个子目内容添加至Sheet
        /// </summary>
        /// <param name="qdNode"></param>
        /// <param name="dvRcjhz"></param>
        /// <param name="pdfgenerate"></param>
        /// <param name="globalCache"></param>
        private static bool AddToSheet(XmlNode qdNode, DataView dvRcjhz, PDFGenerate pdfgenerate, GlobalCache globalCache)
        {
            // Clears the shared sums so that totals from the previous block do not carry into this
            // one.
            sumRgf = 0;
            sumClf = 0;
            sumJxf = 0;
            sumGlf = 0;
            sumLr = 0;
            sumZcf = 0;

            SH_tGCLQD_Writer.InitTableHeader((XmlElement)qdNode, pdfgenerate);

            XmlElement xml = (XmlElement)qdNode;
            // Stored for AddZhdj, which runs after the detail and subtotal rows.
            qdZhdj = xml.GetAttribute("Zhdj");

            pdfgenerate.AddToCell2("清单综合单价组成明细", 1, 16);
            SH_tGCLQD_Writer.InitTableHeader2(pdfgenerate);
            XmlNode list;

            // Bill items take quota rows from Qdxdezj and measures from Csxdezj. For any other
            // node name no detail rows are written and the subtotals stay zero.
            if (qdNode.LocalName == "Qdmx")
            {
                list = qdNode.SelectSingleNode("Qdxdezj");
                if (list != null)
                {
                    foreach (XmlNode x in list.ChildNodes)
                    {
                        XmlElement xe = (XmlElement)x;
                        SH_tGCLQD_Writer.AddDetailToSheet2(xe, pdfgenerate);
                    }
                }
            }
            else if (qdNode.LocalName == "DjCsMx")
            {
                list = qdNode.SelectSingleNode("Csxdezj");
                if (list != null)
                {
                    foreach (XmlNode x in list.ChildNodes)
                    {
                        XmlElement xe = (XmlElement)x;
                        SH_tGCLQD_Writer.AddDetailToSheet2(xe, pdfgenerate);
                    }
                }
            }

            // Order matters: the subtotal reads the sums filled above, then come the labour-days
            // and unpriced-material row, the unit price row and last the material block.
            SH_tGCLQD_Writer.AddLastDetailToSheet(pdfgenerate);
            SH_tGCLQD_Writer.AddZGRGF(xml, pdfgenerate);
            SH_tGCLQD_Writer.AddZhdj(pdfgenerate);

            if (qdNode.LocalName == "Qdmx")
            {
                SH_tGCLQD_Writer.AddCLfToSheet(qdNode, dvRcjhz, pdfgenerate, globalCache);
            }
            else if (qdNode.LocalName == "DjCsMx")
            {
                SH_tGCLQD_Writer.AddCLfToSheet2(qdNode, dvRcjhz, pdfgenerate, globalCache);
            }

            // Returns true in every path; Execute does not use the result.
            return true;
        }

        #endregion
    }
}
