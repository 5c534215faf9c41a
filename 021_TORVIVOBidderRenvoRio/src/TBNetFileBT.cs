/*
 * Middle level of the tree: one entry in TBNetFileInfo's list, owning its own TBNetFileMX entries.
 */
using System.Collections.ObjectModel;

namespace TORVIVO.Bidder.RenvoRio
{
    public class TBNetFileBT
    {
        public int Xh { get; set; }
        public string ZLMC { get; set; }
        public string ZLLX { get; set; }
        public string Name { get; set; }
        public string NameGuid { get; set; }

        /// <summary>
        /// Starts empty, so it is not null until reassigned.
        /// </summary>
        public ObservableCollection<TBNetFileMX> ListTBNetFileMXs { get; set; }
            = new ObservableCollection<TBNetFileMX>();
    }
}
