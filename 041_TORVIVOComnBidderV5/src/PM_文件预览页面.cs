/*
 * Previews the output PDF of the first 签章文件 entry and provides print and export commands for it.
 * The constructor chooses the node and wires both commands. OpenDocument sets the two enable
 * flags, then either loads the file into the shared static viewer or clears Document.
 * CloseDocument closes that viewer. Printing works on a time-stamped copy in a temp folder.
 * Exporting copies the file to a path the user picks, then opens the folder that holds it. The
 * page always reports zero errors.
 */
using System;
using System.Linq;
using System.Windows.Controls;
using TORVIVO.Framework;
using System.IO;
using Microsoft.Win32;
using System.Diagnostics;

namespace TORVIVO.ComnBidderV5
{
    public class PM_文件预览页面 : WorkBenchBaseModel
    {
        public PM_文件预览页面()
        {
            // When 签章文件 is empty, the null-conditional leaves Node null, and OpenDocument then
            // shows nothing.
            this.Node = StructureModel<GModel>.Current.签章文件.FirstOrDefault()?.OutFile;
            this.PrintCommand = new RelayCommand(this.PrintCommandHandler);
            this.ExportCommand = new RelayCommand(this.ExportCommandHandler);
        }

        private G7Document nodeField;
        public G7Document Node
        {
            get { return this.nodeField; }
            set
            {
                if (System.Object.Equals(this.nodeField, value))
                {
                    return;
                }
                this.nodeField = value;
                this.RaisePropertyChanged("Node");
            }
        }

        private RelayCommand printCommandField;
        public RelayCommand PrintCommand
        {
            get { return this.printCommandField; }
            set
            {
                if (System.Object.Equals(this.printCommandField, value))
                {
                    return;
                }
                this.printCommandField = value;
                this.RaisePropertyChanged("PrintCommand");
            }
        }

        private bool canPrintedField;
        public bool CanPrinted
        {
            get { return this.canPrintedField; }
            set
            {
                // The same value returns early, so no notification is raised for it.
                if ((this.canPrintedField.Equals(value) == true))
                {
                    return;
                }
                this.canPrintedField = value;
                this.RaisePropertyChanged("CanPrinted");
            }
        }

        private RelayCommand exportCommandField;
        public RelayCommand ExportCommand
        {
            get { return this.exportCommandField; }
            set
            {
                if (System.Object.Equals(this.exportCommandField, value))
                {
                    return;
                }
                this.exportCommandField = value;
                this.RaisePropertyChanged("ExportCommand");
            }
        }

        private bool canExportFileField;
        public bool CanExportFile
        {
            get { return this.canExportFileField; }
            set
            {
                if ((this.canExportFileField.Equals(value) == true))
                {
                    return;
                }
                this.canExportFileField = value;
                this.RaisePropertyChanged("CanExportFile");
            }
        }

        private UserControl documentField;
        public UserControl Document
        {
            get { return this.documentField; }
            set
            {
                if (System.Object.Equals(this.documentField, value))
                {
                    return;
                }
                this.documentField = value;
                this.RaisePropertyChanged("Document");
            }
        }

        /// <summary>
        /// Static, so every instance of this page shares one viewer, and it persists between opens.
        /// </summary>
        private static PdfBrowser Browser = new PdfBrowser();
        public void OpenDocument()
        {
            // Both flags take the same value: true only when a node exists and it has an output
            // file.
            CanPrinted = Node != null && Node.HasOutFile;
            CanExportFile = Node != null && Node.HasOutFile;
            if (Node == null || Node.HasOutFile == false)
            {
                // Clearing Document makes sure no earlier file stays visible when there is nothing
                // to show.
                this.Document = null;
            }
            else
            {
                Browser.BookmarkAutoExpandLevel = 1;
                Browser.LoadFile(Node.OutFilePath(), true);
                // Document is assigned only after the file is loaded into the viewer.
                this.Document = Browser;
            }
        }

        public void CloseDocument()
        {
            // Closes the shared viewer, so it affects every instance that displays it.
            Browser.Close();
        }

        private void PrintCommandHandler(object sender)
        {

            try
            {
                // Node is not checked here. If it is null, the exception is caught below and
                // reported as a print failure.
                string file = Node.OutFilePath();
                string folder = Path.Combine(Path.GetTempPath(), "WELDANIA7");

                GFileHelper.DirectoryCreate(folder, 5);
                // Printing uses a copy, never the output file itself. A Ticks suffix makes each
                // copy name unique, so "bid.pdf" becomes "bid_<ticks>.pdf", and repeated prints do
                // not collide.
                string tempFile = Path.Combine(folder, $"{Path.GetFileNameWithoutExtension(file)}_{DateTime.Now.Ticks}.pdf");
                GFileHelper.FileCopy(file, tempFile, 5);
                PrintHelper.PrintPDF(tempFile);
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow("打印失败", ex);
            }
        }

        private void ExportCommandHandler(object sender)
        {

            try
            {
                string file = Node.OutFilePath();
                // The filter offers one type built from the source name and its lower-cased
                // extension. For example, "bid.PDF" gives "bid(*.pdf)|*.pdf", and the suggested
                // name is "bid".
                SaveFileDialog sfd = new SaveFileDialog()
                {
                    Filter = $"{Path.GetFileNameWithoutExtension(file)}(*{Path.GetExtension(file).ToLower()})|*{Path.GetExtension(file).ToLower()}",
                    FileName = Path.GetFileNameWithoutExtension(file)
                };

                bool? isOk = sfd.ShowDialog();
                // Cancel or close gives false or null, and the handler then returns without
                // copying.
                if (isOk != true)
                    return;


                GFileHelper.FileCopy(file, sfd.FileName, 5);
                GMessageHelper.Success("导出成功！");
                // The folder is opened only after the copy and the success message.
                Process.Start(Path.GetDirectoryName(sfd.FileName));
            }
            catch (Exception ex)
            {
                // Any failure, including one from the dialog or the folder launch, is logged and
                // shown.
                ServiceManager.LogAndShow("导出失败", ex);
            }
        }

        public override int SumErrorCount()
        {
            // This page does no checks, so it always reports zero errors.
            int interr = 0;
            return interr;
        }

        public override void UpdateExpr()
        {
        }
    }
}
