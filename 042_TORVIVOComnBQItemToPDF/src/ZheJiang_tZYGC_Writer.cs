namespace TORVIVO.ComnBQItemToPDF
{
    using iTextSharp.text;
    using iTextSharp.text.pdf;
    using System;    
    using System.Xml;

    public class ZheJiang_tZYGC_Writer : IReportWriter_ZJ
    {
        int IReportWriter_ZJ.Execute_Order
        {
            get
            {
                // Order value 7 among the writers shown here.
                return 7;
            }
        }

        public void Execute(PDFGenerate pdfGenerate, GlobalCache globalCache)
        {
            Section section = pdfGenerate.CreateSection("专业工程暂估价及结算价表", 1, globalCache.chap);            
            pdfGenerate.SetFont("宋体", 18f, 1);
            pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, "专业工程暂估价及结算价表"), section);
            pdfGenerate.SetFont("宋体", 9f);
            Phrase text = pdfGenerate.CreatePhrase("工程名称：");
            Chunk element = pdfGenerate.CreateChunk((globalCache.DXGCMC + "(" + globalCache.DXGCBH + ")"));
            pdfGenerate.AddInSection(pdfGenerate.AddChunk(text, element), section);
            PdfPTable table2 = InitHeader(pdfGenerate);
            //将报价项目加入到PDF报表中
            XmlNodeList selectNodes = globalCache.doc_temp.SelectNodes("Dwgcxx/Zygczg/ZygczgMx");
            decimal num = 0M;
            for (int i = 0; i < selectNodes.Count; i++)
            {
                XmlNode node = selectNodes[i];
                XmlElement de = (XmlElement)node;
                pdfGenerate.AddToCell2(de.GetAttribute("Xh"));
                pdfGenerate.AddToCell2_Left(de.GetAttribute("Mc"), 1, 1);
                pdfGenerate.AddToCell2_Left(de.GetAttribute("Gcnr"), 1, 1);
                // Je is summed unrounded. An empty Je counts as 0; other non-numeric text throws
                // FormatException.
                num += Convert.ToDecimal((de.GetAttribute("Je")) == "" ? "0" : de.GetAttribute("Je"));
                // Je lands under 暂估金额. The two blanks leave 结算金额 and 差额± empty, and Bz fills 备注,
                // keeping seven cells per row.
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(de.GetAttribute("Je")), 1, 1);
                pdfGenerate.AddToCell2("");
                pdfGenerate.AddToCell2("");
                pdfGenerate.AddToCell2_Left(de.GetAttribute("Bz"),1,1);
            }
            // A three-column label, the rounded total under 暂估金额, then three blanks give 3 + 1 + 3
            // = 7 cells. The total uses banker's rounding.
            pdfGenerate.AddToCell2("合计", 1, 3);
            pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(num, 2).ToString()), 1, 1);
            pdfGenerate.AddToCell2("");
            pdfGenerate.AddToCell2("");
            pdfGenerate.AddToCell2("");
            pdfGenerate.AddInSection(table2, section);            
            pdfGenerate.NewSectionPage(section);
        }

        private static PdfPTable InitHeader(PDFGenerate pdfgenerate_0)
        {
            pdfgenerate_0.SetFont("宋体", 9f);
            // Name and content share width 3. The array length must stay seven to match the column
            // count passed to CreatePDFTable.
            float[] widths = new float[] { 1f, 3f, 3f, 2f, 2f, 2f, 2f };
            PdfPTable table = pdfgenerate_0.CreatePDFTable(7, widths);
            table.HeaderRows = 1;
            pdfgenerate_0.AddToCell2("序号");
            pdfgenerate_0.AddToCell2("工程名称");
            pdfgenerate_0.AddToCell2("工程内容");
            pdfgenerate_0.AddToCell2("暂估金额（元）");
            pdfgenerate_0.AddToCell2("结算金额（元）");
            pdfgenerate_0.AddToCell2("差额±（元）");
            pdfgenerate_0.AddToCell2("备注");
            return table;
        }        
    }
}
