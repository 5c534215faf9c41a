using System.Collections.Generic;
using TORVIVO.ComnBidderV5;
using TORVIVO.Framework;

namespace TORVIVO.Bidder.GalnoVan
{
    /// <summary>
    /// The model TB.xml is compiled from by RegionIssuanceAtom (Shanghai): the bidder's company lists (units,
    /// qualifications, awards, achievements, other materials), the project staff and leader lists, and the survey/
    /// design fee tables, each row a column-name → value map. The project fields come from 041's
    /// G8ComnDataInterfaceModel, the tenderee and its agent from the tender, 是否联合体 from the project.
    /// </summary>
    public class DataInterfaceModel : G8ComnDataInterfaceModel
    {
        public string 招标人 { get { return DataModel<DModel>.Current.招标人; } }
        public string 招标代理机构 { get { return DataModel<DModel>.Current.ReadValue("招标代理机构"); } }
        public string 是否联合体 { get { return DataModel<DModel>.Current.ReadValue("是否联合体"); } }
        public List<Dictionary<string, string>> 投标单位列表 { get; set; } = new List<Dictionary<string, string>>();
        public List<Dictionary<string, string>> 投标单位资质列表 { get; set; } = new List<Dictionary<string, string>>();
        public List<Dictionary<string, string>> 投标单位奖项列表 { get; set; } = new List<Dictionary<string, string>>();
        public List<Dictionary<string, string>> 投标单位业绩列表 { get; set; } = new List<Dictionary<string, string>>();
        public List<Dictionary<string, string>> 其他资料列表 { get; set; } = new List<Dictionary<string, string>>();
        public List<Dictionary<string, string>> 项目主要人员列表 { get; set; } = new List<Dictionary<string, string>>();
        public List<Dictionary<string, string>> 项目负责人列表 { get; set; } = new List<Dictionary<string, string>>();
        public List<Dictionary<string, string>> 项目负责人获奖列表 { get; set; } = new List<Dictionary<string, string>>();
        public List<Dictionary<string, string>> 项目负责人业绩列表 { get; set; } = new List<Dictionary<string, string>>();
        public List<Dictionary<string, string>> 勘察费投标报价明细表 { get; set; } = new List<Dictionary<string, string>>();
        public List<Dictionary<string, string>> 拟投入勘察设备表 { get; set; } = new List<Dictionary<string, string>>();
        public List<Dictionary<string, string>> 设计费报价明细表 { get; set; } = new List<Dictionary<string, string>>();
        public List<Dictionary<string, string>> 项目分项投资估算表 { get; set; } = new List<Dictionary<string, string>>();
    }
}
