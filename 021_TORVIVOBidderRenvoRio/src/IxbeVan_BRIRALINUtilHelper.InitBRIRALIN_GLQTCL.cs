/*
 * Turns four groups of JSON text (enterprise certificates, award records, credit ratings and
 * YJYQInfos) into one G7BRIRALINCollection of QYK其他投标用证明材料 entries for the given enterprise. Each
 * JSON string is deserialized to a dynamic object and its "data" array is walked. Certificates,
 * awards and YJYQInfos records are filtered by DATA_STATE, and credit records by LEGAL_NAME. Each
 * resulting entry gets QYK附件 attachments and a 获取地址 taken from its first attachment with a
 * non-empty address. The sections run in a fixed order inside one try block, so an exception in
 * any section stops the ones after it.
 */
using TORVIVO.CompanyPkg;
using TORVIVO.Framework;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace TORVIVO.Bidder.RenvoRio
{
    public partial class IxbeVan_BRIRALINUtilHelper
    {
        #region 5 企业中心-企业其他投标用证明材料
        private G7BRIRALINCollection<QYK其他投标用证明材料> InitBRIRALIN_GLQTCL(List<string> YJYQInfos,
             string 企业名称, List<string> EnterpriseCertificates, List<string> Awards, string CreditRatings)
        {

            // This list is built up across all four sections and returned on both the normal and
            // the error path, so a caller gets partial results rather than an exception.
            G7BRIRALINCollection<QYK其他投标用证明材料> BRIRALIN_QYZSCQDKWList = new G7BRIRALINCollection<QYK其他投标用证明材料>();

            // Only EnterpriseCertificates is null-checked. A null Awards, CreditRatings or
            // YJYQInfos throws inside this block, and the catch then returns whatever the earlier
            // sections already added.
            try
            {
                //1 企业认证证书
                if (EnterpriseCertificates != null)
                {
                    foreach (string QYRZJS in EnterpriseCertificates)
                    {

                        dynamic DynamicModel = JsonHelper.DeserializeObject<dynamic>(QYRZJS);

                        foreach (dynamic info in DynamicModel["data"])
                        {
                            // A record is used when DATA_STATE is missing or equals "1"; any other
                            // state skips it.
                            if (info["DATA_STATE"] == null || info["DATA_STATE"].ToString() == "1")
                            {
                                dynamic zsfj = info["QUAL_CERT_FILE"] != null ? info["QUAL_CERT_FILE"] : "";

                                if (zsfj != null)
                                {
                                    // Unlike the later sections, certificates yield one entry per
                                    // attachment in QUAL_CERT_FILE rather than one per record, so
                                    // a record with three files adds three entries.
                                    foreach (var attachInfo1 in zsfj)
                                    {
                                        QYK其他投标用证明材料 Model = new QYK其他投标用证明材料();
                                        Model.唯一标识 = attachInfo1["PID"] != null ? attachInfo1["PID"].ToString() : "";
                                        // The material name is the value looked up for
                                        // ATTACHMENT_TYPE under the "附件类型" category, and the
                                        // attachment below reuses that name.
                                        Model.材料名称 = GetTypeValueByKey("附件类型", attachInfo1["ATTACHMENT_TYPE"] != null ? attachInfo1["ATTACHMENT_TYPE"].ToString() : "");
                                        Model.所在单位 = 企业名称;

                                        //获取附件数据

                                        QYK附件 attachInfo = new QYK附件();
                                        attachInfo.材料名称 = Model.材料名称;
                                        attachInfo.获取地址 = attachInfo1["URL"].ToString();
                                        attachInfo.唯一标识 = attachInfo1["PID"].ToString();
                                        // File type is derived from the URL here, whereas award
                                        // attachments read ATTACHMENT_FORMAT directly.
                                        attachInfo.文件类型 = GetFileTypeByURL(attachInfo.获取地址);
                                        // An attachment is marked selectable only when it has an
                                        // address to fetch from.
                                        attachInfo.是否选中.Edit = !string.IsNullOrEmpty(attachInfo.获取地址);
                                        attachInfo.文件ID = attachInfo1["PID"].ToString();
                                        Model.附件.Add(attachInfo);
                                        if (Model.附件.Count > 0)
                                        {
                                            //默认使用第一个非空附件

                                            var Attachment = Model.附件.FirstOrDefault(p => !string.IsNullOrEmpty(p.获取地址));
                                            // This is re-evaluated after each Add, so the entry's
                                            // address ends up as the first non-empty attachment
                                            // address. For example, addresses "" then "a.pdf" give
                                            // null after the first pass and "a.pdf" after the
                                            // second, and an entry whose addresses are all empty
                                            // keeps null.
                                            Model.获取地址 = Attachment?.获取地址;
                                        }

                                        BRIRALIN_QYZSCQDKWList.Add(Model);
                                    }
                                }
                            }

                        }
                    }
                }



                //2企业历史获奖证书

                foreach (string dr in Awards)
                {
                    dynamic DynamicModel = JsonHelper.DeserializeObject<dynamic>(dr);
                    foreach (dynamic info in DynamicModel["data"])
                    {
                        if (info["DATA_STATE"] == null || info["DATA_STATE"].ToString() == "1")
                        {
                            // Awards yield one entry per current record, named by REWARD_NAME, and
                            // the entry is added even if REWARD_FILE has no attachments.
                            QYK其他投标用证明材料 Model = new QYK其他投标用证明材料();
                            Model.唯一标识 = info["PID"] != null ? info["PID"].ToString() : "";
                            Model.材料名称 = info["REWARD_NAME"] != null ? info["REWARD_NAME"].ToString() : "";
                            Model.所在单位 = 企业名称;

                            //2.1 获取附件方法

                            dynamic attachmentInfo = info["REWARD_FILE"] != null ? info["REWARD_FILE"] : "";

                            if (attachmentInfo != null)
                            {
                                QYK附件 attachInfo = null;
                                // All files of one award go into the same entry, and 获取地址 is
                                // refreshed after each one in the same way as in the certificate
                                // section.
                                foreach (var attachInfo1 in attachmentInfo)
                                {

                                    attachInfo = new QYK附件();
                                    attachInfo.材料名称 = GetTypeValueByKey("附件类型", attachInfo1["ATTACHMENT_TYPE"] != null ? attachInfo1["ATTACHMENT_TYPE"].ToString() : "");
                                    attachInfo.获取地址 = attachInfo1["URL"].ToString();
                                    attachInfo.文件类型 = attachInfo1["ATTACHMENT_FORMAT"].ToString();
                                    attachInfo.唯一标识 = attachInfo1["PID"].ToString();
                                    attachInfo.是否选中.Edit = !string.IsNullOrEmpty(attachInfo.获取地址);
                                    attachInfo.文件ID = attachInfo1["PID"].ToString();
                                    Model.附件.Add(attachInfo);

                                    if (Model.附件.Count > 0)
                                    {
                                        //默认使用第一个非空附件

                                        var Attachment = Model.附件.FirstOrDefault(p => !string.IsNullOrEmpty(p.获取地址));
                                        Model.获取地址 = Attachment?.获取地址;
                                    }

                                }
                            }

                            //2.1结束


                            BRIRALIN_QYZSCQDKWList.Add(Model);


                        }

                    }
                }

                //3信用信息
                dynamic drss = JsonHelper.DeserializeObject<dynamic>(CreditRatings);
                foreach (dynamic info in drss["data"])
                {
                    // Credit records are matched by company instead of by state: a record is kept
                    // when LEGAL_NAME is missing or equals 企业名称 exactly.
                    if (info["LEGAL_NAME"] == null || info["LEGAL_NAME"].ToString() == 企业名称)
                    {
                        QYK其他投标用证明材料 Model = new QYK其他投标用证明材料();
                        Model.唯一标识 = info["PID"] != null ? info["PID"].ToString() : "";
                        // The credit grade text becomes the material name.
                        Model.材料名称 = info["CREDIT_GRADE"] != null ? info["CREDIT_GRADE"].ToString() : "";
                        Model.所在单位 = 企业名称;


                        dynamic zszsxx = info["CREDIT_FILE"] != null ? info["CREDIT_FILE"] : "";




                        //3.1 获取附件

                        if (zszsxx != null)
                        {
                            foreach (var attachInfo1 in zszsxx)
                            {
                                QYK附件 attachInfo = new QYK附件();
                                // The attachment name is the file name without its extension, so
                                // "report.pdf" gives "report".
                                attachInfo.材料名称 = Path.GetFileNameWithoutExtension(attachInfo1["ATTACHMENT_FILE_NAME"].ToString());
                                attachInfo.获取地址 = attachInfo1["URL"].ToString();
                                attachInfo.唯一标识 = attachInfo1["PID"].ToString();
                                attachInfo.文件类型 = GetFileTypeByURL(attachInfo.获取地址);
                                attachInfo.是否选中.Edit = !string.IsNullOrEmpty(attachInfo.获取地址);
                                attachInfo.文件ID = attachInfo1["PID"].ToString();
                                Model.附件.Add(attachInfo);
                                if (Model.附件.Count > 0)
                                {
                                    //默认使用第一个非空附件

                                    var Attachment = Model.附件.FirstOrDefault(p => !string.IsNullOrEmpty(p.获取地址));
                                    Model.获取地址 = Attachment?.获取地址;
                                }

                                // The add sits inside the attachment loop, so the Contains check
                                // keeps the same entry from being added once per file, and a
                                // credit record without attachments is never added.
                                if (!BRIRALIN_QYZSCQDKWList.Contains(Model))
                                    BRIRALIN_QYZSCQDKWList.Add(Model);
                            }
                        }

                        //3.1结束


                    }

                }


                //4进场资格报名确认函
                foreach (string info in YJYQInfos)
                {
                    dynamic DynamicModel = JsonHelper.DeserializeObject<dynamic>(info);
                    foreach (dynamic info1 in DynamicModel["data"])
                    {
                        // Each current record here is itself the attachment: its URL and PID feed
                        // a single QYK附件, and its ATTACHMENT_FILE_NAME names both the entry and
                        // the file.
                        if (info1["DATA_STATE"] == null || info1["DATA_STATE"].ToString() == "1")
                        {
                            QYK其他投标用证明材料 Model = new QYK其他投标用证明材料();
                            Model.唯一标识 = info1["PID"] != null ? info1["PID"].ToString() : "";
                            Model.材料名称 = info1["ATTACHMENT_FILE_NAME"] != null ? info1["ATTACHMENT_FILE_NAME"].ToString() : "";
                            Model.所在单位 = 企业名称;



                            //4.1获取附件
                            QYK附件 attachInfo = null;
                            attachInfo = new QYK附件();
                            attachInfo.材料名称 = Model.材料名称;
                            attachInfo.获取地址 = info1["URL"].ToString();
                            attachInfo.唯一标识 = info1["PID"].ToString();
                            attachInfo.文件类型 = GetFileTypeByURL(attachInfo.获取地址);
                            attachInfo.是否选中.Edit = !string.IsNullOrEmpty(attachInfo.获取地址);
                            attachInfo.文件ID = info1["PID"].ToString();
                            Model.附件.Add(attachInfo);
                            if (Model.附件.Count > 0)
                            {
                                //默认使用第一个非空附件

                                var Attachment = Model.附件.FirstOrDefault(p => !string.IsNullOrEmpty(p.获取地址));
                                Model.获取地址 = Attachment?.获取地址;
                            }

                            //4.1结束

                            BRIRALIN_QYZSCQDKWList.Add(Model);


                        }

                    }
                }
            }
            catch (Exception ex)
            {
                // The message and exception are logged, then the list built so far is returned, so
                // entries from sections before the failure are kept and later ones are missing.
                ServiceManager.LogError("企业其他投标用证明材料实例化对象失败：" + ex.Message, ex);
                return BRIRALIN_QYZSCQDKWList;
            }

            return BRIRALIN_QYZSCQDKWList;
        }
        #endregion
    }
}
