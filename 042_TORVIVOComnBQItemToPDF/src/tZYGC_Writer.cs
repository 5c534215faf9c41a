/*
 * Builds the specialty-works provisional-estimate section: a bold title, the project line and a
 * seven-column table with one row per ZygczgMx element. Only the estimated amount is filled from
 * the XML. The settled-amount and difference columns stay blank in every row and in the 合计 row,
 * which shows the sum of all Je values.
 */
using iTextSharp.text.pdf;
using iTextSharp.text;
using System;
using System.Xml;
namespace TORVIVO.ComnBQItemToPDF
{
    public class tZYGC_Writer : IReportWriter_JS
    {

        #region IReportWriter Members

        int IReportWriter_JS.Execute_Order
        {
            // Fixed value 7 returned through the interface.
            get { return 7; }
        }

        public void Execute(PDFGenerate pdfGenerate, GlobalCache globalCache)
        {

            Section chapJZ_QZ = pdfGenerate.CreateSection("专业工程暂估价及结算价表", 1, globalCache.chap);

            pdfGenerate.SetFont("宋体", 18, Font.BOLD);
            pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, "专业工程暂估价及结算价表"), chapJZ_QZ);

            pdfGenerate.SetFont("宋体", 9);
           
            pdfGenerate.AddInSection(pdfGenerate.AddChunk(pdfGenerate.CreatePhrase("工程名称："), pdfGenerate.CreateChunk(globalCache.DXGCMC + "(" + globalCache.DXGCBH + ")")), chapJZ_QZ);
            PdfPTable tHeader = InitHeader(pdfGenerate);
            XmlNodeList xnl = globalCache.doc_temp.SelectNodes("Dwgcxx/Zygczg/ZygczgMx");
            decimal sum = 0;
            for (int i = 0; i < xnl.Count; i++)
            {
                XmlNode xn = xnl[i];
                XmlElement new_node_xe = (XmlElement)xn;
                pdfGenerate.AddToCell2(new_node_xe.GetAttribute("Xh"));
                pdfGenerate.AddToCell2_Left(new_node_xe.GetAttribute("Mc"), 1, 1);
                // The work content, Gcnr, goes left-aligned into the third column.
                pdfGenerate.AddToCell2_Left(new_node_xe.GetAttribute("Gcnr"), 1, 1);
                    // An empty Je counts as 0. The total uses the parsed values, while the cell
                    // below shows the raw text.
                    sum += System.Convert.ToDecimal(new_node_xe.GetAttribute("Je") == "" ? "0" : new_node_xe.GetAttribute("Je"));
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(new_node_xe.GetAttribute("Je")), 1, 1);
                // These two blanks fill the settled-amount and difference columns.
                pdfGenerate.AddToCell2("");
                pdfGenerate.AddToCell2("");
                pdfGenerate.AddToCell2_Left(new_node_xe.GetAttribute("Bz"), 1, 1);
           
            }
            // The label covers three columns; the total plus three blanks fill the seven.
            pdfGenerate.AddToCell2("合计",1,3);
            // Halves round to even: 0.125 becomes 0.12.
            pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(sum,2).ToString()),1,1);
            pdfGenerate.AddToCell2("");
            pdfGenerate.AddToCell2("");
            pdfGenerate.AddToCell2("");
            pdfGenerate.AddInSection(tHeader, chapJZ_QZ);

            pdfGenerate.NewSectionPage(chapJZ_QZ);
        }
        /// <summary>
        /// 初始化表头。返回表格主体对象
        /// </summary>
        /// <param name="pdfGenerate">PDF生成对象</param>
        private static PdfPTable InitHeader(PDFGenerate pdfGenerate)
        {
            
            pdfGenerate.SetFont("宋体", 9);

            float[] widths = new float[] { 1f, 3f, 3f ,2f,2f,2f,2f};
            PdfPTable pDFTable = pdfGenerate.CreatePDFTable(7, widths);
            pDFTable.HeaderRows = 1;

            pdfGenerate.AddToCell2("序号");
            pdfGenerate.AddToCell2("工程名称");
            pdfGenerate.AddToCell2("工程内容");
            pdfGenerate.AddToCell2("暂估金额（元）");
            pdfGenerate.AddToCell2("结算金额（元）");
            pdfGenerate.AddToCell2("差额±（元）");
            pdfGenerate.AddToCell2("备注"); 
            return pDFTable;
        }
        #endregion
    }
}
