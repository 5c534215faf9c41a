/*
 * Code-behind for a Metro window hosting the PM_报价项选择页面 page model's browser, which works on the
 * shared business adapter's fast data. On load it points the JS adapter's window binding at itself
 * before opening the URL. On unload it closes the browser first and then clears that binding. A
 * close without DialogResult true must pass an unsaved-edit confirmation, after which pending
 * changes are dropped, while a true result keeps them.
 */
using TORVIVO.Framework;
using MahApps.Metro.Controls;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace TORVIVO.ComnBidderV5
{
    /// <summary>
    /// 报价项选择页面.xaml 的交互逻辑
    /// </summary>
    public partial class 报价项选择页面 : MetroWindow
    {
        PM_报价项选择页面 pagemodel = null;
        public 报价项选择页面()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                ServiceManager.g7JsAdapter.window.BindWindow = this;
                pagemodel = this.DataContext as PM_报价项选择页面;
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
                // pagemodel is null when Loaded failed to cast the DataContext, and in that case
                // only the binding reset runs.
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
                // A DialogResult of false and a DialogResult of null are treated alike. Declining
                // the prompt sets e.Cancel, so the window stays open with its edits intact.
                var business = ServiceManager.g7JsAdapter.business as JsBusinessAdapter;
                //取消
                if (this.DialogResult != true && business.fast.IsChanged && !GMessageHelper.Question("您已进行编辑，确定不保存修改的数据吗？"))
                {
                    e.Cancel = true;
                    return;
                }

                // This runs even when IsChanged was false, so changes are discarded on every close
                // not confirmed by a true DialogResult.
                if (this.DialogResult != true)
                    business.fast.DropChanges();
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
                // Both visibilities are recomputed from WindowState on each change, so only one of
                // the two buttons is shown at a time.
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
