/*
 * Validation attribute that fixes the framework's maximum text length at 500, passing the limit to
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
    public class MaxLength500 : TORVIVO.Framework.MaxLengthAttribute
    {
        public MaxLength500():base(500)
        {
            this.MaxLength = 500;
        }
    }
}
