/*
 * Page model that hosts an embedded Browser for importing company data. The constructor
 * initialises the local service, exposes the JS adapter to page scripts as "geb7" and starts
 * loading the URL. OpenUrl reloads that URL and then shows the browser. CloseBrowser loads an
 * empty local page and hides it.
 */
using TORVIVO.Framework;
using System.Threading;
using System.Windows.Threading;

namespace TORVIVO.ComnBidderV5
{
    public class PM_企业数据导入页面 : WpfPageModel
    {
        public bool BrowserVisibile
        {
            get => m_BrowserVisibile;
            set
            {
                // Skips the change notification when the value is unchanged.
                if (m_BrowserVisibile == value) return;
                m_BrowserVisibile = value;
                RaisePropertyChanged("BrowserVisibile");
            }
        }
        private string Url = "";
        private bool m_BrowserVisibile = false;
        private Browser m_Browser;
        public Browser Browser
        {
            get => m_Browser;
            private set
            {
                if (Equals(m_Browser, value)) return;
                m_Browser = value;
                RaisePropertyChanged("Browser");
            }
        }
        public PM_企业数据导入页面(string url)
        {
            G7LocalBRIRALIN.Current.Init();
            Url = url;
            Browser = new Browser();
            Browser.RegisterJsObject("geb7", ServiceManager.g7JsAdapter);
            Browser.LoadUrl(url);
        }
        public void OpenUrl()
        {
            Browser.LoadUrl(Url);
            GTasker.Run(() =>
            {
                // Shows the browser a short time after the load call, through GApplication.Invoke
                // at background priority.
                System.Threading.Thread.Sleep(200);
                GApplication.Invoke(()=> BrowserVisibile = true,DispatcherPriority.Background);
            },true);            
        }
        public void CloseBrowser()
        {
            Browser.LoadUrl(LocalWeb.ResourcePath("Resource/empty.html"));
            BrowserVisibile = false;
        }
        /// <summary>
        /// This page always reports zero errors.
        /// </summary>
        public override int SumErrorCount()
        {
            return 0;
        }
    }
}
