/*
 * Builds the specialty-work provisional-price table. It reads the same Dwgcxx/QdXm/QdBt item tree
 * as the bill-of-quantities writer, but InitData writes a four-column row only for QdMx items
 * whose Iszg attribute is "true", at any depth. Rows are numbered in depth-first document order,
 * and the finished table is added to the section before a new page is started.
 */
using TORVIVO.ComnBQItemToPDF;
using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.Xml;

namespace TORVIVO.ComnBQItemToPDF
{
    //专业工程暂估价表
    public class HLJSG_ZYGCZGJ_Writer : IReportWriter_HLJGL
    {

        int IReportWriter_HLJGL.Execute_Order
        {
            get
            {
                return 7;
            }
        }
        public void Execute(PDFGenerate pdfGenerate, GlobalCache globalCache)
        {
            try
            {
                Section chap = pdfGenerate.CreateSection("专业工程暂估价表", 1, globalCache.chap);

                pdfGenerate.SetFont("宋体", 18f, 1);
                pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, "专业工程暂估价表"), chap);

                pdfGenerate.SetFont("宋体", 9f);
                pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, "　　　"), chap);

                var phrase = pdfGenerate.CreatePhrase("工程名称：");
                var chunk = pdfGenerate.CreateChunk(globalCache.DXGCMC + "(" + globalCache.DXGCBH + ")");
                pdfGenerate.AddInSection(pdfGenerate.AddChunk(phrase, chunk), chap);

                pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, "　　　"), chap);

                //表头
                PdfPTable table_tzghfmx = InitHeader(pdfGenerate);


                int index = 0;
                XmlNode root = globalCache.doc_temp.SelectSingleNode("Dwgcxx/QdXm/QdBt");
                index = InitData(pdfGenerate, root, index);
                InitSummary(pdfGenerate, root, index);

                pdfGenerate.AddInSection(table_tzghfmx, chap);
                pdfGenerate.NewSectionPage(chap);
            }
            catch (Exception ex)
            {
                throw new Exception("专业工程暂估价表 创建失败：" + ex.Message.ToString());
            }
        }

        private int InitData(PDFGenerate pdfGenerate, XmlNode rootNode, int index)
        {
            int index_temp = index;
            XmlNodeList nodelist = rootNode.SelectNodes("QdMx");
            foreach (XmlNode item in nodelist)
            {
                // This is an exact, case-sensitive string match, so "True" or "1" does not count.
                // A flagged item is printed before its children are checked.
                if (item.ReadAttribute("Iszg") == "true")
                {
                    // Only flagged items advance the counter, so numbering ignores depth: flagged
                    // items at depths 1 and 3, with nothing flagged between them, print as 1 and
                    // 2.
                    index_temp++;

                    pdfGenerate.AddToCell2(index_temp.ToString());
                    pdfGenerate.AddToCell2_Left(item.ReadAttribute("Name"), 1, 1);
                    // An empty cell holds the content column's place, keeping Zhhj under the
                    // amount header.
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2_Right(item.ReadAttributeNullIfIsZero("Zhhj"), 1, 1);
                }

                // Recursion happens whether or not the item itself was flagged, so flagged items
                // nested under unflagged ones are still found.
                if (item.HasChildNodes)
                    index_temp = InitData(pdfGenerate, item, index_temp);
            }
            return index_temp;
        }


        private void InitSummary(PDFGenerate pdfGenerate, XmlNode rootNode, int index)
        {
        }

        private PdfPTable InitHeader(PDFGenerate pdfgenerate_0)
        {
            var widths_temp = new float[] { 1, 4, 2, 2 };
            PdfPTable tablekf = pdfgenerate_0.CreatePDFTable(4, widths_temp); // header
            tablekf.HeaderRows = 1; // set header
            pdfgenerate_0.SetFont("宋体", 9f);
            pdfgenerate_0.AddToCell2("序号");
            pdfgenerate_0.AddToCell2("专业工程名称");
            pdfgenerate_0.AddToCell2("工程内容");
            pdfgenerate_0.AddToCell2("金额");

            return tablekf;
        }
    }
}
