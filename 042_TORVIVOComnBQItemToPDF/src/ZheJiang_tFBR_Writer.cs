/*
 * Builds the list of materials and equipment supplied by the employer: a section with a title and
 * project line, then a ten-column table with one row per Dwgcxx/Fbrgycl/FbrgyclMx element of the
 * temp document. The header row comes from InitHeader before any body cells are added, and the
 * finished table goes into the section before NewSectionPage.
 */
using iTextSharp.text.pdf;
using System;
using System.Xml;

namespace TORVIVO.ComnBQItemToPDF
{
    public class ZheJiang_tFBR_Writer : IReportWriter_ZJ
    {
        int IReportWriter_ZJ.Execute_Order
        {
            // Order value 12, read only through IReportWriter_ZJ.
            get { return 12; }
        }

        public void Execute(PDFGenerate pdfGenerate, GlobalCache globalCache)
        {
            iTextSharp.text.Section section = pdfGenerate.CreateSection("发包人提供材料和工程设备一览表", 1, globalCache.chap);
            pdfGenerate.SetFont("宋体", 18, iTextSharp.text.Font.BOLD);
            pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, "发包人提供材料和工程设备一览表"), section);
            pdfGenerate.SetFont("宋体", 9);
            iTextSharp.text.Phrase p = pdfGenerate.CreatePhrase("工程名称：");
            iTextSharp.text.Chunk c = pdfGenerate.CreateChunk(globalCache.DXGCMC + "(" + globalCache.DXGCBH + ")");
            pdfGenerate.AddInSection(pdfGenerate.AddChunk(p, c), section);
            //初始化表格表头
            iTextSharp.text.pdf.PdfPTable table = InitHeader(pdfGenerate);
            //根据temp.xml表达式格式化出表格内容
            XmlNodeList FBRGYCL_MXNodeList = globalCache.doc_temp.SelectNodes("Dwgcxx/Fbrgycl/FbrgyclMx");
            // If no element matches the path, the loop does not run and the table holds only its
            // header row.
            foreach (XmlNode fywj_mx in FBRGYCL_MXNodeList)
            {
                XmlElement node = (XmlElement)fywj_mx;
                pdfGenerate.AddToCell2(node.GetAttribute("Xh"));
                pdfGenerate.AddToCell2(node.GetAttribute("Clbh"));
                // Name and specification share the third column, separated by one space; an empty
                // Ggxh leaves a trailing space.
                pdfGenerate.AddToCell2_Left(node.GetAttribute("Mc") + " " + node.GetAttribute("Ggxh"));
                pdfGenerate.AddToCell2(node.GetAttribute("Dw"));
                decimal sl = Convert.ToDecimal(node.GetAttribute("Sl") == "" ? "0" : node.GetAttribute("Sl"));
                // This Math.Round has no mode, so midpoints go to even, and 1.2345 becomes 1.234.
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(sl, 3).ToString()));
                // Dj and Hj are passed as stored text, without the parsing and rounding applied to
                // Sl.
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(node.GetAttribute("Dj")));
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(node.GetAttribute("Hj")));
                pdfGenerate.AddToCell2_Left(node.GetAttribute("Jhfs"));
                pdfGenerate.AddToCell2_Left(node.GetAttribute("Sddd"));
                pdfGenerate.AddToCell2_Left(node.GetAttribute("Bz"));
            }
            pdfGenerate.AddInSection(table, section);
            pdfGenerate.NewSectionPage(section);
        }
        private static iTextSharp.text.pdf.PdfPTable InitHeader(PDFGenerate pdfGenerate)
        {
            pdfGenerate.SetFont("宋体", 9);
            // Ten widths for ten columns; each body row adds exactly ten cells, so the two counts
            // must change together.
            float[] widths = { 1.0f, 3.0f, 4.0f, 2.0f, 2.0f, 2.0f, 2.0f, 2.0f, 2.0f, 2.0f };
            iTextSharp.text.pdf.PdfPTable table = pdfGenerate.CreatePDFTable(10, widths);
            table.HeaderRows = 1;
            pdfGenerate.AddToCell2("序号");
            pdfGenerate.AddToCell2("材料编码");
            pdfGenerate.AddToCell2("材料（工程设备）名称、规格、型号");
            pdfGenerate.AddToCell2("单位");
            pdfGenerate.AddToCell2("数量");
            pdfGenerate.AddToCell2("单价(元)");
            pdfGenerate.AddToCell2("合价(元)");
            pdfGenerate.AddToCell2("交货方式");
            pdfGenerate.AddToCell2("送达地点");
            pdfGenerate.AddToCell2("备注");
            return table;
        }
    }
}
