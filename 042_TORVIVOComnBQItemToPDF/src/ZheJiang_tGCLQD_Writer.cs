/*
 * Renders the composite unit price analysis table into a PDF section. It writes one 16-column
 * block for each bill item under Dwgcxx/Qdxm, whether placed directly or nested in QdBt groups,
 * and one for each measure item under Dwgcxx/Csxm/DjCs whose Zhdj is nonzero. Execute walks the
 * XML and calls Write_Qdxx for each item, and Write_Qdxx emits that block top to bottom through
 * the helper methods. Every cell goes through pdfGenerate calls, so call order fixes each cell's
 * place in the grid, and the column spans of each row must add up to 16. The static totals and
 * Zhdj carry values between helpers within one block, and material names, units and prices are
 * looked up by RcjId in the Rcjhz summary table.
 */
using TORVIVO.Framework;
using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.Data;
using System.Linq;
using System.Xml;

namespace TORVIVO.ComnBQItemToPDF
{
    /// <summary>
    /// 浙江综合单价分析表输出
    /// </summary>
    public class ZheJiang_tGCLQD_Writer : IReportWriter_ZJ
    {
        #region IReportWriter_ZJ 成员

        int IReportWriter_ZJ.Execute_Order
        {
            get { return 2; }
        }

        /// <summary>
        /// Unit price string of the item being written. Write_Qdxx sets it and Write_Qdmx_Qdxdezj_5
        /// prints it. It is static, so every instance and every call shares it.
        /// </summary>
        static string Zhdj = string.Empty;
        /// <summary>
        /// Running sums of quota-row totals (unit cost times DwQdSl) for the Rgf, Clf, Jxf, Glf, Lr
        /// and Zcf figures. Write_Qdxx resets them, Write_Qdmx_Qdxdezj adds to them, and
        /// Write_Qdmx_Qdxdezj_Hj prints them.
        /// </summary>
        static decimal People = 0;
        static decimal Material = 0;
        static decimal Machine = 0;
        static decimal Manager = 0;
        static decimal Income = 0;
        static decimal Zcf = 0;

        public void Execute(PDFGenerate pdfGenerate, GlobalCache globalCache)
        {
            Section section = pdfGenerate.CreateSection("综合单价分析表", 1, globalCache.chap);

            pdfGenerate.SetFont("宋体", 18, Font.BOLD);
            pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, "综合单价分析表"), section);

