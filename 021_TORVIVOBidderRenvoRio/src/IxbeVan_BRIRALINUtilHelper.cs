/*
 * Merges two company records of type QYK企业 section by section and returns the destination record.
 * For every section it first calls MergeBRIRALIN_SelectedItem on the source collection, passing
 * the matching destination collection. For sections whose items hold their own lists, it then
 * walks the source items and finds the destination item with the same 唯一标识. It repeats the merge
 * on each nested list of every pair found. Sections are handled in a fixed order, and nested
 * merges run only for items present on both sides.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TORVIVO.Bidder.SelnoMex;
using TORVIVO.CompanyPkg;

namespace TORVIVO.Bidder.RenvoRio
{
    public partial class IxbeVan_BRIRALINUtilHelper
    {
        public String DanWeiGuid { get; set; }
        public String Node_DanWeiType { get; set; }

        /// <summary>
        /// The key is a string, and each key maps to a list of IxbeVanDataTypes. The setter is
        /// public, so callers can swap in the whole dictionary.
        /// </summary>
        public Dictionary<string, List<IxbeVanDataTypes>> _TypeDatas { get; set; }

        /// <summary>
        /// Builds _TypeDatas from InitDatas when the object is created, so the dictionary is
        /// already set before any other member runs. Assigning the public property later replaces
        /// the whole dictionary, not single entries.
        /// </summary>
        public IxbeVan_BRIRALINUtilHelper()
        {
            _TypeDatas = InitDatas();
        }

        /// <summary>
        /// 企业库信息项合并处理。
        /// </summary>
        public CompanyPkg.QYK企业 MergeBRIRALINItem(CompanyPkg.QYK企业 sourceBRIRALIN, CompanyPkg.QYK企业 destBRIRALIN)
        {

            //1.企业资质（√）
            sourceBRIRALIN.企业资质.MergeBRIRALIN_SelectedItem(destBRIRALIN.企业资质);

            //2.企业经营资质（√）
            sourceBRIRALIN.企业经营资质.MergeBRIRALIN_SelectedItem(destBRIRALIN.企业经营资质);

            // Both records were dereferenced in the first section, so a null source or destination
            // has already thrown NullReferenceException by now. This loop runs after the
            // collection-level call for 企业经营资质, so it walks the source list as that call left it.
            // A source item with no partner in the destination gets no 附件列表 merge at all.
            foreach (CompanyPkg.QYK企业经营资质 sorceItem in sourceBRIRALIN.企业经营资质)
            {
                // The match is a linear search using == on 唯一标识, and FirstOrDefault takes the
                // first hit if the destination holds duplicates. With 20 source and 30 destination
                // items, a section can cost up to 600 comparisons. A null destination list makes
                // FirstOrDefault throw ArgumentNullException.
                CompanyPkg.QYK企业经营资质 destItem = destBRIRALIN.企业经营资质.FirstOrDefault(p => p.唯一标识 == sorceItem.唯一标识);
                if (destItem != null) //目标企业库包含源企业库该业绩项目（注意业绩不同源可能是相同项目）
                {
                    //附件列表
                    sorceItem.附件列表.MergeBRIRALIN_SelectedItem(destItem.附件列表);
                }
            }

            //3.企业项目负责人(√)
            sourceBRIRALIN.项目负责人.MergeBRIRALIN_SelectedItem(destBRIRALIN.项目负责人);

            // Person sections follow one pattern. Each source person is paired with the
            // destination person of the same 唯一标识, and that person's four lists are merged: 基本证件,
            // 业绩情况, 资质情况 and 获奖情况. The pattern repeats for every later person list except 项目主要人员.
            foreach (CompanyPkg.QYK人员 sorceItem in sourceBRIRALIN.项目负责人)
            {
                CompanyPkg.QYK人员 destItem = destBRIRALIN.项目负责人.FirstOrDefault(p => p.唯一标识 == sorceItem.唯一标识);
                if (destItem != null) //目标企业库包含源企业库该业绩项目（注意业绩不同源可能是相同项目）
                {
                    //1.基本证件
                    sorceItem.基本证件.MergeBRIRALIN_SelectedItem(destItem.基本证件);
                    //2.业绩情况
                    sorceItem.业绩情况.MergeBRIRALIN_SelectedItem( destItem.业绩情况);

                    //3.资质情况
                    sorceItem.资质情况.MergeBRIRALIN_SelectedItem(destItem.资质情况);

                    //4.获奖情况
                    sorceItem.获奖情况.MergeBRIRALIN_SelectedItem(destItem.获奖情况);
                }
            }

            //4.企业项目主要人员(√)
            sourceBRIRALIN.项目主要人员.MergeBRIRALIN_SelectedItem(destBRIRALIN.项目主要人员);

            // This section differs from the other person lists. Its nested merge calls the _FJ
            // variant, and it covers only 基本证件 and 业绩情况. 资质情况 and 获奖情况 of matched people are not
            // merged here. Switching to the plain variant would change the result for this section
            // alone.
            foreach (CompanyPkg.QYK人员 sorceItem in sourceBRIRALIN.项目主要人员)
            {
                CompanyPkg.QYK人员 destItem = destBRIRALIN.项目主要人员.FirstOrDefault(p => p.唯一标识 == sorceItem.唯一标识);
                if (destItem != null) //目标企业库包含源企业库该业绩项目（注意业绩不同源可能是相同项目）
                {
                    //1.基本证件
                    sorceItem.基本证件.MergeBRIRALIN_SelectedItem_FJ(destItem.基本证件);
                    //2.业绩情况
                    sorceItem.业绩情况.MergeBRIRALIN_SelectedItem_FJ(destItem.业绩情况);
                }
            }


            //5.企业授权人委托(√)
            sourceBRIRALIN.授权委托人.MergeBRIRALIN_SelectedItem(destBRIRALIN.授权委托人);

            // Same four-list merge as 项目负责人, applied to 授权委托人. Unmatched source people are left
            // out of the nested merges.
            foreach (CompanyPkg.QYK人员 sorceItem in sourceBRIRALIN.授权委托人)
            {
                CompanyPkg.QYK人员 destItem = destBRIRALIN.授权委托人.FirstOrDefault(p => p.唯一标识 == sorceItem.唯一标识);
                if (destItem != null) //目标企业库包含源企业库该业绩项目（注意业绩不同源可能是相同项目）
                {
                    //1.基本证件
                    sorceItem.基本证件.MergeBRIRALIN_SelectedItem(destItem.基本证件);
                    //2.业绩情况
                    sorceItem.业绩情况.MergeBRIRALIN_SelectedItem(destItem.业绩情况);

                    //3.资质情况
                    sorceItem.资质情况.MergeBRIRALIN_SelectedItem(destItem.资质情况);

                    //4.获奖情况
                    sorceItem.获奖情况.MergeBRIRALIN_SelectedItem(destItem.获奖情况);
                }
            }


            //6.企业项目管理人员(√)
            sourceBRIRALIN.项目管理人员.MergeBRIRALIN_SelectedItem(destBRIRALIN.项目管理人员);

            // 项目管理人员 uses the same pairing by 唯一标识 and the same four nested lists as the sections
            // before it.
            foreach (CompanyPkg.QYK人员 sorceItem in sourceBRIRALIN.项目管理人员)
            {
                CompanyPkg.QYK人员 destItem = destBRIRALIN.项目管理人员.FirstOrDefault(p => p.唯一标识 == sorceItem.唯一标识);
                if (destItem != null) //目标企业库包含源企业库该业绩项目（注意业绩不同源可能是相同项目）
                {
                    //1.基本证件
                    sorceItem.基本证件.MergeBRIRALIN_SelectedItem(destItem.基本证件);
                    //2.业绩情况
                    sorceItem.业绩情况.MergeBRIRALIN_SelectedItem(destItem.业绩情况);

                    //3.资质情况
                    sorceItem.资质情况.MergeBRIRALIN_SelectedItem(destItem.资质情况);

                    //4.获奖情况
                    sorceItem.获奖情况.MergeBRIRALIN_SelectedItem(destItem.获奖情况);
                }
            }


            //7.施工总承包项目经理(√)
            sourceBRIRALIN.施工总承包项目经理列表.MergeBRIRALIN_SelectedItem(destBRIRALIN.施工总承包项目经理列表);

            // General contracting project managers repeat the four-list merge. Each matched pair
            // is visited once for each source entry, so duplicate source ids hit the same
            // destination item again.
            foreach (CompanyPkg.QYK人员 sorceItem in sourceBRIRALIN.施工总承包项目经理列表)
            {
                CompanyPkg.QYK人员 destItem = destBRIRALIN.施工总承包项目经理列表.FirstOrDefault(p => p.唯一标识 == sorceItem.唯一标识);
                if (destItem != null) //目标企业库包含源企业库该业绩项目（注意业绩不同源可能是相同项目）
                {
                    //1.基本证件
                    sorceItem.基本证件.MergeBRIRALIN_SelectedItem(destItem.基本证件);
                    //2.业绩情况
                    sorceItem.业绩情况.MergeBRIRALIN_SelectedItem(destItem.业绩情况);

                    //3.资质情况
                    sorceItem.资质情况.MergeBRIRALIN_SelectedItem(destItem.资质情况);

                    //4.获奖情况
                    sorceItem.获奖情况.MergeBRIRALIN_SelectedItem(destItem.获奖情况);
                }
            }


            //8.设计负责人列表(√)
            sourceBRIRALIN.设计负责人列表.MergeBRIRALIN_SelectedItem(destBRIRALIN.设计负责人列表);

            // The design lead and design member lists, here and in the next loop, each repeat the
            // four-list pattern on their own collection. People are matched only within the same
            // list, never across lists.
            foreach (CompanyPkg.QYK人员 sorceItem in sourceBRIRALIN.设计负责人列表)
            {
                CompanyPkg.QYK人员 destItem = destBRIRALIN.设计负责人列表.FirstOrDefault(p => p.唯一标识 == sorceItem.唯一标识);
                if (destItem != null) //目标企业库包含源企业库该业绩项目（注意业绩不同源可能是相同项目）
                {
                    //1.基本证件
                    sorceItem.基本证件.MergeBRIRALIN_SelectedItem(destItem.基本证件);
                    //2.业绩情况
                    sorceItem.业绩情况.MergeBRIRALIN_SelectedItem(destItem.业绩情况);

                    //3.资质情况
                    sorceItem.资质情况.MergeBRIRALIN_SelectedItem(destItem.资质情况);

                    //4.获奖情况
                    sorceItem.获奖情况.MergeBRIRALIN_SelectedItem(destItem.获奖情况);
                }
            }


            //9.设计成员列表(√)
            sourceBRIRALIN.设计成员列表.MergeBRIRALIN_SelectedItem(destBRIRALIN.设计成员列表);

            foreach (CompanyPkg.QYK人员 sorceItem in sourceBRIRALIN.设计成员列表)
            {
                CompanyPkg.QYK人员 destItem = destBRIRALIN.设计成员列表.FirstOrDefault(p => p.唯一标识 == sorceItem.唯一标识);
                if (destItem != null) //目标企业库包含源企业库该业绩项目（注意业绩不同源可能是相同项目）
                {
                    //1.基本证件
                    sorceItem.基本证件.MergeBRIRALIN_SelectedItem(destItem.基本证件);
                    //2.业绩情况
                    sorceItem.业绩情况.MergeBRIRALIN_SelectedItem(destItem.业绩情况);

                    //3.资质情况
                    sorceItem.资质情况.MergeBRIRALIN_SelectedItem(destItem.资质情况);

                    //4.获奖情况
                    sorceItem.获奖情况.MergeBRIRALIN_SelectedItem(destItem.获奖情况);
                }
            }


            //10.施工负责人列表(√)
            sourceBRIRALIN.施工负责人列表.MergeBRIRALIN_SelectedItem(destBRIRALIN.施工负责人列表);

            // The construction lead and construction member lists, here and in the next loop, are
            // handled the same way as the design pair. Matching stays inside each list.
            foreach (CompanyPkg.QYK人员 sorceItem in sourceBRIRALIN.施工负责人列表)
            {
                CompanyPkg.QYK人员 destItem = destBRIRALIN.施工负责人列表.FirstOrDefault(p => p.唯一标识 == sorceItem.唯一标识);
                if (destItem != null) //目标企业库包含源企业库该业绩项目（注意业绩不同源可能是相同项目）
                {
                    //1.基本证件
                    sorceItem.基本证件.MergeBRIRALIN_SelectedItem(destItem.基本证件);
                    //2.业绩情况
                    sorceItem.业绩情况.MergeBRIRALIN_SelectedItem(destItem.业绩情况);

                    //3.资质情况
                    sorceItem.资质情况.MergeBRIRALIN_SelectedItem(destItem.资质情况);

                    //4.获奖情况
                    sorceItem.获奖情况.MergeBRIRALIN_SelectedItem(destItem.获奖情况);
                }
            }


            //11.施工成员列表(√)
            sourceBRIRALIN.施工成员列表.MergeBRIRALIN_SelectedItem(destBRIRALIN.施工成员列表);

            foreach (CompanyPkg.QYK人员 sorceItem in sourceBRIRALIN.施工成员列表)
            {
                CompanyPkg.QYK人员 destItem = destBRIRALIN.施工成员列表.FirstOrDefault(p => p.唯一标识 == sorceItem.唯一标识);
                if (destItem != null) //目标企业库包含源企业库该业绩项目（注意业绩不同源可能是相同项目）
                {
                    //1.基本证件
                    sorceItem.基本证件.MergeBRIRALIN_SelectedItem(destItem.基本证件);
                    //2.业绩情况
                    sorceItem.业绩情况.MergeBRIRALIN_SelectedItem(destItem.业绩情况);

                    //3.资质情况
                    sorceItem.资质情况.MergeBRIRALIN_SelectedItem(destItem.资质情况);

                    //4.获奖情况
                    sorceItem.获奖情况.MergeBRIRALIN_SelectedItem(destItem.获奖情况);
                }
            }

            //12.项目总工列表(√)
            sourceBRIRALIN.项目总工列表.MergeBRIRALIN_SelectedItem(destBRIRALIN.项目总工列表);

            // The chief engineer list is the last person section and keeps the same four nested
            // merges.
            foreach (CompanyPkg.QYK人员 sorceItem in sourceBRIRALIN.项目总工列表)
            {
                CompanyPkg.QYK人员 destItem = destBRIRALIN.项目总工列表.FirstOrDefault(p => p.唯一标识 == sorceItem.唯一标识);
                if (destItem != null) //目标企业库包含源企业库该业绩项目（注意业绩不同源可能是相同项目）
                {
                    //1.基本证件
                    sorceItem.基本证件.MergeBRIRALIN_SelectedItem(destItem.基本证件);
                    //2.业绩情况
                    sorceItem.业绩情况.MergeBRIRALIN_SelectedItem(destItem.业绩情况);

                    //3.资质情况
                    sorceItem.资质情况.MergeBRIRALIN_SelectedItem(destItem.资质情况);

                    //4.获奖情况
                    sorceItem.获奖情况.MergeBRIRALIN_SelectedItem(destItem.获奖情况);
                }
            }

            //13.正在施工项目情况
            sourceBRIRALIN.正在施工项目和新承接项目情况.MergeBRIRALIN_SelectedItem(destBRIRALIN.正在施工项目和新承接项目情况);

            // From here on, non-person items carry a single nested list named 附件, not 附件列表. Each
            // matched pair merges only that list.
            foreach (CompanyPkg.QYK正在施工项目和新承接项目情况 sorceItem in sourceBRIRALIN.正在施工项目和新承接项目情况)
            {
                CompanyPkg.QYK正在施工项目和新承接项目情况 destItem = destBRIRALIN.正在施工项目和新承接项目情况.FirstOrDefault(p => p.唯一标识 == sorceItem.唯一标识);
                if (destItem != null) //目标企业库包含源企业库该业绩项目（注意业绩不同源可能是相同项目）
                {
                    //附件
                    sorceItem.附件.MergeBRIRALIN_SelectedItem(destItem.附件);
                }
            }

            //14.企业业绩
            sourceBRIRALIN.企业业绩.MergeBRIRALIN_SelectedItem(destBRIRALIN.企业业绩);

            // 企业业绩 items are paired by 唯一标识 like the other sections, and only their 附件 lists are
            // merged.
            foreach (CompanyPkg.QYK企业业绩 sorceItem in sourceBRIRALIN.企业业绩)
            {
                CompanyPkg.QYK企业业绩 destItem = destBRIRALIN.企业业绩.FirstOrDefault(p => p.唯一标识 == sorceItem.唯一标识);
                if (destItem != null) //目标企业库包含源企业库该业绩项目（注意业绩不同源可能是相同项目）
                {
                    //附件
                    sorceItem.附件.MergeBRIRALIN_SelectedItem(destItem.附件);
                }
            }
           
            //15.企业财务状况
            sourceBRIRALIN.财务状况.MergeBRIRALIN_SelectedItem(destBRIRALIN.财务状况);

            // 财务状况 items merge only their 附件 lists, and only for ids present in both records.
            foreach (CompanyPkg.QYK企业财务状况 sorceItem in sourceBRIRALIN.财务状况)
            {
                CompanyPkg.QYK企业财务状况 destItem = destBRIRALIN.财务状况.FirstOrDefault(p => p.唯一标识 == sorceItem.唯一标识);
                if (destItem != null) //目标企业库包含源企业库该业绩项目（注意业绩不同源可能是相同项目）
                {
                    //附件
                    sorceItem.附件.MergeBRIRALIN_SelectedItem(destItem.附件);
                }
            }

            //16.企业信誉
            sourceBRIRALIN.企业信誉.MergeBRIRALIN_SelectedItem(destBRIRALIN.企业信誉);

            //17.企业诉讼仲裁
            sourceBRIRALIN.诉讼仲裁.MergeBRIRALIN_SelectedItem(destBRIRALIN.诉讼仲裁);

            //18.各类证书
            sourceBRIRALIN.各类证书列表.MergeBRIRALIN_SelectedItem(destBRIRALIN.各类证书列表);

            // 企业信誉 and 诉讼仲裁 above get only the collection-level call, with no per-item loop, so no
            // nested list inside their items is merged. 各类证书列表 brings back the per-item 附件 merge.
            foreach (CompanyPkg.QYK各类证书 sorceItem in sourceBRIRALIN.各类证书列表)
            {
                CompanyPkg.QYK各类证书 destItem = destBRIRALIN.各类证书列表.FirstOrDefault(p => p.唯一标识 == sorceItem.唯一标识);
                if (destItem != null) //目标企业库包含源企业库该业绩项目（注意业绩不同源可能是相同项目）
                {
                    //附件
                    sorceItem.附件.MergeBRIRALIN_SelectedItem(destItem.附件);
                }
            }

            //19.其他投标用证明材料
            sourceBRIRALIN.其他投标用证明材料.MergeBRIRALIN_SelectedItem(destBRIRALIN.其他投标用证明材料);

            // Other supporting materials for bids pair items by 唯一标识 and merge their 附件 lists.
            foreach (CompanyPkg.QYK其他投标用证明材料 sorceItem in sourceBRIRALIN.其他投标用证明材料)
            {
                CompanyPkg.QYK其他投标用证明材料 destItem = destBRIRALIN.其他投标用证明材料.FirstOrDefault(p => p.唯一标识 == sorceItem.唯一标识);
                if (destItem != null) //目标企业库包含源企业库该业绩项目（注意业绩不同源可能是相同项目）
                {
                    //附件
                    sorceItem.附件.MergeBRIRALIN_SelectedItem(destItem.附件);
                }
            }

            //20.法人信息
            sourceBRIRALIN.法人信息列表.MergeBRIRALIN_SelectedItem(destBRIRALIN.法人信息列表);

            // Each element of 法人信息列表 is taken as QYK其他投标用证明材料 in this loop. Its 附件 is merged with
            // the 附件 of the destination element that has the same 唯一标识.
            foreach (CompanyPkg.QYK其他投标用证明材料 sorceItem in sourceBRIRALIN.法人信息列表)
            {
                CompanyPkg.QYK其他投标用证明材料 destItem = destBRIRALIN.法人信息列表.FirstOrDefault(p => p.唯一标识 == sorceItem.唯一标识);
                if (destItem != null) //目标企业库包含源企业库该业绩项目（注意业绩不同源可能是相同项目）
                {
                    //附件
                    sorceItem.附件.MergeBRIRALIN_SelectedItem(destItem.附件);
                }
            }

            // The destination library object itself is returned, not a new copy. Callers holding
            // destBRIRALIN see the same instance.
            CompanyPkg.QYK企业 retBRIRALIN = destBRIRALIN;

            // The source record is not returned. Any change the merge calls leave on the source
            // objects is visible only through the caller's own source reference.
            return retBRIRALIN;

        }

    }

}
