using PicButton = TORVIVO.Signature.RennoTo.PicButton;
namespace TORVIVO.Security.DraneLin
{
    partial class frmSelect
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSelect));
            this.imgs_CA = new System.Windows.Forms.ImageList(this.components);
            this.imgs_QRCode = new System.Windows.Forms.ImageList(this.components);
            this.imgs_Close = new System.Windows.Forms.ImageList(this.components);
            this.pBtn_Close = new PicButton();
            this.pBtn_QRCode = new PicButton();
            this.pBtn_CA = new PicButton();
            this.labelapp = new System.Windows.Forms.Label();
            this.labelca = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // imgs_CA
            // 
            this.imgs_CA.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgs_CA.ImageStream")));
            this.imgs_CA.TransparentColor = System.Drawing.Color.Transparent;
            this.imgs_CA.Images.SetKeyName(0, "default.png");
            this.imgs_CA.Images.SetKeyName(1, "hover.png");
            this.imgs_CA.Images.SetKeyName(2, "click.png");
            this.imgs_CA.Images.SetKeyName(3, "forbidden.png");
            // 
            // imgs_QRCode
            // 
            this.imgs_QRCode.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgs_QRCode.ImageStream")));
            this.imgs_QRCode.TransparentColor = System.Drawing.Color.Transparent;
            this.imgs_QRCode.Images.SetKeyName(0, "default.png");
            this.imgs_QRCode.Images.SetKeyName(1, "hover.png");
            this.imgs_QRCode.Images.SetKeyName(2, "click.png");
            this.imgs_QRCode.Images.SetKeyName(3, "forbidden.png");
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
            // pBtn_Close
            // 
            this.pBtn_Close.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pBtn_Close.BackColor = System.Drawing.Color.White;
            this.pBtn_Close.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pBtn_Close.BackgroundImage")));
            this.pBtn_Close.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.pBtn_Close.ImageList = this.imgs_Close;
            this.pBtn_Close.Location = new System.Drawing.Point(599, 20);
            this.pBtn_Close.Name = "pBtn_Close";
            this.pBtn_Close.Size = new System.Drawing.Size(49, 27);
            this.pBtn_Close.TabIndex = 3;
            this.pBtn_Close.Click += new System.EventHandler(this.pBtn_Close_Click);
            // 
            // pBtn_QRCode
            // 
            this.pBtn_QRCode.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pBtn_QRCode.BackColor = System.Drawing.Color.Transparent;
            this.pBtn_QRCode.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pBtn_QRCode.BackgroundImage")));
            this.pBtn_QRCode.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pBtn_QRCode.ImageList = this.imgs_QRCode;
            this.pBtn_QRCode.Location = new System.Drawing.Point(386, 120);
            this.pBtn_QRCode.Name = "pBtn_QRCode";
            this.pBtn_QRCode.Size = new System.Drawing.Size(192, 192);
            this.pBtn_QRCode.TabIndex = 2;
            this.pBtn_QRCode.Click += new System.EventHandler(this.pBtn_QRCode_Click);
            // 
            // pBtn_CA
            // 
            this.pBtn_CA.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pBtn_CA.BackColor = System.Drawing.Color.Transparent;
            this.pBtn_CA.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pBtn_CA.BackgroundImage")));
            this.pBtn_CA.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pBtn_CA.ImageList = this.imgs_CA;
            this.pBtn_CA.Location = new System.Drawing.Point(138, 120);
            this.pBtn_CA.Name = "pBtn_CA";
            this.pBtn_CA.Size = new System.Drawing.Size(192, 192);
            this.pBtn_CA.TabIndex = 1;
            this.pBtn_CA.Click += new System.EventHandler(this.pBtn_CA_Click);
            // 
            // labelapp
            // 
            this.labelapp.AutoSize = true;
            this.labelapp.BackColor = System.Drawing.Color.White;
            this.labelapp.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelapp.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.labelapp.Location = new System.Drawing.Point(418, 263);
            this.labelapp.Name = "labelapp";
            this.labelapp.Size = new System.Drawing.Size(128, 16);
            this.labelapp.TabIndex = 4;
            this.labelapp.Text = "全国共享互认CA";
            // 
            // labelca
            // 
            this.labelca.AutoSize = true;
            this.labelca.BackColor = System.Drawing.Color.White;
            this.labelca.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelca.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.labelca.Location = new System.Drawing.Point(204, 263);
            this.labelca.Name = "labelca";
            this.labelca.Size = new System.Drawing.Size(60, 16);
            this.labelca.TabIndex = 5;
            this.labelca.Text = "介质CA";
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.White;
            this.label1.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label1.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.label1.Location = new System.Drawing.Point(-1, 344);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(660, 63);
            this.label1.TabIndex = 5;
            // 
            // frmSelect
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(137)))), ((int)(((byte)(139)))), ((int)(((byte)(147)))));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.ClientSize = new System.Drawing.Size(660, 455);
            this.Controls.Add(this.pBtn_Close);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.labelca);
            this.Controls.Add(this.labelapp);
            this.Controls.Add(this.pBtn_QRCode);
            this.Controls.Add(this.pBtn_CA);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "frmSelect";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "frmSelect";
            this.TopMost = true;
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private PicButton pBtn_CA;
        private PicButton pBtn_QRCode;
        private System.Windows.Forms.ImageList imgs_CA;
        private System.Windows.Forms.ImageList imgs_QRCode;
        private PicButton pBtn_Close;
        private System.Windows.Forms.ImageList imgs_Close;
        private System.Windows.Forms.Label labelapp;
        private System.Windows.Forms.Label labelca;
        private System.Windows.Forms.Label label1;
    }
}
