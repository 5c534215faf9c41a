/*
 * Converts JSON strings describing projects under construction and newly won projects into
 * QYK正在施工项目和新承接项目情况 records and appends them to the caller's collection. Each string's data array
 * yields one record per element, with its attachments built from the CONTRACT_FILE entries. Any
 * exception ends the whole run and is logged, and records already added stay in the collection.
 */
using System.Collections.Generic;
using System.Linq;
using TORVIVO.CompanyPkg;
using TORVIVO.Framework;
using System;

namespace TORVIVO.Bidder.ValreDex
{


    public partial class IxbeVan_BRIRALINUtilHelper
    {

        private void InitBRIRALIN_QYZJGC(List<string> ZJGCInfos, G7BRIRALINCollection<QYK正在施工项目和新承接项目情况> yjInfos)
        {
            // A null or empty list returns at once and leaves yjInfos untouched.
            if (ZJGCInfos == null || ZJGCInfos.Count() <= 0)
                return;

            // One try covers every string, so the first failure skips all remaining strings and
            // elements.
            try
            {
                foreach (var subItem in ZJGCInfos)
                {
                    // Each string is parsed as a dynamic object whose data member is enumerated as
                    // the project rows.
                    dynamic yzrzryItem = JsonHelper.DeserializeObject<dynamic>(subItem);
                    foreach (var itemData in yzrzryItem.data)
                    {
                        var bada = new QYK正在施工项目和新承接项目情况();
                        // When the indexer yields null, the field is set to an empty string rather
                        // than left null.
                        bada.唯一标识 = (itemData["PID"]) == null ? "" : itemData["PID"].ToString();
                        bada.项目负责人 = (itemData["PM_NAME"]) == null ? "" : itemData["PM_NAME"].ToString();
                        bada.项目负责人联系方式 = (itemData["PM_PHONE"]) == null ? "" : itemData["PM_PHONE"].ToString();
                        bada.项目负责人身份证号码 = (itemData["PM_ID_CARD"]) == null ? "" : itemData["PM_ID_CARD"].ToString();
                        bada.招标项目名称 = (itemData["TENDER_PROJECT_NAME"]) == null ? "" : itemData["TENDER_PROJECT_NAME"].ToString();
                        bada.招标项目编号 = (itemData["TENDER_PROJECT_CODE"]) == null ? "" : itemData["TENDER_PROJECT_CODE"].ToString();
                        bada.标段编号 = (itemData["BID_SECTION_CODE"]) == null ? "" : itemData["BID_SECTION_CODE"].ToString();
                        bada.标段名称 = (itemData["BID_SECTION_NAME"]) == null ? "" : itemData["BID_SECTION_NAME"].ToString();
                        bada.投资项目统一代码 = (itemData["INVEST_PROJECT_CODE"]) == null ? "" : itemData["INVEST_PROJECT_CODE"].ToString();
                        bada.在建项目类型 = (itemData["TENDER_PROJECT_TYPE"]) == null ? "" : itemData["TENDER_PROJECT_TYPE"].ToString();
                        bada.项目状态 = (itemData["PROJECT_STATE"]) == null ? "" : itemData["PROJECT_STATE"].ToString();
                        bada.招标人名称 = (itemData["TENDERER_NAME"]) == null ? "" : itemData["TENDERER_NAME"].ToString();
                        bada.中标时间 = (itemData["NOTICE_SEND_TIME"]) == null ? "" : itemData["NOTICE_SEND_TIME"].ToString();
                        // 项目名称 reads the same TENDER_PROJECT_NAME key as 招标项目名称, so both hold
                        // identical text.
                        bada.项目名称 = (itemData["TENDER_PROJECT_NAME"]) == null ? "" : itemData["TENDER_PROJECT_NAME"].ToString();
                        bada.项目所在地行政区域代码 = (itemData["REGION_CODE"]) == null ? "" : itemData["REGION_CODE"].ToString();
                        bada.数据上传时间戳 = (itemData["DATA_TIMESTAMP"]) == null ? "" : itemData["DATA_TIMESTAMP"].ToString();
                        bada.招标人地址 = (itemData["TENDERER_ADDRESS"]) == null ? "" : itemData["TENDERER_ADDRESS"].ToString();
                        bada.招标人联系人电话 = (itemData["TENDERER_CONTACT_PHONE"]) == null ? "" : itemData["TENDERER_CONTACT_PHONE"].ToString();
                        bada.合同金额 = (itemData["CONTRACT_AMOUNT"]) == null ? "" : itemData["CONTRACT_AMOUNT"].ToString();
                        // The ternary binds looser than +, so the unit is appended only to a
                        // present amount: "1500000" gives "1500000元", while a null amount gives
                        // "".
                        bada.合同金额及单位 = (itemData["CONTRACT_AMOUNT"]) == null ? "" : itemData["CONTRACT_AMOUNT"].ToString() + "元";
                        // The award amount is not read separately and copies the contract amount
                        // with its unit.
                        bada.中标金额及单位 = bada.合同金额及单位;
                        bada.开工日期 = (itemData["PLAN_START_TIME"]) == null ? "" : itemData["PLAN_START_TIME"].ToString();
                        bada.承担工作 = (itemData["BEAR_WORK"]) == null ? "" : itemData["BEAR_WORK"].ToString();
                        bada.工程质量 = (itemData["PROJECT_QUALITY"]) == null ? "" : itemData["PROJECT_QUALITY"].ToString();
                        bada.项目内容描述 = (itemData["PROJECT_INFO"]) == null ? "" : itemData["PROJECT_INFO"].ToString();
                        bada.备注 = (itemData["REMARKS"]) == null ? "" : itemData["REMARKS"].ToString();
                        // CONTRACT_FILE is enumerated below as a list of attachment objects.
                        var fujian = (itemData["CONTRACT_FILE"]) == null ? "" : itemData["CONTRACT_FILE"];
                        if (fujian != null)
                        {
                            QYK附件 first = null;
                            foreach (var jsonItem in fujian)
                            {
                                first = new QYK附件();
                                // The raw ATTACHMENT_TYPE is turned into a display name by
                                // GetTypeValueByKey under the 附件类型 category.
                                var tyshxydm = GetTypeValueByKey("附件类型", (jsonItem["ATTACHMENT_TYPE"]) == null ? "" : jsonItem["ATTACHMENT_TYPE"].ToString());
                                first.材料名称 = tyshxydm;
                                // These reads have no empty-string fallback, so a missing key
                                // throws and is handled by the catch below, which ends processing.
                                first.获取地址 = jsonItem["URL"].ToString();
                                first.文件类型 = jsonItem["ATTACHMENT_FORMAT"].ToString();
                                first.唯一标识 = jsonItem["PID"].ToString();
                                // An attachment starts selected only when it has a download
                                // address.
                                first.是否选中.Edit = !string.IsNullOrEmpty(first.获取地址);
                                // 文件ID and 唯一标识 both take the attachment's PID.
                                first.文件ID = jsonItem["PID"].ToString();
                                bada.附件.Add(first);
                            }
                        }
                        if ((bada.附件).Count > 0)
                        {
                            // The record's own address is that of the first attachment with a
                            // non-empty URL, or null if none has one.
                            var add = bada.附件.FirstOrDefault(p => !string.IsNullOrEmpty(p.获取地址));
                            bada.获取地址 = add?.获取地址;
                        }

                        // Records are appended in the order of the input strings and their data
                        // rows.
                        yjInfos.Add(bada);
                    }
                }
            }
            catch (Exception ex)
            {
                // The log text combines a fixed prefix with the message that TypeExtension.Message
                // extracts from the exception.
                ServiceManager.LogError("正在施工项目和新承接项目情况实例化对象失败：" + TypeExtension.Message(ex), ex);
            }
        }



    }
}
