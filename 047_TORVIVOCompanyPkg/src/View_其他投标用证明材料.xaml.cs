using System.Windows.Controls;

namespace TORVIVO.CompanyPkg
{
    /// <summary>
    /// 其他投标用证明材料PageModel 的视图
    /// </summary>
    public partial class 其他投标用证明材料 : UserControl
    {
        public 其他投标用证明材料()
        {
            InitializeComponent();
        }
    }
}
