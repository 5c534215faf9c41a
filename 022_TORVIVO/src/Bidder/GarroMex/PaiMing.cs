/*
 * Supplies the values for a bid document's cover page. Each property reads one field live from
 * DataModel<DModel>.Current on every get, and several of them map to differently named fields such
 * as the 清单-prefixed ones. CalcValueMark joins all seven values into one string that changes
 * whenever any of them does, and SumErrorCount reports no errors for this page.
 */
using TORVIVO.ComnBidderV5;
using TORVIVO.Framework;

namespace TORVIVO.Bidder.GarroMex
{
    public class PM_封面 : HtmlPageModel
    {
        public string 标段名称
        {
            get
            {
                return DataModel<DModel>.Current.清单标段名称;
            }
        }

        public string 投标人名称
        {
            get
            {
                return DataModel<DModel>.Current.清单投标人;
            }
        }

        public string 清单封面编制日期
        {
            get
            {
                return DataModel<DModel>.Current.清单封面编制日期;
            }
        }

        public string 清单招标人名称
        {
            get
            {
                return DataModel<DModel>.Current.清单招标人名称;
            }
        }
        public string 投标总价
        {
            get
            {
                return DataModel<DModel>.Current.投标总价;
            }
        }



        public string 投标人法定代表人或其授权人
        {
            get
            {
                return DataModel<DModel>.Current.清单投标人法定代表人或其授权人;
            }
        }

        public string 投标编制人
        {
            get
            {
                return DataModel<DModel>.Current.投标编制人;
            }
        }



        /// <summary>
        /// The page performs no checks of its own, so it always contributes zero to the error
        /// count.
        /// </summary>
        public override int SumErrorCount()
        {

            return 0;
        }
        #region 变化值标记

        /// <summary>
        /// The values are joined in property order with no separator. A null value adds nothing,
        /// because C# string concatenation treats null as empty.
        /// </summary>
        public override string CalcValueMark()
        {
            return 标段名称
                          + 投标人名称
                          + 清单封面编制日期
                          + 清单招标人名称
                          + 投标总价
                          + 投标人法定代表人或其授权人
                          + 投标编制人;
        }
        #endregion
    }
}
