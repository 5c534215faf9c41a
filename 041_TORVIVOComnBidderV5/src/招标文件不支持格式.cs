using System.Windows;
using System.Windows.Controls;

namespace TORVIVO.ComnBidderV5
{
    /// <summary>
    /// The pane shown for a tender-file node that is a web address: the page cannot be shown here, it is opened in
    /// the outside browser; the address is shown so it can be copied.
    /// </summary>
    public class 招标文件不支持格式 : UserControl
    {
        public 招标文件不支持格式(string url)
        {
            var panel = new StackPanel { Margin = new Thickness(24), VerticalAlignment = VerticalAlignment.Center };
            panel.Children.Add(new TextBlock { Text = "该文件为在线文件，已使用浏览器打开。如未打开，请复制以下地址到浏览器中查看：", TextWrapping = TextWrapping.Wrap });
            panel.Children.Add(new TextBox { Text = url ?? "", IsReadOnly = true, Margin = new Thickness(0, 8, 0, 0) });
            Content = panel;
        }
    }
}
