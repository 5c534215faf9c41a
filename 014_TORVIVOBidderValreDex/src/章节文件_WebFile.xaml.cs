/*
 * Code-behind for a WPF user control that opens its page model's document when loaded and closes
 * it when unloaded, logging and showing any exception instead of letting it escape.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using TORVIVO.Framework;
using System.Xml.Xsl;

namespace TORVIVO.Bidder.ValreDex
{
    /// <summary>
    /// 章节文件_WebFile.xaml 的交互逻辑
    /// </summary>
    public partial class 章节文件_WebFile : UserControl
    {
        public 章节文件_WebFile()
        {
            InitializeComponent();
        }

        PM_章节文件_WebFile pagemodel = null;

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // A DataContext of another type makes "as" yield null, so the next call throws and
                // lands in the catch.
                pagemodel = this.DataContext as PM_章节文件_WebFile;
                pagemodel.OpenDocument();
            }
            catch (Exception err)
            {
                ServiceManager.LogAndShow("页面加载失败", err);
            }
        }

        private void Page_Unloaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Skips closing when loading never set the page model.
                if (pagemodel != null)
                    pagemodel.CloseDocument();
            }
            catch (Exception err)
            {
                ServiceManager.LogAndShow("页面加载失败", err);
            }
        }
    }
}
