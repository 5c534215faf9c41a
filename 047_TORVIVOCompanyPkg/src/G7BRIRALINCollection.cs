using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;

namespace TORVIVO.CompanyPkg
{
    /// <summary>
    /// BRIRALINModel集合封装
    /// </summary>
    /// <typeparam name="T">BRIRALINModel具体类型更好</typeparam>
    public partial class G7BRIRALINCollection<T> : ObservableCollection<T> where T : BRIRALINModel
    {
        /// <summary>
        /// 从选中项集合
        /// </summary>
        public ObservableCollection<T> Selection
        {
            get
            {
                // Builds a new collection on each read, so adding to or removing from the result
                // never changes this collection; the items themselves are shared, so ticking one
                // in the result ticks it here too.
                return new ObservableCollection<T>(this.Where(p => ((BRIRALINModel)p).是否选中));
            }
        }

        /// <summary>
        /// 获取QYKModel中属性名集合
        /// </summary>
        /// <returns></returns>
        public List<string> GetBRIRALINModelPropertyNames()
        {
            List<string> list = new List<string>();
            // Only the declared type T is read, so an empty collection still yields the full name
            // list.
            foreach (PropertyInfo item in typeof(T).GetProperties())
            {
                // These are bookkeeping and selection properties, skipped so that only the entry's
                // own fields are listed; this skip list must stay the same as the one in
                // GetBRIRALINModelPropertyNameAndValues.
                if (new List<string>{
                    "_page_model_id","GUID","Error","Item","ErrorCount","操作","PicFileIDs",
                    "文件ID","序号","获取地址","唯一标识","是否选中"
                        }.Contains(item.Name))
                    continue;
                list.Add(item.Name);
            }
            // The order follows what reflection returns for T, which is not guaranteed to match
            // the source order.
            return list;
        }

        /// <summary>
        /// 获取QYKModel中属性名+值集合，值取自第一个实例
        /// </summary>
        /// <returns></returns>
        public List<string> GetBRIRALINModelPropertyNameAndValues()
        {
            List<string> list = new List<string>();
            foreach (PropertyInfo item in typeof(T).GetProperties())
            {
                // Must match the skip list in GetBRIRALINModelPropertyNames so that both methods list
                // the same fields.
                if (new List<string>{
                    "_page_model_id","GUID","Error","Item","ErrorCount","操作","PicFileIDs",
                    "文件ID","序号","获取地址","唯一标识","是否选中"
                        }.Contains(item.Name))
                    continue;
                // Values come only from the first item; with an empty collection just the bare
                // names are returned, so callers get one entry per field either way.
                if (this.Count > 0)
                    list.Add($"{item.Name}： {item.GetValue(this[0]).ToSafeString()}");
                else
                    list.Add($"{item.Name}");
            }
            return list;
        }

        /// <summary>
        /// 默认构建
        /// </summary>
        public G7BRIRALINCollection() : base() { }

        /// <summary>
        /// 列表初始化
        /// </summary>
        /// <param name="list"></param>
        public G7BRIRALINCollection(List<T> list) : base(list) { }

        /// <summary>
        /// 基于collection创建
        /// </summary>
        /// <param name="collection"></param>
        public G7BRIRALINCollection(IEnumerable<T> collection) : base(collection) { }

        /// <summary>
        /// where语句
        /// </summary>
        /// <param name="predicate"></param>
        /// <returns></returns>
        public G7BRIRALINCollection<T> WhereItems(Func<T, bool> predicate)
        {
            // The result is a new collection holding the same item objects, so ticking an item
            // through it also ticks it here.
            return new G7BRIRALINCollection<T>(this.Where(predicate));
        }
    }
}
