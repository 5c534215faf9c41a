/*
 * Backs the bid letter page variant where the bidder types the total price. Unlike PM_02_投标函, 投标总价
 * has a setter plus DecimalNum and Compare rules, and there is no hint text or import flag. Every
 * editable property reads and writes DataModel<DModel>.Current directly, so values entered here
 * share storage with other pages bound to the same members. SumErrorCount validates the six
 * editable fields by name, and CalcValueMark concatenates them with the total first.
 */
using System.Collections.Generic;
using TORVIVO.Framework;
using TORVIVO.ComnBidderV5;

namespace TORVIVO.DorsaTra.FangJianShiZheng.TongYong.TB
{
    public class PM_02_投标函_无清单 : HtmlPageModel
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
        /// Writes straight to the model's 投标总价, the same member that PM_02_投标函 only reads. It
        /// declares 13 integer and 2 decimal digits and GreaterThan = 0.
        /// </summary>
        [Required()]
        [DecimalNum(IntegerPart = 13, DecimalPart = 2)]
        [Compare(GreaterThan = 0)]
        public string 投标总价
        {
            get
            {
                return DataModel<DModel>.Current.投标总价;
            }
            set
            {
                DataModel<DModel>.Current.投标总价 = value;
            }
        }

        /// <summary>
        /// The duration carries the same IntegerNum(IntegerPart = 6) and GreaterThan = 0 rules as
        /// on PM_02_投标函.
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
        /// 质量标准 binds to the model's 质量目标 member.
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
        /// The deposit uses the indexer key "保证金", the same slot PM_02_投标函 uses, so both variants
        /// show one stored deposit.
        /// </summary>
        [Required()]
        [DecimalNum(IntegerPart = 13, DecimalPart = 2)]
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
        /// The total leads the mark here, whereas PM_02_投标函 puts it third; the values are joined
        /// without separators.
        /// </summary>
        public override string CalcValueMark()
        {
            string mark = string.Empty;
            mark += this.投标总价;
            mark += this.工期;
            mark += this.质量标准;
            mark += this.投标保证金;
            mark += this.法定代表人或其委托代理人;
            mark += this.投标函日期;
            return mark;
        }

        /// <summary>
        /// The same six names appear as in CalcValueMark; each must equal a property name, since
        /// only strings are passed.
        /// </summary>
        public override int SumErrorCount()
        {
            List<string> errorNames = new List<string>();
            errorNames.Add("投标总价");
            errorNames.Add("工期");
            errorNames.Add("质量标准");
            errorNames.Add("投标保证金");
            errorNames.Add("法定代表人或其委托代理人");
            errorNames.Add("投标函日期");
            int error = base.SumValidateErrors(errorNames);
            return error;
        }
    }
}
