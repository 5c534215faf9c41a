/*
 * Code-behind for a Metro window that hosts a page model's browser. On load it binds itself as the
 * shared JS adapter's window and asks its DataContext, taken as PM_企业数据导入页面, to open its URL. On
 * unload it closes that browser and clears the binding. The other handlers close, maximize or
 * restore the window and keep the two size buttons in step with its state, and each handler logs
 * and shows exceptions rather than letting them escape.
 */
using TORVIVO.Framework;
using System;
using System.Windows;
using System.Windows.Controls;

namespace TORVIVO.ComnBidderV5
{
    /// <summary>
    /// 企业数据导入页面.xaml 的交互逻辑
    /// </summary>
    public partial class 企业数据导入页面 : MahApps.Metro.Controls.MetroWindow
    {
        PM_企业数据导入页面 pagemodel = null;
        public 企业数据导入页面()
        {
            InitializeComponent();
        }


        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                ServiceManager.g7JsAdapter.window.BindWindow = this;
                // If the DataContext is missing or of another type, the cast gives null, so no
                // page loads, yet this window stays bound to the adapter.
                pagemodel = this.DataContext as PM_企业数据导入页面;
                pagemodel?.OpenUrl();
            }
            catch(Exception ex)
            {
                ServiceManager.LogAndShow(ex);
            }
        }

        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
            try
            {
                pagemodel?.CloseBrowser();
                ServiceManager.g7JsAdapter.window.BindWindow = null;
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow(ex);
            }

        }
        private void btn_Close_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.Close();
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow(ex);
            }
        }

        private void btn_Max_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.WindowState = WindowState.Maximized;
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow(ex);
            }
        }

        private void btn_UnMax_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.WindowState = WindowState.Normal;
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow(ex);
            }
        }

        private void Window_StateChanged(object sender, EventArgs e)
        {
            try
            {
                // Exactly one button shows: Max while the window is normal or minimized, and UnMax
                // while it is maximized.
                btn_Max.Visibility = this.WindowState != WindowState.Maximized ? Visibility.Visible : Visibility.Collapsed;
                btn_UnMax.Visibility = this.WindowState == WindowState.Maximized ? Visibility.Visible : Visibility.Collapsed;
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow(ex);
            }
        }
    }

}
