using System.Collections.Generic;

namespace TORVIVO.Bidder.AlroRex
{
    /// <summary>
    /// The company library's answers as BRIRALINWebServiceHelper.GetAllQyInfo gathers them (each the JSON text of
    /// one /api/outside/... call; the person lists keyed by ID number). Saved as 企业库/&lt;CANO&gt;.json.
    /// </summary>
    public class BRIRALINInfos
    {
        public string CorpInfo { get; set; }
        public string EnterpriseQualifications { get; set; }
        public string EnterpriseCertificates { get; set; }
        public string EnterpriseRegistration { get; set; }
        public string EnterpriseInConstruction { get; set; }
        public string EnterpriseOtherInfos { get; set; }
        public string EnterprisePerformances { get; set; }
        public string EnterpriseLitigations { get; set; }
        public string PersonnelDuty { get; set; }
        public string ProfessionalPersonnel { get; set; }
        public string Honor { get; set; }
        public Dictionary<string, string> PersonnelTechnicalTitle { get; set; } = new Dictionary<string, string>();
        public Dictionary<string, string> PersonnelQualifications { get; set; } = new Dictionary<string, string>();
        public Dictionary<string, string> PersonnelPracticingQualification { get; set; } = new Dictionary<string, string>();
        public Dictionary<string, string> PersonnelHonor { get; set; } = new Dictionary<string, string>();
        public Dictionary<string, string> PersonnelInsurance { get; set; } = new Dictionary<string, string>();
        public Dictionary<string, string> PersonnelSpecialQualification { get; set; } = new Dictionary<string, string>();
    }

    public partial class BRIRALINUtilHelper
    {
        /// <summary>
        /// Builds the company from the library's answers with this class's parsers: 经营资质/安全生产许可/管理体系认证
        /// from the qualifications answer, 工程获奖 from the award answer, 财务状况 from the annual-report answer,
        /// 诉讼 and 仲裁 from the litigation answer, 其他材料, 荣誉表彰, and the position tree into the model.
        /// The name and credit code come from the company answer's data (corpname, legalcode).
        /// </summary>
        public TORVIVO.CompanyPkg.QYK企业 InitQYKQYInfo(BRIRALINInfos briralinInfo)
        {
            var qyInfo = new TORVIVO.CompanyPkg.QYK企业();
            if (!string.IsNullOrEmpty(briralinInfo.CorpInfo))
            {
                dynamic corp = GetdataFromInfos(briralinInfo.CorpInfo, "data");
                if (corp != null)
                {
                    qyInfo.企业名称 = corp["corpname"] == null ? "" : corp["corpname"].ToString();
                    qyInfo.统一社会信用代码 = corp["legalcode"] == null ? "" : corp["legalcode"].ToString();
                    qyInfo.企业库标题 = qyInfo.企业名称;
                }
            }
            if (!string.IsNullOrEmpty(briralinInfo.EnterpriseQualifications))
            {
                init_ZZXKZSInfo(qyInfo, briralinInfo.EnterpriseQualifications);
                init_AQSCXKInfo(qyInfo, briralinInfo.EnterpriseQualifications);
                init_GLTXRZ(qyInfo, briralinInfo.EnterpriseQualifications);
            }
            if (!string.IsNullOrEmpty(briralinInfo.EnterpriseCertificates)) init_GCHJ(qyInfo, briralinInfo.EnterpriseCertificates);
            if (!string.IsNullOrEmpty(briralinInfo.EnterpriseRegistration)) init_CWXX(qyInfo, briralinInfo.EnterpriseRegistration);
            if (!string.IsNullOrEmpty(briralinInfo.EnterpriseLitigations))
            {
                init_QYSS(qyInfo, briralinInfo.EnterpriseLitigations);
                init_QYZC(qyInfo, briralinInfo.EnterpriseLitigations);
            }
            if (!string.IsNullOrEmpty(briralinInfo.EnterpriseOtherInfos)) init_QYQTCL(qyInfo, briralinInfo.EnterpriseOtherInfos);
            if (!string.IsNullOrEmpty(briralinInfo.Honor)) qyInfo.荣誉表彰.AddRange(init_Honor(briralinInfo.Honor));
            if (!string.IsNullOrEmpty(briralinInfo.PersonnelDuty)) init_RYZW(briralinInfo);
            return qyInfo;
        }
    }
}
