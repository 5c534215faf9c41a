using System.Collections.Generic;
using TORVIVO.Framework;

namespace TORVIVO.ComnBidderV5
{
    #region 企业库

    /// <summary>
    /// Root of the company library. It holds one list per record kind.
    /// </summary>
    public class 企业库信息
    {
        /// <summary>
        /// Every list starts empty, so callers can add to it without a null check. With
        /// Newtonsoft.Json defaults, a missing JSON member leaves the list empty, while an explicit
        /// null replaces it with null.
        /// </summary>
        public List<企业信息> 企业 { get; set; } = new List<企业信息>();
        /// <summary>
        /// Qualifications keep the company link as `企业ID`, `企业名称` and `统一社会信用代码` fields. Nothing
        /// here checks that these match an entry in `企业`.
        /// </summary>
        public List<企业资质> 企业资质 { get; set; } = new List<企业资质>();
        public List<企业奖项> 企业奖项 { get; set; } = new List<企业奖项>();
        public List<企业业绩> 企业业绩 { get; set; } = new List<企业业绩>();
        public List<企业人员> 企业人员 { get; set; } = new List<企业人员>();
        /// <summary>
        /// Personal awards and personal performance records are tied to a person through `人员ID`.
        /// Nothing here checks that the ID exists in `企业人员`.
        /// </summary>
        public List<人员获奖> 人员获奖 { get; set; } = new List<人员获奖>();
        public List<人员业绩> 人员业绩 { get; set; } = new List<人员业绩>();
    }

    /// <summary>
    /// 企业信息
    /// </summary>
    public class 企业信息
    {
        /// <summary>
        /// Starts false on every new record. Every record class in this file carries the same flag.
        /// </summary>
        public bool Selection { get; set; }
        /// <summary>
        /// 是
        /// 全局唯一标识
        /// </summary>
        public string GUID { get; set; }/// <summary>
                                         /// 是
                                         /// 唯一标识
                                         /// </summary>
        public string 企业ID { get; set; }/// <summary>
                                           /// 是
                                           /// 企业名称
                                           /// </summary>
        public string 单位名称 { get; set; }/// <summary>
                                            /// 否
                                            /// 缩写
                                            /// </summary>
        public string 单位名称缩写 { get; set; }/// <summary>
                                                /// 是
                                                /// 统一社会信用代码
                                                /// </summary>
        public string 统一社会信用代码 { get; set; }/// <summary>
                                                    /// 是
                                                    /// 法定代表人
                                                    /// </summary>
        public string 法定代表人姓名 { get; set; }/// <summary>
                                                  /// 是
                                                  /// 身份证件类型
                                                  /// </summary>
        public string 法定代表人身份证件类型 { get; set; }/// <summary>
                                                         /// 是
                                                         /// 证件编号
                                                         /// </summary>
        public string 法定代表人证件号码 { get; set; }/// <summary>
                                                    /// 是
                                                    /// 办公地址
                                                    /// </summary>
        public string 办公地址 { get; set; }

    }


    /// <summary>
    /// 企业资质
    /// </summary>
    public class 企业资质
    {

        /// <summary>
        /// In this file, each doc comment trails the property before it on the same line. C# still
        /// attaches it to the next member, so each description belongs to the property below it.
        /// </summary>
        public bool Selection { get; set; }/// <summary>
                                           /// 是
                                           /// 全局唯一标识
                                           /// </summary>
        public string GUID { get; set; }/// <summary>
                                        /// 是
                                        /// 企业ID
                                        /// </summary>
        public string 企业ID { get; set; }/// <summary>
                                           /// 是
                                           /// 企业名称
                                           /// </summary>
        public string 企业名称 { get; set; }/// <summary>
                                            /// 是
                                            /// 资质名称
                                            /// </summary>
        public string 资质名称 { get; set; }/// <summary>
                                            /// 是
                                            /// 资质等级
                                            /// </summary>
        public string 资质等级 { get; set; }/// <summary>
                                            /// 是
                                            /// 有效期
                                            /// </summary>
        public string 资质有效日期 { get; set; }/// <summary>
                                                /// 否
                                                /// 证书编号
                                                /// </summary>
        public string 资质证书编号 { get; set; }/// <summary>
                                                /// 是
                                                /// 统一社会信用代码
                                                /// </summary>
        public string 统一社会信用代码 { get; set; }
    }
    /// <summary>
    /// 企业奖项
    /// </summary>
    public class 企业奖项
    {
        /// <summary>
        /// Award names, titles and dates are plain strings. No format or range is enforced here.
        /// </summary>
        public bool Selection { get; set; }
        /// <summary>
        /// 是
        /// 全局唯一标识
        /// </summary>
        public string GUID { get; set; }/// <summary>
                                         /// 是
                                         /// 企业ID
                                         /// </summary>
        public string 企业ID { get; set; }/// <summary>
                                           /// 是
                                           /// 企业名称
                                           /// </summary>
        public string 企业名称 { get; set; }/// <summary>
                                            /// 是
                                            /// 统一社会信用代码
                                            /// </summary>
        public string 统一社会信用代码 { get; set; }/// <summary>
                                                    /// 是
                                                    /// 奖项/荣誉名称
                                                    /// </summary>
        public string 奖项和荣誉名称 { get; set; }/// <summary>
                                                  /// 是
                                                  /// 奖项/荣誉称号
                                                  /// </summary>
        public string 获奖项目 { get; set; }/// <summary>
                                            /// 是
                                            /// 颁发部门
                                            /// </summary>
        public string 颁发部门 { get; set; }/// <summary>
                                            /// 是
                                            /// 颁发时间
                                            /// </summary>
        public string 取得日期 { get; set; }
    }

