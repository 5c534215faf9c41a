/*
 * Progress window for the company-data sync: it creates the page model, whose constructor starts
 * the download, and binds to it.
 */
using TORVIVO.CompanyPkg;
using TORVIVO.Framework;
using System.Windows;
using System.Windows.Controls;

namespace TORVIVO.ComnBidderV5
{
    /// <summary>
    /// ProcessOfDownData.xaml 的交互逻辑
    /// </summary>
    public partial class ProcessOfDownData : Window
    {
        public ProcessOfDownDataPageModel Model { get; set; }

        public ProcessOfDownData()
        {
            InitializeComponent();
            Model = new ProcessOfDownDataPageModel();
            // The model needs this window to pass on to the success or failure dialog it shows.
            Model._Owner = this;
            this.DataContext = Model;
        }

        private void btn_Close_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
