/*
 * Holds one person's details as plain strings, a set of typed record lists and four long change
 * stamps, and announces each actual change by its property name through RaisePropertyChanged.
 * String setters compare ordinally, list setters compare with Object.Equals, and stamp setters
 * compare numerically, and in each case an unchanged value returns early with no notice. No field
 * is computed from another, so related values such as the two birth dates or the two identity
 * numbers each have to be set on their own. The only cross-field behaviour is the
 * OnPropertyChanged override, which reacts to the inherited 是否选中 by calling SetIsCheckedTo on the
 * lists in a fixed order inside a single try block.
 */
using TORVIVO.Framework;
using System;
using System.Diagnostics;

namespace TORVIVO.CompanyPkg
{
    /// <summary>
    /// Person record for the qualification library. Every setter raises a change notice only when
    /// the stored value actually changes. Ticking the person through 是否选中 pushes the same tick
    /// state into most of the record lists.
    /// </summary>
    public class QYK人员 : BRIRALINLinkModel
    {
        /// <summary>
        /// Backing fields are hidden from the debugger, so inspection shows each value once, under
        /// its public property.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _人员ID;
        /// <summary>
        /// Like every string field here, this starts as null, so its property reads null until
        /// assigned. Assigning null at that point raises nothing, because two nulls compare equal
        /// under the ordinal comparer.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _序号;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _姓名;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _性别;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _WorkYear;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _Birthday;
        /// <summary>
        /// Held as text, so a value such as "35" is never parsed or range-checked. "35" and "35 "
        /// are different strings, and swapping one for the other raises a notice.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _年龄;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _学历;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _职务;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _PMJianLiZiGeNum;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _职称;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _拟在本工程任职;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _注册建造师执业资格等级;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _建造师专业;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _安全生产考核合格证书;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _毕业年限;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _毕业学校;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _所学专业;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _审核通过日期;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _Auditstatus;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _Auditstatus_cn;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _身份证号;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _职务年限;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _参工时间;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _工作年限;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _文件类型;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _项目管理人员证书名称;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _项目管理人员级别;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _项目管理人员证号;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _项目管理人员专业;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _项目管理人员养老保险;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _项目管理人员备注;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _身份证件类型;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _行政区域代码;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _证件号码;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _身份证有效期;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _发证机关;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _出生日期;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _联系电话;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _人员联系地址;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _最高学历;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _职称专业;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _电子邮箱;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _所在单位名称;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _所在单位代码;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _从业开始时间;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _安全考核证证号;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _安全考核证有效期;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _人员状态;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _备注;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _执业资格证书编号;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _执业资格证书名称;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _执业资格类型;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _执业资格类型名称;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _证书失效日期;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _毕业时间;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _身份证正面URL;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _身份证背面URL;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _毕业证URL;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _职务代码;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _职务分类;

        #region 基本字段
        /// <summary>
        /// 人员ID
        /// </summary>
        public string 人员ID
        {
            // Returns the field exactly as stored, with no default put in its place, so a read
            // before any assignment gives null.
            get { return _人员ID; }
            set
            {
                // This comparison is ordinal and case-sensitive. Changing only the case of letters
                // still raises a notice. Null and an empty string count as different values, so
                // going from one to the other also raises a notice.
                if (StringComparer.Ordinal.Equals(this._人员ID, value)) return;
                // The field is written before the notice is raised, so a handler that reads 人员ID
                // back during the notice already sees the new value.
                this._人员ID = value;
                // The name passed here is a literal string. If the property were renamed without
                // changing this literal, notices would go out under the old name and bindings to
                // the new name would stop updating.
                RaisePropertyChanged("人员ID");
            }
        }

        /// <summary>
        /// 序号
        /// </summary>
        public string 序号
        {
            get { return _序号; }
            set
            {
                // Because 序号 is compared ordinally as text, "01" and "1" are different values, and
                // switching between them stores the new text and raises a notice.
                if (StringComparer.Ordinal.Equals(this._序号, value)) return;
                this._序号 = value;
                RaisePropertyChanged("序号");
            }
        }

        /// <summary>
        /// 姓名
        /// </summary>
        public string 姓名
        {
            get { return _姓名; }
            set
            {
                // Ordinal comparison also separates full-width and half-width forms of the same
                // character, and composed and decomposed Unicode forms, so two names that look
                // alike on screen can still trigger a notice.
                if (StringComparer.Ordinal.Equals(this._姓名, value)) return;
                this._姓名 = value;
                RaisePropertyChanged("姓名");
            }
        }

