/*
 * Builds the general-contractor service-fee section: a bold title, the project line and a
 * seven-column table with one row per ZcbfwfMx element. Each row shows the item value, service
 * content, calculation base, rate and amount. Every row's Je adds into the closing 合计 row, which
 * rounds halves away from zero.
 */
using iTextSharp.text.pdf;
using iTextSharp.text;
using System;
using System.Xml;
namespace TORVIVO.ComnBQItemToPDF
{
    public class tZCBFWF_Writer : IReportWriter_JS
    {

        #region IReportWriter Members

        int IReportWriter_JS.Execute_Order
        {
            // Fixed value 9 returned through the interface.
            get { return 9; }
        }

        public void Execute(PDFGenerate pdfGenerate, GlobalCache globalCache)
        {

            Section chapJZ_QZ = pdfGenerate.CreateSection("总承包服务费计价表", 1, globalCache.chap);

            pdfGenerate.SetFont("宋体", 18, Font.BOLD);
            pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, "总承包服务费计价表"), chapJZ_QZ);

            pdfGenerate.SetFont("宋体", 9);
        
            pdfGenerate.AddInSection(pdfGenerate.AddChunk(pdfGenerate.CreatePhrase("工程名称："), pdfGenerate.CreateChunk(globalCache.DXGCMC + "(" + globalCache.DXGCBH + ")")), chapJZ_QZ);
            PdfPTable tHeader = InitHeader(pdfGenerate);
            XmlNodeList xnl = globalCache.doc_temp.SelectNodes("Dwgcxx/Zcbfwf/ZcbfwfMx");
            decimal sum = 0;
            for (int i = 0; i < xnl.Count; i++)
            {
                XmlNode xn = xnl[i];
                XmlElement new_node_xe = (XmlElement)xn;
                pdfGenerate.AddToCell2(new_node_xe.GetAttribute("Xh"));
                pdfGenerate.AddToCell2_Left(new_node_xe.GetAttribute("Mc"), 1, 1);
                
                // The item value is passed as raw text and takes no part in the total.
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(new_node_xe.GetAttribute("Xmjz")), 1, 1);
                pdfGenerate.AddToCell2_Left(new_node_xe.GetAttribute("Fwnr"), 1, 1);
                pdfGenerate.AddToCell2_Left(new_node_xe.GetAttribute("Jsjc"), 1, 1);
                
                // The rate goes through ConvertFl_With0_100 rather than the amount formatter, and
                // its result is not used in any sum.
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertFl_With0_100(new_node_xe.GetAttribute("Fl")), 1, 1);
                // Every row counts: an empty Je is 0, and non-numeric text throws FormatException.
                // The Je shown is taken as given, not recomputed from value and rate.
                sum += System.Convert.ToDecimal(new_node_xe.GetAttribute("Je") == "" ? "0" : new_node_xe.GetAttribute("Je"));
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(new_node_xe.GetAttribute("Je")), 1, 1);
            }
            // The label takes six columns, so the total alone completes the seven.
            pdfGenerate.AddToCell2("合计",1,6);
            // Rounds halves away from zero, unlike the tables that use the default: 12.345 becomes
            // 12.35, where the default would give 12.34.
            pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(sum, 2, MidpointRounding.AwayFromZero).ToString()),1,1);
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

            // Seven relative widths summing to 15, so the name column takes 4/15 of the width.
            float[] widths = new float[] { 1f, 4f,2f,2f,2f,2f,2f };
            PdfPTable pDFTable = pdfGenerate.CreatePDFTable(7, widths);
            pDFTable.HeaderRows = 1;

            pdfGenerate.AddToCell2("序号");
            pdfGenerate.AddToCell2("项目名称");
            pdfGenerate.AddToCell2("项目价值(元)");
            pdfGenerate.AddToCell2("服务内容");
            pdfGenerate.AddToCell2("计算基础");
            pdfGenerate.AddToCell2("费率(%)");
            pdfGenerate.AddToCell2("金额(元)");

            return pDFTable;
        }
        #endregion
    }
}
