using TORVIVO.Framework;

namespace TORVIVO.Security.Common
{
    /// <summary>
    /// A CA item with the CA institution and the mobile-CA data (the same members as 046's FenroNia.CAItemEX,
    /// which the drivers cannot reference).
    /// </summary>
    public class CAItemEX : CAItem
    {
        public string CA机构编码 { get; set; }
        public string CA使用者类型 { get; set; }
        public string 个人CA身份证号MD5 { get; set; }
        public string 企业社会信用代码 { get; set; }
        public string 加密算法 { get; set; }
        public string 签名算法 { get; set; }
    }
}
