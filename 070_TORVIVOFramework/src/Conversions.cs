// Area D: JSON / XML / conversion helpers and extension methods.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace TORVIVO.Framework
{
    /// <summary>JSON text to and from objects (Newtonsoft.Json); also as extensions <c>obj.SerializeObject()</c>, <c>json.DeserializeObject&lt;T&gt;()</c>.</summary>
    public static partial class JsonHelper
    {
        public static string SerializeObject(this object o, bool indented = false)
        {
            return JsonConvert.SerializeObject(o, indented ? Newtonsoft.Json.Formatting.Indented : Newtonsoft.Json.Formatting.None,
                new JsonSerializerSettings { ReferenceLoopHandling = ReferenceLoopHandling.Ignore });
        }

        /// <summary>Blank text gives default(T).</summary>
        public static T DeserializeObject<T>(this string json)
        {
            if (string.IsNullOrWhiteSpace(json)) return default(T);
            return JsonConvert.DeserializeObject<T>(json, new JsonSerializerSettings { ObjectCreationHandling = ObjectCreationHandling.Replace });
        }
    }

    /// <summary>Objects to and from XML files (System.Xml.Serialization, UTF-8). StructureModel's Structure.xml is in this form.</summary>
    public static partial class XmlHelper
    {
        public static T LoadFromXml<T>(string path)
        {
            using (var fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                return (T)new XmlSerializer(typeof(T)).Deserialize(fs);
        }

        public static void SaveToXml(object obj, string path)
        {
            string dir = Path.GetDirectoryName(Path.GetFullPath(path));
            if (!Directory.Exists(dir)) Directory.CreateDirectory(dir);
            using (var writer = new StreamWriter(path, false, new UTF8Encoding(false)))
                new XmlSerializer(obj.GetType()).Serialize(writer, obj);
        }
    }

    /// <summary>Objects as XML text.</summary>
    public static partial class XmlSchemaHelper
    {
        public static string XmlSerializer<T>(T obj)
        {
            var sb = new StringBuilder();
            using (var writer = XmlWriter.Create(sb, new XmlWriterSettings { Indent = true, OmitXmlDeclaration = true }))
                new XmlSerializer(typeof(T)).Serialize(writer, obj);
            return sb.ToString();
        }
    }

    /// <summary>String constants.</summary>
    public static partial class GStr
    {
        public const string Empty = "";
    }

    /// <summary>Number conversions.</summary>
    public static partial class GConverter
    {
        static readonly string[] Digits = { "零", "壹", "贰", "叁", "肆", "伍", "陆", "柒", "捌", "玖" };
        static readonly string[] Units = { "", "拾", "佰", "仟" };
        static readonly string[] Sections = { "", "万", "亿", "万亿" };

        /// <summary>
        /// An amount in Chinese capital numerals (人民币大写), rounded to 分: "壹佰贰拾叁元肆角伍分", "壹佰元整", "零元整";
        /// "整" ends an amount that has no 分. Negative amounts begin with "负". Text that is not a number throws.
        /// </summary>
        public static string ToBigRMB(string value)
        {
            decimal amount = decimal.Parse((value ?? "").Trim().Replace(",", ""), NumberStyles.Number, CultureInfo.InvariantCulture);
            return ToBigRMB(amount);
        }

        public static string ToBigRMB(decimal amount)
        {
            var sb = new StringBuilder();
            if (amount < 0) { sb.Append("负"); amount = -amount; }
            amount = Math.Round(amount, 2, MidpointRounding.AwayFromZero);
            decimal yuan = Math.Floor(amount);
            int fen = (int)((amount - yuan) * 100);
            int jiao = fen / 10; fen %= 10;
            if (yuan == 0 && jiao == 0 && fen == 0) return "零元整";
            if (yuan > 0) sb.Append(IntegerToChinese(yuan)).Append("元");
            if (jiao > 0) sb.Append(Digits[jiao]).Append("角");
            else if (fen > 0 && yuan > 0) sb.Append("零");
            if (fen > 0) sb.Append(Digits[fen]).Append("分");
            else sb.Append("整");
            return sb.ToString();
        }

        static string IntegerToChinese(decimal number)
        {
            string s = number.ToString("0", CultureInfo.InvariantCulture);
            var groups = new List<string>();
            for (int end = s.Length; end > 0; end -= 4)
                groups.Insert(0, s.Substring(Math.Max(0, end - 4), end - Math.Max(0, end - 4)));
            var sb = new StringBuilder();
            bool zeroPending = false;
            for (int g = 0; g < groups.Count; g++)
            {
                string grp = groups[g].PadLeft(4, '0');
                int section = groups.Count - 1 - g;
                if (int.Parse(grp) == 0) { zeroPending = sb.Length > 0; continue; }
                for (int i = 0; i < 4; i++)
                {
                    int d = grp[i] - '0';
                    if (d == 0) { if (sb.Length > 0) zeroPending = true; continue; }
                    if (zeroPending) { sb.Append("零"); zeroPending = false; }
                    sb.Append(Digits[d]).Append(Units[3 - i]);
                }
                sb.Append(Sections[section]);
            }
            return sb.ToString();
        }
    }

    /// <summary>Runs work on the WPF UI thread.</summary>
    public static partial class DispatcherHelper
    {
        public static void Invoke(Action action)
        {
            var dispatcher = System.Windows.Application.Current?.Dispatcher;
            if (dispatcher == null || dispatcher.CheckAccess()) action();
            else GApplication.Invoke(action);
        }
    }
}

namespace System
{
    /// <summary>The static form one part calls by its full name (<c>System.TypeExtension.ToSafeInt(text, 0)</c>).</summary>
    public static partial class TypeExtension
    {
        public static int ToSafeInt(object o, int def) => TORVIVO.TypeExtension.ToSafeInt(o, def);
    }
}

namespace TORVIVO
{
    using System;
    using System.Threading.Tasks;
    using TORVIVO.Framework;

    /// <summary>
    /// Extension methods on the common types: conversions that never throw, XML attribute reading, strings, collections.
    /// In namespace TORVIVO, the enclosing namespace of every part, so each part's files see them whatever their usings
    /// (some files call them with neither <c>using System;</c> nor <c>using TORVIVO.Framework;</c>), and a bare
    /// <c>TypeExtension.X(...)</c> finds this class before any <c>using</c>d one.
    /// </summary>
    public static partial class TypeExtension
    {
        // ---- safe conversions ----

        /// <summary>The value as text; null (or DBNull) gives <paramref name="def"/>.</summary>
        public static string ToSafeString(this object o, string def = "")
        {
            if (o == null || o is DBNull) return def;
            return o.ToString();
        }

        /// <summary>The value as an int; a value that is not a number gives <paramref name="def"/> (decimals are truncated).</summary>
        public static int ToSafeInt(this object o, int def = 0)
        {
            if (o == null || o is DBNull) return def;
            if (o is int i) return i;
            string s = o.ToString().Trim();
            int r;
            if (int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out r)) return r;
            decimal d;
            if (decimal.TryParse(s, NumberStyles.Number, CultureInfo.InvariantCulture, out d) && d >= int.MinValue && d <= int.MaxValue)
                return (int)d;
            return def;
        }

        /// <summary>The value as a decimal; a value that is not a number gives <paramref name="def"/>.</summary>
        public static decimal ToSafeDecimal(this object o, decimal def = 0m)
        {
            if (o == null || o is DBNull) return def;
            if (o is decimal m) return m;
            decimal d;
            string s = o.ToString().Trim().Replace(",", "");
            if (decimal.TryParse(s, NumberStyles.Number | NumberStyles.AllowExponent, CultureInfo.InvariantCulture, out d)) return d;
            return def;
        }

        public static double ToSafeDouble(this object o, double def = 0d)
        {
            if (o == null || o is DBNull) return def;
            if (o is double x) return x;
            double d;
            if (double.TryParse(o.ToString().Trim(), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out d)) return d;
            return def;
        }

        /// <summary>true for a bool true, "true"/"1"/"是"/"yes" (any case), a non-zero number; otherwise false (or <paramref name="def"/> when null or blank).</summary>
        public static bool ToSafeBoolean(this object o, bool def = false)
        {
            if (o == null || o is DBNull) return def;
            if (o is bool b) return b;
            string s = o.ToString().Trim();
            if (s.Length == 0) return def;
            if (s.Equals("true", StringComparison.OrdinalIgnoreCase) || s == "是" || s.Equals("yes", StringComparison.OrdinalIgnoreCase)) return true;
            decimal d;
            if (decimal.TryParse(s, NumberStyles.Number, CultureInfo.InvariantCulture, out d)) return d != 0;
            return false;
        }

        public static bool IsNullOrEmpty(this string s)
        {
            return string.IsNullOrEmpty(s);
        }

        // ---- strings ----

        /// <summary>string.Format with this text as the format.</summary>
        public static string F(this string format, params object[] args)
        {
            return string.Format(format, args);
        }

        /// <summary>string.Format with this text as the format.</summary>
        public static string FormatWith(this string format, params object[] args)
        {
            return string.Format(format, args);
        }

        /// <summary>The text without the repeats of <paramref name="trim"/> at its end ("1,2,".TrimEnd(",") is "1,2").</summary>
        public static string TrimEnd(this string s, string trim, StringComparison comparison = StringComparison.Ordinal)
        {
            if (string.IsNullOrEmpty(s) || string.IsNullOrEmpty(trim)) return s;
            while (s.EndsWith(trim, comparison)) s = s.Substring(0, s.Length - trim.Length);
            return s;
        }

        /// <summary>The text without the repeats of <paramref name="trim"/> at its start.</summary>
        public static string TrimStart(this string s, string trim, StringComparison comparison = StringComparison.Ordinal)
        {
            if (string.IsNullOrEmpty(s) || string.IsNullOrEmpty(trim)) return s;
            while (s.StartsWith(trim, comparison)) s = s.Substring(trim.Length);
            return s;
        }

        /// <summary>Every position of <paramref name="c"/> in the text.</summary>
        public static List<int> IndexsOf(this string s, char c)
        {
            var list = new List<int>();
            if (s == null) return list;
            for (int i = s.IndexOf(c); i >= 0; i = s.IndexOf(c, i + 1)) list.Add(i);
            return list;
        }

        /// <summary>The text broken into lines of at most <paramref name="lineLength"/> characters (existing line breaks kept).</summary>
        public static string InsertNewLines(this string s, int lineLength)
        {
            if (string.IsNullOrEmpty(s) || lineLength <= 0) return s;
            var sb = new StringBuilder();
            int count = 0;
            foreach (char c in s)
            {
                if (c == '\n') count = -1;
                else if (count == lineLength) { sb.Append(Environment.NewLine); count = 0; }
                sb.Append(c);
                count++;
            }
            return sb.ToString();
        }

        /// <summary>The text with every character not allowed in a file name replaced by <paramref name="replacement"/>
        /// (without a replacement they are removed).</summary>
        public static string ToSafeFileName(this string name, char? replacement = null)
        {
            if (string.IsNullOrEmpty(name)) return name ?? string.Empty;
            var invalid = Path.GetInvalidFileNameChars().Concat(new[] { '\\', '/', ':', '*', '?', '"', '<', '>', '|' });
            var sb = new StringBuilder(name.Length);
            foreach (char c in name)
            {
                if (c < 32 || invalid.Contains(c)) { if (replacement.HasValue) sb.Append(replacement.Value); }
                else sb.Append(c);
            }
            return sb.ToString();
        }

        public static string ToSafeFileName(this string name, char replacement)
        {
            return ToSafeFileName(name, (char?)replacement);
        }

        /// <summary>A long name shortened to <paramref name="maxLength"/> characters by cutting out its middle ("abc…xyz"); the extension is kept.</summary>
        public static string CutFileNameTo(this string name, int maxLength)
        {
            if (string.IsNullOrEmpty(name) || name.Length <= maxLength) return name;
            if (maxLength < 4) return name.Substring(0, Math.Max(0, maxLength));
            int tail = (maxLength - 3) / 2;
            int head = maxLength - 3 - tail;
            return name.Substring(0, head) + "..." + name.Substring(name.Length - tail);
        }

        /// <summary>The file's content is a Word 97-2003 document (an OLE compound file).</summary>
        public static bool IsDoc(this string path) => GFileHelper.StartsWith(path, new byte[] { 0xD0, 0xCF, 0x11, 0xE0, 0xA1, 0xB1, 0x1A, 0xE1 });

        /// <summary>The file's content is an Office Open XML package (a zip).</summary>
        public static bool IsDocx(this string path) => GFileHelper.StartsWith(path, ZipHelper.ZipMark);

        /// <summary>A relative path written in a package's XML ("/a/b.pdf", "a\\b.pdf") in this system's form, without a leading separator,
        /// so that Path.Combine(folder, it) stays inside the folder. Null stays null.</summary>
        public static string AsFilePath(this string path)
        {
            if (string.IsNullOrEmpty(path)) return path;
            return path.Trim().Replace('/', Path.DirectorySeparatorChar).Replace('\\', Path.DirectorySeparatorChar).TrimStart(Path.DirectorySeparatorChar);
        }

        /// <summary>The amount in Chinese capital numerals; see <see cref="GConverter.ToBigRMB(string)"/>.</summary>
        public static string ToBigRMB(this string value)
        {
            return GConverter.ToBigRMB(value);
        }

        /// <summary>Joins the items with <paramref name="separator"/>.</summary>
        public static string Join<T>(this IEnumerable<T> items, string separator = ",")
        {
            if (items == null) return string.Empty;
            return string.Join(separator, items.Select(x => x == null ? string.Empty : x.ToString()));
        }

        // ---- collections ----

        /// <summary>Sets the value of <paramref name="key"/>, adding it when missing.</summary>
        public static void AddOrUpdate<TKey, TValue>(this IDictionary<TKey, TValue> dic, TKey key, TValue value)
        {
            dic[key] = value;
        }

        /// <summary>The value of <paramref name="key"/>, or <paramref name="def"/> when missing.</summary>
        public static string TryGetValue(this Dictionary<string, string> dic, string key, string def)
        {
            string value;
            if (dic != null && key != null && dic.TryGetValue(key, out value)) return value;
            return def;
        }

        public static void AddRange<T>(this ICollection<T> collection, IEnumerable<T> items)
        {
            if (items == null) return;
            foreach (var item in items.ToList()) collection.Add(item);
        }

        public static bool Contains<T>(this IEnumerable<T> items, Func<T, bool> predicate)
        {
            return items != null && items.Any(predicate);
        }

        /// <summary>Removes every item that matches.</summary>
        public static void Remove<T>(this ICollection<T> collection, Func<T, bool> predicate)
        {
            foreach (var item in collection.Where(predicate).ToList()) collection.Remove(item);
        }

        /// <summary>A deep copy made by an XML round trip (the form the structure model is saved in).</summary>
        public static T Clone<T>(this T obj)
        {
            if (obj == null) return obj;
            var serializer = new XmlSerializer(obj.GetType());
            using (var ms = new MemoryStream())
            {
                serializer.Serialize(ms, obj);
                ms.Position = 0;
                return (T)serializer.Deserialize(ms);
            }
        }

        /// <summary>Starts the task and returns it.</summary>
        public static Task StartNow(this Task task)
        {
            task.Start();
            return task;
        }

        // ---- XML ----

        /// <summary>The attribute's value, or <paramref name="def"/> when the node or attribute is missing.</summary>
        public static string ReadAttribute(this XmlNode node, string name, string def = "")
        {
            var attr = node?.Attributes?[name];
            return attr == null ? def : attr.Value;
        }

        /// <summary>The attribute's value, else the text of the child element of that name, else <paramref name="def"/>.</summary>
        public static string ReadNodeAttribute(this XmlNode node, string name, string def = null)
        {
            if (node == null) return def;
            var attr = node.Attributes?[name];
            if (attr != null) return attr.Value;
            var child = node[name];
            return child != null ? child.InnerText : def;
        }

        /// <summary><see cref="ReadNodeAttribute"/> on the first node matching <paramref name="xpath"/> below this one.</summary>
        public static string ReadXPathNodeAttribute(this XmlNode node, string xpath, string name, string def = null)
        {
            var target = node?.SelectSingleNode(xpath);
            return target == null ? def : target.ReadNodeAttribute(name, def);
        }

        /// <summary><see cref="ReadAttribute"/> on the first node matching <paramref name="xpath"/> below this one.</summary>
        public static string ReadXPathAttribute(this XmlNode node, string xpath, string name, string def)
        {
            var target = node?.SelectSingleNode(xpath);
            return target == null ? def : target.ReadAttribute(name, def);
        }

        /// <summary>The attribute's value; null when it is a number equal to zero (so reports print blank), <paramref name="def"/> when missing.</summary>
        public static string ReadAttributeNullIfIsZero(this XmlNode node, string name, string def = null)
        {
            string value = node.ReadAttribute(name, def);
            decimal d;
            if (!string.IsNullOrWhiteSpace(value) && decimal.TryParse(value.Trim(), NumberStyles.Number | NumberStyles.AllowExponent, CultureInfo.InvariantCulture, out d) && d == 0)
                return null;
            return value;
        }

        /// <summary>The node's XML text; "" for null.</summary>
        public static string ToSafeXmlString(this XmlNode node)
        {
            return node == null ? string.Empty : node.OuterXml;
        }
    }
}
