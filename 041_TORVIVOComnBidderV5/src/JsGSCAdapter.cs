/*
 * Account sign-in actions whose lower-case names follow the existing ones on
 * ServiceManager.g7JsAdapter. Both login overloads run on the UI thread through
 * GApplication.Invoke, show any exception and return false. The parameterless overload opens a
 * login web dialog and, once it is confirmed, runs CheckPayHelper's VIP checks; the credential
 * overload validates its input, runs GSCHepler.QueryProduct with the current product code and
 * closes the bound window. The other four methods open fixed external pages.
 */
using System;
using System.Windows;
using TORVIVO.Framework;

namespace TORVIVO.ComnBidderV5
{
    public class JsGSCAdapter
    {
        //广联达-用户认证
        public bool login()
        {
            // Invoke runs the dialog work on the UI thread and hands back the lambda's boolean
            // result.
            return GApplication.Invoke(() =>
            {
                try
                {
                    //登录窗口
                    ServiceManager.g7JsAdapter.window.BindWindow?.Close();
                    // The area parameter comes from the region name; when Region or its area is
                    // null, the ?. chain yields null and the string concatenation appends nothing.
                    string url = string.Format("{0}login?type=geb&action=pay&area=", ServiceManager.g7JsAdapter.userCenter.getUserSystem_Platform()) + ServiceManager.Region?.地区?.名称;
                    var window = ServiceManager.CreateWindow(new WebBrowserDialogPageModel("browsermark", url, 420, 807, "用户登录"));
                    window.Width = 420;
                    window.Height = 807;
                    CheckPayHelper _Checkhelper = new CheckPayHelper();
                    // The VIP checks run only when the dialog returns true; closing or cancelling
                    // it gives false.
                    if (GMessageHelper.ShowDialogWithoutBg(window))
                    {
                        //执行VIP查询-认证
                        _Checkhelper.CheckIs_UserCenterVIP();
                        // The result of CheckIs_UserCenterVIP is not used; only CheckIsPayedVIP
                        // decides the return value.
                        return _Checkhelper.CheckIsPayedVIP();
                    }
                    return false;
                }
                catch (Exception ex)
                {
                    ServiceManager.LogAndShow(ex);
                    return false;
                }
            });
        }
        //广联达-用户认证
        public bool login(string username, string password)
        {
            return GApplication.Invoke(() =>
            {
                try
                {
                    // Empty input shows a warning and returns false without contacting the license
                    // service.
                    if (string.IsNullOrEmpty(username)) { GMessageHelper.ShowWarningInfo("请输入云授权账号"); return false; }
                    if (string.IsNullOrEmpty(password)) { GMessageHelper.ShowWarningInfo("请输入密码"); return false; }
                    ServiceManager.LogDebug(string.Format("开始 云锁检查：{0}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff")));
                    // QueryProduct throws on every failure, so reaching the next lines means the
                    // check passed.
                    GSCHepler.QueryProduct(username, password, StructureModel<GModel>.Current.产品编码);
                    ServiceManager.LogDebug(string.Format("完成 云锁验证：{0}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff")));

                    // The bound window is closed as confirmed only after a successful check.
                    ServiceManager.g7JsAdapter.window.closeFromOK();
                    return true;
                }
                catch (Exception ex)
                {
                    ServiceManager.LogAndShow(ex);
                    return false;
                }
            });
        }

        //广联达-用户认证
        public void openAgreementPage()
        {
            try
            {
                // Process.Start opens the address with the system's default handler; a failure to
                // launch is logged and shown rather than rethrown.
                System.Diagnostics.Process.Start("https://account.braletor.com/agreement");
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow(ex);
            }
        }

        //广联达-用户认证
        public void openPrivacyPolicyPage()
        {
            try
            {
                System.Diagnostics.Process.Start("https://account.braletor.com/privacy");
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow(ex);
            }
        }
        //广联达-用户认证
        public void openForgetPasswordPage()
        {
            try
            {
                System.Diagnostics.Process.Start("https://account.braletor.com/forgetInit");
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow(ex);
            }
        }
        //广联达-用户认证
        public void openRegisterPage()
        {
            try
            {
                System.Diagnostics.Process.Start("https://account.braletor.com/enterprise/register");
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow(ex);
            }
        }
    }
}
