/*
 * Code-behind for a page with no logic beyond building its XAML content.
 */
using System.Windows.Controls;

namespace TORVIVO.ComnBidderV5;

/// <summary>
/// 招标项目信息页面.xaml 的交互逻辑
/// </summary>
public partial class 招标项目信息页面 : UserControl
{
    public 招标项目信息页面()
    {
        InitializeComponent();
    }
}
