/*
 * Shows a signing QR code in a borderless dialog and closes the dialog once the scan is confirmed
 * or an error occurs. After the form is shown, one background thread requests the code with up to
 * three tries, draws it, and then polls its status. A second thread watches the shared
 * m_QRModel.Status and LastException and closes the form on the UI thread, setting DialogResult to
 * OK only on success. Both loops run until FormClosing clears IsRun, and any other way out leaves
 * the result as Cancel.
 */
using TORVIVO.Framework;
using Newtonsoft.Json.Linq;
using System;
using System.Diagnostics;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using TORVIVO.Security.DraneLin;

namespace TORVIVO.Security.AlroRex.GALMEVAN
{
    /// <summary>
    /// 二维码签名窗口
    /// </summary>
    public partial class frmQRCodeSign : QRBaseForm
    {
        /// <summary>
        /// The ini file sits beside the executing assembly, with the same name and its extension
        /// changed to ini.
        /// </summary>
        private static string Ini = System.IO.Path.ChangeExtension(System.Reflection.Assembly.GetExecutingAssembly().Location, "ini");
        /// <summary>
        /// This is static, so every instance shares it; it starts from the appLink key with a
        /// built-in default, and each newly drawn code replaces it with that code's jump address.
        /// </summary>
        public static string appLinkUrl = IniHelper.Get(Ini, "appLink", "http://www.cebpubservice.com/cashareservice/#/appcontentsweb/");
        private bool IsRun = true;
        /// <summary>
        /// Both threads read this shared model: a null QrCode means no code has been obtained yet,
        /// and a true Status means the scan has finished.
        /// </summary>
        private QRModel m_QRModel = new QRModel();
        private string FsignFilePath = "";

        public frmQRCodeSign(string signFilePath = "")
        {
            InitializeComponent();
            FsignFilePath = signFilePath;
            // The result starts as Cancel, so closing by error or by the close button reports
            // Cancel to the caller.
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// The threads start on Shown and not in the constructor, so the window handle exists
        /// before the workers call Invoke.
        /// </summary>
        private void frmQRCodeSign_Shown(object sender, EventArgs e)
        {
            //二维码显示图像线程
            Thread qrcode1 = new Thread(QRCode1_Thread);
            qrcode1.IsBackground = true;
            qrcode1.Start();

            //退出线程
            Thread Quit = new Thread(Quit_Thread);
            Quit.IsBackground = true;
            Quit.Start();
        }

        private void QRCode1_Thread()
        {
            try
            {
                while(IsRun)
                {
                    try
                    {
                        // Once Status is true this block is skipped, and the loop only sleeps
                        // until IsRun is cleared.
                        if(!m_QRModel.Status)
                        {
                            if(m_QRModel.QrCode == null)
                            {
                                //显示二维码
                                m_QRModel.QrCode = CryptoHelper_GALMEVAN.ApplyQrCode(StatusHelper.QRCodeType.签名, FsignFilePath, null);
                                //二维码显示有失败几率，做个重试
                                if(m_QRModel.QrCode == null) m_QRModel.QrCode = CryptoHelper_GALMEVAN.ApplyQrCode(StatusHelper.QRCodeType.签名, FsignFilePath, null);
                                if(m_QRModel.QrCode == null) m_QRModel.QrCode = CryptoHelper_GALMEVAN.ApplyQrCode(StatusHelper.QRCodeType.签名, FsignFilePath, null);
                                // After three null replies, the catch below stores this exception
                                // in LastException, and that makes Quit_Thread close the form.
                                if(m_QRModel.QrCode == null) throw new Exception("未能获取二维码，请检查网络连接");

                                DoInvoke(delegate
                                {
                                    pnl_QRCode1.BackgroundImage = QRHelper.Base64StringToImage(m_QRModel.QrCode.data.qrCodeImageBase64);
                                    // This keeps the link label's target pointing at the jump
                                    // address of the code now on screen.
                                    appLinkUrl = m_QRModel.QrCode.data.qrCodeJumpUrl;
                                });
                            }
                            else
                            {
                                //获取扫描签名返回信息
                                Thread.Sleep(500);
                            }

                            // The first query runs right after the code is drawn; each later query
                            // follows the 500 ms wait above plus the 100 ms sleep in finally, so
                            // polling happens roughly every 600 ms.
                            m_QRModel.Status = CryptoHelper_GALMEVAN.QueryQrStatus(m_QRModel.QrCode);

                            //更新img图片
                            if(m_QRModel.Status)
                            {
                                DoInvoke(delegate
                                {
                                    Image img = QRHelper.Base64StringToImage(m_QRModel.QrCode.data.qrCodeImageBase64);
                                    //更新图片先置空---否则更新的图像出不来
                                    pnl_QRCode1.BackgroundImage = null;
                                    pnl_QRCode1.BackgroundImage = img;
                                    this.Update();
                                });
                            }

                        }
                    }
                    catch(Exception ex)
                    {
                        ServiceManager.LogError(ex);
                        // Storing the error is what signals Quit_Thread to close the dialog.
                        this.LastException = ex;
                    }
                    finally
                    {
                        Thread.Sleep(100);
                    }
                }
            }
            catch(Exception ex)
            {
                ServiceManager.LogError(ex);
            }
        }

        private void Quit_Thread()
        {
            try
            {
                while(IsRun)
                {
                    try
                    {
                        // An error is checked before success, and continue skips the success
                        // check, so once LastException is set the loop keeps closing until IsRun
                        // goes false.
                        if(LastException != null)
                        {
                            DoInvoke(delegate
                            {
                                Close();
                            });
                            continue;
                        }

                        if(m_QRModel.Status)
                        {
                            DoInvoke(delegate
                            {
                                DialogResult = DialogResult.OK;
                                this.Close();
                            });
                        }
                    }
                    catch(Exception ex)
                    {
                        ServiceManager.LogError(ex);
                    }
                    finally
                    {
                        Thread.Sleep(50);
                    }
                }
            }
            catch(Exception ex)
            {
                ServiceManager.LogError(ex);
            }
        }

        /// <summary>
        /// 线程安全调用Invoke
        /// </summary>
        /// <param name="func"></param>
        private void DoInvoke(Action func)
        {
            // Invoke blocks the worker until the delegate has run on the UI thread; it throws if
            // the handle is gone, and the callers' catch blocks log that.
            this.Invoke(new MethodInvoker(func));
        }

        private void frmQRCodeSign_FormClosing(object sender, FormClosingEventArgs e)
        {
            // This stops both worker loops, and each one exits after its current sleep.
            IsRun = false;
        }

        private void pBtn_Close_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void linkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The link data is set at click time, so the link opens the latest appLinkUrl, which
            // may have been replaced by the current code's jump address.
            linkLabel.Links[0].LinkData = appLinkUrl;
            Process.Start(e.Link.LinkData.ToString());
        }
    }
}
