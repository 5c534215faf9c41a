/*
 * Serves a bid cover page's values, each re-read from DataModel<DModel>.Current on every access,
 * and reports no errors and a change mark built from those values.
 */
using TORVIVO.Framework;
using TORVIVO.ComnBidderV5;
using TORVIVO.Bidder.NorraRen;
using TORVIVO.CompanyPkg;

namespace TORVIVO.Bidder.QuasaVio
{
    public class PM_封面 : HtmlPageModel
    {
        public string 标段名称 => DataModel<DModel>.Current.清单标段名称;

        public string 投标人名称 => DataModel<DModel>.Current.清单投标人;

        public string 清单封面编制日期 => DataModel<DModel>.Current.清单封面编制日期;

        public string 清单招标人名称
        {
            get
            {
                return DataModel<DModel>.Current.清单招标人名称;
            }
        }

        public string 投标总价 => DataModel<DModel>.Current.投标总价;

        public string 投标人法定代表人或其授权人 => DataModel<DModel>.Current.清单投标人法定代表人或其授权人;

        public string 投标编制人 => DataModel<DModel>.Current.投标编制人;

        /// <summary>
        /// The page always reports zero errors, whatever its values.
        /// </summary>
        public override int SumErrorCount() => 0;

        /// <summary>
        /// Joins the seven values in declaration order, with any null treated as empty.
        /// </summary>
        public override string CalcValueMark() => 标段名称 + 投标人名称 + 清单封面编制日期 + 清单招标人名称 + 投标总价 + 投标人法定代表人或其授权人 + 投标编制人;
    }


}
