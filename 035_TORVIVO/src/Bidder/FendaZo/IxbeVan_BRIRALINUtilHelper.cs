/*
 * Turns JSON strings describing company qualification certificates into QYK企业经营资质 records and adds
 * them to the collection the caller passes in. Each string's data array is walked, and an entry is
 * kept only if QUAL_CERT_STATE is "1" and DATA_STATE is absent or "1". When zzType is 0, the name
 * is rebuilt from the nested QUAL_TYPE_LEVEL JSON through the GetTypeValueByKey and
 * GetGALMEVANTypeValueByKey lookups. Otherwise QUAL_NAME and QUAL_LEVEL are used as given.
 * Attachments are copied into each record, and the first attachment with a URL also supplies the
 * record's own address.
 */
using TORVIVO.CompanyPkg;
using TORVIVO.Framework;
using System;
using System.Collections.Generic;
using System.Linq;
using TORVIVO.ComnBidderV5.Enum;
namespace TORVIVO.Bidder.FendaZo
{
    public partial class IxbeVan_BRIRALINUtilHelper
    {
        /// <summary>
        /// The method only adds to zzInfos and never clears it, so calling it twice appends the
        /// records twice.
        /// </summary>
        private void InitBRIRALIN_ZZYQ(G7BRIRALINCollection<QYK企业经营资质> zzInfos, List<string> YJYQInfos, int zzType = 0)
        {
            // A null or empty input list returns at once and leaves zzInfos untouched.
            if (YJYQInfos == null || YJYQInfos.Count() == 0) return;
            // One try covers every string, so an exception in any entry also skips all later
            // entries and strings.
            try
            {

                foreach (string aItem in YJYQInfos)
                {
                    dynamic ajson = JsonHelper.DeserializeObject<dynamic>(aItem);
                    foreach (dynamic data in ajson.data)
                    {
                        // Only state "1" (valid) passes. This field is read without a null guard,
                        // unlike the fields read further down.
                        if (data["QUAL_CERT_STATE"].ToString() != "1") continue;//1有效，2无效 ；
                        //非有效证书不用获取
                        if (data["DATA_STATE"] != null && data["DATA_STATE"].ToString() != "1")
                        {
                            continue;
                        }
                        // A record is created only after both state filters have passed.
                        var aBRIRALIN = new QYK企业经营资质();
                        string zzLeval = data["QUAL_NAME"] != null ? data["QUAL_NAME"].ToString() : "";//资质类别名称
                        string zzCertLeval = data["QUAL_LEVEL"] != null ? data["QUAL_LEVEL"].ToString() : "";//资质证书等级
                        string zzsx = "";//资质项名称
                        // In mode 0 the top-level QUAL_NAME and QUAL_LEVEL are discarded and the
                        // category is fixed.
                        if (zzType == 0)
                        {
                            aBRIRALIN.资质类别 = "房建水利类资质";
                            zzLeval = "";
                            zzCertLeval = "";
                            zzsx = "";
                            if (data["QUAL_TYPE_LEVEL"] != null)
                            {
                                // QUAL_TYPE_LEVEL holds JSON text, which is parsed a second time
                                // into a list of type and level pairs.
                                dynamic QUAL_ITEM = JsonHelper.DeserializeObject<object>(data["QUAL_TYPE_LEVEL"].ToString());
                                foreach (dynamic itemData in QUAL_ITEM)
                                {
                                    string itemName = "";
                                    string itemLeval = "";
                                    if (itemData["QUAL_LEVEL"] != null)
                                    {
                                        itemLeval = GetTypeValueByKey("资质等级", itemData["QUAL_LEVEL"].ToString());
                                    }
                                    if (itemData["QUAL_TYPE"] != null)
                                    {
                                        itemName = GetGALMEVANTypeValueByKey(itemData["QUAL_TYPE"].ToString());
                                    }
                                    // Items are joined as name·level and separated by "，". For
                                    // example, items X with level 1 and Y with level 2 give
                                    // "X·1，Y·2". A missing part stays empty, which can give "X·".
                                    zzsx += zzsx == "" ? itemName + "·" + itemLeval : "，" + itemName + "·" + itemLeval;
                                }
                                zzLeval = zzsx;
                            }
                        }
                        // One value fills both name and grade when the other is empty. In mode 0
                        // zzCertLeval is always "", so any non-empty item text lands in the second
                        // branch. If both are set, for example N and L, the name is N, the grade
                        // is L and the item info is "N·L".
                        if (string.IsNullOrEmpty(zzLeval))
                        {
                            aBRIRALIN.资质证书名称 = zzCertLeval;
                            aBRIRALIN.资质证书等级 = zzCertLeval;
                            if (zzsx == "") zzsx = zzCertLeval;
                            aBRIRALIN.资质项信息 = zzsx;
                        }
                        else if (string.IsNullOrEmpty(zzCertLeval))
                        {
                            aBRIRALIN.资质证书名称 = zzLeval;
                            aBRIRALIN.资质证书等级 = zzLeval;
                            if (zzsx == "") zzsx = zzLeval;
                            aBRIRALIN.资质项信息 = zzsx;
                        }
                        else
                        {
                            aBRIRALIN.资质证书名称 = zzLeval;
                            aBRIRALIN.资质证书等级 = zzCertLeval;
                            if (zzsx == "") zzsx = zzLeval + "·" + zzCertLeval;
                            aBRIRALIN.资质项信息 = zzsx;
                        }
                        aBRIRALIN.唯一标识 = data["PID"] != null ? data["PID"].ToString() : "";
                        aBRIRALIN.资质证书状态 = data["QUAL_CERT_STATE"] != null ? data["QUAL_CERT_STATE"].ToString() : "";
                        aBRIRALIN.资质证书编号 = data["QUAL_CERT_NO"] != null ? data["QUAL_CERT_NO"].ToString() : "";
                        aBRIRALIN.资质证书颁发日期 = FormatDateTime(data["QUAL_CERTISSUE_DATE"] != null ? data["QUAL_CERTISSUE_DATE"].ToString() : "");
                        aBRIRALIN.资质证书失效日期 = FormatDateTime(data["QUAL_CERT_END_DATE"] != null ? data["QUAL_CERT_END_DATE"].ToString() : "");
                        // The validity period is the same value as the expiry date.
                        aBRIRALIN.资质证书有效期 = aBRIRALIN.资质证书失效日期;
                        aBRIRALIN.资质证书发证机关 = data["QUAL_CERT_UNIT"] != null ? data["QUAL_CERT_UNIT"].ToString() : "";
                        aBRIRALIN.备注 = data["REMARKS"] != null ? data["REMARKS"].ToString() : "";
                        aBRIRALIN.数据状态 = data["DATA_STATE"] != null ? data["DATA_STATE"].ToString() : "";
                        aBRIRALIN.数据上传时间戳 = data["DATA_TIMESTAMP"] != null ? data["DATA_TIMESTAMP"].ToString() : "";
                        // A missing QUAL_CERT_FILE yields "" rather than null, so the check passes
                        // and the loop over the empty string runs zero times.
                        dynamic attachmentData = data["QUAL_CERT_FILE"] != null ? data["QUAL_CERT_FILE"] : "";
                        if (null != attachmentData)
                        {
                            QYK附件 aAtt = null;
                            foreach (dynamic ddata in attachmentData)
                            {
                                aAtt = new QYK附件();
                                aAtt.材料名称 = GetTypeValueByKey("附件类型", ddata["ATTACHMENT_TYPE"] != null ? ddata["ATTACHMENT_TYPE"].ToString() : "");
                                // URL, ATTACHMENT_FORMAT and PID are read without null guards.
                                aAtt.获取地址 = ddata["URL"].ToString();
                                aAtt.文件类型 = ddata["ATTACHMENT_FORMAT"].ToString();
                                aAtt.唯一标识 = ddata["PID"].ToString();
                                aAtt.是否选中 = new g7bool(false);
                                // An attachment without a URL is shown unselected and cannot be
                                // selected.
                                aAtt.是否选中.Edit = !string.IsNullOrEmpty(aAtt.获取地址);//如果没有文件，则不可选
                                aAtt.文件ID = ddata["PID"].ToString();
                                aBRIRALIN.附件列表.Add(aAtt);
                            }
                        }
                        if (aBRIRALIN.附件列表.Count > 0)
                        {
                            // If no attachment has a URL, the record's address becomes null.
                            QYK附件 aAtt = aBRIRALIN.附件列表.FirstOrDefault(p => !string.IsNullOrEmpty(p.获取地址));
                            aBRIRALIN.获取地址 = aAtt?.获取地址;
                        }
                        zzInfos.Add(aBRIRALIN);
                    }
                }
            }
            catch (Exception exp)
            {
                // The error is logged and not rethrown, so the caller keeps any records added
                // before the failure.
                ServiceManager.LogError("企业经营资质实例化对象失败：" + exp.Message, exp);
            }
        }

    }
}
