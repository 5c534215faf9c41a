using System.Windows.Controls;

namespace TORVIVO.CompanyPkg
{
    /// <summary>
    /// 项目总负责人单选PageModel 的视图
    /// </summary>
    public partial class 项目总负责人单选 : UserControl
    {
        public 项目总负责人单选()
        {
            InitializeComponent();
        }
    }
}
