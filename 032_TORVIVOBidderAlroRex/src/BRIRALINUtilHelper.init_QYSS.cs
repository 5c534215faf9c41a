/*
 * Reads the "data" array from a litigation payload and adds one litigation entry to the company's
 * list for each element whose datatype is "1". Missing fields become empty strings, and each entry
 * gets an MD5-based identifier.
 */
using System;
using System.Web;
using TORVIVO.CompanyPkg;
using TORVIVO.Framework;
using Microsoft.Win32;
using System.Security.Cryptography;
using TORVIVO.ComnBidderV5;
namespace TORVIVO.Bidder.AlroRex
{
    public partial class BRIRALINUtilHelper
    {
        #region 解析诉讼仲裁
        private void init_QYSS( QYK企业 qyInfo, string value)
        {
            try
            {
                dynamic data = GetdataFromInfos(value, "data");
                // Without a data section, the company's litigation list is left as it was.
                if (data == null)
                    return;  
                       

                foreach (var r in data)
                {
                    string datatype = r["datatype"] == null ? "" : r["datatype"].ToString();
                    // Elements with any other datatype, or with none, are skipped.
                    if (datatype == "1")
                    {
                        QYK企业诉讼 tem = new QYK企业诉讼();

                        tem.发生日期 = r["occurrencetime"] == null ? "" : r["occurrencetime"].ToString();
                        tem.诉讼内容 = r["content"] == null ? "" : r["content"].ToString();
                        tem.获取地址 = r["attachedurl"] == null ? "" : r["attachedurl"].ToString();
                        tem.是否选中 = new g7bool(false);
                        tem.是否选中.Edit = true;
                        tem.原始数据 = null == r["subjectmata"] ? "" : r["subjectmata"].ToString();

                        // Two entries with the same date and URL get the same identifier, even if
                        // their content differs.
                        tem.唯一标识 = MD5Helper.CreateMD5Hash(tem.发生日期 + "-" + tem.获取地址);
                        qyInfo.企业诉讼.Add(tem);
                    }
                }

                return;               
            }
            catch (Exception e)
            {
                ServiceManager.LogError("解析诉讼仲裁EnterpriseLitigations失败：",e);
                // Entries added before the error stay in the list when the exception is rethrown.
                throw e;
            }
        }
        #endregion
    }
}
