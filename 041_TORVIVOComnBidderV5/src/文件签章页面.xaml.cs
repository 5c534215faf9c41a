/*
 * Runs the page model's load-time setup and closes the model's document on unload; failures in
 * either step are logged and shown rather than thrown.
 */
using System.Windows;
using System.Windows.Controls;
using System;
using TORVIVO.Framework;

namespace TORVIVO.ComnBidderV5;

/// <summary>
/// 文件签章页面.xaml 的交互逻辑
/// </summary>
public partial class 文件签章页面 : UserControl
{
    private PM_文件签章页面 pagemodel = null;

    public 文件签章页面()
    {
        InitializeComponent();
    }

    private void Window_Loaded(object sender, RoutedEventArgs e)
    {
        try
        {
            pagemodel = DataContext as PM_文件签章页面;
            // This page calls InitPageLoad, not OpenDocument. A DataContext of another type leaves
            // pagemodel null, so both handlers then do nothing.
            pagemodel?.InitPageLoad();
        }
        catch (Exception ex)
        {
            ServiceManager.LogAndShow("页面加载失败", ex);
        }
    }

    private void Window_Unloaded(object sender, RoutedEventArgs e)
    {
        try
        {
            if (pagemodel != null)
            {
                pagemodel.CloseDocument();
            }
        }
        catch (Exception ex)
        {
            ServiceManager.LogAndShow(ex);
        }
    }
}
