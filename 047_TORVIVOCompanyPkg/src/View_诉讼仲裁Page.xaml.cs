/*
 * Code-behind of a WPF user control whose constructor just loads XAML.
 */
using System.Windows.Controls;

namespace TORVIVO.CompanyPkg
{
    /// <summary>
    /// 诉讼仲裁PagePageModel 的视图
    /// </summary>
    public partial class 诉讼仲裁Page : UserControl
    {
        public 诉讼仲裁Page()
        {
            InitializeComponent();
        }
    }
}
