/*
 * Describes the enterprise lookup. The request is a PractitionersBriralinDataCA envelope whose
 * data holds only a social credit code. The reply is BRIRALINData_CA, which gathers one base
 * record with lists of qualifications, staff, finances, performance, subsidiaries, rewards and
 * misbehaviour, plus the plain string list enterpriseNtadpunish. The staff records reuse
 * TitleInformation, EducationInformation, EndowmentInsurance, SocialInsurance and
 * SafetyProduction, and the qualifications reuse EntrepriseQualSubInfo, so edits to those types
 * change this reply too. The AI_ classes at the end hold only strings and bools, and nothing here
 * fills them or links them to the registry types.
 */
using System.Collections.Generic;

namespace TORVIVO.Bidder.PelbeNo
{
    /// <summary>
    /// 请求体
    /// </summary>
    public class PractitionersBriralinDataCA
    {
        public string sourceCode { get; set; }
        public int requestTime { get; set; }
        public string sign { get; set; }
        public DataCA data { get; set; }
    }
    public class DataCA
    {
        /// <summary>
        /// socialCreditCode is the only lookup field, so this body has no paging or filter fields,
        /// unlike the practitioner query bodies.
        /// </summary>
        public string socialCreditCode { get; set; }
    }

    /// <summary>
    /// 返回体
    /// </summary>
    public class BRIRALINData_CA
    {
        /// <summary>
        /// entrepriseBaseInfo is one object while every other member is a list. Any of them left
        /// out of the JSON stays null, so each needs a null check before use.
        /// </summary>
        public EntrepriseBaseInfo entrepriseBaseInfo { get; set; }
        public List<EntrepriseQualInfo> entrepriseQualInfo { get; set; }
        public List<EntreprisePersonInfo> entreprisePersonInfo { get; set; }
        public List<EntrepriseFinancialSituation> entrepriseFinancialSituation { get; set; }
        public List<EnterprisePerformance> enterprisePerformance { get; set; }
        public List<EnterpriseRelationship> enterpriseRelationship { get; set; }
        public List<EnterpriseReward> enterpriseReward { get; set; }
        public List<EnterprisePersonMisbehavior> enterprisePersonMisbehavior { get; set; }
        /// <summary>
        /// Unlike its sibling lists, this one holds bare strings, so any structure inside an entry
        /// is left to the reader to interpret.
        /// </summary>
        public List<string> enterpriseNtadpunish { get; set; }
    }
    public class EntrepriseBaseInfo
    {
        /// <summary>
        /// Base record of the enterprise. Every field is a string or a string list, including
        /// establishmentDate and the safety permit and licence windows, so validity checks must
        /// parse these values first.
        /// </summary>
        public string legalPersonId { get; set; }
        public string legalName { get; set; }
        /// <summary>
        /// 投标人国标代码
        /// </summary>
        public string bidderCodeType { get; set; }
        public string legalCode { get; set; }
        public string threeInOne { get; set; }
        public List<string> mainBusinesses { get; set; }
        public List<string> legalRoles { get; set; }
        public string registerProvince { get; set; }
        public string registerCity { get; set; }
        public string registerRegion { get; set; }
        public string address { get; set; }
        public string legalRepresent { get; set; }
        public string legalType { get; set; }
        public string basicBank { get; set; }
        public string basicBranchBank { get; set; }
        public string basicAccountNo { get; set; }
        public string basicAccountName { get; set; }
        public string legalContact { get; set; }
        public string legalContactPhone { get; set; }
        public string legalEmail { get; set; }
        public string legalContactAddress { get; set; }
        public string loginId { get; set; }
        public string legalStatus { get; set; }
        public string creditRate { get; set; }
        /// <summary>
        /// 身份证-01(傣文首选) 01-身份证 02-台湾居民出入境通行证 03-港澳居民出入境通行证
        /// </summary>
        public string legalPersonCardType { get; set; }
        public string legalPersonCardNum { get; set; }
        public string establishmentDate { get; set; }
        public string safetyPermitStartDate { get; set; }
        public string safetyPermitEndDate { get; set; }
        public string socialCreditCode { get; set; }
        /// <summary>
        /// Enterprise-level records here use AttachmentInfoItem, while the person-level nested
        /// records use AttachmentInfo, so lists of the two cannot be assigned to each other.
        /// </summary>
        public List<AttachmentInfoItem> attachmentInfo { get; set; }
        /// <summary>
        /// 有效
        /// </summary>
        public string validity { get; set; }
        public string licenseEndDate { get; set; }
        public string licenseStartDate { get; set; }
    }
    public class EntrepriseQualInfo
    {
        /// <summary>
        /// 建筑企业施工类资质
        /// </summary>
        public string qualId { get; set; }

