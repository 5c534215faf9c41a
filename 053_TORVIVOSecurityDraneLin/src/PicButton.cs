// 053's copy of 051's PicButton (the picture button of the dialogs).
using System;
using System.Windows.Forms;

namespace TORVIVO.Security.DraneLin
{
    /// <summary>
    /// 对流行的图片按钮的封装,加入了鼠标在上面停靠,点击等的事件
    /// </summary>
    public partial class PicButton : UserControl
    {
        public PicButton()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 用于绘制不同按钮状态的图片组件集合
        /// </summary>
        public ImageList ImageList
        {
            get { return imgs; }
            // A replacement list must carry the keys default.png, hover.png, click.png and
            // forbidden.png, since every handler looks images up by those names.
            set { imgs = value; }
        }

        /// <summary>
        /// 鼠标离开时切换默认按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PicButton_MouseLeave(object sender, EventArgs e)
        {
            // While disabled, the mouse handlers do nothing, so the forbidden image stays.
            if (this.Enabled)
                this.BackgroundImage = imgs.Images["default.png"];
        }

        /// <summary>
        /// 鼠标按下时切换点击按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PicButton_MouseDown(object sender, MouseEventArgs e)
        {
            if (this.Enabled)
                this.BackgroundImage = imgs.Images["click.png"];
        }

        /// <summary>
        /// 鼠标升起时切换默认按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PicButton_MouseUp(object sender, MouseEventArgs e)
        {
            // Returns to the default image, not hover, even while the pointer is still over the
            // control.
            if (this.Enabled)
                this.BackgroundImage = imgs.Images["default.png"];
        }

        private void PicButton_EnabledChanged(object sender, EventArgs e)
        {
            // Keeps the image in step with Enabled, since the mouse handlers do nothing while
            // disabled.
            if (this.Enabled)
                this.BackgroundImage = imgs.Images["default.png"];
            else
                this.BackgroundImage = imgs.Images["forbidden.png"];
        }

        /// <summary>
        /// 鼠标在控件上时切换悬挂
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PicButton_MouseEnter(object sender, EventArgs e)
        {
            if (this.Enabled)
                this.BackgroundImage = imgs.Images["hover.png"];
        }
    }
}
