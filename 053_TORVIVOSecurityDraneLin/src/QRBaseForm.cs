/*
 * Base form exposing a last exception; setup centers it over its parent, topmost.
 */
using System;
using System.Windows.Forms;

namespace TORVIVO.Security.DraneLin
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
