/*
 * Holds one record as a flat set of text properties plus one attachment collection, each backed by
 * a private field. Every string setter compares the old and new values with ordinal,
 * case-sensitive equality and returns early on a match. Otherwise it stores the value, then passes
 * the property's own name as a literal to RaisePropertyChanged, inherited from BRIRALINLinkModel.
 * The collection property has the same shape but compares with object.Equals. No member reads or
 * writes another member's field, so no call order is required and no derived value is kept in step
 * between properties.
 */
using System;
using System.Diagnostics;

namespace TORVIVO.CompanyPkg
{
	/// <summary>
	/// Public, unsealed model class whose only behaviour lives in its property setters. It declares
	/// no constructor, so a new instance starts with every string field null and the attachment
	/// collection already allocated. Whatever RaisePropertyChanged does is defined by
	/// BRIRALINLinkModel; each setter relies on it only by passing a name string.
	/// </summary>
	public class QYK企业信息 : BRIRALINLinkModel
	{
		/// <summary>
		/// Typed string rather than a number, so the setter compares text. With "1" stored,
		/// assigning "01" counts as a change: "01" is stored and the name is raised. Nothing here
		/// parses, pads or orders the value.
		/// </summary>
		public string 序号
		{
			get
			{
				return this._序号;
			}
			set
			{
				// Static string.Equals with StringComparison.Ordinal compares code units exactly
				// and accepts null on either side. Null against null is equal, so assigning null
				// on a fresh instance does nothing. Null against an empty string is unequal, so
				// assigning "" to a null field stores it and raises.
				if (string.Equals(this._序号, value, StringComparison.Ordinal))
				{
					return;
				}
				// The field is written before the name is passed on, so any code run from
				// RaisePropertyChanged that reads 序号 back already sees the new value rather than
				// the old one.
				this._序号 = value;
				// This literal must match the property name exactly, character for character. If
				// the property is renamed without editing the string, the raised name points at a
				// member that no longer exists. The same holds for every setter below.
				this.RaisePropertyChanged("序号");
			}
		}

		/// <summary>
		/// Case matters in the comparison. With "Abc" stored, assigning "ABC" stores the new text
		/// and raises, while assigning "Abc" again stops at the guard with no call to
		/// RaisePropertyChanged.
		/// </summary>
		public string 英文名称
		{
			get
			{
				return this._英文名称;
			}
			set
			{
				if (string.Equals(this._英文名称, value, StringComparison.Ordinal))
				{
					return;
				}
				this._英文名称 = value;
				this.RaisePropertyChanged("英文名称");
			}
		}

		/// <summary>
		/// Accepts any text: there is no list of allowed values and no trimming or case folding. So
		/// " X" and "X" are stored and compared as different strings, and switching between them
		/// raises each time.
		/// </summary>
		public string 企业类型
		{
			get
			{
				return this._企业类型;
			}
			set
			{
				if (string.Equals(this._企业类型, value, StringComparison.Ordinal))
				{
					return;
				}
				this._企业类型 = value;
				this.RaisePropertyChanged("企业类型");
			}
		}

		public string 企业库标题
		{
			get
			{
				return this._企业库标题;
			}
			set
			{
				if (string.Equals(this._企业库标题, value, StringComparison.Ordinal))
				{
					return;
				}
				this._企业库标题 = value;
				this.RaisePropertyChanged("企业库标题");
			}
		}

		/// <summary>
		/// Stored verbatim. This setter makes no length, character-set or checksum check, so any
		/// string, including an empty one, becomes the new value.
		/// </summary>
		public string 邓白氏码
		{
			get
			{
				return this._邓白氏码;
			}
			set
			{
				if (string.Equals(this._邓白氏码, value, StringComparison.Ordinal))
				{
					return;
				}
				this._邓白氏码 = value;
				this.RaisePropertyChanged("邓白氏码");
			}
		}

		public string 企业角色
		{
			get
			{
				return this._企业角色;
			}
			set
			{
				if (string.Equals(this._企业角色, value, StringComparison.Ordinal))
				{
					return;
				}
				this._企业角色 = value;
				this.RaisePropertyChanged("企业角色");
			}
		}

		/// <summary>
		/// 法人机构类别 and the 法人机构行业代码 property below have separate fields. Setting one neither clears
		/// nor recomputes the other, and each raises only its own name.
		/// </summary>
		public string 法人机构类别
		{
			get
			{
				return this._法人机构类别;
			}
			set
			{
				if (string.Equals(this._法人机构类别, value, StringComparison.Ordinal))
				{
					return;
				}
				this._法人机构类别 = value;
				this.RaisePropertyChanged("法人机构类别");
			}
		}

		public string 法人机构行业代码
		{
			get
			{
				return this._法人机构行业代码;
			}
			set
			{
				if (string.Equals(this._法人机构行业代码, value, StringComparison.Ordinal))
				{
					return;
				}
				this._法人机构行业代码 = value;
				this.RaisePropertyChanged("法人机构行业代码");
			}
		}

		/// <summary>
		/// The underscore in 国别_地区代码 is part of the identifier, and the raised literal carries it
		/// too. The two must stay identical for the raised name to match this property.
		/// </summary>
		public string 国别_地区代码
		{
			get
			{
				return this._国别_地区代码;
			}
			set
			{
				if (string.Equals(this._国别_地区代码, value, StringComparison.Ordinal))
				{
					return;
				}
				this._国别_地区代码 = value;
				this.RaisePropertyChanged("国别_地区代码");
			}
		}

		/// <summary>
		/// 注册行政区域代码, 注册地代码 and AreaCode are three independent fields. Nothing in this class copies
		/// a value from one to another, so callers that want them consistent must assign each one.
		/// </summary>
		public string 注册行政区域代码
		{
			get
			{
				return this._注册行政区域代码;
			}
			set
			{
				if (string.Equals(this._注册行政区域代码, value, StringComparison.Ordinal))
				{
					return;
				}
				this._注册行政区域代码 = value;
				this.RaisePropertyChanged("注册行政区域代码");
			}
		}

		/// <summary>
		/// 注册资本类型 and 注册资本币种 sit beside 注册资本, 注册资本金额, 注册资本单位, 注册资金 and Currency. Each has its own
		/// field and setter, and no amount is converted, summed or combined between them.
		/// </summary>
		public string 注册资本类型
		{
			get
			{
				return this._注册资本类型;
			}
			set
			{
				if (string.Equals(this._注册资本类型, value, StringComparison.Ordinal))
				{
					return;
				}
				this._注册资本类型 = value;
				this.RaisePropertyChanged("注册资本类型");
			}
		}

		public string 注册资本币种
		{
			get
			{
				return this._注册资本币种;
			}
			set
			{
				if (string.Equals(this._注册资本币种, value, StringComparison.Ordinal))
				{
					return;
				}
				this._注册资本币种 = value;
				this.RaisePropertyChanged("注册资本币种");
			}
		}

