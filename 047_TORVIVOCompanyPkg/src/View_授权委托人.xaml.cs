using System.Windows.Controls;

namespace TORVIVO.CompanyPkg
{
    /// <summary>
    /// 授权委托人PageModel 的视图
    /// </summary>
    public partial class 授权委托人 : UserControl
    {
        public 授权委托人()
        {
            InitializeComponent();
        }
    }
}
