/*
 * WPF user control whose only code loads its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace TORVIVO.SydaRix
{
    /// <summary>
    /// 企业基本证件
    /// </summary>
    public partial class 企业基本证件 : UserControl
    {
        public 企业基本证件()
        {
            // Without this call, XAML-declared child elements are never created.
            InitializeComponent();
        }
    }
}
