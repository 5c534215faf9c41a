/*
 * Builds the bill-of-quantities table section. After the same title and project-name lines as the
 * other writers, InitHeader starts a six-column table. InitData then walks every QdMx element
 * under Dwgcxx/QdXm/QdBt depth-first, writing each node's row in document order before descending
 * into its children. Top-level items get a short heading-style row, and nested items get a full
 * row with unit, quantity, unit price and total. The table is added to the section only after all
 * rows are written.
 */
using TORVIVO.ComnBQItemToPDF;
using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.Xml;

namespace TORVIVO.ComnBQItemToPDF
{
    public class HLJSG_GCLQD_Writer : IReportWriter_HLJGL
    {
        int IReportWriter_HLJGL.Execute_Order
        {
            get
            {
                // Explicitly implemented; this writer returns 2, where the two provisional-price
                // writers return 7 and 8.
                return 2;
            }
        }
        public void Execute(PDFGenerate pdfGenerate, GlobalCache globalCache)
        {
            try
            {
                Section chap = pdfGenerate.CreateSection("工程量清单表", 1, globalCache.chap);

                pdfGenerate.SetFont("宋体", 18f, 1);
                pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, "工程量清单表"), chap);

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
                throw new Exception("工程量清单表 创建失败：" + ex.Message.ToString());
            }
        }

        private int InitData(PDFGenerate pdfGenerate, XmlNode rootNode, int index)
        {
            int index_temp = index;
            // Only direct QdMx children are selected, so other child elements and text nodes are
            // ignored here even though they make HasChildNodes true below.
            XmlNodeList nodelist = rootNode.SelectNodes("QdMx");
            foreach (XmlNode item in nodelist)
            {
                index_temp++;

                // Only items directly under the QdBt root have this parent name. A QdMx nested
                // inside another QdMx takes the else branch, so depth, not an attribute, decides
                // the row layout.
                if (item.ParentNode.Name == "QdBt")
                {
                    pdfGenerate.AddToCell2(item.ReadAttribute("Qdbm"));
                    // This branch makes two cell calls against six in the detail branch, passing
                    // 1, 5 for the name where the detail cells pass 1, 1.
                    pdfGenerate.AddToCell2(item.ReadAttribute("Name"),1,5);
                }
                else
                {
                    pdfGenerate.AddToCell2(item.ReadAttribute("Qdbm"));
                    pdfGenerate.AddToCell2_Left(item.ReadAttribute("Name"), 1, 1);
                    pdfGenerate.AddToCell2(item.ReadAttribute("Dw"));
                    pdfGenerate.AddToCell2_Right(item.ReadAttributeNullIfIsZero("Sl"), 1, 1);
                    pdfGenerate.AddToCell2_Right(item.ReadAttributeNullIfIsZero("Zhdj"), 1, 1);
                    pdfGenerate.AddToCell2_Right(item.ReadAttributeNullIfIsZero("Zhhj"), 1, 1);
                }

                // The running count is passed into the recursion and taken back, so counting
                // continues across nesting levels.
                if (item.HasChildNodes)
                    index_temp = InitData(pdfGenerate,item,index_temp);
            }
            return index_temp;
        }


        private void InitSummary(PDFGenerate pdfGenerate, XmlNode rootNode, int index)
        {
        }

        private PdfPTable InitHeader(PDFGenerate pdfgenerate_0)
        {
            var widths_temp = new float[] { 2 , 4, 2, 2,2,2 };
            PdfPTable tablekf = pdfgenerate_0.CreatePDFTable(6, widths_temp); // header
            tablekf.HeaderRows = 1; // set header
            pdfgenerate_0.SetFont("宋体", 9f);
            pdfgenerate_0.AddToCell2("子目号");
            pdfgenerate_0.AddToCell2("子目名称");
            pdfgenerate_0.AddToCell2("单位");
            pdfgenerate_0.AddToCell2("数量");
            pdfgenerate_0.AddToCell2("单价");
            pdfgenerate_0.AddToCell2("合价");

            return tablekf;
        }
    }
}
