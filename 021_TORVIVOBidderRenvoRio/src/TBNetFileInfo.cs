/*
 * Root of the tree: one DWName/DWGuid pair whose TBNetFileBT entries start as an empty,
 * change-notifying list.
 */
using System.Collections.ObjectModel;

namespace TORVIVO.Bidder.RenvoRio
{
    public class TBNetFileInfo
    {
        public string DWName { get; set; }
        public string DWGuid { get; set; }

        public ObservableCollection<TBNetFileBT> ListTBNetFileBTs { get; set; }
        = new ObservableCollection<TBNetFileBT>();
    }
}
