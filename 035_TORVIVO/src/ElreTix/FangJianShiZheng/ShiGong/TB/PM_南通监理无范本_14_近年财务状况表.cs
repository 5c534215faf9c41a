/*
 * Lists the enterprise's financial-status records obtained from G7BRIRALIN.企业.ReadSelect.
 * SumErrorCount always returns 0. CalcValueMark concatenates each record's identifier, year, note
 * and picture file IDs, so adding, removing or editing a record changes the mark.
 */
using System.Collections.ObjectModel;
using TORVIVO.Framework;
using TORVIVO.CompanyPkg;

namespace TORVIVO.ElreTix.FangJianShiZheng.ShiGong.TB
{
    public class PM_南通监理无范本_14_近年财务状况表 : HtmlPageModel
    {
        public ObservableCollection<QYK企业财务状况> 财务状况 { get { return G7BRIRALIN.企业.ReadSelect(p => p.财务状况); } set { } }

        public override int SumErrorCount()
        {
            return 0;
        }

        public override string CalcValueMark()
        {
            string mark = string.Empty;
            foreach (QYK企业财务状况 p in 财务状况)
            {
                mark += p.唯一标识;
                mark += p.年份;
                mark += p.说明;
                mark += p.PicFileIDs;
            }
            return mark;
        }
    }
}
