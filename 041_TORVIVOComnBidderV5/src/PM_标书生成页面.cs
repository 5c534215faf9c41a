/*
 * Holds the control shown on the bid generation page. OpenDocument builds a browser page and
 * stores it in Document, which notifies bindings. If the page cannot be created, the error is
 * logged and shown, and Document keeps its previous control.
 */
using TORVIVO.Framework;
using System;

namespace TORVIVO.ComnBidderV5
{
    public class PM_标书生成页面 : WorkBenchBaseModel
    {
        System.Windows.Controls.UserControl _Document;
        public System.Windows.Controls.UserControl Document
        {
            get { return _Document; }
            set
            {
                // Comparing by reference means assigning the same control again raises no change
                // notification.
                if (object.ReferenceEquals(_Document, value))
                    return;
                _Document = value;
                this.RaisePropertyChanged(nameof(Document));
            }
        }

        /// <summary>
        /// Creates a new browser page on each call, loading the bid generation HTML with the
        /// "business" script adapter.
        /// </summary>
        public void OpenDocument()
        {
            try
            {
                Document = ServiceManager.CreatePage(new WebBrowserPageModel("business", LocalWeb.ResourcePath("Resource/generateFile.html")));
            }
            catch (System.Exception ex)
            {
                ServiceManager.LogAndShow("打开失败", ex);
            }
        }

        public override int SumErrorCount()
        {
            // This page adds no validation errors to any error count.
            return 0;
        }

        public override void UpdateExpr()
        {
        }
    }
}
