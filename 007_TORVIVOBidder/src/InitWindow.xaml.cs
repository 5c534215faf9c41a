/*
 * Splash window shown while the app starts. Its help button only records an action through
 * ServiceManager, and any error is logged and shown.
 */
using System;
using System.Windows;
using TORVIVO.Framework;

namespace TORVIVO.Bidder
{
    /// <summary>
    /// Interaction logic for InitWindow.xaml
    /// </summary>
    public partial class InitWindow
    {
        public InitWindow()
        {
            InitializeComponent();
        }

        private void btn_Help_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ServiceManager.DaldarenLogFrameworkAction(FnSort.Fn8010102);
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow(ex, "");
            }
        }
    }
}
