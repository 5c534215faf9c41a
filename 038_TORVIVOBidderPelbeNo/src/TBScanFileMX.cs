/*
 * Plain data holder for the entries nested in TBNetFileMX: an integer Xh plus two strings, FileID
 * and FileGuid.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Xml.Serialization;

namespace TORVIVO.Bidder.PelbeNo
{
    public class TBScanFileMX
    {
        public int Xh
        {
            get;
            set;
        }
        public string FileID
        {
            get;
            set;
        }
         
        public string FileGuid { get; set; }

    }
}
