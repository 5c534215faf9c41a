using System.Windows.Controls;

namespace TORVIVO.CompanyPkg
{
    /// <summary>
    /// 授权委托人信息PageModel 的视图
    /// </summary>
    public partial class 授权委托人信息 : UserControl
    {
        public 授权委托人信息()
        {
            InitializeComponent();
        }
    }
}
