/*
 * Builds the fee and tax rate summary section: a title, a contract-number line, the project name
 * with its code, and one six-column table. The table has two groups. Building works come from
 * GcflbMx entries with Lb '0' and installation works from entries with Lb '1'. Each group opens
 * with a heading row and is followed by one row per entry. InitHeader runs before any row is
 * added, so its title row comes first and is the one repeated on later pages.
 */
using System;
using System.Xml;
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace TORVIVO.ComnBQItemToPDF
{
    public class HLJSL_Gcflb_Writer : IReportWriter_HLJSL
    {
        /// <summary>
        /// Order value exposed through the interface: 7.
        /// </summary>
        int IReportWriter_HLJSL.Execute_Order => 7;
        public void Execute(PDFGenerate pdfGenerate,GlobalCache globalCache)
        {
            try
            {
                Section section = pdfGenerate.CreateSection("工程单价费（税）率汇总表",1, globalCache.chap);
                pdfGenerate.SetFont("宋体", 18, 1);
                pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, "工程单价费（税）率汇总表"), section);
                pdfGenerate.SetFont("宋体", 9);
                pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, "　　　"), section);
                pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(0, $"合同编号："), section);
                pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, "　　　"), section);
                Phrase title1 = pdfGenerate.CreatePhrase($"工程名称：");
                // Shows the project name followed by its code in parentheses.
                Chunk title2 = pdfGenerate.CreateChunk($"{globalCache.DXGCMC}({globalCache.DXGCBH})");
                pdfGenerate.AddInSection(pdfGenerate.AddChunk(title1, title2), section);

                PdfPTable table = InitHeader(pdfGenerate);
                //建筑工程
                XmlNodeList GcflbList = globalCache.doc_temp.SelectNodes("Dwgcxx/Gcflb/GcflbMx[@Lb='0']");
                // The heading row fills all six columns: numeral, group name and four blanks.
                pdfGenerate.AddToCell2("一");
                pdfGenerate.AddToCell2_Left("建筑工程",1,1);
                pdfGenerate.AddToCell2("");
                pdfGenerate.AddToCell2("");
                pdfGenerate.AddToCell2("");
                pdfGenerate.AddToCell2("");
                foreach (XmlNode node in GcflbList)
                {
                    XmlElement element = (XmlElement)node;
                    pdfGenerate.AddToCell2(element.GetAttribute("Xh"));
                    pdfGenerate.AddToCell2_Left(element.GetAttribute("Mc"), 1, 1);
                    // The measure-fee column stays blank for each entry; profit Lr and tax Sj are
                    // printed as stored, through AddToCell2_Right.
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2_Right(element.GetAttribute("Lr"), 1, 1);
                    pdfGenerate.AddToCell2_Right(element.GetAttribute("Sj"), 1, 1);
                    pdfGenerate.AddToCell2(element.GetAttribute("Bz"));
                }
                //安装工程
                XmlNodeList GcflbList1 = globalCache.doc_temp.SelectNodes("Dwgcxx/Gcflb/GcflbMx[@Lb='1']");
                pdfGenerate.AddToCell2("二");
                pdfGenerate.AddToCell2_Left("安装工程", 1, 1);
                pdfGenerate.AddToCell2("");
                pdfGenerate.AddToCell2("");
                pdfGenerate.AddToCell2("");
                pdfGenerate.AddToCell2("");
                foreach (XmlNode node in GcflbList1)
                {
                    XmlElement element = (XmlElement)node;
                    pdfGenerate.AddToCell2(element.GetAttribute("Xh"));
                    pdfGenerate.AddToCell2_Left(element.GetAttribute("Mc"), 1, 1);
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2_Right(element.GetAttribute("Lr"), 1, 1);
                    pdfGenerate.AddToCell2_Right(element.GetAttribute("Sj"), 1, 1);
                    pdfGenerate.AddToCell2(element.GetAttribute("Bz"));
                }
                pdfGenerate.AddInSection(table, section);
                pdfGenerate.NewSectionPage(section);
            }
            catch (Exception EX)
            {
                // Failures are rethrown with the section name prefixed and only the original
                // message kept.
                throw new Exception("工程单价费（税）率汇总表 创建失败：" + EX.Message.ToString());
            }
        }

        private static PdfPTable InitHeader(PDFGenerate pdfgenerate)
        {
            pdfgenerate.SetFont("宋体", 9);
            // Relative widths with a narrow index column; columns three to five hold the rates.
            float[] widths = new float[] { 1, 3, 2, 2, 2, 2};
            PdfPTable table = pdfgenerate.CreatePDFTable(6, widths);
            table.HeaderRows = 1;
            pdfgenerate.AddToCell2("序号");
            pdfgenerate.AddToCell2("工程类别");
            // Three equal columns for the nested rate header.
            widths = new float[] { 2, 2,2};
            PdfPTable child1 = pdfgenerate.CreatePDFTable(widths);
            // The first cell spans three columns (span arguments 1, 3) as the group title above
            // 措施费, 企业利润 and 税金.
            child1.AddCell(pdfgenerate.CreateCell2($"工程单价费（税）率（%）", 1, 3));
            child1.AddCell(pdfgenerate.CreateCell2($"措施费"));
            child1.AddCell(pdfgenerate.CreateCell2($"企业利润"));
            child1.AddCell(pdfgenerate.CreateCell2($"税金"));
            // The nested table goes in as one cell with spans (1, 3), so the header row totals
            // 1+1+3+1 = 6 columns and lines up with the body rows.
            pdfgenerate.AddToCell2(child1,1,3);
            pdfgenerate.AddToCell2("备注");  
            return table;
        }
    }
}
