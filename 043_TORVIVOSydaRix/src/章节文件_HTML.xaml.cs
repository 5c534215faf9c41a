/*
 * Collapses lbl_MsgBRIRALIN and btn_SelectBRIRALIN, removing them from layout, whenever
 * ServiceManager.RunMode is anything other than exactly "gba". Otherwise their XAML visibility
 * stands.
 */
using System.Windows;
using System.Windows.Controls;
using TORVIVO.Framework;

namespace TORVIVO.SydaRix
{
    /// <summary>
    /// 章节文件_HTML.xaml 的交互逻辑
    /// </summary>
    public partial class 章节文件_HTML : UserControl
    {
        public 章节文件_HTML()
        {
            InitializeComponent();

            //非投标端隐藏提示和选择按钮
            if (ServiceManager.RunMode != "gba")
            {
                lbl_MsgBRIRALIN.Visibility = Visibility.Collapsed;
                btn_SelectBRIRALIN.Visibility = Visibility.Collapsed;
            }
        }
    }
}
