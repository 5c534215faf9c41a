/*
 * Shows a borderless dialog that gets an encryption QR code, which is requested with no
 * certificate item, and waits for the scan to be confirmed. When the form is first shown, it
 * starts a worker that requests the code and then polls its status into m_QRModel. A second worker
 * turns either a recorded exception or a confirmed status into closing the form. Control changes
 * go through DoInvoke onto the UI thread. Only the confirmed path returns DialogResult.OK, and
 * closing clears IsRun so both loops end.
 */
using TORVIVO.Framework;
using TORVIVO.Security.Common;
using TORVIVO.Security.AlroRex.GALMEVAN.JsonModel;
using Newtonsoft.Json;
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using TORVIVO.Security.DraneLin;

namespace TORVIVO.Security.AlroRex.GALMEVAN
{
    public class frmQRCodeEncrypt : QRBaseForm
    {
        private System.Windows.Forms.Panel pnl_QRCode;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel pnl_QrCodeBg;
        private PicButton pBtn_Close;
        private System.Windows.Forms.ImageList imgs_Close;
        private System.Windows.Forms.LinkLabel linkLabel;
        private System.Windows.Forms.Label labelwarning;
        private System.Windows.Forms.Label label2;
        /// <summary>
        /// The loop flag for both threads, and only FormClosing clears it.
        /// </summary>
        private bool IsRun = true;
        /// <summary>
        /// Shared by the two threads: QrCode stays null until a request succeeds, and once Status
        /// becomes true it stays true.
        /// </summary>
        private QRModel m_QRModel = new QRModel();
        private System.ComponentModel.IContainer components = null;
        private static string Ini = System.IO.Path.ChangeExtension(System.Reflection.Assembly.GetExecutingAssembly().Location, "ini");
        /// <summary>
        /// A separate static from the decrypt dialog's, seeded from the same ini key and
        /// overwritten by each fetched code's jump URL.
        /// </summary>
        public static string appLinkUrl = IniHelper.Get(Ini, "appLink", "http://www.cebpubservice.com/cashareservice/#/appcontentsweb/");
        public frmQRCodeEncrypt(string signFilePath = "")
        {
            InitializeComponent();
            // Any close other than a confirmed scan keeps this Cancel value.
            this.DialogResult = DialogResult.Cancel;
        }

