/*
 * Builds the list of safety production assessment certificate entries for a company from JSON
 * strings of person records and of qualification records. Each person record that is kept becomes
 * one certificate entry. For that entry, every qualification string is searched for records with
 * the same ID card, and their files become attachments. Their CERT_NO values are joined into one
 * semicolon-separated number. That number is then copied onto the first person with the same ID
 * card in each of several role lists on 企业信息. One try block covers all the loops, so the first
 * exception is logged and processing stops, and the entries already added are still returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TORVIVO.CompanyPkg;
using TORVIVO.Framework;

namespace TORVIVO.Bidder.ValreDex
{
    /// <summary>
    /// 企业证件
    /// </summary>
    public partial class IxbeVan_BRIRALINUtilHelper
    {
        /// <summary>
        /// 实例化安全生产考核合格证
        /// </summary>
        private G7BRIRALINCollection<QYK安全生产考核合格证> InitBRIRALIN_AQSCKHZ(QYK企业 企业信息, List<string> QYRYInfos, List<string> ryZZInfos)
        {
            //创建集合对象
            var list = new G7BRIRALINCollection<QYK安全生产考核合格证>();

            //如果没有获取到人员数据，直接返回list
            if (QYRYInfos == null || QYRYInfos.Count() <= 0)
                return list;

            // Because the whole loop sits inside one try block, an exception in any record stops
            // the remaining people from being processed.
            try
            {
                foreach (var RYInfo in QYRYInfos)
                {
                    // Each person string is parsed into a dynamic object, and its "data" member is
                    // enumerated as the person records.
                    dynamic xmfzrJson = JsonHelper.DeserializeObject<object>(RYInfo);
                    foreach (var item in xmfzrJson["data"])
                    {
                        //判断数据以删除状态为主，如果是删除状态则跳过
                        var dataState = item["DATA_STATE"];
                        // A record with no DATA_STATE is kept. Any value other than "1", for
                        // example "0", skips the record.
                        if (dataState != null && dataState.ToString() != "1")
                        {
                            continue;
                        }

                        //创建对象
                        QYK安全生产考核合格证 XMFZRItem = new QYK安全生产考核合格证();

                        // Any missing field becomes an empty string. Gender and title codes are
                        // translated through GetTypeValueByKey under the "性别" and "职称类型" type
                        // names.
                        XMFZRItem.唯一标识 = item["PID"] == null ? "" : item["PID"].ToString();
                        XMFZRItem.RYName = item["PERSON_NAME"] == null ? "" : item["PERSON_NAME"].ToString();
                        XMFZRItem.RYSex = GetTypeValueByKey("性别", item["GENDER"] == null ? "" : item["GENDER"].ToString());
                        XMFZRItem.RYIDCardNo = item["ID_CARD"] == null ? "" : item["ID_CARD"].ToString();
                        XMFZRItem.RYIDCardNo = XMFZRItem.RYIDCardNo;
                        XMFZRItem.发证机关 = item["QUAL_CERT_UNIT"] == null ? "" : item["QUAL_CERT_UNIT"].ToString();
                        XMFZRItem.ZhiWu = item["JOB"] == null ? "" : item["JOB"].ToString();
                        XMFZRItem.ZhiCheng = GetTypeValueByKey("职称类型", item["TECH_TITLE"] == null ? "" : item["TECH_TITLE"].ToString());

                        //获取安全生产考核证书信息
                        if (ryZZInfos != null)
                        {
                            // A fresh attachment collection is created for each person, but only
                            // when qualification data was passed in.
                            XMFZRItem.附件 = new G7BRIRALINCollection<QYK附件>();
                            // Every qualification string is parsed again for every person, so the
                            // work grows with the number of people times the number of
                            // qualification strings.
                            foreach (var zz in ryZZInfos)
                            {
                                dynamic json = JsonHelper.DeserializeObject<object>(zz);
                                foreach (var item1 in json["data"])
                                {
                                    // The flag is set only when this qualification record produces
                                    // an attachment. Only then is its CERT_NO appended to the
                                    // entry.
                                    bool isAQKHZ = false;

                                    //判断数据以删除状态为主，如果是删除状态则跳过
                                    var zzDataState = item1["DATA_STATE"];
                                    if (zzDataState != null && zzDataState.ToString() != "1")
                                    {
                                        continue;
                                    }
                                    // The qualification record must have QUAL_CERT_STATE equal to
                                    // "1" as well as a kept DATA_STATE.
                                    if (Convert.ToString(item1["QUAL_CERT_STATE"].ToString()) != "1")
                                    {
                                        continue;
                                    }
                                    //根据身份证号，资料名称进行获取附件资料
                                    if (item1["ID_CARD"].ToString() != XMFZRItem.RYIDCardNo)
                                    {
                                        continue;
                                    }
                                    var qualCertFile = item1["QUAL_CERT_FILE"] == null ? "" : item1["QUAL_CERT_FILE"];
                                    if (qualCertFile != null)
                                    {
                                        // Each entry under QUAL_CERT_FILE becomes one attachment,
                                        // but only when QUAL_TYPE_NAME is exactly "安全生产考核证". A
                                        // file listed under any other type adds nothing.
                                        foreach (var fileInfo in qualCertFile)
                                        {
                                            if (item1["QUAL_TYPE_NAME"].ToString() != "安全生产考核证")
                                            {
                                                continue;
                                            }
                                            isAQKHZ = true;
                                            var attachment = new QYK附件();
                                            attachment.唯一标识 = fileInfo["PID"] == null ? "" : fileInfo["PID"].ToString();
                                            // The material name falls back in order:
                                            // QUAL_TYPE_NAME first, then the looked-up
                                            // ATTACHMENT_TYPE, then QUAL_NAME.
                                            attachment.材料名称 = item1["QUAL_TYPE_NAME"] == null ? "" : item1["QUAL_TYPE_NAME"].ToString();
                                            if (string.IsNullOrEmpty(attachment.材料名称))
                                            {
                                                attachment.材料名称 = GetTypeValueByKey("附件类型", fileInfo["ATTACHMENT_TYPE"] == null ? "" : fileInfo["ATTACHMENT_TYPE"].ToString());
                                            }
                                            if (string.IsNullOrEmpty(attachment.材料名称))
                                            {
                                                attachment.材料名称 = item1["QUAL_NAME"] == null ? "" : item1["QUAL_NAME"].ToString();
                                            }
                                            attachment.获取地址 = fileInfo["URL"].ToString();
                                            attachment.文件类型 = fileInfo["ATTACHMENT_FORMAT"].ToString();
                                            attachment.唯一标识 = fileInfo["PID"].ToString();
                                            // An attachment starts selected only when it has a
                                            // URL.
                                            attachment.是否选中.Edit = !string.IsNullOrEmpty(attachment.获取地址);
                                            attachment.文件ID = fileInfo["PID"].ToString();
                                            XMFZRItem.附件.Add(attachment);
                                        }
                                        if (XMFZRItem.附件.Count > 0)
                                        {
                                            // The entry's address is recomputed after each
                                            // qualification record. It is the first attachment
                                            // with a non-empty URL among all the attachments
                                            // gathered for this person so far.
                                            var file = XMFZRItem.附件.FirstOrDefault(p => !string.IsNullOrEmpty(p.获取地址));
                                            XMFZRItem.获取地址 = file?.获取地址;
                                        }
                                    }

                                    //赋值证书编号
                                    if (isAQKHZ)
                                    {
                                        // Numbers from matching records accumulate with
                                        // separators. For example, records "A1" and "B2" give
                                        // "A1;B2;" before trimming.
                                        XMFZRItem.ZhengShuBianHao += item1["CERT_NO"] == null ? "" : item1["CERT_NO"].ToString() + ";";
                                    }
                                }
                            }
                        }

                        // The trailing separator is removed, so "A1;B2;" becomes "A1;B2". The same
                        // text is also stored in 证书编号.
                        XMFZRItem.ZhengShuBianHao = XMFZRItem.ZhengShuBianHao.TrimEnd(";", StringComparison.Ordinal);
                        XMFZRItem.证书编号 = XMFZRItem.ZhengShuBianHao;

                        //将相同人员的证书编号添加到前面数据
                        foreach (var ry in 企业信息.项目负责人.Where(p => p.身份证号 == XMFZRItem.RYIDCardNo).Take(1)) ry.安全生产考核合格证书 = XMFZRItem.ZhengShuBianHao;
                        foreach (var ry in 企业信息.项目管理人员.Where(p => p.身份证号 == XMFZRItem.RYIDCardNo).Take(1)) ry.安全生产考核合格证书 = XMFZRItem.ZhengShuBianHao;
                        foreach (var ry in 企业信息.施工总承包项目经理列表.Where(p => p.身份证号 == XMFZRItem.RYIDCardNo).Take(1)) ry.安全生产考核合格证书 = XMFZRItem.ZhengShuBianHao;
                        foreach (var ry in 企业信息.设计负责人列表.Where(p => p.身份证号 == XMFZRItem.RYIDCardNo).Take(1)) ry.安全生产考核合格证书 = XMFZRItem.ZhengShuBianHao;
                        foreach (var ry in 企业信息.设计成员列表.Where(p => p.身份证号 == XMFZRItem.RYIDCardNo).Take(1)) ry.安全生产考核合格证书 = XMFZRItem.ZhengShuBianHao;
                        foreach (var ry in 企业信息.施工负责人列表.Where(p => p.身份证号 == XMFZRItem.RYIDCardNo).Take(1)) ry.安全生产考核合格证书 = XMFZRItem.ZhengShuBianHao;
                        foreach (var ry in 企业信息.施工负责人列表.Where(p => p.身份证号 == XMFZRItem.RYIDCardNo).Take(1)) ry.安全生产考核合格证书 = XMFZRItem.ZhengShuBianHao;

                        //添加到集合中
                        list.Add(XMFZRItem);
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is logged with its message, and execution continues to the return
                // with whatever entries were collected.
                ServiceManager.LogError("企业项目负责人实例化对象失败：" + ex.Message, ex);
            }

            // The result is never null. It is empty when no person data was given or when nothing
            // was added before a failure.
            return list;
        }
    }
}
