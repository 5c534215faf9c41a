/*
 * Code-behind of a WPF user control whose constructor just loads its XAML layout.
 */
using System.Windows.Controls;

namespace TORVIVO.CompanyPkg
{
    /// <summary>
    /// 企业信誉PagePageModel 的视图
    /// </summary>
    public partial class 企业信誉Page : UserControl
    {
        public 企业信誉Page()
        {
            InitializeComponent();
        }
    }
}
