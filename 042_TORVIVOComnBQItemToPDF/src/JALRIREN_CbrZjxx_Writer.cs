/*
 * Renders the list of main materials and equipment supplied by the contractor, for the
 * price-information difference adjustment method. It writes two title lines, the project name,
 * then a 10-column table with one row per CbrgyclMx element under Dwgcxx/Cbrgycl. Rows are copied
 * from the element attributes with no totals and no arithmetic. The table is added to the section
 * only after every row is written.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using System.Xml;
using iTextSharp.text.xml.simpleparser;

namespace TORVIVO.ComnBQItemToPDF
{
    public class JALRIREN_CbrZjxx_Writer : IReportWriter_JALRIREN
    {
        #region IReportWriter_JALRIREN 成员
        /// <summary>
        /// Ordering value for this writer among the IReportWriter_JALRIREN writers. The summary table
        /// uses 0, measures 3, provisional prices 6 and this list 12.
        /// </summary>
        int IReportWriter_JALRIREN.Execute_Order { get {
            return 12;
        } }
        public void Execute(PDFGenerate pdfGenerate, GlobalCache globalCache)
        {
            // The section title carries the full name, while the page heading splits it over two
            // 18-point paragraphs.
            Section bqfy = pdfGenerate.CreateSection("承包人提供主要材料和工程设备一览表（适用造价信息差额调整法）", 1, globalCache.chap);
            pdfGenerate.SetFont("宋体", 18, Font.BOLD);
            pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, "承包人提供主要材料和工程设备一览表"), bqfy);
            pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, "（适用造价信息差额调整法）"), bqfy);
            pdfGenerate.SetFont("宋体", 9);
            Phrase phrase_GCMC = pdfGenerate.CreatePhrase("工程名称：");
            Chunk chunk_GCMC = pdfGenerate.CreateChunk(globalCache.DXGCMC + "(" + globalCache.DXGCBH + ")");
            pdfGenerate.AddInSection(pdfGenerate.AddChunk(phrase_GCMC, chunk_GCMC), bqfy);
            PdfPTable pdfTable = InitHeader(pdfGenerate);

            // With no matching elements, the table contains only its header row.
            XmlNodeList nodes_CbrMx = globalCache.doc_temp.SelectNodes("Dwgcxx/Cbrgycl/CbrgyclMx");
            foreach (XmlNode node_CbrMx in nodes_CbrMx)
            {
                XmlElement element_CbrMx = (XmlElement)node_CbrMx;
                pdfGenerate.AddToCell2(element_CbrMx.GetAttribute("Xh"));
                pdfGenerate.AddToCell2(element_CbrMx.GetAttribute("Clbh"));
                // Mc and Ggxh are joined with a space, so an empty Ggxh leaves a trailing space.
                pdfGenerate.AddToCell2_Left(element_CbrMx.GetAttribute("Mc") + " " + element_CbrMx.GetAttribute("Ggxh"), 1, 1);
                pdfGenerate.AddToCell2(element_CbrMx.GetAttribute("Dw"));


                // Sl is kept as text and never parsed, so any value prints exactly as given; only
                // an empty one is replaced by 0.
                string Sl_dw = element_CbrMx.GetAttribute("Sl") == "" ? "0" : element_CbrMx.GetAttribute("Sl");
                pdfGenerate.AddToCell2_Right(Sl_dw, 1, 1);
                // Fxxs, JzDj and TbDj each pass through ConvertJE_ContainsResult_0 and are printed
                // right-aligned.
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(element_CbrMx.GetAttribute("Fxxs")), 1, 1);
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(element_CbrMx.GetAttribute("JzDj")), 1, 1);
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(element_CbrMx.GetAttribute("TbDj")), 1, 1);
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(element_CbrMx.GetAttribute("")), 1, 1);
                pdfGenerate.AddToCell2_Left(element_CbrMx.GetAttribute("Bz"), 1, 1);
            }
            pdfGenerate.AddInSection(pdfTable,bqfy);
            pdfGenerate.NewSectionPage(bqfy);
        }
        #endregion

        #region 初始化头部
        /// <summary>
        /// Ten header cells match the ten widths, which sum to 21 and give the name column 4/21 of
        /// the table width. Each data row also adds ten cells.
        /// </summary>
        private static PdfPTable InitHeader(PDFGenerate pdfgenerate_0)
        {
            pdfgenerate_0.SetFont("宋体", 9);
            float[] headers = new float[] { 1, 2, 4, 2, 2, 2,2, 2,2, 2};
            PdfPTable _pdfTable = pdfgenerate_0.CreatePDFTable(10, headers);
            //头行会动态分页
            _pdfTable.HeaderRows = 1;
            pdfgenerate_0.AddToCell2("序号");
            pdfgenerate_0.AddToCell2("材料编码");
            pdfgenerate_0.AddToCell2("名称、规格、型号");
            pdfgenerate_0.AddToCell2("单位");
            pdfgenerate_0.AddToCell2("数量");
            pdfgenerate_0.AddToCell2("风险系数(%)");
            
            pdfgenerate_0.AddToCell2("基准单价\n(元)");
            pdfgenerate_0.AddToCell2("投标单价\n(元)");
            pdfgenerate_0.AddToCell2("发承包人确认单价(元)");

            pdfgenerate_0.AddToCell2("备注");
            return _pdfTable;
        }
        #endregion
    }
}
