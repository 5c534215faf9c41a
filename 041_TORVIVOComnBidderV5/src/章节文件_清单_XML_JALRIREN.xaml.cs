/*
 * Ties a document's lifetime to the page: it opens the page model's document when the page loads
 * and closes it when the page unloads. Exceptions from either step are caught, logged and shown to
 * the user.
 */
using System.Windows;
using System.Windows.Controls;
using System;
using TORVIVO.Framework;

namespace TORVIVO.ComnBidderV5;

/// <summary>
/// 章节文件_清单_XML_JALRIREN.xaml 的交互逻辑
/// </summary>
public partial class 章节文件_清单_XML_JALRIREN : UserControl
{
    private PM_章节文件_清单_XML_JALRIREN pagemodel = null;

    public 章节文件_清单_XML_JALRIREN()
    {
        InitializeComponent();
    }

    private void Page_Loaded(object sender, RoutedEventArgs e)
    {
        try
        {
            // DataContext must be a PM_章节文件_清单_XML_JALRIREN by the time the page loads.
            pagemodel = DataContext as PM_章节文件_清单_XML_JALRIREN;
            // If the DataContext is not this model type, this line throws a
            // NullReferenceException, which the catch logs and shows.
            pagemodel.OpenDocument();
        }
        catch (Exception ex)
        {
            ServiceManager.LogAndShow("页面加载失败", ex);
        }
    }

    private void Page_Unloaded(object sender, RoutedEventArgs e)
    {
        try
        {
            // This also covers the case where loading assigned null because the DataContext was of
            // another type.
            if (pagemodel != null)
            {
                pagemodel.CloseDocument();
            }
        }
        catch (Exception ex)
        {
            ServiceManager.LogAndShow("页面加载失败", ex);
        }
    }
}
