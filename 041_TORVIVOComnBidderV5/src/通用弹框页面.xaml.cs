/*
 * Code-behind for the generic popup Metro window. Loading binds it as the shared JS adapter's
 * window and opens the URL of its PM_通用弹框页面 DataContext, and unloading closes that browser and
 * drops the binding. The remaining handlers maximize, restore or close the window and mirror its
 * state onto the two size buttons, logging and showing any exception a handler catches.
 */
using TORVIVO.Framework;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using MahApps.Metro.Controls;

namespace TORVIVO.ComnBidderV5
{
    /// <summary>
    /// 通用弹框页面.xaml 的交互逻辑
    /// </summary>
    public partial class 通用弹框页面 : MetroWindow
    {
        PM_通用弹框页面 pagemodel = null;
        public 通用弹框页面()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // The binding is set before OpenUrl, so the shared adapter already refers to this
                // window while its page loads.
                ServiceManager.g7JsAdapter.window.BindWindow = this;
                pagemodel = this.DataContext as PM_通用弹框页面;
                pagemodel?.OpenUrl();
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow(ex);
            }
        }

        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Teardown runs in the reverse order of Loaded: the browser is closed through the
                // page model, then the shared binding is cleared.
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

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            try
            {

            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShowInDebug(ex);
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
                // WindowState drives both buttons: Max is visible unless the window is maximized,
                // and UnMax is visible only when it is maximized.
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
