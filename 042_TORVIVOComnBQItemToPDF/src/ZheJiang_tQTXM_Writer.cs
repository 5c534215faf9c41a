namespace TORVIVO.ComnBQItemToPDF
{
    using iTextSharp.text;
    using iTextSharp.text.pdf;
    using System;    
    using System.Xml;

    public class ZheJiang_tQTXM_Writer : IReportWriter_ZJ
    {
        int IReportWriter_ZJ.Execute_Order
        {
            get
            {
                // Order value 4, the lowest among the writers shown here.
                return 4;
            }
        }

        public void Execute(PDFGenerate pdfGenerate, GlobalCache globalCache)
        {
            Section section = pdfGenerate.CreateSection("其他项目清单与计价汇总表", 1, globalCache.chap);            
            pdfGenerate.SetFont("宋体", 18f, 1);
            pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, "其他项目清单与计价汇总表"), section);
            pdfGenerate.SetFont("宋体", 9f);
            Phrase text = pdfGenerate.CreatePhrase("工程名称：");
            Chunk element = pdfGenerate.CreateChunk((globalCache.DXGCMC + "(" + globalCache.DXGCBH + ")"));
            pdfGenerate.AddInSection(pdfGenerate.AddChunk(text, element), section);
            PdfPTable table2 = InitHeader(pdfGenerate);
            //将报价项目加入到PDF报表中
            XmlNodeList selectNodes = globalCache.doc_temp.SelectNodes("Dwgcxx/Qtxm/QtxmMx");
            decimal num = 0M;
            for (int i = 0; i < selectNodes.Count; i++)
            {
                XmlNode node = selectNodes[i];
                XmlElement de = (XmlElement)node;                
                pdfGenerate.AddToCell2(de.GetAttribute("Xh"));
                pdfGenerate.AddToCell2_Left(de.GetAttribute("Mc"), 1, 1);
                // Only items whose Xmlb has no dot are summed: "1" counts, while "1.2" is printed
                // but left out. For dotted rows Je is never parsed, so non-numeric text there
                // cannot throw.
                if (de.GetAttribute("Xmlb").IndexOf(".") < 0)
                {
                    num += Convert.ToDecimal((de.GetAttribute("Je")) == "" ? "0" : de.GetAttribute("Je"));
                }                
                // Je fills 金额, and the blank cell leaves 结算金额 empty, keeping five cells per row
                // with Bz last.
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(de.GetAttribute("Je")), 1, 1);
                pdfGenerate.AddToCell2("");
                pdfGenerate.AddToCell2_Left(de.GetAttribute("Bz"), 1, 1);
            }
            // The label spans 序号 and 项目名称, and two blanks close out 结算金额 and 备注. The total uses
            // banker's rounding, e.g. 3.125 shows as 3.12.
            pdfGenerate.AddToCell2("合计",1,2);
            pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(num, 2).ToString()), 1, 1);
            pdfGenerate.AddToCell2("");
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
            pdfgenerate_0.AddToCell2("金额(元)");
            pdfgenerate_0.AddToCell2("结算金额（元）");
            pdfgenerate_0.AddToCell2("备注");

            return table;
        }       
    }
}