        #region 建筑企业施工类资质自定义
        /// <summary>
        /// These fields match those on CorpQua. This type, however, adds qualificationDataStatus
        /// and lacks legalName and legalRepresent, so copying between the two either drops fields
        /// or leaves them unset.
        /// </summary>
        public string enterpriseId { get; set; }

        public string legalCode { get; set; }
        public string enterpriseDataStatus { get; set; }
        public string qualificationDataStatus { get; set; }
        public string socialCreditCode { get; set; }
        #endregion

        /// <summary>
        /// 签发日期
        /// </summary>
        public string issueDate { get; set; }
        /// <summary>
        /// 签发单位
        /// </summary>
        public string issueUnit { get; set; }
        public string qualCertNo { get; set; }
        public string qualCertEndDate { get; set; }
        public string validity { get; set; }
        /// <summary>
        /// 资质分类
        /// 取值：QT26、QT36、QT99
        /// 1. QT26：施工企业资质
        /// 2. QT36：勘察设计企业资质
        /// 3. QT99：工程造价服务企业资质
        /// </summary>
        public string qualCertificateType { get; set; }
        public List<EntrepriseQualSubInfo> entrepriseQualSubInfo { get; set; }
        public List<AttachmentInfoItem> attachmentInfo { get; set; }
    }
    /// <summary>
    /// Registry staff record. Its dates are strings, while BRIRALIN_PractitionersJson uses DateTime for
    /// the same fields, so values cannot be copied across without conversion.
    /// </summary>
    public class EntreprisePersonInfo
    {
        /// <summary>
        /// Compared with BRIRALIN_PractitionersJson, this type has no job, techTitle,
        /// workingExperience, frozenReason or personelMeritsList, so those values cannot be taken
        /// from this reply.
        /// </summary>
        public string personId { get; set; }
        public string personName { get; set; }
        public string idCardType { get; set; }
        public string idCard { get; set; }
        public string sex { get; set; }
        public string regionCode { get; set; }
        public string personPhone { get; set; }
        public string workStartDate { get; set; }
        public string birthdate { get; set; }
        public string personEdu { get; set; }
        public string personStatus { get; set; }
        public List<TitleInformation> titleInformation { get; set; }
        public List<EducationInformation> educationInformation { get; set; }
        public List<EndowmentInsurance> endowmentInsurance { get; set; }
        public List<SocialInsurance> socialInsurance { get; set; }
        public List<SafetyProduction> safetyProduction { get; set; }
        public string keyPerson { get; set; }
        public string onJob { get; set; }
        public string principalPerson { get; set; }
        public string practicePerson { get; set; }
        public string employPerson { get; set; }
        public string otherEmployPerson { get; set; }
        public string otherPerson { get; set; }
    }
    public class EntrepriseFinancialSituation
    {
        /// <summary>
        /// 财务年度
        /// </summary>
        public string financialYear { get; set; }
        /// <summary>
        /// Every money and ratio figure in this record is a string with no unit or scale field
        /// attached. Sums and comparisons need parsing, and empty or null values must be handled
        /// before conversion.
        /// </summary>
        public string financialOverview { get; set; }
        public string dataSource { get; set; }
        public string regCapital { get; set; }
        public string netAssets { get; set; }
        public string totalAssets { get; set; }

        #region 
        /// <summary>
        /// 固定资产
        /// </summary>
        public string fixedAssets { get; set; }
        /// <summary>
        /// 应收账款
        /// </summary>
        public string accruedAssets { get; set; }
        /// <summary>
        /// 应收负债
        /// </summary>
        public string accruedLiabilities { get; set; }
        /// <summary>
        /// 负债总额
        /// </summary>
        public string totalLiability { get; set; }
        public string operatingIncome { get; set; }
        public string netProfits { get; set; }
        public string netCashFlow { get; set; }
        public string returnOnEquity { get; set; }
        public string returnOnTotalAssetsRatio { get; set; }
        public string profitMarginOfMainBusiness { get; set; }
        public string assetLiabilityRatio { get; set; }
        public string currentRatio { get; set; }
        public string quickRatio { get; set; }
        #endregion

