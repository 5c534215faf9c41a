/*
 * WPF window code-behind: the constructor builds the XAML layout, and a click handler passes any
 * exception to ServiceManager.LogAndShow.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using TORVIVO.Framework;

namespace TORVIVO.Viewer
{
    public partial class InitWindow : Window
    {
        public InitWindow()
        {
            // Must run before any use of the window's named XAML controls.
            InitializeComponent();
        }

        private void btn_Help_Click(object sender, RoutedEventArgs e)
        {
            try
            {
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow(ex, "");
            }
        }
    }
}