        private void frmQRCodeEncrypt_Shown(object sender, EventArgs e)
        {
            // Neither thread is started before Shown, so both can safely marshal onto the form's
            // existing handle.
            Thread thread1 = new Thread(QRCode_Thread);
            thread1.IsBackground = true;
            thread1.Start();

            Thread thread2 = new Thread(Quit_Thread);
            thread2.IsBackground = true;
            thread2.Start();
        }
        /// <summary>
        /// 生成二维码
        /// </summary>
        private void QRCode_Thread()
        {
            try
            {
                while (IsRun)
                {
                    try
                    {
                        // After confirmation, the QR thread just idles, 100 ms per pass through
                        // finally, until the form closes.
                        if (m_QRModel.Status)
                            continue;

                        //创建二维码
                        if (m_QRModel.QrCode == null)
                        {
                            // Retries the request up to twice more before giving up with an
                            // exception, which closes the dialog through LastException.
                            m_QRModel.QrCode = CryptoHelper_GALMEVAN.ApplyQrCode(StatusHelper.QRCodeType.加密, "", null);
                            if (m_QRModel.QrCode == null)
                                m_QRModel.QrCode = CryptoHelper_GALMEVAN.ApplyQrCode(StatusHelper.QRCodeType.加密, "", null);
                            if (m_QRModel.QrCode == null)
                                m_QRModel.QrCode = CryptoHelper_GALMEVAN.ApplyQrCode(StatusHelper.QRCodeType.加密, "", null);
                            if (m_QRModel.QrCode == null)
                                throw new Exception("未能获取二维码，请检查网络连接");
                            //创建二维码之后再显示图片，不然可能会没有图片
                            DoInvoke(() => {
                                // Decodes the Base64 image from the response, then points
                                // appLinkUrl at this code's jump URL.
                                pnl_QRCode.BackgroundImage = QRHelper.Base64StringToImage(m_QRModel.QrCode.data.qrCodeImageBase64);
                                appLinkUrl = m_QRModel.QrCode.data.qrCodeJumpUrl;

                            });
                        }
                        else
                            Thread.Sleep(500);

                        // Polled on each pass until it reports true: roughly every 600 ms after
                        // the first query, given the 500 ms and 100 ms sleeps.
                        m_QRModel.Status = CryptoHelper_GALMEVAN.QueryQrStatus(m_QRModel.QrCode);
                        if (m_QRModel.Status)
                            DoInvoke(() =>
                            {
                                Bitmap img = QRHelper.Base64StringToImage(m_QRModel.QrCode.data.qrCodeImageBase64);
                                // Clears the panel first, then assigns the freshly decoded image
                                // and forces an immediate repaint.
                                pnl_QRCode.BackgroundImage = null;
                                pnl_QRCode.BackgroundImage = img;
                                this.Update();
                            });

                    }
                    catch (Exception ex)
                    {
                        ServiceManager.LogError(ex);
                        // A non-null value here is what makes Quit_Thread close the dialog, still
                        // with Cancel.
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
                        // Checked before Status, so an error closes the dialog with Cancel even if
                        // a confirmation arrived in the same pass.
                        if (this.LastException != null)
                        {
                            DoInvoke(() => Close());
                            continue;
                        }
                        if (m_QRModel.Status) 
                            DoInvoke(() => {
                                // The only place where the result becomes OK.
                                this.DialogResult = DialogResult.OK;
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
            // Invoke runs the delegate on the UI thread and blocks until it finishes; after the
            // handle is destroyed it throws, and the callers log that.
            this.Invoke(new MethodInvoker(func));
        }

        
        /// <summary>
        /// 窗体关闭事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void frmQRCodeEncrypt_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The loops notice this only at their next condition check.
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
            // Copies the current appLinkUrl into the link just before reading it, so a code
            // fetched after the form opened is used.
            linkLabel.Links[0].LinkData = appLinkUrl;
            string url = Convert.ToString(e.Link.LinkData);
            Uri uri;
            // Launches the URL only for absolute http or https addresses; any other value is
            // ignored.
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
        /// linkLabel is added before labelwarning, so it is drawn over the blank gap in that
        /// label's text.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmQRCodeEncrypt));
            this.imgs_Close = new System.Windows.Forms.ImageList(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.linkLabel = new System.Windows.Forms.LinkLabel();
            this.labelwarning = new System.Windows.Forms.Label();
            this.pBtn_Close = new TORVIVO.Security.AlroRex.GALMEVAN.PicButton();
            this.pnl_QrCodeBg = new System.Windows.Forms.Panel();
            this.pnl_QRCode = new System.Windows.Forms.Panel();
            this.panel1.SuspendLayout();
            this.pnl_QrCodeBg.SuspendLayout();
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
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.linkLabel);
            this.panel1.Controls.Add(this.labelwarning);
            this.panel1.Controls.Add(this.pBtn_Close);
            this.panel1.Controls.Add(this.pnl_QrCodeBg);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(660, 455);
            this.panel1.TabIndex = 5;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("微软雅黑", 11F);
            this.label2.ForeColor = System.Drawing.Color.RoyalBlue;
            this.label2.Location = new System.Drawing.Point(257, 81);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(150, 20);
            this.label2.TabIndex = 14;
            this.label2.Text = "使用全国共享互认CA";
            // 
            // linkLabel
            // 
            this.linkLabel.AutoSize = true;
            this.linkLabel.Font = new System.Drawing.Font("宋体", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.linkLabel.Location = new System.Drawing.Point(284, 386);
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
            this.labelwarning.Location = new System.Drawing.Point(231, 385);
            this.labelwarning.Name = "labelwarning";
            this.labelwarning.Size = new System.Drawing.Size(200, 20);
            this.labelwarning.TabIndex = 12;
            this.labelwarning.Text = "请使用                             扫码";
            // 
            // pBtn_Close
            // 
            this.pBtn_Close.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pBtn_Close.BackColor = System.Drawing.Color.White;
            this.pBtn_Close.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pBtn_Close.BackgroundImage")));
            this.pBtn_Close.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.pBtn_Close.ImageList = this.imgs_Close;
            this.pBtn_Close.Location = new System.Drawing.Point(587, 12);
            this.pBtn_Close.Name = "pBtn_Close";
            this.pBtn_Close.Size = new System.Drawing.Size(72, 32);
            this.pBtn_Close.TabIndex = 6;
            this.pBtn_Close.Click += new System.EventHandler(this.pBtn_Close_Click);
            // 
            // pnl_QrCodeBg
            // 
            this.pnl_QrCodeBg.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pnl_QrCodeBg.BackgroundImage")));
            this.pnl_QrCodeBg.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pnl_QrCodeBg.Controls.Add(this.pnl_QRCode);
            this.pnl_QrCodeBg.Location = new System.Drawing.Point(203, 113);
            this.pnl_QrCodeBg.Name = "pnl_QrCodeBg";
            this.pnl_QrCodeBg.Size = new System.Drawing.Size(255, 255);
            this.pnl_QrCodeBg.TabIndex = 4;
            // 
            // pnl_QRCode
            // 
            this.pnl_QRCode.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pnl_QRCode.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnl_QRCode.Location = new System.Drawing.Point(0, 0);
            this.pnl_QRCode.Name = "pnl_QRCode";
            this.pnl_QRCode.Size = new System.Drawing.Size(255, 255);
            this.pnl_QRCode.TabIndex = 1;
            // 
            // frmQRCodeEncrypt
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(137)))), ((int)(((byte)(139)))), ((int)(((byte)(147))))); ;
            this.ClientSize = new System.Drawing.Size(660, 455);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "frmQRCodeEncrypt";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "frmQRCodeEncrypt";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmQRCodeEncrypt_FormClosing);
            this.Shown += new System.EventHandler(this.frmQRCodeEncrypt_Shown);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.pnl_QrCodeBg.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
