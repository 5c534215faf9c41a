/*
 * A window that never appears: it creates its handle so the message loop runs but stays hidden.
 */
using System;
using System.Windows.Forms;

namespace ProcessBinder
{
    /// <summary>
    /// 无界面的宿主窗体: 只为保持消息循环(进程存活), 监视线程在父进程结束后结束本进程.
    /// </summary>
    public partial class Form1 : Form
    {
        public Form1()
        {
            InitializeComponent();
        }

        protected override void SetVisibleCore(bool value)
        {
            // 窗体从不显示.
            if (!IsHandleCreated) CreateHandle();
            // False is passed whatever was asked, so Application.Run cannot show the form.
            base.SetVisibleCore(false);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.ClientSize = new System.Drawing.Size(1, 1);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "Form1";
            this.ShowInTaskbar = false;
            this.WindowState = FormWindowState.Minimized;
            this.Text = "ProcessBinder";
            this.ResumeLayout(false);
        }
    }
}
