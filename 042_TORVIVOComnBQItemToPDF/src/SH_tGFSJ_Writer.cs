/*
 * Writes the fees and taxes table (规费、税金项目计价表) as its own section: a title, the project name and
 * code, then one six-column row for each Dwgcxx/Gfsj/GfsjMx entry whose Fyxlb is not "3". Entries
 * with Fyxlb "3" are not listed; their Je becomes the figure in the closing 合计 row.
 */
using System;
using System.Xml;

using TORVIVO.Framework;
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace TORVIVO.ComnBQItemToPDF
{
    /// <summary>
    /// 规费、税金信息
    /// </summary>
    public class SH_tGFSJ_Writer : IReportWriter_SH
    {
        #region IReportWriter_SH 成员

        int IReportWriter_SH.Execute_Order
        {
            get
            {
                return 10;
            }
        }

        public void Execute(PDFGenerate pdfGenerate, GlobalCache globalCache)
        {
            Section chap = pdfGenerate.CreateSection("规费、税金项目计价表", 1, globalCache.chap);
            pdfGenerate.SetFont("宋体", 18, Font.BOLD);
            pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, "规费、税金项目计价表"), chap);
            pdfGenerate.SetFont("宋体", 9f);
            Phrase phrase = pdfGenerate.CreatePhrase("工程名称：");
            Chunk chunk = pdfGenerate.CreateChunk(globalCache.DXGCMC + "(" + globalCache.DXGCBH + ")");
            pdfGenerate.AddInSection(pdfGenerate.AddChunk(phrase, chunk), chap);
            // InitHeader creates the table and writes the header cells before any detail row.
            PdfPTable table = SH_tGFSJ_Writer.InitHeader(pdfGenerate);
            XmlNodeList list = globalCache.doc_temp.SelectNodes("Dwgcxx/Gfsj/GfsjMx");
            decimal hztableje = (decimal)0;
            for (int i = 0; i < list.Count; i++)
            {
                XmlNode item = list[i];
                XmlElement hitem = (XmlElement)item;
                if (hitem.GetAttribute("Fyxlb") != "3")
                {
                    pdfGenerate.AddToCell2(hitem.GetAttribute("Xh"));
                    pdfGenerate.AddToCell2_Left(hitem.GetAttribute("Mc"), 1, 1);
                    pdfGenerate.AddToCell2_Left(hitem.GetAttribute("Jsjc"), 1, 1);
                    pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(hitem.GetAttribute("Qfjs")), 1, 1);
                    pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertFl_With0_100(hitem.GetAttribute("Fl")), 1, 1);
                    pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(hitem.GetAttribute("Je")), 1, 1);
                }
                else
                {
                    // If several entries have Fyxlb "3", the last one's Je is the total; if there
                    // are none, the total stays 0.
                    hztableje = Convert.ToDecimal(hitem.GetAttribute("Je") == "" ? "0" : hitem.GetAttribute("Je"));
                }
            }
            // The label spans 5 columns so that the total lands in the 金额 column.
            pdfGenerate.AddToCell2("合计", 1, 5);
            // Math.Round without a mode rounds a midpoint to even, so 2.345 becomes 2.34.
            pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(hztableje, 2).ToString()), 1, 1);
            pdfGenerate.AddInSection(table, chap);
            pdfGenerate.NewSectionPage(chap);
        }

        private static PdfPTable InitHeader(PDFGenerate pdfgenerate)
        {
            pdfgenerate.SetFont("宋体", 9f);
            float[] widths = new float[]
            {

                1f,5f,5f,2f,2f,2f
            };

            PdfPTable table = pdfgenerate.CreatePDFTable(6, widths);
            // Six columns in the ratio 1:5:5:2:2:2; HeaderRows = 1 makes iTextSharp repeat the
            // first row on every page the table spans.
            table.HeaderRows = 1;

            pdfgenerate.AddToCell2("序号");
            pdfgenerate.AddToCell2("项目名称");
            pdfgenerate.AddToCell2("计算基础");
            pdfgenerate.AddToCell2("计算基数(元)");
            pdfgenerate.AddToCell2("计算费率(％)");
            pdfgenerate.AddToCell2("金额（元）");
            return table;
        }

        #endregion
    }
}
