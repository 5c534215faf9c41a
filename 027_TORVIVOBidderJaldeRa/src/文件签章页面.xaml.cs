/*
 * Code-behind that, when loaded, takes its DataContext as the page model and initializes it, and
 * closes that model's document when unloaded; exceptions from either step are logged and shown
 * instead of propagating.
 */
using TORVIVO.ComnBidderV5;
using TORVIVO.Framework;
using System;
using System.Windows;
using System.Windows.Controls;

namespace TORVIVO.Bidder.JaldeRa
{
    /// <summary>
    /// 文件签章页面.xaml 的交互逻辑
    /// </summary>
    public partial class 文件签章页面 : UserControl
    {
        PM_文件签章页面 pagemodel = null;
        public 文件签章页面()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // If the DataContext is another type, pagemodel stays null and both initialization
                // and closing are skipped.
                pagemodel = this.DataContext as PM_文件签章页面;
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
                // Only a model captured during Loaded gets its document closed.
                if (pagemodel != null)
                    pagemodel.CloseDocument();
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow(ex, "");
            }
            
        }
    }
}
