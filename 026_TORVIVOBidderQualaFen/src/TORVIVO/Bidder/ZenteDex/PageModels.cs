/*
 * Supplies the cover-page template with its data. Each property reads the current DModel when it
 * is accessed, so the page always shows live project values and no copy is kept.
 */
using System.Windows;
using TORVIVO.ComnBidderV5;
using TORVIVO.Framework;

namespace TORVIVO.Bidder.ZenteDex
{
    /// <summary>
    /// 封面模板绑定的数据类型
    /// </summary>
    public class PM_封面 :TORVIVO.Framework.HtmlPageModel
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
            get {
                string sEDZ = DataModel<DModel>.Current.清单招标人名称;
                return DataModel<DModel>.Current.清单招标人名称; }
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
        /// Always reports zero errors, so this page never adds to an error total.
        /// </summary>
        public override int SumErrorCount()
        {
            return 0;
        }
        /// <summary>
        /// 唯一值标识(计算属性,根据类中的属性值来开发)
        /// </summary>
        /// <returns></returns>
        public override string CalcValueMark()
        {
            // Joins the seven cover values with no separator, and a null value adds nothing, so
            // the mark changes whenever any shown field changes.
            return 标段名称 + 投标人名称 + 清单封面编制日期 + 清单招标人名称 + 投标总价 +
                   投标人法定代表人或其授权人 + 投标编制人;
        }
    }
}
