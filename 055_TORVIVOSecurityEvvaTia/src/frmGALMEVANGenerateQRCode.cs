/*
 * Asks a new SecurityService for a QR code through ApplyQrCode, shows it, and polls its status
 * until a phone scans it. Once the form is shown, a polling thread and a quit thread share IsRun,
 * Mode, list[0] and LastException. The polling thread writes that state and the quit thread reads
 * it and closes the form. UI work from both threads is marshalled through DoInvoke. FormClosing
 * clears IsRun, so both loops end whatever caused the close.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TORVIVO.Common.EvvaTia;
using TORVIVO.Security.ZallaNix;
using TORVIVO.Framework;
using System.Threading;
using TORVIVO.Security.DraneLin;
using PicButton = TORVIVO.Signature.RennoTo.PicButton;

namespace TORVIVO.Security.EvvaTia
{
    /// <summary>
    /// Shows a plain QR code (or, given a file in para, the QR code that has the phone sign it) and polls it on two
    /// background threads. Once it is scanned, it registers the scanning service and closes with OK; any fetch or
    /// polling error closes it with Cancel.
    /// </summary>
    public class frmGALMEVANGenerateQRCode : QRBaseForm
    {
        private Panel pnl_QRCode1;
        private Panel panel1;
        private Label label1;
        private Panel panel2;
        private PicButton pBtn_Close;
        private ImageList imgs_Close;
        private Label labelwarning;
        /// <summary>
        /// Shared loop flag for both threads; only FormClosing sets it to false.
        /// </summary>
        private bool IsRun = true;
        /// <summary>
        /// Always holds one QRModel, read as list[0]; its Status and fetched code are the state the
        /// two threads pass between them.
        /// </summary>
        private List<QRModel> list = new List<QRModel>();
        /// <summary>
        /// Null selects a plain code; otherwise only para[0].Source is used, to request a signing
        /// code.
        /// </summary>
        private readonly List<SignAndEncryptPara> para;
        /// <summary>
        /// Moves from 1 to 2 only after the scanned overlay is drawn; Quit_Thread waits for 2 as
        /// well as Status.
        /// </summary>
        private int Mode = 1;

        private System.ComponentModel.IContainer components = null;

        public frmGALMEVANGenerateQRCode(List<SignAndEncryptPara> para)
        {
            InitializeComponent();
            this.para = para;
            list.Add(new QRModel(new TORVIVO.Security.ZallaNix.SecurityService()));
            // Any close except the success path in Quit_Thread keeps this Cancel result.
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Threads start after the window is shown, so Invoke in DoInvoke has a handle to marshal
        /// to.
        /// </summary>
        private void frmQRCode_Shown(object sender, EventArgs e)
        {
            Thread thQRCodePayStatus = new Thread(new ThreadStart(QRCode1_Thread));
            thQRCodePayStatus.IsBackground = true;
            thQRCodePayStatus.Start();
            Thread thQuit = new Thread(new ThreadStart(Quit_Thread));
            thQuit.IsBackground = true;
            thQuit.Start();
        }

        private void QRCode1_Thread()
        {
            try
            {
                while (IsRun)
                {
                    try
                    {
                        var QRModel = list[0];
                        // After a successful scan the thread only sleeps the 100 ms in finally on
                        // each pass until IsRun clears.
                        if (QRModel.Status)
                        {
                            continue;
                        }
                        // Mode is only ever 1 or 2 here, so this test always passes.
                        if (Mode >= 1)
                        {
                            // Three attempts are made; a third null throws, and the catch turns
                            // that into LastException and a Cancel close.
                            if (QRModel.GALMEVANQrCode == null)
                            {
                                QRModel.GALMEVANQrCode = ApplyQrCode(QRModel.GALMEVANService);
                                if (QRModel.GALMEVANQrCode == null) QRModel.GALMEVANQrCode = ApplyQrCode(QRModel.GALMEVANService);
                                if (QRModel.GALMEVANQrCode == null) QRModel.GALMEVANQrCode = ApplyQrCode(QRModel.GALMEVANService);
                                if (QRModel.GALMEVANQrCode == null) throw new Exception("未能获取二维码，请检查网络连接");
                                this.DoInvoke(() =>
                                {
                                    pnl_QRCode1.BackgroundImage = AppHelper.Base64StringToImage(QRModel.GALMEVANQrCode.data.qrCodeImageBase64);
                                });
                            }
                            else
                            {
                                // With an existing code, each poll waits 500 ms plus the 100 ms in
                                // finally, roughly 600 ms between queries.
                                System.Threading.Thread.Sleep(500);
                            }

                            // The result goes onto the shared model at once, but Quit_Thread acts
                            // only after Mode is set to 2 below.
                            list[0].Status = QRModel.GALMEVANService.QueryQrStatus(QRModel.GALMEVANQrCode);
                            if (list[0].Status)
                            {

                                this.DoInvoke(() =>
                                {
                                    // Rebuilds the QR bitmap from base64 and draws the 扫描成功
                                    // resource at (0,0) so the panel shows the scanned state.
                                    Bitmap QRCodeBase64StringToImage = AppHelper.Base64StringToImage(QRModel.GALMEVANQrCode.data.qrCodeImageBase64);
                                    using (Graphics graphics = Graphics.FromImage(QRCodeBase64StringToImage))
                                    {
                                        graphics.DrawImage(TORVIVO.Security.DraneLin.Properties.Resources.扫描成功, new System.Drawing.Point(0, 0));
                                    }
                                    pnl_QRCode1.BackgroundImage = null;
                                    pnl_QRCode1.BackgroundImage = QRCodeBase64StringToImage;
                                    this.Update();
                                    // Set on the UI thread; Invoke blocks until this runs, so Mode
                                    // is 2 when the worker resumes.
                                    Mode = 2;
                                });
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Records any error in LastException for Quit_Thread; the loop keeps going
                        // until IsRun clears.
                        ServiceManager.LogError(ex);
                        this.LastException = ex;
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

        /// <summary>
        /// With para null, requests a QRCodeType.二维码 code with three empty strings. Otherwise it
        /// calls ApplySignQrCode on the first entry's Source, so later entries never affect the
        /// code. An empty non-null list throws on para[0], which the polling loop logs and turns
        /// into a Cancel close.
        /// </summary>
        private PostReturn_QrCodeInfo ApplyQrCode(TORVIVO.Security.ZallaNix.SecurityService service)
        {
            return para == null ? service.ApplyQrCode(StatusHelper.QRCodeType.二维码, "", "", "") : service.ApplySignQrCode(para[0].Source);
        }

        /// <summary>
        /// Every 50 ms, closes the form from this thread when an error is recorded or a scan is
        /// confirmed.
        /// </summary>
        private void Quit_Thread()
        {
            try
            {
                while (IsRun)
                {
                    try
                    {
                        // An error closes with the preset Cancel and skips the success check; the
                        // loop ends once FormClosing clears IsRun.
                        if (this.LastException != null)
                        {
                            this.DoInvoke(() => Close());
                            continue;
                        }
                        // Status is written first and Mode second, so both must hold before this
                        // thread acts.
                        if (Mode == 2 && list[0].Status)
                        {
                            this.DoInvoke(() =>
                            {
                                // Registers the model's service with SecurityService on the UI
                                // thread before setting OK.
                                SecurityService.RegistZZXQRService(list[0].GALMEVANService);
                                DialogResult = DialogResult.OK;
                                Close();
                            });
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
        /// Runs func on the UI thread and waits for it to finish.
        /// </summary>
        private void DoInvoke(Action func)
        {
            this.Invoke(new MethodInvoker(func));
        }

        private void frmQRCode_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Every close path passes through here, which ends both worker loops.
            IsRun = false;
        }

        private void pBtn_Close_Click(object sender, EventArgs e)
        {
            // Cancel is set explicitly even though the constructor already preset it.
            DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the borderless 773x405 form, with a 227x212 frame whose inner panel stretches
        /// each QR image to fit.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmGALMEVANGenerateQRCode));
            this.imgs_Close = new System.Windows.Forms.ImageList(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            this.labelwarning = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.pnl_QRCode1 = new System.Windows.Forms.Panel();
            this.pBtn_Close = new PicButton();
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
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.panel1.Controls.Add(this.labelwarning);
            this.panel1.Controls.Add(this.pBtn_Close);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Margin = new System.Windows.Forms.Padding(4);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(773, 405);
            this.panel1.TabIndex = 5;
            // 
            // labelwarning
            // 
            this.labelwarning.AutoSize = true;
            this.labelwarning.Font = new System.Drawing.Font("微软雅黑", 11F);
            this.labelwarning.ForeColor = System.Drawing.Color.Black;
            this.labelwarning.Location = new System.Drawing.Point(343, 322);
            this.labelwarning.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelwarning.Name = "labelwarning";
            this.labelwarning.Size = new System.Drawing.Size(88, 25);
            this.labelwarning.TabIndex = 9;
            this.labelwarning.Text = "手机扫描";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("微软雅黑", 11F);
            this.label1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(242)))), ((int)(((byte)(61)))), ((int)(((byte)(52)))));
            this.label1.Location = new System.Drawing.Point(236, 345);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(0, 25);
            this.label1.TabIndex = 2;
            // 
            // panel2
            // 
            this.panel2.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel2.BackgroundImage")));
            this.panel2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel2.Controls.Add(this.pnl_QRCode1);
            this.panel2.Location = new System.Drawing.Point(275, 79);
            this.panel2.Margin = new System.Windows.Forms.Padding(4);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(227, 212);
            this.panel2.TabIndex = 3;
            // 
            // pnl_QRCode1
            // 
            this.pnl_QRCode1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pnl_QRCode1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnl_QRCode1.Location = new System.Drawing.Point(0, 0);
            this.pnl_QRCode1.Margin = new System.Windows.Forms.Padding(4);
            this.pnl_QRCode1.Name = "pnl_QRCode1";
            this.pnl_QRCode1.Size = new System.Drawing.Size(227, 212);
            this.pnl_QRCode1.TabIndex = 1;
            // 
            // pBtn_Close
            // 
            this.pBtn_Close.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pBtn_Close.BackColor = System.Drawing.Color.Transparent;
            this.pBtn_Close.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pBtn_Close.BackgroundImage")));
            this.pBtn_Close.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pBtn_Close.ImageList = this.imgs_Close;
            this.pBtn_Close.Location = new System.Drawing.Point(715, 25);
            this.pBtn_Close.Margin = new System.Windows.Forms.Padding(5);
            this.pBtn_Close.Name = "pBtn_Close";
            this.pBtn_Close.Size = new System.Drawing.Size(32, 30);
            this.pBtn_Close.TabIndex = 8;
            this.pBtn_Close.Click += new System.EventHandler(this.pBtn_Close_Click);
            // 
            // frmGALMEVANGenerateQRCode
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(137)))), ((int)(((byte)(139)))), ((int)(((byte)(147)))));
            this.ClientSize = new System.Drawing.Size(773, 405);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "frmQRCode";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "frmQRCode";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmQRCode_FormClosing);
            this.Shown += new System.EventHandler(this.frmQRCode_Shown);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
