/*
 * Holds one downloaded bid-file entry: a sequence number, a file ID and a GUID.
 */
namespace TORVIVO.Bidder.QualaFen
{
    /// <summary>
    /// 投标文件下载出去的文件
    /// </summary>
    public class TBScanFileMX 
    {
        public int Xh { get; set; }
        public string FileID  { get;set; }
        /// <summary>
        /// ESCBDFileItemInfo.OBJID
        /// </summary>
        public string FileGuid { get; set; }
    }
}
