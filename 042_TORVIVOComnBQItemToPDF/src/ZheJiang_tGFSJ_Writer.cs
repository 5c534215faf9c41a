/*
 * Renders the fees and tax table into its own PDF section, with a title, a project name line and a
 * 6-column table holding one row per Dwgcxx/Gfsj/GfsjMx element. The element whose Fyxlb is 3 is
 * not printed as a row, and its Je becomes the figure in the closing total row.
 */
using TORVIVO.Framework;
using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.Xml;

namespace TORVIVO.ComnBQItemToPDF
{
    /// <summary>
    /// 浙江规费、税金项目计价表输出
    /// </summary>
    public class ZheJiang_tGFSJ_Writer : IReportWriter_ZJ
    {
        #region IReportWriter_ZJ 成员

        int IReportWriter_ZJ.Execute_Order
        {
            get { return 10; }
        }

        public void Execute(PDFGenerate pdfGenerate, GlobalCache globalCache)
        {
            Section section = pdfGenerate.CreateSection("规费、税金项目计价表", 1, globalCache.chap);

            pdfGenerate.SetFont("宋体", 18, Font.BOLD);
            pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, "规费、税金项目计价表"), section);

            pdfGenerate.SetFont("宋体", 9);
            Phrase pheaer = pdfGenerate.CreatePhrase("工程名称：");

            Chunk ckheader = pdfGenerate.CreateChunk(globalCache.DXGCMC + "(" + globalCache.DXGCBH + ")" );
            pdfGenerate.AddInSection(pdfGenerate.AddChunk(pheaer, ckheader),section);

            PdfPTable tb = InitHeader(pdfGenerate);

            // Rows follow document order.
            XmlNodeList gfList = globalCache.doc_temp.SelectNodes("Dwgcxx/Gfsj/GfsjMx");

            decimal tzgj =new decimal();
            tzgj = 0;
            for (int i = 0; i < gfList.Count; i++)
            {
                XmlNode tempnode = gfList[i];
                XmlElement tempele = (XmlElement)tempnode;

                // If several elements have Fyxlb 3, the last one's Je is the total. With none, the
                // total stays 0.
                if (tempele.GetAttribute("Fyxlb") == "3")
                {
                    tzgj = Convert.ToDecimal(tempele.GetAttribute("Je") == ""?"0":tempele.GetAttribute("Je"));
                    continue;
                }

                pdfGenerate.AddToCell2(tempele.GetAttribute("Xh"));                
                pdfGenerate.AddToCell2_Left(tempele.GetAttribute("Mc"));
                pdfGenerate.AddToCell2_Left(tempele.GetAttribute("Jsjc"));
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(tempele.GetAttribute("Qfjs")));
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertFl_With0_100(tempele.GetAttribute("Fl")));
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(tempele.GetAttribute("Je")));
            }

            // The label spans the first five columns, so the total sits under the amount column.
            pdfGenerate.AddToCell2("合计", 1, 5);
            // Math.Round here uses the default round-half-to-even mode, unlike the AwayFromZero
            // mode in the unit price writer. For example, 0.125 becomes 0.12.
            pdfGenerate.AddToCell2_Right((PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(tzgj, 2).ToString())));

            pdfGenerate.AddInSection(tb,section);
            pdfGenerate.NewSectionPage(section);
        }
       
        #endregion

        /// <summary>
        /// Sets the font, creates the table and writes the six column titles as its first row, so
        /// the data cells added later follow them.
        /// </summary>
        static PdfPTable InitHeader(PDFGenerate pdfgenerate)
        {
            pdfgenerate.SetFont("宋体", 9);
            float[] widths = { 1f, 5f, 5f, 2f, 2f, 2f };

            PdfPTable tb = pdfgenerate.CreatePDFTable( 6 , widths);
            // Marks the title row as a header row, which iTextSharp repeats on each page the table
            // spans.
            tb.HeaderRows = 1;

            pdfgenerate.AddToCell2("序号");
            pdfgenerate.AddToCell2("项目名称");
            pdfgenerate.AddToCell2("计算基础");
            pdfgenerate.AddToCell2("计算基数(元)");
            pdfgenerate.AddToCell2("计算费率(％)");
            pdfgenerate.AddToCell2("金额（元）");

            return tb;
        }
    }
}
