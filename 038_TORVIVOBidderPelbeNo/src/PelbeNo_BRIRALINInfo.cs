/*
 * Shapes of the company-library answer. PelbeNo_BRIRALINInfo carries the answer's three parts as
 * raw JSON text. CorpInfo, CorpCredInfo, CorpQuaInfo and AttachmentInfoItem describe what those
 * texts contain. All values are plain strings or lists, with no parsing or checks here.
 */
using System.Collections.Generic;

namespace TORVIVO.Bidder.PelbeNo
{
    /// <summary>
    /// The company-library answer in its parts, each a JSON text (PelbeNo_BRIRALINUtilHelper.InitQYKQYInfo).
    /// </summary>
    public class PelbeNo_BRIRALINInfo
    {
        /// <summary>
        /// JSON text of the basic company information, a CorpInfo object.
        /// </summary>
        public string CorpInfo { get; set; }
        /// <summary>
        /// JSON text of the certificates, a list of CorpCredInfo items.
        /// </summary>
        public string CorpCredInfo { get; set; }
        /// <summary>
        /// JSON text of the qualifications, a CorpQuaInfo object.
        /// </summary>
        public string CorpQuaInfo { get; set; }
    }

    /// <summary>企业基本信息 (JSON object).</summary>
    public class CorpInfo
    {
        public string legalPersonId { get; set; }
        public string legalCode { get; set; }
        public string legalName { get; set; }
        public string legalPersonCardNum { get; set; }
        public string registerProvince { get; set; }
        public string registerCity { get; set; }
        public string legalRepresent { get; set; }
        public string basicBank { get; set; }
        public string basicAccountNo { get; set; }
        public string basicAccountName { get; set; }
        public string legalContact { get; set; }
        public string legalContactPhone { get; set; }
        public string legalEmail { get; set; }
        public string creditRate { get; set; }
        /// <summary>
        /// Dates stay as the strings received; nothing here parses or compares them.
        /// </summary>
        public string establishmentDate { get; set; }
        public string safetyPermitEndDate { get; set; }
        public string socialCreditCode { get; set; }
        public string licenseStartDate { get; set; }
        public string licenseEndDate { get; set; }
        public string validity { get; set; }
        /// <summary>
        /// Starts as an empty list, so a CorpInfo created without attachments gives an empty list
        /// rather than null.
        /// </summary>
        public List<AttachmentInfoItem> attachmentInfoExtendVOList { get; set; } = new List<AttachmentInfoItem>();
    }

    /// <summary>企业证书 (JSON list item).</summary>
    public class CorpCredInfo
    {
        /// <summary>
        /// A certificate item holds only the person and the validity span, with both dates kept as
        /// text.
        /// </summary>
        public string personName { get; set; }
        public string validityStartDate { get; set; }
        public string validityEndDate { get; set; }
    }

    /// <summary>企业资质 (JSON object).</summary>
    public class CorpQuaInfo
    {
        /// <summary>
        /// Qualification entries sit under a field named data. The list starts empty for the same
        /// reason as the attachment list.
        /// </summary>
        public List<CorpQua> data { get; set; } = new List<CorpQua>();
    }

    /// <summary>附件 (JSON list item).</summary>
    public class AttachmentInfoItem
    {
        /// <summary>
        /// certificateType tells which certificate the attachment belongs to, next to its path and
        /// suffix.
        /// </summary>
        public string certificateType { get; set; }
        public string attachmentPath { get; set; }
        public string suffix { get; set; }
    }
}
