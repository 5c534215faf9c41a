/*
 * Shows a dialog that returns OK only once the file at FilePath has changed. btn_OK_Click hashes
 * the file with SecurityHelper.MD5FileHash and compares the result with the caller's hash. Both
 * the close picture button and the cancel button route to pBtn_Close_Click and return Cancel.
 */
using TORVIVO.Framework;
using System;
using System.Windows.Forms;

namespace TORVIVO.Signature.MelneRex
{
    public partial class frmFinish : Form
    {
        public string FilePath { get; set; }

        public string OldFileMd5 { get; set; }
        public frmFinish(string filePath, string oldFileMd5)
        {
            FilePath = filePath;
            OldFileMd5 = oldFileMd5;
            InitializeComponent();
        }

        private void pBtn_Close_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void btn_OK_Click(object sender, EventArgs e)
        {
            var curMd5 = SecurityHelper.MD5FileHash(this.FilePath);
            if (OldFileMd5 == curMd5)
            {
                MessageBox.Show("检测到未签章，请完成签章后重试！", "提示信息");
            }
            else
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        }
    }
}
