// Area D: JSON / XML / conversion helpers and extension methods.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json;

namespace TORVIVO.Framework
{
    /// <summary>JSON text to and from objects (Newtonsoft.Json).</summary>
    public static class JsonHelper
    {
        public static string SerializeObject(object o, bool indented = false)
        {
            return JsonConvert.SerializeObject(o, indented ? Formatting.Indented : Formatting.None,
                new JsonSerializerSettings { ReferenceLoopHandling = ReferenceLoopHandling.Ignore });
        }

        public static T DeserializeObject<T>(string json)
        {
            if (string.IsNullOrWhiteSpace(json)) return default(T);
            return JsonConvert.DeserializeObject<T>(json);
        }
    }

    /// <summary>Extension methods on the common types (conversions that never throw).</summary>
    public static partial class TypeExtension
    {
        /// <summary>The value as text; null (or DBNull) gives <paramref name="def"/>.</summary>
        public static string ToSafeString(this object o, string def = "")
        {
            if (o == null || o is DBNull) return def;
            return o.ToString();
        }

        /// <summary>The text as an int; text that is not a number gives <paramref name="def"/>.</summary>
        public static int ToSafeInt(this object o, int def = 0)
        {
            if (o == null || o is DBNull) return def;
            if (o is int i) return i;
            int r;
            string s = o.ToString().Trim();
            if (int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out r)) return r;
            decimal d;
            if (decimal.TryParse(s, NumberStyles.Number, CultureInfo.InvariantCulture, out d) && d >= int.MinValue && d <= int.MaxValue)
                return (int)d;
            return def;
        }

        /// <summary>The items joined with <paramref name="separator"/>.</summary>
        public static string Join<T>(this IEnumerable<T> items, string separator = ",")
        {
            if (items == null) return string.Empty;
            return string.Join(separator, items.Select(x => x == null ? string.Empty : x.ToString()));
        }
    }
}
