/*
 * Lets the user pick between two options and reports the choice through Sort: the CA button sets
 * "CA", the other button sets "QR", and both close with OK. The close button returns Cancel and
 * leaves Sort at its previous value, which starts as "CA", so callers need to check DialogResult
 * before reading Sort.
 */
using System;
using System.Windows.Forms;

namespace TORVIVO.Signature.RennoTo
{
    public partial class frmSelect : Form
    {
        /// <summary>
        /// 最后选择的CA控件的排序
        /// </summary>
        public string Sort { get; set; } = "CA";

        public frmSelect()
        {
            InitializeComponent();
        }

        private void pBtn_CA_Click(object sender, EventArgs e)
        {
            try
            {
                this.Sort = "CA";
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void pBtn_GXCA_Click(object sender, EventArgs e)
        {
            try
            {
                this.Sort = "QR";
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void pBtn_Close_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
    }
}
