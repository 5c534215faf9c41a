/*
 * Page models for the pick dialogs over the company library's record lists. Single-list models
 * derive from WpfBRIRALINCheckedAndLinkPageModel<T> and only forward their G7BRIRALINCollection to
 * the base; the single-choice ones then set IsMultiSelect to false. Multi-list models derive from
 * WpfPageModel and wrap each list they receive in its own BRIRALINListPageModel<T>, exposed
 * through a get-only property a view can bind to. No model here reads or writes the records
 * itself; whatever ticking the pages offer comes from the base class.
 */
using TORVIVO.Framework;

namespace TORVIVO.CompanyPkg
{
    /// <summary>
    /// 挑选企业资质
    /// </summary>
    public class 企业资质PageModel : WpfBRIRALINCheckedAndLinkPageModel<QYK企业资质>
    {
        /// <summary>
        /// The caller's collection reference goes to the base as it is; this class copies nothing
        /// and adds no members.
        /// </summary>
        public 企业资质PageModel(G7BRIRALINCollection<QYK企业资质> list) : base(list)
        {
        }
    }

    /// <summary>
    /// 挑选企业经营资质
    /// </summary>
    public class 企业经营资质PageModel : WpfBRIRALINCheckedAndLinkPageModel<QYK企业经营资质>
    {
        /// <summary>
        /// QYK企业经营资质 records; 辽宁投标人基本信息PageModel wraps the same type as one of its ten lists.
        /// </summary>
        public 企业经营资质PageModel(G7BRIRALINCollection<QYK企业经营资质> list) : base(list)
        {
        }
    }

    /// <summary>
    /// 挑选企业业绩
    /// </summary>
    public class 企业业绩PageModel : WpfBRIRALINCheckedAndLinkPageModel<QYK企业业绩>
    {
        public 企业业绩PageModel(G7BRIRALINCollection<QYK企业业绩> list) : base(list)
        {
        }
    }

    /// <summary>
    /// 挑选项目总负责人（施工总承包项目经理）及其业绩
    /// </summary>
    public class 项目总负责人业绩PageModel : WpfBRIRALINCheckedAndLinkPageModel<QYK人员>
    {
        /// <summary>
        /// Same QYK人员 element type as several models below; only the class tells them apart.
        /// </summary>
        public 项目总负责人业绩PageModel(G7BRIRALINCollection<QYK人员> list) : base(list)
        {
        }
    }

    /// <summary>
    /// 挑选近年财务状况
    /// </summary>
    public class 财务状况PageModel : WpfBRIRALINCheckedAndLinkPageModel<QYK企业财务状况>
    {
        public 财务状况PageModel(G7BRIRALINCollection<QYK企业财务状况> list) : base(list)
        {
        }
    }

    /// <summary>
    /// 挑选企业信誉
    /// </summary>
    public class 企业信誉PageModel : WpfBRIRALINCheckedAndLinkPageModel<QYK企业信誉>
    {
        public 企业信誉PageModel(G7BRIRALINCollection<QYK企业信誉> list) : base(list)
        {
        }
    }

    /// <summary>
    /// 挑选诉讼及仲裁情况
    /// </summary>
    public class 诉讼仲裁PageModel : WpfBRIRALINCheckedAndLinkPageModel<QYK企业诉讼仲裁>
    {
        public 诉讼仲裁PageModel(G7BRIRALINCollection<QYK企业诉讼仲裁> list) : base(list)
        {
        }
    }

    /// <summary>
    /// 挑选正在施工的和新承接的项目情况
    /// </summary>
    public class 正在施工项目和新承接项目情况PageModel : WpfBRIRALINCheckedAndLinkPageModel<QYK正在施工项目和新承接项目情况>
    {
        public 正在施工项目和新承接项目情况PageModel(G7BRIRALINCollection<QYK正在施工项目和新承接项目情况> list) : base(list)
        {
        }
    }

