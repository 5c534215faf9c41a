using System.Windows.Controls;

namespace TORVIVO.CompanyPkg
{
    /// <summary>
    /// 项目负责人单选PageModel 的视图
    /// </summary>
    public partial class 项目负责人单选 : UserControl
    {
        public 项目负责人单选()
        {
            InitializeComponent();
        }
    }
}
