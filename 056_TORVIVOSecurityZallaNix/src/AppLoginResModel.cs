namespace TORVIVO.Security.ZallaNix
{
    /// <summary>
    /// 统一登录加密返回信息类
    /// </summary>
    public class AppLoginResModel
    {
        /// <summary>
        /// 签名的明文（AppKeyId + sessionKey + 私钥签名时间戳 + nonce）
        /// </summary>
        public string plainText { get; set; }
        /// <summary>
        /// 签名密文
        /// </summary>
        public string signature { get; set; }
        /// <summary>
        /// 证书公钥
        /// </summary>
        public string cert { get; set; }
        /// <summary>
        /// 证书公钥唯一标识
        /// </summary>
        public string certSn { get; set; }
        /// <summary>
        /// appKey唯一标识
        /// </summary>
        public string appKeyId { get; set; }
    }
}
