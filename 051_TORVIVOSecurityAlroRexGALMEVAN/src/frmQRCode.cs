/*
 * Runs the login QR flow on a background thread that starts once the dialog is shown. The first
 * pass applies for the code, draws it and queries it at once; later passes wait 500 ms before each
 * query. The UI thread and the worker share IsRun and m_QRModel, and the worker reaches the
 * controls only through DoInvoke. A scan closes the dialog with OK, and a failure is logged, kept
 * in LastException and closes it with Cancel.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using TORVIVO.Framework;
using TORVIVO.Security.DraneLin;

namespace TORVIVO.Security.AlroRex.GALMEVAN
{
    /// <summary>
    /// The login QR dialog: applies for a login QR code, shows it and polls it until the phone has scanned it
    /// (CryptoHelper_GALMEVAN then holds the user), closing with OK; the close button or an error ends it with Cancel.
    /// </summary>
    public class frmQRCode : QRBaseForm
    {
        private readonly Panel pnl_QRCode = new Panel();
        private readonly Label label = new Label();
        private readonly Button btn_Close = new Button();
        private readonly QRModel m_QRModel = new QRModel();
        private bool IsRun = true;

        public frmQRCode()
        {
            Text = "手机扫码登录";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ShowInTaskbar = false;
            ClientSize = new Size(300, 340);
            pnl_QRCode.SetBounds(25, 20, 250, 250);
            pnl_QRCode.BackgroundImageLayout = ImageLayout.Stretch;
            label.SetBounds(25, 275, 250, 20);
            label.Text = "请使用手机APP扫描二维码登录";
            btn_Close.SetBounds(110, 300, 80, 28);
            btn_Close.Text = "取消";
            btn_Close.Click += (s, e) => { DialogResult = DialogResult.Cancel; Close(); };
            Controls.AddRange(new Control[] { pnl_QRCode, label, btn_Close });
            // Cancel is the default, so every close other than a confirmed scan, including the
            // title-bar close, reports Cancel.
            DialogResult = DialogResult.Cancel;
            // The thread starts only once the form is shown, so the window handle exists for the
            // first DoInvoke; as a background thread it does not keep the process alive.
            Shown += (s, e) => new Thread(QRCode_Thread) { IsBackground = true }.Start();
            // The loop ends at its next check after a close, and a pass already under way still
            // finishes its request.
            FormClosing += (s, e) => IsRun = false;
        }

        private void QRCode_Thread()
        {
            while (IsRun)
            {
                try
                {
                    if (m_QRModel.QrCode == null)
                    {
                        m_QRModel.QrCode = CryptoHelper_GALMEVAN.ApplyQrCode(StatusHelper.QRCodeType.登录);
                        // A null reply or missing data goes to the catch below, which closes the
                        // dialog with Cancel.
                        if (m_QRModel.QrCode == null || m_QRModel.QrCode.data == null) throw new Exception("未能获取二维码，请检查网络连接");
                        DoInvoke(() => pnl_QRCode.BackgroundImage = QRHelper.Base64StringToImage(m_QRModel.QrCode.data.qrCodeImageBase64));
                    }
                    else
                        Thread.Sleep(500);
                    m_QRModel.Status = CryptoHelper_GALMEVAN.QueryQrStatus(m_QRModel.QrCode);
                    if (m_QRModel.Status)
                    {
                        DoInvoke(() => { DialogResult = DialogResult.OK; Close(); });
                        return;
                    }
                }
                catch (Exception ex)
                {
                    ServiceManager.LogError(ex);
                    // The caller can read this after the dialog returns to tell a failure from a
                    // plain cancel.
                    LastException = ex;
                    DoInvoke(Close);
                    return;
                }
            }
        }

        private void DoInvoke(Action func)
        {
            // Invoke blocks the worker until the UI thread has run the action; without a handle
            // the action is skipped.
            if (IsHandleCreated) Invoke(new MethodInvoker(func));
        }
    }
}
