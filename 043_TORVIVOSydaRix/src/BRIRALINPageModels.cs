/*
 * Page models for picking records from the company library. SelectBRIRALINPageModel turns the
 * chosen company into a checklist page model through the creator passed in. The other classes are
 * those checklist models, and each one forwards a single record list to
 * WpfBRIRALINCheckedAndLinkPageModel<T>.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TORVIVO.Framework;

namespace TORVIVO.SydaRix
{
    /// <summary>
    /// 挑选GBA企业库资料的对话框：左边是 GBAQYK.QYData 的企业，选中一家企业时用 creator 为它建右边的勾选页面模型。
    /// 确定时 DialogResult 为 true，勾选结果在条目的 是否选中 上（GBAQYK.QYData.ReadSelect 读出）。
    /// </summary>
    public class SelectBRIRALINPageModel : WpfPageModel
    {
        private readonly Func<QYK投标人基本情况表, object> creator;

        public SelectBRIRALINPageModel(Func<QYK投标人基本情况表, object> creator)
        {
            this.creator = creator;
            企业 = new G7BRIRALINCollection<QYK投标人基本情况表>(GBAQYK.QYData.企业);
            // Assigning through the setter builds the first company's page at once. With no
            // companies, FirstOrDefault gives null, ReferenceEquals(null, null) returns early, and
            // CurrentPageModel stays null.
            SelectedItem = 企业.FirstOrDefault();
        }

        /// <summary>可挑选的企业</summary>
        public G7BRIRALINCollection<QYK投标人基本情况表> 企业 { get; private set; }

        private QYK投标人基本情况表 _SelectedItem;
        /// <summary>当前企业；改变时重建 CurrentPageModel</summary>
        public QYK投标人基本情况表 SelectedItem
        {
            get { return _SelectedItem; }
            set
            {
                // Choosing the same company again keeps its current page model instead of building
                // a new one.
                if (ReferenceEquals(_SelectedItem, value)) return;
                _SelectedItem = value;
                CurrentPageModel = value == null || creator == null ? null : creator(value);
                // CurrentPageModel has a private setter that raises nothing itself, so it is
                // announced here; SelectBRIRALIN redraws its page on that name.
                RaisePropertyChanged("SelectedItem");
                RaisePropertyChanged("CurrentPageModel");
            }
        }

        /// <summary>当前企业的勾选页面模型</summary>
        public object CurrentPageModel { get; private set; }
    }

    /// <summary>挑选企业基本证件（营业执照、安全生产许可证 ...）</summary>
    public class 企业基本证件PageModel : WpfBRIRALINCheckedAndLinkPageModel<QYK附件>
    {
        public 企业基本证件PageModel(G7BRIRALINCollection<QYK附件> list) : base(list)
        {
        }
    }

    /// <summary>挑选企业资质等级</summary>
    public class 企业资质等级PageModel : WpfBRIRALINCheckedAndLinkPageModel<QYK企业资质等级>
    {
        public 企业资质等级PageModel(G7BRIRALINCollection<QYK企业资质等级> list) : base(list)
        {
        }
    }

    /// <summary>挑选项目负责人</summary>
    public class 项目负责人PageModel : WpfBRIRALINCheckedAndLinkPageModel<QYK从业人员信息表>
    {
        /// <summary>
        /// Inside TORVIVO.SydaRix this name resolves to this class before the global using's
        /// TORVIVO.CompanyPkg class of the same name, which takes QYK人员 instead.
        /// </summary>
        public 项目负责人PageModel(G7BRIRALINCollection<QYK从业人员信息表> list) : base(list)
        {
        }
    }

    /// <summary>挑选企业业绩</summary>
    public class 企业业绩PageModel : WpfBRIRALINCheckedAndLinkPageModel<QYK投标人业绩表>
    {
        public 企业业绩PageModel(G7BRIRALINCollection<QYK投标人业绩表> list) : base(list)
        {
        }
    }

    /// <summary>挑选投标人奖项</summary>
    public class 投标人奖项PageModel : WpfBRIRALINCheckedAndLinkPageModel<QYK投标人奖项表>
    {
        public 投标人奖项PageModel(G7BRIRALINCollection<QYK投标人奖项表> list) : base(list)
        {
        }
    }
}
