/*
 * Builds 企业其他材料 entries from the "data" items of the given value and appends them to qyInfo's
 * list. Each field is read by key, and a missing key becomes an empty string. Each entry starts
 * unselected but editable. Its 唯一标识 is an MD5 hash of the certificate number and the fetch
 * address.
 */
using TORVIVO.CompanyPkg;
using TORVIVO.Framework;
using System;

namespace TORVIVO.Bidder.AlroRex
{
    public partial class BRIRALINUtilHelper
    {
        private void init_QYQTCL(QYK企业 qyInfo, string value)
        {
            #region  企业其他材料
            try
            {

                // When GetdataFromInfos returns null, nothing is added and no error is raised.
                var Information6s = GetdataFromInfos(value, "data");
                if (Information6s != null)
                {
                    foreach (var qyInformationlist6s in Information6s)
                    {
                        QYK企业其他材料 by = new QYK企业其他材料();
                        #region  取附件信息
                        by.材料名称 = Convert.ToString(qyInformationlist6s["materialsname"] != null ? qyInformationlist6s["materialsname"].ToString() : "");
                        by.材料内容 = Convert.ToString(qyInformationlist6s["materialscontent"] != null ? qyInformationlist6s["materialscontent"].ToString() : "");
                        by.证书编号 = Convert.ToString(qyInformationlist6s["certnumber"] != null ? qyInformationlist6s["certnumber"].ToString() : "");

                        by.获取地址 = Convert.ToString(qyInformationlist6s["attachedurl"] != null ? qyInformationlist6s["attachedurl"].ToString() : "");

                        by.是否选中 = new g7bool(false);
                        by.是否选中.Edit = true;

                        by.原始数据 = Convert.ToString(null != qyInformationlist6s["subjectmata"]? qyInformationlist6s["subjectmata"].ToString() : "");
                        by.唯一标识 = MD5Helper.CreateMD5Hash(by.证书编号 + "-" + by.获取地址);
                        #endregion
                        // Appending does not check for existing entries, so a repeated certnumber
                        // and attachedurl pair adds a second entry with the same 唯一标识.
                        qyInfo.企业其他材料.Add(by);
                    }
                }

            }
            catch (Exception ex)
            {
                ServiceManager.LogError("解析诉讼仲裁EnterpriseLitigations失败：", ex);
                // The exception is logged and then rethrown, so the caller still sees the failure
                // and the list may already hold the entries added before it.
                throw ex;
            }

            #endregion
        }

    }

}
