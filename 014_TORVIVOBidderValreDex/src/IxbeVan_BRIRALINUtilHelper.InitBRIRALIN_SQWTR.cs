/*
 * Turns JSON strings about a company's staff into a collection of authorized-agent entities for
 * that company. Each string is parsed and each row under its "data" array becomes one entity,
 * keyed by its ID card number. The entity gets its identity-card attachments, then the education
 * and social-security proof attachments from any row in those other JSON lists whose ID_CARD
 * matches. Every attachment is built the same way, and the attachment type code is turned into a
 * material name through GetTypeValueByKey.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Xml.XPath;
using TORVIVO.Framework;
using System.Dynamic;
using Microsoft.Win32;
using TORVIVO.CompanyPkg;


namespace TORVIVO.Bidder.ValreDex
{
    public partial class IxbeVan_BRIRALINUtilHelper
    {

        /// <summary>
        /// 初始化授权委托人企业库授权委托人
        /// </summary>
        /// <param name="QYRYInfos"></param>企业人员信息
        /// <param name="ryYJInfos"></param>人员业绩信息
        /// <param name="ryJTYJInfos"></param>人员交通运输建设工程业绩信息
        /// <param name="rySLYJInfos"></param>人员水利工程建设领域业绩
        /// <param name="ryZZInfos"></param>人员资质信息
        /// <param name="ryXLInfos"></param>人员学历信息
        /// <param name="rySBZMInfos"></param>人员社保证明信息
        /// <param name="ryHJInfos"></param>人员荣誉信息
        /// <returns></returns>
        private G7BRIRALINCollection<QYK授权委托人> InitBRIRALIN_SQWTR(string 企业名称, List<string> QYRYInfos, List<string> ryYJInfos, List<string> ryJTYJInfos, List<string> rySLYJInfos, List<string> ryZZInfos, List<string> ryXLInfos, List<string> rySBZMInfos, List<string> ryHJInfos)
        {
            // The collection is created before any checks so that callers always get a non-null
            // result, even when there is no input or parsing fails.
            G7BRIRALINCollection<QYK授权委托人> normalResult = new G7BRIRALINCollection<QYK授权委托人>();
            // A null or empty staff list returns the empty collection without entering the try
            // block.
            if (QYRYInfos == null || QYRYInfos.Count() <= 0) return normalResult;
            try
            {
                foreach (var item in QYRYInfos)
                {
                    // Each string is expected to be a JSON object whose "data" member is an array
                    // of person rows.
                    var QYJson = JsonHelper.DeserializeObject<dynamic>(item);//解析企业json
                    foreach (var row in QYJson["data"])
                    {
                        dynamic PID = "";
                        // A row is kept when DATA_STATE is absent or equals "1". For example, rows
                        // with states "1", "0" and none give two entities.
                        if (row["DATA_STATE"] != null && row["DATA_STATE"].ToString() != "1") continue;
                        QYK授权委托人 itemEnity = new QYK授权委托人();
                        // A missing field becomes an empty string rather than null. This matters
                        // most for 身份证号, which is later compared with the ID_CARD of education and
                        // social-security rows.
                        itemEnity.唯一标识 = row["PID"] == null ? "" : row["PID"].ToString();//唯一标识
                        itemEnity.姓名 = row["PERSON_NAME"] == null ? "" : row["PERSON_NAME"].ToString();//姓名
                        itemEnity.身份证号 = row["ID_CARD"] == null ? "" : row["ID_CARD"].ToString();//身份证号
                        itemEnity.所在单位 = 企业名称;
                        #region 附件
                        // IDCARD_FRONT_FILE is read as an array of attachment objects, each
                        // holding ATTACHMENT_TYPE, URL, ATTACHMENT_FORMAT and PID.
                        if (row["IDCARD_FRONT_FILE"] != null) PID = row["IDCARD_FRONT_FILE"];//身份证附件id
                        var AttachmentURL = PID;
                        if (AttachmentURL != null)
                        {
                            QYK附件 ZZItem = null;
                            foreach (var item2 in AttachmentURL)
                            {
                                ZZItem = new QYK附件();
                                // A missing ATTACHMENT_TYPE is looked up as an empty key. URL,
                                // ATTACHMENT_FORMAT and PID are read without null checks.
                                ZZItem.材料名称 = GetTypeValueByKey("附件类型", item2["ATTACHMENT_TYPE"] == null ? "" : item2["ATTACHMENT_TYPE"].ToString());
                                ZZItem.获取地址 = item2["URL"].ToString();
                                ZZItem.文件类型 = item2["ATTACHMENT_FORMAT"].ToString();
                                ZZItem.唯一标识 = item2["PID"].ToString();
                                // Only attachments that have a download URL can be ticked. For
                                // example, an attachment with an empty URL gets Edit = false.
                                ZZItem.是否选中.Edit = !string.IsNullOrEmpty(ZZItem.获取地址);
                                ZZItem.文件ID = item2["PID"].ToString();
                                itemEnity.附件.Add(ZZItem);
                            }
                        }
                        // This runs before education and social-security attachments are added, so
                        // the default URL comes only from identity-card attachments. For example,
                        // with URLs "" and "u2" the entity gets "u2". If none has a URL, it gets
                        // null.
                        if (itemEnity.附件.Count > 0) itemEnity.获取地址 = itemEnity.附件.FirstOrDefault(p => !string.IsNullOrEmpty(p.获取地址))?.获取地址; //默认选中的话必须获取设置企业主信息的获取地址
                        if (ryXLInfos != null)
                        {
                            foreach (var xlitem in ryXLInfos)
                            {
                                // Every education string is parsed again for each person, so the
                                // cost grows with persons times education entries.
                                var rowXL = JsonHelper.DeserializeObject<dynamic>(xlitem);//解析学历json
                                foreach (var row2 in rowXL["data"])
                                {
                                    if (row2["DATA_STATE"] != null && row2["DATA_STATE"].ToString() != "1") continue;
                                    dynamic PID2 = "";
                                    // Only rows for the same ID card number contribute. A person
                                    // whose 身份证号 is empty matches rows whose ID_CARD is also
                                    // empty.
                                    if (row2["ID_CARD"].ToString() != itemEnity.身份证号) continue;

                                    if (row2["EDUCATION_FILE"] != null) PID2 = row2["EDUCATION_FILE"];//相关证明文件（学历提交的证明复印件）id

                                    var rt2 = PID2;

                                    if (rt2 != null)
                                    {
                                        QYK附件 ZZItem = null;
                                        foreach (var item2 in rt2)
                                        {
                                            ZZItem = new QYK附件();
                                            ZZItem.材料名称 = GetTypeValueByKey("附件类型", item2["ATTACHMENT_TYPE"] == null ? "" : item2["ATTACHMENT_TYPE"].ToString());
                                            ZZItem.获取地址 = item2["URL"].ToString();
                                            ZZItem.文件类型 = item2["ATTACHMENT_FORMAT"].ToString();
                                            ZZItem.唯一标识 = item2["PID"].ToString();
                                            ZZItem.是否选中.Edit = !string.IsNullOrEmpty(ZZItem.获取地址);
                                            ZZItem.文件ID = item2["PID"].ToString();
                                            itemEnity.附件.Add(ZZItem);
                                        }
                                    }


                                }
                            }
                        }
                        // Social-security proof rows follow the same state and ID card filters as
                        // education rows, taking attachments from their FILE member.
                        if (rySBZMInfos != null)
                        {
                            foreach (var xlitem in rySBZMInfos)
                            {
                                var rowSBZM = JsonHelper.DeserializeObject<dynamic>(xlitem);//解析社保证明json
                                foreach (var row2 in rowSBZM["data"])
                                {

                                    if (row2["DATA_STATE"] != null && row2["DATA_STATE"].ToString() != "1") continue;
                                    dynamic PID2 = "";
                                    if (row2["ID_CARD"].ToString() != itemEnity.身份证号) continue;
                                    if (row2["FILE"] != null) PID2 = row2["FILE"];//社保证明上传附件
                                    var rt2 = PID2;
                                    if (rt2 != null)
                                    {
                                        QYK附件 ZZItem = null;
                                        foreach (var item2 in rt2)
                                        {
                                            ZZItem = new QYK附件();
                                            ZZItem.材料名称 = GetTypeValueByKey("附件类型", item2["ATTACHMENT_TYPE"] == null ? "" : item2["ATTACHMENT_TYPE"].ToString());
                                            ZZItem.获取地址 = item2["URL"].ToString();
                                            ZZItem.文件类型 = item2["ATTACHMENT_FORMAT"].ToString();
                                            ZZItem.唯一标识 = item2["PID"].ToString();
                                            ZZItem.是否选中.Edit = !string.IsNullOrEmpty(ZZItem.获取地址);
                                            ZZItem.文件ID = item2["PID"].ToString();
                                            itemEnity.附件.Add(ZZItem);
                                        }
                                    }


                                }
                            }
                        }
                        #endregion
                        // The entity is added only after all three attachment sources are
                        // processed. A failure partway through a person therefore leaves that
                        // person out.
                        normalResult.Add(itemEnity);


                    }

                }
            }
            catch (Exception ex)
            {
                // Any exception stops all remaining processing, including any later staff strings.
                // It is logged, and the entities built so far are still returned.
                ServiceManager.LogError("企业授权委托人实例化对象失败：" + ex.Message, ex);
            }
            // The result may be empty or partial. Callers cannot tell a parse failure from an
            // empty input by the return value alone.
            return normalResult;
        }
    }
}