		public string 法定代表人证件类型
		{
			get
			{
				return this._法定代表人证件类型;
			}
			set
			{
				if (string.Equals(this._法定代表人证件类型, value, StringComparison.Ordinal))
				{
					return;
				}
				this._法定代表人证件类型 = value;
				this.RaisePropertyChanged("法定代表人证件类型");
			}
		}

		/// <summary>
		/// Members whose names suggest dates are typed string, so no parsing happens. Two spellings
		/// of the same day that differ only in zero padding compare unequal under ordinal rules;
		/// both are stored as given and each raises.
		/// </summary>
		public string 核准日期
		{
			get
			{
				return this._核准日期;
			}
			set
			{
				if (string.Equals(this._核准日期, value, StringComparison.Ordinal))
				{
					return;
				}
				this._核准日期 = value;
				this.RaisePropertyChanged("核准日期");
			}
		}

		public string 资信等级
		{
			get
			{
				return this._资信等级;
			}
			set
			{
				if (string.Equals(this._资信等级, value, StringComparison.Ordinal))
				{
					return;
				}
				this._资信等级 = value;
				this.RaisePropertyChanged("资信等级");
			}
		}

		public string 登记机关
		{
			get
			{
				return this._登记机关;
			}
			set
			{
				if (string.Equals(this._登记机关, value, StringComparison.Ordinal))
				{
					return;
				}
				this._登记机关 = value;
				this.RaisePropertyChanged("登记机关");
			}
		}

		/// <summary>
		/// No state transitions are enforced here. Any string may replace any other, in any order,
		/// and only the equality guard decides whether anything is stored and raised.
		/// </summary>
		public string 登记状态
		{
			get
			{
				return this._登记状态;
			}
			set
			{
				if (string.Equals(this._登记状态, value, StringComparison.Ordinal))
				{
					return;
				}
				this._登记状态 = value;
				this.RaisePropertyChanged("登记状态");
			}
		}

		/// <summary>
		/// 单位简介 and the later 简介 are unrelated fields. Assigning one leaves the other untouched, so
		/// both can hold different text at the same time.
		/// </summary>
		public string 单位简介
		{
			get
			{
				return this._单位简介;
			}
			set
			{
				if (string.Equals(this._单位简介, value, StringComparison.Ordinal))
				{
					return;
				}
				this._单位简介 = value;
				this.RaisePropertyChanged("单位简介");
			}
		}

		/// <summary>
		/// Although the name reads like a yes/no flag, the type is string. Any text is accepted and
		/// compared literally, with no conversion to bool, so two spellings of the same answer
		/// count as a change.
		/// </summary>
		public string 是否中小微企业
		{
			get
			{
				return this._是否中小微企业;
			}
			set
			{
				if (string.Equals(this._是否中小微企业, value, StringComparison.Ordinal))
				{
					return;
				}
				this._是否中小微企业 = value;
				this.RaisePropertyChanged("是否中小微企业");
			}
		}

		/// <summary>
		/// 是否为子公司 does not gate 总公司名称 or 总公司代码. Those two can be set or cleared regardless of this
		/// value, and changing this value does not reset them.
		/// </summary>
		public string 是否为子公司
		{
			get
			{
				return this._是否为子公司;
			}
			set
			{
				if (string.Equals(this._是否为子公司, value, StringComparison.Ordinal))
				{
					return;
				}
				this._是否为子公司 = value;
				this.RaisePropertyChanged("是否为子公司");
			}
		}

		public string 总公司名称
		{
			get
			{
				return this._总公司名称;
			}
			set
			{
				if (string.Equals(this._总公司名称, value, StringComparison.Ordinal))
				{
					return;
				}
				this._总公司名称 = value;
				this.RaisePropertyChanged("总公司名称");
			}
		}

		public string 总公司代码
		{
			get
			{
				return this._总公司代码;
			}
			set
			{
				if (string.Equals(this._总公司代码, value, StringComparison.Ordinal))
				{
					return;
				}
				this._总公司代码 = value;
				this.RaisePropertyChanged("总公司代码");
			}
		}

		/// <summary>
		/// Held as plain text with no default. Nothing in this class stamps a time on it, so it
		/// stays null until assigned.
		/// </summary>
		public string 企业入场时间
		{
			get
			{
				return this._企业入场时间;
			}
			set
			{
				if (string.Equals(this._企业入场时间, value, StringComparison.Ordinal))
				{
					return;
				}
				this._企业入场时间 = value;
				this.RaisePropertyChanged("企业入场时间");
			}
		}

		/// <summary>
		/// 注册地址, 省份 and 所属城市 are separate fields. 显示地址 is not composed from them, so changing any
		/// of the three leaves 显示地址 with its old text unless it is assigned directly.
		/// </summary>
		public string 注册地址
		{
			get
			{
				return this._注册地址;
			}
			set
			{
				if (string.Equals(this._注册地址, value, StringComparison.Ordinal))
				{
					return;
				}
				this._注册地址 = value;
				this.RaisePropertyChanged("注册地址");
			}
		}

		public string 省份
		{
			get
			{
				return this._省份;
			}
			set
			{
				if (string.Equals(this._省份, value, StringComparison.Ordinal))
				{
					return;
				}
				this._省份 = value;
				this.RaisePropertyChanged("省份");
			}
		}

		public string 所属城市
		{
			get
			{
				return this._所属城市;
			}
			set
			{
				if (string.Equals(this._所属城市, value, StringComparison.Ordinal))
				{
					return;
				}
				this._所属城市 = value;
				this.RaisePropertyChanged("所属城市");
			}
		}

		/// <summary>
		/// Has its own backing field and no getter logic. The value returned is exactly the last
		/// one accepted by the setter, never a combination of the address members above.
		/// </summary>
		public string 显示地址
		{
			get
			{
				return this._显示地址;
			}
			set
			{
				if (string.Equals(this._显示地址, value, StringComparison.Ordinal))
				{
					return;
				}
				this._显示地址 = value;
				this.RaisePropertyChanged("显示地址");
			}
		}

		public string 邮政编码
		{
			get
			{
				return this._邮政编码;
			}
			set
			{
				if (string.Equals(this._邮政编码, value, StringComparison.Ordinal))
				{
					return;
				}
				this._邮政编码 = value;
				this.RaisePropertyChanged("邮政编码");
			}
		}

		/// <summary>
		/// The contact members (联系人, 联系电话, 联系人手机, 传真) are free text. Added spaces or dashes change
		/// the ordinal comparison, so two forms of the same number are treated as different values
		/// and raise.
		/// </summary>
		public string 联系人
		{
			get
			{
				return this._联系人;
			}
			set
			{
				if (string.Equals(this._联系人, value, StringComparison.Ordinal))
				{
					return;
				}
				this._联系人 = value;
				this.RaisePropertyChanged("联系人");
			}
		}

		public string 联系电话
		{
			get
			{
				return this._联系电话;
			}
			set
			{
				if (string.Equals(this._联系电话, value, StringComparison.Ordinal))
				{
					return;
				}
				this._联系电话 = value;
				this.RaisePropertyChanged("联系电话");
			}
		}

