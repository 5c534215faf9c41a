using TORVIVO.Framework;
using MahApps.Metro.Controls;

namespace TORVIVO.ComnBidderV5
{
    /// <summary>
    /// 文件复用选择页面.xaml 的交互逻辑: the reuse page (Resource/multiplex.html) that 036 shows when a project is made
    /// from an earlier one; the page closes the window through geb7.window.
    /// </summary>
    public partial class 文件复用选择页面 : MetroWindow
    {
        public 文件复用选择页面()
        {
            InitializeComponent();
            Loaded += (s, e) =>
            {
                ServiceManager.g7JsAdapter.window.BindWindow = this;
                (DataContext as PM_文件复用选择页面)?.OpenUrl();
            };
            Unloaded += (s, e) =>
            {
                (DataContext as PM_文件复用选择页面)?.CloseBrowser();
                ServiceManager.g7JsAdapter.window.BindWindow = null;
            };
        }
    }
}
