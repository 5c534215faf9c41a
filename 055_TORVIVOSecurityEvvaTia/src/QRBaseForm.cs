// 055's copy of 053's QRBaseForm (the QR dialogs' base: the error a dialog ended with).
using System;
using System.Windows.Forms;

namespace TORVIVO.Security.EvvaTia
{
    public class QRBaseForm : Form
    {
        public Exception LastException { get; protected set; }
        void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // QRBaseForm
            // 
            this.ClientSize = new System.Drawing.Size(284, 261);
            this.Name = "QRBaseForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.TopMost = true;
            this.ResumeLayout(false);

        }
    }
}
