/*
 * WPF user control code-behind whose constructor only loads the XAML-declared layout.
 */
using System.Windows.Controls;

namespace TORVIVO.CompanyPkg
{
    /// <summary>
    /// 辽宁投标人基本信息PagePageModel 的视图
    /// </summary>
    public partial class 辽宁投标人基本信息Page : UserControl
    {
        public 辽宁投标人基本信息Page()
        {
            InitializeComponent();
        }
    }
}
