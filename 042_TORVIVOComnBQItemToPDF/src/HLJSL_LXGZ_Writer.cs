/*
 * Builds the sporadic-work price section: title, contract-number line, project name, and a
 * six-column table of groups and their items. Each LxgzBt under Dwgcxx/Lxgz gives a group row with
 * number, name and remark. One row follows per child, with model and spec, unit and unit price.
 * Only two levels are read: every child of a group is printed as an item, and nothing deeper is
 * walked.
 */
using System;
using System.Xml;
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace TORVIVO.ComnBQItemToPDF
{
    public class HLJSL_LXGZ_Writer : IReportWriter_HLJSL
    {
        /// <summary>
        /// Order value exposed through the interface: 5.
        /// </summary>
        int IReportWriter_HLJSL.Execute_Order => 5;
        public void Execute(PDFGenerate pdfGenerate, GlobalCache globalCache)
        {
            try
            {
                Section section = pdfGenerate.CreateSection("零星工作项目计价表", 1, globalCache.chap);
                pdfGenerate.SetFont("宋体", 18, 1);
                pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, "零星工作项目计价表"), section);
                pdfGenerate.SetFont("宋体", 9);
                pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, "　　　"), section);
                pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(0, $"合同编号："), section);
                pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, "　　　"), section);
                Phrase title1 = pdfGenerate.CreatePhrase($"工程名称：");
                Chunk title2 = pdfGenerate.CreateChunk($"{globalCache.DXGCMC}({globalCache.DXGCBH})");
                pdfGenerate.AddInSection(pdfGenerate.AddChunk(title1, title2), section);
                PdfPTable table = InitHeader(pdfGenerate);
                XmlNodeList lxgzList = globalCache.doc_temp.SelectNodes("Dwgcxx/Lxgz/LxgzBt");
                foreach (XmlNode nodez in lxgzList)
                {
                    XmlElement elementz = (XmlElement)nodez;
                    pdfGenerate.AddToCell2(elementz.GetAttribute("Xh"));
                    pdfGenerate.AddToCell2_Left(elementz.GetAttribute("Mc"), 1, 1);
                    // Group rows leave spec, unit and price blank so only the name and remark
                    // stand out.
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2_Left(elementz.GetAttribute("Bz"), 1, 1);
                    // Every child node is cast to XmlElement, so a comment or text node inside a
                    // group throws. Execute then rethrows it with the section name.
                    foreach (XmlNode node in nodez.ChildNodes)
                    {
                        XmlElement element = (XmlElement)node;
                        pdfGenerate.AddToCell2(element.GetAttribute("Xh"));
                        pdfGenerate.AddToCell2_Left(element.GetAttribute("Mc"), 1, 1);
                        pdfGenerate.AddToCell2(element.GetAttribute("Xhgg"));
                        pdfGenerate.AddToCell2(element.GetAttribute("Dw"));
                        // Only the unit price Zhdj passes through ConvertJE_ContainsResult_0; the
                        // other values are printed as stored.
                        pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(element.GetAttribute("Zhdj")), 1, 1);
                        pdfGenerate.AddToCell2(element.GetAttribute("Bz"));
                    }
                }
                pdfGenerate.AddInSection(table, section);
                pdfGenerate.NewSectionPage(section);
            }
            catch (Exception EX)
            {
                throw new Exception("零星工作项目计价表 创建失败：" + EX.Message.ToString());
            }
        }
        private static PdfPTable InitHeader(PDFGenerate pdfgenerate)
        {
            pdfgenerate.SetFont("宋体", 9);
            // Relative widths: a narrow index column, wide name and spec columns.
            float[] widths = new float[] { 1, 3, 3, 2, 2,2};
            PdfPTable table = pdfgenerate.CreatePDFTable(6, widths);
            // Only the single title row repeats on later pages.
            table.HeaderRows = 1;
            pdfgenerate.AddToCell2("序号");
            pdfgenerate.AddToCell2("名称");
            pdfgenerate.AddToCell2("型号规格");
            pdfgenerate.AddToCell2("计量单位");
            pdfgenerate.AddToCell2("单价(元)");
            pdfgenerate.AddToCell2("备注");
            return table;
        }
    }
}
