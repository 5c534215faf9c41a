using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using TORVIVO.Framework;

namespace TORVIVO.CompanyPkg
{
    /// <summary>
    /// 企业库勾选列表页面模型基类：AllDatas 是一家企业的全部条目，ResultDatas 是界面上显示的条目（检索后）。
    /// 勾选写回条目自身的 是否选中（与 G7BRIRALIN.QYData 中是同一对象），所以对话框关闭后调用方直接读选中项。
    /// IsMultiSelect 为 false 时，勾选一条会取消同列表中其他条目的勾选。
    /// </summary>
    public abstract class WpfBRIRALINCheckedAndLinkPageModel<T> : WpfPageModel where T : BRIRALINModel
    {
        public WpfBRIRALINCheckedAndLinkPageModel(G7BRIRALINCollection<T> list)
        {
            AllDatas = list ?? new G7BRIRALINCollection<T>();
            ResultDatas = new G7BRIRALINCollection<T>(AllDatas);
            // The newest page over an item owns it: pages of earlier dialogs stay subscribed to the item but no longer
            // act on its ticks (a closed single-select page must not untick items in a later multi-select page).
            foreach (var item in AllDatas)
            {
                owners.Remove(item);
                owners.Add(item, this);
            }
            AllDatas.RegistPropertyChanged(Item_PropertyChanged);
        }

        private static readonly ConditionalWeakTable<BRIRALINModel, object> owners = new ConditionalWeakTable<BRIRALINModel, object>();

        /// <summary>全部条目</summary>
        public G7BRIRALINCollection<T> AllDatas { get; private set; }

        /// <summary>显示的条目</summary>
        public G7BRIRALINCollection<T> ResultDatas { get; private set; }

        /// <summary>是否多选</summary>
        public bool IsMultiSelect { get; set; } = true;

        /// <summary>显示条目的全选状态（部分勾选为 null）；设置时勾选或取消全部可编辑条目（单选时不能全选）。</summary>
        public bool? IsAllChecked
        {
            get { return ResultDatas.IsAllChecked(); }
            set
            {
                if (value == true && !IsMultiSelect) return;
                ResultDatas.SetIsCheckedTo(value == true);
                RaisePropertyChanged("IsAllChecked");
            }
        }

        /// <summary>查看附件：打开条目的获取地址</summary>
        public virtual ICommand ViewCommand
        {
            get
            {
                return new RelayCommand(sender =>
                {
                    try
                    {
                        // Link models of other libraries (043's) carry 获取地址 under the same name.
                        var address = sender?.GetType().GetProperty("获取地址")?.GetValue(sender, null) as string;
                        if (string.IsNullOrEmpty(address)) return;
                        System.Diagnostics.Process.Start(address);
                    }
                    catch (Exception ex)
                    {
                        ServiceManager.LogAndShow(ex);
                    }
                }, () => true);
            }
        }

        private bool _inSingle;

        private void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "是否选中") return;
            var item = sender as T;
            object owner;
            if (item == null || !owners.TryGetValue(item, out owner) || !ReferenceEquals(owner, this)) return;
            if (!IsMultiSelect && !_inSingle && item != null && (bool)item.是否选中)
            {
                _inSingle = true;
                try
                {
                    foreach (var other in AllDatas.Where(p => !ReferenceEquals(p, item) && (bool)p.是否选中))
                        other.是否选中 = new g7bool(false) { Edit = other.是否选中.Edit };
                }
                finally
                {
                    _inSingle = false;
                }
            }
            RaisePropertyChanged("IsAllChecked");
        }
    }
}
