using System;
using TORVIVO.Framework;

namespace TORVIVO.Bidder.AlroRex
{
    /// <summary>
    /// 挑选保函附件的对话框：显示 creator 建的勾选页面模型（PM_原件复印件）。确定时 DialogResult 为 true，
    /// 勾选结果在条目的 是否选中 上。
    /// </summary>
    public class SelectGuaranteePageModel : WpfPageModel
    {
        public SelectGuaranteePageModel(Func<object> creator)
        {
            CurrentPageModel = creator();
        }

        /// <summary>勾选页面模型</summary>
        public object CurrentPageModel { get; private set; }
    }
}
