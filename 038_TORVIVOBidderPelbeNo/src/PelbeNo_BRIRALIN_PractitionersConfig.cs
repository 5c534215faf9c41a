/*
 * Defines the JSON shapes for two paged practitioner queries: one for staff records and one for
 * their certificates. A caller fills PractitionersRequestData or PractitionersQuaRequestData and
 * places it in the data slot of the matching envelope, next to sourceCode, requestTime and sign.
 * The replies map onto BRIRALIN_PractitionersResult or BRIRALIN_PractitionersQuaResult, whose data
 * lists hold per-person rows. Each nested list item type (titles, education, insurance, safety and
 * merits) carries its own AttachmentInfo entries. No attributes rename anything here, so unless
 * serializer settings apply a naming policy, the JSON keys are the property spellings, and
 * renaming a property changes what is sent or read.
 */
using System;
using System.Collections.Generic;

namespace TORVIVO.Bidder.PelbeNo
{
    //======================================================控制台实体类
    #region 控制台
    /// <summary>
    /// 控制台请求体
    /// </summary>
    public class Pelbeno_BRIRALIN_PractitionersConfig
    {
        /// <summary>
        /// Same envelope as PractitionersBriralinDataCA and Pelbeno_BRIRALIN_PractitionersQuaConfig; only the
        /// type of data differs.
        /// </summary>
        public string sourceCode { get; set; }
        public int requestTime { get; set; }
        public string sign { get; set; }
        /// <summary>
        /// data is null until set, and the paging and filter values exist only inside it, so an
        /// envelope serialized without data carries no query fields at all.
        /// </summary>
        public PractitionersRequestData data { get; set; }
    }

    /// <summary>
    /// Twin of the envelope above for the certificate query. Because data is typed to
    /// PractitionersQuaRequestData, the staff body cannot be placed in it by mistake.
    /// </summary>
    public class Pelbeno_BRIRALIN_PractitionersQuaConfig
    {
        public string sourceCode { get; set; }
        public int requestTime { get; set; }
        public string sign { get; set; }
        public PractitionersQuaRequestData data { get; set; }
    }
    /// <summary>
    /// 控制台请求体
    /// </summary>
    public class PractitionersRequestData
    {
        /// <summary>
        /// 当前页数
        /// </summary>
        public string page { get; set; }
        /// <summary>
        /// 每页条数
        /// </summary>
        public string pageSize { get; set; }
        /// <summary>
        /// 当page不为空时，必填项
        /// 社会统一信用代码
        /// </summary>
        public string socialCreditCode { get; set; }
        /// <summary>
        /// 查询传参字段
        /// </summary>
        public string personNameCode { get; set; }
        /// <summary>
        /// 0 员工表，1 黑名单表
        /// </summary>
        public string personStatus { get; set; }
    }

    /// <summary>
    /// Certificate query body. It replaces socialCreditCode with legalPersonId and adds
    /// qualNameCode. As in the staff body, page and pageSize are strings, so page 1 with 10 rows
    /// goes out as the text "1" and "10", not as numbers.
    /// </summary>
    public class PractitionersQuaRequestData
    {
        /// <summary>
        /// 当前页数
        /// </summary>
        public string page { get; set; }
        /// <summary>
        /// 每页条数
        /// </summary>
        public string pageSize { get; set; }
        /// <summary>
        /// 当page不为空时，必填项
        /// 人员Id
        /// </summary>
        public string legalPersonId { get; set; }
        /// <summary>
        /// 查询传参字段
        /// </summary>
        public string personNameCode { get; set; }
        /// <summary>
        /// 0 员工表，1 黑名单表
        /// </summary>
        public string personStatus { get; set; }
        /// <summary>
        /// 查询传参字段
        /// </summary>
        public string qualNameCode { get; set; }
    }
    /// <summary>
    /// 各种实体类
    /// </summary>
    public class PelbeNo_BRIRALIN_PractitionersInfo
    {
        /// <summary>
        /// 项目经理返回的json字符串
        /// </summary>
        public string EntreprisePersonInfo { get; set; }
        /// <summary>
        /// 项目经理证书反馈的json字符串
        /// </summary>
        public string EntreprisePersonQuaInfo { get; set; }
    }


