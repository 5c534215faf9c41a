using System.Windows.Controls;

namespace TORVIVO.CompanyPkg
{
    /// <summary>
    /// 辽宁投标人基本信息PageModel 的视图
    /// </summary>
    public partial class 辽宁投标人基本信息 : UserControl
    {
        public 辽宁投标人基本信息()
        {
            InitializeComponent();
        }
    }
}
