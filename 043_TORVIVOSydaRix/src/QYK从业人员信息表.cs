/*
 * Models one row of a staff listing on top of the company, file and address fields from
 * BRIRALINLinkModel. It adds personal fields such as name, age, education, title and ID number,
 * plus company-level fields, all stored as strings with change notification. The row owns a list
 * of QYK附件 attachments and ties their selection to its own. When the inherited 是否选中 changes,
 * OnPropertyChanged pushes the new state into the list through SetIsCheckedTo. Its 操作 replaces the
 * file-checking base version with a fixed result.
 */
using System;

using System.Diagnostics;
using System.ComponentModel;

using TORVIVO.Framework;

namespace TORVIVO.SydaRix
{
    /// <summary>
    /// 从业人员信息表模型
    /// </summary>
    public class QYK从业人员信息表 : BRIRALINLinkModel
    {

        /// <summary>
        /// 序号
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string m_id = null;

        /// <summary>
        /// 姓名
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string m_Name = null;

        /// <summary>
        /// 年龄
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string m_Age = null;

        /// <summary>
        /// 学历
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string m_Degree = null;

        /// <summary>
        /// 职称
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string m_ProfessionRank = null;

        /// <summary>
        /// GovernmentPosition
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string m_GovernmentPosition = null;

        /// <summary>
        /// 身份证号码
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string m_IDCard = null;

        /// <summary>
        /// 注册资本
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string m_RegisteredCapital = null;

        /// <summary>
        /// 基本账户开户银行
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string m_BasicAccountBank = null;

        /// <summary>
        /// 基本账户银行账号
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string m_BasicAccountNumber = null;

        /// <summary>
        /// 经营范围
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string m_BusinessScope = null;

        /// <summary>
        /// 性别
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string m_Sex = null;

        /// <summary>
        /// 专业
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string m_Major = null;

        /// <summary>
        /// 序号
        /// </summary>
        public string 序号
        {
            get { return this.m_id; }
            set
            {
                // 序号 is text stored in m_id and is never converted to a number here, so '01' and
                // '1' count as different values, and a change between them raises 序号.
                if (!string.Equals(this.m_id, value))
                {
                    this.m_id = value;
                    RaisePropertyChanged("序号");
                }
            }
        }
     
        /// <summary>
        /// 姓名
        /// </summary>
        public string 姓名
        {
            get { return this.m_Name; }
            set
            {
                // The property 姓名 is backed by the field m_Name. The string given to
                // RaisePropertyChanged is the public property name, not the field name, because
                // that is what bindings listen for.
                if (!string.Equals(this.m_Name, value))
                {
                    this.m_Name = value;
                    RaisePropertyChanged("姓名");
                }
            }
        }

        /// <summary>
        /// 年龄
        /// </summary>
        public string 年龄
        {
            get { return this.m_Age; }
            set
            {
                // Age is held as text, so no range is enforced; negative, empty or non-numeric
                // values are stored and announced like any other.
                if (!string.Equals(this.m_Age, value))
                {
                    this.m_Age = value;
                    RaisePropertyChanged("年龄");
                }
            }
        }

        /// <summary>
        /// 学历
        /// </summary>
        public string 学历
        {
            get { return this.m_Degree; }
            set
            {
                if (!string.Equals(this.m_Degree, value))
                {
                    this.m_Degree = value;
                    RaisePropertyChanged("学历");
                }
            }
        }

        /// <summary>
        /// 职称
        /// </summary>
        public string 职称
        {
            get { return this.m_ProfessionRank; }
            set
            {
                if (!string.Equals(this.m_ProfessionRank, value))
                {
                    this.m_ProfessionRank = value;
                    RaisePropertyChanged("职称");
                }
            }
        }

        /// <summary>
        /// 单位职务
        /// </summary>
        public string 单位职务
        {
            get { return this.m_GovernmentPosition; }
            set
            {
                // 单位职务 is backed by m_GovernmentPosition, and the notification uses the public
                // name 单位职务.
                if (!string.Equals(this.m_GovernmentPosition, value))
                {
                    this.m_GovernmentPosition = value;
                    RaisePropertyChanged("单位职务");
                }
            }
        }

