/*
 * Lists the enterprise's business qualifications selected through G7BRIRALIN.企业.ReadSelect.
 * SumErrorCount counts an error when the enterprise set or that selection is empty. CalcValueMark
 * builds a mark from each qualification's identifier, certificate number, grade, validity and
 * picture file IDs.
 */
using System.Collections.ObjectModel;
using TORVIVO.Framework;
using TORVIVO.CompanyPkg;

namespace TORVIVO.ElreTix.FangJianShiZheng.ShiGong.TB
{
    public class PM_南通监理无范本_12_投标人资质 : HtmlPageModel
    {
        /// <summary>
        /// The getter runs ReadSelect on every access, and the setter discards assignments, so
        /// callers cannot replace the collection.
        /// </summary>
        public ObservableCollection<QYK企业经营资质> 企业经营资质 { get { return G7BRIRALIN.企业.ReadSelect(p => p.企业经营资质); } set { } }

        /// <summary>
        /// Adds 1 when G7BRIRALIN.企业 is empty and 1 when its 企业经营资质 selection is empty, so the result is
        /// 0, 1 or 2.
        /// </summary>
        public override int SumErrorCount()
        {
            int error = 0;
            error += G7BRIRALIN.企业.Count == 0 ? 1 : 0;
            error += 企业经营资质.Count == 0 ? 1 : 0;
            return error;
        }

        /// <summary>
        /// The qualifications are visited in collection order, so reordering them changes the mark
        /// even if no field changes.
        /// </summary>
        public override string CalcValueMark()
        {
            string mark = string.Empty;
            foreach (QYK企业经营资质 p in 企业经营资质)
            {
                mark += p.唯一标识;
                mark += p.资质证书编号;
                mark += p.资质证书等级;
                mark += p.资质证书有效期;
                mark += p.PicFileIDs;
            }
            return mark;
        }
    }
}
