/*
 * A user control that lists recently used solution paths and opens one on double-click, delegating
 * to OpenSolutionPageModel.
 */
using TORVIVO.Framework;
using System;
using System.Windows;
using System.Windows.Controls;

namespace TORVIVO.Viewer
{
    public partial class OpenSolutionPage : UserControl
    {
        public OpenSolutionPageModel Model { get; set; }

        public OpenSolutionPage()
        {
            InitializeComponent();
            Model = new OpenSolutionPageModel();
            this.DataContext = Model;
        }

        private void RecentlyUsedSlnsMouseDoubleClick(object sender, RoutedEventArgs e)
        {
            try
            {
                // Only a ListBoxItem whose content is a non-empty string is opened; any other
                // double-click source is ignored.
                var path = (e.Source as ListBoxItem)?.Content as string;
                if (!string.IsNullOrEmpty(path))
                    Model.OpenSolution(path);
            }
            catch (Exception ex)
            {
                // Covers the exception OpenSolution throws for a missing file.
                ServiceManager.LogAndShow("打开失败", ex);
            }
        }
    }
}
