namespace TORVIVO.Signature.MelneRex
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
            this.imgs_GXCA = new System.Windows.Forms.ImageList(this.components);
            this.imgs_Close = new System.Windows.Forms.ImageList(this.components);
            this.pBtn_Close = new TORVIVO.Signature.MelneRex.PicButton();
            this.pBtn_GXCA = new TORVIVO.Signature.MelneRex.PicButton();
            this.pBtn_CA = new TORVIVO.Signature.MelneRex.PicButton();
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
            // imgs_GXCA
            // 
            this.imgs_GXCA.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgs_GXCA.ImageStream")));
            this.imgs_GXCA.TransparentColor = System.Drawing.Color.Transparent;
            this.imgs_GXCA.Images.SetKeyName(0, "default.png");
            this.imgs_GXCA.Images.SetKeyName(1, "hover.png");
            this.imgs_GXCA.Images.SetKeyName(2, "click.png");
            this.imgs_GXCA.Images.SetKeyName(3, "forbidden.png");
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
            this.pBtn_Close.ImageList = this.imgs_Close;
            this.pBtn_Close.Location = new System.Drawing.Point(478, 20);
            this.pBtn_Close.Margin = new System.Windows.Forms.Padding(4);
            this.pBtn_Close.Name = "pBtn_Close";
            this.pBtn_Close.Size = new System.Drawing.Size(24, 24);
            this.pBtn_Close.TabIndex = 3;
            this.pBtn_Close.Click += new System.EventHandler(this.pBtn_Close_Click);
            // 
            // pBtn_GXCA
            // 
            this.pBtn_GXCA.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pBtn_GXCA.BackColor = System.Drawing.Color.White;
            this.pBtn_GXCA.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pBtn_GXCA.BackgroundImage")));
            this.pBtn_GXCA.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pBtn_GXCA.ImageList = this.imgs_GXCA;
            this.pBtn_GXCA.Location = new System.Drawing.Point(325, 99);
            this.pBtn_GXCA.Margin = new System.Windows.Forms.Padding(4);
            this.pBtn_GXCA.Name = "pBtn_GXCA";
            this.pBtn_GXCA.Size = new System.Drawing.Size(135, 134);
            this.pBtn_GXCA.TabIndex = 2;
            this.pBtn_GXCA.Click += new System.EventHandler(this.pBtn_GXCA_Click);
            // 
            // pBtn_CA
            // 
            this.pBtn_CA.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pBtn_CA.BackColor = System.Drawing.Color.White;
            this.pBtn_CA.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pBtn_CA.BackgroundImage")));
            this.pBtn_CA.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pBtn_CA.ImageList = this.imgs_CA;
            this.pBtn_CA.Location = new System.Drawing.Point(43, 87);
            this.pBtn_CA.Margin = new System.Windows.Forms.Padding(4);
            this.pBtn_CA.Name = "pBtn_CA";
            this.pBtn_CA.Size = new System.Drawing.Size(150, 146);
            this.pBtn_CA.TabIndex = 1;
            this.pBtn_CA.Click += new System.EventHandler(this.pBtn_CA_Click);
            // 
            // frmSelect
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(137)))), ((int)(((byte)(139)))), ((int)(((byte)(147)))));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(522, 264);
            this.Controls.Add(this.pBtn_Close);
            this.Controls.Add(this.pBtn_GXCA);
            this.Controls.Add(this.pBtn_CA);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "frmSelect";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "frmSelect";
            this.ResumeLayout(false);

        }

        #endregion

        private PicButton pBtn_CA;
        private System.Windows.Forms.ImageList imgs_CA;
        private PicButton pBtn_Close;
        private PicButton pBtn_GXCA;
        private System.Windows.Forms.ImageList imgs_GXCA;
        private System.Windows.Forms.ImageList imgs_Close;
    }
}
