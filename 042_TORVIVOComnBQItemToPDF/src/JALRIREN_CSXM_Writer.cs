/*
 * Renders the lump-sum measure items table: a title, the project name, then a 9-column table with
 * three groups and a total row. For each group, Execute pairs the FywjMx element whose Fyxlb is
 * 2.2.1, 2.2.2 or 2.2.3 with the child list of the matching element under Dwgcxx/Csxm/ZjCs.
 * InitMainNode then writes the group heading row, followed by one row per child. The total comes
 * from the FywjMx element with Fyxlb 2.2, not from summing the rows. The group order and the 一/二/三
 * labels are fixed by the call sequence in Execute.
 */
using System;
using iTextSharp.text;
using iTextSharp.text.pdf;
using System.Xml;
using iTextSharp.text.xml.simpleparser;

namespace TORVIVO.ComnBQItemToPDF
{
    public class JALRIREN_CSXM_Writer : IReportWriter_JALRIREN
    {
        #region IReportWriter_JALRIREN 成员
        int IReportWriter_JALRIREN.Execute_Order { get {
            return 3;
        } }
        public void Execute(PDFGenerate pdfGenerate, GlobalCache globalCache)
        {


            Section bqfy = pdfGenerate.CreateSection("总价措施项目清单与计价表", 1, globalCache.chap);
            pdfGenerate.SetFont("宋体", 18, Font.BOLD);
            pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, "总价措施项目清单与计价表"), bqfy);
            pdfGenerate.SetFont("宋体", 9);
            Phrase phrase_GCMC = pdfGenerate.CreatePhrase("工程名称：");
            Chunk chunk_GCMC = pdfGenerate.CreateChunk(globalCache.DXGCMC + "(" + globalCache.DXGCBH + ")");
            pdfGenerate.AddInSection(pdfGenerate.AddChunk(phrase_GCMC, chunk_GCMC), bqfy);
            PdfPTable pdfTable = InitHeader(pdfGenerate);

            XmlNodeList sonNode; XmlNode mainNode;
            //1.安全文明施工费
            mainNode = globalCache.doc_temp.SelectSingleNode("Dwgcxx/Fywj/FywjMx[@Fyxlb='2.2.1']");
            // SelectSingleNode returns the first match only, and ChildNodes takes every child of
            // it, so each child becomes one numbered row.
            sonNode = globalCache.doc_temp.SelectSingleNode("Dwgcxx/Csxm/ZjCs/Aqwmf").ChildNodes;
            InitMainNode(pdfGenerate, "一", mainNode, sonNode);

            //2.其他措施项目费
            mainNode = globalCache.doc_temp.SelectSingleNode("Dwgcxx/Fywj/FywjMx[@Fyxlb='2.2.2']");
            sonNode = globalCache.doc_temp.SelectSingleNode("Dwgcxx/Csxm/ZjCs/Qtcsxmf").ChildNodes;
            InitMainNode(pdfGenerate, "二", mainNode, sonNode);


            //3.专业工程措施项目费
            mainNode = globalCache.doc_temp.SelectSingleNode("Dwgcxx/Fywj/FywjMx[@Fyxlb='2.2.3']");
            sonNode = globalCache.doc_temp.SelectSingleNode("Dwgcxx/Csxm/ZjCs/Zygccsxmf").ChildNodes;
            InitMainNode(pdfGenerate, "三", mainNode, sonNode);

