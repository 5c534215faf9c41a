/*
 * Passes the host's signing calls to frmSignature. Open goes through the form's Invoke, so it runs
 * on the form's thread and then shows the form; the other calls go to the form directly. Close
 * saves before closing. GetSealCount reads another file's seals by swapping that file into the
 * form and then back again.
 */
using TORVIVO.Framework;
using System.Collections.Generic;
using System.Windows.Forms;

namespace TORVIVO.Signature.JiangSuAlvorio2MobileCA
{
    /// <summary>
    /// 签章类：the host's entry to frmSignature (the XSPDF control), on 058's pattern.
    /// </summary>
    public class SignatureService : SignDocumentService<frmSignature>
    {
        public SignatureService() : base(() => new frmSignature())
        {
        }

        /// <summary>
        /// The bookmark flag is not passed on: the form's OpenFile is given only the path and the
        /// signing flag.
        /// </summary>
        public override void Open(string path, bool sign, bool bookmark)
        {
            frm.Invoke(new MethodInvoker(() =>
            {
                frm.OpenFile(path, sign);
                frm.Show();
            }));
        }

        public override void Print()
        {
            frm.Print();
        }

        public override void Save()
        {
            frm.Save();
        }

        public override void Close()
        {
            // Saving first writes out the shown document before the form closes it.
            frm.Save();
            frm.close();
        }

        public override int GetSealCount(string file)
        {
            var current = frm.GetCurrentFilePath();
            // This is an exact string match, so the same file spelled another way (other case,
            // relative path) takes the swap below.
            if (current == file) return frm.GetSealCount();
            try
            {
                frm.Open(file, "");
                return frm.GetSealCount();
            }
            finally
            {
                // Runs whether counting succeeded or threw, so a failed read still closes the
                // borrowed file.
                frm.close();
                // The document the form showed comes back (its toolbar is left as it was).
                if (!string.IsNullOrEmpty(current)) frm.Open(current, "");
            }
        }

        public override string SignatureTicks()
        {
            return frm.SignatureTicks;
        }

        public override List<seal> GetAllSealInfo()
        {
            return frm.GetAllSealInfo();
        }

        public override int VerifyUserPin(string strUserPin)
        {
            return frm.VerifyUserPin(strUserPin);
        }

        public override void EnableSignaturePassword(bool bEnable)
        {
            frm.EnableSignaturePassword(bEnable);
        }

        public override int AddSignatureToFile(string file, List<signpos> listPos, List<seal> listSeals, string password)
        {
            return frm.AddSignatureToFile(file, listPos, listSeals, password);
        }
    }
}
