/*
 * Code-behind of a WPF user control; construction only runs InitializeComponent on its XAML.
 */
using System.Windows.Controls;

namespace TORVIVO.CompanyPkg
{
    /// <summary>
    /// 辽宁项目管理机构人员PagePageModel 的视图
    /// </summary>
    public partial class 辽宁项目管理机构人员Page : UserControl
    {
        public 辽宁项目管理机构人员Page()
        {
            InitializeComponent();
        }
    }
}
