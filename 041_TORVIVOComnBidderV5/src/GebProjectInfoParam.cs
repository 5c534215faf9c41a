using System.Collections.Generic;

namespace TORVIVO.ComnBidderV5
{
    /// <summary>
    /// 项目信息
    /// </summary>
    public class GebProjectInfoParam
    {
        /// <summary>
        /// 产品标识
        /// </summary>
        public string platformCode { get; set; }
        /// <summary>
        /// 平台名称
        /// </summary>
        public string platformName { get; set; }
        /// <summary>
        /// 产品类型
        /// </summary>
        public int productType { get; set; }
        /// <summary>
        /// 企业名称
        /// </summary>
        public string companyName { get; set; }
        /// <summary>
        /// 主体标识
        /// </summary>
        public string caEntityNumber { get; set; }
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
        /// <summary>
        /// 机器码
        /// </summary>
        public string deviceId { get; set; }
    }

    /// <summary>
    /// 消费卡接口-请求参数
    /// </summary>
    public class GebConsumeProductRequest
    {
        /// <summary>
        /// 用户ID
        /// </summary>
        public string accountId { get; set; }
        /// <summary>
        /// 用户名称
        /// </summary>
        public string accountName { get; set; }
        /// <summary>
        /// 订单ID
        /// </summary>
        public string orderId { get; set; }
        /// <summary>
        /// 付费状态
        /// </summary>
        public int orderStatus { get; set; }
        /// <summary>
        /// 查询时间
        /// </summary>
        public string queryTime { get; set; }
        /// <summary>
        /// 授权类型
        /// </summary>
        public int authType { get; set; }
        /// <summary>
        /// 机器码
        /// </summary>
        public string deviceId { get; set; }
        /// <summary>
        /// 主体标识
        /// </summary>
        public string caEntityNumber { get; set; }
        /// <summary>
        /// 企业名称
        /// </summary>
        public string companyName { get; set; }
        /// <summary>
        /// 产品标识
        /// </summary>
        public string platformCode { get; set; }
        /// <summary>
        /// 平台名称
        /// </summary>
        public string platformName { get; set; }
        /// <summary>
        /// 产品类型
        /// </summary>
        public int productType { get; set; }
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
        /// <summary>
        /// 地域编码-省
        /// </summary>
        public string provinceCode { get; set; }
        /// <summary>
        /// 地域编码-市
        /// </summary>
        public string cityCode { get; set; }
    }

    /// <summary>
    /// 消费卡接口-请求参数
    /// </summary>
    public class GebUserCenterRequest
    {
        /// <summary>
        /// 用户ID
        /// </summary>
        public string accountId { get; set; }
        /// <summary>
        /// 用户名称
        /// </summary>
        public string accountName { get; set; }
        /// <summary>
        /// 地域编码-市
        /// </summary>
        public string cityCode { get; set; }
        /// <summary>
        /// 主体标识
        /// </summary>
        public string caEntityNumber { get; set; }
        /// <summary>
        /// 企业名称
        /// </summary>
        public string companyName { get; set; }
        /// <summary>
        /// 机器码
        /// </summary>
        public string deviceId { get; set; }
        /// <summary>
        /// 标段编码
        /// </summary>
        public string packageCode { get; set; }
        /// <summary>
        /// 标段名称
        /// </summary>
        public string packageName { get; set; }
        /// <summary>
        /// 产品标识
        /// </summary>
        public string platformCode { get; set; }
        /// <summary>
        /// 平台名称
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
        /// 地域编码-省
        /// </summary>
        public string provinceCode { get; set; }
        /// <summary>
        /// 操作类型
        /// </summary>
        public string operateType { get; set; }
    }

    #region VIP列表

    /// <summary>
    /// Request body for the member (VIP) list query. The meaning of `type` is not defined in this
    /// file.
    /// </summary>
    public class GebQueryUserMemberListRequest
    {
        public int type { get; set; }
        public string provinceCode { get; set; }
        public string cityCode { get; set; }
    }
    /// <summary>
    /// Response for the member list query. `code`, `message` and `success` are read separately, and
    /// nothing in this class ties them to each other.
    /// </summary>
    public class GebQueryUserMemberListResponse
    {
        public int code { get; set; }
        /// <summary>
        /// Each string key maps to a list of rows, and each row is a string-to-string dictionary.
        /// All values arrive as text, so numbers and dates must be parsed by the reader.
        /// Newtonsoft.Json leaves this null when the JSON has no `data` member.
        /// </summary>
        public Dictionary<string, List<Dictionary<string, string>>> data { get; set; }
        public string message { get; set; }
        /// <summary>
        /// `success` is a separate flag from `code`. A caller that checks only one of them may read
        /// the other differently.
        /// </summary>
        public bool success { get; set; }
    }
    #endregion
    /// <summary>
    /// 项目信息-结果值
    /// </summary>
    public class GebProjectInfoResultData : GebProjectInfoParam
    {
        /// <summary>
        /// 付费状态
        /// </summary>
        public int orderStatus { get; set; }
        /// <summary>
        /// 服务器时间
        /// </summary>
        public long queryTime { get; set; }
    }

    /// <summary>
    /// 消费卡接口-结果值
    /// </summary>
    public class GebConsumeProductResultData : GebConsumeProductRequest { }
    /// <summary>
    /// 消费卡接口-结果值
    /// </summary>
    public class GebConsumeProductResultData2 : GebConsumeProductRequest
    {
        /// <summary>
        /// 操作状态
        /// </summary>
        public bool operateSign { get; set; }
        /// <summary>
        /// 操作类型
        /// </summary>
        public string operateType { get; set; }
    }

    /// <summary>
    /// 06-平台操作
    /// </summary>
    public class GebOperatePlatResponse
    {
        /// <summary>
        /// Same envelope shape as the member list response. The difference is that `data` here is a
        /// single plain string.
        /// </summary>
        public int code { get; set; }
        /// <summary>
        /// Payload as raw text. If it holds JSON, the caller must deserialize it again.
        /// </summary>
        public string data { get; set; }
        public string message { get; set; }
        public bool success { get; set; }
    }
}
