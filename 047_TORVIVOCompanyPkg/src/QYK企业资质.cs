/*
 * Two change-notifying models keep every value as the text assigned to them, behind property
 * setters that return early when the new value equals the stored one and otherwise store it and
 * call RaisePropertyChanged with the property's own name. QYK企业资质 extends QYK附件 with fifteen such
 * string properties and no other behaviour. QYK企业财务状况 extends BRIRALINLinkModel with many more
 * string properties and one collection of QYK附件. Its OnPropertyChanged override reacts to 是否选中 by
 * passing that value to the collection through SetIsCheckedTo, and it logs any exception instead
 * of rethrowing it. Nothing here parses, validates or computes a value, so numbers, dates and
 * flags stay exactly as the strings callers set.
 */
using TORVIVO.Framework;
using System;
using System.ComponentModel;
using System.Diagnostics;

namespace TORVIVO.CompanyPkg
{
    public partial class QYK企业资质 : QYK附件
    {
        /// <summary>
        /// Accepts any string, including null and empty, with no format or length check; the value
        /// is only compared, stored and announced.
        /// </summary>
        public string 资质证书编号
        {
            get { return _资质证书编号; }
            set
            {
                // The comparison is ordinal and case-sensitive. Null to null returns early with no
                // event, null to "" raises one, and "a1" to "A1" raises one because the two
                // strings differ by character code.
                if (string.Equals(_资质证书编号, value, StringComparison.Ordinal)) return;
                // Storing before raising matters: a listener that reads the property inside its
                // handler sees the new value, not the old one.
                _资质证书编号 = value;
                // The literal has to match the property name exactly, because listeners receive
                // only this string; renaming the property without changing the literal leaves them
                // watching a name that is never raised.
                RaisePropertyChanged("资质证书编号");
            }
        }

