/*
 * Writes a complete PDF file at strOutFileName containing the construction-project bid summary
 * chapter. Execute opens an A4 document on a new file stream and builds one row per
 * /JingJiBiao/Dxgcxx node. It then appends a row for each /JingJiBiao/QtXinXi/QtXinXiMx entry
 * named 招标代理费. It finishes with a total row read from /JingJiBiao/TouBiaoXx rather than summed
 * from the rows above. Row values are printed from their attribute text, with no parsing or
 * rounding. Any failure, including an XML lookup, is rethrown as one exception whose message asks
 * the user to close the file.
 */
using System;
using System.IO;
using System.Xml;
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace TORVIVO.ComnBQItemToPDF
{
    public class tDXHZ_Writer
    {
        public static void Execute(PDFGenerate pdfGenerate, GlobalCache globalCache, string strOutFileName)
        {
            try
            {

                // FileMode.Create replaces an existing file. Opening fails if another program
                // holds the file, which is the case the catch message speaks to.
                using (FileStream fs = new FileStream(strOutFileName, FileMode.Create))
                {
                    // Margins are 36 points, half an inch, on all four sides.
                    using (Document document = new Document(PageSize.A4, 36, 36, 36, 36))
                    {
                        // Binds the writer to the stream before Open, so elements added afterwards
                        // are written into fs.
                        PdfWriter writer = PdfWriter.GetInstance(document, fs);
                        if (writer == null)
                            throw new Exception("创建PDF出错");
                        // Open must come before the first Add, or iText rejects the content.
                        document.Open();
                        Chapter chapter = pdfGenerate.CreateChapter("建设项目投标报价汇总表");


                        pdfGenerate.SetFont("宋体", 18, Font.BOLD);
                        Paragraph paragraph = pdfGenerate.CreateParagraph(1, "建设项目投标报价汇总表");
                        pdfGenerate.AddInChapter(paragraph, chapter);

                        pdfGenerate.SetFont("宋体", 9);
                        Phrase phrase = pdfGenerate.CreatePhrase("工程名称：");
                        Chunk chunk = pdfGenerate.CreateChunk(globalCache.QD_XMMC);
                        pdfGenerate.AddInChapter(pdfGenerate.AddChunk(phrase, chunk), chapter);

                        PdfPTable table = InitHeader(pdfGenerate);
                        int orderNum = 1;


                        XmlNodeList xmlNodeList = globalCache.ReadNodes("/JingJiBiao/Dxgcxx");
                        foreach (XmlNode xmlNode in xmlNodeList)
                        {
                            XmlElement xmlEle = (XmlElement)xmlNode;
                            // orderNum is post-incremented, so the numbering carries on into the
                            // agency-fee rows that follow.
                            pdfGenerate.AddToCell2((orderNum++).ToString());
                            pdfGenerate.AddToCell2_Left(xmlEle.GetAttribute("Dxgcmc").ToString(), 1, 1);
                            pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(xmlEle.GetAttribute("Je").ToString()), 1, 1);
                            pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(xmlEle.GetAttribute("Zgj").ToString()), 1, 1);
                            pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(xmlEle.GetAttribute("Aqwmf").ToString()), 1, 1);
                            pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(xmlEle.GetAttribute("Gf").ToString()), 1, 1);


                        }

                        //其他项目费添加招标代理费
                        XmlNodeList xmlNodeList_1 = globalCache.ReadNodes("/JingJiBiao/QtXinXi/QtXinXiMx");
                        if (xmlNodeList_1.Count > 0)

                        {
                            foreach (XmlNode xmlNode_1 in xmlNodeList_1)
                            {
                                XmlElement xmlEle_1 = (XmlElement)xmlNode_1;

                                // Matched by exact name; other entries are skipped, and each
                                // matching entry adds its own row.
                                if (xmlEle_1.GetAttribute("Mc") == "招标代理费")
                                {
                                    pdfGenerate.AddToCell2((orderNum++).ToString());
                                    pdfGenerate.AddToCell2_Left(xmlEle_1.GetAttribute("Mc").ToString(), 1, 1);
                                    pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(xmlEle_1.GetAttribute("Zhi").ToString()), 1, 1);
                                    // The three breakdown columns hold the literal text 0 for this
                                    // row.
                                    pdfGenerate.AddToCell2_Right("0", 1, 1);
                                    pdfGenerate.AddToCell2_Right("0", 1, 1);
                                    pdfGenerate.AddToCell2_Right("0", 1, 1);
                                }

                            }
                        }

                        // If TouBiaoXx is missing, the cast yields null and the GetAttribute calls
                        // below throw, which ends in the catch block.
                        XmlElement xmlEleTB = (XmlElement)globalCache.ReadNode("/JingJiBiao/TouBiaoXx");

                        //合计栏目取值
                        pdfGenerate.AddToCell2("合计", 1, 2);
                        // Totals come from the TouBiaoXx attributes, so they agree with the rows
                        // above only if the source data does.
                        pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(xmlEleTB.GetAttribute("Tbzj").ToString()), 1, 1);
                        pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(xmlEleTB.GetAttribute("Zgj").ToString()), 1, 1);
                        pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(xmlEleTB.GetAttribute("Aqwmf").ToString()), 1, 1);
                        pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(xmlEleTB.GetAttribute("Gf").ToString()), 1, 1);

                        // Chapter derives from Section in iTextSharp, so the section helper
                        // accepts it.
                        pdfGenerate.AddInSection(table, chapter);
                        chapter.BookmarkOpen = true;
                        document.Add(chapter);
                        // Closing the document completes the PDF output, and it has to happen
                        // before the stream is closed.
                        document.Close();
                    }
                    fs.Close();
                }
            }
            catch (Exception ex)
            {
                // Only the original message text is kept. The original exception is not attached
                // as the inner exception, so its type and stack trace are lost.
                throw new Exception("创建PDF文件失败\n检查文件是否处于打开状态，请关闭后重试！" + ex.Message.ToString());
            }
        }

        /// <summary>
        /// 初始化PDF文档
        /// </summary>
        /// <returns>PdfPTable对象</returns>
        private static PdfPTable InitHeader(PDFGenerate pdfgenerate_0)
        {
            #region "初始化PDF文档的格式"
            pdfgenerate_0.SetFont("宋体", 9);
            //创建6列表格
            float[] widths = new float[] { 1f, 5f, 3f, 3f, 3f, 3f };
            PdfPTable table = pdfgenerate_0.CreatePDFTable(6, widths);
            table.HeaderRows = 1;

            //表格头结构           

            pdfgenerate_0.AddToCell2("序号");
            pdfgenerate_0.AddToCell2("单项工程名称");

            pdfgenerate_0.AddToCell2("金额(元)");

            widths = new float[] { 2f, 2f, 2f };
            PdfPTable table2 = pdfgenerate_0.CreatePDFTable(widths);
            table2.AddCell(pdfgenerate_0.CreateCell2("其中：(元)", 1, 3));
            table2.AddCell(pdfgenerate_0.CreateCell2("暂估价"));
            table2.AddCell(pdfgenerate_0.CreateCell2("安全文明施工费"));
            table2.AddCell(pdfgenerate_0.CreateCell2("规费"));
            pdfgenerate_0.AddToCell2(table2, 1, 3);
            #endregion
            return table;
        }
    }
}
