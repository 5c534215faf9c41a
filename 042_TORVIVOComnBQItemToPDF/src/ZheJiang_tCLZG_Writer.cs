/*
 * Adds a section under globalCache.chap with the table of provisional unit prices for materials
 * and equipment. The rows come from the ClzgMx elements of the unit project loaded in
 * globalCache.doc_temp. InitHeader builds a 13-column table in which the quantity, provisional,
 * confirmed and difference groups are each a nested two-column header. Execute fills one 13-cell
 * row per element, filling the code, name, unit, bid quantity, provisional unit price and total
 * and remark cells and leaving the confirmed and difference cells blank. It ends with a totals row
 * that sums Hj.
 */
using System;
using System.Xml;
using iTextSharp.text;
using iTextSharp.text.pdf;


namespace TORVIVO.ComnBQItemToPDF
{
 public class ZheJiang_tCLZG_Writer : IReportWriter_ZJ
    {
     /// <summary>
     /// This is an explicit implementation, so the value is visible only through IReportWriter_ZJ,
     /// where 6 sets this table's place among the writers.
     /// </summary>
     int IReportWriter_ZJ.Execute_Order
     {
         get { return 6; }
     }

     public void Execute(PDFGenerate pdfGenerate, GlobalCache globalCache)
     {
         iTextSharp.text.Section section = pdfGenerate.CreateSection("材料（工程设备）暂估单价及调整表", 1, globalCache.chap);
         pdfGenerate.SetFont("宋体", 18, iTextSharp.text.Font.BOLD);
         pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, "材料（工程设备）暂估单价及调整表"), section);
         pdfGenerate.SetFont("宋体", 9);
         iTextSharp.text.Phrase phrase = pdfGenerate.CreatePhrase("工程名称：");
         iTextSharp.text.Chunk chunk_dxgcmc = pdfGenerate.CreateChunk(globalCache.DXGCMC + "(" + globalCache.DXGCBH+ ")");
         pdfGenerate.AddInSection(pdfGenerate.AddChunk(phrase, chunk_dxgcmc), section);

         PdfPTable mytable = InitHeader(pdfGenerate);

         // The relative path matches Dwgcxx as doc_temp's root element; with no ClzgMx rows the
         // table gets only its header and totals row.
         XmlNodeList list = globalCache.doc_temp.SelectNodes("Dwgcxx/Clzg/ClzgMx");
         decimal je=0;
         for (int i = 0; i < list.Count; i++)
         {
             XmlNode row = list[i];
             XmlElement xmlrow = (XmlElement)row;
              // Each row makes 13 calls in header order: four single columns, the bid and empty
              // confirmed quantity, the provisional price and total, four blank confirmed and
              // difference cells, and the remark.
              pdfGenerate.AddToCell2(xmlrow.GetAttribute("Xh"));
              pdfGenerate.AddToCell2(xmlrow.GetAttribute("Clbh"));
              pdfGenerate.AddToCell2_Left(xmlrow.GetAttribute("Mc") + " " + xmlrow.GetAttribute("Ggxh"), 1, 1);
              pdfGenerate.AddToCell2(xmlrow.GetAttribute("Dw"));
              // An empty Sl counts as 0, and Math.Round(d, 3) turns 12.3456 into 12.346 before
              // formatting.
              decimal d = Convert.ToDecimal(xmlrow.GetAttribute("Sl")==""?"0":xmlrow.GetAttribute("Sl"));
              pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0((Math.Round(d, 3).ToString())),1,1);

              pdfGenerate.AddToCell2("");
              pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(xmlrow.GetAttribute("Dj")),1,1);
              // je adds the unrounded Hj values and is rounded only in the totals row, so two rows
              // of 10.004 give a total of 20.01.
              je += Convert.ToDecimal(xmlrow.GetAttribute("Hj")==""?"0":xmlrow.GetAttribute("Hj"));
              pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(xmlrow.GetAttribute("Hj")), 1, 1);
              pdfGenerate.AddToCell2("");
              pdfGenerate.AddToCell2("");
              pdfGenerate.AddToCell2("");
              pdfGenerate.AddToCell2("");
              pdfGenerate.AddToCell2_Left(xmlrow.GetAttribute("Bz"), 1, 1);
         }
         // 合计 covers the first four columns; three blanks, the total under the provisional total
         // column and five more blanks complete the 13 cells.
         pdfGenerate.AddToCell2("合计", 1, 4);
         pdfGenerate.AddToCell2("");
         pdfGenerate.AddToCell2("");
         pdfGenerate.AddToCell2("");
         pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0((Math.Round(je, 2)).ToString()), 1, 1);
         pdfGenerate.AddToCell2("");
         pdfGenerate.AddToCell2("");
         pdfGenerate.AddToCell2("");
         pdfGenerate.AddToCell2("");
         pdfGenerate.AddToCell2("");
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
         // There is one relative width per body column; each two-column group below is a nested
         // table sitting over two of these columns.
         float[] headers1 = {1,3,5,2,2,2,2,2,2,2,2,2,2 };  //每一列的宽度
         PdfPTable mytable = pdfgenerate_0.CreatePDFTable(13, headers1);
         mytable.HeaderRows = 1;
         pdfgenerate_0.AddToCell2("序号");
         pdfgenerate_0.AddToCell2("材料编码");
         pdfgenerate_0.AddToCell2("材料(工程设备)名称、规格、型号");
         pdfgenerate_0.AddToCell2("计量单位");
         headers1 = new float[]{2,2};
         PdfPTable numtable = pdfgenerate_0.CreatePDFTable(headers1);
         // The group title spans both nested columns and the two subtitles form the nested second
         // row; the next three groups repeat this pattern.
         numtable.AddCell(pdfgenerate_0.CreateCell2("数量",1,2));
         numtable.AddCell(pdfgenerate_0.CreateCell2("投标"));
         numtable.AddCell(pdfgenerate_0.CreateCell2("确认"));
         pdfgenerate_0.AddToCell2(numtable, 1, 2);
         headers1 = new float[] { 2, 2 };
         numtable = pdfgenerate_0.CreatePDFTable(headers1);
         numtable.AddCell(pdfgenerate_0.CreateCell2("暂估（元）", 1, 2));
         numtable.AddCell(pdfgenerate_0.CreateCell2("单价"));
         numtable.AddCell(pdfgenerate_0.CreateCell2("合价"));
         pdfgenerate_0.AddToCell2(numtable, 1, 2); 
         headers1 = new float[] { 2, 2 };
         numtable = pdfgenerate_0.CreatePDFTable(headers1);
         numtable.AddCell(pdfgenerate_0.CreateCell2("确认（元）", 1, 2));
         numtable.AddCell(pdfgenerate_0.CreateCell2("单价"));
         numtable.AddCell(pdfgenerate_0.CreateCell2("合价"));
         pdfgenerate_0.AddToCell2(numtable, 1, 2); 
         headers1 = new float[] { 2, 2 };
         numtable = pdfgenerate_0.CreatePDFTable(headers1);
         numtable.AddCell(pdfgenerate_0.CreateCell2("差额±（元）", 1, 2));
         numtable.AddCell(pdfgenerate_0.CreateCell2("单价"));
         numtable.AddCell(pdfgenerate_0.CreateCell2("合价"));
         pdfgenerate_0.AddToCell2(numtable, 1, 2);
         // 备注 is the thirteenth header column, after four single cells and four groups of two.
         pdfgenerate_0.AddToCell2("备注");
         return mytable;
     }


    }
}
