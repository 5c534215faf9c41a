/*
 * Adds a section with a bold title, the project name and code line, and a six-column table with
 * one row per child of Dwgcxx/Csxm/ZjCs in the cached XML, followed by a total row. Each row's Je
 * is added to a running total as the row is written, so the total matches the listed amounts.
 * InitHeader builds the table first, and cells then go through pdfGenerate in column order.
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
    public class AH_tCSXM_Writer : IReportWriter_AH
    {
        int IReportWriter_AH.Execute_Order { get { return 5; } }
        public void Execute(PDFGenerate pdfGenerate, GlobalCache globalCache)
        {
            
            Section section = pdfGenerate.CreateSection("措施项目清单与计价表", 1, globalCache.chap);
            pdfGenerate.SetFont("宋体", 18, iTextSharp.text.Font.BOLD);
            pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, "措施项目清单与计价表"), section);

            pdfGenerate.SetFont("宋体", 9);
            Phrase p1 = pdfGenerate.CreatePhrase("工程名称：");
            Chunk c1 = pdfGenerate.CreateChunk(globalCache.DXGCMC + "(" + globalCache.DXGCBH + ")");
            pdfGenerate.AddInSection(pdfGenerate.AddChunk(p1, c1), section);

            PdfPTable table = InitHeader(pdfGenerate);

            // If Csxm/ZjCs is absent this is null and the loop below is skipped.
            XmlNode csxmNode = globalCache.doc_temp.SelectSingleNode("Dwgcxx/Csxm/ZjCs");
            decimal zhj = 0;
            int count = 0;
            // The if governs only the loop, so the total row below is written even when ZjCs is
            // missing, showing 0.
            if (csxmNode != null)
            foreach (XmlNode node in csxmNode.ChildNodes)
            {
                count++;
                // The cast requires every child of ZjCs to be an element.
                XmlElement e = (XmlElement)node;
                pdfGenerate.AddToCell2(count.ToString());
                pdfGenerate.AddToCell2(e.GetAttribute("Xmbm"));
                pdfGenerate.AddToCell2_Left(e.GetAttribute("Mc"));//措施项目名称
                pdfGenerate.AddToCell2_Right(e.GetAttribute("Js"));//计算基础
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertFl_With0_100(e.GetAttribute("Fl")));//费率

                // An empty Je adds zero; other text must parse as a decimal, or Convert.ToDecimal
                // throws.
                zhj += Convert.ToDecimal(e.GetAttribute("Je") == "" ? "0" : e.GetAttribute("Je"));
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(e.GetAttribute("Je")));//金额

            }
            // The label spans five columns so that the total lands under the amount column.
            pdfGenerate.AddToCell2("合计", 1, 5);
            // Rounds to two places with banker's rounding: a sum of 10.005 prints from 10.00, and
            // 10.015 prints from 10.02.
            pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(zhj, 2).ToString()));//金额

            pdfGenerate.AddInSection(table, section);
            pdfGenerate.NewSectionPage(section);
        }

        private iTextSharp.text.pdf.PdfPTable InitHeader(PDFGenerate pdfgenerate_0)
        {
            pdfgenerate_0.SetFont("宋体", 9);
            float[] widths = new float[] { 1f,4,4,4,2,2 };
            iTextSharp.text.pdf.PdfPTable table = pdfgenerate_0.CreatePDFTable(6, widths);
            table.HeaderRows = 1;
            pdfgenerate_0.AddToCell2("序号");
            pdfgenerate_0.AddToCell2("项目编码");
            pdfgenerate_0.AddToCell2("项目名称");
            pdfgenerate_0.AddToCell2("计算基础");
            pdfgenerate_0.AddToCell2("费率（%）");
            pdfgenerate_0.AddToCell2("金额（元）");
            return table;
        }
    }
}
