/*
 * Shows the bidder commitment window: ticking the checkbox enables the start button, unticking it
 * disables the button again, and the close button closes the window.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using TORVIVO.Framework;
namespace TORVIVO.Bidder.RenroNor
{
    /// <summary>
    /// 投标人承诺窗口
    /// </summary>
    public partial class 投标人承诺 : Window
    {
        public 投标人承诺()
        {
            InitializeComponent();
        }
        /// <summary>
        /// 点击关闭
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Close_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }


        private void ckh_Check_Click(object sender, RoutedEventArgs e)
        {
            // IsChecked is a nullable bool, and Convert.ToBoolean turns null into false, so only a
            // ticked box enables btn_Start.
            if (Convert.ToBoolean(ckh_Check.IsChecked))
            {
                if (btn_Start != null)
                    btn_Start.IsEnabled = true;
            }
            else
            {
                if (btn_Start != null)
                    btn_Start.IsEnabled = false;
            }
        }
    }
}
