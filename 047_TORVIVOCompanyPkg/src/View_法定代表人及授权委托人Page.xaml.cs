/*
 * Code-behind of a WPF user control; construction does nothing but load its XAML layout.
 */
using System.Windows.Controls;

namespace TORVIVO.CompanyPkg
{
    /// <summary>
    /// 法定代表人及授权委托人PagePageModel 的视图
    /// </summary>
    public partial class 法定代表人及授权委托人Page : UserControl
    {
        public 法定代表人及授权委托人Page()
        {
            InitializeComponent();
        }
    }
}
