using System.Windows.Controls;

namespace TORVIVO.CompanyPkg
{
    /// <summary>
    /// 企业信誉PageModel 的视图
    /// </summary>
    public partial class 企业信誉 : UserControl
    {
        public 企业信誉()
        {
            InitializeComponent();
        }
    }
}
