using TORVIVO.Framework;

namespace TORVIVO.ComnBidderV5
{
    /// <summary>
    /// `userId`, `userName` and `tenantId` start as an empty string, so an unset value is "" rather
    /// than null. The other string properties start as null and are serialized as such unless the
    /// serializer settings drop nulls.
    /// </summary>
    public class GebAddOrUpIntegrationByEncryptRequest
    {
        /// <summary>
        /// 用户id
        /// </summary>
        public string userId { get; set; } = "";

        /// <summary>
        /// 用户名称
        /// </summary>
        public string userName { get; set; } = "";

        /// <summary>
        /// 企业名称
        /// </summary>
        public string companyName { get; set; }

        /// <summary>
        /// 租户ID
        /// </summary>
        public string tenantId { get; set; } = "";

        /// <summary>
        /// 产品编码
        /// </summary>
        public string platformCode { get; set; }

        /// <summary>
        /// 产品名称
        /// </summary>
        public string platformName { get; set; }

        /// <summary>
        /// 项目编码
        /// </summary>
        public string projectCode { get; set; }

        /// <summary>
        /// 项目名称
        /// </summary>
        public string projectName { get; set; }

        /// <summary>
        /// 标段编码
        /// </summary>
        public string packageCode { get; set; }

        /// <summary>
        /// 标段名称
        /// </summary>
        public string packageName { get; set; }
    }
}
