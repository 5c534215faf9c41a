/*
 * Converts a list of JSON strings, each with a "data" array of qualification records, into
 * QYK企业经营资质 objects and appends them to the collection the caller passes in. Records are first
 * filtered on certificate state and data state. zzType then sets the category label and chooses
 * which GetTypeValueByKey tables translate the name and level. A display string for the
 * qualification items is built, the remaining fields are copied with missing keys turned into "",
 * and QUAL_CERT_FILE entries become attachments. Any exception ends all processing and is logged,
 * and records added before it stay in zzInfos.
 */
using TORVIVO.CompanyPkg;
using TORVIVO.Framework;
using Microsoft.CSharp.RuntimeBinder;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace TORVIVO.Bidder.RenvoRio
{
    public partial class IxbeVan_BRIRALINUtilHelper
    {
        /// <summary>
        /// 企业资质
        /// </summary>
        /// <param name="zzInfos"></param>
        /// <param name="YJYQInfos"></param>
        /// <param name="zzType">0：企业经营；1：交通施工企业；2：交通监理企业；3：交通勘察设计企业；4：交通试验检测企业；5：交通材料采购企业；6：交通工程审计企业；
        ///     7：公路养护企业；8：交通其他咨询服务企业</param>
        private void InitBRIRALIN_ZZYQ(G7BRIRALINCollection<QYK企业经营资质> zzInfos, List<string> YJYQInfos, int zzType = 0)
        {
            // A null or empty list returns without touching zzInfos.
            if (YJYQInfos == null || YJYQInfos.Count() == 0) return;
            try
            {
                foreach (var zz in YJYQInfos)
                {
                    // Each string is parsed on its own and must hold a "data" key whose value can
                    // be enumerated. If it cannot, the catch block ends the whole run, so later
                    // strings are skipped.
                    dynamic jsonObj = JsonHelper.DeserializeObject<object>(zz);
                    foreach (dynamic q in jsonObj["data"])
                    {
                        // Only records whose certificate state text is "1" are kept.
                        if (q["QUAL_CERT_STATE"].ToString() != "1")
                            continue;
                        // DATA_STATE is optional: a record without it passes, but one that has it
                        // must equal "1".
                        if (q["DATA_STATE"] != null && q["DATA_STATE"].ToString() != "1")
                            continue;
                        QYK企业经营资质 briralin = new QYK企业经营资质();
                        // type and type1 start as the raw name and level. The switch may replace
                        // them before they are combined below.
                        string type = q["QUAL_NAME"] == null ? "" : q["QUAL_NAME"].ToString();
                        string type1 = q["QUAL_LEVEL"] == null ? "" : q["QUAL_LEVEL"].ToString();
                        string ZZEND = "";
                        switch (zzType)
                        {
                            // Case 0 drops the raw level. If QUAL_TYPE_LEVEL exists, its type and
                            // level pairs replace the name. If it does not, the raw QUAL_NAME is
                            // kept.
                            case 0:
                                briralin.资质类别 = "房建水利类资质";
                                type1 = "";
                                ZZEND = "";
                                if (q["QUAL_TYPE_LEVEL"] != null)
                                {
                                    // QUAL_TYPE_LEVEL holds a JSON string of its own, so it is
                                    // parsed a second time.
                                    dynamic GCQYZZInfo = JsonHelper.DeserializeObject<object>(q["QUAL_TYPE_LEVEL"].ToString());
                                    foreach (var item in GCQYZZInfo)
                                    {
                                        string level = "";
                                        string type3 = "";
                                        if (item["QUAL_LEVEL"] != null)
                                        {
                                            level = this.GetTypeValueByKey("资质等级", item["QUAL_LEVEL"].ToString());
                                        }
                                        if (item["QUAL_TYPE"] != null)
                                        {
                                            type3 = this.GetGALMEVANTypeValueByKey(item["QUAL_TYPE"].ToString());
                                        }
                                        // The first pair has no separator. For example, pairs
                                        // translating to A/L1 and B/L2 give "A·L1，B·L2".
                                        ZZEND += ZZEND == "" ? type3 + "·" + level : "，" + type3 + "·" + level;
                                    }
                                    // If the array is empty, type and ZZEND both stay "".
                                    type = ZZEND;
                                }
                                break;
                            // Cases 1 and 7 translate both name and level, cases 2 and 4 only the
                            // level, and cases 3, 5, 6 and 8 keep the raw values. A zzType outside
                            // 0–8 leaves 资质类别 unset.
                            case 1:
                                briralin.资质类别 = "交通施工资质";
                                type = this.GetTypeValueByKey("交通施工资质名称", type);
                                type1 = this.GetTypeValueByKey("交通施工资质等级", type1);
                                break;
                            case 2:
                                briralin.资质类别 = "交通监理资质";
                                type1 = this.GetTypeValueByKey("交通监理资质等级", type1);
                                break;
                            case 3:
                                briralin.资质类别 = "交通勘察设计资质";
                                if (q["QUAL_TYPE"] != null)
                                {
                                    // Case 3 stores the survey/design category in its own field
                                    // and leaves the name and level raw.
                                    briralin.勘察设计资质类别 = this.GetTypeValueByKey("勘察设计资质类别", q["QUAL_TYPE"].ToString());
                                }
                                break;
                            case 4:
                                briralin.资质类别 = "交通试验检测资质";
                                type1 = this.GetTypeValueByKey("交通试验检测资质等级", type1);
                                break;
                            case 5:
                                briralin.资质类别 = "交通材料采购资质";
                                break;
                            case 6:
                                briralin.资质类别 = "交通工程审计资质";
                                break;
                            case 7:
                                briralin.资质类别 = "交通公路养护资质";
                                type = this.GetTypeValueByKey("交通公路养护资质名称", type);
                                type1 = this.GetTypeValueByKey("交通公路养护资质等级", type1);
                                break;
                            case 8:
                                briralin.资质类别 = "交通其他咨询服务资质";
                                break;
                        }
                        // If the name is empty, both the name and level fields get the level. If
                        // only the level is empty, the level field gets "". If ZZEND was not
                        // filled by case 0, it becomes the name, the level, or "N·L" when both are
                        // present.
                        if (string.IsNullOrEmpty(type))
                        {
                            briralin.资质证书名称 = type1;
                            briralin.资质证书等级 = type1;
                            if (ZZEND == "")
                                ZZEND = type1;
                            briralin.资质项信息 = ZZEND;
                        }
                        else if (string.IsNullOrEmpty(type1))
                        {
                            briralin.资质证书名称 = type;
                            briralin.资质证书等级 = type1;
                            if (ZZEND == "")
                                ZZEND = type;
                            briralin.资质项信息 = ZZEND;
                        }
                        else
                        {
                            briralin.资质证书名称 = type;
                            briralin.资质证书等级 = type1;
                            if (ZZEND == "")
                                ZZEND = type + "·" + type1;
                            briralin.资质项信息 = ZZEND;
                        }
                        briralin.唯一标识 = q["PID"] == null ? "" : q["PID"].ToString();
                        // Because of the filter above, this text is "1" in every record that
                        // reaches here.
                        briralin.资质证书状态 = q["QUAL_CERT_STATE"] == null ? "" : q["QUAL_CERT_STATE"].ToString();
                        briralin.资质证书编号 = q["QUAL_CERT_NO"] == null ? "" : q["QUAL_CERT_NO"].ToString();
                        // Both dates go through FormatDateTime, which receives "" when the key is
                        // missing.
                        briralin.资质证书颁发日期 = FormatDateTime(q["QUAL_CERTISSUE_DATE"] == null ? "" : q["QUAL_CERTISSUE_DATE"].ToString());
                        briralin.资质证书失效日期 = FormatDateTime(q["QUAL_CERT_END_DATE"] == null ? "" : q["QUAL_CERT_END_DATE"].ToString());
                        briralin.资质证书发证机关 = q["QUAL_CERT_UNIT"] == null ? "" : q["QUAL_CERT_UNIT"].ToString();
                        briralin.备注 = q["REMARKS"] == null ? "" : q["REMARKS"].ToString();
                        briralin.数据状态 = q["DATA_STATE"] == null ? "" : q["DATA_STATE"].ToString();
                        briralin.数据上传时间戳 = q["DATA_TIMESTAMP"] == null ? "" : q["DATA_TIMESTAMP"].ToString();
                        // A missing key gives "", and an empty string enumerates no items, so no
                        // attachments are added.
                        dynamic YJYQinQFJ = q["QUAL_CERT_FILE"] != null ? q["QUAL_CERT_FILE"] : "";
                        if (YJYQinQFJ != null)
                        {
                            QYK附件 fj = null;
                            foreach (var FJ in YJYQinQFJ)
                            {
                                fj = new QYK附件();
                                // Only the attachment type is checked for absence and translated.
                                // URL, ATTACHMENT_FORMAT and PID are read directly.
                                fj.材料名称 = this.GetTypeValueByKey("附件类型", FJ["ATTACHMENT_TYPE"] != null ? FJ["ATTACHMENT_TYPE"].ToString() : "");
                                fj.获取地址 = FJ["URL"].ToString();
                                fj.文件类型 = FJ["ATTACHMENT_FORMAT"].ToString();
                                fj.唯一标识 = FJ["PID"].ToString();
                                fj.是否选中 = new g7bool(false);
                                // The selection flag starts false and can be edited only when the
                                // attachment has a URL.
                                fj.是否选中.Edit = !string.IsNullOrEmpty(fj.获取地址);
                                // The attachment PID serves as both its unique id and its file id.
                                fj.文件ID = FJ["PID"].ToString();
                                briralin.附件列表.Add(fj);
                            }
                        }
                        if (briralin.附件列表.Count > 0)
                        {
                            // The record's own URL is the first non-empty attachment URL, or null
                            // if none has one.
                            QYK附件 fj = briralin.附件列表.FirstOrDefault(p => !string.IsNullOrEmpty(p.获取地址));
                            briralin.获取地址 = fj?.获取地址;
                        }
                        // Each kept record adds exactly one entry, after all its fields and
                        // attachments are set.
                        zzInfos.Add(briralin);
                    }
                }
            }
            catch (Exception ex)
            {
                // The error is logged and not rethrown, so the caller gets whatever was added
                // before the failure.
                ServiceManager.LogError("企业经营资质实例化对象失败：" + ex.Message, ex);
            }
        }
    }
}
