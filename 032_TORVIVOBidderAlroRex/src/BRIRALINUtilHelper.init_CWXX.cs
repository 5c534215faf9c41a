/*
 * Reads the annual audit reports found under "data" / "annualauditreport" in a raw value and
 * appends one QYK企业财务状况 per report to the company's 财务状况 list. Each field is copied as text, with
 * an empty string when its key is null, and any failure is logged and then rethrown to the caller.
 */
using System;
using TORVIVO.Framework;
using System.Web;
using TORVIVO.CompanyPkg;

namespace TORVIVO.Bidder.AlroRex
{
    public partial class BRIRALINUtilHelper
    {
        /// <summary>
        /// 初始化财务状况信息
        /// </summary>
        /// <param name="qyInfo"></param>
        /// <param name="value"></param>
        private void init_CWXX(QYK企业 qyInfo, string value)
        {
            try
            {
                // The result is dynamic, so each key lookup below is resolved at run time.
                dynamic rCorpFinanceList = GetdataFromInfos(value, "data", "annualauditreport");

                // With no report list the method adds nothing and the company's existing entries
                // stay untouched.
                if (rCorpFinanceList == null) return;
                foreach (var corp in rCorpFinanceList)
                {
                    QYK企业财务状况 finance = new QYK企业财务状况();

                    // Every field follows the same rule: a missing or null key becomes "", so
                    // later code never sees null text.
                    finance.年份 = corp["annual"] != null ? corp["annual"].ToString() : ""; //年度
                    finance.审计机构 = corp["auditor"] != null ? corp["auditor"].ToString() : "";

                    finance.注册资金 = corp["registeredcapital"] != null ? corp["registeredcapital"].ToString() : "";

                    finance.净资产 = corp["netassets"] != null ? corp["netassets"].ToString() : "";
                    finance.总资产 = corp["totalassets"] != null ? corp["totalassets"].ToString() : "";
                    finance.固定资产 = corp["fixedassets"] != null ? corp["fixedassets"].ToString() : "";
                    finance.流动资产 = corp["liquidassets"] != null ? corp["liquidassets"].ToString() : "";
                    finance.流动负债 = corp["liquidliabilities"] != null ? corp["liquidliabilities"].ToString() : "";
                    finance.负债合计 = corp["totalliabilities"] != null ? corp["totalliabilities"].ToString() : "";
                    finance.营业收入 = corp["operatingrevenue"] != null ? corp["operatingrevenue"].ToString() : "";

                    finance.净利润 = corp["netprofit"] != null ? corp["netprofit"].ToString() : "";


                    finance.现金流量净额 = corp["netcashflow"] != null ? corp["netcashflow"].ToString() : "";



                    // Ratios are kept as their source text and are not parsed into numbers.
                    finance.净资产收益率 = corp["netassetsincomerate"] != null ? corp["netassetsincomerate"].ToString() : ""; //净资产收益率
                    finance.总资产报酬率 = corp["totalassetsrate"] != null ? corp["totalassetsrate"].ToString() : "";  //总资产报酬率
                    finance.主营业务利润率 = corp["profitratio"] != null ? corp["profitratio"].ToString() : ""; //主营业务利润率
                    finance.资产负债率 = corp["ratioofliabilities"] != null ? corp["ratioofliabilities"].ToString() : ""; //资产负债率
                    finance.流动比率 = corp["liquidityratio"] != null ? corp["liquidityratio"].ToString() : ""; //流动比率
                    finance.速动比率 = corp["quickratio"] != null ? corp["quickratio"].ToString() : ""; //速动比率
                    
                    finance.获取地址 = corp["attachedurl"] != null ? corp["attachedurl"].ToString() : ""; //财务地址

                    // Each new record starts unselected, but the flag is marked editable.
                    finance.是否选中 = new g7bool(false);
                    finance.是否选中.Edit = true;

                    finance.原始数据 = null != corp["subjectmata"] ? corp["subjectmata"].ToString() : "";
                    // The identifier hashes year and URL joined by "-", e.g. "2020-" when the URL
                    // is empty, so two reports with equal year and URL get the same identifier.
                    finance.唯一标识 = MD5Helper.CreateMD5Hash(finance.年份 + "-" + finance.获取地址);

                    // Attachments come from the "netpath" key, not from 获取地址, and are labelled as
                    // annual audit reports.
                    this.SetFJInfoByUrl(finance.附件, corp["netpath"] != null ? corp["netpath"].ToString() : "", "年度审计报告");

                    qyInfo.财务状况.Add(finance);
                }

            }
            catch (Exception ex)
            {
                // The error is logged before it is rethrown, so the caller still sees the failure.
                ServiceManager.LogError("解析财务annualauditreport失败：", ex);
                throw ex;
            }
        }
    }
}
