/*
 * Adds a section with a bold title, the project name and code line, and a five-column table with
 * one row per Clzg/ClzgMx element of the cached XML. Each row shows a sequence number, the
 * material name with its Ggxh, Dw, a rounded quantity and the unit price. InitHeader must build
 * the table before any row, because row cells go through pdfGenerate in column order. No total row
 * is written.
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
    public class AH_tCLZG_Writer : IReportWriter_AH
    {
        int IReportWriter_AH.Execute_Order { get { return 13; } }
        public void Execute(PDFGenerate pdfGenerate, GlobalCache globalCache)
        {
            Section section = pdfGenerate.CreateSection("材料（工程设备）暂估单价一览表", 1, globalCache.chap);
            pdfGenerate.SetFont("宋体", 18, iTextSharp.text.Font.BOLD);
            pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, "材料（工程设备）暂估单价一览表"), section);

            pdfGenerate.SetFont("宋体", 9);
            Phrase p1 = pdfGenerate.CreatePhrase("工程名称：");
            Chunk c1 = pdfGenerate.CreateChunk(globalCache.DXGCMC + "(" + globalCache.DXGCBH + ")");
            pdfGenerate.AddInSection(pdfGenerate.AddChunk(p1, c1), section);

            PdfPTable table = InitHeader(pdfGenerate);

            
            
            XmlNodeList nodeList = globalCache.doc_temp.SelectNodes("Dwgcxx/Clzg/ClzgMx");

            int count = 0;
            for (int i = 0; i < nodeList.Count; i++)
            {
                XmlNode node = nodeList[i];
                XmlElement e = (XmlElement)node;
                count++;
                pdfGenerate.AddToCell2(count.ToString());//序号
                // Mc and Ggxh are joined with a single space, so an empty Ggxh leaves a trailing
                // space.
                pdfGenerate.AddToCell2_Left(e.GetAttribute("Mc") + " " + e.GetAttribute("Ggxh"));//材料（工程设备）名称、规格、型号
                pdfGenerate.AddToCell2(e.GetAttribute("Dw"));//计量单位
                // An empty Sl counts as zero; any other text must parse as a decimal, or
                // Convert.ToDecimal throws.
                decimal j_sl = Convert.ToDecimal(e.GetAttribute("Sl") == "" ? "0" : e.GetAttribute("Sl"));
                // Math.Round uses banker's rounding by default, so 2.0005 becomes 2.000 and 2.0015
                // becomes 2.002 before formatting.
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE(Math.Round(j_sl,3).ToString()));//数量
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(e.GetAttribute("Dj")));//单价
                
            }
            pdfGenerate.AddInSection(table, section);
            pdfGenerate.NewSectionPage(section);
        }

        private static PdfPTable InitHeader(PDFGenerate pdfgenerate_0)
        {
            pdfgenerate_0.SetFont("宋体", 9);
            // Relative widths summing to 12 give the name column 5/12 of the table width.
            float[] widths = new float[] { 1f,5, 2f, 2f ,2f };
            iTextSharp.text.pdf.PdfPTable table = pdfgenerate_0.CreatePDFTable(5, widths);
            table.HeaderRows = 1;
            pdfgenerate_0.AddToCell2("序号");
            pdfgenerate_0.AddToCell2("材料(工程设备)名称、规格、型号");
            pdfgenerate_0.AddToCell2("计量单位");
            pdfgenerate_0.AddToCell2("数量");
            pdfgenerate_0.AddToCell2("单价（元）");
            return table;
        }
    }
}
