// Stand-in for the embedded Chromium browser engine (the framework's Browser sits on it). It renders nothing and
// runs no script: it loads local pages (file URLs or paths) and reports the load with a status code (200 found,
// 404 missing; remote URLs are not fetched and report 0), keeps the .NET objects published to the page by name,
// and keeps the scripts it is asked to run, in order.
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

        public void LoadUrl(string url)
        {
            Url = url;
            Scripts.Clear();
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
            }
            else
            {
                Html = "";
                HttpStatusCode = 0;
            }
            LoadFinished?.Invoke(this, new LoadFinishedEventArgs(url, HttpStatusCode));
        }

        public void LoadHtml(string html, string baseUrl)
        {
            Url = baseUrl;
            Scripts.Clear();
            Html = html ?? "";
            HttpStatusCode = 200;
            LoadFinished?.Invoke(this, new LoadFinishedEventArgs(baseUrl, HttpStatusCode));
        }

        public void ExecuteJavaScript(string script)
        {
            Scripts.Add(script);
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
