/*
 * Shows a borderless dialog that gets a decryption QR code for the given certificate item,
 * displays it, and waits for the scan to be confirmed. When the form is first shown, two
 * background threads start. One requests the code and then polls its status into the shared
 * m_QRModel. The other watches that model and the base form's LastException, and closes the form
 * when either changes. Every control update is marshalled to the UI thread through DoInvoke, and
 * clearing IsRun on close ends both loops.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using TORVIVO.Framework;
using TORVIVO.Security.Common;
using TORVIVO.Security.AlroRex.GALMEVAN.JsonModel;
using Newtonsoft.Json;
using TORVIVO.Security.DraneLin;

namespace TORVIVO.Security.AlroRex.GALMEVAN
{
    public class frmQRCodeDecrypt : QRBaseForm
    {
        private System.Windows.Forms.Panel pnl_QRCode1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private PicButton pBtn_Close;
        private System.Windows.Forms.ImageList imgs_Close;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.LinkLabel linkLabel;
        private System.Windows.Forms.Label labelwarning;
        /// <summary>
        /// Both worker loops test this on each pass, and only FormClosing sets it to false.
        /// </summary>
        private bool IsRun = true;
        /// <summary>
        /// The QR thread writes this and the quit thread reads it: a null QrCode means no code has
        /// been obtained yet, and a true Status means the scan was confirmed.
        /// </summary>
        private QRModel m_QRModel = new QRModel();
        private CAItemEX FCAItem = null;
        private System.ComponentModel.IContainer components = null;
        private static string Ini = System.IO.Path.ChangeExtension(System.Reflection.Assembly.GetExecutingAssembly().Location, "ini");
        /// <summary>
        /// Static, so all instances share one value: it starts from the ini's appLink key or the
        /// built-in default, and each newly fetched code replaces it with its own jump URL.
        /// </summary>
        public static string appLinkUrl = IniHelper.Get(Ini, "appLink", "http://www.cebpubservice.com/cashareservice/#/appcontentsweb/");
        public frmQRCodeDecrypt(CAItemEX caItem)
        {
            InitializeComponent();
            FCAItem = caItem;
            // Preset so that every close other than the confirmed-status path reports Cancel.
            this.DialogResult = DialogResult.Cancel;
        }

        private void frmQRCodeDecrypt_Shown(object sender, EventArgs e)
        {
            // Both are background threads, so neither keeps the process alive on its own.
            Thread thread1 = new Thread(QRCode1_Thread);
            thread1.IsBackground = true;
            thread1.Start();

            Thread thread2 = new Thread(Quit_Thread);
            thread2.IsBackground = true;
            thread2.Start();
        }
        /// <summary>
        /// 生成二维码
        /// </summary>
        private void QRCode1_Thread()
        {
            try
            {
                while (IsRun)
                {
                    try
                    {
                        // Once the scan is confirmed, the loop only idles; continue still runs the
                        // finally block, so it ticks every 100 ms until IsRun clears.
                        if (m_QRModel.Status)
                            continue;

                        //创建二维码
                        if (m_QRModel.QrCode == null)
                        {
                            // Makes up to three attempts, and a null after the third throws; the
                            // catch below stores that in LastException, which makes the quit
                            // thread close the form.
                            m_QRModel.QrCode = CryptoHelper_GALMEVAN.ApplyQrCode(StatusHelper.QRCodeType.解密, "", FCAItem);
                            if (m_QRModel.QrCode == null)
                                m_QRModel.QrCode = CryptoHelper_GALMEVAN.ApplyQrCode(StatusHelper.QRCodeType.解密, "", FCAItem);
                            if (m_QRModel.QrCode == null)
                                m_QRModel.QrCode = CryptoHelper_GALMEVAN.ApplyQrCode(StatusHelper.QRCodeType.解密, "", FCAItem);
                            if (m_QRModel.QrCode == null)
                                throw new Exception("未能获取二维码，请检查网络连接");
                            DoInvoke(() => {
                                pnl_QRCode1.BackgroundImage = QRHelper.Base64StringToImage(m_QRModel.QrCode.data.qrCodeImageBase64);
                                appLinkUrl = m_QRModel.QrCode.data.qrCodeJumpUrl;
                            });
                        }
                        else
                            Thread.Sleep(500);

                        // Queried on every pass until confirmed: with the 500 ms wait above and
                        // the 100 ms in finally, that is about every 600 ms plus request time.
                        m_QRModel.Status = CryptoHelper_GALMEVAN.QueryQrStatus(m_QRModel.QrCode);
                        if (m_QRModel.Status)
                            DoInvoke(() =>
                            {
                                Bitmap img = QRHelper.Base64StringToImage(m_QRModel.QrCode.data.qrCodeImageBase64);
                                // The panel is cleared before the freshly decoded image is set,
                                // and Update repaints it at once, before the quit thread closes
                                // the form.
                                pnl_QRCode1.BackgroundImage = null;
                                pnl_QRCode1.BackgroundImage = img;
                                this.Update();

                            });
                    }
                    catch (Exception ex)
                    {
                        ServiceManager.LogError(ex);
                        this.LastException = ex;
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
        /// 退线程
        /// </summary>
        private void Quit_Thread()
        {
            try
            {
                while (IsRun)
                {
                    try
                    {
                        // While IsRun stays true, Close is invoked again every 50 ms; FormClosing
                        // clears IsRun on the first close that goes through.
                        if (this.LastException != null)
                        {
                            DoInvoke(() => Close());
                            continue;
                        }
                        if (m_QRModel.Status) 
                            DoInvoke(() => {
                                DialogResult = DialogResult.OK;
                                Close();
                            });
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
        private void DoInvoke(Action func)
        {
            // Invoke blocks the worker until the UI thread has run the delegate; if the form's
            // handle is already gone it throws, and the callers' catch blocks log it.
            this.Invoke(new MethodInvoker(func));
        }
        private void frmQRCodeDecrypt_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only sets the flag: each thread stops at its next IsRun test, after any sleep it is
            // in.
            IsRun = false;
        }
        #region UI事件
        /// <summary>
        /// 关闭窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void pBtn_Close_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void linkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Reads appLinkUrl at click time, so the jump URL of the latest code is used; e.Link
            // is this same single link.
            linkLabel.Links[0].LinkData = appLinkUrl;
            string url = Convert.ToString(e.Link.LinkData);
            Uri uri;
            // Only absolute http or https URLs are opened; an empty, relative or other-scheme
            // value does nothing.
            if (Uri.TryCreate(url, UriKind.Absolute, out uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
                System.Diagnostics.Process.Start(url);
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// linkLabel is added to panel1 before labelwarning, so it sits in front and covers the run
        /// of spaces in that label's text.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmQRCodeDecrypt));
            this.imgs_Close = new System.Windows.Forms.ImageList(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            this.linkLabel = new System.Windows.Forms.LinkLabel();
            this.labelwarning = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.pBtn_Close = new TORVIVO.Security.AlroRex.GALMEVAN.PicButton();
            this.panel2 = new System.Windows.Forms.Panel();
            this.pnl_QRCode1 = new System.Windows.Forms.Panel();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // imgs_Close
            // 
            this.imgs_Close.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgs_Close.ImageStream")));
            this.imgs_Close.TransparentColor = System.Drawing.Color.Transparent;
            this.imgs_Close.Images.SetKeyName(0, "default.png");
            this.imgs_Close.Images.SetKeyName(1, "hover.png");
            this.imgs_Close.Images.SetKeyName(2, "click.png");
            this.imgs_Close.Images.SetKeyName(3, "forbidden.png");
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Transparent;
            this.panel1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel1.BackgroundImage")));
            this.panel1.Controls.Add(this.linkLabel);
            this.panel1.Controls.Add(this.labelwarning);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.pBtn_Close);
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(660, 455);
            this.panel1.TabIndex = 5;
            // 
            // linkLabel
            // 
            this.linkLabel.AutoSize = true;
            this.linkLabel.Font = new System.Drawing.Font("宋体", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.linkLabel.Location = new System.Drawing.Point(287, 375);
            this.linkLabel.Name = "linkLabel";
            this.linkLabel.Size = new System.Drawing.Size(107, 15);
            this.linkLabel.TabIndex = 13;
            this.linkLabel.TabStop = true;
            this.linkLabel.Text = "CA互认共享APP";
            this.linkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel_LinkClicked);
            // 
            // labelwarning
            // 
            this.labelwarning.AutoSize = true;
            this.labelwarning.Font = new System.Drawing.Font("微软雅黑", 11F);
            this.labelwarning.ForeColor = System.Drawing.Color.Black;
            this.labelwarning.Location = new System.Drawing.Point(234, 372);
            this.labelwarning.Name = "labelwarning";
            this.labelwarning.Size = new System.Drawing.Size(200, 20);
            this.labelwarning.TabIndex = 12;
            this.labelwarning.Text = "请使用                             扫码";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("微软雅黑", 11F);
            this.label2.ForeColor = System.Drawing.Color.RoyalBlue;
            this.label2.Location = new System.Drawing.Point(257, 71);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(150, 20);
            this.label2.TabIndex = 11;
            this.label2.Text = "使用全国共享互认CA";
            // 
            // pBtn_Close
            // 
            this.pBtn_Close.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pBtn_Close.BackColor = System.Drawing.Color.Transparent;
            this.pBtn_Close.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pBtn_Close.BackgroundImage")));
            this.pBtn_Close.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pBtn_Close.ImageList = this.imgs_Close;
            this.pBtn_Close.Location = new System.Drawing.Point(616, 20);
            this.pBtn_Close.Name = "pBtn_Close";
            this.pBtn_Close.Size = new System.Drawing.Size(24, 24);
            this.pBtn_Close.TabIndex = 8;
            this.pBtn_Close.Click += new System.EventHandler(this.pBtn_Close_Click);
            // 
            // panel2
            // 
            this.panel2.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel2.BackgroundImage")));
            this.panel2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel2.Controls.Add(this.pnl_QRCode1);
            this.panel2.Location = new System.Drawing.Point(204, 101);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(255, 255);
            this.panel2.TabIndex = 3;
            // 
            // pnl_QRCode1
            // 
            this.pnl_QRCode1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pnl_QRCode1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnl_QRCode1.Location = new System.Drawing.Point(0, 0);
            this.pnl_QRCode1.Name = "pnl_QRCode1";
            this.pnl_QRCode1.Size = new System.Drawing.Size(255, 255);
            this.pnl_QRCode1.TabIndex = 1;
            // 
            // frmQRCodeDecrypt
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(137)))), ((int)(((byte)(139)))), ((int)(((byte)(147))))); ;
            this.ClientSize = new System.Drawing.Size(660, 455);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "frmQRCodeDecrypt";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "frmQRCodeDecrypt";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmQRCodeDecrypt_FormClosing);
            this.Shown += new System.EventHandler(this.frmQRCodeDecrypt_Shown);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
