/*
 * View model of the company picker: keeps the companies in a collection and builds a page model
 * for the chosen company. Each change of SelectedItem calls the creator delegate for that company,
 * then notifies both SelectedItem and CurrentPageModel so the window rebuilds its page. The first
 * company is selected at construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TORVIVO.Framework;

namespace TORVIVO.CompanyPkg
{
    /// <summary>
    /// 挑选企业库资料的对话框：左边是企业列表，选中一家企业时用 creator 为它建右边的勾选页面模型
    /// （其中的条目按该企业的 企业ID 过滤）。对话框确定时 DialogResult 为 true，勾选结果在条目的 是否选中 上。
    /// </summary>
    public class SelectBRIRALINPageModel : WpfPageModel
    {
        private readonly Func<QYK企业信息, object> creator;

        public SelectBRIRALINPageModel(Func<QYK企业信息, object> creator)
            : this(G7BRIRALIN.QYData.企业, creator)
        {
        }

        protected SelectBRIRALINPageModel(IEnumerable<QYK企业信息> companies, Func<QYK企业信息, object> creator)
        {
            this.creator = creator;
            企业 = new G7BRIRALINCollection<QYK企业信息>(companies ?? new QYK企业信息[0]);
            // Must run after creator is assigned, because the setter calls it to build the first
            // company's page model; an empty list leaves both properties null.
            SelectedItem = 企业.FirstOrDefault();
        }

        /// <summary>可挑选的企业</summary>
        public G7BRIRALINCollection<QYK企业信息> 企业 { get; private set; }

        private QYK企业信息 _SelectedItem;
        /// <summary>当前企业；改变时重建 CurrentPageModel</summary>
        public QYK企业信息 SelectedItem
        {
            get { return _SelectedItem; }
            set
            {
                if (ReferenceEquals(_SelectedItem, value)) return;
                _SelectedItem = value;
                // A null company or a missing creator clears the page.
                CurrentPageModel = value == null || creator == null ? null : creator(value);
                RaisePropertyChanged("SelectedItem");
                RaisePropertyChanged("CurrentPageModel");
            }
        }

        /// <summary>当前企业的勾选页面模型</summary>
        public object CurrentPageModel { get; private set; }
    }
}
