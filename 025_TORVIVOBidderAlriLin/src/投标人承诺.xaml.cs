/*
 * WPF dialog where ticking ckh_Check enables btn_Start and unticking disables it; Close_Click just
 * closes the window.
 */
using TORVIVO.Framework;
using System;
using System.Windows;
using System.Windows.Controls;

namespace TORVIVO.Bidder.AlriLin
{
    /// <summary>
    /// 投标人承诺.xaml 的交互逻辑
    /// </summary>
    public partial class 投标人承诺 : Window
    {
        public 投标人承诺()
        {
            InitializeComponent();
        }

        private void Close_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void ckh_Check_Click(object sender, RoutedEventArgs e)
        {
            // IsChecked is a nullable bool, and a null (indeterminate) state converts to false
            // here, so the button is then disabled.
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
