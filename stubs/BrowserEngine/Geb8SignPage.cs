// Stand-in for the vendor's H5 signing page http://geb8sign/index.html?filePath=http://geb8sign/file/<hex>&... (shown by
// 004's SignBrowser, which publishes its QZJsObject to it as "g7"), as the browser engine runs it: on load the page takes
// the file named by the hex through g7.getFile(hex); a click on the page while g7.isEnableSignature() calls g7.beginSign(),
// stamps the key's first seal there (PdfSeal, the PIN from the seal key) and hands the signed PDF back with g7.saveFile.
using System;
using System.IO;
using Newtonsoft.Json;

namespace BrowserEngine
{
    internal class Geb8SignPage : SealPage
    {
        private const string Script = @"
var file = '';
function load(href) {
    var m = /[?&]filePath=[^&]*\/file\/([0-9A-Fa-f]+)/.exec(href);
    file = m ? g7.getFile(m[1]) : '';
}
function sign(page, left, top) {
    if (!file || !g7.isEnableSignature()) return;
    g7.beginSign();
    var signed = viewer.stamp(file, page, left, top);
    if (signed) { file = signed; g7.saveFile(signed); }
}
";
        private readonly string url;

        public Geb8SignPage(BrowserView view) : base(view, Script)
        {
            url = view.Url;
        }

        public override void Loaded()
        {
            Run("load(" + JsonConvert.SerializeObject(url) + ");");
        }

        public override void Click(int x, int y)
        {
            RunAt("sign", x, y);
        }

        /// <summary>Stamps the key's first seal into the PDF (Base64) with its top-left corner at (left, top) in points from the
        /// page's top-left corner: the signed PDF as Base64, "" when not stamped.</summary>
        public string stamp(string pdf, double page, double left, double top)
        {
            var temp = Path.Combine(Path.GetTempPath(), "geb8sign-" + Guid.NewGuid().ToString("N") + ".pdf");
            try
            {
                File.WriteAllBytes(temp, Convert.FromBase64String(pdf));
                document.Open(temp);
                return Stamp((int)page, (float)left, (float)top, 0, "") ? Convert.ToBase64String(File.ReadAllBytes(temp)) : "";
            }
            finally
            {
                document.Close();
                File.Delete(temp);
            }
        }
    }
}
