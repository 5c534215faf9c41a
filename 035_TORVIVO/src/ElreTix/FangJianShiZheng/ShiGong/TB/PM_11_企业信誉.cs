/*
 * Lists the reputation certificates that ReadSelect gathers from G7BRIRALIN.企业 with the 企业信誉
 * selector. No error is ever counted. The mark joins each certificate's id, name and picture ids
 * in that order, so an empty list gives an empty mark.
 */
namespace TORVIVO.ElreTix.FangJianShiZheng.ShiGong.TB
{
    using TORVIVO.CompanyPkg;
    using TORVIVO.Framework;
    using System.Collections.ObjectModel;

    /// <summary>
    /// 以企业信息为单位的列表式内容
    /// </summary>
    public class PM_11_企业信誉 : HtmlPageModel
    {
        public ObservableCollection<QYK企业信誉> 企业信誉
        {
            get { return G7BRIRALIN.企业.ReadSelect(p => p.企业信誉); }
            set { }
        }
        public override int SumErrorCount() => 0;

        public override string CalcValueMark()
        {
            string mark = string.Empty;
            foreach (var item in 企业信誉)
            {
                mark += item.唯一标识;
                mark += item.证书名称;
                mark += item.PicFileIDs;
            }
            return mark;
        }
    }
}
