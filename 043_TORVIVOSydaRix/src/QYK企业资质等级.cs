/*
 * Describes a company's qualification certificate as strings on top of QYK附件. It holds the credit
 * code, legal representative, validity end date, registered capital, qualification category and
 * grade, certificate number, duplicate flag and permitted business. Every setter skips unchanged
 * values by ordinal string comparison. Otherwise it stores the value and announces the property by
 * its public name.
 */
using System;

using System.Diagnostics;

using TORVIVO.Framework;

namespace TORVIVO.SydaRix
{
    /// <summary>
    /// 表格模型
    /// </summary>
    public class QYK企业资质等级 : QYK附件
    {

        /// <summary>
        /// 序号
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string m_序号 = null;

        /// <summary>
        /// 统一社会信用代码
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string m_CreditNo = null;

        /// <summary>
        /// 法定代表人
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string m_LegalRepresent = null;

        /// <summary>
        /// 有效期限止
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string m_EffectEndDate = null;

        /// <summary>
        /// 注册资本
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string m_RegisteredCapital = null;

        /// <summary>
        /// 资质类别及等级
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string m_LicenseCategoryGrade = null;

        /// <summary>
        /// 证书编号
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string m_CertificateNumber = null;

        /// <summary>
        /// 是否副本
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string m_Duplicate = null;

        /// <summary>
        /// 可承担业务
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string m_AbleToUndertakeBusiness = null;


        /// <summary>
        /// 序号
        /// </summary>
        public string 序号
        {
            get { return this.m_序号; }
            set
            {
                // Kept as text; an assignment that leaves the value unchanged returns without
                // notifying, so writing the same value again costs only the comparison.
                if (!string.Equals(this.m_序号, value))
                {
                    this.m_序号 = value;
                    RaisePropertyChanged("序号");
                }
            }
        }

        /// <summary>
        /// 统一社会信用代码
        /// </summary>
        public string 统一社会信用代码
        {
            get { return this.m_CreditNo; }
            set
            {
                // The credit code is not checked for length or characters; any string, including
                // null, is stored and announced when it differs.
                if (!string.Equals(this.m_CreditNo, value))
                {
                    this.m_CreditNo = value;
                    RaisePropertyChanged("统一社会信用代码");
                }
            }
        }

        /// <summary>
        /// 法定代表人
        /// </summary>
        public string 法定代表人
        {
            get { return this.m_LegalRepresent; }
            set
            {
                if (!string.Equals(this.m_LegalRepresent, value))
                {
                    this.m_LegalRepresent = value;
                    RaisePropertyChanged("法定代表人");
                }
            }
        }

        /// <summary>
        /// 有效期限止
        /// </summary>
        public string 有效期限止
        {
            get { return this.m_EffectEndDate; }
            set
            {
                // The validity end date stays as text and is never compared with the current date
                // here, so nothing in this class marks a certificate as expired.
                if (!string.Equals(this.m_EffectEndDate, value))
                {
                    this.m_EffectEndDate = value;
                    RaisePropertyChanged("有效期限止");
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
                // 注册资本 is text, so '100' and '100.0' are different values; changing one to the
                // other stores the new text and raises 注册资本.
                if (!string.Equals(this.m_RegisteredCapital, value))
                {
                    this.m_RegisteredCapital = value;
                    RaisePropertyChanged("注册资本");
                }
            }
        }

        /// <summary>
        /// 证书编号
        /// </summary>
        public string 证书编号
        {
            get { return this.m_CertificateNumber; }
            set
            {
                // Compared ordinally, so surrounding spaces make a different value, and they are
                // kept as entered.
                if (!string.Equals(this.m_CertificateNumber, value))
                {
                    this.m_CertificateNumber = value;
                    RaisePropertyChanged("证书编号");
                }
            }
        }

        /// <summary>
        /// 是否副本
        /// </summary>
        public string 是否副本
        {
            get { return this.m_Duplicate; }
            set
            {
                // 是否副本 is a string, not a bool, so it can hold any text; only an exact ordinal
                // match with the current value suppresses the notification.
                if (!string.Equals(this.m_Duplicate, value))
                {
                    this.m_Duplicate = value;
                    RaisePropertyChanged("是否副本");
                }
            }
        }

        /// <summary>
        /// 资质类别及等级
        /// </summary>
        public string 资质类别及等级
        {
            get { return this.m_LicenseCategoryGrade; }
            set
            {
                // The category and the grade share one string. Nothing here splits them, so a
                // caller that needs the grade alone must parse this text itself.
                if (!string.Equals(this.m_LicenseCategoryGrade, value))
                {
                    this.m_LicenseCategoryGrade = value;
                    RaisePropertyChanged("资质类别及等级");
                }
            }
        }

        /// <summary>
        /// 可承担业务
        /// </summary>
        public string 可承担业务
        {
            get { return this.m_AbleToUndertakeBusiness; }
            set
            {
                // As with the other properties, the notification name must match the property
                // exactly so that bindings on 可承担业务 refresh.
                if (!string.Equals(this.m_AbleToUndertakeBusiness, value))
                {
                    this.m_AbleToUndertakeBusiness = value;
                    RaisePropertyChanged("可承担业务");
                }
            }
        }
    }
}
