/*
 * Shows the page built from the guarantee-selection model's CurrentPageModel and closes with
 * DialogResult true on OK.
 */
using System.Windows;
using TORVIVO.Framework;

namespace TORVIVO.Bidder.AlroRex
{
    /// <summary>SelectGuaranteePageModel 的视图：显示其勾选页面模型的视图。</summary>
    public partial class SelectGuarantee : Window
    {
        public SelectGuarantee()
        {
            InitializeComponent();
            DataContextChanged += (s, e) =>
            {
                // A DataContext that is not a SelectGuaranteePageModel, or one with a null
                // CurrentPageModel, leaves the host empty.
                var pm = (DataContext as SelectGuaranteePageModel)?.CurrentPageModel;
                pageHost.Content = pm == null ? null : ServiceManager.CreatePage(pm);
            };
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
