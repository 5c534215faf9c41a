/*
 * Turns a list of JSON strings into a collection of QYK企业信誉 records. Each string's "data" array is
 * walked, and only items whose DATA_STATE is absent or "1" are kept. Item fields are copied into
 * the record, REWARD_FILE entries become QYK附件 attachments, and the first attachment's name and
 * address are copied up onto the record. A failure anywhere is logged and ends parsing, and the
 * records built so far are still returned.
 */
using TORVIVO.CompanyPkg;
using TORVIVO.Framework;
using System;
using System.Collections.Generic;

namespace TORVIVO.Bidder.ValreDex
{
    public partial class IxbeVan_BRIRALINUtilHelper
    {

        private G7BRIRALINCollection<QYK企业信誉> InitBRIRALIN_QYHJYQ(List<string> YJYQInfos)
        {
            var YJYQG7BRIRALINCollection = new G7BRIRALINCollection<QYK企业信誉>();
            try
            {
                foreach (var yjyqschema in YJYQInfos)
                {
                    var yjyqs = JsonHelper.DeserializeObject<dynamic>(yjyqschema);
                    foreach (var item in yjyqs["data"])
                    {
                        // A missing DATA_STATE counts as valid; any other value, such as "0" or
                        // "2", skips the item.
                        if (item["DATA_STATE"] != null && item["DATA_STATE"].ToString() != "1")
                        {
                            continue;
                        }
                        else
                        {
                            var xy = new QYK企业信誉();
                            // Each missing field becomes an empty string.
                            xy.唯一标识 = item["PID"] == null ? "" : item["PID"].ToString();
                            xy.奖项分类 = item["REWARD_TYPE"] == null ? "" : item["REWARD_TYPE"].ToString();
                            // REWARD_NAME fills both 证书名称 and 奖项名称.
                            xy.证书名称 = item["REWARD_NAME"] == null ? "" : item["REWARD_NAME"].ToString();
                            xy.奖项名称 = item["REWARD_NAME"] == null ? "" : item["REWARD_NAME"].ToString();
                            xy.获奖时间 = item["REWARD_DATE"] == null ? "" : item["REWARD_DATE"].ToString();
                            xy.项目名称 = item["PROJECT_NAME"] == null ? "" : item["PROJECT_NAME"].ToString();
                            xy.项目负责人 = item["PROJECT_HEAD_NAME"] == null ? "" : item["PROJECT_HEAD_NAME"].ToString();
                            xy.项目负责人身份证号码 = item["PM_ID_CARD"] == null ? "" : item["PM_ID_CARD"].ToString();
                            xy.奖项颁发机构 = item["REWARD_UNIT"] == null ? "" : item["REWARD_UNIT"].ToString();
                            xy.备注 = item["REMARKS"] == null ? "" : item["REMARKS"].ToString();
                            xy.数据状态 = item["DATA_STATE"] == null ? "" : item["DATA_STATE"].ToString();
                            xy.数据上传时间戳 = item["DATA_TIMESTAMP"] == null ? "" : item["DATA_TIMESTAMP"].ToString();

                            // When REWARD_FILE is absent, fjList is an empty string, so the null
                            // check passes and the loop below runs zero times.
                            var fjList = item["REWARD_FILE"] == null ? "" : item["REWARD_FILE"];

                            if (fjList != null)
                            {
                                QYK附件 qyk材料 = null;
                                foreach (var yj in fjList)
                                {
                                    qyk材料 = new QYK附件();
                                    // The raw attachment type code is mapped to a display name
                                    // through the "附件类型" lookup.
                                    qyk材料.材料名称 = GetTypeValueByKey("附件类型", yj["ATTACHMENT_TYPE"] == null ? "" : yj["ATTACHMENT_TYPE"].ToString());
                                    qyk材料.获取地址 = yj["URL"].ToString();
                                    qyk材料.文件类型 = yj["ATTACHMENT_FORMAT"].ToString();
                                    qyk材料.唯一标识 = yj["PID"].ToString();
                                    // An attachment starts selected only when it has a non-empty
                                    // URL.
                                    qyk材料.是否选中.Edit = !string.IsNullOrEmpty(qyk材料.获取地址);
                                    qyk材料.文件ID = yj["PID"].ToString();
                                    xy.附件.Add(qyk材料);
                                }
                            }
                            // The record-level 材料名称 and 获取地址 mirror the first attachment only;
                            // with no attachments they keep their defaults.
                            if (xy.附件.Count > 0)
                            {
                                xy.材料名称 = xy.附件[0].材料名称;
                                xy.获取地址 = xy.附件[0].获取地址;
                            }
                            YJYQG7BRIRALINCollection.Add(xy);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // One try wraps every loop. A single failing item stops all remaining items and
                // strings, but records already added are still returned.
                ServiceManager.LogError("企业获奖实例化对象失败：" + ex.Message, ex);
            }
            return YJYQG7BRIRALINCollection;
        }
    }
}
