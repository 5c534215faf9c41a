namespace TORVIVO.Security.DraneLin
{
    partial class PicButton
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

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PicButton));
            this.imgs = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            // 
            // imgs
            // 
            this.imgs.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgs.ImageStream")));
            this.imgs.TransparentColor = System.Drawing.Color.Transparent;
            this.imgs.Images.SetKeyName(0, "default.png");
            this.imgs.Images.SetKeyName(1, "hover.png");
            this.imgs.Images.SetKeyName(2, "click.png");
            this.imgs.Images.SetKeyName(3, "forbidden.png");
            // 
            // PicButton
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.Name = "PicButton";
            this.Size = new System.Drawing.Size(88, 34);
            this.EnabledChanged += new System.EventHandler(this.PicButton_EnabledChanged);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.PicButton_MouseDown);
            this.MouseEnter += new System.EventHandler(this.PicButton_MouseEnter);
            this.MouseLeave += new System.EventHandler(this.PicButton_MouseLeave);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.PicButton_MouseUp);
            this.ResumeLayout(false);

        }

        #endregion

        public System.Windows.Forms.ImageList imgs;
    }
}
