/*
 * Dialog that shows the failure text passed to its constructor and, once loaded, closes the window
 * held in _Owner, first hiding that window's own owner when it is a frmBackground.
 */
using TORVIVO.CompanyPkg;
using TORVIVO.Framework;
using System;
using System.Windows;
using System.Windows.Controls;

namespace TORVIVO.ComnBidderV5
{
    /// <summary>
    /// FailOfDownData.xaml 的交互逻辑
    /// </summary>
    public partial class FailOfDownData : Window
    {
        /// <summary>
        /// The page model sets this to the progress window before showing the dialog, so that
        /// Window_Loaded can close it.
        /// </summary>
        public Window _Owner { get; set; }
        public FailOfDownData(string eorInfo)
        {
            InitializeComponent();
            lbEroInfo.Text = eorInfo;
        }

        private void btn_OK_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    // With no owner set, loading closes nothing.
                    if (_Owner != null)
                    {
                        if (_Owner.Owner != null && _Owner.Owner is frmBackground) _Owner.Owner.Hide();
                        _Owner.Close();
                    }
                }));
            }
            catch (Exception exp)
            {
                ServiceManager.LogAndShow(exp);
            }
        }
    }
}
