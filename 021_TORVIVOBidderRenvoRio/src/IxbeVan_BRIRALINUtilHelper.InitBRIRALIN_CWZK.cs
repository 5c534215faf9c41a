/*
 * Turns a list of JSON strings into a collection of company financial-status records. Each string
 * is parsed dynamically, and every element of its "data" array becomes one record whose fields are
 * copied from fixed JSON keys. Entries under "FINANCE_FILE" become the record's attachments. A
 * record's own link is taken from its first attachment that has a URL. Any exception is logged,
 * not thrown, so callers always receive a collection, even if it is only partly filled.
 */
#pragma warning disable CS1591
#pragma warning disable RCS1036
using System;
using System.Collections.Generic;
using System.Linq;
using TORVIVO.CompanyPkg;
using TORVIVO.Framework;
using Microsoft.CSharp.RuntimeBinder;

namespace TORVIVO.Bidder.RenvoRio
{
    public partial class IxbeVan_BRIRALINUtilHelper
    {
        /// <summary>
        /// 企业财务状况
        /// </summary>
        /// <param name="YJYQInfos"></param>
        /// <returns></returns>
        private G7BRIRALINCollection<QYK企业财务状况> InitBRIRALIN_CWZK(List<string> YJYQInfos)
        {
            // Created before the try block so the records added before a failure are still
            // returned.
            G7BRIRALINCollection<QYK企业财务状况> _IList = new G7BRIRALINCollection<QYK企业财务状况>();
            try
            {
                foreach (var item in YJYQInfos)
                {
                    // Parsed as a dynamic object, so a missing "data" key or a non-array value
                    // only fails at run time and ends up in the catch below.
                    dynamic resultValue = JsonHelper.DeserializeObject<object>(item);
                    foreach (var data in resultValue["data"])
                    {
                        QYK企业财务状况 cwzk = new QYK企业财务状况();
                        // The interpolation with ?? "" turns a null or missing JSON value into an
                        // empty string, e.g. a null PID gives a 唯一标识 of "".
                        cwzk.唯一标识 = $"{data["PID"] ?? ""}";
                        cwzk.主体名称 = $"{data["LEGAL_NAME"] ?? ""}";
                        cwzk.主体代码 = $"{data["LEGAL_CODE"] ?? ""}";
                        cwzk.年检年度 = $"{data["FINANCE_YEAR"] ?? ""}";
                        // FINANCE_YEAR fills both 年检年度 and 年份.
                        cwzk.年份 = $"{data["FINANCE_YEAR"] ?? ""}";
                        cwzk.年检时间 = $"{data["FINANCE_TIME"] ?? ""}";
                        cwzk.主营项目= $"{data["MAIN_PROJECT"] ?? ""}";
                        cwzk.主营产品 = $"{data["MAIN_PRODUCT"] ?? ""}";
                        cwzk.兼营项目 = $"{data["OTHER_PROJECT"] ?? ""}";
                        cwzk.兼营产品 = $"{data["OTHER_PRODUCT"] ?? ""}";
                        cwzk.工商年检结果 = $"{data["FINANCE_RESULT"] ?? ""}";
                        cwzk.资产总额 = $"{data["TOTAL_ASSETS"] ?? ""}";
                        cwzk.营业收入 = $"{data["OPERATING_INCOME"] ?? ""}";
                        cwzk.利润总额 = $"{data["NET_PROFITS"] ?? ""}";
                        cwzk.纳税总额 = $"{data["PAY_TAXES"] ?? ""}";
                        cwzk.负债总额 = $"{data["ACCRUED_LIABILITIES"] ?? ""}";
                        cwzk.资产负债率 = $"{data["ASSERT_LIABILITYRATIO"] ?? ""}";
                        cwzk.主营业务利润率 = $"{data["PROFIT_MARGIN_BUSINESS"] ?? ""}";
                        cwzk.注册资本 = $"{data["REG_CAPITAL"] ?? ""}";
                        cwzk.是否有对外提供担保信息 = $"{data["IS_SECURITY"] ?? ""}";
                        cwzk.从业人数 = $"{data["ENGAGED_NUM"] ?? ""}";
                        cwzk.备注 = $"{data["REMARKS"] ?? ""}";
                        // 说明 takes the same text as 备注.
                        cwzk.说明 = cwzk.备注;

                        dynamic attachments = data["FINANCE_FILE"] ?? "";
                        if (attachments != null)
                        {
                            foreach (var at in attachments)
                            {
                                QYK附件 attachment = new QYK附件();
                                // The raw attachment type code is turned into a display name
                                // through the "附件类型" lookup.
                                attachment.材料名称 = this.GetTypeValueByKey("附件类型", $"{at["ATTACHMENT_TYPE"] ?? ""}");
                                // URL, ATTACHMENT_FORMAT and PID are read with ToString, so if one
                                // is missing the rest of the whole load stops in the catch.
                                attachment.获取地址 = at["URL"].ToString();
                                attachment.文件类型 = at["ATTACHMENT_FORMAT"].ToString();
                                attachment.唯一标识 = at["PID"].ToString();
                                attachment.是否选中 = new g7bool(false);
                                // The attachment starts unselected, and its selection can only be
                                // edited when it has a URL.
                                attachment.是否选中.Edit = !string.IsNullOrEmpty(attachment.获取地址);
                                attachment.文件ID = at["PID"].ToString();
                                cwzk.附件.Add(attachment);
                            }
                        }
                        if (cwzk.附件.Count > 0)
                        {
                            QYK附件 tmpLink = cwzk.附件.FirstOrDefault(p => !string.IsNullOrEmpty(p.获取地址));
                            // Stays null if no attachment has a non-empty URL.
                            cwzk.获取地址 = tmpLink?.获取地址;
                        }
                        _IList.Add(cwzk);
                    }
                }
            }
            catch (Exception ex)
            {
                // Processing stops at the first failure, and the records built before it are kept.
                ServiceManager.LogError("企业业绩实例化对象失败：" + ex.Message, ex);
            }
            return _IList;
        }
    }
}
