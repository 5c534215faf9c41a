/*
 * Backs the qualification-application cover page. The project and bidder are shown read-only. The
 * agent, address and application date are required and read from and written to
 * DataModel<DModel>.Current. SumErrorCount validates the date and the agent by name, and
 * CalcValueMark concatenates date, agent and address into one mark.
 */
using System.Collections.Generic;
using TORVIVO.Framework;
using TORVIVO.ComnBidderV5;

namespace TORVIVO.DorsaTra.FangJianShiZheng.TongYong.TB
{
    public class PM_04_资格审查申请书封面 : HtmlPageModel
    {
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

        /// <summary>
        /// This shares the 法定代表人或其委托代理人 model member with the cover and bid letter pages.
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
        /// This shares 投标人单位地址 with the power-of-attorney page.
        /// </summary>
        [Required()]
        public string 投标人单位地址
        {
            get
            {
                return DataModel<DModel>.Current.投标人单位地址;
            }
            set
            {
                DataModel<DModel>.Current.投标人单位地址 = value;
            }
        }

        [Required()]
        public string 资格审查申请书日期
        {
            get
            {
                return DataModel<DModel>.Current.资格审查申请书日期;
            }
            set
            {
                DataModel<DModel>.Current.资格审查申请书日期 = value;
            }
        }

        /// <summary>
        /// The two names go to SumValidateErrors as strings, so they must stay equal to the
        /// property names.
        /// </summary>
        public override int SumErrorCount()
        {
            List<string> errorNames = new List<string>();
            errorNames.Add("资格审查申请书日期");
            errorNames.Add("法定代表人或其委托代理人");
            return base.SumValidateErrors(errorNames);
        }

        /// <summary>
        /// The values are joined in the order date, agent, address with no separator; for example
        /// "D", "A" and "X" give "DAX".
        /// </summary>
        public override string CalcValueMark()
        {
            string mark = string.Empty;
            mark += this.资格审查申请书日期;
            mark += this.法定代表人或其委托代理人;
            mark += this.投标人单位地址;
            return mark;
        }
    }
}
