/*
 * Third level of the tree, under TBNetFileBT; its TBScanFileMX list starts empty and raises change
 * notifications on add or remove.
 */
using System.Collections.ObjectModel;

namespace TORVIVO.Bidder.RenvoRio
{
    public class TBNetFileMX
    {
        public int Xh { get; set; }
        public string ZLMC { get; set; }
        public string ZLLX { get; set; }
        public string ZLYXQ { get; set; }

        public ObservableCollection<TBScanFileMX> ListTBScanFileMXMXs { get; set; }
            = new ObservableCollection<TBScanFileMX>();
    }
}
