using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms.Integration;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using iTextSharp.text.pdf;

namespace TORVIVO.Framework
{
    // Documents area: Word/HTML to PDF (through the converters of stubs/DocumentConverter, which stand in for Word
    // and the browser engine's printing), printing, editing in Word, the PDF viewer controls, the Excel report.

    public static class WordHelper
    {
        /// <summary>The file's content is a Word 97-2003 document.</summary>
        public static bool IsDoc(string path) => path.IsDoc();

        /// <summary>The file's content is an Office Open XML (.docx) package.</summary>
        public static bool IsDocx(string path) => path.IsDocx();

        /// <summary>
        /// The Word document as PDF (Word's layout; here the converter stand-in's). closeWord: Word is closed after
        /// the conversion (the stand-in keeps no Word open, so there is nothing to close).
        /// </summary>
        public static void WordSaveToPDF(this string document, string pdf, bool closeWord = false)
        {
            if (!File.Exists(document)) throw new FileNotFoundException("Word文件不存在", document);
            if (!IsDoc(document) && !IsDocx(document)) throw new Exception(string.Format("文件[{0}]不是有效的doc/docx格式", Path.GetFileName(document)));
            DocumentPdf.Write(DocumentConverter.WordApplication.Layout(document), pdf);
        }
    }

    public static class HtmlHelper
    {
        // Settings the region modules give the pages' link handling and form filling. The browser engine here is a
        // stand-in that follows no link and fills no form, so they are only kept.

        /// <summary>Links of the pages open in a pop-up browser window.</summary>
        public static bool IsOpenURLByPopupBrowser { get; set; }

        /// <summary>Links of the pages are tried in the system's Internet Explorer first.</summary>
        public static bool IsTryOpenURLByIEFirst { get; set; }

        /// <summary>Template pages fill empty inputs with their current value (0 off).</summary>
        public static int AutoFillCurrentValue { get; set; }

        /// <summary>The HTML page, shown with the page model's values, printed to PDF (here the converter stand-in's layout).</summary>
        public static void SaveHtmlToPDF(string html, HtmlPageModel model, string pdf)
        {
            if (!File.Exists(html)) throw new FileNotFoundException("HTML文件不存在", html);
            DocumentPdf.Write(DocumentConverter.HtmlPrinter.Layout(html), pdf);
        }
    }

    public static class PrintHelper
    {
        /// <summary>Sends the PDF to the default printer through the system's PDF program ("print" verb).</summary>
        public static void PrintPDF(this string pdf)
        {
            if (!File.Exists(pdf)) throw new FileNotFoundException("PDF文件不存在", pdf);
            Process.Start(new ProcessStartInfo(pdf) { Verb = "print", UseShellExecute = true, CreateNoWindow = true, WindowStyle = ProcessWindowStyle.Hidden });
        }
    }

    public static class DocumentHelper
    {
        /// <summary>A view of the HTML page with the page model's values (the browser in the page).</summary>
        public static UserControl OpenHtml(string html, HtmlPageModel model)
        {
            var browser = new Browser();
            browser.LoadFile(html, model, null);
            return new UserControl { Content = new WindowsFormsHost { Child = browser } };
        }
    }

    /// <summary>A Word document being edited in the system's Word program.</summary>
    public class G7WordEditor
    {
        public enum EStatus { Ready, Editing, Closed }

        public EStatus Status { get; private set; } = EStatus.Ready;

        /// <summary>Opens the document in its program; Status is Editing while that program runs, then Closed.</summary>
        public static G7WordEditor Start(string document)
        {
            var editor = new G7WordEditor();
            var process = Process.Start(new ProcessStartInfo(document) { UseShellExecute = true });
            if (process == null) { editor.Status = EStatus.Closed; return editor; }
            process.EnableRaisingEvents = true;
            process.Exited += (s, e) => editor.Status = EStatus.Closed;
            editor.Status = EStatus.Editing;
            if (process.HasExited) editor.Status = EStatus.Closed;
            return editor;
        }
    }

