/*
 * Code-behind for the main window. The constructor registers the window and a new
 * MainWindowPageModel with ServiceManager and binds that model as the DataContext. The handlers
 * drive the custom title-bar buttons and a debug popup, and start the service monitor once the
 * window handle exists. Closing the window calls ServiceManager.QuitWithoutDelay. Every handler
 * catches its own exceptions and reports them through ServiceManager.
 */
using TORVIVO.Framework;
using MahApps.Metro.Controls;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;

namespace TORVIVO.Viewer
{
    public partial class MainWindow : MetroWindow
    {
        public MainWindow()
        {
            InitializeComponent();
            ServiceManager.MainWindow = this;
            // The same model instance is kept in ServiceManager and used as the DataContext, so
            // bindings and code that reach the model through ServiceManager share one state.
            ServiceManager.MainWindowModel = new MainWindowPageModel();
            this.DataContext = ServiceManager.MainWindowModel;
        }

        private void MainFrom_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                // Errors here are only logged, not shown, and e.Cancel is never set, so the close
                // always goes ahead.
                ServiceManager.QuitWithoutDelay();
            }
            catch (Exception ex)
            {
                ServiceManager.LogError(ex);
            }
        }

        private void MainFrom_StateChanged(object sender, EventArgs e)
        {
            try
            {
                // This runs on every state change, including changes made by btn_Max_Click, so the
                // tooltip offers "restore down" while maximized and "maximize" otherwise.
                btn_Max.ToolTip = this.WindowState == WindowState.Maximized ? "向下还原" : "最大化";
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow(ex, "");
            }
        }

        private void btn_Min_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Clicking while minimized restores to Normal, not to any earlier maximized state.
                this.WindowState = this.WindowState == WindowState.Minimized ? WindowState.Normal : WindowState.Minimized;
            }
            catch (Exception ex) { ServiceManager.LogAndShow(ex, ""); }
        }

        private void btn_Max_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.WindowState = this.WindowState == WindowState.Maximized ? WindowState.Normal : WindowState.Maximized;
            }
            catch (Exception ex) { ServiceManager.LogAndShow(ex, ""); }
        }

        private void btn_Close_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Close raises the Closing event, which routes through MainFrom_Closing to
                // QuitWithoutDelay.
                this.Close();
            }
            catch (Exception ex) { ServiceManager.LogAndShow(ex, ""); }
        }

        private void btn_Debug_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                pop_Debug.IsOpen = true;
            }
            catch (Exception ex) { ServiceManager.LogAndShow(ex, ""); }
        }

        private void MainFrom_SourceInitialized(object sender, EventArgs e)
        {
            try
            {
                // SourceInitialized fires once the window handle has been created and before the
                // window is first shown.
                ServiceManager.StartServiceMonitor();
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow(ex, "");
            }
        }
    }
}
