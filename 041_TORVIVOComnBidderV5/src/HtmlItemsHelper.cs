/*
 * Tracks, for each page id, which data items a page shows, where an item is a source plus an item
 * path, and persists that map to PageItems.json under the 示范文本 folder. Init must run before any
 * other member, because the map starts null. Register, remove and clear rewrite the whole JSON
 * file when they change something, while InitPage and RemovePage change memory only. Readers get
 * the live list for a page, which the standard page model walks to count errors and to compute its
 * value mark.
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
    /// 报价HTML页面字段监控类,用于录入数据和业务数据的同步
    /// 1.0.0.1
    /// </summary>
    public static class HtmlItemsHelper
    {
        /// <summary>
        /// {PageId:[{f1,f2}]}
        /// </summary>
        private static Dictionary<String, List<DataItem>> PageItems = null;
        /// <summary>
        /// PageItems.json文件路径
        /// </summary>
        private static String pagejson = Path.Combine(SlnService.CurrentSln.WorkDir, "示范文本", "PageItems.json");

        /// <summary>
        /// 初始化
        /// </summary>
        public static void Init()
        {
            // The path is recomputed here so that it follows the solution that is current at Init,
            // not the one that was current when the type was first loaded.
            pagejson = Path.Combine(SlnService.CurrentSln.WorkDir, "示范文本", "PageItems.json");
            if (!File.Exists(pagejson)) 
                PageItems = new Dictionary<string, List<DataItem>>();
            else
                PageItems = JsonHelper.DeserializeObject<Dictionary<String, List<DataItem>>>(File.ReadAllText(pagejson, Encoding.UTF8));
        }

        /// <summary>
        /// 初始化标书页面字段字典
        /// </summary>
        /// <param name="pageId"></param>
        public static void InitPage(string pageId)
        {
            // A null or empty id is ignored, and a page that already exists keeps its items.
            if (String.IsNullOrEmpty(pageId)) return;
             if (!PageItems.ContainsKey(pageId))
                PageItems.Add(pageId, new List<DataItem>());
        }

        /// <summary>
        ///  HtmlField类向HtmlItems注册页面字段项
        /// </summary>
        /// <param name="sourcename"></param>
        /// <param name="pageId"></param>
        /// <param name="itemname"></param>
        internal static void RegistPageItemForHtml(string sourcename, string pageId, string itemname)
        {
            if (!PageItems.ContainsKey(pageId))
                PageItems.Add(pageId, new List<DataItem>());


            // A pair with the same Source and ItemName counts as a duplicate, so it causes neither
            // an add nor a file write.
            if (!PageItems[pageId].Contains(p => p.Source == sourcename && p.ItemName == itemname))
            {

                PageItems[pageId].Add(new DataItem() { Source = sourcename, ItemName = itemname });
                File.WriteAllText(pagejson, JsonHelper.SerializeObject(PageItems, true), Encoding.UTF8);
            }

        }


        /// <summary>
        /// JsWriteValue 从监控集合移除特定的项
        /// </summary>
        /// <param name="sourcename"></param>
        /// <param name="pageId"></param>
        /// <param name="itemname"></param>
        internal static void RemovePageItemForHtml(string sourcename, string pageId, string itemname)
        {
            // An unknown page gets an empty list in memory, and that list is only persisted if a
            // later call writes the file.
            if (!PageItems.ContainsKey(pageId))
                PageItems.Add(pageId, new List<DataItem>());


            if (PageItems[pageId].Contains(p => p.Source == sourcename && p.ItemName == itemname))
            {

                PageItems[pageId].Remove(p => p.Source == sourcename && p.ItemName == itemname);
                File.WriteAllText(pagejson, JsonHelper.SerializeObject(PageItems, true), Encoding.UTF8);
            }
        }

        /// <summary>
        /// 指定页面是否登记
        /// </summary>
        /// <param name="pageId"></param>
        /// <returns></returns>
        public static bool ContainsPage(String pageId)
        {
            return PageItems.ContainsKey(pageId);
        }
        /// <summary>
        /// HtmlPageModel读取页面字段项列表
        /// </summary>
        /// <param name="pageId"></param>
        /// <returns></returns>
        public static List<DataItem> ReadItemList(String pageId)
        {
            // Returns the stored list itself, not a copy, so changes made by callers affect the
            // map. An unregistered page gives null.
            return PageItems.ContainsKey(pageId) ? PageItems[pageId] : null;
        }


        /// <summary>
        /// SaveAsTemp 页面另存为标书，重头初始化集合
        /// </summary>
        /// <param name="pageId"></param>
        /// <returns></returns>
        public static void ClearItemList(String pageId)
        {
            // The page stays registered with an empty list, so ContainsPage still returns true for
            // it.
            if (PageItems.ContainsKey(pageId))
            {
                PageItems[pageId].Clear();
                File.WriteAllText(pagejson, JsonHelper.SerializeObject(PageItems, true), Encoding.UTF8);
            }
        }

        /// <summary>
        /// RemoveBidPageNode
        /// </summary>
        /// <param name="pageId"></param>
        public static void RemovePage(string pageId)
        {
            // Only memory changes here, so PageItems.json still lists the page until another call
            // rewrites the file.
            if (PageItems.ContainsKey(pageId))
                PageItems.Remove(pageId);
        }
    }
    /// <summary>
    /// 页面登记的字段项
    /// </summary>
    public class DataItem
    {
        /// <summary>
        /// 字段取值源， BRIRALIN_QYData.QYData | Value.TextBox1
        /// </summary>
        public string Source { get; set; }
        /// <summary>
        /// 字段路径
        /// </summary>
        public string ItemName { get; set; }
    }


}
