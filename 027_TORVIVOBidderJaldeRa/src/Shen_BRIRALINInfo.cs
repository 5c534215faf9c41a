using System.Collections.Generic;

namespace TORVIVO.Bidder.JaldeRa
{
    /// <summary>
    /// What this region's company library (省库) returns for one company (IxbeVan_BRIRALINWebServiceHelper.GetAllQyInfo):
    /// the provincial set of 021 (parsed by its IxbeVan_BRIRALINUtilHelper.InitQYKQYInfo) plus the traffic and water
    /// lists this region asks for, kept in the saved 企业库\&lt;CANO&gt;.json.
    /// </summary>
    public class Shen_BRIRALINInfo : RenvoRio.Shen_BRIRALINInfo
    {
        public List<string> EnterpriseQualifications_jtjl { get; set; }
        public List<string> EnterpriseQualifications_jtkcsj { get; set; }
        public List<string> EnterpriseQualifications_jtsyjc { get; set; }
        public List<string> EnterpriseQualifications_jtclcg { get; set; }
        public List<string> EnterpriseQualifications_jtgcsj { get; set; }
        public List<string> EnterpriseQualifications_jtglyh { get; set; }
        public List<string> EnterpriseQualifications_jtzxfw { get; set; }
        public List<string> EnterprisePerformances_jt { get; set; }
        public List<string> EnterprisePerformances_sl { get; set; }
        public List<string> OngoingProjects_jt { get; set; }
        public List<string> OngoingProjects_sl { get; set; }
        public List<string> PersonnelPerformances_jt { get; set; }
        public List<string> PersonnelPerformances_sl { get; set; }
    }
}
