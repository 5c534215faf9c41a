/*
 * Shows the bid information screen as a browser page over a local HTML resource and counts errors
 * in its form items. OpenDocument first points the business template at the bidder's PModel and
 * then creates the page, so the page works on that model. SumErrorCount asks the template's script
 * validators about each 开标信息 and 报价信息 item. It registers the 保函信息 item names and three fixed names
 * with HtmlItemsHelper under the bidder's PageId, then adds the bidder model's own count.
 */
using TORVIVO.Framework;
using System;

namespace TORVIVO.ComnBidderV5
{
    public class PM_投标信息页面 : WorkBenchBaseModel
    {
        JsBusinessAdapter business = ServiceManager.g7JsAdapter.business as JsBusinessAdapter;

        System.Windows.Controls.UserControl _Document;
        public System.Windows.Controls.UserControl Document
        {
            get { return _Document; }
            set
            {
                if (object.ReferenceEquals(_Document, value))
                    return;
                _Document = value;
                this.RaisePropertyChanged(nameof(Document));
            }
        }

        public void OpenDocument()
        {
            try
            {
                // The template gets the bidder's model before the page is created, so the page
                // starts with the current data.
                business.template.PModel = this.business.bidder.PModel;
                Document = ServiceManager.CreatePage(new WebBrowserPageModel("business", LocalWeb.ResourcePath("Resource/tenderInfo.html")));
            }
            catch (System.Exception ex)
            {
                ServiceManager.LogAndShow("打开失败", ex);
            }
        }
        public override int SumErrorCount()
        {
            int nRet = 0;
            foreach (var item in StructureModel<GModel>.Current.开标信息)
            {
                // Each item whose validator returns a non-empty message adds one; null or an empty
                // string adds nothing.
                nRet += (string.IsNullOrEmpty(business.template.jsValidateBidOpeningItem(item.Name)) ? 0 : 1);
            }
            foreach (var item in StructureModel<GModel>.Current.报价信息)
            {
                nRet += (string.IsNullOrEmpty(business.template.jsValidatePriceItem(item.Name)) ? 0 : 1);
            }
            var PageId = business.bidder.PModel.PageId;
            // These registrations do not change nRet; only the two validator loops and the bidder
            // model's count are added up.
            foreach (var item in StructureModel<GModel>.Current.保函信息)
            {
                HtmlItemsHelper.RegistPageItemForHtml("Data", PageId, item.Name);
            }
            HtmlItemsHelper.RegistPageItemForHtml("Data", PageId, "保证金类型");
            HtmlItemsHelper.RegistPageItemForHtml("Data", PageId, "保函支付凭证");
            HtmlItemsHelper.RegistPageItemForHtml("Data", PageId, "保函来源");
            nRet += business.bidder.PModel.SumErrorCount();

            return nRet;
        }

        public override void UpdateExpr()
        {
        }
    }
}
