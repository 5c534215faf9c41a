/*
 * Adds a section under globalCache.chap listing the main materials and equipment the contractor
 * supplies, for the price-information difference adjustment method. Execute prints a two-line
 * heading and the project name, then builds a ten-column header with InitHeader. It then adds one
 * ten-cell row per Cbrgycl/CbrgyclMx element from globalCache.doc_temp, with no totals row.
 */
using System;
using System.Xml;
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace TORVIVO.ComnBQItemToPDF
{
    public class ZheJiang_tCbrZjxx_Writer : IReportWriter_ZJ
    {
        /// <summary>
        /// Exposed only through IReportWriter_ZJ; 13 sets this table's place among the writers.
        /// </summary>
        int IReportWriter_ZJ.Execute_Order
        {
            get { return 13;}
        }



        public void Execute(PDFGenerate pdfGenerate, GlobalCache globalCache)
        {
            // The section title keeps the bracketed method in one string, while the printed
            // heading splits it over two paragraphs.
            iTextSharp.text.Section section = pdfGenerate.CreateSection("承包人提供主要材料和工程设备一览表（适用造价信息差额调整法）", 1, globalCache.chap);
            
            pdfGenerate.SetFont("宋体", 18, iTextSharp.text.Font.BOLD);
            pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, "承包人提供主要材料和工程设备一览表"), section);
            pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1,"（适用造价信息差额调整法）"), section);
            pdfGenerate.SetFont("宋体", 9);

            iTextSharp.text.Phrase phrase = pdfGenerate.CreatePhrase("工程名称：");
            iTextSharp.text.Chunk chunk_dxgcmc = pdfGenerate.CreateChunk(globalCache.DXGCMC+"("+globalCache.DXGCBH+")");
            pdfGenerate.AddInSection(pdfGenerate.AddChunk(phrase, chunk_dxgcmc), section);

            PdfPTable mytable = InitHeader(pdfGenerate);

            // With no CbrgyclMx rows the table has only its header, since no totals row follows.
            XmlNodeList list = globalCache.doc_temp.SelectNodes("Dwgcxx/Cbrgycl/CbrgyclMx");
            for (int i = 0; i < list.Count; i++)
            {
                XmlNode row = list[i];
                XmlElement xmlrow = (XmlElement)row;
                // Ten calls per row, one for each header column, in the same order.
                pdfGenerate.AddToCell2(xmlrow.GetAttribute("Xh"));
                pdfGenerate.AddToCell2(xmlrow.GetAttribute("Clbh"));
                pdfGenerate.AddToCell2_Left(xmlrow.GetAttribute("Mc") + " " + xmlrow.GetAttribute("Ggxh"),1,1);
                pdfGenerate.AddToCell2(xmlrow.GetAttribute("Dw"));
                // An empty Sl counts as 0 and is rounded to three places, so 0.12345 becomes
                // 0.123.
                Decimal d = Convert.ToDecimal(xmlrow.GetAttribute("Sl")==""?"0":xmlrow.GetAttribute("Sl") );
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0((Math.Round(d, 3).ToString())),1,1);
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(xmlrow.GetAttribute("Fxxs")),1,1);
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(xmlrow.GetAttribute("JzDj")),1,1);
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(xmlrow.GetAttribute("TbDj")), 1, 1);
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(xmlrow.GetAttribute("")), 1, 1);
                pdfGenerate.AddToCell2_Left(xmlrow.GetAttribute("Bz"), 1, 1);
            }
            pdfGenerate.AddInSection(mytable, section);
            pdfGenerate.NewSectionPage(section);
        }
        /// <summary>
        /// 初始化表头
        /// </summary>
        /// <returns></returns>
        private static PdfPTable InitHeader(PDFGenerate pdfgenerate_0)
        {
            pdfgenerate_0.SetFont("宋体", 9);
            // Ten relative widths summing to 21, of which the name column gets 4.
            float[] headers1 = { 1,2,4,2,2,2,2,2,2,2 };  //每一列的宽度
            PdfPTable mytable = pdfgenerate_0.CreatePDFTable(10, headers1);
            mytable.HeaderRows = 1;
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
            return mytable;
        }

    }
}
