using System.Windows.Controls;

namespace TORVIVO.CompanyPkg
{
    /// <summary>
    /// 法定代表人附件PageModel 的视图
    /// </summary>
    public partial class 法定代表人附件 : UserControl
    {
        public 法定代表人附件()
        {
            InitializeComponent();
        }
    }
}
