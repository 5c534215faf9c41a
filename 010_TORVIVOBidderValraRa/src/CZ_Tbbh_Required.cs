/*
 * Attribute validator that requires a value only when the current model's 保证金类型 is one of three
 * guarantee kinds. Any other type, including an unset one, makes every value pass. When the check
 * applies, it returns the RequiredAttribute message, or an empty string if a value is present.
 */
using TORVIVO.ComnBidderV5;
using TORVIVO.Framework;
using System;
using System.Collections.Generic;

namespace TORVIVO.Bidder.ValraRa
{
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = true)]
    public class CZ_Tbbh_Required : ValidatorAttribute
    {
        /// <summary>
        /// 为了使各个Validator保持一定的顺序
        /// </summary>
        public override int Order
        {
            // Same Order value as CZ_Tbbh_Money.
            get { return 1100; }
        }

        public override string Validate(object value)
        {
            // Depends on the shared DataModel<DModel>.Current, which must be set before this runs.
            var needValue = DataModel<DModel>.Current.保证金类型 == ("银行保函") || DataModel<DModel>.Current.保证金类型 == ("保险机构保单") || DataModel<DModel>.Current.保证金类型 == ("担保机构保函");
            if (!needValue) return string.Empty;
            var validatorList = new List<ValidatorAttribute>
            {
                new RequiredAttribute(),
            };
            // Holds a single validator; the first non-empty message is returned.
            foreach (var item in validatorList)
            {
                var result = item.Validate(value);
                if (!string.IsNullOrEmpty(result))
                {
                    return result;
                }
            }
            return string.Empty;
        }
    }
}
