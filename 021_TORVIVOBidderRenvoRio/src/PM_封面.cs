/*
 * Serves cover-page values to an HTML page, each read from the current DModel on every access
 * rather than stored; it reports no errors and marks its value by joining them all.
 */
using TORVIVO.Framework;
using System;

namespace TORVIVO.Bidder.RenvoRio
{   
    public class PM_封面 : HtmlPageModel
    {
        public string 标段名称 => DataModel<ComnBidderV5.DModel>.Current.清单标段名称;

        public string 投标人名称 => DataModel<ComnBidderV5.DModel>.Current.清单投标人;

        public string 清单封面编制日期 => DataModel<ComnBidderV5.DModel>.Current.清单封面编制日期;

        public string 清单招标人名称 {
            get {
                return DataModel<ComnBidderV5.DModel>.Current.清单招标人名称;
            }
        }
        
        public string 投标总价 => DataModel<ComnBidderV5.DModel>.Current.投标总价;

        public string 投标人法定代表人或其授权人 => DataModel<ComnBidderV5.DModel>.Current.清单投标人法定代表人或其授权人;

        public string 投标编制人 => DataModel<ComnBidderV5.DModel>.Current.投标编制人;

        public override int SumErrorCount()
        {
            return 0;
        }

        public override String CalcValueMark()
        {
            // No separator is used and null values add nothing, so "ab"+"c" gives the same mark as
            // "a"+"bc".
            return 标段名称 + 投标人名称 + 清单封面编制日期 + 清单招标人名称 + 投标总价 + 投标人法定代表人或其授权人 + 投标编制人;
        }
    }
}
