using System.Windows.Controls;

namespace TORVIVO.CompanyPkg
{
    /// <summary>
    /// 诉讼仲裁PageModel 的视图
    /// </summary>
    public partial class 诉讼仲裁 : UserControl
    {
        public 诉讼仲裁()
        {
            InitializeComponent();
        }
    }
}
