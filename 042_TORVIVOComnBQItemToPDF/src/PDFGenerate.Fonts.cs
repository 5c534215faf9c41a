using System;
using System.IO;
using System.Linq;

namespace TORVIVO.ComnBQItemToPDF
{
    /// <summary>
    /// The members of PDFGenerate that the writers name but the class lacked, and the CJK font used
    /// where the Windows font folder has no SIMSUN.TTC (e.g. under Mono on Linux).
    /// </summary>
    public partial class PDFGenerate
    {
        /// <summary>
        /// Section numbering depth of a table's section; also used as the title's alignment
        /// (1 = Element.ALIGN_CENTER), as the sibling writers pass 1 in both places.
        /// </summary>
        public const int EF_SECTION_TITLE_LEVER_1 = 1;

        /// <summary>
        /// The font name SetFont maps to SIMSUN.TTC.
        /// </summary>
        public const string Font_ST = "宋体";

        static string cjkFont;

        /// <summary>
        /// A CJK font for BaseFont.CreateFont: the path in the environment setting TORVIVO_CJK_FONT
        /// (".ttc" files may end in ",index"), otherwise the first known CJK font found in the
        /// system font folders; null when there is none.
        /// </summary>
        static string SystemCjkFont()
        {
            if (cjkFont != null) return cjkFont;
            string setting = Environment.GetEnvironmentVariable("TORVIVO_CJK_FONT");
            if (!string.IsNullOrEmpty(setting))
                return cjkFont = setting;

            string[] names = { "wqy-zenhei.ttc", "wqy-microhei.ttc", "NotoSansCJK-Regular.ttc", "NotoSerifCJK-Regular.ttc", "uming.ttc", "ukai.ttc" };
            string home = Environment.GetEnvironmentVariable("HOME") ?? "";
            string[] folders = { "/usr/share/fonts", "/usr/local/share/fonts", Path.Combine(home, ".fonts"), Path.Combine(home, ".local/share/fonts") };
            foreach (string name in names)
                foreach (string folder in folders.Where(Directory.Exists))
                {
                    string file = Directory.EnumerateFiles(folder, name, SearchOption.AllDirectories).FirstOrDefault();
                    if (file != null)
                        return cjkFont = file + ",0";
                }
            return null;
        }
    }
}
