/*
 * Shows a borderless dialog that gets a login QR code image from a SecurityService, displays it,
 * and polls the service until the code is reported scanned. Once the form is shown, two background
 * threads share the single QRModel in list: one fetches the code and writes its Status, and the
 * other reads that Status and the base form's LastException. Every UI change is marshalled through
 * DoInvoke. A scan registers the service and closes with OK. A fetch failure or the close button
 * closes with Cancel. Closing clears IsRun, which ends both loops.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using System.Drawing;
using TORVIVO.Security.LorbeDex;
using System.IO;
using TORVIVO.Framework;
using PicButton = TORVIVO.Signature.RennoTo.PicButton;

namespace TORVIVO.Security.DraneLin
{
    public class frmQRCode : QRBaseForm
    {
        private System.ComponentModel.IContainer components = null;
        private Panel pnl_QRCode1;
        private Panel panel1;
        private Label label1;
        private Panel panel2;
        private PicButton pBtn_Close;
        private ImageList imgs_Close;
        private Label labelwarning;
        private LinkLabel linkLabel;

        /// <summary>
        /// Loop flag for both worker threads; cleared in FormClosing so each loop stops after its
        /// current pass.
        /// </summary>
        private bool IsRun = true;
        /// <summary>
        /// Holds exactly one QRModel, added in the constructor; the poll thread writes
        /// list[0].Status and the quit thread reads it.
        /// </summary>
        private List<QRModel> list = new List<QRModel>();

        /// <summary>
        /// Ini file in the same folder and with the same base name as the executing assembly, only
        /// the extension replaced.
        /// </summary>
        private static string Ini = Path.ChangeExtension(System.Reflection.Assembly.GetExecutingAssembly().Location,"ini");
        /// <summary>
        /// Read once when the type initialises, with a built-in default passed as the fallback;
        /// used only by the link click handler.
        /// </summary>
        public static string appLinkUrl = IniHelper.Get(Ini, "appLink", "http://www.cebpubservice.com/cashareservice/#/appcontentsweb/");

        /// <summary>
        /// Polling runs only while Mode is at least 1, and the quit thread acts on a scan only when
        /// Mode equals 1.
        /// </summary>
        int Mode = 1;

        public frmQRCode()
        {
            InitializeComponent();


            list.Add(new QRModel(new LorbeDex.SecurityService(SecurityService.serviceIni)));

            // Default result, so a close caused by the error path or any path other than a scan
            // reports Cancel.
            this.DialogResult = DialogResult.Cancel;

        }
        /// <summary>
        /// Threads start on Shown so the window handle exists before their first Invoke.
        /// </summary>
        private void frmQRCode_Shown(object sender, EventArgs e)
        {
            Thread tread1 = new Thread(QRCode1_Thread);
            tread1.IsBackground = true;
            tread1.Start();

            Thread tread2 = new Thread(Quit_Thread);
            tread2.IsBackground = true;
            tread2.Start();


        }


        private void QRCode1_Thread()
        {
            try
            {
                while (IsRun)
                {
                    try
                    {
                        var qr = list[0];
                        // A continue here still runs the finally, so after a scan the loop idles
                        // in 100 ms steps rather than spinning.
                        if (qr.Status || Mode < 1) continue;

                        // First pass only: up to three ApplyQrCode attempts; if all return null
                        // the exception reaches the catch, which sets LastException so Quit_Thread
                        // closes the form.
                        if (qr.QrCode == null)
                        {
                            qr.QrCode = qr.Service.ApplyQrCode(StatusHelper.QRCodeType.Login_APP, "");
                            if (qr.QrCode == null)
                                qr.QrCode = qr.Service.ApplyQrCode(StatusHelper.QRCodeType.Login_APP, "");
                            if (qr.QrCode == null)
                                qr.QrCode = qr.Service.ApplyQrCode(StatusHelper.QRCodeType.Login_APP, "");
                            if (qr.QrCode == null)
                                throw new Exception("未能获取二维码，请检查网络连接");

                            //得到二维码图片
                            DoInvoke(() => { this.pnl_QRCode1.BackgroundImage = QRHelper.Base64StringToImage(qr.QrCode.data.qrCodeImageBase64); });

                        }
                        else
                        {
                            // With the finally's 100 ms, later status queries run about every 600
                            // ms, while the first query follows right after the image appears.
                            Thread.Sleep(500);
                        }

                        list[0].Status = qr.Service.QueryQrStatus(qr.QrCode);
                        if (list[0].Status)
                        {
                            //paremeter of each form doesn't belong to current thread
                            DoInvoke(() =>
                            {
                                // Decodes a fresh bitmap and draws the success resource over its
                                // top-left corner at (0, 0).
                                Bitmap img = QRHelper.Base64StringToImage(qr.QrCode.data.qrCodeImageBase64);
                                using (Graphics g = Graphics.FromImage(img))
                                {
                                    g.DrawImage(Properties.Resources.扫描成功, new Point(0, 0));
                                }

                                pnl_QRCode1.BackgroundImage = null;
                                pnl_QRCode1.BackgroundImage = img;

                                // Forces the stamped image to paint before Quit_Thread, within
                                // about 50 ms, closes the form.
                                this.Update();
                            }

                            );
                        }

                    }
                    catch (Exception ex)
                    {
                        TORVIVO.Framework.ServiceManager.LogError(ex);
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
                TORVIVO.Framework.ServiceManager.LogError(ex);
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

                        // Close raises FormClosing, which clears IsRun, so this branch ends the
                        // loop after one pass.
                        if (LastException != null) { DoInvoke(() => this.Close()); continue; }
                        if (Mode == 1)
                        {
                            if (list[0].Status){  DoInvoke(() => {
                                // Registers the service holding the scanned code before closing
                                // with OK.
                                SecurityService.RegistQRService(list[0].Service);
                                this.DialogResult = DialogResult.OK;
                                this.Close();
                            }); }
                        }

                    }
                    catch (Exception ex)
                    {
                        TORVIVO.Framework.ServiceManager.LogError(ex);
                    }
                    finally
                    {
                        Thread.Sleep(50);
                    }
                }
            }
            catch (Exception ex)
            {
                TORVIVO.Framework.ServiceManager.LogError(ex);
            }
        }



        private void DoInvoke(Action func)
        {
            // Control.Invoke blocks the worker until the delegate has finished on the UI thread.
            this.Invoke(new MethodInvoker(func));
        }

        private void frmQRCode_FormClosing(object sender, FormClosingEventArgs e)
        {
            IsRun = false;
        }


        private void pBtn_Close_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Sets the first link's data just before the click is read, so e.Link.LinkData is
            // appLinkUrl when the clicked link is that first one.
            linkLabel.Links[0].LinkData = appLinkUrl;
            System.Diagnostics.Process.Start(e.Link.LinkData.ToString());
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
        /// Builds a 660x455 borderless layout; linkLabel sits over the blank run inside
        /// labelwarning's text, and pnl_QRCode1 fills the 255x255 panel2.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmQRCode));
            this.imgs_Close = new ImageList(this.components);
            this.panel1 = new Panel();
            this.linkLabel = new LinkLabel();
            this.labelwarning = new Label();
            this.pBtn_Close = new PicButton();
            this.label1 = new Label();
            this.panel2 = new Panel();
            this.pnl_QRCode1 = new Panel();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // imgs_Close
            // 
            this.imgs_Close.ImageStream = ((ImageListStreamer)(resources.GetObject("imgs_Close.ImageStream")));
            this.imgs_Close.TransparentColor = Color.Transparent;
            this.imgs_Close.Images.SetKeyName(0, "default.png");
            this.imgs_Close.Images.SetKeyName(1, "hover.png");
            this.imgs_Close.Images.SetKeyName(2, "click.png");
            this.imgs_Close.Images.SetKeyName(3, "forbidden.png");
            // 
            // panel1
            // 
            this.panel1.BackColor = Color.White;
            this.panel1.BackgroundImage = ((Image)(resources.GetObject("panel1.BackgroundImage")));
            this.panel1.Controls.Add(this.linkLabel);
            this.panel1.Controls.Add(this.labelwarning);
            this.panel1.Controls.Add(this.pBtn_Close);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Dock = DockStyle.Fill;
            this.panel1.Location = new Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(660, 455);
            this.panel1.TabIndex = 5;
            // 
            // linkLabel
            // 
            this.linkLabel.AutoSize = true;
            this.linkLabel.Font = new Font("宋体", 11F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.linkLabel.Location = new Point(270, 366);
            this.linkLabel.Name = "linkLabel";
            this.linkLabel.Size = new Size(107, 15);
            this.linkLabel.TabIndex = 11;
            this.linkLabel.TabStop = true;
            this.linkLabel.Text = "CA互认共享APP";
            this.linkLabel.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
            // 
            // labelwarning
            // 
            this.labelwarning.AutoSize = true;
            this.labelwarning.Font = new Font("微软雅黑", 11F);
            this.labelwarning.ForeColor = Color.Black;
            this.labelwarning.Location = new Point(217, 363);
            this.labelwarning.Name = "labelwarning";
            this.labelwarning.Size = new Size(200, 20);
            this.labelwarning.TabIndex = 9;
            this.labelwarning.Text = "请使用                             扫码";
            // 
            // pBtn_Close
            // 
            this.pBtn_Close.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.pBtn_Close.BackColor = Color.White;
            this.pBtn_Close.BackgroundImage = ((Image)(resources.GetObject("pBtn_Close.BackgroundImage")));
            this.pBtn_Close.BackgroundImageLayout = ImageLayout.Center;
            this.pBtn_Close.ImageList = this.imgs_Close;
            this.pBtn_Close.Location = new Point(595, 15);
            this.pBtn_Close.Name = "pBtn_Close";
            this.pBtn_Close.Size = new Size(65, 28);
            this.pBtn_Close.TabIndex = 8;
            this.pBtn_Close.Click += new EventHandler(this.pBtn_Close_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new Font("微软雅黑", 11F);
            this.label1.ForeColor = Color.FromArgb(242, 61, 52);
            this.label1.Location = new Point(222, 279);
            this.label1.Name = "label1";
            this.label1.Size = new Size(0, 20);
            this.label1.TabIndex = 2;
            // 
            // panel2
            // 
            this.panel2.BackgroundImage = ((Image)(resources.GetObject("panel2.BackgroundImage")));
            this.panel2.BackgroundImageLayout = ImageLayout.Stretch;
            this.panel2.Controls.Add(this.pnl_QRCode1);
            this.panel2.Location = new Point(192, 101);
            this.panel2.Name = "panel2";
            this.panel2.Size = new Size(255, 255);
            this.panel2.TabIndex = 3;
            // 
            // pnl_QRCode1
            // 
            this.pnl_QRCode1.BackgroundImageLayout = ImageLayout.Stretch;
            this.pnl_QRCode1.Dock = DockStyle.Fill;
            this.pnl_QRCode1.Location = new Point(0, 0);
            this.pnl_QRCode1.Name = "pnl_QRCode1";
            this.pnl_QRCode1.Size = new Size(255, 255);
            this.pnl_QRCode1.TabIndex = 1;
            // 
            // frmQRCode
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(137, 139, 147);
            this.ClientSize = new Size(660, 455);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "frmQRCode";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "frmQRCode";
            this.FormClosing += new FormClosingEventHandler(this.frmQRCode_FormClosing);
            this.Shown += new EventHandler(this.frmQRCode_Shown);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }

    
}
