/*
 * Renders the list of materials and equipment supplied by the employer: a heading, the project
 * name line and a 10-column table with one row per Dwgcxx/Fbrgycl/FbrgyclMx element, without a
 * total row. InitHeader must create the table before the loop, because row cells are appended
 * through pdfGenerate in call order.
 */
using System;
using TORVIVO.Framework;
using System.Xml;
using System.Xml.XPath;
using iTextSharp.text;

namespace TORVIVO.ComnBQItemToPDF
{
    public class tFBR_Writer:IReportWriter_JS
    {
        #region IReportWriter_JS 成员
        /// <summary>
        /// Returns 12, the highest value among the writers shown.
        /// </summary>
        int IReportWriter_JS.Execute_Order
        {
            get { return 12; }
        }

        public void Execute(PDFGenerate pdfGenerate, GlobalCache globalCache)
        {
            Section chap1_section1 = pdfGenerate.CreateSection("发包人提供材料和工程设备一览表", PDFGenerate.EF_SECTION_TITLE_LEVER_1, globalCache.chap);
            pdfGenerate.SetFont("宋体", 18, iTextSharp.text.Font.BOLD);
            pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(PDFGenerate.EF_SECTION_TITLE_LEVER_1, "发包人提供材料和工程设备一览表"), chap1_section1);
            pdfGenerate.SetFont(PDFGenerate.Font_ST, 9);
            Phrase prange = pdfGenerate.CreatePhrase("工程名称：");
            Chunk c1 = pdfGenerate.CreateChunk(globalCache.DXGCMC + "(" + globalCache.DXGCBH + ")");
            pdfGenerate.AddInSection(pdfGenerate.AddChunk(prange, c1), chap1_section1);
            iTextSharp.text.pdf.PdfPTable GB3 = InitHeader(pdfGenerate);
            XmlNodeList xnl1 = globalCache.doc_temp.SelectNodes("Dwgcxx/Fbrgycl/FbrgyclMx");
            for (int i = 0; i < xnl1.Count; i++)
            {
                XmlNode xmlNode = xnl1[i];
                XmlElement xmlE = (XmlElement)xmlNode;
                // Each pass writes 10 cells in header order: number, material code, name and
                // specification joined by a space, unit, quantity, unit price, amount, delivery
                // method, delivery place and remark.
                pdfGenerate.AddToCell2(xmlE.GetAttribute("Xh"));
                pdfGenerate.AddToCell2(xmlE.GetAttribute("Clbh"));
                pdfGenerate.AddToCell2_Left(xmlE.GetAttribute("Mc") + " " + xmlE.GetAttribute("Ggxh"), 1, 1);
                pdfGenerate.AddToCell2(xmlE.GetAttribute("Dw"));
                // An empty Sl counts as 0. The quantity is rounded to 3 places with the default
                // to-even rule, so 2.0005 prints as 2.000; Dj and Hj are passed on unrounded.
                decimal de = Convert.ToDecimal(xmlE.GetAttribute("Sl") == "" ? "0" : xmlE.GetAttribute("Sl"));
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(decimal.Round(de, 3).ToString()), 1, 1);

                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(xmlE.GetAttribute("Dj")), 1, 1);
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(xmlE.GetAttribute("Hj")), 1, 1);
                pdfGenerate.AddToCell2_Left(xmlE.GetAttribute("Jhfs"), 1, 1);
                pdfGenerate.AddToCell2_Left(xmlE.GetAttribute("Sddd"), 1, 1);
                pdfGenerate.AddToCell2_Left(xmlE.GetAttribute("Bz"), 1, 1);
            }
            // The table enters the section only after all rows are filled.
            pdfGenerate.AddInSection(GB3, chap1_section1);
            pdfGenerate.NewSectionPage(chap1_section1);
        }

        //生成头部
        private static iTextSharp.text.pdf.PdfPTable InitHeader(PDFGenerate pdfgenerate_0)
        {
            pdfgenerate_0.SetFont(PDFGenerate.Font_ST, 9);
            // Ten relative widths, one per header cell.
            float[] widths = new float[]
            {
                1f,3f,4,2,2,2,2,2,2,2
            };
            iTextSharp.text.pdf.PdfPTable GB_0 = pdfgenerate_0.CreatePDFTable(10, widths);
            GB_0.HeaderRows = 1;
            pdfgenerate_0.AddToCell2("序号");
            pdfgenerate_0.AddToCell2("材料编码");
            pdfgenerate_0.AddToCell2("材料（工程设备）名称、规格、型号");
            pdfgenerate_0.AddToCell2("单位");
            pdfgenerate_0.AddToCell2("数量");
            pdfgenerate_0.AddToCell2("单价(元)");
            pdfgenerate_0.AddToCell2("合价(元)");
            pdfgenerate_0.AddToCell2("交货方式");
            pdfgenerate_0.AddToCell2("送达地点");
            pdfgenerate_0.AddToCell2("备注");
            return GB_0;
        }
        #endregion
    }
}
