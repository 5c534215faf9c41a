using System.Windows.Controls;

namespace TORVIVO.CompanyPkg
{
    /// <summary>
    /// 项目总负责人业绩PageModel 的视图
    /// </summary>
    public partial class 项目总负责人业绩 : UserControl
    {
        public 项目总负责人业绩()
        {
            InitializeComponent();
        }
    }
}