        /// <summary>
        /// 身份证号码
        /// </summary>
        public string 身份证号码
        {
            get { return this.m_IDCard; }
            set
            {
                // The ID number is stored as given, with no length or checksum check. The
                // comparison is ordinal, so values that differ only in letter case count as a
                // change.
                if (!string.Equals(this.m_IDCard, value))
                {
                    this.m_IDCard = value;
                    RaisePropertyChanged("身份证号码");
                }
            }
        }

        /// <summary>
        /// 注册资本
        /// </summary>
        public string 注册资本
        {
            get { return this.m_RegisteredCapital; }
            set
            {
                // This 注册资本 belongs to the staff row itself and is separate from the same-named
                // property on QYK企业资质等级; setting one does not touch the other.
                if (!string.Equals(this.m_RegisteredCapital, value))
                {
                    this.m_RegisteredCapital = value;
                    RaisePropertyChanged("注册资本");
                }
            }
        }

        /// <summary>
        /// 基本账户开户银行
        /// </summary>
        public string 基本账户开户银行
        {
            get { return this.m_BasicAccountBank; }
            set
            {
                if (!string.Equals(this.m_BasicAccountBank, value))
                {
                    this.m_BasicAccountBank = value;
                    RaisePropertyChanged("基本账户开户银行");
                }
            }
        }

        /// <summary>
        /// 基本账户银行账号
        /// </summary>
        public string 基本账户银行账号
        {
            get { return this.m_BasicAccountNumber; }
            set
            {
                if (!string.Equals(this.m_BasicAccountNumber, value))
                {
                    this.m_BasicAccountNumber = value;
                    RaisePropertyChanged("基本账户银行账号");
                }
            }
        }

        /// <summary>
        /// 经营范围
        /// </summary>
        public string 经营范围
        {
            get { return this.m_BusinessScope; }
            set
            {
                if (!string.Equals(this.m_BusinessScope, value))
                {
                    this.m_BusinessScope = value;
                    RaisePropertyChanged("经营范围");
                }
            }
        }

        /// <summary>
        /// 性别
        /// </summary>
        public string 性别
        {
            get { return this.m_Sex; }
            set
            {
                if (!string.Equals(this.m_Sex, value))
                {
                    this.m_Sex = value;
                    RaisePropertyChanged("性别");
                }
            }
        }

        /// <summary>
        /// 专业
        /// </summary>
        public string 专业
        {
            get { return this.m_Major; }
            set
            {
                if (!string.Equals(this.m_Major, value))
                {
                    this.m_Major = value;
                    RaisePropertyChanged("专业");
                }
            }
        }

        /// <summary>
        /// new hides the base 操作 rather than overriding it, so this always returns 查看 without
        /// checking the file. Code that holds the object as BRIRALINLinkModel still gets the base,
        /// file-checking result.
        /// </summary>
        public new g7string 操作
        {
            get
            { 
                // Returns the shared static instance, so every row of this type reports an Edit
                // flag of true regardless of 获取地址.
                return BRIRALINLinkModel.查看;            
            }
        }


        /// <summary>
        /// Each row starts with its own empty collection, so 附件列表 is non-null unless a caller
        /// assigns null through the setter.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private G7BRIRALINCollection<QYK附件> m_附件列表 = new G7BRIRALINCollection<QYK附件>();

        /// <summary>
        /// 附件列表
        /// </summary>
        public G7BRIRALINCollection<QYK附件> 附件列表
        {
            get { return this.m_附件列表; }
            set
            {
                // Object.Equals first checks reference identity, so assigning the same instance
                // raises nothing. For a different instance, the result depends on
                // G7BRIRALINCollection's Equals.
                if (!Object.Equals(this.m_附件列表, value))
                {
                    this.m_附件列表 = value;
                    RaisePropertyChanged("附件列表");
                }
            }
        }

        /// <summary>
        /// 属性更改处理方法
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any exception from the bool cast or from SetIsCheckedTo is logged through
            // ServiceManager.LogError instead of reaching the code that raised the change.
            try
            {
                // Only 是否选中 is acted on; this override ignores every other property name,
                // including those raised by this class's own setters.
                if (e.PropertyName == "是否选中")
                {
                    // The current 是否选中 is read from the row, not from the event, and cast to bool.
                    // The attachment list then follows this row, so checking the row passes true
                    // to SetIsCheckedTo.
                    this.附件列表.SetIsCheckedTo((bool)this.是否选中);
                }

                
            }
            catch (Exception ex)
            {
                ServiceManager.LogError(ex);

            }
        }

    }
}
