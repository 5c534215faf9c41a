/*
 * Code-behind for a WPF user control; its constructor only loads the XAML-defined content.
 */
using TORVIVO.Framework;
using System.Windows;
using System.Windows.Controls;

namespace TORVIVO.Bidder.ValreDex
{
    /// <summary>
    /// 原件复印件.xaml 的交互逻辑
    /// </summary>
    public partial class 原件复印件 : UserControl
    {
        public 原件复印件()
        {
            // Builds the elements declared in the XAML; without it the control stays empty.
            InitializeComponent();
        }
    }
}
