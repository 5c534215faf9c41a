/*
 * Validates a property or field value. The literal "无" passes outright; any other value runs
 * through a required check, a Decimal13_2 check and a GreaterEqual0 check in that order, and the
 * first non-empty message is returned as the error.
 */
using TORVIVO.Framework;

using System;
using System.Collections.Generic;
using TORVIVO.ComnBidderV5;
using System.Windows;
using System.Xml.XPath;

namespace TORVIVO.Bidder.VeltaBex
{
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = true)]
    public class Bs_Bzj_Money : ValidatorAttribute
    {
        public override int Order
        {
            get { return 1100; }
        }

        public override string Validate(object value)
        {

            if (value.ToSafeString() == "无")
            {
                return string.Empty;
            }

            var v = new List<ValidatorAttribute>
            {
                new RequiredAttribute(),
                new Decimal13_2(),
                new GreaterEqual0()
            };
            // Stops at the first failure, so each later check runs only once the earlier ones
            // pass.
            foreach (var by in v)
            {
                var each = by.Validate(value);
                if (!string.IsNullOrEmpty(each)) return each;
            }
            return string.Empty;
        }

    }
}
