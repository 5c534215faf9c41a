using System.Windows.Controls;

namespace TORVIVO.CompanyPkg
{
    /// <summary>
    /// 企业经营资质PageModel 的视图
    /// </summary>
    public partial class 企业经营资质 : UserControl
    {
        public 企业经营资质()
        {
            InitializeComponent();
        }
    }
}
