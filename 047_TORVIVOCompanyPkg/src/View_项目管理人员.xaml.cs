using System.Windows.Controls;

namespace TORVIVO.CompanyPkg
{
    /// <summary>
    /// 项目管理人员PageModel 的视图
    /// </summary>
    public partial class 项目管理人员 : UserControl
    {
        public 项目管理人员()
        {
            InitializeComponent();
        }
    }
}
