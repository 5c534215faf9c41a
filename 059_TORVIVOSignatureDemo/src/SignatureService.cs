using TORVIVO.Framework;
using System.Windows.Forms;

namespace TORVIVO.Signature.Demo
{
    /// <summary>
    /// 签章类：the host's entry to SignBrowser (the embedded SumatraPDF reader), on 058's pattern. The user stamps in the
    /// reader's signing mode; the reader has no seal list, PIN check or stamping by position to drive.
    /// </summary>
    public class SignatureService : SignDocumentService<SignBrowser>, ISignatrueService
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
            frm.CloseFile();
        }

        public override int GetSealCount(string file)
        {
            return frm.GetSealCount(file);
        }

        public override string SignatureTicks()
        {
            return frm.SignatureTicks;
        }

        /// <summary>Ends the reader when the host quits.</summary>
        public void QuitService()
        {
            frm.Quit();
        }
    }
}
