/*
 * WPF user control whose code-behind does nothing but load its XAML layout.
 */
using System.Windows.Controls;

namespace TORVIVO.CompanyPkg
{
    /// <summary>
    /// 项目负责人单选PagePageModel 的视图
    /// </summary>
    public partial class 项目负责人单选Page : UserControl
    {
        public 项目负责人单选Page()
        {
            InitializeComponent();
        }
    }
}
