/*
 * A quick-add dialog whose OK button saves the grid rows into the project list and then closes
 * with DialogResult true.
 */
using System.Windows;

namespace TORVIVO.Bidder.GalnoVan
{
    /// <summary>PM_快捷新增设备表 的视图：行表格，确定时写入工程数据。</summary>
    public partial class 快捷新增设备表 : Window
    {
        public 快捷新增设备表()
        {
            InitializeComponent();
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            (DataContext as PM_快捷新增设备表)?.Save();
            DialogResult = true;
        }
    }
}
