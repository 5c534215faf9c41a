/*
 * Models one enterprise qualification as CorpQua, which Data wraps together with pageOpers and
 * extraDatas, and defines PageBean, which holds paging counters separately from them. CorpQua and
 * the registry's EntrepriseQualInfo both nest EntrepriseQualSubInfo lists.
 */
using System.Collections.Generic;

namespace TORVIVO.Bidder.PelbeNo
{
    /// <summary>
    /// 请求参数实例
    /// </summary>
    public class CorpQua
    {
        /// <summary>
        /// 法人姓名
        /// </summary>
        public string legalName { get; set; }
        /// <summary>
        /// 法定代表人姓名
        /// </summary>
        public string legalRepresent { get; set; }
        /// <summary>
        /// 资质ID
        /// </summary>
        public string qualId { get; set; }
        /// <summary>
        /// 企业id
        /// </summary>
        public string enterpriseId { get; set; }
        /// <summary>
        /// 社会统一信用代码
        /// </summary>
        public string socialCreditCode { get; set; }
        public string legalCode { get; set; }
        /// <summary>
        /// 企业信息数据状态
        /// </summary>
        public string enterpriseDataStatus { get; set; }
        public string issueDate { get; set; }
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
        /// <summary>
        /// This key is attachmentInfoExtendVOList, not the attachmentInfo used on
        /// EntrepriseQualInfo, so the two qualification types cannot be filled from the same JSON
        /// without mapping.
        /// </summary>
        public List<AttachmentInfoItem> attachmentInfoExtendVOList { get; set; }
    }
    public class ExtraDatas
    {

    }

    public class Data
    {
        /// <summary>
        /// Holds a single CorpQua, not a list, so one Data object carries at most one
        /// qualification.
        /// </summary>
        public CorpQua data { get; set; }
        public string pageOpers { get; set; }
        public ExtraDatas extraDatas { get; set; }
    }

    public class PageBean
    {
        /// <summary>
        /// Paging values here are ints, whereas the request bodies send page and pageSize as
        /// strings. Nothing in this class keeps count, pages, startNo and endNo consistent with one
        /// another.
        /// </summary>
        public int page { get; set; }
        public int pageSize { get; set; }
        public int count { get; set; }
        public string currentPageParams { get; set; }
        public string currentPageUrl { get; set; }
        public int pages { get; set; }
        public int prePageNo { get; set; }
        public int nextPageNo { get; set; }
        public int endNo { get; set; }
        public int startNo { get; set; }
    }

    public class EntrepriseQualSubInfo
    {
        /// <summary>
        /// Every field is text, including grade and qualType. Both CorpQua and EntrepriseQualInfo
        /// point to this type, so changing it affects both.
        /// </summary>
        public string qualificationsGrade { get; set; }
        public string qualName { get; set; }
        public string qualificationsMajor { get; set; }
        public string qualificationsCategory { get; set; }
        public string qualificationsType { get; set; }
        public string businessRange { get; set; }
        public string qualType { get; set; }
        public string qualAttr { get; set; }
        public string exInfoType { get; set; }
        public string dataStatus { get; set; }
    }
}
