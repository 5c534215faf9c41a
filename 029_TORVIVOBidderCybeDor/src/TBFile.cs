/*
 * Holds one file's metadata as settable string properties plus an integer Xh, with no validation
 * or other logic; each property stays null or zero until assigned.
 */
namespace TORVIVO.Bidder.CybeDor
{
    public class TBFile
    {
        /// <summary>
        /// An unset Xh reads as 0, so it cannot be told apart from an explicit zero.
        /// </summary>
        public int Xh { get; set; }
        public string FileName { get; set; }
        public string TBFileLx { get; set; }
        public string FileType { get; set; }
        public string Ehash { get; set; }
        /// <summary>
        /// 电子签名值
        /// </summary>
        public string FileSignature { get; set; }
        /// <summary>
        /// 标书签名公钥
        /// </summary>
        public string PbSignatureKey { get; set; }
        /// <summary>
        /// 文件目录
        /// </summary>
        public string FileCatalog { get; set; }
        /// <summary>
        /// 文件描述
        /// </summary>
        public string TenderName { get; set; }
        public string BinFile { get; set; }
        /// <summary>
        /// 数字证书的类型
        /// </summary>
        public string SignatureType { get; set; } 
    }
}
