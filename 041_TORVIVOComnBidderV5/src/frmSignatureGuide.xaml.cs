using System.Windows;

namespace TORVIVO.ComnBidderV5
{
    /// <summary>
    /// The one-time guide on the signing page: true (start smart signing) only through its OK button.
    /// </summary>
    public partial class frmSignatureGuide : Window
    {
        public frmSignatureGuide()
        {
            InitializeComponent();
        }

        private void btn_OK_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void btn_Cancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
