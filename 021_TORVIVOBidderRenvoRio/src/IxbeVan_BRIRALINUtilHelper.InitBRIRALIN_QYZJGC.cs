/*
 * Turns JSON text records of projects under construction and newly taken-on projects into
 * QYK正在施工项目和新承接项目情况 objects and appends them to a collection the caller supplies.
 * InitBRIRALIN_QYZJGC parses each string and walks its "data" array. It copies each field into a
 * string property, turning missing keys into empty strings. It also builds the attachment list
 * from "CONTRACT_FILE", translating attachment types through GetTypeValueByKey. Any exception ends
 * the whole run and is logged, and records added before it stay in the collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TORVIVO.CompanyPkg;
using TORVIVO.Framework;

namespace TORVIVO.Bidder.RenvoRio
{
    
    /// <summary>
    /// 企业库获取值工具类
    /// </summary>
    public partial class IxbeVan_BRIRALINUtilHelper
    {



        /// <summary>
        /// 获取正在施工项目和新承接项目情况
        /// </summary>
        private void InitBRIRALIN_QYZJGC(List<string> ZJGCInfos, G7BRIRALINCollection<QYK正在施工项目和新承接项目情况> yjInfos)
        {
            // A null or empty list returns at once and leaves yjInfos untouched.
            if (ZJGCInfos == null || ZJGCInfos.Count() <= 0) return;
            // The try wraps the loop over all strings, so one bad record stops processing of every
            // string after it, not just its own.
            try
            {
                foreach (string ZJGCInfo in ZJGCInfos)
                {
                    // The parse result is dynamic, so key lookups are resolved at runtime, and
                    // each string must carry a "data" array of objects.
                    var info = JsonHelper.DeserializeObject<dynamic>(ZJGCInfo);
                    foreach (var xmli in info["data"])
                    {
                        var yj = new QYK正在施工项目和新承接项目情况();
                        // Each check tests the indexer result, so a missing or null key yields ""
                        // rather than null.
                        yj.唯一标识 = xmli["PID"] == null ? "" : xmli["PID"].ToString();
                        yj.项目负责人 = xmli["PM_NAME"] == null ? "" : xmli["PM_NAME"].ToString();
                        yj.项目负责人联系方式 = xmli["PM_PHONE"] == null ? "" : xmli["PM_PHONE"].ToString();
                        yj.项目负责人身份证号码 = xmli["PM_ID_CARD"] == null ? "" : xmli["PM_ID_CARD"].ToString();
                        yj.招标项目名称 = xmli["TENDER_PROJECT_NAME"] == null ? "" : xmli["TENDER_PROJECT_NAME"].ToString();
                        yj.招标项目编号 = xmli["TENDER_PROJECT_CODE"] == null ? "" : xmli["TENDER_PROJECT_CODE"].ToString();
                        yj.标段编号 = xmli["BID_SECTION_CODE"] == null ? "" : xmli["BID_SECTION_CODE"].ToString();
                        yj.标段名称 = xmli["BID_SECTION_NAME"] == null ? "" : xmli["BID_SECTION_NAME"].ToString();
                        yj.投资项目统一代码 = xmli["INVEST_PROJECT_CODE"] == null ? "" : xmli["INVEST_PROJECT_CODE"].ToString();
                        yj.在建项目类型 = xmli["TENDER_PROJECT_TYPE"] == null ? "" : xmli["TENDER_PROJECT_TYPE"].ToString();
                        yj.项目状态 = xmli["PROJECT_STATE"] == null ? "" : xmli["PROJECT_STATE"].ToString();
                        yj.招标人名称 = xmli["TENDERER_NAME"] == null ? "" : xmli["TENDERER_NAME"].ToString();
                        yj.中标时间 = xmli["NOTICE_SEND_TIME"] == null ? "" : xmli["NOTICE_SEND_TIME"].ToString();
                        // 项目名称 and 招标项目名称 both come from TENDER_PROJECT_NAME.
                        yj.项目名称 = xmli["TENDER_PROJECT_NAME"] == null ? "" : xmli["TENDER_PROJECT_NAME"].ToString();
                        yj.项目所在地行政区域代码 = xmli["REGION_CODE"] == null ? "" : xmli["REGION_CODE"].ToString();
                        yj.数据上传时间戳 = xmli["DATA_TIMESTAMP"] == null ? "" : xmli["DATA_TIMESTAMP"].ToString();
                        yj.招标人地址 = xmli["TENDERER_ADDRESS"] == null ? "" : xmli["TENDERER_ADDRESS"].ToString();
                        yj.招标人联系人电话 = xmli["TENDERER_CONTACT_PHONE"] == null ? "" : xmli["TENDERER_CONTACT_PHONE"].ToString();
                        yj.合同金额 = xmli["CONTRACT_AMOUNT"] == null ? "" : xmli["CONTRACT_AMOUNT"].ToString();
                        // The conditional binds looser than +, so the unit is appended only to a
                        // present value: "1200000" becomes "1200000元", while a missing amount
                        // stays "" with no "元".
                        yj.合同金额及单位 = xmli["CONTRACT_AMOUNT"] == null ? "" : xmli["CONTRACT_AMOUNT"].ToString() + "元";
                        // The award amount reuses the contract amount string, unit included.
                        yj.中标金额及单位 = yj.合同金额及单位;
                        yj.开工日期 = xmli["PLAN_START_TIME"] == null ? "" : xmli["PLAN_START_TIME"].ToString();
                        yj.承担工作 = xmli["BEAR_WORK"] == null ? "" : xmli["BEAR_WORK"].ToString();
                        yj.工程质量 = xmli["PROJECT_QUALITY"] == null ? "" : xmli["PROJECT_QUALITY"].ToString();
                        yj.项目内容描述 = xmli["PROJECT_INFO"] == null ? "" : xmli["PROJECT_INFO"].ToString();
                        yj.备注 = xmli["REMARKS"] == null ? "" : xmli["REMARKS"].ToString();
                        var cf = xmli["CONTRACT_FILE"];
                        if (cf != null)
                        {
                            QYK附件 fj = null;
                            foreach (var xmlzz in cf)
                            {
                                fj = new QYK附件();
                                // The attachment-type code is translated through the "附件类型" key,
                                // and a missing code passes "".
                                fj.材料名称 = GetTypeValueByKey(
                                    "附件类型", xmlzz["ATTACHMENT_TYPE"] == null
                                                    ? "" : xmlzz["ATTACHMENT_TYPE"].ToString());
                                fj.获取地址 = xmlzz["URL"].ToString();
                                fj.文件类型 = xmlzz["ATTACHMENT_FORMAT"].ToString();
                                fj.唯一标识 = xmlzz["PID"].ToString();
                                // An attachment is marked selectable only when it has a URL.
                                fj.是否选中.Edit = !string.IsNullOrEmpty(fj.获取地址);
                                // 文件ID and 唯一标识 both take PID.
                                fj.文件ID = xmlzz["PID"].ToString();
                                yj.附件.Add(fj);
                            }
                        }
                        if (yj.附件.Count > 0)
                        {
                            // The record's URL is the first non-empty attachment URL in
                            // CONTRACT_FILE order, or null if none has one.
                            var fjModel = yj.附件.FirstOrDefault(p => !string.IsNullOrEmpty(p.获取地址));
                            yj.获取地址 = fjModel?.获取地址;
                        }
                        // A record is added only after all its fields and attachments are set, so
                        // a throw partway through leaves that record out.
                        yjInfos.Add(yj);
                    }
                }
            }
            catch (Exception ex)
            {
                // The error is logged and not rethrown, so the caller gets only whatever was added
                // before it.
                ServiceManager.LogError("正在施工项目和新承接项目情况实例化对象失败：" + TypeExtension.Message(ex), ex);
            }
        }
    }
}
