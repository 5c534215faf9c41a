/*
 * Declares two validation attributes, Decimal13_2 and Money13_2, that set the framework's
 * decimal-number check the same way: unsigned, 13 integer digits and 2 decimal digits.
 */
using TORVIVO.Framework;
using System;

namespace TORVIVO.ComnBidderV5
{
    /// <summary>
    /// 小数验证
    /// 整数13位小数2位
    /// </summary>
    [AttributeUsage(
        (AttributeTargets.Property | AttributeTargets.Field),
        AllowMultiple = true
    )]
    public class Decimal13_2 : TORVIVO.Framework.DecimalNumAttribute
    {
        /// <summary>
        /// The limits are fixed in the constructor, so every use of the attribute applies the same
        /// settings.
        /// </summary>
        public Decimal13_2()
        {
            this.Signed = false;
            this.IntegerPart = 13;
            this.DecimalPart = 2;
        }
    }
    /// <summary>
    /// 小数验证
    /// 整数13位小数2位
    /// </summary>
    [AttributeUsage(
        (AttributeTargets.Property | AttributeTargets.Field),
        AllowMultiple = true
    )]
    public class Money13_2 : TORVIVO.Framework.DecimalNumAttribute
    {
        /// <summary>
        /// Same three settings as Decimal13_2; the two differ only in type name.
        /// </summary>
        public Money13_2()
        {
            this.Signed = false;
            this.IntegerPart = 13;
            this.DecimalPart = 2;
        }
    }
}
