/*
 * Same flow as the encrypt dialog but requests a SIGN-type code and shows it in pnl_QRCode1. After
 * Shown, one background thread obtains and polls the code, and another closes the form on error or
 * scan. Both read list[0] and LastException and update controls only through DoInvoke. Success
 * registers the service and returns OK, while failure or the close button returns Cancel.
 */
using TORVIVO.Framework;
using TORVIVO.Security.LorbeDex;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TORVIVO.Security.DraneLin
{
    public partial class frmQRCodeSign : QRBaseForm
    {
        /// <summary>
        /// signFilePath goes to each ApplyQrCode call. The single QRModel added here is what
        /// list[0] refers to throughout. Cancel is the default result for every non-success close.
        /// </summary>
        public frmQRCodeSign(string signFilePath = "")
        {
            InitializeComponent();
            FsignFilePath = signFilePath;
            list.Add(new QRModel(new LorbeDex.SecurityService(SecurityService.serviceIni)));
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        }

        /// <summary>
        /// The ini file is the assembly's path with an .ini extension. appLink falls back to the
        /// literal when the key yields it.
        /// </summary>
        static string Ini = System.IO.Path.ChangeExtension(System.Reflection.Assembly.GetExecutingAssembly().Location, "ini");
        public static string appLinkUrl = IniHelper.Get(Ini, "appLink", "http://www.cebpubservice.com/cashareservice/#/appcontentsweb/");

        /// <summary>
        /// Cleared by FormClosing so both worker loops stop.
        /// </summary>
        bool IsRun = true;

        private void frmQRCodeSign_Shown(object sender, EventArgs e)
        {
            // Started on Shown, when the handle Invoke relies on exists. As background threads
            // they do not block process exit.
            var main = new System.Threading.Thread(QRCode1_Thread);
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
        /// First pass: request the code, display it, query status at once. Later passes: sleep 500
        /// ms, then query. Together with finally's 100 ms, a query runs about every 600 ms until
        /// Status turns true, after which passes only sleep.
        /// </summary>
        private void QRCode1_Thread()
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
                            // The finally sleep still runs after continue, preventing a busy loop.
                            continue;
                        }
                        if (item.QrCode == null)
                        {
                            item.QrCode = item.Service.ApplyQrCode(LorbeDex.StatusHelper.QRCodeType.SIGN, FsignFilePath);
                            if (item.QrCode == null) item.QrCode = item.Service.ApplyQrCode(LorbeDex.StatusHelper.QRCodeType.SIGN, FsignFilePath);
                            if (item.QrCode == null) item.QrCode = item.Service.ApplyQrCode(LorbeDex.StatusHelper.QRCodeType.SIGN, FsignFilePath);
                            // Three null replies in a row end here. The catch records the error,
                            // and Quit_Thread closes with Cancel.
                            if (item.QrCode == null) throw new Exception("未能获取二维码，请检查网络连接");
                            DoInvoke(() =>
                            {
                                pnl_QRCode1.BackgroundImage = QRHelper.Base64StringToImage(item.QrCode.data.qrCodeImageBase64);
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
                                // A new decode is drawn over with the success image at the
                                // top-left and set as the panel background. Update forces the
                                // repaint.
                                var imgcode = QRHelper.Base64StringToImage(item.QrCode.data.qrCodeImageBase64);
                                using (Graphics g = Graphics.FromImage(imgcode))
                                {
                                    g.DrawImage(Properties.Resources.扫描成功, new Point(0, 0));
                                }
                                pnl_QRCode1.BackgroundImage = null;
                                pnl_QRCode1.BackgroundImage = imgcode;
                                this.Update();
                            });
                        }
                    }
                    catch (Exception ex)
                    {
                        ServiceManager.LogError(ex);
                        // LastException is the signal Quit_Thread checks to close the dialog.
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
                        // Checked before Status, so an error closes with Cancel even if a scan
                        // also succeeded.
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
                                // The service is registered and OK set on the UI thread before
                                // closing.
                                DoInvoke(() =>
                                {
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
        /// Synchronous marshal to the UI thread; the calling worker waits for func to finish.
        /// </summary>
        private void DoInvoke(Action func)
        {
            this.Invoke(new MethodInvoker(func));
        }

        private void frmQRCodeSign_FormClosing(object sender, FormClosingEventArgs e)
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
            // appLinkUrl is assigned to the first link on each click and opened through
            // Process.Start.
            linkLabel.Links[0].LinkData = appLinkUrl;
            System.Diagnostics.Process.Start(e.Link.LinkData.ToString());
        }
    }
}
