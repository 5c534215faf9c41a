/*
 * WPF control for a PDF chapter page that hides the select button unless the run mode is "gba",
 * opens its page model's document on load and closes it on unload, logging and showing any error.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using TORVIVO.ComnBidderV5;
using TORVIVO.SydaRix;
using TORVIVO.Framework;

namespace TORVIVO.Bidder.ElroNix
{
    /// <summary>
    /// 章节文件_PDF.xaml 的交互逻辑
    /// </summary>
    public partial class 章节文件_PDF : UserControl
    {
        PM_章节文件_PDF pagemodel = null;
        public 章节文件_PDF()
        {
            InitializeComponent();
            if (ServiceManager.RunMode != "gba")
            { 
                btn_SelectBRIRALIN.Visibility = Visibility.Collapsed;
            }
            
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // If DataContext is not this page model type, pagemodel is null and the next call
                // throws, which the catch below reports.
                pagemodel = this.DataContext as PM_章节文件_PDF;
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
                // The null check skips closing when loading never set the model.
                pagemodel?.CloseDocument();
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow("页面加载失败", ex);
            }

        }


    }
}
