/*
 * Code-behind for a WPF user control whose constructor only loads its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;
using TORVIVO.Framework;
using TORVIVO.ComnBidderV5;

namespace TORVIVO.Bidder.VeltaBex
{
    /// <summary>
    /// 原件复印件.xaml 的交互逻辑
    /// </summary>
    public partial class 原件复印件 : UserControl
    {
        public 原件复印件()
        {
            InitializeComponent();
        }

    }
}
