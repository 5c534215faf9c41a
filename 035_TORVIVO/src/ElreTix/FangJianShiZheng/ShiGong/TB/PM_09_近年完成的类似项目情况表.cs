/*
 * Backs a page of completed similar projects, gathered by ReadSelect from G7BRIRALIN.企业 with the
 * 企业业绩 selector. 附件描述 takes the texts of requirements whose names start with "A5.", or a fixed
 * DModel field when there are no requirements. SumErrorCount always reports zero, so an empty list
 * adds no errors. CalcValueMark strings each record's fields and selected attachments together.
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
    public class PM_09_近年完成的类似项目情况表 : HtmlPageModel
    {
        public string 附件描述
        {
            get
            {
                // The fallback applies only when the requirement list is empty, not when no name
                // starts with "A5.".
                if (DataModel<DModel>.Current.资料要求列表.Count > 0)
                {
                    return DataModel<DModel>.Current.资料要求列表.Where(p => p.Name.StartsWith("A5."))?.Select(p => p.Text)?.Join(",");
                }
                else
                {
                    return DataModel<DModel>.Current.招标文件挑选的近年完成的类似项目情况附件;
                }
            }
        }
        public ObservableCollection<QYK企业业绩> 企业业绩
        {
            get { return G7BRIRALIN.企业.ReadSelect(p => p.企业业绩); }
            set { }
        }

        public override int SumErrorCount() => 0;

        public override string CalcValueMark()
        {
            string mark = string.Empty;
            foreach (var item in 企业业绩)
            {
                mark += item.唯一标识;
                mark += item.项目名称;
                mark += item.发包人名称;
                mark += item.合同金额;
                mark += item.项目所在地;
                mark += item.发包人地址;
                mark += item.发包人联系人及电话;
                mark += item.开工日期;
                mark += item.竣工日期;
                mark += item.承担工作;
                mark += item.工程质量;
                mark += item.项目负责人;
                mark += item.总监理工程师及电话;
                mark += item.技术负责人;
                mark += item.项目描述;
                mark += item.备注;
                // Only attachments in Selection add their id, name and picture ids.
                foreach (var item2 in item.附件.Selection)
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
