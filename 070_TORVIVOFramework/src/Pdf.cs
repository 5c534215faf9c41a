using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.util;
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace TORVIVO.Framework
{
    // PDF area: merging chapter PDFs into one document with nested bookmarks, checks, images to PDF.
    // Built on iTextSharp.LGPLv2.Core (the iTextSharp 4 API).

    /// <summary>
    /// One bookmark of a merged document: its title, the PDF it points at (target, may be empty for a heading
    /// without a file of its own) and its child bookmarks (items). Parent is only for building the tree.
    /// </summary>
    public class Outline
    {
        public string title { get; set; }
        public string target { get; set; }
        public List<Outline> items { get; set; }
        public Outline Parent { get; set; }
    }

    public static class OutlineExtension
    {
        /// <summary>The existing target files of the outline and of all its descendants, in tree order.</summary>
        public static IEnumerable<string> Files(this Outline outline)
        {
            if (outline == null) yield break;
            if (!string.IsNullOrEmpty(outline.target) && File.Exists(outline.target)) yield return outline.target;
            if (outline.items == null) yield break;
            foreach (var file in outline.items.SelectMany(p => p.Files())) yield return file;
        }

        public static int FilesCount(this Outline outline) => outline.Files().Count();
    }

    /// <summary>The PDF helpers the parts call.</summary>
    public static partial class PDFHelper
    {
        /// <summary>
        /// Merges the target PDF of every outline, in tree order (a node, then its items), into outPdf, with one
        /// bookmark per outline nested like the tree (a bookmark without a file points at the next page that
        /// follows it). tempPdf is the working file the pages are first copied to. Options:
        /// isContainsCover - a title page with the outline's title before each outline;
        /// isContainsPageNo - "第 n 页 共 N 页" at the foot of every page;
        /// isContainsCatalog - a catalogue (titles and page numbers) in front; the bookmarks and the numbers count
        ///   the catalogue pages too;
        /// isMergePdfBookmarks - the merged files keep their own bookmarks, under their outline's bookmark;
        /// watermark - text laid lightly across every page (lines split at '\n').
        /// A target that cannot be read throws G7MergePdfException with its path.
        /// </summary>
        public static void MergePdfFilesInsertFileName(string tempPdf, string outPdf, List<Outline> outlines, bool isContainsCover = false,
            bool isContainsPageNo = false, bool isContainsCatalog = false, bool isMergePdfBookmarks = true, string watermark = null)
        {
            PdfMerge.Merge(tempPdf, outPdf, outlines, isContainsCover, isContainsPageNo, isContainsCatalog, isMergePdfBookmarks, watermark);
        }

        /// <summary>
        /// Reads the PDF and writes it again, as a plain PDF, to outPdf. False when it is no readable PDF (damaged) or
        /// its protection forbids it (a password: the library honours PDF permissions and has no password here).
        /// </summary>
        public static bool CheckPdfProtection(string pdf, string outPdf)
        {
            try
            {
                PdfReader reader = PdfMerge.Open(pdf);
                try
                {
                    if (reader.NumberOfPages <= 0) return false;
                    GFileHelper.DirectoryCreate(Path.GetDirectoryName(Path.GetFullPath(outPdf)));
                    using (var fs = new FileStream(outPdf, FileMode.Create, FileAccess.Write))
                    {
                        var stamper = new PdfStamper(reader, fs);
                        stamper.Close();
                    }
                    return true;
                }
                finally { reader.Close(); }
            }
            catch (Exception e)
            {
                ServiceManager.LogError(string.Format("PDF文件检查失败：{0}", pdf), e);
                return false;
            }
        }

        /// <summary>Number of pages of the PDF.</summary>
        public static int GetPageNumbers(string pdf)
        {
            var reader = PdfMerge.Open(pdf);
            try { return reader.NumberOfPages; }
            finally { reader.Close(); }
        }
    }

    /// <summary>The merger as an object (same merge as PDFHelper.MergePdfFilesInsertFileName).</summary>
    public class PDFMerger
    {
        public void MergePdfFilesInsertFileName(string tempPdf, string outPdf, List<Outline> outlines, bool isContainsCover = false,
            bool isContainsPageNo = false, bool isContainsCatalog = false, bool isMergePdfBookmarks = true, string watermark = null)
        {
            PdfMerge.Merge(tempPdf, outPdf, outlines, isContainsCover, isContainsPageNo, isContainsCatalog, isMergePdfBookmarks, watermark);
        }
    }

    /// <summary>The helpers that the original built on iText 7 (same library here).</summary>
    public static partial class PDFHelperOfIText7
    {
        /// <summary>
        /// The image as a one-page A4 PDF (landscape when the image is wider than high), scaled down to fit inside
        /// the margins and centred.
        /// </summary>
        public static void InsertImgToPdf(string image, string outPdf)
        {
            GFileHelper.DirectoryCreate(Path.GetDirectoryName(Path.GetFullPath(outPdf)));
            var img = Image.GetInstance(File.ReadAllBytes(image));
            var size = img.Width > img.Height ? PageSize.A4.Rotate() : PageSize.A4;
            const float margin = 36;
            var doc = new Document(size, margin, margin, margin, margin);
            using (var fs = new FileStream(outPdf, FileMode.Create, FileAccess.Write))
            {
                PdfWriter.GetInstance(doc, fs);
                doc.Open();
                float w = size.Width - 2 * margin, h = size.Height - 2 * margin;
                if (img.Width > w || img.Height > h) img.ScaleToFit(w, h);
                img.SetAbsolutePosition((size.Width - img.ScaledWidth) / 2, (size.Height - img.ScaledHeight) / 2);
                doc.Add(img);
                doc.Close();
            }
        }

        /// <summary>The PDFs' pages one after another in outPdf, without bookmarks.</summary>
        public static void MergePdfFilesWithOutBookmark(List<string> pdfs, string outPdf)
        {
            PdfMerge.Merge(null, outPdf, pdfs.Select(p => new Outline { title = Path.GetFileNameWithoutExtension(p), target = p }).ToList(),
                false, false, false, false, null, false);
        }

        /// <summary>
        /// Rewrites the link addresses (URI actions) of the PDF in place as ASCII: characters outside ASCII (Chinese
        /// file names of the rendered pages) are percent-encoded as UTF-8, so that viewers can follow them.
        /// </summary>
        public static void ChangeLinkCode(string pdf)
        {
            var reader = PdfMerge.Open(File.ReadAllBytes(pdf), pdf);
            bool changed = false;
            for (int i = 1; i <= reader.NumberOfPages; i++)
            {
                var annots = reader.GetPageN(i).GetAsArray(PdfName.Annots);
                if (annots == null) continue;
                foreach (PdfObject item in annots.ArrayList)
                {
                    var annot = PdfReader.GetPdfObject(item) as PdfDictionary;
                    var action = annot == null ? null : annot.GetAsDict(PdfName.A);
                    var uri = action == null ? null : action.GetAsString(PdfName.Uri);
                    if (uri == null) continue;
                    var text = uri.ToUnicodeString();
                    var coded = Uri.EscapeUriString(Uri.UnescapeDataString(text));
                    if (coded == text) continue;
                    action.Put(PdfName.Uri, new PdfString(coded));
                    changed = true;
                }
            }
            if (!changed) { reader.Close(); return; }
            using (var fs = new FileStream(pdf, FileMode.Create, FileAccess.Write))
                new PdfStamper(reader, fs).Close();
            reader.Close();
        }
    }

    /// <summary>The merge behind PDFHelper/PDFMerger, and the font the generated pages use.</summary>
    internal static class PdfMerge
    {
        internal static PdfReader Open(string pdf)
        {
            byte[] data;
            try { data = File.ReadAllBytes(pdf); }
            catch (Exception e) { throw new G7MergePdfException(pdf, "文件无法读取", e); }
            return Open(data, pdf);
        }

        internal static PdfReader Open(byte[] data, string path)
        {
            try { return new PdfReader(data); }
            catch (Exception e) { throw new G7MergePdfException(path, "不是有效的PDF文件或者文件已加密", e); }
        }

        static string cjkFont;

        /// <summary>A CJK font file: SimSun of the Windows font folder, else a CJK font of the system's font folders.</summary>
        internal static BaseFont Font()
        {
            if (cjkFont == null)
            {
                var simsun = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Fonts), "SIMSUN.TTC");
                if (File.Exists(simsun)) cjkFont = simsun + ",0";
                else
                {
                    string[] names = { "wqy-zenhei.ttc", "wqy-microhei.ttc", "NotoSansCJK-Regular.ttc", "NotoSerifCJK-Regular.ttc", "uming.ttc" };
                    string[] folders = { "/usr/share/fonts", "/usr/local/share/fonts" };
                    cjkFont = names.SelectMany(n => folders.Where(Directory.Exists).Select(f => Directory.EnumerateFiles(f, n, SearchOption.AllDirectories).FirstOrDefault()))
                        .FirstOrDefault(f => f != null);
                    if (cjkFont == null) throw new FileNotFoundException("找不到中文字体（宋体）");
                    cjkFont += ",0";
                }
            }
            return BaseFont.CreateFont(cjkFont, BaseFont.IDENTITY_H, BaseFont.EMBEDDED);
        }

        class Entry
        {
            public Outline Outline;
            public int Level;
            public int Page;                                   // first page of the entry (1-based, in the merged pages)
            public IList<INullValueDictionary<string, object>> Kids; // the file's own bookmarks, shifted
        }

        /// <summary>The callers share one working file (ExesRoot\temp.pdf) and merge from parallel tasks: one merge at a time.</summary>
        static readonly object Sync = new object();

        internal static void Merge(string tempPdf, string outPdf, List<Outline> outlines, bool cover, bool pageNo, bool catalog,
            bool fileBookmarks, string watermark, bool bookmarks = true)
        {
            lock (Sync) MergeOne(tempPdf, outPdf, outlines, cover, pageNo, catalog, fileBookmarks, watermark, bookmarks);
        }

        static void MergeOne(string tempPdf, string outPdf, List<Outline> outlines, bool cover, bool pageNo, bool catalog,
            bool fileBookmarks, string watermark, bool bookmarks)
        {
            if (string.IsNullOrEmpty(tempPdf)) tempPdf = outPdf + ".merge.tmp";
            GFileHelper.DirectoryCreate(Path.GetDirectoryName(Path.GetFullPath(tempPdf)));
            GFileHelper.DirectoryCreate(Path.GetDirectoryName(Path.GetFullPath(outPdf)));
            var entries = new List<Entry>();
            Flatten(outlines, 0, entries);

            // 1. every page into tempPdf (covers and files in tree order)
            int pages = 0;
            var doc = new Document();
            using (var fs = new FileStream(tempPdf, FileMode.Create, FileAccess.Write))
            {
                var copy = new PdfCopy(doc, fs);
                doc.Open();
                foreach (var entry in entries)
                {
                    entry.Page = pages + 1;
                    if (cover) pages += AddPages(copy, TextPages(new[] { entry.Outline.title ?? "" }, 26, true), null, 0, out _);
                    var file = entry.Outline.target;
                    if (string.IsNullOrEmpty(file) || !File.Exists(file)) continue;
                    var reader = Open(file);
                    pages += AddPages(copy, reader, fileBookmarks ? entry : null, pages, out _);
                }
                if (pages == 0) copy.AddPage(copy.GetImportedPage(TextPages(new[] { "" }, 12, false), 1));
                doc.Close();
            }

            // 2. the catalogue in front: its page count shifts every page number after it
            PdfReader toc = null;
            if (catalog && entries.Count > 0)
            {
                Func<int, string[]> lines = shift => entries.Select(e => new string('　', e.Level * 2) + (e.Outline.title ?? "") + " …… " + Math.Min(e.Page + shift, pages + shift)).ToArray();
                toc = TextPages(lines(0), 12, false);
                int tocPages = toc.NumberOfPages;
                toc = TextPages(lines(tocPages), 12, false);
                if (toc.NumberOfPages != tocPages) toc = TextPages(lines(toc.NumberOfPages), 12, false);
            }
            int front = toc == null ? 0 : toc.NumberOfPages;
            int total = pages + front;

            // 3. outPdf: catalogue + pages, bookmarks, page numbers, watermark
            var merged = new PdfReader(File.ReadAllBytes(tempPdf));
            var ms = new MemoryStream();
            var doc2 = new Document();
            var copy2 = new PdfCopy(doc2, ms);
            doc2.Open();
            if (toc != null) for (int i = 1; i <= toc.NumberOfPages; i++) copy2.AddPage(copy2.GetImportedPage(toc, i));
            for (int i = 1; i <= merged.NumberOfPages && (pages > 0 || i == 1); i++) copy2.AddPage(copy2.GetImportedPage(merged, i));
            if (bookmarks && pages > 0) copy2.Outlines = Bookmarks(entries, 0, entries.Count, front, total);
            doc2.Close();

            var stampReader = new PdfReader(ms.ToArray());
            using (var fs = new FileStream(outPdf, FileMode.Create, FileAccess.Write))
            {
                var stamper = new PdfStamper(stampReader, fs);
                if (pageNo || !string.IsNullOrEmpty(watermark))
                {
                    var font = Font();
                    var gs = new PdfGState { FillOpacity = 0.25f };
                    var marks = string.IsNullOrEmpty(watermark) ? new string[0] : watermark.Replace("\r", "").Split('\n');
                    for (int i = 1; i <= stampReader.NumberOfPages; i++)
                    {
                        var size = stampReader.GetPageSizeWithRotation(i);
                        var over = stamper.GetOverContent(i);
                        if (marks.Length > 0)
                        {
                            over.SaveState();
                            over.SetGState(gs);
                            over.BeginText();
                            over.SetFontAndSize(font, 24);
                            over.SetColorFill(BaseColor.Gray);
                            for (int l = 0; l < marks.Length; l++)
                                over.ShowTextAligned(Element.ALIGN_CENTER, marks[l], size.Width / 2, size.Height / 2 + (marks.Length / 2f - l) * 30, 45);
                            over.EndText();
                            over.RestoreState();
                        }
                        if (pageNo)
                        {
                            over.BeginText();
                            over.SetFontAndSize(font, 9);
                            over.SetColorFill(BaseColor.Black);
                            over.ShowTextAligned(Element.ALIGN_CENTER, string.Format("第 {0} 页 共 {1} 页", i, total), size.Width / 2, 20, 0);
                            over.EndText();
                        }
                    }
                }
                stamper.Close();
            }
            if (tempPdf == outPdf + ".merge.tmp") File.Delete(tempPdf);
        }

        static void Flatten(List<Outline> outlines, int level, List<Entry> entries)
        {
            if (outlines == null) return;
            foreach (var outline in outlines.Where(p => p != null))
            {
                entries.Add(new Entry { Outline = outline, Level = level });
                Flatten(outline.items, level + 1, entries);
            }
        }

        static int AddPages(PdfCopy copy, PdfReader reader, Entry bookmarksOf, int before, out int count)
        {
            count = reader.NumberOfPages;
            for (int i = 1; i <= count; i++) copy.AddPage(copy.GetImportedPage(reader, i));
            if (bookmarksOf != null)
            {
                var kids = SimpleBookmark.GetBookmark(reader);
                if (kids != null && kids.Count > 0)
                {
                    SimpleBookmark.ShiftPageNumbers(kids, before, null);
                    bookmarksOf.Kids = kids;
                }
            }
            copy.FreeReader(reader);
            reader.Close();
            return count;
        }

        /// <summary>Bookmarks of entries [from, to) that are at the level of entries[from] (their descendants nested).</summary>
        static IList<INullValueDictionary<string, object>> Bookmarks(List<Entry> entries, int from, int to, int shift, int total)
        {
            var list = new List<INullValueDictionary<string, object>>();
            int i = from;
            while (i < to)
            {
                var entry = entries[i];
                int end = i + 1;
                while (end < to && entries[end].Level > entry.Level) end++;
                var mark = new NullValueDictionary<string, object>();
                mark["Title"] = entry.Outline.title ?? "";
                mark["Action"] = "GoTo";
                mark["Page"] = Math.Min(entry.Page + shift, total) + " Fit";
                var kids = new List<INullValueDictionary<string, object>>();
                if (entry.Kids != null)
                {
                    if (shift != 0) SimpleBookmark.ShiftPageNumbers(entry.Kids, shift, null);
                    kids.AddRange(entry.Kids);
                }
                if (end > i + 1) kids.AddRange(Bookmarks(entries, i + 1, end, shift, total));
                if (kids.Count > 0) mark["Kids"] = kids;
                list.Add(mark);
                i = end;
            }
            return list;
        }

        /// <summary>A4 pages holding the lines (a title page: one large centred line in the middle).</summary>
        internal static PdfReader TextPages(IEnumerable<string> lines, float size, bool title)
        {
            var ms = new MemoryStream();
            var doc = new Document(PageSize.A4, 56, 56, 56, 56);
            PdfWriter.GetInstance(doc, ms);
            doc.Open();
            var font = new Font(Font(), size);
            if (title) doc.Add(new Paragraph(new string('\n', 12)));
            foreach (var line in lines)
                doc.Add(new Paragraph(line.Length == 0 ? " " : line, font) { Alignment = title ? Element.ALIGN_CENTER : Element.ALIGN_LEFT });
            if (!lines.Any()) doc.Add(new Paragraph(" "));
            doc.Close();
            return new PdfReader(ms.ToArray());
        }
    }
}
