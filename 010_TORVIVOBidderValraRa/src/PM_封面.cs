/*
 * Exposes the cover-page fields of the current DModel as read-only strings for the page model,
 * reports no errors, and joins all seven fields into one mark.
 */
using TORVIVO.ComnBidderV5;
using TORVIVO.Framework;

namespace TORVIVO.Bidder.ValraRa
{
    /// <summary>
    /// 【清单封面】控件的数据获取类
    /// </summary>
    public class PM_封面 : HtmlPageModel
    {
        /// <summary>
        /// Each getter reads DataModel&lt;DModel&gt;.Current at access time, so the values follow
        /// whichever model is current.
        /// </summary>
        public string 标段名称 { get { return DataModel<DModel>.Current.清单标段名称; } }

        public string 投标人名称 { get { return DataModel<DModel>.Current.清单投标人; } }

        public string 清单封面编制日期 { get { return DataModel<DModel>.Current.清单封面编制日期; } }

        public string 清单招标人名称 { get {
                return  DataModel<DModel>.Current.清单招标人名称; } }

        public string 投标总价 { get { return DataModel<DModel>.Current.投标总价; } }
        
        public string 投标人法定代表人或其授权人 { get { return DataModel<DModel>.Current.清单投标人法定代表人或其授权人; } }

        public string 投标编制人 { get { return DataModel<DModel>.Current.投标编制人; } }




        /// <summary>
        /// 总计错误数,返回 0
        /// </summary>
        /// <returns>总计错误数</returns>
        public override int SumErrorCount()
        {
            // The cover page contributes no errors to the total.
            return 0;
        }
        /// <summary>
        /// 计算数据选择的标记
        /// </summary>
        /// <returns>计算数据选择的标记</returns>
        public override string CalcValueMark()
        {
            // Joined with no separator, so "A"+"BC" and "AB"+"C" give the same mark; a null field
            // adds nothing.
            return 标段名称 + 投标人名称 + 清单封面编制日期 + 清单招标人名称 + 投标总价 + 投标人法定代表人或其授权人 + 投标编制人;
        }
    }
}
