namespace TORVIVO.Bidder.GaldeTra
{
    /// <summary>
    /// 文件上传存储格式
    /// </summary>
    public class TBFile
    {
        /// <summary>
        /// 记录编号
        /// </summary>
        public int Xh { get; set; }
        /// <summary>
        /// 主文件id(zlid+zxdid+md5)
        /// </summary>
        public string FileName { get; set; }
        /// <summary>
        /// 资料类型+文件类型+.文件后缀
        /// </summary>
        public string TBFileLx { get; set; }
        /// <summary>
        /// 文件类型(主文件是Main)
        /// </summary>
        public string FileType { get; set; }
        /// <summary>
        /// 文件内容hash（存FileName这一行）
        /// </summary>
        public string Ehash { get; set; }
        /// <summary>
        /// 文件签章(主文件是ceapower图片的base64或者PBtoken，数据文件是签名之后的base64)
        /// </summary>
        public string FileSignature { get; set; }
        /// <summary>
        /// 公钥签名(仅主文件有该属性,存FileSignature)
        /// </summary>
        public string PbSignatureKey { get; set; }
        /// <summary>
        /// 目录条目
        /// </summary>
        public string FileCatalog { get; set; }
        /// <summary>
        /// 主文件“投标文件”，数据文件为资料文件名
        /// </summary>
        public string TenderName { get; set; }
        /// <summary>
        /// 二进制文件
        /// </summary>
        public string BinFile { get; set; }
        /// <summary>
        /// StandardGM3GBT-PDF 签名格式
        /// </summary>
        public string SignatureType { get; set; }
    }
}