    /// <summary>
    /// 挑选项目负责人（项目经理）
    /// </summary>
    public class 项目负责人PageModel : WpfBRIRALINCheckedAndLinkPageModel<QYK人员>
    {
        /// <summary>
        /// Multi-choice counterpart of 单选项目负责人PageModel over the same QYK人员 records; it leaves
        /// IsMultiSelect as the base sets it.
        /// </summary>
        public 项目负责人PageModel(G7BRIRALINCollection<QYK人员> list) : base(list)
        {
        }
    }

    /// <summary>
    /// 挑选项目负责人（只能选一人）
    /// </summary>
    public class 单选项目负责人PageModel : WpfBRIRALINCheckedAndLinkPageModel<QYK人员>
    {
        /// <summary>
        /// The base constructor runs first, so any setup it does sees the base's own IsMultiSelect
        /// value; the false assigned next is what the page holds afterwards.
        /// </summary>
        public 单选项目负责人PageModel(G7BRIRALINCollection<QYK人员> list) : base(list)
        {
            IsMultiSelect = false;
        }
    }

    /// <summary>
    /// 挑选项目管理机构人员
    /// </summary>
    public class 项目管理人员PageModel : WpfBRIRALINCheckedAndLinkPageModel<QYK人员>
    {
        public 项目管理人员PageModel(G7BRIRALINCollection<QYK人员> list) : base(list)
        {
        }
    }

    /// <summary>
    /// 挑选企业其他各类证书
    /// </summary>
    public class 企业其他各类证书信息PageModel : WpfBRIRALINCheckedAndLinkPageModel<QYK各类证书>
    {
        public 企业其他各类证书信息PageModel(G7BRIRALINCollection<QYK各类证书> list) : base(list)
        {
        }
    }

    /// <summary>
    /// 挑选安全生产考核合格证
    /// </summary>
    public class 安全生产考核合格证信息PageModel : WpfBRIRALINCheckedAndLinkPageModel<QYK安全生产考核合格证>
    {
        public 安全生产考核合格证信息PageModel(G7BRIRALINCollection<QYK安全生产考核合格证> list) : base(list)
        {
        }
    }

    /// <summary>
    /// 挑选其他投标用证明材料
    /// </summary>
    public class 其他投标用证明材料PageModel : WpfBRIRALINCheckedAndLinkPageModel<QYK其他投标用证明材料>
    {
        public 其他投标用证明材料PageModel(G7BRIRALINCollection<QYK其他投标用证明材料> list) : base(list)
        {
        }
    }

    /// <summary>
    /// 挑选授权委托人信息
    /// </summary>
    public class 授权委托人信息PageModel : WpfBRIRALINCheckedAndLinkPageModel<QYK授权委托人>
    {
        public 授权委托人信息PageModel(G7BRIRALINCollection<QYK授权委托人> list) : base(list)
        {
        }
    }

    /// <summary>
    /// 挑选授权委托人
    /// </summary>
    public class 授权委托人PageModel : WpfBRIRALINCheckedAndLinkPageModel<QYK人员>
    {
        /// <summary>
        /// 授权委托人 here is a QYK人员 list, while 授权委托人信息PageModel above uses QYK授权委托人 records.
        /// </summary>
        public 授权委托人PageModel(G7BRIRALINCollection<QYK人员> list) : base(list)
        {
        }
    }

    /// <summary>
    /// 挑选项目负责人（只能选一人）
    /// </summary>
    public class 项目负责人单选PageModel : WpfBRIRALINCheckedAndLinkPageModel<QYK人员>
    {
        /// <summary>
        /// Its constructor matches 单选项目负责人PageModel's line for line; the two differ only as types.
        /// </summary>
        public 项目负责人单选PageModel(G7BRIRALINCollection<QYK人员> list) : base(list)
        {
            IsMultiSelect = false;
        }
    }

