/*
 * A change-notifying model for a single performance record of a person, storing dozens of
 * free-text fields and a collection of QYK附件 attachments. Each string property setter checks the
 * new value against the stored one with ordinal comparison, assigns it and calls
 * RaisePropertyChanged with the property's own name; an equal value changes nothing and raises
 * nothing. The OnPropertyChanged override watches for the inherited 是否选中 flag and passes its
 * boolean value to the attachment collection through BRIRALINModelExtension.SetIsCheckedTo. Any
 * exception in that step is handed to ServiceManager.LogError instead of reaching the caller.
 */
using TORVIVO.Framework;
using System;
using System.Diagnostics;
using System.Web.Services;
using System.Windows;

namespace TORVIVO.CompanyPkg {
    /// <summary>
    /// RaisePropertyChanged, the overridable OnPropertyChanged and the 是否选中 member are not declared
    /// in this class, and the class is not partial, so all three come from BRIRALINLinkModel. Every
    /// string field starts as null because none has an initializer; only the attachment collection
    /// is created with the object.
    /// </summary>
    public class QYK人员业绩 : BRIRALINLinkModel {
        /// <summary>
        /// Every backing field carries DebuggerBrowsable(Never), so debugger variable windows list
        /// only the public properties and each value appears once rather than twice. Changing a
        /// field directly bypasses the setter, so no change notification is raised for it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string _人员ID;
        /// <summary>
        /// 是否场内项目 is held as text, not as a bool, so any string is accepted. Unlike 是否选中, a change
        /// to it does not reach the attachments, because OnPropertyChanged checks for the name 是否选中
        /// only.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string _是否场内项目;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string _人员姓名;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string _证件号码;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string _法人名称;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string _法人代码;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string _负责人联系方式;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string _项目编号;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string _标段编号;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string _标段名称;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string _序号;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string _项目名称;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string _项目所在地;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string _发包人名称;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string _发包人地址;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string _发包人电话;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string _合同金额;
        /// <summary>
        /// 合同金额, 合同金额数字, 合同金额单位 and 合同金额及单位 are four independent fields. No setter derives one from
        /// another, so setting the number and the unit leaves 合同金额及单位 unchanged until it is
        /// assigned on its own.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string _合同金额数字;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string _合同金额单位;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string _合同金额及单位;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string _中标金额及单位;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string _中标费率;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string _审核通过日期;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string _工程规模;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string _中标日期;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string _开工日期;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string _交工日期;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string _工期;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string _承担职务;
        /// <summary>
        /// 概况说明 and 工程概况说明 are separate fields with separate notification names. Writing one never
        /// updates the other.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string _概况说明;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string _工程概况说明;
        /// <summary>
        /// 发包人及联系电话 is stored apart from 发包人名称, 发包人电话 and 发包人联系人. Nothing here builds it from those
        /// fields, so a caller that changes them must also set this one if the combined text should
        /// match.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string _发包人及联系电话;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string _合同签署时间;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string _质量达标状况;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string _工程质量;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string _从事岗位及职责;
        /// <summary>
        /// 承担工作 and 承担的工作 differ by one character but are distinct fields with distinct properties.
        /// Binding or notification code must use exactly the name it intends, because each raises
        /// only its own name.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string _承担工作;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string _起止日期;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string _备注;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string _合同编号;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string _项目内容描述;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string _业绩类别;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string _业绩类型;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string _项目地区;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string _资金来源;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string _项目类别;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string _工程专业;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string _建设性质;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string _竣工日期;
        /// <summary>
        /// The five URL fields are plain strings. Nothing here checks that they are well-formed
        /// addresses, and an empty string is stored and compared like any other value.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string _中标通知书URL;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string _合同URL;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string _竣工验收报告URL;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string _其他材料URL;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string _业绩公示URL;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string _发包人联系人;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string _技术负责人;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string _技术负责人电话;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string _总监理工程师;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string _总监理工程师电话;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string _项目描述;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string _验收日期;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string _承担的工作;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string _时间;

