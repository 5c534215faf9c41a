namespace TORVIVO.Bidder.RenvoRio
{
    /// <summary>
    /// 投标文件信息类
    /// </summary>
    public class TBFile
    {
        /// <summary>
        /// 序号
        /// </summary>
        public int Xh { get; set; }
        /// <summary>
        /// 文件名称
        /// </summary>
        public string FileName { get; set; }
        /// <summary>
        /// 投标文件类型
        /// </summary>
        public string TBFileLx { get; set; }
        /// <summary>
        /// 文件类型
        /// </summary>
        public string FileType { get; set; }
        /// <summary>
        /// E-hash
        /// </summary>
        public string Ehash { get; set; }
        /// <summary>
        /// 电子签名
        /// </summary>
        public string FileSignature { get; set; }
        /// <summary>
        /// 新签名key值
        /// </summary>
        public string PbSignatureKey { get; set; }
        /// <summary>
        /// 文件目录
        /// </summary>
        public string FileCatalog { get; set; }
        /// <summary>
        /// 招标人名称
        /// </summary>
        public string TenderName { get; set; }
        /// <summary>
        /// bin文件
        /// </summary>
        public string BinFile { get; set; }
        /// <summary>
        /// Stored as a plain string beside PbSignatureKey and FileSignature; nothing here limits
        /// its values, so readers must treat null or unknown text as a case to handle.
        /// </summary>
        public string SignatureType { get; set; }
    }
}
