/*
 * Fills one QYK企业 from a Shen_BRIRALINInfo download in a fixed order. The company's identity comes
 * first, from CorpInfo, inside a guard that turns any failure into a single wrapped exception.
 * Each section list then goes through its parser into the same object, and AddInfo runs last. Most
 * missing section lists are replaced by empty lists before parsing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TORVIVO.CompanyPkg;
using TORVIVO.Framework;

namespace TORVIVO.Bidder.ValreDex
{
    public partial class IxbeVan_BRIRALINUtilHelper
    {
        /// <summary>
        /// Builds the company from the provincial library's answers: the legal entity (CorpInfo: PID, LEGAL_NAME,
        /// LEGAL_CODE of the first "data" row) and then each section through its parser; the certificate list
        /// (各类证书列表) is rebuilt last from the sections (AddInfo).
        /// </summary>
        public QYK企业 InitQYKQYInfo(Shen_BRIRALINInfo briralinInfo)
        {
            var 企业信息 = new QYK企业();
            try
            {
                // Reads the "data" member of the company reply; any parse or lookup error here
                // lands in the catch below and is rethrown with the prefix 初始化企业信息失败：.
                dynamic corp = JsonHelper.DeserializeObject<dynamic>(briralinInfo.CorpInfo)["data"];
                // A list reply keeps only its first row and an empty list becomes null, so
                // {"data":[]} leads to the exception on the next line and no company without rows
                // gets past this block.
                if (corp is Newtonsoft.Json.Linq.JArray) corp = corp.Count > 0 ? corp[0] : null;
                if (corp == null) throw new Exception("企业库未返回企业基本信息");
                // A missing key gives an empty string rather than a null field, and the PID also
                // serves as 企业ID.
                企业信息.唯一标识 = corp["PID"] == null ? "" : corp["PID"].ToString();
                企业信息.企业ID = 企业信息.唯一标识;
                企业信息.企业名称 = corp["LEGAL_NAME"] == null ? "" : corp["LEGAL_NAME"].ToString();
                企业信息.企业库标题 = 企业信息.企业名称;
                企业信息.统一社会信用代码 = corp["LEGAL_CODE"] == null ? "" : corp["LEGAL_CODE"].ToString();
                // DanWeiGuid takes the same PID before any section is parsed.
                DanWeiGuid = 企业信息.唯一标识;
            }
            catch (Exception ex)
            {
                // The inner exception is kept as the cause; an empty company reply ends up with
                // the message 初始化企业信息失败：企业库未返回企业基本信息.
                throw new Exception("初始化企业信息失败：" + ex.Message, ex);
            }

            // Both qualification sets go into the same collections and are told apart by the last
            // argument: 0 for EnterpriseQualifications, 1 for the _jtsg list.
            InitZZInfo(企业信息.企业资质, briralinInfo.EnterpriseQualifications, 0);
            InitZZInfo(企业信息.企业资质, briralinInfo.EnterpriseQualifications_jtsg, 1);
            InitBRIRALIN_ZZYQ(企业信息.企业经营资质, briralinInfo.EnterpriseQualifications, 0);
            InitBRIRALIN_ZZYQ(企业信息.企业经营资质, briralinInfo.EnterpriseQualifications_jtsg, 1);
            企业信息.各类证书 = InitBRIRALIN_GLZZYQ(briralinInfo.EnterpriseCertificates ?? new List<string>());
            企业信息.企业信誉 = InitBRIRALIN_QYHJYQ(briralinInfo.Awards ?? new List<string>());
            InitBRIRALIN_QYZJGC(briralinInfo.OngoingProjects ?? new List<string>(), 企业信息.正在施工项目和新承接项目情况);
            InitBRIRALIN_QYZJGC(briralinInfo.OngoingProjects_sl ?? new List<string>(), 企业信息.正在施工项目和新承接项目情况);
            // CreditRatings falls back to an empty data page so a company without ratings still
            // parses; EnterpriseCertificates feeds both 各类证书 and this list.
            企业信息.其他投标用证明材料 = InitBRIRALIN_GLQTCL(briralinInfo.EnterprisePerformances ?? new List<string>(), 企业信息.企业名称,
                briralinInfo.EnterpriseCertificates ?? new List<string>(), briralinInfo.Rewards ?? new List<string>(), briralinInfo.CreditRatings ?? "{\"data\":[]}");
            企业信息.授权委托人列表 = InitBRIRALIN_SQWTR(企业信息.企业名称, briralinInfo.ProfessionalPersonnel, briralinInfo.PersonnelPerformances, null, null,
                briralinInfo.PersonnelQualifications, briralinInfo.PersonnelEducations, briralinInfo.SocialInsuranceCertificates, briralinInfo.PersonnelAwards);
            企业信息.安全生产考核合格证列表 = InitBRIRALIN_AQSCKHZ(企业信息, briralinInfo.ProfessionalPersonnel, briralinInfo.PersonnelQualifications);
            企业信息.法人信息列表 = InitBRIRALIN_FY(企业信息);
            // AddInfo runs after every section is filled, since it rebuilds the certificate list
            // from them.
            AddInfo(企业信息);
            return 企业信息;
        }
    }
}
