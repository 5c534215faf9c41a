/*
 * Builds the provisional-sum detail section: a bold title, the project line and a five-column
 * table with one row per ZljeMx element. Each row shows number, name, unit, provisional amount and
 * remark, and each Zdje adds into the 合计 row at the end.
 */
using iTextSharp.text.pdf;
using iTextSharp.text;
using System;
using System.Xml;
namespace TORVIVO.ComnBQItemToPDF
{
    public class tZLJE_Writer : IReportWriter_JS
    {

        #region IReportWriter Members

        int IReportWriter_JS.Execute_Order
        {
            // Fixed value 5 returned through the interface.
            get { return 5; }
        }

        public void Execute(PDFGenerate pdfGenerate, GlobalCache globalCache)
        {

            Section chapJZ_QZ = pdfGenerate.CreateSection("暂列金额明细表", 1, globalCache.chap);

            pdfGenerate.SetFont("宋体", 18, Font.BOLD);
            pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, "暂列金额明细表"), chapJZ_QZ);

            pdfGenerate.SetFont("宋体", 9);
          
            pdfGenerate.AddInSection(pdfGenerate.AddChunk(pdfGenerate.CreatePhrase("工程名称："), pdfGenerate.CreateChunk(globalCache.DXGCMC + "(" + globalCache.DXGCBH + ")")), chapJZ_QZ);
            PdfPTable tHeader = InitHeader(pdfGenerate);
            XmlNodeList xnl = globalCache.doc_temp.SelectNodes("Dwgcxx/Zlje/ZljeMx");
            decimal sum = 0;
            for (int i = 0; i < xnl.Count; i++)
            {
                XmlNode xn = xnl[i];
                XmlElement new_node_xe = (XmlElement)xn;
                pdfGenerate.AddToCell2(new_node_xe.GetAttribute("Xh"));
                pdfGenerate.AddToCell2_Left(new_node_xe.GetAttribute("Mc"), 1, 1);
                // The unit is printed as given; when the attribute is absent, GetAttribute returns
                // an empty string and the cell is blank.
                pdfGenerate.AddToCell2(new_node_xe.GetAttribute("Dw"));
                // The sum uses the parsed Zdje, with an empty value counting as 0, while the next
                // cell shows the raw text.
                sum += System.Convert.ToDecimal(new_node_xe.GetAttribute("Zdje") == "" ? "0" : new_node_xe.GetAttribute("Zdje"));
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(new_node_xe.GetAttribute("Zdje")), 1, 1);
                pdfGenerate.AddToCell2_Left(new_node_xe.GetAttribute("Bz"), 1, 1);

            }
            // The label covers three columns; the total and a blank remark cell finish the five.
            pdfGenerate.AddToCell2("合计",1,3);
            // Halves round to even: 7.125 becomes 7.12.
            pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(sum, 2).ToString()),1,1);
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

            float[] widths = new float[] { 1f, 4f, 2f, 2f, 3f};
            PdfPTable pDFTable = pdfGenerate.CreatePDFTable(5, widths);
            pDFTable.HeaderRows = 1;

            pdfGenerate.AddToCell2("序号");
            pdfGenerate.AddToCell2("项目名称");
            pdfGenerate.AddToCell2("计量单位");
            pdfGenerate.AddToCell2("暂定金额(元)");
            pdfGenerate.AddToCell2("备注");

            return pDFTable;
        }
        #endregion
    }
}
