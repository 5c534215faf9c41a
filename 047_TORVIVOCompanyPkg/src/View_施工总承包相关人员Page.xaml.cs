/*
 * Code-behind for a WPF user control; its constructor just runs InitializeComponent on the XAML.
 */
using System.Windows.Controls;

namespace TORVIVO.CompanyPkg
{
    /// <summary>
    /// 施工总承包相关人员PagePageModel 的视图
    /// </summary>
    public partial class 施工总承包相关人员Page : UserControl
    {
        public 施工总承包相关人员Page()
        {
            InitializeComponent();
        }
    }
}
