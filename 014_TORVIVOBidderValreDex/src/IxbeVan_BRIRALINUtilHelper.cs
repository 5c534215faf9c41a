/*
 * Reconciles two copies of a company profile by walking its collections in a fixed order. For each
 * collection it calls MergeBRIRALIN_SelectedItem on the source collection, passing the matching
 * destination collection. Collections whose items hold nested lists then get a second pass. Source
 * and destination items are paired by 唯一标识 and the same call is repeated on each nested list: nine
 * personnel lists with four nested lists each, and seven lists with one attachment list each. The
 * constructor assigns _TypeDatas from InitDatas once. MergeBRIRALINItem reads none of the three
 * properties, so the helper's state and the merge stay independent.
 */
using TORVIVO.CompanyPkg;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TORVIVO.Bidder.ValreDex
{
    public partial class IxbeVan_BRIRALINUtilHelper
    {
        public String DanWeiGuid { get; set; }
        public String Node_DanWeiType { get; set; }
        /// <summary>
        /// Keyed lists of IxbeVanDataTypes. The setter is public, so a caller can replace the table
        /// the constructor built, and after that every reader sees the replacement.
        /// </summary>
        public Dictionary<String, List<IxbeVanDataTypes>> _TypeDatas { get; set; }
        public IxbeVan_BRIRALINUtilHelper()
            : base()
        {
            // Assigning here means every instance has _TypeDatas set from InitDatas before any
            // caller code can read it.
            _TypeDatas = InitDatas();

        }

        /// <summary>
        /// Reconciles two loaded copies of the same company profile. Every merge call below is made
        /// on a sourceBRIRALIN collection, with the matching destBRIRALIN collection as its argument. This
        /// method itself never assigns to either object. Neither argument may be null, nor may any
        /// collection it touches, or the first dereference throws.
        /// </summary>
        public QYK企业 MergeBRIRALINItem(QYK企业 sourceBRIRALIN, QYK企业 destBRIRALIN)
        {

            // 企业资质 receives only the collection-level call. No pairing of its items by 唯一标识
            // follows, unlike 企业经营资质 on the next line.
            sourceBRIRALIN.企业资质.MergeBRIRALIN_SelectedItem(destBRIRALIN.企业资质);
            // The collection-level call runs before the item loop below, so the loop enumerates
            // 企业经营资质 as it stands after that call. The same order, collection first and items
            // second, is kept for every later collection.
            sourceBRIRALIN.企业经营资质.MergeBRIRALIN_SelectedItem(destBRIRALIN.企业经营资质);

            //QYK企业经营资质
            foreach (var sorceItem in sourceBRIRALIN.企业经营资质)
            {
                // Items are paired by 唯一标识. FirstOrDefault takes only the first destination item
                // with that value, so a later duplicate in destBRIRALIN is never paired. A source item
                // with no match keeps its nested lists untouched. Items that exist only in destBRIRALIN
                // are never reached by these loops.
                var destItem = destBRIRALIN.企业经营资质.FirstOrDefault(p => p.唯一标识 == sorceItem.唯一标识);
                if (destItem != null)
                {
                    // This type's only nested list is 附件列表. The later attachment-bearing types use
                    // a property named 附件, so copying a loop from one type to another also means
                    // renaming the property.
                    sorceItem.附件列表.MergeBRIRALIN_SelectedItem(destItem.附件列表);
                }
            }

            //人员
            sourceBRIRALIN.项目负责人.MergeBRIRALIN_SelectedItem(destBRIRALIN.项目负责人);
            // Each pass searches the whole destination list once for every source item, so cost
            // grows with the product of the two sizes. For example, 10 source and 10 destination
            // people take up to 100 comparisons of 唯一标识.
            foreach (var sorceItem in sourceBRIRALIN.项目负责人)
            {
                var destItem = destBRIRALIN.项目负责人.FirstOrDefault(p => p.唯一标识 == sorceItem.唯一标识);
                if (destItem != null)
                {
                    // The four nested lists are merged in the same order in all nine personnel
                    // blocks. A person found in both copies gets all four calls; a person found
                    // only in the source gets none.
                    sorceItem.基本证件.MergeBRIRALIN_SelectedItem(destItem.基本证件);
                    sorceItem.业绩情况.MergeBRIRALIN_SelectedItem(destItem.业绩情况);
                    sorceItem.资质情况.MergeBRIRALIN_SelectedItem(destItem.资质情况);
                    sorceItem.获奖情况.MergeBRIRALIN_SelectedItem(destItem.获奖情况);
                }
            }
            //授权委托人
            sourceBRIRALIN.授权委托人.MergeBRIRALIN_SelectedItem(destBRIRALIN.授权委托人);
            // Same shape as the 项目负责人 block: the collection-level call first, then the four nested
            // lists of each person matched by 唯一标识.
            foreach (var sorceItem in sourceBRIRALIN.授权委托人)
            {
                var destItem = destBRIRALIN.授权委托人.FirstOrDefault(p => p.唯一标识 == sorceItem.唯一标识);
                if (destItem != null)
                {
                    sorceItem.基本证件.MergeBRIRALIN_SelectedItem(destItem.基本证件);
                    sorceItem.业绩情况.MergeBRIRALIN_SelectedItem(destItem.业绩情况);
                    sorceItem.资质情况.MergeBRIRALIN_SelectedItem(destItem.资质情况);
                    sorceItem.获奖情况.MergeBRIRALIN_SelectedItem(destItem.获奖情况);
                }
            }

            // The blocks from 项目管理人员 through 项目总工列表 repeat this pattern unchanged apart from the
            // collection name. A new nested list on the personnel type has to be added to all nine
            // blocks to be merged everywhere.
            sourceBRIRALIN.项目管理人员.MergeBRIRALIN_SelectedItem(destBRIRALIN.项目管理人员);
            foreach (var sorceItem in sourceBRIRALIN.项目管理人员)
            {
                var destItem = destBRIRALIN.项目管理人员.FirstOrDefault(p => p.唯一标识 == sorceItem.唯一标识);
                if (destItem != null)
                {
                    sorceItem.基本证件.MergeBRIRALIN_SelectedItem(destItem.基本证件);
                    sorceItem.业绩情况.MergeBRIRALIN_SelectedItem(destItem.业绩情况);
                    sorceItem.资质情况.MergeBRIRALIN_SelectedItem(destItem.资质情况);
                    sorceItem.获奖情况.MergeBRIRALIN_SelectedItem(destItem.获奖情况);
                }
            }
            sourceBRIRALIN.施工总承包项目经理列表.MergeBRIRALIN_SelectedItem(destBRIRALIN.施工总承包项目经理列表);
            foreach (var sorceItem in sourceBRIRALIN.施工总承包项目经理列表)
            {
                var destItem = destBRIRALIN.施工总承包项目经理列表.FirstOrDefault(p => p.唯一标识 == sorceItem.唯一标识);
                if (destItem != null)
                {
                    sorceItem.基本证件.MergeBRIRALIN_SelectedItem(destItem.基本证件);
                    sorceItem.业绩情况.MergeBRIRALIN_SelectedItem(destItem.业绩情况);
                    sorceItem.资质情况.MergeBRIRALIN_SelectedItem(destItem.资质情况);
                    sorceItem.获奖情况.MergeBRIRALIN_SelectedItem(destItem.获奖情况);
                }
            }

            sourceBRIRALIN.设计负责人列表.MergeBRIRALIN_SelectedItem(destBRIRALIN.设计负责人列表);
            foreach (var sorceItem in sourceBRIRALIN.设计负责人列表)
            {
                var destItem = destBRIRALIN.设计负责人列表.FirstOrDefault(p => p.唯一标识 == sorceItem.唯一标识);
                if (destItem != null)
                {
                    sorceItem.基本证件.MergeBRIRALIN_SelectedItem(destItem.基本证件);
                    sorceItem.业绩情况.MergeBRIRALIN_SelectedItem(destItem.业绩情况);
                    sorceItem.资质情况.MergeBRIRALIN_SelectedItem(destItem.资质情况);
                    sorceItem.获奖情况.MergeBRIRALIN_SelectedItem(destItem.获奖情况);
                }
            }

            sourceBRIRALIN.设计成员列表.MergeBRIRALIN_SelectedItem(destBRIRALIN.设计成员列表);
            foreach (var sorceItem in sourceBRIRALIN.设计成员列表)
            {
                var destItem = destBRIRALIN.设计成员列表.FirstOrDefault(p => p.唯一标识 == sorceItem.唯一标识);
                if (destItem != null)
                {
                    sorceItem.基本证件.MergeBRIRALIN_SelectedItem(destItem.基本证件);
                    sorceItem.业绩情况.MergeBRIRALIN_SelectedItem(destItem.业绩情况);
                    sorceItem.资质情况.MergeBRIRALIN_SelectedItem(destItem.资质情况);
                    sorceItem.获奖情况.MergeBRIRALIN_SelectedItem(destItem.获奖情况);
                }
            }

            sourceBRIRALIN.施工负责人列表.MergeBRIRALIN_SelectedItem(destBRIRALIN.施工负责人列表);
            foreach (var sorceItem in sourceBRIRALIN.施工负责人列表)
            {
                var destItem = destBRIRALIN.施工负责人列表.FirstOrDefault(p => p.唯一标识 == sorceItem.唯一标识);
                if (destItem != null)
                {
                    sorceItem.基本证件.MergeBRIRALIN_SelectedItem(destItem.基本证件);
                    sorceItem.业绩情况.MergeBRIRALIN_SelectedItem(destItem.业绩情况);
                    sorceItem.资质情况.MergeBRIRALIN_SelectedItem(destItem.资质情况);
                    sorceItem.获奖情况.MergeBRIRALIN_SelectedItem(destItem.获奖情况);

                }
            }
            sourceBRIRALIN.施工成员列表.MergeBRIRALIN_SelectedItem(destBRIRALIN.施工成员列表);
            foreach (var sorceItem in sourceBRIRALIN.施工成员列表)
            {
                var destItem = destBRIRALIN.施工成员列表.FirstOrDefault(p => p.唯一标识 == sorceItem.唯一标识);
                if (destItem != null)
                {
                    sorceItem.基本证件.MergeBRIRALIN_SelectedItem(destItem.基本证件);
                    sorceItem.业绩情况.MergeBRIRALIN_SelectedItem(destItem.业绩情况);
                    sorceItem.资质情况.MergeBRIRALIN_SelectedItem(destItem.资质情况);
                    sorceItem.获奖情况.MergeBRIRALIN_SelectedItem(destItem.获奖情况);

                }
            }
            sourceBRIRALIN.项目总工列表.MergeBRIRALIN_SelectedItem(destBRIRALIN.项目总工列表);
            foreach (var sorceItem in sourceBRIRALIN.项目总工列表)
            {
                var destItem = destBRIRALIN.项目总工列表.FirstOrDefault(p => p.唯一标识 == sorceItem.唯一标识);
                if (destItem != null)
                {
                    sorceItem.基本证件.MergeBRIRALIN_SelectedItem(destItem.基本证件);
                    sorceItem.业绩情况.MergeBRIRALIN_SelectedItem(destItem.业绩情况);
                    sorceItem.资质情况.MergeBRIRALIN_SelectedItem(destItem.资质情况);
                    sorceItem.获奖情况.MergeBRIRALIN_SelectedItem(destItem.获奖情况);
                }
            }
            // From here on, each paired item merges one nested list, 附件, instead of the four
            // personnel lists.
            sourceBRIRALIN.正在施工项目和新承接项目情况.MergeBRIRALIN_SelectedItem(destBRIRALIN.正在施工项目和新承接项目情况);
            foreach (var sorceItem in sourceBRIRALIN.正在施工项目和新承接项目情况)
            {
                var destItem = destBRIRALIN.正在施工项目和新承接项目情况.FirstOrDefault(p => p.唯一标识 == sorceItem.唯一标识);
                if (destItem != null)
                {
                    sorceItem.附件.MergeBRIRALIN_SelectedItem(destItem.附件);
                }
            }
            // 企业业绩 follows the same single-attachment shape. Its items are paired only when a
            // destination item carries the same 唯一标识.
            sourceBRIRALIN.企业业绩.MergeBRIRALIN_SelectedItem(destBRIRALIN.企业业绩);
            foreach (var sorceItem in sourceBRIRALIN.企业业绩)
            {
                var destItem = destBRIRALIN.企业业绩.FirstOrDefault(p => p.唯一标识 == sorceItem.唯一标识);
                if (destItem != null)
                {
                    sorceItem.附件.MergeBRIRALIN_SelectedItem(destItem.附件);
                }
            }
            // 财务状况 entries are handled like 企业业绩: a collection-level call, then 附件 for each
            // matched entry.
            sourceBRIRALIN.财务状况.MergeBRIRALIN_SelectedItem(destBRIRALIN.财务状况);
            foreach (var sorceItem in sourceBRIRALIN.财务状况)
            {
                var destItem = destBRIRALIN.财务状况.FirstOrDefault(p => p.唯一标识 == sorceItem.唯一标识);
                if (destItem != null)
                {
                    sorceItem.附件.MergeBRIRALIN_SelectedItem(destItem.附件);
                }
            }

            // 企业信誉 and 诉讼仲裁 get only the collection-level call, like 企业资质, so their items are
            // never paired by 唯一标识 and no nested list of theirs is merged here.
            sourceBRIRALIN.企业信誉.MergeBRIRALIN_SelectedItem(destBRIRALIN.企业信誉);
            sourceBRIRALIN.诉讼仲裁.MergeBRIRALIN_SelectedItem(destBRIRALIN.诉讼仲裁);

            // Certificates return to the pairing pattern, merging 附件 for each source certificate
            // whose 唯一标识 also appears in destBRIRALIN.
            sourceBRIRALIN.各类证书列表.MergeBRIRALIN_SelectedItem(destBRIRALIN.各类证书列表);
            foreach (var sorceItem in sourceBRIRALIN.各类证书列表)
            {
                var destItem = destBRIRALIN.各类证书列表.FirstOrDefault(p => p.唯一标识 == sorceItem.唯一标识);
                if (destItem != null)
                {
                    sorceItem.附件.MergeBRIRALIN_SelectedItem(destItem.附件);
                }
            }

            // Other bid-support materials use the same single-attachment shape as the certificate
            // block above.
            sourceBRIRALIN.其他投标用证明材料.MergeBRIRALIN_SelectedItem(destBRIRALIN.其他投标用证明材料);
            foreach (var sorceItem in sourceBRIRALIN.其他投标用证明材料)
            {
                var destItem = destBRIRALIN.其他投标用证明材料.FirstOrDefault(p => p.唯一标识 == sorceItem.唯一标识);
                if (destItem != null)
                {
                    sorceItem.附件.MergeBRIRALIN_SelectedItem(destItem.附件);
                }
            }
            // 法人信息列表 is the last collection handled. The method walks an explicit sequence of
            // properties rather than discovering them, so a new collection on the profile type is
            // merged only if a block for it is added here.
            sourceBRIRALIN.法人信息列表.MergeBRIRALIN_SelectedItem(destBRIRALIN.法人信息列表);
            foreach (var sorceItem in sourceBRIRALIN.法人信息列表)
            {
                var destItem = destBRIRALIN.法人信息列表.FirstOrDefault(p => p.唯一标识 == sorceItem.唯一标识);
                if (destItem != null)
                {
                    sorceItem.附件.MergeBRIRALIN_SelectedItem(destItem.附件);
                }
            }


            // The caller gets destBRIRALIN back, not sourceBRIRALIN, even though every call above was
            // invoked on sourceBRIRALIN's collections.
            return destBRIRALIN;

        }


    }
}
