namespace TORVIVO.ComnBQItemToPDF
{
    using iTextSharp.text;
    using iTextSharp.text.pdf;
    using System;    
    using System.Xml;

    public class ZheJiang_tZjfj_Writer : IReportWriter_ZJ
    {
        int IReportWriter_ZJ.Execute_Order
        {
            get
            {
                // Order value 11, the highest among the writers shown here.
                return 11;
            }
        }

        public void Execute(PDFGenerate pdfGenerate, GlobalCache globalCache)
        {
            Section section = pdfGenerate.CreateSection("总价项目进度款支付分解表", 1, globalCache.chap);            
            pdfGenerate.SetFont("宋体", 18f, 1);
            pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, "总价项目进度款支付分解表"), section);
            pdfGenerate.SetFont("宋体", 9f);
            Phrase text = pdfGenerate.CreatePhrase("工程名称：");
            Chunk element = pdfGenerate.CreateChunk((globalCache.DXGCMC + "(" + globalCache.DXGCBH + ")"));
            pdfGenerate.AddInSection(pdfGenerate.AddChunk(text, element), section);
            PdfPTable table2 = InitHeader(pdfGenerate);
            //将报价项目加入到PDF报表中
            XmlNodeList selectNodes = globalCache.doc_temp.SelectNodes("Dwgcxx/Zjxmjdkzffj/ZjxmjdkzffjMx");
            decimal num = 0M;
            for (int i = 0; i < selectNodes.Count; i++)
            {
                XmlNode node = selectNodes[i];
                XmlElement de = (XmlElement)node;
                pdfGenerate.AddToCell2(de.GetAttribute("Xh"));
                pdfGenerate.AddToCell2(de.GetAttribute("Mc"));
                // An empty Zjje counts as 0; other non-numeric text throws FormatException and
                // stops the report.
                decimal tmpMoney = Convert.ToDecimal((de.GetAttribute("Zjje")) == "" ? "0" : de.GetAttribute("Zjje"));
                // The row amount rounds midpoints away from zero, e.g. 2.345 shows as 2.35.
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(tmpMoney,2,MidpointRounding.AwayFromZero).ToString()), 1, 1);
                  // The total sums the raw Zjje values and is rounded only once, at the 合计 row.
                  num += Convert.ToDecimal((de.GetAttribute("Zjje")) == "" ? "0" : de.GetAttribute("Zjje"));

                  // Number of child nodes, used below to pad the payment columns. Each child must
                  // be an element, or the cast in the loop throws.
                  int count = node.ChildNodes.Count;
                  foreach (XmlNode node7 in node.ChildNodes)
                  {
                      XmlElement element4 = (XmlElement)node7;
                      // Children fill the payment columns in document order, with the first child
                      // under 首次支付.
                      pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(element4.GetAttribute("Zfje")), 1, 1);
                  }
                  // Pads the row to ten payment cells, e.g. 3 children get 7 blanks, for 2 + 1 +
                  // 10 = 13 cells. With ten or more children, no padding is added.
                  for (int k = count; k <10; k++ )
                  {
                      pdfGenerate.AddToCell2_Right("", 1, 1);
                  }
            }            
            // The label spans 序号 and 项目名称, and the ten blanks after the total cover every payment
            // column.
            pdfGenerate.AddToCell2("合计", 1, 2);
            pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Math.Round(num, 2,MidpointRounding.AwayFromZero).ToString()), 1, 1);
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
            pdfGenerate.AddInSection(table2, section);
            pdfGenerate.NewSectionPage(section);
        }

        private static PdfPTable InitHeader(PDFGenerate pdfgenerate_0)
        {
            pdfgenerate_0.SetFont("宋体", 9f);
            // Thirteen relative widths for the thirteen columns. The newline in each payment
            // heading splits it over two lines within its cell.
            float[] widths = new float[] { 1f, 3f, 3f, 2f, 2f, 2f, 2f, 2f,2f,2f,2f,2f,2f };
            PdfPTable table = pdfgenerate_0.CreatePDFTable(13, widths);
            table.HeaderRows = 1;
            pdfgenerate_0.AddToCell2("序号");
            pdfgenerate_0.AddToCell2("项目名称");
            pdfgenerate_0.AddToCell2("总价\n金额");
            pdfgenerate_0.AddToCell2("首次\n支付");
            pdfgenerate_0.AddToCell2("二次\n支付");
            pdfgenerate_0.AddToCell2("三次\n支付");
            pdfgenerate_0.AddToCell2("四次\n支付");
            pdfgenerate_0.AddToCell2("五次\n支付");
            pdfgenerate_0.AddToCell2("六次\n支付");
            pdfgenerate_0.AddToCell2("七次\n支付");
            pdfgenerate_0.AddToCell2("八次\n支付");
            pdfgenerate_0.AddToCell2("九次\n支付");
            pdfgenerate_0.AddToCell2("十次\n支付");
            return table;
        }                 
    }
}
