/*
 * Code-behind for a page whose behaviour lies entirely in its XAML.
 */
using System.Windows.Controls;

namespace TORVIVO.ComnBidderV5;

/// <summary>
/// 章节文件_清单_EXCEL.xaml 的交互逻辑
/// </summary>
public partial class 章节文件_清单_EXCEL : UserControl
{
    public 章节文件_清单_EXCEL()
    {
        InitializeComponent();
    }
}
