/*
 * Code-behind for a WPF user control; the constructor just loads the XAML-defined layout.
 */
using System.Windows.Controls;

namespace TORVIVO.CompanyPkg
{
    /// <summary>
    /// 项目总负责人单选PagePageModel 的视图
    /// </summary>
    public partial class 项目总负责人单选Page : UserControl
    {
        public 项目总负责人单选Page()
        {
            InitializeComponent();
        }
    }
}