    /// <summary>
    /// 挑选项目总负责人（只能选一人）
    /// </summary>
    public class 项目总负责人单选PageModel : WpfBRIRALINCheckedAndLinkPageModel<QYK人员>
    {
        /// <summary>
        /// Same single-choice setup over QYK人员 as the two models above.
        /// </summary>
        public 项目总负责人单选PageModel(G7BRIRALINCollection<QYK人员> list) : base(list)
        {
            IsMultiSelect = false;
        }
    }

    /// <summary>
    /// 挑选法定代表人附件
    /// </summary>
    public class 法定代表人附件PageModel : WpfBRIRALINCheckedAndLinkPageModel<QYK其他投标用证明材料>
    {
        /// <summary>
        /// Uses QYK其他投标用证明材料 records, as 其他投标用证明材料PageModel does, not person records.
        /// </summary>
        public 法定代表人附件PageModel(G7BRIRALINCollection<QYK其他投标用证明材料> list) : base(list)
        {
        }
    }

    /// <summary>
    /// 挑选企业信誉（盐城）
    /// </summary>
    public class 盐城企业信誉PageModel : WpfBRIRALINCheckedAndLinkPageModel<QYK企业信誉>
    {
        /// <summary>
        /// Same element type and body as 企业信誉PageModel.
        /// </summary>
        public 盐城企业信誉PageModel(G7BRIRALINCollection<QYK企业信誉> list) : base(list)
        {
        }
    }

    /// <summary>
    /// 挑选工程获奖
    /// </summary>
    public class 工程获奖PageModel : WpfBRIRALINCheckedAndLinkPageModel<QYK企业工程获奖>
    {
        public 工程获奖PageModel(G7BRIRALINCollection<QYK企业工程获奖> list) : base(list)
        {
        }
    }

    /// <summary>
    /// 挑选荣誉表彰
    /// </summary>
    public class 荣誉表彰PageModel : WpfBRIRALINCheckedAndLinkPageModel<QYK荣誉表彰>
    {
        /// <summary>
        /// QYK荣誉表彰 records, also the seventh list of 辽宁投标人基本信息PageModel.
        /// </summary>
        public 荣誉表彰PageModel(G7BRIRALINCollection<QYK荣誉表彰> list) : base(list)
        {
        }
    }

    /// <summary>
    /// 多个列表的挑选页面中的一个列表
    /// </summary>
    public class BRIRALINListPageModel<T> : WpfBRIRALINCheckedAndLinkPageModel<T> where T : BRIRALINModel
    {
        /// <summary>
        /// Adds nothing to its base. The multi-list models below build one per list so that each
        /// list keeps its own page model, and T must derive from BRIRALINModel.
        /// </summary>
        public BRIRALINListPageModel(G7BRIRALINCollection<T> list) : base(list)
        {
        }
    }

    /// <summary>
    /// 挑选项目负责人及其他管理人员：每个列表各自勾选
    /// </summary>
    public class 项目负责人及其他管理人员PageModel : WpfPageModel
    {
        /// <summary>
        /// Each list gets its own BRIRALINListPageModel, so the two keep separate page state. A
        /// caller that passes the same collection twice gets two page models over one set of
        /// records.
        /// </summary>
        public 项目负责人及其他管理人员PageModel(G7BRIRALINCollection<QYK人员> 项目负责人, G7BRIRALINCollection<QYK人员> 项目管理人员)
        {
            项目负责人List = new BRIRALINListPageModel<QYK人员>(项目负责人);
            项目管理人员List = new BRIRALINListPageModel<QYK人员>(项目管理人员);
        }

        /// <summary>
        /// Assigned once in the constructor and never replaced, so a view can bind to it without
        /// change notification.
        /// </summary>
        public BRIRALINListPageModel<QYK人员> 项目负责人List { get; private set; }

        public BRIRALINListPageModel<QYK人员> 项目管理人员List { get; private set; }
    }

