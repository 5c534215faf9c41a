/*
 * Code-behind for a page that runs its page model's load-time initialisation and reports any
 * exception through the service manager.
 */
using System.Windows;
using System.Windows.Controls;
using System;
using TORVIVO.Framework;

namespace TORVIVO.ComnBidderV5;

/// <summary>
/// 清单编制页面.xaml 的交互逻辑
/// </summary>
public partial class 清单编制页面 : UserControl
{
    public 清单编制页面()
    {
        InitializeComponent();
    }

    private void Page_Loaded(object sender, RoutedEventArgs e)
    {
        try
        {
            // A DataContext of any other type becomes null, so initialisation is skipped.
            PM_清单编制页面 pageModel = DataContext as PM_清单编制页面;
            pageModel?.InitPageLoad();
        }
        catch (Exception ex)
        {
            ServiceManager.LogAndShow("页面加载失败", ex);
        }
    }
}
