namespace TORVIVO.Signature.RennoTo
{
    partial class SignBrowser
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SignBrowser));
            this.btn_SignEnd = new System.Windows.Forms.Panel();
            this.chk_Auto = new System.Windows.Forms.CheckBox();
            this.imgs_EndSign = new System.Windows.Forms.ImageList(this.components);
            this.btn_ReSign = new System.Windows.Forms.Panel();
            this.imgs_ReSign = new System.Windows.Forms.ImageList(this.components);
            this.label1 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // btn_SignEnd
            // 
            this.btn_SignEnd.BackColor = System.Drawing.Color.Transparent;
            this.btn_SignEnd.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btn_SignEnd.BackgroundImage")));
            this.btn_SignEnd.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.btn_SignEnd.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btn_SignEnd.Location = new System.Drawing.Point(544, 13);
            this.btn_SignEnd.Name = "btn_SignEnd";
            this.btn_SignEnd.Size = new System.Drawing.Size(110, 34);
            this.btn_SignEnd.TabIndex = 2;
            this.btn_SignEnd.EnabledChanged += new System.EventHandler(this.btn_SignEnd_EnabledChanged);
            this.btn_SignEnd.Click += new System.EventHandler(this.btn_SignEnd_Click);
            this.btn_SignEnd.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btn_SignEnd_MouseDown);
            this.btn_SignEnd.MouseEnter += new System.EventHandler(this.btn_SignEnd_MouseEnter);
            this.btn_SignEnd.MouseLeave += new System.EventHandler(this.btn_SignEnd_MouseLeave);
            this.btn_SignEnd.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btn_SignEnd_MouseUp);
            // 
            // chk_Auto
            // 
            this.chk_Auto.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.chk_Auto.AutoSize = true;
            this.chk_Auto.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(222)))), ((int)(((byte)(222)))), ((int)(((byte)(224)))));
            this.chk_Auto.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.chk_Auto.Location = new System.Drawing.Point(230, 676);
            this.chk_Auto.Name = "chk_Auto";
            this.chk_Auto.Size = new System.Drawing.Size(15, 14);
            this.chk_Auto.TabIndex = 0;
            this.chk_Auto.TabStop = false;
            this.chk_Auto.UseVisualStyleBackColor = false;
            this.chk_Auto.Visible = false;
            // 
            // imgs_EndSign
            // 
            this.imgs_EndSign.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgs_EndSign.ImageStream")));
            this.imgs_EndSign.TransparentColor = System.Drawing.Color.Transparent;
            this.imgs_EndSign.Images.SetKeyName(0, "normal.png");
            this.imgs_EndSign.Images.SetKeyName(1, "hover.png");
            this.imgs_EndSign.Images.SetKeyName(2, "click.png");
            this.imgs_EndSign.Images.SetKeyName(3, "disabled.png");
            // 
            // btn_ReSign
            // 
            this.btn_ReSign.BackColor = System.Drawing.Color.Transparent;
            this.btn_ReSign.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btn_ReSign.BackgroundImage")));
            this.btn_ReSign.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.btn_ReSign.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btn_ReSign.Location = new System.Drawing.Point(427, 13);
            this.btn_ReSign.Name = "btn_ReSign";
            this.btn_ReSign.Size = new System.Drawing.Size(110, 34);
            this.btn_ReSign.TabIndex = 4;
            this.btn_ReSign.EnabledChanged += new System.EventHandler(this.btn_ReSign_EnabledChanged);
            this.btn_ReSign.Click += new System.EventHandler(this.btn_ReSign_Click);
            this.btn_ReSign.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btn_ReSign_MouseDown);
            this.btn_ReSign.MouseEnter += new System.EventHandler(this.btn_ReSign_MouseEnter);
            this.btn_ReSign.MouseLeave += new System.EventHandler(this.btn_ReSign_MouseLeave);
            this.btn_ReSign.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btn_ReSign_MouseUp);
            // 
            // imgs_ReSign
            // 
            this.imgs_ReSign.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgs_ReSign.ImageStream")));
            this.imgs_ReSign.TransparentColor = System.Drawing.Color.Transparent;
            this.imgs_ReSign.Images.SetKeyName(0, "normal.png");
            this.imgs_ReSign.Images.SetKeyName(1, "hover.png");
            this.imgs_ReSign.Images.SetKeyName(2, "click.png");
            this.imgs_ReSign.Images.SetKeyName(3, "disabled.png");
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(222)))), ((int)(((byte)(222)))), ((int)(((byte)(224)))));
            this.label1.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label1.Location = new System.Drawing.Point(226, 672);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(85, 20);
            this.label1.TabIndex = 5;
            this.label1.Text = "     连续签章";
            this.label1.Visible = false;
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.Location = new System.Drawing.Point(762, 7);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(326, 45);
            this.panel1.TabIndex = 6;
            // 
            // SignBrowser
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1100, 700);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.chk_Auto);
            this.Controls.Add(this.btn_ReSign);
            this.Controls.Add(this.btn_SignEnd);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.KeyPreview = true;
            this.Name = "SignBrowser";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Form";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Panel btn_SignEnd;
        private System.Windows.Forms.ImageList imgs_EndSign;
        private System.Windows.Forms.Panel btn_ReSign;
        private System.Windows.Forms.ImageList imgs_ReSign;
        private System.Windows.Forms.CheckBox chk_Auto;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Panel panel1;
    }
}
