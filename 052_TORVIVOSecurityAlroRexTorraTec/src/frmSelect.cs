/*
 * Asks which CA kind this run uses. The choice goes to SecurityService through a static call, so
 * the dialog only reports OK or Cancel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TORVIVO.Security.AlroRex.TorraTec
{
    /// <summary>
    /// Chooser dialog of the CA kind: either button records the kind through SecurityService.ChangeSignature and
    /// closes with OK; closing it otherwise is Cancel.
    /// </summary>
    public class frmSelect : Form
    {
        private readonly Button btn_CA = new Button();
        private readonly Button btn_QRCode = new Button();
        private readonly Label label = new Label();

        public frmSelect()
        {
            Text = "请选择CA类型";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            // TopMost keeps the chooser above the host's windows while it waits for an answer.
            TopMost = true;
            ClientSize = new Size(320, 140);
            label.SetBounds(20, 15, 280, 20);
            label.Text = "请选择本次使用的CA类型：";
            btn_CA.SetBounds(20, 50, 130, 60);
            btn_CA.Text = "CA锁";
            btn_CA.Click += (s, e) => Choose(CASort.CA锁);
            btn_QRCode.SetBounds(170, 50, 130, 60);
            btn_QRCode.Text = "手机盾（扫码）";
            btn_QRCode.Click += (s, e) => Choose(CASort.手机盾);
            Controls.AddRange(new Control[] { label, btn_CA, btn_QRCode });
            // Closing without a button leaves Cancel and records no CA kind.
            DialogResult = DialogResult.Cancel;
        }

        private void Choose(CASort sort)
        {
            // The kind is recorded before the dialog closes, so it is already in place when the
            // caller sees OK.
            SecurityService.ChangeSignature(sort);
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
