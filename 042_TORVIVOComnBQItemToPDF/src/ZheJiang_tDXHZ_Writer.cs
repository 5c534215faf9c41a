/*
 * Creates a PDF file at the given path and writes one chapter: a summary table of the individual
 * projects (Dxgcxx) read from globalCache. Rows for entries named 招标代理费 from QtXinXi follow, and
 * the last row is a total taken from TouBiaoXx. Amounts are written exactly as the attribute
 * strings give them; nothing is summed or rounded. Any failure is rethrown as a new Exception. The
 * document and file stream are closed in finally whether the method succeeds or not.
 */
using System;
using iTextSharp.text;
using System.Xml;
using iTextSharp.text.pdf;
using System.IO;
using TORVIVO.Framework;

namespace TORVIVO.ComnBQItemToPDF
{
    public class ZheJiang_tDXHZ_Writer
    {
        /// <summary>
        /// An existing file at strOutFileName is overwritten. Only the original exception's message
        /// text is carried into the rethrown exception.
        /// </summary>
        public static void Execute(PDFGenerate pdfGenerate, GlobalCache globalCache, string strOutFileName)
        {
            FileStream fileStream = null;
            Document document = null;
            try
            {
                // FileMode.Create truncates or creates the file. Opening fails if another process
                // holds the file, and the wrapping message asks the user to close it.
                fileStream = new FileStream(strOutFileName, FileMode.Create);
                // A4 page with 36-point (half-inch) margins on all four sides.
                document = new Document(PageSize.A4, 36, 36, 36, 36);
                PdfWriter pdfWriter = PdfWriter.GetInstance(document, fileStream);
                if (pdfWriter == null)
                {
                    throw new Exception("创建PDF出错");
                }
                // The PdfWriter must be attached before Open, and the document must be open before
                // anything is added.
                document.Open();
                Chapter chapter_0 = pdfGenerate.CreateChapter("建设项目投标报价汇总表");
                pdfGenerate.SetFont("宋体", 18, Font.BOLD);
                pdfGenerate.AddInChapter(pdfGenerate.CreateParagraph(1, "建设项目投标报价汇总表"), chapter_0);
                pdfGenerate.SetFont("宋体", 9f);
                Phrase phrase_1 = pdfGenerate.CreatePhrase("工程名称：");
                Chunk chunk_1 = pdfGenerate.CreateChunk(globalCache.QD_XMMC);
                pdfGenerate.AddInChapter(pdfGenerate.AddChunk(phrase_1, chunk_1), chapter_0);
                PdfPTable table_0 = InitHeader(pdfGenerate);
                #region 单项工程信息
                int index = 1;
                XmlElement xmlElement_0;
                int int_0;
                // index carries on into the agent-fee rows; with three single projects, the first
                // fee row is numbered 4.
                foreach (XmlNode node in globalCache.ReadNodes("/JingJiBiao/Dxgcxx"))
                {
                    xmlElement_0 = (XmlElement)node;
                    int_0 = index;
                    index = int_0 + 1;
                    pdfGenerate.AddToCell2(int_0.ToString());
                    pdfGenerate.AddToCell2_Left(xmlElement_0.GetAttribute("Dxgcmc").ToString(), 1, 1);
                    // GetAttribute returns an empty string for a missing attribute, so an absent
                    // amount is passed to the formatter as "".
                    pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(xmlElement_0.GetAttribute("Je").ToString()), 1, 1);
                    pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(xmlElement_0.GetAttribute("Zgj").ToString()), 1, 1);
                    pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(xmlElement_0.GetAttribute("Aqwmf").ToString()), 1, 1);
                    pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(xmlElement_0.GetAttribute("Gf").ToString()), 1, 1);
                }
                #endregion
                #region 其他项目
                XmlNodeList nodeList_1 = globalCache.ReadNodes("/JingJiBiao/QtXinXi/QtXinXiMx");
                if (nodeList_1.Count > 0)
                {
                    foreach (XmlNode node in nodeList_1)
                    {
                        XmlElement element = (XmlElement)node;
                        // Only entries whose Mc is exactly this name produce a row, and each match
                        // gets its own row. Its three breakdown columns are filled with the
                        // literal "0".
                        if (element.GetAttribute("Mc") == "招标代理费")
                        {
                            int int_2 = index;
                            index = int_2 + 1;
                            pdfGenerate.AddToCell2(int_2.ToString());
                            pdfGenerate.AddToCell2_Left(element.GetAttribute("Mc").ToString(), 1, 1);
                            pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(element.GetAttribute("Zhi").ToString()), 1, 1);
                            pdfGenerate.AddToCell2_Right("0", 1, 1);
                            pdfGenerate.AddToCell2_Right("0", 1, 1);
                            pdfGenerate.AddToCell2_Right("0", 1, 1);
                        }
                    }
                }
                #endregion
                // The total row comes from TouBiaoXx's own attributes, not from the rows above. If
                // ReadNode returns null, GetAttribute throws, and the catch wraps that exception.
                XmlElement xmlElement_1 = (XmlElement)globalCache.ReadNode("/JingJiBiao/TouBiaoXx");
                pdfGenerate.AddToCell2("合计", 1, 2);
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(xmlElement_1.GetAttribute("Tbzj").ToString()), 1, 1);
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(xmlElement_1.GetAttribute("Zgj").ToString()), 1, 1);
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(xmlElement_1.GetAttribute("Aqwmf").ToString()), 1, 1);
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(xmlElement_1.GetAttribute("Gf").ToString()), 1, 1);
                pdfGenerate.AddInSection(table_0, chapter_0);
                chapter_0.BookmarkOpen = true;
                document.Add(chapter_0);
            }
            catch (Exception ex)
            {
                throw new Exception("创建PDF文件失败\n检查文件是否处于打开状态，请关闭后重试！" + ex.Message.ToString());
            }
            finally
            {
                // The document is closed before the stream, so its content is finished through the
                // writer before the file handle is released.
                if (document != null)
                {
                    document.Close();
                }
                if (fileStream != null)
                {
                    fileStream.Close();
                }
            }
        }
        /// <summary>
        /// Has the same layout as the unit-level header, but the four amount columns get width 3
        /// each, giving relative widths 1:5:3:3:3:3 out of 18.
        /// </summary>
        private static PdfPTable InitHeader(PDFGenerate pdfgenerate_0)
        {
            float[] widths = new float[]
            {
                1f,
                5f,
                3f,
                3f,
                3f,
                3f
            };
            pdfgenerate_0.SetFont("宋体", 9f);
            PdfPTable table = pdfgenerate_0.CreatePDFTable(6, widths);
            table.HeaderRows = 1;
            float[] widths2 = new float[]
            {
                2f,
                2f,
                2f
            };
            pdfgenerate_0.AddToCell2("序号");
            pdfgenerate_0.AddToCell2("单项工程名称");
            pdfgenerate_0.AddToCell2("金额(元)");
            PdfPTable table2 = pdfgenerate_0.CreatePDFTable(widths2);
            table2.AddCell(pdfgenerate_0.CreateCell2("其中：(元)", 1, 3));
            table2.AddCell(pdfgenerate_0.CreateCell2("暂估价"));
            table2.AddCell(pdfgenerate_0.CreateCell2("安全文明施工费"));
            table2.AddCell(pdfgenerate_0.CreateCell2("规费"));
            pdfgenerate_0.AddToCell2(table2, 1, 3);
            return table;
        }
    }
}
