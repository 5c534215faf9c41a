/*
 * WPF user control code-behind; the constructor only loads the layout declared in XAML.
 */
using System.Windows.Controls;

namespace TORVIVO.CompanyPkg
{
    /// <summary>
    /// 企业业绩PagePageModel 的视图
    /// </summary>
    public partial class 企业业绩Page : UserControl
    {
        public 企业业绩Page()
        {
            InitializeComponent();
        }
    }
}
