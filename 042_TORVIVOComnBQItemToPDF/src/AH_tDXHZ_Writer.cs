/*
 * Creates a complete A4 PDF file holding one chapter: the construction project bid summary, with
 * one row per Dxgcxx element under /JingJiBiao. Unlike the section writers it owns its output: it
 * opens the FileStream and Document, writes to them, and closes both in finally even on failure.
 * Row amounts come straight from each Dxgcxx element. The total row takes its amount from the Tbzj
 * attribute of TouBiaoXx and its two breakdown sums from GetDXGCXX. Any failure is rethrown as a
 * new Exception whose message asks the user to close the file and appends the original message.
 */
using System;
using System.Xml;
using System.IO;
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace TORVIVO.ComnBQItemToPDF
{
    public class AH_tDXHZ_Writer
    {
        public static void Execute(PDFGenerate pdfGenerate, GlobalCache globalCache, string strOutFileName)
        {
            FileStream fsm = null;
            Document doc = null;
            try
            {
                // FileMode.Create overwrites an existing file and throws if another program holds
                // it open, which is the case the catch message names.
                fsm = new FileStream(strOutFileName, FileMode.Create);
                doc = new Document(PageSize.A4, 36f, 36f, 36f, 36f);
                PdfWriter writer = PdfWriter.GetInstance(doc, fsm);
                if (writer == null)
                {
                    throw new Exception("创建PDF出错");
                }

                // The document must be opened before any content is added to it.
                doc.Open();

                Chapter chapter = pdfGenerate.CreateChapter("建设项目投标报价汇总表");
                pdfGenerate.SetFont("宋体", 18, 1);
                pdfGenerate.AddInChapter(pdfGenerate.CreateParagraph(1, "建设项目投标报价汇总表"), chapter);
                pdfGenerate.SetFont("宋体", 9);
                Phrase workNamePhrase = pdfGenerate.CreatePhrase("工程名称：");
                Chunk workNameChunk = pdfGenerate.CreateChunk(globalCache.QD_XMMC);
                pdfGenerate.AddInChapter(pdfGenerate.AddChunk(workNamePhrase, workNameChunk), chapter); ;

                PdfPTable pdfTable = InitHeader(pdfGenerate);

                int ixh = 1;
                XmlNodeList nodes = globalCache.ReadNodes("/JingJiBiao/Dxgcxx");
                foreach (XmlNode node in nodes)
                {
                    XmlElement TXmxx = (XmlElement)node;
                    pdfGenerate.AddToCell2((ixh++).ToString());
                    pdfGenerate.AddToCell2_Left(TXmxx.GetAttribute("Dxgcmc").ToString(), 1, 1);
                    pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(TXmxx.GetAttribute("Je").ToString()), 1, 1);
                    pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(TXmxx.GetAttribute("Zgj").ToString()), 1, 1);
                    pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(TXmxx.GetAttribute("Bkjzf").ToString()), 1, 1);
                }

                // If TouBiaoXx is missing, the cast yields null and GetAttribute throws, which the
                // catch turns into the file-open message.
                XmlElement Tbzj = (XmlElement)globalCache.ReadNode("/JingJiBiao/TouBiaoXx");

                pdfGenerate.AddToCell2("合计", 1, 2);
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(Tbzj.GetAttribute("Tbzj").ToString()), 1, 1);
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(GetDXGCXX(globalCache, "Zgj")), 1, 1);
                pdfGenerate.AddToCell2_Right(PDFGenerate.ConvertJE_ContainsResult_0(GetDXGCXX(globalCache, "Bkjzf")), 1, 1);

                // Chapter derives from Section in iTextSharp, so AddInSection accepts it.
                pdfGenerate.AddInSection(pdfTable, chapter);
                chapter.BookmarkOpen = true;
                doc.Add(chapter);
            }
            catch (Exception ex)
            {
                throw new Exception("创建PDF文件失败\n检查文件是否处于打开状态，请关闭后重试！" + ex.Message.ToString());
            }
            finally
            {
                // The document is closed before the stream so its remaining output is written
                // while the stream is still open.
                if (doc != null) doc.Close();
                if (fsm != null) fsm.Close();
            }
        }

        /// <summary>
        /// Walks the direct children of /JingJiBiao and sums attribName over those named exactly
        /// Dxgcxx. Text or comment children carry names such as "#text" and are passed over.
        /// </summary>
        private static string GetDXGCXX(GlobalCache globalCache, string attribName)
        {
            decimal totalJe = 0;
            XmlNode root = globalCache.ReadNode("/JingJiBiao");
            foreach (var rootNode in root.ChildNodes)
            {
                if (((XmlNode)rootNode).Name == "Dxgcxx")
                    totalJe += ((XmlNode)rootNode).ReadAttribute(attribName).ToSafeDecimal();
            }
            return totalJe.ToString();
        }

        private static PdfPTable InitHeader(PDFGenerate pdfGenerate)
        {
            pdfGenerate.SetFont("宋体", 9);
            // Uses the same grouped header as the unit summary, but with wider 3:3:3 amount
            // columns.
            float[] widths = new float[] { 1f, 5f, 3f, 3f, 3f };
            PdfPTable pdfTable = pdfGenerate.CreatePDFTable(6, widths);
            pdfTable.HeaderRows = 1;
            pdfGenerate.AddToCell2("序号");
            pdfGenerate.AddToCell2("单项工程名称");
            pdfGenerate.AddToCell2("金额(元)");
            widths = new float[] { 2f, 2f};
            PdfPTable pdfTable2 = pdfGenerate.CreatePDFTable(widths);
            pdfTable2.AddCell(pdfGenerate.CreateCell2("其中：(元)",1,3));
            pdfTable2.AddCell(pdfGenerate.CreateCell2("暂估价"));
            pdfTable2.AddCell(pdfGenerate.CreateCell2("不可竞争费"));

            pdfGenerate.AddToCell2(pdfTable2, 1, 2);
            return pdfTable;
        }
    }
}
