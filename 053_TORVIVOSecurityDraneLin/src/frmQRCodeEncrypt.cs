/*
 * Shows an ENCRYPT-type QR code from a new LorbeDex SecurityService and closes with OK once that
 * service reports the code scanned. Shown starts two background threads that share list[0], its
 * Status flag and the inherited LastException. QRCode_Thread fetches the code and polls its
 * status. Quit_Thread watches those values and closes the form. Control updates go through
 * DoInvoke. FormClosing clears IsRun, which ends both loops.
 */
using TORVIVO.Framework;
using TORVIVO.Security.LorbeDex;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TORVIVO.Security.DraneLin
{
    public partial class frmQRCodeEncrypt : QRBaseForm
    {
        /// <summary>
        /// Every code request passes signFilePath. The list gets one QRModel, read by both threads
        /// as list[0]. DialogResult starts as Cancel, so every close except the success path
        /// reports Cancel.
        /// </summary>
        public frmQRCodeEncrypt(string signFilePath = "")
        {
            InitializeComponent();
            FsignFilePath = signFilePath;
            list.Add(new QRModel(new LorbeDex.SecurityService(SecurityService.serviceIni)));
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        }

        /// <summary>
        /// Path.ChangeExtension gives the assembly path ending in .ini. appLinkUrl is read from it
        /// under appLink once per type, with the literal as fallback.
        /// </summary>
        static string Ini = System.IO.Path.ChangeExtension(System.Reflection.Assembly.GetExecutingAssembly().Location, "ini");
        public static string appLinkUrl = IniHelper.Get(Ini, "appLink", "http://www.cebpubservice.com/cashareservice/#/appcontentsweb/");

        bool IsRun = true;

        private void frmQRCodeEncrypt_Shown(object sender, EventArgs e)
        {
            // Control.Invoke needs a created window handle, which exists by Shown. IsBackground
            // keeps these threads from holding the process open.
            var main = new System.Threading.Thread(QRCode_Thread);
            main.IsBackground = true;
            main.Start();
            var Quit = new System.Threading.Thread(Quit_Thread);
            Quit.IsBackground = true;
            Quit.Start();
        }
        System.Collections.Generic.List<QRModel> list = new System.Collections.Generic.List<QRModel>();
        int Mode = 1;
        string FsignFilePath = "";

        /// <summary>
        /// When no code is held yet, a pass fetches it (up to three tries) and shows it. Otherwise
        /// it waits 500 ms. Either way it then queries scan status, so with the 100 ms in finally,
        /// polling runs about every 600 ms.
        /// </summary>
        private void QRCode_Thread()
        {
            try
            {
                while (IsRun)
                {
                    try
                    {
                        var item = list[0];
                        if (item.Status || Mode < 1)
                        {
                            // continue still runs finally, so a finished or paused loop sleeps 100
                            // ms per pass.
                            continue;
                        }
                        if (item.QrCode == null)
                        {
                            item.QrCode = item.Service.ApplyQrCode(LorbeDex.StatusHelper.QRCodeType.ENCRYPT, FsignFilePath);
                            if (item.QrCode == null) item.QrCode = item.Service.ApplyQrCode(LorbeDex.StatusHelper.QRCodeType.ENCRYPT, FsignFilePath);
                            if (item.QrCode == null) item.QrCode = item.Service.ApplyQrCode(LorbeDex.StatusHelper.QRCodeType.ENCRYPT, FsignFilePath);
                            // After three null results this exception lands in the catch below,
                            // and Quit_Thread then closes the form.
                            if (item.QrCode == null) throw new Exception("未能获取二维码，请检查网络连接");
                            DoInvoke(() =>
                            {
                                pnl_QRCode.BackgroundImage = QRHelper.Base64StringToImage(item.QrCode.data.qrCodeImageBase64);
                            });
                        }
                        else
                        {
                            System.Threading.Thread.Sleep(500);
                        }
                        list[0].Status = item.Service.QueryQrStatus(item.QrCode);
                        if (list[0].Status)
                        {
                            DoInvoke(() =>
                            {
                                var imgcode = QRHelper.Base64StringToImage(item.QrCode.data.qrCodeImageBase64);
                                // The success image is drawn at the top-left of a fresh decode of
                                // the code. That composite replaces the panel background, and
                                // Update repaints it at once.
                                using (Graphics g = Graphics.FromImage(imgcode))
                                {
                                    g.DrawImage(Properties.Resources.扫描成功, new Point(0, 0));
                                }
                                pnl_QRCode.BackgroundImage = null;
                                pnl_QRCode.BackgroundImage = imgcode;
                                this.Update();
                            });
                        }
                    }
                    catch (Exception ex)
                    {
                        ServiceManager.LogError(ex);
                        // Any failure, from fetch, query or UI call, sets LastException, which
                        // Quit_Thread turns into a Cancel close.
                        LastException = ex;
                    }
                    finally
                    {
                        System.Threading.Thread.Sleep(100);
                    }
                }
            }
            catch (Exception ex)
            {
                ServiceManager.LogError(ex);
            }
        }

        private void Quit_Thread()
        {
            try
            {
                while (IsRun)
                {
                    try
                    {
                        // Errors win over success: the form closes with the constructor's Cancel.
                        if (LastException != null)
                        {
                            DoInvoke(() =>
                            {
                                this.Close();
                            });
                            continue;
                        }
                        if (Mode == 1)
                        {
                            if (list[0].Status)
                            {
                                DoInvoke(() =>
                                {
                                    // Registration and OK happen before Close, so an OK caller
                                    // finds the scanned service registered.
                                    SecurityService.RegistQRService(list[0].Service);
                                    this.DialogResult = System.Windows.Forms.DialogResult.OK;
                                    this.Close();
                                });
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ServiceManager.LogError(ex);
                    }
                    finally
                    {
                        System.Threading.Thread.Sleep(50);
                    }
                }
            }
            catch (Exception ex)
            {
                ServiceManager.LogError(ex);
            }
        }

        /// <summary>
        /// Control.Invoke runs func on the UI thread and blocks the worker until it returns.
        /// </summary>
        private void DoInvoke(Action func)
        {
            this.Invoke(new MethodInvoker(func));
        }

        private void frmQRCodeEncrypt_FormClosing(object sender, FormClosingEventArgs e)
        {
            IsRun = false;
        }

        private void pBtn_Close_Click(object sender, EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Close();
        }

        private void linkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The address is attached at click time. For the label's single default link, e.Link
            // is Links[0], whose data Process.Start opens.
            linkLabel.Links[0].LinkData = appLinkUrl;
            System.Diagnostics.Process.Start(e.Link.LinkData.ToString());
        }
    }
}
