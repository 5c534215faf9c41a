/*
 * Dialog that hosts the current company's checklist page, rebuilt from
 * SelectBRIRALINPageModel.CurrentPageModel whenever the DataContext or that property changes.
 */
using System.ComponentModel;
using System.Windows;
using TORVIVO.Framework;

namespace TORVIVO.SydaRix
{
    /// <summary>
    /// SelectBRIRALINPageModel 的视图：右边显示当前企业勾选页面模型的视图。
    /// </summary>
    public partial class SelectBRIRALIN : Window
    {
        public SelectBRIRALIN()
        {
            InitializeComponent();
            DataContextChanged += (s, e) =>
            {
                var old = e.OldValue as INotifyPropertyChanged;
                // Unhooking the old model stops a replaced DataContext from still redrawing this
                // window.
                if (old != null) old.PropertyChanged -= Model_PropertyChanged;
                var model = e.NewValue as INotifyPropertyChanged;
                if (model != null) model.PropertyChanged += Model_PropertyChanged;
                ShowPage();
            };
        }

        private void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "CurrentPageModel") ShowPage();
        }

        private void ShowPage()
        {
            // A DataContext of any other type leaves the host empty.
            var pm = (DataContext as SelectBRIRALINPageModel)?.CurrentPageModel;
            pageHost.Content = pm == null ? null : ServiceManager.CreatePage(pm);
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes a window opened with ShowDialog, which then returns
            // true.
            DialogResult = true;
        }
    }
}
