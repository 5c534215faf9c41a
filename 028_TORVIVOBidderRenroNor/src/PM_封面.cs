/*
 * Supplies the cover page's template fields, each read straight from a value on DModel.Current,
 * and reports no errors of its own.
 */
using TORVIVO.ComnBidderV5;
using TORVIVO.Framework;

namespace TORVIVO.Bidder.RenroNor
{
    public class PM_封面 : HtmlPageModel
    {
        #region 模板标签属性
        public string 标段名称
        {
            get
            {
                return DModel.Current.清单标段名称;
            }
        }
        public string 投标人名称
        {
            get
            {
                return DModel.Current.清单投标人;
            }
        }
        public string 清单封面编制日期
        {
            get
            {
                return DModel.Current.清单封面编制日期;
            }
        }
        public string 清单招标人名称
        {
            get
            {
                return DModel.Current.清单招标人名称;
            }
        }
        public string 投标总价
        {
            get
            {
                return DModel.Current.投标总价;
            }
        }
        public string 投标人法定代表人或其授权人
        {
            get
            {
                return DModel.Current.清单投标人法定代表人或其授权人;
            }
        }
        public string 投标编制人
        {
            get
            {
                return DModel.Current.投标编制人;
            }
        }




        #endregion
        /// <summary>
        /// Always 0, because no cover field is checked here.
        /// </summary>
        public override int SumErrorCount() { return 0; }
        /// <summary>
        /// Concatenates the seven field values in a fixed order with no separator, so the mark
        /// changes whenever any one of them changes.
        /// </summary>
        public override string CalcValueMark()
        {
            return 标段名称 + 投标人名称 + 清单封面编制日期 + 清单招标人名称 + 投标总价 + 投标人法定代表人或其授权人 + 投标编制人;
        }
    }
}
