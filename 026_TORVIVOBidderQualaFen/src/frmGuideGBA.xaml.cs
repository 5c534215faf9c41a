/*
 * A guide window that offers a free choice and two paid membership choices. The close and free
 * buttons just close it. Each paid button first hides the window, makes sure the user is logged in
 * through a login dialog, and then takes one of three paths: it stops if the user already has
 * membership, opens a purchase page built from the current bidder and region data, or warns that
 * the account lacks rights. Each of these paths ends by closing the window; exceptions are logged
 * and shown instead.
 */
using TORVIVO.ComnBidderV5;
using TORVIVO.Framework;
using System;
 
using System.Windows;
using System.Windows.Controls;

namespace TORVIVO.Bidder.QualaFen
{
    /// <summary>
    /// frmGuideGBA.xaml 的交互逻辑
    /// </summary>
    public partial class frmGuideGBA : Window
    {
        public frmGuideGBA()
        {
            InitializeComponent();
        }

        private void btn_Close_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.Close();
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow(ex,"");
            }
        }

        /// <summary>
        /// The free choice does nothing beyond closing the guide.
        /// </summary>
        private void btn_Free_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.Close();
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow(ex, "");
            }
        }

        private void btn_vip_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The window is hidden rather than closed here, so it stays off screen while the
                // dialogs below run, and each later branch still closes it.
                this.Hide();
                CheckPayHelper hlp = new CheckPayHelper();
                // If the user is not logged in, a login dialog is run through GApplication.Invoke;
                // a false result closes the guide and skips the membership checks.
                if (!hlp.CheckIsLogin())
                {
                    Func<bool> fun = () =>
                    {
                        // The region lookup uses null-conditional access, so a missing region or
                        // area adds nothing after "area=" instead of throwing.
                        return GMessageHelper.ShowDialogWithBg(ServiceManager.CreateWindow(new WebBrowserLoginPageModel($"{ServiceManager.g7JsAdapter.userCenter.getUserSystem_Platform()}login?type=geb&area=" + ServiceManager.Region?.地区?.名称)));
                    };
                    if (!GApplication.Invoke(fun))
                    {
                        this.Close();
                        return;
                    }
                }
                // A user who already has membership needs no purchase, so the guide just closes.
                if (BraletorPayHelper.IsCurrentUserHaveVip())
                {
                    this.Close();
                    return;
                }

                // Only accounts that pass one of these two checks get the purchase page; any other
                // account gets a warning.
                if (ServiceManager.g7JsAdapter.userCenter.Check_IsMajVIP() || ServiceManager.g7JsAdapter.userCenter.Check_IsPersonVIP())
                {
                    // The company name is URL-encoded so that spaces, ampersands or non-ASCII text
                    // cannot break the query string; the phone and the region codes are inserted
                    // as they are.
                    var url = $"{ServiceManager.g7JsAdapter.userCenter.getUserSystem_Platform()}memberPurchase?type=tbfw&origin=geb&companyName={System.Web.HttpUtility.UrlEncode(DataModel<DModel>.Current.投标人)}&mobilePhone={ServiceManager.g7JsAdapter.userCenter.getUserPhone()}&provinceCode={StructureModel<GModel>.Current.省编号}&cityCode={StructureModel<GModel>.Current.市编号}&vipName=0";
                    var fun = new Func<bool>(delegate ()
                    {
                        return GMessageHelper.ShowDialogWithBg(ServiceManager.CreateWindow(new WebBrowserDialogPageModel("framework", url, 1000, 800, "订阅会员")));
                    });
                    // The dialog's result is ignored, and the guide closes whatever it returns.
                    GApplication.Invoke(fun);
                }
                else
                {
                    GMessageHelper.ShowWarningInfo("当前账号无权益，请联系管理员购买/分配会员权益。");
                }
                this.Close();
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow(ex, "");
            }
        }

        /// <summary>
        /// Follows btn_vip_Click step for step; only the vipName query value differs, 1 here and 0
        /// there.
        /// </summary>
        private void btn_svip_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.Hide();
                CheckPayHelper hlp = new CheckPayHelper();
                if (!hlp.CheckIsLogin())
                {
                    Func<bool> fun = () =>
                    {
                        return GMessageHelper.ShowDialogWithBg(ServiceManager.CreateWindow(new WebBrowserLoginPageModel($"{ServiceManager.g7JsAdapter.userCenter.getUserSystem_Platform()}login?type=geb&area=" + ServiceManager.Region?.地区?.名称)));
                    };
                    if (!GApplication.Invoke(fun))
                    {
                        this.Close();
                        return;
                    }
                }
                if (BraletorPayHelper.IsCurrentUserHaveVip())
                {
                    this.Close();
                    return;
                }

                if (ServiceManager.g7JsAdapter.userCenter.Check_IsMajVIP() || ServiceManager.g7JsAdapter.userCenter.Check_IsPersonVIP())
                {
                    var url = $"{ServiceManager.g7JsAdapter.userCenter.getUserSystem_Platform()}memberPurchase?type=tbfw&origin=geb&companyName={System.Web.HttpUtility.UrlEncode(DataModel<DModel>.Current.投标人)}&mobilePhone={ServiceManager.g7JsAdapter.userCenter.getUserPhone()}&provinceCode={StructureModel<GModel>.Current.省编号}&cityCode={StructureModel<GModel>.Current.市编号}&vipName=1";
                    var fun = new Func<bool>(delegate ()
                    {
                        return GMessageHelper.ShowDialogWithBg(ServiceManager.CreateWindow(new WebBrowserDialogPageModel("framework", url, 1000, 800, "订阅会员")));
                    });
                    GApplication.Invoke(fun);
                }
                else
                {
                    GMessageHelper.ShowWarningInfo("当前账号无权益，请联系管理员购买/分配会员权益。");
                }
                this.Close();
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow(ex, "");
            }
        }
    }
}
