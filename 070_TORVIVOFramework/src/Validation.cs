/*
 * Each rule turns the value into trimmed text through Text, checks that text, and returns an empty
 * string on a pass or, through Fail, its message. Order groups the rules: Required 100, the two
 * length rules 200, the two number formats 300, Compare 400 and the ID number 500. A field can
 * carry several rules, and the first failing message is what the user sees when they run in that
 * order.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace TORVIVO.Framework
{
    /// <summary>
    /// A rule on a form value. Validate returns "" (or null) when the value passes, else the message to show;
    /// an empty value passes every rule but Required, so a field that must be filled carries Required too.
    /// ErrorMsg, when set, replaces the rule's own message; ItemName is the field being checked.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = true)]
    public abstract class ValidatorAttribute : Attribute
    {
        /// <summary>Rules of one field run in ascending Order.</summary>
        public abstract int Order { get; }

        public abstract string Validate(object value);

        public string ItemName { get; set; }

        public string ErrorMsg { get; set; }

        internal static string Text(object value)
        {
            // Invariant culture turns a double 1.5 into "1.5" and never "1,5", so the number
            // patterns below match on any locale. Trim makes a value of only spaces count as
            // empty.
            return value == null ? "" : Convert.ToString(value, CultureInfo.InvariantCulture).Trim();
        }

        internal string Fail(string message)
        {
            // Any non-null ErrorMsg is returned in place of the rule's own text, for every failure
            // that rule reports.
            return ErrorMsg ?? message;
        }
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = true)]
    public class RequiredAttribute : ValidatorAttribute
    {
        public override int Order { get { return 100; } }

        public override string Validate(object value)
        {
            return Text(value).Length == 0 ? Fail("不能为空，请填写") : string.Empty;
        }
    }

    /// <summary>Length in characters, or in bytes with a Chinese character counted as two when IsChineseTwoChar.</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = true)]
    public class MaxLengthAttribute : ValidatorAttribute
    {
        public MaxLengthAttribute(int maxLength)
        {
            MaxLength = maxLength;
        }

        public int MaxLength { get; set; }

        public bool IsChineseTwoChar { get; set; }

        public override int Order { get { return 200; } }

        internal static int Length(string text, bool chineseTwoChar)
        {
            // Every UTF-16 unit above 0x7F counts two, not only Chinese characters, so "ab中"
            // counts 1+1+2 = 4 and a surrogate pair counts 4.
            return chineseTwoChar ? text.Sum(c => c > 0x7F ? 2 : 1) : text.Length;
        }

        public override string Validate(object value)
        {
            var text = Text(value);
            // With MaxLength 4, "abc中" fails when IsChineseTwoChar is set (3+2 = 5) and passes
            // when it is not (4 characters).
            return Length(text, IsChineseTwoChar) > MaxLength ? Fail(string.Format("长度不能超过{0}个字符，请修改", MaxLength)) : string.Empty;
        }
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = true)]
    public class MinLengthAttribute : ValidatorAttribute
    {
        public MinLengthAttribute(int minLength)
        {
            MinLength = minLength;
        }

        public int MinLength { get; set; }

        public bool IsChineseTwoChar { get; set; }

        public override int Order { get { return 200; } }

        public override string Validate(object value)
        {
            var text = Text(value);
            if (text.Length == 0) return string.Empty;
            // Counts with MaxLengthAttribute.Length, so both length rules on one field measure the
            // same way.
            return MaxLengthAttribute.Length(text, IsChineseTwoChar) < MinLength ? Fail(string.Format("长度不能少于{0}个字符，请修改", MinLength)) : string.Empty;
        }
    }

    /// <summary>A whole number of at most IntegerPart digits; negative only when Signed.</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = true)]
    public class IntegerNumAttribute : ValidatorAttribute
    {
        public int IntegerPart { get; set; } = int.MaxValue;

        public bool Signed { get; set; } = true;

        public override int Order { get { return 300; } }

        public override string Validate(object value)
        {
            var text = Text(value);
            if (text.Length == 0) return string.Empty;
            // Allows only an optional leading minus and digits, so "+5", "1.0" and "1,000" fail
            // the format check.
            var m = Regex.Match(text, @"^(-?)(\d+)$");
            if (!m.Success) return Fail("格式不正确，请输入整数");
            if (m.Groups[1].Length > 0 && !Signed) return Fail("不能为负数，请修改");
            // Leading zeros are not counted: with IntegerPart 1, "-007" trims to "7" and passes,
            // and "0" trims to "" of length 0.
            if (m.Groups[2].Value.TrimStart('0').Length > IntegerPart) return Fail(string.Format("整数位不能超过{0}位，请修改", IntegerPart));
            return string.Empty;
        }
    }

    /// <summary>A decimal number of at most IntegerPart integer digits and DecimalPart decimals; negative only when Signed.</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = true)]
    public class DecimalNumAttribute : ValidatorAttribute
    {
        public int IntegerPart { get; set; } = int.MaxValue;

        public int DecimalPart { get; set; } = int.MaxValue;

        public bool Signed { get; set; } = true;

        public override int Order { get { return 300; } }

        public override string Validate(object value)
        {
            var text = Text(value);
            if (text.Length == 0) return string.Empty;
            // An integer part is required and a point must be followed by a digit, so ".5" and
            // "5." both fail the format check.
            var m = Regex.Match(text, @"^(-?)(\d+)(?:\.(\d+))?$");
            if (!m.Success) return Fail("格式不正确，请输入数字");
            if (m.Groups[1].Length > 0 && !Signed) return Fail("不能为负数，请修改");
            if (m.Groups[2].Value.TrimStart('0').Length > IntegerPart) return Fail(string.Format("整数位不能超过{0}位，请修改", IntegerPart));
            // Group 3 is empty when there is no fraction. Trailing zeros count, so with
            // DecimalPart 2 the value "3.140" fails.
            if (m.Groups[3].Length > DecimalPart)
                return Fail(DecimalPart == 0 ? "不能有小数，请修改" : string.Format("小数位不能超过{0}位，请修改", DecimalPart));
            return string.Empty;
        }
    }

    /// <summary>A number above GreaterThan and/or not below GreaterEqual (a bound left unset is not checked).</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = true)]
    public class CompareAttribute : ValidatorAttribute
    {
        /// <summary>
        /// The sentinel means a bound of int.MinValue itself can never be checked.
        /// </summary>
        const int Unset = int.MinValue;

        public int GreaterThan { get; set; } = Unset;

        public int GreaterEqual { get; set; } = Unset;

        public override int Order { get { return 400; } }

        public override string Validate(object value)
        {
            var text = Text(value);
            if (text.Length == 0) return string.Empty;
            decimal number;
            // NumberStyles.Number accepts thousands separators and signs, so "1,000" parses as
            // 1000 here even though DecimalNum rejects it.
            if (!decimal.TryParse(text, NumberStyles.Number, CultureInfo.InvariantCulture, out number)) return Fail("格式不正确，请输入数字");
            // The comparison is strict: with GreaterThan 0, "0" fails and "0.01" passes. When both
            // bounds are set, GreaterThan is checked first.
            if (GreaterThan != Unset && !(number > GreaterThan)) return Fail(string.Format("必须大于{0}，请修改", GreaterThan));
            if (GreaterEqual != Unset && !(number >= GreaterEqual)) return Fail(string.Format("必须大于等于{0}，请修改", GreaterEqual));
            return string.Empty;
        }
    }

    /// <summary>A mainland resident ID number: 18 characters with a valid birth date and check digit (GB 11643).</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = true)]
    public class IDCodeValidateAttribute : ValidatorAttribute
    {
        static readonly int[] Weights = { 7, 9, 10, 5, 8, 4, 2, 1, 6, 3, 7, 9, 10, 5, 8, 4, 2 };
        const string CheckCodes = "10X98765432";

        public override int Order { get { return 500; } }

        public override string Validate(object value)
        {
            // Upper-casing lets a lowercase x check digit match.
            var text = Text(value).ToUpperInvariant();
            if (text.Length == 0) return string.Empty;
            DateTime birth;
            // The birth date is characters 7 to 14. TryParseExact rejects impossible dates such as
            // a February 30, and a date after today also fails.
            if (!Regex.IsMatch(text, @"^\d{17}[\dX]$")
                || !DateTime.TryParseExact(text.Substring(6, 8), "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out birth)
                || birth > DateTime.Today)
                return Fail("格式不正确，请输入正确的身份证号码");
            var sum = 0;
            // The pattern above guarantees the first 17 characters are digits, so text[i] - '0' is
            // always 0 to 9.
            for (var i = 0; i < 17; i++) sum += (text[i] - '0') * Weights[i];
            // sum % 11 is always 0 to 10 and indexes the 11-character CheckCodes. The character
            // found there must equal the 18th character, so a remainder of 2 requires 'X'.
            return CheckCodes[sum % 11] == text[17] ? string.Empty : Fail("校验位不正确，请输入正确的身份证号码");
        }
    }
}