    /// <summary>
    /// 企业业绩
    /// </summary>
    public class 企业业绩
    {
        /// <summary>
        /// Amounts and dates in this record are strings, so sorting or comparing them works on
        /// text, not on value.
        /// </summary>
        public bool Selection { get; set; }
        /// <summary>
        /// 是
        /// 全局唯一标识
        /// </summary>
        public string GUID { get; set; }/// <summary>
                                         /// 是
                                         /// 企业ID
                                         /// </summary>
        public string 企业ID { get; set; }/// <summary>
                                           /// 是
                                           /// 企业名称
                                           /// </summary>
        public string 企业名称 { get; set; }/// <summary>
                                            /// 是
                                            /// 项目编号
                                            /// </summary>
        public string 项目编号 { get; set; }/// <summary>
                                            /// 是
                                            /// 项目名称
                                            /// </summary>
        public string 项目名称 { get; set; }
        /// <summary>
        /// Has no doc comment of its own. The description trailing this line belongs to `工程规模`.
        /// </summary>
        public string 项目类型 { get; set; }/// <summary>
                                            /// 是
                                            /// 工程规模
                                            /// </summary>
        public string 工程规模 { get; set; }/// <summary>
                                            /// 是
                                            /// 发包人
                                            /// </summary>
        public string 发包人名称 { get; set; }/// <summary>
                                              /// 是
                                              /// 金额
                                              /// </summary>
        public string 合同金额 { get; set; }/// <summary>
                                            /// 是
                                            /// 签订日期
                                            /// </summary>
        public string 合同签订日期 { get; set; }/// <summary>
                                                /// 是
                                                /// 开竣工日期
                                                /// </summary>
        public string 开竣工日期 { get; set; }
        /// <summary>
        /// Repeats the company credit code on each record. Nothing here keeps it in step with
        /// `企业信息`.
        /// </summary>
        public string 统一社会信用代码 { get; set; }
        /// <summary>
        /// Defaults to false, so a record read without this member counts as finished.
        /// </summary>
        public bool 是否在建项目 { get; set; }
    }

    /// <summary>
    /// 人员
    /// </summary>
    public class 企业人员
    {
        /// <summary>
        /// One person per record. `人员ID` is the link used by `人员获奖` and `人员业绩`.
        /// </summary>
        public bool Selection { get; set; }
        /// <summary>
        /// 是
        /// 全局唯一标识
        /// </summary>
        public string GUID { get; set; }/// <summary>
                                         /// 是
                                         /// 企业ID
                                         /// </summary>
        public string 企业ID { get; set; }/// <summary>
                                           /// 是
                                           /// 企业名称
                                           /// </summary>
        public string 企业名称 { get; set; }/// <summary>
                                            /// 是
                                            /// 人员ID
                                            /// </summary>
        public string 人员ID { get; set; }/// <summary>
                                           /// 是
                                           /// 姓名
                                           /// </summary>
        public string 姓名 { get; set; }/// <summary>
                                        /// 是
                                        /// 性别
                                        /// </summary>
        public string 性别 { get; set; }/// <summary>
                                        /// 是
                                        /// 出生日期
                                        /// </summary>
        public string 出生年月 { get; set; }/// <summary>
                                             /// 是
                                             /// 职称
                                             /// </summary>
        public string 职称 { get; set; }/// <summary>
                                        /// 是
                                        /// 专业
                                        /// </summary>
        public string 专业 { get; set; }/// <summary>
                                        /// 是
                                        /// 学历
                                        /// </summary>
        public string 学历 { get; set; }/// <summary>
                                        /// 是
                                        /// 证件类型
                                        /// </summary>
        public string 身份证件类型 { get; set; }/// <summary>
                                                /// 是
                                                /// 证件编号
                                                /// </summary>
        public string 证件号码 { get; set; }
        /// <summary>
        /// 是
        /// 执业资格证书
        /// </summary>
        public string 执业资格证书名称 { get; set; }///<summary>
                                                   /// 是
                                                   /// 证书级别
                                                   /// </summary>
        public string 执业资格证书级别 { get; set; }///<summary>
                                                   /// 是
                                                   /// 注册号
                                                   /// </summary>
        public string 执业资格证书编号 { get; set; }
        /// <summary>
        /// 是
        /// 注册类型
        /// </summary>
        public string 注册类别 { get; set; }///<summary>
                                           /// 是
                                           /// 注册单位
                                           /// </summary>
        public string 注册单位 { get; set; }/// <summary>
                                            /// 是
                                            /// 注册执业资格类型
                                            /// </summary>
        public string 注册专业 { get; set; }/// <summary>
                                            /// 是
                                            /// 注册号
                                            /// </summary>
        public string 注册号 { get; set; }/// <summary>
                                          /// 是
                                          /// 有效期
                                          /// </summary>
        public string 注册有效期 { get; set; }
        /// <summary>
        /// The properties from here on have no doc comments. Each name is the only description.
        /// </summary>
        public string 职务岗位 { get; set; }
        public string 毕业时间 { get; set; }
        public string 学校 { get; set; }
        public string 执业资格证书专业 { get; set; }
        /// <summary>
        /// Every certificate field is an optional string. Empty and null both pass unchecked.
        /// </summary>
        public string 安全生产考核合格证书编号 { get; set; }
        public string 注册建造师执业资格等级 { get; set; }
        public string 建造师专业 { get; set; }
        /// <summary>
        /// Kept separately from `注册号` above. The two are not compared or synchronised here.
        /// </summary>
        public string 建造师注册编号 { get; set; }
    }

