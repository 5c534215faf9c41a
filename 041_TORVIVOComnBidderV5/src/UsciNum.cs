/*
 * Validation attribute for unified social credit codes that skips empty values and checks all
 * others against a fixed 18-character pattern.
 */
using TORVIVO.Framework;
using System;
using System.Text.RegularExpressions;

namespace TORVIVO.ComnBidderV5
{
    /// <summary>
    /// 统一社会信用代码验证
    /// </summary>
    [AttributeUsage(AttributeTargets.Property|AttributeTargets.Field, AllowMultiple = true)]
    public class UsciNum : TORVIVO.Framework.ValidatorAttribute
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
            var data = value.ToSafeString("");
            // A null or empty value returns no error, so the field stays optional.
            if (!string.IsNullOrEmpty(data))
            {
                // The pattern is two characters from the allowed set, six digits, then ten more
                // from that set, which excludes I, O, S, V and Z; it checks shape only.
                string parrtern = @"^[0-9A-HJ-NPQRTUWXY]{2}\d{6}[0-9A-HJ-NPQRTUWXY]{10}$";
                var match = Regex.Match(data, parrtern, RegexOptions.Singleline);
                if (!match.Success)
                {
                    return this.ErrorMsg ?? "格式不正确，请输入正确的统一社会信用代码";
                }
            }
            return string.Empty;
        }
    }
}
