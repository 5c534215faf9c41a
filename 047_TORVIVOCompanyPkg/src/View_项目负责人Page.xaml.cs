/*
 * Code-behind of a WPF user control whose constructor only loads XAML.
 */
using System.Windows.Controls;

namespace TORVIVO.CompanyPkg
{
    /// <summary>
    /// 项目负责人PagePageModel 的视图
    /// </summary>
    public partial class 项目负责人Page : UserControl
    {
        public 项目负责人Page()
        {
            InitializeComponent();
        }
    }
}
