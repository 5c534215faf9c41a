// Stand-in for the two converters the framework's Word/HTML-to-PDF helpers drive: Microsoft Word (automation:
// open a .doc/.docx and save it as PDF) and the embedded browser engine's page printing (HTML page to PDF).
// Neither exists here. The stand-in lays out only the text of the document, as plain lines, headed by a line that
// says the layout is a stand-in: the text of a .docx (its paragraphs) and of an HTML page (its block elements);
// a .doc (binary Word format) gives the heading line and its file name only.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml.Packaging;
using HtmlAgilityPack;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace DocumentConverter
{
    public static class WordApplication
    {
        /// <summary>The lines of the document's layout (stand-in: its text only).</summary>
        public static List<string> Layout(string document)
        {
            var lines = new List<string> { "【替代转换：本机没有 Word，只排出文档的文字】" + Path.GetFileName(document) };
            if (!string.Equals(Path.GetExtension(document), ".docx", StringComparison.OrdinalIgnoreCase)) return lines;
            using (var doc = WordprocessingDocument.Open(document, false))
            {
                var body = doc.MainDocumentPart?.Document?.Body;
                if (body != null) lines.AddRange(body.Descendants<W.Paragraph>().Select(p => p.InnerText));
            }
            return lines;
        }
    }

    public static class HtmlPrinter
    {
        static readonly HashSet<string> Blocks = new HashSet<string> { "p", "div", "h1", "h2", "h3", "h4", "h5", "h6", "li", "tr", "title", "br" };

        /// <summary>The lines of the page's layout (stand-in: the text of its block elements, cells of a row joined by tabs).</summary>
        public static List<string> Layout(string html)
        {
            var doc = new HtmlDocument();
            doc.Load(html, System.Text.Encoding.UTF8);
            var lines = new List<string> { "【替代转换：本机没有浏览器引擎，只排出页面的文字】" + Path.GetFileName(html) };
            foreach (var node in doc.DocumentNode.Descendants().Where(n => Blocks.Contains(n.Name) && !n.Descendants().Any(d => Blocks.Contains(d.Name) && d.Name != "br")))
            {
                var cells = node.Name == "tr" ? node.Elements("td").Concat(node.Elements("th")).Select(c => c.InnerText) : new[] { node.InnerText };
                var text = string.Join("\t", cells.Select(c => HtmlEntity.DeEntitize(c).Trim()));
                if (!string.IsNullOrWhiteSpace(text)) lines.Add(text);
            }
            return lines;
        }
    }
}
