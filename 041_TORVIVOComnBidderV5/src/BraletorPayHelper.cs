/*
 * Guards paid features with membership checks built on CheckPayHelper and the user center adapter.
 * CheckHasPay reports whether the current login or guest has paid, trying a "yjsc" write-off once
 * when a logged-in user is unpaid. CheckAndPayOrder is the interactive path. Marks not in SVIP
 * pass straight through. For listed marks, guests first get a payment-choice dialog, and then a
 * write-off result code picks success, a payment page or a purchase page. Each method builds its
 * own CheckPayHelper, so SVIP is the only state this class keeps between calls.
 */
using TORVIVO.Framework;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Web;

namespace TORVIVO.ComnBidderV5 {
    /// <summary>
    /// SVIP is a settable static list shared across the process. CheckAndPayOrder enforces payment
    /// only for marks in it, so an empty list lets every mark through.
    /// </summary>
    public static class BraletorPayHelper {
        ///20230130新增支付逻辑
        public static List<string> SVIP { get; set; } = new List<string>();

        ///gbsp会员检查--检查用户登录及支付状态-返回是否支付成功
        public static bool CheckHasPay(bool isZNQZ = false) {
            //先检查用户是否登录了
            var chekcPayHelp = new CheckPayHelper();
            //判断刚登录还是升级会员
            if (chekcPayHelp.CheckIsLogin()) {
                
                // A logged-in account for which Check_IsMajVIP is true is reported as unpaid, with
                // no further check.
                if (ServiceManager.g7JsAdapter.userCenter.Check_IsMajVIP())
                    return false;
                
                // With isZNQZ set, the paid state is read once and no write-off is tried.
                if (isZNQZ) {
                    return chekcPayHelp.CheckIsPayedVIP(true);
                } else {
                    var Payed = chekcPayHelp.CheckIsPayedVIP(false);
                    if (!Payed) {
                        // If the first check fails and IsTimesVip is false, a "yjsc" write-off
                        // runs. The paid check is repeated whether or not the write-off ran, so a
                        // write-off that succeeds turns the result to true within the same call.
                        if (!chekcPayHelp.IsTimesVip())
                            chekcPayHelp.UserCenterVIP_MemberWriteOff("yjsc");
                        Payed = chekcPayHelp.CheckIsPayedVIP(false);
                    }
                    return Payed;
                }
            } else {
                //检查游客是否已经支付了
                return chekcPayHelp.CheckIsPayedVIP();
            }
        }

