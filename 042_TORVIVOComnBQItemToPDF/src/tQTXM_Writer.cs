/*
 * Builds the other-items summary section: a bold title, the project line and a five-column table
 * with one row per QtxmMx element, in document order. Every row is printed, but only rows whose
 * Xmlb has no dot add to the total in the 合计 row.
 */
using iTextSharp.text.pdf;
using iTextSharp.text;
using System;
using System.Xml;
namespace TORVIVO.ComnBQItemToPDF
{
    public class tQTXM_Writer : IReportWriter_JS
    {

        #region IReportWriter Members

        int IReportWriter_JS.Execute_Order
        {
            // Fixed value 4 returned through the interface.
            get { return 4; }
        }

        public void Execute(PDFGenerate pdfGenerate, GlobalCache globalCache)
        {

            Section chapJZ_QZ = pdfGenerate.CreateSection("其他项目清单与计价汇总表", 1, globalCache.chap);

            pdfGenerate.SetFont("宋体", 18, Font.BOLD);
            pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, "其他项目清单与计价汇总表"), chapJZ_QZ);

            pdfGenerate.SetFont("宋体", 9);
          
            pdfGenerate.AddInSection(pdfGenerate.AddChunk(pdfGenerate.CreatePhrase("工程名称："), pdfGenerate.CreateChunk(globalCache.DXGCMC + "(" + globalCache.DXGCBH + ")")), chapJZ_QZ);
            PdfPTable tHeader = InitHeader(pdfGenerate);
            // If nothing matches, only the 合计 row is printed, with a total of 0.
            XmlNodeList xnl = globalCache.doc_temp.SelectNodes("Dwgcxx/Qtxm/QtxmMx");
            decimal sum = 0;
            for (int i = 0; i < xnl.Count; i++)
            {
                XmlNode xn = xnl[i];
                XmlElement new_node_xe = (XmlElement)xn;
                pdfGenerate.AddToCell2(new_node_xe.GetAttribute("Xh"));
                pdfGenerate.AddToCell2_Left(new_node_xe.GetAttribute("Mc"), 1, 1);

                // Rows without a dot in Xmlb are top-level items, so sub-items are not counted
                // twice. For example, Xmlb "1" adds its Je, while "1.2" is shown but skipped; an
                // empty Xmlb also counts.
                if (new_node_xe.GetAttribute("Xmlb").IndexOf(".") < 0)//小的明细只算大项就行了
                {
                    // An empty Je counts as 0; non-numeric text throws FormatException.
                    sum += System.Convert.ToDecimal(new_node_xe.GetAttribute("Je") == "" ? "0" : new_node_xe.GetAttribute("Je"));
                }
              

                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(new_node_xe.GetAttribute("Je")), 1, 1);
                // The settled-amount column is left blank.
                pdfGenerate.AddToCell2("");

                pdfGenerate.AddToCell2_Left(new_node_xe.GetAttribute("Bz"), 1, 1);
           
            }
            // The label covers two columns; with the total and two blanks, the row fills all five.
            pdfGenerate.AddToCell2("合计",1,2);
            // Rounded once to two decimals with halves to even: 12.345 becomes 12.34.
            pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0( Math.Round( sum,2).ToString()),1,1);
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

            float[] widths = new float[] { 1f, 4f, 2f, 2f ,3f};
            PdfPTable pDFTable = pdfGenerate.CreatePDFTable(5, widths);
            pDFTable.HeaderRows = 1;

            pdfGenerate.AddToCell2("序号");
            pdfGenerate.AddToCell2("项目名称");
            pdfGenerate.AddToCell2("金额(元)");
            pdfGenerate.AddToCell2("结算金额（元）");
            pdfGenerate.AddToCell2("备注");

            return pDFTable;
        }
        #endregion
    }
}