    /// <summary>
    /// 挑选项目负责人及其他管理人员（勾选人员时其业绩一并勾选）：每个列表各自勾选
    /// </summary>
    public class 项目负责人及其他管理人员含业绩PageModel : WpfPageModel
    {
        /// <summary>
        /// Its constructor matches 项目负责人及其他管理人员PageModel's line for line; the two differ only as
        /// types.
        /// </summary>
        public 项目负责人及其他管理人员含业绩PageModel(G7BRIRALINCollection<QYK人员> 项目负责人, G7BRIRALINCollection<QYK人员> 项目管理人员)
        {
            项目负责人List = new BRIRALINListPageModel<QYK人员>(项目负责人);
            项目管理人员List = new BRIRALINListPageModel<QYK人员>(项目管理人员);
        }

        public BRIRALINListPageModel<QYK人员> 项目负责人List { get; private set; }

        public BRIRALINListPageModel<QYK人员> 项目管理人员List { get; private set; }
    }

    /// <summary>
    /// 挑选施工总承包相关人员：每个列表各自勾选
    /// </summary>
    public class 施工总承包相关人员PageModel : WpfPageModel
    {
        /// <summary>
        /// All five parameters are QYK人员 lists, so arguments passed in the wrong order still
        /// compile and land in the wrong property. The order must match the property each one
        /// feeds.
        /// </summary>
        public 施工总承包相关人员PageModel(G7BRIRALINCollection<QYK人员> 施工总承包项目经理, G7BRIRALINCollection<QYK人员> 设计负责人, G7BRIRALINCollection<QYK人员> 设计成员, G7BRIRALINCollection<QYK人员> 施工负责人, G7BRIRALINCollection<QYK人员> 施工成员)
        {
            // The five wrappers are built in parameter order; none depends on another, so their
            // order has no effect.
            施工总承包项目经理List = new BRIRALINListPageModel<QYK人员>(施工总承包项目经理);
            设计负责人List = new BRIRALINListPageModel<QYK人员>(设计负责人);
            设计成员List = new BRIRALINListPageModel<QYK人员>(设计成员);
            施工负责人List = new BRIRALINListPageModel<QYK人员>(施工负责人);
            施工成员List = new BRIRALINListPageModel<QYK人员>(施工成员);
        }

        /// <summary>
        /// The five List properties are set only in the constructor, one per parameter with the
        /// same name stem.
        /// </summary>
        public BRIRALINListPageModel<QYK人员> 施工总承包项目经理List { get; private set; }

        public BRIRALINListPageModel<QYK人员> 设计负责人List { get; private set; }

        public BRIRALINListPageModel<QYK人员> 设计成员List { get; private set; }

        public BRIRALINListPageModel<QYK人员> 施工负责人List { get; private set; }

        public BRIRALINListPageModel<QYK人员> 施工成员List { get; private set; }
    }

    /// <summary>
    /// 挑选项目负责人及项目总工：每个列表各自勾选
    /// </summary>
    public class 项目负责人项目总工PageModel : WpfPageModel
    {
        /// <summary>
        /// Both parameters are QYK人员 lists, so swapping 项目负责人 and 项目总工 still compiles.
        /// </summary>
        public 项目负责人项目总工PageModel(G7BRIRALINCollection<QYK人员> 项目负责人, G7BRIRALINCollection<QYK人员> 项目总工)
        {
            项目负责人List = new BRIRALINListPageModel<QYK人员>(项目负责人);
            项目总工List = new BRIRALINListPageModel<QYK人员>(项目总工);
        }

        public BRIRALINListPageModel<QYK人员> 项目负责人List { get; private set; }

        public BRIRALINListPageModel<QYK人员> 项目总工List { get; private set; }
    }

