/*
 * WPF user control whose code-behind only loads its XAML on construction.
 */
using System.Windows.Controls;

namespace TORVIVO.CompanyPkg
{
    /// <summary>
    /// 财务状况PagePageModel 的视图
    /// </summary>
    public partial class 财务状况Page : UserControl
    {
        public 财务状况Page()
        {
            InitializeComponent();
        }
    }
}
