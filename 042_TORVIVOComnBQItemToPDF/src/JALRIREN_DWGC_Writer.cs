/*
 * Renders the unit-project bid summary table: a title, the project name, then a 4-column table
 * with one row per FywjMx element under Dwgcxx/Fywj, in document order. Each row shows the
 * element's Je and Zgj rounded to two places. The element whose Fyxlb is 6 prints as the bid-total
 * row, with a fixed label in place of its own Xh and Mc. That row keeps its position in the source
 * order; it is not moved to the end.
 */
using System;
using iTextSharp.text;
using iTextSharp.text.pdf;
using System.Xml;
using iTextSharp.text.xml.simpleparser;

namespace TORVIVO.ComnBQItemToPDF
{
    public class JALRIREN_DWGC_Writer : IReportWriter_JALRIREN
    {
        #region IReportWriter_JALRIREN 成员
        int IReportWriter_JALRIREN.Execute_Order { get {
            return 0;
        } }
        public void Execute(PDFGenerate pdfGenerate, GlobalCache globalCache)
        {
            Section bqfy = pdfGenerate.CreateSection("单位工程投标报价汇总表", 1, globalCache.chap);
            pdfGenerate.SetFont("宋体", 18, Font.BOLD);
            pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, "单位工程投标报价汇总表"), bqfy);
            pdfGenerate.SetFont("宋体", 9);
            Phrase phrase_GCMC = pdfGenerate.CreatePhrase("工程名称：");
            Chunk chunk_GCMC = pdfGenerate.CreateChunk(globalCache.DXGCMC + "(" + globalCache.DXGCBH + ")");
            pdfGenerate.AddInSection(pdfGenerate.AddChunk(phrase_GCMC, chunk_GCMC), bqfy);
            PdfPTable pdfTable = InitHeader(pdfGenerate);


            // Every FywjMx is listed regardless of Fyxlb, including the 2.2.x rows that the
            // measures writer selects one by one.
            XmlNodeList nodes_FywjMx = globalCache.doc_temp.SelectNodes("Dwgcxx/Fywj/FywjMx");
            foreach (XmlNode node_FywjMx in nodes_FywjMx)
            {
                XmlElement element_FywjMx = (XmlElement)node_FywjMx;
                // Fyxlb is compared as the exact string "6", so values such as "6.0" or " 6" take
                // the ordinary branch.
                if (element_FywjMx.GetAttribute("Fyxlb").ToString() == "6")
                {
                    // The fixed label spans the 序号 and 汇总内容 columns, so this row also fills 2+1+1
                    // = 4 columns.
                    pdfGenerate.AddToCell2("投标报价合计=（一）+（二）+（三）+（四）+（五）-甲供材料费", 1, 2);
                    // An empty Je or Zgj counts as 0; other text goes to Convert.ToDecimal, which
                    // throws FormatException on non-numeric input and ends Execute.
                    decimal je_together_temp = Convert.ToDecimal(element_FywjMx.GetAttribute("Je") == "" ? "0" : element_FywjMx.GetAttribute("Je"));
                    decimal zgj_together_temp = Convert.ToDecimal(element_FywjMx.GetAttribute("Zgj") == "" ? "0" : element_FywjMx.GetAttribute("Zgj"));
                    pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(je_together_temp, 2).ToString()), 1, 1);
                    pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(zgj_together_temp, 2).ToString()), 1, 1);
                }
                else
                {
                    pdfGenerate.AddToCell2(element_FywjMx.GetAttribute("Xh"));
                    pdfGenerate.AddToCell2_Left(element_FywjMx.GetAttribute("Mc"), 1, 1);
                    // Rounding uses banker's rounding, so a Je of 0.125 prints from 0.12.
                    decimal je_together_temp = Convert.ToDecimal(element_FywjMx.GetAttribute("Je") == "" ? "0" : element_FywjMx.GetAttribute("Je"));
                    decimal zgj_together_temp = Convert.ToDecimal(element_FywjMx.GetAttribute("Zgj") == "" ? "0" : element_FywjMx.GetAttribute("Zgj"));
                    pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(je_together_temp, 2).ToString()), 1, 1);
                    pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(zgj_together_temp, 2).ToString()), 1, 1);
                }


            }

            pdfGenerate.AddInSection(pdfTable, bqfy);

            pdfGenerate.NewSectionPage(bqfy);
        }
        #endregion

        #region 初始化头部
        /// <summary>
        /// The relative widths 1:5:2:2 give 汇总内容 half of the table width. The four header cells
        /// match the four columns that every data row fills.
        /// </summary>
        private PdfPTable InitHeader(PDFGenerate pdfgenerate_0)
        {
            float[] headers = new float[] { 1.0f, 5.0f, 2.0f, 2.0f };
            PdfPTable _pdfTable = pdfgenerate_0.CreatePDFTable(4, headers);
            //头行会动态分页
            _pdfTable.HeaderRows = 1;

            pdfgenerate_0.SetFont("宋体", 9);
            pdfgenerate_0.AddToCell2("序号");
            pdfgenerate_0.AddToCell2("汇总内容");
            pdfgenerate_0.AddToCell2("金额(元)");
            pdfgenerate_0.AddToCell2("其中:暂估价(元)");
            return _pdfTable;
        }
        #endregion
    }
}
