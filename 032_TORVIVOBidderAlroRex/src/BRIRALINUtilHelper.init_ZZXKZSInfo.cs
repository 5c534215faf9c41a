/*
 * Reads the qualificationlicense list under data from a response string and appends one 企业经营资质
 * record per entry to the given 企业. Each field is copied as a string, the grade is mapped through
 * the 资质等级 lookup, and attachments are added from the entry's URL. Any exception is logged and
 * rethrown, and records added before the failure stay on qyInfo.
 */
using System;
using TORVIVO.CompanyPkg;
using TORVIVO.Framework;

namespace TORVIVO.Bidder.AlroRex
{
    public partial class BRIRALINUtilHelper
    {
        #region 经营资质
        private void init_ZZXKZSInfo(QYK企业 qyInfo, string value)
        {
            try
            {
                dynamic objInfo = GetdataFromInfos(value, "data", "qualificationlicense");
                if (objInfo != null)
                {
                    foreach (var jtem in objInfo)
                    {
                        QYK企业经营资质 modelInfo = new QYK企业经营资质();
                        // A null field becomes an empty string, so ToString is never called on
                        // null.
                        modelInfo.材料名称 = jtem["certificatename"] == null ? "" : jtem["certificatename"].ToString();
                        modelInfo.材料编码 = jtem["certificatenumber"] == null ? "" : jtem["certificatenumber"].ToString();
                        modelInfo.资质证书名称 = jtem["certificatename"] == null ? "" : jtem["certificatename"].ToString();
                        modelInfo.资质证书编号 = jtem["certificatenumber"] == null ? "" : jtem["certificatenumber"].ToString();
                        modelInfo.资质证书等级 = GetTypeValueByKey("资质等级", jtem["grade"] == null ? "" : jtem["grade"].ToString());
                        modelInfo.有效期 = jtem["periodvalidity"] == null ? "" : jtem["periodvalidity"].ToString();
                        modelInfo.发证机关 = jtem["issuingauthority"] == null ? "" : jtem["issuingauthority"].ToString();
                        modelInfo.获取地址 = jtem["attachedurl"] == null ? "" : jtem["attachedurl"].ToString();
                        // Selection starts false, with Edit set to true.
                        modelInfo.是否选中 = new g7bool(false);
                        modelInfo.是否选中.Edit = true;
                        modelInfo.原始数据 = jtem["subjectmata"] == null ? "" : jtem["subjectmata"].ToString();
                        // The identifier hashes certificate number plus URL, so two entries with
                        // equal number and URL get the same value.
                        modelInfo.唯一标识 = MD5Helper.CreateMD5Hash(modelInfo.资质证书编号 + modelInfo.获取地址);
                        SetFJInfoByUrl(modelInfo.附件列表, modelInfo.获取地址, "附件");
                        qyInfo.企业经营资质.Add(modelInfo);
                    }
                }
            }
            catch (Exception ex)
            {
                ServiceManager.LogError("解析资质许可证qualificationlicense失败：", ex);
                throw ex;
            }
        }
        #endregion
    }
}
