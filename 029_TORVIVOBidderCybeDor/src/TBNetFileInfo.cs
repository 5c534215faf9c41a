/*
 * Models a three-level tree: each TBNetFileInfo holds TBNetFileBT entries, each of which holds
 * TBNetFileMX entries, each of which holds TBScanFileMX records. Every child list is an
 * ObservableCollection created with its owner, so items can be added at once and listeners see
 * each change; the setters still let a list be replaced, or set to null.
 */
using System.Collections.ObjectModel;

namespace TORVIVO.Bidder.CybeDor
{
    public class TBNetFileInfo
    {
        public string DWName { get; set; }

        public string DWGuid { get; set; }

        public ObservableCollection<TBNetFileBT> ListTBNetFileBTs { get; set; } = new ObservableCollection<TBNetFileBT>();
    }

    public class TBNetFileBT
    {
        public int Xh { get; set; }
        public string ZLMC { get; set; }
        public string ZLLX { get; set; }
        public string Name { get; set; }

        public string NameGuid { get; set; }

        public ObservableCollection<TBNetFileMX> ListTBNetFileMXs { get; set; } = new ObservableCollection<TBNetFileMX>();
    }

    public class TBNetFileMX
    {
        public int Xh { get; set; }
        public string ZLMC { get; set; }
        public string ZLLX { get; set; }

        public string ZLYXQ { get; set; }

        public ObservableCollection<TBScanFileMX> ListTBScanFileMXMXs { get; set; } = new ObservableCollection<TBScanFileMX>();
    }

    public class TBScanFileMX
    {
        public int Xh { get; set; }

        public string FileID { get; set; }

        public string FileGuid { get; set; }
    }
}
