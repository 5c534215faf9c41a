/*
 * Converts text to and from Base64 with a named character encoding, returning the input unchanged
 * when conversion fails.
 */
using System;
using System.Text;

namespace TORVIVO.ComnViewerForBraletorJava
{
    public class Base64Helper
    {
        public static string EncodeBase64(string code_type, string code)
        {
            string encode = "";
            // This runs outside the try, so an unknown encoding name or a null code throws to the
            // caller.
            byte[] bytes = Encoding.GetEncoding(code_type).GetBytes(code);
            try
            {
                encode = Convert.ToBase64String(bytes);
            }
            catch
            {
                encode = code;
            }
            return encode;
        }

        public static string DecodeBase64(string code_type, string code)
        {
            string decode = "";
            try
            {
                byte[] bytes = Convert.FromBase64String(code);
                decode = Encoding.GetEncoding(code_type).GetString(bytes);
            }
            catch
            {
                // Invalid Base64 such as "abc", or an unknown encoding name, returns the input as
                // given.
                decode = code;
            }
            return decode;
        }
    }
}
