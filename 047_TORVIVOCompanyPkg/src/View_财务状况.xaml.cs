using System.Windows.Controls;

namespace TORVIVO.CompanyPkg
{
    /// <summary>
    /// 财务状况PageModel 的视图
    /// </summary>
    public partial class 财务状况 : UserControl
    {
        public 财务状况()
        {
            InitializeComponent();
        }
    }
}
