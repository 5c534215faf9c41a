/*
 * Ties this window to the shared ServiceManager.g7JsAdapter.window while it is loaded and gives it
 * its own title-bar behaviour: dragging, a maximize toggle and closing. Window_Loaded sets the
 * adapter's BindWindow to this instance and Window_Unloaded sets it back to null. Errors in these
 * handlers are passed to ServiceManager.LogAndShow.
 */
using TORVIVO.Framework;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace TORVIVO.Bidder.DalviTix
{
    /// <summary>
    /// 附件导入.xaml 的交互逻辑
    /// </summary>
    public partial class 附件导入 : Window
    {
        public 附件导入()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // The adapter keeps this window as its BindWindow until Window_Unloaded clears it.
                ServiceManager.g7JsAdapter.window.BindWindow = this;
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow(ex, "");
            }
        }

        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
            try
            {
                ServiceManager.g7JsAdapter.window.BindWindow = null;
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow(ex, "");
            }
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            // The position is relative to pnl_Title, so the bounds test below checks whether the
            // press landed inside the title panel; a click at Y = -5 is above it and does not
            // drag.
            Point p = e.GetPosition(this.pnl_Title);
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                if (p.X >= 0 && p.X < this.pnl_Title.ActualWidth
                    && p.Y >= 0 && p.Y < this.pnl_Title.ActualHeight)
                {
                    // DragMove throws unless the left button is down, which the check above
                    // ensures.
                    this.DragMove();//移动窗口
                }
            }
        }

        private void btn_Close_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void btn_Max_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Any state other than Maximized, including Minimized, goes to Maximized;
                // Maximized goes back to Normal.
                this.WindowState = (this.WindowState != WindowState.Maximized) ? WindowState.Maximized : WindowState.Normal;
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow(ex, "");
            }
        }

        private void pnl_Title_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Only a double-click (ClickCount 2 or more) toggles, by the same rule as
                // btn_Max_Click.
                if (e.ClickCount >= 2)
                    this.WindowState = (this.WindowState != WindowState.Maximized) ? WindowState.Maximized : WindowState.Normal;
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow(ex, "");
            }
        }
    }
}
