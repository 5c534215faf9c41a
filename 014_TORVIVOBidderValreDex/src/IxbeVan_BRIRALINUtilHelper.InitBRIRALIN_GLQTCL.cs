/*
 * Builds the list of other bid-use proof-material records for one enterprise from two JSON
 * sources: one credit-rating payload and a list of performance payloads. Each credit file of a
 * matching credit entry and each accepted performance entry becomes one record carrying exactly
 * one attachment. Credit records are added first, then performance records in input order. Both
 * loops share one try block, so an exception is logged and the records gathered so far are
 * returned.
 */
using TORVIVO.CompanyPkg;
using TORVIVO.Framework;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Xml.Serialization;
using Newtonsoft.Json;
using System.Xml.XPath;
using System.Security.RightsManagement;
using TORVIVO.Bidder.VeltaBex;

namespace TORVIVO.Bidder.ValreDex
{
    public partial class IxbeVan_BRIRALINUtilHelper
    {
        /// <summary>
        /// 实例化企业其他投标用证明材料
        /// </summary>
        /// <param name="YJYQInfos">
        /// 业绩业绩信息，“0”，
        /// </param>
        /// <param name="EnterpriseCertificates">
        /// 企业资质资格证明材料内容，“0”，
        /// </param>
        /// <param name="Rewards"></param>
        /// <param name="CreditRatings">
        /// 信用评级信息，“0”，
        /// </param>
        /// <returns></returns>
        private G7BRIRALINCollection<QYK其他投标用证明材料> InitBRIRALIN_GLQTCL(
            List<string> YJYQInfos,
            string 企业名称,
            List<string> EnterpriseCertificates,
            List<string> Rewards,
            string CreditRatings)
        {
            // Created before the try so that a partial collection can still be returned after a
            // failure.
            G7BRIRALINCollection<QYK其他投标用证明材料> GLQTCLs = new G7BRIRALINCollection<QYK其他投标用证明材料>();
            try
            {
                //企业信用评级
                var xyDataItems = JsonHelper.DeserializeObject<dynamic>(CreditRatings);
                // Any exception from here on also skips the whole performance loop, because both
                // loops sit in the same try.
                foreach (var itemH in xyDataItems["data"])
                {
                    // An entry without LEGAL_NAME is kept; only an entry whose name differs from
                    // 企业名称 is skipped.
                    if (itemH["LEGAL_NAME"] != null && itemH["LEGAL_NAME"].ToString() != 企业名称)
                    {
                        continue;
                    }

                    var creditFiles = itemH["CREDIT_FILE"] != null ? itemH["CREDIT_FILE"] : "";
                    if (creditFiles != null)
                    {
                        foreach (var fileItem in creditFiles)
                        {
                            var 企业信用评级 = new QYK其他投标用证明材料();
                            企业信用评级.唯一标识 = itemH["PID"] != null ? itemH["PID"].ToString() : "";
                            // The name starts as the grade and gets the file name appended below.
                            // For example, grade "AAA" and file "rating.pdf" give "AAArating".
                            企业信用评级.材料名称 = itemH["CREDIT_GRADE"] != null ? itemH["CREDIT_GRADE"].ToString() : "";
                            企业信用评级.所在单位 = 企业名称;
                            // The remark prefix marks a record as credit-derived, as opposed to
                            // the "附件信息_" prefix used for performance records.
                            企业信用评级.备注 = "企业信用等级_";

                            var fujian = new QYK附件();
                            fujian.材料名称 = System.IO.Path.GetFileNameWithoutExtension(fileItem["ATTACHMENT_FILE_NAME"].ToString());
                            企业信用评级.材料名称 = 企业信用评级.材料名称 + fujian.材料名称;
                            fujian.获取地址 = fileItem["URL"].ToString();
                            fujian.唯一标识 = fileItem["PID"].ToString();
                            fujian.文件类型 = GetFileTypeByURL(fujian.获取地址);
                            // An attachment can be ticked for selection only when it has a
                            // non-empty URL.
                            fujian.是否选中.Edit = !string.IsNullOrEmpty(fujian.获取地址);
                            fujian.文件ID = fileItem["PID"].ToString();
                            企业信用评级.附件.Add(fujian);

                            // The record holds just the one attachment added above, so its address
                            // is that attachment's URL. FirstOrDefault yields null when the URL is
                            // empty, and the ?. then stores null.
                            if (企业信用评级.附件.Count > 0)
                            {
                                var obtainFiles = 企业信用评级.附件.FirstOrDefault(p => !string.IsNullOrEmpty(p.获取地址));
                                企业信用评级.获取地址 = obtainFiles?.获取地址;
                            }

                            GLQTCLs.Add(企业信用评级);
                        }
                    }
                }

                // Each string is a separate JSON payload with its own "data" array, so the records
                // of all payloads end up in one collection.
                foreach (var item in YJYQInfos)
                {
                    var datattems = JsonHelper.DeserializeObject<dynamic>(item);
                    foreach (var itemH in datattems["data"])
                    {
                        // Entries lacking DATA_STATE are accepted; any value other than "1" is
                        // skipped.
                        if (itemH["DATA_STATE"] != null && itemH["DATA_STATE"].ToString() != "1")
                        {
                            continue;
                        }

                        //其他投标用证明材料里业绩信息列表
                        var qyk其他投标用证明材料 = new QYK其他投标用证明材料();
                        qyk其他投标用证明材料.唯一标识 = itemH["PID"] != null ? itemH["PID"].ToString() : "";
                        // Unlike credit records, the record and its attachment share the full file
                        // name, with no grade prefix and the extension kept.
                        qyk其他投标用证明材料.材料名称 = itemH["ATTACHMENT_FILE_NAME"] != null ? itemH["ATTACHMENT_FILE_NAME"].ToString() : "";
                        qyk其他投标用证明材料.所在单位 = 企业名称;
                        qyk其他投标用证明材料.备注 = "附件信息_";

                        //附件
                        QYK附件 fujian = null;
                        fujian = new QYK附件();
                        fujian.材料名称 = qyk其他投标用证明材料.材料名称;
                        fujian.获取地址 = itemH["URL"].ToString();
                        fujian.唯一标识 = itemH["PID"].ToString();
                        fujian.文件类型 = GetFileTypeByURL(fujian.获取地址);
                        fujian.是否选中.Edit = !string.IsNullOrEmpty(fujian.获取地址);
                        fujian.文件ID = itemH["PID"].ToString();
                        qyk其他投标用证明材料.附件.Add(fujian);

                        if (qyk其他投标用证明材料.附件.Count > 0)
                        {
                            var obtainFiles = qyk其他投标用证明材料.附件.FirstOrDefault(p => !string.IsNullOrEmpty(p.获取地址));
                            qyk其他投标用证明材料.获取地址 = obtainFiles?.获取地址;
                        }

                        // Added after all credit records, so performance records always follow
                        // them in the result.
                        GLQTCLs.Add(qyk其他投标用证明材料);
                    }
                }
            }
            catch (Exception ex)
            {
                // The collection is still returned after logging, so callers cannot tell a partial
                // result from a complete one.
                ServiceManager.LogError("企业其他投标用证明材料实例化对象失败：" + ex.Message, ex);
            }
            return GLQTCLs;
        }
    }
}
