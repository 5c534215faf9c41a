using System.Collections.Generic;

namespace TORVIVO.Bidder.RenvoRio
{
    /// <summary>
    /// Everything the provincial company library (省库) returns for one company, as the raw JSON replies of its
    /// /client/v1/... endpoints (IxbeVan_BRIRALINWebServiceHelper.GetAllQyInfo): single replies as a string,
    /// paged ones as one string per page (null when the library has no rows). Saved as 企业库\&lt;CANO&gt;.json and
    /// read by IxbeVan_BRIRALINUtilHelper.InitQYKQYInfo.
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
        public List<string> OngoingProjects { get; set; }
        public List<string> FinancialRecords { get; set; }
        public List<string> Attachments { get; set; }
        public List<string> ProfessionalPersonnel { get; set; }
        public List<string> PersonnelQualifications { get; set; }
        public List<string> PersonnelAwards { get; set; }
        public List<string> PersonnelPerformances { get; set; }
        public string CreditRatings { get; set; }
        public List<string> PersonnelEducations { get; set; }
        public List<string> SocialInsuranceCertificates { get; set; }
    }
}
