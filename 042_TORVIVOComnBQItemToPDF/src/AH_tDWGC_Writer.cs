/*
 * Builds the summary section: a bold title, the project name and code line, and a four-column
 * table of amount and Zgj. Five numbered rows come from the Dwgcxx/Fywj/FywjMx entries whose Fyxlb
 * is "1" to "5", located by FindNodeByFyxlb. After each of the first four rows, a helper writes
 * its detail rows numbered like 1.1 and 1.2: the QdBt children of Qdxm, the children of Csxm/ZjCs,
 * two fixed sums over Bkjzf, and the children of Qtxm. A final row from the Fyxlb "6" entry
 * carries the grand total. Amounts are shown as stored; the only arithmetic is the two Bkjzf sums.
 */
using System.Xml;
using System.Windows.Forms;
using iTextSharp.text;
using System.Drawing;
using iTextSharp.text.pdf;
using TORVIVO.Framework;


namespace TORVIVO.ComnBQItemToPDF
{
    public class AH_tDWGC_Writer : IReportWriter_AH
    {
        int IReportWriter_AH.Execute_Order { get { return 1; } }
        public void Execute(PDFGenerate pdfGenerate, GlobalCache globalCache)
        {
            Section section = pdfGenerate.CreateSection("单位工程投标报价汇总表", 1, globalCache.chap);
            pdfGenerate.SetFont("宋体", 18, iTextSharp.text.Font.BOLD);
            pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, "单位工程投标报价汇总表"), section);

            pdfGenerate.SetFont("宋体", 9);
            Phrase p1 = pdfGenerate.CreatePhrase("工程名称：");
            Chunk c1 = pdfGenerate.CreateChunk(globalCache.DXGCMC + "(" + globalCache.DXGCBH + ")");
            pdfGenerate.AddInSection(pdfGenerate.AddChunk(p1, c1), section);

            PdfPTable table = InitHeader(pdfGenerate);

            // index is the top-level row number. Each block raises it by one before writing its
            // row and passes it to the detail helper for the sub-numbers.
            int index = 0;

            XmlNode node = null;

            //1
            index += 1;
            // Each lookup needs a FywjMx with that Fyxlb, because FindNodeByFyxlb returns null
            // when none matches and its result is read straight away.
            node = FindNodeByFyxlb(globalCache, "1");
            pdfGenerate.AddToCell2(index.ToString());
            pdfGenerate.AddToCell2_Left(node.ReadAttribute("Mc").ToString());
            pdfGenerate.AddToCell2_Right(node.ReadAttribute("Je").ToString());
            pdfGenerate.AddToCell2_Right(node.ReadAttribute("Zgj").ToString());
            // Detail rows are written right after their parent row, so this call must stay between
            // this block and the next.
            QDFBBT(pdfGenerate,globalCache,index);

            //2
            index += 1;
            node = FindNodeByFyxlb(globalCache, "2");
            pdfGenerate.AddToCell2(index.ToString());
            pdfGenerate.AddToCell2_Left(node.ReadAttribute("Mc").ToString());
            pdfGenerate.AddToCell2_Right(node.ReadAttribute("Je").ToString());
            pdfGenerate.AddToCell2_Right(node.ReadAttribute("Zgj").ToString());
            CSXMMX(pdfGenerate,globalCache,index);

            //3
            index += 1;
            node = FindNodeByFyxlb(globalCache, "3");
            pdfGenerate.AddToCell2(index.ToString());
            pdfGenerate.AddToCell2_Left(node.ReadAttribute("Mc").ToString());
            pdfGenerate.AddToCell2_Right(node.ReadAttribute("Je").ToString());
            pdfGenerate.AddToCell2_Right(node.ReadAttribute("Zgj").ToString());
            BKJZFMX(pdfGenerate,globalCache,index);

            //4
            index += 1;
            node = FindNodeByFyxlb(globalCache, "4");
            pdfGenerate.AddToCell2(index.ToString());
            pdfGenerate.AddToCell2_Left(node.ReadAttribute("Mc").ToString());
            pdfGenerate.AddToCell2_Right(node.ReadAttribute("Je").ToString());
            pdfGenerate.AddToCell2_Right(node.ReadAttribute("Zgj").ToString());
            QTXMFMX(pdfGenerate,globalCache,index);

