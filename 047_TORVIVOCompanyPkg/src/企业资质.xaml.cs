/*
 * Code-behind for a WPF user control whose constructor only builds its XAML-defined interface.
 */
using System.Windows;
using System.Windows.Controls;

namespace TORVIVO.CompanyPkg
{
    /// <summary>
    /// 企业资质.xaml 的交互逻辑
    /// </summary>
    public partial class 企业资质 : UserControl
    {
        public 企业资质()
        {
            // Loads the XAML markup; named elements are unset until this call runs.
            InitializeComponent();
        }
    }
}
