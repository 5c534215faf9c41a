/*
 * WPF user control code-behind; construction only loads the layout from XAML.
 */
using System.Windows.Controls;

namespace TORVIVO.CompanyPkg
{
    /// <summary>
    /// 工程获奖PagePageModel 的视图
    /// </summary>
    public partial class 工程获奖Page : UserControl
    {
        public 工程获奖Page()
        {
            InitializeComponent();
        }
    }
}
