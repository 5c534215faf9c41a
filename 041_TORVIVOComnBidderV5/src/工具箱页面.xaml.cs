/*
 * A window whose only code-behind is the close button handler, which closes the window and logs
 * and shows any exception raised while closing.
 */
using TORVIVO.Framework;
using System;
using System.Windows;
using System.Windows.Controls;

namespace TORVIVO.ComnBidderV5
{
    /// <summary>
    /// 工具箱页面.xaml 的交互逻辑
    /// </summary>
    public partial class 工具箱页面 : MahApps.Metro.Controls.MetroWindow
    {
        public 工具箱页面()
        {
            InitializeComponent();
        }

        private void btn_Close_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.Close();
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow(ex);
            }
        }
    }
}
