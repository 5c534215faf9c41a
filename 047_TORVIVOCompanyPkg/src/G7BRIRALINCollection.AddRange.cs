/*
 * Both methods work through the collection's own Add and CollectionChanged. AddRange feeds a
 * copied snapshot through Add. RegistPropertyChanged subscribes the handler to the current items,
 * then uses a CollectionChanged lambda to move it onto new items and off old ones.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;

namespace TORVIVO.CompanyPkg
{
    public partial class G7BRIRALINCollection<T>
    {
        /// <summary>
        /// 追加多项（逐项 Add，每项各发一次集合变更通知）
        /// </summary>
        public void AddRange(IEnumerable<T> items)
        {
            if (items == null) return;
            foreach (var item in new List<T>(items))
                Add(item);
        }

        /// <summary>
        /// 注册条目属性变更处理：现有条目和以后加入的条目的 PropertyChanged 都交给 handler，移出的条目不再交给它。
        /// </summary>
        public void RegistPropertyChanged(PropertyChangedEventHandler handler)
        {
            if (handler == null) return;
            foreach (var item in this)
                item.PropertyChanged += handler;
            CollectionChanged += (sender, e) =>
            {
                // Each call to this method adds another lambda and another subscription, so
                // registering the same handler twice makes it run twice per change.
                if (e.Action == NotifyCollectionChangedAction.Reset) return;
                if (e.OldItems != null)
                    foreach (T item in e.OldItems) item.PropertyChanged -= handler;
                if (e.NewItems != null)
                    foreach (T item in e.NewItems) item.PropertyChanged += handler;
            };
        }
    }
}
