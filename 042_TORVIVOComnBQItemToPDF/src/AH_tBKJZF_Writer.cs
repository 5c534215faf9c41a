/*
 * Adds a section to the PDF: a bold title, the project name and code from the cache, and a
 * six-column table with one row per Bkjzf/BkjzfMx element of the cached XML, plus a total row.
 * InitHeader builds the table and its header. Execute then adds cells through pdfGenerate in
 * column order, sums each row's Je, and places the table in the section before calling
 * NewSectionPage.
 */
using System.Xml;
using System.Windows.Forms;
using iTextSharp.text;
using System.Drawing;
using iTextSharp.text.pdf;
using TORVIVO.Framework;


namespace TORVIVO.ComnBQItemToPDF
{
    public class AH_tBKJZF_Writer : IReportWriter_AH
    {
        int IReportWriter_AH.Execute_Order { get { return 6; } }
        public void Execute(PDFGenerate pdfGenerate, GlobalCache globalCache)
        {
            Section section = pdfGenerate.CreateSection("不可竞争项目清单与计价表", 1, globalCache.chap);
            pdfGenerate.SetFont("宋体", 18, iTextSharp.text.Font.BOLD);
            pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, "不可竞争项目清单与计价表"), section);

            pdfGenerate.SetFont("宋体", 9);
            Phrase p1 = pdfGenerate.CreatePhrase("工程名称：");
            Chunk c1 = pdfGenerate.CreateChunk(globalCache.DXGCMC + "(" + globalCache.DXGCBH + ")");
            pdfGenerate.AddInSection(pdfGenerate.AddChunk(p1, c1), section);

            // Rows below are added through pdfGenerate, not through the returned table, so this
            // call must come first. Every row must then supply exactly six cells to stay aligned
            // with the header.
            PdfPTable table = InitHeader(pdfGenerate);

            XmlNodeList nodeList = globalCache.doc_temp.SelectNodes("Dwgcxx/Bkjzf/BkjzfMx");
            int count = 0;
            decimal zhj = 0;
            foreach (XmlNode node in nodeList)
            {
                count++;
                XmlElement e = (XmlElement)node;
                pdfGenerate.AddToCell2(count.ToString());//序号
                pdfGenerate.AddToCell2(e.GetAttribute("Bm"));//项目编码
                pdfGenerate.AddToCell2_Left(e.GetAttribute("Mc"));//项目名称
                pdfGenerate.AddToCell2_Right(e.GetAttribute("Qfjs"));//计算基础
                pdfGenerate.AddToCell2_Right(e.GetAttribute("Fl"));//费率
                pdfGenerate.AddToCell2_Right(e.GetAttribute("Je"));//金额
                // The Je text is shown as stored but summed through ToSafeDecimal. The total is
                // printed unrounded, so parsed values 100.50 and 20.00 print as 120.50.
                zhj += e.GetAttribute("Je").ToSafeDecimal();
                
            }
            // A span of 5 plus the amount cell fills all six columns.
            pdfGenerate.AddToCell2("合计", 1, 5);//合计
            pdfGenerate.AddToCell2_Right(zhj.ToString());

            pdfGenerate.AddInSection(table, section);
            pdfGenerate.NewSectionPage(section);
        }

        private iTextSharp.text.pdf.PdfPTable InitHeader(PDFGenerate pdfgenerate_0)
        {
            float[] widths = new float[] { 1f, 2f, 5f, 2f, 2f,2f };
            iTextSharp.text.pdf.PdfPTable table = pdfgenerate_0.CreatePDFTable(6, widths);
            table.HeaderRows = 1;
            pdfgenerate_0.SetFont("宋体", 9);
            pdfgenerate_0.AddToCell2("序号");
            pdfgenerate_0.AddToCell2("项目编码");
            pdfgenerate_0.AddToCell2("项目名称");
            pdfgenerate_0.AddToCell2("计算基础");
            pdfgenerate_0.AddToCell2("费率(%)");
            pdfgenerate_0.AddToCell2("金额(元)");
            return table;
        }
    }
}