        /// <summary>
        /// 性别
        /// </summary>
        public string 性别
        {
            get { return _性别; }
            set
            {
                // Any text is accepted here. Nothing limits 性别 to a fixed set of codes, and an
                // empty string is stored like any other value.
                if (StringComparer.Ordinal.Equals(this._性别, value)) return;
                this._性别 = value;
                RaisePropertyChanged("性别");
            }
        }

        /// <summary>
        /// 参工时间
        /// </summary>
        public string WorkYear
        {
            // WorkYear has its own field, separate from 参工时间, even though both are labelled 参工时间.
            // Setting one leaves the other unchanged.
            get { return _WorkYear; }
            set
            {
                // Example: with the field holding "2010", setting "2010" returns here with no
                // notice. Setting "2010年" passes the check, is stored, and is announced only as
                // "WorkYear", so a listener waiting for "参工时间" hears nothing.
                if (StringComparer.Ordinal.Equals(this._WorkYear, value)) return;
                this._WorkYear = value;
                RaisePropertyChanged("WorkYear");
            }
        }

        /// <summary>
        /// 出生日期
        /// </summary>
        public string Birthday
        {
            // Birthday has its own field, separate from 出生日期. The two are never synchronised here,
            // and neither is derived from the other or from 年龄.
            get { return _Birthday; }
            set
            {
                // No date parsing happens, so "1980-01-02" and "1980/01/02" are different strings
                // here. Replacing one with the other raises a notice even when both mean the same
                // day.
                if (StringComparer.Ordinal.Equals(this._Birthday, value)) return;
                this._Birthday = value;
                RaisePropertyChanged("Birthday");
            }
        }

        /// <summary>
        /// 年龄
        /// </summary>
        public string 年龄
        {
            // 年龄 is stored exactly as given. It is not calculated from Birthday or 出生日期, so it can
            // disagree with them.
            get { return _年龄; }
            set
            {
                if (StringComparer.Ordinal.Equals(this._年龄, value)) return;
                this._年龄 = value;
                RaisePropertyChanged("年龄");
            }
        }

        /// <summary>
        /// 学历
        /// </summary>
        public string 学历
        {
            get { return _学历; }
            set
            {
                // 学历 and 最高学历 are independent fields. Setting one never updates or checks the
                // other, so the two can disagree.
                if (StringComparer.Ordinal.Equals(this._学历, value)) return;
                this._学历 = value;
                RaisePropertyChanged("学历");
            }
        }

        /// <summary>
        /// 职务
        /// </summary>
        public string 职务
        {
            get { return _职务; }
            set
            {
                // 职务, 职务代码 and 职务分类 are three independent fields. Setting 职务 here leaves the code
                // and the category exactly as they were, and the reverse also holds.
                if (StringComparer.Ordinal.Equals(this._职务, value)) return;
                this._职务 = value;
                RaisePropertyChanged("职务");
            }
        }

        /// <summary>
        /// 项目管理人员证书证号
        /// </summary>
        public string PMJianLiZiGeNum
        {
            // This value has its own field, apart from 项目管理人员证号. Each setter announces only its
            // own name, so the two properties can hold different numbers at the same time.
            get { return _PMJianLiZiGeNum; }
            set
            {
                if (StringComparer.Ordinal.Equals(this._PMJianLiZiGeNum, value)) return;
                this._PMJianLiZiGeNum = value;
                RaisePropertyChanged("PMJianLiZiGeNum");
            }
        }

        /// <summary>
        /// 职称
        /// </summary>
        public string 职称
        {
            get { return _职称; }
            set
            {
                // 职称 is a single string, separate from the 专业技术职称 list and from 职称专业. Changes to
                // either of those never reach this field.
                if (StringComparer.Ordinal.Equals(this._职称, value)) return;
                this._职称 = value;
                RaisePropertyChanged("职称");
            }
        }

        /// <summary>
        /// 拟在本工程任职
        /// </summary>
        public string 拟在本工程任职
        {
            get { return _拟在本工程任职; }
            set
            {
                if (StringComparer.Ordinal.Equals(this._拟在本工程任职, value)) return;
                this._拟在本工程任职 = value;
                RaisePropertyChanged("拟在本工程任职");
            }
        }

        /// <summary>
        /// 注册建造师执业资格等级
        /// </summary>
        public string 注册建造师执业资格等级
        {
            get { return _注册建造师执业资格等级; }
            set
            {
                if (StringComparer.Ordinal.Equals(this._注册建造师执业资格等级, value)) return;
                this._注册建造师执业资格等级 = value;
                RaisePropertyChanged("注册建造师执业资格等级");
            }
        }

        /// <summary>
        /// 建造师专业
        /// </summary>
        public string 建造师专业
        {
            get { return _建造师专业; }
            set
            {
                if (StringComparer.Ordinal.Equals(this._建造师专业, value)) return;
                this._建造师专业 = value;
                RaisePropertyChanged("建造师专业");
            }
        }

