/*
 * Builds the PDF section for machinery supplied by the tendering party, listing ZTbgyjxMx elements
 * with Lx equal to 0; the Tbgyjx writer shows the Lx = '1' entries of the same list. InitHeader
 * makes a 15-column table: four leading columns, a nested ten-column group of costs the bidder
 * must price, and a total. Each row shows the depreciation charged by the tendering party
 * separately, sums the bidder's costs into a subtotal, and adds the depreciation only in the final
 * total. The cell calls in a row must follow that header order.
 */
using System;
using iTextSharp.text;
using iTextSharp.text.pdf;
using System.Xml;


namespace TORVIVO.ComnBQItemToPDF
{
    public class HLJSL_ZTbgyjx_Writer : IReportWriter_HLJSL
    {
        #region IReportWriter_HLJSL 成员
        int IReportWriter_HLJSL.Execute_Order
        {
            // Constant 12; the Tbgyjx writer follows with 13.
            get { return 12; }
        }
        public void Execute(PDFGenerate pdfGenerate, GlobalCache globalCache)
        {
            try
            {
                Section section = pdfGenerate.CreateSection("招标人提供施工机械台时（班）费汇总表", 1, globalCache.chap);

                pdfGenerate.SetFont("宋体", 18, 1);
                pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, "招标人提供施工机械台时（班）费汇总表"), section);
                pdfGenerate.SetFont("宋体", 9);
                pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, "　　　"), section);

                pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(0, "合同编号："), section);
                pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, "　　　"), section);
                Phrase gcmc = pdfGenerate.CreatePhrase("工程名称：");
                Chunk gcmm_c = pdfGenerate.CreateChunk(globalCache.DXGCMC + "(" + globalCache.DXGCBH + ")");
                pdfGenerate.AddInSection(pdfGenerate.AddChunk(gcmc, gcmm_c), section);

                PdfPTable table = InitHeader(pdfGenerate);

                // String comparison: only Lx exactly 0 matches.
                XmlNodeList nodes = globalCache.doc_temp.SelectNodes("Dwgcxx/ZTbgyjx/ZTbgyjxMx[@Lx='0']");
                int index = 1;
                foreach (XmlNode node in nodes)
                {
                    XmlElement ele = (XmlElement)node;

                    pdfGenerate.AddToCell2((index++).ToString());
                    pdfGenerate.AddToCell2_Left(ele.GetAttribute("Mc"), 1, 1);
                    pdfGenerate.AddToCell2_Left(ele.GetAttribute("Ggxh"), 1, 1);
                    
                    //折旧费
                    pdfGenerate.AddToCell2_Right(ele.GetAttribute("Zjf"), 1, 1);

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

                    // Parsed values, with empty counting as 0, are written back with
                    // decimal.ToString, so 5.50 keeps its trailing zero and an empty attribute
                    // shows 0.
                    pdfGenerate.AddToCell2_Right(value_Wxf.ToString(), 1, 1);
                    pdfGenerate.AddToCell2_Right(value_Actf.ToString(), 1, 1);
                    pdfGenerate.AddToCell2_Right(value_Rgf.ToString(), 1, 1);
                    pdfGenerate.AddToCell2_Right(value_Qyf.ToString(), 1, 1);
                    pdfGenerate.AddToCell2_Right(value_Cyf.ToString(), 1, 1);
                    pdfGenerate.AddToCell2_Right(value_Dfe.ToString(), 1, 1);
                    pdfGenerate.AddToCell2_Right(value_Ffe.ToString(), 1, 1);
                    pdfGenerate.AddToCell2_Right(value_Sfe.ToString(), 1, 1);
                    // Coal column: no attribute is read, so it stays blank.
                    pdfGenerate.AddToCell2("");
                    // Zjf was shown as raw text, so an empty Zjf gives a blank cell there but
                    // counts as 0 in the total.
                    decimal value_Zjf = Convert.ToDecimal(string.IsNullOrEmpty(ele.GetAttribute("Zjf")) ? "0" : ele.GetAttribute("Zjf"));
                    // The bidder subtotal excludes Zjf, e.g. Wxf 5, Acf 2, Rgf 3, Cyf 4, Df 1 and
                    // Sf 0.5, with the others empty, give 15.5.
                    decimal value_Xiaoji = value_Wxf + value_Actf + value_Rgf + value_Qyf + value_Cyf + value_Dfe + value_Ffe + value_Sfe;
                    pdfGenerate.AddToCell2_Right(value_Xiaoji.ToString(), 1, 1);
                    // The total adds the tendering party's depreciation, e.g. 15.5 + Zjf 10 =
                    // 25.5.
                    decimal value_Heji = value_Xiaoji + value_Zjf;
                    pdfGenerate.AddToCell2_Right(value_Heji.ToString(), 1, 1);
                }

                pdfGenerate.AddInSection(table, section);
                pdfGenerate.NewSectionPage(section);

            }
            catch (System.Exception ex)
            {
                // Only the message text is carried into the new exception, prefixed with the table
                // title.
                throw new System.Exception("招标人提供施工机械台时（班）费汇总表 创建失败：" + ex.Message.ToString());
            }
        }

        private static PdfPTable InitHeader(PDFGenerate pdfgenerate_0)
        {
            pdfgenerate_0.SetFont("宋体", 9);
            // 15 columns = 4 leading + 10 bidder costs + 1 total; the 1f at the thirteenth
            // position is the coal column.
            float[] headerwidths = { 2f, 3f, 3f, 3f, 2f, 2f, 2f, 2f, 2f, 2f, 2f, 2f, 1f, 2f, 2f };
            PdfPTable table = pdfgenerate_0.CreatePDFTable(15, headerwidths);
            table.HeaderRows = 1;
            pdfgenerate_0.AddToCell2("序号");
            pdfgenerate_0.AddToCell2("机械名称");
            pdfgenerate_0.AddToCell2("型号规格");
            // The newline breaks this long header over two lines inside its cell.
            pdfgenerate_0.AddToCell2("招标人收取\n的折旧费");

            // Ten-column nested header: the title spans all ten columns, the labels form the
            // second row, and its 1f ninth width lines up with the outer coal column.
            headerwidths = new float[] { 2f, 2f, 2f, 2f, 2f, 2f, 2f, 2f, 1f, 2f };
            PdfPTable table_title1 = pdfgenerate_0.CreatePDFTable(headerwidths);
            table_title1.AddCell(pdfgenerate_0.CreateCell2("投标人应计算的费用", 1, 10));
            table_title1.AddCell(pdfgenerate_0.CreateCell2("维修费"));
            table_title1.AddCell(pdfgenerate_0.CreateCell2("安拆费"));
            table_title1.AddCell(pdfgenerate_0.CreateCell2("人工"));
            table_title1.AddCell(pdfgenerate_0.CreateCell2("汽油"));
            table_title1.AddCell(pdfgenerate_0.CreateCell2("柴油"));
            table_title1.AddCell(pdfgenerate_0.CreateCell2("电"));
            table_title1.AddCell(pdfgenerate_0.CreateCell2("风"));
            table_title1.AddCell(pdfgenerate_0.CreateCell2("水"));
            table_title1.AddCell(pdfgenerate_0.CreateCell2("煤"));
            table_title1.AddCell(pdfgenerate_0.CreateCell2("小计"));
            // Span 10 places the nested header under one outer cell covering the ten cost columns.
            pdfgenerate_0.AddToCell2(table_title1, 1, 10);
            pdfgenerate_0.AddToCell2("合计");

            return table;
        }
        #endregion
    }
}
