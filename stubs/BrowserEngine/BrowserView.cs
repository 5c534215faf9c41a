// Stand-in for the embedded Chromium browser engine (the framework's Browser sits on it). It renders nothing: it loads
// local pages (file URLs or paths, and pages of servers on this machine) and reports the load with a status code (200
// found, 404 missing; remote URLs are not fetched and report 0, save the built-in pages of the pseudo-host geb8sign),
// keeps the .NET objects published to the page by name, and keeps the scripts it is asked to run, in order. It runs
// them only on the pages whose scripts it has: local HTML pages (LocalPage runs their own scripts), the epTools signing
// viewer (EpToolsPage) and the H5 signing page of geb8sign (Geb8SignPage). The user's clicks and typing on a local page's
// elements come in through Click(id) and Type(id, value); Text(id) is what an element shows.
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace BrowserEngine
{
    public class LoadFinishedEventArgs : EventArgs
    {
        public LoadFinishedEventArgs(string url, int httpStatusCode)
        {
            Url = url;
            HttpStatusCode = httpStatusCode;
        }
        public string Url { get; }
        public int HttpStatusCode { get; }
    }

    public class BrowserView : Control
    {
        public string Url { get; private set; }
        /// <summary>The loaded page's text (empty when nothing was loaded).</summary>
        public string Html { get; private set; } = "";
        public int HttpStatusCode { get; private set; }
        public Dictionary<string, object> JsObjects { get; } = new Dictionary<string, object>();
        public List<string> Scripts { get; } = new List<string>();
        public event EventHandler<LoadFinishedEventArgs> LoadFinished;
        private ScriptPage page;

        public void LoadUrl(string url)
        {
            Url = url;
            Scripts.Clear();
            page = null;
            string path = null;
            Uri uri;
            if (Uri.TryCreate(url, UriKind.Absolute, out uri) && uri.IsFile) path = uri.LocalPath;
            else if (uri == null || !uri.IsAbsoluteUri) path = url;
            if (path != null)
            {
                path = path.Split('?', '#')[0];
                bool found = File.Exists(path);
                Html = found ? File.ReadAllText(path) : "";
                HttpStatusCode = found ? 200 : 404;
                var extension = Path.GetExtension(path).ToLowerInvariant();
                if (found && (extension == ".html" || extension == ".htm")) page = new LocalPage(this, path);
            }
            else if (uri.IsLoopback && (uri.Scheme == "http" || uri.Scheme == "https"))
            {
                Html = Fetch(uri);
                if (HttpStatusCode == 200 && uri.AbsolutePath == "/generic/web/viewer.html") page = new EpToolsPage(this);
            }
            else if (uri.Host == "geb8sign")
            {
                Html = "";
                HttpStatusCode = 200;
                if (uri.AbsolutePath == "/index.html") page = new Geb8SignPage(this);
            }
            else
            {
                Html = "";
                HttpStatusCode = 0;
            }
            LoadFinished?.Invoke(this, new LoadFinishedEventArgs(url, HttpStatusCode));
            page?.Loaded();
        }

        private string Fetch(Uri uri)
        {
            var request = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(uri);
            request.Timeout = 10000;
            try
            {
                using (var response = (System.Net.HttpWebResponse)request.GetResponse())
                using (var reader = new StreamReader(response.GetResponseStream(), System.Text.Encoding.UTF8))
                {
                    HttpStatusCode = (int)response.StatusCode;
                    return reader.ReadToEnd();
                }
            }
            catch (System.Net.WebException ex)
            {
                var response = ex.Response as System.Net.HttpWebResponse;
                HttpStatusCode = response == null ? 0 : (int)response.StatusCode;
                response?.Close();
                return "";
            }
        }

        public void LoadHtml(string html, string baseUrl)
        {
            Url = baseUrl;
            Scripts.Clear();
            page = null;
            Html = html ?? "";
            HttpStatusCode = 200;
            LoadFinished?.Invoke(this, new LoadFinishedEventArgs(baseUrl, HttpStatusCode));
        }

        public void ExecuteJavaScript(string script)
        {
            Scripts.Add(script);
            page?.Run(script);
        }

        /// <summary>The user clicks the element with the id on a local page; false when the page has none.</summary>
        public bool Click(string id)
        {
            return User(id, element => element.click());
        }

        /// <summary>The user enters (or chooses) the value of the element with the id on a local page; false when the page has none.</summary>
        public bool Type(string id, string value)
        {
            return User(id, element => element.Change(value));
        }

        /// <summary>What the element with the id on a local page shows (a field its value); null when the page has none.</summary>
        public string Text(string id)
        {
            var local = page as LocalPage;
            return local?.User(() => local.Element(id)?.Shown);
        }

        private bool User(string id, Action<PageElement> action)
        {
            var local = page as LocalPage;
            return local != null && local.User(() =>
            {
                var element = local.Element(id);
                if (element != null) action(element);
                return element != null;
            });
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            page?.Click(e.X, e.Y);
        }

        public void RegisterObject(string name, object value)
        {
            JsObjects[name] = value;
        }

        /// <summary>The engine's developer tools: none here.</summary>
        public void ShowDevTools()
        {
        }
    }
}
