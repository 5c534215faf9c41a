/*
 * Declares an attribute, usable more than once on a property or field, that sets the framework's
 * decimal-number check to unsigned with 13 integer and 4 decimal digits.
 */
using TORVIVO.Framework;
using System;

namespace TORVIVO.ComnBidderV5
{
    /// <summary>
    /// 小数验证
    /// 整数13位小数4位
    /// </summary>
    [AttributeUsage(
        (AttributeTargets.Property | AttributeTargets.Field),
        AllowMultiple = true
    )]
    public class Decimal13_4 : TORVIVO.Framework.DecimalNumAttribute
    {
        public Decimal13_4()
        {
            this.Signed = false;
            this.IntegerPart = 13;
            this.DecimalPart = 4;
        }
    }
}
