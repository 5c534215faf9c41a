/*
 * Shows the people that ReadSelect gathers from G7BRIRALIN.企业 with the 项目负责人 selector, on a résumé
 * page. SumErrorCount counts an empty list as one error. CalcValueMark strings each person's
 * fields, selected basic documents and selected performance records into one mark. Both methods
 * read the property again on each call, so they follow whatever the shared company list holds at
 * that moment.
 */
namespace TORVIVO.ElreTix.FangJianShiZheng.ShiGong.TB
{
    using TORVIVO.CompanyPkg;
    using TORVIVO.Framework;
    using System.Collections.ObjectModel;

    /// <summary>
    /// Résumé page for the people flagged 项目负责人 across the bidder companies in G7BRIRALIN.企业.
    /// </summary>
    public class PM_05_项目经理简历表 : HtmlPageModel
    {
        [Required]
        public ObservableCollection<QYK人员> 项目经理列表
        {
            get { return G7BRIRALIN.企业.ReadSelect(p => p.项目负责人); }
            // Assigned values are not kept; the getter always reads the company library.
            set { }
        }
        /// <summary>
        /// Yields only 0 or 1; it is never a per-person count.
        /// </summary>
        public override int SumErrorCount() => 项目经理列表.Count == 0 ? 1 : 0;

        public override string CalcValueMark()
        {
            // Values are appended with no separator in a fixed field order, so reordering the
            // appends changes every mark. A null field adds nothing, because C# string
            // concatenation treats null as empty.
            var mark = string.Empty;
            foreach (var item in 项目经理列表)
            {
                mark += item.唯一标识;
                mark += item.姓名;
                mark += item.年龄;
                mark += item.学历;
                mark += item.职称;
                mark += item.职务;
                mark += item.拟在本工程任职;
                mark += item.建造师专业;
                mark += item.安全生产考核合格证书;
                mark += item.毕业年限;
                mark += item.毕业学校;
                mark += item.所学专业;
                // Only entries in Selection contribute, so unselected documents and records never
                // alter the mark.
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
