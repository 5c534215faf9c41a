/*
 * Code-behind for a user control that only loads its XAML-defined content and adds no logic.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using TORVIVO.Framework;

namespace TORVIVO.SydaRix
{
    /// <summary>
    /// 投标人奖项.xaml 的交互逻辑
    /// </summary>
    public partial class 投标人奖项 : UserControl
    {
        public 投标人奖项()
        {
            InitializeComponent();
        }
    }
}
