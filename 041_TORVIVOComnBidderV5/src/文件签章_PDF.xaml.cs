/*
 * Hosts a PDF signing view. On load it opens the page model's document and places it in the
 * document control, and on unload it closes that document.
 */
using System.Windows;
using System.Windows.Controls;
using System;
using TORVIVO.Framework;

namespace TORVIVO.ComnBidderV5;

/// <summary>
/// 文件签章_PDF.xaml 的交互逻辑
/// </summary>
public partial class 文件签章_PDF : UserControl
{
    private PM_文件签章_PDF pagemodel = null;

    public 文件签章_PDF()
    {
        InitializeComponent();
    }

    private void Page_Loaded(object sender, RoutedEventArgs e)
    {
        try
        {
            // The model is stored in a field so the Unloaded handler closes the same model, even
            // if opening it fails.
            pagemodel = DataContext as PM_文件签章_PDF;
            // There is no null check here, so a DataContext of another type throws, and the catch
            // reports it.
            pagemodel.OpenDocument();
            // The driver's signing window is bound into the document control this host shows.
            ctl_Document.Child = pagemodel.Document;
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
