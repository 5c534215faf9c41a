/*
 * Renders the table of lump-sum measures: a heading, the project name line, a 9-column table built
 * from the children of Dwgcxx/Csxm/ZjCs in globalCache.doc_temp, and a total row. Each top-level
 * item is written as one row, followed directly by one row per child element, so sub-items appear
 * under their parent. Row cells go through pdfGenerate in call order after InitHeader has created
 * the table. The table is added to the section only after every row is written.
 */
using System;
using System.Xml;
using TORVIVO.Framework;
using iTextSharp.text;

namespace TORVIVO.ComnBQItemToPDF
{
    public class tCSXM_Writer : IReportWriter_JS
    {
        #region IReportWriter_JS 成员
        int IReportWriter_JS.Execute_Order
        {
            get { return 3; }
        }

        public void Execute(PDFGenerate pdfGenerate, GlobalCache globalCache)
        {
            Section csxm_section = pdfGenerate.CreateSection("总价措施项目清单与计价表", PDFGenerate.EF_SECTION_TITLE_LEVER_1, globalCache.chap);
            pdfGenerate.SetFont("宋体", 18, iTextSharp.text.Font.BOLD);
            pdfGenerate.AddInSection(pdfGenerate.CreateParagraph(PDFGenerate.EF_SECTION_TITLE_LEVER_1, "总价措施项目清单与计价表"), csxm_section);
            pdfGenerate.SetFont(PDFGenerate.Font_ST, 9);
            Phrase prange = pdfGenerate.CreatePhrase("工程名称：");
            Chunk c1 = pdfGenerate.CreateChunk(globalCache.DXGCMC + "(" + globalCache.DXGCBH + ")");
            pdfGenerate.AddInSection(pdfGenerate.AddChunk(prange, c1), csxm_section);
            //表头
            iTextSharp.text.pdf.PdfPTable pdfTable = InitHeader(pdfGenerate);
            // If the ZjCs node is absent, SelectSingleNode returns null and the loop below is skipped.
            XmlNode zjCs_node = globalCache.doc_temp.SelectSingleNode("Dwgcxx/Csxm/ZjCs");
            // Sums only the Je of top-level items; child rows show their own Je but are never
            // added here. Example: an item with Je 300 and children of 100 and 200 adds 300.
            decimal TotalJe;
            TotalJe = 0;
                // The if has no braces and guards only the foreach. The total row below is still
                // written when ZjCs is absent, with TotalJe left at 0.
                if (zjCs_node != null)
                foreach (XmlNode xmlNode in zjCs_node.ChildNodes)
                {
                    // Every child of ZjCs is cast to XmlElement, so a non-element child such as a
                    // comment node would throw InvalidCastException.
                    XmlElement xmlE = (XmlElement)xmlNode;
                    pdfGenerate.AddToCell2(xmlE.GetAttribute("Xh"));
                    string Bm = xmlE.GetAttribute("Bm");
                    pdfGenerate.AddToCell2(Bm);

                    pdfGenerate.AddToCell2_Left(xmlE.GetAttribute("Mc"), 1, 1);
                    pdfGenerate.AddToCell2_Left(xmlE.GetAttribute("Jsjc"), 1, 1);
                    pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertFl_With0_100(xmlE.GetAttribute("Fl")), 1, 1);
                    TotalJe += Convert.ToDecimal(xmlE.GetAttribute("Je") == "" ? "0" : xmlE.GetAttribute("Je"));
                    pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(xmlE.GetAttribute("Je")), 1, 1);
                    //施工方案中子节点没有调整费率，直接设置空
                    pdfGenerate.AddToCell2_Right("", 1, 1);
                    pdfGenerate.AddToCell2_Right("", 1, 1);
                    pdfGenerate.AddToCell2_Left(xmlE.GetAttribute("Bz"), 1, 1);

                    //子版块
                    foreach (XmlElement xe_0 in xmlNode.ChildNodes)
                    {
                        // Child rows leave the code column blank. Like their parent, they write 9
                        // cells with both adjustment columns empty.
                        string xh = xe_0.GetAttribute("Xh");
                        pdfGenerate.AddToCell2(xh);
                        pdfGenerate.AddToCell2("");//Bm
                        pdfGenerate.AddToCell2_Left(xe_0.GetAttribute("Mc"), 1, 1);
                        pdfGenerate.AddToCell2_Left(xe_0.GetAttribute("Jsjc"), 1, 1);
                        pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertFl_With0_100(xe_0.GetAttribute("Fl")), 1, 1);
                        pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(xe_0.GetAttribute("Je")), 1, 1);
                        pdfGenerate.AddToCell2_Right("", 1, 1);
                        pdfGenerate.AddToCell2_Right("", 1, 1);
                        pdfGenerate.AddToCell2_Left(xe_0.GetAttribute("Bz"), 1, 1);
                    }

                }
            // The label spans the first five columns, so the total falls under the amount column;
            // three blanks complete the 9 columns.
            pdfGenerate.AddToCell2("合计", 1, 5);
            pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(decimal.Round(TotalJe,2).ToString()), 1, 1);
            pdfGenerate.AddToCell2_Right("", 1, 1);
            pdfGenerate.AddToCell2_Right("", 1, 1);
            pdfGenerate.AddToCell2_Right("", 1, 1);

            pdfGenerate.AddInSection(pdfTable, csxm_section);
            //准备开启一个全新的页面
            pdfGenerate.NewSectionPage(csxm_section);
        }
        //生成头部
        private iTextSharp.text.pdf.PdfPTable InitHeader(PDFGenerate pdfgenerate_0)
        {
            pdfgenerate_0.SetFont(PDFGenerate.Font_ST, 9);
            // Nine relative widths, one for each header cell added below.
            float[] widths = new float[] {
                1f,4,4,4,2,2,2,2,2
            };
            iTextSharp.text.pdf.PdfPTable GB_0 = pdfgenerate_0.CreatePDFTable(9, widths);
            GB_0.HeaderRows = 1;
            pdfgenerate_0.AddToCell2("序号");
            pdfgenerate_0.AddToCell2("项目编码");
            pdfgenerate_0.AddToCell2("项目名称");
            pdfgenerate_0.AddToCell2("计算基础");
            pdfgenerate_0.AddToCell2("费率\n（%）");
            pdfgenerate_0.AddToCell2("金额\n（元）");
            pdfgenerate_0.AddToCell2("调整费率（%）");
            pdfgenerate_0.AddToCell2("调整后金额（元）");
            pdfgenerate_0.AddToCell2("备注");
            return GB_0;
        }
        #endregion
    }
}
