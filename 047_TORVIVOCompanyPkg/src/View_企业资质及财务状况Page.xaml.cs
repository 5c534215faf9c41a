/*
 * WPF user control code-behind whose constructor loads the XAML layout and does nothing else.
 */
using System.Windows.Controls;

namespace TORVIVO.CompanyPkg
{
    /// <summary>
    /// 企业资质及财务状况PagePageModel 的视图
    /// </summary>
    public partial class 企业资质及财务状况Page : UserControl
    {
        public 企业资质及财务状况Page()
        {
            InitializeComponent();
        }
    }
}
