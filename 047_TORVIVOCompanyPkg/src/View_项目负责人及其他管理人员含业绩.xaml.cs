using System.Windows.Controls;

namespace TORVIVO.CompanyPkg
{
    /// <summary>
    /// 项目负责人及其他管理人员含业绩PageModel 的视图
    /// </summary>
    public partial class 项目负责人及其他管理人员含业绩 : UserControl
    {
        public 项目负责人及其他管理人员含业绩()
        {
            InitializeComponent();
        }
    }
}
