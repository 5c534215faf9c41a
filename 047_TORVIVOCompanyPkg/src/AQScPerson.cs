/*
 * Holds one record made of string properties and a collection of QYK附件 items, as a bindable model
 * derived from BRIRALINLinkModel. Every string property follows one pattern. Its setter compares
 * the old and new values ordinally and returns early when they match. Otherwise it stores the
 * value and calls RaisePropertyChanged with the property's own name. The 附件 collection starts
 * empty and is replaced only through its setter, which uses the same guard with object.Equals. The
 * OnPropertyChanged override watches for a change named 是否选中 and hands that boolean to
 * 附件.SetIsCheckedTo, logging any exception instead of letting it escape.
 */
using System;
namespace TORVIVO.CompanyPkg
{
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Controls;
    using TORVIVO.Framework;

    /// <summary>
    /// All state lives in the private backing fields below, and no constructor is declared. So on a
    /// new instance every string property is null and 附件 is an empty collection.
    /// </summary>
    public class QYK安全生产考核合格证 : BRIRALINLinkModel
    {
        /// <summary>
        /// Each backing field carries DebuggerBrowsable(Never), so debugger variable windows show
        /// only the public properties and not these duplicates. The attribute has no effect at run
        /// time.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.String _序号  ;
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.String _RYName  ;
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.String _RYAge  ;
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.String _RYSex  ;
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.String _RYIDCardNo  ;
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.String _ZhiCheng  ;
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.String _ZhiWu  ;
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.String _SafeType  ;
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.String _ZhengShuBianHao  ;
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.String _FaZhengJiGuan  ;
        /// <summary>
        /// FaZhengDate, YouXiaoQi and shdate are plain System.String like the rest. Nothing here
        /// parses or validates them, so any text, including an empty string or null, is stored
        /// exactly as given.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.String _FaZhengDate  ;
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.String _YouXiaoQi  ;
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.String _shdate  ;
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.String _Auditstatus  ;
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.String _Auditstatus_cn  ;
        /// <summary>
        /// _OcrjsonDatas is also only a string. This class never parses its contents; it only
        /// stores the value and compares it ordinally in the setter.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.String _OcrjsonDatas  ;
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.String _文件类型  ;
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.String _证书企业名称  ;
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.String _证书名称  ;
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.String _发证机关  ;
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.String _主要负责人  ;
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.String _有效期至  ;
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.String _证书编号  ;
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.String _许可范围  ;
        /// <summary>
        /// The getter returns the backing field directly, so it yields null until a value is first
        /// assigned.
        /// </summary>
        public System.String 序号
        {
            get
            {
                return this._序号;
            }

            set
            {
                 // With StringComparison.Ordinal the two strings are compared char by char.
                 // Assigning "A1" when the field already holds "A1" returns here with no event,
                 // while "a1" counts as a change. Null equals null, so assigning null to an unset
                 // property raises nothing.
                 if (string.Equals(_序号, value, StringComparison.Ordinal)) return;
                 // The field is written before the notification, so any handler reacting to the
                 // event reads the new value through the getter.
                 this._序号 = value;
                // The literal must match the property name exactly, because listeners identify the
                // changed property by this string. If the property is renamed without changing the
                // literal, listeners keep waiting for a name that is no longer raised.
                this.RaisePropertyChanged("序号");
            }
        }
        public System.String RYName
        {
            get
            {
                return this._RYName;
            }

            set
            {
                 if (string.Equals(_RYName, value, StringComparison.Ordinal)) return;
                 this._RYName = value;
                this.RaisePropertyChanged("RYName");
            }
        }
        public System.String RYAge
        {
            get
            {
                return this._RYAge;
            }

            set
            {
                 // RYAge is kept as text, so no numeric comparison happens. "35" and " 35" differ
                 // under the ordinal test, so switching between them raises RYAge even though the
                 // digits are the same.
                 if (string.Equals(_RYAge, value, StringComparison.Ordinal)) return;
                 this._RYAge = value;
                this.RaisePropertyChanged("RYAge");
            }
        }
        public System.String RYSex
        {
            get
            {
                return this._RYSex;
            }

            set
            {
                 if (string.Equals(_RYSex, value, StringComparison.Ordinal)) return;
                 this._RYSex = value;
                this.RaisePropertyChanged("RYSex");
            }
        }
        public System.String RYIDCardNo
        {
            get
            {
                return this._RYIDCardNo;
            }

            set
            {
                 // The same early return applies here. Assigning the identical string twice
                 // produces only one notification, on the first assignment.
                 if (string.Equals(_RYIDCardNo, value, StringComparison.Ordinal)) return;
                 this._RYIDCardNo = value;
                this.RaisePropertyChanged("RYIDCardNo");
            }
        }
        public System.String ZhiCheng
        {
            get
            {
                return this._ZhiCheng;
            }

            set
            {
                 if (string.Equals(_ZhiCheng, value, StringComparison.Ordinal)) return;
                 this._ZhiCheng = value;
                this.RaisePropertyChanged("ZhiCheng");
            }
        }
        public System.String ZhiWu
        {
            get
            {
                return this._ZhiWu;
            }

            set
            {
                 if (string.Equals(_ZhiWu, value, StringComparison.Ordinal)) return;
                 this._ZhiWu = value;
                this.RaisePropertyChanged("ZhiWu");
            }
        }
        public System.String SafeType
        {
            get
            {
                return this._SafeType;
            }

            set
            {
                 if (string.Equals(_SafeType, value, StringComparison.Ordinal)) return;
                 this._SafeType = value;
                this.RaisePropertyChanged("SafeType");
            }
        }
        public System.String ZhengShuBianHao
        {
            get
            {
                return this._ZhengShuBianHao;
            }

            set
            {
                 if (string.Equals(_ZhengShuBianHao, value, StringComparison.Ordinal)) return;
                 this._ZhengShuBianHao = value;
                this.RaisePropertyChanged("ZhengShuBianHao");
            }
        }
        public System.String FaZhengJiGuan
        {
            get
            {
                return this._FaZhengJiGuan;
            }

            set
            {
                 if (string.Equals(_FaZhengJiGuan, value, StringComparison.Ordinal)) return;
                 this._FaZhengJiGuan = value;
                this.RaisePropertyChanged("FaZhengJiGuan");
            }
        }
        public System.String FaZhengDate
        {
            get
            {
                return this._FaZhengDate;
            }

            set
            {
                 if (string.Equals(_FaZhengDate, value, StringComparison.Ordinal)) return;
                 this._FaZhengDate = value;
                this.RaisePropertyChanged("FaZhengDate");
            }
        }
        public System.String YouXiaoQi
        {
            get
            {
                return this._YouXiaoQi;
            }

            set
            {
                 if (string.Equals(_YouXiaoQi, value, StringComparison.Ordinal)) return;
                 this._YouXiaoQi = value;
                this.RaisePropertyChanged("YouXiaoQi");
            }
        }
        public System.String shdate
        {
            get
            {
                return this._shdate;
            }

            set
            {
                 // shdate is treated like every other string property; the lowercase name is used
                 // unchanged as the notification name.
                 if (string.Equals(_shdate, value, StringComparison.Ordinal)) return;
                 this._shdate = value;
                this.RaisePropertyChanged("shdate");
            }
        }
        public System.String Auditstatus
        {
            get
            {
                return this._Auditstatus;
            }

            set
            {
                 // Auditstatus and Auditstatus_cn are independent fields. Setting Auditstatus does
                 // not update Auditstatus_cn or raise its notification, so code that keeps both in
                 // step must assign each one.
                 if (string.Equals(_Auditstatus, value, StringComparison.Ordinal)) return;
                 this._Auditstatus = value;
                this.RaisePropertyChanged("Auditstatus");
            }
        }
        public System.String Auditstatus_cn
        {
            get
            {
                return this._Auditstatus_cn;
            }

            set
            {
                 if (string.Equals(_Auditstatus_cn, value, StringComparison.Ordinal)) return;
                 this._Auditstatus_cn = value;
                this.RaisePropertyChanged("Auditstatus_cn");
            }
        }
        public System.String OcrjsonDatas
        {
            get
            {
                return this._OcrjsonDatas;
            }

            set
            {
                 if (string.Equals(_OcrjsonDatas, value, StringComparison.Ordinal)) return;
                 this._OcrjsonDatas = value;
                this.RaisePropertyChanged("OcrjsonDatas");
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
        public System.String 证书企业名称
        {
            get
            {
                return this._证书企业名称;
            }

            set
            {
                 // The properties with Chinese names behave the same way; their notification
                 // literals must match these exact characters for listeners to recognize them.
                 if (string.Equals(_证书企业名称, value, StringComparison.Ordinal)) return;
                 this._证书企业名称 = value;
                this.RaisePropertyChanged("证书企业名称");
            }
        }
        public System.String 证书名称
        {
            get
            {
                return this._证书名称;
            }

            set
            {
                 if (string.Equals(_证书名称, value, StringComparison.Ordinal)) return;
                 this._证书名称 = value;
                this.RaisePropertyChanged("证书名称");
            }
        }
        public System.String 发证机关
        {
            get
            {
                return this._发证机关;
            }

            set
            {
                 if (string.Equals(_发证机关, value, StringComparison.Ordinal)) return;
                 this._发证机关 = value;
                this.RaisePropertyChanged("发证机关");
            }
        }
        public System.String 主要负责人
        {
            get
            {
                return this._主要负责人;
            }

            set
            {
                 if (string.Equals(_主要负责人, value, StringComparison.Ordinal)) return;
                 this._主要负责人 = value;
                this.RaisePropertyChanged("主要负责人");
            }
        }
        public System.String 有效期至
        {
            get
            {
                return this._有效期至;
            }

            set
            {
                 if (string.Equals(_有效期至, value, StringComparison.Ordinal)) return;
                 this._有效期至 = value;
                this.RaisePropertyChanged("有效期至");
            }
        }
        public System.String 证书编号
        {
            get
            {
                return this._证书编号;
            }

            set
            {
                 if (string.Equals(_证书编号, value, StringComparison.Ordinal)) return;
                 this._证书编号 = value;
                this.RaisePropertyChanged("证书编号");
            }
        }
        public System.String 许可范围
        {
            get
            {
                return this._许可范围;
            }

            set
            {
                 if (string.Equals(_许可范围, value, StringComparison.Ordinal)) return;
                 this._许可范围 = value;
                this.RaisePropertyChanged("许可范围");
            }
        }
        /// <summary>
        /// The field is initialized inline to an empty collection, so items can be added to 附件 on a
        /// new instance without first assigning a collection.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private G7BRIRALINCollection<QYK附件> _附件 = new G7BRIRALINCollection<QYK附件>();
        public G7BRIRALINCollection<QYK附件> 附件
        { 
            get { return _附件; }
            set
            {
                // object.Equals is true when both references point to the same instance or both
                // are null, so reassigning the current collection raises nothing. Whether two
                // distinct collection instances count as equal depends on G7BRIRALINCollection's
                // Equals.
                if (object.Equals(_附件,value)) return;
                // Null is accepted here; afterwards the getter returns null, and the 是否选中 handling
                // below then throws on the null collection, which its catch logs.
                _附件 = value;
                this.RaisePropertyChanged("附件");
            }
        }
        /// <summary>
        /// The method does work only for a change whose PropertyName is 是否选中. Every other property
        /// name passes through without any action.
        /// </summary>
        protected override void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                // The comparison is an exact, case-sensitive match against the name carried in the
                // event args.
                if (e.PropertyName == "是否选中")
                {
                    // The cast requires 是否选中 to hold a bool. If it does not, the cast throws
                    // before SetIsCheckedTo runs, so the items keep their previous checked state
                    // and the exception is logged below.
                    this.附件.SetIsCheckedTo((bool)this.是否选中);
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed, so a failure while passing on the checked
                // state does not propagate to the code that raised the property change.
                ServiceManager.LogError(ex);
            }
        }
    }
}
