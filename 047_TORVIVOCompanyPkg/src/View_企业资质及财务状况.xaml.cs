using System.Windows.Controls;

namespace TORVIVO.CompanyPkg
{
    /// <summary>
    /// 企业资质及财务状况PageModel 的视图
    /// </summary>
    public partial class 企业资质及财务状况 : UserControl
    {
        public 企业资质及财务状况()
        {
            InitializeComponent();
        }
    }
}