            //5
            index += 1;
            // Row 5 has no detail rows.
            node = FindNodeByFyxlb(globalCache, "5");
            pdfGenerate.AddToCell2(index.ToString());
            pdfGenerate.AddToCell2_Left(node.ReadAttribute("Mc").ToString());
            pdfGenerate.AddToCell2_Right(node.ReadAttribute("Je").ToString());
            pdfGenerate.AddToCell2_Right(node.ReadAttribute("Zgj").ToString());

            //6
            node = FindNodeByFyxlb(globalCache, "6");
            // index is not raised here, so the total row has no number. Its label spans two
            // columns so that, with Je and Zgj, it fills the four-column row.
            pdfGenerate.AddToCell2("工程造价=1+2+3+4+5", 1, 2);
            pdfGenerate.AddToCell2_Right(node.ReadAttribute("Je").ToString());
            pdfGenerate.AddToCell2_Right(node.ReadAttribute("Zgj").ToString());


            pdfGenerate.AddInSection(table, section);
            pdfGenerate.NewSectionPage(section);
        }


        /// <summary>
        /// 根据Fyxlb值获取相应的节点
        /// </summary>
        /// <param name="globalCache"></param>
        /// <param name="Fyxlb"></param>
        /// <returns></returns>
        private static XmlNode FindNodeByFyxlb(GlobalCache globalCache, string Fyxlb)
        {
            // The first FywjMx whose Fyxlb text equals the argument exactly is returned. Later
            // duplicates are ignored, and a value like "1.0" does not match "1".
            XmlNode target = null;
            XmlNodeList nodeList = globalCache.doc_temp.SelectNodes("Dwgcxx/Fywj/FywjMx");
            foreach (XmlNode node in nodeList)
            {
                if (node.ReadAttribute("Fyxlb").ToString() == Fyxlb)
                {
                    target = node;
                    break;
                }
            }
            return target;
        }

        /// <summary>
        /// 清单费报表填充
        /// </summary>
        /// <param name="pdfGenerate"></param>
        /// <param name="globalCache"></param>
        /// <param name="index"></param>
        private static void QDFBBT(PDFGenerate pdfGenerate, GlobalCache globalCache,int index)
        {
            int sub_index = 0;
            XmlNode qdxm_node = globalCache.doc_temp.SelectSingleNode("Dwgcxx/Qdxm");
            // Without a Qdxm node no sub-rows are written, but the parent row has already been
            // added.
            if (qdxm_node == null) return;
            foreach (XmlNode node in qdxm_node.ChildNodes)
            {
                // Only QdBt children get rows. Other children are skipped and do not advance
                // sub_index, so the numbering has no gaps.
                if (node.Name == "QdBt")
                {
                    sub_index++;
                    pdfGenerate.AddToCell2(index.ToString() + "." + sub_index.ToString());
                    pdfGenerate.AddToCell2_Left(node.ReadAttribute("Mc").ToString());
                    pdfGenerate.AddToCell2_Right(node.ReadAttribute("Je").ToString());
                    pdfGenerate.AddToCell2_Right(node.ReadAttribute("Zgj").ToString());
                }
            }
        }

        /// <summary>
        /// 措施项目明细报表
        /// </summary>
        /// <param name="pdfGenerate"></param>
        /// <param name="globalCache"></param>
        /// <param name="index"></param>
        private static void CSXMMX(PDFGenerate pdfGenerate, GlobalCache globalCache, int index)
        {
            int sub_index = 0;
            XmlNode zjcs_node = globalCache.doc_temp.SelectSingleNode("Dwgcxx/Csxm/ZjCs");
            if (zjcs_node == null) return;
            // Every child of ZjCs gets a row, with no filter on the element name.
            foreach (XmlNode node in zjcs_node.ChildNodes)
            {
                    sub_index++;
                    pdfGenerate.AddToCell2(index.ToString() + "." + sub_index.ToString());
                    pdfGenerate.AddToCell2_Left(node.ReadAttribute("Mc").ToString());
                    pdfGenerate.AddToCell2_Right(node.ReadAttribute("Je").ToString());
                    // The Zgj column is left blank so that each detail row still fills all four
                    // cells.
                    pdfGenerate.AddToCell2_Right("");
            }
        }

        /// <summary>
        /// 不可竞争项目费明细
        /// </summary>
        /// <param name="pdfGenerate"></param>
        /// <param name="globalCache"></param>
        /// <param name="index"></param>
        private static void BKJZFMX(PDFGenerate pdfGenerate, GlobalCache globalCache, int index)
        {
            
            XmlNode node = globalCache.doc_temp.SelectSingleNode("Dwgcxx/Bkjzf");
            // A missing Bkjzf node drops both fixed sub-rows, not just their amounts.
            if (node == null) return;
            
            //安全文明施工费
            decimal ax_zhj = 0;
            // For example, children with Fyxlb 1.1 Je 100, 1.3 Je 50 and 2.1 Je 30 yield 150 here
            // and 30 in the second pass. Codes outside 1.1–1.4 and 2.1–2.2 are left out of both
            // sums.
            foreach (XmlNode smallNode in node.ChildNodes)
            {
                string fyxlb = smallNode.ReadAttribute("Fyxlb").ToString() ;
                
                if ((fyxlb == "1.1")||(fyxlb == "1.2")||(fyxlb == "1.3")||(fyxlb == "1.4"))
                {
                    ax_zhj += smallNode.ReadAttribute("Je").ToSafeDecimal();
                }
            }
            pdfGenerate.AddToCell2(index.ToString()+".1");
            pdfGenerate.AddToCell2_Left("安全文明施工费");
            // The sum is printed unrounded with decimal.ToString, keeping the scale of the summed
            // values.
            pdfGenerate.AddToCell2_Right(ax_zhj.ToString());
            pdfGenerate.AddToCell2_Right("");


            //环境保护税
            decimal qt_zhj = 0;
            // A second pass over the same children picks out Fyxlb 2.1 and 2.2.
            foreach (XmlNode smallNode in node.ChildNodes)
            {
                string fyxlb = smallNode.ReadAttribute("Fyxlb").ToString();
                if (fyxlb == "2.1" || fyxlb == "2.2")
                {
                    qt_zhj += smallNode.ReadAttribute("Je").ToSafeDecimal();
                }
            }
            pdfGenerate.AddToCell2(index.ToString() + ".2");
            pdfGenerate.AddToCell2_Left("环境保护税");
            pdfGenerate.AddToCell2_Right(qt_zhj.ToString());
            pdfGenerate.AddToCell2_Right("");
            
        }

        /// <summary>
        /// 其它项目费明细
        /// </summary>
        /// <param name="pdfGenerate"></param>
        /// <param name="globalCache"></param>
        /// <param name="index"></param>
        private static void QTXMFMX(PDFGenerate pdfGenerate, GlobalCache globalCache, int index)
        {
            int sub_index = 0;
            // Every child of Qtxm becomes one numbered sub-row, in document order.
            XmlNode node = globalCache.doc_temp.SelectSingleNode("Dwgcxx/Qtxm");
            if (node == null) return;
            foreach (XmlNode smallNode in node.ChildNodes)
            {
                sub_index++;
                pdfGenerate.AddToCell2(index.ToString() + "." +sub_index.ToString());
                pdfGenerate.AddToCell2_Left(smallNode.ReadAttribute("Mc").ToString());
                pdfGenerate.AddToCell2_Right(smallNode.ReadAttribute("Je").ToString());
                pdfGenerate.AddToCell2_Right("");
            }
        }

        private iTextSharp.text.pdf.PdfPTable InitHeader(PDFGenerate pdfgenerate_0)
        {
            // The relative widths sum to 10, giving the description column half the table width.
            float[] widths = new float[] { 1f, 5, 2, 2 };
            iTextSharp.text.pdf.PdfPTable table = pdfgenerate_0.CreatePDFTable(4, widths);
            // HeaderRows = 1 makes the column titles repeat at the top of each page the table
            // continues onto.
            table.HeaderRows = 1;
            pdfgenerate_0.SetFont("宋体", 9);
            pdfgenerate_0.AddToCell2("序号");
            pdfgenerate_0.AddToCell2("汇总内容");
            pdfgenerate_0.AddToCell2("金额(元)");
            pdfgenerate_0.AddToCell2("其中：材料、设备暂估价（元）");
            return table;
        }
    }
}