        /// <summary>
        /// 安全生产考核合格证书
        /// </summary>
        public string 安全生产考核合格证书
        {
            get { return _安全生产考核合格证书; }
            set
            {
                // This text is independent of 安全考核证证号 and 安全考核证有效期. Updating the certificate here
                // leaves the number and expiry fields as they were last set.
                if (StringComparer.Ordinal.Equals(this._安全生产考核合格证书, value)) return;
                this._安全生产考核合格证书 = value;
                RaisePropertyChanged("安全生产考核合格证书");
            }
        }

        /// <summary>
        /// 毕业年限
        /// </summary>
        public string 毕业年限
        {
            get { return _毕业年限; }
            set
            {
                // 毕业年限 and 毕业时间 are stored apart, and neither is derived from the other or from
                // the current date.
                if (StringComparer.Ordinal.Equals(this._毕业年限, value)) return;
                this._毕业年限 = value;
                RaisePropertyChanged("毕业年限");
            }
        }


        #endregion
        #region 已提取字段
        /// <summary>
        /// 毕业学校
        /// </summary>
        public string 毕业学校
        {
            get { return _毕业学校; }
            set
            {
                if (StringComparer.Ordinal.Equals(this._毕业学校, value)) return;
                this._毕业学校 = value;
                RaisePropertyChanged("毕业学校");
            }
        }

        /// <summary>
        /// 所学专业
        /// </summary>
        public string 所学专业
        {
            get { return _所学专业; }
            set
            {
                if (StringComparer.Ordinal.Equals(this._所学专业, value)) return;
                this._所学专业 = value;
                RaisePropertyChanged("所学专业");
            }
        }

        /// <summary>
        /// 审核通过日期
        /// </summary>
        public string 审核通过日期
        {
            get { return _审核通过日期; }
            set
            {
                // Setting Auditstatus does not stamp this date. The two are written independently,
                // so an approval date can be present while the status says otherwise.
                if (StringComparer.Ordinal.Equals(this._审核通过日期, value)) return;
                this._审核通过日期 = value;
                RaisePropertyChanged("审核通过日期");
            }
        }

        /// <summary>
        /// 审核状况
        /// </summary>
        public string Auditstatus
        {
            get { return _Auditstatus; }
            set
            {
                // Changing Auditstatus raises only "Auditstatus". No notice is raised for
                // Auditstatus_cn, so a view showing that text keeps its old wording until that
                // property is set as well.
                if (StringComparer.Ordinal.Equals(this._Auditstatus, value)) return;
                this._Auditstatus = value;
                RaisePropertyChanged("Auditstatus");
            }
        }

        /// <summary>
        /// This is a separate stored value from Auditstatus, not computed from it. Keep the two
        /// consistent when setting them.
        /// </summary>
        public string Auditstatus_cn
        {
            get { return _Auditstatus_cn; }
            set
            {
                if (StringComparer.Ordinal.Equals(this._Auditstatus_cn, value)) return;
                this._Auditstatus_cn = value;
                RaisePropertyChanged("Auditstatus_cn");
            }
        }

        /// <summary>
        /// 身份证号
        /// </summary>
        public string 身份证号
        {
            // 身份证号 and 证件号码 are stored separately. Setting either one leaves the other unchanged.
            get { return _身份证号; }
            set
            {
                // The value is stored as given, with no length or check-digit validation. Any text
                // is accepted, including an empty string, which counts as a change from null.
                if (StringComparer.Ordinal.Equals(this._身份证号, value)) return;
                this._身份证号 = value;
                RaisePropertyChanged("身份证号");
            }
        }

        /// <summary>
        /// 职务年限
        /// </summary>
        public string 职务年限
        {
            get { return _职务年限; }
            set
            {
                // Held as text and not computed from 职务 or from any date, so it stays at whatever
                // was last assigned.
                if (StringComparer.Ordinal.Equals(this._职务年限, value)) return;
                this._职务年限 = value;
                RaisePropertyChanged("职务年限");
            }
        }

        /// <summary>
        /// 参工时间
        /// </summary>
        public string 参工时间
        {
            get { return _参工时间; }
            set
            {
                // Setting 参工时间 announces "参工时间" only. It does not feed 工作年限 or 从业开始时间, which keep
                // their last assigned values.
                if (StringComparer.Ordinal.Equals(this._参工时间, value)) return;
                this._参工时间 = value;
                RaisePropertyChanged("参工时间");
            }
        }

        /// <summary>
        /// 工作年限
        /// </summary>
        public string 工作年限
        {
            get { return _工作年限; }
            set
            {
                if (StringComparer.Ordinal.Equals(this._工作年限, value)) return;
                this._工作年限 = value;
                RaisePropertyChanged("工作年限");
            }
        }