		public string 联系人手机
		{
			get
			{
				return this._联系人手机;
			}
			set
			{
				if (string.Equals(this._联系人手机, value, StringComparison.Ordinal))
				{
					return;
				}
				this._联系人手机 = value;
				this.RaisePropertyChanged("联系人手机");
			}
		}

		public string 传真
		{
			get
			{
				return this._传真;
			}
			set
			{
				if (string.Equals(this._传真, value, StringComparison.Ordinal))
				{
					return;
				}
				this._传真 = value;
				this.RaisePropertyChanged("传真");
			}
		}

		/// <summary>
		/// Uses an English identifier, unlike its neighbours, but behaves the same way: ordinal
		/// guard, store, then raise the literal "AreaCode". The literal must keep this exact
		/// casing.
		/// </summary>
		public string AreaCode
		{
			get
			{
				return this._AreaCode;
			}
			set
			{
				if (string.Equals(this._AreaCode, value, StringComparison.Ordinal))
				{
					return;
				}
				this._AreaCode = value;
				this.RaisePropertyChanged("AreaCode");
			}
		}

		/// <summary>
		/// No URI or address parsing occurs for 网址 or 电子邮件. Malformed text is stored and raised
		/// like any other value.
		/// </summary>
		public string 网址
		{
			get
			{
				return this._网址;
			}
			set
			{
				if (string.Equals(this._网址, value, StringComparison.Ordinal))
				{
					return;
				}
				this._网址 = value;
				this.RaisePropertyChanged("网址");
			}
		}

		public string 电子邮件
		{
			get
			{
				return this._电子邮件;
			}
			set
			{
				if (string.Equals(this._电子邮件, value, StringComparison.Ordinal))
				{
					return;
				}
				this._电子邮件 = value;
				this.RaisePropertyChanged("电子邮件");
			}
		}

		/// <summary>
		/// 办公地址 and 办公邮编 are independent of 注册地址 and 邮政编码. Setting the office pair copies nothing
		/// into the registered pair, and the reverse is also true.
		/// </summary>
		public string 办公地址
		{
			get
			{
				return this._办公地址;
			}
			set
			{
				if (string.Equals(this._办公地址, value, StringComparison.Ordinal))
				{
					return;
				}
				this._办公地址 = value;
				this.RaisePropertyChanged("办公地址");
			}
		}

		public string 办公邮编
		{
			get
			{
				return this._办公邮编;
			}
			set
			{
				if (string.Equals(this._办公邮编, value, StringComparison.Ordinal))
				{
					return;
				}
				this._办公邮编 = value;
				this.RaisePropertyChanged("办公邮编");
			}
		}

		/// <summary>
		/// 法定代表人姓名, 法人名称 and 企业库法定代表人姓名 are three separate fields. The guard compares each only
		/// against its own previous value, never against the others.
		/// </summary>
		public string 法定代表人姓名
		{
			get
			{
				return this._法定代表人姓名;
			}
			set
			{
				if (string.Equals(this._法定代表人姓名, value, StringComparison.Ordinal))
				{
					return;
				}
				this._法定代表人姓名 = value;
				this.RaisePropertyChanged("法定代表人姓名");
			}
		}

		public string 法人名称
		{
			get
			{
				return this._法人名称;
			}
			set
			{
				if (string.Equals(this._法人名称, value, StringComparison.Ordinal))
				{
					return;
				}
				this._法人名称 = value;
				this.RaisePropertyChanged("法人名称");
			}
		}

		public string 法人ID
		{
			get
			{
				return this._法人ID;
			}
			set
			{
				if (string.Equals(this._法人ID, value, StringComparison.Ordinal))
				{
					return;
				}
				this._法人ID = value;
				this.RaisePropertyChanged("法人ID");
			}
		}

		public string 企业库法定代表人姓名
		{
			get
			{
				return this._企业库法定代表人姓名;
			}
			set
			{
				if (string.Equals(this._企业库法定代表人姓名, value, StringComparison.Ordinal))
				{
					return;
				}
				this._企业库法定代表人姓名 = value;
				this.RaisePropertyChanged("企业库法定代表人姓名");
			}
		}

		/// <summary>
		/// Stored verbatim, with no format, length or check-digit test in this setter. Any string
		/// assigned that differs ordinally from the current one replaces it.
		/// </summary>
		public string 法定代表人身份证号
		{
			get
			{
				return this._法定代表人身份证号;
			}
			set
			{
				if (string.Equals(this._法定代表人身份证号, value, StringComparison.Ordinal))
				{
					return;
				}
				this._法定代表人身份证号 = value;
				this.RaisePropertyChanged("法定代表人身份证号");
			}
		}

		public string 法定代表人性别
		{
			get
			{
				return this._法定代表人性别;
			}
			set
			{
				if (string.Equals(this._法定代表人性别, value, StringComparison.Ordinal))
				{
					return;
				}
				this._法定代表人性别 = value;
				this.RaisePropertyChanged("法定代表人性别");
			}
		}

		public string 法定代表人职务
		{
			get
			{
				return this._法定代表人职务;
			}
			set
			{
				if (string.Equals(this._法定代表人职务, value, StringComparison.Ordinal))
				{
					return;
				}
				this._法定代表人职务 = value;
				this.RaisePropertyChanged("法定代表人职务");
			}
		}

		public string 法定代表人技术职称
		{
			get
			{
				return this._法定代表人技术职称;
			}
			set
			{
				if (string.Equals(this._法定代表人技术职称, value, StringComparison.Ordinal))
				{
					return;
				}
				this._法定代表人技术职称 = value;
				this.RaisePropertyChanged("法定代表人技术职称");
			}
		}

		public string 法定代表人电话
		{
			get
			{
				return this._法定代表人电话;
			}
			set
			{
				if (string.Equals(this._法定代表人电话, value, StringComparison.Ordinal))
				{
					return;
				}
				this._法定代表人电话 = value;
				this.RaisePropertyChanged("法定代表人电话");
			}
		}

		/// <summary>
		/// The 技术负责人 group repeats the 法定代表人 and 企业经理 groups field by field. Each member is
		/// independent, so filling one group does not fill or clear another.
		/// </summary>
		public string 技术负责人姓名
		{
			get
			{
				return this._技术负责人姓名;
			}
			set
			{
				if (string.Equals(this._技术负责人姓名, value, StringComparison.Ordinal))
				{
					return;
				}
				this._技术负责人姓名 = value;
				this.RaisePropertyChanged("技术负责人姓名");
			}
		}

		public string 技术负责人职务
		{
			get
			{
				return this._技术负责人职务;
			}
			set
			{
				if (string.Equals(this._技术负责人职务, value, StringComparison.Ordinal))
				{
					return;
				}
				this._技术负责人职务 = value;
				this.RaisePropertyChanged("技术负责人职务");
			}
		}

		public string 技术负责人技术职称
		{
			get
			{
				return this._技术负责人技术职称;
			}
			set
			{
				if (string.Equals(this._技术负责人技术职称, value, StringComparison.Ordinal))
				{
					return;
				}
				this._技术负责人技术职称 = value;
				this.RaisePropertyChanged("技术负责人技术职称");
			}
		}

