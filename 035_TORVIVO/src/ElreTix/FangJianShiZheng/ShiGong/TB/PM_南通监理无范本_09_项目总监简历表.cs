/*
 * Carries the same résumé data as 项目经理列表 in PM_05_项目经理简历表. ReadSelect gathers from G7BRIRALIN.企业
 * the people under the 项目负责人 selector, an empty list counts as one error, and assigned values are
 * discarded. The mark also includes 注册建造师执业资格等级, placed after 职务, followed by each person's
 * selected basic documents and selected performance records.
 */
namespace TORVIVO.ElreTix.FangJianShiZheng.ShiGong.TB
{
    using TORVIVO.CompanyPkg;
    using TORVIVO.Framework;
    using System.Collections.ObjectModel;

    public class PM_南通监理无范本_09_项目总监简历表 : HtmlPageModel
    {
        [Required]
        public ObservableCollection<QYK人员> 项目经理列表
        {
            get { return G7BRIRALIN.企业.ReadSelect(p => p.项目负责人); }
            set { }
        }
        public override int SumErrorCount() => 项目经理列表.Count == 0 ? 1 : 0;

        public override string CalcValueMark()
        {
            var mark = string.Empty;
            // Fields are appended with no separator and nulls add nothing, so only field order and
            // values decide the mark.
            foreach (var item in 项目经理列表)
            {
                mark += item.唯一标识;
                mark += item.姓名;
                mark += item.年龄;
                mark += item.学历;
                mark += item.职称;
                mark += item.职务;
                mark += item.注册建造师执业资格等级;
                mark += item.拟在本工程任职;
                mark += item.建造师专业;
                mark += item.安全生产考核合格证书;
                mark += item.毕业年限;
                mark += item.毕业学校;
                mark += item.所学专业;
                foreach (var item2 in item.基本证件.Selection)
                {
                    mark += item2.唯一标识;
                    mark += item2.材料名称;
                    mark += item2.PicFileIDs;
                }
                foreach (var item4 in item.业绩情况.Selection)
                {
                    mark += item4.唯一标识;
                    mark += item4.开工日期;
                    mark += item4.项目名称;
                    mark += item4.工程概况说明;
                    mark += item4.发包人及联系电话;
                    mark += item4.PicFileIDs;
                }
            }
            return mark;
        }
    }
}
