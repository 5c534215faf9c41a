/*
 * Builds the unit-price analysis section: a title, a project-name line, then a 14-column table
 * with a two-row header. Every item under Dwgcxx/Qdxm is written through AddData, whether it sits
 * directly under Qdxm or inside a QdBt group, and the groups themselves get no row. Each item
 * yields its own row plus one row per child of its Qdxdezj node. The left five cells and the final
 * unit-price cell span all of those rows.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using System.Runtime.CompilerServices;
using System.Xml;

namespace TORVIVO.ComnBQItemToPDF
{
    public class AH_tGCLQD2_Writer : IReportWriter_AH
    {
        int IReportWriter_AH.Execute_Order
        {
            get
            {
                return 4;
            }
        }

        public void Execute(PDFGenerate pdfGenerate, GlobalCache globalCache )
        {

            Section chapter = pdfGenerate.CreateSection("分部分项工程量清单综合单价分析表", 1, globalCache.chap);

            pdfGenerate.SetFont("宋体", 18, iTextSharp.text.Font.BOLD);
            pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, "分部分项工程量清单综合单价分析表"), chapter);


            pdfGenerate.SetFont("宋体", 9);
            Phrase phrase = pdfGenerate.CreatePhrase("工程名称：");
            Chunk chunk = pdfGenerate.CreateChunk(globalCache.DXGCMC + "(" + globalCache.DXGCBH + ")");
            pdfGenerate.AddInSection(pdfGenerate.AddChunk(phrase, chunk), chapter);



            PdfPTable table = InitHeader(pdfGenerate);


            // One counter numbers grouped and loose items alike, e.g. a group of two items
            // followed by a loose item gives 1, 2, 3; the Xh attribute is not used here.
            int index = 0;
            foreach (XmlNode xn in globalCache.doc_temp.SelectSingleNode("Dwgcxx/Qdxm").ChildNodes)
            {
                if (xn.LocalName == "QdBt")
                {
                    foreach (XmlNode xn1 in xn.ChildNodes)
                    {
                        AddData(xn1, pdfGenerate, ++index);
                    }
                }
                else
                {
                    AddData(xn, pdfGenerate, ++index);
                }
            }

            pdfGenerate.AddInSection(table, chapter);
            pdfGenerate.NewSectionPage(chapter);
        }



        /// <summary>
        /// Writes one item and its sub-rows. rowSpan is 1 plus the number of child nodes of
        /// Qdxdezj, and the loop below writes one sub-row per child node, so the span always
        /// matches the rows written; e.g. three children give rowSpan 4. Each sub-row supplies only
        /// the eight cells from 定额编码 to 风险, because the spanning cells already fill the other six
        /// columns.
        /// </summary>
        private static void AddData(XmlNode root, PDFGenerate pdfgenerate_0, int index)
        {
            int rowSpan = 1;

            XmlNode list = root.SelectSingleNode("Qdxdezj");
            if (list != null) rowSpan += list.ChildNodes.Count;

            pdfgenerate_0.AddToCell2(index + "", rowSpan, 1);
            pdfgenerate_0.AddToCell2(root.ReadAttribute("Qdbm").ToString(), rowSpan, 1);
            pdfgenerate_0.AddToCell2_Left(root.ReadAttribute("Mc").ToString(), rowSpan, 1);
            pdfgenerate_0.AddToCell2_Left(root.ReadAttribute("Xmtz").ToString(), rowSpan, 1);
            pdfgenerate_0.AddToCell2_Left(root.ReadAttribute("Gcnr").ToString(), rowSpan, 1);
            // The item row leaves 定额编码 blank here and 风险 blank after the fee cells, so its 5
            // spanning cells, 8 middle cells and the spanning 综合单价 total 14.
            pdfgenerate_0.AddToCell2("", 1, 1);
            pdfgenerate_0.AddToCell2(root.ReadAttribute("Dw").ToString(), 1, 1);
            pdfgenerate_0.AddToCell2_Right(root.ReadAttribute("Rgf").ToString(), 1, 1);
            pdfgenerate_0.AddToCell2_Right(root.ReadAttribute("Clf").ToString(), 1, 1);
            pdfgenerate_0.AddToCell2_Right(root.ReadAttribute("Jxf").ToString(), 1, 1);
            pdfgenerate_0.AddToCell2_Right(root.ReadAttribute("Glf").ToString(), 1, 1);
            pdfgenerate_0.AddToCell2_Right(root.ReadAttribute("Lr").ToString(), 1, 1);
            pdfgenerate_0.AddToCell2_Right("", 1, 1);
            pdfgenerate_0.AddToCell2_Right(root.ReadAttribute("Zhdj").ToString(), rowSpan, 1);

            // Without a Qdxdezj node the item takes a single row, since rowSpan stayed 1.
            if (list == null) return;
            foreach (XmlNode xn in list.ChildNodes)
            {
                pdfgenerate_0.AddToCell2(xn.ReadAttribute("Debm").ToString(), 1, 1);
                pdfgenerate_0.AddToCell2(xn.ReadAttribute("Dw").ToString(), 1, 1);
                pdfgenerate_0.AddToCell2_Right(xn.ReadAttribute("Rgf").ToString(), 1, 1);
                pdfgenerate_0.AddToCell2_Right(xn.ReadAttribute("Clf").ToString(), 1, 1);
                pdfgenerate_0.AddToCell2_Right(xn.ReadAttribute("Jxf").ToString(), 1, 1);
                pdfgenerate_0.AddToCell2_Right(xn.ReadAttribute("Glf").ToString(), 1, 1);
                pdfgenerate_0.AddToCell2_Right(xn.ReadAttribute("Lr").ToString(), 1, 1);
                pdfgenerate_0.AddToCell2_Right("", 1, 1);
            }
        }

        private static PdfPTable InitHeader(PDFGenerate pdfgenerate_0)
        {
            
            pdfgenerate_0.SetFont("宋体", 9);
            float[] widths = { 1,1,2, 2, 1,1,1, 1, 1, 1, 1, 1, 1, 1 };
            var table = pdfgenerate_0.CreatePDFTable(14, widths);
            
            // Both header rows repeat on each page. The first row has seven cells spanning both
            // rows, the 综合单价组成 group spanning six columns, and 综合单价 spanning both rows. The second
            // row fills the six fee columns under the group.
            table.HeaderRows = 2;

            pdfgenerate_0.AddToCell2("序号", 2, 1);
            pdfgenerate_0.AddToCell2("项目编码", 2, 1);
            pdfgenerate_0.AddToCell2("项目名称", 2, 1);
            pdfgenerate_0.AddToCell2("项目特征", 2, 1);
            pdfgenerate_0.AddToCell2("工程内容", 2, 1);
            pdfgenerate_0.AddToCell2("定额编码", 2, 1);
            pdfgenerate_0.AddToCell2("单位", 2, 1);

            pdfgenerate_0.AddToCell2("综合单价组成", 1, 6);
            pdfgenerate_0.AddToCell2("综合单价", 2, 1);

            pdfgenerate_0.AddToCell2("人工费");
            pdfgenerate_0.AddToCell2("材料费");
            pdfgenerate_0.AddToCell2("机械费");
            pdfgenerate_0.AddToCell2("管理费");
            pdfgenerate_0.AddToCell2("利润");
            pdfgenerate_0.AddToCell2("风险");

            return table;
        }
    }
}
