/*
 * Turns JSON qualification-certificate strings into QYK企业资质 entries and appends them to a
 * collection the caller passes in. InitZZInfo parses each string and keeps only records whose
 * certificate state is "1" and whose data state is either missing or "1". It emits one entry for
 * each attached file. The zzType argument picks how the qualification name and level are
 * translated, through GetTypeValueByKey or GetGALMEVANTypeValueByKey, before they are joined into
 * the material name.
 */
using TORVIVO.CompanyPkg;
using TORVIVO.Framework;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TORVIVO.Bidder.RenvoRio
{
    public partial class IxbeVan_BRIRALINUtilHelper
    {
        /// <summary>
        /// The collection is only appended to and is never cleared, so repeated calls add to
        /// earlier results.
        /// </summary>
        private void InitZZInfo(G7BRIRALINCollection<QYK企业资质> 企业资质, List<string> zzInfos, int zzType = 0)
        {
            // A null or empty list returns at once and leaves the collection unchanged.
            if (zzInfos == null || zzInfos.Count() == 0)
                return;
            foreach (string zzinfo in zzInfos)
            {
                // Each string is deserialized on its own and must hold a top-level "data" array of
                // certificate records.
                dynamic d = JsonHelper.DeserializeObject<object>(zzinfo);
                foreach (dynamic zztype in d["data"])
                {
                    // Records whose certificate state is not "1" produce no entries.
                    if (Convert.ToString(zztype["QUAL_CERT_STATE"].ToString()) != "1")
                        continue;
                    // A missing DATA_STATE is accepted, while a present one must equal "1".
                    if (zztype["DATA_STATE"] != null && zztype["DATA_STATE"].ToString() != "1")
                        continue;
                    dynamic fileList = (zztype["QUAL_CERT_FILE"] == null ?
                        "" : zztype["QUAL_CERT_FILE"]);
                    if (fileList != null)
                    {
                        // Each file in QUAL_CERT_FILE becomes a separate entry, so a record with
                        // three files yields three entries that share the same name.
                        foreach (dynamic file in fileList)
                        {
                            TORVIVO.CompanyPkg.QYK企业资质 qYK企业资质 = new TORVIVO.CompanyPkg.QYK企业资质();
                            qYK企业资质.唯一标识 = file["PID"] == null ? "" : file["PID"].ToString();
                            // Name and level default to empty when the parent record lacks them.
                            string qUAL_NAME = zztype["QUAL_NAME"] == null ? "" : zztype["QUAL_NAME"].ToString();
                            string qUAL_LVL = zztype["QUAL_LEVEL"] == null ? "" : zztype["QUAL_LEVEL"].ToString();

                            if (zzType == 0)
                            {
                                #region 企业施工资质 or 企业资质（施工）
                                // When QUAL_TYPE_LEVEL is present it is a JSON string that is
                                // parsed again. The name is rebuilt from its items and the level
                                // is cleared, so the material name ends up being the combined name
                                // alone.
                                if (zztype["QUAL_TYPE_LEVEL"] != null)
                                {
                                    qUAL_NAME = "";
                                    qUAL_LVL = "";
                                    dynamic d2 = JsonHelper.DeserializeObject<object>(zztype["QUAL_TYPE_LEVEL"].ToString());
                                    foreach (dynamic zztype2 in d2)
                                    {
                                        string qUAL_LVL2 = "";
                                        string qUAL_Type_LVL2 = "";
                                        //施工资质等级名称
                                        //海上资料，没有资质等级
                                        if (zztype2["QUAL_LEVEL"] != null)
                                        {
                                            // An item without QUAL_LEVEL keeps an empty level
                                            // part.
                                            qUAL_LVL2 = GetTypeValueByKey("资质等级", zztype2["QUAL_LEVEL"].ToString());
                                        }
                                        //施工资质名称
                                        if (zztype2["QUAL_TYPE"] != null)
                                        {
                                            qUAL_Type_LVL2 = GetGALMEVANTypeValueByKey(zztype2["QUAL_TYPE"].ToString());
                                        }
                                        // Items with translated type T1, level L1 and then T2, L2
                                        // give "T1·L1，T2·L2". An item with neither value still
                                        // adds "·".
                                        qUAL_NAME += qUAL_NAME == "" ? qUAL_Type_LVL2 + "·" + qUAL_LVL2 : "，" + qUAL_Type_LVL2 + "·" + qUAL_LVL2;
                                    }
                                }
                                #endregion
                            }
                            else if (zzType == 1)
                            {
                                #region 交通施工资质or  企业资质（交通施工）
                                // Types 1 and 7 translate both name and level through their own
                                // tables, and types 2 and 4 translate only the level. Types 3, 5,
                                // 6 and 8, and any other value, keep the raw values.
                                qUAL_NAME = GetTypeValueByKey("交通施工资质名称", qUAL_NAME);
                                qUAL_LVL = GetTypeValueByKey("交通施工资质等级", qUAL_LVL);
                                #endregion
                            }
                            else if (zzType == 2)
                            {
                                #region 交通监理资质or 企业资质（交通监理）
                                qUAL_LVL = GetTypeValueByKey("交通监理资质等级", qUAL_LVL);
                                #endregion
                            }
                            else if (zzType == 3)
                            {
                                #region 企业监理资质（监理） or 企业资质（监理
                                #endregion
                            }
                            else if (zzType == 4)
                            {
                                #region 交通试验检测资质or 企业资质（交通试验检测
                                qUAL_LVL = GetTypeValueByKey("交通试验检测资质等级", qUAL_LVL);
                                #endregion
                            }
                            else if (zzType == 5)
                            {
                                #region 企业初检检测资质
                                #endregion
                            }
                            else if (zzType == 6)
                            {
                                #region 工程合理使用年限
                                #endregion
                            }
                            else if (zzType == 7)
                            {
                                #region 交通公路养护or 企业资质（交通公路养
                                qUAL_NAME = GetTypeValueByKey("交通公路养护资质名称", qUAL_NAME);
                                qUAL_LVL = GetTypeValueByKey("交通公路养护资质等级", qUAL_LVL);
                                #endregion
                            }
                            else if (zzType == 8)
                            {
                                #region 资质年限
                                #endregion
                            }
                            // An empty name gives the level alone and an empty level gives the
                            // name alone. Otherwise name "N" and level "L" give "N_L".
                            if (String.IsNullOrEmpty(qUAL_NAME))
                                qYK企业资质.材料名称 = qUAL_LVL;
                            else if (String.IsNullOrEmpty(qUAL_LVL))
                                qYK企业资质.材料名称 = qUAL_NAME;
                            else
                                qYK企业资质.材料名称 = qUAL_NAME + "_" + qUAL_LVL;
                            // Unlike PID, these file fields are read without a null check.
                            qYK企业资质.获取地址 = file["URL"].ToString();
                            qYK企业资质.文件类型 = file["ATTACHMENT_FORMAT"].ToString();
                            qYK企业资质.备注 = file["ATTACHMENT_FILE_NAME"].ToString();
                            qYK企业资质.是否选中 = new g7bool(false);
                            // The entry starts unselected, and selection can only be edited when
                            // the file has a non-empty URL.
                            qYK企业资质.是否选中.Edit = !String.IsNullOrEmpty(qYK企业资质.获取地址);
                            // The file ID and the unique identifier both come from the same PID.
                            qYK企业资质.文件ID = file["PID"].ToString();
                            企业资质.Add(qYK企业资质);
                        }
                    }
                }
            }
        }
    }
}
