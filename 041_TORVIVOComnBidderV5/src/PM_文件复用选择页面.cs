/*
 * Page model that owns one embedded browser for a stored URL. The constructor creates the browser,
 * exposes the shared JS adapter to page script and starts loading. OpenUrl reloads the page and
 * then reveals the browser, and CloseBrowser blanks and hides it.
 */
using TORVIVO.Framework;
using System;

namespace TORVIVO.ComnBidderV5
{
    public class PM_文件复用选择页面 : WpfPageModel
    {
        private string Url = "";
        private bool _BrowserVisibile = false;
        public bool BrowserVisibile
        {
            get { return _BrowserVisibile; }
            set
            {
                if (_BrowserVisibile == value) return;

                _BrowserVisibile = value;
                RaisePropertyChanged(nameof(BrowserVisibile));
            }
        }

        private Browser _Browser;
        public Browser Browser
        {
            get { return _Browser; }
            private set
            {
                if (object.Equals(_Browser, value))
                    return;
                _Browser = value;

                RaisePropertyChanged(nameof(Browser));
            }
        }

        public PM_文件复用选择页面(string url)
        {
            Url = url;
            Browser = new Browser();
            Browser.RegisterJsObject("geb7", ServiceManager.g7JsAdapter);
            Browser.LoadUrl(url);
        }

        //打开页面
        public void OpenUrl()
        {
            Browser.LoadUrl(Url);
            // The flag is raised about 200 ms after the reload is requested, and is set back on
            // the UI thread at Background dispatcher priority because the setter notifies bound
            // views.
            GTasker.Run(() =>
            {
                System.Threading.Thread.Sleep(200);
                GApplication.Invoke(() => BrowserVisibile = true, System.Windows.Threading.DispatcherPriority.Background); 
            }, true);
        }

        public void CloseBrowser()
        {
            // Url is left untouched, so a later OpenUrl loads the same address again.
            Browser.LoadUrl(LocalWeb.ResourcePath(@"Resource/empty.html"));
            BrowserVisibile = false;
        }

        public override int SumErrorCount()
        {
            return 0;
        }
    }
}
