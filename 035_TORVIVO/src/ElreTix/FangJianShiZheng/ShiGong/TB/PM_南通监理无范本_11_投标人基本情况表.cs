/*
 * Presents the bidder companies and their attachment description on a basic-information page. 投标企业
 * is G7BRIRALIN.企业 itself, and its setter swaps out that shared list, so assigning here changes
 * the data every page built on G7BRIRALIN.企业 reads. SumErrorCount requires at least one company
 * and a chosen qualification on each. CalcValueMark concatenates every company's fields and
 * selected qualifications. 附件描述 is recomputed from DataModel<DModel>.Current on each read.
 */
namespace TORVIVO.ElreTix.FangJianShiZheng.ShiGong.TB
{
    using TORVIVO.CompanyPkg;
    using TORVIVO.ComnBidderV5;
    using TORVIVO.Framework;
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;

    /// <summary>
    /// 以企业信息为单位的列表式内容
    /// </summary>
    public class PM_南通监理无范本_11_投标人基本情况表 : HtmlPageModel
    {
        public string 附件描述
        {
            get
            {
                // Any non-empty requirement list lands here, even one where no name starts with
                // "A0."; the fallback field is read only when the list has no entries.
                if (DataModel<DModel>.Current.资料要求列表.Count > 0)
                {
                    return DataModel<DModel>.Current.资料要求列表.Where(p => p.Name.StartsWith("A0."))?.Select(p => p.Text)?.Join(",");
                }
                else
                {
                    return DataModel<DModel>.Current.招标文件挑选的投标人基本情况附件;
                }
            }
        }
        public ObservableCollection<QYK企业> 投标企业
        {
            get { return G7BRIRALIN.企业; }
            set { G7BRIRALIN.企业 = value; }
        }
        public override int SumErrorCount()
        {
            int num = 0;
            // Example: three companies where only one lacks a chosen qualification give 1. An
            // empty company list gives 1 here and 0 from the loop.
            num += 投标企业.Count == 0 ? 1 : 0;//提示：未输入投标企业
            bool flag = false;

            //循环企业时候的取反方向。
            foreach (var item in 投标企业)
            {
                // Cleared for each company; without the reset, one company's chosen qualification
                // would hide a later company that has none.
                flag = false;
                foreach (var item2 in item.企业资质)
                {
                    if (item2.是否选中)
                    {
                        flag = true;
                        break;
                    }
                }
                if (flag == false) num++; //提示：投标企业没有指定企业资质
            }
            return num;
        }

        public override string CalcValueMark()
        {
            string mark = string.Empty;
            foreach (var item in 投标企业)
            {
                mark += item.唯一标识;
                mark += item.企业名称;
                mark += item.注册地址;
                mark += item.联系人;
                mark += item.联系电话;
                mark += item.网址;
                mark += item.统一社会信用代码;
                mark += item.法定代表人姓名;
                mark += item.资质等级;
                mark += item.营业执照号码;
                mark += item.注册资本;
                mark += item.基本账户开户银行;
                mark += item.基本账户银行账号;
                mark += item.经营范围;
                mark += item.邮政编码;
                mark += item.传真;
                mark += item.法定代表人技术职称;
                mark += item.法定代表人电话;
                mark += item.技术负责人姓名;
                mark += item.技术负责人技术职称;
                mark += item.技术负责人电话;
                mark += item.成立日期;
                mark += item.员工总人数;
                mark += item.项目经理人数;
                mark += item.高级职称人员数量;
                mark += item.中级职称人员数量;
                mark += item.初级职称人员数量;
                mark += item.技术人员数量;
                mark += item.备注;
                foreach (var item2 in item.企业资质.Selection)
                {
                    mark += item2.唯一标识;
                    mark += item2.材料名称;
                    mark += item2.PicFileIDs;
                }
            }
            return mark;
        }
    }
}
