/*
 * Validation attribute that fixes the framework's maximum text length at 100, passing the limit to
 * the base constructor and to MaxLength.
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
    public class MaxLength100 : TORVIVO.Framework.MaxLengthAttribute
    {
        public MaxLength100():base(100)
        {
            this.MaxLength = 100;
        }
    }
}
