/*
 * WPF user control that, once loaded, hands page setup to its data context's InitPageLoad and logs
 * and shows any failure.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using TORVIVO.Framework;
using TORVIVO.ComnBidderV5;
namespace TORVIVO.Bidder.AlroRex
{
    /// <summary>
    /// 清单编制页面.xaml 的交互逻辑
    /// </summary>
    public partial class 清单编制页面 : UserControl
    {
        public 清单编制页面()
        {
            InitializeComponent();
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // If the data context is unset or of another type, the cast yields null and setup
                // is silently skipped.
                PM_清单编制页面 前端注入上下文 = this.DataContext as PM_清单编制页面;

                前端注入上下文?.InitPageLoad();
  
            }//捕获错误并报告
            catch (Exception en)
            {
                ServiceManager.LogAndShow("页面加载失败", en);
            }
        }
    }
}
