/*
 * WPF user control whose constructor does nothing beyond loading its layout from XAML.
 */
using System.Windows.Controls;

namespace TORVIVO.CompanyPkg
{
    /// <summary>
    /// 单选项目负责人PagePageModel 的视图
    /// </summary>
    public partial class 单选项目负责人Page : UserControl
    {
        public 单选项目负责人Page()
        {
            InitializeComponent();
        }
    }
}
