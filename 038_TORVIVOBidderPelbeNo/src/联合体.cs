namespace TORVIVO.Bidder.PelbeNo
{
    /// <summary>
    /// One consortium member row. Share, price and lead flag are kept as strings, so the model does
    /// no numeric or boolean parsing. A new member starts as a non-lead because the lead flag
    /// defaults to the text "false".
    /// </summary>
    public class 联合体
    {
        /// <summary>
        /// 序号
        /// </summary>
        public int 序号 { get; set; }

        /// <summary>
        /// 单位名称
        /// </summary>
        public string 单位名称 { get; set; }
        /// <summary>
        /// 分工比例
        /// </summary>
        public string 分工比例 { get; set; }
        /// <summary>
        /// 统一社会信用代码
        /// </summary>
        public string 统一社会信用代码 { get; set; }
        /// <summary>
        /// 单体报价
        /// </summary>
        public string 单体报价 { get; set; }
        /// <summary>
        /// 单位标识
        /// </summary>
        public string 单位标识 { get; set; }

        /// <summary>
        /// 是否牵头单位
        /// </summary>
        public string 是否牵头单位 { get; set; } = "false";
    }
}