    /// <summary>
    /// 人员获奖
    /// </summary>
    public class 人员获奖
    {
        /// <summary>
        /// Each award belongs to one person through `人员ID`. The company and name fields are copies
        /// that carry no link check.
        /// </summary>
        public bool Selection { get; set; }
        /// <summary>
        /// 是
        /// 全局唯一标识
        /// </summary>
        public string GUID { get; set; }/// <summary>
                                         /// 是
                                         /// 人员ID
                                         /// </summary>
        public string 人员ID { get; set; }/// <summary>
                                           /// 是
                                           /// 获奖时间
                                           /// </summary>
        public string 获奖日期 { get; set; }/// <summary>
                                             /// 是
                                             /// 获奖名称
                                             /// </summary>
        public string 获奖名称 { get; set; }/// <summary>
                                            /// 是
                                            /// 颁发部门
                                            /// </summary>
        public string 颁发部门 { get; set; }/// <summary>
                                            /// 是
                                            /// 企业ID
                                            /// </summary>
        public string 企业ID { get; set; }/// <summary>
                                           /// 是
                                           /// 企业名称
                                           /// </summary>
        public string 企业名称 { get; set; }/// <summary>
                                            /// 是
                                            /// 姓名
                                            /// </summary>
        public string 姓名 { get; set; }
        /// <summary>
        /// This ID number is stored per award, apart from the person's `证件号码`. Nothing here keeps
        /// the two in step.
        /// </summary>
        public string 项目负责人证件号码 { get; set; }
    }


    /// <summary>
    /// 人员业绩
    /// </summary>
    public class 人员业绩
    {
        /// <summary>
        /// Project fields mirror `企业业绩`, with an extra `人员ID` linking the record to a person.
        /// </summary>
        public bool Selection { get; set; }
        /// <summary>
        /// 是
        /// 全局唯一标识
        /// </summary>
        public string GUID { get; set; }/// <summary>
                                         /// 是
                                         /// 人员ID
                                         /// </summary>
        public string 人员ID { get; set; }/// <summary>
                                           /// 是
                                           /// 项目编号
                                           /// </summary>
        public string 项目编号 { get; set; }/// <summary>
                                            /// 是
                                            /// 项目名称
                                            /// </summary>
        public string 项目名称 { get; set; }/// <summary>
                                            /// 是
                                            /// 项目类型
                                            /// </summary>
        public string 项目类型 { get; set; }/// <summary>
                                            /// 是
                                            /// 工程规模
                                            /// </summary>
        public string 工程规模 { get; set; }/// <summary>
                                            /// 是
                                            /// 发包人
                                            /// </summary>
        public string 发包人名称 { get; set; }/// <summary>
                                              /// 是
                                              /// 金额
                                              /// </summary>
        public string 合同金额 { get; set; }/// <summary>
                                            /// 是
                                            /// 签订日期
                                            /// </summary>
        public string 合同签订日期 { get; set; }/// <summary>
                                                /// 是
                                                /// 开竣工日期
                                                /// </summary>
        public string 开竣工日期 { get; set; }/// <summary>
                                              /// 是
                                              /// 企业ID
                                              /// </summary>
        public string 企业ID { get; set; }/// <summary>
                                           /// 是
                                           /// 企业名称
                                           /// </summary>
        public string 企业名称 { get; set; }/// <summary>
                                            /// 是
                                            /// 姓名
                                            /// </summary>
        public string 姓名 { get; set; }
        /// <summary>
        /// Stored per record and not compared with `企业人员.证件号码`.
        /// </summary>
        public string 项目负责人证件号码 { get; set; }
        /// <summary>
        /// Defaults to false, as in `企业业绩`.
        /// </summary>
        public bool 是否在建项目 { get; set; }
    }
    #endregion    
}
