/*
 * Shows a message with caller-chosen captions on two buttons and returns the choice through
 * DialogResult. The result is true only after OK, and false after Cancel or any other way of
 * closing.
 */
using TORVIVO.ComnBidderV5;
using TORVIVO.CompanyPkg;
using TORVIVO.Framework;
using System.Windows;

namespace TORVIVO.Bidder.FendaZo
{
    /// <summary>
    /// frmAsk.xaml 的交互逻辑
    /// </summary>
    public partial class frmAsk : Window
    {
        private bool Result = false;

        public frmAsk(string msg,string oktext,string canceltext)
        {
            InitializeComponent();
            txt_Msg.Text = msg;
            btn_OK.Content = oktext;
            btn_Cancel.Content = canceltext;
        }

        private void btn_OK_Click(object sender, RoutedEventArgs e)
        {
            Result = true;
            this.Close();
        }

        private void btn_Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Set while closing, so every way out of the window, not only the two buttons, yields
            // a result.
            DialogResult = Result;
        }
    }
}
