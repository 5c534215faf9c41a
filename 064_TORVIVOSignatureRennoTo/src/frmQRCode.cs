/*
 * Shows a QR code fetched from a remote service and closes itself once the service reports the
 * code as handled. On Shown, one background thread creates the code, draws it and polls its
 * status, while a second thread watches the shared Status and LastException fields and closes the
 * form through Invoke. The result becomes OK only when polling ends with a status other than 00 or
 * 01, in which case QrStatus holds that response. Setting IsRun to false in FormClosing ends both
 * loops.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using Newtonsoft.Json.Linq;
using System.Diagnostics;
using TORVIVO.Framework;
using System.Net.NetworkInformation;
using System.IO;

namespace TORVIVO.Signature.RennoTo
{
    public partial class frmQRCode : Form
    {
        /// <summary>
        /// 最后一次出错
        /// </summary>
        public Exception LastException { get; protected set; }

        /// <summary>
        /// 线程循环标志
        /// </summary>
        bool IsRun = true;

        /// <summary>
        /// 状态
        /// </summary>
        bool Status = false;


        /// <summary>
        /// 二维码
        /// </summary>
        public JObject QrCode { get; private set; } = null;

        /// <summary>
        /// The status response that ended polling; stays null until then.
        /// </summary>
        public JObject QrStatus { get; private set; } = null;

        /// <summary>
        /// The executing assembly's path with its extension changed to ini, so Foo.dll becomes
        /// Foo.ini in the same folder.
        /// </summary>
        static string Ini = Path.ChangeExtension(System.Reflection.Assembly.GetExecutingAssembly().Location, "ini");

        /// <summary>
        /// Passes the ini path, the AppLink key and a fallback address to IniHelper.Get, once for
        /// the type.
        /// </summary>
        public static string appLinkUrl = IniHelper.Get(Ini, "AppLink", "https://certapp.example/MCertService");

        public frmQRCode()
        {
            InitializeComponent();
            // Only Quit_Thread sets OK, so every other way out, including an error, leaves the
            // result at Cancel.
            this.DialogResult = DialogResult.Cancel;
        }

        private void frmQRCode_Shown(object sender, EventArgs e)
        {
            // Threads start on Shown rather than in the constructor, so the window handle exists
            // when they call Invoke; IsBackground keeps them from holding the process open.
            Thread T1 = new Thread(new ThreadStart(QRCode1_Thread));
            T1.IsBackground = true;
            T1.Start();

            Thread T3 = new Thread(new ThreadStart(Quit_Thread));
            T3.IsBackground = true;
            T3.Start();
        }

        private void QRCode1_Thread()
        {
            try
            {
                string qrcontent = "";
                string qrcodeid = "";

                while (IsRun)
                {
                    try
                    {
                        // Once the status is final, each pass does nothing; continue still runs
                        // the finally block, so the loop idles at 100 ms until IsRun clears.
                        if (Status) continue;

                        if (QrCode == null)
                        {
                            // Up to three attempts to create the code; if all fail, the throw
                            // below lands in the inner catch, whose LastException makes
                            // Quit_Thread close the form.
                            QrCode = ApplyQrCode();
                            if (QrCode == null) QrCode = ApplyQrCode();
                            if (QrCode == null) QrCode = ApplyQrCode();
                            if (QrCode == null) throw new Exception("未能获取二维码，请检查网络连接");

                            qrcontent = QrCode?["custom"]?["content"].ToSafeString("");
                            qrcodeid = QrCode?["custom"]?["qrcodeid"].ToSafeString("");
                            if (string.IsNullOrEmpty(qrcontent)) throw new Exception("二维码获取异常，qrcontent为空");
                            if (string.IsNullOrEmpty(qrcodeid)) throw new Exception("二维码获取异常，qrcodeid为空");

                            DoInvoke(() =>
                            {
                                pnl_QRCode1.BackgroundImage = QRHelper.MakeQRCode(qrcontent);
                            });
                        }
                        else
                        {
                            // With a code already shown, polls run about every 600 ms, this 500 ms
                            // wait plus the 100 ms in finally; the pass that first draws the code
                            // skips this wait.
                            Thread.Sleep(500);
                        }

                        //查询获取二维码结果
                        var timestamp = QRHelper.CalcTimeStamp();
                        var token = QRHelper.CalcToken();
                        var qrstatus = QRHelper.ExecService("/rest/mcert/frame/qrinfo/queryQRResult", "{\"head\":{\"platformcode\": \"" + QRHelper.platformcode + "\",\"timestamp\": \"" + timestamp + "\",\"token\":\"" + token + "\"},\"params\": {\"qrcodeid\":\"" + qrcodeid + "\"}}");
                        // A missing response or a status code other than 1 is logged and skipped,
                        // and the next pass queries again.
                        if (qrstatus == null || qrstatus?["status"]?["code"].ToSafeInt(0) != 1)
                        {
                            ServiceManager.LogDebug($"查询二维码状态异常：{qrstatus?.ToString()}");
                            continue;
                        }
                        var qrc = qrstatus?["custom"]?["qrstatus"].ToSafeString("");

                        // 00 and 01 keep polling; any other value, such as 02, marks the code as
                        // finished.
                        Status = qrc != "00" && qrc != "01";

                        if (Status)
                        {
                            this.QrStatus = qrstatus;

                            // Redraws the code from the same content and forces a repaint before
                            // Quit_Thread, which sees Status on its next 50 ms tick, closes the
                            // form.
                            DoInvoke(() =>
                            {
                                var newimg = QRHelper.MakeQRCode(qrcontent);
                                this.pnl_QRCode1.BackgroundImage = null;
                                this.pnl_QRCode1.BackgroundImage = newimg;
                                this.Update();
                            });
                        }
                    }
                    catch (Exception ex)
                    {
                        // Errors are recorded rather than rethrown so the loop keeps running; the
                        // form is closed by Quit_Thread, not here.
                        ServiceManager.LogError(ex);
                        LastException = ex;
                    }
                    finally
                    {
                        Thread.Sleep(100);
                    }
                }
            }
            catch (Exception ex)
            {
                ServiceManager.LogError(ex);
            }
        }

        /// <summary>
        /// Sends a createQR request with the platform head of code, timestamp and token plus empty
        /// cert fields, returning the whole response only when status.code is 1 and null otherwise;
        /// the caller reads custom.content and custom.qrcodeid from it.
        /// </summary>
        private JObject ApplyQrCode()
        {
            //创建二维码
            var timestamp = QRHelper.CalcTimeStamp();
            var token = QRHelper.CalcToken();
            var qrcode = QRHelper.ExecService("/rest/mcert/frame/qrinfo/createQR", "{\"head\":{\"platformcode\": \"" + QRHelper.platformcode + "\",\"timestamp\": \"" + timestamp + "\",\"token\":\"" + token + "\"},\"params\": {\"qrinfo\":{\"platformcode\": \"" + QRHelper.platformcode + "\",\"qrcodetype\": \"8\",\"timestamp\": \"" + timestamp + "\",\"certobject\": {\"devicenum\": \"\",\"signcert\": \"\",\"dognum\": \"\",\"decryptcert\": \"\"},\"decryptobjects\": [],\"signatureobjects\": []}}}");
            if (qrcode == null || qrcode?["status"]?["code"].ToSafeInt(0) != 1)
            {
                ServiceManager.LogDebug($"创建二维码异常：{qrcode?.ToString()}");
                return null;
            }
            return qrcode;
        }

        private void Quit_Thread()
        {
            try
            {
                while (IsRun)
                {
                    try
                    {
                        if (LastException != null)
                        {
                            // Close runs on the UI thread; continue skips the OK branch, so an
                            // error closes the form without setting OK, and the loop stops once
                            // FormClosing clears IsRun.
                            DoInvoke(() => this.Close());
                            continue;
                        }

                        if (this.Status)
                        {
                            DoInvoke(() =>
                            {
                                this.DialogResult = DialogResult.OK;
                                this.Close();
                            });
                        }
                    }
                    catch (Exception ex)
                    {
                        ServiceManager.LogError(ex);
                    }
                    finally
                    {
                        Thread.Sleep(50);
                    }
                }
            }
            catch (Exception ex)
            {
                ServiceManager.LogError(ex);
            }
        }

        void DoInvoke(Action func)
        {
            // Invoke is synchronous: the worker waits until the UI thread has run the action, and
            // it throws if the form has no window handle, which the callers' catch blocks log.
            this.Invoke(new MethodInvoker(func));
        }

        private void frmQRCode_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Both worker loops test this at the top of each pass, so they exit after finishing
            // their current iteration and its sleep.
            IsRun = false;
        }

        private void pBtn_Close_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Stores the configured address on the first link before opening it; e.Link is that
            // entry when the label's single link is clicked, so Process.Start receives appLinkUrl.
            this.linkLabel.Links[0].LinkData = appLinkUrl;
            System.Diagnostics.Process.Start(e.Link.LinkData.ToString());
        }

        private void labelwarning_Click(object sender, EventArgs e)
        {

        }
    }
}
