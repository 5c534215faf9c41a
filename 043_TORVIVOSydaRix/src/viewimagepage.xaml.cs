/*
 * Shows an image file in its own window, converting it the same way ImageControl does, behind a
 * custom title bar. Pressing inside pnl_Title drags the window, and both btn_Max_Click and a
 * double-click in pnl_Title_MouseDown toggle maximized and normal. btn_Close_Click closes the
 * window with a false DialogResult. Exceptions in these handlers go to ServiceManager.LogAndShow.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Input;
using TORVIVO.Framework;

namespace TORVIVO.SydaRix
{
    /// <summary>
    /// ViewImagePage.xaml 的交互逻辑
    /// </summary>
    public partial class ViewImagePage : Window
    {
        [DllImport("gdi32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool DeleteObject(IntPtr hObject);

        public ViewImagePage(string filepath)
        {
            InitializeComponent();

            // If the file is missing, img_Attach gets no source and the constructor still
            // completes.
            if (File.Exists(filepath))
            {
                using (var tempbbg = new System.Drawing.Bitmap(filepath))
                {
                    IntPtr hBitmap = tempbbg.GetHbitmap();
                    try
                    {
                        img_Attach.Source = Imaging.CreateBitmapSourceFromHBitmap(
                                               hBitmap,
                                               IntPtr.Zero,
                                               Int32Rect.Empty,
                                               BitmapSizeOptions.FromEmptyOptions());
                    }
                    finally
                    {
                        DeleteObject(hBitmap);
                    }
                }
            }
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);

            Point position = e.GetPosition(pnl_Title);
            // DragMove throws InvalidOperationException unless the left button is down, which is
            // why this check comes first.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                // The position is relative to pnl_Title, so only presses inside its bounds drag:
                // for a 300×32 panel, (120, 10) drags and (120, 40) does not.
                if (position.X >= 0 && position.X < pnl_Title.ActualWidth && position.Y >= 0 && position.Y < pnl_Title.ActualHeight)
                {
                    this.DragMove();
                }
            }
        }

        /// <summary>
        /// 关闭页面
        /// </summary>
        private void btn_Close_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Setting DialogResult is valid only for a window opened with ShowDialog, and
                // there it also closes the window.
                this.DialogResult = false;
                this.Close();
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow(ex, "");
            }
        }

        /// <summary>
        /// 最大化/还原窗口
        /// </summary>
        private void btn_Max_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Any state other than Maximized, including Minimized, goes to Maximized, and
                // Maximized goes back to Normal.
                this.WindowState = this.WindowState != WindowState.Maximized ? WindowState.Maximized : WindowState.Normal;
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
                // ClickCount is 2 on a double-click, so single presses leave the window state
                // unchanged.
                if (e.ClickCount >= 2)
                    this.WindowState = this.WindowState != WindowState.Maximized ? WindowState.Maximized : WindowState.Normal;
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow(ex, "");
            }
        }
    }
}
