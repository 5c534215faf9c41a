/*
 * Builds the PDF section summarising the bidder's base unit prices for power, air, water and
 * aggregates. Execute writes the heading lines, gets a ten-column table from InitHeader and adds
 * one ten-cell row per TbjcdjMx element. Unlike the sibling writers, it takes the row number from
 * the Xh attribute and reformats only the total, rounding it to two decimals.
 */
using System;
using iTextSharp.text;
using iTextSharp.text.pdf;
using System.Xml;


namespace TORVIVO.ComnBQItemToPDF
{
    public class HLJSL_Tbjcdj_Writer : IReportWriter_HLJSL
    {
        #region IReportWriter_HLJSL 成员
        int IReportWriter_HLJSL.Execute_Order
        {
            // Constant 8, the lowest of the six writers here.
            get { return 8; }
        }
        public void Execute(PDFGenerate pdfGenerate, GlobalCache globalCache)
        {
            try
            {
                Section section = pdfGenerate.CreateSection("投标人生产电、风、水、砂石基础单价汇总表", 1, globalCache.chap);

                pdfGenerate.SetFont("宋体", 18, 1);
                pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, "投标人生产电、风、水、砂石基础单价汇总表"), section);
                pdfGenerate.SetFont("宋体", 9);
                pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, "　　　"), section);

                pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(0, "合同编号："), section);
                pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, "　　　"), section);
                Phrase gcmc = pdfGenerate.CreatePhrase("工程名称：");
                Chunk gcmm_c = pdfGenerate.CreateChunk(globalCache.DXGCMC + "(" + globalCache.DXGCBH + ")");
                pdfGenerate.AddInSection(pdfGenerate.AddChunk(gcmc, gcmm_c), section);

                PdfPTable table = InitHeader(pdfGenerate);

                XmlNodeList nodes = globalCache.doc_temp.SelectNodes("Dwgcxx/Tbjcdj/TbjcdjMx");
                foreach (XmlNode node in nodes)
                {
                    XmlElement ele = (XmlElement)node;

                    // The row number is the Xh attribute text as stored, so gaps or repeats in the
                    // data show up unchanged.
                    pdfGenerate.AddToCell2(ele.GetAttribute("Xh"));
                    pdfGenerate.AddToCell2_Left(ele.GetAttribute("Mc"), 1, 1);
                    pdfGenerate.AddToCell2_Left(ele.GetAttribute("Xhgg"), 1, 1);
                    pdfGenerate.AddToCell2(ele.GetAttribute("Dw"));
                    // Labour, material, machinery and other costs are copied as raw text and are
                    // not summed; the total comes only from Hj.
                    pdfGenerate.AddToCell2_Right(ele.GetAttribute("Rgf"), 1, 1);
                    pdfGenerate.AddToCell2_Right(ele.GetAttribute("Clf"), 1, 1);
                    pdfGenerate.AddToCell2_Right(ele.GetAttribute("Jxf"), 1, 1);
                    pdfGenerate.AddToCell2_Right(ele.GetAttribute("Qtf"), 1, 1);
                    // GetAttribute returns an empty string for a missing attribute, which maps to
                    // 0; any other non-numeric text throws and is rethrown with the table title
                    // below.
                    decimal hj = Convert.ToDecimal((ele.GetAttribute("Hj") == "") ? "0" : ele.GetAttribute("Hj"));
                    // Math.Round on a decimal rounds half to even, so 12.345 becomes 12.34 and
                    // 12.355 becomes 12.36 before the string goes to ConvertJE_ContainsResult_0.
                    pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(hj, 2).ToString()), 1, 1);
                    pdfGenerate.AddToCell2_Left(ele.GetAttribute("Bz"), 1, 1);
                }

                pdfGenerate.AddInSection(table, section);
                pdfGenerate.NewSectionPage(section);

            }
            catch (System.Exception ex)
            {
                throw new System.Exception("投标人生产电、风、水、砂石基础单价汇总表 创建失败：" + ex.Message.ToString());
            }
        }

        private static PdfPTable InitHeader(PDFGenerate pdfgenerate_0)
        {
            pdfgenerate_0.SetFont("宋体", 9);

            // Ten widths for ten header cells; the narrow 1f first column holds Xh.
            float[] headerwidths = { 1f, 4f, 3f, 3f, 2f, 2f, 2f, 2f, 2f, 2f};
            PdfPTable table = pdfgenerate_0.CreatePDFTable(10, headerwidths);
            table.HeaderRows = 1;
            pdfgenerate_0.AddToCell2("序号");
            pdfgenerate_0.AddToCell2("名称");
            pdfgenerate_0.AddToCell2("规格型号");
            pdfgenerate_0.AddToCell2("计量单位");
            pdfgenerate_0.AddToCell2("人工费");
            pdfgenerate_0.AddToCell2("材料费");
            pdfgenerate_0.AddToCell2("机械使用费");  
            pdfgenerate_0.AddToCell2("其他费用");
            pdfgenerate_0.AddToCell2("合计");
            pdfgenerate_0.AddToCell2("备注");

            return table;
        }
        #endregion
    }
}
