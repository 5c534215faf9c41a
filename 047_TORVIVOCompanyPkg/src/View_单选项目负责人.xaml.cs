using System.Windows.Controls;

namespace TORVIVO.CompanyPkg
{
    /// <summary>
    /// 单选项目负责人PageModel 的视图
    /// </summary>
    public partial class 单选项目负责人 : UserControl
    {
        public 单选项目负责人()
        {
            InitializeComponent();
        }
    }
}
