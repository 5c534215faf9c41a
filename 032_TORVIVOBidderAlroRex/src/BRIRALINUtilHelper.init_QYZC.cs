/*
 * Reads the list under "data" from the raw value and adds one arbitration record to the given
 * enterprise for each entry whose datatype is "2". Entries of any other type are skipped, and any
 * failure is logged and then passed back up to the caller.
 */
using TORVIVO.CompanyPkg;
using TORVIVO.Framework;
using System;
using System.Security.Cryptography;

namespace TORVIVO.Bidder.AlroRex
{
    public partial class BRIRALINUtilHelper
    {
        /// <summary>
        ///  企业诉讼仲裁  
        /// </summary>
        private void init_QYZC(QYK企业 qyInfo, string value)
        {
            try
            {
                var enterpriselitigations = GetdataFromInfos(value, "data");
                ////诉讼仲裁
                if (enterpriselitigations==null)
                {
                    // A null list means there is nothing to add, so qyInfo is returned unchanged.
                    return;
                }
                foreach (var item in enterpriselitigations)
                {
                    // A missing datatype becomes an empty string, which is not "2", so that entry
                    // is skipped.
                    var datatype = (string)(item["datatype"] == null ? "" : item["datatype"].ToString());
                    if (datatype == "2")///// 仲裁
                    {
                        QYK企业仲裁 sujir = new QYK企业仲裁();
                        sujir.发生日期 = item["occurrencetime"] == null ? "" : item["occurrencetime"].ToString();
                        sujir.仲裁内容 = item["content"] == null ? "" : item["content"].ToString();
                        sujir.获取地址 = item["attachedurl"] == null ? "" : item["attachedurl"].ToString();
                        sujir.是否选中 = new g7bool(false);
                        sujir.是否选中.Edit = new g7bool(true);
                        sujir.原始数据 = null == item["subjectmata"] ? "" : item["subjectmata"].ToString();
                        // The key joins occurrence time and URL with "-", so two entries that
                        // share both get the same key; if both are missing, the input is just "-".
                        sujir.唯一标识 = MD5Helper.CreateMD5Hash(sujir.发生日期 + "-" + sujir.获取地址);
                        qyInfo.企业仲裁.Add(sujir);
                    }
                }
            }
            catch (Exception ex)
            {
                // The error is logged before it is rethrown, so it is recorded even if the caller
                // swallows it.
                ServiceManager.LogError("解析诉讼仲裁EnterpriseLitigations失败：", ex);
                throw ex;
            }
        }
    }
}
