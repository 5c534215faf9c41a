/*
 * Code-behind for a page that opens its page model's document on load; any exception is caught,
 * logged and shown to the user.
 */
using System.Windows;
using System.Windows.Controls;
using System;
using TORVIVO.Framework;

namespace TORVIVO.ComnBidderV5;

/// <summary>
/// 招标信息页面.xaml 的交互逻辑
/// </summary>
public partial class 招标信息页面 : UserControl
{
    public 招标信息页面()
    {
        InitializeComponent();
    }

    private void Page_Loaded(object sender, RoutedEventArgs e)
    {
        try
        {
            // A DataContext of any other type becomes null here, so nothing is opened.
            PM_招标信息页面 pageModel = DataContext as PM_招标信息页面;
            pageModel?.OpenDocument();
        }
        catch (Exception ex)
        {
            ServiceManager.LogAndShow("页面加载失败", ex);
        }
    }
}
