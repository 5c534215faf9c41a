// Stand-in for the script of the epTools H5 PDF signing viewer (the page iWebNet2 serves at /generic/web/viewer.html,
// shown by 060 and 064), as the browser engine runs it: the page's functions the drivers call, in JavaScript (Jint),
// over the seal engine of stubs/PdfSeal. When loaded it calls jsEvent.onInit(); epTools.openFile(url) downloads the PDF
// from the local service and raises the after-open handler; the seal list and PIN check read the seal key stand-in;
// positionSignInternal(page, x, y, seal) stamps the seal with its lower-left corner at (x, y) (page units of 1/1.25
// point from the bottom-left corner), with the PIN the page keeps (epTools.privatePin), saves the file back to the
// service (PUT) and raises the after-sign handler (by default jsEvent.onSignDown(url)). A click on the page while
// signing is on stamps the key's first seal there (the user types the key's PIN when none is kept).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using PdfSeal;

namespace BrowserEngine
{
    internal class EpToolsPage : SealPage
    {
        private const string Script = @"
var window = this;
var document = { cookie: '', head: { appendChild: function () { } }, createElement: function () { return {}; }, webkitExitFullscreen: function () { } };
function $(selector) { return { remove: function () { }, hide: function () { }, show: function () { } }; }
var PDFViewerApplication = { pdfViewer: { _pages: [] } };
var epTools = (function () {
    var file = '';
    var onOpened = function () { if (window.jsEvent && jsEvent.afterOpenFile) jsEvent.afterOpenFile(file); };
    var onSigned = function (r) { if (window.jsEvent && jsEvent.onSignDown) jsEvent.onSignDown(r); };
    var tools = {
        privatePin: '',
        settings: {},
        config: function (o) { tools.settings = o; },
        setDeleteContainerHide: function (v) { },
        showToolBarButton: function (id, show) { viewer.setButton(id, !!show); },
        afterOpenFile: function (f) { onOpened = f; },
        afterSignPDF: function (f) { onSigned = f; },
        getFilePath: function () { return file; },
        getPosandKeyImg: function () { },
        openFile: function (url) {
            tools.closeFile();
            if (!viewer.open(url)) return;
            file = url;
            PDFViewerApplication.pdfViewer._pages = JSON.parse(viewer.pages());
            onOpened();
        },
        closeFile: function () { viewer.close(); file = ''; PDFViewerApplication.pdfViewer._pages = []; },
        positionSignInternal: function (page, x, y, seal) {
            if (viewer.stamp(page, x / 1.25, y / 1.25, seal - 1, tools.privatePin)) onSigned(file);
        },
        signAt: function (page, left, top) {
            if (viewer.stampAt(page, left, top, 0, tools.privatePin)) onSigned(file);
        },
        _H5CaImpl: {
            init: function () { },
            getSealImg: function (callback) { callback(JSON.parse(viewer.seals())); },
            CheckPin: function (pin) { return viewer.checkPin(pin); }
        }
    };
    return tools;
})();
";

        private readonly Dictionary<int, bool> buttons = new Dictionary<int, bool>();
        private string url = "";

        public EpToolsPage(BrowserView view) : base(view, Script)
        {
        }

        public override void Loaded()
        {
            Run("if (window.jsEvent && jsEvent.onInit) jsEvent.onInit();");
        }

        public override void Click(int x, int y)
        {
            bool signing;
            if (document.IsOpen && buttons.TryGetValue(33, out signing) && signing) RunAt("epTools.signAt", x, y);
        }

        // What the page's script asks of the engine below.

        public void setButton(double id, bool show) { buttons[(int)id] = show; }

        public bool open(string fileUrl)
        {
            try
            {
                var temp = Path.Combine(Path.GetTempPath(), "eptools-" + Guid.NewGuid().ToString("N") + ".pdf");
                using (var client = new WebClient()) File.WriteAllBytes(temp, client.DownloadData(fileUrl));
                if (!document.Open(temp)) return false;
                url = fileUrl;
                return true;
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("epTools: " + ex.Message);
                return false;
            }
        }

        public void close()
        {
            if (document.IsOpen) File.Delete(document.FilePath);
            document.Close();
            url = "";
        }

        /// <summary>Height and scale of each page (the viewer shows pages at 1.25 units a point, scale 1).</summary>
        public string pages()
        {
            var reader = new iTextSharp.text.pdf.PdfReader(document.FilePath);
            try
            {
                var list = new List<object>();
                for (int i = 1; i <= reader.NumberOfPages; i++) list.Add(new { height = reader.GetPageSize(i).Height * 1.25, scale = 1 });
                return JsonConvert.SerializeObject(list);
            }
            finally { reader.Close(); }
        }

        /// <summary>The key's seals: name, type, certificate (the key's one certificate, an organisation's), picture and size.</summary>
        public string seals()
        {
            var list = new List<object>();
            var key = SealKey.Current;
            if (key != null)
                foreach (var seal in key.seals)
                {
                    var image = iTextSharp.text.Image.GetInstance(Convert.FromBase64String(seal.image));
                    list.Add(new
                    {
                        sealname = seal.name,
                        sealtype = "1",
                        signcert = Convert.ToBase64String(Encoding.UTF8.GetBytes("机构证书 CN=Seal Key Stand-in")),
                        sealimg = seal.image,
                        width = ((int)image.Width).ToString(),
                        height = ((int)image.Height).ToString(),
                    });
                }
            return JsonConvert.SerializeObject(list);
        }

        /// <summary>"1" right, "0" wrong, "-1" no key.</summary>
        public string checkPin(string pin)
        {
            var result = SealKey.VerifyPin(pin);
            return result == 0 ? "1" : result == 1 ? "0" : "-1";
        }

        /// <summary>Stamps with the lower-left corner at (left, bottom) in points; true when stamped and saved.</summary>
        public bool stamp(double page, double left, double bottom, double index, string pin)
        {
            if (!document.IsOpen) return false;
            var key = SealKey.Current;
            if (key == null || index < 0 || index >= key.seals.Count) return false;
            var reader = new iTextSharp.text.pdf.PdfReader(document.FilePath);
            float height;
            try
            {
                if (page < 1 || page > reader.NumberOfPages) return false;
                height = reader.GetPageSize((int)page).Height;
            }
            finally { reader.Close(); }
            var image = iTextSharp.text.Image.GetInstance(Convert.FromBase64String(key.seals[(int)index].image));
            return stampAt(page, left, height - (float)bottom - image.Height, index, pin);
        }

        /// <summary>Stamps with the top-left corner at (left, top) in points from the page's top-left corner. Without a kept
        /// PIN the page asks the user for it.</summary>
        public bool stampAt(double page, double left, double top, double index, string pin)
        {
            if (!Stamp((int)page, (float)left, (float)top, (int)index, pin)) return false;
            try
            {
                using (var client = new WebClient()) client.UploadData(url, "PUT", File.ReadAllBytes(document.FilePath));
                return true;
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("epTools: " + ex.Message);
                return false;
            }
        }
    }
}
