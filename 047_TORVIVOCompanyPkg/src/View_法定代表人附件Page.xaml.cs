/*
 * WPF user control whose constructor only loads the layout defined in XAML.
 */
using System.Windows.Controls;

namespace TORVIVO.CompanyPkg
{
    /// <summary>
    /// 法定代表人附件PagePageModel 的视图
    /// </summary>
    public partial class 法定代表人附件Page : UserControl
    {
        public 法定代表人附件Page()
        {
            InitializeComponent();
        }
    }
}
