/*
 * Builds the other-items price section: title, project name, a four-column table with one row per
 * QtxmMx, and a closing total row. Row amounts are parsed as decimal, with empty text taken as 0,
 * and rounded to two places before formatting. The total is not summed from the rows. It is read
 * from the project summary line whose Fyxlb is '3'.
 */
using System;
using System.Xml;
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace TORVIVO.ComnBQItemToPDF
{
    public class HLJSL_QTXM_Writer : IReportWriter_HLJSL
    {
        /// <summary>
        /// Order value exposed through the interface: 4.
        /// </summary>
        int IReportWriter_HLJSL.Execute_Order => 4;
        public void Execute(PDFGenerate pdfGenerate, GlobalCache globalCache)
        {
            try
            {
                Section section = pdfGenerate.CreateSection("其他项目清单计价表", 1, globalCache.chap);
                pdfGenerate.SetFont("宋体", 18, 1);
                pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, "其他项目清单计价表"), section);
                pdfGenerate.SetFont("宋体", 9);
                pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, "　　　"), section);
                pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, "　　　"), section);
                Phrase title1 = pdfGenerate.CreatePhrase($"工程名称：");
                Chunk title2 = pdfGenerate.CreateChunk($"{globalCache.DXGCMC}({globalCache.DXGCBH})");
                pdfGenerate.AddInSection(pdfGenerate.AddChunk(title1, title2), section);
                PdfPTable table = InitHeader(pdfGenerate);
                XmlNodeList QtxmList = globalCache.doc_temp.SelectNodes("Dwgcxx/Qtxm/QtxmMx");
                foreach (XmlNode node in QtxmList)
                {
                    XmlElement element = (XmlElement)node;
                    pdfGenerate.AddToCell2(element.GetAttribute("Xh"));
                    pdfGenerate.AddToCell2_Left(element.GetAttribute("Mc"), 1, 1);
                    // Empty Je becomes "0"; other non-numeric text makes Convert.ToDecimal throw,
                    // which Execute rewraps. Parsing follows the current culture.
                    decimal dec = Convert.ToDecimal(element.GetAttribute("Je") == "" ? "0" : element.GetAttribute("Je"));
                    // Math.Round on a decimal uses banker's rounding: 2.345 becomes 2.34 and 2.355
                    // becomes 2.36.
                    pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(dec, 2).ToString()), 1, 1);
                    pdfGenerate.AddToCell2_Left(element.GetAttribute("Bz"),1,1);
                }
                // The label spans two columns (span arguments 1, 2) to cover number and name.
                pdfGenerate.AddToCell2("合计", 1, 2);
                XmlElement elementhj = (XmlElement)globalCache.doc_temp.SelectSingleNode($"Dwgcxx/Gcxmzjb/GcxmzjMx[@Fyxlb='3']");
                // When no summary line with Fyxlb '3' exists, no amount cell is added; otherwise
                // empty Je is taken as 0 and rounded as above.
                if (elementhj != null) pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(Convert.ToDecimal(Convert.ToDecimal(elementhj.GetAttribute("Je") == "" ? "0" : elementhj.GetAttribute("Je"))), 2).ToString()), 1, 1);
                pdfGenerate.AddToCell2("");
                pdfGenerate.AddInSection(table, section);
                pdfGenerate.NewSectionPage(section);
            }
            catch (Exception EX)
            {
                throw new Exception("其他项目清单计价表 创建失败：" + EX.Message.ToString());
            }
        }
        private static PdfPTable InitHeader(PDFGenerate pdfgenerate)
        {
            pdfgenerate.SetFont("宋体", 9);
            // Relative widths for number, name, amount and remark.
            float[] widths = new float[] { 1, 4, 2,3};
            PdfPTable table = pdfgenerate.CreatePDFTable(4, widths);
            table.HeaderRows = 1;
            pdfgenerate.AddToCell2("序号");
            pdfgenerate.AddToCell2("项目名称");
            pdfgenerate.AddToCell2("金额(元)");
            pdfgenerate.AddToCell2("备注");
            return table;
        }
    }
}
