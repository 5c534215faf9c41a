/*
 * Exposes the cover-page fields of the bill-of-quantities quotation as read-only string
 * properties. Each property reads `DataModel<DModel>.Current` on every access and stores nothing,
 * so the page always shows the model's current values. The page reports no errors, and its mark
 * string joins all seven values.
 */
using TORVIVO.ComnBidderV5;
using TORVIVO.Framework;

namespace TORVIVO.Bidder.NorraRel
{
    /// <summary>
    /// 清单报价封面页PM　
    /// </summary>
    public class PM_封面 : HtmlPageModel
    {

        /// <summary>
        /// 标段名称
        /// </summary>
        public string 标段名称
        {
            get { return DataModel<DModel>.Current.清单标段名称; }
        }

        /// <summary>
        /// 投标人名称
        /// </summary>
        public string 投标人名称
        {
            get { return DataModel<DModel>.Current.清单投标人; }
        }
        /// <summary>
        /// 投标文件制作日期
        /// </summary>
        public string 清单封面编制日期
        {
            get { return DataModel<DModel>.Current.清单封面编制日期; }
        }

        /// <summary>
        /// 招标人名称
        /// </summary>
        public string 清单招标人名称
        {
            get {
                return DataModel<DModel>.Current.清单招标人名称;
            }
        }

        /// <summary>
        /// 投标总价
        /// </summary>
        public string 投标总价
        {
            get { return DataModel<DModel>.Current.投标总价; }
        }

        /// <summary>
        /// 法定代表人或其授权人
        /// </summary>
        public string 投标人法定代表人或其授权人
        {
            get { return DataModel<DModel>.Current.清单投标人法定代表人或其授权人; }
        }

        /// <summary>
        /// 投标编制人名称
        /// </summary>
        public string 投标编制人
        {
            get { return DataModel<DModel>.Current.投标编制人; }
        }

        /// <summary>
        /// 统计错误信息
        /// </summary>
        public override int SumErrorCount()
        {
            // Always zero, so this page adds nothing to any error total built from this method.
            return 0;
        }

        public override string CalcValueMark()
        {
            // Joins the seven values in fixed order with no separator; a null value counts as
            // empty, and for example "AB"+"C" and "A"+"BC" give the same result.
            return 标段名称 + 投标人名称
            + 清单封面编制日期 + 清单招标人名称 +
            投标总价 + 投标人法定代表人或其授权人 +投标编制人;
        }
    }
}
