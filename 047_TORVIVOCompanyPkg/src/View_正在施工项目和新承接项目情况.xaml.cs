using System.Windows.Controls;

namespace TORVIVO.CompanyPkg
{
    /// <summary>
    /// 正在施工项目和新承接项目情况PageModel 的视图
    /// </summary>
    public partial class 正在施工项目和新承接项目情况 : UserControl
    {
        public 正在施工项目和新承接项目情况()
        {
            InitializeComponent();
        }
    }
}
