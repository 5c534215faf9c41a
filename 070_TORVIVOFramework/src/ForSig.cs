using System.Collections.Generic;

namespace TORVIVO.Framework
{
    // Framework members the e-seal drivers (004, 058-065) call that no area provides yet.

    public static partial class TypeExtension
    {
        /// <summary>The value of <paramref name="key"/>, or <paramref name="def"/> when missing (any dictionary; 062's seal list).</summary>
        public static TValue TryGetValue<TKey, TValue>(this Dictionary<TKey, TValue> dic, TKey key, TValue def)
        {
            TValue value;
            if (dic != null && key != null && dic.TryGetValue(key, out value)) return value;
            return def;
        }
    }
}
