/*
 * Code-behind for a page that does nothing beyond building its XAML content.
 */
using System.Windows.Controls;

namespace TORVIVO.ComnBidderV5;

/// <summary>
/// 章节文件_HTML_JALRIREN.xaml 的交互逻辑
/// </summary>
public partial class 章节文件_HTML_JALRIREN : UserControl
{
    public 章节文件_HTML_JALRIREN()
    {
        InitializeComponent();
    }
}
