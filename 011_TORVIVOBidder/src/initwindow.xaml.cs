/*
 * Code-behind for the startup splash window: it builds the XAML and logs an action when its help
 * button is clicked.
 */
using System;
using System.Windows;
using TORVIVO.Framework;

namespace TORVIVO.Bidder
{
    /// <summary>
    /// initwindow.xaml 的交互逻辑
    /// </summary>
    public partial class InitWindow : Window
    {
        public InitWindow()
        {
            InitializeComponent();
        }
        private void btn_Help_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ServiceManager.DaldarenLogFrameworkAction(FnSort.启动窗口帮助, null);
            }
            catch (Exception ex)
            {
                // Failures in action logging are logged and shown rather than rethrown.
                ServiceManager.LogAndShow(ex, "");
            }
        }
    }
}
