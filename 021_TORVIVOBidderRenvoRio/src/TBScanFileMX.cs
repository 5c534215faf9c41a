/*
 * Leaf of the tree, stored in each TBNetFileMX's TBScanFileMX list.
 */
namespace TORVIVO.Bidder.RenvoRio
{
    public class TBScanFileMX
    {
        public int Xh { get; set; }
        public string FileID { get; set; }
        public string FileGuid { get; set; }
    }
}
