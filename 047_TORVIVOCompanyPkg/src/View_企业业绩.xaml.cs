using System.Windows.Controls;

namespace TORVIVO.CompanyPkg
{
    /// <summary>
    /// 企业业绩PageModel 的视图
    /// </summary>
    public partial class 企业业绩 : UserControl
    {
        public 企业业绩()
        {
            InitializeComponent();
        }
    }
}
