/*
 * A user control that, when it is loaded, hands page initialisation to its PM_范本编制页面 data context
 * and reports any failure through ServiceManager.
 */
using TORVIVO.Bidder.QualaFen;
using TORVIVO.ComnBidderV5;
using TORVIVO.CompanyPkg;
using TORVIVO.Framework;
using System;
using System.Windows;
using System.Windows.Controls;

namespace TORVIVO.Bidder.QualaFen
{
    /// <summary>
    /// 范本编制页面.xaml 的交互逻辑
    /// </summary>
    public partial class 范本编制页面 : UserControl
    {
        public 范本编制页面()
        {
            InitializeComponent();
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // The as cast yields null when DataContext is unset or of another type, and the
                // null-conditional call then skips initialisation without error.
                PM_范本编制页面 pm = DataContext as PM_范本编制页面;
                pm?.InitPageLoad();
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow("页面加载失败",ex);
            }
        }
    }
}
