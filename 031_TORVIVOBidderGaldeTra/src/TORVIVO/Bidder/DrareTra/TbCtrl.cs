/*
 * Two validator attributes check a bid quote field only when the current data model's 报价类型 matches
 * that field. Each returns an empty string to pass, or the first non-empty message from a fixed
 * list of inner validators. The rate validator applies the Decimal13_maxDec format and the amount
 * validator applies Decimal13_2; both also require a value of zero or more.
 */
using System;
using TORVIVO.Framework;
using TORVIVO.ComnBidderV5;

namespace TORVIVO.Bidder.DrareTra
{
    /// <summary>
    /// 投标报价费率
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = true)]
    public class ZJ_Tbbh_FL : ValidatorAttribute
    {
        /// <summary>
        /// Both validators report the same Order value of 1100.
        /// </summary>
        public override int Order
        {
            get
            {
                return 1100;
            }
        }
        public override string Validate(object value)
        {
            // When the quote type is "金额", the rate field is skipped and counts as valid.
            if (DataModel<DModel>.Current.报价类型 == "金额")
                return string.Empty;

            ValidatorAttribute[] attrs = new ValidatorAttribute[] 
            {
				new RequiredAttribute(), 
                new Decimal13_maxDec(),
                new GreaterEqual0()
			};
            // Checks run in array order and stop at the first failure, so an empty value reports
            // the required message, not a format or sign error.
            foreach (var attr in attrs)
            {
                var msg = attr.Validate(value);
                if (!string.IsNullOrEmpty(msg))
                    return msg;
            }
            return string.Empty;
        }
    }



    /// <summary>
    /// 投标报价金额
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = true)]
    public class ZJ_Tbbh_Money : ValidatorAttribute
    {
        public override int Order
        {
            get
            {
                return 1100;
            }
        }
        public override string Validate(object value)
        {
            // Mirrors the rate validator: under a "费率" quote the amount field is skipped.
            if (DataModel<DModel>.Current.报价类型 == "费率")
                return string.Empty;

            ValidatorAttribute[] attrs = new ValidatorAttribute[] 
            {
				new RequiredAttribute(), 
                new Decimal13_2(),
                new GreaterEqual0()
			};
            foreach (var attr in attrs)
            {
                var msg = attr.Validate(value);
                if (!string.IsNullOrEmpty(msg))
                    return msg;
            }
            return string.Empty;
        }
    }
}