		public string 技术负责人电话
		{
			get
			{
				return this._技术负责人电话;
			}
			set
			{
				if (string.Equals(this._技术负责人电话, value, StringComparison.Ordinal))
				{
					return;
				}
				this._技术负责人电话 = value;
				this.RaisePropertyChanged("技术负责人电话");
			}
		}

		public string 技术负责人手机
		{
			get
			{
				return this._技术负责人手机;
			}
			set
			{
				if (string.Equals(this._技术负责人手机, value, StringComparison.Ordinal))
				{
					return;
				}
				this._技术负责人手机 = value;
				this.RaisePropertyChanged("技术负责人手机");
			}
		}

		/// <summary>
		/// 企业经理职称 stands alone, and there is no 技术职称 variant in this group as there is for the
		/// other two roles. Each of the five members raises only its own name.
		/// </summary>
		public string 企业经理姓名
		{
			get
			{
				return this._企业经理姓名;
			}
			set
			{
				if (string.Equals(this._企业经理姓名, value, StringComparison.Ordinal))
				{
					return;
				}
				this._企业经理姓名 = value;
				this.RaisePropertyChanged("企业经理姓名");
			}
		}

		public string 企业经理职务
		{
			get
			{
				return this._企业经理职务;
			}
			set
			{
				if (string.Equals(this._企业经理职务, value, StringComparison.Ordinal))
				{
					return;
				}
				this._企业经理职务 = value;
				this.RaisePropertyChanged("企业经理职务");
			}
		}

		public string 企业经理职称
		{
			get
			{
				return this._企业经理职称;
			}
			set
			{
				if (string.Equals(this._企业经理职称, value, StringComparison.Ordinal))
				{
					return;
				}
				this._企业经理职称 = value;
				this.RaisePropertyChanged("企业经理职称");
			}
		}

		public string 企业经理电话
		{
			get
			{
				return this._企业经理电话;
			}
			set
			{
				if (string.Equals(this._企业经理电话, value, StringComparison.Ordinal))
				{
					return;
				}
				this._企业经理电话 = value;
				this.RaisePropertyChanged("企业经理电话");
			}
		}

		public string 企业经理手机
		{
			get
			{
				return this._企业经理手机;
			}
			set
			{
				if (string.Equals(this._企业经理手机, value, StringComparison.Ordinal))
				{
					return;
				}
				this._企业经理手机 = value;
				this.RaisePropertyChanged("企业经理手机");
			}
		}

		/// <summary>
		/// 发证机关 is one of several issuing-authority fields; the others are 安全生产许可证发证机关, 组织机构代码证发证机关
		/// and 税务登记证发证机关. None shares storage with another.
		/// </summary>
		public string 发证机关
		{
			get
			{
				return this._发证机关;
			}
			set
			{
				if (string.Equals(this._发证机关, value, StringComparison.Ordinal))
				{
					return;
				}
				this._发证机关 = value;
				this.RaisePropertyChanged("发证机关");
			}
		}

		public string 营业执照号码
		{
			get
			{
				return this._营业执照号码;
			}
			set
			{
				if (string.Equals(this._营业执照号码, value, StringComparison.Ordinal))
				{
					return;
				}
				this._营业执照号码 = value;
				this.RaisePropertyChanged("营业执照号码");
			}
		}

		/// <summary>
		/// 营业执照起始日期 and 营业执照失效日期 are not checked against each other. An end value that sorts before
		/// the start is accepted, because both are plain strings.
		/// </summary>
		public string 营业执照起始日期
		{
			get
			{
				return this._营业执照起始日期;
			}
			set
			{
				if (string.Equals(this._营业执照起始日期, value, StringComparison.Ordinal))
				{
					return;
				}
				this._营业执照起始日期 = value;
				this.RaisePropertyChanged("营业执照起始日期");
			}
		}

		public string 营业执照失效日期
		{
			get
			{
				return this._营业执照失效日期;
			}
			set
			{
				if (string.Equals(this._营业执照失效日期, value, StringComparison.Ordinal))
				{
					return;
				}
				this._营业执照失效日期 = value;
				this.RaisePropertyChanged("营业执照失效日期");
			}
		}

		/// <summary>
		/// 注册资本 and 注册资本金额 are distinct strings. A numeric value assigned to one is not mirrored
		/// into the other, and no unit from 注册资本单位 is applied.
		/// </summary>
		public string 注册资本
		{
			get
			{
				return this._注册资本;
			}
			set
			{
				if (string.Equals(this._注册资本, value, StringComparison.Ordinal))
				{
					return;
				}
				this._注册资本 = value;
				this.RaisePropertyChanged("注册资本");
			}
		}

		public string 注册资本金额
		{
			get
			{
				return this._注册资本金额;
			}
			set
			{
				if (string.Equals(this._注册资本金额, value, StringComparison.Ordinal))
				{
					return;
				}
				this._注册资本金额 = value;
				this.RaisePropertyChanged("注册资本金额");
			}
		}

		public string 注册资本单位
		{
			get
			{
				return this._注册资本单位;
			}
			set
			{
				if (string.Equals(this._注册资本单位, value, StringComparison.Ordinal))
				{
					return;
				}
				this._注册资本单位 = value;
				this.RaisePropertyChanged("注册资本单位");
			}
		}

		/// <summary>
		/// QYZiZhi and the later 资质等级 are independent fields. The identifier casing here, with
		/// capital Z twice, must be matched exactly in the raised literal.
		/// </summary>
		public string QYZiZhi
		{
			get
			{
				return this._QYZiZhi;
			}
			set
			{
				if (string.Equals(this._QYZiZhi, value, StringComparison.Ordinal))
				{
					return;
				}
				this._QYZiZhi = value;
				this.RaisePropertyChanged("QYZiZhi");
			}
		}

		/// <summary>
		/// Currency and 注册资本币种 are not linked. Assigning one leaves the other at its previous
		/// value, which is null on a new instance.
		/// </summary>
		public string Currency
		{
			get
			{
				return this._Currency;
			}
			set
			{
				if (string.Equals(this._Currency, value, StringComparison.Ordinal))
				{
					return;
				}
				this._Currency = value;
				this.RaisePropertyChanged("Currency");
			}
		}

		/// <summary>
		/// No member here assigns 创建时间 automatically. It remains null until a caller sets it, like
		/// every other string field.
		/// </summary>
		public string 创建时间
		{
			get
			{
				return this._创建时间;
			}
			set
			{
				if (string.Equals(this._创建时间, value, StringComparison.Ordinal))
				{
					return;
				}
				this._创建时间 = value;
				this.RaisePropertyChanged("创建时间");
			}
		}

		/// <summary>
		/// 成立日期 and the later 成立时间 are separate fields. Both can hold different text, and neither
		/// is derived from the other.
		/// </summary>
		public string 成立日期
		{
			get
			{
				return this._成立日期;
			}
			set
			{
				if (string.Equals(this._成立日期, value, StringComparison.Ordinal))
				{
					return;
				}
				this._成立日期 = value;
				this.RaisePropertyChanged("成立日期");
			}
		}

