/*
 * Backs the basic bid information page, which loads the same earnestMoney.html view after giving
 * the template the bidder model. Its error count starts from the same registrations and
 * bidder-model count as the guarantee page and then adds consortium checks read from
 * DataModel<DModel>.Current. Those checks run only when the consortium structure is enabled.
 */
using System;
using System.Linq;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using TORVIVO.Framework;
using Newtonsoft.Json;
using RestSharp;


namespace TORVIVO.ComnBidderV5
{
    public class PM_投标基本信息页面 : WorkBenchBaseModel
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

        private JsBusinessAdapter business = ServiceManager.g7JsAdapter.business as JsBusinessAdapter;

        public void OpenDocument()
        {
            try
            {
                business.template.PModel = business.bidder.PModel;
                // The resource path is the same one the guarantee page uses.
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
            foreach (var item in StructureModel<GModel>.Current.保函信息)
            {
                HtmlItemsHelper.RegistPageItemForHtml("Data", pageId, item.Name);
            }
            HtmlItemsHelper.RegistPageItemForHtml("Data", pageId, "保证金类型");
            HtmlItemsHelper.RegistPageItemForHtml("Data", pageId, "保函支付凭证");
            interr += business.bidder.PModel.SumErrorCount();

            // When the structure is off, the result is just the bidder model's count. When it is
            // on, an empty 投标人 adds one error.
            if (DataModel<DModel>.Current.是否使用联合体结构)
            {
                if (DataModel<DModel>.Current.投标人.IsNullOrEmpty())
                    interr++;
                // Only the exact string "是" turns on the member-list checks.
                if (DataModel<DModel>.Current.是否联合体投标 == "是")
                {
                    try
                    {
                        // The member list is stored as JSON text. Any exception here, from bad
                        // JSON or from a null result reaching Count, is caught and counted as one
                        // error.
                        ObservableCollection<联合体信息> temp = JsonHelper.DeserializeObject<ObservableCollection<联合体信息>>(DataModel<DModel>.Current.联合体列表);
                        // Example: an empty list adds one. A list of three members with one blank
                        // 单位名称 adds one. Two blank names add two.
                        if (temp.Count <= 0)
                            interr++;
                        foreach (联合体信息 联合体 in temp)
                        {
                            if (string.IsNullOrEmpty(联合体.单位名称))
                            {
                                interr++;
                            }
                        }
                    }
                    catch
                    {
                        interr++;
                    }
                }
            }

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
