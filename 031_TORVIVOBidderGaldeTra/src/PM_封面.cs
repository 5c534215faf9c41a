/*
 * Supplies the bid cover page's values, each property reading straight from the current DModel
 * instance and holding no field of its own, so a change there shows on the next read.
 * CalcValueMark joins all seven values into one mark, and SumErrorCount reports no errors.
 */
using TORVIVO.Framework;
using System.Windows;
using System.Windows.Controls;
using TORVIVO.ComnBidderV5;

namespace TORVIVO.Bidder.GaldeTra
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
            get { return DataModel<DModel>.Current.投标编制人; }
        }
        #region  差错率

        /// <summary>
        /// Returns zero whatever the cover data holds, so this page adds nothing to the error
        /// count.
        /// </summary>
        public override int SumErrorCount()
        {
            return 0;
        }

        #endregion

        public override string CalcValueMark()
        {
            // Values are joined with no separator, so "AB" then "C" and "A" then "BC" give the
            // same mark; a null value adds nothing to the string.
            return 标段名称 + 投标人名称 + 清单封面编制日期 + 清单招标人名称 + 投标总价 + 投标人法定代表人或其授权人 + 投标编制人;
        }
    }
}
