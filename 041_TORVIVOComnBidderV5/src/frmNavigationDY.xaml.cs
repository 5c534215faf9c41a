using System.Windows;

namespace TORVIVO.ComnBidderV5
{
    /// <summary>
    /// The guide shown before picking a clarification (答疑) file while the product is not in use status; the file
    /// picker opens after it closes.
    /// </summary>
    public partial class frmNavigationDY : Window
    {
        public frmNavigationDY()
        {
            InitializeComponent();
        }

        private void btn_Close_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
