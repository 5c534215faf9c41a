/*
 * Holds a small bindable record of five string properties and a QYK附件 collection, derived from
 * BRIRALINLinkModel. Each string setter skips values that are equal under ordinal comparison.
 * Otherwise it stores the value and raises a change named after the property. When a change named
 * 是否选中 arrives, OnPropertyChanged passes that boolean to 附件.SetIsCheckedTo and logs any exception
 * instead of rethrowing it.
 */
using System;
namespace TORVIVO.CompanyPkg
{
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Controls;
    using TORVIVO.Framework;

    public class QYK授权委托人 : BRIRALINLinkModel
    {
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.String _序号  ;
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.String _姓名  ;
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.String _身份证号  ;
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.String _所在单位  ;
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.String _文件类型  ;
        public System.String 序号
        {
            get
            {
                return this._序号;
            }

            set
            {
                 // Ordinal comparison means "01" and "1" differ, so switching between them raises
                 // 序号. Null to null raises nothing, and the field is stored before the
                 // notification so handlers see the new value.
                 if (string.Equals(_序号, value, StringComparison.Ordinal)) return;
                 this._序号 = value;
                this.RaisePropertyChanged("序号");
            }
        }
        public System.String 姓名
        {
            get
            {
                return this._姓名;
            }

            set
            {
                 if (string.Equals(_姓名, value, StringComparison.Ordinal)) return;
                 this._姓名 = value;
                this.RaisePropertyChanged("姓名");
            }
        }
        public System.String 身份证号
        {
            get
            {
                return this._身份证号;
            }

            set
            {
                 if (string.Equals(_身份证号, value, StringComparison.Ordinal)) return;
                 this._身份证号 = value;
                this.RaisePropertyChanged("身份证号");
            }
        }
        public System.String 所在单位
        {
            get
            {
                return this._所在单位;
            }

            set
            {
                 if (string.Equals(_所在单位, value, StringComparison.Ordinal)) return;
                 this._所在单位 = value;
                this.RaisePropertyChanged("所在单位");
            }
        }
        public System.String 文件类型
        {
            get
            {
                return this._文件类型;
            }

            set
            {
                 if (string.Equals(_文件类型, value, StringComparison.Ordinal)) return;
                 this._文件类型 = value;
                this.RaisePropertyChanged("文件类型");
            }
        }
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private G7BRIRALINCollection<QYK附件> _附件 = new G7BRIRALINCollection<QYK附件>();
        public G7BRIRALINCollection<QYK附件> 附件
        { 
            get { return _附件; }
            set
            {
                // Reassigning the same instance is a no-op under object.Equals; a different
                // instance is stored and raises 附件.
                if (object.Equals(_附件,value)) return;
                _附件 = value;
                this.RaisePropertyChanged("附件");
            }
        }
        protected override void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                if (e.PropertyName == "是否选中")
                {
                    // A non-bool 是否选中 or a null 附件 throws here. The catch logs it, and the items
                    // keep their previous checked state.
                    this.附件.SetIsCheckedTo((bool)this.是否选中);
                }
            }
            catch (Exception ex)
            {
                ServiceManager.LogError(ex);
            }
        }
    }
}
