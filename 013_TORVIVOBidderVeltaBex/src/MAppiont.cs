namespace TORVIVO.Bidder.VeltaBex
{
    /// <summary>
    /// 拟在本项目的项目负责人及其他主要人员
    /// </summary>
    public class MAppiont
    {
        #region  变量
        /// <summary>
        /// ID
        /// </summary>
        public string ID { get; set; }
        /// <summary>
        /// 姓名
        /// </summary>
        public string 姓名 { get; set; }
        /// <summary>
        /// 年龄
        /// </summary>
        public string 年龄 { get; set; }
        /// <summary>
        /// 拟在本项目中担任的职务
        /// </summary>
        public string 拟在本项目中担任的职务 { get; set; }
        /// <summary>
        /// 技术职称
        /// </summary>
        public string 技术职称 { get; set; }
        /// <summary>
        /// 资历
        /// </summary>
        public string 资历 { get; set; }
        /// <summary>
        /// 证书名称
        /// </summary>
        public string filepath { get; set; }
        /// <summary>
        /// 性别
        /// </summary>
        public string sex { get; set; }
        /// <summary>
        /// 毕业院校
        /// </summary>
        public string shool { get; set; }
        /// <summary>
        /// 专业
        /// </summary>
        public string zhuanye { get; set; }
        /// <summary>
        /// 证书编号
        /// </summary>
        public string zhenshuno { get; set; }
        /// <summary>
        /// 拟任职资格证书编号
        /// </summary>
        public string zhuceno { get; set; }
        /// <summary>
        /// 进场时间
        /// </summary>
        public string jinchangdata { get; set; }
        #endregion
    }
}