    public static class OpenXmlHelper
    {
        /// <summary>
        /// Fills the Excel report (a copy of the report template) with the bill check errors of the open solution's
        /// data model: 符合性错误 on the first sheet, 计算性错误 on the second (or after the first on the first sheet
        /// when the template has one sheet), one row per error after the template's last row, one cell per property.
        /// </summary>
        public static void ExportExcel(string file)
        {
            var model = DataModel.Current;
            var lists = new[] { (IEnumerable)model?.符合性错误, (IEnumerable)model?.计算性错误 };
            using (var doc = SpreadsheetDocument.Open(file, true))
            {
                var sheets = doc.WorkbookPart.Workbook.Sheets.Elements<Sheet>().ToList();
                for (int i = 0; i < lists.Length; i++)
                {
                    if (lists[i] == null) continue;
                    var sheet = sheets[Math.Min(i, sheets.Count - 1)];
                    var data = ((WorksheetPart)doc.WorkbookPart.GetPartById(sheet.Id)).Worksheet.GetFirstChild<SheetData>();
                    uint row = data.Elements<Row>().Select(r => r.RowIndex?.Value ?? 0u).DefaultIfEmpty(0u).Max();
                    foreach (var item in lists[i])
                    {
                        var r = new Row { RowIndex = ++row };
                        int col = 0;
                        foreach (var p in item.GetType().GetProperties())
                            r.Append(new Cell { CellReference = Column(col++) + row, DataType = CellValues.InlineString, InlineString = new InlineString(new Text(p.GetValue(item)?.ToString() ?? "")) });
                        data.Append(r);
                    }
                }
                doc.WorkbookPart.Workbook.Save();
            }
        }

        static string Column(int index) => index < 26 ? ((char)('A' + index)).ToString() : Column(index / 26 - 1) + (char)('A' + index % 26);
    }

    /// <summary>
    /// The PDF viewer control of the pages. No PDF rendering engine is available here: the control shows the file's
    /// name, its page count and its bookmarks (expanded to BookmarkAutoExpandLevel).
    /// </summary>
    public class PdfBrowser : UserControl
    {
        /// <summary>Bookmark levels shown expanded (1 = the top level).</summary>
        public int BookmarkAutoExpandLevel { get; set; } = 1;

        protected string FileName { get; private set; }

        public void LoadFile(string pdf, bool showBookmarks = false)
        {
            FileName = pdf;
            var reader = new PdfReader(File.ReadAllBytes(pdf));
            var panel = new DockPanel();
            var head = new TextBlock { Text = string.Format("{0}（共 {1} 页）", Path.GetFileName(pdf), reader.NumberOfPages), Margin = new Thickness(4) };
            DockPanel.SetDock(head, Dock.Top);
            panel.Children.Add(head);
            if (showBookmarks)
            {
                var tree = new TreeView { Width = 240 };
                DockPanel.SetDock(tree, Dock.Left);
                foreach (var item in Items(SimpleBookmark.GetBookmark(reader), 1)) tree.Items.Add(item);
                panel.Children.Add(tree);
            }
            panel.Children.Add(new System.Windows.Controls.Border());
            reader.Close();
            Content = panel;
        }

        IEnumerable<TreeViewItem> Items(IList<System.util.INullValueDictionary<string, object>> marks, int level)
        {
            if (marks == null) yield break;
            foreach (var mark in marks)
            {
                var item = new TreeViewItem { Header = mark["Title"], IsExpanded = level < BookmarkAutoExpandLevel };
                if (mark.ContainsKey("Kids"))
                    foreach (var kid in Items(mark["Kids"] as IList<System.util.INullValueDictionary<string, object>>, level + 1)) item.Items.Add(kid);
                yield return item;
            }
        }

        public void Close()
        {
            FileName = null;
            Content = null;
        }
    }

    public delegate void SignatureChangedEventHandler(string file, int count);

    /// <summary>
    /// The document area of the signing page (a WinForms control, hosted in the page's WindowsFormsHost): the region's
    /// e-seal driver (GSignature, run in its host) opens the PDF in its own signing window, bound into this control and
    /// sized with it, where the user stamps. Closing saves and closes the driver's document and reports through
    /// SignatureChanged a change of the file's seal count.
    /// </summary>
    public class ProcessDocumentBrowser : System.Windows.Forms.Control
    {
        IProcessDocument document;
        string file;
        int signatures;

        public event SignatureChangedEventHandler SignatureChanged;

        public void OpenDocument(string file, bool sign)
        {
            signatures = GSignature.GetSealCount(file);
            this.file = file;
            document = GSignature.Service<IProcessDocument>();
            document.BindWindow(Handle.ToInt64(), Width, Height);
            document.Open(file, sign, true);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            document?.ChangSize(Width, Height);
        }

        public void CloseDocument()
        {
            if (document == null) return;
            document.Save();
            document.Close();
            document = null;
            int now = GSignature.GetSealCount(file);
            if (now != signatures) SignatureChanged?.Invoke(file, now);
        }
    }

    /// <summary>Lines of a converter's layout written as A4 pages.</summary>
    internal static class DocumentPdf
    {
        internal static void Write(List<string> lines, string pdf)
        {
            GFileHelper.DirectoryCreate(Path.GetDirectoryName(Path.GetFullPath(pdf)));
            var reader = PdfMerge.TextPages(lines, 11, false);
            using (var fs = new FileStream(pdf, FileMode.Create, FileAccess.Write))
                new PdfStamper(reader, fs).Close();
            reader.Close();
        }
    }
}
