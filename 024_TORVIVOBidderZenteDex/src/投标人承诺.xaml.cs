/*
 * A WPF window where ticking a checkbox enables the start button, unticking disables it, and a
 * cancel handler closes the window.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace TORVIVO.Bidder.ZenteDex
{
    /// <summary>
    /// 投标人承诺 的交互逻辑
    /// </summary>
    public partial class 投标人承诺 : Window
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public 投标人承诺()
        {
            // Loads the XAML and assigns the named controls that the handlers below read.
            InitializeComponent();
        }

        //取消
        private void Close_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        //判断是否勾选
        private void ckh_Check_Click(object sender, RoutedEventArgs e)
        {
            // Convert.ToBoolean turns a null (indeterminate) IsChecked into false, so only a
            // definite tick enables the button.
            if (Convert.ToBoolean(ckh_Check.IsChecked))
            {
                // The null check skips the update while the btn_Start field is unassigned.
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
