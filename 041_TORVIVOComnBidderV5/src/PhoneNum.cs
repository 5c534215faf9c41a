/*
 * Validation attribute for mobile numbers that lets empty values pass and checks all others
 * against a fixed pattern.
 */
using TORVIVO.Framework;
using System;
using System.Text.RegularExpressions;

namespace TORVIVO.ComnBidderV5
{
    /// <summary>
    /// 手机号码验证
    /// </summary>
    [AttributeUsage(AttributeTargets.Property|AttributeTargets.Field, AllowMultiple = true)]
    public class PhoneNum : TORVIVO.Framework.ValidatorAttribute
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
            // A null or empty value returns no error, so this check alone leaves the field
            // optional.
            if (!string.IsNullOrEmpty(data))
            {
                // Eleven digits starting with 1, with the second character from the bracketed set;
                // e.g. "13812345678" passes and "12812345678" fails.
                string parrtern = @"^[1][3,4,5,6,7,8,9][0-9]{9}$";
                var match = Regex.Match(data, parrtern, RegexOptions.Singleline);
                if (!match.Success)
                {
                    return this.ErrorMsg ?? "格式不正确，请输入正确的手机号码";
                }
            }
            return string.Empty;
        }
    }
}
