/*
 * WPF user control code-behind whose constructor only loads the layout that XAML declares.
 */
using System.Windows.Controls;

namespace TORVIVO.CompanyPkg
{
    /// <summary>
    /// 正在施工项目和新承接项目情况PagePageModel 的视图
    /// </summary>
    public partial class 正在施工项目和新承接项目情况Page : UserControl
    {
        public 正在施工项目和新承接项目情况Page()
        {
            InitializeComponent();
        }
    }
}
