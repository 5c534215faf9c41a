/*
 * A WPF user control with no logic of its own; its whole layout comes from the paired XAML markup.
 */
using System.Windows;
using System.Windows.Controls;
using TORVIVO.Framework;

namespace TORVIVO.SydaRix
{
    /// <summary>
    /// 企业业绩明细.xaml 的交互逻辑
    /// </summary>
    public partial class 企业业绩明细 : UserControl
    {
        public 企业业绩明细()
        {
            // Must run in the constructor, or the markup's elements are never created.
            InitializeComponent();
        }
    }
}
