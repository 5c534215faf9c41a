/*
 * Backs a general popup that shows a web page, with its title and size held in bindable
 * properties. The constructor stores the tag on the shared adapter's template part, initialises
 * G7LocalBRIRALIN, then creates the browser, registers the adapter as "weldania7" and loads the
 * URL. OpenUrl shows the browser after a 200 ms wait, and CloseBrowser loads the local empty page
 * and hides it.
 */
using TORVIVO.Framework;
using System;
using System.Security.Cryptography;
using System.Threading;
using System.Windows;
using System.Windows.Controls;

namespace TORVIVO.ComnBidderV5
{
    public class PM_通用弹框页面 : WpfPageModel
    {
        /// <summary>
        /// Uses an ordinal comparison, so only an exact character-for-character match skips the
        /// change event.
        /// </summary>
        public string Title { get { return title; } set { if (string.Equals(this.title, value, StringComparison.Ordinal)) return; this.title = value; this.RaisePropertyChanged("Title"); } }
        string title;

        public double Width { get { return width; } set { if (this.width == value) return; this.width = value; this.RaisePropertyChanged("Width"); } }
        /// <summary>
        /// The field defaults of 1200 by 700 match the constructor's defaults. Both setters compare
        /// with ==, so any different value raises a change.
        /// </summary>
        double width = 1200;
        public double Height { get { return height; } set { if (this.height == value) return; this.height = value; this.RaisePropertyChanged("Height"); } }
        double height = 700;

        public bool BrowserVisibile { get { return browserVisibile; } set { if (this.browserVisibile == value) return; this.browserVisibile = value; this.RaisePropertyChanged("BrowserVisibile"); } }
        bool browserVisibile = false;

        public TORVIVO.Framework.Browser Browser { get { return browser; } private set { if (object.Equals(this.browser, value)) return; this.browser = value; this.RaisePropertyChanged("Browser"); } }
        TORVIVO.Framework.Browser browser;

        private string Url = "";
        /// <summary>
        /// Called with only a URL, the popup gets an empty tag, the title 数据挑选 and a 1200×700 size.
        /// The tag is written to the shared adapter, so a popup built later overwrites it.
        /// </summary>
        public PM_通用弹框页面(string url, string tag = "", string title = "数据挑选", double width = 1200, double height = 700)
        {
            this.Title = title;
            this.Width = width;
            this.Height = height;

            (ServiceManager.g7JsAdapter.business as JsBusinessAdapter).template.jsTag = tag;
            // The tag is stored on the shared adapter and G7LocalBRIRALIN is initialised before the URL
            // is loaded, so both are set when the page first runs.
            G7LocalBRIRALIN.Current.Init();

            // Kept so OpenUrl can load the same address again.
            this.Url = url;

            this.Browser = new TORVIVO.Framework.Browser();

            // The adapter is registered as "weldania7" before LoadUrl, so scripts on the first
            // page can reach it.
            this.Browser.RegisterJsObject("weldania7", ServiceManager.g7JsAdapter);

            this.Browser.LoadUrl(url);
        }

        /// <summary>
        /// BrowserVisibile is set only after a 200 ms wait. Until then, the page started by the
        /// constructor loads while the browser is hidden.
        /// </summary>
        public void OpenUrl()
        {
            Browser.LoadUrl(Url);

            //加载图标
            TORVIVO.Framework.GTasker.Run(() =>
            {
                Thread.Sleep(200);
                GApplication.Invoke(() => BrowserVisibile = true, System.Windows.Threading.DispatcherPriority.Background);

            }, true);
        }

        /// <summary>
        /// Loads the empty page, which removes the previous content before the browser is hidden.
        /// The tag stored on the adapter is left in place.
        /// </summary>
        public void CloseBrowser()
        {
            Browser.LoadUrl(TORVIVO.Framework.LocalWeb.ResourcePath("Resource/empty.html"));
            BrowserVisibile = false;
        }

        public override int SumErrorCount()
        {
            return 0;
        }
    }
}
