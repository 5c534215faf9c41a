using System.Collections.Generic;

namespace TORVIVO.Bidder.ValreDex
{
    /// <summary>
    /// One company as the provincial library (省库) returns it (IxbeVan_BRIRALINWebServiceHelper.GetAllQyInfo): each
    /// member is the raw JSON of one endpoint, a single page ({"data": ...}) or every page of a paged list (null when the
    /// list is empty). Saved as 企业库\&lt;CANO&gt;.json and parsed by IxbeVan_BRIRALINUtilHelper.InitQYKQYInfo.
    /// </summary>
    public class Shen_BRIRALINInfo
    {
        public string CorpInfo { get; set; }
        public string PersonnelCompositions { get; set; }
        public List<string> BankInfos { get; set; }
        public List<string> EnterpriseQualifications { get; set; }
        public List<string> EnterpriseQualifications_jtsg { get; set; }
        public List<string> EnterpriseCertificates { get; set; }
        public List<string> Awards { get; set; }
        public List<string> EnterprisePerformances { get; set; }
        public List<string> EnterprisePerformances_sl { get; set; }
        public List<string> OngoingProjects { get; set; }
        public List<string> OngoingProjects_sl { get; set; }
        public List<string> FinancialRecords { get; set; }
        public List<string> Attachments { get; set; }
        public List<string> Rewards { get; set; }
        public List<string> ProfessionalPersonnel { get; set; }
        public List<string> PersonnelQualifications { get; set; }
        public List<string> PersonnelAwards { get; set; }
        public List<string> PersonnelPerformances { get; set; }
        public string CreditRatings { get; set; }
        public List<string> PersonnelEducations { get; set; }
        public List<string> SocialInsuranceCertificates { get; set; }
    }
}
