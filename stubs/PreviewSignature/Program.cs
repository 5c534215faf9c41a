// Stand-in for the smart-signing preview tool: OCSApp\PreviewSignature.exe <project folder> 1, started by 041's signing
// page (PM_文件签章页面). It reads what the page writes into <project folder>\input: documents.json (the chapters: title,
// url of the copied PDF, catalog, compiled / signatured / unablesign / needsign) and rules.json (the template's seal rules,
// copied from the work folder's 文件签章\rules.json). For each compiled chapter that needs signing, may be signed and is
// not signed yet, it writes <project folder>\output\<title>.json: the places to stamp, [{ page, x, y, type }], which the
// page hands to the e-seal driver's AddSignatureToFile once this tool has ended. Last it sends the page, over the named
// pipe named after the project folder (where the page could open one), the end mark "61|<seals placed>|0".
// The real tool shows the chapters so that the user checks the places; this one takes the places as the rules give them
// and shows nothing.
//
// rules.json: [{ "catalog": "1.2", "type": 1, "page": -1, "x": 420, "y": 700 }, ...]
//   catalog  the chapter the rule is for; left out: every chapter
//   type     the seal: 1 company seal, 2 legal person's seal, 3 signature (the driver's seal.Sort)
//   page     from 1; a negative page counts back from the last page (-1 the last); 0 every page
//   x, y     the seal's centre, in points from the page's top-left corner
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Text;
using System.Web.Script.Serialization;

namespace PreviewSignature
{
    public class Chapter
    {
        public string title { get; set; }
        public string url { get; set; }
        public string catalog { get; set; }
        public bool compiled { get; set; }
        public bool signatured { get; set; }
        public bool unablesign { get; set; }
        public bool needsign { get; set; }
    }

    public class Rule
    {
        public string catalog { get; set; }
        public int type { get; set; }
        public int page { get; set; }
        public float x { get; set; }
        public float y { get; set; }
    }

    public class Place
    {
        public int page { get; set; }
        public float x { get; set; }
        public float y { get; set; }
        public int type { get; set; }
    }

    internal static class Program
    {
        /// <summary>The page's code for "signing ended" (its FnSort.智能签章_结束签章时的标记).</summary>
        private const int EndMark = 61;

        private static int Main(string[] args)
        {
            if (args.Length < 1) return 1;
            // The page passes the folder quoted, then "1"; a folder passed unquoted comes in pieces and is joined again.
            var project = string.Join(" ", args.Take(Math.Max(1, args.Length - 1)));
            var json = new JavaScriptSerializer();
            var chapters = json.Deserialize<List<Chapter>>(File.ReadAllText(Path.Combine(project, "input", "documents.json"), Encoding.UTF8));
            var rules = json.Deserialize<List<Rule>>(File.ReadAllText(Path.Combine(project, "input", "rules.json"), Encoding.UTF8));
            var output = Path.Combine(project, "output");
            // The places of an earlier run must not be stamped again.
            if (Directory.Exists(output)) Directory.Delete(output, true);
            Directory.CreateDirectory(output);

            int placed = 0;
            foreach (var chapter in chapters.Where(c => c.compiled && c.needsign && !c.unablesign && !c.signatured && File.Exists(c.url)))
            {
                var places = Places(chapter, rules);
                if (places.Count == 0) continue;
                File.WriteAllText(Path.Combine(output, chapter.title + ".json"), json.Serialize(places), Encoding.UTF8);
                placed += places.Count;
            }
            Tell(Path.GetFileName(project.TrimEnd('\\', '/')), string.Format("{0}|{1}|0", EndMark, placed));
            return 0;
        }

        /// <summary>The places the rules give the chapter, on the pages its PDF has.</summary>
        private static List<Place> Places(Chapter chapter, List<Rule> rules)
        {
            var reader = new iTextSharp.text.pdf.PdfReader(chapter.url);
            int pages = reader.NumberOfPages;
            reader.Close();
            var places = new List<Place>();
            foreach (var rule in rules.Where(r => string.IsNullOrEmpty(r.catalog) || r.catalog == chapter.catalog))
            {
                var on = rule.page == 0 ? Enumerable.Range(1, pages) : new[] { rule.page < 0 ? pages + 1 + rule.page : rule.page };
                places.AddRange(on.Where(p => p >= 1 && p <= pages).Select(p => new Place { page = p, x = rule.x, y = rule.y, type = rule.type }));
            }
            return places;
        }

        /// <summary>Sends one message to the page's pipe. The page listens only where it could open a message pipe.</summary>
        private static void Tell(string pipe, string message)
        {
            try
            {
                using (var client = new NamedPipeClientStream(".", pipe, PipeDirection.InOut))
                {
                    client.Connect(1000);
                    var bytes = Encoding.UTF8.GetBytes(message);
                    client.Write(bytes, 0, bytes.Length);
                    client.Flush();
                }
            }
            catch (TimeoutException) { }
            catch (IOException) { }
        }
    }
}
