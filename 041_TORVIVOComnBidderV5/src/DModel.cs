using TORVIVO.CompanyPkg;
using TORVIVO.ComnBQItemToPDF;
using TORVIVO.Framework;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace TORVIVO.ComnBidderV5
{
    /// <summary>
    /// 招标数据
    /// </summary>
    public class DModel : TORVIVO.Framework.DataModel<DModel>
    {
        #region 工程量清单
        /// <summary>
        /// 是否有工程量清单
        /// </summary>
        public bool 是否有工程量清单 { get; set; } = false;
        /// <summary>
        /// 清单封面已导入
        /// </summary>
        public bool 清单封面已导入 { get; set; } = false;
        #endregion        
        /// <summary>
        /// 编辑模式
        /// </summary>
        public string mode { get; set; }
        #region 文件解密密码
        /// <summary>
        /// 文件水印
        /// </summary>
        public string 文件水印 { get; set; }
        #endregion
        #region 标记
        /// <summary>
        /// These marker fields have no defaults and stay null until a tender file is loaded. Times
        /// are kept as strings, not DateTime.
        /// </summary>
        public string 招标文件位置 { get; set; }
        public string 创建时间 { get; set; }
        public string 工程标识 { get; set; }
        public string 招标加密公钥 { get; set; }
        public string 招标文件标识 { get; set; }
        /// <summary>
        /// Starts as an empty list so items can be added right after construction. A setter can
        /// still replace it, including with null.
        /// </summary>
        public List<文件项> 招标文件集 { get; set; } = new List<文件项>();

        public string 答疑文件标识 { get; set; }
        public string 答疑时间 { get; set; }
        /// <summary>
        /// Starts at 0, separate from 答疑文件标识 and 答疑时间, which stay null until set.
        /// </summary>
        public int 答疑次数 { get; set; } = 0;
        #endregion
        #region 工程信息
        /// <summary>
        /// All project fields are plain strings with no default, so each reads null until filled.
        /// </summary>
        public string 地区 { get; set; }
        public string 项目编号 { get; set; }
        public string 项目名称 { get; set; }
        public string 标段编号 { get; set; }
        public string 标段名称 { get; set; }
        public string 招标人 { get; set; }
        public string 招标代理 { get; set; }
        #endregion
        #region 范本信息
        /// <summary>
        /// The template fields are plain strings with no default, so each reads null until filled.
        /// </summary>
        public string 范本编号 { get; set; }
        public string 范本名称 { get; set; }
        public string 范本版本号 { get; set; }
        #endregion
        #region 评标办法
        public string 评标办法编号 { get; set; }
        public string 评标办法名称 { get; set; }
        #endregion
        #region 开标信息
        /// <summary>
        /// The opening time is kept as a string, unlike 最后一次生成时间, which is a DateTime.
        /// </summary>
        public string 开标时间 { get; set; }
        public string 导出文件位置 { get; set; }
        /// <summary>
        /// 判断是否是双信封开标
        /// </summary>
        public bool 是否双信封开标 { get; set; }

        /// <summary>
        /// 判断是否是技术标暗标
        /// </summary>
        public bool 是否技术标暗标 { get; set; }
        #endregion
        /// <summary>
        /// These bill-cover values are held apart from the bidder fields that follow. Nothing here
        /// copies one set into the other.
        /// </summary>
        public string 清单标段名称 { get; set; }
        public string 清单投标人 { get; set; }
        public string 清单封面编制日期 { get; set; }
        public string 清单招标人名称 { get; set; }
        public string 清单投标人法定代表人或其授权人 { get; set; }

        /// <summary>
        /// 投标编制人
        /// </summary>
        public string 投标编制人 { get; set; }
        /// <summary>
        /// 封面日期
        /// </summary>
        public string 封面日期 { get; set; }
        /// <summary>
        /// 法定代表人或其委托代理人
        /// </summary>
        public string 法定代表人或其委托代理人 { get; set; }
        /// <summary>
        /// 投标人
        /// </summary>
        public string 投标人 { get; set; }
        /// <summary>
        /// 投标总价
        /// </summary>
        public string 投标总价 { get; set; }

        /// <summary>
        /// 投标总价大写
        /// </summary>
        public string 投标总价大写 { get; set; }

        /// <summary>
        /// 投标总价Hash
        /// </summary>
        public string 投标总价Hash { get; set; }

        /// <summary>
        /// Kept beside 投标总价Hash as a separate value. Nothing in this class keeps the two in step.
        /// </summary>
        public string 修改后投标总价Hash { get; set; }

        /// <summary>
        /// 报价类型
        /// </summary>
        public string 报价类型{ get; set; }
        /// <summary>
        /// 工期
        /// </summary>
        public string 工期 { get; set; }
        /// <summary>
        /// 质量目标
        /// </summary>
        public string 质量目标 { get; set; }
        /// <summary>
        /// 投标函日期
        /// </summary>
        public string 投标函日期 { get; set; }
        /// <summary>
        /// 投标人单位地址
        /// </summary>
        public string 投标人单位地址 { get; set; }
        /// <summary>
        /// 法定代表人姓名
        /// </summary>
        public string 法定代表人姓名 { get; set; }
        /// <summary>
        /// 法定代表人性别
        /// </summary>
        public string 法定代表人性别 { get; set; }
        /// <summary>
        /// 法定代表人年龄
        /// </summary>
        public string 法定代表人年龄 { get; set; }
        /// <summary>
        /// 法定代表人职务
        /// </summary>
        public string 法定代表人职务 { get; set; }
        /// <summary>
        /// 法定代表人身份证明日期
        /// </summary>
        public string 法定代表人身份证明日期 { get; set; }
        /// <summary>
        /// 授权委托人姓名
        /// </summary>
        public string 授权委托人姓名 { get; set; }
        /// <summary>
        /// 授权委托人身份证号码
        /// </summary>
        public string 授权委托人身份证号 { get; set; }
        /// <summary>
        /// 委托期限
        /// </summary>
        public string 委托期限 { get; set; }
        /// <summary>
        /// 授权委托人性别
        /// </summary>
        public string 授权委托人性别 { get; set; }
        /// <summary>
        /// 授权委托人年龄
        /// </summary>
        public string 授权委托人年龄 { get; set; }
        /// <summary>
        /// 授权委托人单位名称
        /// </summary>
        public string 授权委托人单位名称 { get; set; }
        /// <summary>
        /// 授权委托人部门
        /// </summary>
        public string 授权委托人部门 { get; set; }
        /// <summary>
        /// 授权委托人职务
        /// </summary>
        public string 授权委托人职务 { get; set; }
        /// <summary>
        /// 授权委托书日期
        /// </summary>
        public string 授权委托书日期 { get; set; }
        /// <summary>
        /// 资格审查申请书日期
        /// </summary>
        public string 资格审查申请书日期 { get; set; }
        /// <summary>
        /// 投标人基本情况表附件
        /// </summary>
        public string 招标文件挑选的投标人基本情况附件 { get; set; }
        /// <summary>
        /// 近年完成的类似项目情况表附件
        /// </summary>
        public string 招标文件挑选的近年完成的类似项目情况附件 { get; set; }
        /// <summary>
        /// 正在施工的和新承接的项目情况表附件
        /// </summary>
        public string 招标文件挑选的正在施工的和新承接的项目情况附件 { get; set; }
        /// <summary>
        /// 项目负责人Hash
        /// </summary>
        public string 项目负责人Hash { get; set; }
        /// <summary>
        /// 设计负责人Hash
        /// </summary>
        public string 设计负责人Hash { get; set; }
        /// <summary>
        /// 施工负责人Hash
        /// </summary>
        public string 施工负责人Hash { get; set; }
        /// <summary>
        /// 项目负责人
        /// </summary>
        public string 项目负责人 { get; set; }
        /// <summary>
        /// 设计负责人
        /// </summary>
        public string 设计负责人 { get; set; }
        /// <summary>
        /// 施工负责人
        /// </summary>
        public string 施工负责人 { get; set; }
        /// <summary>
        /// 企业库_法定代表人
        /// </summary>
        public string 企业库_法定代表人 { get; set; }
        /// <summary>
        /// 企业库_法定代表人Hash
        /// </summary>
        public string 企业库_法定代表人Hash { get; set; }
        /// <summary>
        /// 企业库_法定代表人身份证号码
        /// </summary>
        public string 企业库_法定代表人身份证号码 { get; set; }
        /// <summary>
        /// 企业库_法定代表人身份证号码Hash
        /// </summary>
        public string 企业库_法定代表人身份证号码Hash { get; set; }
        /// <summary>
        /// 企业库_投标单位地址
        /// </summary>
        public string 企业库_投标单位地址 { get; set; }
        /// <summary>
        /// 企业库_投标单位地址Hash
        /// </summary>
        public string 企业库_投标单位地址Hash { get; set; }
        /// <summary>
        /// 企业库_开户银行名称
        /// </summary>
        public string 企业库_开户银行名称 { get; set; }
        /// <summary>
        /// 企业库_开户银行名称Hash
        /// </summary>
        public string 企业库_开户银行名称Hash { get; set; }
        /// <summary>
        /// 企业库_开户银行账号
        /// </summary>
        public string 企业库_开户银行账号 { get; set; }
        /// <summary>
        /// 企业库_开户银行账号Hash
        /// </summary>
        public string 企业库_开户银行账号Hash { get; set; }
        /// <summary>
        /// 企业库_委托人姓名
        /// </summary>
        public string 企业库_委托人姓名 { get; set; }
        /// <summary>
        /// 企业库_委托人姓名Hash
        /// </summary>
        public string 企业库_委托人姓名Hash { get; set; }
        /// <summary>
        /// 企业库_委托人身份证号
        /// </summary>
        public string 企业库_委托人身份证号 { get; set; }
        /// <summary>
        /// 企业库_委托人身份证号Hash
        /// </summary>
        public string 企业库_委托人身份证号Hash { get; set; }
        /// <summary>
        /// 法定代表人
        /// </summary>
        public string 法定代表人 { get; set; }
        /// <summary>
        /// 清单编制人
        /// </summary>
        public string 清单编制人 { get; set; }
        /// <summary>
        /// 清单编制时间
        /// </summary>
        public string 清单编制时间 { get; set; }
        /// <summary>
        /// 保证金类型：保证金保函|保留金保函|现金|银行转账
        /// </summary>
        public string 保证金类型 { get; set; } = "保函";
        /// <summary>
        /// 保函类型：担保公司|银行保函
        /// </summary>
        public string 保函类型 { get; set; } = "银行保函";
        /// <summary>
        /// 联合体列表（json）
        /// </summary>
        public string 联合体列表 { get; set; } = "";
        /// <summary>
        /// 联合体名称
        /// </summary>
        public string 联合体名称 { get; set; } = "";
        /// <summary>
        /// 是否可以选择联合体
        /// </summary>
        public bool 是否接受联合体投标 { get; set; } = true;
        /// <summary>
        /// 是否联合体投标
        /// </summary>
        public string 是否联合体投标 { get; set; } = "否";
        /// <summary>
        /// 联合体所有成员名称
        /// </summary>
        public string 联合体所有成员名称 { get; set; } = "";
        /// <summary>
        /// 联合体成员1
        /// </summary>
        public string 联合体成员1 { get; set; } = "";
        /// <summary>
        /// 联合体成员2
        /// </summary>
        public string 联合体成员2 { get; set; } = "";
        /// <summary>
        /// 是否使用联合体结构
        /// </summary>
        public bool 是否使用联合体结构 { get; set; } = false;
        /// <summary>
        /// 保函申请编号
        /// </summary>
        public string 保函申请编号 { get; set; }
        /// <summary>
        /// 保函支付凭证原文件
        /// </summary>
        public string 保函支付凭证原文件 { get; set; }
        /// <summary>
        /// 保函支付凭证
        /// </summary>
        public string 保函支付凭证 { get; set; }

        /// <summary>
        /// 保函错误信息
        /// </summary>
        public string 保函错误信息 { get; set; } = "";
        #region 已生产的标书
        /// <summary>
        /// 需要从外面初始化
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<ConsistentError> 符合性错误 { get; set; } = new ObservableCollection<ConsistentError>();
        /// <summary>
        /// Starts as an empty ObservableCollection so bound views are notified of adds and removes.
        /// A setter can still replace it, including with null.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<CalculateError> 计算性错误 { get; set; } = new ObservableCollection<CalculateError>();
        /// <summary>
        /// Starts as an empty ObservableCollection so bound views are notified of adds and removes.
        /// A setter can still replace it, including with null.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<BQItemInfo> 单项工程信息 { get; set; } = new ObservableCollection<BQItemInfo>();

        /// <summary>
        /// Derived on every read from the current count. For example, 3 errors reads "3", and an
        /// empty collection reads "0".
        /// </summary>
        public string 符合性错误数量
        {
            get
            {
                return 符合性错误.Count.ToString();
            }
        }

        /// <summary>
        /// Derived on every read from the current count. For example, 3 errors reads "3", and an
        /// empty collection reads "0".
        /// </summary>
        public string 计算性错误数量
        {
            get
            {
                return 计算性错误.Count.ToString();
            }
        }

        /// <summary>
        /// Defaults to "" rather than null, like the other check times here.
        /// </summary>
        public string 清单检查时间 { get; set; } = "";
        /// <summary>
        /// Starts false, meaning no stop has been requested.
        /// </summary>
        public bool 用户停止清单检查 { get; set; } = false;
        /// <summary>
        /// 符合性检查状态  0 未检查 1正在检查 2 已经检查完成 3 检查异常
        /// </summary>
        public string 符合性检查状态 { get; set; } = "0";
        /// <summary>
        /// Stays "" until a check records a time.
        /// </summary>
        public string 符合性检查时间 { get; set; } = "";
        /// <summary>
        /// 计算错误检查状态  0 未检查 1正在检查 2 已经检查完成 3 检查异常
        /// </summary>
        public string 计算错误检查状态 { get; set; } = "0";
        /// <summary>
        /// Stays "" until a check records a time.
        /// </summary>
        public string 计算错误检查时间 { get; set; } = "";
        /// <summary>
        /// 二次载入符合性检查状态
        /// </summary>
        public string 符合性检查状态2 { get; set; } = "0";
        /// <summary>
        /// The second-load check time starts empty, separate from the first-load time.
        /// </summary>
        public string 符合性检查时间2 { get; set; } = "";
        /// <summary>
        /// 二次载入计算错误检查状态
        /// </summary>
        public string 计算错误检查状态2 { get; set; } = "0";
        /// <summary>
        /// The second-load check time starts empty, separate from the first-load time.
        /// </summary>
        public string 计算错误检查时间2 { get; set; } = "";
        #endregion
        #region 登记
        /// <summary>
        /// 资料要求列表
        /// </summary>
        public List<G8Item> 资料要求列表 { get; set; } = new List<G8Item>();
        /// <summary>
        /// 正式文档
        /// </summary>
        public Dictionary<string, Document> Documents { get; set; } = new Dictionary<string, Document>();
        /// <summary>
        /// 输出文档
        /// </summary>
        public Dictionary<string, OutDocument> OutDocuments { get; set; } = new Dictionary<string, OutDocument>();
        #endregion
        /// <summary>
        /// Property initializers run before this body, so mode is "edit" on every new instance. Any
        /// value loaded later replaces it.
        /// </summary>
        public DModel()
        {
            mode = "edit";
        }
        /// <summary>
        /// 文件保存目录，初始化后得到使用附件路径
        /// </summary>
        public string BuildFilePath { get; set; }
        /// <summary>
        /// 文件保存名称
        /// </summary>
        public string BuildFileName { get; set; }
        /// <summary>
        /// 最后一次生成时间
        /// </summary>
        public DateTime 最后一次生成时间 { get; set; }
        /// <summary>
        /// 最后一次标书位置
        /// </summary>
        public string 最后一次标书位置 { get; set; }
        /// <summary>
        /// 最后一次未加密的标书位置
        /// </summary>
        public string 最后一次未加密标书文件路径 { get; set; }
        /// <summary>
        /// 招标文件集哈希
        /// </summary>
        public string 招标文件集哈希 { get; set; }
    }
}
