/*
 * Keeps a sorted map from "pageId.name" keys to field strings, which is loaded from and saved to
 * PageFields.json in the 示范文本 folder of the current solution's work directory. Init reads the
 * file, and the register and remove calls change only memory. SaveToFile writes the whole map
 * back, so changes are lost unless SaveToFile runs after them.
 */
using TORVIVO.Framework;
using static TORVIVO.Framework.ServiceManager;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace TORVIVO.ComnBidderV5
{
    /// <summary>
    /// HTML 页面字段辅助类
    /// </summary>
    public static class HtmlFieldsHelper
    {
        private static SortedDictionary<string, string> PageFields = new SortedDictionary<string, string>();

        public static void Init()
        {
            // A missing file leaves the map unchanged, which means it stays empty on first use.
            var filename = Path.Combine(SlnService.CurrentSln.WorkDir, "示范文本", "PageFields.json");
            if (File.Exists(filename))
                PageFields = JsonHelper.DeserializeObject<SortedDictionary<string, string>>(File.ReadAllText(filename, Encoding.UTF8));

        }

        internal static void RegistField(string pageId, string name, string field)
        {
            PageFields.AddOrUpdate(String.Format("{0}.{1}", pageId, name), field);

        }

        internal static void RemoveField(string pageId, string name)
        {
            PageFields.Remove(String.Format("{0}.{1}", pageId, name));

        }

        internal static void SaveToFile()
        {
            String filename = Path.Combine(SlnService.CurrentSln.WorkDir, "示范文本", "PageFields.json");
            File.WriteAllText(filename, JsonHelper.SerializeObject(PageFields, true), Encoding.UTF8);
        }

        public static bool ContainsField(string pageId, string name)
        {
            return PageFields.ContainsKey(String.Format("{0}.{1}", pageId, name));
        }
        public static String ReadField(string pageId, string name)
        {
            // Unknown keys give an empty string rather than null. For example, ReadField("Home",
            // "Title") looks up the key "Home.Title".
            return PageFields.ContainsKey(String.Format("{0}.{1}", pageId, name)) ? PageFields[String.Format("{0}.{1}", pageId, name)] : "";
        }
    }

}
