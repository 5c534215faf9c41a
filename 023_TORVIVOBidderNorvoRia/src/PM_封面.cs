/*
 * Supplies a bid cover page whose seven text fields are read afresh from
 * DataModel<ComnBidderV5.DModel>.Current on every access, so the page keeps no copy. It reports no
 * errors and builds its value mark by joining those fields.
 */
using TORVIVO.Framework;

namespace TORVIVO.Bidder.NorvoRia
{
    public class PM_封面 : HtmlPageModel
    {
        public string 标段名称
        {
            get
            {
                return DataModel<ComnBidderV5.DModel>.Current.清单标段名称;
            }
        }

        public string 投标人名称
        {
            get
            {
                return DataModel<ComnBidderV5.DModel>.Current.清单投标人;
            }
        }

        public string 清单封面编制日期
        {
            get
            {
                return DataModel<ComnBidderV5.DModel>.Current.清单封面编制日期;
            }
        }

        public string 清单招标人名称
        {
            get
            {
                return DataModel<ComnBidderV5.DModel>.Current.清单招标人名称;
            }
        }

        public string 投标总价
        {
            get
            {
                return DataModel<ComnBidderV5.DModel>.Current.投标总价;
            }
        }

        public string 投标人法定代表人或其授权人
        {
            get
            {
                return DataModel<ComnBidderV5.DModel>.Current.清单投标人法定代表人或其授权人;
            }
        }

        public string 投标编制人
        {
            get
            {
                return DataModel<ComnBidderV5.DModel>.Current.投标编制人;
            }
        }

        /// <summary>
        /// The cover page counts as having no errors, whatever its fields hold.
        /// </summary>
        public override int SumErrorCount()
        {
            return 0;
        }

        /// <summary>
        /// Joins the fields in declaration order with no separator, so "A"+"BC" and "AB"+"C" give
        /// the same mark, and a null field adds nothing.
        /// </summary>
        public override string CalcValueMark()
        {
            return 标段名称 + 投标人名称 + 清单封面编制日期 + 清单招标人名称 + 投标总价 + 投标人法定代表人或其授权人 + 投标编制人;
        }
    }


}
