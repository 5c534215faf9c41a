using System.Windows.Controls;

namespace TORVIVO.CompanyPkg
{
    /// <summary>
    /// 工程获奖PageModel 的视图
    /// </summary>
    public partial class 工程获奖 : UserControl
    {
        public 工程获奖()
        {
            InitializeComponent();
        }
    }
}
