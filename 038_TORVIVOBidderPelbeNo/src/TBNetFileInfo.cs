/*
 * Plain data holders with no logic: TBFile carries file metadata and signature strings, while
 * TBNetFileInfo holds TBNetFileBT entries, each holding TBNetFileMX entries, forming a two-level
 * tree. ObservableCollection raises change notifications when entries are added or removed.
 */
using System.Collections.ObjectModel;

namespace TORVIVO.Bidder.PelbeNo
{
    public class TBFile
    {
        public int Xh { get; set; }
        public string FileName { get; set; }
        public string TBFileLx { get; set; }
        public string FileType { get; set; }
        public string Ehash { get; set; }
        public string FileSignature { get; set; }
        public string PbSignatureKey { get; set; }
        public string FileCatalog { get; set; }
        public string TenderName { get; set; }
        public string BinFile { get; set; }
        public string SignatureType { get; set; }
        public int 序号 { get; set; }
        public string 路径 { get; set; }
        public string 是否暗标 { get; set; }
        public string 名称 { get; set; }
        public string 类型 { get; set; }
        public string 评审阶段 { get; set; }

    }
    public class TBNetFileInfo
    {
        public string DWName { get; set; }
        public string DWGuid { get; set; }
        /// <summary>
        /// Created with the object, so a new instance starts with an empty list rather than null,
        /// unless the setter assigns null.
        /// </summary>
        public ObservableCollection<TBNetFileBT> ListTBNetFileBTs { get; set; } = new ObservableCollection<TBNetFileBT>();
    }
    public class TBNetFileBT
    {
        public int Xh { get; set; }
        public string ZLMC { get; set; }
        public string ZLLX { get; set; }
        public string Name { get; set; }
        public string NameGuid { get; set; }

        /// <summary>
        /// Also starts empty, not null.
        /// </summary>
        public ObservableCollection<TBNetFileMX> ListTBNetFileMXs { get; set; } = new ObservableCollection<TBNetFileMX>();
    }
}
