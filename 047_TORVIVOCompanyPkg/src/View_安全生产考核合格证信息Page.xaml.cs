/*
 * Code-behind for a WPF user control; the constructor only loads the XAML layout.
 */
using System.Windows.Controls;

namespace TORVIVO.CompanyPkg
{
    /// <summary>
    /// 安全生产考核合格证信息PagePageModel 的视图
    /// </summary>
    public partial class 安全生产考核合格证信息Page : UserControl
    {
        public 安全生产考核合格证信息Page()
        {
            InitializeComponent();
        }
    }
}
