// Area D: the expression evaluator behind the rules' IsEnabled conditions.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace TORVIVO.Framework
{
    /// <summary>Supplies a variable's value (<paramref name="args"/> empty) or a function's result (<paramref name="args"/> = its evaluated arguments).</summary>
    public delegate object VariableValueEvaluator(string name, object[] args);

    /// <summary>
    /// Evaluates an expression such as <c>是否联合体 == "是" &amp;&amp; (投标保证金 &gt; 0 || !免缴)</c>.
    /// Syntax: numbers; strings in '…' or "…"; true/false; names (letters of any script, digits, _ and .; or any text in [ ]),
    /// whose value the evaluator supplies; name(arg, …) calls the evaluator with the arguments;
    /// operators by rising precedence: || or, &amp;&amp; and, ! not, comparisons (== = != &lt;&gt; &lt; &lt;= &gt; &gt;=), + -, * / %, unary -, ( ).
    /// Values that read as numbers compare and add as numbers, others as text (+ joins text).
    /// The result is a bool, a decimal or a string. A syntax error throws.
    /// </summary>
    public static partial class CalculatorHelper
    {
        /// <summary>
        /// Parses and evaluates in one pass: each Parse method handles one precedence level and
        /// calls the next tighter one, so values are computed as the text is read and no tree is
        /// kept.
        /// </summary>
        public static object Evaluate(string expression, VariableValueEvaluator evaluator)
        {
            var p = new Parser(expression ?? string.Empty, evaluator);
            object value = p.ParseOr();
            p.SkipSpace();
            // ParseOr stops at the first text it cannot continue with; anything left, such as the
            // ')' in "a)", is reported here with its position.
            if (!p.AtEnd) throw new FormatException($"表达式[{expression}]在位置{p.Pos}处无法识别");
            return value;
        }

        class Parser
        {
            readonly string s;
            readonly VariableValueEvaluator eval;
            public int Pos;
            public Parser(string text, VariableValueEvaluator evaluator) { s = text; eval = evaluator; }
            public bool AtEnd => Pos >= s.Length;

            public void SkipSpace() { while (!AtEnd && char.IsWhiteSpace(s[Pos])) Pos++; }

            /// <summary>
            /// Skips spaces, then consumes the token only on a match; word tokens match
            /// case-insensitively and must not run into a following name character.
            /// </summary>
            bool Accept(string token, bool word = false)
            {
                SkipSpace();
                if (string.Compare(s, Pos, token, 0, token.Length, word ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal) != 0) return false;
                // Without this check "or" would be taken from the start of the name "order",
                // leaving "der" behind.
                if (word && Pos + token.Length < s.Length && IsNameChar(s[Pos + token.Length])) return false;
                Pos += token.Length;
                return true;
            }

            static bool IsNameChar(char c) => char.IsLetterOrDigit(c) || c == '_' || c == '.';

            public object ParseOr()
            {
                object left = ParseAnd();
                // The right side is always parsed and its names evaluated, even when the left side
                // is already true; only the combining is boolean.
                while (Accept("||") || Accept("or", true))
                {
                    object right = ParseAnd();
                    left = ToBool(left) || ToBool(right);
                }
                return left;
            }

            object ParseAnd()
            {
                object left = ParseNot();
                while (Accept("&&") || Accept("and", true))
                {
                    object right = ParseNot();
                    left = ToBool(left) && ToBool(right);
                }
                return left;
            }

            object ParseNot()
            {
                SkipSpace();
                // A '!' followed by '=' is left for ParseCompare as "!=". Because not sits above
                // comparison, "!a == b" reads as !(a == b).
                if (!AtEnd && s[Pos] == '!' && !(Pos + 1 < s.Length && s[Pos + 1] == '=')) { Pos++; return !ToBool(ParseNot()); }
                if (Accept("not", true)) return !ToBool(ParseNot());
                return ParseCompare();
            }

            object ParseCompare()
            {
                object left = ParseAdd();
                // Two-character operators are tried first so ">=" is not read as ">" and a stray
                // "=". Only one comparison is taken: "1 < 2 < 3" leaves "< 3" unread and Evaluate
                // throws.
                foreach (var op in new[] { "==", "!=", "<>", ">=", "<=", "=", ">", "<" })
                {
                    if (!Accept(op)) continue;
                    object right = ParseAdd();
                    decimal a, b;
                    // The non-short-circuit & runs both TryNumber calls so a and b are both
                    // assigned. Example: "10" against 9 compares as numbers (10 > 9); "abc"
                    // against 1 compares the texts "abc" and "1" ordinally.
                    bool numeric = TryNumber(left, out a) & TryNumber(right, out b);
                    int cmp = numeric ? a.CompareTo(b) : string.CompareOrdinal(ToText(left), ToText(right));
                    switch (op)
                    {
                        case "==": case "=": return cmp == 0;
                        case "!=": case "<>": return cmp != 0;
                        case ">=": return cmp >= 0;
                        case "<=": return cmp <= 0;
                        case ">": return cmp > 0;
                        default: return cmp < 0;
                    }
                }
                return left;
            }

            object ParseAdd()
            {
                object left = ParseMul();
                while (true)
                {
                    if (Accept("+"))
                    {
                        object right = ParseMul();
                        decimal a, b;
                        // Adds when both sides read as numbers, otherwise joins their text: 1 +
                        // "2" gives 3, "a" + 1 gives "a1", true + 1 gives "true1" because bools
                        // never count as numbers.
                        left = TryNumber(left, out a) && TryNumber(right, out b) ? (object)(a + b) : ToText(left) + ToText(right);
                    }
                    else if (Accept("-")) left = Number(left) - Number(ParseMul());
                    else return left;
                }
            }

            object ParseMul()
            {
                object left = ParseUnary();
                while (true)
                {
                    // Subtraction, *, / and % take numbers only, through Number; a divisor of 0
                    // makes the decimal division throw DivideByZeroException.
                    if (Accept("*")) left = Number(left) * Number(ParseUnary());
                    else if (Accept("/")) left = Number(left) / Number(ParseUnary());
                    else if (Accept("%")) left = Number(left) % Number(ParseUnary());
                    else return left;
                }
            }

            object ParseUnary()
            {
                // Unary signs work on numbers only and may repeat: "--2" gives 2.
                if (Accept("-")) return -Number(ParseUnary());
                if (Accept("+")) return Number(ParseUnary());
                return ParsePrimary();
            }

            object ParsePrimary()
            {
                SkipSpace();
                if (AtEnd) throw new FormatException($"表达式[{s}]不完整");
                char c = s[Pos];
                if (c == '(')
                {
                    Pos++;
                    object v = ParseOr();
                    if (!Accept(")")) throw new FormatException($"表达式[{s}]缺少右括号");
                    return v;
                }
                if (c == '\'' || c == '"')
                {
                    // A string ends at the next quote of the same kind, with no escapes; 'say
                    // "hi"' works because the kinds differ.
                    int end = s.IndexOf(c, Pos + 1);
                    if (end < 0) throw new FormatException($"表达式[{s}]中的字符串未结束");
                    string text = s.Substring(Pos + 1, end - Pos - 1);
                    Pos = end + 1;
                    return text;
                }
                if (char.IsDigit(c))
                {
                    // Digits and dots are read greedily, so "1.2.3" reaches decimal.Parse and
                    // throws FormatException; ".5" starts with a name character and is looked up
                    // as a name.
                    int start = Pos;
                    while (!AtEnd && (char.IsDigit(s[Pos]) || s[Pos] == '.')) Pos++;
                    return decimal.Parse(s.Substring(start, Pos - start), CultureInfo.InvariantCulture);
                }
                string name;
                if (c == '[')
                {
                    // A bracketed name may hold any text but ']', such as spaces or operators, and
                    // skips the true/false check below.
                    int end = s.IndexOf(']', Pos + 1);
                    if (end < 0) throw new FormatException($"表达式[{s}]缺少]");
                    name = s.Substring(Pos + 1, end - Pos - 1);
                    Pos = end + 1;
                }
                else if (IsNameChar(c))
                {
                    int start = Pos;
                    while (!AtEnd && IsNameChar(s[Pos])) Pos++;
                    name = s.Substring(start, Pos - start);
                    // Bare true and false in any case are literals and never reach the evaluator.
                    if (name.Equals("true", StringComparison.OrdinalIgnoreCase)) return true;
                    if (name.Equals("false", StringComparison.OrdinalIgnoreCase)) return false;
                }
                else throw new FormatException($"表达式[{s}]在位置{Pos}处无法识别");

                // A name followed by '(' is a call; otherwise args stays empty, which is how the
                // evaluator is asked for a variable.
                var args = new List<object>();
                if (Accept("("))
                {
                    if (!Accept(")"))
                    {
                        do args.Add(ParseOr()); while (Accept(","));
                        if (!Accept(")")) throw new FormatException($"表达式[{s}]缺少右括号");
                    }
                }
                // A null evaluator fails only once a name is met, so expressions of literals alone
                // evaluate without one.
                if (eval == null) throw new InvalidOperationException($"表达式[{s}]中的[{name}]无法取值");
                return eval(name, args.ToArray());
            }

            static bool TryNumber(object o, out decimal d)
            {
                d = 0;
                // Bools stay out of arithmetic and numeric comparison, so true == 1 compares the
                // texts "true" and "1" and is false.
                if (o == null || o is bool) return false;
                if (o is decimal m) { d = m; return true; }
                // NumberStyles.Number with the invariant culture accepts a sign, a decimal point
                // and thousands separators: " 1,000 " reads as 1000.
                return decimal.TryParse(o.ToString().Trim(), NumberStyles.Number, CultureInfo.InvariantCulture, out d);
            }

            decimal Number(object o)
            {
                decimal d;
                if (TryNumber(o, out d)) return d;
                // null and blank text count as 0 in arithmetic; any other non-number throws.
                if (o == null || (o is string str && str.Trim().Length == 0)) return 0;
                throw new FormatException($"表达式[{s}]中的值[{o}]不是数字");
            }

            static string ToText(object o) => o == null ? string.Empty : o is bool b ? (b ? "true" : "false") : o.ToString();

            static bool ToBool(object o) => o.ToSafeBoolean();
        }
    }
}