    /// <summary>
    /// 挑选法定代表人及授权委托人（各选一人）：每个列表各自勾选
    /// </summary>
    public class 法定代表人及授权委托人PageModel : WpfPageModel
    {
        /// <summary>
        /// 法定代表人 takes QYK其他投标用证明材料 records, not QYK人员, while 授权委托人 takes QYK人员.
        /// </summary>
        public 法定代表人及授权委托人PageModel(G7BRIRALINCollection<QYK其他投标用证明材料> 法定代表人, G7BRIRALINCollection<QYK人员> 授权委托人)
        {
            // The object initializer sets IsMultiSelect after the BRIRALINListPageModel
            // constructor returns, which makes each of these two lists single-choice. Other uses
            // of BRIRALINListPageModel keep whatever the base sets.
            法定代表人List = new BRIRALINListPageModel<QYK其他投标用证明材料>(法定代表人) { IsMultiSelect = false };
            授权委托人List = new BRIRALINListPageModel<QYK人员>(授权委托人) { IsMultiSelect = false };
        }

        public BRIRALINListPageModel<QYK其他投标用证明材料> 法定代表人List { get; private set; }

        public BRIRALINListPageModel<QYK人员> 授权委托人List { get; private set; }
    }

    /// <summary>
    /// 挑选企业资质及财务状况：每个列表各自勾选
    /// </summary>
    public class 企业资质及财务状况PageModel : WpfPageModel
    {
        /// <summary>
        /// The two element types differ, so a swapped argument is a compile error.
        /// </summary>
        public 企业资质及财务状况PageModel(G7BRIRALINCollection<QYK企业资质> 企业资质, G7BRIRALINCollection<QYK企业财务状况> 财务状况)
        {
            企业资质List = new BRIRALINListPageModel<QYK企业资质>(企业资质);
            财务状况List = new BRIRALINListPageModel<QYK企业财务状况>(财务状况);
        }

        /// <summary>
        /// Both properties are get-only outside the class; a view reaches each list's own page
        /// model through them.
        /// </summary>
        public BRIRALINListPageModel<QYK企业资质> 企业资质List { get; private set; }

        public BRIRALINListPageModel<QYK企业财务状况> 财务状况List { get; private set; }
    }

    /// <summary>
    /// 挑选投标人基本信息（辽宁）：每个列表各自勾选
    /// </summary>
    public class 辽宁投标人基本信息PageModel : WpfPageModel
    {
        /// <summary>
        /// Ten lists of ten distinct element types, each wrapped one to one in the same order as
        /// the parameters. Because no two types match, a misplaced argument is a compile error
        /// rather than a silent swap.
        /// </summary>
        public 辽宁投标人基本信息PageModel(G7BRIRALINCollection<QYK附件> 基本证件, G7BRIRALINCollection<QYK企业资质> 企业资质, G7BRIRALINCollection<QYK企业经营资质> 企业经营资质, G7BRIRALINCollection<QYK安全生产考核合格证> 安全生产考核合格证, G7BRIRALINCollection<QYK企业管理体系认证> 管理体系认证, G7BRIRALINCollection<QYK企业工程获奖> 工程获奖, G7BRIRALINCollection<QYK荣誉表彰> 荣誉表彰, G7BRIRALINCollection<QYK企业诉讼> 企业诉讼, G7BRIRALINCollection<QYK企业仲裁> 企业仲裁, G7BRIRALINCollection<QYK企业其他材料> 企业其他材料)
        {
            基本证件List = new BRIRALINListPageModel<QYK附件>(基本证件);
            企业资质List = new BRIRALINListPageModel<QYK企业资质>(企业资质);
            企业经营资质List = new BRIRALINListPageModel<QYK企业经营资质>(企业经营资质);
            安全生产考核合格证List = new BRIRALINListPageModel<QYK安全生产考核合格证>(安全生产考核合格证);
            管理体系认证List = new BRIRALINListPageModel<QYK企业管理体系认证>(管理体系认证);
            工程获奖List = new BRIRALINListPageModel<QYK企业工程获奖>(工程获奖);
            荣誉表彰List = new BRIRALINListPageModel<QYK荣誉表彰>(荣誉表彰);
            企业诉讼List = new BRIRALINListPageModel<QYK企业诉讼>(企业诉讼);
            企业仲裁List = new BRIRALINListPageModel<QYK企业仲裁>(企业仲裁);
            企业其他材料List = new BRIRALINListPageModel<QYK企业其他材料>(企业其他材料);
        }

