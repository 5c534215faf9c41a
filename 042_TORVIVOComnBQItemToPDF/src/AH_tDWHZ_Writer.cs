/*
 * Writes a single-project summary chapter straight into a Document the caller supplies, one row
 * per unit project node in list. It does not implement IReportWriter_AH, so InitWriters never
 * picks it up, and the caller passes everything in. Each row's three amounts are summed from that
 * node's own children by GetJE, GetZGJ and GetBKJZF. The total row instead copies the stored Je,
 * Zgj and Bkjzf attributes from the parent of the first node rather than adding up the rows.
 */
using System.Xml;
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace TORVIVO.ComnBQItemToPDF
{
    public class AH_tDWHZ_Writer
    {
        public static void Execute(PDFGenerate pdfGenerate, GlobalCache globalCache, XmlNodeList list, Document document)
        {
            Chapter chapter = pdfGenerate.CreateChapter("单项工程投标报价汇总表");
            pdfGenerate.SetFont("宋体", 18, 1);
            pdfGenerate.AddInChapter(pdfGenerate.CreateParagraph(1, "单项工程投标报价汇总表"), chapter);
            pdfGenerate.SetFont("宋体", 9);
            Phrase workNamePhrase = pdfGenerate.CreatePhrase("工程名称：");
            Chunk workNameChunk = pdfGenerate.CreateChunk(globalCache.QD_XMMC);
            pdfGenerate.AddInChapter(pdfGenerate.AddChunk(workNamePhrase, workNameChunk), chapter); ;

            PdfPTable pdfTable = InitHeader(pdfGenerate);

            // Row numbers are generated here from 1 rather than read from the XML.
            int i = 1;
            foreach (XmlNode node in list)
            {
                XmlElement TXmxx = (XmlElement)node;
                pdfGenerate.AddToCell2(i.ToString());
                pdfGenerate.AddToCell2_Left(TXmxx.GetAttribute("Dwgcmc"), 1, 1);
                pdfGenerate.AddToCell2_Right(GetJE(node), 1, 1);
                pdfGenerate.AddToCell2_Right(GetZGJ(node), 1, 1);
                pdfGenerate.AddToCell2_Right(GetBKJZF(node), 1, 1);
                i++;
            }
            if (list.Count > 0)
            {
                // Only the first node's parent is read, so every node in list is taken to share
                // it.
                XmlNode Xmxx2 = list[0].ParentNode;
                pdfGenerate.AddToCell2("合计", 1, 2);
                pdfGenerate.AddToCell2_Right(Xmxx2.ReadAttribute("Je").ToString(), 1, 1);
                pdfGenerate.AddToCell2_Right(Xmxx2.ReadAttribute("Zgj").ToString(), 1, 1);
                pdfGenerate.AddToCell2_Right(Xmxx2.ReadAttribute("Bkjzf").ToString(), 1, 1);
            }
            else
            {
                // With an empty list the total row is still written with blank amount cells, so
                // the table always ends in a total line.
                pdfGenerate.AddToCell2("合计", 1, 2);
                pdfGenerate.AddToCell2_Right("", 1, 1);
                pdfGenerate.AddToCell2_Right("", 1, 1);
                pdfGenerate.AddToCell2_Right("", 1, 1);
            }
            pdfGenerate.AddInChapter(pdfTable, chapter);
            // BookmarkOpen makes a PDF viewer show this chapter's outline entry expanded.
            chapter.BookmarkOpen = true;
            document.Add(chapter);
        }

        /// <summary>
        /// Adds Je over the FywjMx children of Fywj whose Fyxlb is "6" and returns the sum's plain
        /// decimal text, unrounded and unformatted.
        /// </summary>
        private static string GetJE(XmlNode root)
        {
            decimal totalJe = 0;
            XmlNodeList fywj = root.SelectNodes("Fywj/FywjMx");
            foreach (XmlNode node in fywj)
            {
                if (node.ReadAttribute("Fyxlb") == "6")
                    totalJe += node.ReadAttribute("Je").ToSafeDecimal();
            }
            return totalJe.ToString();
        }

        /// <summary>
        /// Uses the same Fyxlb "6" filter as GetJE but sums Zgj.
        /// </summary>
        private static string GetZGJ(XmlNode root)
        {
            decimal totalJe = 0;
            XmlNodeList fywj = root.SelectNodes("Fywj/FywjMx");
            foreach (XmlNode node in fywj)
            {
                if (node.ReadAttribute("Fyxlb") == "6")
                    totalJe += node.ReadAttribute("Zgj").ToSafeDecimal();
            }
            return totalJe.ToString();
        }

        /// <summary>
        /// Sums Je over every BkjzfMx under Bkjzf with no filter; when nothing matches, the result
        /// is "0".
        /// </summary>
        private static string GetBKJZF(XmlNode root)
        {
            decimal totalJe = 0;
            XmlNodeList Bkjzf = root.SelectNodes("Bkjzf/BkjzfMx");
            foreach (XmlNode node in Bkjzf)
            {
                totalJe += node.ReadAttribute("Je").ToSafeDecimal();
            }
            return totalJe.ToString();
        }

        /// <summary>
        /// The header row holds three plain cells, then a nested two-column table placed as one
        /// cell spanning two outer columns. This gives a grouped heading over the estimate and
        /// non-competitive-fee columns.
        /// </summary>
        private static PdfPTable InitHeader(PDFGenerate pdfGenerate)
        {
            pdfGenerate.SetFont("宋体", 9);
            float[] widths = new float[] { 1f, 5f, 3f, 2f, 2f};
            PdfPTable pdfTable = pdfGenerate.CreatePDFTable(6, widths);
            pdfTable.HeaderRows = 1;
            pdfGenerate.AddToCell2("序号");
            pdfGenerate.AddToCell2("单位工程名称");
            pdfGenerate.AddToCell2("金额(元)");
            widths = new float[] { 2f, 2f };
            PdfPTable pdfTable2 = pdfGenerate.CreatePDFTable(widths);
            pdfTable2.AddCell(pdfGenerate.CreateCell2("其中：(元)", 1, 3));
            pdfTable2.AddCell(pdfGenerate.CreateCell2("暂估价"));
            pdfTable2.AddCell(pdfGenerate.CreateCell2("不可竞争费"));

            pdfGenerate.AddToCell2(pdfTable2, 1, 2);
            return pdfTable;
        }
    }
}
