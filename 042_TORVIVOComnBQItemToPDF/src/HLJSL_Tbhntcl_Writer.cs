/*
 * Builds the PDF section for the bidder's concrete mix material costs. Execute writes the heading
 * lines and has InitHeader make an 11-column table whose material-quantity header is a nested
 * six-column table. It then adds one 11-cell row per TbhntclMx element in document order. Values
 * are copied as attribute text, with no parsing or arithmetic.
 */
using System;
using iTextSharp.text;
using iTextSharp.text.pdf;
using System.Xml;


namespace TORVIVO.ComnBQItemToPDF
{
    public class HLJSL_Tbhntcl_Writer : IReportWriter_HLJSL
    {
        #region IReportWriter_HLJSL 成员
        int IReportWriter_HLJSL.Execute_Order
        {
            // Constant 9; the others here use 8 and 10 through 13.
            get { return 9; }
        }
        public void Execute(PDFGenerate pdfGenerate, GlobalCache globalCache)
        {
            try
            {
                Section section = pdfGenerate.CreateSection("投标人生产混凝土配合比材料费表", 1, globalCache.chap);

                pdfGenerate.SetFont("宋体", 18, 1);
                pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, "投标人生产混凝土配合比材料费表"), section);
                pdfGenerate.SetFont("宋体", 9);
                pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, "　　　"), section);

                pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(0, "合同编号："), section);
                pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, "　　　"), section);
                Phrase gcmc = pdfGenerate.CreatePhrase("工程名称：");
                Chunk gcmm_c = pdfGenerate.CreateChunk(globalCache.DXGCMC + "(" + globalCache.DXGCBH + ")");
                pdfGenerate.AddInSection(pdfGenerate.AddChunk(gcmc, gcmm_c), section);

                PdfPTable table = InitHeader(pdfGenerate);

                // No filter: every TbhntclMx is listed, numbered from 1.
                XmlNodeList nodes = globalCache.doc_temp.SelectNodes("Dwgcxx/Tbhntcl/TbhntclMx");
                int index = 1;
                foreach (XmlNode node in nodes)
                {
                    XmlElement ele = (XmlElement)node;

                    pdfGenerate.AddToCell2((index++).ToString());
                    pdfGenerate.AddToCell2_Left(ele.GetAttribute("Gcbw"), 1, 1);
                    // The project-name column is left blank for every row.
                    pdfGenerate.AddToCell2("");

                    pdfGenerate.AddToCell2_Left(ele.GetAttribute("Snsl"), 1, 1);
                    // The admixture column has no attribute and is always blank; Ssl and Scsl then
                    // fill the sand and stone columns.
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2_Right(ele.GetAttribute("Ssl"), 1, 1);
                    pdfGenerate.AddToCell2_Right(ele.GetAttribute("Scsl"), 1, 1);
                    // The additive column is always blank as well, so Shsl lands under water.
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2_Right(ele.GetAttribute("Shsl"), 1, 1);
                    // Dj fills the unit-price column and Bz the remark, making 11 cells in all.
                    pdfGenerate.AddToCell2_Right(ele.GetAttribute("Dj"), 1, 1);
                    pdfGenerate.AddToCell2_Left(ele.GetAttribute("Bz"), 1, 1);

                }

                pdfGenerate.AddInSection(table, section);
                pdfGenerate.NewSectionPage(section);

            }
            catch (System.Exception ex)
            {
                throw new System.Exception("投标人生产混凝土配合比材料费表 创建失败：" + ex.Message.ToString());
            }
        }

        private static PdfPTable InitHeader(PDFGenerate pdfgenerate_0)
        {
            pdfgenerate_0.SetFont("宋体", 9);
            float[] headerwidths = { 2f, 4f, 3f, 2f, 2f, 2f, 2f, 2f, 2f, 2f, 2f };
            // 11 columns = 3 leading + 6 material quantities + unit price + remark.
            PdfPTable table = pdfgenerate_0.CreatePDFTable(11, headerwidths);
            table.HeaderRows = 1;
            pdfgenerate_0.AddToCell2("序号");
            pdfgenerate_0.AddToCell2("工程部位");
            pdfgenerate_0.AddToCell2("项目名称");

            // The nested table's title spans its six columns and the six unit-labelled names form
            // its second row; AddToCell2 with span 6 then puts the whole block under one outer
            // header cell.
            float[] headerwidths1 = { 2f, 2f, 2f, 2f, 2f, 2f };
            PdfPTable subTable = pdfgenerate_0.CreatePDFTable(headerwidths1);
            subTable.AddCell(pdfgenerate_0.CreateCell2("预算材料量（kg/m3)", 1, 6));
            subTable.AddCell(pdfgenerate_0.CreateCell2("水泥(kg)"));
            subTable.AddCell(pdfgenerate_0.CreateCell2("掺合料(kg)"));
            subTable.AddCell(pdfgenerate_0.CreateCell2("砂(m3)"));
            subTable.AddCell(pdfgenerate_0.CreateCell2("石子(m3)"));
            subTable.AddCell(pdfgenerate_0.CreateCell2("外加剂(kg)"));
            subTable.AddCell(pdfgenerate_0.CreateCell2("水(m3)"));

            pdfgenerate_0.AddToCell2(subTable, 1, 6);
            pdfgenerate_0.AddToCell2("单价(元/m3)");
            pdfgenerate_0.AddToCell2("备注");

            return table;
        }
        #endregion
    }
}
