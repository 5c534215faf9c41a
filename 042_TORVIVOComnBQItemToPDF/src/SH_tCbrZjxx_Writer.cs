/*
 * Renders the table of contractor-supplied materials and equipment, under the price-information
 * difference method, as a section under globalCache.chap. Execute writes a title, a subtitle and
 * the project-name line, then a 10-column header from InitHeader. After that it adds one row per
 * Dwgcxx/Cbrgycl/CbrgyclMx element in globalCache.doc_temp. Unlike the other sections shown, this
 * one has no total row; the table is added and NewSectionPage follows.
 */
using System;
using System.Xml;
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace TORVIVO.ComnBQItemToPDF
{
    public class SH_tCbrZjxx_Writer : IReportWriter_SH
    {

        #region IReportWriter 成员

        int IReportWriter_SH.Execute_Order
        {
            get { return 13; }
        }

        public void Execute(PDFGenerate pdfGenerate, GlobalCache globalCache)
        {
            // The section title holds the full name, while the visible heading is split into a
            // title paragraph and a bracketed subtitle.
            Section section = pdfGenerate.CreateSection("承包人提供主要材料和工程设备一览表（适用造价信息差额调整法）", 1, globalCache.chap);

            pdfGenerate.SetFont("宋体", 18, Font.BOLD);
            Paragraph paragraph = pdfGenerate.CreateParagraph(1, "承包人提供主要材料和工程设备一览表");
            pdfGenerate.AddInSection(paragraph, section);

            // Created before the font drops to size 9, so the subtitle is built while the 18-point
            // bold setting is still current.
            pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, "（适用造价信息差额调整法）"), section);

            pdfGenerate.SetFont("宋体", 9);
            Phrase phrase = pdfGenerate.CreatePhrase("工程名称：");
            Chunk chunk = pdfGenerate.CreateChunk(globalCache.DXGCMC + "(" + globalCache.DXGCBH + ")");
            pdfGenerate.AddInSection(pdfGenerate.AddChunk(phrase, chunk), section);

            PdfPTable table = InitHeader(pdfGenerate);

            XmlNodeList nodeList = globalCache.doc_temp.SelectNodes("Dwgcxx/Cbrgycl/CbrgyclMx");
            for (int i = 0; i < nodeList.Count; i++)
            {
                XmlNode node = nodeList[i];
                XmlElement ele = (XmlElement)node;

                // Ten cells per row, matching the ten header columns; the count must stay in step
                // with InitHeader.
                pdfGenerate.AddToCell2(ele.GetAttribute("Xh"));
                pdfGenerate.AddToCell2(ele.GetAttribute("Clbh"));
                pdfGenerate.AddToCell2_Left(ele.GetAttribute("Mc") + " " + ele.GetAttribute("Ggxh"), 1, 1);
                pdfGenerate.AddToCell2(ele.GetAttribute("Dw"));
                // An empty Sl becomes 0, and text that is not a decimal throws FormatException.
                // Only the quantity is parsed and rounded to three places; the other numeric
                // columns pass their text straight to the formatter.
                decimal Sl = Convert.ToDecimal(ele.GetAttribute("Sl") == "" ? "0" : ele.GetAttribute("Sl"));
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(Sl, 3).ToString()), 1, 1);
                // Risk factor, base price and bid price all go through the same amount formatter
                // as unparsed attribute text.
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(ele.GetAttribute("Fxxs")), 1, 1);
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(ele.GetAttribute("JzDj")), 1, 1);
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(ele.GetAttribute("TbDj")), 1, 1);
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(ele.GetAttribute("")), 1, 1);
                pdfGenerate.AddToCell2_Left(ele.GetAttribute("Bz"), 1, 1);
            }

            pdfGenerate.AddInSection(table, section);

            //自动分页
            pdfGenerate.NewSectionPage(section);
        }

        #endregion
        /// <summary>
        /// 初始化PDF文档
        /// </summary>
        /// <returns>PdfPTable对象</returns>
        private static PdfPTable InitHeader(PDFGenerate pdfgenerate_0)
        {
            #region "初始化PDF文档的格式" 
            pdfgenerate_0.SetFont("宋体", 9);
            //创建10列表格
            float[] widths = new float[] { 1f, 2f, 4f, 2f, 2f, 2f, 2f, 2f, 2f, 2f };
            PdfPTable table = pdfgenerate_0.CreatePDFTable(10, widths);
            // The single header row repeats on each page when the table splits.
            table.HeaderRows = 1;
            //表格头结构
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
            #endregion
            return table;
        }
    }
}
