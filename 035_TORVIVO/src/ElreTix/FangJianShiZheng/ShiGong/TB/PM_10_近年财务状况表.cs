/*
 * Lists the yearly financial records that ReadSelect gathers from G7BRIRALIN.企业 with the 财务状况
 * selector. SumErrorCount always reports zero. CalcValueMark appends each record's id, year, note
 * and picture ids with no separator, so field order fixes the mark.
 */
namespace TORVIVO.ElreTix.FangJianShiZheng.ShiGong.TB
{
    using TORVIVO.CompanyPkg;
    using TORVIVO.Framework;
    using System.Collections.ObjectModel;

    /// <summary>
    /// 以企业信息为单位的列表式内容
    /// </summary>
    public class PM_10_近年财务状况表 : HtmlPageModel
    {
        public ObservableCollection<QYK企业财务状况> 财务状况
        {
            get { return G7BRIRALIN.企业.ReadSelect(p => p.财务状况); }
            set { }
        }
        public override int SumErrorCount() => 0;

        public override string CalcValueMark()
        {
            string mark = string.Empty;
            foreach (var item in 财务状况)
            {
                mark += item.唯一标识;
                mark += item.年份;
                mark += item.说明;
                mark += item.PicFileIDs;
            }
            return mark;
        }
    }
}
