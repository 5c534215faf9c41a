using System.Collections.Generic;
using System.IO;
using System.Text;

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

    public static partial class PDFHelper
    {
        /// <summary>True when the PDF holds a signed signature (an e-seal): every signature dictionary carries the
        /// /ByteRange of the bytes it signs, written uncompressed so it can be patched in place.</summary>
        public static bool isSignature(string pdf)
        {
            return Encoding.ASCII.GetString(File.ReadAllBytes(pdf)).Contains("/ByteRange");
        }
    }

    public static partial class PDFHelperOfIText7
    {
        /// <summary>Same as <see cref="PDFHelper.isSignature"/>.</summary>
        public static bool isSignature(string pdf)
        {
            return PDFHelper.isSignature(pdf);
        }
    }
}
