/*
 * Record types for an enterprise material library, each a BRIRALINLinkModel directly or through
 * QYK附件. Their declared properties are strings or attachment collections held in private fields.
 * Every setter compares the incoming value with the stored one; only when they differ does it
 * store the value and raise a change notification carrying the property's own name. Types derived
 * from QYK附件 inherit its six properties in addition to their own. The five types that own an
 * attachment collection override OnPropertyChanged: when the inherited 是否选中 changes, they pass its
 * new value to SetIsCheckedTo on that collection.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using TORVIVO.Framework;

namespace TORVIVO.CompanyPkg
{
    /// <summary>
    /// 附件：企业库中一份材料或证书的附件（材料名称、有效期、文件类型）。
    /// </summary>
    public class QYK附件 : BRIRALINLinkModel
    {
        /// <summary>
        /// DebuggerBrowsable(Never) hides this backing field from the debugger's variable views, so
        /// 备注 appears there only once, through its property. Every private field in this file
        /// carries the same attribute.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _备注;
        /// <summary>
        /// QYK企业信誉, QYK企业经营资质, QYK企业诉讼仲裁, QYK企业其他材料 and QYK人员资质 derive from this class, so each of
        /// them also carries 备注 and the five other properties declared here.
        /// </summary>
        public string 备注
        {
            // The getter hands back the field exactly as stored, null included; nothing
            // substitutes an empty string, so readers can receive null.
            get { return _备注; }
            set
            {
                // The ordinal test treats null as equal to null but not to an empty string, and it
                // treats letter case as significant. Replacing null with an empty string, or a
                // with A, each counts as a change.
                if (string.Equals(_备注, value, StringComparison.Ordinal)) return;
                // The field is written before the notification is raised, so a handler that reads
                // 备注 in response already sees the new text.
                _备注 = value;
                // The literal is the name that listeners receive. It must match the property name
                // character for character, or bindings to 备注 will not refresh.
                RaisePropertyChanged("备注");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _文件类型;
        public string 文件类型
        {
            get { return _文件类型; }
            set
            {
                // Because of the early return, assigning the value already held, such as a binding
                // writing back unchanged text, stores nothing and raises nothing.
                if (string.Equals(_文件类型, value, StringComparison.Ordinal)) return;
                _文件类型 = value;
                RaisePropertyChanged("文件类型");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _有效期;
        /// <summary>
        /// 有效期 is free text: no parsing or range check is made, so any string, including one that
        /// is not a date at all, is stored as given.
        /// </summary>
        public string 有效期
        {
            get { return _有效期; }
            set
            {
                // Leading and trailing spaces take part in the ordinal comparison, so the same
                // text with an extra space is treated as a new value and raises a change.
                if (string.Equals(_有效期, value, StringComparison.Ordinal)) return;
                _有效期 = value;
                RaisePropertyChanged("有效期");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _材料名称;
        /// <summary>
        /// 材料名称 and 材料编码 below are independent; neither setter fills or clears the other.
        /// </summary>
        public string 材料名称
        {
            get { return _材料名称; }
            set
            {
                if (string.Equals(_材料名称, value, StringComparison.Ordinal)) return;
                _材料名称 = value;
                RaisePropertyChanged("材料名称");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _材料编码;
        public string 材料编码
        {
            get { return _材料编码; }
            set
            {
                // Setting the property back to null after it held text raises a change, exactly
                // like any other new value.
                if (string.Equals(_材料编码, value, StringComparison.Ordinal)) return;
                _材料编码 = value;
                RaisePropertyChanged("材料编码");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _CA序列号;
        /// <summary>
        /// CA序列号 is stored verbatim. Because the comparison is ordinal, a serial that differs only
        /// in letter case counts as a change.
        /// </summary>
        public string CA序列号
        {
            get { return _CA序列号; }
            set
            {
                if (string.Equals(_CA序列号, value, StringComparison.Ordinal)) return;
                _CA序列号 = value;
                // As in every setter in this file, the name passed is the property's own, so one
                // notification refers to exactly one property.
                RaisePropertyChanged("CA序列号");
            }
        }
    }

    /// <summary>
    /// 企业业绩：一项已完成工程的业绩及其附件。 勾选本条时，其附件一并勾选。
    /// </summary>
    public class QYK企业业绩 : BRIRALINLinkModel
    {
        /// <summary>
        /// QYK企业业绩 derives directly from BRIRALINLinkModel, not from QYK附件, so every property it
        /// exposes here, including 文件类型 and 备注, is its own declaration.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _项目名称;
        /// <summary>
        /// Classes further down declare properties with the same name, such as 项目名称; each is a
        /// separate field on its own type, and none reads another.
        /// </summary>
        public string 项目名称
        {
            get { return _项目名称; }
            set
            {
                if (string.Equals(_项目名称, value, StringComparison.Ordinal)) return;
                _项目名称 = value;
                RaisePropertyChanged("项目名称");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _项目所在地;
        /// <summary>
        /// 项目所在地 here has no companion area-code property; QYK正在施工项目和新承接项目情况 keeps one separately.
        /// </summary>
        public string 项目所在地
        {
            get { return _项目所在地; }
            set
            {
                if (string.Equals(_项目所在地, value, StringComparison.Ordinal)) return;
                _项目所在地 = value;
                RaisePropertyChanged("项目所在地");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _项目描述;
        /// <summary>
        /// Long text is kept whole; no length limit or trimming is applied before it is stored.
        /// </summary>
        public string 项目描述
        {
            get { return _项目描述; }
            set
            {
                if (string.Equals(_项目描述, value, StringComparison.Ordinal)) return;
                _项目描述 = value;
                RaisePropertyChanged("项目描述");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _项目负责人;
        public string 项目负责人
        {
            get { return _项目负责人; }
            set
            {
                if (string.Equals(_项目负责人, value, StringComparison.Ordinal)) return;
                _项目负责人 = value;
                RaisePropertyChanged("项目负责人");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _项目负责人Guid;
        /// <summary>
        /// This value is kept beside 项目负责人 but never derived from it. Assigning one leaves the
        /// other as it was, so both must be set to keep them consistent.
        /// </summary>
        public string 项目负责人Guid
        {
            get { return _项目负责人Guid; }
            set
            {
                if (string.Equals(_项目负责人Guid, value, StringComparison.Ordinal)) return;
                _项目负责人Guid = value;
                RaisePropertyChanged("项目负责人Guid");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _发包人名称;
        public string 发包人名称
        {
            get { return _发包人名称; }
            set
            {
                if (string.Equals(_发包人名称, value, StringComparison.Ordinal)) return;
                _发包人名称 = value;
                RaisePropertyChanged("发包人名称");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _发包人地址;
        /// <summary>
        /// 发包人地址 is stored as a single string; nothing splits it into parts or checks it.
        /// </summary>
        public string 发包人地址
        {
            get { return _发包人地址; }
            set
            {
                if (string.Equals(_发包人地址, value, StringComparison.Ordinal)) return;
                _发包人地址 = value;
                RaisePropertyChanged("发包人地址");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _发包人电话;
        /// <summary>
        /// 发包人电话 and 发包人联系人及电话 are separate fields; nothing here merges one into the other or
        /// splits it apart.
        /// </summary>
        public string 发包人电话
        {
            get { return _发包人电话; }
            set
            {
                if (string.Equals(_发包人电话, value, StringComparison.Ordinal)) return;
                _发包人电话 = value;
                RaisePropertyChanged("发包人电话");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _发包人联系人及电话;
        public string 发包人联系人及电话
        {
            get { return _发包人联系人及电话; }
            set
            {
                if (string.Equals(_发包人联系人及电话, value, StringComparison.Ordinal)) return;
                _发包人联系人及电话 = value;
                RaisePropertyChanged("发包人联系人及电话");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _合同编号;
        /// <summary>
        /// Contract numbers are compared as text, so 001 and 1 are different values, and switching
        /// between them raises a change.
        /// </summary>
        public string 合同编号
        {
            get { return _合同编号; }
            set
            {
                if (string.Equals(_合同编号, value, StringComparison.Ordinal)) return;
                _合同编号 = value;
                RaisePropertyChanged("合同编号");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _合同签订日期;
        /// <summary>
        /// 合同签订日期 is a string, so two different spellings of the same day count as different
        /// values, and assigning the other spelling raises a change.
        /// </summary>
        public string 合同签订日期
        {
            get { return _合同签订日期; }
            set
            {
                if (string.Equals(_合同签订日期, value, StringComparison.Ordinal)) return;
                _合同签订日期 = value;
                RaisePropertyChanged("合同签订日期");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _合同金额;
        /// <summary>
        /// 合同金额 and 合同金额及单位 are set independently. No setter computes one from the other, so a new
        /// amount leaves the combined text unchanged.
        /// </summary>
        public string 合同金额
        {
            get { return _合同金额; }
            set
            {
                if (string.Equals(_合同金额, value, StringComparison.Ordinal)) return;
                _合同金额 = value;
                RaisePropertyChanged("合同金额");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _合同金额及单位;
        public string 合同金额及单位
        {
            get { return _合同金额及单位; }
            set
            {
                if (string.Equals(_合同金额及单位, value, StringComparison.Ordinal)) return;
                _合同金额及单位 = value;
                RaisePropertyChanged("合同金额及单位");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _合同URL;
        /// <summary>
        /// 合同URL accepts any string; the setter does not check that the text is a well-formed
        /// address.
        /// </summary>
        public string 合同URL
        {
            get { return _合同URL; }
            set
            {
                if (string.Equals(_合同URL, value, StringComparison.Ordinal)) return;
                _合同URL = value;
                RaisePropertyChanged("合同URL");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _中标单位;
        /// <summary>
        /// 中标单位 is independent of 所属单位 further down; the setters never copy between them.
        /// </summary>
        public string 中标单位
        {
            get { return _中标单位; }
            set
            {
                if (string.Equals(_中标单位, value, StringComparison.Ordinal)) return;
                _中标单位 = value;
                RaisePropertyChanged("中标单位");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _中标日期;
        /// <summary>
        /// 中标日期 is text; nothing compares it with 开工日期 or 合同签订日期.
        /// </summary>
        public string 中标日期
        {
            get { return _中标日期; }
            set
            {
                if (string.Equals(_中标日期, value, StringComparison.Ordinal)) return;
                _中标日期 = value;
                RaisePropertyChanged("中标日期");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _中标金额;
        /// <summary>
        /// 中标金额 is text, so no rounding or unit conversion happens. 100 and 100.00 are distinct
        /// values, and switching between them raises a change.
        /// </summary>
        public string 中标金额
        {
            get { return _中标金额; }
            set
            {
                if (string.Equals(_中标金额, value, StringComparison.Ordinal)) return;
                _中标金额 = value;
                RaisePropertyChanged("中标金额");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _中标金额及单位;
        public string 中标金额及单位
        {
            get { return _中标金额及单位; }
            set
            {
                if (string.Equals(_中标金额及单位, value, StringComparison.Ordinal)) return;
                _中标金额及单位 = value;
                RaisePropertyChanged("中标金额及单位");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _中标费率;
        /// <summary>
        /// 中标费率 and ZhongBiaoFeiLv are separate fields raised under separate names; setting one
        /// leaves the other unchanged.
        /// </summary>
        public string 中标费率
        {
            get { return _中标费率; }
            set
            {
                if (string.Equals(_中标费率, value, StringComparison.Ordinal)) return;
                _中标费率 = value;
                RaisePropertyChanged("中标费率");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _ZhongBiaoFeiLv;
        public string ZhongBiaoFeiLv
        {
            get { return _ZhongBiaoFeiLv; }
            set
            {
                if (string.Equals(_ZhongBiaoFeiLv, value, StringComparison.Ordinal)) return;
                _ZhongBiaoFeiLv = value;
                RaisePropertyChanged("ZhongBiaoFeiLv");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _中标通知书URL;
        /// <summary>
        /// The URL properties of this class, such as 合同URL, 中标通知书URL and 竣工验收报告URL, each hold their
        /// own text and are notified separately.
        /// </summary>
        public string 中标通知书URL
        {
            get { return _中标通知书URL; }
            set
            {
                if (string.Equals(_中标通知书URL, value, StringComparison.Ordinal)) return;
                _中标通知书URL = value;
                RaisePropertyChanged("中标通知书URL");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _开工日期;
        public string 开工日期
        {
            get { return _开工日期; }
            set
            {
                if (string.Equals(_开工日期, value, StringComparison.Ordinal)) return;
                _开工日期 = value;
                RaisePropertyChanged("开工日期");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _竣工日期;
        /// <summary>
        /// 竣工日期 is not compared with 开工日期; any pair of strings is accepted, whatever their order.
        /// </summary>
        public string 竣工日期
        {
            get { return _竣工日期; }
            set
            {
                if (string.Equals(_竣工日期, value, StringComparison.Ordinal)) return;
                _竣工日期 = value;
                RaisePropertyChanged("竣工日期");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _竣工验收报告URL;
        public string 竣工验收报告URL
        {
            get { return _竣工验收报告URL; }
            set
            {
                if (string.Equals(_竣工验收报告URL, value, StringComparison.Ordinal)) return;
                _竣工验收报告URL = value;
                RaisePropertyChanged("竣工验收报告URL");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _业绩公示URL2;
        /// <summary>
        /// This property is notified under the name 业绩公示URL2, digit included, which is the exact
        /// name a binding must use.
        /// </summary>
        public string 业绩公示URL2
        {
            get { return _业绩公示URL2; }
            set
            {
                if (string.Equals(_业绩公示URL2, value, StringComparison.Ordinal)) return;
                _业绩公示URL2 = value;
                RaisePropertyChanged("业绩公示URL2");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _工程状态;
        /// <summary>
        /// 工程状态 is free text; no allowed list is enforced, so any status string is stored.
        /// </summary>
        public string 工程状态
        {
            get { return _工程状态; }
            set
            {
                if (string.Equals(_工程状态, value, StringComparison.Ordinal)) return;
                _工程状态 = value;
                RaisePropertyChanged("工程状态");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _工程质量;
        /// <summary>
        /// 工程质量 is stored exactly as given; no grading scale is checked.
        /// </summary>
        public string 工程质量
        {
            get { return _工程质量; }
            set
            {
                if (string.Equals(_工程质量, value, StringComparison.Ordinal)) return;
                _工程质量 = value;
                RaisePropertyChanged("工程质量");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _总监理工程师及电话;
        public string 总监理工程师及电话
        {
            get { return _总监理工程师及电话; }
            set
            {
                if (string.Equals(_总监理工程师及电话, value, StringComparison.Ordinal)) return;
                _总监理工程师及电话 = value;
                RaisePropertyChanged("总监理工程师及电话");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _所属单位;
        public string 所属单位
        {
            get { return _所属单位; }
            set
            {
                if (string.Equals(_所属单位, value, StringComparison.Ordinal)) return;
                _所属单位 = value;
                RaisePropertyChanged("所属单位");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _承担工作;
        public string 承担工作
        {
            get { return _承担工作; }
            set
            {
                if (string.Equals(_承担工作, value, StringComparison.Ordinal)) return;
                _承担工作 = value;
                RaisePropertyChanged("承担工作");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _技术负责人;
        /// <summary>
        /// 技术负责人 and 项目负责人 are unrelated fields; setting one leaves the other alone.
        /// </summary>
        public string 技术负责人
        {
            get { return _技术负责人; }
            set
            {
                if (string.Equals(_技术负责人, value, StringComparison.Ordinal)) return;
                _技术负责人 = value;
                RaisePropertyChanged("技术负责人");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _标段大小;
        /// <summary>
        /// 标段大小 is a string, so a size written with a unit and the same size written without one
        /// are distinct values.
        /// </summary>
        public string 标段大小
        {
            get { return _标段大小; }
            set
            {
                if (string.Equals(_标段大小, value, StringComparison.Ordinal)) return;
                _标段大小 = value;
                RaisePropertyChanged("标段大小");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _文件类型;
        /// <summary>
        /// Because this class does not derive from QYK附件, this 文件类型 is unrelated to the attachment
        /// property of the same name; each is notified on its own object.
        /// </summary>
        public string 文件类型
        {
            get { return _文件类型; }
            set
            {
                if (string.Equals(_文件类型, value, StringComparison.Ordinal)) return;
                _文件类型 = value;
                RaisePropertyChanged("文件类型");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _备注;
        /// <summary>
        /// 备注 is declared again here for the same reason: QYK企业业绩 does not inherit the QYK附件
        /// properties.
        /// </summary>
        public string 备注
        {
            get { return _备注; }
            set
            {
                if (string.Equals(_备注, value, StringComparison.Ordinal)) return;
                _备注 = value;
                RaisePropertyChanged("备注");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _shdate;
        /// <summary>
        /// This property is notified under the exact lower-case name shdate, so bindings must use
        /// that spelling.
        /// </summary>
        public string shdate
        {
            get { return _shdate; }
            set
            {
                if (string.Equals(_shdate, value, StringComparison.Ordinal)) return;
                _shdate = value;
                RaisePropertyChanged("shdate");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private G7BRIRALINCollection<QYK附件> _附件 = new G7BRIRALINCollection<QYK附件>();
        /// <summary>
        /// Replacing the collection does not carry the check state over. The new items keep
        /// whatever 是否选中 they had until this record's 是否选中 changes again, and handlers added to the
        /// old collection through RegistPropertyChanged do not follow.
        /// </summary>
        public G7BRIRALINCollection<QYK附件> 附件
        {
            get { return _附件; }
            set
            {
                // object.Equals counts two nulls as equal and otherwise defers to the stored
                // collection's Equals, so assigning the same instance again raises nothing.
                if (object.Equals(_附件, value)) return;
                _附件 = value;
                RaisePropertyChanged("附件");
            }
        }

        /// <summary>
        /// Example: when a change named 是否选中 arrives and the record's 是否选中 is true, the base runs,
        /// the name matches, and true goes to SetIsCheckedTo on the current 附件. A change named 项目名称
        /// matches nothing, and the method ends after the base call.
        /// </summary>
        protected override void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The base handling runs first, so the record's own processing of the change is
            // finished before its attachments are touched.
            base.OnPropertyChanged(sender, e);
            try
            {
                // The test is an exact string match on the property name. If the inherited
                // property is renamed, this literal must follow, or the attachments stop mirroring
                // the check.
                if (e.PropertyName == "是否选中")
                    附件.SetIsCheckedTo<QYK附件>((bool)是否选中);
            }
            catch (Exception ex)
            {
                // Any exception, including a NullReferenceException when 附件 has been set to null
                // or a failing cast of 是否选中, is logged and swallowed, so it does not propagate out
                // of this handler.
                ServiceManager.LogError(ex);
            }
        }
    }

    /// <summary>
    /// 企业信誉：奖项、表彰等信誉材料及其附件。 勾选本条时，其附件一并勾选。
    /// </summary>
    public class QYK企业信誉 : QYK附件
    {
        /// <summary>
        /// Because QYK企业信誉 derives from QYK附件, this record also carries 备注, 文件类型, 有效期, 材料名称, 材料编码
        /// and CA序列号 alongside the properties declared here.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _证书名称;
        public string 证书名称
        {
            get { return _证书名称; }
            set
            {
                if (string.Equals(_证书名称, value, StringComparison.Ordinal)) return;
                _证书名称 = value;
                RaisePropertyChanged("证书名称");
            }
        }

        /// <summary>
        /// This 项目名称 belongs to QYK企业信誉 only; the same-named property on QYK企业业绩 is a different
        /// member on a different type.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _项目名称;
        public string 项目名称
        {
            get { return _项目名称; }
            set
            {
                if (string.Equals(_项目名称, value, StringComparison.Ordinal)) return;
                _项目名称 = value;
                RaisePropertyChanged("项目名称");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _项目负责人;
        public string 项目负责人
        {
            get { return _项目负责人; }
            set
            {
                if (string.Equals(_项目负责人, value, StringComparison.Ordinal)) return;
                _项目负责人 = value;
                RaisePropertyChanged("项目负责人");
            }
        }

        /// <summary>
        /// The identity number is stored as entered; the setter applies no format or length check
        /// to it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _项目负责人身份证号码;
        public string 项目负责人身份证号码
        {
            get { return _项目负责人身份证号码; }
            set
            {
                if (string.Equals(_项目负责人身份证号码, value, StringComparison.Ordinal)) return;
                _项目负责人身份证号码 = value;
                RaisePropertyChanged("项目负责人身份证号码");
            }
        }

        /// <summary>
        /// 奖项分类 and 奖项名称 are stored separately; no category list constrains which names are
        /// allowed.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _奖项分类;
        public string 奖项分类
        {
            get { return _奖项分类; }
            set
            {
                if (string.Equals(_奖项分类, value, StringComparison.Ordinal)) return;
                _奖项分类 = value;
                RaisePropertyChanged("奖项分类");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _奖项名称;
        public string 奖项名称
        {
            get { return _奖项名称; }
            set
            {
                if (string.Equals(_奖项名称, value, StringComparison.Ordinal)) return;
                _奖项名称 = value;
                RaisePropertyChanged("奖项名称");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _奖项颁发机构;
        public string 奖项颁发机构
        {
            get { return _奖项颁发机构; }
            set
            {
                if (string.Equals(_奖项颁发机构, value, StringComparison.Ordinal)) return;
                _奖项颁发机构 = value;
                RaisePropertyChanged("奖项颁发机构");
            }
        }

        /// <summary>
        /// 获奖时间 and 发生日期 are independent strings; neither is filled from the other or from the
        /// inherited 有效期.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _获奖时间;
        public string 获奖时间
        {
            get { return _获奖时间; }
            set
            {
                if (string.Equals(_获奖时间, value, StringComparison.Ordinal)) return;
                _获奖时间 = value;
                RaisePropertyChanged("获奖时间");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _发生日期;
        public string 发生日期
        {
            get { return _发生日期; }
            set
            {
                if (string.Equals(_发生日期, value, StringComparison.Ordinal)) return;
                _发生日期 = value;
                RaisePropertyChanged("发生日期");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _数据状态;
        /// <summary>
        /// 数据状态 and 数据上传时间戳 are set only by callers; nothing in this class refreshes the timestamp
        /// when other fields change.
        /// </summary>
        public string 数据状态
        {
            get { return _数据状态; }
            set
            {
                if (string.Equals(_数据状态, value, StringComparison.Ordinal)) return;
                _数据状态 = value;
                RaisePropertyChanged("数据状态");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _数据上传时间戳;
        public string 数据上传时间戳
        {
            get { return _数据上传时间戳; }
            set
            {
                if (string.Equals(_数据上传时间戳, value, StringComparison.Ordinal)) return;
                _数据上传时间戳 = value;
                RaisePropertyChanged("数据上传时间戳");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _Auditstatus;
        /// <summary>
        /// Auditstatus and Auditstatus_cn are separate fields. Setting one leaves the other
        /// unchanged, so both must be assigned to stay in step.
        /// </summary>
        public string Auditstatus
        {
            get { return _Auditstatus; }
            set
            {
                if (string.Equals(_Auditstatus, value, StringComparison.Ordinal)) return;
                _Auditstatus = value;
                RaisePropertyChanged("Auditstatus");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _Auditstatus_cn;
        public string Auditstatus_cn
        {
            get { return _Auditstatus_cn; }
            set
            {
                if (string.Equals(_Auditstatus_cn, value, StringComparison.Ordinal)) return;
                _Auditstatus_cn = value;
                RaisePropertyChanged("Auditstatus_cn");
            }
        }

        /// <summary>
        /// QYK附件 itself holds no collection, so this one, created empty with each record, is the
        /// record's only attachment list.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private G7BRIRALINCollection<QYK附件> _附件 = new G7BRIRALINCollection<QYK附件>();
        public G7BRIRALINCollection<QYK附件> 附件
        {
            get { return _附件; }
            set
            {
                // A different collection instance counts as a change, even one holding the same
                // items, unless its Equals reports the two as equal.
                if (object.Equals(_附件, value)) return;
                _附件 = value;
                RaisePropertyChanged("附件");
            }
        }

        /// <summary>
        /// QYK附件 declares no override, so the base call below reaches the nearest ancestor
        /// implementation above it.
        /// </summary>
        protected override void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(sender, e);
            try
            {
                // If the cast of 是否选中 to bool throws, the catch below logs it and SetIsCheckedTo
                // is never called, so the attachments keep their previous check state.
                if (e.PropertyName == "是否选中")
                    附件.SetIsCheckedTo<QYK附件>((bool)是否选中);
            }
            catch (Exception ex)
            {
                // Logging without rethrowing keeps a failure in the attachment update from
                // escaping this handler.
                ServiceManager.LogError(ex);
            }
        }
    }

    /// <summary>
    /// 企业经营资质：资质证书及其附件列表。 勾选本条时，其附件一并勾选。
    /// </summary>
    public class QYK企业经营资质 : QYK附件
    {
        /// <summary>
        /// The 资质证书 properties sit beside the inherited QYK附件 properties, and none maps onto them,
        /// so 资质证书名称 and the inherited 材料名称 are set separately.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _资质证书名称;
        public string 资质证书名称
        {
            get { return _资质证书名称; }
            set
            {
                if (string.Equals(_资质证书名称, value, StringComparison.Ordinal)) return;
                _资质证书名称 = value;
                RaisePropertyChanged("资质证书名称");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _资质证书编号;
        public string 资质证书编号
        {
            get { return _资质证书编号; }
            set
            {
                // 资质证书编号 is compared ordinally, so an extra space or a different letter case
                // counts as a new number and raises a change.
                if (string.Equals(_资质证书编号, value, StringComparison.Ordinal)) return;
                _资质证书编号 = value;
                RaisePropertyChanged("资质证书编号");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _资质证书等级;
        public string 资质证书等级
        {
            get { return _资质证书等级; }
            set
            {
                if (string.Equals(_资质证书等级, value, StringComparison.Ordinal)) return;
                _资质证书等级 = value;
                RaisePropertyChanged("资质证书等级");
            }
        }

        /// <summary>
        /// 资质证书状态 is free text; no allowed set of states is checked.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _资质证书状态;
        public string 资质证书状态
        {
            get { return _资质证书状态; }
            set
            {
                if (string.Equals(_资质证书状态, value, StringComparison.Ordinal)) return;
                _资质证书状态 = value;
                RaisePropertyChanged("资质证书状态");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _资质证书发证机关;
        public string 资质证书发证机关
        {
            get { return _资质证书发证机关; }
            set
            {
                if (string.Equals(_资质证书发证机关, value, StringComparison.Ordinal)) return;
                _资质证书发证机关 = value;
                RaisePropertyChanged("资质证书发证机关");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _资质证书颁发日期;
        public string 资质证书颁发日期
        {
            get { return _资质证书颁发日期; }
            set
            {
                if (string.Equals(_资质证书颁发日期, value, StringComparison.Ordinal)) return;
                _资质证书颁发日期 = value;
                RaisePropertyChanged("资质证书颁发日期");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _资质证书有效期;
        /// <summary>
        /// 资质证书有效期 is its own field and leaves the inherited 有效期 untouched; 资质证书失效日期 below is
        /// independent of both.
        /// </summary>
        public string 资质证书有效期
        {
            get { return _资质证书有效期; }
            set
            {
                if (string.Equals(_资质证书有效期, value, StringComparison.Ordinal)) return;
                _资质证书有效期 = value;
                RaisePropertyChanged("资质证书有效期");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _资质证书失效日期;
        public string 资质证书失效日期
        {
            get { return _资质证书失效日期; }
            set
            {
                if (string.Equals(_资质证书失效日期, value, StringComparison.Ordinal)) return;
                _资质证书失效日期 = value;
                RaisePropertyChanged("资质证书失效日期");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _资质类别;
        /// <summary>
        /// 资质类别 and 勘察设计资质类别 are both kept; neither setter clears or fills the other.
        /// </summary>
        public string 资质类别
        {
            get { return _资质类别; }
            set
            {
                if (string.Equals(_资质类别, value, StringComparison.Ordinal)) return;
                _资质类别 = value;
                RaisePropertyChanged("资质类别");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _勘察设计资质类别;
        public string 勘察设计资质类别
        {
            get { return _勘察设计资质类别; }
            set
            {
                if (string.Equals(_勘察设计资质类别, value, StringComparison.Ordinal)) return;
                _勘察设计资质类别 = value;
                RaisePropertyChanged("勘察设计资质类别");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _资质项信息;
        public string 资质项信息
        {
            get { return _资质项信息; }
            set
            {
                if (string.Equals(_资质项信息, value, StringComparison.Ordinal)) return;
                _资质项信息 = value;
                RaisePropertyChanged("资质项信息");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _发证机关;
        /// <summary>
        /// 发证机关 and 资质证书发证机关 are two separate fields, each notified under its own name.
        /// </summary>
        public string 发证机关
        {
            get { return _发证机关; }
            set
            {
                if (string.Equals(_发证机关, value, StringComparison.Ordinal)) return;
                _发证机关 = value;
                RaisePropertyChanged("发证机关");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _数据状态;
        /// <summary>
        /// QYK附件 has no 数据状态, so this class and QYK企业信誉 each declare their own; the two members are
        /// unrelated.
        /// </summary>
        public string 数据状态
        {
            get { return _数据状态; }
            set
            {
                if (string.Equals(_数据状态, value, StringComparison.Ordinal)) return;
                _数据状态 = value;
                RaisePropertyChanged("数据状态");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _数据上传时间戳;
        public string 数据上传时间戳
        {
            get { return _数据上传时间戳; }
            set
            {
                if (string.Equals(_数据上传时间戳, value, StringComparison.Ordinal)) return;
                _数据上传时间戳 = value;
                RaisePropertyChanged("数据上传时间戳");
            }
        }

        /// <summary>
        /// This type names its collection 附件列表, not 附件, so bindings and callers written for the
        /// other record types must use this name here.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private G7BRIRALINCollection<QYK附件> _附件列表 = new G7BRIRALINCollection<QYK附件>();
        public G7BRIRALINCollection<QYK附件> 附件列表
        {
            get { return _附件列表; }
            set
            {
                // Assigning null is accepted and raises a change. If the override below then
                // handles a 是否选中 change, the null collection throws, and the error is only logged.
                if (object.Equals(_附件列表, value)) return;
                _附件列表 = value;
                RaisePropertyChanged("附件列表");
            }
        }

        protected override void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(sender, e);
            try
            {
                // The check is mirrored into 附件列表, since this type has no 附件 property.
                if (e.PropertyName == "是否选中")
                    附件列表.SetIsCheckedTo<QYK附件>((bool)是否选中);
            }
            catch (Exception ex)
            {
                ServiceManager.LogError(ex);
            }
        }
    }

    /// <summary>
    /// 正在施工的和新承接的项目情况及其附件。 勾选本条时，其附件一并勾选。
    /// </summary>
    public class QYK正在施工项目和新承接项目情况 : BRIRALINLinkModel
    {
        /// <summary>
        /// QYK正在施工项目和新承接项目情况 derives directly from BRIRALINLinkModel, so it inherits none of the
        /// QYK附件 properties. The ones it has, such as 文件类型 and 备注, are declared below.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _项目名称;
        public string 项目名称
        {
            get { return _项目名称; }
            set
            {
                if (string.Equals(_项目名称, value, StringComparison.Ordinal)) return;
                _项目名称 = value;
                RaisePropertyChanged("项目名称");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _项目所在地;
        public string 项目所在地
        {
            get { return _项目所在地; }
            set
            {
                if (string.Equals(_项目所在地, value, StringComparison.Ordinal)) return;
                _项目所在地 = value;
                RaisePropertyChanged("项目所在地");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _项目所在地行政区域代码;
        /// <summary>
        /// The area code is kept as text beside 项目所在地; nothing checks that the two agree.
        /// </summary>
        public string 项目所在地行政区域代码
        {
            get { return _项目所在地行政区域代码; }
            set
            {
                if (string.Equals(_项目所在地行政区域代码, value, StringComparison.Ordinal)) return;
                _项目所在地行政区域代码 = value;
                RaisePropertyChanged("项目所在地行政区域代码");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _项目描述;
        public string 项目描述
        {
            get { return _项目描述; }
            set
            {
                if (string.Equals(_项目描述, value, StringComparison.Ordinal)) return;
                _项目描述 = value;
                RaisePropertyChanged("项目描述");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _项目内容描述;
        /// <summary>
        /// 项目内容描述 is a separate field from 项目描述; both may be filled, and neither is derived from
        /// the other.
        /// </summary>
        public string 项目内容描述
        {
            get { return _项目内容描述; }
            set
            {
                if (string.Equals(_项目内容描述, value, StringComparison.Ordinal)) return;
                _项目内容描述 = value;
                RaisePropertyChanged("项目内容描述");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _项目状态;
        /// <summary>
        /// 项目状态 here and 工程状态 below are distinct fields with no link between them.
        /// </summary>
        public string 项目状态
        {
            get { return _项目状态; }
            set
            {
                if (string.Equals(_项目状态, value, StringComparison.Ordinal)) return;
                _项目状态 = value;
                RaisePropertyChanged("项目状态");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _项目负责人;
        public string 项目负责人
        {
            get { return _项目负责人; }
            set
            {
                if (string.Equals(_项目负责人, value, StringComparison.Ordinal)) return;
                _项目负责人 = value;
                RaisePropertyChanged("项目负责人");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _项目负责人Guid;
        public string 项目负责人Guid
        {
            get { return _项目负责人Guid; }
            set
            {
                if (string.Equals(_项目负责人Guid, value, StringComparison.Ordinal)) return;
                _项目负责人Guid = value;
                RaisePropertyChanged("项目负责人Guid");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _项目负责人联系方式;
        /// <summary>
        /// 项目负责人联系方式 is independent of 项目负责人 and 项目负责人Guid; none of the three setters touches
        /// another.
        /// </summary>
        public string 项目负责人联系方式
        {
            get { return _项目负责人联系方式; }
            set
            {
                if (string.Equals(_项目负责人联系方式, value, StringComparison.Ordinal)) return;
                _项目负责人联系方式 = value;
                RaisePropertyChanged("项目负责人联系方式");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _项目负责人身份证号码;
        public string 项目负责人身份证号码
        {
            get { return _项目负责人身份证号码; }
            set
            {
                if (string.Equals(_项目负责人身份证号码, value, StringComparison.Ordinal)) return;
                _项目负责人身份证号码 = value;
                RaisePropertyChanged("项目负责人身份证号码");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _招标项目名称;
        /// <summary>
        /// 招标项目名称 and 招标项目编号 are independent of 项目名称, so a record can hold a project name that
        /// differs from the tender's.
        /// </summary>
        public string 招标项目名称
        {
            get { return _招标项目名称; }
            set
            {
                if (string.Equals(_招标项目名称, value, StringComparison.Ordinal)) return;
                _招标项目名称 = value;
                RaisePropertyChanged("招标项目名称");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _招标项目编号;
        public string 招标项目编号
        {
            get { return _招标项目编号; }
            set
            {
                if (string.Equals(_招标项目编号, value, StringComparison.Ordinal)) return;
                _招标项目编号 = value;
                RaisePropertyChanged("招标项目编号");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _标段名称;
        /// <summary>
        /// 标段名称 and 标段编号 are stored separately; no setter checks that they belong together.
        /// </summary>
        public string 标段名称
        {
            get { return _标段名称; }
            set
            {
                if (string.Equals(_标段名称, value, StringComparison.Ordinal)) return;
                _标段名称 = value;
                RaisePropertyChanged("标段名称");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _标段编号;
        public string 标段编号
        {
            get { return _标段编号; }
            set
            {
                if (string.Equals(_标段编号, value, StringComparison.Ordinal)) return;
                _标段编号 = value;
                RaisePropertyChanged("标段编号");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _投资项目统一代码;
        /// <summary>
        /// The project code is kept as any string; its length and character set are not checked.
        /// </summary>
        public string 投资项目统一代码
        {
            get { return _投资项目统一代码; }
            set
            {
                if (string.Equals(_投资项目统一代码, value, StringComparison.Ordinal)) return;
                _投资项目统一代码 = value;
                RaisePropertyChanged("投资项目统一代码");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _在建项目类型;
        public string 在建项目类型
        {
            get { return _在建项目类型; }
            set
            {
                if (string.Equals(_在建项目类型, value, StringComparison.Ordinal)) return;
                _在建项目类型 = value;
                RaisePropertyChanged("在建项目类型");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _招标人名称;
        /// <summary>
        /// The 招标人 fields, 建设单位 and the 发包人 fields below are all stored separately; no setter
        /// copies between them.
        /// </summary>
        public string 招标人名称
        {
            get { return _招标人名称; }
            set
            {
                if (string.Equals(_招标人名称, value, StringComparison.Ordinal)) return;
                _招标人名称 = value;
                RaisePropertyChanged("招标人名称");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _招标人地址;
        public string 招标人地址
        {
            get { return _招标人地址; }
            set
            {
                if (string.Equals(_招标人地址, value, StringComparison.Ordinal)) return;
                _招标人地址 = value;
                RaisePropertyChanged("招标人地址");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _招标人联系人电话;
        public string 招标人联系人电话
        {
            get { return _招标人联系人电话; }
            set
            {
                if (string.Equals(_招标人联系人电话, value, StringComparison.Ordinal)) return;
                _招标人联系人电话 = value;
                RaisePropertyChanged("招标人联系人电话");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _建设单位;
        public string 建设单位
        {
            get { return _建设单位; }
            set
            {
                if (string.Equals(_建设单位, value, StringComparison.Ordinal)) return;
                _建设单位 = value;
                RaisePropertyChanged("建设单位");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _发包人名称;
        public string 发包人名称
        {
            get { return _发包人名称; }
            set
            {
                if (string.Equals(_发包人名称, value, StringComparison.Ordinal)) return;
                _发包人名称 = value;
                RaisePropertyChanged("发包人名称");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _发包人地址;
        public string 发包人地址
        {
            get { return _发包人地址; }
            set
            {
                if (string.Equals(_发包人地址, value, StringComparison.Ordinal)) return;
                _发包人地址 = value;
                RaisePropertyChanged("发包人地址");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _发包人联系人及电话;
        public string 发包人联系人及电话
        {
            get { return _发包人联系人及电话; }
            set
            {
                if (string.Equals(_发包人联系人及电话, value, StringComparison.Ordinal)) return;
                _发包人联系人及电话 = value;
                RaisePropertyChanged("发包人联系人及电话");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _合同编号;
        public string 合同编号
        {
            get { return _合同编号; }
            set
            {
                if (string.Equals(_合同编号, value, StringComparison.Ordinal)) return;
                _合同编号 = value;
                RaisePropertyChanged("合同编号");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _合同金额;
        /// <summary>
        /// 合同金额 and 合同金额及单位 are independent strings; updating the amount does not rewrite the
        /// combined text.
        /// </summary>
        public string 合同金额
        {
            get { return _合同金额; }
            set
            {
                if (string.Equals(_合同金额, value, StringComparison.Ordinal)) return;
                _合同金额 = value;
                RaisePropertyChanged("合同金额");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _合同金额及单位;
        public string 合同金额及单位
        {
            get { return _合同金额及单位; }
            set
            {
                if (string.Equals(_合同金额及单位, value, StringComparison.Ordinal)) return;
                _合同金额及单位 = value;
                RaisePropertyChanged("合同金额及单位");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _合同URL;
        public string 合同URL
        {
            get { return _合同URL; }
            set
            {
                if (string.Equals(_合同URL, value, StringComparison.Ordinal)) return;
                _合同URL = value;
                RaisePropertyChanged("合同URL");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _中标时间;
        /// <summary>
        /// Like every date in this class, 中标时间 is text; it is neither parsed nor compared with
        /// 开工日期.
        /// </summary>
        public string 中标时间
        {
            get { return _中标时间; }
            set
            {
                if (string.Equals(_中标时间, value, StringComparison.Ordinal)) return;
                _中标时间 = value;
                RaisePropertyChanged("中标时间");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _中标价;
        /// <summary>
        /// 中标价, 中标价单位, 中标价数字 and 中标金额及单位 are four independent strings. Setting 中标价数字 recomputes
        /// neither 中标价 nor the combined text.
        /// </summary>
        public string 中标价
        {
            get { return _中标价; }
            set
            {
                if (string.Equals(_中标价, value, StringComparison.Ordinal)) return;
                _中标价 = value;
                RaisePropertyChanged("中标价");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _中标价单位;
        public string 中标价单位
        {
            get { return _中标价单位; }
            set
            {
                if (string.Equals(_中标价单位, value, StringComparison.Ordinal)) return;
                _中标价单位 = value;
                RaisePropertyChanged("中标价单位");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _中标价数字;
        public string 中标价数字
        {
            get { return _中标价数字; }
            set
            {
                if (string.Equals(_中标价数字, value, StringComparison.Ordinal)) return;
                _中标价数字 = value;
                RaisePropertyChanged("中标价数字");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _中标金额及单位;
        public string 中标金额及单位
        {
            get { return _中标金额及单位; }
            set
            {
                if (string.Equals(_中标金额及单位, value, StringComparison.Ordinal)) return;
                _中标金额及单位 = value;
                RaisePropertyChanged("中标金额及单位");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _ZhongBiaoFeiLv;
        /// <summary>
        /// This class has ZhongBiaoFeiLv but no 中标费率 property, unlike QYK企业业绩.
        /// </summary>
        public string ZhongBiaoFeiLv
        {
            get { return _ZhongBiaoFeiLv; }
            set
            {
                if (string.Equals(_ZhongBiaoFeiLv, value, StringComparison.Ordinal)) return;
                _ZhongBiaoFeiLv = value;
                RaisePropertyChanged("ZhongBiaoFeiLv");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _中标通知书URL;
        public string 中标通知书URL
        {
            get { return _中标通知书URL; }
            set
            {
                if (string.Equals(_中标通知书URL, value, StringComparison.Ordinal)) return;
                _中标通知书URL = value;
                RaisePropertyChanged("中标通知书URL");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _开工日期;
        /// <summary>
        /// 开工日期 and 计划竣工日期 are not checked against each other, so any order of the two strings is
        /// stored.
        /// </summary>
        public string 开工日期
        {
            get { return _开工日期; }
            set
            {
                if (string.Equals(_开工日期, value, StringComparison.Ordinal)) return;
                _开工日期 = value;
                RaisePropertyChanged("开工日期");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _计划竣工日期;
        /// <summary>
        /// 计划竣工日期 takes the place of the 竣工日期 found on QYK企业业绩. The names differ, so bindings made
        /// for one do not fit the other.
        /// </summary>
        public string 计划竣工日期
        {
            get { return _计划竣工日期; }
            set
            {
                if (string.Equals(_计划竣工日期, value, StringComparison.Ordinal)) return;
                _计划竣工日期 = value;
                RaisePropertyChanged("计划竣工日期");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _工程状态;
        public string 工程状态
        {
            get { return _工程状态; }
            set
            {
                if (string.Equals(_工程状态, value, StringComparison.Ordinal)) return;
                _工程状态 = value;
                RaisePropertyChanged("工程状态");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _工程质量;
        public string 工程质量
        {
            get { return _工程质量; }
            set
            {
                if (string.Equals(_工程质量, value, StringComparison.Ordinal)) return;
                _工程质量 = value;
                RaisePropertyChanged("工程质量");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _总监理工程师及电话;
        public string 总监理工程师及电话
        {
            get { return _总监理工程师及电话; }
            set
            {
                if (string.Equals(_总监理工程师及电话, value, StringComparison.Ordinal)) return;
                _总监理工程师及电话 = value;
                RaisePropertyChanged("总监理工程师及电话");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _承担工作;
        public string 承担工作
        {
            get { return _承担工作; }
            set
            {
                if (string.Equals(_承担工作, value, StringComparison.Ordinal)) return;
                _承担工作 = value;
                RaisePropertyChanged("承担工作");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _承担的工作;
        /// <summary>
        /// 承担的工作 and 承担工作 are two fields with two notification names; writing one leaves the other
        /// as it was.
        /// </summary>
        public string 承担的工作
        {
            get { return _承担的工作; }
            set
            {
                if (string.Equals(_承担的工作, value, StringComparison.Ordinal)) return;
                _承担的工作 = value;
                RaisePropertyChanged("承担的工作");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _技术负责人;
        /// <summary>
        /// 技术负责人 is independent of 项目负责人 and the other person fields above.
        /// </summary>
        public string 技术负责人
        {
            get { return _技术负责人; }
            set
            {
                if (string.Equals(_技术负责人, value, StringComparison.Ordinal)) return;
                _技术负责人 = value;
                RaisePropertyChanged("技术负责人");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _文件类型;
        /// <summary>
        /// This class does not derive from QYK附件, so this 文件类型 is unrelated to the attachment
        /// property of the same name.
        /// </summary>
        public string 文件类型
        {
            get { return _文件类型; }
            set
            {
                if (string.Equals(_文件类型, value, StringComparison.Ordinal)) return;
                _文件类型 = value;
                RaisePropertyChanged("文件类型");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _数据上传时间戳;
        /// <summary>
        /// 数据上传时间戳 is set only by callers; no other setter here updates it.
        /// </summary>
        public string 数据上传时间戳
        {
            get { return _数据上传时间戳; }
            set
            {
                if (string.Equals(_数据上传时间戳, value, StringComparison.Ordinal)) return;
                _数据上传时间戳 = value;
                RaisePropertyChanged("数据上传时间戳");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _备注;
        /// <summary>
        /// 备注 is declared here because this class does not inherit the QYK附件 properties.
        /// </summary>
        public string 备注
        {
            get { return _备注; }
            set
            {
                if (string.Equals(_备注, value, StringComparison.Ordinal)) return;
                _备注 = value;
                RaisePropertyChanged("备注");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private G7BRIRALINCollection<QYK附件> _附件 = new G7BRIRALINCollection<QYK附件>();
        public G7BRIRALINCollection<QYK附件> 附件
        {
            get { return _附件; }
            set
            {
                // Reassigning 附件 to a collection that the current one's Equals reports as equal
                // returns before storing, so the old instance is kept.
                if (object.Equals(_附件, value)) return;
                _附件 = value;
                RaisePropertyChanged("附件");
            }
        }

        /// <summary>
        /// This follows the same flow as the other overrides: base handling first, then the new
        /// 是否选中 value goes to 附件, with any failure logged.
        /// </summary>
        protected override void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(sender, e);
            try
            {
                // Only the exact name 是否选中 triggers the cascade; changes to the project fields of
                // this class leave the attachments alone.
                if (e.PropertyName == "是否选中")
                    附件.SetIsCheckedTo<QYK附件>((bool)是否选中);
            }
            catch (Exception ex)
            {
                ServiceManager.LogError(ex);
            }
        }
    }

    /// <summary>
    /// 企业诉讼及仲裁情况。
    /// </summary>
    public class QYK企业诉讼仲裁 : QYK附件
    {
        /// <summary>
        /// This record adds only 诉讼仲裁说明 to the inherited QYK附件 properties. It owns no attachment
        /// collection and no override, so a change to its 是否选中 reaches no other item here.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _诉讼仲裁说明;
        public string 诉讼仲裁说明
        {
            get { return _诉讼仲裁说明; }
            set
            {
                if (string.Equals(_诉讼仲裁说明, value, StringComparison.Ordinal)) return;
                _诉讼仲裁说明 = value;
                RaisePropertyChanged("诉讼仲裁说明");
            }
        }
    }

    /// <summary>
    /// 企业其他材料。
    /// </summary>
    public class QYK企业其他材料 : QYK附件
    {
        /// <summary>
        /// 材料内容 is separate from the inherited 材料名称; both are kept.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _材料内容;
        public string 材料内容
        {
            get { return _材料内容; }
            set
            {
                if (string.Equals(_材料内容, value, StringComparison.Ordinal)) return;
                _材料内容 = value;
                RaisePropertyChanged("材料内容");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _证书编号;
        /// <summary>
        /// 证书编号 here and 证书编号 on QYK人员资质 belong to different classes and share only the name.
        /// </summary>
        public string 证书编号
        {
            get { return _证书编号; }
            set
            {
                if (string.Equals(_证书编号, value, StringComparison.Ordinal)) return;
                _证书编号 = value;
                RaisePropertyChanged("证书编号");
            }
        }
    }

    /// <summary>
    /// 企业工程获奖及其附件。 勾选本条时，其附件一并勾选。
    /// </summary>
    public class QYK企业工程获奖 : BRIRALINLinkModel
    {
        /// <summary>
        /// QYK企业工程获奖 derives from BRIRALINLinkModel, so it does not carry the QYK附件 properties; its
        /// attachments live only in the 附件 collection below.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _项目名称;
        public string 项目名称
        {
            get { return _项目名称; }
            set
            {
                if (string.Equals(_项目名称, value, StringComparison.Ordinal)) return;
                _项目名称 = value;
                RaisePropertyChanged("项目名称");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _标段名称;
        public string 标段名称
        {
            get { return _标段名称; }
            set
            {
                if (string.Equals(_标段名称, value, StringComparison.Ordinal)) return;
                _标段名称 = value;
                RaisePropertyChanged("标段名称");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _奖项名称;
        public string 奖项名称
        {
            get { return _奖项名称; }
            set
            {
                if (string.Equals(_奖项名称, value, StringComparison.Ordinal)) return;
                _奖项名称 = value;
                RaisePropertyChanged("奖项名称");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _奖项级别;
        /// <summary>
        /// 奖项级别 is free text; no ordering or allowed list is enforced.
        /// </summary>
        public string 奖项级别
        {
            get { return _奖项级别; }
            set
            {
                if (string.Equals(_奖项级别, value, StringComparison.Ordinal)) return;
                _奖项级别 = value;
                RaisePropertyChanged("奖项级别");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _颁奖单位;
        public string 颁奖单位
        {
            get { return _颁奖单位; }
            set
            {
                if (string.Equals(_颁奖单位, value, StringComparison.Ordinal)) return;
                _颁奖单位 = value;
                RaisePropertyChanged("颁奖单位");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _获奖日期;
        public string 获奖日期
        {
            get { return _获奖日期; }
            set
            {
                if (string.Equals(_获奖日期, value, StringComparison.Ordinal)) return;
                _获奖日期 = value;
                RaisePropertyChanged("获奖日期");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _项目经理;
        public string 项目经理
        {
            get { return _项目经理; }
            set
            {
                if (string.Equals(_项目经理, value, StringComparison.Ordinal)) return;
                _项目经理 = value;
                RaisePropertyChanged("项目经理");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _项目经理身份证号;
        /// <summary>
        /// 项目经理身份证号 is stored as given; the setter checks neither length nor format.
        /// </summary>
        public string 项目经理身份证号
        {
            get { return _项目经理身份证号; }
            set
            {
                if (string.Equals(_项目经理身份证号, value, StringComparison.Ordinal)) return;
                _项目经理身份证号 = value;
                RaisePropertyChanged("项目经理身份证号");
            }
        }

        /// <summary>
        /// Each record gets its own empty collection at construction, so two records share an
        /// attachment list only if a caller assigns one instance to both.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private G7BRIRALINCollection<QYK附件> _附件 = new G7BRIRALINCollection<QYK附件>();
        /// <summary>
        /// If one collection instance is assigned to two records, a 是否选中 change on either record is
        /// pushed into the shared items.
        /// </summary>
        public G7BRIRALINCollection<QYK附件> 附件
        {
            get { return _附件; }
            set
            {
                // The guard compares the collections themselves, not their items one by one,
                // unless the collection's own Equals does that.
                if (object.Equals(_附件, value)) return;
                _附件 = value;
                RaisePropertyChanged("附件");
            }
        }

        /// <summary>
        /// This follows the same cascade as QYK企业业绩: a 是否选中 change is passed to 附件 after the base
        /// has run.
        /// </summary>
        protected override void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(sender, e);
            try
            {
                if (e.PropertyName == "是否选中")
                    附件.SetIsCheckedTo<QYK附件>((bool)是否选中);
            }
            catch (Exception ex)
            {
                // Errors from the cascade are logged here and not rethrown.
                ServiceManager.LogError(ex);
            }
        }
    }

    /// <summary>
    /// 人员专业技术职称。
    /// </summary>
    public class QYK人员专业技术职称 : BRIRALINLinkModel
    {
        /// <summary>
        /// This type derives from BRIRALINLinkModel directly and adds only 职称专业; it has no
        /// attachment collection and no override.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _职称专业;
        public string 职称专业
        {
            get { return _职称专业; }
            set
            {
                if (string.Equals(_职称专业, value, StringComparison.Ordinal)) return;
                _职称专业 = value;
                RaisePropertyChanged("职称专业");
            }
        }
    }

    /// <summary>
    /// 人员资质（注册、资格证书）。
    /// </summary>
    public class QYK人员资质 : QYK附件
    {
        /// <summary>
        /// 人员ID is a string with no link to 人员姓名; changing one does not look up or update the
        /// other.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _人员ID;
        public string 人员ID
        {
            get { return _人员ID; }
            set
            {
                if (string.Equals(_人员ID, value, StringComparison.Ordinal)) return;
                _人员ID = value;
                RaisePropertyChanged("人员ID");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _人员姓名;
        public string 人员姓名
        {
            get { return _人员姓名; }
            set
            {
                if (string.Equals(_人员姓名, value, StringComparison.Ordinal)) return;
                _人员姓名 = value;
                RaisePropertyChanged("人员姓名");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _资格证书名称;
        public string 资格证书名称
        {
            get { return _资格证书名称; }
            set
            {
                if (string.Equals(_资格证书名称, value, StringComparison.Ordinal)) return;
                _资格证书名称 = value;
                RaisePropertyChanged("资格证书名称");
            }
        }

        /// <summary>
        /// 资质类型, 资质专业 and 资质等级 are independent strings; no combination of them is validated.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _资质类型;
        public string 资质类型
        {
            get { return _资质类型; }
            set
            {
                if (string.Equals(_资质类型, value, StringComparison.Ordinal)) return;
                _资质类型 = value;
                RaisePropertyChanged("资质类型");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _资质专业;
        public string 资质专业
        {
            get { return _资质专业; }
            set
            {
                if (string.Equals(_资质专业, value, StringComparison.Ordinal)) return;
                _资质专业 = value;
                RaisePropertyChanged("资质专业");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _资质等级;
        public string 资质等级
        {
            get { return _资质等级; }
            set
            {
                if (string.Equals(_资质等级, value, StringComparison.Ordinal)) return;
                _资质等级 = value;
                RaisePropertyChanged("资质等级");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _证书编号;
        /// <summary>
        /// 证书编号 and 注册证书号 are separate fields, each notified under its own name.
        /// </summary>
        public string 证书编号
        {
            get { return _证书编号; }
            set
            {
                if (string.Equals(_证书编号, value, StringComparison.Ordinal)) return;
                _证书编号 = value;
                RaisePropertyChanged("证书编号");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _注册证书号;
        public string 注册证书号
        {
            get { return _注册证书号; }
            set
            {
                if (string.Equals(_注册证书号, value, StringComparison.Ordinal)) return;
                _注册证书号 = value;
                RaisePropertyChanged("注册证书号");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _发证机关;
        /// <summary>
        /// No inherited QYK附件 property holds an issuing authority, so 发证机关 here is this class's own
        /// field.
        /// </summary>
        public string 发证机关
        {
            get { return _发证机关; }
            set
            {
                if (string.Equals(_发证机关, value, StringComparison.Ordinal)) return;
                _发证机关 = value;
                RaisePropertyChanged("发证机关");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _证书失效日期;
        /// <summary>
        /// 证书失效日期 sits beside the inherited 有效期; the two are set and compared independently.
        /// </summary>
        public string 证书失效日期
        {
            get { return _证书失效日期; }
            set
            {
                if (string.Equals(_证书失效日期, value, StringComparison.Ordinal)) return;
                _证书失效日期 = value;
                // As in every setter here, the notification follows the store, so listeners
                // reading 证书失效日期 see the new text.
                RaisePropertyChanged("证书失效日期");
            }
        }
    }
}
