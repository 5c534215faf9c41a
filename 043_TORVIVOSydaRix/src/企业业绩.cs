/*
 * A WPF user control with no logic of its own; everything it shows comes from its paired XAML
 * markup.
 */
using System.Windows;
using System.Windows.Controls;
using TORVIVO.Framework;

namespace TORVIVO.SydaRix
{
    /// <summary>
    /// 企业业绩.xaml 的交互逻辑
    /// </summary>
    public partial class 企业业绩 : UserControl
    {
        public 企业业绩()
        {
            // Loads and builds the markup's elements, so the control is empty without this call.
            InitializeComponent();
        }
    }
}
