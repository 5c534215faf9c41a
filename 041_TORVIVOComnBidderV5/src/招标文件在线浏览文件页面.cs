using System;
using System.Windows.Controls;

namespace TORVIVO.ComnBidderV5
{
    /// <summary>
    /// The pane that shows a tender-file web address inside the program when the outside browser cannot be
    /// started.
    /// </summary>
    public class 招标文件在线浏览文件页面 : UserControl
    {
        public 招标文件在线浏览文件页面(string url)
        {
            var browser = new WebBrowser();
            Content = browser;
            if (!string.IsNullOrEmpty(url)) browser.Navigate(new Uri(url));
        }
    }
}
