/*
 * Code-behind for a WPF user control; construction only runs InitializeComponent on the XAML.
 */
using System.Windows.Controls;

namespace TORVIVO.CompanyPkg
{
    /// <summary>
    /// 企业经营资质PagePageModel 的视图
    /// </summary>
    public partial class 企业经营资质Page : UserControl
    {
        public 企业经营资质Page()
        {
            InitializeComponent();
        }
    }
}