            // The total row prints the stored Je of the 2.2 element as it is; no row amounts are
            // added up here.
            XmlElement totalElement = (XmlElement)globalCache.doc_temp.SelectSingleNode("Dwgcxx/Fywj/FywjMx[@Fyxlb='2.2']");
            // The label spans the first five columns, so the amount falls under 金额. The three
            // blanks then fill 调整费率, 调整后金额 and 备注 (5+1+3 = 9).
            pdfGenerate.AddToCell2("合计", 1, 5);
            // When no 2.2 element exists, the amount cell is skipped and only the blanks follow.
            if(totalElement != null) 
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(Convert.ToDecimal(
                totalElement.GetAttribute("Je") == "" ? "0" : totalElement.GetAttribute("Je")),
                2).ToString()), 1, 1);
            pdfGenerate.AddToCell2_Right("", 1, 1);
            pdfGenerate.AddToCell2_Right("", 1, 1);
            pdfGenerate.AddToCell2_Right("", 1, 1);

            pdfGenerate.AddInSection(pdfTable, bqfy);
            pdfGenerate.NewSectionPage(bqfy);
        }
        #endregion
        /// <summary>
        /// Writes one group. The heading row holds the index label, the element's Mc and its
        /// rounded Je. Each child row holds Bm, Mc, Jsjc, the rate passed through
        /// ConvertFl_With0_100, the rounded Je and Bz. Both row shapes supply nine cells. sonIndex
        /// is local, so numbering restarts at 1 in every group.
        /// </summary>
        private void InitMainNode(PDFGenerate pdfGenerate, string index, XmlNode mainNode, XmlNodeList sonNodes)
        {
            XmlElement mainNodeElment = (XmlElement)mainNode;
            //总项
            pdfGenerate.AddToCell2(index);
            pdfGenerate.AddToCell2("");
            pdfGenerate.AddToCell2_Left(mainNodeElment.GetAttribute("Mc"), 1, 1);
            pdfGenerate.AddToCell2_Left("", 1, 1);
            pdfGenerate.AddToCell2_Right("", 1, 1);
            // An empty Je counts as 0; rounding to two places uses banker's rounding, so 1234.565
            // becomes 1234.56 and 1234.575 becomes 1234.58.
            decimal je_temp = Convert.ToDecimal(mainNodeElment.GetAttribute("Je") == "" ? "0" : mainNodeElment.GetAttribute("Je"));
            pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(Convert.ToDecimal(je_temp), 2).ToString()), 1, 1);
            pdfGenerate.AddToCell2_Right("", 1, 1);
            pdfGenerate.AddToCell2_Right("", 1, 1);
            pdfGenerate.AddToCell2_Left("", 1, 1);
            //回圈碰孩子节点
            int sonIndex = 1;
            // The foreach casts each child to XmlElement, so the group elements are expected to
            // hold only element children; a comment or text node would throw InvalidCastException.
            foreach (XmlElement sonNode in sonNodes)
            {
                pdfGenerate.AddToCell2((sonIndex++).ToString());
                pdfGenerate.AddToCell2(sonNode.GetAttribute("Bm"));
                pdfGenerate.AddToCell2_Left(sonNode.GetAttribute("Mc"), 1, 1);
                pdfGenerate.AddToCell2_Left(sonNode.GetAttribute("Jsjc"), 1, 1);
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertFl_With0_100(sonNode.GetAttribute("Fl")), 1, 1);
                decimal je_temp_1 = Convert.ToDecimal(sonNode.GetAttribute("Je") == "" ? "0" : sonNode.GetAttribute("Je"));
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(Convert.ToDecimal(je_temp_1), 2).ToString()), 1, 1);
                // The adjusted rate and adjusted amount columns stay blank in this report.
                pdfGenerate.AddToCell2_Right("", 1, 1);
                pdfGenerate.AddToCell2_Right("", 1, 1);
                pdfGenerate.AddToCell2_Left(sonNode.GetAttribute("Bz"), 1, 1);
            }
        }
        #region 初始化头部
        /// <summary>
        /// Nine columns with relative widths summing to 23 match the nine header labels. The \n
        /// splits the 费率 and 金额 headings over two lines.
        /// </summary>
        private PdfPTable InitHeader(PDFGenerate pdfgenerate_0)
        {
            pdfgenerate_0.SetFont("宋体", 9);
            float[] headers = new float[] { 1,4,4, 4, 2, 2, 2,2,2};
            PdfPTable _pdfTable = pdfgenerate_0.CreatePDFTable(9, headers);
            //头行会动态分页
            _pdfTable.HeaderRows = 1;
            pdfgenerate_0.AddToCell2("序号");
            pdfgenerate_0.AddToCell2("项目编码");
            pdfgenerate_0.AddToCell2("项目名称");
            pdfgenerate_0.AddToCell2("计算基础");
            pdfgenerate_0.AddToCell2("费率\n（%）");
            pdfgenerate_0.AddToCell2("金额\n（元）");
            pdfgenerate_0.AddToCell2("调整费率（%）");
            pdfgenerate_0.AddToCell2("调整后金额（元）");
            pdfgenerate_0.AddToCell2("备注");
            return _pdfTable;
        }
        #endregion
    }
}
