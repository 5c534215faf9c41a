/*
 * Builds the PDF section for bidder-owned construction machinery hourly (shift) costs. Execute
 * writes the heading lines and has InitHeader create a 16-column table whose header nests two
 * sub-tables for the first-class and second-class cost groups. It then emits one 16-cell row per
 * ZTbgyjxMx element with Lx equal to 1. Each row parses the cost attributes to decimal and
 * computes the two group subtotals and their total itself rather than reading them from the XML.
 * The AddToCell2 calls in a row must follow the header layout exactly, since cells are placed one
 * after another.
 */
using System;
using iTextSharp.text;
using iTextSharp.text.pdf;
using System.Xml;


namespace TORVIVO.ComnBQItemToPDF
{
    public class HLJSL_Tbgyjx_Writer : IReportWriter_HLJSL
    {
        #region IReportWriter_HLJSL 成员
        /// <summary>
        /// Constant 13, the highest of the six writers here.
        /// </summary>
        int IReportWriter_HLJSL.Execute_Order
        {
            get { return 13; }
        }
        public void Execute(PDFGenerate pdfGenerate, GlobalCache globalCache)
        {
            try
            {
                Section section = pdfGenerate.CreateSection("投标人自备施工机械台时（班）费汇总表", 1, globalCache.chap);

                pdfGenerate.SetFont("宋体", 18, 1);
                pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, "投标人自备施工机械台时（班）费汇总表"), section);
                pdfGenerate.SetFont("宋体", 9);
                pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, "　　　"), section);

                pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(0, "合同编号："), section);
                pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, "　　　"), section);
                Phrase gcmc = pdfGenerate.CreatePhrase("工程名称：");
                Chunk gcmm_c = pdfGenerate.CreateChunk(globalCache.DXGCMC + "(" + globalCache.DXGCBH + ")");
                pdfGenerate.AddInSection(pdfGenerate.AddChunk(gcmc, gcmm_c), section);

                PdfPTable table = InitHeader(pdfGenerate);

                // Selects machinery with Lx = '1'; the ZTbgyjx writer reads the same list with Lx
                // = '0'.
                XmlNodeList nodes = globalCache.doc_temp.SelectNodes("Dwgcxx/ZTbgyjx/ZTbgyjxMx[@Lx='1']");
                int index = 1;
                foreach (XmlNode node in nodes)
                {
                    XmlElement ele = (XmlElement)node;

                    pdfGenerate.AddToCell2((index++).ToString());
                    pdfGenerate.AddToCell2_Left(ele.GetAttribute("Mc"), 1, 1);
                    pdfGenerate.AddToCell2_Left(ele.GetAttribute("Ggxh"), 1, 1);

                    //折旧费
                    decimal value_Zjf = Convert.ToDecimal(string.IsNullOrEmpty(ele.GetAttribute("Zjf")) ? "0" : ele.GetAttribute("Zjf"));
                    //维修费
                    decimal value_Wxf = Convert.ToDecimal(string.IsNullOrEmpty(ele.GetAttribute("Wxf")) ? "0" : ele.GetAttribute("Wxf"));
                    //安拆费
                    decimal value_Actf = Convert.ToDecimal(string.IsNullOrEmpty(ele.GetAttribute("Acf")) ? "0" : ele.GetAttribute("Acf"));
                    //人工
                    decimal value_Rgf = Convert.ToDecimal(string.IsNullOrEmpty(ele.GetAttribute("Rgf")) ? "0" : ele.GetAttribute("Rgf"));
                    //汽油
                    decimal value_Qyf = Convert.ToDecimal(string.IsNullOrEmpty(ele.GetAttribute("Qyf")) ? "0" : ele.GetAttribute("Qyf"));
                    //柴油
                    decimal value_Cyf = Convert.ToDecimal(string.IsNullOrEmpty(ele.GetAttribute("Cyf")) ? "0" : ele.GetAttribute("Cyf"));
                    //电
                    decimal value_Dfe = Convert.ToDecimal(string.IsNullOrEmpty(ele.GetAttribute("Df")) ? "0" : ele.GetAttribute("Df"));
                    //风
                    decimal value_Ffe = Convert.ToDecimal(string.IsNullOrEmpty(ele.GetAttribute("Ff")) ? "0" : ele.GetAttribute("Ff"));
                    //水
                    decimal value_Sfe = Convert.ToDecimal(string.IsNullOrEmpty(ele.GetAttribute("Sf")) ? "0" : ele.GetAttribute("Sf"));

                    // Each cost above was parsed with Convert.ToDecimal under the current culture,
                    // with an empty or missing attribute counting as 0; a non-numeric value
                    // throws, and the catch below rethrows it with the table title.
                    pdfGenerate.AddToCell2_Right(value_Zjf.ToString(), 1, 1);
                    pdfGenerate.AddToCell2_Right(value_Wxf.ToString(), 1, 1);
                    pdfGenerate.AddToCell2_Right(value_Actf.ToString(), 1, 1);
                    // First-class subtotal, e.g. Zjf 10 + Wxf 5 + Acf 2 = 17.
                    decimal value_Yilei = value_Zjf + value_Wxf + value_Actf;
                    pdfGenerate.AddToCell2_Right(value_Yilei.ToString(), 1, 1);
                    pdfGenerate.AddToCell2_Right(value_Rgf.ToString(), 1, 1);
                    pdfGenerate.AddToCell2_Right(value_Qyf.ToString(), 1, 1);
                    pdfGenerate.AddToCell2_Right(value_Cyf.ToString(), 1, 1);
                    pdfGenerate.AddToCell2_Right(value_Dfe.ToString(), 1, 1);
                    pdfGenerate.AddToCell2_Right(value_Ffe.ToString(), 1, 1);
                    pdfGenerate.AddToCell2_Right(value_Sfe.ToString(), 1, 1);
                    // Coal column: no attribute is read for it, so it is always blank, but the
                    // cell keeps the following subtotal and total aligned.
                    pdfGenerate.AddToCell2("");
                    // Second-class subtotal, e.g. Rgf 3, Qyf empty (0), Cyf 4, Df 1, Ff empty (0)
                    // and Sf 0.5 give 8.5.
                    decimal value_Erlei = value_Rgf + value_Qyf + value_Cyf + value_Dfe + value_Ffe + value_Sfe;
                    pdfGenerate.AddToCell2_Right(value_Erlei.ToString(), 1, 1);
                    // Row total, e.g. 17 + 8.5 = 25.5.
                    decimal value_Heji = value_Yilei + value_Erlei;
                    pdfGenerate.AddToCell2_Right(value_Heji.ToString(), 1, 1);
                }

                pdfGenerate.AddInSection(table, section);
                pdfGenerate.NewSectionPage(section);

            }
            catch (System.Exception ex)
            {
                throw new System.Exception("投标人自备施工机械台时（班）费汇总表 创建失败：" + ex.Message.ToString());
            }
        }

        private static PdfPTable InitHeader(PDFGenerate pdfgenerate_0)
        {
            pdfgenerate_0.SetFont("宋体", 9);

            // 16 columns = 3 leading + 4 first-class + 8 second-class + 1 total; the 1f at the
            // fourteenth position narrows the coal column.
            float[] headerwidths = { 2f, 3f, 3f, 2f, 2f, 2f, 2f, 2f, 2f, 2f, 2f, 2f, 2f, 1f, 2f, 2f };
            PdfPTable table = pdfgenerate_0.CreatePDFTable(16, headerwidths);
            table.HeaderRows = 1;
            pdfgenerate_0.AddToCell2("序号");
            pdfgenerate_0.AddToCell2("机械名称");
            pdfgenerate_0.AddToCell2("型号规格");

            // The first-class group header is a nested four-column table: its title cell spans all
            // four columns and the four labels fill its second row.
            headerwidths = new float[] { 2f, 2f, 2f, 2f };
            PdfPTable table_title1 = pdfgenerate_0.CreatePDFTable(headerwidths);
            table_title1.AddCell(pdfgenerate_0.CreateCell2("一类费用", 1, 4));
            table_title1.AddCell(pdfgenerate_0.CreateCell2("折旧费"));
            table_title1.AddCell(pdfgenerate_0.CreateCell2("维修费"));
            table_title1.AddCell(pdfgenerate_0.CreateCell2("安拆费"));
            table_title1.AddCell(pdfgenerate_0.CreateCell2("小计"));
            // The nested table sits in one outer cell spanning four columns, so its two-row group
            // header occupies a single header row of the outer table.
            pdfgenerate_0.AddToCell2(table_title1, 1, 4);

          
            // Same pattern for the eight second-class columns; the 1f at the seventh position
            // matches the narrow coal column of the outer table.
            headerwidths = new float[] { 2f, 2f, 2f, 2f, 2f, 2f, 1f, 2f };
            PdfPTable table_title2 = pdfgenerate_0.CreatePDFTable(headerwidths);
            table_title2.AddCell(pdfgenerate_0.CreateCell2("二类费用", 1, 8));
            table_title2.AddCell(pdfgenerate_0.CreateCell2("人工"));
            table_title2.AddCell(pdfgenerate_0.CreateCell2("汽油"));
            table_title2.AddCell(pdfgenerate_0.CreateCell2("柴油"));
            table_title2.AddCell(pdfgenerate_0.CreateCell2("电"));
            table_title2.AddCell(pdfgenerate_0.CreateCell2("风"));
            table_title2.AddCell(pdfgenerate_0.CreateCell2("水"));
            table_title2.AddCell(pdfgenerate_0.CreateCell2("煤"));
            table_title2.AddCell(pdfgenerate_0.CreateCell2("小计"));
            pdfgenerate_0.AddToCell2(table_title2, 1, 8);
            pdfgenerate_0.AddToCell2("合计");

            return table;
        }
        #endregion
    }
}
