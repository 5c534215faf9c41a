/*
 * Modal yes/no dialog whose message and button captions are set by the caller; DialogResult is
 * true only after OK is clicked.
 */
using System.Windows;

namespace TORVIVO.Bidder.GaldeTra
{
    /// <summary>
    /// frmAsk.xaml 的交互逻辑
    /// </summary>
    public partial class frmAsk : Window
    {
        bool Result = false;
        public frmAsk(string msg, string oktext, string canceltext)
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
            // Setting DialogResult while closing covers the OK button, Cancel and the window's
            // close button alike, and Result stays false unless OK was clicked.
            this.DialogResult = Result;
        }
    }
}
