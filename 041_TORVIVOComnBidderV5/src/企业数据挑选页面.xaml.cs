/*
 * Code-behind for a Metro window whose page model's browser edits data held by the shared business
 * adapter's fast object. Loading binds the window to the JS adapter and opens the page model's
 * URL, and unloading closes the browser and unbinds. A close without a true DialogResult asks
 * before discarding unsaved edits and drops them when allowed, while a true DialogResult leaves
 * them in place. The other handlers close, maximize or restore the window, and each one logs the
 * exceptions it catches.
 */
using TORVIVO.Framework;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace TORVIVO.ComnBidderV5
{
    /// <summary>
    /// 企业数据挑选页面.xaml 的交互逻辑
    /// </summary>
    public partial class 企业数据挑选页面 : MahApps.Metro.Controls.MetroWindow
    {
        PM_企业数据挑选页面 pagemodel = null;
        public 企业数据挑选页面()
        {
            InitializeComponent();
        }


        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                ServiceManager.g7JsAdapter.window.BindWindow = this;
                pagemodel = this.DataContext as PM_企业数据挑选页面;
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
                // Example: with DialogResult null and IsChanged true, a "no" to the discard
                // question cancels the close; a "yes" falls through so DropChanges runs. With
                // DialogResult true, neither branch applies.
                var business = ServiceManager.g7JsAdapter.business as JsBusinessAdapter;
                //取消
                if (this.DialogResult != true && business.fast.IsChanged && !GMessageHelper.Question("您已进行编辑，确定不保存修改的数据吗？"))
                {
                    e.Cancel = true;
                    return;
                }

                // This is also reached when nothing was changed, so DropChanges runs on every
                // close that is not confirmed with a true DialogResult.
                if (this.DialogResult != true)
                    business.fast.DropChanges();
            }
            catch (Exception ex)
            {
                // Unlike the other handlers, this one reports through LogAndShowInDebug.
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
                // Max shows whenever the window is not maximized, and UnMax only when it is.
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
