namespace TORVIVO.ComnBidderV5
{
    /// <summary>
    /// Details of one consortium member, including the CA type and lock serial number used to
    /// identify its signer.
    /// </summary>
    public class 联合体信息
    {
        /// <summary>
        /// 投标人单位名称
        /// </summary>
        public string 单位名称 { get; set; }
        /// <summary>
        /// 投标人锁序列号
        /// </summary>
        public string 锁序列号 { get; set; }
        /// <summary>
        /// 投标人单位法定代表人
        /// </summary>
        public string 法定代表人 { get; set; }
        /// <summary>
        /// 投标人单位法定住所
        /// </summary>
        public string 法定住所 { get; set; }
        /// <summary>
        /// 成员单位法定代表人或授权委托人
        /// </summary>
        public string 成员法定代表人或授权委托人 { get; set; }
        /// <summary>
        /// 投标人单位统一社会信用代码
        /// </summary>
        public string 统一社会信用代码 { get; set; }
        /// <summary>
        /// 投标人CA类型
        /// </summary>
        public string CA类型 { get; set; }
    }
}
