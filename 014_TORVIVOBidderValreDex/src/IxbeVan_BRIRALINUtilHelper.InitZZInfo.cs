/*
 * Parses JSON strings of company qualification records and appends one QYK企业资质 entry for each
 * attached certificate file to the given collection. Each string's "data" array is filtered, and
 * every certificate file of a kept record becomes an entry. The qualification name and level are
 * translated through GetTypeValueByKey or GetGALMEVANTypeValueByKey according to zzType, then
 * joined into the material name. zzType values 3, 5, 6 and 8 keep the raw name and level as read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TORVIVO.CompanyPkg;

namespace TORVIVO.Bidder.ValreDex
{
    public partial class IxbeVan_BRIRALINUtilHelper
    {
        /// <summary>
        /// zzType chooses the translation branch below; with the default of 0, QUAL_TYPE_LEVEL
        /// pairs rebuild the name.
        /// </summary>
        private void InitZZInfo(G7BRIRALINCollection<QYK企业资质> 企业资质, List<string> zzInfos, int zzType = 0)
        {
            // A null or empty list returns without touching the collection.
            if (zzInfos == null || zzInfos.Count() == 0)
                return;
            foreach (var zzInfo in zzInfos)
            {
                var obj = TORVIVO.Framework.JsonHelper.DeserializeObject<dynamic>(zzInfo);
                foreach (var zz in obj["data"])
                {
                    // Only records whose QUAL_CERT_STATE text is exactly "1" pass.
                    if (Convert.ToString(zz["QUAL_CERT_STATE"].ToString()) != "1")
                        continue;
                    // A missing DATA_STATE is accepted; a present one must be "1".
                    if (zz["DATA_STATE"] != null && zz["DATA_STATE"].ToString() != "1")
                        continue;
                    var certFiles = zz["QUAL_CERT_FILE"] == null ? "" : zz["QUAL_CERT_FILE"];
                    if (certFiles != null)
                    {
                        QYK企业资质 资质 = null;
                        // One entry is produced for each file element, so a record with three
                        // files yields three entries that share the same name and level.
                        foreach (var zz2 in certFiles)
                        {
                            资质 = new QYK企业资质();
                            资质.唯一标识 = zz2["PID"] == null ? "" : zz2["PID"].ToString();
                            // Name and level are reread from the parent record on every file, so
                            // translations from an earlier file never carry over.
                            string qualName = zz["QUAL_NAME"] == null ? "" : zz["QUAL_NAME"].ToString();
                            string qualLevel = zz["QUAL_LEVEL"] == null ? "" : zz["QUAL_LEVEL"].ToString();
                            if (zzType == 0)
                            {
                                if (zz["QUAL_TYPE_LEVEL"] != null)
                                {
                                    // When QUAL_TYPE_LEVEL exists, it replaces both raw values; it
                                    // holds its own JSON text and is parsed separately.
                                    qualName = "";
                                    qualLevel = "";
                                    var obj2 = TORVIVO.Framework.JsonHelper.DeserializeObject<dynamic>(zz["QUAL_TYPE_LEVEL"].ToString());
                                    foreach (var typeLevel in obj2)
                                    {
                                        string levelName = "";
                                        string typeName = "";
                                        if (typeLevel["QUAL_LEVEL"] != null)
                                        {
                                            levelName = GetTypeValueByKey("资质等级", typeLevel["QUAL_LEVEL"].ToString());
                                        }
                                        if (typeLevel["QUAL_TYPE"] != null)
                                        {
                                            typeName = GetGALMEVANTypeValueByKey(typeLevel["QUAL_TYPE"].ToString());
                                        }
                                        // For pairs (A, B) and (C, D), with translated names tA,
                                        // lB, tC and lD, this yields "tA·lB，tC·lD"; qualLevel
                                        // stays empty, so the material name is that text alone.
                                        qualName += qualName == "" ? typeName + "·" + levelName : "，" + typeName + "·" + levelName;
                                    }
                                }
                            }
                            else if (zzType == 1)
                            {
                                //交通施工
                                qualName = GetTypeValueByKey("交通施工资质名称", qualName);
                                qualLevel = GetTypeValueByKey("交通施工资质等级", qualLevel);
                            }
                            else if (zzType == 2)
                            {
                                //交通监理
                                qualLevel = GetTypeValueByKey("交通监理资质等级", qualLevel);
                            }
                            else if (zzType == 3)
                            {
                                //交通勘察
                            }
                            else if (zzType == 4)
                            {
                                //交通试验检测
                                qualLevel = GetTypeValueByKey("交通试验检测资质等级", qualLevel);
                            }
                            else if (zzType == 5)
                            {
                                //市政工程,
                            }
                            else if (zzType == 6)
                            {
                                //岩土工程,
                            }
                            else if (zzType == 7)
                            {
                                //交通公路养护
                                qualName = GetTypeValueByKey("交通公路养护资质名称", qualName);
                                qualLevel = GetTypeValueByKey("交通公路养护资质等级", qualLevel);
                            }
                            else if (zzType == 8)
                            {
                                //钢结构工程
                            }

                            // With name "X" and level "Y" the result is "X_Y"; if only one is
                            // non-empty, that one is used; if both are empty, the result is empty.
                            if (string.IsNullOrEmpty(qualName))
                                资质.材料名称 = qualLevel;
                            else if (string.IsNullOrEmpty(qualLevel))
                                资质.材料名称 = qualName;
                            else
                                资质.材料名称 = qualName + "_" + qualLevel;
                            // URL, ATTACHMENT_FORMAT and ATTACHMENT_FILE_NAME are read without
                            // null checks, unlike PID above.
                            资质.获取地址 = zz2["URL"].ToString();
                            资质.文件类型 = zz2["ATTACHMENT_FORMAT"].ToString();
                            资质.备注 = zz2["ATTACHMENT_FILE_NAME"].ToString();
                            资质.是否选中 = new TORVIVO.Framework.g7bool(false);
                            // The entry starts unselected and can be edited only when it has a
                            // download address.
                            资质.是否选中.Edit = !string.IsNullOrEmpty(资质.获取地址);
                            //有搜索连接地址为空的信息
                            资质.文件ID = zz2["PID"].ToString();
                            // Entries are appended, so earlier items stay and repeated calls add
                            // duplicates.
                            企业资质.Add(资质);
                        }
                    }
                }
            }
        }
    }
}
