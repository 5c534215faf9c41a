/*
 * Code-behind for a detail window: pressing the left button over pnl_Title drags the window, and
 * double-clicking the title or pressing the max button toggles between maximized and normal. The
 * close button closes it with a false DialogResult, and the mouse wheel scrolls a ScrollViewer
 * sideways. Exceptions from the button and double-click handlers are passed to
 * ServiceManager.LogAndShow.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using TORVIVO.Framework;


namespace TORVIVO.SydaRix
{
    /// <summary>
    /// ViewDetailPage.xaml 的交互逻辑
    /// </summary>
    public partial class ViewDetailPage : Window
    {
        public ViewDetailPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs for left clicks anywhere on the window, so the bounds test against pnl_Title keeps
        /// drags to the title area; DragMove needs the left button still down.
        /// </summary>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            Point p = e.GetPosition(pnl_Title);
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                if (p.X >= 0 && p.X < pnl_Title.ActualWidth && p.Y >= 0 && p.Y < pnl_Title.ActualHeight)
                {
                    this.DragMove();
                }
            }
        }

        /// <summary>
        /// Repeats the override's title-bounds test from the title panel's own event.
        /// </summary>
        private void pnl_Title_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Point p = e.GetPosition(pnl_Title);
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                if (p.X >= 0 && p.X < pnl_Title.ActualWidth && p.Y >= 0 && p.Y < pnl_Title.ActualHeight)
                {
                    this.DragMove();
                }
            }
        }

        private void ScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ScrollViewer temp = sender as ScrollViewer;
            // A positive Delta (wheel up) scrolls left and a negative or zero one scrolls right;
            // marking the event handled stops the default vertical scroll.
            if (e.Delta > 0)
            {
                temp.LineLeft();
            }
            else
            {
                temp.LineRight();
            }
            e.Handled = true;
        }

        private void btn_Close_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // DialogResult can only be set on a window shown with ShowDialog; otherwise this
                // throws, the catch logs it, and Close is skipped.
                DialogResult = false;
                this.Close();
            }
            catch (Exception exc)
            {
                ServiceManager.LogAndShow(exc, "");
            }
        }

        private void btn_Max_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.WindowState = this.WindowState != WindowState.Maximized ? WindowState.Maximized : WindowState.Normal;
            }
            catch (Exception exc)
            {
                ServiceManager.LogAndShow(exc, "");
            }
        }

        private void pnl_Title_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // ClickCount of 2 is a double-click; three or more clicks also toggle.
                if (e.ClickCount >= 2)
                    this.WindowState = this.WindowState != WindowState.Maximized ? WindowState.Maximized : WindowState.Normal;
            }
            catch (Exception exc)
            {
                ServiceManager.LogAndShow(exc, "");
            }
        }


    }
}