        /// <summary>
        /// The setter pattern is the same for every string property. It compares with the stored
        /// value, returns early when they are equal, otherwise stores the value and then raises the
        /// notification, so handlers that read the property see the new value.
        /// </summary>
        public string 人员ID {
            get { return _人员ID; }
            set {
                // Because value is already a string, value.ToString() returns the same text, and
                // the ternary only keeps a null value from throwing. String.Equals with Ordinal
                // treats two nulls as equal, so assigning null to a property that was never set
                // raises nothing. Assigning "" to a null field does raise, since null and "" are
                // unequal.
                if (String.Equals(_人员ID , value == null ? null : value.ToString() , StringComparison.Ordinal) ) return;
                _人员ID = value;
                // The literal must match the property name exactly. If the property is renamed and
                // this string is not, listeners watching the new name never hear about the change.
                RaisePropertyChanged("人员ID");
            }
        }
        /// <summary>
        /// Ordinal comparison is case- and whitespace-sensitive. For example, going from "是" to "是
        /// " with a trailing space counts as a change and raises a notification, even though the
        /// two look the same on screen.
        /// </summary>
        public string 是否场内项目 {
            get { return _是否场内项目; }
            set {
                if (String.Equals(_是否场内项目 , value == null ? null : value.ToString() , StringComparison.Ordinal) ) return;
                _是否场内项目 = value;
                RaisePropertyChanged("是否场内项目");
            }
        }
        public string 人员姓名 {
            get { return _人员姓名; }
            set {
                if (String.Equals(_人员姓名 , value == null ? null : value.ToString() , StringComparison.Ordinal) ) return;
                _人员姓名 = value;
                RaisePropertyChanged("人员姓名");
            }
        }
        public string 证件号码 {
            get { return _证件号码; }
            set {
                if (String.Equals(_证件号码 , value == null ? null : value.ToString() , StringComparison.Ordinal) ) return;
                _证件号码 = value;
                RaisePropertyChanged("证件号码");
            }
        }
        public string 法人名称 {
            get { return _法人名称; }
            set {
                if (String.Equals(_法人名称 , value == null ? null : value.ToString() , StringComparison.Ordinal) ) return;
                _法人名称 = value;
                RaisePropertyChanged("法人名称");
            }
        }
        public string 法人代码 {
            get { return _法人代码; }
            set {
                if (String.Equals(_法人代码 , value == null ? null : value.ToString() , StringComparison.Ordinal) ) return;
                _法人代码 = value;
                RaisePropertyChanged("法人代码");
            }
        }
        public string 负责人联系方式 {
            get { return _负责人联系方式; }
            set {
                if (String.Equals(_负责人联系方式 , value == null ? null : value.ToString() , StringComparison.Ordinal) ) return;
                _负责人联系方式 = value;
                RaisePropertyChanged("负责人联系方式");
            }
        }
        public string 项目编号 {
            get { return _项目编号; }
            set {
                if (String.Equals(_项目编号 , value == null ? null : value.ToString() , StringComparison.Ordinal) ) return;
                _项目编号 = value;
                RaisePropertyChanged("项目编号");
            }
        }
        public string 标段编号 {
            get { return _标段编号; }
            set {
                if (String.Equals(_标段编号 , value == null ? null : value.ToString() , StringComparison.Ordinal) ) return;
                _标段编号 = value;
                RaisePropertyChanged("标段编号");
            }
        }
        public string 标段名称 {
            get { return _标段名称; }
            set {
                if (String.Equals(_标段名称 , value == null ? null : value.ToString() , StringComparison.Ordinal) ) return;
                _标段名称 = value;
                RaisePropertyChanged("标段名称");
            }
        }
        /// <summary>
        /// 序号 is stored as text, so its order and equality follow the characters, not the numbers.
        /// "01" and "1" are unequal under the ordinal check, and switching between them stores the
        /// new text and raises 序号.
        /// </summary>
        public string 序号 {
            get { return _序号; }
            set {
                if (String.Equals(_序号 , value == null ? null : value.ToString() , StringComparison.Ordinal) ) return;
                _序号 = value;
                RaisePropertyChanged("序号");
            }
        }
        public string 项目名称 {
            get { return _项目名称; }
            set {
                if (String.Equals(_项目名称 , value == null ? null : value.ToString() , StringComparison.Ordinal) ) return;
                _项目名称 = value;
                RaisePropertyChanged("项目名称");
            }
        }
        public string 项目所在地 {
            get { return _项目所在地; }
            set {
                if (String.Equals(_项目所在地 , value == null ? null : value.ToString() , StringComparison.Ordinal) ) return;
                _项目所在地 = value;
                RaisePropertyChanged("项目所在地");
            }
        }
        public string 发包人名称 {
            get { return _发包人名称; }
            set {
                if (String.Equals(_发包人名称 , value == null ? null : value.ToString() , StringComparison.Ordinal) ) return;
                _发包人名称 = value;
                RaisePropertyChanged("发包人名称");
            }
        }
        public string 发包人地址 {
            get { return _发包人地址; }
            set {
                if (String.Equals(_发包人地址 , value == null ? null : value.ToString() , StringComparison.Ordinal) ) return;
                _发包人地址 = value;
                RaisePropertyChanged("发包人地址");
            }
        }
        public string 发包人电话 {
            get { return _发包人电话; }
            set {
                if (String.Equals(_发包人电话 , value == null ? null : value.ToString() , StringComparison.Ordinal) ) return;
                _发包人电话 = value;
                RaisePropertyChanged("发包人电话");
            }
        }
        /// <summary>
        /// 合同金额 is not parsed. "100" and "100.00" are treated as different values, and text that is
        /// not a number is stored just the same, so any arithmetic on it must parse the string
        /// first.
        /// </summary>
        public string 合同金额 {
            get { return _合同金额; }
            set {
                if (String.Equals(_合同金额 , value == null ? null : value.ToString() , StringComparison.Ordinal) ) return;
                _合同金额 = value;
                RaisePropertyChanged("合同金额");
            }
        }
        public string 合同金额数字 {
            get { return _合同金额数字; }
            set {
                if (String.Equals(_合同金额数字 , value == null ? null : value.ToString() , StringComparison.Ordinal) ) return;
                _合同金额数字 = value;
                RaisePropertyChanged("合同金额数字");
            }
        }
        public string 合同金额单位 {
            get { return _合同金额单位; }
            set {
                if (String.Equals(_合同金额单位 , value == null ? null : value.ToString() , StringComparison.Ordinal) ) return;
                _合同金额单位 = value;
                RaisePropertyChanged("合同金额单位");
            }
        }
        public string 合同金额及单位 {
            get { return _合同金额及单位; }
            set {
                if (String.Equals(_合同金额及单位 , value == null ? null : value.ToString() , StringComparison.Ordinal) ) return;
                _合同金额及单位 = value;
                RaisePropertyChanged("合同金额及单位");
            }
        }
        public string 中标金额及单位 {
            get { return _中标金额及单位; }
            set {
                if (String.Equals(_中标金额及单位 , value == null ? null : value.ToString() , StringComparison.Ordinal) ) return;
                _中标金额及单位 = value;
                RaisePropertyChanged("中标金额及单位");
            }
        }
        /// <summary>
        /// 中标费率 is kept as entered, with no numeric range check. A rate written as "5%" and one
        /// written as "0.05" are both accepted and are not considered equal.
        /// </summary>
        public string 中标费率 {
            get { return _中标费率; }
            set {
                if (String.Equals(_中标费率 , value == null ? null : value.ToString() , StringComparison.Ordinal) ) return;
                _中标费率 = value;
                RaisePropertyChanged("中标费率");
            }
        }
        public string 审核通过日期 {
            get { return _审核通过日期; }
            set {
                if (String.Equals(_审核通过日期 , value == null ? null : value.ToString() , StringComparison.Ordinal) ) return;
                _审核通过日期 = value;
                RaisePropertyChanged("审核通过日期");
            }
        }
        public string 工程规模 {
            get { return _工程规模; }
            set {
                if (String.Equals(_工程规模 , value == null ? null : value.ToString() , StringComparison.Ordinal) ) return;
                _工程规模 = value;
                RaisePropertyChanged("工程规模");
            }
        }
        public string 中标日期 {
            get { return _中标日期; }
            set {
                if (String.Equals(_中标日期 , value == null ? null : value.ToString() , StringComparison.Ordinal) ) return;
                _中标日期 = value;
                RaisePropertyChanged("中标日期");
            }
        }
        /// <summary>
        /// Dates such as 开工日期, 交工日期, 竣工日期 and 验收日期 are strings with no format check. Two spellings
        /// of the same day compare as different and each raises a notification; no code here checks
        /// the order of start and finish.
        /// </summary>
        public string 开工日期 {
            get { return _开工日期; }
            set {
                if (String.Equals(_开工日期 , value == null ? null : value.ToString() , StringComparison.Ordinal) ) return;
                _开工日期 = value;
                RaisePropertyChanged("开工日期");
            }
        }
        public string 交工日期 {
            get { return _交工日期; }
            set {
                if (String.Equals(_交工日期 , value == null ? null : value.ToString() , StringComparison.Ordinal) ) return;
                _交工日期 = value;
                RaisePropertyChanged("交工日期");
            }
        }
        public string 工期 {
            get { return _工期; }
            set {
                if (String.Equals(_工期 , value == null ? null : value.ToString() , StringComparison.Ordinal) ) return;
                _工期 = value;
                RaisePropertyChanged("工期");
            }
        }
        public string 承担职务 {
            get { return _承担职务; }
            set {
                if (String.Equals(_承担职务 , value == null ? null : value.ToString() , StringComparison.Ordinal) ) return;
                _承担职务 = value;
                RaisePropertyChanged("承担职务");
            }
        }
        public string 概况说明 {
            get { return _概况说明; }
            set {
                if (String.Equals(_概况说明 , value == null ? null : value.ToString() , StringComparison.Ordinal) ) return;
                _概况说明 = value;
                RaisePropertyChanged("概况说明");
            }
        }
        public string 工程概况说明 {
            get { return _工程概况说明; }
            set {
                if (String.Equals(_工程概况说明 , value == null ? null : value.ToString() , StringComparison.Ordinal) ) return;
                _工程概况说明 = value;
                RaisePropertyChanged("工程概况说明");
            }
        }
        public string 发包人及联系电话 {
            get { return _发包人及联系电话; }
            set {
                if (String.Equals(_发包人及联系电话 , value == null ? null : value.ToString() , StringComparison.Ordinal) ) return;
                _发包人及联系电话 = value;
                RaisePropertyChanged("发包人及联系电话");
            }
        }
        public string 合同签署时间 {
            get { return _合同签署时间; }
            set {
                if (String.Equals(_合同签署时间 , value == null ? null : value.ToString() , StringComparison.Ordinal) ) return;
                _合同签署时间 = value;
                RaisePropertyChanged("合同签署时间");
            }
        }
        public string 质量达标状况 {
            get { return _质量达标状况; }
            set {
                if (String.Equals(_质量达标状况 , value == null ? null : value.ToString() , StringComparison.Ordinal) ) return;
                _质量达标状况 = value;
                RaisePropertyChanged("质量达标状况");
            }
        }
        public string 工程质量 {
            get { return _工程质量; }
            set {
                if (String.Equals(_工程质量 , value == null ? null : value.ToString() , StringComparison.Ordinal) ) return;
                _工程质量 = value;
                RaisePropertyChanged("工程质量");
            }
        }
        public string 从事岗位及职责 {
            get { return _从事岗位及职责; }
            set {
                if (String.Equals(_从事岗位及职责 , value == null ? null : value.ToString() , StringComparison.Ordinal) ) return;
                _从事岗位及职责 = value;
                RaisePropertyChanged("从事岗位及职责");
            }
        }
        public string 承担工作 {
            get { return _承担工作; }
            set {
                if (String.Equals(_承担工作 , value == null ? null : value.ToString() , StringComparison.Ordinal) ) return;
                _承担工作 = value;
                RaisePropertyChanged("承担工作");
            }
        }
        /// <summary>
        /// 起止日期 holds a start-to-end range as one string. Nothing splits it or checks it against
        /// the separate start and completion date properties.
        /// </summary>
        public string 起止日期 {
            get { return _起止日期; }
            set {
                if (String.Equals(_起止日期 , value == null ? null : value.ToString() , StringComparison.Ordinal) ) return;
                _起止日期 = value;
                RaisePropertyChanged("起止日期");
            }
        }
        public string 备注 {
            get { return _备注; }
            set {
                if (String.Equals(_备注 , value == null ? null : value.ToString() , StringComparison.Ordinal) ) return;
                _备注 = value;
                RaisePropertyChanged("备注");
            }
        }
        public string 合同编号 {
            get { return _合同编号; }
            set {
                if (String.Equals(_合同编号 , value == null ? null : value.ToString() , StringComparison.Ordinal) ) return;
                _合同编号 = value;
                RaisePropertyChanged("合同编号");
            }
        }
        public string 项目内容描述 {
            get { return _项目内容描述; }
            set {
                if (String.Equals(_项目内容描述 , value == null ? null : value.ToString() , StringComparison.Ordinal) ) return;
                _项目内容描述 = value;
                RaisePropertyChanged("项目内容描述");
            }
        }
        /// <summary>
        /// 业绩类别 and 业绩类型 are two independent properties. Each setter raises only its own name, so
        /// listeners that use both must subscribe to both names.
        /// </summary>
        public string 业绩类别 {
            get { return _业绩类别; }
            set {
                if (String.Equals(_业绩类别 , value == null ? null : value.ToString() , StringComparison.Ordinal) ) return;
                _业绩类别 = value;
                RaisePropertyChanged("业绩类别");
            }
        }
        public string 业绩类型 {
            get { return _业绩类型; }
            set {
                if (String.Equals(_业绩类型 , value == null ? null : value.ToString() , StringComparison.Ordinal) ) return;
                _业绩类型 = value;
                RaisePropertyChanged("业绩类型");
            }
        }
        public string 项目地区 {
            get { return _项目地区; }
            set {
                if (String.Equals(_项目地区 , value == null ? null : value.ToString() , StringComparison.Ordinal) ) return;
                _项目地区 = value;
                RaisePropertyChanged("项目地区");
            }
        }
        public string 资金来源 {
            get { return _资金来源; }
            set {
                if (String.Equals(_资金来源 , value == null ? null : value.ToString() , StringComparison.Ordinal) ) return;
                _资金来源 = value;
                RaisePropertyChanged("资金来源");
            }
        }
        public string 项目类别 {
            get { return _项目类别; }
            set {
                if (String.Equals(_项目类别 , value == null ? null : value.ToString() , StringComparison.Ordinal) ) return;
                _项目类别 = value;
                RaisePropertyChanged("项目类别");
            }
        }
        public string 工程专业 {
            get { return _工程专业; }
            set {
                if (String.Equals(_工程专业 , value == null ? null : value.ToString() , StringComparison.Ordinal) ) return;
                _工程专业 = value;
                RaisePropertyChanged("工程专业");
            }
        }
        public string 建设性质 {
            get { return _建设性质; }
            set {
                if (String.Equals(_建设性质 , value == null ? null : value.ToString() , StringComparison.Ordinal) ) return;
                _建设性质 = value;
                RaisePropertyChanged("建设性质");
            }
        }
        public string 竣工日期 {
            get { return _竣工日期; }
            set {
                if (String.Equals(_竣工日期 , value == null ? null : value.ToString() , StringComparison.Ordinal) ) return;
                _竣工日期 = value;
                RaisePropertyChanged("竣工日期");
            }
        }
        public string 中标通知书URL {
            get { return _中标通知书URL; }
            set {
                if (String.Equals(_中标通知书URL , value == null ? null : value.ToString() , StringComparison.Ordinal) ) return;
                _中标通知书URL = value;
                RaisePropertyChanged("中标通知书URL");
            }
        }
        public string 合同URL {
            get { return _合同URL; }
            set {
                if (String.Equals(_合同URL , value == null ? null : value.ToString() , StringComparison.Ordinal) ) return;
                _合同URL = value;
                RaisePropertyChanged("合同URL");
            }
        }
        public string 竣工验收报告URL {
            get { return _竣工验收报告URL; }
            set {
                if (String.Equals(_竣工验收报告URL , value == null ? null : value.ToString() , StringComparison.Ordinal) ) return;
                _竣工验收报告URL = value;
                RaisePropertyChanged("竣工验收报告URL");
            }
        }
        public string 其他材料URL {
            get { return _其他材料URL; }
            set {
                if (String.Equals(_其他材料URL , value == null ? null : value.ToString() , StringComparison.Ordinal) ) return;
                _其他材料URL = value;
                RaisePropertyChanged("其他材料URL");
            }
        }
        public string 业绩公示URL {
            get { return _业绩公示URL; }
            set {
                if (String.Equals(_业绩公示URL , value == null ? null : value.ToString() , StringComparison.Ordinal) ) return;
                _业绩公示URL = value;
                RaisePropertyChanged("业绩公示URL");
            }
        }
        public string 发包人联系人 {
            get { return _发包人联系人; }
            set {
                if (String.Equals(_发包人联系人 , value == null ? null : value.ToString() , StringComparison.Ordinal) ) return;
                _发包人联系人 = value;
                RaisePropertyChanged("发包人联系人");
            }
        }
        public string 技术负责人 {
            get { return _技术负责人; }
            set {
                if (String.Equals(_技术负责人 , value == null ? null : value.ToString() , StringComparison.Ordinal) ) return;
                _技术负责人 = value;
                RaisePropertyChanged("技术负责人");
            }
        }
        public string 技术负责人电话 {
            get { return _技术负责人电话; }
            set {
                if (String.Equals(_技术负责人电话 , value == null ? null : value.ToString() , StringComparison.Ordinal) ) return;
                _技术负责人电话 = value;
                RaisePropertyChanged("技术负责人电话");
            }
        }
        public string 总监理工程师 {
            get { return _总监理工程师; }
            set {
                if (String.Equals(_总监理工程师 , value == null ? null : value.ToString() , StringComparison.Ordinal) ) return;
                _总监理工程师 = value;
                RaisePropertyChanged("总监理工程师");
            }
        }
        public string 总监理工程师电话 {
            get { return _总监理工程师电话; }
            set {
                if (String.Equals(_总监理工程师电话 , value == null ? null : value.ToString() , StringComparison.Ordinal) ) return;
                _总监理工程师电话 = value;
                RaisePropertyChanged("总监理工程师电话");
            }
        }
        public string 项目描述 {
            get { return _项目描述; }
            set {
                if (String.Equals(_项目描述 , value == null ? null : value.ToString() , StringComparison.Ordinal) ) return;
                _项目描述 = value;
                RaisePropertyChanged("项目描述");
            }
        }
        public string 验收日期 {
            get { return _验收日期; }
            set {
                if (String.Equals(_验收日期 , value == null ? null : value.ToString() , StringComparison.Ordinal) ) return;
                _验收日期 = value;
                RaisePropertyChanged("验收日期");
            }
        }
        public string 承担的工作 {
            get { return _承担的工作; }
            set {
                if (String.Equals(_承担的工作 , value == null ? null : value.ToString() , StringComparison.Ordinal) ) return;
                _承担的工作 = value;
                RaisePropertyChanged("承担的工作");
            }
        }
        /// <summary>
        /// 时间 is the last string property and follows the same compare, store, notify order as the
        /// others.
        /// </summary>
        public string 时间 {
            get { return _时间; }
            set {
                if (String.Equals(_时间 , value == null ? null : value.ToString() , StringComparison.Ordinal) ) return;
                _时间 = value;
                RaisePropertyChanged("时间");
            }
        }
        /// <summary>
        /// The collection is created with the object, so 附件 is not null on a new instance. The 是否选中
        /// handler can then pass it to SetIsCheckedTo without first creating it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        G7BRIRALINCollection<QYK附件> _附件 = new G7BRIRALINCollection<QYK附件>();

