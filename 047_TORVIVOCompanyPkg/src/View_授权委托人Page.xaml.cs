/*
 * Code-behind of a WPF user control whose constructor only loads XAML.
 */
using System.Windows.Controls;

namespace TORVIVO.CompanyPkg
{
    /// <summary>
    /// 授权委托人PagePageModel 的视图
    /// </summary>
    public partial class 授权委托人Page : UserControl
    {
        public 授权委托人Page()
        {
            InitializeComponent();
        }
    }
}
