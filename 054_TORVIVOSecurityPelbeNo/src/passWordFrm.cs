using System;
using System.Drawing;
using System.Windows.Forms;

namespace TORVIVO.Security.PelbeNo
{
    /// <summary>
    /// PIN dialog of the CA key: the holder types the key's PIN; the key checks it (VerifyPin) and only its PIN is
    /// handed over in <see cref="password"/> with OK. A wrong PIN is refused and asked again.
    /// </summary>
    public class passWordFrm : Form
    {
        private readonly TextBox txt_Password = new TextBox();
        private readonly Button btn_OK = new Button();
        private readonly Button btn_Cancel = new Button();
        private readonly Label label = new Label();

        /// <summary>The key's COM object.</summary>
        public dynamic CA { get; set; }

        /// <summary>The PIN typed.</summary>
        public string password { get; private set; }

        public passWordFrm()
        {
            Text = "请输入CA密码";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            TopMost = true;
            ClientSize = new Size(300, 120);
            label.SetBounds(20, 15, 260, 20);
            label.Text = "请输入CA锁密码（PIN码）：";
            txt_Password.SetBounds(20, 40, 260, 24);
            txt_Password.PasswordChar = '*';
            txt_Password.TabIndex = 0;
            btn_OK.SetBounds(110, 78, 80, 28);
            btn_OK.Text = "确定";
            btn_OK.TabIndex = 1;
            btn_OK.Click += (s, e) => Confirm();
            btn_Cancel.SetBounds(200, 78, 80, 28);
            btn_Cancel.Text = "取消";
            btn_Cancel.DialogResult = DialogResult.Cancel;
            Controls.AddRange(new Control[] { label, txt_Password, btn_OK, btn_Cancel });
            AcceptButton = btn_OK;
            CancelButton = btn_Cancel;
            Shown += (s, e) => txt_Password.Focus();
        }

        private void Confirm()
        {
            if (string.IsNullOrEmpty(txt_Password.Text))
            {
                label.Text = "密码不能为空，请输入CA锁密码：";
                return;
            }
            if (!CA.VerifyPin(txt_Password.Text))
            {
                label.Text = "密码错误，请重新输入CA锁密码：";
                txt_Password.Clear();
                txt_Password.Focus();
                return;
            }
            password = txt_Password.Text;
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
