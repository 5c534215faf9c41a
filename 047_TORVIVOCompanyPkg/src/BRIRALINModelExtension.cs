/*
 * Selection helpers for BRIRALINModel collections: bulk-set 是否选中 on entries whose g7xml Edit flag
 * allows it, report whether none, all or some entries are selected, and copy selections from a
 * source collection into a destination by matching 唯一标识. The attachment variant also requires a
 * non-empty 获取地址 and rewrites Edit to match.
 */
using System;
using System.Linq;
using System.Windows;
using TORVIVO.Framework;

namespace TORVIVO.CompanyPkg
{
    /// <summary>
    /// BRIRALINModel静态扩展类
    /// </summary>
    public static class BRIRALINModelExtension
    {
        /// <summary>
        /// 设置选中状态
        /// </summary>
        /// <param name="source">源QYKModel集合</param>
        /// <param name="ischk">是/否</param>
        public static void SetIsCheckedTo<T>(this G7BRIRALINCollection<T> source, bool ischk) where T : BRIRALINModel
        {
            foreach (var item in source)
            {
                // Entries whose flag has Edit false keep their state; ischk converts implicitly to
                // g7bool on assignment.
                if (((g7xml)((BRIRALINModel)item).是否选中).Edit) ((BRIRALINModel)item).是否选中 = ischk;
            }
        }

        /// <summary>
        /// 设置是否选择
        /// </summary>
        /// <param name="source"></param>
        /// <param name="predicate"></param>
        /// <param name="ischk"></param>
        public static void SetIsCheckedTo<T>(this G7BRIRALINCollection<T> source, Func<T, bool> predicate, bool ischk) where T : BRIRALINModel
        {
            // Only entries passing predicate are visited, then the same Edit check applies.
            foreach (var item in source.Where(predicate))
            {
                if (((g7xml)((BRIRALINModel)item).是否选中).Edit) ((BRIRALINModel)item).是否选中 = ischk;
            }
        }

        /// <summary>
        /// 项全选状态
        /// </summary>
        /// <param name="source">项全选状态</param>
        /// <returns></returns>
        public static bool? IsAllChecked<T>(this G7BRIRALINCollection<T> source) where T : BRIRALINModel
        {
            if (source != null && source.Count > 0)
            {
                // No selected entry gives false, no unselected entry gives true, and a mix gives
                // null, e.g. 2 of 5 selected yields null; a null or empty collection gives false.
                if (source.Count(p => ((BRIRALINModel)p).是否选中) == 0)
                    return new Nullable<bool>(false);
                else if (source.Count(p => !((BRIRALINModel)p).是否选中) == 0)
                    return new Nullable<bool>(true);
                else
                    return null;
            }
            else
                return new Nullable<bool>(false);
        }

        /// <summary>
        /// 合并选择
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="source"></param>
        /// <param name="dest"></param>
        public static void MergeBRIRALIN_SelectedItem<T>(this G7BRIRALINCollection<T> source, G7BRIRALINCollection<T> dest) where T : BRIRALINModel
        {
            foreach (var item in dest)
            {
                // A linear search runs for each dest entry, so the cost is dest count times source
                // count; with duplicate keys the first source match wins, and unmatched dest
                // entries keep their flag.
                T value = source.FirstOrDefault(p => ((BRIRALINModel)p).唯一标识 == item.唯一标识);
				if (value != null) item.是否选中 = value.是否选中;
            }
        }
        
        /// <summary>
        /// 合并选择,附件类
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="source"></param>
        /// <param name="dest"></param>
        public static void MergeBRIRALIN_SelectedItem_FJ<T>(this G7BRIRALINCollection<T> source, G7BRIRALINCollection<T> dest) where T : BRIRALINLinkModel
        {
            foreach (var item in dest)
            {
                // Matches by key the same way as MergeBRIRALIN_SelectedItem.
                T value = source.FirstOrDefault(p => ((BRIRALINModel)p).唯一标识 == item.唯一标识);
                if (value != null)
                {
                    // value is non-null here, so an entry with a 获取地址 takes the source flag and
                    // one without is set false; Edit is then cleared for entries lacking 获取地址, so
                    // the bulk setters skip them.
                    item.是否选中 = value == null ? new g7bool(false) : string.IsNullOrEmpty(item.获取地址) ? new g7bool(false) : value.是否选中;
                    ((g7xml)item.是否选中).Edit = !string.IsNullOrEmpty(item.获取地址);
                }
            }
        }
    }
}