        /// <summary>
        /// 文件类型
        /// </summary>
        public string 文件类型
        {
            get { return _文件类型; }
            set
            {
                if (StringComparer.Ordinal.Equals(this._文件类型, value)) return;
                this._文件类型 = value;
                RaisePropertyChanged("文件类型");
            }
        }

        /// <summary>
        /// 项目管理人员证书名称
        /// </summary>
        public string 项目管理人员证书名称
        {
            get { return _项目管理人员证书名称; }
            set
            {
                if (StringComparer.Ordinal.Equals(this._项目管理人员证书名称, value)) return;
                this._项目管理人员证书名称 = value;
                RaisePropertyChanged("项目管理人员证书名称");
            }
        }

        /// <summary>
        /// 项目管理人员级别
        /// </summary>
        public string 项目管理人员级别
        {
            get { return _项目管理人员级别; }
            set
            {
                if (StringComparer.Ordinal.Equals(this._项目管理人员级别, value)) return;
                this._项目管理人员级别 = value;
                RaisePropertyChanged("项目管理人员级别");
            }
        }

        /// <summary>
        /// 项目管理人员证号
        /// </summary>
        public string 项目管理人员证号
        {
            get { return _项目管理人员证号; }
            set
            {
                if (StringComparer.Ordinal.Equals(this._项目管理人员证号, value)) return;
                this._项目管理人员证号 = value;
                RaisePropertyChanged("项目管理人员证号");
            }
        }

        /// <summary>
        /// 项目管理人员专业
        /// </summary>
        public string 项目管理人员专业
        {
            get { return _项目管理人员专业; }
            set
            {
                if (StringComparer.Ordinal.Equals(this._项目管理人员专业, value)) return;
                this._项目管理人员专业 = value;
                RaisePropertyChanged("项目管理人员专业");
            }
        }

        /// <summary>
        /// 项目管理人员养老保险
        /// </summary>
        public string 项目管理人员养老保险
        {
            get { return _项目管理人员养老保险; }
            set
            {
                if (StringComparer.Ordinal.Equals(this._项目管理人员养老保险, value)) return;
                this._项目管理人员养老保险 = value;
                RaisePropertyChanged("项目管理人员养老保险");
            }
        }

        /// <summary>
        /// 项目管理人员备注
        /// </summary>
        public string 项目管理人员备注
        {
            get { return _项目管理人员备注; }
            set
            {
                // This remark is separate from the general 备注 property. Each has its own field and
                // notice name, so text set in one never appears in the other.
                if (StringComparer.Ordinal.Equals(this._项目管理人员备注, value)) return;
                this._项目管理人员备注 = value;
                RaisePropertyChanged("项目管理人员备注");
            }
        }

        /// <summary>
        /// Follows the same compare, store and announce steps as the properties above. 身份证件类型 and
        /// 证件号码 are separate fields, so changing the type leaves the number untouched.
        /// </summary>
        public string 身份证件类型
        {
            get { return _身份证件类型; }
            set
            {
                if (StringComparer.Ordinal.Equals(this._身份证件类型, value)) return;
                this._身份证件类型 = value;
                RaisePropertyChanged("身份证件类型");
            }
        }

        public string 行政区域代码
        {
            get { return _行政区域代码; }
            set
            {
                if (StringComparer.Ordinal.Equals(this._行政区域代码, value)) return;
                this._行政区域代码 = value;
                RaisePropertyChanged("行政区域代码");
            }
        }

        public string 证件号码
        {
            get { return _证件号码; }
            set
            {
                if (StringComparer.Ordinal.Equals(this._证件号码, value)) return;
                this._证件号码 = value;
                RaisePropertyChanged("证件号码");
            }
        }

        public string 身份证有效期
        {
            get { return _身份证有效期; }
            set
            {
                if (StringComparer.Ordinal.Equals(this._身份证有效期, value)) return;
                this._身份证有效期 = value;
                RaisePropertyChanged("身份证有效期");
            }
        }

        public string 发证机关
        {
            get { return _发证机关; }
            set
            {
                if (StringComparer.Ordinal.Equals(this._发证机关, value)) return;
                this._发证机关 = value;
                RaisePropertyChanged("发证机关");
            }
        }

        /// <summary>
        /// Announced as "出生日期". Birthday is a different property with its own field, so listeners
        /// bound to Birthday see nothing when this value changes.
        /// </summary>
        public string 出生日期
        {
            get { return _出生日期; }
            set
            {
                if (StringComparer.Ordinal.Equals(this._出生日期, value)) return;
                this._出生日期 = value;
                RaisePropertyChanged("出生日期");
            }
        }

