/*
 * Holds one person's honour record as strings plus a collection of 附件 attachments, meant for data
 * binding. Each setter returns early when the value is unchanged, and otherwise stores it and
 * raises a change notification under the property's own name. When notified that the inherited
 * 是否选中 flag changed, the override passes that flag to the attachment collection through
 * SetIsCheckedTo. Any exception from that step is logged and not rethrown.
 */
using System;
using System.Data.Common;
using TORVIVO.Framework;
namespace TORVIVO.CompanyPkg
{
    /// <summary>
    /// 人员荣誉表彰 briralin_qypt_r_rq_ry_rych
    /// </summary>
    public class QYK人员荣誉表彰 : BRIRALINLinkModel
    {
        /// <summary>
        /// 人员ID UUID
        /// </summary>
		public string 人员ID
		{
			get 
			{
			    return _人员ID;
			}
			set
			{
                // The ordinal comparison treats only an identical character sequence as unchanged,
                // so "a" to "A" still notifies. Setting null over null returns without a
                // notification.
                if (string.Equals(_人员ID, value, StringComparison.Ordinal)) return;
                _人员ID = value;
                RaisePropertyChanged("人员ID");
			}
		}
        
        /// <summary>
        /// The backing field is hidden from debugger views, so only the property appears there.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _人员ID;
        /// <summary>
        /// 姓名
        /// </summary>
		public string 姓名
		{
			get 
			{
			    return _姓名;
			}
			set
			{
                if (string.Equals(_姓名, value, StringComparison.Ordinal)) return;
                _姓名 = value;
                RaisePropertyChanged("姓名");
			}
		}
        
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _姓名;
        /// <summary>
        /// 证件号码
        /// </summary>
		public string 证件号码
		{
			get 
			{
			    return _证件号码;
			}
			set
			{
                if (string.Equals(_证件号码, value, StringComparison.Ordinal)) return;
                _证件号码 = value;
                RaisePropertyChanged("证件号码");
			}
		}
        
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _证件号码;
        /// <summary>
        /// 奖项名称
        /// </summary>
		public string 奖项名称
		{
			get 
			{
			    return _奖项名称;
			}
			set
			{
                if (string.Equals(_奖项名称, value, StringComparison.Ordinal)) return;
                _奖项名称 = value;
                RaisePropertyChanged("奖项名称");
			}
		}
        
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _奖项名称;
        /// <summary>
        /// 颁奖单位
        /// </summary>
		public string 颁奖单位
		{
			get 
			{
			    return _颁奖单位;
			}
			set
			{
                if (string.Equals(_颁奖单位, value, StringComparison.Ordinal)) return;
                _颁奖单位 = value;
                RaisePropertyChanged("颁奖单位");
			}
		}
        
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _颁奖单位;
        /// <summary>
        /// 获奖时间 yyyy-MM-dd
        /// </summary>
		public string 获奖时间
		{
			get 
			{
			    return _获奖时间;
			}
			set
			{
                // The setter accepts any string and does not check the yyyy-MM-dd form named in
                // the summary.
                if (string.Equals(_获奖时间, value, StringComparison.Ordinal)) return;
                _获奖时间 = value;
                RaisePropertyChanged("获奖时间");
			}
		}
        
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _获奖时间;
        /// <summary>
        /// 附件
        /// </summary>
        public G7BRIRALINCollection<QYK附件> 附件
        {
            get
            {
                return _附件;
            }
            set
            {
                // The static object.Equals treats two nulls as equal and otherwise uses the
                // collection's own Equals. Assigning the same instance again raises nothing.
                if (Equals(_附件, value)) return;
                _附件 = value;
                RaisePropertyChanged("附件");
            }
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private G7BRIRALINCollection<QYK附件> _附件 =  new G7BRIRALINCollection<QYK附件>();

        /// <summary>
        /// Only the 是否选中 change is acted on here. Other property names pass through with no effect.
        /// </summary>
        protected override void OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            try
            {
                if (e.PropertyName == "是否选中")
                {
                	// If the cast or the collection call throws, the catch below handles it. A
                	// null 附件 would also end there.
                	this.附件.SetIsCheckedTo((bool)this.是否选中);
                }
            }
            catch (Exception ex)
            {
                // The error is logged and swallowed, so a failed cascade does not reach the code
                // that raised the notification.
                ServiceManager.LogError(ex);
            }
        }
    }
}
