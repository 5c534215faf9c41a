/*
 * Lists the people that ReadSelect picks from G7BRIRALIN.企业 with the 项目管理人员 selector, and derives
 * an error count and a value mark from them. The setter discards assignments, so the page only
 * mirrors the company list.
 */
namespace TORVIVO.ElreTix.FangJianShiZheng.ShiGong.TB
{
    using TORVIVO.CompanyPkg;
    using TORVIVO.Framework;
    using System.Collections.ObjectModel;

    public class PM_06_项目管理机构组成表 : HtmlPageModel
    {
        [Required]
        public ObservableCollection<QYK人员> 项目管理机构组成表
        {
            get { return G7BRIRALIN.企业.ReadSelect(p => p.项目管理人员); }
            set { }
        }
        public override int SumErrorCount() => 项目管理机构组成表.Count == 0 ? 1 : 0;

        public override string CalcValueMark()
        {
            var mark = string.Empty;
            // Each person adds ten fields and then, for each entry in 基本证件.Selection, that entry's
            // id, name and picture ids. Unselected documents do not affect the mark.
            foreach (var item in 项目管理机构组成表)
            {
                mark += item.唯一标识;
                mark += item.姓名;
                mark += item.职称;
                mark += item.职务;
                mark += item.项目管理人员证书名称;
                mark += item.项目管理人员级别;
                mark += item.项目管理人员证号;
                mark += item.项目管理人员专业;
                mark += item.项目管理人员养老保险;
                mark += item.项目管理人员备注;
                foreach (var item2 in item.基本证件.Selection)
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
