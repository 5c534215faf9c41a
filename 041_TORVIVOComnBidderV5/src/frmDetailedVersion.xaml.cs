/*
 * Modal window listing version details as rows of DetailedVersion titles bound to
 * list_DetailedVersion.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace TORVIVO.ComnBidderV5
{
    /// <summary>
    /// frmDetailedVersion.xaml 的交互逻辑
    /// </summary>
    public partial class frmDetailedVersion : Window
    {
        public frmDetailedVersion(string 版本号, string 专业名称, string 其他信息)
            : base()
        {
            InitializeComponent();
            // The version row is always added; 专业名称 only when non-empty; 其他信息 adds a label row and
            // a value row, so ("1.0", "", "X") yields "版本号：1.0", "其他信息：", "X".
            results.Add(new DetailedVersion("版本号：" + 版本号));
            if (!string.IsNullOrEmpty(专业名称)) results.Add(new DetailedVersion("专业名称：" + 专业名称));
            if (!string.IsNullOrEmpty(其他信息))
            {
                results.Add(new DetailedVersion("其他信息："));
                results.Add(new DetailedVersion(其他信息));
            }
            list_DetailedVersion.ItemsSource = results;
        }

        /// <summary>
        /// Initialized before the constructor body runs, so the Add calls above already have a
        /// list.
        /// </summary>
        List<DetailedVersion> results = new List<DetailedVersion>();

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Any exception from Close is ignored.
                this.Close();
            }
            catch (Exception)
            {
            }
        }
    }

    public class DetailedVersion
    {

        public DetailedVersion(string msg)
        {
            Title = msg;
        }

        public string Title { get; set; }
    }


}
