/*
 * Renders the table of provisional-price materials and equipment as its own section. The section
 * has a heading, then the project name line built from globalCache.DXGCMC and DXGCBH, then a
 * 13-column table with one row per Dwgcxx/Clzg/ClzgMx element of globalCache.doc_temp, and finally
 * a total row. InitHeader must run before any row is written. The row cells go through pdfGenerate
 * rather than into the returned table, so the call order alone decides which column each value
 * lands in. The table is added to the section only after the total row is written.
 */
using System;
using System.Xml;
using TORVIVO.Framework;
using iTextSharp.text;

namespace TORVIVO.ComnBQItemToPDF
{
    public class tCLZG_Writer : IReportWriter_JS
    {

        #region IReportWriter_JS 成员
        /// <summary>
        /// Returns 6. Among the writers shown, the others return 0, 1, 3 and 12.
        /// </summary>
        int IReportWriter_JS.Execute_Order
        {
            get { return 6; }
        }

        public void Execute(PDFGenerate pdfGenerate, GlobalCache globalCache)
        {
            Section chap1_section1 = pdfGenerate.CreateSection("材料（工程设备）暂估单价及调整表", PDFGenerate.EF_SECTION_TITLE_LEVER_1, globalCache.chap);
            pdfGenerate.SetFont("宋体", 18, iTextSharp.text.Font.BOLD);
            pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(PDFGenerate.EF_SECTION_TITLE_LEVER_1, "材料（工程设备）暂估单价及调整表"), chap1_section1);
            pdfGenerate.SetFont(PDFGenerate.Font_ST, 9);
            Phrase prange = pdfGenerate.CreatePhrase("工程名称：");
            Chunk c1 = pdfGenerate.CreateChunk(globalCache.DXGCMC + "(" + globalCache.DXGCBH + ")");
            pdfGenerate.AddInSection(pdfGenerate.AddChunk(prange, c1), chap1_section1);
            iTextSharp.text.pdf.PdfPTable GB3 = InitHeader(pdfGenerate);
            XmlNodeList xnl1 = globalCache.doc_temp.SelectNodes("Dwgcxx/Clzg/ClzgMx");
            // Running sum of the raw Hj attributes. It is rounded only once, in the total row, so
            // rounding errors from individual rows never add up. Example: Hj values 10.004 and
            // 2.004 sum to 12.008, which prints as 12.01.
            decimal TotalMonty;
            TotalMonty = 0;
            for (int i = 0; i < xnl1.Count; i++)
            {
                XmlNode xmlNode = xnl1[i];
                XmlElement xmlE = (XmlElement)xmlNode;
                // Each pass writes exactly 13 cells, matching the header: number, code, name with
                // specification, unit, quantity, a blank confirmed quantity, provisional unit
                // price and amount, four blank confirmed and difference cells, then the remark.
                pdfGenerate.AddToCell2(xmlE.GetAttribute("Xh"));
                pdfGenerate.AddToCell2(xmlE.GetAttribute("Clbh"));
                pdfGenerate.AddToCell2_Left(xmlE.GetAttribute("Mc") + " " + xmlE.GetAttribute("Ggxh"), 1, 1);
                pdfGenerate.AddToCell2(xmlE.GetAttribute("Dw"));
                // A missing or empty Sl attribute counts as 0; any other non-numeric text makes
                // Convert.ToDecimal throw. decimal.Round uses the default to-even midpoint rule
                // here, so 1.0005 shows as 1.000, not 1.001.
                decimal de = Convert.ToDecimal(xmlE.GetAttribute("Sl") == "" ? "0" : xmlE.GetAttribute("Sl"));
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(decimal.Round(de, 3).ToString()), 1, 1);
                //因为在招标文件的工程量清单中，如果是清单项暂估单价，则“工程量偏差”置空，所以这里也不能写数字0
                pdfGenerate.AddToCell2("");
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(xmlE.GetAttribute("Dj")), 1, 1);
                TotalMonty += Convert.ToDecimal(xmlE.GetAttribute("Hj") == "" ? "0" : xmlE.GetAttribute("Hj"));
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(xmlE.GetAttribute("Hj")), 1, 1);
                pdfGenerate.AddToCell2("");
                pdfGenerate.AddToCell2("");
                pdfGenerate.AddToCell2("");
                pdfGenerate.AddToCell2("");
                pdfGenerate.AddToCell2_Left(xmlE.GetAttribute("Bz"), 1, 1);
            }
            // The label spans columns 1 to 4 (the third argument is the column span). Three blanks
            // then cover quantity, confirmed quantity and unit price, so the sum lands under the
            // provisional amount column, and five blanks fill columns 9 to 13.
            pdfGenerate.AddToCell2("合计", 1, 4);
            pdfGenerate.AddToCell2("");
            pdfGenerate.AddToCell2("");
            pdfGenerate.AddToCell2("");
            pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(decimal.Round(TotalMonty,2).ToString()), 1, 1);
            pdfGenerate.AddToCell2("");
            pdfGenerate.AddToCell2("");
            pdfGenerate.AddToCell2("");
            pdfGenerate.AddToCell2("");
            pdfGenerate.AddToCell2("");
            pdfGenerate.AddInSection(GB3, chap1_section1);
            pdfGenerate.NewSectionPage(chap1_section1);
        }

        //生成头部
        private static iTextSharp.text.pdf.PdfPTable InitHeader(PDFGenerate pdfgenerate_0)
        {
            pdfgenerate_0.SetFont(PDFGenerate.Font_ST, 9);
            // Thirteen relative widths, one per column; each nested header table below covers two
            // of these columns.
            float[] widths = new float[]{
                1f,3f,5,2,2f,2f,2f,2f,2f,2f,2f,2f,2
            };
            iTextSharp.text.pdf.PdfPTable GB_0 = pdfgenerate_0.CreatePDFTable(13, widths);
            GB_0.HeaderRows = 1;
            pdfgenerate_0.AddToCell2("序号");
            pdfgenerate_0.AddToCell2("材料编码");
            pdfgenerate_0.AddToCell2("材料(工程设备)名称、规格、型号");
            pdfgenerate_0.AddToCell2("计量单位");
            //数量
            widths = new float[] { 2f, 2 };
            // Each nested table puts a caption spanning both of its columns over two sub-captions,
            // and is placed into the outer header spanning two columns. The four nested tables
            // plus five plain cells give 8 + 5 = 13 columns.
            iTextSharp.text.pdf.PdfPTable c4 = pdfgenerate_0.CreatePDFTable(widths);
            c4.AddCell(pdfgenerate_0.CreateCell2("数量", 1, 2));
            c4.AddCell(pdfgenerate_0.CreateCell2("投标"));
            c4.AddCell(pdfgenerate_0.CreateCell2("确认"));
            pdfgenerate_0.AddToCell2(c4, 1, 2);
            //暂估单价（元）
            widths = new float[] { 2f, 2 };
            c4 = pdfgenerate_0.CreatePDFTable(widths);
            c4.AddCell(pdfgenerate_0.CreateCell2("暂估（元）", 1, 2));
            c4.AddCell(pdfgenerate_0.CreateCell2("单价"));
            c4.AddCell(pdfgenerate_0.CreateCell2("合价"));
            pdfgenerate_0.AddToCell2(c4, 1, 2);
            //确认单价（元）
            widths = new float[] { 2f, 2 };
            c4 = pdfgenerate_0.CreatePDFTable(widths);
            c4.AddCell(pdfgenerate_0.CreateCell2("确认（元）", 1, 2));
            c4.AddCell(pdfgenerate_0.CreateCell2("单价"));
            c4.AddCell(pdfgenerate_0.CreateCell2("合价"));
            pdfgenerate_0.AddToCell2(c4, 1, 2);
            //差额±（元）
            widths = new float[] { 2f, 2 };
            c4 = pdfgenerate_0.CreatePDFTable(widths);
            c4.AddCell(pdfgenerate_0.CreateCell2("差额±（元）", 1, 2));
            c4.AddCell(pdfgenerate_0.CreateCell2("单价"));
            c4.AddCell(pdfgenerate_0.CreateCell2("合价"));
            pdfgenerate_0.AddToCell2(c4, 1, 2);
            pdfgenerate_0.AddToCell2("备注");
            return GB_0;
        }
        #endregion
    }
}
