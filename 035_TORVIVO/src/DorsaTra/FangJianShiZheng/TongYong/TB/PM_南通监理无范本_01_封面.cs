/*
 * Backs a cover page of the same shape as PM_01_封面. Five read-only values come from
 * DataModel<DModel>.Current, and the required cover date and agent are written straight back to
 * it. SumErrorCount validates those two fields by name, and CalcValueMark concatenates the agent
 * and the date into a change mark.
 */
using System.Collections.Generic;
using TORVIVO.Framework;
using TORVIVO.ComnBidderV5;

namespace TORVIVO.DorsaTra.FangJianShiZheng.TongYong.TB
{
    public class PM_南通监理无范本_01_封面 : HtmlPageModel
    {
        /// <summary>
        /// The read-only properties have no setter, so these values can only be shown here and
        /// never edited.
        /// </summary>
        public string 标段编号
        {
            get
            {
                return DataModel<DModel>.Current.标段编号;
            }
        }
        public string 标段名称
        {
            get
            {
                return DataModel<DModel>.Current.标段名称;
            }
        }
        public string 项目编号
        {
            get
            {
                return DataModel<DModel>.Current.项目编号;
            }
        }
        public string 项目名称
        {
            get
            {
                return DataModel<DModel>.Current.项目名称;
            }
        }
        public string 投标人
        {
            get
            {
                return DataModel<DModel>.Current.投标人;
            }
        }

        [Required()]
        public string 封面日期
        {
            get
            {
                return DataModel<DModel>.Current.封面日期;
            }
            set
            {
                DataModel<DModel>.Current.封面日期 = value;
            }
        }

        /// <summary>
        /// 法定代表人或其委托代理人 binds to the same model member as the bid letter and qualification cover
        /// pages, so one edit is seen on all of them while Current is unchanged.
        /// </summary>
        [Required()]
        public string 法定代表人或其委托代理人
        {
            get
            {
                return DataModel<DModel>.Current.法定代表人或其委托代理人;
            }
            set
            {
                DataModel<DModel>.Current.法定代表人或其委托代理人 = value;
            }
        }

        /// <summary>
        /// Both names must equal the property names exactly, since they are passed as strings that
        /// the compiler does not check.
        /// </summary>
        public override int SumErrorCount()
        {
            List<string> errorNames = new List<string>();
            errorNames.Add("封面日期");
            errorNames.Add("法定代表人或其委托代理人");
            return base.SumValidateErrors(errorNames);
        }

        /// <summary>
        /// The agent comes before the date with nothing between them; "A" and "B" give "AB", and a
        /// null value adds nothing.
        /// </summary>
        public override string CalcValueMark()
        {
            string mark = string.Empty;
            mark += this.法定代表人或其委托代理人;
            mark += this.封面日期;
            return mark;
        }
    }
}
