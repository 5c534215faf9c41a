/*
 * Swaps the control's BackgroundImage among ImageList entries keyed default.png, hover.png,
 * click.png and forbidden.png as the mouse enters, presses, releases and leaves, and as Enabled
 * changes. The mouse handlers act only while Enabled, so a disabled button keeps the forbidden
 * image until it is enabled again.
 */
using System;
using System.Windows.Forms;

namespace TORVIVO.Signature.RennoTo
{
    /// <summary>
    /// 支持用ImageList图形列表切换背景的按钮控件。
    /// </summary>
    public partial class PicButton : UserControl
    {
        public ImageList imgs;

        public PicButton()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Reads and replaces the same list as the imgs field, so an assigned list replaces the
        /// control's own one and must carry all four keys; a missing key makes the lookup return
        /// null and clears the background.
        /// </summary>
        public ImageList ImageList
        {
            get
            {
                return this.imgs;
            }
            set
            {
                this.imgs = value;
            }
        }

        private void PicButton_MouseLeave(object sender, EventArgs e)
        {
            if (this.Enabled)
                this.BackgroundImage = this.imgs.Images["default.png"];
        }

        private void PicButton_MouseDown(object sender, MouseEventArgs e)
        {
            if (this.Enabled)
                this.BackgroundImage = this.imgs.Images["click.png"];
        }

        /// <summary>
        /// Release goes back to default.png, not hover.png, even while the pointer is still over
        /// the control.
        /// </summary>
        private void PicButton_MouseUp(object sender, MouseEventArgs e)
        {
            if (this.Enabled)
                this.BackgroundImage = this.imgs.Images["default.png"];
        }

        private void PicButton_EnabledChanged(object sender, EventArgs e)
        {
            if (this.Enabled)
                this.BackgroundImage = this.imgs.Images["default.png"];
            else
                this.BackgroundImage = this.imgs.Images["forbidden.png"];
        }

        private void PicButton_MouseEnter(object sender, EventArgs e)
        {
            if (this.Enabled)
                this.BackgroundImage = this.imgs.Images["hover.png"];
        }
    }
}
