/*
 * Collects two file paths from the user, a main file and an enclosure file, each picked through
 * its own OpenFileDialog filtered by the pattern given to the constructor. The save button is
 * enabled only once both paths are non-empty, whichever is chosen first. The OK and Cancel
 * handlers set a private flag and close the window, and the Closing handler copies that flag into
 * DialogResult, so ShowDialog returns true only after OK. The caller then reads the chosen paths
 * from FilePath and EnclosurePath.
 */
using System;
using System.Windows;
using System.Windows.Input;
using TORVIVO.Framework;
using Microsoft.Win32;

namespace TORVIVO.ComnBidderV5
{
    /// <summary>
    /// frmSelectBQ.xaml 的交互逻辑
    /// </summary>
    public partial class frmSelectBQ : Window 
    {
        public string FilePath { get; set; }
        string FileExtensions { get; set; }
        public string EnclosurePath { get; set; }
        string EnclosureExtensions { get; set; }
        /// <summary>
        /// Stays false unless btnOK_Click runs, so closing the window any other way yields a false
        /// DialogResult.
        /// </summary>
        bool Result = false;

        public frmSelectBQ(string Extensions,string EnclosureExtensions)
        {
            InitializeComponent();
            FileExtensions = Extensions;
            this.EnclosureExtensions = EnclosureExtensions;
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Every way of closing passes through this handler, so the value ShowDialog returns
            // always mirrors Result at close time.
            this.DialogResult = Result;
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Result = true;
                this.Close();
            }
            catch (Exception exp)
            {
                exp.LogAndShow();
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Result = false;
            this.Close();
        }

        private void btnSelectPDF_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                OpenFileDialog ofd = new OpenFileDialog();
                // The extension string serves as both the label and the pattern, e.g. "*.pdf"
                // gives the filter "文件(*.pdf)|*.pdf".
                ofd.Filter = string.Format("文件({0})|{1}", this.FileExtensions, FileExtensions);

                // ShowDialog returns a nullable bool; on cancel the previously chosen path and the
                // button state are kept unchanged.
                if (ofd.ShowDialog() != true)
                    return;

                this.FilePath = ofd.FileName;
                // The shortened text from CutFileNameTo(30) is for display only; the full path
                // stays in FilePath.
                this.tb_PDFPath.Text = this.FilePath.CutFileNameTo(30);

                // Both paths are required, so the selection order does not matter.
                btnSave.IsEnabled = (!string.IsNullOrEmpty(this.FilePath) && !string.IsNullOrEmpty(EnclosurePath));
            }
            catch (Exception exp)
            {
                exp.LogAndShow();
            }
        }
        private void btnSelectEnclosure_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                OpenFileDialog ofd = new OpenFileDialog();
                ofd.Filter = string.Format("文件({0})|{1}", this.EnclosureExtensions, EnclosureExtensions);

                if (ofd.ShowDialog() != true)
                    return;

                this.EnclosurePath = ofd.FileName;
                this.tb_EXTPath.Text = this.EnclosurePath.CutFileNameTo(30);

                btnSave.IsEnabled = (!string.IsNullOrEmpty(this.FilePath) && !string.IsNullOrEmpty(EnclosurePath));
            }
            catch (Exception exp)
            {
                exp.LogAndShow();
            }
        }
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            Point p = e.GetPosition(this.pnl_Title);
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                // The position is relative to pnl_Title, so a press starts DragMove only when it
                // falls inside the panel's bounds.
                if (p.X >= 0 && p.X < this.pnl_Title.ActualWidth && p.Y >= 0 && p.Y < this.pnl_Title.ActualHeight) this.DragMove();
            }
        }
    }
}
