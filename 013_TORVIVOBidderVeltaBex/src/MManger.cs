namespace TORVIVO.Bidder.VeltaBex
{
    /// <summary>
    /// 管理机构人员
    /// </summary>
    public class MManger
    {
        /// <summary>
        /// 序号
        /// </summary>
        public string ID { get; set; }
        /// <summary>
        /// 姓名
        /// </summary>
        public string 姓名 { get; set; }
        /// <summary>
        /// 职务
        /// </summary>
        public string 职务 { get; set; }
        /// <summary>
        /// 职称
        /// </summary>
        public string 职称 { get; set; }
        /// <summary>
        /// 证书名称
        /// </summary>
        public string 证书名称 { get; set; }
        /// <summary>
        /// 级别
        /// </summary>
        public string 级别 { get; set; }
        /// <summary>
        /// 证号
        /// </summary>
        public string 证号 { get; set; }
        /// <summary>
        /// 专业
        /// </summary>
        public string 专业 { get; set; }
        /// <summary>
        /// 社会保险
        /// </summary>
        public string 社会保险 { get; set; }
    }
}
