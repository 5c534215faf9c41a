/*
 * Builds the view model for an HTML chapter node. The constructor stores the title, registers a
 * JsTemplateAdapter as "g7" on a browser that the whole class shares, and opens the node. Opening
 * writes the current DataModel as JSON to data/data.json beside the node's template file, loads
 * the template into the shared browser and exposes that browser as Document. A node with no
 * template leaves Document null.
 */
using System;

using System.IO;
using System.Text;
using TORVIVO.Framework;
using Microsoft.Win32;

namespace TORVIVO.ComnBidderV5
{
    public class PM_章节文件_HTML : G7_章节文件
    {
        private string title;
        public string Title
        {
            get { return title; }
            set
            {
                if (string.Equals(title, value, StringComparison.Ordinal)) return;
                title = value;
                RaisePropertyChanged("Title");
            }
        }

       
        private HTML节点 node;
        public HTML节点 Node
        {
            get { return node; }
            set
            {
                if (Equals(node, value)) return;
                node = value;
                RaisePropertyChanged("Node");
            }
        }
        /// <summary>
        /// Every instance uses this one browser, so opening a page reloads it, and each instance's
        /// Document refers to the same object.
        /// </summary>
        private static Browser Browser = new Browser();
        private Browser document;
        public Browser Document
        {
            get { return document; }
            set
            {
                if (Equals(document, value)) return;
                document = value;
                RaisePropertyChanged("Document");
            }
        }
        public PM_章节文件_HTML(string title, HTML节点 node)
        {
            try
            {
                Title = title;
                var api = new JsTemplateAdapter();
                // Registration happens on each construction, before OpenDocument loads a page into
                // the browser.
                Browser.RegisterJsObject("g7", api);
                Node = node;
                OpenDocument();
            }
            catch (Exception ex)
            {
                // Failures are logged and shown rather than rethrown, so the object still exists
                // even if Node or Document was never set.
                ServiceManager.LogAndShow(ex);
            }
        }

        private void OpenDocument()
        {
            if (!Node.HasTemplateFile())
            {
                Document = null;
            }
            else
            {
                var template = Path.Combine(Path.GetDirectoryName(Node.TemplateFilePath()), "data", "data.json");
                // The data file is written before LoadUrl, so it already exists beside the
                // template when the page loads. The trailing 5 is passed to GFileHelper unchanged.
                GFileHelper.FileWrite(template, JsonHelper.SerializeObject(DataModel<DModel>.Current), Encoding.UTF8, 5);
                Browser.LoadUrl(Node.TemplateFilePath());
                Document = Browser;
            }
        }
        public override int SumErrorCount()
        {
            return 0;
        }
    }
}