        public string 联系电话
        {
            get { return _联系电话; }
            set
            {
                // Stored as text, so leading zeros and separators such as "-" survive unchanged.
                // "010-1" and "0101" count as different values, and switching between them raises
                // a notice.
                if (StringComparer.Ordinal.Equals(this._联系电话, value)) return;
                this._联系电话 = value;
                RaisePropertyChanged("联系电话");
            }
        }

        public string 人员联系地址
        {
            get { return _人员联系地址; }
            set
            {
                if (StringComparer.Ordinal.Equals(this._人员联系地址, value)) return;
                this._人员联系地址 = value;
                RaisePropertyChanged("人员联系地址");
            }
        }

        public string 最高学历
        {
            get { return _最高学历; }
            set
            {
                if (StringComparer.Ordinal.Equals(this._最高学历, value)) return;
                this._最高学历 = value;
                RaisePropertyChanged("最高学历");
            }
        }

        public string 职称专业
        {
            get { return _职称专业; }
            set
            {
                if (StringComparer.Ordinal.Equals(this._职称专业, value)) return;
                this._职称专业 = value;
                RaisePropertyChanged("职称专业");
            }
        }

        public string 电子邮箱
        {
            get { return _电子邮箱; }
            set
            {
                if (StringComparer.Ordinal.Equals(this._电子邮箱, value)) return;
                this._电子邮箱 = value;
                RaisePropertyChanged("电子邮箱");
            }
        }

        public string 所在单位名称
        {
            get { return _所在单位名称; }
            set
            {
                if (StringComparer.Ordinal.Equals(this._所在单位名称, value)) return;
                this._所在单位名称 = value;
                RaisePropertyChanged("所在单位名称");
            }
        }

        public string 所在单位代码
        {
            get { return _所在单位代码; }
            set
            {
                // The unit code and 所在单位名称 are stored separately. Changing the name does not clear
                // or alter the code, so they can fall out of step.
                if (StringComparer.Ordinal.Equals(this._所在单位代码, value)) return;
                this._所在单位代码 = value;
                RaisePropertyChanged("所在单位代码");
            }
        }

        public string 从业开始时间
        {
            get { return _从业开始时间; }
            set
            {
                if (StringComparer.Ordinal.Equals(this._从业开始时间, value)) return;
                this._从业开始时间 = value;
                RaisePropertyChanged("从业开始时间");
            }
        }

        public string 安全考核证证号
        {
            get { return _安全考核证证号; }
            set
            {
                if (StringComparer.Ordinal.Equals(this._安全考核证证号, value)) return;
                this._安全考核证证号 = value;
                RaisePropertyChanged("安全考核证证号");
            }
        }

        public string 安全考核证有效期
        {
            get { return _安全考核证有效期; }
            set
            {
                // Expiry values are plain text. Nothing here compares them with the current date,
                // and nothing changes 人员状态 when an expiry passes.
                if (StringComparer.Ordinal.Equals(this._安全考核证有效期, value)) return;
                this._安全考核证有效期 = value;
                RaisePropertyChanged("安全考核证有效期");
            }
        }

        public string 人员状态
        {
            get { return _人员状态; }
            set
            {
                if (StringComparer.Ordinal.Equals(this._人员状态, value)) return;
                this._人员状态 = value;
                RaisePropertyChanged("人员状态");
            }
        }

        public string 备注
        {
            get { return _备注; }
            set
            {
                if (StringComparer.Ordinal.Equals(this._备注, value)) return;
                this._备注 = value;
                RaisePropertyChanged("备注");
            }
        }

        public string 执业资格证书编号
        {
            get { return _执业资格证书编号; }
            set
            {
                if (StringComparer.Ordinal.Equals(this._执业资格证书编号, value)) return;
                this._执业资格证书编号 = value;
                RaisePropertyChanged("执业资格证书编号");
            }
        }

        public string 执业资格证书名称
        {
            get { return _执业资格证书名称; }
            set
            {
                if (StringComparer.Ordinal.Equals(this._执业资格证书名称, value)) return;
                this._执业资格证书名称 = value;
                RaisePropertyChanged("执业资格证书名称");
            }
        }

        public string 执业资格类型
        {
            get { return _执业资格类型; }
            set
            {
                // Like Auditstatus and Auditstatus_cn, 执业资格类型 and 执业资格类型名称 are stored apart. Both
                // need to be set for them to match.
                if (StringComparer.Ordinal.Equals(this._执业资格类型, value)) return;
                this._执业资格类型 = value;
                RaisePropertyChanged("执业资格类型");
            }
        }

        public string 执业资格类型名称
        {
            get { return _执业资格类型名称; }
            set
            {
                if (StringComparer.Ordinal.Equals(this._执业资格类型名称, value)) return;
                this._执业资格类型名称 = value;
                RaisePropertyChanged("执业资格类型名称");
            }
        }

