using System.Collections.ObjectModel;

namespace TORVIVO.Bidder.NorvoRia
{
    /// <summary>
    /// 投标文件文件列表
    /// </summary>
    public class TBFile
    {
        /// <summary>
        /// 序号
        /// </summary>
        public int Xh { get; set; }

        /// <summary>
        /// 文件名称
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// 投标文件类型
        /// </summary>
        public string TBFileLx { get; set; }

        /// <summary>
        /// 文件格式
        /// </summary>
        public string FileType { get; set; }

        /// <summary>
        /// 文件哈希值（Hash值）
        /// </summary>
        public string Ehash { get; set; }

        /// <summary>
        /// 文件电子签章
        /// </summary>
        public string FileSignature { get; set; }

        /// <summary>
        /// 公钥证书
        /// </summary>
        public string PbSignatureKey { get; set; }

        /// <summary>
        /// 投标文件
        /// </summary>
        public string FileCatalog { get; set; }

        /// <summary>
        /// TenderName is a plain string with no initializer, so it stays null until a caller
        /// assigns it. Nothing in this class ties it to FileName or FileCatalog, so whoever fills
        /// the record has to keep those values consistent.
        /// </summary>
        public string TenderName { get; set; }

        /// <summary>
        /// BinFile is typed as a string rather than a byte array, so any binary content has to be
        /// turned into text by the code that sets it. Like the other properties it starts as null
        /// and is not checked here.
        /// </summary>
        public string BinFile { get; set; }

        /// <summary>
        /// 签名算法
        /// </summary>
        public string SignatureType { get; set; }
    }

    /// <summary>
    /// 投标文件附件上传信息
    /// </summary>
    public class TBNetFileInfo
    {
        /// <summary>
        /// 单位名称
        /// </summary>
        public string DWName { get; set; }

        /// <summary>
        /// 单位ID
        /// </summary>
        public string DWGuid { get; set; }

        /// <summary>
        /// 资料标题
        /// </summary>
        public ObservableCollection<TBNetFileBT> ListTBNetFileBTs { get; set; } = new ObservableCollection<TBNetFileBT>();

    }

    /// <summary>
    /// 资料标题
    /// </summary>
    public class TBNetFileBT
    {
        /// <summary>
        /// 序号
        /// </summary>
        public int Xh { get; set; }

        /// <summary>
        /// 资料名称
        /// </summary>
        public string ZLMC { get; set; }

        /// <summary>
        /// 资料类型
        /// </summary>
        public string ZLLX { get; set; }

        /// <summary>
        /// 标题名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 标题ID
        /// </summary>
        public string NameGuid { get; set; }

        /// <summary>
        /// 详细资料
        /// </summary>
        public ObservableCollection<TBNetFileMX> ListTBNetFileMXs { get; set; } = new ObservableCollection<TBNetFileMX>();
    }

    /// <summary>
    /// 详细资料
    /// </summary>
    public class TBNetFileMX
    {
        /// <summary>
        /// 序号
        /// </summary>
        public int Xh { get; set; }

        /// <summary>
        /// 资料名称
        /// </summary>
        public string ZLMC { get; set; }

        /// <summary>
        /// 资料类型
        /// </summary>
        public string ZLLX { get; set; }

        /// <summary>
        /// 资料有效期
        /// </summary>
        public string ZLYXQ { get; set; }

        /// <summary>
        /// 扫描文件列表
        /// </summary>
        public ObservableCollection<TBScanFileMX> ListTBScanFileMXMXs { get; set; } = new ObservableCollection<TBScanFileMX>();
    }

    /// <summary>
    /// 扫描文件明细
    /// </summary>
    public class TBScanFileMX
    {
        /// <summary>
        /// 序号
        /// </summary>
        public int Xh { get; set; }

        /// <summary>
        /// 文件ID
        /// </summary>
        public string FileID { get; set; }

        /// <summary>
        /// 文件GUID
        /// </summary>
        public string FileGuid { get; set; }
    }
}
