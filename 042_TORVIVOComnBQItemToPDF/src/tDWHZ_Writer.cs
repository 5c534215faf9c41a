/*
 * Builds the single-project bid summary chapter, with one row per unit-project node in list plus a
 * total row, and adds it straight to document. It does not implement IReportWriter_SH; the caller
 * supplies the open document and the node list. For each unit it scans the Fywj, Qtxm and
 * Csxm/ZjCs/ZjCsMx children to fill four money columns, while running totals across all units feed
 * the final row. Each unit node must have Fywj and Qtxm children, because the SelectSingleNode
 * results are used without a null check.
 */
using System;
using System.Xml;
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace TORVIVO.ComnBQItemToPDF
{
    public class tDWHZ_Writer
    {
        public static void Execute(PDFGenerate pdfGenerate, GlobalCache globalCache, XmlNodeList list, Document document)
        {
            decimal qita = 0m;
            decimal zhanshigongcheng = 0m;
            // Aqwmsgz, Zgj_Aqwmf and qita are declared outside the loop and are reset for each
            // unit, so a unit without a matching entry shows 0.
            decimal Aqwmsgz = 0m;
            decimal xmhjZZ = 0m;
            decimal Zgj_Aqwmf = 0m;
            // xmhjaqwmsgz, xmhjZZ, zhanshigongcheng and xmhjzjhj are never reset, so they carry
            // sums over every unit into the total row.
            decimal xmhjaqwmsgz = 0m;
            decimal xmhjzjhj = 0m;
            Chapter chapter = pdfGenerate.CreateChapter("单项工程投标报价汇总表");

            pdfGenerate.SetFont("宋体", 18, Font.BOLD);
            Paragraph paragraph = pdfGenerate.CreateParagraph(1, "单项工程投标报价汇总表");
            pdfGenerate.AddInChapter(paragraph, chapter);

            pdfGenerate.SetFont("宋体", 9);
            Phrase phrase = pdfGenerate.CreatePhrase("工程名称：");
            Chunk chunk = pdfGenerate.CreateChunk(globalCache.QD_XMMC);
            pdfGenerate.AddInChapter(pdfGenerate.AddChunk(phrase, chunk), chapter);

            PdfPTable table = InitHeader(pdfGenerate);
            int orderNum = 1;

            foreach (XmlNode xmlNode_dxgc in list)
            {
                XmlElement xmlele_dxgc = (XmlElement)xmlNode_dxgc;
                // orderNum numbers the rows from 1 and is incremented at the end of each pass.
                pdfGenerate.AddToCell2((orderNum).ToString());
                pdfGenerate.AddToCell2_Left(xmlele_dxgc.GetAttribute("Dwgcmc"), 1, 1);

                #region "求合计"
                // je collects the provisional-price cell: Zgj from Fywj items of category 1 or
                // 2.1, plus Je from Qtxm items of category 2.2. For example, Zgj values of 100 and
                // 50 with a 2.2 item of 30 give 180.
                decimal je;
                #region "初始化"
                je = 0;
                Aqwmsgz = Zgj_Aqwmf = qita = 0;
                #endregion


                //费用文件：单位工程费用按费用项目汇总表费用项目小类别】计列
                foreach (XmlNode xmlNode_Item in xmlNode_dxgc.SelectSingleNode("Fywj").ChildNodes)
                {

                    XmlElement xmlele_Fywj = (XmlElement)xmlNode_Item;

                    // If several items have Fyxlb 6, the row shows the last one's Je while
                    // xmhjaqwmsgz adds all of them; the same holds for Fyxlb 4 and xmhjzjhj.
                    if (xmlele_Fywj.GetAttribute("Fyxlb") == "6")//取费用文件的金额
                    {
                        Aqwmsgz = Convert.ToDecimal(xmlele_Fywj.GetAttribute("Je") == "" ? "0" : xmlele_Fywj.GetAttribute("Je"));
                        xmhjaqwmsgz += Aqwmsgz;
                    }
                    //取费用文件的规费
                    if (xmlele_Fywj.GetAttribute("Fyxlb") == "4")
                    {
                        Zgj_Aqwmf = Convert.ToDecimal(xmlele_Fywj.GetAttribute("Je") == "" ? "0" : xmlele_Fywj.GetAttribute("Je"));
                        xmhjzjhj += Zgj_Aqwmf;
                    }
                    else if (xmlele_Fywj.GetAttribute("Fyxlb") == "1" || (xmlele_Fywj.GetAttribute("Fyxlb") == "2.1"))
                    {
                        je += Convert.ToDecimal(xmlele_Fywj.GetAttribute("Zgj") == "" ? "0" : xmlele_Fywj.GetAttribute("Zgj"));
                        xmhjZZ += Convert.ToDecimal(xmlele_Fywj.GetAttribute("Zgj") == "" ? "0" : xmlele_Fywj.GetAttribute("Zgj"));
                    }//通用项目
                    //分部部分合计
                }
                // The category 6 amount goes into the third column, headed 金额(元).
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(Aqwmsgz, 2).ToString()), 1, 1);

                //求的其他项目的合计
                foreach (XmlNode xmlNode_Item in xmlNode_dxgc.SelectSingleNode("Qtxm").ChildNodes)
                {
                    XmlElement xmlele2 = (XmlElement)xmlNode_Item;
                    if (xmlele2.GetAttribute("Xmlb") == "2.2")
                    {
                        je += Convert.ToDecimal(xmlele2.GetAttribute("Je") == "" ? "0" : xmlele2.GetAttribute("Je"));
                        xmhjZZ += Convert.ToDecimal(xmlele2.GetAttribute("Je") == "" ? "0" : xmlele2.GetAttribute("Je"));
                    }
                }
                // Written after the Qtxm scan, so the provisional-price cell includes both
                // sources.
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(je, 2).ToString()), 1, 1);

                // The break means only the first ZjCsMx with Xmlb 1 is used; later matches are
                // ignored both in the row and in zhanshigongcheng.
                foreach (XmlNode XmlNode_A in xmlNode_dxgc.SelectNodes("Csxm/ZjCs/ZjCsMx"))
                {
                    XmlElement xmlEle_Temp = (XmlElement)XmlNode_A;
                    if (xmlEle_Temp.GetAttribute("Xmlb") == "1")
                    {
                        //找到 取出Je
                        qita = Convert.ToDecimal(xmlEle_Temp.GetAttribute("Je") == "" ? "0" : xmlEle_Temp.GetAttribute("Je"));
                        zhanshigongcheng += qita;
                        break;
                    }
                }

                // Cell order matters here: this value lands in the 安全文明施工费 column, and Zgj_Aqwmf,
                // the Fyxlb 4 amount, lands in the 规费 column.
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(qita, 2).ToString()), 1, 1);

                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(Zgj_Aqwmf, 2).ToString()), 1, 1);

                #endregion

                orderNum++;
            }

            // The label covers the number and name columns, which leaves four total cells in the
            // six-column table.
            pdfGenerate.AddToCell2("合计", 1, 2);
            pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(xmhjaqwmsgz, 2).ToString()), 1, 1);
            pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(xmhjZZ, 2).ToString()), 1, 1);
            pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(zhanshigongcheng, 2).ToString()), 1, 1);
            pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(xmhjzjhj, 2).ToString()), 1, 1);

            pdfGenerate.AddInChapter(table, chapter);
            // BookmarkOpen shows the chapter's outline entry expanded in PDF viewers.
            chapter.BookmarkOpen = true;
            // The document passed in must already be open, or iText rejects the Add.
            document.Add(chapter);
        }

        /// <summary>
        /// 初始化PDF文档
        /// </summary>
        /// <returns>PdfPTable对象</returns>
        private static PdfPTable InitHeader(PDFGenerate pdfgenerate_0)
        {
            #region "初始化PDF文档的格式"
            pdfgenerate_0.SetFont("宋体", 9);
            //创建6列表格
            float[] widths = new float[] { 1f, 5f, 3f, 2f, 2f, 2f };
            PdfPTable table = pdfgenerate_0.CreatePDFTable(6, widths);
            table.HeaderRows = 1;

            //表格头结构           

            pdfgenerate_0.AddToCell2("序号");
            pdfgenerate_0.AddToCell2("单位工程名称");

            pdfgenerate_0.AddToCell2("金额(元)");
            widths = new float[] { 2f, 2f, 2f };
            PdfPTable table2 = pdfgenerate_0.CreatePDFTable(widths);
            table2.AddCell(pdfgenerate_0.CreateCell2("其中：(元)", 1, 3));
            table2.AddCell(pdfgenerate_0.CreateCell2("暂估价"));
            table2.AddCell(pdfgenerate_0.CreateCell2("安全文明施工费"));
            table2.AddCell(pdfgenerate_0.CreateCell2("规费"));
            // The nested three-column table places the breakdown label above its three
            // sub-headings inside one outer row, which keeps HeaderRows at 1.
            pdfgenerate_0.AddToCell2(table2, 1, 3);

            #endregion
            return table;
        }
    }
}
