/*
 * Builds the PDF section for materials supplied by the tendering party. Execute writes the heading
 * lines, gets a six-column table from InitHeader and adds one six-cell row per ZbgyclMx element,
 * numbering rows from 1. Prices are copied as attribute text, so no parsing or arithmetic happens
 * here.
 */
using System;
using iTextSharp.text;
using iTextSharp.text.pdf;
using System.Xml;


namespace TORVIVO.ComnBQItemToPDF
{
    public class HLJSL_Zbgycl_Writer : IReportWriter_HLJSL
    {
        #region IReportWriter_HLJSL 成员
        int IReportWriter_HLJSL.Execute_Order
        {
            // Constant 10; the neighbouring writers here use 9 and 11.
            get { return 10; }
        }
        public void Execute(PDFGenerate pdfGenerate, GlobalCache globalCache)
        {
            try
            {
                Section section = pdfGenerate.CreateSection("招标人供应材料价格汇总表", 1, globalCache.chap);

                pdfGenerate.SetFont("宋体", 18, 1);
                pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, "招标人供应材料价格汇总表"), section);
                // Body text drops back to size 9 after the size-18 title.
                pdfGenerate.SetFont("宋体", 9);
                pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, "　　　"), section);

                pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(0, "合同编号："), section);
                pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, "　　　"), section);
                Phrase gcmc = pdfGenerate.CreatePhrase("工程名称：");
                Chunk gcmm_c = pdfGenerate.CreateChunk(globalCache.DXGCMC + "(" + globalCache.DXGCBH + ")");
                pdfGenerate.AddInSection(pdfGenerate.AddChunk(gcmc, gcmm_c), section);

                PdfPTable table = InitHeader(pdfGenerate);

                // No filter: every ZbgyclMx under Dwgcxx/Zbgycl is listed in document order.
                XmlNodeList nodes = globalCache.doc_temp.SelectNodes("Dwgcxx/Zbgycl/ZbgyclMx");
                int index = 1;
                foreach (XmlNode node in nodes)
                {
                    XmlElement ele = (XmlElement)node;

                    pdfGenerate.AddToCell2((index++).ToString());
                    pdfGenerate.AddToCell2_Left(ele.GetAttribute("Mc"), 1, 1);
                    // Xhgg is read for the model column, where the bidder materials table reads
                    // Ggxh.
                    pdfGenerate.AddToCell2_Left(ele.GetAttribute("Xhgg"), 1, 1);
                    pdfGenerate.AddToCell2(ele.GetAttribute("Dw"));
                    // Supply price, then budget price, right-aligned; a missing attribute leaves
                    // the cell empty.
                    pdfGenerate.AddToCell2_Right(ele.GetAttribute("Gyj"), 1, 1);
                    pdfGenerate.AddToCell2_Right(ele.GetAttribute("Ysj"), 1, 1);
                }

                pdfGenerate.AddInSection(table, section);
                pdfGenerate.NewSectionPage(section);

            }
            catch (System.Exception ex)
            {
                // The new exception carries only the original message, prefixed with the table
                // title.
                throw new System.Exception("招标人供应材料价格汇总表 创建失败：" + ex.Message.ToString());
            }
        }
        
        private static PdfPTable InitHeader(PDFGenerate pdfgenerate_0)
        {
            pdfgenerate_0.SetFont("宋体", 9);

            // Six widths for six header cells: relative 2:4:3:2:2:2, widest for the material name.
            float[] headerwidths = { 2f, 4f, 3f, 2f, 2f, 2f};
            PdfPTable table = pdfgenerate_0.CreatePDFTable(6, headerwidths);
            table.HeaderRows = 1;
            pdfgenerate_0.AddToCell2("序号");
            pdfgenerate_0.AddToCell2("材料名称");
            pdfgenerate_0.AddToCell2("型号规格");
            pdfgenerate_0.AddToCell2("计量单位");
            pdfgenerate_0.AddToCell2("供应价（元）");
            pdfgenerate_0.AddToCell2("预算价（元）");
     
            return table;
        }
        #endregion
    }
}
