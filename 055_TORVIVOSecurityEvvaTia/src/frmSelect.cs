/*
 * Lets the user choose between CASort.CA锁 and CASort.移动CA through SecurityService.ChangeSort.
 * Either choice closes this borderless, top-most dialog with OK. The close button returns Cancel
 * without calling ChangeSort.
 */
using TORVIVO.Common.EvvaTia;
using TORVIVO.Security.ZallaNix;
using System;
using System.Drawing;
using System.Windows.Forms;
using TORVIVO.Framework;
using PicButton = TORVIVO.Signature.RennoTo.PicButton;
using TORVIVO.Security.DraneLin;

namespace TORVIVO.Security.EvvaTia
{
    public class frmSelect : QRBaseForm
    {
        private PicButton pBtn_CA;
        private PicButton pBtn_QRCode;
        private ImageList imgs_CA;
        private ImageList imgs_QRCode;
        private PicButton pBtn_Close;
        private ImageList imgs_Close;

        private System.ComponentModel.IContainer components = null;

        public frmSelect()
        {
            InitializeComponent();
        }

        /// <summary>
        /// ChangeSort runs before the form closes, so the choice is already applied when the caller
        /// sees OK.
        /// </summary>
        private void pBtn_CA_Click(object sender, EventArgs e)
        {
            SecurityService.ChangeSort(CASort.CA锁);
            DialogResult = DialogResult.OK;
            this.Close();
        }

        private void pBtn_QRCode_Click(object sender, EventArgs e)
        {
            SecurityService.ChangeSort(CASort.移动CA);
            DialogResult = DialogResult.OK;
            this.Close();
        }

        private void pBtn_Close_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            this.Close();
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
        /// Places two 200x200 picture buttons side by side and a close button at the top right,
        /// over a 558x405 background image.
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
            this.SuspendLayout();
            // 
            // imgs_CA
            // 
            this.imgs_CA.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgs_CA.ImageStream")));
            this.imgs_CA.TransparentColor = System.Drawing.Color.Transparent;
            this.imgs_CA.Images.SetKeyName(0, "click.png");
            this.imgs_CA.Images.SetKeyName(1, "default.png");
            // 
            // imgs_QRCode
            // 
            this.imgs_QRCode.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgs_QRCode.ImageStream")));
            this.imgs_QRCode.TransparentColor = System.Drawing.Color.Transparent;
            this.imgs_QRCode.Images.SetKeyName(0, "click.png");
            this.imgs_QRCode.Images.SetKeyName(1, "default.png");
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
            this.pBtn_Close.BackColor = System.Drawing.Color.Transparent;
            this.pBtn_Close.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pBtn_Close.BackgroundImage")));
            this.pBtn_Close.ImageList = this.imgs_Close;
            this.pBtn_Close.Location = new System.Drawing.Point(512, 14);
            this.pBtn_Close.Margin = new System.Windows.Forms.Padding(5);
            this.pBtn_Close.Name = "pBtn_Close";
            this.pBtn_Close.Padding = new System.Windows.Forms.Padding(20);
            this.pBtn_Close.Size = new System.Drawing.Size(32, 30);
            this.pBtn_Close.TabIndex = 3;
            this.pBtn_Close.Click += new System.EventHandler(this.pBtn_Close_Click);
            // 
            // pBtn_QRCode
            // 
            this.pBtn_QRCode.BackColor = System.Drawing.Color.Transparent;
            this.pBtn_QRCode.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pBtn_QRCode.BackgroundImage")));
            this.pBtn_QRCode.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pBtn_QRCode.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pBtn_QRCode.ImageList = this.imgs_QRCode;
            this.pBtn_QRCode.Location = new System.Drawing.Point(305, 118);
            this.pBtn_QRCode.Margin = new System.Windows.Forms.Padding(5);
            this.pBtn_QRCode.Name = "pBtn_QRCode";
            this.pBtn_QRCode.Size = new System.Drawing.Size(200, 200);
            this.pBtn_QRCode.TabIndex = 2;
            this.pBtn_QRCode.Click += new System.EventHandler(this.pBtn_QRCode_Click);
            // 
            // pBtn_CA
            // 
            this.pBtn_CA.BackColor = System.Drawing.Color.Transparent;
            this.pBtn_CA.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pBtn_CA.BackgroundImage")));
            this.pBtn_CA.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pBtn_CA.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pBtn_CA.ImageList = this.imgs_CA;
            this.pBtn_CA.Location = new System.Drawing.Point(53, 118);
            this.pBtn_CA.Margin = new System.Windows.Forms.Padding(0);
            this.pBtn_CA.Name = "pBtn_CA";
            this.pBtn_CA.Size = new System.Drawing.Size(200, 200);
            this.pBtn_CA.TabIndex = 1;
            this.pBtn_CA.Click += new System.EventHandler(this.pBtn_CA_Click);
            // 
            // frmSelect
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(137)))), ((int)(((byte)(139)))), ((int)(((byte)(147)))));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.ClientSize = new System.Drawing.Size(558, 405);
            this.Controls.Add(this.pBtn_Close);
            this.Controls.Add(this.pBtn_QRCode);
            this.Controls.Add(this.pBtn_CA);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "frmSelect";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "frmSelect";
            this.TopMost = true;
            this.ResumeLayout(false);
        }
    }
}
