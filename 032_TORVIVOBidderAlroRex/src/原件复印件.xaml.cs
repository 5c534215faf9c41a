/*
 * WPF user control whose code-behind only builds the layout declared in its paired XAML; it holds
 * no logic or state.
 */
using System.Windows;
using System.Windows.Controls;
using TORVIVO.Framework;
using TORVIVO.CompanyPkg;
using TORVIVO.ComnBidderV5;
using System.Xml.XPath;


namespace TORVIVO.Bidder.AlroRex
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