        /// <summary>
        /// 核销检查或者弹出支付界面 跳出调用的地方 如果返回false 说明没有支付
        /// </summary>
        /// <param name="mark"></param>
        /// <returns></returns>
        public static bool CheckAndPayOrder(string mark) {
            //如果检查的标志不在项目列表中 那么直接返回true 匹配的项目列表核对后再进行判定
            if (!SVIP.Contains(mark)) return true;
            //项目列表中的 需要强制检查
            var helper = new CheckPayHelper();
            //核销分类类型 自动签章 查询时间设置为znqz 导出时间选择为yjsc
            string CZSort = mark == "autosign" ? "znqz" : "yjsc";
            // Guests go through the dialog flow below. A logged-in user skips straight to the
            // Check_IsMajVIP test and the write-off.
            if (!helper.CheckIsLogin()) {
                //检查游客是否已经支付了
                if (helper.CheckIsPayedVIP()) return true;
                //弹出界面处理的地方开始
                frmPaySort paySort = new frmPaySort();
                // Closing the payment-choice dialog, or leaving its choice empty, ends the call
                // with false.
                if (!GMessageHelper.ShowDialogWithBg(paySort)) return false;
                string PaySort = paySort.PaySort;
                if (string.IsNullOrEmpty(PaySort)) return false;

                //如果是直接支付 调用订阅界面进行支付操作
                if (PaySort == "直接支付") {
                    // If opening the payment page for CZSort returns false, the call ends. On
                    // true, the paid state is checked again; if it still fails, control falls
                    // through to the write-off below instead of returning.
                    if (!GApplication.Invoke(() => {
                        return (ServiceManager.g7JsAdapter.business as JsBusinessAdapter).pay.openDirectPaymentPage("支付并使用", CZSort, false, true);
                    })) return false;
                    //进入之后再次检查支付状态 支付完成之后返回true
                    if (helper.CheckIsPayedVIP()) return true;
                }
                //如果是登录会员
                if (PaySort == "登录会员") {
                    if (!GApplication.Invoke(() => {
                        // The login URL is the platform base address, then login?type=geb&area=,
                        // then the region name. A null region or region name leaves the area value
                        // empty.
                        string webUrl = string.Format("{0}login?type=geb&area=", ServiceManager.g7JsAdapter.userCenter.getUserSystem_Platform()) + ServiceManager.Region?.地区?.名称;
                        var wpfPage = new WebBrowserLoginPageModel(webUrl);
                        // After a successful login dialog, control continues to the write-off with
                        // the new account. A dialog result of false ends the call with false.
                        return ServiceManager.CreateWindow(wpfPage).ShowDialogWithBg();
                    })) return false;
                }
            }
            ////如果是企业管理员
            if (ServiceManager.g7JsAdapter.userCenter.Check_IsMajVIP())
                throw new Exception("当前账号为企业管理员账号，请切换企业子账号或个人账号后重试");
            //进行项目消耗核销检查
            var result = helper.UserCenterVIP_MemberWriteOff(CZSort);
            // Code 200 counts only when the paid check agrees; a 200 with a failed check falls
            // through to the Check_IsPersonVIP test. Example: "autosign" in SVIP for a logged-in
            // user gives CZSort "znqz", a "znqz" write-off, and true when it returns 200 and
            // CheckIsPayedVIP passes.
            if (result == 200 && helper.CheckIsPayedVIP())
                return true;


            //如果需要支付才能进行核销
            if (result == 201) {
                // Code 201 opens the payment page with its third argument true, unlike the guest
                // path. The result is the paid state read afterwards.
                if (!GApplication.Invoke(() => {
                    return (ServiceManager.g7JsAdapter.business as JsBusinessAdapter).pay.openDirectPaymentPage("支付并使用", CZSort, true, true);
                })) return false;
                if (helper.CheckIsPayedVIP())
                    return true;
                return false;
            }

            //不需要支付直接核销 比如监相任务 签章1次 或者接入了云筹
            if (!ServiceManager.g7JsAdapter.userCenter.Check_IsPersonVIP())
                throw new Exception("当前账号无权益，请联系管理员购买/分配会员权益。");
            //如果核销成功提示信息告知签章签验次数 如果核销失败那么就直接进入到支付界面
            GApplication.Invoke(() => {
                // Any other write-off result opens the membership purchase page. Its query carries
                // the URL-encoded bidder name, the user's phone and the province and city numbers.
                string webUrl = $"{ ServiceManager.g7JsAdapter.userCenter.getUserSystem_Platform()}memberPurchase?type=tbfw&origin=geb&companyName={HttpUtility.UrlEncode(DataModel<DModel>.Current.投标人)}&mobilePhone={ServiceManager.g7JsAdapter.userCenter.getUserPhone()}&provinceCode={StructureModel<GModel>.Current.省编号}&cityCode={StructureModel<GModel>.Current.市编号}&vipName=0";
                var wpfPage = new WebBrowserDialogPageModel("framework", webUrl, 1000, 800, "订阅会员");
                return ServiceManager.CreateWindow(wpfPage).ShowDialogWithBg();
            });
            // The purchase dialog's result is ignored and this path returns false, so the caller
            // has to retry after buying.
            return false;
        }

        #region 数据分析方法开始
        //判断当前账户是否为会员 2024-07-10 参照支付检查逻辑
        public static bool IsCurrentUserHaveVip() {
            // Guests are never treated as members here; only a logged-in user's IsCurrentUserVip
            // result counts.
            var chekcPayHelp = new CheckPayHelper();
            if (chekcPayHelp.CheckIsLogin()) {
                return chekcPayHelp.IsCurrentUserVip();
            }
            return false;
        }

        /// <summary>
        /// 增加当前用户积分信息到平台
        /// </summary>
        /// <returns></returns>
        public static string AddUserPointsToPlatform() {
            // When Check_IsMajVIP is true, the method returns an empty string and makes no points
            // call.
            if (ServiceManager.g7JsAdapter.userCenter.Check_IsMajVIP())
                return "";
            return new CheckPayHelper().AddUserPointsToPlatform();
        }
        #endregion
    }
}
