/*
 * Declares an attribute, usable more than once on a property or field, that sets the framework's
 * decimal-number check to unsigned with 13 integer and 6 decimal digits.
 */
using TORVIVO.Framework;
using System;

namespace TORVIVO.ComnBidderV5
{
    /// <summary>
    /// 小数验证
    /// 整数13位小数6位
    /// </summary>
    [AttributeUsage(
        (AttributeTargets.Property | AttributeTargets.Field),
        AllowMultiple = true
    )]
    public class Decimal13_6 : TORVIVO.Framework.DecimalNumAttribute
    {
        public Decimal13_6()
        {
            this.Signed = false;
            this.IntegerPart = 13;
            this.DecimalPart = 6;
        }
    }
}
