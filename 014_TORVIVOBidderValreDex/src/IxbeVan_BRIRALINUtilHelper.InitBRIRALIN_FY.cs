/*
 * Builds a one-item collection holding a material record for the company in qyInfo, with
 * attachments copied from its 企业资质 entries whose 序号 is "02".
 */
using System;
using TORVIVO.CompanyPkg;
using TORVIVO.Framework;

namespace TORVIVO.Bidder.ValreDex
{
    public partial class IxbeVan_BRIRALINUtilHelper
    {
        private G7BRIRALINCollection<QYK其他投标用证明材料> InitBRIRALIN_FY(QYK企业 qyInfo)
        {
            var qyksc = new G7BRIRALINCollection<QYK其他投标用证明材料>();

            try
            {
                var briralin = new QYK其他投标用证明材料();
                briralin.唯一标识 = qyInfo.唯一标识;
                briralin.材料名称 = "法定代表人身份证";
                briralin.所在单位 = qyInfo.企业名称;
                briralin.是否选中 = new g7bool(false);
                foreach (var item in qyInfo.企业资质)
                {
                    // Only entries whose 序号 equals "02" are copied; if none match, the record is
                    // still added with no attachments.
                    if (!String.IsNullOrEmpty(item.序号) && item.序号 == "02")
                    {
                        var briralin1 = new QYK附件();

                        briralin1.材料名称 = item.材料名称;
                        briralin1.获取地址 = item.获取地址;
                        briralin1.唯一标识 = item.唯一标识;
                        briralin1.文件类型 = item.文件类型;
                        briralin1.是否选中 = new g7bool(false);
                        // Selection is editable only when the attachment has a 获取地址; a null or
                        // empty address leaves it locked.
                        briralin1.是否选中.Edit = !string.IsNullOrEmpty(briralin1.获取地址);
                        briralin1.文件ID = item.文件ID;
                        briralin.附件.Add(briralin1);
                    }
                }
                // Added after the loop, so any exception above leaves qyksc empty rather than
                // holding a partial record.
                qyksc.Add(briralin);
            }
            catch (System.Exception ex)
            {
                TORVIVO.Framework.ServiceManager.LogError("企业法人信息失败：" + ex.Message, ex);
            }
            return qyksc;
        }
    }
}
