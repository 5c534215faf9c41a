/*
 * Code-behind that ties the view's lifetime to its page model: loading opens the node's document,
 * and unloading closes the shared viewer.
 */
using TORVIVO.Framework;
using System;
using System.Windows;
using System.Windows.Controls;

namespace TORVIVO.Bidder.VeltaBex
{
    /// <summary>
    /// 章节文件_WebFile.xaml 的交互逻辑
    /// </summary>
    public partial class 章节文件_WebFile : UserControl
    {
        PM_章节文件_WebFile pagemodel = null;
        public 章节文件_WebFile()
        {
            InitializeComponent();
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // A DataContext of another type leaves pagemodel null, so the call fails and is
                // logged.
                pagemodel = this.DataContext as PM_章节文件_WebFile;
                pagemodel.OpenDocument();
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow("页面加载失败", ex);
            }
        }

        private void Page_Unloaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // The null check covers an unload where no page model was assigned.
                pagemodel?.CloseDocument();
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow("页面加载失败", ex);
            }
        }
    }
}
