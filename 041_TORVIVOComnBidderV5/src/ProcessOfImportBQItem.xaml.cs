/*
 * Progress window for a bill-of-quantities job. The constructor shows the title and builds a page
 * model that starts the work at once.
 */
using System.Windows;
using System.Windows.Controls;
using TORVIVO.Framework;

namespace TORVIVO.ComnBidderV5
{
    /// <summary>
    /// ProcessOfImportBQItem.xaml 的交互逻辑
    /// </summary>
    public partial class ProcessOfImportBQItem : Window
    {
        public ProcessOfImportBQItemPageModel Model { get; set; }
        public ProcessOfImportBQItem(int type, string title, string file)
        {
            InitializeComponent();
            lbMsgBody.Content = title;
            Model = new ProcessOfImportBQItemPageModel(type, file);
            // The model uses this reference to close the window from its background task when the
            // job ends.
            Model._Owner = this;
            DataContext = Model;


        }



        /// <summary>
        /// 关闭窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_Close_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
