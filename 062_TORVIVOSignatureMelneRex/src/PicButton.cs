/*
 * Switches a user control between four background images taken from imgs by key. "hover.png" shows
 * on enter, "click.png" on press, and "default.png" on leave, release and re-enable.
 * "forbidden.png" shows when the control is disabled. Mouse handlers do nothing while disabled, so
 * the forbidden image stays until Enabled turns true again.
 */
using System;
using System.Windows.Forms;

namespace TORVIVO.Signature.MelneRex
{
    public partial class PicButton : System.Windows.Forms.UserControl
    {
        public PicButton()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Replacing the list changes which images every handler looks up, so a new list needs the
        /// same four keys.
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
