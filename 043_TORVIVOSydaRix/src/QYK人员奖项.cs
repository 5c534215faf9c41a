/*
 * Records one person's award and the project it was won on, all as plain strings layered over
 * QYK附件. Every setter compares the incoming value with the stored one by ordinal string equality
 * and stores it only if it differs. It then calls RaisePropertyChanged with the property's own
 * name. No value is parsed or checked, so dates, prices and names are kept exactly as entered.
 */
using System;
using System.Diagnostics;

using TORVIVO.Framework;

namespace TORVIVO.SydaRix
{
    /// <summary>
    /// 人员奖项
    /// </summary>
    public class QYK人员奖项 : QYK附件
    {
        /// <summary>
        /// 项目名称
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string m_项目名称 = null;

        /// <summary>
        /// 发包人名称
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string m_发包人名称 = null;

        /// <summary>
        /// 合同价格
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string m_合同价格 = null;

        /// <summary>
        /// 开工日期
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string m_开工日期 = null;

        /// <summary>
        /// 竣工日期
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string m_竣工日期 = null;

        /// <summary>
        /// 项目经理
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string m_项目经理 = null;

        /// <summary>
        /// 奖项名称
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string m_奖项名称 = null;

        /// <summary>
        /// 颁发单位
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string m_颁发单位 = null;

        /// <summary>
        /// 获奖时间
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string m_获奖时间 = null;

        /// <summary>
        /// 项目名称
        /// </summary>
        public string 项目名称
        {
            get { return this.m_项目名称; }
            set
            {
                // Unchanged values are filtered out here, so assigning the same text again raises
                // no notification. Null and an empty string are different values and do raise.
                if (!string.Equals(this.m_项目名称, value))
                {
                    this.m_项目名称 = value;
                    RaisePropertyChanged("项目名称");
                }
            }
        }

        /// <summary>
        /// 发包人名称
        /// </summary>
        public string 发包人名称
        {
            get { return this.m_发包人名称; }
            set
            {
                if (!string.Equals(this.m_发包人名称, value))
                {
                    this.m_发包人名称 = value;
                    RaisePropertyChanged("发包人名称");
                }
            }
        }

        /// <summary>
        /// 合同价格
        /// </summary>
        public string 合同价格
        {
            get { return this.m_合同价格; }
            set
            {
                // The price is kept as text, so '1000' and '1000.00' compare as different strings;
                // replacing one with the other stores the new text and raises a change.
                if (!string.Equals(this.m_合同价格, value))
                {
                    this.m_合同价格 = value;
                    RaisePropertyChanged("合同价格");
                }
            }
        }

        /// <summary>
        /// 开工日期
        /// </summary>
        public string 开工日期
        {
            get { return this.m_开工日期; }
            set
            {
                // The start date is not parsed, so no format is enforced and it is not checked
                // against 竣工日期; any text, including an empty string, is accepted.
                if (!string.Equals(this.m_开工日期, value))
                {
                    this.m_开工日期 = value;
                    RaisePropertyChanged("开工日期");
                }
            }
        }

        /// <summary>
        /// 竣工日期
        /// </summary>
        public string 竣工日期
        {
            get { return this.m_竣工日期; }
            set
            {
                // Also held as unparsed text and compared ordinally, so the same date written with
                // different separators counts as a new value.
                if (!string.Equals(this.m_竣工日期, value))
                {
                    this.m_竣工日期 = value;
                    RaisePropertyChanged("竣工日期");
                }
            }
        }

        /// <summary>
        /// 项目经理
        /// </summary>
        public string 项目经理
        {
            get { return this.m_项目经理; }
            set
            {
                if (!string.Equals(this.m_项目经理, value))
                {
                    this.m_项目经理 = value;
                    RaisePropertyChanged("项目经理");
                }
            }
        }

        /// <summary>
        /// 奖项名称
        /// </summary>
        public string 奖项名称
        {
            get { return this.m_奖项名称; }
            set
            {
                if (!string.Equals(this.m_奖项名称, value))
                {
                    this.m_奖项名称 = value;
                    // The name passed to RaisePropertyChanged must match the property name exactly
                    // for bindings to refresh. If the property is renamed and this string is not,
                    // listeners keep waiting on the old name.
                    RaisePropertyChanged("奖项名称");
                }
            }
        }

        /// <summary>
        /// 颁发单位
        /// </summary>
        public string 颁发单位
        {
            get { return this.m_颁发单位; }
            set
            {
                if (!string.Equals(this.m_颁发单位, value))
                {
                    this.m_颁发单位 = value;
                    RaisePropertyChanged("颁发单位");
                }
            }
        }

        /// <summary>
        /// 获奖时间
        /// </summary>
        public string 获奖时间
        {
            get { return this.m_获奖时间; }
            set
            {
                // The award time is kept as text like the other dates here. The comparison is
                // ordinal, so case matters and only identical character sequences count as
                // unchanged.
                if (!string.Equals(this.m_获奖时间, value))
                {
                    this.m_获奖时间 = value;
                    RaisePropertyChanged("获奖时间");
                }
            }
        }
    }
}
