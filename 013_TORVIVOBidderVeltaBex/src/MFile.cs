namespace TORVIVO.Bidder.VeltaBex
{
    /// <summary>
    /// 企业库附件
    /// </summary>
    public class MFile
    {
        /// <summary>
        /// 文件证书类型
        /// </summary>
        public string file { get; set; }
        /// <summary>
        /// 附件名称
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// 附件唯一ID
        /// </summary>
        public string attachmentid { get; set; }
        /// <summary>
        /// 附件保存路径
        /// </summary>
        public string filepath { get; set; }
    }
}
