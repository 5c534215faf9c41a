using System;

namespace TORVIVO.Signature.JiangSuAlvorio2MobileCA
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
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSignature));
            this.axActiveX1 = new AxXSPDFComSDKEpUDLib.AxActiveX();
            this.pBtn_Change = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.axActiveX1)).BeginInit();
            this.SuspendLayout();
            // 
            // axActiveX1
            // 
            this.axActiveX1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.axActiveX1.Enabled = true;
            this.axActiveX1.Location = new System.Drawing.Point(0, 0);
            this.axActiveX1.Name = "axActiveX1";
            this.axActiveX1.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axActiveX1.OcxState")));
            this.axActiveX1.Size = new System.Drawing.Size(875, 387);
            this.axActiveX1.TabIndex = 0;
            // 
            // pBtn_Change
            // 
            this.pBtn_Change.BackColor = System.Drawing.SystemColors.MenuHighlight;
            this.pBtn_Change.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.pBtn_Change.Location = new System.Drawing.Point(747, 12);
            this.pBtn_Change.Name = "pBtn_Change";
            this.pBtn_Change.Size = new System.Drawing.Size(116, 35);
            this.pBtn_Change.TabIndex = 2;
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
            this.Controls.Add(this.axActiveX1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "frmSignature";
            this.Text = "frmGeb8UnHookSign";
            ((System.ComponentModel.ISupportInitialize)(this.axActiveX1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private AxXSPDFComSDKEpUDLib.AxActiveX axActiveX1;
        private System.Windows.Forms.Button pBtn_Change;
        public string SignatureTicks { get; set; }
    }
}
