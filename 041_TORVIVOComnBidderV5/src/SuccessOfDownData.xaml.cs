/*
 * Code-behind for the window shown after a successful data download. When it loads, it closes the
 * window held in _Owner, first hiding that window's own owner if it is a frmBackground. The OK
 * button closes this window.
 */
using TORVIVO.Framework;
using System;
using System.Windows;

namespace TORVIVO.ComnBidderV5
{
    /// <summary>
    /// SuccessOfDownData.xaml 的交互逻辑
    /// </summary>
    public partial class SuccessOfDownData
    {
        public Window _Owner { get; set; }

        public SuccessOfDownData()
        {
            InitializeComponent();
        }

        private void btn_OK_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    // _Owner must be set before the window loads, or nothing is closed. Errors are
                    // logged and shown, not rethrown.
                    if (_Owner != null)
                    {
                        if (_Owner.Owner != null && _Owner.Owner is frmBackground)
                            _Owner.Owner.Hide();
                        _Owner.Close();
                    }
                });
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow(ex, "");
            }
        }
    }
}
