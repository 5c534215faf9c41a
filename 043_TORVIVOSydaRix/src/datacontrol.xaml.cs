/*
 * Shows a string-to-string dictionary by setting it as the ItemsSource of list_Datas, which then
 * lists its KeyValuePair entries.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace TORVIVO.SydaRix
{
    /// <summary>
    /// DataControl.xaml 的交互逻辑
    /// </summary>
    public partial class DataControl : UserControl
    {
        public DataControl(Dictionary<string, string> dicDatas)
        {
            InitializeComponent();

            list_Datas.ItemsSource = dicDatas;
        }
    }
}
