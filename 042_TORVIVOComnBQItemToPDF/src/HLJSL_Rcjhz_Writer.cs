/*
 * Builds the PDF section for bidder-purchased main material prices. Execute writes the heading
 * lines, gets a six-column table from InitHeader, adds one six-cell row per selected RcjhzMx
 * element, and then places the table in the section. Cells are passed to pdfGenerate rather than
 * to the returned table, so the order and count of AddToCell2 calls decide each value's column.
 * Any failure is rethrown with the table title in front of its message.
 */
using System;
using iTextSharp.text;
using iTextSharp.text.pdf;
using System.Xml;


namespace TORVIVO.ComnBQItemToPDF
{
    public class HLJSL_Rcjhz_Writer : IReportWriter_HLJSL
    {
        #region IReportWriter_HLJSL 成员
        /// <summary>
        /// Constant 11; the six writers here use 8 to 13, one value each.
        /// </summary>
        int IReportWriter_HLJSL.Execute_Order
        {
            get { return 11; }
        }
        public void Execute(PDFGenerate pdfGenerate, GlobalCache globalCache)
        {
            try
            {
                Section section = pdfGenerate.CreateSection("投标人自行采购主要材料预算价格汇总表", 1, globalCache.chap);

                pdfGenerate.SetFont("宋体", 18, 1);
                pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, "投标人自行采购主要材料预算价格汇总表"), section);
                pdfGenerate.SetFont("宋体", 9);
                pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, "　　　"), section);

                pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(0, "合同编号："), section);
                pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, "　　　"), section);
                Phrase gcmc = pdfGenerate.CreatePhrase("工程名称：");
                // Prints DXGCMC(DXGCBH); for example, A and B give A(B).
                Chunk gcmm_c = pdfGenerate.CreateChunk(globalCache.DXGCMC + "(" + globalCache.DXGCBH + ")");
                pdfGenerate.AddInSection(pdfGenerate.AddChunk(gcmc, gcmm_c), section);

                PdfPTable table = InitHeader(pdfGenerate);

                // XPath compares these attributes as strings, so only Zbjxbz exactly false with
                // Rcjlb exactly 2 match; with no match only the header row is output.
                XmlNodeList nodes = globalCache.doc_temp.SelectNodes("Dwgcxx/Rcjhz/RcjhzMx[@Zbjxbz ='false' and @Rcjlb='2']");
                int index = 1;
                foreach (XmlNode node in nodes)
                {
                    XmlElement ele = (XmlElement)node;

                    pdfGenerate.AddToCell2((index++).ToString());
                    pdfGenerate.AddToCell2_Left(ele.GetAttribute("Mc"), 1, 1);
                    pdfGenerate.AddToCell2_Left(ele.GetAttribute("Ggxh"), 1, 1);
                    pdfGenerate.AddToCell2(ele.GetAttribute("Dw"));

                    pdfGenerate.AddToCell2_Right(ele.GetAttribute("Ysj"), 1, 1);
                    pdfGenerate.AddToCell2_Right(ele.GetAttribute("Bz"), 1, 1);
               
                }

                pdfGenerate.AddInSection(table, section);
                pdfGenerate.NewSectionPage(section);

            }
            catch (System.Exception ex)
            {
                throw new System.Exception("投标人自行采购主要材料预算价格汇总表 创建失败：" + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Relative widths 2:4:3:2:2:2 give the name column the most room; HeaderRows = 1 makes
        /// iTextSharp repeat the header row on each page.
        /// </summary>
        private static PdfPTable InitHeader(PDFGenerate pdfgenerate_0)
        {
            pdfgenerate_0.SetFont("宋体", 9);

            float[] headerwidths = { 2f, 4f, 3f, 2f, 2f, 2f };
            PdfPTable table = pdfgenerate_0.CreatePDFTable(6, headerwidths);
            table.HeaderRows = 1;
            pdfgenerate_0.AddToCell2("序号");
            pdfgenerate_0.AddToCell2("材料名称");
            pdfgenerate_0.AddToCell2("型号规格");
            pdfgenerate_0.AddToCell2("计量单位");
            pdfgenerate_0.AddToCell2("预算价（元）");
            pdfgenerate_0.AddToCell2("备注");

            return table;
        }
        #endregion
    }
}
