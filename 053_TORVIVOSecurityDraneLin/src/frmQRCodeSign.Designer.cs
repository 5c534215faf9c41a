using PicButton = TORVIVO.Signature.RennoTo.PicButton;
namespace TORVIVO.Security.DraneLin
{
    partial class frmQRCodeSign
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmQRCodeSign));
            this.imgs_Close = new System.Windows.Forms.ImageList(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            this.linkLabel = new System.Windows.Forms.LinkLabel();
            this.labelwarning = new System.Windows.Forms.Label();
            this.pBtn_Close = new PicButton();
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
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel1.BackgroundImage")));
            this.panel1.Controls.Add(this.linkLabel);
            this.panel1.Controls.Add(this.labelwarning);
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
            this.linkLabel.Location = new System.Drawing.Point(276, 379);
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
            this.labelwarning.Location = new System.Drawing.Point(221, 376);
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
            this.pBtn_Close.Location = new System.Drawing.Point(595, 12);
            this.pBtn_Close.Name = "pBtn_Close";
            this.pBtn_Close.Size = new System.Drawing.Size(65, 35);
            this.pBtn_Close.TabIndex = 4;
            this.pBtn_Close.Click += new System.EventHandler(this.pBtn_Close_Click);
            // 
            // panel2
            // 
            this.panel2.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel2.BackgroundImage")));
            this.panel2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel2.Controls.Add(this.pnl_QRCode1);
            this.panel2.Location = new System.Drawing.Point(202, 108);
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
            // frmQRCodeSign
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(137)))), ((int)(((byte)(139)))), ((int)(((byte)(147)))));
            this.ClientSize = new System.Drawing.Size(660, 455);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "frmQRCodeSign";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "frmQRCodeSign";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmQRCodeSign_FormClosing);
            this.Shown += new System.EventHandler(this.frmQRCodeSign_Shown);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel pnl_QRCode1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private PicButton pBtn_Close;
        private System.Windows.Forms.ImageList imgs_Close;
        private System.Windows.Forms.LinkLabel linkLabel;
        private System.Windows.Forms.Label labelwarning;
    }
}
