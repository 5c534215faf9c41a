using System.Collections.ObjectModel;

namespace TORVIVO.Bidder.GaldeTra
{
    /// <summary>
    /// 网上资料结构保存类
    /// </summary>
    public class TBNetFileInfo
    {
        /// <summary>
        /// 单位名称
        /// </summary>
        public string DWName { get; set; }
        /// <summary>
        /// 单位编码
        /// </summary>
        public string DWGuid { get; set; }
        /// <summary>
        /// 大标题集合
        /// </summary>
        public ObservableCollection<TBNetFileBT> ListTBNetFileBTs { get; set; } = new ObservableCollection<TBNetFileBT>();
    }

    /// <summary>
    /// 标题类
    /// </summary>
    public class TBNetFileBT
    {
        /// <summary>
        /// 记录编号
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
        /// 标题编码
        /// </summary>
        public string NameGuid { get; set; }
        /// <summary>
        /// 明细集合
        /// </summary>
        public ObservableCollection<TBNetFileMX> ListTBNetFileMXs { get; set; } = new ObservableCollection<TBNetFileMX>();
    }

    /// <summary>
    /// 文件信息
    /// </summary>
    public class TBNetFileMX
    {
        /// <summary>
        /// 记录编号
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
        /// 有效期
        /// </summary>
        public string ZLYXQ { get; set; }

        /// <summary>
        /// Scanned files attached to this document entry. Like the heading and detail lists above,
        /// it starts as an empty collection rather than null, so callers can add items or bind to
        /// it straight away; it becomes null only if a caller assigns null. It is an
        /// ObservableCollection so that WPF views bound to it update when items are added or
        /// removed. Replacing the whole collection through the setter raises no change notice,
        /// because this class does not implement INotifyPropertyChanged.
        /// </summary>
        public ObservableCollection<TBScanFileMX> ListTBScanFileMXMXs { get; set; } = new ObservableCollection<TBScanFileMX>();
    }

    /// <summary>
    /// 扫描文件存储结构
    /// </summary>
    public class TBScanFileMX
    {
        /// <summary>
        /// 记录编号
        /// </summary>
        public int Xh { get; set; }
        /// <summary>
        /// 记录编号
        /// </summary>
        public string FileID { get; set; }
        /// <summary>
        /// 文件id
        /// </summary>
        public string FileGuid { get; set; }
    }
}
