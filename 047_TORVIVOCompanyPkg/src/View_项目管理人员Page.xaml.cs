/*
 * WPF user control code-behind; its constructor only loads the layout from XAML.
 */
using System.Windows.Controls;

namespace TORVIVO.CompanyPkg
{
    /// <summary>
    /// 项目管理人员PagePageModel 的视图
    /// </summary>
    public partial class 项目管理人员Page : UserControl
    {
        public 项目管理人员Page()
        {
            InitializeComponent();
        }
    }
}
