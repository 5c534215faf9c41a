/*
 * Holds one person's award record for data binding. It has more text fields than the honour
 * record, including project, issuing body, level, a remark, and two separate date fields. It also
 * has a 附件 attachment collection. Every setter skips values that are ordinally equal to the stored
 * one, and otherwise stores the value and raises a notification carrying the property name. A
 * change to the inherited 是否选中 flag is pushed to the attachments through SetIsCheckedTo. Failures
 * in that step are logged rather than thrown.
 */
using System;
using System.Data.Common;
using TORVIVO.Framework;
namespace TORVIVO.CompanyPkg
{
    /// <summary>
    /// 人员获奖 briralin_qypt_r_rq_ry_hj
    /// </summary>
    public class QYK人员获奖 : BRIRALINLinkModel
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
                // The ordinal equality check means only an exact match suppresses the
                // notification. For example, "张" to "张 " (trailing space) still notifies, while
                // null to null does not.
                if (string.Equals(_人员ID, value, StringComparison.Ordinal)) return;
                _人员ID = value;
                RaisePropertyChanged("人员ID");
			}
		}
        
        /// <summary>
        /// Hiding the field from the debugger leaves only the property visible when inspecting an
        /// instance.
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
        /// 获奖时间 yyyy年月日
        /// </summary>
		public string 获奖时间
		{
			get 
			{
			    return _获奖时间;
			}
			set
			{
                // The value is kept as free text. Nothing here checks that it matches the format
                // in the summary.
                if (string.Equals(_获奖时间, value, StringComparison.Ordinal)) return;
                _获奖时间 = value;
                RaisePropertyChanged("获奖时间");
			}
		}
        
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _获奖时间;
        /// <summary>
        /// 项目名称
        /// </summary>
		public string 项目名称
		{
			get 
			{
			    return _项目名称;
			}
			set
			{
                if (string.Equals(_项目名称, value, StringComparison.Ordinal)) return;
                _项目名称 = value;
                RaisePropertyChanged("项目名称");
			}
		}
        
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _项目名称;
        /// <summary>
        /// 奖项颁发机构
        /// </summary>
		public string 奖项颁发机构
		{
			get 
			{
			    return _奖项颁发机构;
			}
			set
			{
                if (string.Equals(_奖项颁发机构, value, StringComparison.Ordinal)) return;
                _奖项颁发机构 = value;
                RaisePropertyChanged("奖项颁发机构");
			}
		}
        
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _奖项颁发机构;
        /// <summary>
        /// 备注 不能以下列字符开头 ,@ +
        /// </summary>
		public string 备注
		{
			get 
			{
			    return _备注;
			}
			set
			{
                // The setter stores any string as given. Nothing here checks the leading
                // characters listed in the summary, so any such check must happen elsewhere.
                if (string.Equals(_备注, value, StringComparison.Ordinal)) return;
                _备注 = value;
                RaisePropertyChanged("备注");
			}
		}
        
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _备注;
        /// <summary>
        /// 奖项级别
        /// </summary>
		public string 奖项级别
		{
			get 
			{
			    return _奖项级别;
			}
			set
			{
                if (string.Equals(_奖项级别, value, StringComparison.Ordinal)) return;
                _奖项级别 = value;
                RaisePropertyChanged("奖项级别");
			}
		}
        
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _奖项级别;
        /// <summary>
        /// 获奖日期 
        /// </summary>
		public string 获奖日期
		{
			get 
			{
			    return _获奖日期;
			}
			set
			{
                // 获奖日期 is stored independently of 获奖时间. Setting one never changes or notifies the
                // other, so callers decide which one to fill.
                if (string.Equals(_获奖日期, value, StringComparison.Ordinal)) return;
                _获奖日期 = value;
                RaisePropertyChanged("获奖日期");
			}
		}
        
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _获奖日期;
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
                // object.Equals considers two nulls equal and otherwise defers to the collection's
                // Equals. Reassigning the same instance therefore raises no notification.
                if (Equals(_附件, value)) return;
                _附件 = value;
                RaisePropertyChanged("附件");
            }
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private G7BRIRALINCollection<QYK附件> _附件 =  new G7BRIRALINCollection<QYK附件>();

        /// <summary>
        /// This reacts only to 是否选中. Notifications for the fields above fall through without
        /// action.
        /// </summary>
        protected override void OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            try
            {
                if (e.PropertyName == "是否选中")
                {
                	// The flag is cast to bool before being passed on. A failing cast, a null
                	// collection or an error inside SetIsCheckedTo all land in the catch.
                	this.附件.SetIsCheckedTo((bool)this.是否选中);
                }
            }
            catch (Exception ex)
            {
                // Logging here keeps an exception from escaping the notification path, so the
                // caller that changed 是否选中 carries on.
                ServiceManager.LogError(ex);
            }
        }
    }
}
