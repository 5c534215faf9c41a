/*
 * Validation attribute that fixes the framework's maximum text length at 1000, passing the limit
 * to the base constructor and to MaxLength.
 */
using TORVIVO.Framework;
using System;

namespace TORVIVO.ComnBidderV5
{
    /// <summary>
    /// 文本最大长度
    /// </summary>
    [AttributeUsage(
        (AttributeTargets.Property|AttributeTargets.Field),
        AllowMultiple = true
    )]
    public class MaxLength1000 : TORVIVO.Framework.MaxLengthAttribute
    {
        public MaxLength1000():base(1000)
        {
            this.MaxLength = 1000;
        }
    }
}
