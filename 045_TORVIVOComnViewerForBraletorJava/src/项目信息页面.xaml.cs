/*
 * WPF user control code-behind; its constructor only builds the layout declared in the paired
 * XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace TORVIVO.ComnViewerForBraletorJava
{
    /// <summary>
    /// 项目信息页面.xaml 的交互逻辑
    /// </summary>
    public partial class 项目信息页面 : UserControl
    {
        public 项目信息页面()
        {
            // Named elements from the XAML stay null until this call runs.
            InitializeComponent();
        }
    }
}
