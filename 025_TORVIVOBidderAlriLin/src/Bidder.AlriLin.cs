/*
 * Exposes the bid cover-page fields by reading them from whatever ComnBidderV5.DModel instance is
 * current at each access. It reports no errors for the page, and builds a change mark by joining
 * all seven fields.
 */
using TORVIVO.Framework;

namespace TORVIVO.Bidder.AlriLin
{
    public class PM_封面 : Framework.HtmlPageModel
    {
        public string 标段名称
        {
            get
            {
                // Every getter reads DataModel<ComnBidderV5.DModel>.Current afresh, so values
                // follow whichever model is current at that moment.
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
        /// Always zero, so this page never adds to the error total.
        /// </summary>
        public override int SumErrorCount()
        {
            return 0;
        }

        public override string CalcValueMark()
        {
            // Fields are joined with no separator, and a null field adds nothing, so "AB"+"C" and
            // "A"+"BC" yield the same mark.
            return this.标段名称 + this.投标人名称 + this.清单封面编制日期 + this.清单招标人名称 + this.投标总价 + this.投标人法定代表人或其授权人 + this.投标编制人;
        }
    }
}
