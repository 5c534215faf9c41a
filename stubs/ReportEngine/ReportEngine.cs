// Stand-in for the outside report engine (namespace Docs: ReportPreProcessor fills a report definition from a
// SQLite database, ReportController renders it to PDF). The engine's report-definition format is not available,
// so this stand-in renders the data itself: every table and view of the database becomes one titled table in the
// PDF (rows as read), under the report file's name. A CJK font is taken from the system when one is found.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using iTextSharp.text;
using iTextSharp.text.pdf;
using Microsoft.Data.Sqlite;

namespace Docs
{
    public interface IParameter
    {
        Dictionary<string, string> Values { get; }
    }

    public class Parameter : IParameter
    {
        public Dictionary<string, string> Values { get; } = new Dictionary<string, string>();
    }

    public interface IReport
    {
        string Title { get; }
        List<KeyValuePair<string, List<string[]>>> Tables { get; }
    }

    internal class Report : IReport
    {
        public string Title { get; set; }
        public List<KeyValuePair<string, List<string[]>>> Tables { get; } = new List<KeyValuePair<string, List<string[]>>>();
    }

    public class ReportPreProcessor
    {
        /// <summary>Reads every table and view of the database (first row of each table: its column names).</summary>
        public IReport PreProcess(string reportPath, string dbPath, Dictionary<string, string> parameters, string format)
        {
            var report = new Report { Title = Path.GetFileNameWithoutExtension(reportPath) };
            using (var con = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = dbPath, Mode = SqliteOpenMode.ReadOnly }.ToString()))
            {
                con.Open();
                var names = new List<string>();
                using (var cmd = con.CreateCommand())
                {
                    cmd.CommandText = "select name from sqlite_master where type in ('table','view') and name not like 'sqlite_%' order by name";
                    using (var r = cmd.ExecuteReader())
                        while (r.Read()) names.Add(r.GetString(0));
                }
                foreach (var name in names)
                {
                    var rows = new List<string[]>();
                    using (var cmd = con.CreateCommand())
                    {
                        cmd.CommandText = "select * from \"" + name.Replace("\"", "\"\"") + "\"";
                        using (var r = cmd.ExecuteReader())
                        {
                            rows.Add(Enumerable.Range(0, r.FieldCount).Select(r.GetName).ToArray());
                            while (r.Read())
                                rows.Add(Enumerable.Range(0, r.FieldCount).Select(i => r.IsDBNull(i) ? "" : Convert.ToString(r.GetValue(i))).ToArray());
                        }
                    }
                    report.Tables.Add(new KeyValuePair<string, List<string[]>>(name, rows));
                }
            }
            return report;
        }
    }

    public class ReportController
    {
        public bool CreatePDF(IReport report, string pdfFilePath)
        {
            var font = FindFont();
            var doc = new Document(PageSize.A4.Rotate(), 20, 20, 20, 20);
            using (var fs = new FileStream(pdfFilePath, FileMode.Create))
            {
                PdfWriter.GetInstance(doc, fs);
                doc.Open();
                doc.Add(new Paragraph(report.Title ?? "", new Font(font, 14)));
                foreach (var table in report.Tables)
                {
                    doc.Add(new Paragraph(table.Key, new Font(font, 11)));
                    var columns = Math.Max(1, table.Value.FirstOrDefault()?.Length ?? 1);
                    var pt = new PdfPTable(columns) { WidthPercentage = 100 };
                    foreach (var row in table.Value)
                        for (int i = 0; i < columns; i++)
                            pt.AddCell(new Phrase(i < row.Length ? row[i] : "", new Font(font, 8)));
                    doc.Add(pt);
                }
                doc.Close();
            }
            return File.Exists(pdfFilePath);
        }

        private static BaseFont FindFont()
        {
            var candidates = new[]
            {
                Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Fonts), "simsun.ttc,0"),
                "/usr/share/fonts/truetype/wqy/wqy-zenhei.ttc,0",
                "/usr/share/fonts/truetype/wqy/wqy-microhei.ttc,0",
                "/usr/share/fonts/opentype/noto/NotoSansCJK-Regular.ttc,0",
            };
            foreach (var c in candidates)
                if (File.Exists(c.Substring(0, c.LastIndexOf(','))))
                    return BaseFont.CreateFont(c, BaseFont.IDENTITY_H, BaseFont.EMBEDDED);
            return BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.CP1252, BaseFont.NOT_EMBEDDED);
        }
    }
}