    // --/api/jyptfacade/BRIRALIN_Practitioners  HTTP/1.1服务器响应体实体信息 
    /// <summary>
    /// 主体服务器响应体
    /// </summary>
    public class BRIRALIN_PractitionersResult
    {
        /// <summary>
        /// success is a non-nullable bool, so a reply that lacks the key reads as false, the same
        /// as an explicit failure.
        /// </summary>
        public bool success { get; set; }

        public string code { get; set; }

        public string message { get; set; }

        /// <summary>
        /// A missing or null data key leaves this list null rather than empty, so loops over it
        /// need a null check; the same holds for every List property in this file, since none has
        /// an initializer.
        /// </summary>
        public List<BRIRALIN_PractitionersJson> data { get; set; }
    }

    /// <summary>
    /// 项目经理信息
    /// </summary>
    public class BRIRALIN_PractitionersJson
    {
        /// <summary>
        /// One staff member as returned by the registry. Of its fields, only workStartDate and
        /// birthdate are typed as dates; everything else, including onJob and keyPerson, is kept as
        /// text.
        /// </summary>
        public string personId { get; set; }
        public string personName { get; set; }
        public string idCardType { get; set; }
        public string idCard { get; set; }
        public string sex { get; set; }
        public string regionCode { get; set; }
        public string personPhone { get; set; }
        /// <summary>
        /// A key absent from the JSON leaves this at default(DateTime), 0001-01-01 00:00:00, which
        /// looks like a real date unless it is compared with DateTime.MinValue.
        /// </summary>
        public DateTime workStartDate { get; set; }
        public DateTime birthdate { get; set; }
        public string personEdu { get; set; }
        public string job { get; set; }
        public string techTitle { get; set; }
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
        public string workingExperience { get; set; }
        public string frozenReason { get; set; }
        /// <summary>
        /// Merits appear only on this person type; EntreprisePersonInfo and
        /// BRIRALIN_PractitionersQuaJson have no such list.
        /// </summary>
        public List<personelMerits> personelMeritsList { get; set; }

    }
    /// <summary>
    /// 项目经理业绩
    /// </summary>
    public class personelMerits
    {
        /// <summary>
        /// Merit dates (startWorkDate, beCompletedDate, createTime, updateTime) are strings, unlike
        /// the DateTime fields on the person record that owns them, so comparing them needs parsing
        /// first.
        /// </summary>
        public string meritsId { get; set; }
        public string startWorkDate { get; set; }
        public string beCompletedDate { get; set; }
        public string personId { get; set; }
        public string enterpriseName { get; set; }
        public string projectName { get; set; }
        public string projectManager { get; set; }
        public string projectChiefEngineer { get; set; }
        public string employerName { get; set; }
        public string employerPhone { get; set; }
        public string projectDesc { get; set; }
        public string remark { get; set; }
        public string dataStatus { get; set; }
        public string createTime { get; set; }
        public string updateTime { get; set; }
        public string beforeId { get; set; }
        /// <summary>
        /// attachsJson is a plain string carried beside the typed attachmentInfo list. Nothing here
        /// keeps the two in step, so code that reads one should not assume it matches the other.
        /// </summary>
        public string attachsJson { get; set; }
        public List<AttachmentInfo> attachmentInfo { get; set; }
    }
    /// <summary>
    /// 职称信息
    /// </summary>
    public class TitleInformation
    {
        /// <summary>
        /// TitleInformation and the nested list types below are also used by EntreprisePersonInfo
        /// in the enterprise reply, so a change here alters both response shapes.
        /// </summary>
        public string personName { get; set; }
        public string professionalName { get; set; }
        public string qualificationName { get; set; }
        public List<AttachmentInfo> attachmentInfo { get; set; }
    }
    /// <summary>
    /// 学历证书信息
    /// </summary>
    public class EducationInformation
    {
        public string personName { get; set; }
        public List<AttachmentInfo> attachmentInfo { get; set; }
    }
    /// <summary>
    /// 养老保险信息
    /// </summary>
    public class EndowmentInsurance
    {
        public string personName { get; set; }
        public string insuredUnit { get; set; }
        /// <summary>
        /// Insurance start and end dates are strings, so ordering or range checks must parse them,
        /// and a missing key leaves them null.
        /// </summary>
        public string insuredStartDate { get; set; }
        public string insuredEndDate { get; set; }

