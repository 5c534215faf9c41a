/*
 * Turns a list of JSON strings into a collection of company certificate records, each carrying its
 * attachment entries. Every string is deserialized and each row of its "data" array becomes one
 * record. Missing fields become empty strings, and date fields pass through FormatDateTime. The
 * collection is returned even when parsing fails partway, holding whatever records were added
 * before the failure.
 */
using TORVIVO.CompanyPkg;
using TORVIVO.Framework;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TORVIVO.Bidder.ValreDex
{
    public partial class IxbeVan_BRIRALINUtilHelper
    {
        #region 企业信用库添加  各类证书

        /// <summary>
        /// 企业各类证书
        /// </summary>
        private G7BRIRALINCollection<QYK各类证书> InitBRIRALIN_GLZZYQ(List<string> YJYQInfos)
        {
            // Created before the try block so that records built before an exception are still
            // returned.
            G7BRIRALINCollection<QYK各类证书> blls = new G7BRIRALINCollection<QYK各类证书>();
            try
            {

                foreach (var item in YJYQInfos)
                {

                    // Deserialized as dynamic, so a missing "data" key or a malformed string only
                    // fails at runtime and lands in the catch below.
                    var jsonModel = JsonHelper.DeserializeObject<dynamic>(item);
                    foreach (var row in jsonModel["data"])
                    {
                        // Keeps a row when DATA_STATE is absent or equals "1". For example, "0" or
                        // "2" skips the row, while a missing field keeps it.
                        if (!(row["DATA_STATE"] != null && row["DATA_STATE"].ToString() != "1"))
                        {
                            QYK各类证书 bll = new QYK各类证书()
                            {
                                唯一标识 = row["PID"] == null ? "" : row["PID"].ToString(),
                                证书名称 = row["CERT_NAME"] == null ? "" : row["CERT_NAME"].ToString(),
                                证书编号 = row["CERT_NO"] == null ? "" : row["CERT_NO"].ToString(),
                                证书颁发日期 = FormatDateTime(row["SEND_CERT_TIME"] == null ? "" : row["SEND_CERT_TIME"].ToString()),
                                证书生效日期 = FormatDateTime(row["CERT_START_DATE"] == null ? "" : row["CERT_START_DATE"].ToString()),
                                证书失效日期 = FormatDateTime(row["CERT_END_DATE"] == null ? "" : row["CERT_END_DATE"].ToString()),
                                发证机关 = row["DEPT_NAME"] == null ? "" : row["DEPT_NAME"].ToString(),
                                许可范围认证体系覆盖范围 = row["SCOPE"] == null ? "" : row["SCOPE"].ToString(),
                                许可认证类型 = row["DATA_TYPE"] == null ? "" : row["DATA_TYPE"].ToString(),
                                认证项 = row["IDENT_ITEM"] == null ? "" : row["IDENT_ITEM"].ToString(),
                                备注 = row["REMARKS"] == null ? "" : row["REMARKS"].ToString(),
                                数据状态 = row["DATA_STATE"] == null ? "" : row["DATA_STATE"].ToString(),
                                数据上传时间戳 = row["DATA_TIMESTAMP"] == null ? "" : row["DATA_TIMESTAMP"].ToString(),

                            };
                            // The nested QUAL_CERT_FILE value is enumerated as a list of
                            // attachment objects, each read by key.
                            var pdfUrl = row["QUAL_CERT_FILE"] == null ? "" : row["QUAL_CERT_FILE"];

                            //资质证书pdf文件
                            if (pdfUrl != null)
                            {
                                foreach (var pdf in pdfUrl)
                                {
                                    QYK附件 gyczypqc = new QYK附件()
                                    {
                                        材料名称 = GetTypeValueByKey("附件类型", pdf["ATTACHMENT_TYPE"] == null ? "" : pdf["ATTACHMENT_TYPE"].ToString()),
                                        获取地址 = pdf["URL"] == null ? "" : pdf["URL"].ToString(),
                                        文件类型 = pdf["ATTACHMENT_FORMAT"] == null ? "" : pdf["ATTACHMENT_FORMAT"].ToString(),
                                        唯一标识 = pdf["PID"] == null ? "" : pdf["PID"].ToString(),

                                    };
                                    // An attachment is marked as selected only when it has a
                                    // non-empty download address.
                                    gyczypqc.是否选中.Edit = !string.IsNullOrEmpty(gyczypqc.获取地址);
                                    // The file ID is set to the same PID value as the attachment's
                                    // unique identifier.
                                    gyczypqc.文件ID = pdf["PID"] == null ? "" : pdf["PID"].ToString();


                                    bll.附件.Add(gyczypqc);
                                }

                            }

                            if (bll.附件.Count > 0)
                            {
                                // The record's own address comes from the first attachment with a
                                // non-empty address. If none has one, it stays null.
                                QYK附件 firstFj = bll.附件.FirstOrDefault(p => !string.IsNullOrEmpty(p.获取地址));
                                bll.获取地址 = firstFj?.获取地址;
                            }

                            blls.Add(bll);
                        }
                    }
                }


            }
            catch (Exception ex)
            {
                // One exception stops processing of all remaining strings and rows. It is only
                // logged, so the caller gets a partial collection with no error signal.
                ServiceManager.LogError("企业各类证书实例化对象失败：" + ex.Message, ex);
            }
            return blls;
        }

        #endregion
    }
}