        public string 证书失效日期
        {
            get { return _证书失效日期; }
            set
            {
                if (StringComparer.Ordinal.Equals(this._证书失效日期, value)) return;
                this._证书失效日期 = value;
                RaisePropertyChanged("证书失效日期");
            }
        }

        public string 毕业时间
        {
            get { return _毕业时间; }
            set
            {
                // Stored apart from 毕业年限 and from 毕业证URL. Setting a graduation time does not touch
                // either of them.
                if (StringComparer.Ordinal.Equals(this._毕业时间, value)) return;
                this._毕业时间 = value;
                RaisePropertyChanged("毕业时间");
            }
        }

        public string 身份证正面URL
        {
            get { return _身份证正面URL; }
            set
            {
                // The URL is kept as an opaque string. Nothing here fetches, checks or normalises
                // it, so a value that differs only by a trailing slash still counts as a change.
                if (StringComparer.Ordinal.Equals(this._身份证正面URL, value)) return;
                this._身份证正面URL = value;
                RaisePropertyChanged("身份证正面URL");
            }
        }

        public string 身份证背面URL
        {
            get { return _身份证背面URL; }
            set
            {
                if (StringComparer.Ordinal.Equals(this._身份证背面URL, value)) return;
                this._身份证背面URL = value;
                RaisePropertyChanged("身份证背面URL");
            }
        }

        public string 毕业证URL
        {
            get { return _毕业证URL; }
            set
            {
                if (StringComparer.Ordinal.Equals(this._毕业证URL, value)) return;
                this._毕业证URL = value;
                RaisePropertyChanged("毕业证URL");
            }
        }

        public string 职务代码
        {
            get { return _职务代码; }
            set
            {
                if (StringComparer.Ordinal.Equals(this._职务代码, value)) return;
                this._职务代码 = value;
                RaisePropertyChanged("职务代码");
            }
        }

        public string 职务分类
        {
            get { return _职务分类; }
            set
            {
                if (StringComparer.Ordinal.Equals(this._职务分类, value)) return;
                this._职务分类 = value;
                RaisePropertyChanged("职务分类");
            }
        }
        #endregion

        #region 已提取集合

        /// <summary>
        /// 专业技术职称
        /// </summary>
        public G7BRIRALINCollection<QYK人员专业技术职称> 专业技术职称
        {
            // Returns the live list instance. When callers add or remove items, they change this
            // record's list directly, and this class raises no "专业技术职称" notice for such edits.
            get { return _专业技术职称; }
            set
            {
                // Reassigning the same list instance does nothing. Assigning a different list
                // raises a notice. Bindings that still hold the old instance will not see items
                // added to the new one.
                if (Object.Equals(this._专业技术职称, value)) return;
                // The previous list is no longer reachable through this property once the new one
                // is stored. Its items are not copied over, so anything not moved by the caller is
                // gone from this record.
                this._专业技术职称 = value;
                RaisePropertyChanged("专业技术职称");
            }
        }

        /// <summary>
        /// 注册执业资格
        /// </summary>
        public G7BRIRALINCollection<QYK人员注册执业资格> 注册执业资格
        {
            get { return _注册执业资格; }
            set
            {
                if (Object.Equals(this._注册执业资格, value)) return;
                this._注册执业资格 = value;
                RaisePropertyChanged("注册执业资格");
            }
        }

        /// <summary>
        /// 职业岗位资格
        /// </summary>
        public G7BRIRALINCollection<QYK人员职业岗位资格> 职业岗位资格
        {
            get { return _职业岗位资格; }
            set
            {
                // The types allow one instance to be assigned to both 职业岗位资格 and 施工现场管理人员. In that
                // case one list backs both properties, and SetIsCheckedTo runs on it twice when
                // 是否选中 changes.
                if (Object.Equals(this._职业岗位资格, value)) return;
                this._职业岗位资格 = value;
                RaisePropertyChanged("职业岗位资格");
            }
        }

        /// <summary>
        /// 施工现场管理人员
        /// </summary>
        public G7BRIRALINCollection<QYK人员职业岗位资格> 施工现场管理人员
        {
            get { return _施工现场管理人员; }
            set
            {
                if (Object.Equals(this._施工现场管理人员, value)) return;
                this._施工现场管理人员 = value;
                RaisePropertyChanged("施工现场管理人员");
            }
        }

        /// <summary>
        /// 业绩情况
        /// </summary>
        public G7BRIRALINCollection<QYK人员业绩> 业绩情况
        {
            get { return _业绩情况; }
            set
            {
                if (Object.Equals(this._业绩情况, value)) return;
                this._业绩情况 = value;
                RaisePropertyChanged("业绩情况");
            }
        }

