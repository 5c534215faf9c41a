/*
 * Builds the total-price item breakdown section. It is an eight-column table listing every bill
 * item under Dwgcxx/Qdxm with its quantity, unit price and total, each followed by its quota
 * sub-rows. Items are numbered 1, 2, 3 and so on across all QdBt groups, and sub-rows as item.sub,
 * e.g. 2.1, 2.2. The item counter lives in the instance field indexOfMain and is shared by all
 * recursive calls.
 */
using System;
using System.Xml;
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace TORVIVO.ComnBQItemToPDF
{
    public class HLJSL_Qdxdezj_Writer : IReportWriter_HLJSL
    {
        /// <summary>
        /// Order value exposed through the interface: 14.
        /// </summary>
        int IReportWriter_HLJSL.Execute_Order => 14;
        /// <summary>
        /// Starts at 1 and is never reset, so a second Execute on the same instance continues
        /// numbering where the last one stopped.
        /// </summary>
        int indexOfMain = 1;
        public void Execute(PDFGenerate pdfGenerate,GlobalCache globalCache)
        {
            try
            {
                Section section = pdfGenerate.CreateSection("总价项目分类分项工程分解表",1, globalCache.chap);
                pdfGenerate.SetFont("宋体", 18, 1);
                pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, "总价项目分类分项工程分解表"), section);
                pdfGenerate.SetFont("宋体", 9);
                pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, "　　　"), section);
                pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(0, $"合同编号："), section);
                pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, "　　　"), section);
                Phrase title1 = pdfGenerate.CreatePhrase($"工程名称：");
                Chunk title2 = pdfGenerate.CreateChunk($"{globalCache.DXGCMC}({globalCache.DXGCBH})");
                pdfGenerate.AddInSection(pdfGenerate.AddChunk(title1, title2), section);
                // The header is built before InitQdBt adds rows, so the title row comes first and
                // is the one repeated.
                PdfPTable table = InitHeader(pdfGenerate);
                XmlNode nodeQdxm = globalCache.ReadNode_Temp($"Dwgcxx/Qdxm");
                InitQdBt(pdfGenerate, nodeQdxm);
                pdfGenerate.AddInSection(table, section);
                pdfGenerate.NewSectionPage(section);
            }
            catch (Exception EX)
            {
                throw new Exception("总价项目分类分项工程分解表 创建失败：" + EX.Message.ToString());
            }
        }
        private void InitQdBt(PDFGenerate pdfGenerate, XmlNode QdxmNode)
        {
            // QdBt children are groups recursed into without a row of their own; every other child
            // becomes a numbered item.
            foreach (XmlNode node in QdxmNode.ChildNodes)
            {
                XmlElement element = (XmlElement)node;
                if (node.LocalName == "QdBt") {
                    InitQdBt(pdfGenerate, node);
                } else {
                    pdfGenerate.AddToCell2($"{indexOfMain.ToString()}");
                    pdfGenerate.AddToCell2($"{element.GetAttribute("Xmbm")}");
                    pdfGenerate.AddToCell2_Left(element.GetAttribute("Mc"), 1, 1);
                    pdfGenerate.AddToCell2(element.GetAttribute("Dw"));
                    // An empty quantity shows as 0; any other text is printed as stored.
                    pdfGenerate.AddToCell2_Right($"{(element.GetAttribute("Sl") == "" ? "0" : element.GetAttribute("Sl"))}", 1, 1);
                    pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(element.GetAttribute("Zhdj")), 1, 1);
                    // An empty total is treated as 0, then rounded to two places with banker's
                    // rounding (2.345 gives 2.34).
                    decimal dec = Convert.ToDecimal(element.GetAttribute("Zhhj") == "" ? "0" : element.GetAttribute("Zhhj"));
                    pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(dec, 2).ToString()), 1, 1);                  
                    // The technical clause code column is left blank.
                    pdfGenerate.AddToCell2($"");

                    // Sub-numbering restarts at 1 for each item.
                    int index = 1;
                    foreach (XmlNode node1 in node.SelectNodes("Qdxdezj/QdxdezjMx"))
                    {
                        XmlElement element1 = (XmlElement)node1;
                        // Post-increment prints the current value before raising it, so the third
                        // item's first two quotas read 3.1 and 3.2.
                        pdfGenerate.AddToCell2($"{ indexOfMain.ToString() }.{index++.ToString()}");
                        pdfGenerate.AddToCell2($"{ element1.GetAttribute("Debm")}");
                        pdfGenerate.AddToCell2_Left(element1.GetAttribute("Mc"), 1, 1);
                        pdfGenerate.AddToCell2($"{ element1.GetAttribute("Dw") }");
                        pdfGenerate.AddToCell2_Right($"{(element1.GetAttribute("Sl")=="" ? "0" : element1.GetAttribute("Sl"))}" , 1, 1);
                        pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(element1.GetAttribute("Dj")), 1, 1);
                        // Same empty-as-0 and two-place rounding as the item total.
                        decimal dec1 = Convert.ToDecimal(element1.GetAttribute("Hj")=="" ? "0" : element1.GetAttribute("Hj"));
                        pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(dec1, 2).ToString()), 1, 1);
                        pdfGenerate.AddToCell2($"");
                    }

                    // Raised only for items, so groups never consume a number.
                    indexOfMain++;
                }
            }
        }
        private static PdfPTable InitHeader(PDFGenerate pdfgenerate)
        {
            pdfgenerate.SetFont("宋体", 9);
            // Relative widths for number, code, name, unit, quantity, unit price, total and clause
            // code.
            float[] widths = new float[] { 2, 3, 3, 3, 2, 2, 2, 2 };
            PdfPTable table = pdfgenerate.CreatePDFTable(8, widths);
            table.HeaderRows = 1;
            pdfgenerate.AddToCell2("序号");
            pdfgenerate.AddToCell2("项目编码");
            pdfgenerate.AddToCell2("项目名称");
            pdfgenerate.AddToCell2("计量单位");
            pdfgenerate.AddToCell2("工程数量");
            pdfgenerate.AddToCell2("单价（元）");
            pdfgenerate.AddToCell2("合价（元）");
            // The line break splits the clause-code title over two lines to fit the narrow column.
            pdfgenerate.AddToCell2("主要技术\n条款编码");
            return table;
        }
    }
}
