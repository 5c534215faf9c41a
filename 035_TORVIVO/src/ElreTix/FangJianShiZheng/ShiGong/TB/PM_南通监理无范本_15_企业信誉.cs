/*
 * Lists the enterprise's credit records obtained from G7BRIRALIN.企业.ReadSelect, with a setter that
 * ignores assignments. SumErrorCount always returns 0. CalcValueMark concatenates each record's
 * identifier, certificate name and picture file IDs in collection order.
 */
using System.Collections.ObjectModel;
using TORVIVO.Framework;
using TORVIVO.CompanyPkg;

namespace TORVIVO.ElreTix.FangJianShiZheng.ShiGong.TB
{
    public class PM_南通监理无范本_15_企业信誉 : HtmlPageModel
    {
        public ObservableCollection<QYK企业信誉> 企业信誉 { get { return G7BRIRALIN.企业.ReadSelect(p => p.企业信誉); } set { } }

        public override int SumErrorCount()
        {
            return 0;
        }

        public override string CalcValueMark()
        {
            string mark = string.Empty;
            foreach (QYK企业信誉 p in 企业信誉)
            {
                mark += p.唯一标识;
                mark += p.证书名称;
                mark += p.PicFileIDs;
            }
            return mark;
        }
    }
}
