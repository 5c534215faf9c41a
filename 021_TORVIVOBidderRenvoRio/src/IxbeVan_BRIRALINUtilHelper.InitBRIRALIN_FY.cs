/*
 * Builds a one-item list of bid proof material for the company's legal representative ID,
 * attaching each company qualification record numbered "02" as a file. On an exception it logs the
 * error and returns the list, which is empty if the failure came before the item was added.
 */
using System;
using TORVIVO.CompanyPkg;
using TORVIVO.Framework;

namespace TORVIVO.Bidder.RenvoRio
{
    public partial class IxbeVan_BRIRALINUtilHelper
    {
        //其他投标用证明材料
        private G7BRIRALINCollection<QYK其他投标用证明材料> InitBRIRALIN_FY(QYK企业 qyInfo)
        {
            G7BRIRALINCollection<QYK其他投标用证明材料> collQT = new G7BRIRALINCollection<QYK其他投标用证明材料>();
            try
            {
                QYK其他投标用证明材料 newItem1 = new QYK其他投标用证明材料();
                newItem1.唯一标识 = qyInfo.唯一标识;
                newItem1.材料名称 = "法定代表人身份证";
                newItem1.所在单位 = qyInfo.企业名称;
                newItem1.是否选中 = new g7bool(false);
                foreach (QYK企业资质 item in qyInfo.企业资质)
                {
                    // Only records whose 序号 is exactly "02" are copied; any other or empty number
                    // is skipped.
                    if (!string.IsNullOrEmpty(item.序号) && item.序号 == "02")
                    {
                        QYK附件 fj = new QYK附件();
                        fj.材料名称 = item.材料名称;
                        fj.获取地址 = item.获取地址;
                        fj.唯一标识 = item.唯一标识;
                        fj.文件类型 = item.文件类型;
                        fj.是否选中 = new g7bool(false);
                        // The attachment can be ticked only when it has a 获取地址.
                        fj.是否选中.Edit = !string.IsNullOrEmpty(fj.获取地址);
                        fj.文件ID = item.文件ID;
                        newItem1.附件.Add(fj);
                    }
                }
                // The item is added even when no record matched, leaving it with no attachments.
                collQT.Add(newItem1);
            }
            catch (Exception ex)
            {
                ServiceManager.LogError("企业法人信息失败：" + ex.Message, ex);
            }
            return collQT;
        }
    }
}
