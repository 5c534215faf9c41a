/*
 * Adds a section under globalCache.chap with the list and pricing table for lump-sum measure
 * items. The rows come from the ZjCs children in globalCache.doc_temp. Each direct child gives a
 * nine-cell row, and each of its element children gives a sub-row with a blank code cell. The 合计
 * row sums Je of the top-level items only, and the adjustment columns stay empty throughout.
 */
using System;
using System.Xml;

using iTextSharp.text;
using iTextSharp.text.pdf;

namespace TORVIVO.ComnBQItemToPDF
{
    public class ZheJiang_tCSXM_Writer : IReportWriter_ZJ
    {
        /// <summary>
        /// The value is exposed only through IReportWriter_ZJ; 3 sets this table's place among the
        /// writers.
        /// </summary>
        int IReportWriter_ZJ.Execute_Order
        {
            get { return 3; }
        }
        public void Execute(PDFGenerate pdfGenerate, GlobalCache globalCache)
        {
            iTextSharp.text.Section section = pdfGenerate.CreateSection("总价措施项目清单与计价表", 1, globalCache.chap);

            pdfGenerate.SetFont("宋体", 18, iTextSharp.text.Font.BOLD);
            pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(1, "总价措施项目清单与计价表"), section);

            pdfGenerate.SetFont("宋体", 9);
            iTextSharp.text.Phrase phrase = pdfGenerate.CreatePhrase("工程名称：");
            iTextSharp.text.Chunk chunk_dxgcmc = pdfGenerate.CreateChunk(globalCache.DXGCMC+"("+globalCache.DXGCBH+")");
            pdfGenerate.AddInSection(pdfGenerate.AddChunk(phrase, chunk_dxgcmc),section);

            PdfPTable mytable = InitHeader(pdfGenerate);
            // If ZjCs is missing this is null and the ChildNodes loop is skipped.
            XmlNode zjcs = globalCache.doc_temp.SelectSingleNode("Dwgcxx/Csxm/ZjCs");

            decimal je=0;
            if (zjcs != null)
            foreach (XmlNode row in zjcs.ChildNodes)
            {
                // Each ZjCs child must be an element, since the cast throws otherwise; its nine
                // cells follow the header, with both adjustment columns left blank.
                XmlElement xmlrow = (XmlElement)row;
                pdfGenerate.AddToCell2(xmlrow.GetAttribute("Xh"));
                pdfGenerate.AddToCell2(xmlrow.GetAttribute("Bm"));
                pdfGenerate.AddToCell2_Left(xmlrow.GetAttribute("Mc"),1,1);
                pdfGenerate.AddToCell2_Left(xmlrow.GetAttribute("Jsjc"),1,1);
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertFl_With0_100(xmlrow.GetAttribute("Fl")),1,1);
                // Only top-level items add to je: items of 100 and 50, where the first has a 30
                // sub-item, total 150, not 180.
                je += Convert.ToDecimal(xmlrow.GetAttribute("Je")==""?"0":xmlrow.GetAttribute("Je"));
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(xmlrow.GetAttribute("Je")),1,1);
                pdfGenerate.AddToCell2_Right("", 1,1);
                pdfGenerate.AddToCell2_Right("",1,1);
                pdfGenerate.AddToCell2_Left(xmlrow.GetAttribute("Bz"),1,1);
                // The foreach casts every child node to XmlElement, so a text or comment child
                // would throw.
                foreach (XmlElement zw in row.ChildNodes)
                {
                    pdfGenerate.AddToCell2(zw.GetAttribute("Xh"));
                    pdfGenerate.AddToCell2("");
                    pdfGenerate.AddToCell2_Left(zw.GetAttribute("Mc"),1,1);
                    pdfGenerate.AddToCell2_Left(zw.GetAttribute("Jsjc"),1,1);
                    pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertFl_With0_100(zw.GetAttribute("Fl")),1,1);
                    pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(zw.GetAttribute("Je")), 1, 1);
                    pdfGenerate.AddToCell2_Right("", 1, 1);
                    pdfGenerate.AddToCell2_Right("", 1, 1);
                    pdfGenerate.AddToCell2_Left(zw.GetAttribute("Bz"), 1, 1);
                }
            }
            // 合计 spans the first five columns, and the total under 金额 plus three blanks finish the
            // nine cells.
            pdfGenerate.AddToCell2("合计", 1, 5);
            pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0((Math.Round(je, 2)).ToString()), 1, 1);
            pdfGenerate.AddToCell2_Right("", 1, 1);
            pdfGenerate.AddToCell2_Right("", 1, 1);
            pdfGenerate.AddToCell2_Right("", 1, 1);
            pdfGenerate.AddInSection(mytable, section);
            pdfGenerate.NewSectionPage(section);
        }
        /// <summary>
        /// 初始化表头
        /// </summary>
        /// <returns></returns>
        private PdfPTable InitHeader(PDFGenerate pdfgenerate_0)
        {
            pdfgenerate_0.SetFont("宋体", 9);
            // Nine relative widths, one per column; the code, name and calculation-base columns
            // get 4 parts each.
            float[] headers1 = { 1,4,4,  4, 2, 2, 2, 2, 2 };  //每一列的宽度
            PdfPTable mytable = pdfgenerate_0.CreatePDFTable(9, headers1);
            mytable.HeaderRows = 1;
            pdfgenerate_0.AddToCell2("序号");
            pdfgenerate_0.AddToCell2("项目编码");
            pdfgenerate_0.AddToCell2("项目名称");
            pdfgenerate_0.AddToCell2("计算基础");
            pdfgenerate_0.AddToCell2("费率\n（%）");
            pdfgenerate_0.AddToCell2("金额\n（元）");
            pdfgenerate_0.AddToCell2("调整费率（%）");
            pdfgenerate_0.AddToCell2("调整后金额（元）");
            pdfgenerate_0.AddToCell2("备注");
            return mytable;
        }
    }
}
