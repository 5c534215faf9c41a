namespace TORVIVO.ComnBQItemToPDF
{
    using iTextSharp.text;
    using iTextSharp.text.pdf;
    using System;    
    using System.Xml;

    public class ZheJiang_tZLJE_Writer : IReportWriter_ZJ
    {
        int IReportWriter_ZJ.Execute_Order
        {
            get
            {
                // Order value 5 among the writers shown here.
                return 5;
            }
        }

        public void Execute(PDFGenerate pdfGenerate, GlobalCache globalCache)
        {
            Section section = pdfGenerate.CreateSection("暂列金额明细表", 1, globalCache.chap);            
            pdfGenerate.SetFont("宋体", 18f, 1);
            pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, "暂列金额明细表"), section);
            pdfGenerate.SetFont("宋体", 9f);
            Phrase text = pdfGenerate.CreatePhrase("工程名称：");
            Chunk element = pdfGenerate.CreateChunk((globalCache.DXGCMC + "(" + globalCache.DXGCBH + ")"));
            pdfGenerate.AddInSection(pdfGenerate.AddChunk(text, element), section);
            PdfPTable table2 = InitHeader(pdfGenerate);
            //将报价项目加入到PDF报表中
            XmlNodeList selectNodes = globalCache.doc_temp.SelectNodes("Dwgcxx/Zlje/ZljeMx");
            decimal num = 0M;
            for (int i = 0; i < selectNodes.Count; i++)
            {
                XmlNode node = selectNodes[i];
                XmlElement de = (XmlElement)node;
                pdfGenerate.AddToCell2(de.GetAttribute("Xh"));
                pdfGenerate.AddToCell2_Left(de.GetAttribute("Mc"), 1, 1);
                pdfGenerate.AddToCell2(de.GetAttribute("Dw"));                
                // Zdje is both summed and displayed. An empty value counts as 0; other non-numeric
                // text throws FormatException and stops the report.
                num += Convert.ToDecimal((de.GetAttribute("Zdje")) == "" ? "0" : de.GetAttribute("Zdje"));
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(de.GetAttribute("Zdje")), 1, 1);
                // Bz fills the fifth column, so each node row is exactly five cells.
                pdfGenerate.AddToCell2_Left(de.GetAttribute("Bz"), 1, 1);
            }
            // The label spans three columns (序号, 项目名称, 计量单位), and the amount plus one blank
            // complete the five. Banker's rounding applies, e.g. 1.005 shows as 1.00.
            pdfGenerate.AddToCell2("合计", 1, 3);
            pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(num, 2).ToString()), 1, 1);
            pdfGenerate.AddToCell2("");
            pdfGenerate.AddInSection(table2, section);            
            pdfGenerate.NewSectionPage(section);
        }

        private static PdfPTable InitHeader(PDFGenerate pdfgenerate_0)
        {
            pdfgenerate_0.SetFont("宋体", 9f);
            float[] widths = new float[] { 1f, 4f, 2f, 2f, 3f };
            PdfPTable table = pdfgenerate_0.CreatePDFTable(5, widths);
            // The header row repeats on each page the table spans.
            table.HeaderRows = 1;
            pdfgenerate_0.AddToCell2("序号");
            pdfgenerate_0.AddToCell2("项目名称");
            pdfgenerate_0.AddToCell2("计量单位");
            pdfgenerate_0.AddToCell2("暂定金额(元)");
            pdfgenerate_0.AddToCell2("备注");
            return table;
        }        
    }
}
