namespace TORVIVO.Bidder.VeltaBex
{
    /// <summary>
    /// 实体类
    /// </summary>
    public class MTBInfo
    {
        #region  变量
        /// <summary>
        /// 名称（一）
        /// </summary>
        public string name { get; set; }

        /// <summary>
        /// 不可编辑（二）
        /// </summary>
        public string isreadonly { get; set; }

        /// <summary>
        /// 自定义（三）
        /// </summary>
        public string custom { get; set; }

        /// <summary>
        /// 关键词
        /// </summary>
        public string key { get; set; }

        /// <summary>
        /// 值
        /// </summary>
        public string Value { get; set; }
        #endregion
    }
}
