namespace TORVIVO.Signature.PelbeNo
{
    partial class PDFViewers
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
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PDFViewers));
            this.WorkPanel = new System.Windows.Forms.Panel();
            this.axPDFView1 = new AxPDFVIEWLib.AxPDFView();
            this.paneltop = new System.Windows.Forms.Panel();
            this.buttonXXZSign = new System.Windows.Forms.Button();
            this.buttonReSign = new System.Windows.Forms.Button();
            this.WorkPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.axPDFView1)).BeginInit();
            this.paneltop.SuspendLayout();
            this.SuspendLayout();
            // 
            // WorkPanel
            // 
            this.WorkPanel.Controls.Add(this.axPDFView1);
            this.WorkPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.WorkPanel.Location = new System.Drawing.Point(0, 49);
            this.WorkPanel.Margin = new System.Windows.Forms.Padding(4);
            this.WorkPanel.Name = "WorkPanel";
            this.WorkPanel.Size = new System.Drawing.Size(1351, 450);
            this.WorkPanel.TabIndex = 3;
            // 
            // axPDFView1
            // 
            this.axPDFView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.axPDFView1.Enabled = true;
            this.axPDFView1.Location = new System.Drawing.Point(0, 0);
            this.axPDFView1.Margin = new System.Windows.Forms.Padding(4);
            this.axPDFView1.Name = "axPDFView1";
            this.axPDFView1.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axPDFView1.OcxState")));
            this.axPDFView1.Size = new System.Drawing.Size(1351, 450);
            this.axPDFView1.TabIndex = 0;
            // 
            // paneltop
            // 
            this.paneltop.Controls.Add(this.buttonXXZSign);
            this.paneltop.Controls.Add(this.buttonReSign);
            this.paneltop.Dock = System.Windows.Forms.DockStyle.Top;
            this.paneltop.Location = new System.Drawing.Point(0, 0);
            this.paneltop.Margin = new System.Windows.Forms.Padding(4);
            this.paneltop.Name = "paneltop";
            this.paneltop.Size = new System.Drawing.Size(1351, 49);
            this.paneltop.TabIndex = 4;
            // 
            // buttonXXZSign
            // 
            this.buttonXXZSign.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonXXZSign.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(39)))), ((int)(((byte)(126)))), ((int)(((byte)(255)))));
            this.buttonXXZSign.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.buttonXXZSign.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.buttonXXZSign.FlatAppearance.BorderSize = 0;
            this.buttonXXZSign.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonXXZSign.Font = new System.Drawing.Font("宋体", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.buttonXXZSign.ForeColor = System.Drawing.Color.White;
            this.buttonXXZSign.Location = new System.Drawing.Point(1161, 4);
            this.buttonXXZSign.Margin = new System.Windows.Forms.Padding(4);
            this.buttonXXZSign.Name = "buttonXXZSign";
            this.buttonXXZSign.Size = new System.Drawing.Size(177, 41);
            this.buttonXXZSign.TabIndex = 7;
            this.buttonXXZSign.Text = "手机扫码签章";
            this.buttonXXZSign.UseVisualStyleBackColor = false;
            this.buttonXXZSign.Click += new System.EventHandler(this.buttonXXZSign_Click);
            // 
            // buttonReSign
            // 
            this.buttonReSign.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonReSign.BackColor = System.Drawing.Color.Transparent;
            this.buttonReSign.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonReSign.BackgroundImage")));
            this.buttonReSign.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.buttonReSign.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.buttonReSign.Location = new System.Drawing.Point(991, 4);
            this.buttonReSign.Margin = new System.Windows.Forms.Padding(4);
            this.buttonReSign.Name = "buttonReSign";
            this.buttonReSign.Size = new System.Drawing.Size(147, 41);
            this.buttonReSign.TabIndex = 6;
            this.buttonReSign.UseVisualStyleBackColor = true;
            this.buttonReSign.Click += new System.EventHandler(this.buttonReSign_Click);
            // 
            // PDFViewers
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1351, 499);
            this.Controls.Add(this.WorkPanel);
            this.Controls.Add(this.paneltop);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "PDFViewers";
            this.ShowInTaskbar = false;
            this.WorkPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.axPDFView1)).EndInit();
            this.paneltop.ResumeLayout(false);
            this.ResumeLayout(false);


        }

        #endregion

        private System.Windows.Forms.Panel WorkPanel;
        private AxPDFVIEWLib.AxPDFView axPDFView1;
        private System.Windows.Forms.Panel paneltop;
        private System.Windows.Forms.Button buttonReSign;
        private System.Windows.Forms.Button buttonXXZSign;
    }
}