            pdfGenerate.SetFont("宋体", 9);
            // Project name and code line above the table, followed by blank lines.
            pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(0, "工程名称：" + globalCache.DXGCMC + "(" + globalCache.DXGCBH + ")" + "\n\n"), section);

            // Sixteen relative widths, one per column, with the sixth and seventh columns half as
            // wide as the rest. Every row written below must fill these 16 columns through its
            // colspans.
            float[] widths = { 2f, 2f, 2f, 2f, 2f, 1f, 1f, 2f, 2f, 2f, 2f, 2f, 2f, 2f, 2f, 2f };
            PdfPTable tb = pdfGenerate.CreatePDFTable(16, widths);

            // Loads the Rcjhz resource summary, whose first table serves as the lookup for
            // material names, units and prices. The node must exist, or dereferencing it throws
            // NullReferenceException.
            DataSet rcjgccl_Data = PDFCommon.ConvertXMLToDataSet(globalCache.doc_temp.SelectSingleNode("Dwgcxx/Rcjhz").OuterXml);

            // With no table, no block is written and an empty table is still added to the section.
            if (rcjgccl_Data.Tables.Count > 0)
            {
                DataView dvRcj = rcjgccl_Data.Tables[0].DefaultView;

                // Counts written blocks across all three loops. A blank borderless full-width row
                // then separates blocks, but none is placed before the first.
                int i = 0;
                foreach (System.Xml.XmlNode xmlNd_Sect in globalCache.doc_temp.SelectSingleNode("Dwgcxx/Qdxm").ChildNodes)
                {
                    // QdBt nodes group items, and their children are written as blocks. Any other
                    // Qdxm child is written as a block itself.
                    if (xmlNd_Sect.LocalName == "QdBt")
                    {
                        foreach (System.Xml.XmlNode Bt_Node in xmlNd_Sect.ChildNodes)
                        {
                            // Nodes without child nodes produce no block and do not advance the
                            // counter.
                            if (Bt_Node.ChildNodes.Count == 0)
                                continue;

                            i++;
                            if (i > 1)
                                pdfGenerate.AddToCell2_NoBoard("\n", 1, 16);

                            Write_Qdxx(Bt_Node, dvRcj, pdfGenerate, globalCache);
                        }
                    }
                    else
                    {
                        if (xmlNd_Sect.ChildNodes.Count == 0)
                            continue;

                        i++;
                        if (i > 1)
                            pdfGenerate.AddToCell2_NoBoard("\n", 1, 16);

                        Write_Qdxx(xmlNd_Sect, dvRcj, pdfGenerate, globalCache);
                    }
                }

                foreach (XmlNode xmlNd in globalCache.doc_temp.SelectSingleNode("Dwgcxx/Csxm/DjCs").ChildNodes)
                {
                    XmlElement xme = (XmlElement)xmlNd;
                    // An empty Zhdj counts as zero, and zero-price measures are skipped. A
                    // non-numeric value throws FormatException.
                    decimal zhdj = Convert.ToDecimal(xme.GetAttribute("Zhdj") == "" ? "0" : xme.GetAttribute("Zhdj"));
                    if (zhdj == 0)
                        continue;

                    i++;
                    if (i > 1)
                        pdfGenerate.AddToCell2_NoBoard("\n", 1, 16);

                    Write_Qdxx(xmlNd, dvRcj, pdfGenerate, globalCache);
                }
            }

            // The table is added to the section only after all blocks have filled it.
            pdfGenerate.AddInSection(tb, section);
            pdfGenerate.NewSectionPage(section);
        }

        /// <summary>
        /// Writes the first row of a block: code, name, unit and quantity, each with its label,
        /// spanning 2+2+3+3+2+1+1+2 = 16 columns. The code comes from Qdbm for Qdmx items and from
        /// Bm for DjCsMx items.
        /// </summary>
        static void Write_QdXx_Qdxm_Qdmx_1(XmlElement xmlElement, PDFGenerate pdfgenerate)
        {
            pdfgenerate.SetFont("宋体", 9);
            pdfgenerate.AddToCell2("项目编码", 1, 2);
            if (xmlElement.LocalName == "Qdmx")
                pdfgenerate.AddToCell2(xmlElement.GetAttribute("Qdbm"), 1, 2);
            else if (xmlElement.LocalName == "DjCsMx")
                pdfgenerate.AddToCell2(xmlElement.GetAttribute("Bm"), 1, 2);
            pdfgenerate.AddToCell2("项目名称", 1, 3);
            pdfgenerate.AddToCell2(xmlElement.GetAttribute("Mc"), 1, 3);
            pdfgenerate.AddToCell2("计量单位", 1, 2);
            pdfgenerate.AddToCell2(xmlElement.GetAttribute("Dw"));
            pdfgenerate.AddToCell2("工程量", 1, 1);
            pdfgenerate.AddToCell2(xmlElement.GetAttribute("Sl"), 1, 2);
        }

        /// <summary>
        /// Writes the two header rows of the quota breakdown. The first five headers span both rows
        /// (rowspan 2), the unit-price group spans 6 columns and the total group spans 5. The
        /// second row fills those 11 columns with the labour cell spanning 2 plus nine single
        /// cells.
        /// </summary>
        static void Write_QdXx_Qdxm_Qdmx_2(PDFGenerate pdfgenerate)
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
            pdfgenerate.AddToCell2("管理费");
            pdfgenerate.AddToCell2("利润");
            pdfgenerate.AddToCell2("人工费");
            pdfgenerate.AddToCell2("材料费");
            pdfgenerate.AddToCell2("机械费");
            pdfgenerate.AddToCell2("管理费");
            pdfgenerate.AddToCell2("利润");
        }

        /// <summary>
        /// Writes one quota row: code, name (span 2), unit and DwQdSl, then five unit-price cells
        /// and five total cells, all rounded to 2 places away from zero. The material columns show
        /// Clf minus Zcf, so main material is left out of them. Example: Clf 20, Zcf 8 and DwQdSl
        /// 0.5 give a unit cell of 12.00 and a total of 20x0.5 - 8x0.5 = 6.00.
        /// </summary>
        static void Write_Qdmx_Qdxdezj(XmlElement xmlElement, PDFGenerate pdfgenerate)
        { 
            pdfgenerate.AddToCell2(xmlElement.GetAttribute("Debm"));
            pdfgenerate.AddToCell2_Left(xmlElement.GetAttribute("Mc"), 1, 2);
            pdfgenerate.AddToCell2(xmlElement.GetAttribute("Dw"));

            decimal dwqdsl = new decimal();
            // Missing attributes count as zero. The displayed quantity is the raw attribute
            // string, while this parsed value drives the totals.
            dwqdsl = Convert.ToDecimal(xmlElement.GetAttribute("DwQdSl") == "" ? "0" : xmlElement.GetAttribute("DwQdSl"));
            pdfgenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(xmlElement.GetAttribute("DwQdSl")));

            decimal rgf = new decimal();       //人工费
            decimal clf = new decimal();
            decimal jxf = new decimal();
            decimal glf = new decimal();
            decimal lr = new decimal();
            decimal zcf = new decimal();

            rgf = Convert.ToDecimal(xmlElement.GetAttribute("Rgf") == "" ? "0" : xmlElement.GetAttribute("Rgf"));
            clf = Convert.ToDecimal(xmlElement.GetAttribute("Clf") == "" ? "0" : xmlElement.GetAttribute("Clf"));
            jxf = Convert.ToDecimal(xmlElement.GetAttribute("Jxf") == "" ? "0" : xmlElement.GetAttribute("Jxf"));
            glf = Convert.ToDecimal(xmlElement.GetAttribute("Glf") == "" ? "0" : xmlElement.GetAttribute("Glf"));
            lr = Convert.ToDecimal(xmlElement.GetAttribute("Lr") == "" ? "0" : xmlElement.GetAttribute("Lr"));
            zcf = Convert.ToDecimal(xmlElement.GetAttribute("Zcf") == "" ? "0" : xmlElement.GetAttribute("Zcf"));

            pdfgenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(rgf, 2, MidpointRounding.AwayFromZero).ToString()), 1, 2);
            pdfgenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round((clf - zcf), 2, MidpointRounding.AwayFromZero).ToString()), 1, 1);
            pdfgenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(jxf, 2, MidpointRounding.AwayFromZero).ToString()), 1, 1);
            pdfgenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(glf, 2, MidpointRounding.AwayFromZero).ToString()), 1, 1);
            pdfgenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(lr, 2, MidpointRounding.AwayFromZero).ToString()), 1, 1);

            pdfgenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round((rgf * dwqdsl), 2, MidpointRounding.AwayFromZero).ToString()), 1, 1);
            pdfgenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round((clf * dwqdsl - zcf * dwqdsl), 2, MidpointRounding.AwayFromZero).ToString()), 1, 1);
            pdfgenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round((jxf * dwqdsl), 2, MidpointRounding.AwayFromZero).ToString()), 1, 1);
            pdfgenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round((glf * dwqdsl), 2, MidpointRounding.AwayFromZero).ToString()), 1, 1);
            pdfgenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round((lr * dwqdsl), 2, MidpointRounding.AwayFromZero).ToString()), 1, 1);

            // Unrounded products are accumulated, so the subtotal is rounded only once and can
            // differ from the sum of printed row totals. For example, two totals of 0.005 each
            // print as 0.01, but their subtotal also prints as 0.01, not 0.02.
            People += rgf * dwqdsl;
            Material += clf * dwqdsl;
            Machine += jxf * dwqdsl;
            Manager += glf * dwqdsl;
            Income += lr * dwqdsl;
            Zcf += zcf * dwqdsl;

        }

        /// <summary>
        /// Writes the subtotal row from the static sums: a 3-column label, an 8-column label, then
        /// five totals, with the material total shown as Material minus Zcf. It is only correct if
        /// Write_Qdxx reset the sums and all quota rows of the block were written first.
        /// </summary>
        static void Write_Qdmx_Qdxdezj_Hj(PDFGenerate pdfgenerate)
        {
            pdfgenerate.AddToCell2("综合人工工日", 1, 3);
            pdfgenerate.AddToCell2("小计", 1, 8);

            pdfgenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(People,2,MidpointRounding.AwayFromZero).ToString()), 1, 1);
            pdfgenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(Material - Zcf,2,MidpointRounding.AwayFromZero).ToString()), 1, 1);
            pdfgenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(Machine,2,MidpointRounding.AwayFromZero).ToString()), 1, 1);
            pdfgenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(Manager,2,MidpointRounding.AwayFromZero).ToString()), 1, 1);
            pdfgenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(Income,2,MidpointRounding.AwayFromZero).ToString()), 1, 1);
        }

        /// <summary>
        /// Row below the subtotal. It puts the item's Zgr with a 工日 suffix under the 3-column
        /// labour-days label, then the unpriced-material label, then the item's own Zcf attribute
        /// spanning 5 columns.
        /// </summary>
        static void Write_Qdmx_Qdxdezj_4(XmlElement xmlElement, PDFGenerate pdfgenerate)
        {
            pdfgenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(xmlElement.GetAttribute("Zgr"))+"工日", 1, 3);
            pdfgenerate.AddToCell2("未计价材料费", 1, 8);
            pdfgenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(xmlElement.GetAttribute("Zcf")), 1, 5);
        }

        /// <summary>
        /// Final price row: an 11-column label followed by the Zhdj value stored by Write_Qdxx,
        /// spanning 5 columns.
        /// </summary>
        static void Write_Qdmx_Qdxdezj_5(PDFGenerate pdfgenerate)
        { 
            pdfgenerate.AddToCell2("清单项目综合单价", 1, 11);
            pdfgenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Zhdj), 1, 5);
        }

        /// <summary>
        /// Writes the material detail section of a Qdmx item. It has a vertical label cell spanning
        /// all its rows, a column header, one row per Qdxrcjhl child flagged Zyclbz true, and two
        /// summary rows. The printed row totals are Dj x Rcjhl, while the sums used in the summary
        /// rows add each row's Rcjhj attribute.
        /// </summary>
        static void Write_Qdmx_Qdxrcjhl_Qdxrcjhlmx(XmlNode xmlnd, DataView dv, PDFGenerate pdfgenerate,GlobalCache globalCache)
        {
            try
            {
                int Zyclrow = 3;
                if (xmlnd.SelectSingleNode("Qdxrcjhl") != null)
                {
                    DataSet datas = PDFCommon.ConvertXMLToDataSet(xmlnd.SelectSingleNode("Qdxrcjhl").OuterXml);
                    if (datas.Tables.Count > 0)
                    {
                        // Rowspan of the label cell: one row per flagged material plus 3 for the
                        // header row and the two summary rows. Without a Qdxrcjhl node it stays 3.
                        Zyclrow = datas.Tables[0].DefaultView.Table.Select("Zyclbz='true'").Length + 3;
                    }
                }

                pdfgenerate.AddToCell2("材\n料\n费\n明\n细\n", Zyclrow, 1);
            
                pdfgenerate.AddToCell2("主要材料名称、规格、型号", 1, 8);
                pdfgenerate.AddToCell2("单位");
                pdfgenerate.AddToCell2("数量");
                pdfgenerate.AddToCell2("单价(元)");
                pdfgenerate.AddToCell2("合价(元)", 1, 2);
                pdfgenerate.AddToCell2("暂估单价(元)");
                pdfgenerate.AddToCell2("暂估合价(元)");

                System.Xml.XmlNodeList rclList = xmlnd.SelectNodes("Qdxrcjhl/QdxrcjhlMx");
                decimal hjclf = new decimal();
                decimal hjzgj = new decimal();

                foreach (System.Xml.XmlNode rclNd in rclList)
                {
                    XmlElement rclXmlElement = (XmlElement)rclNd;
                    // Only rows whose Zyclbz equals true, ignoring case, are listed.
                    if (rclXmlElement.GetAttribute("Zyclbz").ToLower() !="true")
                        continue;

                    decimal Rcjhl = new decimal();
                    decimal _dj = new decimal();

                    String rcjId = rclXmlElement.GetAttribute("RcjId");
                    string RcjhlStr = rclXmlElement.GetAttribute("Rcjhl");
                    Rcjhl = Convert.ToDecimal(RcjhlStr == "" ? "0" : RcjhlStr);

                    // Single quotes are doubled so that an id containing one still forms a valid
                    // filter literal. Only the first matching row is used.
                    DataRow[] drs = dv.Table.Select("RcjId='" + rcjId.Replace("'", "''") + "'");
                    if (drs.Length > 0)
                    {
                        pdfgenerate.AddToCell2_Left(drs[0]["Mc"].ToString() + drs[0]["Ggxh"].ToString(), 1, 8);
                        pdfgenerate.AddToCell2(drs[0]["Dw"].ToString());
                        // Quantities are rounded to 3 places and money values to 2.
                        pdfgenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(Rcjhl, 3, MidpointRounding.AwayFromZero).ToString()));

                        decimal Hj = Convert.ToDecimal(rclXmlElement.GetAttribute("Rcjhj").ToString() == "" ? "0" : rclXmlElement.GetAttribute("Rcjhj").ToString());

                        // When Zgjbz is false, price and total go in the regular columns, with the
                        // total spanning 2, and the provisional columns stay blank. Any other
                        // value, including an empty one, fills the provisional columns instead and
                        // counts toward the provisional sum.
                        if (rclXmlElement.GetAttribute("Zgjbz").ToLower() == "false")
                        {
                            _dj = Convert.ToDecimal(drs[0]["Dj"].ToString() == "" ? "0" : drs[0]["Dj"].ToString());
                            pdfgenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(_dj, 2, MidpointRounding.AwayFromZero).ToString()), 1, 1);
                            hjclf += Hj;
                            pdfgenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round((_dj * Rcjhl), 2, MidpointRounding.AwayFromZero).ToString()), 1, 2);
                            pdfgenerate.AddToCell2_Right("", 1, 1);
                            pdfgenerate.AddToCell2_Right("", 1, 1);
                        }
                        else
                        {
                            _dj = Convert.ToDecimal(drs[0]["Dj"].ToString() == "" ? "0" : drs[0]["Dj"].ToString());
                            pdfgenerate.AddToCell2_Right("", 1, 1);
                            pdfgenerate.AddToCell2_Right("", 1, 2);
                            pdfgenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(_dj, 2, MidpointRounding.AwayFromZero).ToString()), 1, 1);
                            hjzgj += Hj;
                            pdfgenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round((_dj * Rcjhl), 2, MidpointRounding.AwayFromZero).ToString()), 1, 1);
                        }
                    }
                    else 
                    {
                        // When no summary row matches, seven blank cells keep the row at 15
                        // columns so the grid stays aligned.
                        pdfgenerate.AddToCell2_Left("", 1, 8);
                        pdfgenerate.AddToCell2("");
                        pdfgenerate.AddToCell2_Right("", 1, 1);
                        pdfgenerate.AddToCell2_Right("", 1, 1);
                        pdfgenerate.AddToCell2_Right("", 1, 2);
                        pdfgenerate.AddToCell2_Right("", 1, 1);
                        pdfgenerate.AddToCell2_Right("", 1, 1);
                    }
                }

                XmlElement ele = (XmlElement)xmlnd;

                decimal dwclf = new decimal();
                decimal dwzgj = new decimal();
                decimal zhclf = new decimal();
                decimal hjzccl = new decimal();
                decimal sl = new decimal();
                decimal qtzcl = new decimal();

                // The summary rows use the item's own Clf, Zgj and Sl rather than the listed rows
                // alone. Listed amounts are subtracted to show what remains as other materials.
                dwclf = Convert.ToDecimal(ele.GetAttribute("Clf") == "" ? "0" : ele.GetAttribute("Clf"));
                dwzgj = Convert.ToDecimal(ele.GetAttribute("Zgj") == "" ? "0" : ele.GetAttribute("Zgj"));
                sl = Convert.ToDecimal(ele.GetAttribute("Sl") == "" ? "0" : ele.GetAttribute("Sl"));

                // Zgj is turned into a per-unit amount. When Sl is zero the amount becomes 0,
                // which avoids DivideByZeroException.
                if (sl != 0)
                    dwzgj = dwzgj / sl;
                else
                    dwzgj = 0;

                // Example: Clf 50, Zgj 40 and Sl 4 give 10 per unit and a subtotal of 40. With
                // listed regular sums of 35 and provisional sums of 8, the other-material cells
                // show 5.00 and 2.00.
                hjzccl = dwclf - dwzgj;
                qtzcl = hjzccl - hjclf;
                zhclf = dwzgj - hjzgj;

                // Both summary rows are 10+1+2+1+1 = 15 cells wide, matching the header row beside
                // the label cell.
                pdfgenerate.AddToCell2("其他材料费", 1, 10);
                pdfgenerate.AddToCell2("--");
                pdfgenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(qtzcl, 2, MidpointRounding.AwayFromZero).ToString()), 1, 2);
                pdfgenerate.AddToCell2("--");
                pdfgenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(zhclf, 2, MidpointRounding.AwayFromZero).ToString()), 1, 1);

                pdfgenerate.AddToCell2("材料费小计", 1, 10);
                pdfgenerate.AddToCell2("--");
                pdfgenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(hjzccl, 2, MidpointRounding.AwayFromZero).ToString()), 1, 2);
                pdfgenerate.AddToCell2("--");
                pdfgenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(dwzgj, 2, MidpointRounding.AwayFromZero).ToString()), 1, 1);
            }
            catch (Exception ex)
            {

                throw ex;
            }


        }

        /// <summary>
        /// Same layout as the Qdxrcjhl version, but for DjCsMx measure items, reading
        /// Csxrcjhl/CsxrcjhlMx. Unlike that version, the regular and provisional sums add each
        /// row's computed Dj x Rcjhl rather than an Rcjhj attribute, so the other-material cells
        /// are based on the unrounded printed products.
        /// </summary>
        static void Write_Qdmx_Csxrcjhl_Csxrcjhlmx(XmlNode xmlnd, DataView dv, PDFGenerate pdfgenerate, GlobalCache globalCache)
        {
            int Zyclrow = 3;
            if (xmlnd.SelectSingleNode("Csxrcjhl") != null)
            {
                DataSet datas = PDFCommon.ConvertXMLToDataSet(xmlnd.SelectSingleNode("Csxrcjhl").OuterXml);
                if (datas.Tables.Count > 0)
                {
                    Zyclrow = datas.Tables[0].DefaultView.Table.Select("Zyclbz='true'").Length + 3;
                }
            }

            pdfgenerate.AddToCell2("材\n料\n费\n明\n细\n", Zyclrow, 1);

            pdfgenerate.AddToCell2("主要材料名称、规格、型号", 1, 8);
            pdfgenerate.AddToCell2("单位");
            pdfgenerate.AddToCell2("数量");
            pdfgenerate.AddToCell2("单价(元)");
            pdfgenerate.AddToCell2("合价(元)", 1, 2);
            pdfgenerate.AddToCell2("暂估单价(元)");
            pdfgenerate.AddToCell2("暂估合价(元)");

            System.Xml.XmlNodeList rclList = xmlnd.SelectNodes("Csxrcjhl/CsxrcjhlMx");
            decimal hjclf = new decimal();
            decimal hjzgj = new decimal();

            foreach (System.Xml.XmlNode rclNd in rclList)
            {
                XmlElement rclXmlElement = (XmlElement)rclNd;
                if (rclXmlElement.GetAttribute("Zyclbz").ToLower() !="true")
                    continue;

                decimal Rcjhl = new decimal();
                decimal _dj = new decimal();

                String rcjId = rclXmlElement.GetAttribute("RcjId");
                string RcjhlStr = rclXmlElement.GetAttribute("Rcjhl");
                Rcjhl = Convert.ToDecimal(RcjhlStr == "" ? "0" : RcjhlStr);

                DataRow[] drs = dv.Table.Select("RcjId='" + rcjId.Replace("'", "''") + "'");
                if (drs.Length > 0)
                {
                    pdfgenerate.AddToCell2_Left(drs[0]["Mc"].ToString() + drs[0]["Ggxh"].ToString(), 1, 8);
                    pdfgenerate.AddToCell2(drs[0]["Dw"].ToString());
                    pdfgenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(Rcjhl, 3, MidpointRounding.AwayFromZero).ToString()));

                    if (rclXmlElement.GetAttribute("Zgjbz").ToLower() == "false")
                    {
                        _dj = Convert.ToDecimal(drs[0]["Dj"].ToString() == "" ? "0" : drs[0]["Dj"].ToString());
                        pdfgenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(_dj, 2, MidpointRounding.AwayFromZero).ToString()), 1, 1);
                        // The sum takes the unrounded product, while the cell shows it rounded to
                        // 2 places.
                        hjclf += _dj * Rcjhl;
                        pdfgenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round((_dj * Rcjhl), 2, MidpointRounding.AwayFromZero).ToString()), 1, 2);
                        pdfgenerate.AddToCell2_Right("", 1, 1);
                        pdfgenerate.AddToCell2_Right("", 1, 1);
                    }
                    else
                    {
                        _dj = Convert.ToDecimal(drs[0]["Dj"].ToString() == "" ? "0" : drs[0]["Dj"].ToString());
                        pdfgenerate.AddToCell2_Right("", 1, 1);
                        pdfgenerate.AddToCell2_Right("", 1, 2);
                        pdfgenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(_dj, 2, MidpointRounding.AwayFromZero).ToString()), 1, 1);
                        hjzgj += _dj * Rcjhl;
                        pdfgenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round((_dj * Rcjhl), 2, MidpointRounding.AwayFromZero).ToString()), 1, 1);
                    }
                }
                else
                {
                    pdfgenerate.AddToCell2_Left("", 1, 8);
                    pdfgenerate.AddToCell2("");
                    pdfgenerate.AddToCell2_Right("", 1, 1);
                    pdfgenerate.AddToCell2_Right("", 1, 1);
                    pdfgenerate.AddToCell2_Right("", 1, 2);
                    pdfgenerate.AddToCell2_Right("", 1, 1);
                    pdfgenerate.AddToCell2_Right("", 1, 1);
                }
            }

            XmlElement ele = (XmlElement)xmlnd;

            decimal dwclf = new decimal();
            decimal dwzgj = new decimal();
            decimal zhclf = new decimal();
            decimal hjzccl = new decimal();
            decimal sl = new decimal();
            decimal qtzcl = new decimal();

            dwclf = Convert.ToDecimal(ele.GetAttribute("Clf") == "" ? "0" : ele.GetAttribute("Clf"));
            dwzgj = Convert.ToDecimal(ele.GetAttribute("Zgj") == "" ? "0" : ele.GetAttribute("Zgj"));
            sl = Convert.ToDecimal(ele.GetAttribute("Sl") == "" ? "0" : ele.GetAttribute("Sl"));

            // Same zero guard on Sl as in the Qdxrcjhl version.
            if (sl != 0)
                dwzgj = dwzgj / sl;
            else
                dwzgj = 0;

            hjzccl = dwclf - dwzgj;
            qtzcl = hjzccl - hjclf;
            zhclf = dwzgj - hjzgj;

            pdfgenerate.AddToCell2("其他材料费", 1, 10);
            pdfgenerate.AddToCell2("--");
            pdfgenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(qtzcl, 2, MidpointRounding.AwayFromZero).ToString()), 1, 2);
            pdfgenerate.AddToCell2("--");
            pdfgenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(zhclf, 2, MidpointRounding.AwayFromZero).ToString()), 1, 1);

            pdfgenerate.AddToCell2("材料费小计", 1, 10);
            pdfgenerate.AddToCell2("--");
            pdfgenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(hjzccl, 2, MidpointRounding.AwayFromZero).ToString()), 1, 2);
            pdfgenerate.AddToCell2("--");
            pdfgenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(dwzgj, 2, MidpointRounding.AwayFromZero).ToString()), 1, 1);
        }

        /// <summary>
        /// Writes one complete block in fixed order: item row, label row, breakdown headers, quota
        /// rows, subtotal, labour-days and unpriced-material row, unit price, then material detail.
        /// Qdmx items take quota rows from Qdxdezj and materials from Qdxrcjhl, while DjCsMx items
        /// use Csxdezj and Csxrcjhl. Any other node name gets neither. It always returns true.
        /// </summary>
        static bool Write_Qdxx(System.Xml.XmlNode xmlNd, DataView dv, PDFGenerate pdfgenerate, GlobalCache globalCache)
        {
            // Resetting here keeps one block's sums out of the next block's subtotal.
            People = 0;
            Material = 0;
            Machine = 0;
            Manager = 0;
            Income = 0;
            Zcf = 0;

            System.Xml.XmlNode tempnode;
            XmlElement ele = (XmlElement)xmlNd;

            Write_QdXx_Qdxm_Qdmx_1(ele, pdfgenerate);

            // Stored now so that Write_Qdmx_Qdxdezj_5 can print it after the quota rows.
            Zhdj = ele.GetAttribute("Zhdj");

            pdfgenerate.AddToCell2("清单综合单价组成明细", 1, 16);

            Write_QdXx_Qdxm_Qdmx_2(pdfgenerate);
            // 定额综合单价
            if (xmlNd.LocalName == "Qdmx")
            {
                tempnode = xmlNd.SelectSingleNode("Qdxdezj");
                if (tempnode != null)
                {
                    // Each child element becomes one quota row and adds to the static sums.
                    foreach (System.Xml.XmlNode dezjNode in tempnode.ChildNodes)
                    {
                        XmlElement dezjEle = (XmlElement)dezjNode;
                        Write_Qdmx_Qdxdezj(dezjEle, pdfgenerate);
                    }
                }
            }
            else if (xmlNd.LocalName == "DjCsMx")
            {
                tempnode = xmlNd.SelectSingleNode("Csxdezj");
                if (tempnode != null)
                {
                    foreach (System.Xml.XmlNode dezjNode in tempnode.ChildNodes)
                    {
                        XmlElement dezjEle = (XmlElement)dezjNode;
                        Write_Qdmx_Qdxdezj(dezjEle, pdfgenerate);
                    }
                }
            }

            Write_Qdmx_Qdxdezj_Hj(pdfgenerate);
            Write_Qdmx_Qdxdezj_4(ele, pdfgenerate);

            Write_Qdmx_Qdxdezj_5(pdfgenerate);

            // 人材机含量
            if (xmlNd.LocalName == "Qdmx")
            {
                Write_Qdmx_Qdxrcjhl_Qdxrcjhlmx(xmlNd, dv, pdfgenerate, globalCache);
            }
            else if (xmlNd.LocalName == "DjCsMx")
            {
                Write_Qdmx_Csxrcjhl_Csxrcjhlmx(xmlNd, dv, pdfgenerate, globalCache);
            }
            return true;

        }

        #endregion
    }
}