		public string 审核通过日期
		{
			get
			{
				return this._审核通过日期;
			}
			set
			{
				if (string.Equals(this._审核通过日期, value, StringComparison.Ordinal))
				{
					return;
				}
				this._审核通过日期 = value;
				this.RaisePropertyChanged("审核通过日期");
			}
		}

		/// <summary>
		/// Auditstatus and Auditstatus_cn are stored separately. Changing one does not update the
		/// other, so a caller must set both to keep them consistent.
		/// </summary>
		public string Auditstatus
		{
			get
			{
				return this._Auditstatus;
			}
			set
			{
				if (string.Equals(this._Auditstatus, value, StringComparison.Ordinal))
				{
					return;
				}
				this._Auditstatus = value;
				this.RaisePropertyChanged("Auditstatus");
			}
		}

		public string Auditstatus_cn
		{
			get
			{
				return this._Auditstatus_cn;
			}
			set
			{
				if (string.Equals(this._Auditstatus_cn, value, StringComparison.Ordinal))
				{
					return;
				}
				this._Auditstatus_cn = value;
				this.RaisePropertyChanged("Auditstatus_cn");
			}
		}

		/// <summary>
		/// 营业期限 is not built from 营业期限开始 and 营业期限结束. All three are independent strings with their
		/// own guards.
		/// </summary>
		public string 营业期限
		{
			get
			{
				return this._营业期限;
			}
			set
			{
				if (string.Equals(this._营业期限, value, StringComparison.Ordinal))
				{
					return;
				}
				this._营业期限 = value;
				this.RaisePropertyChanged("营业期限");
			}
		}

		public string 营业期限开始
		{
			get
			{
				return this._营业期限开始;
			}
			set
			{
				if (string.Equals(this._营业期限开始, value, StringComparison.Ordinal))
				{
					return;
				}
				this._营业期限开始 = value;
				this.RaisePropertyChanged("营业期限开始");
			}
		}

		public string 营业期限结束
		{
			get
			{
				return this._营业期限结束;
			}
			set
			{
				if (string.Equals(this._营业期限结束, value, StringComparison.Ordinal))
				{
					return;
				}
				this._营业期限结束 = value;
				this.RaisePropertyChanged("营业期限结束");
			}
		}

		/// <summary>
		/// Stored and raised like the other text members. The raised literal is all lower case,
		/// matching the identifier exactly, and it must stay that way.
		/// </summary>
		public string baozhengjinbankpid
		{
			get
			{
				return this._baozhengjinbankpid;
			}
			set
			{
				if (string.Equals(this._baozhengjinbankpid, value, StringComparison.Ordinal))
				{
					return;
				}
				this._baozhengjinbankpid = value;
				this.RaisePropertyChanged("baozhengjinbankpid");
			}
		}

		/// <summary>
		/// The 基本账户 and 开户行 members form a group with no cross-checks. For example, a bank account
		/// number is accepted even when the bank name is null.
		/// </summary>
		public string 基本账户开户银行
		{
			get
			{
				return this._基本账户开户银行;
			}
			set
			{
				if (string.Equals(this._基本账户开户银行, value, StringComparison.Ordinal))
				{
					return;
				}
				this._基本账户开户银行 = value;
				this.RaisePropertyChanged("基本账户开户银行");
			}
		}

		public string 基本账户银行账号
		{
			get
			{
				return this._基本账户银行账号;
			}
			set
			{
				if (string.Equals(this._基本账户银行账号, value, StringComparison.Ordinal))
				{
					return;
				}
				this._基本账户银行账号 = value;
				this.RaisePropertyChanged("基本账户银行账号");
			}
		}

		public string 基本账户户名
		{
			get
			{
				return this._基本账户户名;
			}
			set
			{
				if (string.Equals(this._基本账户户名, value, StringComparison.Ordinal))
				{
					return;
				}
				this._基本账户户名 = value;
				this.RaisePropertyChanged("基本账户户名");
			}
		}

		public string 开户行所在省
		{
			get
			{
				return this._开户行所在省;
			}
			set
			{
				if (string.Equals(this._开户行所在省, value, StringComparison.Ordinal))
				{
					return;
				}
				this._开户行所在省 = value;
				this.RaisePropertyChanged("开户行所在省");
			}
		}

		public string 开户行所在市
		{
			get
			{
				return this._开户行所在市;
			}
			set
			{
				if (string.Equals(this._开户行所在市, value, StringComparison.Ordinal))
				{
					return;
				}
				this._开户行所在市 = value;
				this.RaisePropertyChanged("开户行所在市");
			}
		}

		/// <summary>
		/// Counts are held as text, so "10" and "010" differ. No check ensures that the staff
		/// subgroup counts below add up to 员工总人数.
		/// </summary>
		public string 员工总人数
		{
			get
			{
				return this._员工总人数;
			}
			set
			{
				if (string.Equals(this._员工总人数, value, StringComparison.Ordinal))
				{
					return;
				}
				this._员工总人数 = value;
				this.RaisePropertyChanged("员工总人数");
			}
		}

		public string 项目经理人数
		{
			get
			{
				return this._项目经理人数;
			}
			set
			{
				if (string.Equals(this._项目经理人数, value, StringComparison.Ordinal))
				{
					return;
				}
				this._项目经理人数 = value;
				this.RaisePropertyChanged("项目经理人数");
			}
		}

		public string 高级职称人员数量
		{
			get
			{
				return this._高级职称人员数量;
			}
			set
			{
				if (string.Equals(this._高级职称人员数量, value, StringComparison.Ordinal))
				{
					return;
				}
				this._高级职称人员数量 = value;
				this.RaisePropertyChanged("高级职称人员数量");
			}
		}

		public string 中级职称人员数量
		{
			get
			{
				return this._中级职称人员数量;
			}
			set
			{
				if (string.Equals(this._中级职称人员数量, value, StringComparison.Ordinal))
				{
					return;
				}
				this._中级职称人员数量 = value;
				this.RaisePropertyChanged("中级职称人员数量");
			}
		}

		public string 初级职称人员数量
		{
			get
			{
				return this._初级职称人员数量;
			}
			set
			{
				if (string.Equals(this._初级职称人员数量, value, StringComparison.Ordinal))
				{
					return;
				}
				this._初级职称人员数量 = value;
				this.RaisePropertyChanged("初级职称人员数量");
			}
		}

		public string 管理人员数量
		{
			get
			{
				return this._管理人员数量;
			}
			set
			{
				if (string.Equals(this._管理人员数量, value, StringComparison.Ordinal))
				{
					return;
				}
				this._管理人员数量 = value;
				this.RaisePropertyChanged("管理人员数量");
			}
		}

