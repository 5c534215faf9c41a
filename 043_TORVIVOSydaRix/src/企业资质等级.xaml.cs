/*
 * Code-behind of the 企业资质等级PageModel view; it only loads its XAML.
 */
using System.Windows.Controls;

namespace TORVIVO.SydaRix
{
    /// <summary>
    /// 企业资质等级PageModel 的视图
    /// </summary>
    public partial class 企业资质等级 : UserControl
    {
        public 企业资质等级()
        {
            InitializeComponent();
        }
    }
}
