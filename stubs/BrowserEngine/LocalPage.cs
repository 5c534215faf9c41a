// Stand-in for how the browser engine runs the program's own local pages (file URLs, e.g. the bidder's Resource/*.html):
// the page's scripts (inline <script> and <script src> files beside the page) run in order with Jint over the objects
// published to the page, then window.onload. Their DOM is a plain one over the page's HTML (HtmlAgilityPack):
// document.getElementById / getElementsByName give elements whose value, checked, disabled, hidden, textContent and
// innerHTML the script reads and writes; a click on an element runs its onclick script, a changed value its onchange.
// setTimeout runs a function of the page once after the delay. Nothing is laid out or drawn.
using System;
using System.IO;
using System.Linq;
using System.Threading;
using HtmlAgilityPack;
using Jint.Native;

namespace BrowserEngine
{
    internal class LocalPage : ScriptPage
    {
        private readonly HtmlDocument html = new HtmlDocument();
        private readonly string path;

        public LocalPage(BrowserView view, string path) : base(view, "var window = this;")
        {
            this.path = path;
            html.LoadHtml(view.Html);
            engine.SetValue("document", new PageDocument(this));
            engine.SetValue("setTimeout", new Action<JsValue, double>(SetTimeout));
        }

        private void SetTimeout(JsValue function, double delay)
        {
            Timer timer = null;
            timer = new Timer(state =>
            {
                timer.Dispose();
                lock (engine)
                {
                    try { function.Invoke(); }
                    catch (Exception ex) { Console.Error.WriteLine(GetType().Name + ": " + ex.Message); }
                }
            }, null, Math.Max(0, (int)delay), Timeout.Infinite);
        }

        public override void Loaded()
        {
            foreach (var script in html.DocumentNode.Descendants("script").ToList())
            {
                var src = script.GetAttributeValue("src", null);
                Run(src == null ? script.InnerHtml : File.ReadAllText(Path.Combine(Path.GetDirectoryName(path), src)));
            }
            Run("if (typeof window.onload === 'function') window.onload();");
        }

        /// <summary>A click at a point: the page has no layout, so no element is there.</summary>
        public override void Click(int x, int y)
        {
        }

        internal HtmlNode Find(string id)
        {
            return html.DocumentNode.Descendants().FirstOrDefault(n => n.Id == id);
        }

        internal PageElement[] FindByName(string name)
        {
            return html.DocumentNode.Descendants().Where(n => n.GetAttributeValue("name", null) == name).Select(n => new PageElement(this, n)).ToArray();
        }

        /// <summary>Runs the element's handler attribute (onclick, onchange) as a script of the page.</summary>
        internal void Fire(HtmlNode node, string handler)
        {
            var script = node.GetAttributeValue(handler, null);
            if (!string.IsNullOrEmpty(script)) Run(HtmlEntity.DeEntitize(script));
        }

        /// <summary>Does what the user does on the page while no script of it runs.</summary>
        internal T User<T>(Func<T> action)
        {
            lock (engine) return action();
        }

        /// <summary>The element with the id, null when the page has none.</summary>
        internal PageElement Element(string id)
        {
            var node = Find(id);
            return node == null ? null : new PageElement(this, node);
        }
    }

    /// <summary>The page's document as its script sees it.</summary>
    public class PageDocument
    {
        private readonly LocalPage page;

        internal PageDocument(LocalPage page)
        {
            this.page = page;
        }

        public PageElement getElementById(string id)
        {
            return page.Element(id);
        }

        public PageElement[] getElementsByName(string name)
        {
            return page.FindByName(name);
        }
    }

    /// <summary>An element of a local page as its script sees it.</summary>
    public class PageElement
    {
        private readonly LocalPage page;
        private readonly HtmlNode node;

        internal PageElement(LocalPage page, HtmlNode node)
        {
            this.page = page;
            this.node = node;
        }

        public string id { get { return node.Id; } }

        /// <summary>An input's value, a textarea's text, a select's chosen option.</summary>
        public string value
        {
            get
            {
                if (node.Name == "textarea") return HtmlEntity.DeEntitize(node.InnerText);
                if (node.Name != "select") return HtmlEntity.DeEntitize(node.GetAttributeValue("value", ""));
                var options = node.Descendants("option").ToList();
                var chosen = options.FirstOrDefault(o => o.Attributes.Contains("selected")) ?? options.FirstOrDefault();
                return chosen == null ? "" : HtmlEntity.DeEntitize(chosen.GetAttributeValue("value", chosen.InnerText));
            }
            set
            {
                value = value ?? "";
                if (node.Name == "textarea") node.InnerHtml = Escape(value);
                else if (node.Name != "select") node.SetAttributeValue("value", value);
                else
                    foreach (var option in node.Descendants("option"))
                    {
                        if (HtmlEntity.DeEntitize(option.GetAttributeValue("value", option.InnerText)) == value) option.SetAttributeValue("selected", "selected");
                        else option.Attributes.Remove("selected");
                    }
            }
        }

        public bool @checked { get { return Flag("checked"); } set { Flag("checked", value); } }
        public bool disabled { get { return Flag("disabled"); } set { Flag("disabled", value); } }
        public bool hidden { get { return Flag("hidden"); } set { Flag("hidden", value); } }

        public string textContent
        {
            get { return HtmlEntity.DeEntitize(node.InnerText); }
            set { node.InnerHtml = Escape(value ?? ""); }
        }

        public string innerText { get { return textContent; } set { textContent = value; } }

        public string innerHTML
        {
            get { return node.InnerHtml; }
            set { node.InnerHtml = value ?? ""; }
        }

        public string getAttribute(string name)
        {
            var value = node.GetAttributeValue(name, null);
            return value == null ? null : HtmlEntity.DeEntitize(value);
        }

        public void setAttribute(string name, string value)
        {
            node.SetAttributeValue(name, value);
        }

        /// <summary>A click: a checkbox turns over, a radio button is chosen among those of its name, then the onclick script runs.</summary>
        public void click()
        {
            if (disabled) return;
            var type = node.Name == "input" ? node.GetAttributeValue("type", "") : "";
            if (type == "checkbox") @checked = !@checked;
            if (type == "radio")
            {
                foreach (var other in page.FindByName(node.GetAttributeValue("name", ""))) other.@checked = false;
                @checked = true;
            }
            page.Fire(node, "onclick");
        }

        /// <summary>What the element shows: a field its value, any other element its text.</summary>
        internal string Shown
        {
            get { return node.Name == "input" || node.Name == "select" || node.Name == "textarea" ? value : textContent; }
        }

        /// <summary>The user enters or chooses a value: its onchange script runs.</summary>
        internal void Change(string text)
        {
            value = text;
            page.Fire(node, "onchange");
        }

        private bool Flag(string name)
        {
            return node.Attributes.Contains(name);
        }

        private void Flag(string name, bool on)
        {
            if (on) node.SetAttributeValue(name, name);
            else node.Attributes.Remove(name);
        }

        private static string Escape(string text)
        {
            return text.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;");
        }
    }
}
