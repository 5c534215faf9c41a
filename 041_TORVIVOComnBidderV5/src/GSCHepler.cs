/*
 * Checks a cloud-license account and records a consumption before a paid action. QueryProduct
 * returns at once if CheckPayHelper reports an existing order; otherwise it signs in through one
 * shared static adapter and lists the products with the given id. It tries annual products
 * (TrialTimes 65535) before counted ones (1 to 65534), and the first product inside its date
 * window ends the call: an annual product is logged in and recorded, while a counted one is
 * consumed first and then logged in and recorded. Failures throw Exception with a message passed
 * through ConvertErrorMsg, which maps a bracketed error code to the texts in DicErrorMsg.
 */
using TORVIVO.Framework;
using GSC;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TORVIVO.ComnBidderV5
{
    public class GSCHepler
    {
        /// <summary>
        /// Created on the first QueryProduct call and reused by all later calls; it is never
        /// replaced.
        /// </summary>
        static GSCAccountAdapter oAdapter = null;
        /// <summary>
        /// Keys are the digit strings that ConvertErrorMsg extracts from between "错误代码：[" and "]"
        /// in the adapter's error text.
        /// </summary>
        static Dictionary<string, string> DicErrorMsg = new Dictionary<string, string>()
        {
            ["0"] = "操作成功",
            ["20000"] = "平台加载数据失败",
            ["20001"] = "下载广联达证书出错",
            ["20002"] = "平台加解密出错",
            ["30000"] = "验签失败",
            ["30001"] = "系统出错",
            ["30002"] = "算法出错",
            ["30003"] = "证书无效",
            ["30004"] = "初始化会话失败",
            ["30005"] = "会话加密出错",
            ["30006"] = "会话解密出错",
            ["30007"] = "会话人员信息不存在",
            ["30008"] = "会话不存在",
            ["30009"] = "命令类型非法",
            ["30010"] = "登陆凭证不合法",
            ["30011"] = "请求证书出错",
            ["30012"] = "申请证书出错",
            ["30013"] = "clientKey 无效",
            ["30014"] = "serverKey 无效",
            ["30015"] = "资产不存在",
            ["30016"] = "资产无效",
            ["30017"] = "会话校验失败",
            ["30018"] = "签名失败",
            ["30019"] = "无效参数",
            ["30020"] = "脚本执行错误",
            ["30021"] = "获取产品当前使用节点数失败",
            ["30022"] = "服务端会话失效",
            ["30023"] = "您的账号无可用授权，请联系管理员或工作人员协助解决！",
            ["31000"] = "您的账号无可用授权，请联系管理员或工作人员协助解决！",
            ["31001"] = "您的账号已禁用，请联系工作人员协助解决！",
            ["31002"] = "账号信息不存在",
            ["31003"] = "您账号无可用授权，请选择单次支付或者联系工作人员购买！",
            ["31004"] = "您的账号无该产品授权，请选择单次支付或者联系工作人员购买！",
            ["31005"] = "产品扣减失败",
            ["31006"] = "账号信息不匹配",
            ["31007"] = "账号或密码不正确",
            ["31008"] = "您的账号已登录，不可重复登录",
            ["31009"] = "您的广联云账号未激活，请激活后尝试重新登录",
            ["31010"] = "客户激活码未激活",
            ["31011"] = "clientSessionId 无效",
            ["31012"] = "您的账号授权已过期，请选择单次支付或者联系工作人员续期！",
            ["31013"] = "产品已借出",
            ["31014"] = "员工归属多个客户",
            ["31015"] = "有产品但产品没有限制点",
            ["31016"] = "员工最大消费配置数为空",
            ["31017"] = "您的账号已无可用授权，请选择单次支付或者联系工作人员购买！",
            ["31018"] = "您的账号已无可用授权，请选择单次支付或者联系工作人员购买！",
            ["31019"] = "指定分组不存在",
            ["31020"] = "产品已使用其他分组",
            ["31021"] = "消费产品失败",
            ["39000"] = "服务器加密数据失败",
            ["39001"] = "获取服务器证书失败",
            ["39002"] = "验证服务器证书失败",
            ["39003"] = "验证服务器CA失败",
            ["39004"] = "加载服务器证书异常",
            ["39005"] = "服务器文件配置异常",
            ["39006"] = "加载服务器证书失败",
            ["39007"] = "服务器请求失败",
            ["39008"] = "服务器返回数据异常",
            ["39009"] = "服务器返回数据校验失败",
            ["39010"] = "服务器重连失败",
            ["39011"] = "HID 不匹配",
            ["39012"] = "UID 不匹配",
            ["39013"] = "扩展字段不合法",
            ["39014"] = "配置文件不存在",
            ["39015"] = "配置文件内容错误",
            ["39016"] = "客户端数据格式不合法",
            ["39017"] = "加载客户端数据失败",
            ["39018"] = "回写客户端数据失败",

        };

        /// <summary>
        /// 登录验证
        /// </summary>
        /// <param name="username"></param>
        /// <param name="password"></param>
        /// <param name="productid"></param>
        /// <exception cref="Exception"></exception>
        public static void QueryProduct( string username, string password, int productid = 3377)
        {
            // An order already recorded for this project means no sign-in, consumption or license
            // check happens at all.
            if (new CheckPayHelper().IsExistsProjectOrderByGSC())
            {
                ServiceManager.LogDebug("已存在订单云锁消费记录，跳过");
                return;
            }

            if (oAdapter == null) oAdapter = new GSCAccountAdapter();
            // Account sign-in must succeed before products can be listed; on failure the adapter's
            // last error text becomes the exception message.
            if (!oAdapter.ExecuteEx(username, password, 0))
                throw new Exception(ConvertErrorMsg(oAdapter.GetLastErrDesc(), "核验账号失败，请检查账号状态或者联系工作人员！"));
            TGSCProductStatusAdapter[] pProductStatus = new TGSCProductStatusAdapter[0];
            int iListLen = 0;
            if (!oAdapter.FindProduct(TGSCProductType.PT_Serial, productid, ref pProductStatus, ref iListLen))
            {
                throw new Exception(ConvertErrorMsg(oAdapter.GetLastErrDesc(), "读取账号授权失败，请检查账号授权或者联系工作人员！"));
            }
            // The array filled by FindProduct is copied to a list; an empty result is rejected on
            // the next line.
            List<TGSCProductStatusAdapter> lstProduct = pProductStatus.ToList();
            if (!(lstProduct.Count > 0)) throw new Exception("账号无可用授权，请联系管理员或工作人员协助解决！");
            #region VIP年费授权

            // These products are recorded with EAuthsort.年费, so they are handled as annual
            // licenses and are not consumed.
            if (lstProduct.Contains(p => p.TrialTimes == 65535))
            {
                foreach (var item in lstProduct.Where(p => p.TrialTimes == 65535))
                {
                    try
                    {
                        // FromOADate throws for values outside its range; the catch below logs
                        // that and moves on to the next product instead of failing the whole
                        // check.
                        var _dtStart = DateTime.FromOADate(item.TrialStartDate);
                        var _dtEnd = DateTime.FromOADate(item.TrialStopDate);
                        // Dates outside 2000 to 2080 count as bad data, e.g. an OA date of 0
                        // becomes 1899-12-30, which is earlier than dt2000, so that product is
                        // skipped.
                        if (_dtStart < dt2000 || _dtEnd > dt2080)
                        {
                            ServiceManager.LogDebug(string.Format("广联达产品信息有误[{0} - {1}]", _dtStart, _dtEnd));
                            continue;
                        }
                        // Both ends of the window are inclusive; a product whose window does not
                        // contain the current time is skipped.
                        if (DateTime.Now < _dtStart || DateTime.Now > _dtEnd)
                        {
                            ServiceManager.LogDebug(string.Format("广联达加密锁产品已过期[{0} - {1}]", _dtStart, _dtEnd));
                            continue;
                        }
                    }
                    catch (Exception ex)
                    {
                        ServiceManager.LogError("查询产品有效期失败", ex);
                        continue;
                    }
                    int isession = 0;
                    try
                    {
                        // A failed login throws at once, so later products in the list are not
                        // tried.
                        if (!oAdapter.Login(TGSCProductType.PT_Serial, productid, ref isession))
                            throw new Exception(ConvertErrorMsg(oAdapter.GetLastErrDesc(), "核验账号状态失败，请稍后尝试或者联系工作人员！"));
                        string usbmask = "";
                        // A failed license-info read is only logged, and usbmask stays empty but
                        // is still passed to RecordProjectOrder.
                        if (!oAdapter.GetLicenseInfo(isession, 1, ref usbmask))
                            ServiceManager.LogDebug(string.Format("年费VIP授权核验成功，但获取锁号异常，{0}",
                            ConvertErrorMsg(oAdapter.GetLastErrDesc(), "")));

                        if (new CheckPayHelper().RecordProjectOrder(username, password, CheckPayHelper.EAuthsort.年费,
                            usbmask))
                        {
                            ServiceManager.LogDebug("年费VIP授权消费记录成功");
                        }
                        // Returns after the first usable product whether or not RecordProjectOrder
                        // reported success; the finally block still logs out.
                        return;
                    }
                    finally
                    {
                        // Logout runs only when Login set a non-zero session, and a failed logout
                        // is logged, not thrown.
                        if (isession != 0 && !oAdapter.Logout(isession))
                        {
                            ServiceManager.LogDebug(ConvertErrorMsg(oAdapter.GetLastErrDesc(), string.Format("账号[{0}]登出失败", username)));
                        }
                    }
                }
            }
            #endregion
            #region 单次授权
            // Counted products are reached only when no annual product passed its checks.
            if (lstProduct.Contains(p => p.TrialTimes >= 1 && p.TrialTimes <= 65534))
            {
                foreach (var item in lstProduct.Where(p => p.TrialTimes >= 1 && p.TrialTimes <= 65534))
                {
                    try
                    {
                        var _dtStart = DateTime.FromOADate(item.TrialStartDate);
                        var _dtEnd = DateTime.FromOADate(item.TrialStopDate);
                        if (_dtStart < dt2000 || _dtEnd > dt2080)
                        {
                            ServiceManager.LogDebug(string.Format("广联达产品信息有误[{0} - {1}]", _dtStart, _dtEnd));
                            continue;
                        }
                        if (DateTime.Now < _dtStart || DateTime.Now > _dtEnd)
                        {
                            ServiceManager.LogDebug(string.Format("广联达加密锁产品已过期[{0} - {1}]", _dtStart, _dtEnd));
                            continue;
                        }
                    }
                    catch (Exception ex)
                    {
                        ServiceManager.LogError("查询产品有效期失败", ex);
                        continue;
                    }
                    string trialId = "";
                    // Consumption happens before Login, so if Login then throws, the use is
                    // already consumed.
                    if (!oAdapter.ConsumeProduct(TGSCProductType.PT_Serial, productid, ref trialId))
                    {
                        throw new Exception(ConvertErrorMsg(oAdapter.GetLastErrDesc(), "核销产品授权失败，请检查账号授权或者联系工作人员！"));
                    }
                    int isession = 0;
                    try
                    {
                        if (!oAdapter.Login(TGSCProductType.PT_Serial, productid, ref isession))
                            throw new Exception(ConvertErrorMsg(oAdapter.GetLastErrDesc(), "核验账号状态失败，请稍后尝试或者联系工作人员！"));
                        string usbmask = "";
                        if (!oAdapter.GetLicenseInfo(isession, 1, ref usbmask))
                            ServiceManager.LogDebug(string.Format("次包消费记录成功，但获取锁号异常，{0}",
                            ConvertErrorMsg(oAdapter.GetLastErrDesc(), "")));

                        if (new CheckPayHelper().RecordProjectOrder(username, password, CheckPayHelper.EAuthsort.次包,
                            usbmask))
                        {
                            ServiceManager.LogDebug("次包消费记录成功");
                        }
                        return;
                    }
                    finally
                    {
                        if (isession != 0 && !oAdapter.Logout(isession))
                        {
                            ServiceManager.LogDebug(ConvertErrorMsg(oAdapter.GetLastErrDesc(), string.Format("账号[{0}]登出失败", username)));
                        }
                    }
                }
            }
            #endregion

            // Reached when no product of either kind passed the date checks.
            ServiceManager.LogDebug("年费及次包授权 已过期");
            throw new Exception("您的账号已无可用授权，请选择单次支付或者联系工作人员续期！");
        }

        /// <summary>
        /// 产品有效日期范围
        /// </summary>
        static readonly DateTime dt2000 = new DateTime(2000, 1, 1), dt2080 = new DateTime(2080, 1, 1);
        /// <summary>
        /// 错误信息转换
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="nullmsg"></param>
        /// <returns></returns>
        private static string ConvertErrorMsg(string msg, string nullmsg)
        {
            // Logs the raw adapter message on every call, including empty ones.
            ServiceManager.LogDebug(string.Format("云锁验证消息：{0}", msg));
            if (string.IsNullOrEmpty(msg))
                return nullmsg;
            else if (!msg.Contains("错误代码：["))
                return msg;
            else
            {
                // Skips the six characters of "错误代码：[", e.g. "x 错误代码：[31007] has been locked"
                // becomes "31007] has been locked".
                msg = msg.Substring(msg.IndexOf("错误代码：[") + 6);
                // With no closing bracket, the text after the marker is returned as it stands.
                if (!msg.Contains("]"))
                    return msg;
                else
                {
                    // Continuing the example, the key is "31007"; the "has been locked" case
                    // returns the disabled-account text stored under "31001".
                    string key = msg.Remove(msg.IndexOf("]"));
                    if (key == "31007" && msg.Contains("has been locked"))
                    {
                        return DicErrorMsg["31001"];
                    }
                    // An unknown code returns the trimmed remainder, e.g. "99999]..." and not the
                    // original message.
                    return DicErrorMsg.ContainsKey(key) ? DicErrorMsg[key] : msg;
                }

            }
        }

    }
}
