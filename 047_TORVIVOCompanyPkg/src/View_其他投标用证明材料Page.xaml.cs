/*
 * Code-behind of a WPF user control; its constructor only loads the XAML-declared layout.
 */
using System.Windows.Controls;

namespace TORVIVO.CompanyPkg
{
    /// <summary>
    /// 其他投标用证明材料PagePageModel 的视图
    /// </summary>
    public partial class 其他投标用证明材料Page : UserControl
    {
        public 其他投标用证明材料Page()
        {
            InitializeComponent();
        }
    }
}
