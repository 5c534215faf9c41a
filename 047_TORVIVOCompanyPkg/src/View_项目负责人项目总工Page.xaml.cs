/*
 * Code-behind of a WPF user control; its constructor just loads the XAML layout.
 */
using System.Windows.Controls;

namespace TORVIVO.CompanyPkg
{
    /// <summary>
    /// 项目负责人项目总工PagePageModel 的视图
    /// </summary>
    public partial class 项目负责人项目总工Page : UserControl
    {
        public 项目负责人项目总工Page()
        {
            InitializeComponent();
        }
    }
}
