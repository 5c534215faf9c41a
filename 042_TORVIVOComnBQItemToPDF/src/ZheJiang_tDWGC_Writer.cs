/*
 * Builds the unit-project bid summary: a section with an 18-point bold title and a project name
 * and code line, then a four-column table with one row per Dwgcxx/Fywj/FywjMx element of the temp
 * document. The table is added to the section before NewSectionPage is called.
 */
using iTextSharp.text.pdf;
using System;
using System.Xml;

namespace TORVIVO.ComnBQItemToPDF
{
    public class ZheJiang_tDWGC_Writer : IReportWriter_ZJ
    {
        #region IReportWriter_ZJ 成员

        /// <summary>
        /// Explicit interface member, so the order value 0 is read only through IReportWriter_ZJ;
        /// it is the lowest of the values returned by the writers shown here.
        /// </summary>
        int IReportWriter_ZJ.Execute_Order
        {
            get { return 0; }
        }

        public void Execute(PDFGenerate pdfGenerate, GlobalCache globalCache)
        {
            iTextSharp.text.Section section = pdfGenerate.CreateSection("单位工程投标报价汇总表", 1, globalCache.chap);
            pdfGenerate.SetFont("宋体", 18, iTextSharp.text.Font.BOLD);
            pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, "单位工程投标报价汇总表"), section);
            pdfGenerate.SetFont("宋体", 9);
            iTextSharp.text.Phrase p = pdfGenerate.CreatePhrase("工程名称：");
            iTextSharp.text.Chunk c = pdfGenerate.CreateChunk(globalCache.DXGCMC + "(" + globalCache.DXGCBH + ")");
            pdfGenerate.AddInSection(pdfGenerate.AddChunk(p, c), section);
            //初始化表格表头
            iTextSharp.text.pdf.PdfPTable table = InitHeader(pdfGenerate);
            //根据temp.xml表达式格式化出表格内容
            XmlNodeList FYWJ_MXNodeList = globalCache.doc_temp.SelectNodes("Dwgcxx/Fywj/FywjMx");
            // The cell calls do not name the table, so they must run after InitHeader; the four
            // cells added per FywjMx fill exactly one row of the four-column table.
            foreach (XmlNode fywj_mx in FYWJ_MXNodeList)
            {
                XmlElement node = (XmlElement)fywj_mx;
                pdfGenerate.AddToCell2(node.GetAttribute("Xh"));
                pdfGenerate.AddToCell2_Left(node.GetAttribute("Mc"));
                // GetAttribute gives an empty string for a missing attribute, and that is mapped
                // to 0 here; any other non-numeric text makes Convert.ToDecimal throw.
                decimal je = Convert.ToDecimal(node.GetAttribute("Je")==""?"0":node.GetAttribute("Je"));
                decimal zgj = Convert.ToDecimal(node.GetAttribute("Zgj") == "" ? "0" : node.GetAttribute("Zgj"));
                // Math.Round without a mode rounds midpoints to even, so 12.345 becomes 12.34 and
                // 12.355 becomes 12.36.
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(je,2).ToString()));
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(zgj, 2).ToString()));
            }
            pdfGenerate.AddInSection(table, section);
            pdfGenerate.NewSectionPage(section);
        }

        private iTextSharp.text.pdf.PdfPTable InitHeader(PDFGenerate pdfGenerate)
        {
            float[] widths = { 1.0f, 5.0f, 2.0f, 2.0f };
            iTextSharp.text.pdf.PdfPTable table = pdfGenerate.CreatePDFTable(4, widths);
            table.HeaderRows = 1;
            pdfGenerate.SetFont("宋体", 9);
            pdfGenerate.AddToCell2("序号");
            pdfGenerate.AddToCell2("汇总内容");
            pdfGenerate.AddToCell2("金额(元)");
            pdfGenerate.AddToCell2("其中:暂估价(元)");

            return table;
        }

        #endregion IReportWriter_ZJ 成员

        public ZheJiang_tDWGC_Writer()
        { 
        }
    }
}
