/*
 * Renders the unit-project bid summary as a section under globalCache.chap. Execute writes a
 * title, a project-name line and a 4-column header. It then adds one row per Dwgcxx/Fywj/FywjMx
 * element, giving the sequence number, the name, the amount and the provisional-price part of that
 * amount. No total row is written, and NewSectionPage follows the table.
 */
using System;
using System.Xml;
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace TORVIVO.ComnBQItemToPDF
{
    public class SH_tDWGC_Writer : IReportWriter_SH
    {

        #region IReportWriter 成员

        int IReportWriter_SH.Execute_Order
        {
            // Returns 0, the lowest of the values returned by the writers shown.
            get { return 0; }
        }

        public void Execute(PDFGenerate pdfGenerate, GlobalCache globalCache)
        {
            Section section = pdfGenerate.CreateSection("单位工程投标报价汇总表", 1, globalCache.chap);

            pdfGenerate.SetFont("宋体", 18, Font.BOLD);
            Paragraph paragraph = pdfGenerate.CreateParagraph(1, "单位工程投标报价汇总表");
            pdfGenerate.AddInSection(paragraph, section);

            pdfGenerate.SetFont("宋体", 9);
            Phrase phrase = pdfGenerate.CreatePhrase("工程名称：");
            Chunk chunk = pdfGenerate.CreateChunk(globalCache.DXGCMC + "(" + globalCache.DXGCBH + ")");
            pdfGenerate.AddInSection(pdfGenerate.AddChunk(phrase, chunk), section);

            PdfPTable table = InitHeader(pdfGenerate);

            XmlNodeList nodeList = globalCache.doc_temp.SelectNodes("Dwgcxx/Fywj/FywjMx");            
            foreach (XmlNode node in nodeList)
            {
                XmlElement ele = (XmlElement)node;

                pdfGenerate.AddToCell2(ele.GetAttribute("Xh"));
                pdfGenerate.AddToCell2_Left(ele.GetAttribute("Mc"), 1, 1);
                // Je and Zgj default to 0 when empty and are rounded to two places before
                // formatting. Under the to-even rule, 1234.565 prints from 1234.56.
                decimal JE = Convert.ToDecimal(ele.GetAttribute("Je") == "" ? "0" : ele.GetAttribute("Je"));              
                decimal Zgj = Convert.ToDecimal(ele.GetAttribute("Zgj") == "" ? "0" : ele.GetAttribute("Zgj"));
               
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(JE,2).ToString()), 1, 1);
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(Zgj,2).ToString()), 1, 1);
            }
            // Rows are written in document order; if no FywjMx exists, the table holds only the
            // header.
            pdfGenerate.AddInSection(table, section);
            
            //自动分页
            pdfGenerate.NewSectionPage(section);
        }

        #endregion
        /// <summary>
        /// 初始化PDF文档
        /// </summary>
        /// <returns>PdfPTable对象</returns>
        private PdfPTable InitHeader(PDFGenerate pdfgenerate_0)
        {
            #region "初始化PDF文档的格式" 
            float[] widths = new float[] { 1f, 5f, 2f, 2f};
            PdfPTable table = pdfgenerate_0.CreatePDFTable(4, widths);
            table.HeaderRows = 1;
            // The font is set before the first header cell is appended.
            pdfgenerate_0.SetFont("宋体", 9);
            //表格头结构
            pdfgenerate_0.AddToCell2("序号");
            pdfgenerate_0.AddToCell2("汇总内容");
            pdfgenerate_0.AddToCell2("金额(元)");
            pdfgenerate_0.AddToCell2("其中:暂估价(元)");
            #endregion
            return table;
        }
        

    }
}