        public List<AttachmentInfoItem> attachmentInfo { get; set; }
    }
    public class EnterprisePerformance
    {
        public string projectCode { get; set; }
        public string projectName { get; set; }
        public string tradeType { get; set; }
        public string projectLocation { get; set; }
        public string performanceSource { get; set; }
        public string tenderCode { get; set; }
        public string tenderName { get; set; }
        public string agencyCode { get; set; }
        public string agencyName { get; set; }
        public string projectParticipate { get; set; }
        /// <summary>
        /// 身份证
        /// </summary>
        public string projectLeaderIdCardType { get; set; }
        public string projectLeaderIdCard { get; set; }
        public string winBidDate { get; set; }
        public string amountCurrency { get; set; }
        public string amountUnit { get; set; }
        /// <summary>
        /// amount is text qualified by amountCurrency and amountUnit, so amounts from two records
        /// can only be compared after both are brought to the same currency and unit.
        /// </summary>
        public string amount { get; set; }
        public string contractDate { get; set; }
        public string hasFinished { get; set; }
        public string projectScale { get; set; }
        public List<AttachmentInfoItem> attachmentInfo { get; set; }
    }
    public class EnterpriseRelationship
    {
        public string subordinateEnterpriseName { get; set; }
        public string subordinateEnterpriseCode { get; set; }
        public string subordinateEnterpriseLegalPerson { get; set; }
        public string subordinateEnterpriseEquityRatio { get; set; }
    }
    public class EnterpriseReward
    {
        /// <summary>
        /// rewardType is stored as text, so a check for code 17 must compare against the string
        /// "17"; comparing it with an int does not compile.
        /// </summary>
        public string rewardName { get; set; }
        public string rewardDept { get; set; }
        public string rewardDate { get; set; }
        public string rewardProject { get; set; }
        public string projectLeader { get; set; }
        /// <summary>
        /// 1-企业荣誉 2-科技进步奖 3-市级突出贡献奖 4-省级突出贡献奖 5-自治区级突出贡献奖 16-国家级突出贡献奖 17-鲁班奖 18-国优奖 99-其它
        /// </summary>
        public string rewardType { get; set; }
    }
    public class EnterprisePersonMisbehavior
    {
        /// <summary>
        /// publishTime is text like the other dates in this file, so ordering misbehaviour records
        /// by time needs parsing.
        /// </summary>
        public string misbehavior { get; set; }
        public string description { get; set; }
        public string publishTime { get; set; }
        public string publishDept { get; set; }
    }

    //制作AI所需数据
    public class PelbeNo_AI_info
    {
        public string AI_envelope { get; set; }
    }

    public class AI_basicBranchpermit
    {
        public string AI_basicBranchpermit_EnterpriseName { get; set; }
    }

    public class AI_BidderName
    {
    }

    public class AI_Qualifications
    {
        /// <summary>
        /// Every qualification detail here is text, AI_EndDate included. The category, major and
        /// type fields parallel those on EntrepriseQualSubInfo, and AI_legalName parallels
        /// legalName on EntrepriseBaseInfo.
        /// </summary>
        public string AI_professional { get; set; }
        public string AI_grade { get; set; }
        public string AI_legalName { get; set; }
        public string AI_personName { get; set; }
        public string AI_qalificationsType { get; set; }
        public string AI_EndDate { get; set; } 
        public string AI_qalificationsCategory { get; set; }
        public string AI_qalificationsMajor { get; set; }

    }

    public class AI_basicInfoBidder
    {
        public string AI_BidderName { get; set; }
        /// <summary>
        /// Both flags default to false, so a bidder whose flags are never set reads as neither in a
        /// consortium nor a leading party.
        /// </summary>
        public bool AI_ISConsortium { get; set; }
        public bool AI_ISLeadingparty { get; set; }
        public string AI_socialCreditCode { get; set; }
    }
    public class AI_businesslicense
    {
        /// <summary>
        /// AI_EndDate is text here, as in the other AI_ classes, so expiry comparisons must parse
        /// it. AI_safetyPermit below has the same shape without the credit code.
        /// </summary>
        public string AI_EndDate { get; set; }
        public string AI_personName { get; set; }
        public string AI_socialCreditCode { get; set; }
    }
    public class AI_safetyPermit
    {
        public string AI_EndDate { get; set; }
        public string AI_personName { get; set; }
    }
    public class AI_Bidquotation
    {
        /// <summary>
        /// The quotation is held as a string, so any arithmetic on the amount must parse it and
        /// cope with empty or non-numeric text.
        /// </summary>
        public string AI_Bidderquotation { get; set; }
        public string AI_quotationName { get; set; }
    }

}
