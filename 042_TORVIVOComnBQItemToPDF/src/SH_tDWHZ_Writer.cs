/*
 * Builds a chapter with a summary table of unit projects and adds it to an already opened PDF
 * document. Execute writes the title and project-name line, then calls InitHeader for a six-column
 * table whose last three columns sit under one nested sub-header. For each element in list it adds
 * a numbered row of four amounts: a Je amount from Fywj, a Zgj-plus-Qtxm amount, the first
 * matching ZjCsMx amount, and another Je amount from Fywj. While doing so it keeps running totals
 * across all elements, which fill the closing 合计 row. Cells are added through pdfGenerate without
 * naming mytable, so the call order decides each cell's position.
 */
using System;
using System.Xml;
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace TORVIVO.ComnBQItemToPDF
{
    public class SH_tDWHZ_Writer
    {
        /// <summary>
        /// Each element in list must have Fywj and Qtxm children, because their ChildNodes are read
        /// without a null check. document must already be open, since iTextSharp refuses Add on a
        /// document that is not open.
        /// </summary>
        public static void Execute(PDFGenerate pdfGenerate, GlobalCache globalCache, XmlNodeList list, Document document)
        {
            // je, aqwmf and gf add up across every element for the 合计 row; zgj holds only one
            // element's value and is reset inside the loop.
            Decimal je,zgj,aqwmf,gf;
            je = 0;
            zgj = 0;
            aqwmf = 0;
            gf = 0;
            // m_Hj, m_Zgj and m_Hj3 hold one element's figures and are reset per element, while
            // m_Zgj5 keeps adding across elements for the totals row.
            Decimal m_Hj, m_Zgj, m_Hj3, m_Zgj5;
            m_Hj = 0;
            m_Zgj = 0;
            m_Hj3 = 0;
            m_Zgj5 = 0;
            iTextSharp.text.Chapter chapter = pdfGenerate.CreateChapter("单项工程投标报价汇总表");

            pdfGenerate.SetFont("宋体", 18, iTextSharp.text.Font.BOLD);
            pdfGenerate.AddInChapter(pdfGenerate.CreateParagraph(1, "单项工程投标报价汇总表"), chapter);

            pdfGenerate.SetFont("宋体", 9);
            iTextSharp.text.Phrase phrase = pdfGenerate.CreatePhrase("工程名称：");
            iTextSharp.text.Chunk chunk_dxgcmc = pdfGenerate.CreateChunk(globalCache.QD_XMMC);
            pdfGenerate.AddInChapter(pdfGenerate.AddChunk(phrase, chunk_dxgcmc), chapter);

            // The AddToCell2 calls below never name mytable, so each pass of the loop must make
            // exactly six calls in column order.
            PdfPTable mytable = InitHeader(pdfGenerate);

            int intOrderNum = 1;

            foreach (XmlNode node in list)
            {
                XmlElement dwgc = (XmlElement)node;
                pdfGenerate.AddToCell2(intOrderNum.ToString());
                pdfGenerate.AddToCell2_Left(dwgc.GetAttribute("Dwgcmc"),1,1);

                // Resetting here stops one unit project's figures from carrying into the next row;
                // m_Zgj5 is left alone because it is a running total.
                m_Hj = 0;
                zgj = m_Zgj = m_Hj3 = 0;
                foreach (XmlNode Fw in node.SelectSingleNode("Fywj").ChildNodes)
                {
                    XmlElement xe = (XmlElement)Fw;
                    // For Fyxlb 6, zgj keeps only the last matching Je while aqwmf adds every
                    // match, so two such entries of 10 and 20 show 20 in the row but add 30 to the
                    // total.
                    if (xe.GetAttribute("Fyxlb") == "6")
                    {
                        zgj = Convert.ToDecimal(xe.GetAttribute("Je") == "" ? "0" : xe.GetAttribute("Je"));
                        aqwmf = aqwmf + zgj;
                    }
                    // Fyxlb 4 follows the same last-one-wins rule for m_Hj3, and every match is
                    // added to gf.
                    if (xe.GetAttribute("Fyxlb") == "4")
                    {
                        m_Hj3 = Convert.ToDecimal(xe.GetAttribute("Je") == "" ? "0" : xe.GetAttribute("Je"));
                        gf = gf + m_Hj3;
                    }
                    else if (xe.GetAttribute("Fyxlb") == "1" || xe.GetAttribute("Fyxlb") == "2.1")
                    {
                        // Types 1 and 2.1 add their Zgj attribute, not Je; for example, Zgj values
                        // of 100 and 50 give an m_Hj of 150 before Qtxm is read.
                        m_Hj = m_Hj + Convert.ToDecimal(xe.GetAttribute("Zgj") == "" ? "0" : xe.GetAttribute("Zgj"));
                        je = je + Convert.ToDecimal(xe.GetAttribute("Zgj") == "" ? "0" : xe.GetAttribute("Zgj"));
                    }
                }
                // Math.Round on a decimal rounds half to even by default, so 12.345 prints as
                // 12.34 and 12.355 prints as 12.36.
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0((Math.Round(zgj, 2)).ToString()),1,1);
                // Qtxm items with Xmlb 2.2 add their Je to the same m_Hj; with the 150 above and
                // one such item of 20, the row shows 170.
                foreach (XmlNode qt in node.SelectSingleNode("Qtxm").ChildNodes)
                {    
                    XmlElement xe = (XmlElement)qt;
                    if (xe.GetAttribute("Xmlb") == "2.2")
                    {
                        m_Hj = m_Hj + Convert.ToDecimal(xe.GetAttribute("Je") == "" ? "0" : xe.GetAttribute("Je"));
                        je = je + Convert.ToDecimal(xe.GetAttribute("Je") == "" ? "0" : xe.GetAttribute("Je"));
                    }          
                }
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0((Math.Round(m_Hj, 2)).ToString()), 1, 1);
                // The break means only the first ZjCsMx with Xmlb 1 counts; if none matches, m_Zgj
                // stays 0 from the reset.
                foreach (XmlNode row in node.SelectNodes("Csxm/ZjCs/ZjCsMx"))
                {
                    XmlElement zc = (XmlElement)row;
                    if (zc.GetAttribute("Xmlb") == "1")
                    {
                        m_Zgj = Convert.ToDecimal(zc.GetAttribute("Je") == "" ? "0" : zc.GetAttribute("Je"));
                        m_Zgj5 = m_Zgj5 + m_Zgj;
                        break; 
                    }
                }
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0((Math.Round(m_Zgj, 2)).ToString()), 1, 1);
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0((Math.Round(m_Hj3, 2)).ToString()), 1, 1);
                intOrderNum = intOrderNum + 1;
            }
            // 合计 spanning two columns plus the four amounts that follow give the six cells of a
            // row.
            pdfGenerate.AddToCell2("合计", 1, 2);
            pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0((Math.Round(aqwmf, 2)).ToString()), 1, 1);
            pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0((Math.Round(je, 2)).ToString()), 1, 1);
            pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0((Math.Round(m_Zgj5, 2)).ToString()), 1, 1);
            pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0((Math.Round(gf, 2)).ToString()), 1, 1);
            pdfGenerate.AddInChapter(mytable, chapter);
            // BookmarkOpen shows this chapter's outline entry expanded in a PDF viewer.
            chapter.BookmarkOpen = true;
            document.Add(chapter);
        }
        /// <summary>
        /// 初始化表头
        /// </summary>
        /// <returns></returns>
        private static PdfPTable InitHeader(PDFGenerate pdfgenerate_0)
        {
            pdfgenerate_0.SetFont("宋体", 9);
            // Widths are relative, so 1,5,3,2,2,2 gives the name column five of fifteen parts, one
            // third of the table width.
            float[] headers1 = { 1, 5, 3,2,2,2};  //每一列的宽度
            PdfPTable mytable = pdfgenerate_0.CreatePDFTable(6, headers1);
            // HeaderRows = 1 makes iTextSharp repeat the first row, including the nested
            // sub-header, at the top of each new page.
            mytable.HeaderRows = 1;
            pdfgenerate_0.AddToCell2("序号");
            pdfgenerate_0.AddToCell2("单位工程名称");
            pdfgenerate_0.AddToCell2("金额(元)");
            headers1 = new float[] { 2,2,2 };
            // The nested table spreads 其中 across its three columns above the three sub-titles, and
            // is then placed in the outer table covering the last three columns.
            PdfPTable headertable = pdfgenerate_0.CreatePDFTable(headers1);
            headertable.AddCell(pdfgenerate_0.CreateCell2("其中：(元)", 1, 3));
            headertable.AddCell(pdfgenerate_0.CreateCell2("暂估价"));
            headertable.AddCell(pdfgenerate_0.CreateCell2("安全文明施工费"));
            headertable.AddCell(pdfgenerate_0.CreateCell2("规费"));
            pdfgenerate_0.AddToCell2(headertable, 1, 3);        
            return mytable;
        }
    }
}
