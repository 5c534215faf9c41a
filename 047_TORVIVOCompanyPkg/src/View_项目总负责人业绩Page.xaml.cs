/*
 * WPF user control whose constructor only loads the layout declared in XAML.
 */
using System.Windows.Controls;

namespace TORVIVO.CompanyPkg
{
    /// <summary>
    /// 项目总负责人业绩PagePageModel 的视图
    /// </summary>
    public partial class 项目总负责人业绩Page : UserControl
    {
        public 项目总负责人业绩Page()
        {
            InitializeComponent();
        }
    }
}