        public List<AttachmentInfo> attachmentInfo { get; set; }
    }
    /// <summary>
    /// 社保资料
    /// </summary>
    public class SocialInsurance
    {
        public string personName { get; set; }
        public string idCard { get; set; }
        public string insuredUnit { get; set; }
        public List<AttachmentInfo> attachmentInfo { get; set; }
    }
    /// <summary>
    /// 安全生产考核信息
    /// </summary>
    public class SafetyProduction
    {
        public string personName { get; set; }
        public string idCard { get; set; }
        public string issuedUnit { get; set; }
        public string validEndDate { get; set; }
        public List<AttachmentInfo> attachmentInfo { get; set; }
    }

    /// <summary>
    /// 项目经理证书返回的json格式
    /// </summary>
    public class BRIRALIN_PractitionersQuaResult
    {
        /// <summary>
        /// Same envelope as BRIRALIN_PractitionersResult; only the element type of data differs.
        /// </summary>
        public bool success { get; set; }

        public string code { get; set; }

        public string message { get; set; }

        public List<BRIRALIN_PractitionersQuaJson> data { get; set; }
    }

    public class BRIRALIN_PractitionersQuaJson
    {
        /// <summary>
        /// One certificate row. The person fields repeat on it, and the certificate fields
        /// (certificateId, qualName, certNo, certEndDate and the register fields) are single
        /// values, so each element describes exactly one certificate.
        /// </summary>
        public string personId { get; set; }
        public string personName { get; set; }
        public string idCard { get; set; }
        public string idCardType { get; set; }
        public string sex { get; set; }
        public string regionCode { get; set; }
        public string personPhone { get; set; }
        /// <summary>
        /// Non-nullable DateTime, so a null value fails deserialization, the same as in
        /// BRIRALIN_PractitionersJson.
        /// </summary>
        public DateTime workStartDate { get; set; }
        public DateTime birthdate { get; set; }
        public string personEdu { get; set; }
        public string job { get; set; }
        public string techTitle { get; set; }
        public string personStatus { get; set; }
        public string certificateId { get; set; }
        public string qualName { get; set; }
        public string qualType { get; set; }
        public string certNo { get; set; }
        /// <summary>
        /// certEndDate is text while workStartDate and birthdate on the same row are DateTime, so
        /// expiry checks need their own parsing.
        /// </summary>
        public string certEndDate { get; set; }
        public List<AttachmentInfo> attachmentInfo { get; set; }
        public string registerMajorType { get; set; }
        public string registerMajorUnit { get; set; }
        public string majorType { get; set; }
        public string qualTypeDesc { get; set; }
    }

    /// <summary>
    /// 附件信息（用于职称信息、学历证书等证书信息）
    /// </summary>
    public class AttachmentInfo
    {
        /// <summary>
        /// Attachment pair used by every nested list item and certificate row in this file. The
        /// enterprise-level types in the registry reply use AttachmentInfoItem instead, and a List
        /// of one cannot be assigned to a List of the other.
        /// </summary>
        public string certificateType { get; set; }
        public string attachmentPath { get; set; }
    }
    #endregion
}
