/*
 * Turns JSON person records into a collection of safety production assessment certificate entries
 * for one company. Each record in the first list becomes an entry, and matching qualification
 * records from the second list give it attachments and a joined certificate number. The number is
 * then copied onto the same person, matched by ID card number, in several staff lists of the
 * company object. That object is changed in place as a side effect.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TORVIVO.CompanyPkg;
using TORVIVO.Framework;


namespace TORVIVO.Bidder.RenvoRio
{
    public partial class IxbeVan_BRIRALINUtilHelper
    {
        /// <summary>
        /// Each string in both lists must be JSON with a "data" array of records. The returned
        /// collection holds one entry for each active person record, whether or not any certificate
        /// matched.
        /// </summary>
        private G7BRIRALINCollection<QYK安全生产考核合格证> InitBRIRALIN_AQSCKHZ(QYK企业 企业信息, List<string> QYRYInfos, List<string> ryZZInfos)
        {

            G7BRIRALINCollection<QYK安全生产考核合格证> XMFZRItems = new G7BRIRALINCollection<QYK安全生产考核合格证>();
            // A null or empty person list gives an empty collection, not null.
            if (QYRYInfos == null || QYRYInfos.Count() <= 0) return XMFZRItems;
            try
            {
                foreach (string item in QYRYInfos)
                {
                    dynamic dataObj = JsonHelper.DeserializeObject<dynamic>(item);
                    foreach (var ry in dataObj["data"])
                    {
                        // A record is kept when DATA_STATE is missing or equals "1"; any other
                        // value skips it.
                        if (ry["DATA_STATE"] != null && ry["DATA_STATE"].ToString() != "1") continue;
                        QYK安全生产考核合格证 XMFZRItem = new QYK安全生产考核合格证();
                        XMFZRItem.唯一标识 = ry["PID"] == null ? "" : ry["PID"].ToString();
                        XMFZRItem.RYName = ry["PERSON_NAME"] == null ? "" : ry["PERSON_NAME"].ToString();//人员姓名
                        // Gender and technical title are stored as codes and turned into display
                        // text through the shared key lookup.
                        XMFZRItem.RYSex = GetTypeValueByKey("性别", ry["GENDER"] == null ? "" : ry["GENDER"].ToString());//性别
                        XMFZRItem.RYIDCardNo = ry["ID_CARD"] == null ? "" : ry["ID_CARD"].ToString();
                        XMFZRItem.RYIDCardNo = XMFZRItem.RYIDCardNo;//身份证号
                        XMFZRItem.发证机关 = ry["QUAL_CERT_UNIT"] == null ? "" : ry["QUAL_CERT_UNIT"].ToString();
                        XMFZRItem.ZhiWu = ry["JOB"] == null ? "" : ry["JOB"].ToString();
                        XMFZRItem.ZhiCheng = GetTypeValueByKey("职称类型", ry["TECH_TITLE"] == null ? "" : ry["TECH_TITLE"].ToString());  //职务职称
                        if (ryZZInfos != null)
                        {
                            // The attachment collection is created only when qualification data
                            // was passed, so a null list leaves 附件 unset.
                            XMFZRItem.附件 = new G7BRIRALINCollection<QYK附件>();
                            foreach (string item1 in ryZZInfos)
                            {
                                dynamic dataObj1 = JsonHelper.DeserializeObject<dynamic>(item1);

                                foreach (var ryZZItem in dataObj1["data"])
                                {
                                    bool _isShowTips = false;
                                    // A qualification record counts only if it is active, its
                                    // certificate state is "1" and its ID card equals this
                                    // person's. Every qualification string is scanned again for
                                    // each person.
                                    if (ryZZItem["DATA_STATE"] != null && ryZZItem["DATA_STATE"].ToString() != "1") continue;
                                    if (Convert.ToString(ryZZItem["QUAL_CERT_STATE"].ToString()) != "1") continue;
                                    if (ryZZItem["ID_CARD"].ToString() != XMFZRItem.RYIDCardNo) continue;

                                    dynamic _object = ryZZItem["QUAL_CERT_FILE"] == null ? "" : ryZZItem["QUAL_CERT_FILE"];
                                    if (_object != null)
                                    {
                                        foreach (var files in _object)
                                        {
                                            // Files are taken only when the record's qualification
                                            // type is exactly "安全生产考核证". The flag set below marks
                                            // that this record gave at least one file.
                                            if (ryZZItem["QUAL_TYPE_NAME"].ToString() != "安全生产考核证") continue;
                                            _isShowTips = true;
                                            #region
                                            QYK附件 ZZItem = new QYK附件();
                                            ZZItem.唯一标识 = files["PID"] == null ? "" : files["PID"].ToString();
                                            ZZItem.材料名称 = ryZZItem["QUAL_TYPE_NAME"] == null ? "" : ryZZItem["QUAL_TYPE_NAME"].ToString();//凭证名称
                                            if (string.IsNullOrEmpty(ZZItem.材料名称))
                                            {
                                                ZZItem.材料名称 = GetTypeValueByKey("附件类型", files["ATTACHMENT_TYPE"] == null ? "" : files["ATTACHMENT_TYPE"].ToString());//凭证名称
                                            }
                                            if (string.IsNullOrEmpty(ZZItem.材料名称))
                                            {
                                                ZZItem.材料名称 = ryZZItem["QUAL_NAME"] == null ? "" : ryZZItem["QUAL_NAME"].ToString();//凭证名称
                                            }
                                            ZZItem.获取地址 = files["URL"].ToString();
                                            ZZItem.文件类型 = files["ATTACHMENT_FORMAT"].ToString();
                                            ZZItem.唯一标识 = files["PID"].ToString();
                                            // An attachment is preselected only when it has a
                                            // download address.
                                            ZZItem.是否选中.Edit = !string.IsNullOrEmpty(ZZItem.获取地址);
                                            ZZItem.文件ID = files["PID"].ToString();
                                            XMFZRItem.附件.Add(ZZItem);
                                            #endregion
                                        }
                                        // The entry's own address is the first attachment with a
                                        // non-empty URL among all attachments gathered so far for
                                        // this person. Records handled earlier win over later
                                        // ones.
                                        if(XMFZRItem.附件.Count>0)
                                        {
                                            QYK附件 tempZZInfo = XMFZRItem.附件.FirstOrDefault(p => !string.IsNullOrEmpty(p.获取地址));
                                            XMFZRItem.获取地址 = tempZZInfo?.获取地址;
                                            
                                        }
                                    }
                                    else
                                    {
                                        continue;
                                    }
                                    // The certificate number is added only for records that gave a
                                    // matching file, each followed by ";". For example, two
                                    // matching records "A" and "B" give "A;B;".
                                    if (_isShowTips)
                                    {
                                        XMFZRItem.ZhengShuBianHao += ryZZItem["CERT_NO"] == null ? "" : ryZZItem["CERT_NO"].ToString() + ";";//证书编号 
                                    }
                                }
                            }
                        }

                        // The trailing separator is removed, so "A;B;" becomes "A;B", and the
                        // result is stored in both number fields.
                        XMFZRItem.ZhengShuBianHao = XMFZRItem.ZhengShuBianHao.TrimEnd(";");
                        XMFZRItem.证书编号 = XMFZRItem.ZhengShuBianHao;

                        // Each staff list is searched by ID card number, and only the first match
                        // in each list receives the certificate number.
                        QYK人员 _xmfzr = 企业信息.项目负责人.FirstOrDefault(p => p.身份证号 == XMFZRItem.RYIDCardNo);
                        if (_xmfzr != null)
                        {
                            _xmfzr.安全生产考核合格证书= XMFZRItem.ZhengShuBianHao;
                        }

                        _xmfzr = 企业信息.项目管理人员.FirstOrDefault(p => p.身份证号 == XMFZRItem.RYIDCardNo);
                        if (_xmfzr != null)
                        {
                            _xmfzr.安全生产考核合格证书 = XMFZRItem.ZhengShuBianHao;
                        }

                        _xmfzr = 企业信息.施工总承包项目经理列表.FirstOrDefault(p =>p.身份证号 == XMFZRItem.RYIDCardNo);
                        if (_xmfzr != null)
                        {
                            _xmfzr.安全生产考核合格证书 = XMFZRItem.ZhengShuBianHao;
                        }
                        
                        _xmfzr = 企业信息.设计负责人列表.FirstOrDefault(p => p.身份证号 == XMFZRItem.RYIDCardNo);
                        if (_xmfzr != null)
                        {
                            _xmfzr.安全生产考核合格证书 = XMFZRItem.ZhengShuBianHao;
                        }

                        _xmfzr = 企业信息.设计成员列表.FirstOrDefault(p => p.身份证号 == XMFZRItem.RYIDCardNo);
                        if (_xmfzr != null)
                        {
                            _xmfzr.安全生产考核合格证书 = XMFZRItem.ZhengShuBianHao;
                        }

                        _xmfzr = 企业信息.施工负责人列表.FirstOrDefault(p => p.身份证号 == XMFZRItem.RYIDCardNo);
                        if (_xmfzr != null)
                        {
                            _xmfzr.安全生产考核合格证书 = XMFZRItem.ZhengShuBianHao;
                        }

                        _xmfzr = 企业信息.施工负责人列表.FirstOrDefault(p => p.身份证号 == XMFZRItem.RYIDCardNo);
                        if (_xmfzr != null)
                        {
                            _xmfzr.安全生产考核合格证书 = XMFZRItem.ZhengShuBianHao;
                        }
                        // The entry is added even when no certificate matched, so callers may get
                        // entries with no attachments.
                        XMFZRItems.Add(XMFZRItem);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, such as a malformed JSON string, is logged. The entries built
                // before it are still returned.
                ServiceManager.LogError("企业项目负责人实例化对象失败：" + ex.Message, ex);
            }
            return XMFZRItems;
        }

    }
}