		public string 技术人员数量
		{
			get
			{
				return this._技术人员数量;
			}
			set
			{
				if (string.Equals(this._技术人员数量, value, StringComparison.Ordinal))
				{
					return;
				}
				this._技术人员数量 = value;
				this.RaisePropertyChanged("技术人员数量");
			}
		}

		public string 各类注册人员数量
		{
			get
			{
				return this._各类注册人员数量;
			}
			set
			{
				if (string.Equals(this._各类注册人员数量, value, StringComparison.Ordinal))
				{
					return;
				}
				this._各类注册人员数量 = value;
				this.RaisePropertyChanged("各类注册人员数量");
			}
		}

		/// <summary>
		/// Long text is compared in full on each assignment. An identical long value costs a
		/// complete ordinal comparison but returns without storing or raising.
		/// </summary>
		public string 经营范围
		{
			get
			{
				return this._经营范围;
			}
			set
			{
				if (string.Equals(this._经营范围, value, StringComparison.Ordinal))
				{
					return;
				}
				this._经营范围 = value;
				this.RaisePropertyChanged("经营范围");
			}
		}

		public string 投标人关联企业情况
		{
			get
			{
				return this._投标人关联企业情况;
			}
			set
			{
				if (string.Equals(this._投标人关联企业情况, value, StringComparison.Ordinal))
				{
					return;
				}
				this._投标人关联企业情况 = value;
				this.RaisePropertyChanged("投标人关联企业情况");
			}
		}

		/// <summary>
		/// 统一社会信用代码, 组织机构代码 and 税务登记号 are independent. None is derived from or checked against
		/// another in this class.
		/// </summary>
		public string 统一社会信用代码
		{
			get
			{
				return this._统一社会信用代码;
			}
			set
			{
				if (string.Equals(this._统一社会信用代码, value, StringComparison.Ordinal))
				{
					return;
				}
				this._统一社会信用代码 = value;
				this.RaisePropertyChanged("统一社会信用代码");
			}
		}

		public string 安全许可证编号
		{
			get
			{
				return this._安全许可证编号;
			}
			set
			{
				if (string.Equals(this._安全许可证编号, value, StringComparison.Ordinal))
				{
					return;
				}
				this._安全许可证编号 = value;
				this.RaisePropertyChanged("安全许可证编号");
			}
		}

		public string 安全生产许可证发证机关
		{
			get
			{
				return this._安全生产许可证发证机关;
			}
			set
			{
				if (string.Equals(this._安全生产许可证发证机关, value, StringComparison.Ordinal))
				{
					return;
				}
				this._安全生产许可证发证机关 = value;
				this.RaisePropertyChanged("安全生产许可证发证机关");
			}
		}

		public string 安全生产许可证有效期至
		{
			get
			{
				return this._安全生产许可证有效期至;
			}
			set
			{
				if (string.Equals(this._安全生产许可证有效期至, value, StringComparison.Ordinal))
				{
					return;
				}
				this._安全生产许可证有效期至 = value;
				this.RaisePropertyChanged("安全生产许可证有效期至");
			}
		}

		public string 资质等级
		{
			get
			{
				return this._资质等级;
			}
			set
			{
				if (string.Equals(this._资质等级, value, StringComparison.Ordinal))
				{
					return;
				}
				this._资质等级 = value;
				this.RaisePropertyChanged("资质等级");
			}
		}

		public string 备注
		{
			get
			{
				return this._备注;
			}
			set
			{
				if (string.Equals(this._备注, value, StringComparison.Ordinal))
				{
					return;
				}
				this._备注 = value;
				this.RaisePropertyChanged("备注");
			}
		}

		public string 简介
		{
			get
			{
				return this._简介;
			}
			set
			{
				if (string.Equals(this._简介, value, StringComparison.Ordinal))
				{
					return;
				}
				this._简介 = value;
				this.RaisePropertyChanged("简介");
			}
		}

		public string 简称
		{
			get
			{
				return this._简称;
			}
			set
			{
				if (string.Equals(this._简称, value, StringComparison.Ordinal))
				{
					return;
				}
				this._简称 = value;
				this.RaisePropertyChanged("简称");
			}
		}

		/// <summary>
		/// 事故次数, 经济损失, 死亡 and 重伤 are strings, not numbers. No arithmetic, range check or relation
		/// among them is enforced here.
		/// </summary>
		public string 事故次数
		{
			get
			{
				return this._事故次数;
			}
			set
			{
				if (string.Equals(this._事故次数, value, StringComparison.Ordinal))
				{
					return;
				}
				this._事故次数 = value;
				this.RaisePropertyChanged("事故次数");
			}
		}

		public string 经济损失
		{
			get
			{
				return this._经济损失;
			}
			set
			{
				if (string.Equals(this._经济损失, value, StringComparison.Ordinal))
				{
					return;
				}
				this._经济损失 = value;
				this.RaisePropertyChanged("经济损失");
			}
		}

		public string 死亡
		{
			get
			{
				return this._死亡;
			}
			set
			{
				if (string.Equals(this._死亡, value, StringComparison.Ordinal))
				{
					return;
				}
				this._死亡 = value;
				this.RaisePropertyChanged("死亡");
			}
		}

		public string 重伤
		{
			get
			{
				return this._重伤;
			}
			set
			{
				if (string.Equals(this._重伤, value, StringComparison.Ordinal))
				{
					return;
				}
				this._重伤 = value;
				this.RaisePropertyChanged("重伤");
			}
		}

		public string 组织机构代码
		{
			get
			{
				return this._组织机构代码;
			}
			set
			{
				if (string.Equals(this._组织机构代码, value, StringComparison.Ordinal))
				{
					return;
				}
				this._组织机构代码 = value;
				this.RaisePropertyChanged("组织机构代码");
			}
		}

		/// <summary>
		/// Like the other certificate groups, the authority and expiry members here accept any
		/// text. An expiry value is never compared with any other member.
		/// </summary>
		public string 组织机构代码证发证机关
		{
			get
			{
				return this._组织机构代码证发证机关;
			}
			set
			{
				if (string.Equals(this._组织机构代码证发证机关, value, StringComparison.Ordinal))
				{
					return;
				}
				this._组织机构代码证发证机关 = value;
				this.RaisePropertyChanged("组织机构代码证发证机关");
			}
		}

		public string 组织机构代码证有效期至
		{
			get
			{
				return this._组织机构代码证有效期至;
			}
			set
			{
				if (string.Equals(this._组织机构代码证有效期至, value, StringComparison.Ordinal))
				{
					return;
				}
				this._组织机构代码证有效期至 = value;
				this.RaisePropertyChanged("组织机构代码证有效期至");
			}
		}

		public string 税务登记号
		{
			get
			{
				return this._税务登记号;
			}
			set
			{
				if (string.Equals(this._税务登记号, value, StringComparison.Ordinal))
				{
					return;
				}
				this._税务登记号 = value;
				this.RaisePropertyChanged("税务登记号");
			}
		}

		public string 税务登记证发证机关
		{
			get
			{
				return this._税务登记证发证机关;
			}
			set
			{
				if (string.Equals(this._税务登记证发证机关, value, StringComparison.Ordinal))
				{
					return;
				}
				this._税务登记证发证机关 = value;
				this.RaisePropertyChanged("税务登记证发证机关");
			}
		}

