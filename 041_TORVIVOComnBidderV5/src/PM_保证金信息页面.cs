/*
 * Backs a workbench page that shows the local earnestMoney.html view in a browser control and
 * reports the validation error count for the bidder model. OpenDocument gives the template the
 * bidder model before it builds the page. SumErrorCount registers every 保函信息 item name and two
 * fixed item names under the bidder page id, then returns the bidder model's own count.
 */
using System;
using System.Windows.Controls;
using TORVIVO.Framework;
using Newtonsoft.Json;
using RestSharp;


namespace TORVIVO.ComnBidderV5
{
    /// <summary>
    /// PM_保证金
    /// </summary>
    public class PM_保证金信息页面 : WorkBenchBaseModel
    {
        private UserControl documentField;
        public UserControl Document
        {
            get { return this.documentField; }
            set
            {
                // A repeated assignment of the same control returns early, so no change
                // notification is raised for it.
                if (System.Object.Equals(this.documentField, value))
                {
                    return;
                }
                this.documentField = value;
                this.RaisePropertyChanged("Document");
            }
        }

        /// <summary>
        /// Read once when the instance is created; `as` gives null if the shared adapter is of
        /// another type.
        /// </summary>
        private JsBusinessAdapter business = ServiceManager.g7JsAdapter.business as JsBusinessAdapter;

        public void OpenDocument()
        {
            try
            {
                // Runs before the page is created, so the template already holds the bidder model
                // when creation happens.
                business.template.PModel = business.bidder.PModel;
                this.Document = ServiceManager.CreatePage(new WebBrowserPageModel("business", LocalWeb.ResourcePath("Resource/earnestMoney.html")));
            }
            catch (Exception ex)
            {
                // Failures are logged and shown instead of being thrown, and Document keeps its
                // previous value.
                ServiceManager.LogAndShow("打开失败", ex);
            }
        }

        public override int SumErrorCount()
        {
            int interr = 0;

            string pageId = business.bidder.PModel.PageId;
            // All names are registered before the bidder model's count is taken below.
            foreach (var item in StructureModel<GModel>.Current.保函信息)
            {
                HtmlItemsHelper.RegistPageItemForHtml("Data", pageId, item.Name);
            }
            HtmlItemsHelper.RegistPageItemForHtml("Data", pageId, "保证金类型");
            HtmlItemsHelper.RegistPageItemForHtml("Data", pageId, "保函支付凭证");
            interr += business.bidder.PModel.SumErrorCount();
            return interr;
        }

        /// <summary>
        /// Left empty, so calls made through the base class do nothing on this page.
        /// </summary>
        public override void UpdateExpr()
        {
        }
    }
}
