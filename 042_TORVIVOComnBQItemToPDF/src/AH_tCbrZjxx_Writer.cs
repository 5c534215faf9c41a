/*
 * Adds a section with a bold title, the project name and code line, and an eight-column table with
 * one row per CbrgyclCef/CbrgyclMxCef element of the cached XML. Each row shows a sequence number,
 * Mc and Ggxh joined by a space, Dw, the quantity rounded to three places, Fxxs, JzDj and TbDj
 * passed through ConvertJE_ContainsResult_0, and Bz left-aligned. No total row follows. InitHeader
 * must run before the loop, since all cells go through pdfGenerate in the order the header
 * defines.
 */
using System;
using System.Xml;
using System.Windows.Forms;
using iTextSharp.text;
using System.Drawing;
using iTextSharp.text.pdf;
using TORVIVO.Framework;


namespace TORVIVO.ComnBQItemToPDF
{
    public class AH_tCbrZjxx_Writer : IReportWriter_AH
    {
        int IReportWriter_AH.Execute_Order { get { return 15; } }
        public void Execute(PDFGenerate pdfGenerate, GlobalCache globalCache)
        {
            Section section = pdfGenerate.CreateSection("承包人提供材料（工程设备）一览表", 1, globalCache.chap);
            pdfGenerate.SetFont("宋体", 18, iTextSharp.text.Font.BOLD);
            pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, "承包人提供材料（工程设备）一览表"), section);

            pdfGenerate.SetFont("宋体", 9);
            Phrase p1 = pdfGenerate.CreatePhrase("工程名称：");
            Chunk c1 = pdfGenerate.CreateChunk(globalCache.DXGCMC + "(" + globalCache.DXGCBH + ")");
            pdfGenerate.AddInSection(pdfGenerate.AddChunk(p1, c1), section);

            PdfPTable table = InitHeader(pdfGenerate);

            
            XmlNodeList nodeList = globalCache.doc_temp.SelectNodes("Dwgcxx/CbrgyclCef/CbrgyclMxCef");
            int count = 0;
            for (int i = 0; i < nodeList.Count; i++)
            {
                XmlNode node = nodeList[i];
                XmlElement e = (XmlElement)node;
                // count always equals i + 1 and gives the 1-based sequence number.
                count++;
                pdfGenerate.AddToCell2(count.ToString());//序号
                pdfGenerate.AddToCell2_Left(e.GetAttribute("Mc") + " " + e.GetAttribute("Ggxh"));//材料（工程设备）名称、规格、型号
                pdfGenerate.AddToCell2(e.GetAttribute("Dw"));//计量单位
                // An empty Sl counts as zero; any other text must parse as a decimal, or
                // Convert.ToDecimal throws.
                decimal j_sl = Convert.ToDecimal(e.GetAttribute("Sl") == "" ? "0" : e.GetAttribute("Sl"));
                // Rounds to three places with banker's rounding, so 1.2345 becomes 1.234.
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(j_sl, 3).ToString()));//数量

                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(e.GetAttribute("Fxxs")));//风险系数
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(e.GetAttribute("JzDj")));//基准单价
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(e.GetAttribute("TbDj")));//投标单价
                pdfGenerate.AddToCell2_Left(e.GetAttribute("Bz"));//备注

                
            }
            pdfGenerate.AddInSection(table, section);
            pdfGenerate.NewSectionPage(section);
        }

        private static PdfPTable InitHeader(PDFGenerate pdfgenerate_0)
        {
            pdfgenerate_0.SetFont("宋体", 9);
            // The eight relative widths sum to 17. Each row must add exactly eight cells to stay
            // under these columns.
            float[] widths = new float[] { 1f, 4f, 2f, 2f, 2f, 2f, 2f, 2f };
            iTextSharp.text.pdf.PdfPTable table = pdfgenerate_0.CreatePDFTable(8, widths);
            table.HeaderRows = 1;
            pdfgenerate_0.AddToCell2("序号");
            pdfgenerate_0.AddToCell2("材料（工程设备）名称、规格、型号");
            pdfgenerate_0.AddToCell2("计量单位");
            pdfgenerate_0.AddToCell2("数量");
            pdfgenerate_0.AddToCell2("风险系数%");
            pdfgenerate_0.AddToCell2("基准单价");
            pdfgenerate_0.AddToCell2("投标单价");
            pdfgenerate_0.AddToCell2("备注");
                return table;
        }
    }
}
