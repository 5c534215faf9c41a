/*
 * Reads settings from the "system" section of an INI file through the Windows profile API. The int
 * and bool overloads parse that string and fall back to the given default when it cannot be
 * converted.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace TORVIVO.Installer.v2 {
    public static class IniHelper {
        private static String section = "system";
        [DllImport("kernel32")]
        private static extern long WritePrivateProfileString(string section, string key, string val, string filepath);

        [DllImport("kernel32")]
        private static extern long GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filepath);

        public static String Get(String file, String item, String def) {
            try {
                StringBuilder stringBuilder = new StringBuilder(255);
                // The API returns def when the key is missing, and values that do not fit the
                // 255-character buffer come back truncated.
                GetPrivateProfileString(section, item, def, stringBuilder, 255, file);
                return stringBuilder.ToString();
            }
            catch (Exception) {
                return def;
            }
        }
        public static int Get(String file, String item, int def) {
            try {
                // The default goes in as text, so a missing key converts back to def, while a
                // value such as "abc" throws in Convert and def is returned.
                return Convert.ToInt32(Get(file, item, def.ToString()));
            }
            catch (Exception) {
                return def;
            }
        }
        public static bool Get(String file, String item, bool def) {
            try {
                return Convert.ToBoolean(Get(file, item, def.ToString()));
            }
            catch (Exception) {
                return def;
            }
        }
    }
}
