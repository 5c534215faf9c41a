/*
 * Merges two QYK企业 records section by section, calling MergeBRIRALIN_SelectedItem on each
 * collection of sourceBRIRALIN and passing the matching collection of destBRIRALIN. For sections
 * whose entries carry their own collections, a second step pairs source and destination entries by
 * 唯一标识 and runs the same merge on each pair's nested collections. Attachment-bearing sections
 * merge only 附件 per pair. Person sections merge eleven nested collections per pair. No state is
 * kept between calls apart from the two arguments, and destBRIRALIN is returned.
 */
using TORVIVO.CompanyPkg;
using System.Linq;

namespace TORVIVO.Bidder.AlroRex
{
    public partial class BRIRALINUtilHelper
    {
        //source覆盖已匹配的导入dest
        public QYK企业 MergeBRIRALINItem(QYK企业 sourceBRIRALIN,QYK企业 destBRIRALIN)
        {
            // Each call uses the sourceBRIRALIN section as the receiver and the destBRIRALIN
            // section as the argument, and every call in this method keeps that orientation.
            // Nothing checks for null first, so a null sourceBRIRALIN or destBRIRALIN throws
            // NullReferenceException at this first member access.
            sourceBRIRALIN.基本证件.MergeBRIRALIN_SelectedItem(destBRIRALIN.基本证件);
            // This section and the others through 企业其他材料 get only the list-level call. No entry
            // pairing by 唯一标识 follows for them, so nothing here merges collections inside their
            // entries.
            sourceBRIRALIN.企业资质.MergeBRIRALIN_SelectedItem(destBRIRALIN.企业资质);
            sourceBRIRALIN.企业经营资质.MergeBRIRALIN_SelectedItem(destBRIRALIN.企业经营资质);
            sourceBRIRALIN.安全生产考核合格证列表.MergeBRIRALIN_SelectedItem(destBRIRALIN.安全生产考核合格证列表);
            sourceBRIRALIN.管理体系认证.MergeBRIRALIN_SelectedItem(destBRIRALIN.管理体系认证);
            sourceBRIRALIN.安全生产考核合格证列表.MergeBRIRALIN_SelectedItem(destBRIRALIN.安全生产考核合格证列表);
            sourceBRIRALIN.工程获奖.MergeBRIRALIN_SelectedItem(destBRIRALIN.工程获奖);
            sourceBRIRALIN.企业诉讼.MergeBRIRALIN_SelectedItem(destBRIRALIN.企业诉讼);
            sourceBRIRALIN.企业仲裁.MergeBRIRALIN_SelectedItem(destBRIRALIN.企业仲裁);
            sourceBRIRALIN.企业其他材料.MergeBRIRALIN_SelectedItem(destBRIRALIN.企业其他材料);
            // 财务状况 is the first section handled in two steps: a list-level call, then a per-entry
            // loop.
            sourceBRIRALIN.财务状况.MergeBRIRALIN_SelectedItem(destBRIRALIN.财务状况);
            // The item-level merge runs only after the whole list has been merged. The loop then
            // walks sourceBRIRALIN's list as it stands after that call, so it must stay below the list
            // merge.
            foreach (var item in sourceBRIRALIN.财务状况)
            {
                // Items are paired by 唯一标识 alone. If destBRIRALIN holds the same 唯一标识 twice, only the
                // first one receives the attachment merge. If sourceBRIRALIN holds it twice, both
                // source items are merged against that same destination item.
                var destItem = destBRIRALIN.财务状况.FirstOrDefault(p => p.唯一标识 == item.唯一标识);
                // A source item whose 唯一标识 has no counterpart in destBRIRALIN is skipped here, so its
                // attachments are not merged at this level.
                if (destItem != null)
                {
                    // Only 附件 is merged for a 财务状况 pair. For example, with source ids A and B and
                    // destination ids B and C, A is skipped and B's 附件 merges with the destination
                    // B's 附件. C is never visited, because the loop walks the source list only.
                    item.附件.MergeBRIRALIN_SelectedItem(destItem.附件);
                }
            }
            // 企业业绩 follows the same two-step pattern as 财务状况, with the list-level call placed
            // before its loop.
            sourceBRIRALIN.企业业绩.MergeBRIRALIN_SelectedItem(destBRIRALIN.企业业绩);
            foreach (var item in sourceBRIRALIN.企业业绩)
            {
                // The lookup is a linear FirstOrDefault for each source entry, so the cost grows
                // with the product of both list lengths. For example, 200 entries on each side
                // means up to 40,000 comparisons. It reads destBRIRALIN's list as it stands after
                // the list-level call above.
                var destItem = destBRIRALIN.企业业绩.FirstOrDefault(p => p.唯一标识 == item.唯一标识);
                if (destItem != null)
                {
                    item.附件.MergeBRIRALIN_SelectedItem(destItem.附件);
                }
            }
            // 项目负责人 starts six person sections, running through 授权委托人, that share one body of
            // eleven nested merges. A nested collection added to person entries has to be added to
            // all six blocks to be merged everywhere.
            sourceBRIRALIN.项目负责人.MergeBRIRALIN_SelectedItem(destBRIRALIN.项目负责人);
            foreach (var item in sourceBRIRALIN.项目负责人)
            {
                var destItem = destBRIRALIN.项目负责人.FirstOrDefault(p => p.唯一标识 == item.唯一标识);
                if (destItem != null)
                {
                    // A paired person gets all eleven nested merges, each with the source entry's
                    // collection as receiver and the destination entry's as argument. A source
                    // person with no matching 唯一标识 gets none of them.
                    item.基本证件.MergeBRIRALIN_SelectedItem(destItem.基本证件);
                    item.业绩情况.MergeBRIRALIN_SelectedItem(destItem.业绩情况);
                    item.资质情况.MergeBRIRALIN_SelectedItem(destItem.资质情况);
                    item.获奖情况.MergeBRIRALIN_SelectedItem(destItem.获奖情况);
                    item.职业岗位资格.MergeBRIRALIN_SelectedItem(destItem.职业岗位资格);
                    item.施工现场管理人员.MergeBRIRALIN_SelectedItem(destItem.施工现场管理人员);
                    item.专业技术职称.MergeBRIRALIN_SelectedItem(destItem.专业技术职称);
                    item.注册执业资格.MergeBRIRALIN_SelectedItem(destItem.注册执业资格);
                    item.荣誉表彰.MergeBRIRALIN_SelectedItem(destItem.荣誉表彰);
                    item.特种作业资格.MergeBRIRALIN_SelectedItem(destItem.特种作业资格);
                    item.社保信息.MergeBRIRALIN_SelectedItem(destItem.社保信息);
                }
            }
            // 项目管理人员 repeats the person pattern exactly, pairing its entries by 唯一标识 within this
            // section only.
            sourceBRIRALIN.项目管理人员.MergeBRIRALIN_SelectedItem(destBRIRALIN.项目管理人员);
            foreach (var item in sourceBRIRALIN.项目管理人员)
            {
                var destItem = destBRIRALIN.项目管理人员.FirstOrDefault(p => p.唯一标识 == item.唯一标识);
                if (destItem != null)
                {
                    // These eleven calls match the 项目负责人 block one for one and in the same order.
                    item.基本证件.MergeBRIRALIN_SelectedItem(destItem.基本证件);
                    item.业绩情况.MergeBRIRALIN_SelectedItem(destItem.业绩情况);
                    item.资质情况.MergeBRIRALIN_SelectedItem(destItem.资质情况);
                    item.获奖情况.MergeBRIRALIN_SelectedItem(destItem.获奖情况);
                    item.职业岗位资格.MergeBRIRALIN_SelectedItem(destItem.职业岗位资格);
                    item.施工现场管理人员.MergeBRIRALIN_SelectedItem(destItem.施工现场管理人员);
                    item.专业技术职称.MergeBRIRALIN_SelectedItem(destItem.专业技术职称);
                    item.注册执业资格.MergeBRIRALIN_SelectedItem(destItem.注册执业资格);
                    item.荣誉表彰.MergeBRIRALIN_SelectedItem(destItem.荣誉表彰);
                    item.特种作业资格.MergeBRIRALIN_SelectedItem(destItem.特种作业资格);
                    item.社保信息.MergeBRIRALIN_SelectedItem(destItem.社保信息);
                }
            }
            // 设计负责人列表 is the third person section and is handled the same way as the two before
            // it.
            sourceBRIRALIN.设计负责人列表.MergeBRIRALIN_SelectedItem(destBRIRALIN.设计负责人列表);
            foreach (var item in sourceBRIRALIN.设计负责人列表)
            {
                var destItem = destBRIRALIN.设计负责人列表.FirstOrDefault(p => p.唯一标识 == item.唯一标识);
                if (destItem != null)
                {
                    item.基本证件.MergeBRIRALIN_SelectedItem(destItem.基本证件);
                    item.业绩情况.MergeBRIRALIN_SelectedItem(destItem.业绩情况);
                    item.资质情况.MergeBRIRALIN_SelectedItem(destItem.资质情况);
                    item.获奖情况.MergeBRIRALIN_SelectedItem(destItem.获奖情况);
                    item.职业岗位资格.MergeBRIRALIN_SelectedItem(destItem.职业岗位资格);
                    item.施工现场管理人员.MergeBRIRALIN_SelectedItem(destItem.施工现场管理人员);
                    item.专业技术职称.MergeBRIRALIN_SelectedItem(destItem.专业技术职称);
                    item.注册执业资格.MergeBRIRALIN_SelectedItem(destItem.注册执业资格);
                    item.荣誉表彰.MergeBRIRALIN_SelectedItem(destItem.荣誉表彰);
                    item.特种作业资格.MergeBRIRALIN_SelectedItem(destItem.特种作业资格);
                    item.社保信息.MergeBRIRALIN_SelectedItem(destItem.社保信息);
                }
            }
            // 施工负责人列表 is the fourth person section. Its lookup searches only destBRIRALIN.施工负责人列表,
            // so the same 唯一标识 in another person section is never matched here.
            sourceBRIRALIN.施工负责人列表.MergeBRIRALIN_SelectedItem(destBRIRALIN.施工负责人列表);
            foreach (var item in sourceBRIRALIN.施工负责人列表)
            {
                var destItem = destBRIRALIN.施工负责人列表.FirstOrDefault(p => p.唯一标识 == item.唯一标识);
                if (destItem != null)
                {
                    item.基本证件.MergeBRIRALIN_SelectedItem(destItem.基本证件);
                    item.业绩情况.MergeBRIRALIN_SelectedItem(destItem.业绩情况);
                    item.资质情况.MergeBRIRALIN_SelectedItem(destItem.资质情况);
                    item.获奖情况.MergeBRIRALIN_SelectedItem(destItem.获奖情况);
                    item.职业岗位资格.MergeBRIRALIN_SelectedItem(destItem.职业岗位资格);
                    item.施工现场管理人员.MergeBRIRALIN_SelectedItem(destItem.施工现场管理人员);
                    item.专业技术职称.MergeBRIRALIN_SelectedItem(destItem.专业技术职称);
                    item.注册执业资格.MergeBRIRALIN_SelectedItem(destItem.注册执业资格);
                    item.荣誉表彰.MergeBRIRALIN_SelectedItem(destItem.荣誉表彰);
                    item.特种作业资格.MergeBRIRALIN_SelectedItem(destItem.特种作业资格);
                    item.社保信息.MergeBRIRALIN_SelectedItem(destItem.社保信息);
                }
            }
            // 采购负责人列表 is the fifth person section, with the same eleven nested merges per pair.
            sourceBRIRALIN.采购负责人列表.MergeBRIRALIN_SelectedItem(destBRIRALIN.采购负责人列表);
            foreach (var item in sourceBRIRALIN.采购负责人列表)
            {
                var destItem = destBRIRALIN.采购负责人列表.FirstOrDefault(p => p.唯一标识 == item.唯一标识);
                if (destItem != null)
                {
                    item.基本证件.MergeBRIRALIN_SelectedItem(destItem.基本证件);
                    item.业绩情况.MergeBRIRALIN_SelectedItem(destItem.业绩情况);
                    item.资质情况.MergeBRIRALIN_SelectedItem(destItem.资质情况);
                    item.获奖情况.MergeBRIRALIN_SelectedItem(destItem.获奖情况);
                    item.职业岗位资格.MergeBRIRALIN_SelectedItem(destItem.职业岗位资格);
                    item.施工现场管理人员.MergeBRIRALIN_SelectedItem(destItem.施工现场管理人员);
                    item.专业技术职称.MergeBRIRALIN_SelectedItem(destItem.专业技术职称);
                    item.注册执业资格.MergeBRIRALIN_SelectedItem(destItem.注册执业资格);
                    item.荣誉表彰.MergeBRIRALIN_SelectedItem(destItem.荣誉表彰);
                    item.特种作业资格.MergeBRIRALIN_SelectedItem(destItem.特种作业资格);
                    item.社保信息.MergeBRIRALIN_SelectedItem(destItem.社保信息);
                }
            }
            // 授权委托人 is the last person section. After it, the method returns to attachment-only or
            // list-only sections.
            sourceBRIRALIN.授权委托人.MergeBRIRALIN_SelectedItem(destBRIRALIN.授权委托人);
            foreach (var item in sourceBRIRALIN.授权委托人)
            {
                var destItem = destBRIRALIN.授权委托人.FirstOrDefault(p => p.唯一标识 == item.唯一标识);
                if (destItem != null)
                {
                    item.基本证件.MergeBRIRALIN_SelectedItem(destItem.基本证件);
                    item.业绩情况.MergeBRIRALIN_SelectedItem(destItem.业绩情况);
                    item.资质情况.MergeBRIRALIN_SelectedItem(destItem.资质情况);
                    item.获奖情况.MergeBRIRALIN_SelectedItem(destItem.获奖情况);
                    item.职业岗位资格.MergeBRIRALIN_SelectedItem(destItem.职业岗位资格);
                    item.施工现场管理人员.MergeBRIRALIN_SelectedItem(destItem.施工现场管理人员);
                    item.专业技术职称.MergeBRIRALIN_SelectedItem(destItem.专业技术职称);
                    item.注册执业资格.MergeBRIRALIN_SelectedItem(destItem.注册执业资格);
                    item.荣誉表彰.MergeBRIRALIN_SelectedItem(destItem.荣誉表彰);
                    item.特种作业资格.MergeBRIRALIN_SelectedItem(destItem.特种作业资格);
                    item.社保信息.MergeBRIRALIN_SelectedItem(destItem.社保信息);
                }
            }
            // 正在施工项目和新承接项目情况 goes back to the 财务状况 pattern, where each pair merges only its 附件.
            sourceBRIRALIN.正在施工项目和新承接项目情况.MergeBRIRALIN_SelectedItem(destBRIRALIN.正在施工项目和新承接项目情况);
            foreach (var item in sourceBRIRALIN.正在施工项目和新承接项目情况)
            {
                var destItem = destBRIRALIN.正在施工项目和新承接项目情况.FirstOrDefault(p => p.唯一标识 == item.唯一标识);
                if (destItem != null)
                {
                    item.附件.MergeBRIRALIN_SelectedItem(destItem.附件);
                }
            }
            // 企业信誉 and 诉讼仲裁 get only the list-level call, like the sections at the top of the
            // method.
            sourceBRIRALIN.企业信誉.MergeBRIRALIN_SelectedItem(destBRIRALIN.企业信誉);
            sourceBRIRALIN.诉讼仲裁.MergeBRIRALIN_SelectedItem(destBRIRALIN.诉讼仲裁);
            // 各类证书列表 uses the attachment pattern. A source entry whose 唯一标识 is missing from
            // destBRIRALIN keeps its 附件 untouched by this loop.
            sourceBRIRALIN.各类证书列表.MergeBRIRALIN_SelectedItem(destBRIRALIN.各类证书列表);
            foreach (var item in sourceBRIRALIN.各类证书列表)
            {
                var destItem = destBRIRALIN.各类证书列表.FirstOrDefault(p => p.唯一标识 == item.唯一标识);
                if (destItem != null)
                {
                    item.附件.MergeBRIRALIN_SelectedItem(destItem.附件);
                }
            }
            // 其他投标用证明材料 is paired and merged the same way, one 附件 merge per matched entry.
            sourceBRIRALIN.其他投标用证明材料.MergeBRIRALIN_SelectedItem(destBRIRALIN.其他投标用证明材料);
            foreach (var item in sourceBRIRALIN.其他投标用证明材料)
            {
                var destItem = destBRIRALIN.其他投标用证明材料.FirstOrDefault(p => p.唯一标识 == item.唯一标识);
                if (destItem != null)
                {
                    item.附件.MergeBRIRALIN_SelectedItem(destItem.附件);
                }
            }
            // 法人信息列表 is the last section merged. It uses the attachment pattern before the method
            // returns.
            sourceBRIRALIN.法人信息列表.MergeBRIRALIN_SelectedItem(destBRIRALIN.法人信息列表);
            foreach (var item in sourceBRIRALIN.法人信息列表)
            {
                var destItem = destBRIRALIN.法人信息列表.FirstOrDefault(p => p.唯一标识 == item.唯一标识);
                if (destItem != null)
                {
                    // When sourceBRIRALIN holds duplicate 唯一标识 values here, each duplicate's 附件 is
                    // merged against the same first matching destination entry.
                    item.附件.MergeBRIRALIN_SelectedItem(destItem.附件);
                }
            }
            // The caller gets destBRIRALIN back, not sourceBRIRALIN. Anything the merge calls change only on
            // sourceBRIRALIN or its children shows up in the result only where those objects are also
            // reachable from destBRIRALIN.
            return destBRIRALIN;
        }
    }

}
