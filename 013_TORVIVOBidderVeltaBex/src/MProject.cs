namespace TORVIVO.Bidder.VeltaBex
{
    /// <summary>
    /// 类似项目情况
    /// </summary>
    public class MProject
    {
        #region  变量

        /// <summary>
        /// Every field, including contract price and dates, is free text with no parsing or
        /// validation, so numbers and dates keep whatever format the user entered. 签约合同价 is in
        /// units of 万元 (ten thousand yuan), so "150" means 1,500,000 yuan.
        /// </summary>
        public string ID { get; set; }
        /// <summary>
        /// 类似项目名称及编号
        /// </summary>
        public string 名称及编号 { get; set; }
        /// <summary>
        /// 合同项目所在地
        /// </summary>
        public string 合同项目所在地 { get; set; }
        /// <summary>
        /// 发包人名称
        /// </summary>
        public string 发包人名称 { get; set; }
        /// <summary>
        /// 发包人地址
        /// </summary>
        public string 发包人地址 { get; set; }
        /// <summary>
        /// 发包人电话
        /// </summary>
        public string 发包人电话 { get; set; }
        /// <summary>
        /// 签约合同价（万元）
        /// </summary>
        public string 签约合同价 { get; set; }
        /// <summary>
        /// 开工日期
        /// </summary>
        public string 开工日期 { get; set; }
        /// <summary>
        /// 完工日期
        /// </summary>
        public string 完工日期 { get; set; }
        /// <summary>
        /// 承担的工作内容
        /// </summary>
        public string 承担的工作 { get; set; }
        /// <summary>
        /// 工程质量
        /// </summary>
        public string 工程质量 { get; set; }
        /// <summary>
        /// 项目经理
        /// </summary>
        public string 项目经理 { get; set; }
        /// <summary>
        /// 技术负责人
        /// </summary>
        public string 技术负责人 { get; set; }
        /// <summary>
        /// 监理人和总监理工程师以及电话
        /// </summary>
        public string 监理人和总监理工程师以及电话 { get; set; }
        /// <summary>
        /// 合同项目项目描述
        /// </summary>
        public string 合同项目项目描述 { get; set; }

        #endregion
    }
}
