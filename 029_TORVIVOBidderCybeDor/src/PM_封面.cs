/*
 * Exposes cover-page fields for an HTML page, each read live from DataModel<DModel>.Current on
 * every access, and combines them into one value mark.
 */
namespace TORVIVO.Bidder.CybeDor
{
    using global::TORVIVO.ComnBidderV5;
    using global::TORVIVO.Framework;

    public class PM_封面: HtmlPageModel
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
        /// Always reports zero, so the cover page is never counted as having errors.
        /// </summary>
        public override int SumErrorCount()
        {
            return 0; 
        }

        /// <summary>
        /// Joins the seven fields with no separator, so null fields add nothing and "ab"+"c"
        /// matches "a"+"bc".
        /// </summary>
        public override string CalcValueMark()
        {
            return 标段名称 + 投标人名称 + 清单封面编制日期 + 清单招标人名称 + 投标总价 + 投标人法定代表人或其授权人 + 投标编制人;
        }
	}
}
