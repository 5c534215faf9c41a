/*
 * Shows a borderless dialog that gets a Decrypt_APP QR code from a SecurityService, built with the
 * caller's user type, IdCardMD5 and org code, and waits until the code is reported scanned. Once
 * the form is shown, two background threads share the single QRModel in list. One fetches and
 * displays the code, then polls its status into Status. The other reads that Status and the base
 * form's LastException. A scan registers the service and closes with OK, while an error or the
 * close button closes with the Cancel result set in the constructor. Closing clears IsRun, which
 * stops both loops.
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
    public class frmQRCodeDecrypt : QRBaseForm
    {
        private System.ComponentModel.IContainer components = null;
        private Panel pnl_QRCode1;
        private Panel panel1;
        private Panel panel2;
        private PicButton pBtn_Close;
        private ImageList imgs_Close;
        private LinkLabel linkLabel;
        private Label labelwarning;

        /// <summary>
        /// Cleared in FormClosing; both worker loops test it on every pass.
        /// </summary>
        private bool IsRun = true;
        /// <summary>
        /// Always holds one QRModel; list[0] is shared between the poll thread, which writes
        /// Status, and the quit thread, which reads it.
        /// </summary>
        private List<QRModel> list = new List<QRModel>();

        /// <summary>
        /// Ini file beside the executing assembly with the same base name and the extension
        /// replaced.
        /// </summary>
        private static string Ini = Path.ChangeExtension(System.Reflection.Assembly.GetExecutingAssembly().Location, "ini");
        public static string appLinkUrl = IniHelper.Get(Ini, "appLink", "http://www.cebpubservice.com/cashareservice/#/appcontentsweb/");

        /// <summary>
        /// Passed unchanged to every ApplyQrCode call; left null by the parameterless constructor.
        /// </summary>
        string  UserType;
        string  IdCardMD5;

        /// <summary>
        /// Polling needs Mode at least 1; the quit thread acts on a scan only when Mode equals 1.
        /// </summary>
        int Mode = 1;
        /// <summary>
        /// Stays empty unless the three-argument constructor supplies a value.
        /// </summary>
        string orgCode = "";


        public frmQRCodeDecrypt()
        {
            InitializeComponent();


            list.Add(new QRModel(new LorbeDex.SecurityService(SecurityService.serviceIni)));

            // Any close other than a successful scan therefore reports Cancel.
            this.DialogResult = DialogResult.Cancel;

        }

        /// <summary>
        /// Stores the three values that each code request sends, then builds the same single
        /// service as the parameterless constructor.
        /// </summary>
        public frmQRCodeDecrypt(string _userType, string _idCardMD5,string orgcode)
        {
            InitializeComponent();

            UserType = _userType;
            IdCardMD5 = _idCardMD5;
            orgCode = orgcode;
            list.Add(new QRModel(new LorbeDex.SecurityService(SecurityService.serviceIni)));

            this.DialogResult = DialogResult.Cancel;

        }

        /// <summary>
        /// Starting the threads on Shown guarantees a window handle for their Invoke calls.
        /// </summary>
        private void frmQRCodeDecrypt_Shown(object sender, EventArgs e)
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
                        // The finally still runs after this continue, so a scanned or disabled
                        // state idles in 100 ms steps.
                        if (qr.Status || Mode < 1) continue;

                        // On the first pass, a null result from three attempts in a row throws;
                        // the catch records LastException, and Quit_Thread closes with Cancel.
                        if (qr.QrCode == null)
                        {
                            qr.QrCode = qr.Service.ApplyQrCode(StatusHelper.QRCodeType.Decrypt_APP, UserType, IdCardMD5, orgCode);
                            if (qr.QrCode == null)
                                qr.QrCode = qr.Service.ApplyQrCode(StatusHelper.QRCodeType.Decrypt_APP, UserType, IdCardMD5, orgCode);
                            if (qr.QrCode == null)
                                qr.QrCode = qr.Service.ApplyQrCode(StatusHelper.QRCodeType.Decrypt_APP, UserType, IdCardMD5, orgCode);

                            if (qr.QrCode == null)
                                throw new Exception("未能获取二维码，请检查网络连接");

                            //得到二维码图片
                            DoInvoke(() => { this.pnl_QRCode1.BackgroundImage = QRHelper.Base64StringToImage(qr.QrCode.data.qrCodeImageBase64); });

                        }
                        else
                        {
                            // From the second pass on, status is queried about every 600 ms (500
                            // here plus 100 in finally).
                            Thread.Sleep(500);
                        }

                        // qr and list[0] are the same object, so this Status is what Quit_Thread
                        // sees.
                        list[0].Status = qr.Service.QueryQrStatus(qr.QrCode);
                        if (list[0].Status)
                        {
                            //paremeter of each form doesn't belong to current thread
                            DoInvoke(() =>
                            {
                                // Rebuilds the code image and stamps the success resource on its
                                // top-left corner.
                                Bitmap img = QRHelper.Base64StringToImage(qr.QrCode.data.qrCodeImageBase64);
                                using (Graphics g = Graphics.FromImage(img))
                                {
                                    g.DrawImage(Properties.Resources.扫描成功, new Point(0, 0));
                                }

                                pnl_QRCode1.BackgroundImage = null;
                                pnl_QRCode1.BackgroundImage = img;

                                // Paints the stamped image at once, before the quit thread closes
                                // the form.
                                this.Update();
                            }

                            );
                        }

                    }
                    catch (Exception ex)
                    {
                        // Storing the exception is what makes Quit_Thread close the dialog.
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

                        // Close raises FormClosing, which clears IsRun, so this runs for one pass.
                        if (LastException != null) { DoInvoke(() => this.Close()); continue; }
                        if (Mode == 1)
                        {
                            if (list[0].Status){  DoInvoke(() => {
                                
                                // The service holding the scanned code is registered before the OK
                                // result is set and the form closes.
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
                        // At 50 ms this loop notices a scan or error before the poll thread's next
                        // pass.
                        Thread.Sleep(50);
                    }
                }
            }
            catch (Exception ex)
            {
                TORVIVO.Framework.ServiceManager.LogError(ex);
            }
        }



        /// <summary>
        /// Blocks the calling worker until the delegate has run on the UI thread.
        /// </summary>
        private void DoInvoke(Action func)
        {
            this.Invoke(new MethodInvoker(func));
        }

       

        private void frmQRCodeDecrypt_FormClosing(object sender, FormClosingEventArgs e)
        {
            IsRun = false;
        }


        private void pBtn_Close_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
        private void linkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The first link's data is set before reading e.Link, so the browser opens appLinkUrl
            // when the clicked link is that first one.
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
        /// Lays out a 660x455 borderless form; linkLabel overlays the blank gap in labelwarning's
        /// text, and pnl_QRCode1 fills the 258x256 panel2.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmQRCodeDecrypt));
            this.imgs_Close = new ImageList(this.components);
            this.panel1 = new Panel();
            this.panel2 = new Panel();
            this.pnl_QRCode1 = new Panel();
            this.linkLabel = new LinkLabel();
            this.labelwarning = new Label();
            this.pBtn_Close = new PicButton();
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
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Controls.Add(this.linkLabel);
            this.panel1.Controls.Add(this.labelwarning);
            this.panel1.Controls.Add(this.pBtn_Close);
            this.panel1.Dock = DockStyle.Fill;
            this.panel1.Location = new Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(660, 455);
            this.panel1.TabIndex = 5;
            // 
            // panel2
            // 
            this.panel2.BackgroundImage = ((Image)(resources.GetObject("panel2.BackgroundImage")));
            this.panel2.BackgroundImageLayout = ImageLayout.Stretch;
            this.panel2.Controls.Add(this.pnl_QRCode1);
            this.panel2.Location = new Point(196, 104);
            this.panel2.Name = "panel2";
            this.panel2.Size = new Size(258, 256);
            this.panel2.TabIndex = 3;
            // 
            // pnl_QRCode1
            // 
            this.pnl_QRCode1.BackgroundImageLayout = ImageLayout.Stretch;
            this.pnl_QRCode1.Dock = DockStyle.Fill;
            this.pnl_QRCode1.Location = new Point(0, 0);
            this.pnl_QRCode1.Name = "pnl_QRCode1";
            this.pnl_QRCode1.Size = new Size(258, 256);
            this.pnl_QRCode1.TabIndex = 1;
            // 
            // linkLabel
            // 
            this.linkLabel.AutoSize = true;
            this.linkLabel.Font = new Font("宋体", 11F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.linkLabel.Location = new Point(277, 375);
            this.linkLabel.Name = "linkLabel";
            this.linkLabel.Size = new Size(107, 15);
            this.linkLabel.TabIndex = 13;
            this.linkLabel.TabStop = true;
            this.linkLabel.Text = "CA互认共享APP";
            this.linkLabel.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkLabel_LinkClicked);
            // 
            // labelwarning
            // 
            this.labelwarning.AutoSize = true;
            this.labelwarning.Font = new Font("微软雅黑", 11F);
            this.labelwarning.ForeColor = Color.Black;
            this.labelwarning.Location = new Point(224, 372);
            this.labelwarning.Name = "labelwarning";
            this.labelwarning.Size = new Size(200, 20);
            this.labelwarning.TabIndex = 12;
            this.labelwarning.Text = "请使用                             扫码";
            // 
            // pBtn_Close
            // 
            this.pBtn_Close.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.pBtn_Close.BackColor = Color.Transparent;
            this.pBtn_Close.BackgroundImage = ((Image)(resources.GetObject("pBtn_Close.BackgroundImage")));
            this.pBtn_Close.BackgroundImageLayout = ImageLayout.Stretch;
            this.pBtn_Close.ImageList = this.imgs_Close;
            this.pBtn_Close.Location = new Point(616, 20);
            this.pBtn_Close.Name = "pBtn_Close";
            this.pBtn_Close.Size = new Size(24, 24);
            this.pBtn_Close.TabIndex = 8;
            this.pBtn_Close.Click += new EventHandler(this.pBtn_Close_Click);
            // 
            // frmQRCodeDecrypt
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(137, 139, 147);
            this.ClientSize = new Size(660, 455);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "frmQRCodeDecrypt";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "frmQRCodeDecrypt";
            this.FormClosing += new FormClosingEventHandler(this.frmQRCodeDecrypt_FormClosing);
            this.Shown += new EventHandler(this.frmQRCodeDecrypt_Shown);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
