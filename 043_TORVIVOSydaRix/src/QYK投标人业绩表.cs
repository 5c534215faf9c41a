/*
 * Each property keeps its value in a private string field. On a real change, the setter stores the
 * value and calls RaisePropertyChanged with the public property name. The attachment list starts
 * empty for each instance, and the OnPropertyChanged override copies the row's 是否选中 state into it,
 * logging any failure instead of rethrowing. 操作 is replaced by a fixed 查看 result through a new
 * member, so which 操作 a caller sees depends on the static type it holds.
 */
using TORVIVO.Framework;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Data.SqlClient;

namespace TORVIVO.SydaRix
{
    /// <summary>
    /// A past-project row. It takes its company, file and address fields from BRIRALINLinkModel and adds
    /// the project fields and an attachment list that follows the row's selection.
    /// </summary>
    public class QYK投标人业绩表 : BRIRALINLinkModel
    {
        /// <summary>
        /// 序号
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string m_Id = null;

        /// <summary>
        /// 项目名称
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string m_BEName = null;

        /// <summary>
        /// 发包人
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string m_BOwner = null;

        /// <summary>
        /// 合同金额
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string m_TotalContMoney = null;

        /// <summary>
        /// 中标金额
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string m_WinBidMoney = null;

        /// <summary>
        /// 开工日期
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string m_StartDate = null;

        /// <summary>
        /// 竣工日期
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string m_EndDate = null;

        /// <summary>
        /// 项目负责人
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string m_TotalManager = null;

        /// <summary>
        /// 合同期限
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string m_ContSufferTerm = null;

        /// <summary>
        /// ID
        /// </summary>
        public string ID
        {
            get { return this.m_Id; }
            set
            {
                // The public name is ID and the field is m_Id. The notification string 'ID' must
                // match the property, not the field, for bindings to update.
                if (!string.Equals(this.m_Id, value))
                {
                    this.m_Id = value;
                    RaisePropertyChanged("ID");
                }
            }
        }

        /// <summary>
        /// 项目名称
        /// </summary>
        public string 项目名称
        {
            get { return this.m_BEName; }
            set
            {
                if (!string.Equals(this.m_BEName, value))
                {
                    this.m_BEName = value;
                    RaisePropertyChanged("项目名称");
                }
            }
        }

        /// <summary>
        /// 发包人名称
        /// </summary>
        public string 发包人名称
        {
            get { return this.m_BOwner; }
            set
            {
                if (!string.Equals(this.m_BOwner, value))
                {
                    this.m_BOwner = value;
                    RaisePropertyChanged("发包人名称");
                }
            }
        }

        /// <summary>
        /// 合同金额
        /// </summary>
        public string 合同金额
        {
            get { return this.m_TotalContMoney; }
            set
            {
                // The contract amount is text with no numeric parsing, so a formatting difference
                // such as a thousands separator makes a new value and raises 合同金额.
                if (!string.Equals(this.m_TotalContMoney, value))
                {
                    this.m_TotalContMoney = value;
                    RaisePropertyChanged("合同金额");
                }
            }
        }

        /// <summary>
        /// 中标金额
        /// </summary>
        public string 中标金额
        {
            get { return this.m_WinBidMoney; }
            set
            {
                // The winning-bid amount is independent of 合同金额; no relation between the two is
                // enforced when either is set.
                if (!string.Equals(this.m_WinBidMoney, value))
                {
                    this.m_WinBidMoney = value;
                    RaisePropertyChanged("中标金额");
                }
            }
        }

        /// <summary>
        /// 开工日期
        /// </summary>
        public string 开工日期
        {
            get { return this.m_StartDate; }
            set
            {
                // Start and end dates are unparsed strings, and neither setter looks at the other,
                // so a 竣工日期 earlier than 开工日期 is accepted.
                if (!string.Equals(this.m_StartDate, value))
                {
                    this.m_StartDate = value;
                    RaisePropertyChanged("开工日期");
                }
            }
        }

        /// <summary>
        /// 竣工日期
        /// </summary>
        public string 竣工日期
        {
            get { return this.m_EndDate; }
            set
            {
                if (!string.Equals(this.m_EndDate, value))
                {
                    this.m_EndDate = value;
                    RaisePropertyChanged("竣工日期");
                }
            }
        }

        /// <summary>
        /// 项目负责人
        /// </summary>
        public string 项目负责人
        {
            get { return this.m_TotalManager; }
            set
            {
                if (!string.Equals(this.m_TotalManager, value))
                {
                    this.m_TotalManager = value;
                    RaisePropertyChanged("项目负责人");
                }
            }
        }

        /// <summary>
        /// 合同期限
        /// </summary>
        public string 合同期限
        {
            get { return this.m_ContSufferTerm; }
            set
            {
                // The contract term is free text and is not derived from or checked against 开工日期
                // and 竣工日期.
                if (!string.Equals(this.m_ContSufferTerm, value))
                {
                    this.m_ContSufferTerm = value;
                    RaisePropertyChanged("合同期限");
                }
            }
        }

        /// <summary>
        /// new hides the base 操作, so this type always shows 查看 whether or not a file is at 获取地址.
        /// Callers typed as BRIRALINLinkModel still get the file check.
        /// </summary>
        public new g7string 操作
        {
            get
            {
                // Hands back the shared static instance, whose Edit is true, for every row of this
                // type.
                return BRIRALINLinkModel.查看;
            }
        }

        /// <summary>
        /// Created per instance so rows never share an attachment list; the setter may later
        /// replace it with another collection or with null.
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
                // The reference check inside Object.Equals drops same-instance assignments. A
                // different instance is judged by G7BRIRALINCollection's Equals.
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
            try
            {
                // The property name is compared as an exact string, so this relies on the base
                // class raising '是否选中' with exactly this spelling.
                if (e.PropertyName == "是否选中")
                {
                    // The value is read back from the row and cast to bool. An exception from the
                    // cast or from SetIsCheckedTo goes to the catch below and is logged, leaving
                    // the attachments in whatever state they had reached.
                    this.附件列表.SetIsCheckedTo((bool)this.是否选中);
                }


            }
            catch (Exception ex)
            {
                // Logging here keeps the exception from reaching the code that raised the change
                // event.
                ServiceManager.LogError(ex);

            }
        }
    }
}
