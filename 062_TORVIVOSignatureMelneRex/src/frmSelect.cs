/*
 * Lets the user pick a signing route for PDFFile. The CA button and the close button both end the
 * dialog with OK. The shared-CA button closes open signature documents and hands a copy of the PDF
 * to CAShareDetectInstallTool through GTasker, then ends with Abort.
 */
using TORVIVO.Framework;
using System;
using System.IO;
using System.IO.Compression;
using System.Windows.Forms;
using TORVIVO.Signature.AlroRex.TorraTec;

namespace TORVIVO.Signature.MelneRex
{
    public partial class frmSelect : Form
    {
        public string PDFFile { get; set; }
        public frmSelect(string pdfFile)
        {
            PDFFile = pdfFile;
            InitializeComponent();
        }

        private void pBtn_CA_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        private void pBtn_GXCA_Click(object sender, EventArgs e)
        {
            try
            {
                GSignature.CloseAllDocument();
                GTasker.Run(() =>
                {
                    try
                    {
                        // For "C:\a\b.pdf" this gives "C:\a\", so the copy becomes
                        // "C:\a\<guid>.PDF" and SignatureFileName is "b".
                        string tempFileFolder = Path.GetDirectoryName(PDFFile) + @"\";

                        string sourceFile = Path.Combine(tempFileFolder, GuidHelper.GetGuidN() + ".PDF");

                        GFileHelper.FileCopy(PDFFile, sourceFile, 5);

                        var SignatureFileName = Path.GetFileNameWithoutExtension(PDFFile);
                        var mockClientParam = ClientParameterGeneration.mockCAShareSignatureClientParameter(sourceFile, Path.GetFileName(sourceFile), tempFileFolder, SignatureFileName);
                        CAShareDetectInstallTool.Start(mockClientParam).Wait();
                    }
                    catch
                    {
                        // A failed copy or tool start is only reported here and does not stop the
                        // outer code from setting Abort.
                        MessageBox.Show("检测到未安装驱动，请安装共享CA签章驱动后重试！", "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }

                }, true);
                DialogResult = DialogResult.Abort;
            }
            finally
            {
                // If CloseAllDocument or Run throws, the form still closes, but DialogResult is
                // not set to Abort and the exception propagates to the caller.
                Close();
            }
        }

        private void pBtn_Close_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
