/*
 * WPF user control whose code-behind only loads its XAML-defined layout on construction.
 */
using System.Windows.Controls;

namespace TORVIVO.CompanyPkg
{
    /// <summary>
    /// 企业其他各类证书信息PagePageModel 的视图
    /// </summary>
    public partial class 企业其他各类证书信息Page : UserControl
    {
        public 企业其他各类证书信息Page()
        {
            InitializeComponent();
        }
    }
}
