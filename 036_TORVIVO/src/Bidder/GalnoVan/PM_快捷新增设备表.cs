using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using TORVIVO.ComnBidderV5;
using TORVIVO.Framework;

namespace TORVIVO.Bidder.GalnoVan
{
    /// <summary>
    /// 快捷新增 of an equipment table (HTML button 快捷新增): the user fills rows (DataItem, Column1..Column10) in a
    /// grid; 确定 appends the rows that have any value to the project's list of the table's name.
    /// </summary>
    public abstract class PM_快捷新增设备表 : WpfPageModel
    {
        /// <summary>The DModel list the rows are added to.</summary>
        public abstract string 表名 { get; }

        public ObservableCollection<DataItem> Rows { get; } = new ObservableCollection<DataItem>();

        /// <summary>Appends the filled rows to the list 表名; returns how many were added.</summary>
        public int Save()
        {
            var list = DataModel<DModel>.Current.ReadListValue(表名, "[]");
            int count = 0;
            foreach (var row in Rows)
            {
                var values = new[] { row.Column1, row.Column2, row.Column3, row.Column4, row.Column5, row.Column6, row.Column7, row.Column8, row.Column9, row.Column10 };
                if (values.All(string.IsNullOrEmpty)) continue;
                var dic = new Dictionary<string, string>();
                for (int i = 0; i < values.Length; i++) dic["Column" + (i + 1)] = values[i] ?? "";
                list.Add(dic);
                count++;
            }
            DataModel<DModel>.Current.WriteListValue(表名, list);
            return count;
        }
    }

    public class PM_拟投入本工程的主要施工设备表 : PM_快捷新增设备表
    {
        public override string 表名 { get { return "拟投入本工程的主要施工设备表"; } }
    }

    public class PM_拟配备本工程的实验和检测仪器设备表 : PM_快捷新增设备表
    {
        public override string 表名 { get { return "拟配备本工程的实验和检测仪器设备表"; } }
    }
}
