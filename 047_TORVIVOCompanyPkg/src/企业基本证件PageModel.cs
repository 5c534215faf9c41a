/*
 * Filters a list of QYK附件 items by 材料名称 for display. The search command passes its parameter to
 * SearchInternal, which rebuilds ResultDatas from AllDatas.
 */
using TORVIVO.Framework;
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;

namespace TORVIVO.CompanyPkg
{
    public class 企业基本证件PageModel : WpfBRIRALINCheckedAndLinkPageModel<QYK附件>
    {

        public 企业基本证件PageModel(G7BRIRALINCollection<QYK附件> list) : base(list)
        {
        }

        public ICommand SearchCommand
        {
            get
            {
                // A new RelayCommand is built on each get, and it can always execute.
                return new RelayCommand((sender) =>
                {
                    this.SearchInternal(sender);
                }, () => { return true; });
            }
        }

        public override int SumErrorCount()
        {
            return 0;
        }
        private void SearchInternal(object sender)
        {
            try
            {
                string searchContent =  (sender as string)?.Trim();
                this.ResultDatas.Clear();
                foreach (QYK附件 item in this.AllDatas)
                {
                    // An empty, whitespace-only or non-string parameter keeps every item.
                    // Otherwise, only items whose 材料名称 contains the trimmed text (case-sensitive)
                    // are kept, and items with a null name are dropped.
                    if ((!string.IsNullOrEmpty(searchContent) && item.材料名称?.Contains(searchContent) == true) || (string.IsNullOrEmpty(searchContent)))
                        this.ResultDatas.Add(item);
                }
            }
            catch (Exception ex)
            {
                ex.LogAndShow("");
            }
        }
    }
}