        /// <summary>
        /// The setter replaces the whole collection rather than editing its items. Items added or
        /// removed in the existing collection go through the collection itself and do not pass
        /// through this setter.
        /// </summary>
        public G7BRIRALINCollection<QYK附件> 附件 {
            get { return _附件; }
            set {
                // Object.Equals returns true for the same reference or for two nulls; otherwise it
                // calls the first argument's Equals. Assigning the instance already held therefore
                // raises nothing. Null is accepted and stored, and any failure a null causes in
                // the 是否选中 handler is caught and logged there.
                if (Object.Equals(_附件 , value)) return;
                _附件 = value;
                // Replacing the collection raises only "附件". The current 是否选中 value is not applied
                // to the new collection here; that only happens on a later change to 是否选中.
                RaisePropertyChanged("附件");
            }
        }

        /// <summary>
        /// Of the property-change events this override receives, only the one named 是否选中 leads to
        /// any action. Every other name falls through the if with no effect, and the base
        /// implementation is not called from this override.
        /// </summary>
        protected override void OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
            // The try covers both the cast and the call to the collection, so an error in either
            // is logged instead of thrown. Whatever triggered the notification still completes.
            try {
                // == on strings compares by value and is case-sensitive, so the name the base
                // class reports must be exactly 是否选中 for the attachments to be updated.
                if (e.PropertyName == "是否选中") {
                    // The generic argument QYK附件 must match the element type of 附件. If 是否选中 holds
                    // something that cannot be cast to bool, such as null, the cast throws. The
                    // catch below logs that throw, and the attachments are left unchanged.
                    BRIRALINModelExtension.SetIsCheckedTo<QYK附件>(this.附件, (bool)this.是否选中);
                }
            }
            catch (Exception ex) {
                // The exception is logged and not rethrown, so a failure while updating
                // attachments is visible only in the log. The model stays usable, but its
                // attachments may not reflect the new check state.
                ServiceManager.LogError(ex);
            }
        }
    }
}
