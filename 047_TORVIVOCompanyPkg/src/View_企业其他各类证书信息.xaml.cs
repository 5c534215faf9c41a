using System.Windows.Controls;

namespace TORVIVO.CompanyPkg
{
    /// <summary>
    /// 企业其他各类证书信息PageModel 的视图
    /// </summary>
    public partial class 企业其他各类证书信息 : UserControl
    {
        public 企业其他各类证书信息()
        {
            InitializeComponent();
        }
    }
}
