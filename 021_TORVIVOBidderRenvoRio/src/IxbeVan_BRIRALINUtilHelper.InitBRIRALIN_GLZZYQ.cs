/*
 * Builds a collection of enterprise certificate records from a list of JSON strings, each holding
 * a "data" array of certificate rows. Every row that passes a data-state filter becomes one
 * certificate whose text fields are copied with missing keys turned into "", and whose three date
 * fields go through FormatDateTime. Its QUAL_CERT_FILE entries become attachments, and the first
 * attachment with a non-empty URL supplies the certificate's own address. Any exception is logged
 * and the records gathered so far are still returned.
 */
using TORVIVO.Framework;
using System;
using System.Collections.Generic;
using System.Linq;
using TORVIVO.CompanyPkg;
using System.Xml.Serialization;
namespace TORVIVO.Bidder.RenvoRio
{
    public partial class IxbeVan_BRIRALINUtilHelper
    {
        #region 企业资质证书


        /// <summary>
        /// 初始化企业各类证书
        /// </summary>
        /// <param name="YJYQInfos"></param>
        /// <returns></returns>
        private G7BRIRALINCollection<QYK各类证书> InitBRIRALIN_GLZZYQ(List<string> YJYQInfos)
        {
            //实例化企业各类证书
            G7BRIRALINCollection<QYK各类证书> briralin_qybmyqInfos = new G7BRIRALINCollection<QYK各类证书>();
            // One try block covers all input strings, so a failure in any row ends the whole loop;
            // rows and strings already processed stay in the result.
            try
            {
                //遍历企业资质证书集合，并赋值
                foreach (string briralin_qybmyqinfo in YJYQInfos)
                {
                    // Each string is parsed on its own into a dynamic object, and its "data"
                    // member is enumerated as the list of certificate rows.
                    dynamic qybmyqobject = JsonHelper.DeserializeObject<object>(briralin_qybmyqinfo);

                    foreach (var qybm_qyyqobject in qybmyqobject["data"])
                    {
                        // A row is kept when DATA_STATE is absent or its text is exactly "1"; for
                        // example, a row with DATA_STATE "0" is skipped entirely.
                        if (qybm_qyyqobject["DATA_STATE"] == null || qybm_qyyqobject["DATA_STATE"].ToString() == "1")
                        {
                            //实例化企业各类证书
                            QYK各类证书 info = new QYK各类证书();

                            //赋值唯一标识
                            info.唯一标识 = qybm_qyyqobject["PID"] != null ? qybm_qyyqobject["PID"].ToString() : "";
                            //证书名称
                            info.证书名称 = qybm_qyyqobject["CERT_NAME"] != null ? qybm_qyyqobject["CERT_NAME"].ToString() : "";
                            //证书编号
                            info.证书编号 = qybm_qyyqobject["CERT_NO"] != null ? qybm_qyyqobject["CERT_NO"].ToString() : "";
                            //证书颁发日期
                            info.证书颁发日期 = this.FormatDateTime(qybm_qyyqobject["SEND_CERT_TIME"] != null ? qybm_qyyqobject["SEND_CERT_TIME"].ToString() : "");
                            //证书生效日期
                            info.证书生效日期 = this.FormatDateTime(qybm_qyyqobject["CERT_START_DATE"] != null ? qybm_qyyqobject["CERT_START_DATE"].ToString() : "");
                            //证书失效日期
                            info.证书失效日期 = this.FormatDateTime(qybm_qyyqobject["CERT_END_DATE"] != null ? qybm_qyyqobject["CERT_END_DATE"].ToString() : "");
                            //发证机关
                            info.发证机关 = qybm_qyyqobject["DEPT_NAME"] != null ? qybm_qyyqobject["DEPT_NAME"].ToString() : "";
                            //许可范围/认证体系覆盖范围
                            info.许可范围认证体系覆盖范围 = qybm_qyyqobject["SCOPE"] != null ? qybm_qyyqobject["SCOPE"].ToString() : "";
                            //资格认证类型
                            info.许可认证类型 = qybm_qyyqobject["DATA_TYPE"] != null ? qybm_qyyqobject["DATA_TYPE"].ToString() : "";
                            //认证项
                            info.认证项 = qybm_qyyqobject["IDENT_ITEM"] != null ? qybm_qyyqobject["IDENT_ITEM"].ToString() : "";
                            //备注
                            info.备注 = qybm_qyyqobject["REMARKS"] != null ? qybm_qyyqobject["REMARKS"].ToString() : "";
                            //数据状态
                            info.数据状态 = qybm_qyyqobject["DATA_STATE"] != null ? qybm_qyyqobject["DATA_STATE"].ToString() : "";
                            //数据上传时间戳
                            info.数据上传时间戳 = qybm_qyyqobject["DATA_TIMESTAMP"] != null ? qybm_qyyqobject["DATA_TIMESTAMP"].ToString() : "";
                            //证书文件
                            dynamic dataObj = qybm_qyyqobject["QUAL_CERT_FILE"] != null ? qybm_qyyqobject["QUAL_CERT_FILE"] : "";
                            if (dataObj != null)
                            {
                                // Each element is read as an attachment record keyed by
                                // ATTACHMENT_TYPE, URL, ATTACHMENT_FORMAT and PID.
                                foreach (var item in dataObj)
                                {
                                    QYK附件 了qc_qyfj = new QYK附件();
                                    // The material name is the value GetTypeValueByKey returns for
                                    // the "附件类型" category and the raw ATTACHMENT_TYPE, or for ""
                                    // when that key is missing.
                                    了qc_qyfj.材料名称 = this.GetTypeValueByKey("附件类型", item["ATTACHMENT_TYPE"] != null ? item["ATTACHMENT_TYPE"].ToString() : "");
                                    // Like ATTACHMENT_TYPE, a missing URL, ATTACHMENT_FORMAT or PID
                                    // becomes "".
                                    了qc_qyfj.获取地址 = item["URL"] != null ? item["URL"].ToString() : "";
                                    了qc_qyfj.文件类型 = item["ATTACHMENT_FORMAT"] != null ? item["ATTACHMENT_FORMAT"].ToString() : "";
                                    // PID is stored twice, as 唯一标识 here and again as 文件ID below.
                                    了qc_qyfj.唯一标识 = item["PID"] != null ? item["PID"].ToString() : "";
                                    //判断是否可以编辑
                                    了qc_qyfj.是否选中.Edit = !string.IsNullOrEmpty(了qc_qyfj.获取地址);
                                    //赋值文件ID
                                    了qc_qyfj.文件ID = item["PID"] != null ? item["PID"].ToString() : "";
                                    // Attachments keep their source order, which decides which URL
                                    // the certificate picks up below.
                                    info.附件.Add(了qc_qyfj);
                                }
                            }

                            //资质证书附件赋值索引
                            if (info.附件.Count > 0)
                            {
                                // With attachment URLs "", "a" and "b" the certificate gets "a";
                                // if every URL is empty the lookup yields null, so 获取地址 becomes
                                // null rather than "".
                                var lccFjInfo = info.附件.FirstOrDefault(p => !string.IsNullOrEmpty(p.获取地址));
                                info.获取地址 = lccFjInfo?.获取地址;
                            }

                            // Certificates are appended in input-string order, then row order
                            // within each string.
                            briralin_qybmyqInfos.Add(info);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The message is prefixed with a fixed Chinese text and the exception object is
                // passed along for the log.
                ServiceManager.LogError("企业各类证书实例化对象失败：" + ex.Message, ex);
            }

            // An empty input list, or input whose rows are all filtered out, gives an empty
            // collection rather than null.
            return briralin_qybmyqInfos;
        }
        #endregion
    }
}
