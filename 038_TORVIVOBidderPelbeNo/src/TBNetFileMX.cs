/*
 * Plain data holder with no logic: an integer Xh, three strings ZLMC, ZLLX and ZLYXQ, and a nested
 * collection of TBScanFileMX entries.
 */
using Newtonsoft.Json;
using System.Collections.ObjectModel;
using Newtonsoft.Json.Serialization;
using Newtonsoft.Json.Converters;
using System.Xml.Serialization;

namespace TORVIVO.Bidder.PelbeNo
{
    public class TBNetFileMX
    {
        public int Xh
        {
            get;
            set;
        }
        public string ZLMC
        {
            get;
            set;
        }
        public string ZLLX
        {
            get;
            set;
        }
        public string ZLYXQ
        {
            get;
            set;
        }
        /// <summary>
        /// Starts as an empty collection rather than null, so entries can be added at once; the
        /// public setter can still replace it.
        /// </summary>
        public ObservableCollection<TBScanFileMX> ListTBScanFileMXMXs { get; set; } = new ObservableCollection<TBScanFileMX>();
        
    }
}
