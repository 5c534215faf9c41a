namespace TORVIVO.Signature.MelneRex
{
    partial class frmSignature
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSignature));
            this.axNPdfPreview1 = new AxNPdfPreviewLib.AxNPdfPreview();
            this.img_Change = new System.Windows.Forms.ImageList(this.components);
            this.pBtn_Change = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.axNPdfPreview1)).BeginInit();
            this.SuspendLayout();
            // 
            // axNPdfPreview1
            // 
            this.axNPdfPreview1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.axNPdfPreview1.Enabled = true;
            this.axNPdfPreview1.Location = new System.Drawing.Point(0, 0);
            this.axNPdfPreview1.Name = "axNPdfPreview1";
            this.axNPdfPreview1.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axNPdfPreview1.OcxState")));
            this.axNPdfPreview1.Size = new System.Drawing.Size(875, 387);
            this.axNPdfPreview1.TabIndex = 0;
            // 
            // img_Change
            // 
            this.img_Change.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("img_Change.ImageStream")));
            this.img_Change.TransparentColor = System.Drawing.Color.Transparent;
            this.img_Change.Images.SetKeyName(0, "default.png");
            this.img_Change.Images.SetKeyName(1, "hover.png");
            this.img_Change.Images.SetKeyName(2, "click.png");
            this.img_Change.Images.SetKeyName(3, "forbidden.png");
            // 
            // pBtn_Change
            // 
            this.pBtn_Change.BackColor = System.Drawing.SystemColors.MenuHighlight;
            this.pBtn_Change.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.pBtn_Change.ImageList = this.img_Change;
            this.pBtn_Change.Location = new System.Drawing.Point(747, 12);
            this.pBtn_Change.Name = "pBtn_Change";
            this.pBtn_Change.Size = new System.Drawing.Size(116, 35);
            this.pBtn_Change.TabIndex = 1;
            this.pBtn_Change.Text = "切换签章方式";
            this.pBtn_Change.UseVisualStyleBackColor = false;
            this.pBtn_Change.Click += new System.EventHandler(this.pBtn_Change_Click);
            // 
            // frmSignature
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(875, 387);
            this.Controls.Add(this.pBtn_Change);
            this.Controls.Add(this.axNPdfPreview1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "frmSignature";
            this.Text = "frmWeldania8UnHookSign";
            ((System.ComponentModel.ISupportInitialize)(this.axNPdfPreview1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private AxNPdfPreviewLib.AxNPdfPreview axNPdfPreview1;
        private System.Windows.Forms.ImageList img_Change;
        private System.Windows.Forms.Button pBtn_Change;
    }
}
