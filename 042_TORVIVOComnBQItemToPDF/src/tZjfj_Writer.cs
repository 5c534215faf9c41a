/*
 * Builds the lump-sum progress-payment breakdown section: a bold title, the project line and a
 * thirteen-column table with room for ten payments. Each ZjxmjdkzffjMx element gives a row with
 * its number, name and total Zjje. The Zfje of each child element follows in document order,
 * padded with blanks up to ten payment cells. The 合计 row shows the sum of all Zjje values and
 * leaves the payment columns empty.
 */
using iTextSharp.text.pdf;
using iTextSharp.text;
using System;
using System.Xml;
namespace TORVIVO.ComnBQItemToPDF
{
    public class tZjfj_Writer : IReportWriter_JS
    {

        #region IReportWriter Members

        int IReportWriter_JS.Execute_Order
        {
            // Fixed value 11, the highest of the values returned by the writers here.
            get { return 11; }
        }

        public void Execute(PDFGenerate pdfGenerate, GlobalCache globalCache)
        {

            Section chapJZ_QZ = pdfGenerate.CreateSection("总价项目进度款支付分解表", 1, globalCache.chap);

            pdfGenerate.SetFont("宋体", 18, Font.BOLD);
            pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, "总价项目进度款支付分解表"), chapJZ_QZ);

            pdfGenerate.SetFont("宋体", 9);
        
            pdfGenerate.AddInSection(pdfGenerate.AddChunk(pdfGenerate.CreatePhrase("工程名称："), pdfGenerate.CreateChunk(globalCache.DXGCMC + "(" + globalCache.DXGCBH + ")")), chapJZ_QZ);
            PdfPTable tHeader = InitHeader(pdfGenerate);
            XmlNodeList xnl = globalCache.doc_temp.SelectNodes("Dwgcxx/Zjxmjdkzffj/ZjxmjdkzffjMx");
            decimal sum = 0;
            for (int i = 0; i < xnl.Count; i++)
            {
                XmlNode xn = xnl[i];
                XmlElement new_node_xe = (XmlElement)xn;
                pdfGenerate.AddToCell2(new_node_xe.GetAttribute("Xh"));
                // The name uses plain AddToCell2 here, not the _Left form used for names in the
                // other tables.
                pdfGenerate.AddToCell2(new_node_xe.GetAttribute("Mc"));
                // An empty Zjje is 0. The row shows it rounded half away from zero, e.g. 1000.005
                // prints from 1000.01.
                decimal zjje = System.Convert.ToDecimal(new_node_xe.GetAttribute("Zjje") == "" ? "0" : new_node_xe.GetAttribute("Zjje"));//合计
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(zjje, 2, MidpointRounding.AwayFromZero).ToString()), 1, 1);
                // Parses Zjje again and adds it unrounded, so the total is rounded only once, at
                // the end.
                sum += System.Convert.ToDecimal(new_node_xe.GetAttribute("Zjje") == "" ? "0" : new_node_xe.GetAttribute("Zjje"));

                // Counts every child node, including any that are not elements; the cast below
                // would throw InvalidCastException on such a node.
                int All_Node_Count = xn.ChildNodes.Count;
                foreach (XmlNode xn_zffjOne in xn.ChildNodes)
                {
                    XmlElement new_node_xe_zffjOne = (XmlElement)xn_zffjOne;
                    // One cell per child, so the order of the children sets the payment column:
                    // the first child fills 首次支付.
                    pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(new_node_xe_zffjOne.GetAttribute("Zfje")), 1, 1);
                }

                // Pads to ten payment cells, e.g. 3 children get 7 blanks. With ten or more
                // children no padding is added, and each child beyond ten moves the following
                // cells along by one column.
                for (int s = All_Node_Count; s < 10; s++)//一共10格
                {
                    pdfGenerate.AddToCell2_Right("", 1, 1);
                }


            }
            // The label covers two columns; the total and ten blank payment cells complete the
            // thirteen.
            pdfGenerate.AddToCell2("合计",1,2);
            // Halves round away from zero, e.g. 2.345 becomes 2.35.
            decimal zj = Math.Round(sum, 2, MidpointRounding.AwayFromZero);
            pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(zj.ToString()), 1, 1);

            pdfGenerate.AddToCell2_Right("", 1, 1);
            pdfGenerate.AddToCell2_Right("", 1, 1);
            pdfGenerate.AddToCell2_Right("", 1, 1);
            pdfGenerate.AddToCell2_Right("", 1, 1);
            pdfGenerate.AddToCell2_Right("", 1, 1);
            pdfGenerate.AddToCell2_Right("", 1, 1);
            pdfGenerate.AddToCell2_Right("", 1, 1);
            pdfGenerate.AddToCell2_Right("", 1, 1);
            pdfGenerate.AddToCell2_Right("", 1, 1);
            pdfGenerate.AddToCell2_Right("", 1, 1);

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

            // Thirteen widths for the thirteen columns: 1 for the number, 3 each for name and
            // total, and 2 for each of the ten payments.
            float[] widths = new float[] { 1f, 3f, 3f, 2f, 2f, 2f, 2f, 2f , 2f, 2f, 2f, 2f, 2f };
            
            PdfPTable pDFTable = pdfGenerate.CreatePDFTable(13, widths);
            pDFTable.HeaderRows = 1;

            pdfGenerate.AddToCell2("序号");
            pdfGenerate.AddToCell2("项目名称");
            pdfGenerate.AddToCell2("总价\n金额");
            pdfGenerate.AddToCell2("首次\n支付");
            pdfGenerate.AddToCell2("二次\n支付");
            pdfGenerate.AddToCell2("三次\n支付");
            pdfGenerate.AddToCell2("四次\n支付");
            pdfGenerate.AddToCell2("五次\n支付");
            pdfGenerate.AddToCell2("六次\n支付");
            pdfGenerate.AddToCell2("七次\n支付");
            pdfGenerate.AddToCell2("八次\n支付");
            pdfGenerate.AddToCell2("九次\n支付");
            pdfGenerate.AddToCell2("十次\n支付");
            return pDFTable;
        }
        #endregion
    }
}
