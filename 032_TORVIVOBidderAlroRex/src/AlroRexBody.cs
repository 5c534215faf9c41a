namespace TORVIVO.Bidder.AlroRex
{
    /// <summary>
    /// 【后附必备材料】【证书附件材料】【业绩附件材料】【财务附件材料】打包专用接口
    /// </summary>
    public class YJAttachInfo
    {
        /// <summary>
        /// 投标人统一社会信用代码
        /// </summary>
        public string tenderUscc { get; set; }

        /// <summary>
        /// Bidder name to go with tenderUscc in the same record. The class defines no check that
        /// the two describe the same bidder, so whoever fills the record must keep them consistent.
        /// </summary>
        public string tenderName { get; set; }
        /// <summary>
        /// 项目名称
        /// </summary>
        public string projectName { get; set; }

        /// <summary>
        /// 材料名称
        /// </summary>
        public string materialName { get; set; }

        /// <summary>
        /// 文件名称
        /// </summary>
        public string fileName { get; set; }

        /// <summary>
        /// 文件地址
        /// </summary>
        public string fileUrl { get; set; }
    }

    /// <summary>
    /// 【后附必备材料】【证书附件材料】【业绩附件材料】【财务附件材料】打包专用接口
    /// </summary>
    public class CWAttachInfo
    {
        /// <summary>
        /// 投标人统一社会信用代码
        /// </summary>
        public string tenderUscc { get; set; }

        /// <summary>
        /// Bidder name, kept next to tenderUscc as in YJAttachInfo. This record carries yearIn
        /// where YJAttachInfo carries projectName. Every field is a plain string with no
        /// validation, so nulls or empty values pass through unchanged.
        /// </summary>
        public string tenderName { get; set; }
        /// <summary>
        /// 会计年度
        /// </summary>
        public string yearIn { get; set; }

        /// <summary>
        /// 材料名称
        /// </summary>
        public string materialName { get; set; }

        /// <summary>
        /// 文件名称
        /// </summary>
        public string fileName { get; set; }

        /// <summary>
        /// 文件地址
        /// </summary>
        public string fileUrl { get; set; }
    }
}