		public string 税务登记证发证日期
		{
			get
			{
				return this._税务登记证发证日期;
			}
			set
			{
				if (string.Equals(this._税务登记证发证日期, value, StringComparison.Ordinal))
				{
					return;
				}
				this._税务登记证发证日期 = value;
				this.RaisePropertyChanged("税务登记证发证日期");
			}
		}

		public string 上级主管单位
		{
			get
			{
				return this._上级主管单位;
			}
			set
			{
				if (string.Equals(this._上级主管单位, value, StringComparison.Ordinal))
				{
					return;
				}
				this._上级主管单位 = value;
				this.RaisePropertyChanged("上级主管单位");
			}
		}

		public string 主营业务
		{
			get
			{
				return this._主营业务;
			}
			set
			{
				if (string.Equals(this._主营业务, value, StringComparison.Ordinal))
				{
					return;
				}
				this._主营业务 = value;
				this.RaisePropertyChanged("主营业务");
			}
		}

		public string 主要产品
		{
			get
			{
				return this._主要产品;
			}
			set
			{
				if (string.Equals(this._主要产品, value, StringComparison.Ordinal))
				{
					return;
				}
				this._主要产品 = value;
				this.RaisePropertyChanged("主要产品");
			}
		}

		/// <summary>
		/// Plain text. Nothing here compares 年检日期 with any validity or expiry member.
		/// </summary>
		public string 年检日期
		{
			get
			{
				return this._年检日期;
			}
			set
			{
				if (string.Equals(this._年检日期, value, StringComparison.Ordinal))
				{
					return;
				}
				this._年检日期 = value;
				this.RaisePropertyChanged("年检日期");
			}
		}

		public string 统计证
		{
			get
			{
				return this._统计证;
			}
			set
			{
				if (string.Equals(this._统计证, value, StringComparison.Ordinal))
				{
					return;
				}
				this._统计证 = value;
				this.RaisePropertyChanged("统计证");
			}
		}

		public string 登记注册类型
		{
			get
			{
				return this._登记注册类型;
			}
			set
			{
				if (string.Equals(this._登记注册类型, value, StringComparison.Ordinal))
				{
					return;
				}
				this._登记注册类型 = value;
				this.RaisePropertyChanged("登记注册类型");
			}
		}

		/// <summary>
		/// The whole payload is compared character by character on every assignment, so reassigning
		/// an identical large string raises nothing. The text is not parsed as XML or otherwise
		/// validated here.
		/// </summary>
		public string QY_XML
		{
			get
			{
				return this._QY_XML;
			}
			set
			{
				if (string.Equals(this._QY_XML, value, StringComparison.Ordinal))
				{
					return;
				}
				this._QY_XML = value;
				this.RaisePropertyChanged("QY_XML");
			}
		}

		/// <summary>
		/// Stored verbatim. The ordinal guard means a serial written in different letter case
		/// counts as a new value and raises.
		/// </summary>
		public string CA序列号
		{
			get
			{
				return this._CA序列号;
			}
			set
			{
				if (string.Equals(this._CA序列号, value, StringComparison.Ordinal))
				{
					return;
				}
				this._CA序列号 = value;
				this.RaisePropertyChanged("CA序列号");
			}
		}

		public string 主体类别
		{
			get
			{
				return this._主体类别;
			}
			set
			{
				if (string.Equals(this._主体类别, value, StringComparison.Ordinal))
				{
					return;
				}
				this._主体类别 = value;
				this.RaisePropertyChanged("主体类别");
			}
		}

		public string 国民经济行业分类
		{
			get
			{
				return this._国民经济行业分类;
			}
			set
			{
				if (string.Equals(this._国民经济行业分类, value, StringComparison.Ordinal))
				{
					return;
				}
				this._国民经济行业分类 = value;
				this.RaisePropertyChanged("国民经济行业分类");
			}
		}

		/// <summary>
		/// The five URL members (经营许可证URL, 营业执照URL, 法人身份证正面URL, 法人身份证背面URL and 存款账户证明URL) are
		/// unvalidated strings. Nothing here fetches, checks or resolves them.
		/// </summary>
		public string 经营许可证URL
		{
			get
			{
				return this._经营许可证URL;
			}
			set
			{
				if (string.Equals(this._经营许可证URL, value, StringComparison.Ordinal))
				{
					return;
				}
				this._经营许可证URL = value;
				this.RaisePropertyChanged("经营许可证URL");
			}
		}

		public string 营业执照URL
		{
			get
			{
				return this._营业执照URL;
			}
			set
			{
				if (string.Equals(this._营业执照URL, value, StringComparison.Ordinal))
				{
					return;
				}
				this._营业执照URL = value;
				this.RaisePropertyChanged("营业执照URL");
			}
		}

		public string 法人身份证正面URL
		{
			get
			{
				return this._法人身份证正面URL;
			}
			set
			{
				if (string.Equals(this._法人身份证正面URL, value, StringComparison.Ordinal))
				{
					return;
				}
				this._法人身份证正面URL = value;
				this.RaisePropertyChanged("法人身份证正面URL");
			}
		}

		public string 法人身份证背面URL
		{
			get
			{
				return this._法人身份证背面URL;
			}
			set
			{
				if (string.Equals(this._法人身份证背面URL, value, StringComparison.Ordinal))
				{
					return;
				}
				this._法人身份证背面URL = value;
				this.RaisePropertyChanged("法人身份证背面URL");
			}
		}

		public string 存款账户证明URL
		{
			get
			{
				return this._存款账户证明URL;
			}
			set
			{
				if (string.Equals(this._存款账户证明URL, value, StringComparison.Ordinal))
				{
					return;
				}
				this._存款账户证明URL = value;
				this.RaisePropertyChanged("存款账户证明URL");
			}
		}

		/// <summary>
		/// Typed string, so an age-like value is not range-checked. Assigning "abc" is stored and
		/// raised like any other text.
		/// </summary>
		public string 法定代表人年龄
		{
			get
			{
				return this._法定代表人年龄;
			}
			set
			{
				if (string.Equals(this._法定代表人年龄, value, StringComparison.Ordinal))
				{
					return;
				}
				this._法定代表人年龄 = value;
				this.RaisePropertyChanged("法定代表人年龄");
			}
		}

		public string 注册资金
		{
			get
			{
				return this._注册资金;
			}
			set
			{
				if (string.Equals(this._注册资金, value, StringComparison.Ordinal))
				{
					return;
				}
				this._注册资金 = value;
				this.RaisePropertyChanged("注册资金");
			}
		}

		public string 经营类型
		{
			get
			{
				return this._经营类型;
			}
			set
			{
				if (string.Equals(this._经营类型, value, StringComparison.Ordinal))
				{
					return;
				}
				this._经营类型 = value;
				this.RaisePropertyChanged("经营类型");
			}
		}

