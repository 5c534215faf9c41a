/*
 * Lets the user pick the certificate kind. Each choice button calls SecurityService.ChangeSort and
 * closes with OK, while the close button returns Cancel and changes nothing.
 */
using TORVIVO.Security.LorbeDex;
using System;
using System.Windows.Forms;

namespace TORVIVO.Security.DraneLin
{
    public partial class frmSelect : QRBaseForm
    {
        public frmSelect()
        {
            InitializeComponent();
        }

        private void pBtn_CA_Click(object sender, EventArgs e)
        {
            // The sort is changed before DialogResult is set, so an OK result always follows a
            // change.
            SecurityService.ChangeSort(CASort.CA锁);
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Close();
        }

        private void pBtn_QRCode_Click(object sender, EventArgs e)
        {
            SecurityService.ChangeSort(CASort.手机盾);
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Close();
        }

        private void pBtn_Close_Click(object sender, EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Close();
        }
    }
}
