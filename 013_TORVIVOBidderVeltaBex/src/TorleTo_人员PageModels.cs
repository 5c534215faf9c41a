using TORVIVO.CompanyPkg;

namespace TORVIVO.Bidder.VeltaBex
{
    /// <summary>
    /// 挑选项目管理机构组成人员 (shown by CompanyPkg's 项目管理人员 view). Ticking a person loads his achievements and
    /// certificates through TorleTo_BRIRALINWebServiceHelper.RY_PropertyChangedEventHandler, registered by ModuleBidder.
    /// </summary>
    public class TorleTo_项目管理人员PageModel : 项目管理人员PageModel
    {
        public TorleTo_项目管理人员PageModel(G7BRIRALINCollection<QYK人员> list) : base(list)
        {
        }
    }

    /// <summary>挑选项目主要人员 (the same list view as 项目管理人员).</summary>
    public class TorleTo_项目主要人员PageModel : 项目管理人员PageModel
    {
        public TorleTo_项目主要人员PageModel(G7BRIRALINCollection<QYK人员> list) : base(list)
        {
        }
    }
}
