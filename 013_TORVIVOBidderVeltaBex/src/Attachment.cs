using TORVIVO.Framework;

namespace TORVIVO.Bidder.VeltaBex
{
    /// <summary>
    /// A row in the selection grid. certFilePath is set only after a download, and isEnableCheck is
    /// true only for names that GFileHelper.IsPDFName accepts.
    /// </summary>
    public class Attachment
    {
        /// <summary>
        /// 证书类型
        /// </summary>
        public string certType { get; set; }
        /// <summary>
        /// 序号
        /// </summary>
        public string certIndex { get; set; }

        /// <summary>
        /// 附件名称
        /// </summary>
        public string certName { get; set; }

        /// <summary>
        /// 附件唯一标识
        /// </summary>
        public string certGuid { get; set; }

        /// <summary>
        /// 附件路径
        /// </summary>
        public string certFilePath { get; set; }

        /// <summary>
        /// 是否选择
        /// </summary>
        public bool isChecked { get; set; } = false;

        /// <summary>
        /// 附件是否可选
        /// </summary>
        public bool isEnableCheck { get; set; } = true;

    }
}
