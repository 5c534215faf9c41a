using System.Windows.Controls;

namespace TORVIVO.CompanyPkg
{
    /// <summary>
    /// 荣誉表彰PageModel 的视图
    /// </summary>
    public partial class 荣誉表彰 : UserControl
    {
        public 荣誉表彰()
        {
            InitializeComponent();
        }
    }
}
