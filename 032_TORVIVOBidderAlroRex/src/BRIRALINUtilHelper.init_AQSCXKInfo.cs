/*
 * Turns the safety production licence entries found under data and safetyproductionlicense in the
 * given value into certificate records on the company object. Each entry's string fields are
 * copied, with an empty string for any missing key. A unique ID is built by hashing the
 * certificate number joined with the source URL, and the attachment is loaded from that URL before
 * the record is added.
 */
namespace TORVIVO.Bidder.AlroRex
{
    using System;
    using TORVIVO.CompanyPkg;
    using TORVIVO.Framework;

    public partial class BRIRALINUtilHelper
    {
        private void init_AQSCXKInfo(QYK企业 qyInfo, string value)
        {
            try
            {
                dynamic objDataString = GetdataFromInfos(value, "data", "safetyproductionlicense");
                // With no entries, the method returns and the company's list is left as it was.
                if (objDataString == null)
                {
                    return;
                }

                // Items are dynamic, so each key lookup is resolved at run time.
                foreach (var item in objDataString)
                {
                    //安全生产考核合格证
                    QYK安全生产考核合格证 aqscxk = new QYK安全生产考核合格证();

                    // 证书企业名称
                    aqscxk.证书企业名称 = item["unitname"] != null ? item["unitname"].ToString() : "";

                    // 证书名称
                    aqscxk.证书名称 = item["certificatename"] != null ? item["certificatename"].ToString() : "";

                    // 证书编号
                    aqscxk.证书编号 = item["certificatenumber"] != null ? item["certificatenumber"].ToString() : "";

                    // 发证机关
                    aqscxk.发证机关 = item["issuingauthority"] != null ? item["issuingauthority"].ToString() : "";

                    // 主要负责人
                    aqscxk.主要负责人 = item["principal"] != null ? item["principal"].ToString() : "";

                    // 有效期至
                    aqscxk.有效期至 = item["periodvalidity"] != null ? item["periodvalidity"].ToString() : "";

                    // 许可范围
                    aqscxk.许可范围 = item["range"] != null ? item["range"].ToString() : "";

                    // 获取地址
                    aqscxk.获取地址 = item["attachedurl"] != null ? item["attachedurl"].ToString() : "";

                    // 是否选中
                    aqscxk.是否选中 = new g7bool(false);
                    aqscxk.是否选中.Edit = (bool)new g7bool(true);

                    // 原始数据
                    aqscxk.原始数据 = item["subjectmata"] != null ? item["subjectmata"].ToString() : "";

                    // 唯一标识
                    aqscxk.唯一标识 = MD5Helper.CreateMD5Hash(aqscxk.证书编号 + aqscxk.获取地址);

                    //附件
                    SetFJInfoByUrl(aqscxk.附件, aqscxk.获取地址, "附件");

                    // Records are appended to whatever the list already holds, and matching IDs
                    // are not filtered out.
                    qyInfo.安全生产考核合格证列表.Add(aqscxk);
                }
            }
            catch (Exception ex)
            {
                // A failure on any item is logged and rethrown, which skips the remaining items
                // while those already added stay in the list.
                ServiceManager.LogError("解析安全生产许可safetyproductionlicense失败：", ex);
                throw ex;
            }
        }
    }
}
