/*
 * Fills one QYK企业 from a Shen_BRIRALINInfo download in a fixed order. The company's identity comes
 * from CorpInfo when that reply is present. Each section then goes through its parser, the active
 * professional staff are added as project managers, and the safety certificates and the
 * legal-person list come last. An absent or empty company reply is not an error here: the company
 * simply keeps unset identity fields.
 */
using System.Collections.Generic;
using System.Linq;
using TORVIVO.CompanyPkg;
using TORVIVO.Framework;

namespace TORVIVO.Bidder.RenvoRio
{
    public partial class IxbeVan_BRIRALINUtilHelper
    {
        /// <summary>
        /// Builds the company (QYK企业) from one provincial-library download: the company itself from CorpInfo
        /// (its "data" is the company, or a list whose first item is), then each section through its parser.
        /// </summary>
        public QYK企业 InitQYKQYInfo(Shen_BRIRALINInfo briralinInfo)
        {
            var 企业信息 = new QYK企业();
            // With no CorpInfo the whole identity block is skipped and no exception is raised.
            if (!string.IsNullOrEmpty(briralinInfo.CorpInfo))
            {
                dynamic corp = JsonHelper.DeserializeObject<dynamic>(briralinInfo.CorpInfo)["data"];
                // A list keeps its first row and an empty list becomes null, so {"data":[]} skips
                // the identity block instead of throwing.
                if (corp is Newtonsoft.Json.Linq.JArray) corp = corp.Count > 0 ? corp[0] : null;
                if (corp != null)
                {
                    // A missing key yields null, which ?? turns into "", so each field ends as
                    // text; the PID also becomes 企业ID.
                    企业信息.唯一标识 = $"{corp["PID"] ?? ""}";
                    企业信息.企业ID = 企业信息.唯一标识;
                    企业信息.企业名称 = $"{corp["LEGAL_NAME"] ?? ""}";
                    企业信息.统一社会信用代码 = $"{corp["LEGAL_CODE"] ?? ""}";
                    // 组织机构代码 is not read from the reply but copied from the credit code.
                    企业信息.组织机构代码 = 企业信息.统一社会信用代码;
                }
            }
            // The name is captured once, so the section parsers and each person added below get
            // the same company name.
            var 企业名称 = 企业信息.企业名称;

            // 0: construction qualifications, 1: transport-construction qualifications.
            InitZZInfo(企业信息.企业资质, briralinInfo.EnterpriseQualifications, 0);
            InitZZInfo(企业信息.企业资质, briralinInfo.EnterpriseQualifications_jtsg, 1);
            InitBRIRALIN_ZZYQ(企业信息.企业经营资质, briralinInfo.EnterpriseQualifications, 0);
            InitBRIRALIN_ZZYQ(企业信息.企业经营资质, briralinInfo.EnterpriseQualifications_jtsg, 1);
            // Missing financial and certificate lists are replaced by empty ones before parsing.
            企业信息.财务状况 = InitBRIRALIN_CWZK(briralinInfo.FinancialRecords ?? new List<string>());
            企业信息.各类证书列表 = InitBRIRALIN_GLZZYQ(briralinInfo.EnterpriseCertificates ?? new List<string>());
            企业信息.企业信誉 = InitBRIRALIN_QYHJYQ(briralinInfo.Awards ?? new List<string>());
            InitBRIRALIN_QYZJGC(briralinInfo.OngoingProjects, 企业信息.正在施工项目和新承接项目情况);
            // Other materials here come from Attachments; CreditRatings falls back to an empty
            // data page when absent.
            企业信息.其他投标用证明材料 = InitBRIRALIN_GLQTCL(briralinInfo.Attachments ?? new List<string>(), 企业名称,
                briralinInfo.EnterpriseCertificates, briralinInfo.Awards ?? new List<string>(), briralinInfo.CreditRatings ?? "{\"data\":[]}");
            企业信息.授权委托人列表 = InitBRIRALIN_SQWTR(企业名称, briralinInfo.ProfessionalPersonnel, briralinInfo.PersonnelPerformances, null, null,
                briralinInfo.PersonnelQualifications, briralinInfo.PersonnelEducations, briralinInfo.SocialInsuranceCertificates, briralinInfo.PersonnelAwards);
            // The professional staff (active records, read as the 授权委托人 above) are the project managers to pick from.
            foreach (var info in (briralinInfo.ProfessionalPersonnel ?? new List<string>()).Where(p => !string.IsNullOrEmpty(p)))
                foreach (var ry in JsonHelper.DeserializeObject<dynamic>(info)["data"])
                    if (ry["DATA_STATE"] == null || ry["DATA_STATE"].ToString() == "1")
                        企业信息.项目负责人.Add(new QYK人员 { 唯一标识 = $"{ry["PID"] ?? ""}", 姓名 = $"{ry["PERSON_NAME"] ?? ""}", 身份证号 = $"{ry["ID_CARD"] ?? ""}", 所在单位名称 = 企业名称 });
            // This runs after the person loop and receives the company object as filled so far,
            // together with the raw personnel and qualification lists.
            企业信息.安全生产考核合格证列表 = InitBRIRALIN_AQSCKHZ(企业信息, briralinInfo.ProfessionalPersonnel, briralinInfo.PersonnelQualifications);
            企业信息.法人信息列表 = InitBRIRALIN_FY(企业信息);
            return 企业信息;
        }
    }
}
