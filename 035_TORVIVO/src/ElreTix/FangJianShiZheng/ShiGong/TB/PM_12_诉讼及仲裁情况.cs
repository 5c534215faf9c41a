/*
 * Lists the litigation and arbitration records that ReadSelect gathers from G7BRIRALIN.企业 with the
 * 诉讼仲裁 selector. The error count is always zero. The mark joins each record's id, description and
 * picture ids, giving an empty string for an empty list.
 */
namespace TORVIVO.ElreTix.FangJianShiZheng.ShiGong.TB
{
    using TORVIVO.CompanyPkg;
    using TORVIVO.Framework;
    using System.Collections.ObjectModel;

    /// <summary>
    /// 以企业信息为单位的列表式内容
    /// </summary>
    public class PM_12_诉讼及仲裁情况 : HtmlPageModel
    {
        public ObservableCollection<QYK企业诉讼仲裁> 企业诉讼仲裁
        {
            get { return G7BRIRALIN.企业.ReadSelect(p => p.诉讼仲裁); }
            set { }
        }
        public override int SumErrorCount() => 0;

        public override string CalcValueMark()
        {
            string mark = string.Empty;
            foreach (var item in 企业诉讼仲裁)
            {
                mark += item.唯一标识;
                mark += item.诉讼仲裁说明;
                mark += item.PicFileIDs;
            }
            return mark;
        }
    }
}
