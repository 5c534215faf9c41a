using TORVIVO.Framework;
using System.Windows.Forms;

namespace TORVIVO.Signature.AlroRex
{
    /// <summary>
    /// 签章类：the host's entry to SignBrowser (the H5 signing page), on 060's pattern. The user stamps in the page with the
    /// key; this part has no seal list, PIN check or stamping by position.
    /// </summary>
    public class SignatureService : SignDocumentService<SignBrowser>
    {
        public SignatureService() : base(() => new SignBrowser())
        {
        }

        public override void Open(string path, bool sign, bool bookmark)
        {
            frm.Invoke(new MethodInvoker(() =>
            {
                frm.OpenFile(path, sign, bookmark);
                frm.Show();
            }));
        }

        /// <summary>The page prints from its own toolbar.</summary>
        public override void Print()
        {
        }

        public override void Save()
        {
            frm.SaveFile();
        }

        public override void Close()
        {
            frm.Invoke(new MethodInvoker(() =>
            {
                frm.CloseFile();
                frm.Hide();
            }));
        }

        public override int GetSealCount(string file)
        {
            return PDFHelper.isSignature(file) ? 1 : 0;
        }

        public override string SignatureTicks()
        {
            return frm.SignatureTicks;
        }

        /// <summary>True while the page is placing a signature (041 waits for it before reading the file).</summary>
        public override bool IsSignatureChanging()
        {
            return frm.IsSignatureChanging;
        }
    }
}
