using System.Windows.Controls;

namespace TORVIVO.CompanyPkg
{
    /// <summary>
    /// 辽宁项目管理机构人员PageModel 的视图
    /// </summary>
    public partial class 辽宁项目管理机构人员 : UserControl
    {
        public 辽宁项目管理机构人员()
        {
            InitializeComponent();
        }
    }
}
