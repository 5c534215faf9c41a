// Stand-in for what the pages the browser engine runs have in common: the page's script, run with Jint with the .NET
// objects published to the page. The vendor signing pages (EpToolsPage, Geb8SignPage) run theirs over the seal engine
// of stubs/PdfSeal (SealPage); the program's own local pages (LocalPage) over their elements.
using System;
using System.Linq;
using System.Reflection;
using Jint;
using Jint.Runtime.Interop;
using PdfSeal;

namespace BrowserEngine
{
    internal abstract class ScriptPage
    {
        protected readonly Engine engine = new Engine();
        private readonly BrowserView view;

        /// <param name="script">the page's script; it reaches this object as "viewer"</param>
        protected ScriptPage(BrowserView view, string script)
        {
            this.view = view;
            engine.SetValue("viewer", this);
            engine.Execute(script);
        }

        /// <summary>Runs a script in the page with the objects published to it; a failing script stops, as in a browser.</summary>
        public void Run(string script)
        {
            lock (engine)
            {
                foreach (var item in view.JsObjects)
                {
                    engine.SetValue(item.Key, item.Value);
                    // The browser publishes methods by their names; Jint would let a property whose name differs only in the
                    // first letter's case (QZJsObject.IsEnableSignature) hide a method (isEnableSignature()).
                    var wrapper = engine.GetValue(item.Key).AsObject();
                    foreach (var methods in item.Value.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance).Where(m => !m.IsSpecialName).GroupBy(m => m.Name))
                        wrapper.FastAddProperty(methods.Key, new MethodInfoFunctionInstance(engine, methods.ToArray()), false, false, false);
                }
                try { engine.Execute(script); }
                catch (Exception ex) { Console.Error.WriteLine(GetType().Name + ": " + ex.Message); }
            }
        }

        /// <summary>The page's load event.</summary>
        public abstract void Loaded();

        /// <summary>The user clicks the page (screen pixels at 96 dpi from page 1's top-left corner).</summary>
        public abstract void Click(int x, int y);
    }

    /// <summary>A vendor signing page: its script signs the document it has open with the seal engine.</summary>
    internal abstract class SealPage : ScriptPage
    {
        protected readonly SealDocument document = new SealDocument();

        protected SealPage(BrowserView view, string script) : base(view, script)
        {
        }

        /// <summary>Runs function(1, left, top) of the page's script at the click, in points from page 1's top-left corner.</summary>
        protected void RunAt(string function, int x, int y)
        {
            Run(string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}(1, {1}, {2});", function, x * 72f / 96, y * 72f / 96));
        }

        /// <summary>Stamps seal <paramref name="index"/> of the key into the open document with its top-left corner at (left,
        /// top) in points from the page's top-left corner; true when stamped. Without a PIN the user types the key's.</summary>
        protected bool Stamp(int page, float left, float top, int index, string pin)
        {
            var key = SealKey.Current;
            if (string.IsNullOrEmpty(pin) && key != null) pin = key.pin;
            return document.Stamp(page, left, top, index, pin) == 0;
        }
    }
}
