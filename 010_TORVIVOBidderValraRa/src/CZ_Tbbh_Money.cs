/*
 * Attribute validator for a money field that applies only when the current model's 保证金类型 is one of
 * three guarantee kinds, and otherwise accepts any value. When it applies, it runs required,
 * 13-integer/2-decimal and non-negative checks in sequence and returns the first error message.
 */
using TORVIVO.ComnBidderV5;
using TORVIVO.Framework;
using System;
using System.Collections.Generic;

namespace TORVIVO.Bidder.ValraRa
{
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = true)]
    public class CZ_Tbbh_Money : ValidatorAttribute
    {
        /// <summary>
        /// 为了使各个Validator保持一定的顺序
        /// </summary>
        public override int Order
        {
            // Same Order value as CZ_Tbbh_Required.
            get { return 1100; }
        }

        public override string Validate(object value)
        {
            // Reads the shared DataModel<DModel>.Current, so the current model must be set before
            // validation runs.
            var needValue = DataModel<DModel>.Current.保证金类型 == ("银行保函") || DataModel<DModel>.Current.保证金类型 == ("保险机构保单") || DataModel<DModel>.Current.保证金类型 == ("担保机构保函");
            if (!needValue) return string.Empty;
            var validatorList = new List<ValidatorAttribute>
            {
                new RequiredAttribute(),
                //小数点位置为13整数位，2小数位
                new Decimal13_2(),
                //不能小于0
                new GreaterEqual0(),
            };
            foreach (var item in validatorList)
            {
                // Checks stop at the first failure, so an empty value yields only the
                // required-field message.
                var result = item.Validate(value);
                if (!string.IsNullOrEmpty(result))
                {
                    return result;
                }
            }
            // Empty string means the value passed.
            return string.Empty;
        }
    }
}
