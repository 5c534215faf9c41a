/*
 * Lists the business qualifications that ReadSelect gathers from G7BRIRALIN.企业 with the 企业经营资质
 * selector, and counts missing data. It builds a mark from each qualification's id, certificate
 * number, grade, validity and picture ids.
 */
using TORVIVO.CompanyPkg;
using TORVIVO.Framework;
using System.Collections.ObjectModel;

namespace TORVIVO.ElreTix.FangJianShiZheng.ShiGong.TB
{
    public class PM_08_投标人资质 : HtmlPageModel
    {
        public ObservableCollection<QYK企业经营资质> 企业经营资质
        {
            get { return G7BRIRALIN.企业.ReadSelect(p => p.企业经营资质); }
            // The list is derived from the company list, so an assigned value is not stored.
            set { }
        }

        public override int SumErrorCount()
        {
            // Two independent checks each add at most one, so the count ranges from 0 to 2.
            // Companies present with no qualifications give 1.
            int num = 0;
            num += G7BRIRALIN.企业.Count == 0 ? 1 : 0;
            num += 企业经营资质.Count == 0 ? 1 : 0;
            return num;
        }

        public override string CalcValueMark()
        {
            string mark = string.Empty;
            foreach (var item in 企业经营资质)
            {
                mark += item.唯一标识;
                mark += item.资质证书编号;
                mark += item.资质证书等级;
                mark += item.资质证书有效期;
                mark += item.PicFileIDs;
            }
            return mark;
        }
    }
}
