/*
 * Confirmation dialog whose DialogResult is true only after OK. The close and cancel buttons, or
 * any other way of closing, give false.
 */
using System.Windows;
using System.Windows.Controls;
using TORVIVO.Framework;

namespace TORVIVO.ComnBidderV5
{
    /// <summary>
    /// frmConfirm.xaml 的交互逻辑
    /// </summary>
    public partial class frmConfirm : Window
    {
        /// <summary>
        /// DialogResult is assigned once, in Window_Closing, so every close path reports this flag.
        /// </summary>
        private bool Result = false;
        public frmConfirm()
        {
            InitializeComponent();
        }
        private void btn_OK_Click(object sender, RoutedEventArgs e)
        {
            Result = true;
            Close();
        }

        private void btn_Close_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void btn_Cancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            DialogResult = Result;
        }
    }
}
