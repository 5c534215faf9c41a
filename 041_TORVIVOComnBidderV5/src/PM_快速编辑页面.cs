/*
 * Hosts a quick-edit web page in a browser with the shared JS adapter registered as "weldania7".
 * The constructor takes a snapshot on the adapter's fast part, then creates the browser and starts
 * loading the URL. OpenUrl reloads the same URL and shows the browser after 200 ms, and
 * CloseBrowser loads the local empty page and hides the browser.
 */
using TORVIVO.Framework;
using System;
using System.Security.Cryptography;
using System.Windows.Controls;

namespace TORVIVO.ComnBidderV5
{
    public class PM_快速编辑页面 : WpfPageModel
    {
        public bool BrowserVisibile { get { return browserVisibile; } set { if (this.browserVisibile == value) return; this.browserVisibile = value; this.RaisePropertyChanged("BrowserVisibile"); } }
        bool browserVisibile = false;

        public TORVIVO.Framework.Browser Browser { get { return browser; } private set { if (object.Equals(this.browser, value)) return; this.browser = value; this.RaisePropertyChanged("Browser"); } }
        TORVIVO.Framework.Browser browser;

        private string Url = "";
        /// <summary>
        /// The snapshot is taken on every construction, before the browser exists. G7LocalBRIRALIN
        /// is not initialised on this page.
        /// </summary>
        public PM_快速编辑页面(string url)
        {
            (ServiceManager.g7JsAdapter.business as JsBusinessAdapter).fast.TakeSnapshot();

            this.Url = url;

            this.Browser = new TORVIVO.Framework.Browser();

            // The adapter is registered as "weldania7" before LoadUrl, so scripts on the first
            // page can reach it.
            this.Browser.RegisterJsObject("weldania7", ServiceManager.g7JsAdapter);

            this.Browser.LoadUrl(url);
        }

        /// <summary>
        /// The browser stays hidden after construction until this runs, even though the constructor
        /// already started loading the same URL.
        /// </summary>
        public void OpenUrl()
        {
            Browser.LoadUrl(Url);

            //加载图标
            TORVIVO.Framework.GTasker.Run(() =>
            {
                System.Threading.Thread.Sleep(200);
                GApplication.Invoke(() => BrowserVisibile = true, System.Windows.Threading.DispatcherPriority.Background);

            }, true);
        }

        /// <summary>
        /// Swapping in the empty page before hiding clears the edit page's content from the
        /// browser.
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
