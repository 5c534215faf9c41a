using System.Windows.Controls;

namespace TORVIVO.CompanyPkg
{
    /// <summary>
    /// 盐城企业信誉PageModel 的视图
    /// </summary>
    public partial class 盐城企业信誉 : UserControl
    {
        public 盐城企业信誉()
        {
            InitializeComponent();
        }
    }
}
