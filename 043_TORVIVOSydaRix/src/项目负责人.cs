/*
 * A WPF user control whose content is defined entirely in its XAML markup, with no code-behind
 * logic.
 */
using System.Windows;
using System.Windows.Controls;
using TORVIVO.Framework;

namespace TORVIVO.SydaRix
{
    /// <summary>
    /// 项目负责人.xaml 的交互逻辑
    /// </summary>
    public partial class 项目负责人 : UserControl
    {
        public 项目负责人()
        {
            // Builds the declared elements; leaving this out leaves the control blank.
            InitializeComponent();
        }
    }
}
