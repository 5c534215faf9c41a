/*
 * Writes a standalone A4 PDF holding a bid summary table for the whole construction project.
 * Execute opens a FileStream and a Document, adds a chapter title and project name, and builds a
 * six-column table with InitHeader. It then adds one numbered row per Dxgcxx element, copying the
 * amounts straight from attributes, and an extra row for each QtXinXiMx named 招标代理费. A totals row
 * is read from TouBiaoXx. Any exception comes back wrapped in a message asking the user to close
 * the file, and the finally block closes the document and then the stream.
 */
using System;
using System.Xml;
using System.IO;

using iTextSharp.text;
using iTextSharp.text.pdf;

namespace TORVIVO.ComnBQItemToPDF
{
    public class SH_tDXHZ_Writer
    {
        /// <summary>
        /// strOutFileName is created or overwritten; if another program holds the file open, the
        /// FileStream constructor throws and the catch turns that into the close-and-retry message.
        /// </summary>
        public static void Execute(PDFGenerate pdfGenerate, GlobalCache globalCache, string strOutFileName)
        {
            FileStream fs = null;
            iTextSharp.text.Document document = null;
            try
            {
                fs = new FileStream(strOutFileName, FileMode.Create);
                // The 36-point margins are half an inch each, because PDF units are 1/72 inch.
                document = new Document(PageSize.A4, 36, 36, 36, 36);
                PdfWriter writer = PdfWriter.GetInstance(document, fs);

                if (writer == null)
                {
                    throw new Exception("创建PDF出错");
                }

                document.Open();

                iTextSharp.text.Chapter chapter = pdfGenerate.CreateChapter("建设项目投标报价汇总表");

                pdfGenerate.SetFont("宋体", 18, iTextSharp.text.Font.BOLD);
                pdfGenerate.AddInChapter(pdfGenerate.CreateParagraph(1, "建设项目投标报价汇总表"), chapter);

                pdfGenerate.SetFont("宋体", 9);
                iTextSharp.text.Phrase phrase = pdfGenerate.CreatePhrase("工程名称：");
                iTextSharp.text.Chunk chunk_dxgcmc = pdfGenerate.CreateChunk(globalCache.QD_XMMC);
                pdfGenerate.AddInChapter(pdfGenerate.AddChunk(phrase, chunk_dxgcmc), chapter);

                PdfPTable mytable = InitHeader(pdfGenerate);

                int intOrderNum = 1;

                // Amounts are copied as attribute strings without parsing, so nothing is summed in
                // this loop.
                foreach (XmlNode node in globalCache.ReadNodes("/JingJiBiao/Dxgcxx"))
                {
                    XmlElement dwgc = (XmlElement)node;
                    // The post-increment carries numbering into the agency-fee rows, so with three
                    // Dxgcxx rows the first agency-fee row is numbered 4.
                    pdfGenerate.AddToCell2(intOrderNum++.ToString());
                    pdfGenerate.AddToCell2_Left(dwgc.GetAttribute("Dxgcmc").ToString(),1,1);
                    pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(dwgc.GetAttribute("Je").ToString()),1,1);
                    pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(dwgc.GetAttribute("Zgj").ToString()),1,1);
                    pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(dwgc.GetAttribute("Aqwmf").ToString()),1,1);
                    pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(dwgc.GetAttribute("Gf").ToString()),1,1);
                }
                XmlNodeList list = globalCache.ReadNodes("/JingJiBiao/QtXinXi/QtXinXiMx");
                if (list.Count > 0)
                {
                    foreach (XmlNode node in list)
                    {
                        XmlElement qtxm = (XmlElement)node;
                        // Only entries whose Mc is exactly 招标代理费 become rows; Zhi fills the amount
                        // column and the three breakdown cells get 0.
                        if (qtxm.GetAttribute("Mc") == "招标代理费")
                        {
                            pdfGenerate.AddToCell2(intOrderNum++.ToString());
                            pdfGenerate.AddToCell2_Left(qtxm.GetAttribute("Mc").ToString(),1,1);
                            pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(qtxm.GetAttribute("Zhi").ToString()),1,1);
                            pdfGenerate.AddToCell2_Right("0",1,1);
                            pdfGenerate.AddToCell2_Right("0",1,1);
                            pdfGenerate.AddToCell2_Right("0",1,1);
                        }

                    }
                }

                // The totals come from TouBiaoXx rather than from the rows above. That element
                // must exist, because XmlHj is used without a null check.
                XmlElement XmlHj = (XmlElement)globalCache.ReadNode("/JingJiBiao/TouBiaoXx");
                pdfGenerate.AddToCell2("合计", 1, 2);
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(XmlHj.GetAttribute("Tbzj").ToString()),1,1);
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(XmlHj.GetAttribute("Zgj").ToString()),1,1);
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(XmlHj.GetAttribute("Aqwmf").ToString()),1,1);
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(XmlHj.GetAttribute("Gf").ToString()),1,1);

                pdfGenerate.AddInSection(mytable, chapter);
                chapter.BookmarkOpen = true;
                document.Add(chapter);
            }
            catch (Exception ex)
            {
                // Every failure, not only a locked file, is rethrown with this message followed by
                // the original exception's message.
                throw new Exception("创建PDF文件失败\n" +
                                    "检查文件是否处于打开状态，请关闭后重试！" + ex.Message.ToString());
            }
            finally
            {
                // Closing the document before the stream lets iText finish writing the PDF into
                // it, and the null checks cover failures that happen before either one was
                // created.
                if (document != null)
                    document.Close();
                if (fs != null)
                    fs.Close();
            }
        }
        /// <summary>
        /// 初始化表头
        /// </summary>
        /// <returns></returns>
        private static PdfPTable InitHeader(PDFGenerate pdfgenerate_0)
        {
            pdfgenerate_0.SetFont("宋体", 9);
            float[] headers1 = { 1, 5, 3,3,3,3};  //每一列的宽度
            PdfPTable mytable = pdfgenerate_0.CreatePDFTable(6, headers1);
            mytable.HeaderRows = 1;
            pdfgenerate_0.AddToCell2("序号");
            pdfgenerate_0.AddToCell2("单项工程名称");
            pdfgenerate_0.AddToCell2("金额(元)");
            headers1 = new float[] {2,2,2 };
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