        /// <summary>
        /// Set once in the constructor, like every List property of this class.
        /// </summary>
        public BRIRALINListPageModel<QYK附件> 基本证件List { get; private set; }

        public BRIRALINListPageModel<QYK企业资质> 企业资质List { get; private set; }

        public BRIRALINListPageModel<QYK企业经营资质> 企业经营资质List { get; private set; }

        public BRIRALINListPageModel<QYK安全生产考核合格证> 安全生产考核合格证List { get; private set; }

        public BRIRALINListPageModel<QYK企业管理体系认证> 管理体系认证List { get; private set; }

        public BRIRALINListPageModel<QYK企业工程获奖> 工程获奖List { get; private set; }

        public BRIRALINListPageModel<QYK荣誉表彰> 荣誉表彰List { get; private set; }

        public BRIRALINListPageModel<QYK企业诉讼> 企业诉讼List { get; private set; }

        public BRIRALINListPageModel<QYK企业仲裁> 企业仲裁List { get; private set; }

        public BRIRALINListPageModel<QYK企业其他材料> 企业其他材料List { get; private set; }
    }

    /// <summary>
    /// 挑选项目管理机构人员（辽宁）：每个列表各自勾选
    /// </summary>
    public class 辽宁项目管理机构人员PageModel : WpfPageModel
    {
        /// <summary>
        /// Same shape as 项目负责人及其他管理人员PageModel: two QYK人员 lists, each in its own page model.
        /// </summary>
        public 辽宁项目管理机构人员PageModel(G7BRIRALINCollection<QYK人员> 项目负责人, G7BRIRALINCollection<QYK人员> 项目管理人员)
        {
            项目负责人List = new BRIRALINListPageModel<QYK人员>(项目负责人);
            项目管理人员List = new BRIRALINListPageModel<QYK人员>(项目管理人员);
        }

        public BRIRALINListPageModel<QYK人员> 项目负责人List { get; private set; }

        public BRIRALINListPageModel<QYK人员> 项目管理人员List { get; private set; }
    }

    /// <summary>
    /// 挑选总承包项目管理机构人员（辽宁）：每个列表各自勾选
    /// </summary>
    public class 辽宁总承包项目管理机构人员PageModel : WpfPageModel
    {
        /// <summary>
        /// Five QYK人员 lists, including a 采购负责人 list that 施工总承包相关人员PageModel lacks. As there, the
        /// compiler does not check the argument order.
        /// </summary>
        public 辽宁总承包项目管理机构人员PageModel(G7BRIRALINCollection<QYK人员> 项目负责人, G7BRIRALINCollection<QYK人员> 设计负责人, G7BRIRALINCollection<QYK人员> 施工负责人, G7BRIRALINCollection<QYK人员> 采购负责人, G7BRIRALINCollection<QYK人员> 项目管理人员)
        {
            项目负责人List = new BRIRALINListPageModel<QYK人员>(项目负责人);
            设计负责人List = new BRIRALINListPageModel<QYK人员>(设计负责人);
            施工负责人List = new BRIRALINListPageModel<QYK人员>(施工负责人);
            采购负责人List = new BRIRALINListPageModel<QYK人员>(采购负责人);
            项目管理人员List = new BRIRALINListPageModel<QYK人员>(项目管理人员);
        }

        public BRIRALINListPageModel<QYK人员> 项目负责人List { get; private set; }

        public BRIRALINListPageModel<QYK人员> 设计负责人List { get; private set; }

        public BRIRALINListPageModel<QYK人员> 施工负责人List { get; private set; }

        public BRIRALINListPageModel<QYK人员> 采购负责人List { get; private set; }

        /// <summary>
        /// Like the other four, never reassigned after the constructor.
        /// </summary>
        public BRIRALINListPageModel<QYK人员> 项目管理人员List { get; private set; }
    }
}
