/*
 * Builds and opens the payment page for the current bid and supplies signing data for payment
 * orders. openDirectPaymentPage builds a URL from the user center's payment interface, with query
 * parameters taken from the current user, the platform structure model and the bid data model. It
 * then closes any bound window and shows the page in an 800 × 700 dialog, returning the dialog's
 * result. getWXCAInForPayOrderParam builds a JSON string by hand from the security service's
 * certificate serial number, public signing key and signature. savePaySort records the sort string
 * chosen by the caller.
 */
using TORVIVO.Framework;
using Microsoft.WindowsAPICodePack.Dialogs;
using System;
using System.Linq;
using System.Text;
using System.Web;
using System.Windows;
using System.Windows.Forms.Integration;

namespace TORVIVO.ComnBidderV5
{
    public class JsPayAdapter
    {
        /// <summary>
        /// Only savePaySort can set this value; any code in the assembly can read it.
        /// </summary>
        internal string PaySort { get; private set; }

        /// <summary>
        /// Returns the dialog's result, or false after showing the error if building the URL or the
        /// window throws. bg chooses whether the dialog is shown with a background.
        /// </summary>
        public bool openDirectPaymentPage(string title = "支付并生成投标文件", string sort = "scwj", bool isover = false, bool bg = false)
        {
            return GApplication.Invoke(() =>
            {
                try
                {
                    StringBuilder paramBuilder = new StringBuilder();

                    paramBuilder.Append(ServiceManager.g7JsAdapter.userCenter.getUserSystem_OncePayInterface());
                    paramBuilder.Append("?productType=3"); //3表示投标云

                    // userId stays empty when the user center returns no user info, and is then
                    // sent as an empty value.
                    var userId = "";
                    var userInfoStr = ServiceManager.g7JsAdapter.userCenter.getUserInfo();
                    if (!String.IsNullOrEmpty(userInfoStr))
                        userId = JsonHelper.DeserializeObject<UserInfo>(userInfoStr).userId;

                    paramBuilder.Append(string.Format("&userId={0}", userId));//原来的Js调用者创建者用户中心:loginName =>现在53迁移时，loginname为空
                    paramBuilder.Append(string.Format("&platformCode={0}", StructureModel<GModel>.Current.平台编码));
                    // Free-text values such as platform, company, project and package names are
                    // URL-encoded. userId, platformCode, localVersion, operateType and priceType
                    // are appended as they are.
                    paramBuilder.Append(string.Format("&platformName={0}", HttpUtility.UrlEncode(StructureModel<GModel>.Current.平台地区)));                                                         //UrlEncode去掉页面编码乱码问题

                    paramBuilder.Append(string.Format("&companyName={0}", HttpUtility.UrlEncode(DataModel<DModel>.Current.投标人)));                                                    //UrlEncode去掉页面编码乱码问题
                    paramBuilder.Append(string.Format("&caEntityNumber={0}", HttpUtility.UrlEncode("")));

                    paramBuilder.Append(string.Format("&projectCode={0}", HttpUtility.UrlEncode(DataModel<DModel>.Current.项目编号)));                                                    //UrlEncode去掉页面编码乱码问题
                    paramBuilder.Append(string.Format("&projectName={0}", HttpUtility.UrlEncode(DataModel<DModel>.Current.项目名称)));                                                    //UrlEncode去掉页面编码乱码问题

                    paramBuilder.Append(string.Format("&packageCode={0}", HttpUtility.UrlEncode(DataModel<DModel>.Current.标段编号)));                                                    //UrlEncode去掉页面编码乱码问题
                    paramBuilder.Append(string.Format("&packageName={0}", HttpUtility.UrlEncode(DataModel<DModel>.Current.标段名称)));

                    paramBuilder.Append(string.Format("&localVersion={0}", ServiceManager.RModule.Region.当前版本));

                    paramBuilder.Append(string.Format("&operateType={0}", sort));//未生成标书之前支付scwj（生成文件），生成标书之后支付xjfy
                    if (isover)
                        paramBuilder.Append("&overlimit=true");

                    // priceType is read from the data model with a null default and added only
                    // when it is non-empty, so the parameter is left out rather than sent blank.
                    var payType = DataModel<DModel>.Current.ReadValue("priceType", null);
                    if (!string.IsNullOrEmpty(payType))
                    {
                        paramBuilder.Append(string.Format("&priceType={0}", payType));
                    }

                    // Any window already bound to the adapter is closed first; if none is bound,
                    // the null-conditional call does nothing.
                    ServiceManager.g7JsAdapter.window.BindWindow?.Close();

                    ServiceManager.LogDebug(paramBuilder.ToString());

                    var window = ServiceManager.CreateWindow(
                        new WebBrowserDialogPageModel("businesspay", paramBuilder.ToString(), 800, 700, title));
                    window.Width = 800;
                    window.Height = 700;
                    return bg ? GMessageHelper.ShowDialogWithBg(window) : GMessageHelper.ShowDialogWithoutBg(window);
                }
                catch (Exception ex)
                {
                    ServiceManager.LogAndShow(ex, "");
                }
                return false;
            });
        }

        /// <summary>
        /// Returns "" when ServiceManager.Region.加解密 is null or when any security call throws; in
        /// the error case the exception is only logged, not shown. The signature is computed over
        /// the certificate serial number, so GetSignCertSN must run before SignMD5.
        /// </summary>
        public string getWXCAInForPayOrderParam()
        {
            string orgData = string.Empty;
            string signCert = string.Empty;
            string signData = string.Empty;
            try
            {
                if (ServiceManager.Region.加解密 == null)
                    return "";
                orgData = GIssuance.Security.Service.GetSignCertSN();
                signCert = GIssuance.Security.Service.GetPublicSignKey();
                signData = GIssuance.Security.Service.SignMD5(orgData);
                string CAType = "127";
                // CAType is inserted without quotes; OrgData, SignCert, SignData and
                // SoftName are quoted.
                string str = "{" + $"\"OrgData\":\"{orgData}\",\"SignCert\":\"{signCert}\",\"SignData\":\"{signData}\",\"CAType\":{CAType},\"SoftName\":\"BRALETOR\"" + "}"; //BIP控制SoftName

                return str;
            }
            catch (Exception ex)
            {
                ServiceManager.LogError(ex);
                return "";
            }
        }

        public void savePaySort(string sort)
        {
            try
            {
                PaySort = sort;
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow(ex, "");
            }
        }

    }
}
