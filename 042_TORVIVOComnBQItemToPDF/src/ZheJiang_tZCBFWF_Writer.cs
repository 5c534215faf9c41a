namespace TORVIVO.ComnBQItemToPDF
{
    using iTextSharp.text;
    using iTextSharp.text.pdf;
    using System;    
    using System.Xml;

    public class ZheJiang_tZCBFWF_Writer : IReportWriter_ZJ
    {
        int IReportWriter_ZJ.Execute_Order
        {
            get
            {
                // Order value 9 among the writers shown here.
                return 9;
            }
        }

        public void Execute(PDFGenerate pdfGenerate, GlobalCache globalCache)
        {
            Section section = pdfGenerate.CreateSection("总承包服务费计价表", 1, globalCache.chap);            
            pdfGenerate.SetFont("宋体", 18f, 1);
            pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, "总承包服务费计价表"), section);
            pdfGenerate.SetFont("宋体", 9f);
            Phrase text = pdfGenerate.CreatePhrase("工程名称：");
            Chunk element = pdfGenerate.CreateChunk((globalCache.DXGCMC + "(" + globalCache.DXGCBH + ")"));
            pdfGenerate.AddInSection(pdfGenerate.AddChunk(text, element), section);
            PdfPTable table2 = InitHeader(pdfGenerate);
            //将报价项目加入到PDF报表中
            XmlNodeList selectNodes = globalCache.doc_temp.SelectNodes("Dwgcxx/Zcbfwf/ZcbfwfMx");
            decimal num = 0M;
            for (int i = 0; i < selectNodes.Count; i++)
            {
                XmlNode node = selectNodes[i];
                XmlElement de = (XmlElement)node;                
                pdfGenerate.AddToCell2(de.GetAttribute("Xh"));
                pdfGenerate.AddToCell2_Left(de.GetAttribute("Mc"), 1, 1);
                // Amounts and the rate are formatted through PDFGenerate helpers from the raw
                // attribute text, so row values are not rounded here.
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(de.GetAttribute("Xmjz")), 1, 1);
                pdfGenerate.AddToCell2_Left(de.GetAttribute("Fwnr"), 1, 1);
                pdfGenerate.AddToCell2_Left(de.GetAttribute("Jsjc"), 1, 1);
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertFl_With0_100(de.GetAttribute("Fl")), 1, 1);
                // Only Je is summed. An empty Je counts as 0; other non-numeric text throws
                // FormatException and stops the report.
                num += Convert.ToDecimal((de.GetAttribute("Je")) == "" ? "0" : de.GetAttribute("Je"));
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(de.GetAttribute("Je")), 1, 1);
            }            
            // The label spans the first six columns, so the total sits under 金额 and the row needs
            // no trailing blank.
            pdfGenerate.AddToCell2("合计", 1, 6);
            // This total rounds midpoints away from zero: 2.345 shows as 2.35, where banker's
            // rounding would give 2.34.
            pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(num, 2,MidpointRounding.AwayFromZero).ToString()), 1, 1);
            pdfGenerate.AddInSection(table2, section);            
            pdfGenerate.NewSectionPage(section);
        }

        private static PdfPTable InitHeader(PDFGenerate pdfgenerate_0)
        {
            pdfgenerate_0.SetFont("宋体", 9f);
            // Relative widths: the name column is twice as wide as each other data column and four
            // times as wide as 序号.
            float[] widths = new float[] { 1f, 4f, 2f, 2f, 2f, 2f, 2f };
            PdfPTable table = pdfgenerate_0.CreatePDFTable(7, widths);
            table.HeaderRows = 1;
            pdfgenerate_0.AddToCell2("序号");
            pdfgenerate_0.AddToCell2("项目名称");
            pdfgenerate_0.AddToCell2("项目价值(元)");
            pdfgenerate_0.AddToCell2("服务内容");
            pdfgenerate_0.AddToCell2("计算基础");
            pdfgenerate_0.AddToCell2("费率(%)");
            pdfgenerate_0.AddToCell2("金额(元)");
            return table;
        }                 
    }
}
