/*
 * Code-behind for a user control whose only work is loading its XAML layout.
 */
using System.Windows.Controls;

namespace TORVIVO.ComnViewerV5
{
    /// <summary>
    /// 项目信息页面.xaml 的交互逻辑
    /// </summary>
    public partial class 项目信息页面 : UserControl
    {
        public 项目信息页面()
        {
            InitializeComponent();
        }
    }
}
