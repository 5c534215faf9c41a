/*
 * Shows where the issuance wrote the encrypted bid file and, when given, its unencrypted copy, and
 * lets the user open Explorer at the encrypted file or close the window.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows;
using TORVIVO.Framework;

namespace TORVIVO.Bidder.ValraNor
{
    /// <summary>
    /// The end of the issuance: names the encrypted bid file and the unencrypted copy and opens their folder.
    /// </summary>
    public partial class FinishIssuance : Window
    {
        /// <summary>
        /// Only the encrypted path is kept, because the open button needs it later.
        /// </summary>
        private readonly string encPath;

        public FinishIssuance(string encPath, string plainPath)
        {
            InitializeComponent();
            this.encPath = encPath;
            txt_EncPath.Text = "加密投标文件：" + encPath;
            // A null or empty plainPath blanks this line instead of showing a bare label.
            txt_PlainPath.Text = string.IsNullOrEmpty(plainPath) ? "" : "未加密投标文件：" + plainPath;
        }

        private void btn_Open_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The /select switch opens the folder with the file highlighted, and the quotes
                // keep paths with spaces in one argument.
                Process.Start("explorer.exe", "/select,\"" + encPath + "\"");
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow(ex, "");
            }
        }

        private void btn_Close_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
