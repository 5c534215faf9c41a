using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.util;
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace TORVIVO.ComnBQItemToPDF
{
    /// <summary>
    /// The conversion every creator's Convert2PDF runs: the 建设项目 summary (a PDF of its own), then
    /// per 单项工程 its summary chapter and per 单位工程 one chapter with a section per writer, in
    /// Execute_Order; the parts are joined into outPDFPath with their bookmarks.
    /// </summary>
    internal static class BQReportPDFBuilder
    {
        /// <param name="dxhz">writes the 建设项目投标报价汇总表 PDF to the given file; null where the region has none</param>
        /// <param name="dwhz">adds the 单项工程投标报价汇总表 of the given 单位工程 nodes to the document; null where the region has none</param>
        internal static void Build(GlobalCache globalCache, PDFGenerate pdfGenerate, string xmlPath, string outPDFPath,
            IEnumerable<Action<PDFGenerate, GlobalCache>> writers, Action<string> dxhz, Action<XmlNodeList, Document> dwhz,
            Action<string> directoryDelete)
        {
            globalCache.InitXML(xmlPath);
            globalCache.QD_XMMC = ((XmlElement)globalCache.ReadNode("/JingJiBiao")).GetAttribute("Xmmc");

            string tempDir = Path.Combine(Path.GetTempPath(), "BQReport2PDF_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(tempDir);
            try
            {
                List<string> parts = new List<string>();
                if (dxhz != null)
                {
                    parts.Add(Path.Combine(tempDir, "dxhz.pdf"));
                    dxhz(parts[0]);
                }

                string mainFile = Path.Combine(tempDir, "main.pdf");
                using (FileStream fs = new FileStream(mainFile, FileMode.Create))
                {
                    using (Document document = new Document(PageSize.A4, 36, 36, 36, 36))
                    {
                        PdfWriter.GetInstance(document, fs);
                        document.Open();
                        foreach (XmlElement dxgc in globalCache.ReadNodes("/JingJiBiao/Dxgcxx"))
                        {
                            XmlNodeList dwgcs = dxgc.SelectNodes("Dwgcxx");
                            if (dwhz != null)
                                dwhz(dwgcs, document);

                            foreach (XmlElement dwgc in dwgcs)
                            {
                                // GlobalCache names DXGCMC/DXGCBH the 单项工程's name and number.
                                globalCache.DXGCMC = dxgc.GetAttribute("Dxgcmc");
                                globalCache.DXGCBH = dxgc.GetAttribute("Dxgcbh");
                                globalCache.doc_temp.LoadXml(dwgc.OuterXml);
                                globalCache.chap = pdfGenerate.CreateChapter(dwgc.GetAttribute("Dwgcmc"));
                                foreach (Action<PDFGenerate, GlobalCache> writer in writers)
                                    writer(pdfGenerate, globalCache);
                                document.Add(globalCache.chap);
                            }
                        }
                        document.Close();
                    }
                }
                parts.Add(mainFile);

                Merge(parts, outPDFPath);
            }
            finally
            {
                directoryDelete(tempDir);
            }
        }

        /// <summary>
        /// Copies the pages of the files, in order, into one PDF and keeps their bookmarks.
        /// </summary>
        static void Merge(IList<string> files, string outPDFPath)
        {
            List<INullValueDictionary<string, object>> bookmarks = new List<INullValueDictionary<string, object>>();
            int pageOffset = 0;
            using (FileStream fs = new FileStream(outPDFPath, FileMode.Create))
            {
                Document document = new Document();
                PdfCopy copy = new PdfCopy(document, fs);
                document.Open();
                foreach (string file in files)
                {
                    PdfReader reader = new PdfReader(file);
                    reader.ConsolidateNamedDestinations();
                    IList<INullValueDictionary<string, object>> marks = SimpleBookmark.GetBookmark(reader);
                    if (marks != null)
                    {
                        SimpleBookmark.ShiftPageNumbers(marks, pageOffset, null);
                        bookmarks.AddRange(marks);
                    }
                    for (int i = 1; i <= reader.NumberOfPages; i++)
                        copy.AddPage(copy.GetImportedPage(reader, i));
                    pageOffset += reader.NumberOfPages;
                    reader.Close();
                }
                if (bookmarks.Count > 0)
                    copy.Outlines = bookmarks;
                document.Close();
            }
        }

        /// <summary>
        /// psapi's EmptyWorkingSet trims the process's memory after a conversion; there is no psapi
        /// off Windows, where nothing is trimmed.
        /// </summary>
        internal static void TrimWorkingSet(Func<int, int> emptyWorkingSet)
        {
            try
            {
                emptyWorkingSet(System.Diagnostics.Process.GetCurrentProcess().Handle.ToInt32());
            }
            catch (DllNotFoundException) { }
            catch (EntryPointNotFoundException) { }
        }
    }
}
