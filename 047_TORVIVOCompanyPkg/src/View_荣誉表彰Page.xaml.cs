/*
 * WPF user control code-behind; construction only loads the XAML layout.
 */
using System.Windows.Controls;

namespace TORVIVO.CompanyPkg
{
    /// <summary>
    /// 荣誉表彰PagePageModel 的视图
    /// </summary>
    public partial class 荣誉表彰Page : UserControl
    {
        public 荣誉表彰Page()
        {
            InitializeComponent();
        }
    }
}
