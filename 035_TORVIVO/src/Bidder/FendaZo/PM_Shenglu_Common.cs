/*
 * Page model for the bill cover page. Each property reads through to the current DModel, sometimes
 * under a different field name, so values are always live. CalcValueMark joins them into one
 * change marker.
 */
using TORVIVO.ComnBidderV5;
using TORVIVO.Framework;

namespace TORVIVO.Bidder.FendaZo
{
	public class PM_封面 : HtmlPageModel
    {
        public string 标段名称
        {
            get { return DataModel<DModel>.Current.清单标段名称; }
        }

        public string 投标人名称
        {
            get { return DataModel<DModel>.Current.清单投标人; }
        }

        public string 清单封面编制日期
        {
            get { return DataModel<DModel>.Current.清单封面编制日期; }
        }

        public string 清单招标人名称
        {
            get 
            {
                string val= DataModel<DModel>.Current.清单招标人名称;
                return DataModel<DModel>.Current.清单招标人名称;
            }
        }

        public string 投标总价
        {
            get { return DataModel<DModel>.Current.投标总价; }
        }
       

        public string 投标人法定代表人或其授权人
        {
            get { return DataModel<DModel>.Current.清单投标人法定代表人或其授权人; }
        }

        public string 投标编制人
        {
            get { return DataModel<DModel>.Current.投标编制人; }
        }
        /// <summary>
        /// This page always reports zero errors, whatever the model holds.
        /// </summary>
        public override int SumErrorCount()
        {
            return 0;
        }

        /// <summary>
        /// Null fields add nothing to the concatenation. For example, "A" + null + "B" gives "AB",
        /// the same as "AB" + null + null.
        /// </summary>
        public override string CalcValueMark()
        {
            return 标段名称 + 投标人名称 + 清单封面编制日期 +
              清单招标人名称 + 投标总价 +投标人法定代表人或其授权人 + 投标编制人;
        }
    }
}
