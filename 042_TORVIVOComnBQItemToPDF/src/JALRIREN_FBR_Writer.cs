/*
 * Renders the list of employer-supplied materials and equipment into its own PDF section. Execute
 * writes the title and the project name, and InitHeader builds a nine-column table with one
 * repeating caption row. One nine-cell row is then written for every Dwgcxx/Fbrgycl/FbrgyclMx
 * element that the XPath finds in globalCache.doc_temp. No totals are kept, and when nothing
 * matches only the header is printed.
 */
using System;
using iTextSharp.text;
using iTextSharp.text.pdf;
using System.Xml;



namespace TORVIVO.ComnBQItemToPDF
{
    public class JALRIREN_FBR_Writer : IReportWriter_JALRIREN
    {
        #region IReportWriter 成员
        /// <summary>
        /// Explicit interface implementation returning the fixed value 11, reachable only through
        /// an IReportWriter_JALRIREN reference.
        /// </summary>
        int IReportWriter_JALRIREN.Execute_Order { get { return 11; } }

        public void Execute(PDFGenerate pdfGenerate, GlobalCache globalCache)
        {
            //创建一个章节
            Section section1 = pdfGenerate.CreateSection("发包人提供材料和工程设备一览表", 1, globalCache.chap);

            //显示标题
            pdfGenerate.SetFont("宋体", 18, Font.BOLD);
            pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, "发包人提供材料和工程设备一览表"), section1);
            //写入工程编码和名称
            pdfGenerate.SetFont("宋体", 9);
            Phrase pharse1 = pdfGenerate.CreatePhrase("工程名称：");
            Chunk ch1 = pdfGenerate.CreateChunk(globalCache.DXGCMC + "(" + globalCache.DXGCBH + ")");
            pdfGenerate.AddInSection(pdfGenerate.AddChunk(pharse1, ch1), section1);

            //初始化标题和头部
            PdfPTable preTable = InitHeader(pdfGenerate);
            // SelectNodes returns the matches in document order, and each one is cast to
            // XmlElement.
            XmlNodeList rcNodeList = globalCache.doc_temp.SelectNodes("Dwgcxx/Fbrgycl/FbrgyclMx");
            for (int i = 0; i < rcNodeList.Count; i++)
            {
                XmlNode rcNode = rcNodeList[i];
                XmlElement rcEle = (XmlElement)rcNode;
                pdfGenerate.AddToCell2(rcEle.GetAttribute("Xh"));
                // Name and specification share one cell, joined by a space, so an empty Ggxh
                // leaves a trailing space.
                pdfGenerate.AddToCell2_Left(rcEle.GetAttribute("Mc") + " " + rcEle.GetAttribute("Ggxh"));
                pdfGenerate.AddToCell2(rcEle.GetAttribute("Dw"));
                // An empty Sl counts as 0, but other non-numeric text makes Convert.ToDecimal
                // throw.
                decimal sl = Convert.ToDecimal(rcEle.GetAttribute("Sl") == "" ? "0" : rcEle.GetAttribute("Sl"));
                // Math.Round without a mode rounds halves to even, so 2.0005 shows as 2.000 here,
                // where the sub-item table would show 2.001.
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(sl, 3).ToString()));
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(rcEle.GetAttribute("Dj")));
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(rcEle.GetAttribute("Hj")));
                pdfGenerate.AddToCell2_Left(rcEle.GetAttribute("Jhfs"));
                pdfGenerate.AddToCell2_Left(rcEle.GetAttribute("Sddd"));
                pdfGenerate.AddToCell2_Left(rcEle.GetAttribute("Bz"));
            }
            pdfGenerate.AddInSection(preTable, section1);
            pdfGenerate.NewSectionPage(section1);
        }

        /// <summary>
        /// 初始化表格头部中的单元格
        /// </summary>
        /// <param name="pdfgenerate_0"></param>
        /// <returns></returns>
        private static PdfPTable InitHeader(PDFGenerate pdfgenerate_0)
        {
            pdfgenerate_0.SetFont("宋体", 9);
            // Relative widths: the combined name and specification column gets 5, and every other
            // column gets 2.
            float[] columnWidthArr = new float[] { 2, 5, 2, 2, 2, 2, 2, 2, 2 };
            PdfPTable preTable = pdfgenerate_0.CreatePDFTable(9, columnWidthArr);
            // HeaderRows = 1 repeats the caption row on each page the table spans.
            preTable.HeaderRows = 1;
            pdfgenerate_0.AddToCell2("序号");
            pdfgenerate_0.AddToCell2("材料（工程设备）名称、规格、型号");
            pdfgenerate_0.AddToCell2("单位");
            pdfgenerate_0.AddToCell2("数量");
            pdfgenerate_0.AddToCell2("单价(元)");
            pdfgenerate_0.AddToCell2("合价(元)");
            pdfgenerate_0.AddToCell2("交货方式");
            pdfgenerate_0.AddToCell2("送达地点");
            pdfgenerate_0.AddToCell2("备注");
            return preTable;

        }
        #endregion
    }
}