        /// <summary>
        /// Hides the backing field from debugger variable windows so only the property shows; it
        /// has no effect at run time.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _资质证书编号;
        /// <summary>
        /// Stored as free text; no list or range of allowed levels is checked here, so any string
        /// is kept.
        /// </summary>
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

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _资质证书等级;
        /// <summary>
        /// Ordinal comparison also means text that differs only in trailing spaces or line endings
        /// counts as a change and raises a notification.
        /// </summary>
        public string 内容
        {
            get { return _内容; }
            set
            {
                if (string.Equals(_内容, value, StringComparison.Ordinal)) return;
                _内容 = value;
                RaisePropertyChanged("内容");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _内容;
        /// <summary>
        /// Identifier values are plain strings here; uniqueness and format are not checked, and an
        /// empty string is stored like any other.
        /// </summary>
        public string 证书ID
        {
            get { return _证书ID; }
            set
            {
                if (string.Equals(_证书ID, value, StringComparison.Ordinal)) return;
                _证书ID = value;
                RaisePropertyChanged("证书ID");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _证书ID;
        /// <summary>
        /// Setting this does not touch 法人代码 or 社会统一信用代码; every property raises only its own name.
        /// </summary>
        public string 法人ID
        {
            get { return _法人ID; }
            set
            {
                if (string.Equals(_法人ID, value, StringComparison.Ordinal)) return;
                _法人ID = value;
                RaisePropertyChanged("法人ID");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _法人ID;
        /// <summary>
        /// Kept verbatim, so a value entered with spaces or lower-case letters stays different from
        /// the same code without them.
        /// </summary>
        public string 社会统一信用代码
        {
            get { return _社会统一信用代码; }
            set
            {
                if (string.Equals(_社会统一信用代码, value, StringComparison.Ordinal)) return;
                _社会统一信用代码 = value;
                RaisePropertyChanged("社会统一信用代码");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _社会统一信用代码;
        public string 法人代码
        {
            get { return _法人代码; }
            set
            {
                if (string.Equals(_法人代码, value, StringComparison.Ordinal)) return;
                _法人代码 = value;
                RaisePropertyChanged("法人代码");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _法人代码;
        /// <summary>
        /// Status is text rather than an enum, so any string is accepted and no state transitions
        /// are enforced.
        /// </summary>
        public string 法人数据状态
        {
            get { return _法人数据状态; }
            set
            {
                if (string.Equals(_法人数据状态, value, StringComparison.Ordinal)) return;
                _法人数据状态 = value;
                RaisePropertyChanged("法人数据状态");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _法人数据状态;
        /// <summary>
        /// Held as a string rather than a DateTime; two spellings of the same calendar day differ
        /// ordinally, count as a change, and are never normalised.
        /// </summary>
        public string 发证日期
        {
            get { return _发证日期; }
            set
            {
                if (string.Equals(_发证日期, value, StringComparison.Ordinal)) return;
                _发证日期 = value;
                RaisePropertyChanged("发证日期");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _发证日期;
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
        private string _发证机关;
        /// <summary>
        /// Independent of 是否长期有效 and 发证日期: setting one neither checks nor clears the others, so the
        /// three can disagree.
        /// </summary>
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
        private string _资质证书失效日期;
        /// <summary>
        /// A yes/no value kept as text, not a bool; whatever string is assigned is stored and
        /// announced unchanged.
        /// </summary>
        public string 是否长期有效
        {
            get { return _是否长期有效; }
            set
            {
                if (string.Equals(_是否长期有效, value, StringComparison.Ordinal)) return;
                _是否长期有效 = value;
                RaisePropertyChanged("是否长期有效");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _是否长期有效;
        public string 资质证书类型
        {
            get { return _资质证书类型; }
            set
            {
                if (string.Equals(_资质证书类型, value, StringComparison.Ordinal)) return;
                _资质证书类型 = value;
                RaisePropertyChanged("资质证书类型");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _资质证书类型;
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
        private string _资质证书名称;
        /// <summary>
        /// Same text-flag pattern as 是否长期有效; no conversion to bool happens in this class.
        /// </summary>
        public string 是否主项
        {
            get { return _是否主项; }
            set
            {
                if (string.Equals(_是否主项, value, StringComparison.Ordinal)) return;
                _是否主项 = value;
                RaisePropertyChanged("是否主项");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _是否主项;
    }

    /// <summary>
    /// Holds financial and yearly record fields as text plus a collection of QYK附件, and keeps that
    /// collection's checked state in step with this model's 是否选中.
    /// </summary>
    public class QYK企业财务状况 : BRIRALINLinkModel
    {
        /// <summary>
        /// 序号
        /// </summary>
        public string 序号
        {
            get { return _序号; }
            set
            {
                // Same ordinal, early-return rule as every other string setter in both classes.
                if (string.Equals(_序号, value, StringComparison.Ordinal)) return;
                _序号 = value;
                RaisePropertyChanged("序号");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _序号;
        /// <summary>
        /// 年份
        /// </summary>
        public string 年份
        {
            // A year held as text; "2020" and " 2020" would be different values and the second
            // assignment would raise a notification.
            get { return _年份; }
            set
            {
                if (string.Equals(_年份, value, StringComparison.Ordinal)) return;
                _年份 = value;
                RaisePropertyChanged("年份");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _年份;
        public string 说明
        {
            get { return _说明; }
            set
            {
                if (string.Equals(_说明, value, StringComparison.Ordinal)) return;
                _说明 = value;
                RaisePropertyChanged("说明");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _说明;
        /// <summary>
        /// The notification is raised under the exact spelling shdate, in lower case, so listeners
        /// must use that string.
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
        private string _shdate;
        /// <summary>
        /// The raised name is the property name Auditstatus, not the backing field name
        /// _auditstatus; listeners match on the former.
        /// </summary>
        public string Auditstatus
        {
            get { return _auditstatus; }
            set
            {
                if (string.Equals(_auditstatus, value, StringComparison.Ordinal)) return;
                _auditstatus = value;
                RaisePropertyChanged("Auditstatus");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _auditstatus;
        /// <summary>
        /// Not derived from Auditstatus; setting one leaves the other unchanged, so callers that
        /// want both in step set both.
        /// </summary>
        public string Auditstatus_cn
        {
            get { return _auditstatus_cn; }
            set
            {
                if (string.Equals(_auditstatus_cn, value, StringComparison.Ordinal)) return;
                _auditstatus_cn = value;
                RaisePropertyChanged("Auditstatus_cn");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _auditstatus_cn;
        public string 主体名称
        {
            get { return _主体名称; }
            set
            {
                if (string.Equals(_主体名称, value, StringComparison.Ordinal)) return;
                _主体名称 = value;
                RaisePropertyChanged("主体名称");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _主体名称;
        public string 主体代码
        {
            get { return _主体代码; }
            set
            {
                if (string.Equals(_主体代码, value, StringComparison.Ordinal)) return;
                _主体代码 = value;
                RaisePropertyChanged("主体代码");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _主体代码;
        /// <summary>
        /// Separate from 年份 and 年检时间; nothing links or compares these three values.
        /// </summary>
        public string 年检年度
        {
            get { return _年检年度; }
            set
            {
                if (string.Equals(_年检年度, value, StringComparison.Ordinal)) return;
                _年检年度 = value;
                RaisePropertyChanged("年检年度");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _年检年度;
        public string 年检时间
        {
            get { return _年检时间; }
            set
            {
                if (string.Equals(_年检时间, value, StringComparison.Ordinal)) return;
                _年检时间 = value;
                RaisePropertyChanged("年检时间");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _年检时间;
        public string 主营项目
        {
            get { return _主营项目; }
            set
            {
                if (string.Equals(_主营项目, value, StringComparison.Ordinal)) return;
                _主营项目 = value;
                RaisePropertyChanged("主营项目");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _主营项目;
        public string 主营产品
        {
            get { return _主营产品; }
            set
            {
                if (string.Equals(_主营产品, value, StringComparison.Ordinal)) return;
                _主营产品 = value;
                RaisePropertyChanged("主营产品");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _主营产品;
        public string 兼营项目
        {
            get { return _兼营项目; }
            set
            {
                if (string.Equals(_兼营项目, value, StringComparison.Ordinal)) return;
                _兼营项目 = value;
                RaisePropertyChanged("兼营项目");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _兼营项目;
        public string 兼营产品
        {
            get { return _兼营产品; }
            set
            {
                if (string.Equals(_兼营产品, value, StringComparison.Ordinal)) return;
                _兼营产品 = value;
                RaisePropertyChanged("兼营产品");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _兼营产品;
        /// <summary>
        /// The result is stored as given; no allowed set of outcomes is enforced.
        /// </summary>
        public string 工商年检结果
        {
            get { return _工商年检结果; }
            set
            {
                if (string.Equals(_工商年检结果, value, StringComparison.Ordinal)) return;
                _工商年检结果 = value;
                RaisePropertyChanged("工商年检结果");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _工商年检结果;
        /// <summary>
        /// Amounts are text, so "1000" and "1000.00" are different values and switching between
        /// them raises a notification even though the number is the same.
        /// </summary>
        public string 资产总额
        {
            get { return _资产总额; }
            set
            {
                if (string.Equals(_资产总额, value, StringComparison.Ordinal)) return;
                _资产总额 = value;
                RaisePropertyChanged("资产总额");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _资产总额;
        /// <summary>
        /// No arithmetic happens anywhere in this class, so 利润总额, 净利润 and 营业收入 are never checked
        /// against one another.
        /// </summary>
        public string 利润总额
        {
            get { return _利润总额; }
            set
            {
                if (string.Equals(_利润总额, value, StringComparison.Ordinal)) return;
                _利润总额 = value;
                RaisePropertyChanged("利润总额");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _利润总额;
        public string 纳税总额
        {
            get { return _纳税总额; }
            set
            {
                if (string.Equals(_纳税总额, value, StringComparison.Ordinal)) return;
                _纳税总额 = value;
                RaisePropertyChanged("纳税总额");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _纳税总额;
        /// <summary>
        /// 负债总额 and 负债合计 are two separate fields; assigning one never updates the other.
        /// </summary>
        public string 负债总额
        {
            get { return _负债总额; }
            set
            {
                if (string.Equals(_负债总额, value, StringComparison.Ordinal)) return;
                _负债总额 = value;
                RaisePropertyChanged("负债总额");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _负债总额;
        /// <summary>
        /// 注册资本 and 注册资金 are likewise separate, and both may hold different text at once.
        /// </summary>
        public string 注册资本
        {
            get { return _注册资本; }
            set
            {
                if (string.Equals(_注册资本, value, StringComparison.Ordinal)) return;
                _注册资本 = value;
                RaisePropertyChanged("注册资本");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _注册资本;
        /// <summary>
        /// A yes/no answer kept as text; any string is accepted.
        /// </summary>
        public string 是否有对外提供担保信息
        {
            get { return _是否有对外提供担保信息; }
            set
            {
                if (string.Equals(_是否有对外提供担保信息, value, StringComparison.Ordinal)) return;
                _是否有对外提供担保信息 = value;
                RaisePropertyChanged("是否有对外提供担保信息");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _是否有对外提供担保信息;
        /// <summary>
        /// A head count kept as text; a non-numeric value is stored without complaint.
        /// </summary>
        public string 从业人数
        {
            get { return _从业人数; }
            set
            {
                if (string.Equals(_从业人数, value, StringComparison.Ordinal)) return;
                _从业人数 = value;
                RaisePropertyChanged("从业人数");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _从业人数;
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
        private string _备注;
        public string 注册资金
        {
            get { return _注册资金; }
            set
            {
                if (string.Equals(_注册资金, value, StringComparison.Ordinal)) return;
                _注册资金 = value;
                RaisePropertyChanged("注册资金");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _注册资金;
        public string 净资产
        {
            get { return _净资产; }
            set
            {
                if (string.Equals(_净资产, value, StringComparison.Ordinal)) return;
                _净资产 = value;
                RaisePropertyChanged("净资产");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _净资产;
        /// <summary>
        /// 总资产 and 资产总额 are distinct properties with distinct notifications.
        /// </summary>
        public string 总资产
        {
            get { return _总资产; }
            set
            {
                if (string.Equals(_总资产, value, StringComparison.Ordinal)) return;
                _总资产 = value;
                RaisePropertyChanged("总资产");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _总资产;
        public string 固定资产
        {
            get { return _固定资产; }
            set
            {
                if (string.Equals(_固定资产, value, StringComparison.Ordinal)) return;
                _固定资产 = value;
                RaisePropertyChanged("固定资产");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _固定资产;
        public string 流动资产
        {
            get { return _流动资产; }
            set
            {
                if (string.Equals(_流动资产, value, StringComparison.Ordinal)) return;
                _流动资产 = value;
                RaisePropertyChanged("流动资产");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _流动资产;
        public string 流动负债
        {
            get { return _流动负债; }
            set
            {
                if (string.Equals(_流动负债, value, StringComparison.Ordinal)) return;
                _流动负债 = value;
                RaisePropertyChanged("流动负债");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _流动负债;
        public string 负债合计
        {
            get { return _负债合计; }
            set
            {
                if (string.Equals(_负债合计, value, StringComparison.Ordinal)) return;
                _负债合计 = value;
                RaisePropertyChanged("负债合计");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _负债合计;
        public string 营业收入
        {
            get { return _营业收入; }
            set
            {
                if (string.Equals(_营业收入, value, StringComparison.Ordinal)) return;
                _营业收入 = value;
                RaisePropertyChanged("营业收入");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _营业收入;
        public string 净利润
        {
            get { return _净利润; }
            set
            {
                if (string.Equals(_净利润, value, StringComparison.Ordinal)) return;
                _净利润 = value;
                RaisePropertyChanged("净利润");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _净利润;
        public string 现金流量净额
        {
            get { return _现金流量净额; }
            set
            {
                if (string.Equals(_现金流量净额, value, StringComparison.Ordinal)) return;
                _现金流量净额 = value;
                RaisePropertyChanged("现金流量净额");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _现金流量净额;
        /// <summary>
        /// Ratios are text too, so "12%" and "0.12" are both stored as given with no conversion
        /// between them.
        /// </summary>
        public string 净资产收益率
        {
            get { return _净资产收益率; }
            set
            {
                if (string.Equals(_净资产收益率, value, StringComparison.Ordinal)) return;
                _净资产收益率 = value;
                RaisePropertyChanged("净资产收益率");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _净资产收益率;
        public string 总资产报酬率
        {
            get { return _总资产报酬率; }
            set
            {
                if (string.Equals(_总资产报酬率, value, StringComparison.Ordinal)) return;
                _总资产报酬率 = value;
                RaisePropertyChanged("总资产报酬率");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _总资产报酬率;
        public string 主营业务利润率
        {
            get { return _主营业务利润率; }
            set
            {
                if (string.Equals(_主营业务利润率, value, StringComparison.Ordinal)) return;
                _主营业务利润率 = value;
                RaisePropertyChanged("主营业务利润率");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _主营业务利润率;
        /// <summary>
        /// Not computed from 负债总额 and 总资产; whatever text is set is what a reader gets back.
        /// </summary>
        public string 资产负债率
        {
            get { return _资产负债率; }
            set
            {
                if (string.Equals(_资产负债率, value, StringComparison.Ordinal)) return;
                _资产负债率 = value;
                RaisePropertyChanged("资产负债率");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _资产负债率;
        public string 流动比率
        {
            get { return _流动比率; }
            set
            {
                if (string.Equals(_流动比率, value, StringComparison.Ordinal)) return;
                _流动比率 = value;
                RaisePropertyChanged("流动比率");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _流动比率;
        public string 速动比率
        {
            get { return _速动比率; }
            set
            {
                if (string.Equals(_速动比率, value, StringComparison.Ordinal)) return;
                _速动比率 = value;
                RaisePropertyChanged("速动比率");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _速动比率;
        public string 所得税
        {
            get { return _所得税; }
            set
            {
                if (string.Equals(_所得税, value, StringComparison.Ordinal)) return;
                _所得税 = value;
                RaisePropertyChanged("所得税");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _所得税;
        /// <summary>
        /// Last plain text field of this class; the members below handle the attachment collection
        /// and selection.
        /// </summary>
        public string 审计机构
        {
            get { return _审计机构; }
            set
            {
                if (string.Equals(_审计机构, value, StringComparison.Ordinal)) return;
                _审计机构 = value;
                RaisePropertyChanged("审计机构");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _审计机构;
        /// <summary>
        /// Unlike the string properties, this one compares with object.Equals: the same instance
        /// returns early, while a different instance always reaches the collection's own Equals
        /// before deciding.
        /// </summary>
        public G7BRIRALINCollection<QYK附件> 附件
        {
            get { return _附件; }
            set
            {
                // object.Equals(null, null) is true, so repeated null assignments raise nothing;
                // assigning null over a collection raises once and leaves 附件 null.
                if (object.Equals(_附件, value)) return;
                _附件 = value;
                RaisePropertyChanged("附件");
            }
        }

        /// <summary>
        /// The initialiser runs for every new instance, so 附件 starts as an empty collection and the
        /// selection handler below has something to call until a caller replaces it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private G7BRIRALINCollection<QYK附件> _附件 = new G7BRIRALINCollection<QYK附件>();
        /// <summary>
        /// Reacts to a change by the name carried in e.PropertyName; only one name is handled, so
        /// the other properties' notifications pass through with no effect here.
        /// </summary>
        protected override void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                // Matching is on exact string literals, so the case label must spell the property
                // name exactly as it is raised.
                switch (e.PropertyName)
                {
                    #region 是否选中
                    case "是否选中":
                        // Passes the model's current 是否选中 as a bool to the collection; when 是否选中
                        // becomes true, SetIsCheckedTo is called with true. The explicit cast, or
                        // a null 附件, can throw, and either exception goes to the catch below.
                        附件.SetIsCheckedTo<QYK附件>((bool)是否选中);
                        break;
                    #endregion
                    // Any other property name, such as 附件 or Auditstatus, does nothing in this
                    // handler.
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed, so the code that raised the change sees
                // no error and 附件 may keep its previous checked state.
                ServiceManager.LogError(ex);
            }
        }

    }

}
