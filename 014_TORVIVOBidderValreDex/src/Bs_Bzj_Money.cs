/*
 * Checks a single property or field value by running three checks in a fixed order and returning
 * the first non-empty message, or an empty string when every check passes.
 */
using TORVIVO.ComnBidderV5;
using TORVIVO.Framework;
using System;
using System.Collections.Generic;

namespace TORVIVO.Bidder.ValreDex
{
    /// <summary>
    /// 保证金金额 的 合法性验证。
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = true)]
    public class Bs_Bzj_Money : ValidatorAttribute
    {
        public override int Order => 1100;
        public override string Validate(object value)
        {
            // The literal "无" counts as valid and returns at once, so it never reaches the
            // required or numeric checks.
            if (value.ToSafeString() == "无")
                return string.Empty;

            List<ValidatorAttribute> checkers = new List<ValidatorAttribute>();
            checkers.Add(new RequiredAttribute());
            checkers.Add(new Decimal13_2());
            checkers.Add(new GreaterEqual0());

            // Stops at the first failure: if the required check returns a message, the decimal and
            // non-negative checks never run, and the user sees one message at a time.
            foreach (var checker in checkers)
            {
                string msg = checker.Validate(value);
                if (!string.IsNullOrEmpty(msg))
                    return msg;
            }
            return string.Empty;
        }
    }
}
