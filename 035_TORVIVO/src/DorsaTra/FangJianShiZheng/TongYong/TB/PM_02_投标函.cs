/*
 * Backs the bid letter page where the total price is only displayed, never typed: 投标总价 has no
 * setter and 投标总价提示信息 supplies fixed hint text saying the total comes from the imported bill.
 * 是否导入清单 turns the presence of that total into a "0" or "1" flag. Duration, quality, deposit,
 * agent and date are edited straight into DataModel<DModel>.Current. SumErrorCount checks six
 * fields by name, including the read-only total, and CalcValueMark concatenates the same six
 * values.
 */
using System.Collections.Generic;
using TORVIVO.Framework;
using TORVIVO.ComnBidderV5;

namespace TORVIVO.DorsaTra.FangJianShiZheng.TongYong.TB
{
    public class PM_02_投标函 : HtmlPageModel
    {
        public string 招标人
        {
            get
            {
                return DataModel<DModel>.Current.招标人;
            }
        }
        public string 项目名称
        {
            get
            {
                return DataModel<DModel>.Current.项目名称;
            }
        }
        /// <summary>
        /// With no setter, this page cannot supply the value its Required rule asks for; the name
        /// is still passed to SumValidateErrors below.
        /// </summary>
        [Required()]
        public string 投标总价
        {
            get
            {
                return DataModel<DModel>.Current.投标总价;
            }
        }
        public string 投标总价提示信息
        {
            get
            {
                return "【导入清单后系统自动带出】";
            }
             
        }

        /// <summary>
        /// Returns "0" when 投标总价 is null or empty and "1" otherwise; for example a total of
        /// "1200.00" gives "1".
        /// </summary>
        public string 是否导入清单{
            get {

            return  string.IsNullOrEmpty(this.投标总价) ? "0" : "1";
            }
        }

        /// <summary>
        /// 工期 declares Compare GreaterThan = 0, while 投标保证金 below declares GreaterEqual = 0.
        /// </summary>
        [Required()]
        [IntegerNum(IntegerPart = 6)]
        [Compare(GreaterThan = 0)]
        public string 工期
        {
            get
            {
                return DataModel<DModel>.Current.工期;
            }
            set
            {
                DataModel<DModel>.Current.工期 = value;
            }
        }

        /// <summary>
        /// 质量标准 maps onto the model's 质量目标 member, not onto a member of its own name.
        /// </summary>
        [Required()]
        public string 质量标准
        {
            get
            {
                return DataModel<DModel>.Current.质量目标;
            }
            set
            {
                DataModel<DModel>.Current.质量目标 = value;
            }
        }

        /// <summary>
        /// The deposit is stored through the model's string indexer under the key "保证金" rather than
        /// through a named member.
        /// </summary>
        [Required()]
        [DecimalNum(IntegerPart=13,DecimalPart=2)]
        [Compare(GreaterEqual = 0)]
        public string 投标保证金
        {
            get
            {
                return DataModel<DModel>.Current["保证金"];
            }
            set
            {
                DataModel<DModel>.Current["保证金"] = value;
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

        [Required()]
        public string 投标函日期
        {
            get
            {
                return DataModel<DModel>.Current.投标函日期;
            }
            set
            {
                DataModel<DModel>.Current.投标函日期 = value;
            }
        }

        /// <summary>
        /// The six values are appended in this order with no separator, and a null one contributes
        /// nothing.
        /// </summary>
        public override string CalcValueMark()
        {
            string mark = string.Empty;
            mark += this.工期;
            mark += this.质量标准;
            mark += this.投标总价;
            mark += this.投标保证金;
            mark += this.法定代表人或其委托代理人;
            mark += this.投标函日期;
            return mark;
        }

        /// <summary>
        /// Each string must match a property name exactly, since the names are passed as text and
        /// not checked by the compiler.
        /// </summary>
        public override int SumErrorCount()
        {
            List<string> errorNames = new List<string>();
            errorNames.Add("工期");
            errorNames.Add("质量标准");
            errorNames.Add("投标总价");
            errorNames.Add("投标保证金");
            errorNames.Add("法定代表人或其委托代理人");
            errorNames.Add("投标函日期");
            int error = base.SumValidateErrors(errorNames);
            return error;
        }
    }
}