        /// <summary>
        /// 基本证件
        /// </summary>
        public G7BRIRALINCollection<QYK附件> 基本证件
        {
            get { return _基本证件; }
            set
            {
                if (Object.Equals(this._基本证件, value)) return;
                this._基本证件 = value;
                RaisePropertyChanged("基本证件");
            }
        }

        /// <summary>
        /// 社保信息
        /// </summary>
        public G7BRIRALINCollection<QYK人员社保信息> 社保信息
        {
            get { return _社保信息; }
            set
            {
                // Null is accepted here. 社保信息 is the last list the change handler calls, so a null
                // here is the only case where all nine earlier calls finish before the exception
                // is caught.
                if (Object.Equals(this._社保信息, value)) return;
                this._社保信息 = value;
                RaisePropertyChanged("社保信息");
            }
        }

        /// <summary>
        /// 资质情况
        /// </summary>
        public G7BRIRALINCollection<QYK人员资质> 资质情况
        {
            get { return _资质情况; }
            set
            {
                // 资质情况 is left out of the tick cascade, so replacing it never affects tick state.
                // A null assigned here also cannot break the handler, which never dereferences
                // this list.
                if (Object.Equals(this._资质情况, value)) return;
                this._资质情况 = value;
                RaisePropertyChanged("资质情况");
            }
        }



        /// <summary>
        /// 获奖情况
        /// </summary>
        public G7BRIRALINCollection<QYK人员获奖> 获奖情况
        {
            get { return _获奖情况; }
            set
            {
                if (Object.Equals(this._获奖情况, value)) return;
                this._获奖情况 = value;
                RaisePropertyChanged("获奖情况");
            }
        }

        /// <summary>
        /// 荣誉表彰
        /// </summary>
        public G7BRIRALINCollection<QYK人员荣誉表彰> 荣誉表彰
        {
            get { return _荣誉表彰; }
            set
            {
                if (Object.Equals(this._荣誉表彰, value)) return;
                this._荣誉表彰 = value;
                RaisePropertyChanged("荣誉表彰");
            }
        }

        /// <summary>
        /// 工程荣誉表彰
        /// </summary>
        public G7BRIRALINCollection<QYK荣誉表彰> 工程荣誉表彰
        {
            get { return _工程荣誉表彰; }
            set
            {
                // The element type differs from that of 荣誉表彰. This list is also outside the tick
                // cascade, so a null assigned here does not stop the handler.
                if (Object.Equals(this._工程荣誉表彰, value)) return;
                this._工程荣誉表彰 = value;
                RaisePropertyChanged("工程荣誉表彰");
            }
        }

        /// <summary>
        /// 特种作业资格
        /// </summary>
        public G7BRIRALINCollection<QYK人员特种作业资格> 特种作业资格
        {
            get { return _特种作业资格; }
            set
            {
                if (Object.Equals(this._特种作业资格, value)) return;
                this._特种作业资格 = value;
                RaisePropertyChanged("特种作业资格");
            }
        }

        #endregion

        /// <summary>
        /// The change stamp starts at 0. A notice is raised only when the value differs from the
        /// stored one.
        /// </summary>
        public long lastupdt
        {
            get { return _lastupdt; }
            set
            {
                // Example: with the stamp at 0, setting 0 returns at once. Setting 42 stores it
                // and raises "lastupdt", and setting 42 again is ignored. No check forces the
                // stamp forward, so a smaller value is stored and announced like any other.
                if (_lastupdt == value) return;
                _lastupdt = value;
                RaisePropertyChanged("lastupdt");
            }
        }

        /// <summary>
        /// This stamp is kept apart from lastupdt. It changes only when set directly, and setting
        /// lastupdt does not touch it.
        /// </summary>
        public long lastupdt_YJQK
        {
            get { return _lastupdt_YJQK; }
            set
            {
                if (_lastupdt_YJQK == value) return;
                _lastupdt_YJQK = value;
                RaisePropertyChanged("lastupdt_YJQK");
            }
        }

        public long lastupdt_ZZQK
        {
            get { return _lastupdt_ZZQK; }
            set
            {
                // The three suffixed stamps follow the same steps as lastupdt. Nothing in this
                // class assigns any of them, so they change only when code outside the class sets
                // them.
                if (_lastupdt_ZZQK == value) return;
                _lastupdt_ZZQK = value;
                RaisePropertyChanged("lastupdt_ZZQK");
            }
        }

        public long lastupdt_JBZJ
        {
            get { return _lastupdt_JBZJ; }
            set
            {
                // The test is a plain long comparison, so negative or very large values are
                // accepted and announced without any range check.
                if (_lastupdt_JBZJ == value) return;
                _lastupdt_JBZJ = value;
                RaisePropertyChanged("lastupdt_JBZJ");
            }
        }

