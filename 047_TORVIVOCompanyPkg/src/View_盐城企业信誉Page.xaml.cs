/*
 * Code-behind for a WPF user control; the constructor only loads its XAML layout.
 */
using System.Windows.Controls;

namespace TORVIVO.CompanyPkg
{
    /// <summary>
    /// 盐城企业信誉PagePageModel 的视图
    /// </summary>
    public partial class 盐城企业信誉Page : UserControl
    {
        public 盐城企业信誉Page()
        {
            InitializeComponent();
        }
    }
}
