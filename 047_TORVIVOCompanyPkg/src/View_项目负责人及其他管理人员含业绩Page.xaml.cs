/*
 * WPF user control code-behind whose constructor does nothing beyond loading the XAML layout.
 */
using System.Windows.Controls;

namespace TORVIVO.CompanyPkg
{
    /// <summary>
    /// 项目负责人及其他管理人员含业绩PagePageModel 的视图
    /// </summary>
    public partial class 项目负责人及其他管理人员含业绩Page : UserControl
    {
        public 项目负责人及其他管理人员含业绩Page()
        {
            InitializeComponent();
        }
    }
}