        /// <summary>
        /// Only changes to 是否选中 are acted on here. Every other property name passes through without
        /// effect.
        /// </summary>
        protected override void OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Any exception is logged and swallowed, so the property change itself still succeeds.
            // If one list throws partway through, the lists before it already carry the new tick
            // state and the lists after it keep the old one.
            try
            {
                // The name test is an exact ordinal string match. A notice with any other name,
                // including a null name, does nothing here. If e itself were null, reading
                // PropertyName would throw and land in the catch block.
                if (e.PropertyName == "是否选中")
                {
                    // The tick state reaches ten lists. 资质情况 and 工程荣誉表彰 are not touched, so their
                    // items keep their own tick state when the person is ticked or unticked.
                    基本证件.SetIsCheckedTo(是否选中);
                    // The order is fixed, from 基本证件 through 社保信息. Reordering these calls would
                    // change which lists already hold the new state if one of them throws.
                    业绩情况.SetIsCheckedTo(是否选中);
                    专业技术职称.SetIsCheckedTo(是否选中);
                    注册执业资格.SetIsCheckedTo(是否选中);
                    职业岗位资格.SetIsCheckedTo(是否选中);
                    // 施工现场管理人员 has the same element type as 职业岗位资格 but is a separate list, so it
                    // needs its own call.
                    施工现场管理人员.SetIsCheckedTo(是否选中);
                    // Each call reads 是否选中 again rather than using a saved copy. If any
                    // SetIsCheckedTo call changed 是否选中, the later lists would receive that new
                    // value.
                    获奖情况.SetIsCheckedTo(是否选中);
                    荣誉表彰.SetIsCheckedTo(是否选中);
                    特种作业资格.SetIsCheckedTo(是否选中);
                    // If a list property has been set to null, the call here throws. The catch
                    // block logs the error, and the lists after this point are skipped.
                    社保信息.SetIsCheckedTo(是否选中);
                }
            }
            catch (Exception ex)
            {
                // Only the exception is passed to ServiceManager.LogError. The sender and property
                // name are not logged, and nothing is rethrown, so whoever set the property sees
                // no failure.
                ServiceManager.LogError(ex);
            }
        }

        /// <summary>
        /// Every list starts as a new empty instance, so it is non-null until a setter assigns
        /// null.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private G7BRIRALINCollection<QYK人员专业技术职称> _专业技术职称 = new G7BRIRALINCollection<QYK人员专业技术职称>();
        /// <summary>
        /// Each list field gets its own new instance. No two properties share a list unless a
        /// setter later assigns the same one to both.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private G7BRIRALINCollection<QYK人员注册执业资格> _注册执业资格 = new G7BRIRALINCollection<QYK人员注册执业资格>();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private G7BRIRALINCollection<QYK人员职业岗位资格> _职业岗位资格 = new G7BRIRALINCollection<QYK人员职业岗位资格>();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private G7BRIRALINCollection<QYK人员职业岗位资格> _施工现场管理人员 = new G7BRIRALINCollection<QYK人员职业岗位资格>();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private G7BRIRALINCollection<QYK人员业绩> _业绩情况 = new G7BRIRALINCollection<QYK人员业绩>();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private G7BRIRALINCollection<QYK附件> _基本证件 = new G7BRIRALINCollection<QYK附件>();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private G7BRIRALINCollection<QYK人员社保信息> _社保信息 = new G7BRIRALINCollection<QYK人员社保信息>();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private G7BRIRALINCollection<QYK人员资质> _资质情况 = new G7BRIRALINCollection<QYK人员资质>();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private G7BRIRALINCollection<QYK人员获奖> _获奖情况 = new G7BRIRALINCollection<QYK人员获奖>();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private G7BRIRALINCollection<QYK人员荣誉表彰> _荣誉表彰 = new G7BRIRALINCollection<QYK人员荣誉表彰>();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private G7BRIRALINCollection<QYK荣誉表彰> _工程荣誉表彰 = new G7BRIRALINCollection<QYK荣誉表彰>();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private G7BRIRALINCollection<QYK人员特种作业资格> _特种作业资格 = new G7BRIRALINCollection<QYK人员特种作业资格>();
        /// <summary>
        /// All change stamps start at 0 until a value is set.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private long _lastupdt = 0L;
        /// <summary>
        /// Each stamp has its own field, so the four can diverge freely, and resetting one to 0
        /// leaves the others as they were.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private long _lastupdt_YJQK = 0L;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private long _lastupdt_ZZQK = 0L;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private long _lastupdt_JBZJ = 0L;
    }
}