		public string 成立时间
		{
			get
			{
				return this._成立时间;
			}
			set
			{
				if (string.Equals(this._成立时间, value, StringComparison.Ordinal))
				{
					return;
				}
				this._成立时间 = value;
				this.RaisePropertyChanged("成立时间");
			}
		}

		/// <summary>
		/// The 在辽 and 入辽 members share no storage. 在辽登记数据 is a plain string like the rest and is
		/// not built from the three members before it.
		/// </summary>
		public string 在辽负责人姓名
		{
			get
			{
				return this._在辽负责人姓名;
			}
			set
			{
				if (string.Equals(this._在辽负责人姓名, value, StringComparison.Ordinal))
				{
					return;
				}
				this._在辽负责人姓名 = value;
				this.RaisePropertyChanged("在辽负责人姓名");
			}
		}

		public string 在辽负责人电话
		{
			get
			{
				return this._在辽负责人电话;
			}
			set
			{
				if (string.Equals(this._在辽负责人电话, value, StringComparison.Ordinal))
				{
					return;
				}
				this._在辽负责人电话 = value;
				this.RaisePropertyChanged("在辽负责人电话");
			}
		}

		public string 入辽登记有效期
		{
			get
			{
				return this._入辽登记有效期;
			}
			set
			{
				if (string.Equals(this._入辽登记有效期, value, StringComparison.Ordinal))
				{
					return;
				}
				this._入辽登记有效期 = value;
				this.RaisePropertyChanged("入辽登记有效期");
			}
		}

		public string 在辽登记数据
		{
			get
			{
				return this._在辽登记数据;
			}
			set
			{
				if (string.Equals(this._在辽登记数据, value, StringComparison.Ordinal))
				{
					return;
				}
				this._在辽登记数据 = value;
				this.RaisePropertyChanged("在辽登记数据");
			}
		}

		public string 注册地代码
		{
			get
			{
				return this._注册地代码;
			}
			set
			{
				if (string.Equals(this._注册地代码, value, StringComparison.Ordinal))
				{
					return;
				}
				this._注册地代码 = value;
				this.RaisePropertyChanged("注册地代码");
			}
		}

		/// <summary>
		/// The last string property. It follows the same guard, store and raise order as every
		/// member above.
		/// </summary>
		public string 企业归属地
		{
			get
			{
				return this._企业归属地;
			}
			set
			{
				if (string.Equals(this._企业归属地, value, StringComparison.Ordinal))
				{
					return;
				}
				this._企业归属地 = value;
				this.RaisePropertyChanged("企业归属地");
			}
		}

		/// <summary>
		/// The only non-string property. Its setter replaces the whole collection reference rather
		/// than copying items into the existing one.
		/// </summary>
		public G7BRIRALINCollection<QYK附件> 基本证件
		{
			get
			{
				return this._基本证件;
			}
			set
			{
				// object.Equals(a, b) is true when both refer to the same instance or both are
				// null; otherwise it calls the first argument's Equals. Reassigning the collection
				// already held returns early. Adding or removing items inside that collection
				// never passes through this setter, so it raises nothing for such changes.
				if (object.Equals(this._基本证件, value))
				{
					return;
				}
				// Null is accepted here. After that, the getter returns null instead of the
				// collection created by the field initializer.
				this._基本证件 = value;
				this.RaisePropertyChanged("基本证件");
			}
		}

        /// <summary>
        /// DebuggerBrowsable with Never hides each backing field from debugger variable windows, so
        /// values are inspected through the public properties. Every string field starts null
        /// because none has an initializer.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _序号;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _英文名称;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _企业类型;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _企业库标题;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _邓白氏码;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _企业角色;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _法人机构类别;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _法人机构行业代码;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _国别_地区代码;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _注册行政区域代码;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _注册资本类型;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _注册资本币种;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _法定代表人证件类型;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _核准日期;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _资信等级;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _登记机关;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _登记状态;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _单位简介;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _是否中小微企业;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _是否为子公司;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _总公司名称;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _总公司代码;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _企业入场时间;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _注册地址;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _省份;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _所属城市;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _显示地址;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _邮政编码;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _联系人;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _联系电话;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _联系人手机;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _传真;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _AreaCode;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _网址;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _电子邮件;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _办公地址;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _办公邮编;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _法定代表人姓名;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _法人名称;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _法人ID;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _企业库法定代表人姓名;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _法定代表人身份证号;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _法定代表人性别;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _法定代表人职务;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _法定代表人技术职称;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _法定代表人电话;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _技术负责人姓名;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _技术负责人职务;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _技术负责人技术职称;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _技术负责人电话;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _技术负责人手机;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _企业经理姓名;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _企业经理职务;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _企业经理职称;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _企业经理电话;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _企业经理手机;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _发证机关;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _营业执照号码;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _营业执照起始日期;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _营业执照失效日期;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _注册资本;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _注册资本金额;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _注册资本单位;
        /// <summary>
        /// Like every field in this list, it is private and written only by its own property
        /// setter. No other member in this class assigns it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _QYZiZhi;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _Currency;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _创建时间;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _成立日期;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _审核通过日期;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _Auditstatus;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _Auditstatus_cn;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _营业期限;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _营业期限开始;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _营业期限结束;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _baozhengjinbankpid;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _基本账户开户银行;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _基本账户银行账号;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _基本账户户名;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _开户行所在省;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _开户行所在市;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _员工总人数;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _项目经理人数;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _高级职称人员数量;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _中级职称人员数量;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _初级职称人员数量;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _管理人员数量;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _技术人员数量;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _各类注册人员数量;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _经营范围;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _投标人关联企业情况;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _统一社会信用代码;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _安全许可证编号;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _安全生产许可证发证机关;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _安全生产许可证有效期至;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _资质等级;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _备注;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _简介;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _简称;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _事故次数;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _经济损失;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _死亡;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _重伤;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _组织机构代码;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _组织机构代码证发证机关;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _组织机构代码证有效期至;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _税务登记号;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _税务登记证发证机关;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _税务登记证发证日期;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _上级主管单位;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _主营业务;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _主要产品;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _年检日期;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _统计证;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _登记注册类型;
        /// <summary>
        /// May hold a large string. Because the field is private and only the setter writes it, the
        /// ordinal guard in QY_XML decides every change.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _QY_XML;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _CA序列号;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _主体类别;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _国民经济行业分类;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _经营许可证URL;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _营业执照URL;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _法人身份证正面URL;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _法人身份证背面URL;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _存款账户证明URL;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _法定代表人年龄;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _注册资金;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _经营类型;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _成立时间;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _在辽负责人姓名;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _在辽负责人电话;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _入辽登记有效期;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _在辽登记数据;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _注册地代码;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _企业归属地;
		/// <summary>
		/// The only field with an initializer, so 基本证件 returns an empty collection on a new
		/// instance rather than null. Each instance gets its own new collection, so items are not
		/// shared between records unless one collection is assigned to several.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private G7BRIRALINCollection<QYK附件> _基本证件 = new G7BRIRALINCollection<QYK附件>();
	}
}
